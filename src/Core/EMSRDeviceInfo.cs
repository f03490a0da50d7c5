/*
 * Holds the reader identity, firmware version as a number and as text, and the serial that
 * emsrGetInfo fills.
 */
namespace ALNENORManager
{
    public class EMSRDeviceInfo
    {
        public string firmwareVersionString;
        public string ident;
        public byte[] serial;
        public int securityVersion;
        public string securityVersionString;

        public int firmwareVersion;
    }
}
