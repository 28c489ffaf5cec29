/*
 * Pairs a zone number with its description text, built either from a configuration row or from
 * direct values. The accessors lock the instance, and InLog formats the pair for logging.
 */
namespace PelreVik
{
    public class OpisZone
    {
        private byte number;
        private string text = "";

        public byte Number
        {
            get
            {
                lock (this)
                    return this.number;
            }
            set
            {
                lock (this)
                    this.number = value;
            }
        }

        public string Text
        {
            get
            {
                lock (this)
                    return this.text;
            }
            set
            {
                lock (this)
                    this.text = value;
            }
        }

        public OpisZone(CfgDataSet.zones_fRow z_f)
        {
            // The row's number is cast explicitly to byte.
            this.number = (byte)z_f.number;
            this.text = z_f.text;
        }

        public OpisZone(byte n, string t)
        {
            this.number = n;
            this.text = t;
        }

        /// <summary>
        /// For example, number 3 with text "Hall" gives "[3 Hall ]", with a space before the
        /// closing bracket.
        /// </summary>
        public string InLog() => string.Format("[{0} {1} ]", (object)this.number, (object)this.text);
    }
}
