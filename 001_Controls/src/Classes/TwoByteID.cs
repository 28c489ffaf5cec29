/*
 * A two-byte identifier with value equality through == and !=. GetArray yields the low byte first,
 * while ToString prints the upper byte first. For example, Low=0x01 and Up=0x0A give the bytes
 * {0x01, 0x0A} and the text "0A 01".
 */
using System.Collections.Generic;

namespace Fenralin.KAUConfig.Controls.Classes
{
    public class TwoByteID
    {
        public byte Low { get; set; }

        public byte Up { get; set; }

        public TwoByteID(byte low, byte up)
        {
            Low = low;
            Up = up;
        }

        public IEnumerable<byte> GetArray()
        {
            return new[]{Low, Up};
        }

        public override string ToString()
        {
            return string.Format("{0:X2} {1:X2}", Up, Low);
        }

        public static bool operator ==(TwoByteID a, TwoByteID b)
        {
            // Catches the case where both are null or both are the same instance.
            if (ReferenceEquals(a, b))
            {
                return true;
            }

            // If one is null, but not both, return false.
            if (((object)a == null) || ((object)b == null))
            {
                return false;
            }

            return a.Low == b.Low && a.Up == b.Up;
        }

        public static bool operator !=(TwoByteID a, TwoByteID b)
        {
            return !(a == b);
        }
    }
}
