/*
 * Converts HOCHIKIDEVICES codes into fixed short type names and longer descriptions, converts
 * short names back into codes, and packs sensor threshold and gradient values into single bytes.
 * Every method is a static switch over private string constants or a fixed formula, so nothing is
 * shared between calls and they may be called in any order. GetTypeStringByCode and
 * GetCodeByTypeString are inverses over the same short-name constants, so a name produced by one
 * comes back as the same code from the other. Anything unrecognised falls back to UNKNOWN, its
 * name, or a zero byte.
 */
using System;




namespace ZBUS
{
    /// <summary>
    /// Класс, отражающий содержимое HOCHIKIBase.xml, но оформленное в виде констант и типов
    /// </summary>
    public sealed class HOCHIKIBase
    {
        /// <summary>
        /// Short names are what GetTypeStringByCode returns and the only strings
        /// GetCodeByTypeString recognises, so editing one changes which stored text still parses
        /// back to its code.
        /// </summary>
        private const string HDEVSTR_ACA_E = "ACA-E";
        private const string HDEVSTR_ACB_E = "ACB-E (ATG-E)";
        private const string HDEVSTR_AIE_E = "AIE-E";
        private const string HDEVSTR_ALG_E = "ALG-E";
        private const string HDEVSTR_CHQ_AB = "CHQ-AB";
        private const string HDEVSTR_CHQ_B = "CHQ-DSC (CHQ-B)";
        private const string HDEVSTR_CHQ_BS = "CHQ-BS (CHQ-WS)";
        private const string HDEVSTR_CHQ_CP = "HCP-E (MCP-E)";
        private const string HDEVSTR_CHQ_MZ = "CHQ-SZM (CHQ-MZ)";
        private const string HDEVSTR_CHQ_R = "CHQ-DRC (CHQ-R)";
        private const string HDEVSTR_CHQ_S = "CHQ-DIM (CHQ-S)";
        private const string HDEVSTR_CHQ_SIO = "CHQ-MRC (CHQ-SIO)";
        private const string HDEVSTR_CHQ_Z = "CHQ-DZM (CHQ-Z)";
        /// <summary>
        /// Same text as HDEVSTR_EXT_UNKNOWN, so either unknown string parses back to
        /// HOCHIKIDEVICES.UNKNOWN.
        /// </summary>
        private const string HDEVSTR_UNKNOWN = "Неизвестное устройство";
        
        /// <summary>
        /// Extended descriptions only go one way: GetCodeByTypeString does not match them, so
        /// passing HDEVSTR_EXT_ACA_E to it yields UNKNOWN rather than ACA_E.
        /// </summary>
        private const string HDEVSTR_EXT_ACA_E = "Комбинированный дымовой извещатель ACA-E";
        private const string HDEVSTR_EXT_ACB_E = "Тепловой максимально-дифференциальный извещатель ACB-E";
        private const string HDEVSTR_EXT_AIE_E = "Ионизационный дымовой извещатель AIE-E";
        private const string HDEVSTR_EXT_ALG_E = "Оптический дымовой извещатель ALG-E";
        private const string HDEVSTR_EXT_CHQ_AB = "Строб-вспышка CHQ-AB";
        private const string HDEVSTR_EXT_CHQ_B = "Модуль управления с двумя потенциальными выходами 1А и одним входом CHQ-DSC (CHQ-B)";
        private const string HDEVSTR_EXT_CHQ_BS = "Адресная сирена CHQ-BS (CHQ-WS)";
        private const string HDEVSTR_EXT_CHQ_CP = "Ручной извещатель HCP-E (MCP-E)";
        private const string HDEVSTR_EXT_CHQ_MZ = "Одноканальный модуль пороговых шлейфов CHQ-SZM (CHQ-MZ)";
        private const string HDEVSTR_EXT_CHQ_R = "Модуль управления с двумя релейными выходами и одним входом CHQ-DRC (CHQ-R)";
        private const string HDEVSTR_EXT_CHQ_S = "Двухканальный модуль приема сигналов CHQ-DIM (CHQ-S)";
        private const string HDEVSTR_EXT_CHQ_SIO = "Модуль управления с одним входом и мощным релейным выходом CHQ-MRC (CHQ-SIO)";
        private const string HDEVSTR_EXT_CHQ_Z = "Двухканальный модуль пороговых шлейфов CHQ-DZM (CHQ-Z)";
        private const string HDEVSTR_EXT_UNKNOWN = "Неизвестное устройство";

        /// <summary>
        /// Преобразует код типа устройства Гермес в открытую строку.
        /// </summary>
        /// <param name="devtype">Код типа устройства.</param>
        /// <returns>Строка, терпимая к открытой публикации.</returns>
        public static string GetTypeStringByCode(HOCHIKIDEVICES devtype)
        {
            // Each named code has its own constant; UNKNOWN and any value not listed, including an
            // integer cast to the enum outside its named members, reach the default branch.
            switch (devtype)
            {
                case HOCHIKIDEVICES.ACA_E:
                    return HDEVSTR_ACA_E;
                case HOCHIKIDEVICES.ACB_E_ATG_E:
                    return HDEVSTR_ACB_E;
                case HOCHIKIDEVICES.AIE_E:
                    return HDEVSTR_AIE_E;
                case HOCHIKIDEVICES.ALG_E:
                    return HDEVSTR_ALG_E;
                case HOCHIKIDEVICES.CHQ_AB:
                    return HDEVSTR_CHQ_AB;
                case HOCHIKIDEVICES.CHQ_B:
                    return HDEVSTR_CHQ_B;
                case HOCHIKIDEVICES.CHQ_BS_WS:
                    return HDEVSTR_CHQ_BS;
                case HOCHIKIDEVICES.CHQ_CP_HCP_E:
                    return HDEVSTR_CHQ_CP;
                case HOCHIKIDEVICES.CHQ_MZ:
                    return HDEVSTR_CHQ_MZ;
                case HOCHIKIDEVICES.CHQ_R:
                    return HDEVSTR_CHQ_R;
                case HOCHIKIDEVICES.CHQ_S:
                    return HDEVSTR_CHQ_S;
                case HOCHIKIDEVICES.CHQ_SIO:
                    return HDEVSTR_CHQ_SIO;
                case HOCHIKIDEVICES.CHQ_Z_IS:
                    return HDEVSTR_CHQ_Z;
                case HOCHIKIDEVICES.UNKNOWN:
                default:
                    return HDEVSTR_UNKNOWN;
            }
        }

        /// <summary>
        /// Преобразует строку, терпимую к открытой публикации в код нужного устройства.
        /// </summary>
        /// <param name="type">Строка, терпимая к отркытой публикации.</param>
        /// <returns>Код нужного типа устройства.</returns>
        public static HOCHIKIDEVICES GetCodeByTypeString(string type)
        {
            // A C# string switch compares exactly and case-sensitively, so "aca-e" or a name with
            // extra spaces is not matched; null also goes to default. Example:
            // GetTypeStringByCode(ACB_E_ATG_E) gives "ACB-E (ATG-E)", which this switch turns back
            // into ACB_E_ATG_E.
            switch (type)
            {
                case HDEVSTR_ACA_E:
                    return HOCHIKIDEVICES.ACA_E;
                case HDEVSTR_ACB_E:
                    return HOCHIKIDEVICES.ACB_E_ATG_E;
                case HDEVSTR_AIE_E:
                    return HOCHIKIDEVICES.AIE_E;
                case HDEVSTR_ALG_E:
                    return HOCHIKIDEVICES.ALG_E;
                case HDEVSTR_CHQ_AB:
                    return HOCHIKIDEVICES.CHQ_AB;
                case HDEVSTR_CHQ_B:
                    return HOCHIKIDEVICES.CHQ_B;
                case HDEVSTR_CHQ_BS:
                    return HOCHIKIDEVICES.CHQ_BS_WS;
                case HDEVSTR_CHQ_CP:
                    return HOCHIKIDEVICES.CHQ_CP_HCP_E;
                case HDEVSTR_CHQ_MZ:
                    return HOCHIKIDEVICES.CHQ_MZ;
                case HDEVSTR_CHQ_R:
                    return HOCHIKIDEVICES.CHQ_R;
                case HDEVSTR_CHQ_S:
                    return HOCHIKIDEVICES.CHQ_S;
                case HDEVSTR_CHQ_SIO:
                    return HOCHIKIDEVICES.CHQ_SIO;
                case HDEVSTR_CHQ_Z:
                    return HOCHIKIDEVICES.CHQ_Z_IS;
                // Gives the same result as default; it only lists the unknown name next to the
                // other constants.
                case HDEVSTR_UNKNOWN:
                    return HOCHIKIDEVICES.UNKNOWN;
                default:
                    return HOCHIKIDEVICES.UNKNOWN;
            }
        }
        /// <summary>
        /// Возвращает расширенное описание для указанного кода типа устройства Гермес.
        /// </summary>
        public static string GetExtendedStringByTypeCode(HOCHIKIDEVICES devtype)
        {
            // Covers the same codes as GetTypeStringByCode, with unlisted values also falling back
            // to the unknown text.
            switch (devtype)
            {
                case HOCHIKIDEVICES.ACA_E:
                    return HDEVSTR_EXT_ACA_E;
                case HOCHIKIDEVICES.ACB_E_ATG_E:
                    return HDEVSTR_EXT_ACB_E;
                case HOCHIKIDEVICES.AIE_E:
                    return HDEVSTR_EXT_AIE_E;
                case HOCHIKIDEVICES.ALG_E:
                    return HDEVSTR_EXT_ALG_E;
                case HOCHIKIDEVICES.CHQ_AB:
                    return HDEVSTR_EXT_CHQ_AB;
                case HOCHIKIDEVICES.CHQ_B:
                    return HDEVSTR_EXT_CHQ_B;
                case HOCHIKIDEVICES.CHQ_BS_WS:
                    return HDEVSTR_EXT_CHQ_BS;
                case HOCHIKIDEVICES.CHQ_CP_HCP_E:
                    return HDEVSTR_EXT_CHQ_CP;
                case HOCHIKIDEVICES.CHQ_MZ:
                    return HDEVSTR_EXT_CHQ_MZ;
                case HOCHIKIDEVICES.CHQ_R:
                    return HDEVSTR_EXT_CHQ_R;
                case HOCHIKIDEVICES.CHQ_S:
                    return HDEVSTR_EXT_CHQ_S;
                case HOCHIKIDEVICES.CHQ_SIO:
                    return HDEVSTR_EXT_CHQ_SIO;
                case HOCHIKIDEVICES.CHQ_Z_IS:
                    return HDEVSTR_EXT_CHQ_Z;
                case HOCHIKIDEVICES.UNKNOWN:
                default:
                    return HDEVSTR_EXT_UNKNOWN;
            }
        }

        /// <summary>
        /// Переводит пороговые уровни ТП/ТДП и ИП0212-003 из значений, которые отображаются в ПО в байт, который передается в 
        /// сигналах от ИП.
        /// </summary>
        /// <param name="type">Тип устройства</param>
        /// <param name="value">Величина порога, выраженная в обычных единицах измерения для ИП</param>
        public static byte EncodeSensorThreshold(HOCHIKIDEVICES type, double value)
        {
            // Only the four detector types have a formula; each formula turns the displayed
            // threshold into the byte value carried in detector signals.
            switch (type)
            {
                case HOCHIKIDEVICES.ALG_E:
                case HOCHIKIDEVICES.ACA_E:
                    // 255 / 5.1 is 50 steps per unit, rounded with halves going up: 0.1 gives 5.
                    // Inputs from 0 to 5.1 fill the byte range 0..255.
                    return (byte)(Math.Round(value * 255.0 / 5.1, MidpointRounding.AwayFromZero));
                case HOCHIKIDEVICES.ACB_E_ATG_E:
                    // Adds 20 and doubles, and the cast drops any fraction: 57.3 gives 154.6 and
                    // is sent as 154. Only inputs from -20 to 107.5 land inside 0..255.
                    return (byte)((value + 20) * 2);
                case HOCHIKIDEVICES.AIE_E:
                    // 255 / 2.55 is 100 steps per unit, and the cast drops the fraction instead of
                    // rounding as the ALG-E branch does: 0.456 gives about 45.6 and is sent as 45.
                    return (byte)(value * 255.0 / 2.55);
               // Every other type, including the modules and UNKNOWN, encodes to 0.
               default:
                    return 0;
            }
        }

        /// <summary>
        /// Переводит пороговые уровни ТП/ТДП  из значений, которые сохраняются в конфигурационном файле, в байт, который передается в 
        /// сигналах от ИП.
        /// </summary>
        /// <param name="type">Тип устройства</param>
        /// <param name="value">Величина порога, выраженная в обычных единицах измерения для ИП</param>
        public static byte EncodeSensorGradient(HOCHIKIDEVICES type, double value)
        {
            // Only ACB_E_ATG_E has a gradient encoding; the value is doubled and its fraction
            // dropped, so 2.7 gives 5.4 and is sent as 5, and inputs up to 127.5 fit in a byte.
            switch (type)
            {
                case HOCHIKIDEVICES.ACB_E_ATG_E:
                    return (byte)(value * 2.0);
                // Any other type yields 0 instead of an error, so a caller cannot tell this apart
                // from a zero gradient.
                default:
                    return 0;
            }
        }
    }
}
