/*
 * Decodes a printer identification block: a 22-character name, a 3-digit version at offset 22 read
 * with int.Parse, a 2-character language at 25 and 5 flag bytes at 27, so ident needs at least 32
 * bytes. GetBit tests single flags.
 */
namespace ALNENORManager
{
    using System;
    using System.Text;

    public class PrinterInfo
    {
        private byte[] infoBytes;
        public string lang;
        public string name;
        public int version;

        public PrinterInfo(byte[] ident)
        {
            this.name = Encoding.ASCII.GetString(ident, 0, 0x16).Trim();
            this.version = int.Parse(Encoding.ASCII.GetString(ident, 0x16, 3));
            this.lang = Encoding.ASCII.GetString(ident, 0x19, 2).Trim();
            this.infoBytes = new byte[5];
            Array.Copy(ident, 0x1b, this.infoBytes, 0, this.infoBytes.Length);
        }

        public bool GetBit(int nbyte, int nbit)
        {
            return (this.infoBytes[nbyte] & (1 << nbit)) != 0;
        }
    }
}
