// Stand-in for the printer, a Datecs-style mobile receipt/label printer with an encrypted magnetic head, which
// these machines lack. It serves the commands of printer-protocol.md on a pseudo-terminal linked under a
// /dev/ttyUSB* name, answering from the state it keeps. Stop it with Ctrl+C.
//   mono PrinterStandIn.exe LINK PAPER MODEL [CARD]
// LINK: the name the port gets, e.g. /dev/ttyUSB9. PAPER: the file it prints on; each image goes beside it
// as PAPER.N.pbm. MODEL: a name of PrinterConfig.xml, whose switches and capabilities it takes, or any other
// name (then it has none). CARD: the card its magnetic head reads, tracks split by '|' (see EmsrHead.cs).
// ESC ^ stores the settings; the power-off command turns it off and on again with the stored settings.
namespace PrinterStandIn
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Text;
    using System.Xml;

    class Settings
    {
        public string dips, memory;
        public int country = 0, codeTable = 0, density = 2, speed = 1, powerOff = 10, euro = 128;
        public string[] wifi = { "", "0A000064", "FFFFFF00", "0A000001", "D", "238C", "0", "1", "1", "Printer", "", "", "", "" };

        public Settings Copy()
        {
            Settings copy = (Settings)MemberwiseClone();
            copy.wifi = (string[])wifi.Clone();
            return copy;
        }
    }

    class StandInPrinter
    {
        [DllImport("libc", SetLastError = true)] static extern int posix_openpt(int flags);
        [DllImport("libc")] static extern int grantpt(int fd);
        [DllImport("libc")] static extern int unlockpt(int fd);
        [DllImport("libc")] static extern IntPtr ptsname(int fd);
        [DllImport("libc")] static extern int open(string path, int flags);
        [DllImport("libc")] static extern int tcgetattr(int fd, byte[] termios);
        [DllImport("libc")] static extern void cfmakeraw(byte[] termios);
        [DllImport("libc")] static extern int tcsetattr(int fd, int when, byte[] termios);
        [DllImport("libc")] static extern int symlink(string target, string link);
        [DllImport("libc")] static extern int unlink(string path);
        [DllImport("libc")] static extern IntPtr read(int fd, byte[] buffer, IntPtr count);
        [DllImport("libc")] static extern IntPtr write(int fd, byte[] buffer, IntPtr count);
        const int O_RDWR = 2, O_NOCTTY = 0x100;

        int master;
        byte[] input = new byte[4096];
        int inputPos, inputLength;
        StreamWriter paper;
        string paperName;
        int images;

        string name, serial = "DT4500123456";
        int version = 150;
        bool blackMark, gap, peeler, wifi;
        Settings defaults = new Settings(), stored, current;
        int blackMarkThreshold = 0x30, blackMarkFeed = 0x20, peelerThreshold = 0x40, peelerFeed = 0x20, gapThreshold = 0x50;
        //what the black mark sensor sees on paper and on a mark: calibration puts the threshold between them
        const int PAPER_LEVEL = 0x18, MARK_LEVEL = 0xE0;
        //the clock starts as after a battery change and runs from the time it is set to
        TimeSpan clock = new DateTime(2020, 1, 1) - DateTime.Now;
        int align;
        EmsrHead head;

        static void Main(string[] args)
        {
            if (args.Length < 3)
            {
                Console.Error.WriteLine("usage: PrinterStandIn LINK PAPER MODEL [CARD]");
                Environment.Exit(2);
            }
            new StandInPrinter(args[2], args[1], args.Length > 3 ? args[3] : null).Serve(args[0]);
        }

        StandInPrinter(string model, string paperName, string card)
        {
            name = model;
            XmlDocument config = new XmlDocument();
            config.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PrinterConfig.xml"));
            foreach (XmlNode printer in config.DocumentElement)
            {
                if (!printer.Attributes["name"].Value.ToLower().Split(',').Contains(model.ToLower()))
                    continue;
                blackMark = printer.SelectSingleNode("Capabilities/BlackMarkSensor") != null;
                gap = printer.SelectSingleNode("Capabilities/GapSensor") != null;
                peeler = printer.SelectSingleNode("Capabilities/Peeler") != null;
                wifi = printer.SelectSingleNode("Capabilities/WiFi") != null;
                XmlNode dips = printer.SelectSingleNode("HardwareSwitches");
                if (dips != null)
                    defaults.dips = (blackMark ? "01" : "00").PadRight(dips.ChildNodes.Count, '0');
                XmlNode memory = printer.SelectSingleNode("MemorySwitches");
                if (memory != null)
                    defaults.memory = new string('0', memory.ChildNodes.Count);
            }
            stored = defaults.Copy();
            current = defaults.Copy();
            this.paperName = paperName;
            paper = new StreamWriter(new FileStream(paperName, FileMode.Create, FileAccess.Write, FileShare.ReadWrite), new UTF8Encoding(false));
            paper.AutoFlush = true;
            head = new EmsrHead(card);
        }

        void Serve(string link)
        {
            master = posix_openpt(O_RDWR | O_NOCTTY);
            if (master < 0 || grantpt(master) != 0 || unlockpt(master) != 0)
                throw new IOException("No pseudo-terminal: error " + Marshal.GetLastWin32Error());
            string slaveName = Marshal.PtrToStringAnsi(ptsname(master));
            //held open so that the port stays up between the program's opens and closes
            int slave = open(slaveName, O_RDWR | O_NOCTTY);
            byte[] termios = new byte[256];
            tcgetattr(slave, termios);
            cfmakeraw(termios);
            tcsetattr(slave, 0, termios);
            unlink(link);
            if (symlink(slaveName, link) != 0)
                throw new IOException("Can't link " + link + " to " + slaveName);
            Console.CancelKeyPress += delegate { unlink(link); };
            Console.WriteLine(name + " on " + link + " -> " + slaveName + ", paper: " + paperName);
            while (true)
                Command(Next());
        }

        byte Next()
        {
            if (inputPos == inputLength)
            {
                inputLength = (int)read(master, input, (IntPtr)input.Length);
                if (inputLength <= 0)
                    throw new IOException("The pseudo-terminal closed");
                inputPos = 0;
            }
            return input[inputPos++];
        }

        byte[] Next(int count)
        {
            byte[] data = new byte[count];
            for (int i = 0; i < count; i++)
                data[i] = Next();
            return data;
        }

        //the bytes up to 00
        string NextText()
        {
            StringBuilder text = new StringBuilder();
            for (byte b = Next(); b != 0; b = Next())
                text.Append((char)b);
            return text.ToString();
        }

        void Answer(byte[] data)
        {
            write(master, data, (IntPtr)data.Length);
        }

        void Answer(string text)
        {
            Answer(Encoding.ASCII.GetBytes(text + "\0"));
        }

        void Print(string line)
        {
            paper.WriteLine(line);
        }

        StringBuilder line = new StringBuilder();

        void Command(byte b)
        {
            if (b == 0x1B)
                Escape(Next());
            else if (b == 0x1D)
                GroupSeparator(Next());
            else if (b == 0x0C)
                Print("<FF>");
            else if (b == 0x0A)
            {
                Print(line.ToString());
                line.Clear();
            }
            else if (b >= 0x20)
                line.Append((char)b);
        }

        void Escape(byte c)
        {
            switch ((char)c)
            {
                case 'Z':
                    byte[] ident = Encoding.ASCII.GetBytes(name.PadRight(22).Substring(0, 22) + version.ToString("D3") + "EN");
                    Answer(ident.Concat(new byte[] { 0xC6, (byte)(blackMark ? 0xD5 : 0xD1), 0x80, 0x80, 0x80 }).ToArray());
                    break;
                case 'N': Answer(serial); break;
                case 's':
                    byte n = Next();
                    if (n == 0) Answer(SettingsText());
                    else if (n == 6 && wifi) Answer(WifiText());
                    break;
                case 'C':
                    if (Next() == 'A' && Next() == 'L') Calibration(Next());
                    break;
                case 'R': current.country = Next(); break;
                case 'u': current.codeTable = Next(); break;
                case 'Y': current.density = Next(); break;
                case 'X': current.speed = Next(); break;
                case 'x': current.powerOff = Next(); break;
                case 'y': SetWifi(NextText()); break;
                case 'a': align = Next(); break;
                case '_': current = defaults.Copy(); break;
                case '^': stored = current.Copy(); break;
                case 'T': SelfTest(false); break;
                case '.': SelfTest(true); break;
                case '+':
                    Print("<POWER OFF>");
                    current = stored.Copy();
                    break;
                case 'M':
                    int headType = Next();
                    byte[] packet = Next(4);
                    Answer(head.Execute(headType, packet[0], Next((packet[2] << 8) | packet[3])));
                    break;
            }
        }

        void GroupSeparator(byte c)
        {
            switch ((char)c)
            {
                case 'C':
                    DateTime now = DateTime.Now + clock;
                    Answer(now.ToString("yy MM dd ") + (int)now.DayOfWeek + now.ToString(" HH mm ss"));
                    break;
                case 'c':
                    int[] t = NextText().Split(' ').Select(int.Parse).ToArray();
                    clock = new DateTime(2000 + t[0], t[1], t[2], t[4], t[5], 0) - DateTime.Now;
                    break;
                case ')':
                    string memory = NextText();
                    if (current.memory != null) current.memory = memory;
                    break;
                case 'v':
                    byte[] header = Next(6);
                    RasterImage((header[3] << 8) | header[2], (header[5] << 8) | header[4]);
                    break;
            }
        }

        string SettingsText()
        {
            List<string> fields = new List<string>();
            if (current.dips != null) fields.Add(current.dips);
            if (current.memory != null) fields.Add(current.memory);
            fields.AddRange(new object[] { 115200, current.country, current.codeTable, current.density,
                current.speed, current.powerOff, current.euro }.Select(x => x.ToString()));
            return string.Join(",", fields);
        }

        string WifiText()
        {
            StringBuilder text = new StringBuilder();
            for (int k = 1; k < current.wifi.Length; k++)
                text.Append((char)k).Append(current.wifi[k]);
            return text.ToString();
        }

        //"WIFI:" then fields, each led by its type byte 01..0F; the fields not sent keep their value
        void SetWifi(string command)
        {
            if (!wifi || !command.StartsWith("WIFI:"))
                return;
            int k = 0;
            foreach (char c in command.Substring(5))
            {
                if (c >= 1 && c <= 0x0F)
                    k = c;
                if (k >= current.wifi.Length)
                    continue;
                current.wifi[k] = c == k ? "" : current.wifi[k] + c;
            }
        }

        //ESC CAL n [m]: a sensor the model lacks gives no answer
        void Calibration(byte n)
        {
            byte m = (n == 0x0B || n == 0x0C || n == 0x05 || n == 0x0E) ? Next() : (byte)0;
            if (n == 0x01 && blackMark) Answer(new byte[] { (byte)blackMarkThreshold });
            else if (n == 0x03 && blackMark)
            {
                Print("<CALIBRATION FEED>");
                blackMarkThreshold = (PAPER_LEVEL + MARK_LEVEL) / 2;
                Answer(new byte[] { (byte)blackMarkThreshold });
            }
            else if (n >= 0x10 && blackMark) Answer(new byte[] { (byte)(blackMarkThreshold = n) });
            else if (n == 0x0B && blackMark) Answer(new byte[] { (byte)(m == 1 ? blackMarkFeed : blackMarkFeed = m) });
            else if (n == 0x0C && peeler) Answer(new byte[] { (byte)(m == 1 ? peelerThreshold : peelerThreshold = m) });
            else if (n == 0x05 && peeler) Answer(new byte[] { (byte)(m == 1 ? peelerFeed : peelerFeed = m - 0x10) });
            else if (n == 0x0E && gap) Answer(new byte[] { (byte)(gapThreshold = m) });
            else if (n == 0x0F && gap) Answer(new byte[] { (byte)gapThreshold });
        }

        void SelfTest(bool full)
        {
            Print("SELF TEST");
            Print(name + " " + (version / 100) + "." + (version % 100).ToString("D2") + " EN");
            Print("Serial: " + serial);
            Print("Settings: " + SettingsText());
            if (!full)
                return;
            Print("Clock: " + (DateTime.Now + clock).ToString("yyyy-MM-dd HH:mm:ss"));
            if (wifi)
                Print("WiFi: " + string.Join(" ", current.wifi.Skip(1)));
            StringBuilder chars = new StringBuilder();
            for (int c = 0x20; c < 0x7F; c++)
                chars.Append((char)c);
            Print(chars.ToString());
        }

        //rows of width bytes, bit (x & 7) of a byte is pixel x, 1 is black
        void RasterImage(int width, int height)
        {
            byte[] rows = Next(width * height);
            string file = paperName + "." + ++images + ".pbm";
            using (StreamWriter pbm = new StreamWriter(file))
            {
                pbm.WriteLine("P1");
                pbm.WriteLine(width * 8 + " " + height);
                for (int y = 0; y < height; y++)
                {
                    for (int x = 0; x < width * 8; x++)
                        pbm.Write((rows[y * width + (x >> 3)] >> (x & 7)) & 1);
                    pbm.WriteLine();
                }
            }
            Print("<IMAGE " + width * 8 + "x" + height + " " + new[] { "left", "centre", "right" }[align % 3] + " " + Path.GetFileName(file) + ">");
        }
    }
}
