/*
 * Describes one expected configuration entry for a device: the A1/A0 address, a state, a
 * comparison type and a data buffer. Data byte 0 is treated as a state byte, and the next
 * KolByte−1 bytes as payload. Compare checks an incoming byte array against these. Typ decides
 * whether the first byte must match exactly or only outside bit 0. Every accessor locks the
 * instance. KolByte and the buffer length are kept separately, so Data, GetDataSize and
 * GetDataLenght can report different lengths.
 */
using System;

namespace PelreVik
{
    public class SizeConf
    {
        private PH_DRV_TYPE_CONF_SIZE typ;
        public PH_DRV_TYPE_CONF_SIZE Typ
        {
            get
            {
                PH_DRV_TYPE_CONF_SIZE ret = default(PH_DRV_TYPE_CONF_SIZE);
                lock (this)
                {
                    ret = typ;
                }
                return ret;
            }
            set
            {
                lock (this)
                {
                    typ = value;
                }
            }
        }
        private PH_DRV_STATE_CONF_SIZE state;
        public PH_DRV_STATE_CONF_SIZE State
        {
            get
            {
                PH_DRV_STATE_CONF_SIZE ret = default(PH_DRV_STATE_CONF_SIZE);
                lock (this)
                {
                    ret = state;
                }
                return ret;
            }
            set
            {
                lock (this)
                {
                    state = value;
                }
            }
        }

        private byte a1;
        public byte A1
        {
            get
            {
                byte ret = 0;
                lock (this)
                {
                    ret = a1;
                }
                return ret;
            }
            set
            {
                lock (this)
                {
                    a1 = value;
                }

            }
        }
        private byte a0;
        public byte A0
        {
            get
            {
                byte ret = 0;
                lock (this)
                {
                    ret = a0;
                }
                return ret;
            }
            set
            {
                lock (this)
                {
                    a0 = value;
                }

            }
        }
        private byte kolByte;
        public byte KolByte
        {
            get
            {
                byte ret = 0;
                lock (this)
                {
                    ret = kolByte;
                }
                return ret;
            }
            set
            {
                lock (this)
                {
                    kolByte = value;
                }

            }
        }
        private byte[] data;
        public byte[] Data
        {
            // Copies KolByte bytes, or the whole buffer if that is shorter. There is no null check
            // because the constructor allocates the buffer and SetDataSize stores only non-empty
            // arrays.
            get
            {
                byte[] ret = null;
                lock (this)
                {
                    int len = (kolByte <= data.Length ? kolByte : data.Length);
                    ret = new byte[len];
                    Array.Copy(data, ret, len);
                }
                return ret;
            }
            set
            {
                // Forces the buffer to exactly 32 bytes, replacing any other size with a zeroed
                // one. It then copies value over the start without changing KolByte, and
                // Array.Copy throws for a value longer than 32 bytes. Example: after SetDataSize
                // with 10 bytes, setting a 4-byte value leaves a 32-byte buffer whose bytes 4 to
                // 31 are zero.
                int len = value.Length;

                if (data == null || data.Length != 32)
                {
                    data = new byte[32];
                }
                lock (this)
                {
                    Array.Copy(value, data, len);
                }

            }
        }

        public bool Compare(byte p_A1, byte p_A0, byte[] p_date)
        {
            return Compare(p_A1,p_A0,p_date,0);
        }
        /// <summary>
        /// Address bytes must match first. A null input or an empty buffer counts as a match. The
        /// input byte at indBeg is checked against data byte 0. ALL_BIT requires an exact match,
        /// ONE_NULL ignores bit 0, and other types skip the check. Example: stored 0x05 and
        /// received 0x04 match under ONE_NULL but not ALL_BIT.
        /// </summary>
        public bool Compare(byte p_A1, byte p_A0, byte[] p_date, int indBeg)
        {
            if (p_A1 != A1 || p_A0 != A0)
            {
                return false;
            }
            // data содержит только данные, А0 и А1 хранятся отдельно
            if (p_date != null && GetDataLenght() > 0)
            {
                if (p_date.Length > indBeg)
                {
                    byte state = GetDataByte(0);
                    if (Typ == PH_DRV_TYPE_CONF_SIZE.ALL_BIT)
                    {
                        if (p_date[indBeg] != state)
                        {
                            return false;
                        }
                    }
                    if (Typ == PH_DRV_TYPE_CONF_SIZE.ONE_NULL)
                    {  // только один бит важен , вне зависимости от него всегда сбрасывается
                        if ((p_date[indBeg] & 0xFE) != (state & 0xFE))
                        {
                            return false;
                        }
                    }
                }
                // With more than one input byte from indBeg, both the buffer and the input must
                // reach KolByte. KolByte−1 bytes from indBeg+1 are then compared with Data from
                // index 1. Example: indBeg 2, KolByte 3 and a 5-byte input compare input bytes 3
                // and 4 with data bytes 1 and 2.
                if (p_date.Length > 1 + indBeg)
                {
                    if ((GetDataLenght() < KolByte) || (p_date.Length < KolByte + indBeg))
                    {
                        return false;
                    }
                    return ZBUS.StaticFunction.CompareByteArraysLen(p_date, indBeg + 1, Data, 1, KolByte - 1);
                }
            }
            return true;
        }

        /// <summary>
        /// Bounded by the buffer length, not KolByte. An index past the end is ignored.
        /// </summary>
        public void SetDataByte(int ind, byte val)
        {
            lock (this)
            {
                if (data != null && ind < data.Length)
                {
                    data[ind] = val;
                }
            }

        }
        /// <summary>
        /// Returns 0 for an index past the buffer, so that case cannot be told apart from a stored
        /// zero.
        /// </summary>
        public byte GetDataByte(int ind)
        {
            byte ret = 0;
            lock (this)
            {
                if (data != null && ind < data.Length)
                {
                    ret = data[ind];
                }
            }
            return ret;

        }
        /// <summary>
        /// Replaces the buffer with an exact copy and sets KolByte to its length, so afterwards
        /// both agree. A null or empty page is refused with a user message, and the old data is
        /// kept.
        /// </summary>
        public void SetDataSize(byte[] val)
        {
            if (val != null && val.Length > 0)
            {
                lock (this)
                {
                    kolByte = (byte)val.Length;
                    data = new byte[val.Length];
                    Array.Copy(val, data, val.Length);
                }
            }
            else
            {
                PelreVikMain.AddMessage("страница не можеь быть пустой");
            }

        }
        /// <summary>
        /// Copy of the whole buffer regardless of KolByte, or null when the buffer is empty.
        /// </summary>
        public byte[] GetDataSize()
        {
            byte[] ret = null;
            lock (this)
            {
                if (data != null && data.Length > 0)
                {
                    ret = new byte[data.Length];
                    Array.Copy(data, ret, data.Length);
                }
            }
            return ret;
        }
        /// <summary>
        /// Reports the buffer length, not KolByte. The byte cast wraps, so a 256-byte buffer would
        /// report 0.
        /// </summary>
        public byte GetDataLenght()
        {
            byte ret = 0;
            lock (this)
            {
                if (data != null)
                {
                    ret = (byte)data.Length;
                }
            }
            return ret;
        }
        /// <summary>
        /// Starts with a 32-byte buffer filled with full and comparison type ALL_BIT. kol sets
        /// KolByte without resizing the buffer.
        /// </summary>
        public SizeConf(PH_DRV_STATE_CONF_SIZE p_state, byte p_A1, byte p_A0, byte kol, byte full = 0)
        {
            data = new byte[32];
            kolByte = kol;
            state = p_state;
            a1 = p_A1;
            a0 = p_A0;
            typ = PH_DRV_TYPE_CONF_SIZE.ALL_BIT;
            for(byte i=0; i<32; i++)
            {
                data[i] = full;
            }
        }
        public void SetTyp(PH_DRV_TYPE_CONF_SIZE typ_s)
        {
            lock (this)
            {
                typ = typ_s;
            }
        }
    }
}
