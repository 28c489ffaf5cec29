/*
 * Maps UNITESTDEVICES codes to four families of text: short names, СТ-А variant names, and an
 * extended description for each of these two. It also parses short names back into codes, builds
 * default input and output rows for the unitest_io table of a CfgDataSet, and names
 * KCHU_TEMPERATUTE_CLASS values. All members are static and keep no state; the text lookups are
 * plain switches over private constants. The default-row builders fill their condition columns
 * with notice text from ZBUSBase, so those columns hold strings rather than enum codes. Unknown or
 * unlisted input falls back to UNKNOWN or to the unknown text.
 */
namespace ZBUS
{
    /// <summary>
    /// Класс, отражающий содержимое UNITESTBase.xml, но оформленное в виде констант и типов
    /// </summary>
    public sealed class UNITESTBase
    {
        /// <summary>
        /// Short names are the only family GetCodeByTypeString accepts, so editing one changes
        /// which stored names still parse back to their code.
        /// </summary>
        private const string UDEVSTR_IPG = "ИП 435-7";
        private const string UDEVSTR_DIP = "ИП 212-108";
        private const string UDEVSTR_IPT = "ИП 101-50";
        private const string UDEVSTR_IPR = "А16-ИПР";
        private const string UDEVSTR_TK = "А16-ТК";
        private const string UDEVSTR_MAY = "МАКС-У";
        private const string UDEVSTR_UOP = "УОП";
        private const string UDEVSTR_UOP_B = "УОП-В";
        private const string UDEVSTR_TK_3 = "ТК3";

        /// <summary>
        /// Returned by both short-name lookups for UNKNOWN, since the variant family has no unknown
        /// form of its own.
        /// </summary>
        private const string UDEVSTR_UNKNOWN = "Неизвестное устройство";

        /// <summary>
        /// Variant names are output only: GetCodeByTypeString returns UNKNOWN for them, except
        /// "ТК3", which is identical to UDEVSTR_TK_3 and therefore parses as A16_Tk_3.
        /// </summary>
        private const string UDEVSTR_S_IPG = "ИПГ-СТ-А";
        private const string UDEVSTR_S_DIP = "ДИП-СТ-А";
        private const string UDEVSTR_S_IPT = "ИПТ-СТ-А";
        private const string UDEVSTR_S_IPR = "ИПР-СТ-А";
        private const string UDEVSTR_S_TK = "ТК-СТ-А";
        private const string UDEVSTR_S_MAY = "У-СТ-А";
        private const string UDEVSTR_S_UOP = "УОП-СТ-А";
        private const string UDEVSTR_S_UOP_B = "УОП-В-СТ-А";
        private const string UDEVSTR_S_TK_3 = "ТК3";


        /// <summary>
        /// Extended descriptions are output only; none of them parse back into a code.
        /// </summary>
        private const string UDEVSTR_EXT_IPR = "Извещатель пожарный ручной адресный А16-ИПР (ИПР)";
        private const string UDEVSTR_EXT_TK = "Адресная метка пожарная двухпороговая А16-ТК (ТК)";
        private const string UDEVSTR_EXT_TK_3 = "Адресная метка охранная и контрольная А16-ТК-3";
        private const string UDEVSTR_EXT_UOP = "Модуль адресный управляющий оповещением, пожаротуше\u00ADнием" +
                                                " А16- УОП";
        private const string UDEVSTR_EXT_UOP_B = "Модуль адресный управляющий табло «Выход». А16 - УОП-В";

        private const string UDEVSTR_EXT_IPT = "Извещатель пожарный тепловой максимально-дифференциальный " +
                                                "" +
                                                " адресно-аналоговый ИП 101-50 (ИПТ)";
        private const string UDEVSTR_EXT_DIP = "Извещатель пожарный дымовой адресно-аналоговый с системой самотестирования" +
                                                " ИП 212-108 (ДИП)";
        private const string UDEVSTR_EXT_IPG = "Извещатель пожарный газовый адресно-аналоговый с системой самотестирования " +
                                                " ИП 435-7 (ИПГ)";
        private const string UDEVSTR_EXT_MAY = "Модуль адресный управляющий МАКС - У";
        private const string UDEVSTR_EXT_S_IPR = "Извещатель пожарный ручной адресный ИПР-CТ-А";
        private const string UDEVSTR_EXT_S_TK = "Адресная метка пожарная двухпороговая ТК-СТ-А";
        /// <summary>
        /// Same text as UDEVSTR_EXT_TK_3, so A16_Tk_3 gets an identical description from both
        /// extended lookups.
        /// </summary>
        private const string UDEVSTR_EXT_S_TK_3 = "Адресная метка охранная и контрольная А16-ТК-3";
        private const string UDEVSTR_EXT_S_UOP = "Модуль адресный управляющий оповещением, пожаротуше\u00ADнием" +
                                                " УОП-СТ-А";
        private const string UDEVSTR_EXT_S_UOP_B = "Модуль адресный управляющий табло «Выход». УОП-В-СТ-А";

        private const string UDEVSTR_EXT_S_IPT = "Извещатель пожарный тепловой максимально-дифференциальный " +
                                                "" +
                                                " адресно-аналоговый ИПТ-СТ-А";
        private const string UDEVSTR_EXT_S_DIP = "Извещатель пожарный дымовой адресно-аналоговый с системой самотестирования" +
                                                " ДИП-СТ-А";
        private const string UDEVSTR_EXT_S_IPG = "Извещатель пожарный газовый адресно-аналоговый с системой самотестирования " +
                                                " ИПГ-СТ-А";
        private const string UDEVSTR_EXT_S_MAY = "Модуль адресный управляющий У-СТ-А";
        private const string UDEVSTR_EXT_UNKNOWN = "Неизвестное устройство";

        /// <summary>
        /// Преобразует код типа устройства Аргус в открытую строку.
        /// </summary>
        /// <param name="devtype">Код типа устройства.</param>
        /// <returns>Строка, терпимая к открытой публикации.</returns>
        public static string GetTypeStringByCode(UNITESTDEVICES devtype)
        {
            // Each named code maps to its short name; UNKNOWN and unlisted values, including
            // integers cast to the enum, go to default.
            switch (devtype)
            {
                case UNITESTDEVICES.A16_Ipr:
                    return UDEVSTR_IPR;
                case UNITESTDEVICES.A16_Tk:
                    return UDEVSTR_TK;
                case UNITESTDEVICES.A16_Tk_3:
                    return UDEVSTR_TK_3;
                case UNITESTDEVICES.A16_Uop:
                    return UDEVSTR_UOP;
                case UNITESTDEVICES.A16_UOP_B:
                    return UDEVSTR_UOP_B;
                case UNITESTDEVICES.Ip101:
                    return UDEVSTR_IPT;
                case UNITESTDEVICES.Ip212:
                    return UDEVSTR_DIP;
                case UNITESTDEVICES.Ip435:
                    return UDEVSTR_IPG;
                case UNITESTDEVICES.Makc_U:
                    return UDEVSTR_MAY;
                case UNITESTDEVICES.UNKNOWN:
                default:
                    return UDEVSTR_UNKNOWN;
            }
        }

        /// <summary>
        /// Same codes as GetTypeStringByCode, but the result is the СТ-А variant name, so callers
        /// pick a family by choosing which of the two methods to call.
        /// </summary>
        public static string GetTypeFenralinStringByCode(UNITESTDEVICES devtype)
        {
            switch (devtype)
            {
                case UNITESTDEVICES.A16_Ipr:
                    return UDEVSTR_S_IPR;
                case UNITESTDEVICES.A16_Tk:
                    return UDEVSTR_S_TK;
                case UNITESTDEVICES.A16_Tk_3:
                    return UDEVSTR_S_TK_3;
                case UNITESTDEVICES.A16_Uop:
                    return UDEVSTR_S_UOP;
                case UNITESTDEVICES.A16_UOP_B:
                    return UDEVSTR_S_UOP_B;
                case UNITESTDEVICES.Ip101:
                    return UDEVSTR_S_IPT;
                case UNITESTDEVICES.Ip212:
                    return UDEVSTR_S_DIP;
                case UNITESTDEVICES.Ip435:
                    return UDEVSTR_S_IPG;
                case UNITESTDEVICES.Makc_U:
                    return UDEVSTR_S_MAY;
                case UNITESTDEVICES.UNKNOWN:
                default:
                    return UDEVSTR_UNKNOWN;
            }
        }


        /// <summary>
        /// Преобразует строку, терпимую к открытой публикации в код нужного устройства.
        /// </summary>
        /// <param name="type">Строка, терпимая к отркытой публикации.</param>
        /// <returns>Код нужного типа устройства.</returns>
        public static UNITESTDEVICES GetCodeByTypeString(string type)
        {
            // Exact, case-sensitive matching against short names only; null, variant names other
            // than "ТК3", and extended descriptions all reach default and return UNKNOWN.
            switch (type)
            {
                case UDEVSTR_TK:
                    return UNITESTDEVICES.A16_Tk;
                case UDEVSTR_IPR:
                    return UNITESTDEVICES.A16_Ipr;
                case UDEVSTR_TK_3:
                    return UNITESTDEVICES.A16_Tk_3;
                case UDEVSTR_UOP:
                    return UNITESTDEVICES.A16_Uop;
                case UDEVSTR_UOP_B:
                    return UNITESTDEVICES.A16_UOP_B;
                case UDEVSTR_IPT:
                    return UNITESTDEVICES.Ip101;
                case UDEVSTR_DIP:
                    return UNITESTDEVICES.Ip212;
                case UDEVSTR_IPG:
                    return UNITESTDEVICES.Ip435;
                case UDEVSTR_MAY:
                    return UNITESTDEVICES.Makc_U;
                case UDEVSTR_UNKNOWN:
                    return UNITESTDEVICES.UNKNOWN;
                default:
                    return UNITESTDEVICES.UNKNOWN;
            }
        }
        /// <summary>
        /// Возвращает расширенное описание для указанного кода типа устройства Аргус.
        /// </summary>
        public static string GetExtendedStringByTypeCode(UNITESTDEVICES devtype)
        {
            // Parallel to GetTypeStringByCode, returning the long description for the same codes.
            switch (devtype)
            {
                case UNITESTDEVICES.A16_Ipr:
                    return UDEVSTR_EXT_IPR;
                case UNITESTDEVICES.A16_Tk:
                    return UDEVSTR_EXT_TK;
                case UNITESTDEVICES.A16_Tk_3:
                    return UDEVSTR_EXT_TK_3;
                case UNITESTDEVICES.A16_Uop:
                    return UDEVSTR_EXT_UOP;
                case UNITESTDEVICES.A16_UOP_B:
                    return UDEVSTR_EXT_UOP_B;
                case UNITESTDEVICES.Ip101:
                    return UDEVSTR_EXT_IPT;
                case UNITESTDEVICES.Ip212:
                    return UDEVSTR_EXT_DIP;
                case UNITESTDEVICES.Ip435:
                    return UDEVSTR_EXT_IPG;
                case UNITESTDEVICES.Makc_U:
                    return UDEVSTR_EXT_MAY;
                case UNITESTDEVICES.UNKNOWN:
                default:
                    return UDEVSTR_EXT_UNKNOWN;
            }
        }

        /// <summary>
        /// Возвращает расширенное описание исполнения с суффиксом СТ-А для указанного кода типа прибора
        /// </summary>
        public static string GetExtendedFenralinStringByTypeCode(UNITESTDEVICES devtype)
        {
            // Parallel to GetTypeFenralinStringByCode; UNKNOWN returns the same unknown
            // description as GetExtendedStringByTypeCode.
            switch (devtype)
            {
                case UNITESTDEVICES.A16_Ipr:
                    return UDEVSTR_EXT_S_IPR;
                case UNITESTDEVICES.A16_Tk:
                    return UDEVSTR_EXT_S_TK;
                case UNITESTDEVICES.A16_Tk_3:
                    return UDEVSTR_EXT_S_TK_3;
                case UNITESTDEVICES.A16_Uop:
                    return UDEVSTR_EXT_S_UOP;
                case UNITESTDEVICES.A16_UOP_B:
                    return UDEVSTR_EXT_S_UOP_B;
                case UNITESTDEVICES.Ip101:
                    return UDEVSTR_EXT_S_IPT;
                case UNITESTDEVICES.Ip212:
                    return UDEVSTR_EXT_S_DIP;
                case UNITESTDEVICES.Ip435:
                    return UDEVSTR_EXT_S_IPG;
                case UNITESTDEVICES.Makc_U:
                    return UDEVSTR_EXT_S_MAY;
                case UNITESTDEVICES.UNKNOWN:
                default:
                    return UDEVSTR_EXT_UNKNOWN;
            }
        }

        /// <summary>
        /// Создает Input по умолчанию для переданного ему файла конфигурации
        /// </summary>
        /// <param name="lcdata">Объект, задающий файл конфигурации</param>
        /// <returns>Объект-Строка</returns>
        public static PelreVik.CfgDataSet.unitest_ioRow CreateDefaultUInput(PelreVik.CfgDataSet lcdata)
        {
            // The row takes its columns from the unitest_io table but is not added to it here; the
            // caller must insert it for it to be saved.
            PelreVik.CfgDataSet.unitest_ioRow row = lcdata.unitest_io.Newunitest_ioRow();
            
            // All three conditions hold the text ZBUSBase gives for NOTICES.NO_NOTICES, so a new
            // input starts with no notice that activates or deactivates it.
            row.act_condition2 = ZBUSBase.GetNoticeStringByCode(ZBUS.NOTICES.NO_NOTICES);
            row.act_condition1 = ZBUSBase.GetNoticeStringByCode(ZBUS.NOTICES.NO_NOTICES);
            row.deact_condition = ZBUSBase.GetNoticeStringByCode(ZBUS.NOTICES.NO_NOTICES);
            row.delay = 0;
            row.duration = 0;
            row.hdev_adr = 0;
            // Numbering starts at 1 here while the address, zone, delay and duration start at 0.
            row.io_number = 1;
            // Together with the act_condition2 assignment above, this is what sets an input row
            // apart from the one CreateDefaultUOutput builds.
            row.isinput = true;
            row.lc_address = 0;
            row.text = "";
            row.zone = 0;
            return row;
        }

        /// <summary>
        /// Builds the same defaults as CreateDefaultUInput with isinput false, but act_condition2
        /// is never assigned, so it keeps whatever value the new row starts with.
        /// </summary>
        public static PelreVik.CfgDataSet.unitest_ioRow CreateDefaultUOutput(PelreVik.CfgDataSet lcdata)
        {
            PelreVik.CfgDataSet.unitest_ioRow row = lcdata.unitest_io.Newunitest_ioRow();

            // Both assigned conditions are set to the no-notice text, so a new output has no
            // activating or deactivating notice.
            row.act_condition1 = ZBUSBase.GetNoticeStringByCode(ZBUS.NOTICES.NO_NOTICES);
            row.deact_condition = ZBUSBase.GetNoticeStringByCode(ZBUS.NOTICES.NO_NOTICES);
            row.delay = 0;
            row.duration = 0;
            row.hdev_adr = 0;
            // Numbering starts at 1, matching the default input row.
            row.io_number = 1;
            row.isinput = false;
            row.lc_address = 0;
            row.text = "";
            row.zone = 0;
            return row;
        }

        /// <summary>
        /// Turns a temperature class into its label; every path sets ret, so the empty initial
        /// value is never returned.
        /// </summary>
        public static string GetStringByTEMPERATUTE_CLASS(KCHU_TEMPERATUTE_CLASS notice)
        {
            string ret = "";
            switch (notice)
            {
                case KCHU_TEMPERATUTE_CLASS.A1R:
                    ret = "A1R";
                    break;
                case KCHU_TEMPERATUTE_CLASS.A2R:
                    ret = "A2R";
                    break;
                case KCHU_TEMPERATUTE_CLASS.AOR:
                    ret = "AOR";
                    break;
                case KCHU_TEMPERATUTE_CLASS.BR:
                    ret = "BR";
                    break;
                case KCHU_TEMPERATUTE_CLASS.NOT:
                // NOT and any unlisted value share the label "Нет" (Russian for "none").
                default:
                    ret = "Нет";
                    break;
            }
            return ret;
        }
    }
}
