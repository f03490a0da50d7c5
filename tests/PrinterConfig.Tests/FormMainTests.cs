/*
 * Each test starts StandIn printers of a model, opens FormMain through FormDriver on a printer's
 * folder and port, clicks buttons, and checks the controls, the status text, the recorded
 * messages, and the paper and image files the printer writes. Most tests begin with Read, which
 * reads the settings and requires the status "Complete!". The assembly attribute makes the tests
 * run one at a time, because they share the process's current directory, the saved settings and
 * the open forms.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PrinterConfig.Tests
{
    //The program's jobs, FormMain against the stand-in printer
    public class FormMainTests
    {
        //Reads a DPP-450, which has every capability
        static FormDriver Read(StandIn printer)
        {
            FormDriver form = new FormDriver(printer.Dir, printer.Port);
            form.Click("btRead");
            Assert.Equal("Complete!", form.Status);
            return form;
        }

        [Fact]
        public void StartSelectsTheSavedPortAndDisablesAllButCommunication()
        {
            using (StandIn printer = new StandIn("DPP-450"))
            {
                // The settings are saved before the form exists, so the selections checked below
                // can only come from them. The speed is stored as a number but shows as the item
                // "9600".
                FormDriver.Settings["Port"] = printer.Port;
                FormDriver.Settings["Speed"] = 9600;
                using (FormDriver form = new FormDriver(printer.Dir))
                {
                    Assert.Equal(printer.Port, form.Get<ComboBox>("cbPort").SelectedItem);
                    Assert.Equal("9600", form.Get<ComboBox>("cbSpeed").SelectedItem);
                    Assert.True(form.Get<GroupBox>("gbCommunication").Enabled);
                    Assert.False(form.Get<Button>("btWrite").Enabled);
                    Assert.False(form.Get<GroupBox>("gbGeneral").Enabled);
                    Assert.False(form.Get<GroupBox>("gbTests").Enabled);
                }
            }
        }

        [Fact]
        public void CloseSavesThePortAndSpeedForTheNextStart()
        {
            using (StandIn printer = new StandIn("DPP-450"))
            {
                using (FormDriver form = new FormDriver(printer.Dir, printer.Port))
                {
                    form.Get<ComboBox>("cbSpeed").SelectedItem = "38400";
                    form.Form.Close();
                }
                // Reload drops the values held in memory and reads the stored ones. The second
                // form therefore shows what was saved on close.
                FormDriver.Settings.Reload();
                using (FormDriver form = new FormDriver(printer.Dir))
                {
                    Assert.Equal(printer.Port, form.Get<ComboBox>("cbPort").SelectedItem);
                    Assert.Equal("38400", form.Get<ComboBox>("cbSpeed").SelectedItem);
                }
            }
        }

        [Fact]
        public void ReadSettingsShowsEveryGroupOfAFullModel()
        {
            using (StandIn printer = new StandIn("DPP-450"))
            using (FormDriver form = Read(printer))
            {
                string info = form.Get<TextBox>("tbInfo").Text;
                Assert.Contains("Printer: DPP-450 1.50 EN", info);
                Assert.Contains("Serial: DT4500123456", info);
                Assert.Contains("- Black mark mode", info);
                Assert.DoesNotContain("- IrDA", info);
                Assert.Contains("Sw2 label and black mark: ON\r\nSw3 XON/XOFF: OFF\r\n", info);
                Assert.Equal(10, form.Get<CheckedListBox>("lbMemory").Items.Count);
                Assert.Equal("Normal", form.Get<ComboBox>("cbDarkness").Text);
                Assert.Equal("Medium", form.Get<ComboBox>("cbPrintSpeed").Text);
                Assert.Equal(10, form.Get<NumericUpDown>("numAutoOff").Value);
                Assert.Equal(0x30, form.Get<NumericUpDown>("numBlackmark").Value);
                Assert.Equal(0x50, form.Get<NumericUpDown>("numGap").Value);
                Assert.Equal(0x40, form.Get<NumericUpDown>("numPeeler").Value);
                Assert.Equal(0x20, form.Get<NumericUpDown>("numPeelerFeed").Value);
                Assert.True(form.Get<GroupBox>("gbWifi").Enabled);
                Assert.Equal("10.0.0.100", form.Get<Control>("ipAddress").Text);
                Assert.Equal("255.255.255.0", form.Get<Control>("ipMask").Text);
                Assert.True(form.Get<CheckBox>("cbDHCP").Checked);
                Assert.Equal(9100, form.Get<NumericUpDown>("numPort").Value);
                Assert.Equal("Printer", form.Get<TextBox>("tbSSID").Text);
            }
        }

        [Fact]
        public void ReadSettingsOfAModelWithoutSwitchesOrCapabilitiesLeavesTheirGroupsOff()
        {
            using (StandIn full = new StandIn("DPP-450"))
            using (StandIn printer = new StandIn("DPP-250"))
            using (FormDriver form = Read(full))
            {
                // Reading the full model first turns every group on. The asserts below therefore
                // show that reading the bare model turns them off again, rather than leaving them
                // as the form started.
                form.Get<ComboBox>("cbPort").SelectedItem = printer.Port;
                form.Click("btRead");
                Assert.DoesNotContain("Hardware switches", form.Get<TextBox>("tbInfo").Text);
                Assert.Empty(form.Get<CheckedListBox>("lbMemory").Items);
                Assert.Equal("Normal", form.Get<ComboBox>("cbDarkness").Text);
                foreach (string group in new[] { "gbBlackmark", "gbGap", "gbPeeler", "gbWifi" })
                    Assert.False(form.Get<GroupBox>(group).Enabled);
                // Writing must complete even when the printer reports neither switch field.
                form.Click("btWrite");
                Assert.Equal("Complete!", form.Status);
            }
        }

        [Fact]
        public void ReadSettingsRefusesAModelMissingFromTheConfiguration()
        {
            using (StandIn printer = new StandIn("XP-100"))
            using (FormDriver form = new FormDriver(printer.Dir, printer.Port))
            {
                form.Click("btRead");
                Assert.Equal("Printer not found in configuration: XP-100", form.Status);
                Assert.Contains("Error: Printer not found in configuration: XP-100", form.Messages);
                Assert.False(form.Get<GroupBox>("gbGeneral").Enabled);
            }
        }

        [Fact]
        public void ReadSettingsWithoutAPortSaysSo()
        {
            using (FormDriver form = new FormDriver(Path.GetTempPath()))
            {
                // Index -1 clears whatever port the form selected at start.
                form.Get<ComboBox>("cbPort").SelectedIndex = -1;
                form.Click("btRead");
                Assert.Equal("Invalid port number", form.Status);
            }
        }

        [Fact]
        public void WriteSettingsStoresThemAndTurnsThePrinterOff()
        {
            using (StandIn printer = new StandIn("DPP-450"))
            {
                using (FormDriver form = Read(printer))
                {
                    form.Get<ComboBox>("cbCountry").SelectedIndex = 2;
                    form.Get<ComboBox>("cbCodepage").SelectedItem = "UTF-8";
                    form.Get<CheckedListBox>("lbMemory").SetItemChecked(0, true);
                    form.Get<NumericUpDown>("numBlackmark").Value = 100;
                    form.Get<NumericUpDown>("numPeelerFeed").Value = 40;
                    form.Get<Control>("ipAddress").Text = "10.1.2.3";
                    form.Get<TextBox>("tbSSID").Text = "Office";
                    form.Get<ComboBox>("cbNetMode").SelectedIndex = 1;
                    form.Get<NumericUpDown>("numIBSSChannel").Value = 6;
                    form.Click("btWrite");
                    Assert.Equal("Complete!", form.Status);
                    Assert.Contains("Printer has been turned off, please turn it on in order to work with it again.", form.Messages);
                }
                Assert.Contains("Settings stored\n\n\n\n<POWER OFF>", printer.PaperWith("<POWER OFF>"));
                using (FormDriver form = Read(printer))
                {
                    Assert.Equal(2, form.Get<ComboBox>("cbCountry").SelectedIndex);
                    Assert.Equal("UTF-8", form.Get<ComboBox>("cbCodepage").Text);
                    Assert.True(form.Get<CheckedListBox>("lbMemory").GetItemChecked(0));
                    Assert.Equal(100, form.Get<NumericUpDown>("numBlackmark").Value);
                    Assert.Equal(40, form.Get<NumericUpDown>("numPeelerFeed").Value);
                    Assert.Equal("10.1.2.3", form.Get<Control>("ipAddress").Text);
                    Assert.Equal("Office", form.Get<TextBox>("tbSSID").Text);
                    Assert.Equal(6, form.Get<NumericUpDown>("numIBSSChannel").Value);
                }
            }
        }

        [Fact]
        public void ClockIsReadAndSynchronized()
        {
            using (StandIn printer = new StandIn("DPP-450"))
            using (FormDriver form = Read(printer))
            {
                TextBox rtc = form.Get<TextBox>("tbRTC");
                form.Click("btGetRTC");
                Assert.Equal(2020, DateTime.Parse(rtc.Text).Year);
                form.Click("btSetRTC");
                rtc.Text = "";
                form.Click("btGetRTC");
                Assert.InRange(DateTime.Parse(rtc.Text), DateTime.Now.AddMinutes(-2), DateTime.Now);
            }
        }

        [Fact]
        public void ProfilesAreSavedListedLoadedAndApplied()
        {
            using (StandIn printer = new StandIn("DPP-450"))
            using (FormDriver form = Read(printer))
            {
                ComboBox profiles = form.Get<ComboBox>("cbProfiles1"), country = form.Get<ComboBox>("cbCountry");
                Control ip = form.Get<Control>("ipAddress");
                // Saving a profile stays disabled until btLockUnlock is clicked.
                Assert.False(form.Get<Button>("btSaveProfile1").Enabled);
                form.Click("btLockUnlock");
                profiles.Text = "Shop";
                country.SelectedIndex = 3;
                form.Click("btSaveProfile1");
                // The file name is the model without its dash, an underscore, then the profile
                // name.
                Assert.True(File.Exists(Path.Combine(printer.Dir, "DPP450_Shop.xml")));
                // A profile with version 0 gives the "invalid or old" status checked below.
                File.WriteAllText(Path.Combine(printer.Dir, "DPP450_Old.xml"), "<Configuration version=\"0\" />");

                country.SelectedIndex = 1;
                // "..." is the address control's empty text, so loading the profile must bring the
                // address back.
                ip.Text = "...";
                form.DropDown("cbProfiles1");
                // Old is listed first, even though Shop's file was written first.
                Assert.Equal(new object[] { "Old", "Shop" }, profiles.Items.Cast<object>());
                profiles.SelectedItem = "Shop";
                Assert.Equal(3, country.SelectedIndex);
                Assert.Equal("10.0.0.100", ip.Text);
                profiles.SelectedItem = "Old";
                Assert.Equal("Profile invalid or old: Old", form.Status);

                profiles.SelectedItem = "Shop";
                country.SelectedIndex = 1;
                form.Click("btWriteProfile1");
                Assert.Contains("Set Profile: Shop", printer.PaperWith("<POWER OFF>"));
                // Writing the profile put its saved country back into the form, replacing the
                // index 1 set just before.
                Assert.Equal(3, country.SelectedIndex);
            }
        }

        [Fact]
        public void SelfTestsAndFeedPrint()
        {
            using (StandIn printer = new StandIn("DPP-450"))
            using (FormDriver form = Read(printer))
            {
                form.Click("btPrintSelfTest");
                form.Click("btPrintLongSelfTest");
                form.Click("btFeedLabel");
                string paper = printer.PaperWith("<FF>");
                Assert.Contains("SELF TEST\nDPP-450 1.50 EN\nSerial: DT4500123456", paper);
                Assert.Contains("Clock: 2020-01-01", paper);
                // The label feed is printed last, as a form feed.
                Assert.EndsWith("<FF>\n", paper);
            }
        }

        [Fact]
        public void PrintFilePrintsPrnDataAndCentredImagesWithCopies()
        {
            using (StandIn printer = new StandIn("DPP-450"))
            using (FormDriver form = Read(printer))
            {
                File.WriteAllText(Path.Combine(printer.Dir, "note.prn"), "HELLO PRN\n");
                using (Bitmap image = new Bitmap(16, 2))
                {
                    using (Graphics g = Graphics.FromImage(image))
                        g.Clear(Color.White);
                    for (int y = 0; y < 2; y++)
                        for (int x = 0; x < 8; x++)
                            image.SetPixel(x, y, Color.Black);
                    image.Save(Path.Combine(printer.Dir, "logo.png"));
                }
                ComboBox files = form.Get<ComboBox>("cbPrintFile");
                form.DropDown("cbPrintFile");
                // Both file types are offered, with .prn listed before .png.
                Assert.Equal(new object[] { "note.prn", "logo.png" }, files.Items.Cast<object>());

                form.Get<NumericUpDown>("numLabels").Value = 2;
                files.SelectedItem = "note.prn";
                form.Click("btPrintFile");
                // With two labels, the file's text and a form feed are printed twice.
                Assert.EndsWith("HELLO PRN\n<FF>\nHELLO PRN\n<FF>\n", printer.PaperWith("PRN\n<FF>\nHELLO"));

                form.Get<NumericUpDown>("numLabels").Value = 1;
                files.SelectedItem = "logo.png";
                form.Click("btPrintFile");
                Assert.EndsWith("<IMAGE 16x2 centre paper.txt.1.pbm>\n<FF>\n", printer.PaperWith("pbm>\n<FF>"));
                Assert.Equal("P1\n16 2\n1111111100000000\n1111111100000000\n", File.ReadAllText(printer.Paper + ".1.pbm"));
                using (Bitmap logo = new Bitmap(Path.Combine(printer.Dir, "logo.png")))
                {
                    int lineSize;
                    // Two bytes per 16-pixel row for the same 16 by 2 bitmap, with the third
                    // argument true.
                    Assert.Equal(new byte[] { 0x00, 0xFF, 0x00, 0xFF }, ALNENORManager.Image.ToBlackAndWhite(logo, out lineSize, true));
                }
            }
        }

        [Fact]
        public void RestoreFactoryDefaultsStoresThemAndTurnsOff()
        {
            using (StandIn printer = new StandIn("DPP-450"))
            {
                using (FormDriver form = Read(printer))
                {
                    form.Get<ComboBox>("cbCountry").SelectedIndex = 2;
                    form.Click("btWrite");
                    form.Click("btRestoreFactory");
                    Assert.Equal("Complete!", form.Status);
                }
                // The write and the restore each end with a power-off, so two such lines end up
                // next to each other.
                Assert.Contains("<POWER OFF>\n<POWER OFF>", printer.PaperWith("<POWER OFF>\n<POWER OFF>"));
                using (FormDriver form = Read(printer))
                    Assert.Equal(0, form.Get<ComboBox>("cbCountry").SelectedIndex);
            }
        }

        [Fact]
        public void AutoCalibrateShowsTheNewBlackMarkValue()
        {
            using (StandIn printer = new StandIn("DPP-450"))
            using (FormDriver form = Read(printer))
            {
                form.Click("btCalibrate");
                Assert.Equal((0x18 + 0xE0) / 2, form.Get<NumericUpDown>("numBlackmark").Value);
                Assert.Contains("<CALIBRATION FEED>", printer.PaperWith("<CALIBRATION FEED>"));
            }
        }

        [Fact]
        public void WifiNetModeAndRegionSetTheChannelControls()
        {
            // No printer is needed, since net mode and region only change the form's own controls.
            using (FormDriver form = new FormDriver(Path.GetTempPath()))
            {
                ComboBox region = form.Get<ComboBox>("cbRegion");
                NumericUpDown channel = form.Get<NumericUpDown>("numIBSSChannel");
                form.Get<ComboBox>("cbNetMode").SelectedIndex = 1;
                Assert.False(region.Visible);
                Assert.True(channel.Visible);
                form.Get<ComboBox>("cbNetMode").SelectedIndex = 0;
                Assert.True(region.Visible);
                Assert.False(channel.Visible);
                region.SelectedItem = "Japan A";
                Assert.Equal(14, channel.Value);
                region.SelectedItem = "Europe";
                Assert.Equal(1, channel.Value);
            }
        }
    }
}
