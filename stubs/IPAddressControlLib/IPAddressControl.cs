// Stand-in for the outside IPAddressControlLib (an IPv4 address box for Windows Forms), which no package
// registry serves. It holds only the members that PrinterConfig's FormMain uses.
namespace IPAddressControlLib
{
    using System;
    using System.Windows.Forms;

    public class IPAddressControl : UserControl
    {
        private TextBox box = new TextBox();
        private bool autoHeight;

        public IPAddressControl()
        {
            box.BorderStyle = System.Windows.Forms.BorderStyle.None;
            box.Dock = DockStyle.Fill;
            box.KeyPress += delegate(object sender, KeyPressEventArgs e)
            {
                // Only digits, dots and control keys get through, but no field is held to 0..255
                // as the library's control does.
                e.Handled = !char.IsControl(e.KeyChar) && !char.IsDigit(e.KeyChar) && e.KeyChar != '.';
            };
            Controls.Add(box);
        }

        //Tab moves to the next control: the address is one field here
        public bool AllowInternalTab { get; set; }

        public bool AutoHeight
        {
            get { return autoHeight; }
            set
            {
                autoHeight = value;
                if (value) Height = box.PreferredHeight;
            }
        }

        public bool ReadOnly
        {
            get { return box.ReadOnly; }
            set { box.ReadOnly = value; }
        }

        //The address as shown: "..." is empty, "10.1.2.3" full
        public override string Text
        {
            get { return box.Text; }
            set { box.Text = value; }
        }

        //The 4 bytes of the address shown, an empty or invalid field gives 0
        public byte[] GetAddressBytes()
        {
            string[] fields = Text.Split('.');
            byte[] bytes = new byte[4];
            for (int i = 0; i < bytes.Length && i < fields.Length; i++)
                byte.TryParse(fields[i], out bytes[i]);
            return bytes;
        }

        public void SetAddressBytes(byte[] bytes)
        {
            Text = bytes[0] + "." + bytes[1] + "." + bytes[2] + "." + bytes[3];
        }
    }
}
