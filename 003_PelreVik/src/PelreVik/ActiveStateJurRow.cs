/*
 * Parses one 18-byte record of an active-state journal into typed fields and keeps a copy of the
 * raw bytes in Row. The byte-array constructor reads the row number from bytes 0–1, then passes
 * the buffer to FormRowFromData. That method walks the fixed layout from byte 2 and builds DT from
 * the last six bytes. An invalid date is repaired field by field rather than failing. Input that
 * is null or shorter than 18 bytes gives the same zeroed record as the parameterless constructor,
 * with DT at 1 January 1900.
 */
using System;

namespace PelreVik
{
    public class ActiveStateJurRow
    {
        /// <summary>
        /// Record offsets: n_str 0–1, event_kod 2, typ_dev 3, type_dop 4, zone 5–6, a2 7, a1 8, a0
        /// 9, cU 10, kod_dop 11, date 12–17.
        /// </summary>
        private int n_str;                  // 2 байта
        private byte event_kod;             // 1 байт
        private ZBUS.DEVICES typ_dev;       // 1 байт
        private byte type_dop;              // 1 байт
        private int zone;                   // 2 байта
        private byte a2;                    // 1 байт
        private byte a1;                    // 1 байт
        private byte a0;                    // 1 байт
        private byte cU;                    // 1 байт
        private byte kod_dop;               // 1 байт
        /// <summary>
        /// Raw date bytes in record order: hour, minute, second, day, month, then the year as an
        /// offset from 2000.
        /// </summary>
        private byte[] dt_byte;             // 6 байт
        private DateTime dt;
        private byte[] row;

        public byte Event_kod
        {
            get
            {
                return event_kod;
            }
        }
        public ZBUS.DEVICES Typ_dev
        {
            get
            {
                return typ_dev;
            }
        }
        public byte Type_dop
        {
            get
            {
                return type_dop;
            }
        }
        public int N_str
        {
            get
            {
                return n_str;
            }
            set
            {
                n_str = value;
            }
        }
        public int Zone
        {
            get
            {
                return zone;
            }
        }
        public byte A2
        {
            get
            {
                return a2;
            }
        }
        public byte A1
        {
            get
            {
                return a1;
            }
            set
            {
                a1 = value;
            }
        }
        public byte A0
        {
            get
            {
                return a0;
            }
            set
            {
                a0 = value;
            }
        }
        public byte CU
        {
            get
            {
                return cU;
            }
        }
        public byte Kod_dop
        {
            get
            {
                return kod_dop;
            }
        }
        public DateTime DT
        {
            get
            {
                return dt;
            }
        }
        public byte[] DT_byte
        {
            get
            {
                return dt_byte;
            }
        }
        public byte[] Row
        {
            get
            {
                return row;
            }
        }
        public ActiveStateJurRow(byte[] init_str_byte) // 18 байт
        {
            if (init_str_byte == null || init_str_byte.Length < 18)
            {
                Init();
            }
            else
            {
                byte ind = 0;
                // Row keeps only the first 18 bytes, while FormRowFromData reads the same buffer
                // at the same offsets.
                row = new byte[18];
                Array.Copy(init_str_byte, row, 18);
                // The row number is read here and not in FormRowFromData. Calling FormRowFromData
                // alone on a new buffer therefore refreshes every field except N_str and Row.
                n_str = BitConverter.ToUInt16(init_str_byte, ind); ind += 2;
                FormRowFromData(init_str_byte);
            }
        }
        /// <summary>
        /// Expects at least 18 bytes and starts at offset 2. Returns true when the six date bytes
        /// form a valid DateTime. Returns false when DT had to be repaired. Every other field is
        /// taken as read.
        /// </summary>
        public bool FormRowFromData(byte[] init_str_byte)
        {
            bool dtFleg = true;
            byte ind = 2;
            event_kod = init_str_byte[ind]; ind++;

            try
            {
                // If the cast throws, typ_dev stays UNKNOWN and the raw code is logged. ind is
                // advanced after the try, so the later offsets stay aligned in both cases.
                typ_dev = (ZBUS.DEVICES)init_str_byte[ind];
            }
            catch (Exception ex)
            {
                typ_dev = ZBUS.DEVICES.UNKNOWN;
                PelreVikMain.AddUserLogEntry(String.Format("{0} ActiveStateJurRow-> {1} тип неизвестен {2}", "_DRV_WARNING_ ", init_str_byte[ind], ex.Message));
            }
            ind++;
            type_dop = init_str_byte[ind]; ind++;
            // Two bytes read through BitConverter, so in host byte order.
            zone = BitConverter.ToUInt16(init_str_byte, ind); ind += 2;
            a2 = init_str_byte[ind]; ind++;
            a1 = init_str_byte[ind]; ind++;
            a0 = init_str_byte[ind]; ind++;
            cU = init_str_byte[ind]; ind++;
            kod_dop = init_str_byte[ind]; ind++;
            // Fallback date parts, used only when the raw date is rejected. They start at 1
            // January, 00:00:00. Each raw part replaces its default only when it lies in range.
            int day = 1;
            int month = 1;
            int hour = 0;
            int min = 0;
            int sec = 0;

            // Cleared first, so it ends true only when the direct construction succeeds.
            dtFleg = false;
            dt_byte = new byte[6];
            Array.Copy(init_str_byte,ind,dt_byte,0,6);
            try
            {
                // The year byte is added to 2000, so 23 gives 2023.
                dt = new DateTime(2000 + init_str_byte[ind + 5], init_str_byte[ind + 4], init_str_byte[ind + 3], init_str_byte[ind + 0], init_str_byte[ind + 1], init_str_byte[ind + 2]);
                dtFleg = true;
            }
            catch (Exception ex)
            {
                PelreVikMain.AddUserLogEntry(String.Format("{0} ActiveStateJurRow-> {1} {1}/{2}/{3} {4}/{5}/{6} проблема с датой {7}", "_DRV_WARNING_ ", 2000 + init_str_byte[ind + 5], init_str_byte[ind + 4], init_str_byte[ind + 3], init_str_byte[ind + 0], init_str_byte[ind + 1], init_str_byte[ind + 2], ex.Message));
                if ((init_str_byte[ind + 4] > 0) && (init_str_byte[ind + 4] <= 12))
                    month = init_str_byte[ind + 4];
                if ((init_str_byte[ind + 3] > 0) && (init_str_byte[ind + 3] <= 31))
                    day = init_str_byte[ind + 3];

                if (init_str_byte[ind + 0] <= 23)
                    hour = init_str_byte[ind + 0];
                else
                    hour = 0;
                if (init_str_byte[ind + 1] < 60)
                    min = init_str_byte[ind + 1];
                else
                    min = 0;
                if (init_str_byte[ind + 2] < 60)
                    sec = init_str_byte[ind + 2];
                else
                    sec = 0;
                // Day 31 becomes 1 in months that are shorter. In February, day 29 or 30 is cut to
                // 28, leap years included. Example: bytes 25,70,10,31,4,23 fail first on hour 25.
                // The repair gives hour 0, minute 0, second 10, day 1, month 4, year 2023.
                if (day == 31)
                {
                    switch (month)
                    {
                        case 2:
                        case 4:
                        case 6:
                        case 9:
                        case 11: day = 1; break;
                        default: break;
                    }
                }
                if (month == 2)
                {
                    if ((day == 30) || (day == 29))
                        day = 28;
                }
                if (!dtFleg)
                {
                    try
                    {
                        dt = new DateTime(2000 + init_str_byte[ind + 5], month, day, hour, min, sec);
                    }
                    catch (Exception exx)
                    {
                        PelreVikMain.AddUserLogEntry(String.Format("{0} ActiveStateJurRow-> {1} {1}/{2}/{3} {4}/{5}/{6} проблема с датой {7}", "_DRV_WARNING_ ", 2000 + init_str_byte[ind + 5], month, day, hour, min, sec, exx.Message));
                        // Last resort when the repaired parts still throw: 1 January of the same
                        // year at midnight.
                        dt = new DateTime(2000 + init_str_byte[ind + 5], 1, 1);
                    }
                }
            }
            return dtFleg;
        }
        public ActiveStateJurRow()
        {
            Init();
        }
        /// <summary>
        /// Empty-record state, shared by the parameterless constructor and by null or short input.
        /// 1 January 1900 marks a record with no real date, and the zeroed arrays keep DT_byte and
        /// Row non-null.
        /// </summary>
        private void Init()
        {
            n_str = 0;
            event_kod = 0;
            typ_dev = ZBUS.DEVICES.UNKNOWN;
            type_dop = 0;
            zone = 0;
            a2 = 0;
            a1 = 0;
            a0 = 0;
            cU = 0;
            kod_dop = 0;
            dt = new DateTime(1900,1,1);
            dt_byte = new byte[6];
            row = new byte[18];
        }
    }
}
