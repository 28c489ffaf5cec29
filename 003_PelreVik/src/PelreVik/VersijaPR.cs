/*
 * Holds a firmware version as an integer prefix and a byte number, each read and written under the
 * instance lock, and formats them for display.
 */
namespace PelreVik
{
    public class VersijaPR
    {
        private int versijaPrefix;
        public int VersijaPrefix
        {
            get
            {
                int ret = 0;
                lock (this)
                {
                    ret = versijaPrefix;
                }
                return ret;
            }
            set
            {
                lock (this)
                {
                    versijaPrefix = value;
                }
            }
        }
        private byte versija;
        public byte Versija
        {
            get
            {
                byte ret = 0;
                lock (this)
                {
                    ret = versija;
                }
                return ret;
            }
            set
            {
                lock (this)
                {
                    versija = value;
                }
            }
        }
        public VersijaPR()
        {
            versijaPrefix = 0;
            versija = 0;
        }
        public VersijaPR(int pr, byte val)
        {
            versijaPrefix = pr;
            versija = val;
        }
        /// <summary>
        /// Puts prefix and number after a fixed label, separated by a dot: prefix 3 and version 7
        /// give 3.7. The fields are read without the lock the properties take.
        /// </summary>
        public string Ver()
        {
            return string.Format("Версия прошивки {0}.{1}", versijaPrefix, versija);
        }
    }
}
