/*
 * Wraps one commutator ID row from the configuration dataset, together with the OneEventSNMP
 * entries added to it in order. NumVariant reads and writes the row's IdParam and keeps Exist in
 * step with it: zero clears Exist and any other value sets it. SNMPID turns the row's 32-byte
 * ObjectID buffer into text and back through ZBUS.StaticFunction. Several getters catch
 * exceptions, report them through PelreVikMain.AddException and return 0 or an empty string
 * instead. AddInLog and Save turn the current state into text for logging.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using ZBUS;

namespace PelreVik
{
    class OneIDSNMP
    {
        private CfgDataSet.ph_CommutatorIDRow row;
        private byte ind;
        private bool exist;
        /// <summary>
        /// Public list of child events, kept in the order added; GetCount, GetOne and AddInLst all
        /// work on it, and GetOne indexes it directly.
        /// </summary>
        public List<OneEventSNMP> numberEventLst;

        public bool HaveLoadErrors { get; set; }

        public OneIDSNMP(bool _exist, byte _ind, CfgDataSet.ph_CommutatorIDRow _row)
        {
            exist = _exist;
            ind = _ind;
            row = _row;
            numberEventLst = new List<OneEventSNMP>();
            HaveLoadErrors = false;
        }

        public byte NumberID
        {
            get
            {
                try
                {
                    // A null row, or a read that throws, yields 0 instead of an ID.
                    if (row != null)
                        return row.numberID;
                }
                catch (Exception ex)
                {
                    PelreVikMain.AddException(ex);
                }
                return 0;
            }
        }
        public byte NumVariant
        {
            get 
            {
                byte res = 0;
                try
                {
                    // If the read throws, the error is reported and the default 0 is returned.
                    res = row.IdParam;
                }
                catch (Exception ex)
                {
                    PelreVikMain.AddException(ex);
                }
                return res; 
            }
            set 
            {
                row.IdParam = value;
                // Setting a variant is the only path here that also updates exist: IdParam 0 marks
                // the entry absent and any other value marks it present.
                if (value == 0)
                    exist = false;
                else
                    exist = true;
            }
        }
        public string SNMPID
        {
            get
            {
                string s = "";
                try
                {
                    // An empty buffer or one starting with a zero byte gives ""; a null buffer
                    // throws, and the catch reports it and returns "".
                    if ((row.ObjectID.Length > 0) && (row.ObjectID[0] != 0))
                    {
                        s = StaticFunction.SetTextString(row.ObjectID);
                    }
                }
                catch (Exception ex)
                {
                    PelreVikMain.AddException(ex);
                }
                return s;
            }
            set
            {
                if (row.ObjectID == null)
                {
                    // A missing buffer is created as 32 zero bytes, the fixed size the copy below
                    // is limited to.
                    row.ObjectID = new byte[32];
                    for (int i = 0; i < 32; i++)
                        row.ObjectID[i] = 0;
                }
                byte[] buf = StaticFunction.GetTextString(value);
                // The buffer is cleared before copying so that shorter text leaves no bytes from
                // the old value: 5 bytes of text fill bytes 0 to 4 and leave 5 to 31 zero, while
                // 40 bytes are cut to 32.
                Array.Clear(row.ObjectID, 0, row.ObjectID.Length);
                if (buf != null)
                {
                    if (buf.Length > 0)
                    {
                        int length = buf.Length >= 32 ? 32 : buf.Length;
                        Array.Copy(buf, row.ObjectID, length);
                    }
                }
            }
        }
        public byte Ind{get{ return ind;} set{ind=value;}}
        public bool Exist { get { return exist; } set { exist = value; } }

        public int GetCount()
        {
            return numberEventLst.Count();
        }
        public OneEventSNMP GetOne(int ind)
        {
            return numberEventLst[ind];
        }
        public void AddInLst(OneEventSNMP one)
        {
            numberEventLst.Add(one);
        }

        public string AddInLog()
        {
            // Starts with this entry's exist flag, NumberID and list index, then appends each
            // child's position, Exist, NumberID and Ind, and closes with "]".
            StringBuilder sb = new StringBuilder(String.Format("[{0} in deteset {1} in list {2} event:", exist, NumberID, ind));
            for (int i = 0; i < numberEventLst.Count; i++)
            {
                sb.AppendFormat("i {0} exist {1} in Dt {2} in Lst {3}", i, numberEventLst[i].Exist, numberEventLst[i].NumberID, numberEventLst[i].Ind);
            }
            sb.AppendFormat("]");
            return sb.ToString();
        }

        public bool CanEdit()
        {
            // Editing is allowed only when IdParam is nonzero, the same value that NumVariant
            // exposes.
            return (row.IdParam != 0);
        }

        public List<KeyValuePair<byte, string>> GetIDZbus()
        {
            return new List<KeyValuePair<byte, string>>()
            {
                   new KeyValuePair<byte, string>(0,  "Не задано"),                 //0
                   new KeyValuePair<byte, string>(1,  "состояние БП №1 (основного)"), //1
                   new KeyValuePair<byte,string>(2,   "состояние БП №2 (резервного)"), //2       
                   new KeyValuePair<byte,string>(3,   "состояние блоков питания ")
                };
        }

        /// <summary>
        /// Static, so it needs no row; the leading plus signs have no effect on the byte keys.
        /// </summary>
        public static List<KeyValuePair<byte, string>> GetEventZbusAll()
        {
            return new List<KeyValuePair<byte, string>>(){
                                            new KeyValuePair<byte, string>(0,   "Не задано"),              //0
                                            new KeyValuePair<byte, string>(+8,  "Неисправнгость основного питания"),             //1
                                            new KeyValuePair<byte, string>(+11, "Неисправность резервного питания"),              //2 
                                            new KeyValuePair<byte, string>(+34, "Неисправность источника питания"),               //3
                                            new KeyValuePair<byte, string>(+35, "Неисправность блока питания")                    //4
                                           };
        }

        public void Save()
        {
            // Writes a user log line with the current state; the ObjectID bytes are formatted by
            // ZBUS.StaticFunction.getDataText only when exist is true, and "null" is logged
            // otherwise.
            PelreVikMain.AddUserLogEntry(String.Format("Save:exist {0}  Ind {1}, NumberID {2}, SNMPI {3} {4:x}", exist, Ind, NumberID, SNMPID, exist?ZBUS.StaticFunction.getDataText(row.ObjectID): "null"));
        }
    }
}
