/*
 * Holds the tamper flag and the reported key slots; getKeyVersion scans them for the id and
 * returns 0 when no entry matches.
 */
namespace ALNENORManager
{
    public class EMSRKeysInfo
    {
        public bool tampered;
        public EMSRKeyInfo[] keys;

        public int getKeyVersion(int key)
        {
            foreach (EMSRKeyInfo info in this.keys)
            {
                if (info.id == key)
                {
                    return info.version;
                }
            }
            return 0;
        }
    }
}
