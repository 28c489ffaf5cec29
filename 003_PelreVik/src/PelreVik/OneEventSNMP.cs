/*
 * Wraps one commutator event row from the configuration dataset so that an editor can read and
 * change it. Event and NumberID map straight to row columns. SNMPEvent packs a 32-bit code into
 * the row's byte array in little-endian order. Ind and Exist live only in this object, not in the
 * row. GetEventZbus supplies the code/label pairs offered for the Event value.
 */
using System;
using System.Collections.Generic;

namespace PelreVik
{
    class OneEventSNMP
    {
        private CfgDataSet.ph_CommutatorEventRow row;
        private byte ind;
        private bool exist;

        public bool HaveLoadErrors { get; set; }

        /// <summary>
        /// Exist and Ind are copied into fields, and the row is kept by reference, so later setters
        /// change that shared dataset row.
        /// </summary>
        public OneEventSNMP(bool _exist, byte _ind, CfgDataSet.ph_CommutatorEventRow _row)
        {
            exist = _exist;
            ind = _ind;
            row = _row;
            HaveLoadErrors = false;
        }

        public byte NumberID
        {
            get { return row.numberID; }
        }
        public byte Ind{get{ return ind;} set{ind=value;}}
        public bool Exist { get { return exist; } set { exist = value; } }

        public Int32 SNMPEvent
        {
            get
            {
                Int32 s = 0;
                if (row.SNMPEvent != null)
                {
                    if (row.SNMPEvent.Length > 0)
                    {
                        // The lowest byte comes first, so the bytes {1, 2, 0, 0} give 1 + 256 * 2
                        // = 513; a null or empty array reads as 0.
                        s = row.SNMPEvent[0] + 256 * (row.SNMPEvent[1] + 256 * (row.SNMPEvent[2] + 256 * row.SNMPEvent[3]));
                    }
                }
                return s;
            }
            set
            {
                // A missing array is created with four zero bytes, so the writes below always have
                // a target.
                if (row.SNMPEvent == null)
                {
                    row.SNMPEvent = new byte[4];
                    for (int i = 0; i < 4; i++)
                        row.SNMPEvent[i] = 0;
                }
                if (value != 0)
                {
                    // The value is split into four bytes, lowest first, which mirrors the getter:
                    // 513 is stored as 1, 2, 0, 0.
                    row.SNMPEvent[0] = (byte)(value % 256);
                    row.SNMPEvent[1] = (byte)((value / 256) % 256);
                    row.SNMPEvent[2] = (byte)((value / 256 / 256) % 256);
                    row.SNMPEvent[3] = (byte)((value / 256 / 256 / 256));
                }
                else
                {
                    // Zero writes all four bytes as zero, and the getter then reads 0 again.
                    for (int i = 0; i < 4; i++)
                        row.SNMPEvent[i] = 0;
                }
            }
        }
        public byte Event
        {
            get { return row.Event; }
            set { row.Event = value; }
        }

        /// <summary>
        /// Editing is allowed only once Event has a nonzero code; 0 is the first entry in the
        /// GetEventZbus list.
        /// </summary>
        public bool CanEdit()
        {
            return (row.Event != 0);
        }

        /// <summary>
        /// Builds a new list on each call; each key is the byte stored in Event and each value is
        /// its display label, and the trailing numbers mark list positions.
        /// </summary>
        public List<KeyValuePair<byte, string>> GetEventZbus()
        {
            return new List<KeyValuePair<byte, string>>(){new KeyValuePair<byte, string>(0, "Не задано"),                //0                                
                                            new KeyValuePair<byte, string>(1,  "Внутренняя неисправность"),            //1
                                            new KeyValuePair<byte, string>(8,  "Неисправность основного питания"),     //2
                                            new KeyValuePair<byte, string>(11,  "Неисправность резервного питания"),           //3
                                            new KeyValuePair<byte, string>(34,  "Неисправность источника питания"),                 //4
                                            new KeyValuePair<byte, string>(35,  "Неисправность блока питания"),
                                            new KeyValuePair<byte, string>(63,  "Требуется техническое обслуживание"),
                                            new KeyValuePair<byte, string>(74,  "Восстановление источника питания"),
                                            new KeyValuePair<byte, string>(217,  "Восстановление основного  питания"),
                                            new KeyValuePair<byte, string>(218,  "Восстановление резервного питания")
                                           };
        }
    }
}
