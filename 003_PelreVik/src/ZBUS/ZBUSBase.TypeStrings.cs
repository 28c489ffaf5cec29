/*
 * Converts between enum codes (device types, relay algorithms, address lines) and their text
 * labels, tells panel types apart, and turns 64-bit addresses into dotted byte strings and back.
 * The lookups come in pairs: one switch maps a code to a string and a second maps that string back
 * to the code, over the same constants. Unmatched input never throws in these lookups; each falls
 * back to a fixed value such as AL1, "", "-", "Неизвестное устройство", UNKNOWN or NO_USE.
 * GetSmallStringByTypeString chains into GetSmallStringByCode, and GetAddressValue reads back what
 * GetAddressString writes. Every method is static and touches no shared state, so calls need no
 * order.
 */
using System;
using System.Text;

namespace ZBUS
{
	#region Базовые константы и вспомогательные функции

	public sealed partial class ZBUSBase
	{
		
		#region Преобразования для ККМ Стрелец-Мониторинг

		/// <summary>
		/// String matching in a switch is exact and case-sensitive, so any other spelling,
		/// including null or "", keeps the AL1 default set below.
		/// </summary>
		public static KCHU_ADDRESS_LINE GetKchUAddressLineCodByString(string tt)
		{
			// AL1 doubles as the result for unrecognised text, so a caller cannot tell a real AL1
			// from a bad string.
			KCHU_ADDRESS_LINE addrline = KCHU_ADDRESS_LINE.AL1;

			switch (tt)
			{
				case KCHU_STR_AL1:
					addrline = KCHU_ADDRESS_LINE.AL1;
					break;
				
				case KCHU_STR_AL2:
					addrline = KCHU_ADDRESS_LINE.AL2;
					break;

				case KCHU_STR_BOTH:
					addrline = KCHU_ADDRESS_LINE.BOTH;
					break;

				case KCHU_STR_RING:
					addrline = KCHU_ADDRESS_LINE.RING;
					break;

			}

			return addrline;
		}

		/// <summary>
		/// Reverse of GetKchUAddressLineCodByString; a code outside the four listed ones gives the
		/// empty string set below.
		/// </summary>
		public static string GetKchUAddressLinetringByCode(KCHU_ADDRESS_LINE tt)
		{
			string addrlinestr = "";

			switch (tt)
			{
				case KCHU_ADDRESS_LINE.AL1:
					addrlinestr = KCHU_STR_AL1;
					break;

				case KCHU_ADDRESS_LINE.AL2:
					addrlinestr = KCHU_STR_AL2;
					break;

				case KCHU_ADDRESS_LINE.BOTH:
					addrlinestr = KCHU_STR_BOTH;
					break;

				case KCHU_ADDRESS_LINE.RING:
					addrlinestr = KCHU_STR_RING;
					break;
			}

			return addrlinestr;
		}

		#endregion


		/// <summary>
		/// Groups the PHE* panel variants, including their _C and _E forms, into one family; plain
		/// PH*_C types return false here.
		/// </summary>
		public static bool IsPEPanel(PH_CB_TYPE tCB)
		{
			bool bPE = false;
			switch (tCB)
			{
				case PH_CB_TYPE.PHE0:
				case PH_CB_TYPE.PHE1:
				case PH_CB_TYPE.PHE2:
				case PH_CB_TYPE.PHE0_C:
				case PH_CB_TYPE.PHE1_C:
				case PH_CB_TYPE.PHE2_C:
				case PH_CB_TYPE.PHE3_C:
				case PH_CB_TYPE.PHE0_E:
				case PH_CB_TYPE.PHE3:
				case PH_CB_TYPE.PHE4:
				case PH_CB_TYPE.PHE4_C:
					bPE = true;
					break;
                default:
                    bPE = false;
                    break;
			}
			return bPE;
		}

		/// <summary>
		/// True for every _C variant of both the PH and PHE families, so PHE1_C, for example, also
		/// passes IsPEPanel.
		/// </summary>
		public static bool IsCPanel(PH_CB_TYPE tCB)
		{
			bool bC = false;
            switch (tCB)
			{
				case PH_CB_TYPE.PH0_C:
				case PH_CB_TYPE.PH1_C:
				case PH_CB_TYPE.PH2_C:
				case PH_CB_TYPE.PH3_C:
				case PH_CB_TYPE.PH4_C:
				case PH_CB_TYPE.PHE0_C:
				case PH_CB_TYPE.PHE1_C:
				case PH_CB_TYPE.PHE2_C:
				case PH_CB_TYPE.PHE3_C:
				case PH_CB_TYPE.PHE4_C:
					bC = true;
                    break;
                default:
                    bC = false;
                    break;
			}
			return bC;
		}

		/// <summary>
		/// Only PHE0_E counts; this enum lists no other _E member here.
		/// </summary>
		public static bool IsEPanel(PH_CB_TYPE tCB)
		{
			bool bE = false;
			switch (tCB)
			{
				case PH_CB_TYPE.PHE0_E:
					bE = true;
					break;
                default:
                    bE = false;
                    break;
			}
			return bE;
		}


        public static string GetAddressString4(ulong address)
        {
            string str = null;
			// BitConverter uses machine byte order; on a little-endian machine b[0] is the lowest
			// byte, which the index logic below relies on.
			byte[] b = BitConverter.GetBytes((ulong)address);

            // The first zero among b[1], b[2] and b[3], checked in that order, decides how many
            // bytes are printed; later bytes are not looked at once a zero is found.
            if (b[1] == 0)
            {
                str = string.Format("{0}.{1}.{2}.{3}", b[0], 0, 0, 0);
            }
            else
            {
                if (b[2] == 0)
                {
                    str = string.Format("{0}.{1}.{2}.{3}", b[1], b[0], 0, 0);
                }
                else
                {
                    if (b[3] == 0)
                        str = string.Format("{0}.{1}.{2}.{3}", b[2], b[1], b[0], 0);
                    else
                        str = string.Format("{0}.{1}.{2}.{3}", b[3], b[2], b[1], b[0]);
                }
            }
            return str;
        }

        public static string GetAddressString(ulong address)
        {

            string str = null;
			byte[] b = BitConverter.GetBytes((ulong)address);
			int i = 0;

            // определить старший ненулевой байт
            i = b.Length - 1;
            // If every byte is zero, the loop runs out with i at -1, which selects the "0" branch
            // below.
            for (; i >= 0; i--)
            {
                if (b[i] != 0)
                    break;
            }

            // Zero bytes below the highest non-zero byte are still printed, so inner zeros keep
            // their place.
            if (i > -1)
            {
                for (; i >= 0; i--)
                {
                    // str starts as null, and concatenating null with a string yields that string,
                    // so the first part needs no special case.
                    str = str + b[i].ToString() + ".";
                }
                // Each part ends with a dot, so trimming removes just the one trailing dot.
                return str.TrimEnd(".".ToCharArray());
            }
			else
			{
				return "0";
			}
        }

        public static ulong GetAddressValue(string adrstring)
        {
           
			// A null argument fails here; an empty part, as in "1..2" or a trailing dot, makes
			// UInt64.Parse throw a FormatException.
			string[] parts = adrstring.Split(".".ToCharArray());
            UInt64 result = 0;

            for (int t = 0; t < parts.Length; t++)
            {
                // Parts are not limited to 0–255, so "1.300" gives 256 + 300 = 556 and the large
                // part spills into the byte above it.
                result += UInt64.Parse(parts[t]);
                // The last part is not shifted, so it lands in the lowest byte. With more than
                // eight parts, the early ones are shifted out of the 64-bit value.
                if (t < parts.Length - 1)
                    result <<= 8;
            }
            return result;

        }

		/// <summary>
		/// Gives abbreviated labels, taken partly from literals and partly from SADEVSTR_*
		/// constants. Both MODBUS_ADAPTER_RW and MODBUS_ADAPTER_RO give "Адаптер", so the label
		/// alone cannot tell them apart, and unlisted codes give "-".
		/// </summary>
		public static string GetTypeAStringByCode(DEVICES devtype)
		{
			switch (devtype)
			{
				case DEVICES.ARIADNA_PANEL:
					return "СОУЭ";
				case DEVICES.FEM_AUTONOMOUS:
					return ZBUSBase.SADEVSTR_FEM_AUTONOMOUS;
				case DEVICES.FEM_FOAM:
					return "СП-П";
				case DEVICES.FEM_GAS:
					return "СП-Г";
				case DEVICES.FEM_STORY:
					return ZBUSBase.SADEVSTR_FEM_STORY;
				case DEVICES.FEM_WATER:
					return "СП-В";
				case DEVICES.HOCHIKI_LC:
					return "КШ";
				case DEVICES.UNITEST_LC:
					return ZBUSBase.SADEVSTR_UNITEST_LC;
				case DEVICES.PDP8_PANEL:
					return "ПДП8";
				case DEVICES.PH_INPUT:
					return "АМ(в)";
				case DEVICES.PH_OUTPUT_RELAY:
					return "АМ(р)";
				case DEVICES.PH_OUTPUT_VOLTAGE:
					return "АМ(п)";
				case DEVICES.PH_PANEL:
					return "АППКП";
				case DEVICES.PH_C_PANEL:
					return "АППКП-С";
				case DEVICES.PH_E_PANEL:
					return ZBUSBase.SADEVSTR_PH_E_PANEL;
				case DEVICES.PH_ROUTER:
					return "К";
				case DEVICES.PH_E_ROUTER:
					return ZBUSBase.SADEVSTR_PH_E_ROUTER;
				case DEVICES.PHE_PANEL:
					return "АППКУП";
				case DEVICES.PHE_C_PANEL:
					return "АППКУП-С";
				case DEVICES.PHE_E_PANEL:
					return "АППКУП-Е";
				case DEVICES.PUMP_STATION_3:
					return "БУНС-Н3";
				case DEVICES.PUMP_STATION_6:
					return "БУНС-Н6";
				case DEVICES.REMOTE_TABLE:
					return ZBUSBase.SADEVSTR_REMOTE_TABLE;
				case DEVICES.ZEUS_AOB:
					return "АОБ";
				case DEVICES.ZEUS_LC:
					return "КЛО";
				case DEVICES.ZEUS_LOCAL_PANEL:
					return "АЛПУ";
				case DEVICES.ZEUS_PANEL:
					return "ЦБ";
				case DEVICES.ZEUS_RELAY_BOARD_4:
					return "АРБ-4";
				case DEVICES.ZEUS_RELAY_BOARD_8:
					return ZBUSBase.SADEVSTR_ZEUS_RELAY_BOARD_8;
				case DEVICES.MODBUS_ADAPTER_RW:
					return "Адаптер";
				case DEVICES.MODBUS_ADAPTERMB_RW:
					return ZBUSBase.SADEVSTR_MODBUSMB_ADAPTER;
				case DEVICES.MODBUS_ADAPTER_RO:
					return "Адаптер";
				default:
					return "-";
			}
		}

		/// <summary>
		/// Gives the full type name that GetCodeByTypeString parses back. C# requires switch labels
		/// to be distinct constants, so each listed code returns to itself through that method.
		/// </summary>
		public static string GetTypeStringByCode(DEVICES devtype)
		{
			switch (devtype)
			{
				case DEVICES.ARIADNA_PANEL:
					return ZBUSBase.DEVSTR_ARIADNA;
				case DEVICES.FEM_AUTONOMOUS:
					return ZBUSBase.DEVSTR_FEM_AUTONOMOUS;
				case DEVICES.FEM_FOAM:
					return ZBUSBase.DEVSTR_FEM_FOAM;
				case DEVICES.FEM_GAS:
					return ZBUSBase.DEVSTR_FEM_GAS;
				case DEVICES.FEM_STORY:
					return ZBUSBase.DEVSTR_FEM_STORY;
				case DEVICES.FEM_WATER:
					return ZBUSBase.DEVSTR_FEM_WATER;
				case DEVICES.HOCHIKI_LC:
					return ZBUSBase.DEVSTR_HOCHIKI_LC;
				case DEVICES.UNITEST_LC:
					return ZBUSBase.DEVSTR_UNITEST_LC;
				case DEVICES.PDP8_PANEL:
					return ZBUSBase.DEVSTR_PH_PDP8_PANEL;
				case DEVICES.PH_INPUT:
					return ZBUSBase.DEVSTR_PH_INPUT;
				case DEVICES.PH_OUTPUT_RELAY:
					return ZBUSBase.DEVSTR_PH_OUTPUT_RELAY;
				case DEVICES.PH_OUTPUT_VOLTAGE:
					return ZBUSBase.DEVSTR_PH_OUTPUT_VOLTAGE;
				case DEVICES.PH_PANEL:
					return ZBUSBase.DEVSTR_PH_PANEL;
				case DEVICES.PH_ROUTER:
					return ZBUSBase.DEVSTR_PH_ROUTER;
				case DEVICES.PHE_PANEL:
					return ZBUSBase.DEVSTR_PHE_PANEL;
				case DEVICES.PH_C_PANEL:
					return ZBUSBase.DEVSTR_PH_C_PANEL;
				case DEVICES.PHE_C_PANEL:
					return ZBUSBase.DEVSTR_PHE_C_PANEL;
				case DEVICES.PH_E_PANEL:
					return ZBUSBase.DEVSTR_PH_E_PANEL;
				case DEVICES.PH_E_ROUTER:
					return ZBUSBase.DEVSTR_PH_E_ROUTER;
				case DEVICES.PHE_E_PANEL:
					return ZBUSBase.DEVSTR_PHE_E_PANEL;
				case DEVICES.PUMP_STATION_3:
					return "БУНС-Н3";
				case DEVICES.PUMP_STATION_6:
					return "БУНС-Н6";
				case DEVICES.REMOTE_TABLE:
					return ZBUSBase.DEVSTR_REMOTE_TABLE;
				case DEVICES.ZEUS_AOB:
					return ZBUSBase.DEVSTR_ZEUS_AOB;
				case DEVICES.ZEUS_LC:
					return ZBUSBase.DEVSTR_ZEUS_LC;
				case DEVICES.ZEUS_LOCAL_PANEL:
					return ZBUSBase.DEVSTR_ZEUS_LOCAL_PANEL;
				case DEVICES.ZEUS_PANEL:
					return ZBUSBase.DEVSTR_ZEUS_PANEL;
				case DEVICES.ZEUS_RELAY_BOARD_4:
					return ZBUSBase.DEVSTR_ZEUS_RELAY_BOARD_4;
				case DEVICES.ZEUS_RELAY_BOARD_8:
					return ZBUSBase.DEVSTR_ZEUS_RELAY_BOARD_8;
				case DEVICES.MODBUS_ADAPTER_RW:
					return ZBUSBase.DEVSTR_MODBUS_ADAPTER;
				case DEVICES.MODBUS_ADAPTERMB_RW:
					return ZBUSBase.DEVSTR_MODBUSMB_ADAPTER;
				case DEVICES.MODBUS_ADAPTER_RO:
					return "Адаптер";
				// Unlisted codes, UNKNOWN among them, share this text.
				default:
					return "Неизвестное устройство";
			}
		}

		/// <summary>
		/// Reverse of GetTypeStringByCode, using exact, case-sensitive matching; any other text,
		/// including null, gives UNKNOWN.
		/// </summary>
		public static DEVICES GetCodeByTypeString(string str)
		{
			switch (str)
			{
				case ZBUSBase.DEVSTR_ARIADNA:
					return DEVICES.ARIADNA_PANEL;
				case ZBUSBase.DEVSTR_FEM_AUTONOMOUS:
					return DEVICES.FEM_AUTONOMOUS;
				case ZBUSBase.DEVSTR_FEM_FOAM:
					return DEVICES.FEM_FOAM;
				case ZBUSBase.DEVSTR_FEM_GAS:
					return DEVICES.FEM_GAS;
				case ZBUSBase.DEVSTR_FEM_STORY:
					return DEVICES.FEM_STORY;
				case ZBUSBase.DEVSTR_FEM_WATER:
					return DEVICES.FEM_WATER;
				case ZBUSBase.DEVSTR_HOCHIKI_LC:
					return DEVICES.HOCHIKI_LC;
				case ZBUSBase.DEVSTR_UNITEST_LC:
					return DEVICES.UNITEST_LC;
				case ZBUSBase.DEVSTR_PH_PDP8_PANEL:
					return DEVICES.PDP8_PANEL;
				case ZBUSBase.DEVSTR_PH_INPUT:
					return DEVICES.PH_INPUT;
				case ZBUSBase.DEVSTR_PH_OUTPUT_RELAY:
					return DEVICES.PH_OUTPUT_RELAY;
				case ZBUSBase.DEVSTR_PH_OUTPUT_VOLTAGE:
					return DEVICES.PH_OUTPUT_VOLTAGE;
				case ZBUSBase.DEVSTR_PH_PANEL:
					return DEVICES.PH_PANEL;
				case ZBUSBase.DEVSTR_PH_C_PANEL:
					return DEVICES.PH_C_PANEL;
				case ZBUSBase.DEVSTR_PH_E_PANEL:
					return DEVICES.PH_E_PANEL;
				case ZBUSBase.DEVSTR_PH_ROUTER:
					return DEVICES.PH_ROUTER;
				case ZBUSBase.DEVSTR_PH_E_ROUTER:
					return DEVICES.PH_E_ROUTER;
				case ZBUSBase.DEVSTR_PHE_PANEL:
					return DEVICES.PHE_PANEL;
				case ZBUSBase.DEVSTR_PHE_C_PANEL:
					return DEVICES.PHE_C_PANEL;
				case ZBUSBase.DEVSTR_PHE_E_PANEL:
					return DEVICES.PHE_E_PANEL;
				case "БУНС-Н3":
					return DEVICES.PUMP_STATION_3;
				case "БУНС-Н6":
					return DEVICES.PUMP_STATION_6;
				case ZBUSBase.DEVSTR_REMOTE_TABLE:
					return DEVICES.REMOTE_TABLE;
				case ZBUSBase.DEVSTR_ZEUS_AOB:
					return DEVICES.ZEUS_AOB;
				case ZBUSBase.DEVSTR_ZEUS_LC:
					return DEVICES.ZEUS_LC;
				case ZBUSBase.DEVSTR_ZEUS_LOCAL_PANEL:
					return DEVICES.ZEUS_LOCAL_PANEL;
				case ZBUSBase.DEVSTR_ZEUS_PANEL:
					return DEVICES.ZEUS_PANEL;
				case ZBUSBase.DEVSTR_ZEUS_RELAY_BOARD_4:
					return DEVICES.ZEUS_RELAY_BOARD_4;
				case ZBUSBase.DEVSTR_ZEUS_RELAY_BOARD_8:
					return DEVICES.ZEUS_RELAY_BOARD_8;
				case ZBUSBase.DEVSTR_MODBUSMB_ADAPTER:
					return DEVICES.MODBUS_ADAPTERMB_RW;
				case ZBUSBase.DEVSTR_MODBUS_ADAPTER:
					return DEVICES.MODBUS_ADAPTER_RW;
				// The literal must differ from every DEVSTR_* label above, or the switch would not
				// compile, so it can only mean the read-only adapter.
				case "Адаптер":
					return DEVICES.MODBUS_ADAPTER_RO;
				default:
					return DEVICES.UNKNOWN;
			}
		}

		/// <summary>
		/// A variant of GetSmallStringByCode that differs for several codes: PHE_PANEL gives
		/// "АППКУП" instead of "ПТ", REMOTE_TABLE and PH_ROUTER use literals, and PH_E_ROUTER uses
		/// its own _J constant. UNITEST_LC and the C/E panel codes are not listed and fall to the
		/// default text.
		/// </summary>
		public static string GetSmallStringByCode_J(DEVICES devtype)
		{
			switch (devtype)
			{
				case DEVICES.ARIADNA_PANEL:
					return "СОУЭ";

				case DEVICES.FEM_AUTONOMOUS:
					return ZBUSBase.SDEVSTR_FEM_AUTONOMOUS;

				case DEVICES.FEM_FOAM:
					return "СП-П";

				case DEVICES.FEM_GAS:
					return "СП-Г";

				case DEVICES.FEM_STORY:
					return ZBUSBase.SDEVSTR_FEM_STORY;

				case DEVICES.FEM_WATER:
					return "СП-В";

				case DEVICES.HOCHIKI_LC:
					return "КШ";

				case DEVICES.PDP8_PANEL:
					return "ПДП8";

				case DEVICES.PH_INPUT:
					return "АМ(в)";

				case DEVICES.PH_OUTPUT_RELAY:
					return "АМ(р)";

				case DEVICES.PH_OUTPUT_VOLTAGE:
					return "АМ(п)";

				case DEVICES.PH_PANEL:
					return "АППКП";

				case DEVICES.PH_ROUTER:
					return "К";

				case DEVICES.PH_E_ROUTER:
					return ZBUSBase.SDEVSTR_PH_E_ROUTER_J;

				case DEVICES.PHE_PANEL:
					return "АППКУП";

				case DEVICES.PUMP_STATION_3:
					return "БУНС-Н3";

				case DEVICES.PUMP_STATION_6:
					return "БУНС-Н6";

				// A literal here, where GetSmallStringByCode uses SDEVSTR_REMOTE_TABLE.
				case DEVICES.REMOTE_TABLE:
					return "T";

				case DEVICES.ZEUS_AOB:
					return "АОБ";

				case DEVICES.ZEUS_LC:
					return "КЛО";

				case DEVICES.ZEUS_LOCAL_PANEL:
					return "АЛПУ";

				case DEVICES.ZEUS_PANEL:
					return "ЦБ";

				case DEVICES.ZEUS_RELAY_BOARD_4:
					return "АРБ-4";

				case DEVICES.ZEUS_RELAY_BOARD_8:
					return ZBUSBase.SDEVSTR_ZEUS_RELAY_BOARD_8;

				case DEVICES.MODBUS_ADAPTER_RW:
					return ZBUSBase.SDEVSTR_MODBUS_ADAPTER;

				case DEVICES.MODBUS_ADAPTERMB_RW:
					return ZBUSBase.SDEVSTR_MODBUSMB_ADAPTER;

				case DEVICES.MODBUS_ADAPTER_RO:
					return "Адаптер";

				default:
					return "Неизвестное устройство";
			}
		}

		/// <summary>
		/// Short names for table cells and similar uses. PH_C_PANEL, PHE_C_PANEL, PH_E_PANEL and
		/// PHE_E_PANEL have no case here and get the unknown-device text.
		/// </summary>
		public static string GetSmallStringByCode(DEVICES devtype)
		{
			switch (devtype)
			{
				case DEVICES.ARIADNA_PANEL:
					return "СОУЭ";

				case DEVICES.FEM_AUTONOMOUS:
					return ZBUSBase.SDEVSTR_FEM_AUTONOMOUS;

				case DEVICES.FEM_FOAM:
					return ZBUSBase.SDEVSTR_FEM_FOAM;

				case DEVICES.FEM_GAS:
					return ZBUSBase.SDEVSTR_FEM_GAS;

				case DEVICES.FEM_STORY:
					return ZBUSBase.SDEVSTR_FEM_STORY;

				case DEVICES.FEM_WATER:
					return ZBUSBase.SDEVSTR_FEM_WATER;

				case DEVICES.HOCHIKI_LC:
					return ZBUSBase.SDEVSTR_HOCHIKI_LC;

				case DEVICES.UNITEST_LC:
					return ZBUSBase.SDEVSTR_UNITEST_LC;

				case DEVICES.PDP8_PANEL:
					return "ПДП8";

				case DEVICES.PH_INPUT:
					return "АМ(в)";

				case DEVICES.PH_OUTPUT_RELAY:
					return "АМ(р)";

				case DEVICES.PH_OUTPUT_VOLTAGE:
					return "АМ(п)";

				case DEVICES.PH_PANEL:
					return "АППКП";

				case DEVICES.PH_ROUTER:
					return ZBUSBase.SDEVSTR_PH_ROUTER;

				case DEVICES.PH_E_ROUTER:
					return ZBUSBase.SDEVSTR_PH_E_ROUTER;

				// Unlike GetSmallStringByCode_J, the PHE panel gets "ПТ" here.
				case DEVICES.PHE_PANEL:
					return "ПТ";

				case DEVICES.PUMP_STATION_3:
					return "БУНС-Н3";

				case DEVICES.PUMP_STATION_6:
					return "БУНС-Н6";

				case DEVICES.REMOTE_TABLE:
					return ZBUSBase.SDEVSTR_REMOTE_TABLE;

				case DEVICES.ZEUS_AOB:
					return "АОБ";

				case DEVICES.ZEUS_LC:
					return "КЛО";

				case DEVICES.ZEUS_LOCAL_PANEL:
					return "АЛПУ";

				case DEVICES.ZEUS_PANEL:
					return "ЦБ";

				case DEVICES.ZEUS_RELAY_BOARD_4:
					return "АРБ-4";

				case DEVICES.ZEUS_RELAY_BOARD_8:
					return ZBUSBase.SDEVSTR_ZEUS_RELAY_BOARD_8;

				case DEVICES.MODBUS_ADAPTER_RW:
					return ZBUSBase.SDEVSTR_MODBUS_ADAPTER;

				case DEVICES.MODBUS_ADAPTERMB_RW:
					return ZBUSBase.SDEVSTR_MODBUSMB_ADAPTER;

				case DEVICES.MODBUS_ADAPTER_RO:
					return "Адаптер";

				default:
					return "Неизвестное устройство";
			}
		}

		/// <summary>
		/// Maps a full type name to its code by hand and then asks GetSmallStringByCode for the
		/// short name. The four C/E panel names have no case here, but GetSmallStringByCode has no
		/// entry for those codes either, so the result matches
		/// GetSmallStringByCode(GetCodeByTypeString(str)) for every input.
		/// </summary>
		public static string GetSmallStringByTypeString(string str)
		{
			switch (str)
			{
				case ZBUSBase.DEVSTR_ARIADNA:
					return GetSmallStringByCode(DEVICES.ARIADNA_PANEL);
				
				case ZBUSBase.DEVSTR_FEM_AUTONOMOUS:
					return GetSmallStringByCode(DEVICES.FEM_AUTONOMOUS);
				
				case ZBUSBase.DEVSTR_FEM_FOAM:
					return GetSmallStringByCode(DEVICES.FEM_FOAM);
				
				case ZBUSBase.DEVSTR_FEM_GAS:
					return GetSmallStringByCode(DEVICES.FEM_GAS);
				
				case ZBUSBase.DEVSTR_FEM_STORY:
					return GetSmallStringByCode(DEVICES.FEM_STORY);
				
				case ZBUSBase.DEVSTR_FEM_WATER:
					return GetSmallStringByCode(DEVICES.FEM_WATER);
				
				case ZBUSBase.DEVSTR_HOCHIKI_LC:
					return GetSmallStringByCode(DEVICES.HOCHIKI_LC);

				case ZBUSBase.DEVSTR_UNITEST_LC:
					return GetSmallStringByCode(DEVICES.UNITEST_LC);
				
				case ZBUSBase.DEVSTR_PH_PDP8_PANEL:
					return GetSmallStringByCode(DEVICES.PDP8_PANEL);
				
				case ZBUSBase.DEVSTR_PH_INPUT:
					return GetSmallStringByCode(DEVICES.PH_INPUT);
				
				case ZBUSBase.DEVSTR_PH_OUTPUT_RELAY:
					return GetSmallStringByCode(DEVICES.PH_OUTPUT_RELAY);
				
				case ZBUSBase.DEVSTR_PH_OUTPUT_VOLTAGE:
					return GetSmallStringByCode(DEVICES.PH_OUTPUT_VOLTAGE);
				
				case ZBUSBase.DEVSTR_PH_PANEL:
					return GetSmallStringByCode(DEVICES.PH_PANEL);
				
				case ZBUSBase.DEVSTR_PH_ROUTER:
					return GetSmallStringByCode(DEVICES.PH_ROUTER);
				
				case ZBUSBase.DEVSTR_PH_E_ROUTER:
					return GetSmallStringByCode(DEVICES.PH_E_ROUTER);
				
				case ZBUSBase.DEVSTR_PHE_PANEL:
					return GetSmallStringByCode(DEVICES.PHE_PANEL);
				
				case "БУНС-Н3":
					return GetSmallStringByCode(DEVICES.PUMP_STATION_3);
				
				case "БУНС-Н6":
					return GetSmallStringByCode(DEVICES.PUMP_STATION_6);
				
				case ZBUSBase.DEVSTR_REMOTE_TABLE:
					return GetSmallStringByCode(DEVICES.REMOTE_TABLE);
				
				case ZBUSBase.DEVSTR_ZEUS_AOB:
					return GetSmallStringByCode(DEVICES.ZEUS_AOB);
				
				case ZBUSBase.DEVSTR_ZEUS_LC:
					return GetSmallStringByCode(DEVICES.ZEUS_LC);
				
				case ZBUSBase.DEVSTR_ZEUS_LOCAL_PANEL:
					return GetSmallStringByCode(DEVICES.ZEUS_LOCAL_PANEL);
				
				case ZBUSBase.DEVSTR_ZEUS_PANEL:
					return GetSmallStringByCode(DEVICES.ZEUS_PANEL);
				
				case ZBUSBase.DEVSTR_ZEUS_RELAY_BOARD_4:
					return GetSmallStringByCode(DEVICES.ZEUS_RELAY_BOARD_4);
				
				case ZBUSBase.DEVSTR_ZEUS_RELAY_BOARD_8:
					return GetSmallStringByCode(DEVICES.ZEUS_RELAY_BOARD_8);
				
				case ZBUSBase.DEVSTR_MODBUS_ADAPTER:
					return GetSmallStringByCode(DEVICES.MODBUS_ADAPTER_RW);
				
				case ZBUSBase.DEVSTR_MODBUSMB_ADAPTER:
					return GetSmallStringByCode(DEVICES.MODBUS_ADAPTERMB_RW);
				
				case "Адаптер":
					return GetSmallStringByCode(DEVICES.MODBUS_ADAPTER_RO);
				
				// UNKNOWN has no case in GetSmallStringByCode, so unmatched or null text ends as
				// "Неизвестное устройство".
				default:
					return GetSmallStringByCode(DEVICES.UNKNOWN);
			}
		}


		/// <summary>
		/// Parses the label made by GetAlgorithmStringByCode, using exact, case-sensitive matching;
		/// some labels are literals and some come from ZRMSTR_* constants.
		/// </summary>
		public static ZEUS_RELAY_ALGORITHMS GetCodeByAlgorithmString(string str)
		{
			switch (str)
			{
				case "Не используется":
					return ZEUS_RELAY_ALGORITHMS.NO_USE;
				
				case ZBUSBase.ZRMSTR_PCN:
					return ZEUS_RELAY_ALGORITHMS.PCN;
				
				case ZBUSBase.ZRMSTR_LIGHT_ANNOUNCIATOR:
					return ZEUS_RELAY_ALGORITHMS.LIGHT_ANNOUNCIATOR;
				
				case ZBUSBase.ZRMSTR_SOUND_ANNOUNCIATOR:
					return ZEUS_RELAY_ALGORITHMS.SOUND_ANNOUNCIATOR;
				
				case "Тревога":
					return ZEUS_RELAY_ALGORITHMS.ALARM;
				
				case ZBUSBase.ZRMSTR_FAULT:
					return ZEUS_RELAY_ALGORITHMS.FAULT;
				
				case "Поставлено на охрану":
					return ZEUS_RELAY_ALGORITHMS.GUARDING_ON;
				
				case "Снято с охраны":
					return ZEUS_RELAY_ALGORITHMS.GUARDING_OFF;
				
				case "Саботаж":
					return ZEUS_RELAY_ALGORITHMS.SABOTAGE;
				
				case ZBUSBase.ZRMSTR_INFORMATION_FAULT:
					return ZEUS_RELAY_ALGORITHMS.INFORMATION_FAULT;

                case ZBUSBase.ZRMSTR_REMOTE_CONTROL:
                    return ZEUS_RELAY_ALGORITHMS.REMOTE_CONTROL;
				
				// Unrecognised text, including null, becomes NO_USE, the same as the explicit "Не
				// используется" label, so a misspelt label quietly disables the relay algorithm.
				default:
					return ZEUS_RELAY_ALGORITHMS.NO_USE;
			}		
		}

		/// <summary>
		/// Reverse of GetCodeByAlgorithmString; every listed code gives a label that parses back to
		/// the same code.
		/// </summary>
		public static string GetAlgorithmStringByCode(ZEUS_RELAY_ALGORITHMS alg)
		{
			switch (alg)
			{
				case ZEUS_RELAY_ALGORITHMS.NO_USE:
					return "Не используется";

				case ZEUS_RELAY_ALGORITHMS.PCN:
					return ZBUSBase.ZRMSTR_PCN;

				case ZEUS_RELAY_ALGORITHMS.LIGHT_ANNOUNCIATOR:
					return ZBUSBase.ZRMSTR_LIGHT_ANNOUNCIATOR;

				case ZEUS_RELAY_ALGORITHMS.SOUND_ANNOUNCIATOR:
					return ZBUSBase.ZRMSTR_SOUND_ANNOUNCIATOR;

				case ZEUS_RELAY_ALGORITHMS.ALARM:
					return "Тревога";

				case ZEUS_RELAY_ALGORITHMS.FAULT:
					return ZBUSBase.ZRMSTR_FAULT;

				case ZEUS_RELAY_ALGORITHMS.GUARDING_ON:
					return "Поставлено на охрану";

				case ZEUS_RELAY_ALGORITHMS.GUARDING_OFF:
					return "Снято с охраны";

				case ZEUS_RELAY_ALGORITHMS.SABOTAGE:
					return "Саботаж";

				case ZEUS_RELAY_ALGORITHMS.INFORMATION_FAULT:
					return ZBUSBase.ZRMSTR_INFORMATION_FAULT;

                case ZEUS_RELAY_ALGORITHMS.REMOTE_CONTROL:
                    return ZBUSBase.ZRMSTR_REMOTE_CONTROL;
				
				// Codes outside the listed ones get the NO_USE label, so they read back as NO_USE
				// rather than as their own value.
				default:
					return "Не используется";
			}		
		}
	}
	#endregion
}
