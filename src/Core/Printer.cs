/*
 * A serial-port printer that also carries magnetic-head packets, since Printer derives from EMSR
 * and overrides its emsrWrite. Plain printer traffic uses prnWrite and prnRead on the same port,
 * and read timeouts become PrinterException or, for head packets, EMSRException.
 */
namespace ALNENORManager
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.IO.Ports;
    using System.Text;
    using EvleDor;

    public class Printer : EMSR
    {
        public const int TIMEOUT_DEFAULT = 1000;
        //ESC Z: identification, answered by 32 bytes
        public static readonly byte[] CMD_IDENTIFY = new byte[] { 0x1B, 0x5A };
        public const int IDENTIFY_SIZE = 32;
        public static readonly byte[] CMD_TURN_OFF = new byte[] { 0x1B, 0x2B };
        //GS v 0 0 xL xH yL yH: raster image, x is the width in bytes, y the height, then the rows
        public static readonly byte[] CMD_RASTER_IMAGE = new byte[] { 0x1D, 0x76, 0x30, 0x00 };
        //ESC a n: justification, n is one of Image.ALIGN_*
        public static readonly byte[] CMD_ALIGN = new byte[] { 0x1B, 0x61 };
        //ESC M h: the packet that follows goes to the magnetic head of type h
        public static readonly byte[] CMD_EMSR = new byte[] { 0x1B, 0x4D };

        private SerialPort port;
        public PrinterInfo info;

        public Printer(SerialPort port)
        {
            this.port = port;
        }

        public void connect()
        {
            this.prnWrite(CMD_IDENTIFY);
            this.info = new PrinterInfo(this.prnRead(IDENTIFY_SIZE));
        }

        public void prnWrite(byte[] data)
        {
            this.port.Write(data, 0, data.Length);
        }

        public void prnWrite(string text)
        {
            this.prnWrite(Encoding.ASCII.GetBytes(text));
        }

        //Reads length bytes, throws TimeoutException when they don't come in time
        private byte[] read(int length, int timeout)
        {
            byte[] data = new byte[length];
            this.port.ReadTimeout = timeout;
            // SerialPort.Read may return fewer bytes than asked for, so the loop keeps filling the
            // rest of the array. A length of 0 returns an empty array without reading.
            for (int n = 0; n < length; )
                n += this.port.Read(data, n, length - n);
            return data;
        }

        public byte[] prnRead(int length)
        {
            return this.prnRead(length, TIMEOUT_DEFAULT);
        }

        public byte[] prnRead(int length, int timeout)
        {
            try
            {
                return this.read(length, timeout);
            }
            catch (TimeoutException)
            {
                throw new PrinterException(Errors.getErrorDescription(Errors.DT_ETIMEOUT), Errors.DT_ETIMEOUT);
            }
        }

        //Reads count texts, each ended by endChar; the end chars between them are kept
        public string prnReadString(int count, int endChar)
        {
            List<byte> text = new List<byte>();
            // count drops only when endChar is read. With count 2 and input "ab\0cd\0", the first
            // \0 leaves count at 1 and is added, and the second ends the loop, giving "ab\0cd". A
            // count of 0 or less acts like 1.
            for (int b = this.prnRead(1)[0]; b != endChar || --count > 0; b = this.prnRead(1)[0])
                text.Add((byte)b);
            return Encoding.ASCII.GetString(text.ToArray());
        }

        public void TurnOff()
        {
            this.prnWrite(CMD_TURN_OFF);
        }

        public void PrintImage(Bitmap bitmap, int align)
        {
            int lineSize;
            byte[] rows = Image.ToBlackAndWhite(bitmap, out lineSize, false);
            this.prnWrite(new byte[] { CMD_ALIGN[0], CMD_ALIGN[1], (byte)align });
            this.prnWrite(CMD_RASTER_IMAGE);
            // Width and height are sent low byte first: lineSize 72 and height 300 go out as 72,
            // 0, 44, 1.
            this.prnWrite(new byte[] { (byte)lineSize, (byte)(lineSize >> 8), (byte)bitmap.Height, (byte)(bitmap.Height >> 8) });
            this.prnWrite(rows);
        }

        protected override byte[] emsrWrite(int headType, byte[] inData, int inLength)
        {
            this.prnWrite(new byte[] { CMD_EMSR[0], CMD_EMSR[1], (byte)headType });
            this.port.Write(inData, 0, inLength);
            try
            {
                // Header byte 1 is a status, and bytes 2 and 3 give the payload length high byte
                // first. Status 3 becomes code DT_EMSR_EBASE - 3, and bytes 1, 4 mean a 260-byte
                // payload.
                byte[] header = this.read(HDR_SIZE_EMSR, TIMEOUT_EMSR);
                if (header[1] != 0)
                {
                    int code = Errors.DT_EMSR_EBASE - header[1];
                    throw new EMSRException(Errors.getErrorDescription(code), code);
                }
                return this.read((header[2] << 8) | header[3], TIMEOUT_EMSR);
            }
            catch (TimeoutException)
            {
                // A timeout in the header or payload read ends up here as the same DT_ETIMEOUT
                // error.
                throw new EMSRException(Errors.getErrorDescription(Errors.DT_ETIMEOUT), Errors.DT_ETIMEOUT);
            }
        }
    }
}
