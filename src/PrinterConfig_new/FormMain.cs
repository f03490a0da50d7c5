/*
 * Reads and writes the settings of a printer attached to a serial port through a Windows Forms
 * window. A read matches the printer's reported name against the entries in PrinterConfig.xml,
 * fills the form from the printer's replies, and enables only the sensor and WiFi groups that the
 * matched entry lists as capabilities. Every printer operation goes through Execute, which opens
 * the port, wraps it in an ALNENORManager.Printer, runs one delegate, updates the status strip and
 * closes the port again. Profiles copy the Tag-marked controls of enabled groups to and from
 * per-printer XML files, and their names are built from xmlPrinter, which only a successful read
 * sets.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.IO.Ports;
using System.Text;
using System.Windows.Forms;
using System.Xml;

namespace PrinterConfig
{
    /// <summary>
    /// Top-level controls are enabled in stages: after loading, only the communication group and
    /// status strip work, a successful operation enables the main groups, and btRead enables each
    /// sensor or WiFi group only when the printer supports it.
    /// </summary>
    public class FormMain : Form
    {
        /// <summary>
        /// Written as the "version" attribute of each saved profile, and LoadProfile rejects any
        /// profile whose attribute is missing or differs.
        /// </summary>
        const int SETTINGS_VERSION = 1;
        /// <summary>
        /// Read timeout in milliseconds used by Open and by the Read overloads that take no
        /// timeout.
        /// </summary>
        const int DEFTIMEOUT = 1000;
        private ComboBox cbPort;
        private Label label1;
        private GroupBox gbGeneral;
        private GroupBox gbCommunication;
        private ComboBox cbSpeed;
        private Label label2;
        private Button btRead;
        private GroupBox gbInfo;
        private TextBox tbInfo;
        private CheckedListBox lbMemory;
        private Button btSaveProfile1;
        private ComboBox cbProfiles1;
        private Button btWrite;
        private Button btSetRTC;
        private TextBox tbRTC;
        private Button btGetRTC;
        private Label label11;
        private NumericUpDown numAutoOff;
        private Label label10;
        private ComboBox cbPrintSpeed;
        private Label label9;
        private ComboBox cbDarkness;
        private Label label8;
        private ComboBox cbCodepage;
        private Label label7;
        private ComboBox cbCountry;
        private Label label6;
        private GroupBox gbProfile;
        private StatusStrip ssStatus;
        private ToolStripStatusLabel lbStatus;
        private GroupBox gbTests;
        private Button btPrintSelfTest;
        private Button btRestoreFactory;
        private Label label5;
        private Button btPrintFile;
        private ComboBox cbPrintFile;
        private Button btCalibrate;
        private Button btFeedLabel;
        private NumericUpDown numLabels;
        private Button btSaveProfile2;
        private ComboBox cbProfiles2;
        private Button btWriteProfile2;
        private Button btWriteProfile1;
        private NumericUpDown numPeelerFeed;
        private Button btWriteProfile3;
        private Button btSaveProfile3;
        private ComboBox cbProfiles3;
        private GroupBox gbBlackmark;
        private Label label4;
        private NumericUpDown numBlackmark;
        private Label label3;
        private Label label12;
        private NumericUpDown numPeeler;
        private GroupBox gbPeeler;
        private GroupBox gbGap;
        private Label label13;
        private NumericUpDown numGap;
        private NumericUpDown numBlackMarkFeed;
        private Label label14;
        private GroupBox gbWifi;
        private Label label23;
        private TextBox tbPassword;
        private Label label22;
        private TextBox tbSSID;
        private Label label21;
        private ComboBox cbRegion;
        private Label label20;
        private NumericUpDown numIBSSChannel;
        private Label label19;
        private ComboBox cbNetMode;
        private Label label18;
        private CheckBox cbDHCP;
        private NumericUpDown numPort;
        private Label label17;
        private IPAddressControlLib.IPAddressControl ipGateway;
        private Label label16;
        private IPAddressControlLib.IPAddressControl ipMask;
        private Label label15;
        private IPAddressControlLib.IPAddressControl ipAddress;
        private Button btLockUnlock;
        private Label label24;
        private Button btPrintLongSelfTest;
        /// <summary>
        /// Holds PrinterConfig.xml, which FormMain_Load loads once; each child of its root
        /// describes one printer model.
        /// </summary>
        XmlDocument xmlProgram = new XmlDocument();
        XmlNode xmlRoot = null;
        /// <summary>
        /// Entry of the printer found by the last successful read; profile file names start with
        /// its element name, so profile handling needs a prior read.
        /// </summary>
        XmlNode xmlPrinter = null;
        /// <summary>
        /// Set only when the black mark values were read back, and gap and peeler values are read
        /// only while it is true.
        /// </summary>
        bool blackMark = false;
        private IContainer components = null;

        #region Initialization

        public FormMain()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Leaves gbBlackmark, gbGap, gbPeeler and gbWifi untouched, so their state stays as btRead
        /// set it from the printer's capabilities.
        /// </summary>
        void EnableControls()
        {
            gbCommunication.Enabled = true;
            gbProfile.Enabled = true;
            gbInfo.Enabled = true;
            gbTests.Enabled = true;
            gbGeneral.Enabled = true;
            btWrite.Enabled = true;
        }
        //Disables all controls in the window except the serial port selection and the "read" button
        void DisableControls()
        {
            // Disables every top-level control, including the sensor and WiFi groups, and then
            // re-enables only what is needed to choose a port and run a new read.
            foreach (Control cont in this.Controls)
                cont.Enabled = false;
            gbCommunication.Enabled = true;
            // btWrite sits inside gbCommunication, so it must be disabled on its own after the
            // group is re-enabled.
            btWrite.Enabled = false;
            ssStatus.Enabled = true;
        }
        private void FormMain_Load(object sender, EventArgs e)
        {
            // If the saved port is no longer present, IndexOf returns -1 and nothing is selected,
            // so Open later fails with "Invalid port number" until the user picks a port.
            cbPort.Items.AddRange(System.IO.Ports.SerialPort.GetPortNames());
            cbPort.SelectedIndex = cbPort.Items.IndexOf(Properties.Settings.Default.Port);
            cbSpeed.SelectedIndex = cbSpeed.Items.IndexOf(Properties.Settings.Default.Speed.ToString());

            // Loaded from the working directory; the form cannot match any printer without it.
            xmlProgram.Load("PrinterConfig.xml");
            xmlRoot = xmlProgram.DocumentElement;

            // Starts in the locked state so nothing that needs xmlPrinter or printer values can be
            // used before a read.
            DisableControls();
        }
        private void FormMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Stores the port and speed so that FormMain_Load and cbPort_DropDown can reselect
            // them in the next session.
            Properties.Settings.Default.Port = cbPort.Text;
            Properties.Settings.Default.Speed = int.Parse((string)cbSpeed.Items[cbSpeed.SelectedIndex]);
            Properties.Settings.Default.Save();
        }
        #endregion /*Initialization*/
        #region Error managment
        //Called when an operation is starting
        void Working() { Working("Working"); }
        /// <summary>
        /// Appends "..." to the text, e.g. "Reading settings" shows "Reading settings...".
        /// </summary>
        void Working(string text)
        {
            ssStatus.BackColor = Color.LightBlue;
            lbStatus.Text = text + "...";
            // The serial work that follows runs on the UI thread, so pending messages are pumped
            // here to paint the status before the window blocks.
            Application.DoEvents();
        }
        //Called when an operation is complete
        void Success() { Success("Complete!"); }
        /// <summary>
        /// Success also unlocks the main groups, so any completed operation, including loading a
        /// profile, leaves the form usable.
        /// </summary>
        void Success(string text)
        {
            ssStatus.BackColor = Color.LightGreen;
            lbStatus.Text = text;
            EnableControls();
        }
        //Called when an error happens to show a message to the user
        void Error(Exception ex)
        {
            // Only reports the error; re-locking the form is left to the caller, as Execute does
            // when asked to.
            ssStatus.BackColor = Color.Salmon;
            lbStatus.Text = ex.Message;
            MessageBox.Show("Error: " + ex.Message);
        }
        #endregion

        #region Serial functions
        //Opens and configures a serial port for CTS printers, the port is closed after all reads/writes.
        SerialPort Open()
        {
            // The port name comes from cbPort's items and the baud rate is parsed from the text of
            // cbSpeed's selected item.
            SerialPort ser = null;
            try
            {
                if (this.cbPort.SelectedIndex == -1)
                    throw new Exception("Invalid port number");
                ser = new SerialPort((string)this.cbPort.Items[this.cbPort.SelectedIndex]);
                ser.BaudRate = int.Parse((string)this.cbSpeed.Items[cbSpeed.SelectedIndex]);
                // Uses RTS/CTS hardware flow control with no parity and one stop bit.
                ser.Handshake = Handshake.RequestToSend;
                ser.Parity = Parity.None;
                ser.StopBits = StopBits.One;
                ser.Open();
                // The timeouts are set after Open; the write timeout of 10 seconds is much longer
                // than the read timeout.
                ser.ReadTimeout = DEFTIMEOUT;
                ser.WriteTimeout = 10000;
            }
            catch (Exception e)
            {
                // Closes a port that opened but failed a later step before rethrowing, so a failed
                // call never leaves the port held.
                if (ser != null && ser.IsOpen) ser.Close();
                throw e;
            }
            return ser;
        }
        //Reads a binary sequence until a timeout expires
        byte[] Read(SerialPort ser)
        {
            return Read(ser, 0, 0, DEFTIMEOUT);
        }
        //Reads a max amount of bytes
        byte[] Read(SerialPort ser, int maxBytes)
        {
            return Read(ser, maxBytes, 0, DEFTIMEOUT);
        }
        //Reads until a stop char is found or timeout expires
        byte[] Read(SerialPort ser, int maxBytes, int stopChar)
        {
            return Read(ser, maxBytes, stopChar, DEFTIMEOUT);
        }
        //Reads until a max amout of bytes is received, a stop char is found, or a timeout expires
        byte[] Read(SerialPort ser, int maxBytes, int stopChar, int timeout)
        {
            // Only the first byte waits for the full timeout; after it arrives the timeout drops
            // to 10 ms, so a reply ends once the line goes quiet.
            ser.ReadTimeout = timeout;
            List<byte> buffer = new List<byte>();

            // A maxBytes of 0 means no caller limit and is capped at 10000 bytes.
            if (maxBytes == 0) maxBytes = 10000;

            for (int i = 0; i < maxBytes; i++)
            {
                if (i == 1) ser.ReadTimeout = 10;
                int val = ser.ReadByte();
                // A stopChar of 0 turns the check off; a matching byte ends the read and is not
                // added to the result.
                if (stopChar != 0 && val == stopChar)
                    break;
                buffer.Add((byte)val);
            }

            return buffer.ToArray();
        }
        #endregion

        //Clears the printer information and the memory switches
        void ResetInfo()
        {
            tbInfo.Text = "";
            lbMemory.Items.Clear();
        }
        //Gradu a valor entre min y max, devuelve defval si no es un numero o es fuera del rango
        int IntDef(string n, int min, int max, int defval)
        {
            // Parses n and returns it only if it lies within min and max, inclusive; otherwise it
            // returns defval. For example, "3" with range 0..2 and default 0 returns 0, and "x"
            // also returns 0.
            try
            {
                int x = int.Parse(n);
                if (x < min || x > max)
                    return defval;
                return x;
            }
            catch { }
            return defval;
        }

        /// <summary>
        /// Runs the action without re-locking the form when it fails.
        /// </summary>
        void Execute(string message, Action<ALNENORManager.Printer> action)
        {
            Execute(message, false, action);
        }

        /// <summary>
        /// Used by every printer operation: shows a status, opens the port, creates the Printer and
        /// calls connect before the action, then reports success or shows the error. With disable
        /// set, a failure returns the form to the locked state.
        /// </summary>
        void Execute(string message, bool disable, Action<ALNENORManager.Printer> action)
        {
            SerialPort ser = null;
            if (message != null) Working(message); else Working();

            try
            {
                ser = this.Open();
                ALNENORManager.Printer prn = new ALNENORManager.Printer(ser);
                prn.connect();

                action(prn);

                Success();
            }
            catch (Exception e)
            {
                Error(e);
                if (disable) this.DisableControls();
            }
            finally
            {
                // Always closes the port, even after a failure, and ignores any error from closing
                // so that it cannot hide the original one.
                try { if (ser != null && ser.IsOpen) ser.Close(); }
                catch { }
            }
        }

        string hexToString(byte[] data)
        {
            return hexToString(data, 0, data.Length);
        }
        /// <summary>
        /// Writes two uppercase hex digits per byte, high nibble first, from offset for length
        /// bytes; for example {0xC0, 0xA8} gives "C0A8".
        /// </summary>
        string hexToString(byte[] data, int offset, int length)
        {
            string codes = "0123456789ABCDEF";
            StringBuilder ret = new StringBuilder();
            for (int i = 0; i < length; i++)
            {
                ret.Append(codes[(data[offset + i] >> 4) & 0x0F]);
                ret.Append(codes[(data[offset + i] >> 0) & 0x0F]);
            }
            return ret.ToString();
        }
        /// <summary>
        /// Reverses hexToString: colons and spaces are removed and case is ignored, so "C0:A8 00
        /// 01" gives {0xC0, 0xA8, 0x00, 0x01}, and an odd number of digits throws "Invalid data".
        /// </summary>
        byte[] StringToHex(string str)
        {
            str = str.Replace(":", "");
            str = str.Replace(" ", "").ToLower();
            if ((str.Length & 1) > 0) throw new Exception("Invalid data");

            byte[] ret = new byte[str.Length / 2];
            for (int i = 0; i < ret.Length; i++)
            {
                char a = str[i * 2 + 0];
                // Letters are taken as digits from 10 up, after lowercasing; anything below 'a' is
                // taken as a decimal digit.
                if (a >= 'a')
                    ret[i] = (byte)(((a - 'a') + 10) << 4);
                else
                    ret[i] = (byte)(((a - '0')) << 4);
                a = str[i * 2 + 1];
                if (a >= 'a')
                    ret[i] |= (byte)((a - 'a') + 10);
                else
                    ret[i] |= (byte)((a - '0'));
            }
            return ret;
        }

        //Reads the settings from the printer
        private void btRead_Click(object sender, EventArgs e)
        {
            // Clears the old results first, so that a failed read shows nothing stale. The sensor
            // and WiFi groups start disabled and only the capability checks below enable them
            // again.
            ResetInfo();
            // "Current" is the name LoadProfile treats as "keep what is on the form".
            cbProfiles1.Text = "Current";
            blackMark = false;
            gbBlackmark.Enabled = gbGap.Enabled = gbPeeler.Enabled = gbWifi.Enabled = false;
            numPeeler.Enabled = numPeelerFeed.Enabled = true;
            Execute("Reading settings", true, delegate(ALNENORManager.Printer prn)
            {
                bool found = false;
                ALNENORManager.PrinterInfo info = prn.info;

                foreach (XmlNode printer in xmlRoot)
                {
                    // The "name" attribute may list several aliases separated by commas; the
                    // printer matches when its reported name ends with any of them, ignoring case.
                    string[] alias = printer.Attributes["name"].Value.ToLower().Split(',');
                    foreach (string cname in alias)
                    {
                        if (info.name.ToLower().EndsWith(cname))
                        {
                            found = true;
                            break;
                        }
                    }
                    // found stays false until an alias matches, and the loop ends after the first
                    // matched printer, so the first matching entry wins.
                    if (!found)
                        continue;

                    xmlPrinter = printer;//printer config found

                    //info
                    StringBuilder sinfo = new StringBuilder();
                    // The version is printed as version / 100 "." version % 100; for example, 215
                    // shows as "2.15".
                    sinfo.Append("Printer: " + info.name + " " + (info.version / 100) + "." + (info.version % 100) + " " + info.lang + "\r\n");

                    prn.prnWrite(new byte[] { 0x1B, 0x4E });
                    string serial = prn.prnReadString(1, 0);
                    sinfo.Append("Serial: " + serial + "\r\n");
                    foreach (XmlNode infoByte in xmlPrinter.SelectSingleNode("InfoBytes"))
                    {
                        int b = int.Parse(infoByte.Attributes["byte"].Value);
                        int bit = int.Parse(infoByte.Attributes["bit"].Value);
                        // Each InfoBytes child names one bit of the printer's info bytes, and its
                        // text is listed only when that bit is set.
                        if (info.GetBit(b, bit))
                        {
                            sinfo.Append("- " + infoByte.InnerText + "\r\n");
                        }
                    }

                    //switches
                    prn.prnWrite(new byte[] { 0x1B, 0x73, 0x00 });
                    // The reply is a comma-separated list. When both sections exist, field 0 holds
                    // one '0'/'1' character per hardware switch, field 1 does the same for the
                    // memory switches, and field 2 is skipped. Fields 3 to 7 then hold country,
                    // codepage, darkness, print speed and auto-off.
                    string[] bits = prn.prnReadString(1, 0).Split(',');
                    int i = 0;
                    // If a section is absent from the entry, i is not advanced, so every later
                    // field index moves down by one.
                    if (xmlPrinter.SelectSingleNode("HardwareSwitches") != null)
                    {
                        sinfo.Append("\r\nHardware switches:\r\n");
                        int n = 0;
                        foreach (XmlNode sw in xmlPrinter.SelectSingleNode("HardwareSwitches"))
                        {
                            sinfo.Append("" + sw.InnerText + ": ");
                            if (bits[i][n] == '1') sinfo.Append("ON\r\n"); else sinfo.Append("OFF\r\n");
                            n++;
                        }
                        i++;
                    }
                    tbInfo.Text = sinfo.ToString();

                    if (xmlPrinter.SelectSingleNode("MemorySwitches") != null)
                    {
                        int n = 0;
                        foreach (XmlNode sw in xmlPrinter.SelectSingleNode("MemorySwitches"))
                        {
                            // The memory switch list is built in the same order as the characters,
                            // and WriteSettings sends them back in that order.
                            lbMemory.Items.Add(sw.InnerText, bits[i][n] == '1');
                            n++;
                        }
                        i++;
                    }
                    //general
                    i++;
                    cbCountry.SelectedIndex = int.Parse(bits[i++]);
                    try
                    {
                        // A reply of 99 selects the last codepage item. An unparsable or
                        // out-of-range value falls back to the first item through the catch.
                        if (int.Parse(bits[i]) != 99)
                            cbCodepage.SelectedIndex = int.Parse(bits[i]);
                        else
                            cbCodepage.SelectedIndex = cbCodepage.Items.Count - 1;
                    }
                    catch { cbCodepage.SelectedIndex = 0; }
                    i++;
                    cbDarkness.Items.Clear();
                    // Darkness and speed choices come from the printer's entry, so the printer's
                    // reply is an index into that list; darkness has no range check, unlike print
                    // speed.
                    string[] dens = xmlPrinter.SelectSingleNode("Intensity").InnerText.Split(',');
                    for (int j = 0; j < dens.Length; j++)
                    {
                        cbDarkness.Items.Add(dens[j]);
                    }

                    cbDarkness.SelectedIndex = int.Parse(bits[i++]);
                    cbPrintSpeed.Items.Clear();
                    string[] speeds = xmlPrinter.SelectSingleNode("PrintSpeed").InnerText.Split(',');
                    for (int j = 0; j < speeds.Length; j++)
                    {
                        cbPrintSpeed.Items.Add(speeds[j]);
                    }
                    cbPrintSpeed.SelectedIndex = this.IntDef(bits[i++], 0, cbPrintSpeed.Items.Count - 1, 0);
                    // An unparsable or missing auto-off value falls back to 10 minutes.
                    try { numAutoOff.Value = int.Parse(bits[i++]); }
                    catch { numAutoOff.Value = 10; }

                    //Menus
                    if (xmlPrinter.SelectSingleNode("Capabilities/BlackMarkSensor") != null)
                    {
                        // The black mark values are read first; if either read throws, the catch
                        // leaves blackMark false and the gap and peeler values are not read at
                        // all.
                        prn.prnWrite(new byte[] { 0x1B, 0x43, 0x41, 0x4C, 0x01 });
                        try
                        {
                            byte[] val = prn.prnRead(1, 100);
                            numBlackmark.Value = val[0];

                            prn.prnWrite(new byte[] { 0x1B, 0x43, 0x41, 0x4C, 0x0B, 0x01 });
                            val = prn.prnRead(1, 100);
                            numBlackMarkFeed.Value = val[0];
                            blackMark = true;
                            gbBlackmark.Enabled = true;
                        }
                        catch { }
                    }
                    // Gap and peeler values are read only after the black mark values were read
                    // successfully.
                    if (blackMark)
                    {
                        if (xmlPrinter.SelectSingleNode("Capabilities/GapSensor") != null)
                        {
                            prn.prnWrite(new byte[] { 0x1B, 0x43, 0x41, 0x4C, 0x0F });
                            byte[] val = prn.prnRead(1, 100);
                            numGap.Value = val[0];
                            gbGap.Enabled = true;
                        }
                        if (xmlPrinter.SelectSingleNode("Capabilities/Peeler") != null)
                        {
                            gbPeeler.Enabled = true;
                            try
                            {
                                // A peeler value that cannot be read disables only its own
                                // control, which WriteSettings then skips.
                                prn.prnWrite(new byte[] { 0x1B, 0x43, 0x41, 0x4C, 0x0C, 0x01 });
                                byte[] val = prn.prnRead(1, 100);
                                numPeeler.Value = val[0];
                            }
                            catch
                            {
                                numPeeler.Enabled = false;
                            }
                            try
                            {
                                prn.prnWrite(new byte[] { 0x1B, 0x43, 0x41, 0x4C, 0x05, 0x01 });
                                byte[] val = prn.prnRead(1, 100);
                                numPeelerFeed.Value = val[0];
                            }
                            catch
                            {
                                numPeelerFeed.Enabled = false;
                            }
                        }
                    }

                    //WiFi
                    if (xmlPrinter.SelectSingleNode("Capabilities/WiFi") != null)
                    {
                        try
                        {
                            prn.prnWrite(new byte[] { 0x1B, 0x73, 0x06 });
                            string wf = prn.prnReadString(1, 0);
                            char[] listIndexes = new char[15];
                            for (int j = 0; j < listIndexes.Length; j++)
                                listIndexes[j] = (char)(j + 1);

                            // The reply is split on the characters 1 to 15, so field k is the text
                            // that follows separator character k, and WriteSettings prefixes each
                            // field with the same character. Field 0 is whatever comes before the
                            // first separator.
                            string[] wfl = wf.Split(listIndexes);
                            i = 1;
                            ipAddress.SetAddressBytes(StringToHex(wfl[i++]));
                            ipMask.SetAddressBytes(StringToHex(wfl[i++]));
                            ipGateway.SetAddressBytes(StringToHex(wfl[i++]));
                            cbDHCP.Checked = wfl[i++].Equals("D");
                            // The port is sent as hexadecimal text, e.g. "238C" becomes 9100.
                            numPort.Value = Convert.ToUInt32(wfl[i++], 16);
                            cbNetMode.SelectedIndex = wfl[i++][0] - '0';
                            cbRegion.SelectedIndex = wfl[i + 1][0] - '0';  //before the channel, which a region change resets
                            // The channel is one hex digit, e.g. 'C' becomes 12.
                            if (wfl[i][0] >= '0' && wfl[i][0] <= '9')
                                numIBSSChannel.Value = wfl[i++][0] - '0';
                            else
                                numIBSSChannel.Value = wfl[i++][0] - 'A' + 10;
                            // Skips the region field, which was already used above, so the SSID
                            // comes from field 9. The next step jumps to field 13 for the
                            // password, matching the 0x0D separator that WriteSettings uses for
                            // it.
                            i++;
                            tbSSID.Text = wfl[i++];
                            i += 3;
                            tbPassword.Text = wfl[i++];
                            gbWifi.Enabled = true;
                        }
                        catch
                        {
                        }
                    }
                    break;
                }
                // Throwing here makes Execute report the error and, since disable is set, lock the
                // form again.
                if (!found)
                    throw new Exception("Printer not found in configuration: " + info.name);
            });
        }

        //Loads the serial port list
        private void cbPort_DropDown(object sender, EventArgs e)
        {
            // Reloads the list each time it opens, so ports added after startup show up.
            cbPort.Items.Clear();
            cbPort.Items.AddRange(System.IO.Ports.SerialPort.GetPortNames());
            cbPort.SelectedIndex = cbPort.Items.IndexOf(Properties.Settings.Default.Port);
        }

        //Reads the current time in the printer's RTC
        private void btGetRTC_Click(object sender, EventArgs e)
        {
            Execute(null, delegate(ALNENORManager.Printer prn)
            {
                prn.prnWrite(new byte[] { 0x1D, 0x43 });
                // The reply is space separated. Fields 0 to 2 are two-digit year, month and day,
                // field 3 is skipped, and fields 4 to 6 are hour, minute and second, matching the
                // order btSetRTC sends.
                string[] time = prn.prnReadString(1, 0).Split(' ');
                DateTime date = new DateTime(2000 + int.Parse(time[0]), int.Parse(time[1]), int.Parse(time[2]), int.Parse(time[4]), int.Parse(time[5]), int.Parse(time[6]));
                tbRTC.Text = date.ToString();
            });
        }

        //Updates the printer's RTC with the current time of the program
        private void btSetRTC_Click(object sender, EventArgs e)
        {
            Execute(null, delegate(ALNENORManager.Printer prn)
            {
                // The printer clock is set from the computer's local time.
                DateTime time = DateTime.Now;
                StringBuilder cmd = new StringBuilder();
                // Sends six two-digit fields: year minus 2000, month, day, day of week (Sunday is
                // 0), hour and minute, with no seconds, ending in a NUL. For example, 9 o'clock is
                // sent as "09".
                cmd.Append(
                    (time.Year - 2000).ToString("D2") + " " +
                    (time.Month).ToString("D2") + " " +
                    (time.Day).ToString("D2") + " " +
                    ((int)time.DayOfWeek).ToString("D2") + " " +
                    (time.Hour).ToString("D2") + " " +
                    (time.Minute).ToString("D2") + "\0");
                prn.prnWrite(new byte[] { 0x1D, 0x63 });
                prn.prnWrite(Encoding.ASCII.GetBytes(cmd.ToString()));
                tbRTC.Text = time.ToString();
            });
        }

        /// <summary>
        /// Sends every enabled setting on the form to the printer. profile is only used for the
        /// confirmation text. The printer is turned off at the end, so it must be switched on again
        /// before the next read.
        /// </summary>
        void WriteSettings(string profile)
        {
            Execute("Saving settings", delegate(ALNENORManager.Printer prn)
            {
                // Sends one '1' or '0' character per memory switch, in list order, ending in a
                // NUL; nothing is sent when no switches were read.
                if (lbMemory.Items.Count > 0)
                {
                    StringBuilder cmd = new StringBuilder();
                    cmd.Append((char)0x1D);
                    cmd.Append((char)0x29);
                    for (int i = 0; i < lbMemory.Items.Count; i++)
                    {
                        if (lbMemory.GetItemChecked(i))
                            cmd.Append('1');
                        else
                            cmd.Append('0');
                    }
                    cmd.Append('\0');
                    prn.prnWrite(Encoding.ASCII.GetBytes(cmd.ToString()));
                }

                // Country, darkness and print speed are sent as the selected list index, which is
                // the same index btRead reads back.
                prn.prnWrite(new byte[] { 0x1b, 0x52, (byte)cbCountry.SelectedIndex });
                int cp = cbCodepage.SelectedIndex;
                // UTF-8 is sent as 0x63 (99), which is the value btRead maps back to the last
                // codepage item.
                if (cbCodepage.Text.Equals("UTF-8")) cp = 0x63;
                prn.prnWrite(new byte[] { 0x1b, 0x75, (byte)cp });
                prn.prnWrite(new byte[] { 0x1b, 0x59, (byte)cbDarkness.SelectedIndex });
                prn.prnWrite(new byte[] { 0x1b, 0x58, (byte)cbPrintSpeed.SelectedIndex });
                prn.prnWrite(new byte[] { 0x1b, 0x78, (byte)numAutoOff.Value });
                // Each sensor value is written only if its group and control are enabled. The
                // single byte the printer sends back is shown again, so the form shows what the
                // printer accepted.
                if (gbBlackmark.Enabled)
                {
                    byte[] rval;
                    if (numBlackmark.Enabled)
                    {
                        prn.prnWrite(new byte[] {
                            0x1B, 0x43, 0x41, 0x4C, (byte)numBlackmark.Value});    //Write configuration byte
                        rval = prn.prnRead(1);
                        numBlackmark.Value = rval[0];
                    }
                    if (numBlackMarkFeed.Enabled)
                    {
                        prn.prnWrite(new byte[] {
                        0x1B, 0x43, 0x41, 0x4C, 0x0B, (byte)numBlackMarkFeed.Value});    //Write configuration byte
                        rval = prn.prnRead(1);
                        numBlackMarkFeed.Value = rval[0];
                    }
                }
                if (gbGap.Enabled)
                {
                    if (numGap.Enabled)
                    {
                        prn.prnWrite(new byte[] { 0x1B, 0x43, 0x41, 0x4C, 0x0E, (byte)numGap.Value });
                        byte[] rval = prn.prnRead(1);
                        numGap.Value = rval[0];
                    }
                }
                if (gbPeeler.Enabled)
                {
                    byte[] rval;
                    if (numPeeler.Enabled)
                    {
                        prn.prnWrite(new byte[] {
                            0x1B, 0x43, 0x41, 0x4C, 0x0C, (byte)numPeeler.Value});    //Write configuration byte
                        rval = prn.prnRead(1);
                        numPeeler.Value = rval[0];
                    }
                    if (numPeelerFeed.Enabled)
                    {
                        prn.prnWrite(new byte[] {
                            0x1B, 0x43, 0x41, 0x4C, 0x05, (byte)(numPeelerFeed.Value+0x10)});    //Write configuration byte
                        rval = prn.prnRead(1);
                        numPeelerFeed.Value = rval[0];
                    }
                }
                System.Threading.Thread.Sleep(200);
                if (gbWifi.Enabled)
                {
                    // Each field is prefixed with the separator character whose number is the
                    // field index btRead expects: 1 to 8 for the network values, 9 for the SSID
                    // and 0x0D for the password. The command ends in a NUL.
                    StringBuilder cmd = new StringBuilder();
                    cmd.Append((char)0x1B);
                    cmd.Append('y');
                    cmd.Append('W');
                    cmd.Append('I');
                    cmd.Append('F');
                    cmd.Append('I');
                    cmd.Append(':');
                    cmd.Append((char)0x01 + hexToString(ipAddress.GetAddressBytes()));
                    cmd.Append((char)0x02 + hexToString(ipMask.GetAddressBytes()));
                    cmd.Append((char)0x03 + hexToString(ipGateway.GetAddressBytes()));
                    cmd.Append((char)0x04 + (cbDHCP.Checked ? "D" : "F"));
                    // The port is sent as four hex digits, e.g. 9100 becomes "238C"; mode, channel
                    // and region are sent as one hex digit each.
                    cmd.Append((char)0x05 + ((int)numPort.Value).ToString("X4"));
                    cmd.Append((char)0x06 + cbNetMode.SelectedIndex.ToString("X1"));
                    cmd.Append((char)0x07 + ((int)numIBSSChannel.Value).ToString("X1"));
                    cmd.Append((char)0x08 + cbRegion.SelectedIndex.ToString("X1"));
                    cmd.Append((char)0x09 + tbSSID.Text);
                    cmd.Append((char)0x0D + tbPassword.Text);
                    cmd.Append((char)0x00);
                    prn.prnWrite(cmd.ToString());
                    System.Threading.Thread.Sleep(300);
                }

                // After the settings, a short confirmation naming the profile, or saying the
                // settings were stored, is printed before the printer is turned off.
                prn.prnWrite(new byte[] { 0x1B, 0x61, 0x01 });
                if (profile != null)
                    prn.prnWrite("Set Profile: " + profile + "\r\n\r\n\r\n\r\n");
                else
                    prn.prnWrite("Settings stored\r\n\r\n\r\n\r\n");
                prn.prnWrite(new byte[] { 0x1B, 0x5E });
                System.Threading.Thread.Sleep(100);
                prn.TurnOff();
                System.Windows.Forms.MessageBox.Show("Printer has been turned off, please turn it on in order to work with it again.");
            });
        }

        private void btWrite_Click(object sender, EventArgs e)
        {
            WriteSettings(null);
        }

        private void cbProfiles_DropDown(object sender, EventArgs e)
        {
            // Shared by all three profile boxes, so the sender decides which list is filled.
            ComboBox cbProfiles = (ComboBox)sender;
            cbProfiles.Items.Clear();
            // Lists the files named "<entry element name>_<profile>.xml" in the working directory
            // and shows the part after the first underscore, e.g. ".\Model_Office.xml" shows
            // "Office".
            foreach (string file in Directory.GetFiles(".\\", this.xmlPrinter.Name + "_*.xml"))
            {
                int n = file.IndexOf('_');
                cbProfiles.Items.Add(Path.GetFileNameWithoutExtension(file.Substring(n + 1)));
            }
        }

        /// <summary>
        /// Writes the form to "&lt;entry element name&gt;_&lt;name&gt;.xml" after asking before
        /// overwriting an existing file. The root "Configuration" element carries SETTINGS_VERSION,
        /// and LoadProfile reads the same layout.
        /// </summary>
        private void SaveProfile(string name)
        {
            string filename = this.xmlPrinter.Name + "_" + name + ".xml";
            if (System.IO.File.Exists(filename))
                if (MessageBox.Show("Profile already exists, do you want to overwrite it?", "Replace Profile", MessageBoxButtons.YesNo) == DialogResult.No)
                    return;

            XmlDocument xmlProfile = new XmlDocument();

            XmlNode decl = xmlProfile.CreateXmlDeclaration("1.0", "UTF-8", null);
            xmlProfile.AppendChild(decl);
            XmlNode xmlParams = xmlProfile.CreateElement("Configuration");
            XmlAttribute xmlVer = xmlProfile.CreateAttribute("version");
            xmlVer.Value = SETTINGS_VERSION.ToString();
            xmlParams.Attributes.Append(xmlVer);
            xmlProfile.AppendChild(xmlParams);
            // Only top-level group boxes that have a Tag and are enabled are saved, so disabled
            // sensor or WiFi groups and untagged groups such as Tests are left out.
            foreach (Control cont in this.Controls)
            {
                if (!(cont is GroupBox))
                    continue;
                if (cont.Tag == null || !cont.Enabled)
                    continue;
                // The group's Tag names the element and each control's Name names its child, e.g.
                // General/cbCountry; lbMemory is stored under gbInfo's "Switches" tag.
                XmlNode group = xmlProfile.CreateElement((string)cont.Tag);
                foreach (Control ctrl in cont.Controls)
                {
                    if (ctrl.Tag == null || !ctrl.Enabled)
                        continue;
                    XmlNode prm = xmlProfile.CreateElement(ctrl.Name);
                    if (ctrl is TextBox)
                    {
                        prm.InnerText = ((TextBox)ctrl).Text;
                    }
                    if (ctrl is ComboBox)
                    {
                        // Combo boxes store the selected index, not the text, so a profile depends
                        // on the item order of the lists.
                        prm.InnerText = ((ComboBox)ctrl).SelectedIndex.ToString();
                    }
                    if (ctrl is CheckBox)
                    {
                        prm.InnerText = ((CheckBox)ctrl).Checked ? "1" : "0";
                    }
                    if (ctrl is CheckedListBox)
                    {
                        StringBuilder b = new StringBuilder();
                        for (int i = 0; i < ((CheckedListBox)ctrl).Items.Count; i++)
                        {
                            if (((CheckedListBox)ctrl).GetItemChecked(i))
                                b.Append('1');
                            else
                                b.Append('0');
                        }
                        prm.InnerText = b.ToString();
                    }
                    if (ctrl is IPAddressControlLib.IPAddressControl)
                    {
                        prm.InnerText = ctrl.Text;
                    }
                    if (ctrl is NumericUpDown)
                    {
                        prm.InnerText = ((NumericUpDown)ctrl).Value.ToString();
                    }
                    group.AppendChild(prm);
                }
                xmlParams.AppendChild(group);
            }
            xmlProfile.Save(filename);
            Success("Profile saved: " + name);
        }

        private void btSaveProfile_Click(object sender, EventArgs e)
        {
            SaveProfile(cbProfiles1.Text);
        }

        /// <summary>
        /// Returns true without reading any file for "Current", so applying it writes the form as
        /// it stands. It returns false after showing an error when the file's version differs.
        /// </summary>
        bool LoadProfile(string name)
        {
            if (name.Equals("Current"))
                return true;
            string filename = xmlPrinter.Name + "_" + name + ".xml";
            XmlDocument xmlProfile = new XmlDocument();

            xmlProfile.Load(filename);
            XmlNode xmlParams = xmlProfile.DocumentElement;
            if (xmlParams.Attributes["version"] == null || int.Parse(xmlParams.Attributes["version"].Value) != SETTINGS_VERSION)
            {
                Error(new Exception("Profile invalid or old: " + name));
                return false;
            }
            foreach (Control cont in this.Controls)
            {
                if (!(cont is GroupBox))
                    continue;
                if (cont.Tag == null || !cont.Enabled)
                    continue;
                // Unlike SaveProfile, disabled controls inside an enabled group are still loaded,
                // and any saved element without a matching control is skipped.
                foreach (Control ctrl in cont.Controls)
                {
                    if (ctrl.Tag == null)
                        continue;
                    XmlNode prm = xmlParams.SelectSingleNode(cont.Tag + "/" + ctrl.Name);
                    if (prm == null) continue;

                    string value = prm.InnerText;
                    if (ctrl is TextBox)
                    {
                        ((TextBox)ctrl).Text = value;
                    }
                    if (ctrl is ComboBox)
                    {
                        ((ComboBox)ctrl).SelectedIndex = int.Parse(value);
                    }
                    if (ctrl is CheckBox)
                    {
                        ((CheckBox)ctrl).Checked = value.Equals("1");
                    }
                    if (ctrl is CheckedListBox)
                    {
                        for (int i = 0; i < ((CheckedListBox)ctrl).Items.Count; i++)
                        {
                            ((CheckedListBox)ctrl).SetItemChecked(i, i < value.Length && value[i] == '1');
                        }
                    }
                    if (ctrl is IPAddressControlLib.IPAddressControl)
                    {
                        ctrl.Text = value;
                    }
                    if (ctrl is NumericUpDown)
                    {
                        ((NumericUpDown)ctrl).Value = int.Parse(value);
                    }
                }
            }
            Success("Profile loaded: " + name);
            return true;
        }

        private void cbProfiles_SelectedIndexChanged(object sender, EventArgs e)
        {
            ComboBox cb = (ComboBox)sender;
            // Choosing a profile only fills the form; nothing is sent until a write or apply
            // button is pressed.
            this.LoadProfile(cb.Text);
        }

        private void btPrintSelfTest_Click(object sender, EventArgs e)
        {
            Execute(null, delegate(ALNENORManager.Printer prn)
            {
                // Sends one command and expects no reply.
                prn.prnWrite(new byte[] { 0x1b, 0x54 });
            });
        }

        private void cbPrintFile_DropDown(object sender, EventArgs e)
        {
            // Clearing first replaces the items set in InitializeComponent with the .prn, .png,
            // .jpeg and .bmp files of the working directory.
            cbPrintFile.Items.Clear();
            foreach (string file in Directory.GetFiles(".\\", "*.prn"))
            {
                cbPrintFile.Items.Add(Path.GetFileName(file));
            }
            foreach (string file in Directory.GetFiles(".\\", "*.png"))
            {
                cbPrintFile.Items.Add(Path.GetFileName(file));
            }
            foreach (string file in Directory.GetFiles(".\\", "*.jpeg"))
            {
                cbPrintFile.Items.Add(Path.GetFileName(file));
            }
            foreach (string file in Directory.GetFiles(".\\", "*.bmp"))
            {
                cbPrintFile.Items.Add(Path.GetFileName(file));
            }
        }

        private void btPrintFile_Click(object sender, EventArgs e)
        {
            Execute(null, delegate(ALNENORManager.Printer prn)
            {
                // .prn files are sent unchanged and any other file is loaded as a bitmap; either
                // way each copy is followed by a 0x0C byte, repeated numLabels times.
                if( cbPrintFile.Text.ToLower().EndsWith(".prn"))
                {
                    byte[] prndata = File.ReadAllBytes(cbPrintFile.Text);
                    for (int i = 0; i < numLabels.Value; i++)
                    {
                        prn.prnWrite(prndata);
                        prn.prnWrite(new byte[] { 0x0C });
                    }
                }else
                {
                    using (Bitmap img = new Bitmap(cbPrintFile.Text))
                    for (int i = 0; i < numLabels.Value; i++)
                    {
                        prn.PrintImage(img,1);
                        prn.prnWrite(new byte[] { 0x0C });
                    }
                }
            });
        }

        private void btRestoreFactory_Click(object sender, EventArgs e)
        {
            Execute(null, delegate(ALNENORManager.Printer prn)
            {
                // Two commands are sent in one write and then the printer is turned off, so it
                // must be switched on again.
                prn.prnWrite(new byte[] { 0x1b, 0x5f, 0x1b, 0x5e });
                prn.TurnOff();
            });
        }

        private void btCalibrate_Click(object sender, EventArgs e)
        {
            Execute(null, delegate(ALNENORManager.Printer prn)
            {
                prn.prnWrite(new byte[] { 0x1B, 0x43, 0x41, 0x4C, 0x03 });
                // Waits with 15000 in place of the 100 that btRead passes to prnRead, then shows
                // the returned byte as the black mark value.
                byte[] rval = prn.prnRead(1, 15000);
                numBlackmark.Value = rval[0];
            });

        }

        private void btPrintLabel_Click(object sender, EventArgs e)
        {
            Execute(null, delegate(ALNENORManager.Printer prn)
            {
                // Reads label.prn from the working directory and sends it numLabels times, each
                // followed by 0x0C.
                byte[] prndata = File.ReadAllBytes("label.prn");
                for (int i = 0; i < numLabels.Value; i++)
                {
                    prn.prnWrite(prndata);
                    prn.prnWrite(new byte[] { 0x0C });
                }
            });
        }

        private void btFeedLabel_Click(object sender, EventArgs e)
        {
            Execute(null, delegate(ALNENORManager.Printer prn)
            {
                prn.prnWrite(new byte[] { 0x0C });
            });
        }

        private void btSaveProfile2_Click(object sender, EventArgs e)
        {
            SaveProfile(cbProfiles2.Text);
        }

        private void btWriteProfile1_Click(object sender, EventArgs e)
        {
            if (LoadProfile(cbProfiles1.Text))
                WriteSettings(cbProfiles1.Text);
        }

        private void btWriteProfile2_Click(object sender, EventArgs e)
        {
            if (LoadProfile(cbProfiles2.Text))
                this.WriteSettings(cbProfiles2.Text);
        }

        private void btReadSteps_Click(object sender, EventArgs e)
        {
            Execute(null, delegate(ALNENORManager.Printer prn)
            {
                // Sends the same command bytes that btRead uses for the black mark feed, but shows
                // the reply in numPeelerFeed.
                prn.prnWrite(new byte[] { 0x1B, 0x43, 0x41, 0x4C, 0x0B, 0x01 });
                byte[] val = prn.prnRead(1);
                numPeelerFeed.Value = val[0];
            });
        }

        private void btSetSteps_Click(object sender, EventArgs e)
        {
            Execute(null, delegate(ALNENORManager.Printer prn)
            {
                // Writes numPeelerFeed's value without the 0x10 that WriteSettings adds, then
                // shows the byte the printer returns.
                prn.prnWrite(new byte[] { 0x1B, 0x43, 0x41, 0x4C, 0x0B, (byte)numPeelerFeed.Value });
                byte[] val = prn.prnRead(1);
                numPeelerFeed.Value = val[0];
            });
        }

        private void btSaveProfile3_Click(object sender, EventArgs e)
        {
            SaveProfile(cbProfiles3.Text);
        }

        private void btWriteProfile3_Click(object sender, EventArgs e)
        {
            if (LoadProfile(cbProfiles3.Text))
                this.WriteSettings(cbProfiles3.Text);
        }

        private void cbRegion_SelectedIndexChanged(object sender, EventArgs e)
        {
            // cbRegion is sorted, so index 2 is "Japan A", which sets the channel to 14; every
            // other region resets it to 1.
            if (cbRegion.SelectedIndex == 2)
                numIBSSChannel.Value = 14;
            else
                numIBSSChannel.Value = 1;
        }

        private void btLockUnlock_Click(object sender, EventArgs e)
        {
            // The first save button's state stands for all three, which start disabled in
            // InitializeComponent.
            if (!btSaveProfile1.Enabled){
                btSaveProfile1.Enabled = true;
                btSaveProfile2.Enabled = true;
                btSaveProfile3.Enabled = true;
                btLockUnlock.Text = "Lock Save";
            }
            else
            {
                btSaveProfile1.Enabled = false;
                btSaveProfile2.Enabled = false;
                btSaveProfile3.Enabled = false;
                btLockUnlock.Text = "Unlock Save";
            }
        }

        private void cbNetMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            // cbNetMode is sorted, so index 0 is "Client (BSS)", which shows the region choice;
            // the other mode shows the channel instead.
            if (cbNetMode.SelectedIndex == 0)
            {
                cbRegion.Visible = true;
                numIBSSChannel.Visible = false;
            }else{
                cbRegion.Visible = false;
                numIBSSChannel.Visible = true;
            }
        }

        private void btPrintLongSelfTest_Click(object sender, EventArgs e)
        {
            Execute(null, delegate(ALNENORManager.Printer prn)
            {
                prn.prnWrite(new byte[] { 0x1b, 0x2E });
            });

        }

        protected override void Dispose(bool disposing)
        {
            // Disposes components only when called from Dispose rather than from a finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Builds the controls. The Tag values set here decide which groups and controls profiles
        /// store. The NumericUpDown ranges (16 to 255 for sensor values, 1 to 14 for the channel, 1
        /// to 65535 for the port) also limit values read back, because assigning a value outside a
        /// range throws.
        /// </summary>
        private void InitializeComponent()
        {
            this.cbPort = new ComboBox();
            this.label1 = new Label();
            this.gbGeneral = new GroupBox();
            this.label11 = new Label();
            this.btSetRTC = new Button();
            this.numAutoOff = new NumericUpDown();
            this.tbRTC = new TextBox();
            this.btGetRTC = new Button();
            this.label10 = new Label();
            this.cbPrintSpeed = new ComboBox();
            this.label9 = new Label();
            this.cbDarkness = new ComboBox();
            this.label8 = new Label();
            this.cbCodepage = new ComboBox();
            this.label7 = new Label();
            this.cbCountry = new ComboBox();
            this.label6 = new Label();
            this.gbCommunication = new GroupBox();
            this.btWrite = new Button();
            this.btRead = new Button();
            this.cbSpeed = new ComboBox();
            this.label2 = new Label();
            this.gbInfo = new GroupBox();
            this.tbInfo = new TextBox();
            this.lbMemory = new CheckedListBox();
            this.cbProfiles1 = new ComboBox();
            this.btSaveProfile1 = new Button();
            this.gbProfile = new GroupBox();
            this.btLockUnlock = new Button();
            this.label24 = new Label();
            this.btWriteProfile3 = new Button();
            this.btSaveProfile3 = new Button();
            this.cbProfiles3 = new ComboBox();
            this.btWriteProfile2 = new Button();
            this.btWriteProfile1 = new Button();
            this.btSaveProfile2 = new Button();
            this.cbProfiles2 = new ComboBox();
            this.ssStatus = new StatusStrip();
            this.lbStatus = new ToolStripStatusLabel();
            this.gbTests = new GroupBox();
            this.btPrintLongSelfTest = new Button();
            this.numLabels = new NumericUpDown();
            this.btFeedLabel = new Button();
            this.btPrintSelfTest = new Button();
            this.btRestoreFactory = new Button();
            this.label5 = new Label();
            this.btPrintFile = new Button();
            this.cbPrintFile = new ComboBox();
            this.numPeelerFeed = new NumericUpDown();
            this.btCalibrate = new Button();
            this.gbBlackmark = new GroupBox();
            this.numBlackMarkFeed = new NumericUpDown();
            this.label14 = new Label();
            this.label4 = new Label();
            this.numBlackmark = new NumericUpDown();
            this.label3 = new Label();
            this.label12 = new Label();
            this.numPeeler = new NumericUpDown();
            this.gbPeeler = new GroupBox();
            this.gbGap = new GroupBox();
            this.label13 = new Label();
            this.numGap = new NumericUpDown();
            this.gbWifi = new GroupBox();
            this.label23 = new Label();
            this.tbPassword = new TextBox();
            this.label22 = new Label();
            this.tbSSID = new TextBox();
            this.label21 = new Label();
            this.cbRegion = new ComboBox();
            this.label20 = new Label();
            this.numIBSSChannel = new NumericUpDown();
            this.label19 = new Label();
            this.cbNetMode = new ComboBox();
            this.label18 = new Label();
            this.cbDHCP = new CheckBox();
            this.numPort = new NumericUpDown();
            this.label17 = new Label();
            this.ipGateway = new IPAddressControlLib.IPAddressControl();
            this.label16 = new Label();
            this.ipMask = new IPAddressControlLib.IPAddressControl();
            this.label15 = new Label();
            this.ipAddress = new IPAddressControlLib.IPAddressControl();
            this.gbGeneral.SuspendLayout();
            ((ISupportInitialize)(this.numAutoOff)).BeginInit();
            this.gbCommunication.SuspendLayout();
            this.gbInfo.SuspendLayout();
            this.gbProfile.SuspendLayout();
            this.ssStatus.SuspendLayout();
            this.gbTests.SuspendLayout();
            ((ISupportInitialize)(this.numLabels)).BeginInit();
            ((ISupportInitialize)(this.numPeelerFeed)).BeginInit();
            this.gbBlackmark.SuspendLayout();
            ((ISupportInitialize)(this.numBlackMarkFeed)).BeginInit();
            ((ISupportInitialize)(this.numBlackmark)).BeginInit();
            ((ISupportInitialize)(this.numPeeler)).BeginInit();
            this.gbPeeler.SuspendLayout();
            this.gbGap.SuspendLayout();
            ((ISupportInitialize)(this.numGap)).BeginInit();
            this.gbWifi.SuspendLayout();
            ((ISupportInitialize)(this.numIBSSChannel)).BeginInit();
            ((ISupportInitialize)(this.numPort)).BeginInit();
            this.SuspendLayout();
            // 
            // cbPort
            // 
            this.cbPort.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbPort.FormattingEnabled = true;
            this.cbPort.Location = new Point(6, 35);
            this.cbPort.Name = "cbPort";
            this.cbPort.Size = new Size(89, 21);
            this.cbPort.Sorted = true;
            this.cbPort.TabIndex = 4;
            this.cbPort.DropDown += new EventHandler(this.cbPort_DropDown);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(3, 19);
            this.label1.Name = "label1";
            this.label1.Size = new Size(57, 13);
            this.label1.TabIndex = 5;
            this.label1.Text = "Serial port:";
            // 
            // gbGeneral
            // 
            this.gbGeneral.Controls.Add(this.label11);
            this.gbGeneral.Controls.Add(this.btSetRTC);
            this.gbGeneral.Controls.Add(this.numAutoOff);
            this.gbGeneral.Controls.Add(this.tbRTC);
            this.gbGeneral.Controls.Add(this.btGetRTC);
            this.gbGeneral.Controls.Add(this.label10);
            this.gbGeneral.Controls.Add(this.cbPrintSpeed);
            this.gbGeneral.Controls.Add(this.label9);
            this.gbGeneral.Controls.Add(this.cbDarkness);
            this.gbGeneral.Controls.Add(this.label8);
            this.gbGeneral.Controls.Add(this.cbCodepage);
            this.gbGeneral.Controls.Add(this.label7);
            this.gbGeneral.Controls.Add(this.cbCountry);
            this.gbGeneral.Controls.Add(this.label6);
            this.gbGeneral.Location = new Point(406, 12);
            this.gbGeneral.Name = "gbGeneral";
            this.gbGeneral.Size = new Size(388, 145);
            this.gbGeneral.TabIndex = 6;
            this.gbGeneral.TabStop = false;
            this.gbGeneral.Tag = "General";
            this.gbGeneral.Text = "General Settings";
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new Point(6, 98);
            this.label11.Name = "label11";
            this.label11.Size = new Size(88, 13);
            this.label11.TabIndex = 17;
            this.label11.Text = "Real Time Clock:";
            // 
            // btSetRTC
            // 
            this.btSetRTC.Location = new Point(293, 112);
            this.btSetRTC.Name = "btSetRTC";
            this.btSetRTC.Size = new Size(90, 23);
            this.btSetRTC.TabIndex = 16;
            this.btSetRTC.Text = "Synchronize";
            this.btSetRTC.UseVisualStyleBackColor = true;
            this.btSetRTC.Click += new EventHandler(this.btSetRTC_Click);
            // 
            // numAutoOff
            // 
            this.numAutoOff.Location = new Point(269, 41);
            this.numAutoOff.Maximum = new decimal(new int[] { 60, 0, 0, 0 });
            this.numAutoOff.Name = "numAutoOff";
            this.numAutoOff.Size = new Size(114, 20);
            this.numAutoOff.TabIndex = 15;
            this.numAutoOff.Tag = "General";
            this.numAutoOff.Value = new decimal(new int[] { 10, 0, 0, 0 });
            // 
            // tbRTC
            // 
            this.tbRTC.Location = new Point(9, 114);
            this.tbRTC.Name = "tbRTC";
            this.tbRTC.Size = new Size(182, 20);
            this.tbRTC.TabIndex = 15;
            // 
            // btGetRTC
            // 
            this.btGetRTC.Location = new Point(199, 112);
            this.btGetRTC.Name = "btGetRTC";
            this.btGetRTC.Size = new Size(90, 23);
            this.btGetRTC.TabIndex = 14;
            this.btGetRTC.Text = "Read";
            this.btGetRTC.UseVisualStyleBackColor = true;
            this.btGetRTC.Click += new EventHandler(this.btGetRTC_Click);
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new Point(196, 43);
            this.label10.Name = "label10";
            this.label10.Size = new Size(71, 13);
            this.label10.TabIndex = 14;
            this.label10.Text = "Auto Off(min):";
            // 
            // cbPrintSpeed
            // 
            this.cbPrintSpeed.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbPrintSpeed.FormattingEnabled = true;
            this.cbPrintSpeed.Location = new Point(269, 15);
            this.cbPrintSpeed.Name = "cbPrintSpeed";
            this.cbPrintSpeed.Size = new Size(114, 21);
            this.cbPrintSpeed.TabIndex = 12;
            this.cbPrintSpeed.Tag = "General";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new Point(196, 18);
            this.label9.Name = "label9";
            this.label9.Size = new Size(65, 13);
            this.label9.TabIndex = 13;
            this.label9.Text = "Print Speed:";
            // 
            // cbDarkness
            // 
            this.cbDarkness.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbDarkness.FormattingEnabled = true;
            this.cbDarkness.Location = new Point(76, 70);
            this.cbDarkness.Name = "cbDarkness";
            this.cbDarkness.Size = new Size(115, 21);
            this.cbDarkness.TabIndex = 10;
            this.cbDarkness.Tag = "General";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new Point(6, 73);
            this.label8.Name = "label8";
            this.label8.Size = new Size(55, 13);
            this.label8.TabIndex = 11;
            this.label8.Text = "Darkness:";
            // 
            // cbCodepage
            // 
            this.cbCodepage.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbCodepage.FormattingEnabled = true;
            this.cbCodepage.Items.AddRange(new object[] {
            "ENGLISH (437) ",
            "LATIN 1 (850) ",
            "PORTUGUESE (860)",
            "LITHUANIAN ",
            "LATIN 2 (852) ",
            "POLISH ",
            "TURKISH (857) ",
            "BALTIC (775) ",
            "BULGARIAN (856) ",
            "RUSSIAN (866) ",
            "LATVIAN ",
            "GREEK (737) ",
            "HEBREW (862) ",
            "WESTERN (1252) ",
            "CE (1250) ",
            "TURKISH (1254) ",
            "BALTIC (1257) ",
            "CYRILLIC (1251) ",
            "GREEK (1253) ",
            "HEBREW (1255) ",
            "KATAKANA ",
            "ARABIC ",
            "ARABIC (1256) ",
            "ARABIC (Arabic digits)",
            "ARABIC (Farsi digits)",
            "UTF-8"});
            this.cbCodepage.Location = new Point(76, 43);
            this.cbCodepage.Name = "cbCodepage";
            this.cbCodepage.Size = new Size(115, 21);
            this.cbCodepage.TabIndex = 8;
            this.cbCodepage.Tag = "General";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new Point(6, 46);
            this.label7.Name = "label7";
            this.label7.Size = new Size(59, 13);
            this.label7.TabIndex = 9;
            this.label7.Text = "Codepage:";
            // 
            // cbCountry
            // 
            this.cbCountry.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbCountry.FormattingEnabled = true;
            this.cbCountry.Items.AddRange(new object[] {
            "U.S.A.  ",
            "France  ",
            "Germany  ",
            "U.K. ",
            "Denmark I ",
            "Sweden  ",
            "Italy  ",
            "Spain I",
            "Japan  ",
            "Norway  ",
            "Denmark II",
            "Spain II  ",
            "Latin America",
            "Korea  "});
            this.cbCountry.Location = new Point(76, 16);
            this.cbCountry.Name = "cbCountry";
            this.cbCountry.Size = new Size(115, 21);
            this.cbCountry.TabIndex = 6;
            this.cbCountry.Tag = "General";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new Point(6, 19);
            this.label6.Name = "label6";
            this.label6.Size = new Size(46, 13);
            this.label6.TabIndex = 7;
            this.label6.Text = "Country:";
            // 
            // gbCommunication
            // 
            this.gbCommunication.Controls.Add(this.btWrite);
            this.gbCommunication.Controls.Add(this.btRead);
            this.gbCommunication.Controls.Add(this.cbSpeed);
            this.gbCommunication.Controls.Add(this.label2);
            this.gbCommunication.Controls.Add(this.cbPort);
            this.gbCommunication.Controls.Add(this.label1);
            this.gbCommunication.Location = new Point(12, 12);
            this.gbCommunication.Name = "gbCommunication";
            this.gbCommunication.Size = new Size(387, 66);
            this.gbCommunication.TabIndex = 7;
            this.gbCommunication.TabStop = false;
            this.gbCommunication.Text = "Communication";
            // 
            // btWrite
            // 
            this.btWrite.BackColor = Color.Salmon;
            this.btWrite.Location = new Point(290, 19);
            this.btWrite.Name = "btWrite";
            this.btWrite.Size = new Size(91, 38);
            this.btWrite.TabIndex = 9;
            this.btWrite.Text = "Write Settings";
            this.btWrite.UseVisualStyleBackColor = false;
            this.btWrite.Click += new EventHandler(this.btWrite_Click);
            // 
            // btRead
            // 
            this.btRead.BackColor = Color.LightGreen;
            this.btRead.Location = new Point(196, 19);
            this.btRead.Name = "btRead";
            this.btRead.Size = new Size(91, 38);
            this.btRead.TabIndex = 8;
            this.btRead.Text = "Read Settings";
            this.btRead.UseVisualStyleBackColor = false;
            this.btRead.Click += new EventHandler(this.btRead_Click);
            // 
            // cbSpeed
            // 
            this.cbSpeed.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbSpeed.FormattingEnabled = true;
            this.cbSpeed.Items.AddRange(new object[] {
            "115200",
            "1200",
            "19200",
            "2400",
            "38400",
            "4800",
            "57600",
            "9600"});
            this.cbSpeed.Location = new Point(101, 35);
            this.cbSpeed.Name = "cbSpeed";
            this.cbSpeed.Size = new Size(89, 21);
            this.cbSpeed.Sorted = true;
            this.cbSpeed.TabIndex = 6;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new Point(98, 19);
            this.label2.Name = "label2";
            this.label2.Size = new Size(70, 13);
            this.label2.TabIndex = 7;
            this.label2.Text = "Serial Speed:";
            // 
            // gbInfo
            // 
            this.gbInfo.Controls.Add(this.tbInfo);
            this.gbInfo.Controls.Add(this.lbMemory);
            this.gbInfo.Location = new Point(12, 220);
            this.gbInfo.Name = "gbInfo";
            this.gbInfo.Size = new Size(387, 253);
            this.gbInfo.TabIndex = 7;
            this.gbInfo.TabStop = false;
            this.gbInfo.Tag = "Switches";
            this.gbInfo.Text = "Printer Information and Memory Switches";
            // 
            // tbInfo
            // 
            this.tbInfo.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
            this.tbInfo.Location = new Point(7, 19);
            this.tbInfo.Multiline = true;
            this.tbInfo.Name = "tbInfo";
            this.tbInfo.ReadOnly = true;
            this.tbInfo.Size = new Size(183, 229);
            this.tbInfo.TabIndex = 0;
            // 
            // lbMemory
            // 
            this.lbMemory.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left)));
            this.lbMemory.CheckOnClick = true;
            this.lbMemory.FormattingEnabled = true;
            this.lbMemory.Location = new Point(196, 19);
            this.lbMemory.Name = "lbMemory";
            this.lbMemory.Size = new Size(185, 229);
            this.lbMemory.TabIndex = 0;
            this.lbMemory.Tag = "General";
            // 
            // cbProfiles1
            // 
            this.cbProfiles1.FormattingEnabled = true;
            this.cbProfiles1.Location = new Point(6, 19);
            this.cbProfiles1.Name = "cbProfiles1";
            this.cbProfiles1.Size = new Size(184, 21);
            this.cbProfiles1.Sorted = true;
            this.cbProfiles1.TabIndex = 10;
            this.cbProfiles1.DropDown += new EventHandler(this.cbProfiles_DropDown);
            this.cbProfiles1.SelectedIndexChanged += new EventHandler(this.cbProfiles_SelectedIndexChanged);
            // 
            // btSaveProfile1
            // 
            this.btSaveProfile1.Enabled = false;
            this.btSaveProfile1.Location = new Point(196, 17);
            this.btSaveProfile1.Name = "btSaveProfile1";
            this.btSaveProfile1.Size = new Size(91, 23);
            this.btSaveProfile1.TabIndex = 12;
            this.btSaveProfile1.Text = "Save Profile";
            this.btSaveProfile1.UseVisualStyleBackColor = true;
            this.btSaveProfile1.Click += new EventHandler(this.btSaveProfile_Click);
            // 
            // gbProfile
            // 
            this.gbProfile.Controls.Add(this.btLockUnlock);
            this.gbProfile.Controls.Add(this.label24);
            this.gbProfile.Controls.Add(this.btWriteProfile3);
            this.gbProfile.Controls.Add(this.btSaveProfile3);
            this.gbProfile.Controls.Add(this.cbProfiles3);
            this.gbProfile.Controls.Add(this.btWriteProfile2);
            this.gbProfile.Controls.Add(this.btWriteProfile1);
            this.gbProfile.Controls.Add(this.btSaveProfile2);
            this.gbProfile.Controls.Add(this.cbProfiles2);
            this.gbProfile.Controls.Add(this.btSaveProfile1);
            this.gbProfile.Controls.Add(this.cbProfiles1);
            this.gbProfile.Location = new Point(12, 84);
            this.gbProfile.Name = "gbProfile";
            this.gbProfile.Size = new Size(387, 130);
            this.gbProfile.TabIndex = 8;
            this.gbProfile.TabStop = false;
            this.gbProfile.Text = "Profile Management";
            // 
            // btLockUnlock
            // 
            this.btLockUnlock.Location = new Point(196, 98);
            this.btLockUnlock.Name = "btLockUnlock";
            this.btLockUnlock.Size = new Size(91, 23);
            this.btLockUnlock.TabIndex = 22;
            this.btLockUnlock.Text = "Unlock Save";
            this.btLockUnlock.UseVisualStyleBackColor = true;
            this.btLockUnlock.Click += new EventHandler(this.btLockUnlock_Click);
            // 
            // label24
            // 
            this.label24.AutoSize = true;
            this.label24.Location = new Point(3, 103);
            this.label24.Name = "label24";
            this.label24.Size = new Size(130, 13);
            this.label24.TabIndex = 21;
            this.label24.Text = "Lock/Unlock profile save:";
            // 
            // btWriteProfile3
            // 
            this.btWriteProfile3.BackColor = Color.Salmon;
            this.btWriteProfile3.Location = new Point(290, 71);
            this.btWriteProfile3.Name = "btWriteProfile3";
            this.btWriteProfile3.Size = new Size(91, 23);
            this.btWriteProfile3.TabIndex = 20;
            this.btWriteProfile3.Text = "Apply Profile";
            this.btWriteProfile3.UseVisualStyleBackColor = false;
            this.btWriteProfile3.Click += new EventHandler(this.btWriteProfile3_Click);
            // 
            // btSaveProfile3
            // 
            this.btSaveProfile3.Enabled = false;
            this.btSaveProfile3.Location = new Point(196, 71);
            this.btSaveProfile3.Name = "btSaveProfile3";
            this.btSaveProfile3.Size = new Size(91, 23);
            this.btSaveProfile3.TabIndex = 19;
            this.btSaveProfile3.Text = "Save Profile";
            this.btSaveProfile3.UseVisualStyleBackColor = true;
            this.btSaveProfile3.Click += new EventHandler(this.btSaveProfile3_Click);
            // 
            // cbProfiles3
            // 
            this.cbProfiles3.FormattingEnabled = true;
            this.cbProfiles3.Location = new Point(6, 73);
            this.cbProfiles3.Name = "cbProfiles3";
            this.cbProfiles3.Size = new Size(184, 21);
            this.cbProfiles3.Sorted = true;
            this.cbProfiles3.TabIndex = 18;
            this.cbProfiles3.DropDown += new EventHandler(this.cbProfiles_DropDown);
            this.cbProfiles3.SelectedIndexChanged += new EventHandler(this.cbProfiles_SelectedIndexChanged);
            // 
            // btWriteProfile2
            // 
            this.btWriteProfile2.BackColor = Color.Salmon;
            this.btWriteProfile2.Location = new Point(290, 44);
            this.btWriteProfile2.Name = "btWriteProfile2";
            this.btWriteProfile2.Size = new Size(91, 23);
            this.btWriteProfile2.TabIndex = 17;
            this.btWriteProfile2.Text = "Apply Profile";
            this.btWriteProfile2.UseVisualStyleBackColor = false;
            this.btWriteProfile2.Click += new EventHandler(this.btWriteProfile2_Click);
            // 
            // btWriteProfile1
            // 
            this.btWriteProfile1.BackColor = Color.Salmon;
            this.btWriteProfile1.Location = new Point(290, 17);
            this.btWriteProfile1.Name = "btWriteProfile1";
            this.btWriteProfile1.Size = new Size(91, 23);
            this.btWriteProfile1.TabIndex = 16;
            this.btWriteProfile1.Text = "Apply Profile";
            this.btWriteProfile1.UseVisualStyleBackColor = false;
            this.btWriteProfile1.Click += new EventHandler(this.btWriteProfile1_Click);
            // 
            // btSaveProfile2
            // 
            this.btSaveProfile2.Enabled = false;
            this.btSaveProfile2.Location = new Point(196, 44);
            this.btSaveProfile2.Name = "btSaveProfile2";
            this.btSaveProfile2.Size = new Size(91, 23);
            this.btSaveProfile2.TabIndex = 15;
            this.btSaveProfile2.Text = "Save Profile";
            this.btSaveProfile2.UseVisualStyleBackColor = true;
            this.btSaveProfile2.Click += new EventHandler(this.btSaveProfile2_Click);
            // 
            // cbProfiles2
            // 
            this.cbProfiles2.FormattingEnabled = true;
            this.cbProfiles2.Location = new Point(6, 46);
            this.cbProfiles2.Name = "cbProfiles2";
            this.cbProfiles2.Size = new Size(184, 21);
            this.cbProfiles2.Sorted = true;
            this.cbProfiles2.TabIndex = 14;
            this.cbProfiles2.DropDown += new EventHandler(this.cbProfiles_DropDown);
            this.cbProfiles2.SelectedIndexChanged += new EventHandler(this.cbProfiles_SelectedIndexChanged);
            // 
            // ssStatus
            // 
            this.ssStatus.AutoSize = false;
            this.ssStatus.Items.AddRange(new ToolStripItem[] {
            this.lbStatus});
            this.ssStatus.Location = new Point(0, 629);
            this.ssStatus.Name = "ssStatus";
            this.ssStatus.Size = new Size(807, 35);
            this.ssStatus.TabIndex = 9;
            // 
            // lbStatus
            // 
            this.lbStatus.Font = new Font("Segoe UI", 18F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(204)));
            this.lbStatus.Name = "lbStatus";
            this.lbStatus.Size = new Size(0, 30);
            // 
            // gbTests
            // 
            this.gbTests.Controls.Add(this.btPrintLongSelfTest);
            this.gbTests.Controls.Add(this.numLabels);
            this.gbTests.Controls.Add(this.btFeedLabel);
            this.gbTests.Controls.Add(this.btPrintSelfTest);
            this.gbTests.Controls.Add(this.btRestoreFactory);
            this.gbTests.Controls.Add(this.label5);
            this.gbTests.Controls.Add(this.btPrintFile);
            this.gbTests.Controls.Add(this.cbPrintFile);
            this.gbTests.Location = new Point(12, 479);
            this.gbTests.Name = "gbTests";
            this.gbTests.Size = new Size(387, 145);
            this.gbTests.TabIndex = 8;
            this.gbTests.TabStop = false;
            this.gbTests.Text = "Tests";
            // 
            // btPrintLongSelfTest
            // 
            this.btPrintLongSelfTest.Location = new Point(136, 60);
            this.btPrintLongSelfTest.Name = "btPrintLongSelfTest";
            this.btPrintLongSelfTest.Size = new Size(54, 23);
            this.btPrintLongSelfTest.TabIndex = 24;
            this.btPrintLongSelfTest.Text = "Long";
            this.btPrintLongSelfTest.UseVisualStyleBackColor = true;
            this.btPrintLongSelfTest.Click += new EventHandler(this.btPrintLongSelfTest_Click);
            // 
            // numLabels
            // 
            this.numLabels.Location = new Point(198, 33);
            this.numLabels.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numLabels.Name = "numLabels";
            this.numLabels.Size = new Size(40, 20);
            this.numLabels.TabIndex = 18;
            this.numLabels.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // btFeedLabel
            // 
            this.btFeedLabel.Location = new Point(196, 60);
            this.btFeedLabel.Name = "btFeedLabel";
            this.btFeedLabel.Size = new Size(186, 23);
            this.btFeedLabel.TabIndex = 23;
            this.btFeedLabel.Text = "Feed Label";
            this.btFeedLabel.UseVisualStyleBackColor = true;
            this.btFeedLabel.Click += new EventHandler(this.btFeedLabel_Click);
            // 
            // btPrintSelfTest
            // 
            this.btPrintSelfTest.Location = new Point(6, 60);
            this.btPrintSelfTest.Name = "btPrintSelfTest";
            this.btPrintSelfTest.Size = new Size(127, 23);
            this.btPrintSelfTest.TabIndex = 20;
            this.btPrintSelfTest.Text = "Print Self Test";
            this.btPrintSelfTest.UseVisualStyleBackColor = true;
            this.btPrintSelfTest.Click += new EventHandler(this.btPrintSelfTest_Click);
            // 
            // btRestoreFactory
            // 
            this.btRestoreFactory.ForeColor = Color.Red;
            this.btRestoreFactory.Location = new Point(196, 116);
            this.btRestoreFactory.Name = "btRestoreFactory";
            this.btRestoreFactory.Size = new Size(186, 23);
            this.btRestoreFactory.TabIndex = 19;
            this.btRestoreFactory.Text = "Restore Factory Defaults!";
            this.btRestoreFactory.UseVisualStyleBackColor = true;
            this.btRestoreFactory.Click += new EventHandler(this.btRestoreFactory_Click);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new Point(3, 17);
            this.label5.Name = "label5";
            this.label5.Size = new Size(50, 13);
            this.label5.TabIndex = 16;
            this.label5.Text = "Print File:";
            // 
            // btPrintFile
            // 
            this.btPrintFile.Location = new Point(243, 32);
            this.btPrintFile.Name = "btPrintFile";
            this.btPrintFile.Size = new Size(139, 23);
            this.btPrintFile.TabIndex = 15;
            this.btPrintFile.Text = "Print";
            this.btPrintFile.UseVisualStyleBackColor = true;
            this.btPrintFile.Click += new EventHandler(this.btPrintFile_Click);
            // 
            // cbPrintFile
            // 
            this.cbPrintFile.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbPrintFile.FormattingEnabled = true;
            this.cbPrintFile.Items.AddRange(new object[] {
            "U.S.A.  ",
            "France  ",
            "Germany  ",
            "U.K. ",
            "Denmark I ",
            "Sweden  ",
            "Italy  ",
            "Spain I",
            "Japan  ",
            "Norway  ",
            "Denmark II",
            "Spain II  ",
            "Latin America",
            "Korea  "});
            this.cbPrintFile.Location = new Point(6, 33);
            this.cbPrintFile.Name = "cbPrintFile";
            this.cbPrintFile.Size = new Size(184, 21);
            this.cbPrintFile.TabIndex = 7;
            this.cbPrintFile.DropDown += new EventHandler(this.cbPrintFile_DropDown);
            // 
            // numPeelerFeed
            // 
            this.numPeelerFeed.Location = new Point(334, 19);
            this.numPeelerFeed.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
            this.numPeelerFeed.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numPeelerFeed.Name = "numPeelerFeed";
            this.numPeelerFeed.Size = new Size(49, 20);
            this.numPeelerFeed.TabIndex = 28;
            this.numPeelerFeed.Tag = "Peeler";
            this.numPeelerFeed.Value = new decimal(new int[] { 32, 0, 0, 0 });
            // 
            // btCalibrate
            // 
            this.btCalibrate.Location = new Point(198, 15);
            this.btCalibrate.Name = "btCalibrate";
            this.btCalibrate.Size = new Size(184, 23);
            this.btCalibrate.TabIndex = 21;
            this.btCalibrate.Text = "Auto Calibrate Blackmark";
            this.btCalibrate.UseVisualStyleBackColor = true;
            this.btCalibrate.Click += new EventHandler(this.btCalibrate_Click);
            // 
            // gbBlackmark
            // 
            this.gbBlackmark.Controls.Add(this.numBlackMarkFeed);
            this.gbBlackmark.Controls.Add(this.label14);
            this.gbBlackmark.Controls.Add(this.label4);
            this.gbBlackmark.Controls.Add(this.numBlackmark);
            this.gbBlackmark.Controls.Add(this.btCalibrate);
            this.gbBlackmark.Location = new Point(407, 163);
            this.gbBlackmark.Name = "gbBlackmark";
            this.gbBlackmark.Size = new Size(387, 68);
            this.gbBlackmark.TabIndex = 10;
            this.gbBlackmark.TabStop = false;
            this.gbBlackmark.Tag = "BlackMark";
            this.gbBlackmark.Text = "Blackmark Sensor";
            // 
            // numBlackMarkFeed
            // 
            this.numBlackMarkFeed.Location = new Point(143, 42);
            this.numBlackMarkFeed.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
            this.numBlackMarkFeed.Minimum = new decimal(new int[] { 16, 0, 0, 0 });
            this.numBlackMarkFeed.Name = "numBlackMarkFeed";
            this.numBlackMarkFeed.Size = new Size(49, 20);
            this.numBlackMarkFeed.TabIndex = 32;
            this.numBlackMarkFeed.Tag = "BlackMark";
            this.numBlackMarkFeed.Value = new decimal(new int[] { 32, 0, 0, 0 });
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new Point(6, 45);
            this.label14.Name = "label14";
            this.label14.Size = new Size(133, 13);
            this.label14.TabIndex = 31;
            this.label14.Text = "Feed after black mark (px):";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new Point(6, 20);
            this.label4.Name = "label4";
            this.label4.Size = new Size(129, 13);
            this.label4.TabIndex = 29;
            this.label4.Text = "Black mark median value:";
            // 
            // numBlackmark
            // 
            this.numBlackmark.Location = new Point(143, 17);
            this.numBlackmark.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
            this.numBlackmark.Minimum = new decimal(new int[] { 16, 0, 0, 0 });
            this.numBlackmark.Name = "numBlackmark";
            this.numBlackmark.Size = new Size(49, 20);
            this.numBlackmark.TabIndex = 30;
            this.numBlackmark.Tag = "BlackMark";
            this.numBlackmark.Value = new decimal(new int[] { 32, 0, 0, 0 });
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new Point(197, 22);
            this.label3.Name = "label3";
            this.label3.Size = new Size(141, 13);
            this.label3.TabIndex = 18;
            this.label3.Text = "Feed after label remove (px):";
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new Point(7, 22);
            this.label12.Name = "label12";
            this.label12.Size = new Size(106, 13);
            this.label12.TabIndex = 31;
            this.label12.Text = "Peeler median value:";
            // 
            // numPeeler
            // 
            this.numPeeler.Location = new Point(144, 19);
            this.numPeeler.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
            this.numPeeler.Minimum = new decimal(new int[] { 16, 0, 0, 0 });
            this.numPeeler.Name = "numPeeler";
            this.numPeeler.Size = new Size(49, 20);
            this.numPeeler.TabIndex = 32;
            this.numPeeler.Tag = "Peeler";
            this.numPeeler.Value = new decimal(new int[] { 32, 0, 0, 0 });
            // 
            // gbPeeler
            // 
            this.gbPeeler.Controls.Add(this.numPeelerFeed);
            this.gbPeeler.Controls.Add(this.label12);
            this.gbPeeler.Controls.Add(this.label3);
            this.gbPeeler.Controls.Add(this.numPeeler);
            this.gbPeeler.Location = new Point(406, 290);
            this.gbPeeler.Name = "gbPeeler";
            this.gbPeeler.Size = new Size(388, 47);
            this.gbPeeler.TabIndex = 33;
            this.gbPeeler.TabStop = false;
            this.gbPeeler.Tag = "Peeler";
            this.gbPeeler.Text = "Peeler";
            // 
            // gbGap
            // 
            this.gbGap.Controls.Add(this.label13);
            this.gbGap.Controls.Add(this.numGap);
            this.gbGap.Location = new Point(406, 237);
            this.gbGap.Name = "gbGap";
            this.gbGap.Size = new Size(388, 47);
            this.gbGap.TabIndex = 34;
            this.gbGap.TabStop = false;
            this.gbGap.Tag = "Gap";
            this.gbGap.Text = "Gap Sensor";
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new Point(7, 22);
            this.label13.Name = "label13";
            this.label13.Size = new Size(130, 13);
            this.label13.TabIndex = 31;
            this.label13.Text = "Gap sensor median value:";
            // 
            // numGap
            // 
            this.numGap.Location = new Point(144, 19);
            this.numGap.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
            this.numGap.Minimum = new decimal(new int[] { 16, 0, 0, 0 });
            this.numGap.Name = "numGap";
            this.numGap.Size = new Size(49, 20);
            this.numGap.TabIndex = 32;
            this.numGap.Tag = "Gap";
            this.numGap.Value = new decimal(new int[] { 32, 0, 0, 0 });
            // 
            // gbWifi
            // 
            this.gbWifi.Controls.Add(this.label23);
            this.gbWifi.Controls.Add(this.tbPassword);
            this.gbWifi.Controls.Add(this.label22);
            this.gbWifi.Controls.Add(this.tbSSID);
            this.gbWifi.Controls.Add(this.label21);
            this.gbWifi.Controls.Add(this.cbRegion);
            this.gbWifi.Controls.Add(this.label20);
            this.gbWifi.Controls.Add(this.numIBSSChannel);
            this.gbWifi.Controls.Add(this.label19);
            this.gbWifi.Controls.Add(this.cbNetMode);
            this.gbWifi.Controls.Add(this.label18);
            this.gbWifi.Controls.Add(this.cbDHCP);
            this.gbWifi.Controls.Add(this.numPort);
            this.gbWifi.Controls.Add(this.label17);
            this.gbWifi.Controls.Add(this.ipGateway);
            this.gbWifi.Controls.Add(this.label16);
            this.gbWifi.Controls.Add(this.ipMask);
            this.gbWifi.Controls.Add(this.label15);
            this.gbWifi.Controls.Add(this.ipAddress);
            this.gbWifi.Location = new Point(407, 344);
            this.gbWifi.Name = "gbWifi";
            this.gbWifi.Size = new Size(387, 152);
            this.gbWifi.TabIndex = 35;
            this.gbWifi.TabStop = false;
            this.gbWifi.Tag = "Wifi";
            this.gbWifi.Text = "WiFi";
            // 
            // label23
            // 
            this.label23.AutoSize = true;
            this.label23.Location = new Point(196, 128);
            this.label23.Name = "label23";
            this.label23.Size = new Size(56, 13);
            this.label23.TabIndex = 48;
            this.label23.Text = "Password:";
            // 
            // tbPassword
            // 
            this.tbPassword.Location = new Point(268, 124);
            this.tbPassword.Name = "tbPassword";
            this.tbPassword.Size = new Size(114, 20);
            this.tbPassword.TabIndex = 47;
            this.tbPassword.Tag = "WiFi";
            // 
            // label22
            // 
            this.label22.AutoSize = true;
            this.label22.Location = new Point(6, 128);
            this.label22.Name = "label22";
            this.label22.Size = new Size(35, 13);
            this.label22.TabIndex = 46;
            this.label22.Text = "SSID:";
            // 
            // tbSSID
            // 
            this.tbSSID.Location = new Point(75, 124);
            this.tbSSID.Name = "tbSSID";
            this.tbSSID.Size = new Size(115, 20);
            this.tbSSID.TabIndex = 45;
            this.tbSSID.Tag = "WiFi";
            // 
            // label21
            // 
            this.label21.AutoSize = true;
            this.label21.Location = new Point(196, 102);
            this.label21.Name = "label21";
            this.label21.Size = new Size(44, 13);
            this.label21.TabIndex = 44;
            this.label21.Text = "Region:";
            // 
            // cbRegion
            // 
            this.cbRegion.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbRegion.FormattingEnabled = true;
            this.cbRegion.Items.AddRange(new object[] {
            "America",
            "Europe",
            "Japan A",
            "Japan B"});
            this.cbRegion.Location = new Point(268, 97);
            this.cbRegion.Name = "cbRegion";
            this.cbRegion.Size = new Size(114, 21);
            this.cbRegion.Sorted = true;
            this.cbRegion.TabIndex = 43;
            this.cbRegion.Tag = "WiFi";
            this.cbRegion.SelectedIndexChanged += new EventHandler(this.cbRegion_SelectedIndexChanged);
            // 
            // label20
            // 
            this.label20.AutoSize = true;
            this.label20.Location = new Point(6, 102);
            this.label20.Name = "label20";
            this.label20.Size = new Size(62, 13);
            this.label20.TabIndex = 41;
            this.label20.Text = "IBSS Chan:";
            // 
            // numIBSSChannel
            // 
            this.numIBSSChannel.Location = new Point(75, 98);
            this.numIBSSChannel.Maximum = new decimal(new int[] { 14, 0, 0, 0 });
            this.numIBSSChannel.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numIBSSChannel.Name = "numIBSSChannel";
            this.numIBSSChannel.Size = new Size(115, 20);
            this.numIBSSChannel.TabIndex = 42;
            this.numIBSSChannel.Tag = "WiFi";
            this.numIBSSChannel.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // label19
            // 
            this.label19.AutoSize = true;
            this.label19.Location = new Point(196, 76);
            this.label19.Name = "label19";
            this.label19.Size = new Size(57, 13);
            this.label19.TabIndex = 40;
            this.label19.Text = "Net Mode:";
            // 
            // cbNetMode
            // 
            this.cbNetMode.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbNetMode.FormattingEnabled = true;
            this.cbNetMode.Items.AddRange(new object[] {
            "Client (BSS)",
            "Router (IBSS)"});
            this.cbNetMode.Location = new Point(268, 71);
            this.cbNetMode.Name = "cbNetMode";
            this.cbNetMode.Size = new Size(114, 21);
            this.cbNetMode.Sorted = true;
            this.cbNetMode.TabIndex = 39;
            this.cbNetMode.Tag = "WiFi";
            this.cbNetMode.SelectedIndexChanged += new EventHandler(this.cbNetMode_SelectedIndexChanged);
            // 
            // label18
            // 
            this.label18.AutoSize = true;
            this.label18.Location = new Point(6, 74);
            this.label18.Name = "label18";
            this.label18.Size = new Size(29, 13);
            this.label18.TabIndex = 33;
            this.label18.Text = "Port:";
            // 
            // cbDHCP
            // 
            this.cbDHCP.AutoSize = true;
            this.cbDHCP.Location = new Point(199, 49);
            this.cbDHCP.Name = "cbDHCP";
            this.cbDHCP.Size = new Size(98, 17);
            this.cbDHCP.TabIndex = 38;
            this.cbDHCP.Tag = "WiFi";
            this.cbDHCP.Text = "DHCP Enabled";
            this.cbDHCP.UseVisualStyleBackColor = true;
            // 
            // numPort
            // 
            this.numPort.Location = new Point(75, 72);
            this.numPort.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
            this.numPort.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numPort.Name = "numPort";
            this.numPort.Size = new Size(115, 20);
            this.numPort.TabIndex = 34;
            this.numPort.Tag = "WiFi";
            this.numPort.Value = new decimal(new int[] { 9100, 0, 0, 0 });
            // 
            // label17
            // 
            this.label17.AutoSize = true;
            this.label17.Location = new Point(6, 49);
            this.label17.Name = "label17";
            this.label17.Size = new Size(52, 13);
            this.label17.TabIndex = 37;
            this.label17.Text = "Gateway:";
            // 
            // ipGateway
            // 
            this.ipGateway.AllowInternalTab = false;
            this.ipGateway.AutoHeight = true;
            this.ipGateway.BackColor = SystemColors.Window;
            this.ipGateway.BorderStyle = BorderStyle.Fixed3D;
            this.ipGateway.Cursor = Cursors.IBeam;
            this.ipGateway.Location = new Point(75, 46);
            this.ipGateway.MinimumSize = new Size(87, 20);
            this.ipGateway.Name = "ipGateway";
            this.ipGateway.ReadOnly = false;
            this.ipGateway.Size = new Size(115, 20);
            this.ipGateway.TabIndex = 36;
            this.ipGateway.Tag = "WiFi";
            this.ipGateway.Text = "...";
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Location = new Point(196, 23);
            this.label16.Name = "label16";
            this.label16.Size = new Size(36, 13);
            this.label16.TabIndex = 35;
            this.label16.Text = "Mask:";
            // 
            // ipMask
            // 
            this.ipMask.AllowInternalTab = false;
            this.ipMask.AutoHeight = true;
            this.ipMask.BackColor = SystemColors.Window;
            this.ipMask.BorderStyle = BorderStyle.Fixed3D;
            this.ipMask.Cursor = Cursors.IBeam;
            this.ipMask.Location = new Point(267, 19);
            this.ipMask.MinimumSize = new Size(87, 20);
            this.ipMask.Name = "ipMask";
            this.ipMask.ReadOnly = false;
            this.ipMask.Size = new Size(115, 20);
            this.ipMask.TabIndex = 34;
            this.ipMask.Tag = "WiFi";
            this.ipMask.Text = "...";
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new Point(6, 23);
            this.label15.Name = "label15";
            this.label15.Size = new Size(61, 13);
            this.label15.TabIndex = 33;
            this.label15.Text = "IP Address:";
            // 
            // ipAddress
            // 
            this.ipAddress.AllowInternalTab = false;
            this.ipAddress.AutoHeight = true;
            this.ipAddress.BackColor = SystemColors.Window;
            this.ipAddress.BorderStyle = BorderStyle.Fixed3D;
            this.ipAddress.Cursor = Cursors.IBeam;
            this.ipAddress.Location = new Point(75, 19);
            this.ipAddress.MinimumSize = new Size(87, 20);
            this.ipAddress.Name = "ipAddress";
            this.ipAddress.ReadOnly = false;
            this.ipAddress.Size = new Size(115, 20);
            this.ipAddress.TabIndex = 0;
            this.ipAddress.Tag = "WiFi";
            this.ipAddress.Text = "...";
            // 
            // FormMain
            // 
            this.AcceptButton = this.btRead;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(807, 664);
            this.Controls.Add(this.gbWifi);
            this.Controls.Add(this.gbGap);
            this.Controls.Add(this.gbPeeler);
            this.Controls.Add(this.gbBlackmark);
            this.Controls.Add(this.gbTests);
            this.Controls.Add(this.ssStatus);
            this.Controls.Add(this.gbProfile);
            this.Controls.Add(this.gbInfo);
            this.Controls.Add(this.gbCommunication);
            this.Controls.Add(this.gbGeneral);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "FormMain";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "PrinterConfig 1.8";
            this.FormClosing += new FormClosingEventHandler(this.FormMain_FormClosing);
            this.Load += new EventHandler(this.FormMain_Load);
            this.gbGeneral.ResumeLayout(false);
            this.gbGeneral.PerformLayout();
            ((ISupportInitialize)(this.numAutoOff)).EndInit();
            this.gbCommunication.ResumeLayout(false);
            this.gbCommunication.PerformLayout();
            this.gbInfo.ResumeLayout(false);
            this.gbInfo.PerformLayout();
            this.gbProfile.ResumeLayout(false);
            this.gbProfile.PerformLayout();
            this.ssStatus.ResumeLayout(false);
            this.ssStatus.PerformLayout();
            this.gbTests.ResumeLayout(false);
            this.gbTests.PerformLayout();
            ((ISupportInitialize)(this.numLabels)).EndInit();
            ((ISupportInitialize)(this.numPeelerFeed)).EndInit();
            this.gbBlackmark.ResumeLayout(false);
            this.gbBlackmark.PerformLayout();
            ((ISupportInitialize)(this.numBlackMarkFeed)).EndInit();
            ((ISupportInitialize)(this.numBlackmark)).EndInit();
            ((ISupportInitialize)(this.numPeeler)).EndInit();
            this.gbPeeler.ResumeLayout(false);
            this.gbPeeler.PerformLayout();
            this.gbGap.ResumeLayout(false);
            this.gbGap.PerformLayout();
            ((ISupportInitialize)(this.numGap)).EndInit();
            this.gbWifi.ResumeLayout(false);
            this.gbWifi.PerformLayout();
            ((ISupportInitialize)(this.numIBSSChannel)).EndInit();
            ((ISupportInitialize)(this.numPort)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

    }
}
