/*
 * One key slot entry as built by emsrGetKeysInfo: the slot id byte and its nonzero version.
 */
namespace ALNENORManager
{
    public class EMSRKeyInfo
    {
        public int id;
        public int version;
    }
}
