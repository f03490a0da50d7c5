/*
 * Copies PrinterConfig.xml into the given folder and makes that the current directory, then shows
 * FormMain while a 100 ms Windows Forms timer closes every other open form and records its text.
 * Private controls, ComboBox's protected OnDropDown and the program's settings are all reached by
 * reflection.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace PrinterConfig.Tests
{
    //Opens FormMain as the program does, in a folder of the test's own, and works its controls; the messages
    //it shows are recorded and closed
    class FormDriver : IDisposable
    {
        public readonly FormMain Form;
        public readonly List<string> Messages = new List<string>();
        Timer closer = new Timer { Interval = 100 };

        public static ApplicationSettingsBase Settings
        {
            get { return (ApplicationSettingsBase)typeof(FormMain).Assembly.GetType("PrinterConfig.Properties.Settings").GetProperty("Default").GetValue(null); }
        }

        public FormDriver(string dir, string port = null)
        {
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PrinterConfig.xml"), Path.Combine(dir, "PrinterConfig.xml"), true);
            // The current directory belongs to the whole process, so tests that ran at the same
            // time would clash over it.
            Environment.CurrentDirectory = dir;
            closer.Tick += delegate
            {
                // The forms are copied into a list first because closing a form removes it from
                // Application.OpenForms while that collection is being enumerated.
                foreach (Form form in new List<Form>(Application.OpenForms.Cast<Form>()))
                    if (form != Form)
                    {
                        // GetField gives null for a form without a private msgbox_text field, and
                        // GetValue then throws NullReferenceException, so every other form open at
                        // a tick must have that field.
                        Messages.Add((string)form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form));
                        form.Close();
                    }
            };
            closer.Start();
            Form = new FormMain();
            Form.Show();
            Application.DoEvents();
            if (port != null)
                Get<ComboBox>("cbPort").SelectedItem = port;
        }

        public T Get<T>(string name)
        {
            return (T)typeof(FormMain).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Form);
        }

        public string Status
        {
            get { return Get<ToolStripStatusLabel>("lbStatus").Text; }
        }

        public void Click(string button)
        {
            Get<Button>(button).PerformClick();
        }

        public void DropDown(string comboBox)
        {
            // OnDropDown raises the DropDown event without opening the list.
            typeof(ComboBox).GetMethod("OnDropDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Get<ComboBox>(comboBox), new object[] { EventArgs.Empty });
        }

        public void Dispose()
        {
            closer.Stop();
            Form.Dispose();
        }
    }
}
