/*
 * Holds the shared limits, lookup tables, timeouts and log-text tokens of the bus host, plus four
 * Exception subclasses for connection loss, bad login, bad argument and bad mode. PHConst is
 * abstract and has no instance members, so everything is reached through the type name. Scalar
 * limits are const, so their values are copied into each calling assembly when it is compiled, and
 * a changed value reaches a caller only after it is rebuilt. The tables are static array fields,
 * initialized once before the type is first used. The MAPT tables work together: three
 * fourteen-slot layouts, two seven-entry halves, and the 1-based positions that map each half back
 * onto the full layout.
 */
using System;

namespace PelreVik
{
    //-----------------------------------------------------------------------------
    public abstract class PHConst
    {        
        #region POINT HOST PARAM

        /// <summary>
        /// Limits in this region are byte where the value fits 0–255 and UInt16 for the port and
        /// bus-address limits. Nothing here enforces them; they are plain numbers for other code to
        /// compare against.
        /// </summary>
        public const byte MAX_PATH_ADRES = 6;
        public const byte MAX_COUNT_ERROR = 10;
        /// <summary>
        /// MAX_IDENT_LEN, MAX_IO_KSCH_LEN and MAX_ZBUSS_PARAM_MESSAGE_IDENT all equal 20 but are
        /// independent constants, so changing one leaves the other two unchanged.
        /// </summary>
        public const byte MAX_IDENT_LEN = 20;     
        public const byte MAX_IO_KSCH_LEN = 20;
        public const byte MAX_SEQUENCE_CU = 4;
        public const UInt16 MAX_COMP_PORT = 99;
        /// <summary>
        /// 127 is the largest value that fits in seven bits, while MAX_ZbusServerBaseFirst_ADR
        /// below, at 255, is the largest a single byte can hold.
        /// </summary>
        public const UInt16 MAX_ZbusServerBaseFirst_H_ADR = 127;
        public const UInt16 MAX_ZbusServerBaseFirst_IO_DEVICE = 3;
        public const UInt16 MAX_ZbusServerBaseFirst_ADR = 255;
        public const UInt16 MAX_IO_KBB = 11;
        public const UInt16 MAX_DOP_BT = 7;                        
        /// <summary>
        /// Fourteen entries, one per slot index 0–13, matching MAX_IO_MAPT. It differs from
        /// TYP_MAPT_P only at index 6 (SHC_1_3 instead of SHC3) and index 9 (SHC6_OTB instead of
        /// SHC6_CDU). Indexes 4, 5 and 6 therefore all hold SHC_1_3, and indexes 12 and 13 both
        /// hold PT1.
        /// </summary>
        public static ZBUS_MAPT_TYPE_SH[] TYP_MAPT_G = { ZBUS_MAPT_TYPE_SH.OP1,
                                                               ZBUS_MAPT_TYPE_SH.OP2,
                                                               ZBUS_MAPT_TYPE_SH.OP3,
                                                               ZBUS_MAPT_TYPE_SH.OP4,
                                                               ZBUS_MAPT_TYPE_SH.SHC_1_3,
                                                               ZBUS_MAPT_TYPE_SH.SHC_1_3,
                                                               ZBUS_MAPT_TYPE_SH.SHC_1_3,
                                                               ZBUS_MAPT_TYPE_SH.SHC4,
                                                               ZBUS_MAPT_TYPE_SH.SHC5,
                                                               ZBUS_MAPT_TYPE_SH.SHC6_OTB,
                                                               ZBUS_MAPT_TYPE_SH.SHC7,
                                                               ZBUS_MAPT_TYPE_SH.SHC8,
                                                               ZBUS_MAPT_TYPE_SH.PT1,
                                                               ZBUS_MAPT_TYPE_SH.PT1};
        /// <summary>
        /// Same fourteen slots as TYP_MAPT_G, but with SHC3 at index 6 and SHC6_CDU at index 9. It
        /// matches TYP_MAPT_A element for element, yet the two are separate array instances, so
        /// editing one does not change the other.
        /// </summary>
        public static ZBUS_MAPT_TYPE_SH[] TYP_MAPT_P =   { ZBUS_MAPT_TYPE_SH.OP1,
                                                               ZBUS_MAPT_TYPE_SH.OP2,
                                                               ZBUS_MAPT_TYPE_SH.OP3,
                                                               ZBUS_MAPT_TYPE_SH.OP4,
                                                               ZBUS_MAPT_TYPE_SH.SHC_1_3,
                                                               ZBUS_MAPT_TYPE_SH.SHC_1_3,
                                                               ZBUS_MAPT_TYPE_SH.SHC3,
                                                               ZBUS_MAPT_TYPE_SH.SHC4,
                                                               ZBUS_MAPT_TYPE_SH.SHC5,
                                                               ZBUS_MAPT_TYPE_SH.SHC6_CDU,
                                                               ZBUS_MAPT_TYPE_SH.SHC7,
                                                               ZBUS_MAPT_TYPE_SH.SHC8,
                                                               ZBUS_MAPT_TYPE_SH.PT1,
                                                               ZBUS_MAPT_TYPE_SH.PT1};
        /// <summary>
        /// Like every table in this class, this is a single shared static array rather than a
        /// const. A write to one element, for example TYP_MAPT_A[0], is seen by every later reader
        /// across the program.
        /// </summary>
        public static ZBUS_MAPT_TYPE_SH[] TYP_MAPT_A =  { ZBUS_MAPT_TYPE_SH.OP1,
                                                               ZBUS_MAPT_TYPE_SH.OP2,
                                                               ZBUS_MAPT_TYPE_SH.OP3,
                                                               ZBUS_MAPT_TYPE_SH.OP4,
                                                               ZBUS_MAPT_TYPE_SH.SHC_1_3,
                                                               ZBUS_MAPT_TYPE_SH.SHC_1_3,
                                                               ZBUS_MAPT_TYPE_SH.SHC3,
                                                               ZBUS_MAPT_TYPE_SH.SHC4,
                                                               ZBUS_MAPT_TYPE_SH.SHC5,
                                                               ZBUS_MAPT_TYPE_SH.SHC6_CDU,
                                                               ZBUS_MAPT_TYPE_SH.SHC7,
                                                               ZBUS_MAPT_TYPE_SH.SHC8,
                                                               ZBUS_MAPT_TYPE_SH.PT1,
                                                               ZBUS_MAPT_TYPE_SH.PT1};
        /// <summary>
        /// Seven real entries are followed by seven NO fillers, so the length stays 14 like the
        /// full layouts while only indexes 0–6 (MAX_IO_MAPT_E) carry types. Entry k equals
        /// TYP_MAPT_P[NUMBER_MAPT_E1[k] - 1]. For example, at k = 4 NUMBER_MAPT_E1[4] is 9, and
        /// TYP_MAPT_P[8] is SHC5, the same value found here.
        /// </summary>
        public static ZBUS_MAPT_TYPE_SH[] TYP_MAPT_E1 =  { ZBUS_MAPT_TYPE_SH.OP1,
                                                               ZBUS_MAPT_TYPE_SH.OP2,
                                                               ZBUS_MAPT_TYPE_SH.SHC_1_3,
                                                               ZBUS_MAPT_TYPE_SH.SHC_1_3,
                                                               ZBUS_MAPT_TYPE_SH.SHC5,
                                                               ZBUS_MAPT_TYPE_SH.SHC6_CDU,
                                                               ZBUS_MAPT_TYPE_SH.PT1,
                                                               ZBUS_MAPT_TYPE_SH.NO,
                                                               ZBUS_MAPT_TYPE_SH.NO,
                                                               ZBUS_MAPT_TYPE_SH.NO,
                                                               ZBUS_MAPT_TYPE_SH.NO,
                                                               ZBUS_MAPT_TYPE_SH.NO,
                                                               ZBUS_MAPT_TYPE_SH.NO,
                                                               ZBUS_MAPT_TYPE_SH.NO};
        /// <summary>
        /// The other seven-entry half, padded with NO in the same way as TYP_MAPT_E1. Its first six
        /// entries match TYP_MAPT_P at the positions listed in NUMBER_MAPT_E2; for k = 2, position
        /// 7 gives TYP_MAPT_P[6] = SHC3. The last entry is PT2, whereas position 14 in TYP_MAPT_P
        /// holds PT1.
        /// </summary>
        public static ZBUS_MAPT_TYPE_SH[] TYP_MAPT_E2 = { ZBUS_MAPT_TYPE_SH.OP3,
                                                               ZBUS_MAPT_TYPE_SH.OP4,
                                                               ZBUS_MAPT_TYPE_SH.SHC3,
                                                               ZBUS_MAPT_TYPE_SH.SHC4,
                                                               ZBUS_MAPT_TYPE_SH.SHC7,
                                                               ZBUS_MAPT_TYPE_SH.SHC8,
                                                               ZBUS_MAPT_TYPE_SH.PT2,
                                                               ZBUS_MAPT_TYPE_SH.NO,
                                                               ZBUS_MAPT_TYPE_SH.NO,
                                                               ZBUS_MAPT_TYPE_SH.NO,
                                                               ZBUS_MAPT_TYPE_SH.NO,
                                                               ZBUS_MAPT_TYPE_SH.NO,
                                                               ZBUS_MAPT_TYPE_SH.NO,
                                                               ZBUS_MAPT_TYPE_SH.NO};
        
        /// <summary>
        /// These are 1-based positions in the fourteen-slot layout for the seven entries of
        /// TYP_MAPT_E1, so subtract one before indexing a TYP_MAPT array. Together with
        /// NUMBER_MAPT_E2, it covers 1 to 14 with each number used exactly once; this array holds
        /// the pairs 1–2, 5–6 and 9–10 plus the single position 13.
        /// </summary>
        public static byte[] NUMBER_MAPT_E1 = { 1,
                                                     2,
                                                     5,
                                                     6,
                                                     9,
                                                     10,
                                                     13};
        /// <summary>
        /// The complement of NUMBER_MAPT_E1: the pairs 3–4, 7–8 and 11–12 plus the final position
        /// 14. Both arrays are seven long and ascending, so index k here lines up with index k of
        /// TYP_MAPT_E2.
        /// </summary>
        public static byte[] NUMBER_MAPT_E2 =  {  3,
                                                     4,
                                                     7,
                                                     8,
                                                     11,
                                                     12,
                                                     14};   
        
        /// <summary>
        /// Every TYP_KOMPLEKT table has six entries, indexes 0–5, matching BUNC_MAX_N. This one
        /// holds ONE at every index, unlike all the others, which begin with OPH and then RPH.
        /// </summary>
        public static ZBUS_BUNC_TYPE_SH[] TYP_KOMPLEKT_F =  { ZBUS_BUNC_TYPE_SH.ONE,
                                                               ZBUS_BUNC_TYPE_SH.ONE,
                                                               ZBUS_BUNC_TYPE_SH.ONE,
                                                               ZBUS_BUNC_TYPE_SH.ONE,
                                                               ZBUS_BUNC_TYPE_SH.ONE,
                                                               ZBUS_BUNC_TYPE_SH.ONE};
        /// <summary>
        /// Identical element for element to TYP_KOMPLEKT_D, yet a separate array. TYP_KOMPLEKT_1
        /// differs from it only at index 4 (ZADVIJ instead of OPH), and TYP_KOMPLEKT_E differs from
        /// it only at index 3 (ZADVIJ instead of DRENAJ).
        /// </summary>
        public static ZBUS_BUNC_TYPE_SH[] TYP_KOMPLEKT_0 =  { ZBUS_BUNC_TYPE_SH.OPH,
                                                               ZBUS_BUNC_TYPE_SH.RPH,
                                                               ZBUS_BUNC_TYPE_SH.JOKEI,
                                                               ZBUS_BUNC_TYPE_SH.DRENAJ,
                                                               ZBUS_BUNC_TYPE_SH.OPH,
                                                               ZBUS_BUNC_TYPE_SH.KOMPRESSOR};
        public static ZBUS_BUNC_TYPE_SH[] TYP_KOMPLEKT_1 =  { ZBUS_BUNC_TYPE_SH.OPH,
                                                               ZBUS_BUNC_TYPE_SH.RPH,
                                                               ZBUS_BUNC_TYPE_SH.JOKEI,
                                                               ZBUS_BUNC_TYPE_SH.DRENAJ,
                                                               ZBUS_BUNC_TYPE_SH.ZADVIJ,
                                                               ZBUS_BUNC_TYPE_SH.KOMPRESSOR};
        /// <summary>
        /// TYP_KOMPLEKT_2, _3 and _4 hold CH at both index 2 and index 5. _4 also has CH at index
        /// 4, giving it three CH entries, while _2 fills indexes 3 and 4 with ZADVIJ.
        /// </summary>
        public static ZBUS_BUNC_TYPE_SH[] TYP_KOMPLEKT_2 =  { ZBUS_BUNC_TYPE_SH.OPH,
                                                               ZBUS_BUNC_TYPE_SH.RPH,
                                                               ZBUS_BUNC_TYPE_SH.CH,
                                                               ZBUS_BUNC_TYPE_SH.ZADVIJ,
                                                               ZBUS_BUNC_TYPE_SH.ZADVIJ,
                                                               ZBUS_BUNC_TYPE_SH.CH};
        public static ZBUS_BUNC_TYPE_SH[] TYP_KOMPLEKT_3 =  { ZBUS_BUNC_TYPE_SH.OPH,
                                                               ZBUS_BUNC_TYPE_SH.RPH,
                                                               ZBUS_BUNC_TYPE_SH.CH,
                                                               ZBUS_BUNC_TYPE_SH.DRENAJ,
                                                               ZBUS_BUNC_TYPE_SH.OPH,
                                                               ZBUS_BUNC_TYPE_SH.CH};
        public static ZBUS_BUNC_TYPE_SH[] TYP_KOMPLEKT_4 =  { ZBUS_BUNC_TYPE_SH.OPH,
                                                               ZBUS_BUNC_TYPE_SH.RPH,
                                                               ZBUS_BUNC_TYPE_SH.CH,
                                                               ZBUS_BUNC_TYPE_SH.DRENAJ,
                                                               ZBUS_BUNC_TYPE_SH.CH,
                                                               ZBUS_BUNC_TYPE_SH.CH};
        /// <summary>
        /// TYP_KOMPLEKT_5 and _6 are the only tables with OHD at index 2 and RHD at index 5. They
        /// differ at indexes 3 and 4: _5 has ZADVIJ twice, while _6 has DRENAJ then OPH.
        /// </summary>
        public static ZBUS_BUNC_TYPE_SH[] TYP_KOMPLEKT_5 =  { ZBUS_BUNC_TYPE_SH.OPH,
                                                               ZBUS_BUNC_TYPE_SH.RPH,
                                                               ZBUS_BUNC_TYPE_SH.OHD,
                                                               ZBUS_BUNC_TYPE_SH.ZADVIJ,
                                                               ZBUS_BUNC_TYPE_SH.ZADVIJ,
                                                               ZBUS_BUNC_TYPE_SH.RHD};
        public static ZBUS_BUNC_TYPE_SH[] TYP_KOMPLEKT_6 =  { ZBUS_BUNC_TYPE_SH.OPH,
                                                               ZBUS_BUNC_TYPE_SH.RPH,
                                                               ZBUS_BUNC_TYPE_SH.OHD,
                                                               ZBUS_BUNC_TYPE_SH.DRENAJ,
                                                               ZBUS_BUNC_TYPE_SH.OPH,
                                                               ZBUS_BUNC_TYPE_SH.RHD};
        /// <summary>
        /// ZADVIJ appears at indexes 2, 3 and 5, more ZADVIJ entries than in any other table.
        /// </summary>
        public static ZBUS_BUNC_TYPE_SH[] TYP_KOMPLEKT_7 =  { ZBUS_BUNC_TYPE_SH.OPH,
                                                               ZBUS_BUNC_TYPE_SH.RPH,
                                                               ZBUS_BUNC_TYPE_SH.ZADVIJ,
                                                               ZBUS_BUNC_TYPE_SH.ZADVIJ,
                                                               ZBUS_BUNC_TYPE_SH.OPH,
                                                               ZBUS_BUNC_TYPE_SH.ZADVIJ};
        public static ZBUS_BUNC_TYPE_SH[] TYP_KOMPLEKT_8 =  { ZBUS_BUNC_TYPE_SH.OPH,
                                                               ZBUS_BUNC_TYPE_SH.RPH,
                                                               ZBUS_BUNC_TYPE_SH.JOKEI,
                                                               ZBUS_BUNC_TYPE_SH.DRENAJ,
                                                               ZBUS_BUNC_TYPE_SH.OPH,
                                                               ZBUS_BUNC_TYPE_SH.OPH};
        /// <summary>
        /// From _8 through _B, OPH takes over more positions. In _9 every index except 1 and 3 is
        /// OPH, and in _B below every index except 1 is OPH.
        /// </summary>
        public static ZBUS_BUNC_TYPE_SH[] TYP_KOMPLEKT_9 =  { ZBUS_BUNC_TYPE_SH.OPH,
                                                               ZBUS_BUNC_TYPE_SH.RPH,
                                                               ZBUS_BUNC_TYPE_SH.OPH,
                                                               ZBUS_BUNC_TYPE_SH.DRENAJ,
                                                               ZBUS_BUNC_TYPE_SH.OPH,
                                                               ZBUS_BUNC_TYPE_SH.OPH};
        public static ZBUS_BUNC_TYPE_SH[] TYP_KOMPLEKT_A =  { ZBUS_BUNC_TYPE_SH.OPH,
                                                               ZBUS_BUNC_TYPE_SH.RPH,
                                                               ZBUS_BUNC_TYPE_SH.JOKEI,
                                                               ZBUS_BUNC_TYPE_SH.OPH,
                                                               ZBUS_BUNC_TYPE_SH.OPH,
                                                               ZBUS_BUNC_TYPE_SH.OPH};
        public static ZBUS_BUNC_TYPE_SH[] TYP_KOMPLEKT_B =  { ZBUS_BUNC_TYPE_SH.OPH,
                                                               ZBUS_BUNC_TYPE_SH.RPH,
                                                               ZBUS_BUNC_TYPE_SH.OPH,
                                                               ZBUS_BUNC_TYPE_SH.OPH,
                                                               ZBUS_BUNC_TYPE_SH.OPH,
                                                               ZBUS_BUNC_TYPE_SH.OPH};
        /// <summary>
        /// Same as TYP_KOMPLEKT_8 except at index 2, where ZADVIJ replaces JOKEI.
        /// </summary>
        public static ZBUS_BUNC_TYPE_SH[] TYP_KOMPLEKT_C =  { ZBUS_BUNC_TYPE_SH.OPH,
                                                               ZBUS_BUNC_TYPE_SH.RPH,
                                                               ZBUS_BUNC_TYPE_SH.ZADVIJ,
                                                               ZBUS_BUNC_TYPE_SH.DRENAJ,
                                                               ZBUS_BUNC_TYPE_SH.OPH,
                                                               ZBUS_BUNC_TYPE_SH.OPH};
        public static ZBUS_BUNC_TYPE_SH[] TYP_KOMPLEKT_D =  { ZBUS_BUNC_TYPE_SH.OPH,
                                                               ZBUS_BUNC_TYPE_SH.RPH,
                                                               ZBUS_BUNC_TYPE_SH.JOKEI,
                                                               ZBUS_BUNC_TYPE_SH.DRENAJ,
                                                               ZBUS_BUNC_TYPE_SH.OPH,
                                                               ZBUS_BUNC_TYPE_SH.KOMPRESSOR};
        public static ZBUS_BUNC_TYPE_SH[] TYP_KOMPLEKT_E =  { ZBUS_BUNC_TYPE_SH.OPH,
                                                               ZBUS_BUNC_TYPE_SH.RPH,
                                                               ZBUS_BUNC_TYPE_SH.JOKEI,
                                                               ZBUS_BUNC_TYPE_SH.ZADVIJ,
                                                               ZBUS_BUNC_TYPE_SH.OPH,
                                                               ZBUS_BUNC_TYPE_SH.KOMPRESSOR}; 
        /// <summary>
        /// TYP_KOMPLEKT_20 and _21 keep OPH and RPH at indexes 0 and 1 and fill indexes 3–5 with
        /// ONE, the value TYP_KOMPLEKT_F uses throughout. They differ only at index 2: JOKEI here,
        /// ZADVIJ in _21.
        /// </summary>
        public static ZBUS_BUNC_TYPE_SH[] TYP_KOMPLEKT_20 =  { ZBUS_BUNC_TYPE_SH.OPH,
                                                               ZBUS_BUNC_TYPE_SH.RPH,
                                                               ZBUS_BUNC_TYPE_SH.JOKEI,
                                                               ZBUS_BUNC_TYPE_SH.ONE,
                                                               ZBUS_BUNC_TYPE_SH.ONE,
                                                               ZBUS_BUNC_TYPE_SH.ONE};
        public static ZBUS_BUNC_TYPE_SH[] TYP_KOMPLEKT_21 =  { ZBUS_BUNC_TYPE_SH.OPH,
                                                               ZBUS_BUNC_TYPE_SH.RPH,
                                                               ZBUS_BUNC_TYPE_SH.ZADVIJ,
                                                               ZBUS_BUNC_TYPE_SH.ONE,
                                                               ZBUS_BUNC_TYPE_SH.ONE,
                                                               ZBUS_BUNC_TYPE_SH.ONE};

        //номера первых адресов входов в приборе
        public static byte[] NUM_FIRST_ADR_IN_PRIVOD =  { 1,
                                                               5,
                                                               9,
                                                               15,
                                                               21,
                                                               25};

        /// <summary>
        /// NUM_FIRST_ADR_IN_PRIVOD above has six ascending entries, as many as BUNC_MAX_N. The gaps
        /// between them are 4, 4, 6, 6 and 4, so its last block starts at 25. MAX_ZONE_ACTIVATE is
        /// UInt16 although 255 would also fit in a byte.
        /// </summary>
        public const UInt16 MAX_ZONE_ACTIVATE = 255;

        #endregion
        #region RulesForLogsConst
        //макс. длина нотации
        public const byte MAX_ZBUSS_PARAM_MESSAGE = 32;
        /// <summary>
        /// Shares the value 20 with MAX_IDENT_LEN and MAX_IO_KSCH_LEN, but each must be edited
        /// separately.
        /// </summary>
        public const byte MAX_ZBUSS_PARAM_MESSAGE_IDENT = 20;       
        public const byte MAX_ADRESS_LENGHT = 8;
        public const byte LEN_JUR_PARAM = 18;

        /// <summary>
        /// Unlike the log tokens further down, this string has no spaces or underscores around it.
        /// </summary>
        public const string LOG_ZBUS_CONST = "LogZbus";

        //таймауты для класса PHSLOT
        public const byte TIME_X = 5;
        /// <summary>
        /// GRENZ is four times TIME_X. Both are byte, so neither can ever exceed 255.
        /// </summary>
        public const byte GRENZ = 20;

        public const byte KOL_TEMP_PAGE = 1;
        /// <summary>
        /// EMPTY_CHAR and EMPTY_CHAR_FULL are the two extremes of a byte: 0 with all bits clear and
        /// 255 with all bits set.
        /// </summary>
        public const byte EMPTY_CHAR = 0;
        public const byte EMPTY_CHAR_FULL = 255;
        public const byte CONST_MASK = 179;

        
        /// <summary>
        /// The WAIT_ intervals are int because they are far above the byte range. Measured against
        /// the 30000 base shared by WAIT_RECEIVE_MESSAGE_SEND_INTERVAL and
        /// WAIT_RECEIVE_INTERVAL_C0, the TCP wait is four times as long, the _D, _40 and BLOK waits
        /// are twice as long, B1 is three times, CE is sixteen times, and BC is one sixth.
        /// </summary>
        public const int WAIT_RECEIVE_TCP_MESSAGE_SEND_INTERVAL = 120000;
        public const int WAIT_RECEIVE_MESSAGE_SEND_INTERVAL = 30000;
        public const int WAIT_RECEIVE_MESSAGE_SEND_INTERVAL_D = 60000;
        public const int WAIT_RECEIVE_INTERVAL_C0 = 30000;
        public const int WAIT_RECEIVE_MESSAGE_SEND_INTERVAL_40 = 60000;
        public const int WAIT_RECEIVE_MESSAGE_SEND_INTERVAL_CE = 480000;
        public const int WAIT_RECEIVE_MESSAGE_SEND_B1_INTERVAL = 90000;
        public const int WAIT_RECEIVE_MESSAGE_SEND_BC_INTERVAL = 5000;
        public const int WAIT_RECEIVE_MESSAGE_SEND_BLOK_INTERVAL = 60000;
        public const byte QUERY_COM_QUALITY = 20;//количество чтений порта в цикле отправки одного запроса
        public const byte MAX_REPEAT_READ_SIZE = 1;//количество чтений порта, требующих от ПК задержки в 17 мс для прочитывания полного кадра

        //Макс.размер TextBox из-за тормоза
        public const int MAX_STRING_IN_LIST = 10000;

        public const byte MAX_JUR = 2;

        /// <summary>
        /// Per-module byte counts are grouped by prefix: AM uses 3 and 1, MAPT uses 2 and 1, KSCH
        /// uses 3, and HOCH uses 1 and 1. Each value is independent, even where they match.
        /// </summary>
        public const byte AM_KOL_BYTE_M = 3;
        public const byte AM_IO_KOL_BYTE_M = 1;
        public const byte AM_MAX_IO = 8;       
        /// <summary>
        /// The AM output and input message lengths, 27 and 25, both stay below
        /// MAX_ZBUSS_PARAM_MESSAGE of 32, as does BT_ZBUSS_PARAM_MESSAGE at 30.
        /// </summary>
        public const byte AM_O_ZBUSS_PARAM_MESSAGE = 27;
        public const byte AM_I_ZBUSS_PARAM_MESSAGE = 25;

        public const byte MAPT_KOL_BYTE_M = 2;
        public const byte MAPT_IO_KOL_BYTE_M = 1;        
        public const byte MAX_KOL_TYP_ZON = 2;
        /// <summary>
        /// MAX_IO_MAPT equals the length of every TYP_MAPT array (14). MAX_IO_MAPT_E below equals
        /// the number of real entries in TYP_MAPT_E1 and E2 and the length of NUMBER_MAPT_E1 and E2
        /// (7). Resizing those tables means changing these constants to match.
        /// </summary>
        public const byte MAX_IO_MAPT = 14;
        public const byte MAX_IO_MAPT_E = 7;

        
        /// <summary>
        /// Int16 rather than byte, because 256 is one past the byte maximum of 255. It is signed,
        /// unlike the UInt16 limits at the top of the class.
        /// </summary>
        public const Int16 BT_MAX_BLOK = 256;
        public const byte BT_ZBUSS_PARAM_MESSAGE = 30;
        /// <summary>
        /// BT_KOL_STR_PARAM0 to PARAM7 take the values 4, 7, 10, 13, 16, 20, 23 and 26, rising in
        /// steps of three except for a step of four from PARAM4 to PARAM5. They are declared from
        /// PARAM7 downward, so the highest index comes first.
        /// </summary>
        public const byte BT_KOL_STR_PARAM7 = 26;
        public const byte BT_KOL_STR_PARAM6 = 23;
        public const byte BT_KOL_STR_PARAM5 = 20;
        public const byte BT_KOL_STR_PARAM4 = 16;
        public const byte BT_KOL_STR_PARAM3 = 13;
        public const byte BT_KOL_STR_PARAM2 = 10;
        public const byte BT_KOL_STR_PARAM1 = 7;
        public const byte BT_KOL_STR_PARAM0 = 4;              

        public const byte BUNC_MAX_I = 40;
        /// <summary>
        /// Six, the length of every TYP_KOMPLEKT table and of NUM_FIRST_ADR_IN_PRIVOD.
        /// BUNC_MAX_N_H3 below is half of it.
        /// </summary>
        public const byte BUNC_MAX_N = 6;
        public const byte BUNC_MAX_N_H3 = 3;
        public const byte BUNC_MAX_O = 16;

        public const byte KSCH_KOL_BYTE_M = 3;
        public const byte HOCH_KOL_BYTE_M = 1;
        public const byte HOCH_IO_KOL_BYTE_M = 1;

        //префикс в рег. нотации
        public const string LOG_COM_SEND = " _COM_S_ ";
        /// <summary>
        /// Like LOG_COM_SEND above, most prefixes are wrapped in single spaces and pair a channel
        /// tag (COM, ACS, DRV) with an action letter or word; the COM and ACS groups each have a
        /// read and a write or send form.
        /// </summary>
        public const string LOG_COM_ERROR = " _Z_ERROR_ ";
        public const string LOG_COM_EMPTY = " _Z_EMPTY_Q_ ";
        public const string LOG_COM_READ = " _COM_R_ ";
        public const string LOG_TCP_WRITE = " _ACS_W_ ";
        public const string LOG_TCP_READ = " _ACS_R_ ";
        public const string LOG_DRV_EXCEPTION = " _DRV_EXCEPTION_ ";
        /// <summary>
        /// Unlike the other prefixes, this one has no leading space, so its text begins directly
        /// with the underscore.
        /// </summary>
        public const string LOG_DRV_WARNING = "_DRV_WARNING_ ";
        public const string LOG_DRV_INFORMATION = " _DRV_INF_ ";
        public const string LOG_DRV_STATE_CHANGE = " _DRV_C_S_ ";
        /// <summary>
        /// Just a leading space and two percent signs, with no underscores and no trailing space.
        /// </summary>
        public const string LOG_DRV_INTERNAL = " %%";

        //нотация рег. записи
        public const string LOG_NOTE_ID = " _ID:";
        /// <summary>
        /// Every field token has the same shape: a space, an underscore, a tag, then a colon.
        /// LOG_NOTE_ID above follows the same pattern.
        /// </summary>
        public const string LOG_NOTE_IB = " _IB:";
        public const string LOG_NOTE_E = " _E:";
        public const string LOG_NOTE_K = " _K:";
        /// <summary>
        /// Because the colon sits right after the tag, searching text for " _I:" does not match "
        /// _IB:" or " _ID:", and " _L:" further down does not match " _L_PARAM:".
        /// </summary>
        public const string LOG_NOTE_I = " _I:";
        public const string LOG_NOTE_S = " _S:";
        public const string LOG_NOTE_R = " _R:";
        public const string LOG_NOTE_ADR = " _ADR:";
        public const string LOG_NOTE_F = " _F:";
        public const string LOG_NOTE_ZK = " _ZK:";
        public const string LOG_NOTE_ZA = " _ZA:";
        public const string LOG_NOTE_NT = " _NT:";
        public const string LOG_NOTE_NS = " _NS:";
        public const string LOG_NOTE_COM = " _COM:";
        /// <summary>
        /// The thread name and thread id tokens use the same space, underscore, tag and colon shape
        /// as the field tokens above.
        /// </summary>
        public const string LOG_THREAD_NAME = " _TN:";
        public const string LOG_THREAD_ID = " _TI:";
        /// <summary>
        /// LOG_BEG, LOG_END, LOG_SUS and LOG_ERR end with an underscore rather than a colon, the
        /// same shape as the prefixes above.
        /// </summary>
        public const string LOG_BEG = " _BEG_";
        public const string LOG_END = " _END_";
        public const string LOG_SUS = " _SUS_";
        public const string LOG_ERR = " _ERR_";
        public const string LOG_NOTE_L = " _L:";
        /// <summary>
        /// The longest token in the group. It shares the letter L with LOG_NOTE_L, but because the
        /// colon comes right after the tag, neither token's text matches the other.
        /// </summary>
        public const string LOG_NOTE_L_PARAM = " _L_PARAM:";
        #endregion
    }   

    #region lib
    //-----------------------------------------------------------------------------
    /// <summary>
    /// Класс, описывающий ошибку, возникающую в случае, когда произошла потеря связи 
    /// </summary>
    public class ZBUSConnectionLostException : Exception
    {
        /// <summary>
        /// Конструктор для класса ZBUSConnectionLostException
        /// </summary>
        /// <param name="message">Выводимое сообщение</param>
        public ZBUSConnectionLostException(string message)
            : base(message) { }
    }
    //-----------------------------------------------------------------------------
    /// <summary>
    /// Класс, описывающий ошибку, возникающую из-за неверного логина
    /// </summary>
    public class ZBUSBadLoginException : Exception
    {
        /// <summary>
        /// Конструктор для класса ZBUSBadLoginException
        /// </summary>
        /// <param name="message">Выводимое сообщение</param>
        public ZBUSBadLoginException(string message)
            : base(message) { }
    }
    //-----------------------------------------------------------------------------
    /// <summary>
    /// Класс, описывающий ошибку, возникающую при неверно заданном аргументе
    /// </summary>
    public class ZBUSBadArgumentException : Exception
    {
        /// <summary>
        /// Конструктор для класса ZBUSBadArgumentException
        /// </summary>
        /// <param name="message">Выводимое сообщение</param>
        public ZBUSBadArgumentException(string message)
            : base(message) { }
    }
    //-----------------------------------------------------------------------------
    /// <summary>
    /// Класс, описывающий ошибку, возникающую в случае неверного режима выполнения операции
    /// </summary>
    public class ZBUSBadModeException : Exception
    {
        /// <summary>
        /// Конструктор для класса ZBUSBadModeException
        /// </summary>
        /// <param name="message">Выводимое сообщение</param>
        public ZBUSBadModeException(string message)
            : base(message) { }
    }       
    #endregion

}
