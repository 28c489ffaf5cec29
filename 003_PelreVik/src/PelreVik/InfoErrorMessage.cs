/*
 * Holds one error report: the message kind, an error code, and an address and type byte, with each
 * property read and written under a lock on the instance. IsMortError classifies the report from
 * the type and address combined.
 */
namespace PelreVik
{
    public class InfoErrorMessage
    {
        private TypeMessage typMes;
        private uint err;
        private byte address;
        private byte type;

        public TypeMessage TypMes
        {
            get
            {
                lock (this)
                    return this.typMes;
            }
            set
            {
                lock (this)
                    this.typMes = value;
            }
        }

        public byte Address
        {
            get
            {
                lock (this)
                    return this.address;
            }
            set
            {
                lock (this)
                    this.address = value;
            }
        }

        public byte Type
        {
            get
            {
                lock (this)
                    return this.type;
            }
            set
            {
                lock (this)
                    this.type = value;
            }
        }

        public uint Err
        {
            get
            {
                lock (this)
                    return this.err;
            }
            set
            {
                lock (this)
                    this.err = value;
            }
        }

        public bool IsMortError()
        {
            // Combines the type and address as type·256 + address, reading the fields without the
            // lock; the result is at most 65535, so checked cannot overflow.
            uint num = checked((uint)this.type * 256U + (uint)this.address);
            // Only type 0 with address 40, 121 or 122 qualifies; for example, type 1 with address
            // 0 gives 256, which is false.
            return num == 122U || num == 121U || num == 40U;
        }
    }
}
