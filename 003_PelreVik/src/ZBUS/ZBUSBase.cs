/*
 * Holds the bus-protocol constants as compile-time values of the sealed partial ZBUSBase class:
 * numeric limits, and Russian display texts for device names at three lengths, output roles,
 * faults, events, alarms, adapter errors, command names, firmware ranges and operating modes.
 * There are no methods or mutable state here, so there is no call order to keep. The private texts
 * can be read only from declarations of ZBUSBase, including its other partial parts; outside code
 * reads the public ones. A public constant is copied into each calling assembly when that assembly
 * compiles, so changing its value reaches those callers only after they are rebuilt. Several texts
 * are equal, so a shown text cannot always be mapped back to a single constant; the comments below
 * name these cases.
 */
using PelreVik;

 namespace ZBUS
{
    //*************************************************************
    // Класс ZBUSBase - базовый класс для работы с командами и запросами по протоколу ZBUS
    //*************************************************************

    public sealed partial class ZBUSBase
    {
        // ************** Константы *********************************
        // КЧУ
        public const string KCHU_STR_AL1 = "Работа только АЛ1";
        /// <summary>
        /// This text and the three around it are four distinct labels, so comparing a chosen label
        /// by string equality finds exactly one of them.
        /// </summary>
        public const string KCHU_STR_AL2 = "Работа только АЛ2";
        public const string KCHU_STR_BOTH = "Работа двух лучей";
        public const string KCHU_STR_RING = "Кольцевая АЛ";
        // Максимально возможное количество блоков режимных данных, засылаемых в адаптер
        public const int MaxBunsInputForAdapter = 14;
        // Длина строки адреса состояния
        public const int MaxStateAdressString = 4064;
        // Строка "Не задано"
        public const string NotDefineString = "Не задано";
        // Высота информации об Устройствах (состояние и настройки).
        public const byte MAX_DEVICE_V_HIGHT = 60;
        // Высота информации об Устройствах (состояние).
        public const byte MAX_DEVICE_G_HIGHT = 30;
        // Максимальное количество пожарных зон
        public const uint MAX_FIRE_ZONES = 255;
        // Максимальное кол-во адресов в порту ZBUS
        public const uint MAX_ZBUS_VADDRESS = 64;
        // Максимальное количество устройств на одном адресе
        public const uint MAX_ZBUS_DEVPERPORT = 30;
        // Максимальное кол-во адресов, с которыми может работать HOCHIKI LC
        public const uint MAX_ZBUS_HADDRESS = 30;
        // зона вскрытия по умолчанию
        public const byte DEFAULT_FIRE_CONTROL_ZONE = 1;
        // Максимальное кол-во устройств Hochiki на одном сервисном адресе
        public const uint MAX_HOCHIKI_IO = 3;
        // Максимальное кол-во выносных/графических табло
        public const byte MAX_EXT_REMOTE_TABLE = 7;
        // Константа срока адекватности состояния устройства
        public const int CFGMODE_SET_TIMEOUT = 20000; //ms
        // Максимальное кол-во групп Зевс
        public const int MAX_ZEUS_GROUP_COUNT = 3600;
        // Макс длина строки для альтернативного индикатора
        public const byte MAX_ZEUS_TEXT_LENGTH = 14;
        // Макс длина задержка для релейного выхода
        public const byte MAX_ZEUS_RELAY_DELAY = 255;
        // Макс длина времени срабатывания для релейного выхода
        public const int MAX_ZEUS_RELAY_DURATION = 65535;
        // "На будущее" Сдвиг адреса устройства
        public const int RESERVE_DEVICE_ADDRESS_DELTA = 30;
        // ******************** Строки для файлзависимого перечня ******** 
        public const string FEMSTR_FIREDECISION_2IN1 = "по двум датчикам в одном шлейфе";
        /// <summary>
        /// The three firing-decision texts differ only in where the two detectors are: in one loop,
        /// in different loops, or in any loops. Match them by their text, because the identifier
        /// suffixes do not follow the same wording.
        /// </summary>
        public const string FEMSTR_FIREDECISION_2IN3 = "по двум датчикам в разных шлейфах";
        public const string FEMSTR_FIREDECISION_2INANY = "по двум датчикам в любых шлейфах";
        // *************** Строки описания Зон ******************
        public const string NSTR_Zone_Kontrol = " Контроля ";
        /// <summary>
        /// Like the control-zone text above it, this text has a space at each end. Concatenation
        /// keeps those spaces, and an equality test against an unpadded zone text fails. Trimmed,
        /// the control-zone text equals the loop-type and zone-type texts that read "Контроля"
        /// further down.
        /// </summary>
        public const string NSTR_Zone_Work = " Срабатывания ";
        // *************** Строки для устройств ***********************************				

        // Наборы строк для устройств:
        const string DEVSTR_UNKNOWN = "Неизвестное устройство";
        /// <summary>
        /// Full device names. These constants and the ones after them have no access modifier, so
        /// they are private to ZBUSBase. The super-short set further down uses the same suffixes in
        /// the same order, so the two sets can be paired entry by entry. The unknown-device text
        /// above is equal to the short unknown text and to the unknown-device fault text, but not
        /// to the super-short one.
        /// </summary>
        const string DEVSTR_PH_PANEL = "АППКП Посейдон-Н";
        /// <summary>
        /// Each PHE name differs from its PH counterpart by a device-class abbreviation two letters
        /// longer, while the rest of the name stays the same. The same pairing repeats for the C
        /// and E variants and is kept in the short and super-short sets.
        /// </summary>
        const string DEVSTR_PHE_PANEL = "АППКУП Посейдон-Н-ПТ";
        const string DEVSTR_PH_C_PANEL = "АППКП Посейдон-Н-C";
        /// <summary>
        /// The C and E variants add a letter after a hyphen. The mode names near the end of the
        /// file mark the same variants with an underscore, so full names and mode names cannot be
        /// matched by comparing suffixes.
        /// </summary>
        const string DEVSTR_PHE_C_PANEL = "АППКУП Посейдон-Н-ПТ-C";
        const string DEVSTR_PH_E_PANEL = "АППКП Посейдон-Н-Е";
        const string DEVSTR_PHE_E_PANEL = "АППКУП Посейдон-Н-ПТ-E";
        const string DEVSTR_ZEUS_AOB = "Зевс-АОБ";
        /// <summary>
        /// This central-unit name and the AOB name above share a family word. The super-short forms
        /// keep only the part after it: "ЦБ" and "АОБ".
        /// </summary>
        const string DEVSTR_ZEUS_PANEL = "Центральный блок ППКО Зевс";
        const string DEVSTR_HOCHIKI_LC = "Контроллер шлейфа HOCHIKI";
        /// <summary>
        /// The short set has two texts for this device, a plain one and a _J one, and the
        /// super-short set has a third.
        /// </summary>
        const string DEVSTR_REMOTE_TABLE = "Выносное табло";
        const string DEVSTR_ARIADNA = "Центральный блок СОУЭ Ариадна";
        /// <summary>
        /// The router and its E variant differ only by the trailing "-E" part. The short set gives
        /// each of them a long and a _J form.
        /// </summary>
        const string DEVSTR_PH_ROUTER = "Концентратор Посейдон-Н-К";
        const string DEVSTR_PH_E_ROUTER = "Концентратор Посейдон-Н-K-E";
        /// <summary>
        /// This text is the same in the full, short and super-short sets, as is the text of the
        /// variant ending in 3 further down. Those two devices therefore show the same label at
        /// every length.
        /// </summary>
        const string DEVSTR_PUMP_STATION_6 = "БУНС-Н6";
        /// <summary>
        /// The relay-board entry named with 8 and the one named with 4 near the end of this list
        /// keep "-8" and "-4" in their super-short labels. The short label for this one has no
        /// number, while the one for the 4 variant does.
        /// </summary>
        const string DEVSTR_ZEUS_RELAY_BOARD_8 = "Зевс-АРБ-8(И)";
        /// <summary>
        /// The gas, water and foam names differ only in the final letter after "-СП(Б)-". The three
        /// are not declared next to each other, because another device sits between gas and water.
        /// </summary>
        const string DEVSTR_FEM_GAS = "ППКУП(БУП) Посейдон-Н-СП(Б)-Г";
        const string DEVSTR_ZEUS_LC = "Зевс-КЛО";
        const string DEVSTR_FEM_WATER = "ППКУП(БУП) Посейдон-Н-СП(Б)-В";
        const string DEVSTR_FEM_FOAM = "ППКУП(БУП) Посейдон-Н-СП(Б)-П";
        const string DEVSTR_ZEUS_LOCAL_PANEL = "Зевс-АЛПУ";
        const string DEVSTR_PH_PDP8_PANEL = "Посейдон-Н-ПДП8";
        const string DEVSTR_FEM_STORY = "БУП Посейдон-Н-СБ-ЭП";
        /// <summary>
        /// This autonomous name lacks the parenthesised parts of the gas name above and ends in
        /// "(а)". Its super-short label, "СП-Г(а)", therefore begins with the gas super-short label
        /// "СП-Г".
        /// </summary>
        const string DEVSTR_FEM_AUTONOMOUS = "ППКУП Посейдон-Н-СП-Г(а)";
        const string DEVSTR_PUMP_STATION_3 = "БУНС-Н3";
        /// <summary>
        /// The three module names differ only by the letter in parentheses at the end: п, р or в.
        /// The short and super-short sets keep just the module abbreviation and that letter.
        /// </summary>
        const string DEVSTR_PH_OUTPUT_VOLTAGE = "АМ Посейдон-Н-АМ(п)";
        const string DEVSTR_PH_OUTPUT_RELAY = "АМ Посейдон-Н-АМ(р)";
        const string DEVSTR_PH_INPUT = "АМ Посейдон-Н-АМ(в)";
        const string DEVSTR_ZEUS_RELAY_BOARD_4 = "Зевс-АРБ-4(И)";
        /// <summary>
        /// There are three adapter entries. The MODBUS adapter and the plain adapter share the
        /// super-short text "Адаптер", so at that length the two cannot be told apart.
        /// </summary>
        const string DEVSTR_MODBUS_ADAPTER = "Адаптер MODBUS";
        const string DEVSTR_MODBUSMB_ADAPTER = "Посейдон-Н-К-А(з)";
        const string DEVSTR_ADAPTER = "Адаптер";
        /// <summary>
        /// The short and super-short texts for this device are the same lower-case word. That makes
        /// them the only device labels in those sets that start with a lower-case letter.
        /// </summary>
        const string DEVSTR_MODBUS_FIRE_ALERT = "Пожарный извещатель";
        /// <summary>
        /// The super-short label for this loop controller is "КШ-Ю". It begins with "КШ", the
        /// super-short label of the other loop controller, so a prefix test on "КШ" matches both.
        /// </summary>
        const string DEVSTR_UNITEST_LC = "Контроллер шлейфа UNITEST";

        // Короткие наборы строк для устройств:
        const string SDEVSTR_UNKNOWN = "Неизвестное устройство";
        /// <summary>
        /// Short device names. Unlike the full and super-short sets, this set adds a second text
        /// with a _J suffix for several devices. In every such pair the plain text and the _J text
        /// differ, so choosing between them always changes the shown label.
        /// </summary>
        const string SDEVSTR_PH_PANEL = "АППКП";
        /// <summary>
        /// The plain PHE text is only the two-letter mark "ПТ", the same text as RTMODE_FIRE_EXT
        /// near the end of the file. Its _J variant spells out the device class instead.
        /// </summary>
        const string SDEVSTR_PHE_PANEL = "ПТ";
        const string SDEVSTR_PH_C_PANEL = "АППКП-С";
        const string SDEVSTR_PHE_C_PANEL = "ПТ-С";
        /// <summary>
        /// This short E text joins its parts with an underscore. The C text above and the
        /// super-short E text join theirs with a hyphen, so these labels differ by more than their
        /// length.
        /// </summary>
        const string SDEVSTR_PH_E_PANEL = "АППКП_Е";
        /// <summary>
        /// The E-panel short text is declared as PHE_EE_PANEL, and its _J counterpart as
        /// PHE_T_PANEL_J. The plain and _J names therefore do not share a suffix here, as they do
        /// for the other pairs.
        /// </summary>
        const string SDEVSTR_PHE_EE_PANEL = "ПТ-Е";
        const string SDEVSTR_PHE_PANEL_J = "АППКУП";
        const string SDEVSTR_PHE_C_PANEL_J = "АППКУП-С";
        const string SDEVSTR_PHE_T_PANEL_J = "АППКУП-Е";
        const string SDEVSTR_ZEUS_AOB = "АОБ";
        const string SDEVSTR_ZEUS_PANEL = "ЦБ";
        /// <summary>
        /// The plain text is written in Latin letters. The _J text is a Cyrillic abbreviation, the
        /// same one the super-short set uses for this device.
        /// </summary>
        const string SDEVSTR_HOCHIKI_LC = "HOCHIKI";
        const string SDEVSTR_HOCHIKI_LC_J = "КШ";
        const string SDEVSTR_REMOTE_TABLE = "BT";
        const string SDEVSTR_REMOTE_TABLE_J = "T";
        const string SDEVSTR_ARIADNA = "СОУЭ";
        /// <summary>
        /// The plain router text has a space before its hyphen. Its _J text keeps only the letter
        /// after the hyphen.
        /// </summary>
        const string SDEVSTR_PH_ROUTER = "Концентратор -К";
        const string SDEVSTR_PH_ROUTER_J = "К";
        const string SDEVSTR_PH_E_ROUTER = "Концентратор -К-E";
        const string SDEVSTR_PH_E_ROUTER_J = "К-E";
        const string SDEVSTR_PUMP_STATION_6 = "БУНС-Н6";
        const string SDEVSTR_ZEUS_RELAY_BOARD_8 = "АРБ";
        /// <summary>
        /// The _J texts of the gas, water and foam entries use the same wording as their
        /// super-short texts. The plain water text has a space before its hyphen, which the gas and
        /// foam texts do not.
        /// </summary>
        const string SDEVSTR_FEM_GAS = "ППКУП(БУП)-Г";
        const string SDEVSTR_FEM_GAS_J = "СП-Г";
        const string SDEVSTR_ZEUS_LC = "КЛО";
        const string SDEVSTR_FEM_WATER = "ППКУП(БУП) -В";
        const string SDEVSTR_FEM_WATER_J = "СП-В";
        const string SDEVSTR_FEM_FOAM = "ППКУП(БУП)-П";
        const string SDEVSTR_FEM_FOAM_J = "СП-П";
        const string SDEVSTR_ZEUS_LOCAL_PANEL = "АЛПУ";
        const string SDEVSTR_PH_PDP8_PANEL = "ПДП8";
        const string SDEVSTR_FEM_STORY = "БУП-ЭП";
        const string SDEVSTR_FEM_AUTONOMOUS = "ППКУП(а)";
        const string SDEVSTR_PUMP_STATION_3 = "БУНС-Н3";
        const string SDEVSTR_PH_OUTPUT_VOLTAGE = "АМ(п)";
        const string SDEVSTR_PH_OUTPUT_RELAY = "АМ(р)";
        const string SDEVSTR_PH_INPUT = "АМ(в)";
        const string SDEVSTR_ZEUS_RELAY_BOARD_4 = "АРБ-4";
        /// <summary>
        /// These two adapter texts begin with a space, unlike the other short texts. Concatenation
        /// keeps the space, and trimming or comparing against the super-short "MB-A" changes the
        /// result.
        /// </summary>
        const string SDEVSTR_MODBUS_ADAPTER = " MODBUS";
        const string SDEVSTR_MODBUSMB_ADAPTER = " MB-A";
        const string SDEVSTR_ADAPTER = "Адаптер";
        const string SDEVSTR_MODBUS_FIRE_ALERT = "извещатель";
        const string SDEVSTR_UNITEST_LC = "UNITEST";


        // Сверхсокращенные строки
        const string SADEVSTR_UNKNOWN = "-";
        /// <summary>
        /// Super-short device names, without _J variants. The unknown text above is a single hyphen
        /// rather than a word, unlike the unknown texts in the full and short sets.
        /// </summary>
        const string SADEVSTR_PH_PANEL = "АППКП";
        const string SADEVSTR_PHE_PANEL = "АППКУП";
        const string SADEVSTR_PH_C_PANEL = "АППКП-С";
        const string SADEVSTR_PHE_C_PANEL = "АППКУП-С";
        const string SADEVSTR_PH_E_PANEL = "АППКП-Е";
        const string SADEVSTR_PHE_E_PANEL = "АППКУП-Е";
        const string SADEVSTR_ZEUS_AOB = "АОБ";
        const string SADEVSTR_ZEUS_PANEL = "ЦБ";
        const string SADEVSTR_HOCHIKI_LC = "КШ";
        const string SADEVSTR_REMOTE_TABLE = "ВТ";
        const string SADEVSTR_ARIADNA = "СОУЭ";
        const string SADEVSTR_PH_ROUTER = "К";
        const string SADEVSTR_PH_E_ROUTER = "К-Е";
        const string SADEVSTR_PUMP_STATION_6 = "БУНС-Н6";
        /// <summary>
        /// Here the relay-board label carries "-8", while the short form of the same device does
        /// not.
        /// </summary>
        const string SADEVSTR_ZEUS_RELAY_BOARD_8 = "АРБ-8";
        const string SADEVSTR_FEM_GAS = "СП-Г";
        const string SADEVSTR_ZEUS_LC = "КЛО";
        const string SADEVSTR_FEM_WATER = "СП-В";
        const string SADEVSTR_FEM_FOAM = "СП-П";
        const string SADEVSTR_ZEUS_LOCAL_PANEL = "АЛПУ";
        const string SADEVSTR_PH_PDP8_PANEL = "ПДП8";
        const string SADEVSTR_FEM_STORY = "СБ-ЭП";
        const string SADEVSTR_FEM_AUTONOMOUS = "СП-Г(а)";
        const string SADEVSTR_PUMP_STATION_3 = "БУНС-Н3";
        const string SADEVSTR_PH_OUTPUT_VOLTAGE = "АМ(п)";
        const string SADEVSTR_PH_OUTPUT_RELAY = "АМ(р)";
        const string SADEVSTR_PH_INPUT = "АМ(в)";
        const string SADEVSTR_ZEUS_RELAY_BOARD_4 = "АРБ-4";
        /// <summary>
        /// This text is the same as the plain adapter text two entries below. It also differs from
        /// the short MODBUS text, which is " MODBUS".
        /// </summary>
        const string SADEVSTR_MODBUS_ADAPTER = "Адаптер";
        /// <summary>
        /// Unlike the short text for the same adapter, this one has no leading space.
        /// </summary>
        const string SADEVSTR_MODBUSMB_ADAPTER = "MB-A";
        const string SADEVSTR_ADAPTER = "Адаптер";
        const string SADEVSTR_MODBUS_FIRE_ALERT = "извещатель";
        const string SADEVSTR_UNITEST_LC = "КШ-Ю";

        // *************** Строки для конфигурирования выходов **************************
        // строки конфигурирования для выходов ЗАВИСИМОГО ПЕРЕЧНЯ
        public const string ZRMSTR_NO_USE = "Не используется";
        /// <summary>
        /// Texts for the output roles of the dependent list. The unused-role text above equals the
        /// unused loop-type text. The alarm, armed, disarmed and sabotage texts here equal the
        /// alarm and event texts declared below. A shown text alone therefore does not say whether
        /// it names an output role or an event.
        /// </summary>
        public const string ZRMSTR_PCN = "ПЦН";
        public const string ZRMSTR_LIGHT_ANNOUNCIATOR = "Световой оповещатель";
        public const string ZRMSTR_SOUND_ANNOUNCIATOR = "Звуковой оповещатель";
        public const string ZRMSTR_ALARM = "Тревога";
        public const string ZRMSTR_FAULT = "Неисправность";
        public const string ZRMSTR_GUARDING_ON = "Поставлено на охрану";
        public const string ZRMSTR_GUARDING_OFF = "Снято с охраны";
        public const string ZRMSTR_SABOTAGE = "Саботаж";
        public const string ZRMSTR_INFORMATION_FAULT = "Нарушение технологического ШС";
        /// <summary>
        /// The remote-check fault and event texts further down extend this wording with "не
        /// пройден" (not passed) and "пройден" (passed).
        /// </summary>
        public const string ZRMSTR_REMOTE_CONTROL = "Дистанционный контроль";

        // *************** Строки событий **************************
        private const string NSTR_EVENT_DEFAULT = "Код не определен";
        /// <summary>
        /// Unlike the fallback code text above it, this text is public. Outside code can use it,
        /// and its value is compiled into each caller.
        /// </summary>
        public const string NSTR_EVENT_DAFAULT_POWER = "Сброс питания извещателей";

        // *************** Строки извещений ************************
        private const string NSTR_NO_NOTICES = "Извещение не задано";
        /// <summary>
        /// This private text reads "Стандартный", a different wording from the private no-notice
        /// text above it.
        /// </summary>
        private const string NSTR_NO_NOTICES1 = "Стандартный";

        // *************** неисправности устройств **************************
        // фатальные и не очень
        private const string NSTR_FAULT_INNER = "Внутренняя неисправность";
        /// <summary>
        /// The fault texts below are private and distinct, except the unknown-device fault text,
        /// which equals the full and short unknown device names.
        /// </summary>
        private const string NSTR_FAULT_USER = "Пользовательская неисправность";
        private const string NSTR_FAULT_NOT_ACTIVE = "Выход не активировался";
        private const string NSTR_FAULT_NOT_INACTIVE = "Выход не деактивировался";
        private const string NSTR_FAULT_SHORT_CIRCUIT = "Короткое замыкание";
        private const string NSTR_FAULT_OPEN_CIRCUIT = "Обрыв";
        /// <summary>
        /// This combined text begins with the whole short-circuit text above. A prefix test for a
        /// short circuit therefore also matches it, and only an equality test tells the two apart.
        /// </summary>
        private const string NSTR_FAULT_SHORT_OR_OPEN_CIRCUIT = "Короткое замыкание или обрыв";
        /// <summary>
        /// The main, extended and reserve power fault texts differ only in the adjective. Events
        /// further down give restore texts for the main and reserve sources, and one general
        /// restore text.
        /// </summary>
        private const string NSTR_FAULT_MAINS_POWER = "Неисправность источника основного питания";
        private const string NSTR_FAULT_EXTENDED_POWER = "Неисправность источника дополнительного питания";
        private const string NSTR_FAULT_CALIBRATION_OR_OPERATION = "Ошибка калибровки или не пройден тест функционирования";
        private const string NSTR_FAULT_RESERVE_POWER = "Неисправность источника резервного питания";
        // в ZEUS проявляются на зонах
        private const string NSTR_FAULT_UNAUTHORIZED_ACCESS = "Несанкционированный доступ";
        /// <summary>
        /// This text is distinct from the connection-lost text below, so the two conditions show
        /// different labels.
        /// </summary>
        private const string NSTR_FAULT_BAD_CONNECTION_LINE = "Плохая линия связи";
        // в FEM
        private const string NSTR_FAULT_DRIVE_CONTROL_BOX = "Неисправность шкафа управления приводом";
        // на низком уровне
        private const string NSTR_FAULT_BAD_TYPE = "Неверный тип";
        private const string NSTR_FAULT_DOUBLE_ADDRESS = "Двойной адрес";
        /// <summary>
        /// This text equals the unknown device name in the full and short device sets, but not the
        /// super-short hyphen.
        /// </summary>
        private const string NSTR_FAULT_UNKNOWN_DEVICE = "Неизвестное устройство";
        // но чаще
        private const string NSTR_FAULT_CONNECTION_LOST = "Потеря связи";
        /// <summary>
        /// This text and the connection-lost text above are private constants like the rest. The
        /// headings group them by position only.
        /// </summary>
        private const string NSTR_FAULT_BAD_CONFIG = "Ошибка в конфигурационном файле";

        // ************** Неисправности зон(групп) ***************************
        private const string NSTR_FAULT_OPENING = "Вскрытие";
        /// <summary>
        /// This group-level drive text is distinct from the device-level drive control box text
        /// above.
        /// </summary>
        private const string NSTR_FAULT_DRIVE_CIRCUITS = "Неисправность цепей управления и контроля привода";

        //**************** Неисправности ЗЕУС *******************************
        private const string NSTR_FAULT_VALVE_BLOCKED = "Неисправность устройства пуска";
        private const string NSTR_FAULT_WATER_LEAKING = "Утечка воды";
        // неисправность тестирования
        private const string NSTR_FAULT_NOT_ENOUGH_EXTINGUISHER = "Недостаточно ОТВ";
        // отказ исполнительных механизмов
        private const string NSTR_FAULT_DRIVE_FAIL = "Отказ привода";
        /// <summary>
        /// The wording here differs from the events further down that report automatic mode turned
        /// off, so fault and event labels do not collide.
        /// </summary>
        private const string NSTR_FAULT_DRIVE_BLOCKED = "Автоматика привода отключена";
        /// <summary>
        /// Like one of the pump-station stop events below, this text mentions that hydro start is
        /// blocked, but the two strings are not equal.
        /// </summary>
        private const string NSTR_FAULT_EXTINGUISHER_OVERFLOW = "Повышенный уровень ОТВ, гидропуск блокирован";

        //*********** Неисправности ФЕМ  ********************************
        private const string NSTR_FAULT_MAIN_POWER_SOURCE_FAIL = "Нет питания на основном вводе сети";
        /// <summary>
        /// These no-power-on-input texts are separate from the main and reserve power fault texts
        /// above, so each pair shows its own label.
        /// </summary>
        private const string NSTR_FAULT_RESERVE_POWER_SOURCE_FAIL = "Нет питания на резервном вводе сети";
        private const string NSTR_FAULT_PUMP_STATION = "Неисправность насосной станции";
        /// <summary>
        /// The normal-water-level event below is the counterpart wording to this alarm text.
        /// </summary>
        private const string NSTR_FAULT_WATER_LEVEL_ALARM = "Аварийный уровень воды";
        private const string NSTR_FAULT_AIR_PRESSURE_ALARM = "Аварийное давление воздуха";

        //**********  ПЦН **************
        private const string NSTR_FAULT_D_CONTROL_NOT_GO = "Дистанционный контроль не пройден";

        // ***************Неисправности адаптеров ****************
        private const string NSTR_FAULT_POWER_FAIL = "Неисправность источника питания";
        /// <summary>
        /// The text of this constant reads as a power-unit fault. It is distinct from the
        /// power-source fault text just above.
        /// </summary>
        private const string NSTR_FAULT_WATER_GO = "Неисправность блока питания";
        /// <summary>
        /// This text contains two spaces between its words, so equality tests must use the constant
        /// rather than retyped text.
        /// </summary>
        private const string NSTR_FAULT_COMMON = "Общая  неисправность";
        private const string NSTR_FAULT_TEMPERATURE = "Аварийный уровень температуры";
        private const string NSTR_FAULT_MAINTENANCE_REQUIRED = "Требуется техническое обслуживание";


        // *************** События устройств **************************

        private const string NSTR_EVENT_CONFIG_ERASED = "Удаление конфигурационного файла завершено";
        /// <summary>
        /// This wording pairs with the change-reserve-mode command text and the reserve-mode change
        /// request text elsewhere in this class.
        /// </summary>
        private const string NSTR_EVENT_RESERVE_MODE_CHANGED = "Изменен режим резервирования";
        private const string NSTR_EVENT_ZEUS_ZONE_CHANGED = "Изменение состояния зоны \"Зевс\"";
        /// <summary>
        /// This text and the unauthorized-access event below end in "(инф.)". That suffix is the
        /// only thing separating them from the fault texts with the same leading words.
        /// </summary>
        private const string NSTR_EVENT_NOT_ENOUGH_EXTINGUISHER = "Недостаточно ОТВ(инф.)";
        private const string NSTR_EVENT_UNAUTHORIZED_ACCESS = "Несанкционированный доступ(инф.)";
        /// <summary>
        /// This event and the norm text below are worded as the counterparts of the water-level and
        /// not-enough fault texts.
        /// </summary>
        private const string NSTR_EVENT_CORRECT_WATER_LEVEL = "Нормальный уровень воды";
        private const string NSTR_EVENT_FIRE_OFF_SUBSTANCE = "Норма ОТВ";
        private const string NSTR_EVENT_CLOSED_DOOR = "Дверь закрыта";  
        /// <summary>
        /// This is the passed counterpart of the remote-check fault text declared earlier.
        /// </summary>
        private const string NSTR_EVENT_D_CONTROL_GO = "Дистанционный контроль пройден";
        private const string NSTR_EVENT_PUSK_STOP = "Останов пуска";
        /// <summary>
        /// This is a general restore text, separate from the main and reserve power restore texts
        /// further down.
        /// </summary>
        private const string NSTR_EVENT_POWER_RESTORE = "Восстановление источника питания";        
        /// <summary>
        /// Together with the not-closed and opened texts further down, this text makes up the three
        /// valve states.
        /// </summary>
        private const string NSTR_EVENT_VALVE_CLOSED = "Узел закрыт";

        // действия по запросу (успешно исполнено)
        private const string NSTR_EVENT_PUSK_COMMAND_CANCEL = "Прошла команда отмены пуска";

        // *************** Тревоги **************************
        private const string NSTR_FIRE_1 = "Пожар1";
        private const string NSTR_FIRE_2 = "Пожар2";
        /// <summary>
        /// The text of this constant reads as remote start, not a third fire level. Go by the text
        /// when matching it.
        /// </summary>
        private const string NSTR_FIRE_3 = "Дистанционный пуск";
        /// <summary>
        /// This text equals the alarm output-role text, so the label alone does not say which of
        /// the two it came from.
        /// </summary>
        private const string NSTR_ALARM = "Тревога";
        private const string NSTR_ALARM_SILENT = "Тихая тревога";
        private const string NSTR_ALARM_AGGRESSION = "Нападение";
        private const string NSTR_PUMP_STATION_START = "Пуск насосной станции";


        // *************** Ошибки адаптера ****************************
        private const string NSTR_ERROR_BAD_COMMAND = "Неверная команда";
        /// <summary>
        /// Adapter error texts, each private and distinct.
        /// </summary>
        private const string NSTR_ERROR_COMMAND_BUFFER_OVERFLOW = "Переполнение буфера команд";
        private const string NSTR_ERROR_BAD_MODE = "Неверный режим";
        /// <summary>
        /// The login error and the wrong-password error below are different strings.
        /// </summary>
        private const string NSTR_ERROR_LOGIN = "Ошибка авторизации";
        private const string NSTR_ERROR_BAD_ADDRESS = "Неверный адрес";
        private const string NSTR_ERROR_UNCONFIGURABLE_ADDRESS = "Неконфигурируемый адрес";
        private const string NSTR_ERROR_PRIVILIGIES = "Недостаточно прав";
        /// <summary>
        /// This error text is distinct from the configuration-mode-set event text further down.
        /// </summary>
        private const string NSTR_ERROR_MODE_ALREADY_SET = "Режим уже установлен";
        private const string NSTR_ERROR_PAROL_SET = "Введен неверный пароль";

        // *************** Информация об адаптере ************************
        // команды
        private const string NSTR_STATE_ADDRESS = "Текущее состояние адреса";
        /// <summary>
        /// Each current-state text here has a matching read command text further down: address,
        /// configuration page, date and time, log page, zone, group, log position and user page.
        /// </summary>
        private const string NSTR_STATE_CONFIG_PAGE = "Страница тома конфигурации";
        private const string NSTR_STATE_DATETIME = "Текущие время и дата";
        private const string NSTR_STATE_LOG_PAGE = "Страница журнала";
        private const string NSTR_STATE_ZONE = "Текущее состояние зоны";
        private const string NSTR_STATE_GROUP = "Текущее состояние группы";
        private const string NSTR_STATE_LOG = "Текущая позиция в журнале";
        private const string NSTR_STATE_USER_PAGE = "Страница пользователя";
        // пункты состояния адреса
        private const string NSTR_STATE_QUERY = "Запрос состояния";
        private const string NSTR_GET_REJIM_CHANGE = "Запрос на изменение режима резервирования";
        private const string NSTR_STATE_TYPE = "Тип устройства";
        /// <summary>
        /// The text of this constant is a software-version label, the same meaning as the command
        /// text that requests the software version.
        /// </summary>
        private const string NSTR_STATE_SERIAL_NUMBER = "Версия ПО адреса";

        // ************ Состояние устройств  ****************************
        // события
        private const string NSTR_EVENT_RESET = "Сброс произведен. Начата инициализация";
        /// <summary>
        /// This event and the mask-cleared text below pair with the mask and unmask command texts.
        /// </summary>
        private const string NSTR_EVENT_MASK_SET = "Маска установлена";
        /// <summary>
        /// The output and input activated and deactivated texts pair with the fault texts for an
        /// output that did not activate or did not deactivate.
        /// </summary>
        private const string NSTR_EVENT_OUTPUT_ACTIVE = "Выход активирован";
        private const string NSTR_EVENT_OUTPUT_INACTIVE = "Выход деактивирован";
        private const string NSTR_EVENT_INPUT_ACTIVE = "Вход активирован";
        private const string NSTR_EVENT_INPUT_INACTIVE = "Вход деактивирован";
        private const string NSTR_EVENT_MASK_CLEAR = "Маска снята";
        /// <summary>
        /// This result text, the fire-reset-done text below and the in-progress text at the end of
        /// this group are three different fire-reset labels.
        /// </summary>
        private const string NSTR_EVENT_FIRE_RESET_RESULT = "Результат сброса пожаров";
        /// <summary>
        /// The preliminary-confirmation and countdown texts are separate strings.
        /// </summary>
        private const string NSTR_EVENT_PRIMARY_START_CONFIRM = "Предварительное подтверждение пуска";
        private const string NSTR_EVENT_START_COUNTDOWN = "Идет отсчет задержки пуска";
        /// <summary>
        /// This receipt text and the timeout text below share their wording except for the leading
        /// word.
        /// </summary>
        private const string NSTR_EVENT_EQUIPMENT_CONFIRM = "Получена квитанция технологического оборудования";
        private const string NSTR_EVENT_EQUIPMENT_CONFIRM_TIMEOUT = "Таймаут квитанции технологического оборудования";
        /// <summary>
        /// This event text differs from the mode-already-set error text and from the command text
        /// to enter configuration mode.
        /// </summary>
        private const string NSTR_EVENT_CONFIG_MODE_SET = "Установлен режим конфигурирования";
        private const string NSTR_EVENT_DATETIME_CHANGED = "Изменены время и дата";
        /// <summary>
        /// This initialization-done text is distinct from the reset text above it, which says
        /// initialization has started, and from the test-or-initialization-started text further
        /// down.
        /// </summary>
        private const string NSTR_EVENT_INITIALIZATION_DONE = "Инициализация завершена";
        private const string NSTR_EVENT_AUTOSUMMER_CHANGED = "Произведена коррекция перехода на летнее время";
        /// <summary>
        /// Off and on each have two wordings here: this pair, and the pair marked 1 below. A shown
        /// label can therefore come from either pair.
        /// </summary>
        private const string NSTR_EVENT_AUTOSTART_OFF = "Режим автоматического пуска отключен";
        private const string NSTR_EVENT_AUTOSTART_ON = "Режим автоматического пуска восстановлен";
        private const string NSTR_EVENT_AUTOSTART_OFF1 = "Автоматика отключена";
        private const string NSTR_EVENT_AUTOSTART_ON1 = "Автоматика восстановлена";
        /// <summary>
        /// Together with the texts just above, these blocked and unblocked texts give event
        /// wordings for each of the four automatic-start command texts further down.
        /// </summary>
        private const string NSTR_EVENT_AUTOSTART_BLOCKED = "Пуск блокирован";
        private const string NSTR_EVENT_AUTOSTART_UNBLOCKED = "Пуск разблокирован";
        /// <summary>
        /// Done, not done and command-passed are three distinct start texts.
        /// </summary>
        private const string NSTR_EVENT_EXTINGUISH_DONE = "Пуск произведен";
        private const string NSTR_EVENT_EXTINGUISH_FAIL = "Пуск не произведен";
        private const string NSTR_EVENT_START_COMMAND = "Прошла команда пуска";
        /// <summary>
        /// This text belongs with the valve-closed and valve-opened texts.
        /// </summary>
        private const string NSTR_EVENT_VALVE_NOT_CLOSED = "Узел не закрыт";
        private const string NSTR_EVENT_VALVE_OPENED = "Узел открыт";
        /// <summary>
        /// The main and reserve restore texts are the counterparts of the main and reserve power
        /// fault texts.
        /// </summary>
        private const string NSTR_EVENT_MAINS_POWER_RESTORE = "Восстановление источника основного питания";
        private const string NSTR_EVENT_RESERVE_POWER_RESTORE = "Восстановление источника резервного питания";
        /// <summary>
        /// The two password texts differ only in the level word.
        /// </summary>
        private const string NSTR_EVENT_FIRST_LEVEL_PASSWORD_CHANGED = "Изменен пароль первого уровня";
        private const string NSTR_EVENT_SECOND_LEVEL_PASSWORD_CHANGED = "Изменен пароль второго уровня";
        /// <summary>
        /// These armed and disarmed texts equal the output-role texts for armed and disarmed.
        /// </summary>
        private const string NSTR_EVENT_PROTECTION_SET = "Поставлено на охрану";
        private const string NSTR_EVENT_PROTECTION_RESET = "Снято с охраны";
        private const string NSTR_EVENT_FIRE_RESET = "Сброс пожаров произведен";
        private const string NSTR_EVENT_FAULT_RESET = "Сброс неисправностей произведен";
        /// <summary>
        /// This text equals the sabotage output-role text.
        /// </summary>
        private const string NSTR_EVENT_SABOTAGE = "Саботаж";
        /// <summary>
        /// The lock-reset-result text below and the lock-reset command text refer to the same lock.
        /// </summary>
        private const string NSTR_EVENT_PANEL_LOCKED = "Локальный пульт блокирован";
        /// <summary>
        /// The result texts for alarm, sabotage, panel lock and fault, and the fire result above,
        /// match five of the six reset command texts. Only the system reset command has no result
        /// text.
        /// </summary>
        private const string NSTR_EVENT_ALARM_RESET_RESULT = "Результат сброса тревоги";
        private const string NSTR_EVENT_SABOTAGE_RESET_RESULT = "Результат сброса саботажа";
        private const string NSTR_EVENT_PANEL_LOCK_RESET_RESULT = "Результат сброса блокировки локального пульта";
        private const string NSTR_EVENT_FAULT_RESET_RESULT = "Результат сброса неисправности";
        /// <summary>
        /// This text is the counterpart wording to the connection-lost fault text.
        /// </summary>
        private const string NSTR_EVENT_CONNECTION_RESTORE = "Восстановление связи";
        /// <summary>
        /// There are two test-start wordings: this one, which also mentions initialization, and the
        /// one marked 1 without it.
        /// </summary>
        private const string NSTR_EVENT_TEST_STARTED = "Начата процедура тестирования / инициализации";
        private const string NSTR_EVENT_TEST_STARTED1 = "Начата процедура тестирования";
        /// <summary>
        /// The fail and stop texts each have a variant marked 1. Each variant is worded differently
        /// from its base text.
        /// </summary>
        private const string NSTR_EVENT_PUMP_STATION_FAIL = "Отказ насосной станции";
        private const string NSTR_EVENT_PUMP_STATION_STOP = "Останов насосной станции";
        private const string NSTR_EVENT_PUMP_STATION_FAIL1 = "Отказ пуска насосной станции";
        private const string NSTR_EVENT_PUMP_STATION_STOP1 = "Останов насосной станции. блокировка гидропуска";
        /// <summary>
        /// The text here is the single word for overflow.
        /// </summary>
        private const string NSTR_EVENT_DRENAGE_LEVEL_FAIL = "Переполнение";
        /// <summary>
        /// The drive started and stopped texts pair with each other.
        /// </summary>
        private const string NSTR_EVENT_DRIVE_STARTED = "Пуск привода";
        private const string NSTR_EVENT_DRIVE_STOPPED = "Останов привода";
        private const string NSTR_EVENT_CONTROL_POINT_PASS = "Проход контрольной точки";
        /// <summary>
        /// These login and logout events pair with the user login and logout command texts.
        /// </summary>
        private const string NSTR_EVENT_USER_LOGIN = "Вход пользователя выполнен";
        private const string NSTR_EVENT_USER_LOGOUT = "Выход пользователя выполнен";
        private const string NSTR_EVENT_RESET_TO_END = "Сброс технологической тревоги завершен";
        /// <summary>
        /// Closed, opened and partly opened are three distinct gate texts.
        /// </summary>
        private const string NSTR_EVENT_TO_CLOSED = "Затвор закрыт";
        private const string NSTR_EVENT_TO_OPENED = "Затвор открыт";
        private const string NSTR_EVENT_TO_NOT_CLOSED = "Затвор приоткрыт";
        /// <summary>
        /// In-progress text for a fire reset, distinct from the reset-done and reset-result texts
        /// above.
        /// </summary>
        private const string NSTR_FIRE_RESET_DO = "Производится сброс пожаров";

        // Газовая автоматика
        private const string NSTR_EVENT_POROG1 = "Порог 1";
        /// <summary>
        /// This deactivated text belongs with threshold 1; the threshold 2 text follows it.
        /// </summary>
        private const string NSTR_EVENT_POROG1_DEACTIVATE = "Порог 1 деактивирован";
        private const string NSTR_EVENT_POROG2 = "Порог 2";
        private const string NSTR_EVENT_GA_OTKAZ = "Отказ датчика";
        /// <summary>
        /// The sensor-failure and turbine-stop texts end the gas group.
        /// </summary>
        private const string NSTR_EVENT_GA_STOP = "Останов газовой турбины";

        // состояния
        private const string NSTR_STATE_TO_ON = "Тест оповещения включен";
        /// <summary>
        /// This off text does not contain the word for test, while the on text does, so the two are
        /// not a simple on/off pair of the same phrase.
        /// </summary>
        private const string NSTR_STATE_TO_OFF = "Оповещение выключено";


        // ************ Конфигурирование ************************************************
        // команды
        const string CSTR_CONFIG_GET_TYPE = "Чтение типа устройства";
        /// <summary>
        /// The text of this constant asks for the software version, in line with the
        /// software-version state text above.
        /// </summary>
        const string CSTR_CONFIG_GET_SERIAL_NUMBER = "Запрос версии ПО";
        /// <summary>
        /// The configuration page and user page each have a read text and a write text that differ
        /// only in the leading verb.
        /// </summary>
        const string CSTR_CONFIG_GET_CONFIGURATION_PAGE = "Чтение страницы тома конфигурации";
        const string CSTR_CONFIG_SET_CONFIGURATION_PAGE = "Запись страницы тома конфигурации";
        const string CSTR_CONFIG_GET_USER_PAGE = "Чтение страницы пользователя";
        const string CSTR_CONFIG_SET_USER_PAGE = "Запись страницы пользователя";
        const string CSTR_CONFIG_SET_AUTOCONFIGURATION = "Автоконфигурировать";
        const string CSTR_CONFIG_SET_CONFIGURATION_MODE = "Перейти в режим конфигурирования";
        const string CSTR_CONFIG_SET_SLAVE = "Настройка слейва";
        /// <summary>
        /// Wording that pairs with the reserve-mode-changed event text and the reserve-mode change
        /// request text.
        /// </summary>
        const string CSTR_CONFIG_CHANGE_RESERVE_MODE = "Изменить режим резервирования";

        // ************ Активация и деактивация ****************************************
        // команды
        const string CSTR_ACTIV_ACTIVATE = "Активировать";
        /// <summary>
        /// Deactivate counterpart of the activate command text.
        /// </summary>
        const string CSTR_ACTIV_DEACTIVATE = "Деактивировать";

        // ************ Маскирование и размаскирование **********************************
        // команды
        const string CSTR_MASK_MASK = "Маскировать"; // в смысле "Сделать маску"
        /// <summary>
        /// Unmask counterpart of the mask command text.
        /// </summary>
        const string CSTR_MASK_UNMASK = "Размаскировать";

        // ************ Сбросы ***********************************************************
        // команды
        const string CSTR_RESET_FIRE = "Сброс пожаров";
        /// <summary>
        /// This reset command text, and the fire, alarm, sabotage and panel-lock ones around it,
        /// each have a result event text. The system reset command does not.
        /// </summary>
        const string CSTR_RESET_FAULT = "Сброс неисправностей";
        const string CSTR_RESET_FULL = "Сброс системы";
        const string CSTR_RESET_ALARM = "Сброс тревог";
        const string CSTR_RESET_SABOTAGE = "Сброс саботажей";
        const string CSTR_RESET_PANEL_LOCK = "Сброс блокировки локального пульта";

        // ************ Калибровка ****************************************
        // команды
        const string CSTR_CALIB_CALIBRATE = "Калибровать";

        // ************ Часы **********************************************
        const string CSTR_CLOCK_SET_CURRENT = "Установить время и дату";
        /// <summary>
        /// Read counterpart of the set-date-and-time command text. Its state text is the current
        /// date-and-time text.
        /// </summary>
        const string CSTR_CLOCK_GET_CURRENT = "Прочитать время и дату";

        // ************ Информация ***************************************
        const string CSTR_STATE_READ_ADDRESS = "Чтение состояния адреса";
        /// <summary>
        /// The read-zone and read-group texts pair with the current zone and group state texts.
        /// </summary>
        const string CSTR_STATE_READ_ZONE = "Чтение состояния зоны";
        const string CSTR_STATE_READ_GROUP = "Чтение состояния группы";
        const string CSTR_STATE_INFORMATION = "Информация";
        /// <summary>
        /// The log page and log position commands pair with the log page and log position state
        /// texts.
        /// </summary>
        const string CSTR_STATE_GET_LOG_PAGE = "Чтение страницы журнала";
        const string CSTR_STATE_GET_LOG_CURRENT_POS = "Чтение текущей позиции в журнале";

        // ************ Автомат-ка и блокировки **************************
        // команды
        const string CSTR_AUTO_ON = "Включить автоматический пуск";
        /// <summary>
        /// The four automatic-start command texts map onto the automatic-start event texts above.
        /// </summary>
        const string CSTR_AUTO_OFF = "Выключить автоматический пуск";
        const string CSTR_AUTO_BLOCK = "Блокировать автоматический пуск";
        const string CSTR_AUTO_UNBLOCK = "Разблокировать автоматический пуск";

        // ************* Звук *******************************************
        // команды
        const string CSTR_SOUND_OFF = "Выключить звук";

        // ************* охрана *****************************************
        // команды
        const string CSTR_ALARMGROUP_SET_PROTECTION = "Поставить на охрану";
        /// <summary>
        /// Imperative form of the disarm action. It differs from the disarmed event and role texts,
        /// which are past forms.
        /// </summary>
        const string CSTR_ALARMGROUP_RESET_PROTECTION = "Снять с охраны";

        // *********** пользователи ****************************************
        // команды
        const string CSTR_USER_LOGIN = "Вход пользователя";
        /// <summary>
        /// Logout counterpart of the login command text.
        /// </summary>
        const string CSTR_USER_LOGOUT = "Выход пользователя";

        // ******************* прочие ************************************
        // команды
        const string CSTR_UNKNOWN_COMMAND = "Неизвестная команда";

        // *********** Строки информация о версии *******************************
        // команды
        private const string CSTR_PR_DEFAULT = "Версия прошивки не имеет значения";
        /// <summary>
        /// The boundary versions appear in two texts each: 3.00 ends this range and starts the
        /// next, and 3.09 does the same. The texts alone do not say which range owns a boundary
        /// version. This text also writes its lower bound without the "V." prefix.
        /// </summary>
        private const string CSTR_PR_ONE_T_ASK = "От версии 2.88  до версии V.3.00";
        private const string CSTR_PR_T_ASK_SH8 = "От версии V.3.00 до версии V.3.09";
        private const string CSTR_PR_T_ASK = "Начиная с версии V.3.09";
        /// <summary>
        /// These three texts split the versions at 2.00 and single out 4.01, so together they
        /// describe every version.
        /// </summary>
        private const string CSTR_PR_ONE_K_ASK = "До версии V.2.00";
        private const string CSTR_PR_K_ASK = "Начиная с версии V.2.00 кроме версии V.4.01";
        private const string CSTR_PR_K_ASK_M = "Для версии V.4.01";
        /// <summary>
        /// Two texts split at version 1.2, with the same open question about which side owns 1.2.
        /// </summary>
        private const string CSTR_PR_ONE_D_CONT = "До версии V.1.2";
        private const string CSTR_PR_D_CONT = "Начиная с версии V.1.2";

        // ********************* режимы работы ЗЕСУС ЦБ ************************
        public const string ZCBMODE_UNKNOWN = "Неизвестен";
        /// <summary>
        /// The unknown text above equals ZKLOMODE_UNKNOWN. Every mode number in these four groups
        /// has a first digit of 1 to 3, a second digit of 0 or equal to the first, and a third
        /// digit of 0 or 1. For example, 221 is first digit 2, second equal to the first, third 1.
        /// </summary>
        public const string ZCBMODE_100 = "Зевс-ЦБ-100";
        public const string ZCBMODE_200 = "Зевс-ЦБ-200";
        public const string ZCBMODE_300 = "Зевс-ЦБ-300";

        // РДП
        public const string ZCBMODE_110 = "Зевс-ЦБ-110";
        /// <summary>
        /// This group repeats the first digit in the second place, with 0 last.
        /// </summary>
        public const string ZCBMODE_220 = "Зевс-ЦБ-220";
        public const string ZCBMODE_330 = "Зевс-ЦБ-330";

        // РДКП
        public const string ZCBMODE_101 = "Зевс-ЦБ-101";
        /// <summary>
        /// This group has 0 in the middle and 1 last.
        /// </summary>
        public const string ZCBMODE_201 = "Зевс-ЦБ-201";
        public const string ZCBMODE_301 = "Зевс-ЦБ-301";

        // РДУП
        public const string ZCBMODE_111 = "Зевс-ЦБ-111";
        /// <summary>
        /// This group repeats the first digit and ends in 1.
        /// </summary>
        public const string ZCBMODE_221 = "Зевс-ЦБ-221";
        public const string ZCBMODE_331 = "Зевс-ЦБ-331";

        // ********************* режимы работы ПОСЕСДОН-Н *********************
        public const string PHMODE_PH0 = "АППКП Посейдон-Н0";
        /// <summary>
        /// Each mode name is the device-class text followed by a digit from 0 to 4. The later
        /// groups add the PT class or an "_C" or "_E" suffix. For example, PHMODE_PHPT3_E is the PT
        /// text, then 3, then "_E".
        /// </summary>
        public const string PHMODE_PH1 = "АППКП Посейдон-Н1";
        public const string PHMODE_PH2 = "АППКП Посейдон-Н2";
        public const string PHMODE_PH3 = "АППКП Посейдон-Н3";
        public const string PHMODE_PH4 = "АППКП Посейдон-Н4";

        // РДП
        public const string PHMODE_PHPT0 = "АППКУП Посейдон-Н-ПТ0";
        public const string PHMODE_PHPT1 = "АППКУП Посейдон-Н-ПТ1";
        public const string PHMODE_PHPT2 = "АППКУП Посейдон-Н-ПТ2";
        public const string PHMODE_PHPT3 = "АППКУП Посейдон-Н-ПТ3";
        public const string PHMODE_PHPT4 = "АППКУП Посейдон-Н-ПТ4";

        /// <summary>
        /// The C variants mark the suffix with an underscore, while the full device names use a
        /// hyphen.
        /// </summary>
        public const string PHMODE_PH0_C = "АППКП Посейдон-Н0_C";
        public const string PHMODE_PH1_C = "АППКП Посейдон-Н1_C";
        public const string PHMODE_PH2_C = "АППКП Посейдон-Н2_C";
        public const string PHMODE_PH3_C = "АППКП Посейдон-Н3_C";
        public const string PHMODE_PH4_C = "АППКП Посейдон-Н4_C";

        /// <summary>
        /// PT class names with the "_C" suffix.
        /// </summary>
        public const string PHMODE_PHPT0_C = "АППКУП Посейдон-Н-ПТ0_C";
        public const string PHMODE_PHPT1_C = "АППКУП Посейдон-Н-ПТ1_C";
        public const string PHMODE_PHPT2_C = "АППКУП Посейдон-Н-ПТ2_C";
        public const string PHMODE_PHPT3_C = "АППКУП Посейдон-Н-ПТ3_C";
        public const string PHMODE_PHPT4_C = "АППКУП Посейдон-Н-ПТ4_C";

        /// <summary>
        /// Base class names with the "_E" suffix.
        /// </summary>
        public const string PHMODE_PH0_E = "АППКП Посейдон-Н0_E";
        public const string PHMODE_PH1_E = "АППКП Посейдон-Н1_E";
        public const string PHMODE_PH2_E = "АППКП Посейдон-Н2_E";
        public const string PHMODE_PH3_E = "АППКП Посейдон-Н3_E";
        public const string PHMODE_PH4_E = "АППКП Посейдон-Н4_E";

        /// <summary>
        /// PT class names with the "_E" suffix.
        /// </summary>
        public const string PHMODE_PHPT0_E = "АППКУП Посейдон-Н-ПТ0_E";
        public const string PHMODE_PHPT1_E = "АППКУП Посейдон-Н-ПТ1_E";
        public const string PHMODE_PHPT2_E = "АППКУП Посейдон-Н-ПТ2_E";
        public const string PHMODE_PHPT3_E = "АППКУП Посейдон-Н-ПТ3_E";
        public const string PHMODE_PHPT4_E = "АППКУП Посейдон-Н-ПТ4_E";

        // ********************* режимы работы ЗЕУС КЛО ************************
        public const string ZKLOMODE_UNKNOWN = "Неизвестен";
        /// <summary>
        /// In these mode numbers the middle digit is 0 or equals the first. 302 and 303, like 332
        /// and 333, differ only in the last digit, so all three digits must be read to tell them
        /// apart.
        /// </summary>
        public const string ZKLOMODE_101 = "Зевс-КЛО-101";
        public const string ZKLOMODE_202 = "Зевс-КЛО-202";
        public const string ZKLOMODE_302 = "Зевс-КЛО-302";

        /// <summary>
        /// Middle digit equal to the first.
        /// </summary>
        public const string ZKLOMODE_111 = "Зевс-КЛО-111";
        public const string ZKLOMODE_222 = "Зевс-КЛО-222";
        public const string ZKLOMODE_332 = "Зевс-КЛО-332";

        /// <summary>
        /// Both numbers start with 3 and end with 3.
        /// </summary>
        public const string ZKLOMODE_303 = "Зевс-КЛО-303";
        public const string ZKLOMODE_333 = "Зевс-КЛО-333";

        // ****************** типы шлейфов *************************************
        public const string ZLOOPTYPE_NOT_USED = "Не используется";
        /// <summary>
        /// The unused loop-type text above equals the unused output-role text. Among the loop and
        /// zone texts, only the control text is identical; the alarm pair and the informational
        /// pair differ in their grammatical endings.
        /// </summary>
        public const string ZLOOPTYPE_GUARD = "Немедленной тревоги";
        public const string ZLOOPTYPE_ENTEREXIT = "Входа / выхода";
        public const string ZLOOPTYPE_PASS = "Прохода";
        public const string ZLOOPTYPE_ALARM = "Тревожный";
        public const string ZLOOPTYPE_QUIET_ALARM = "Тихой тревоги";
        public const string ZLOOPTYPE_CONTROL = "Контроля";
        /// <summary>
        /// This text ends in a masculine form, while the informational zone text ends in a feminine
        /// form, so they do not compare equal.
        /// </summary>
        public const string ZLOOPTYPE_INFORMATION = "Технологический";

        // ***************** типы зон ******************************************
        public const string ZZONETYPE_UNKNOWN = "Не задан";
        /// <summary>
        /// The unknown zone text above differs from NotDefineString only by its last letter.
        /// </summary>
        public const string ZZONETYPE_GUARD = "Охранная";
        public const string ZZONETYPE_ALARM = "Тревожная";
        public const string ZZONETYPE_INFORMATIONAL = "Технологическая";
        public const string ZZONETYPE_CONTROL = "Контроля";

        // ***************** уровни пользователей **************************
        public const string ZEUSUSER_ADMINISTRATOR = "Администратор";
        public const string ZEUSUSER_OPERATOR = "Оператор";
        /// <summary>
        /// The text of this level reads "Постановка", unlike the other level texts, which name a
        /// role.
        /// </summary>
        public const string ZEUSUSER_PROTECTION = "Постановка";
        public const string ZEUSUSER_SYSTEM_OPERATOR = "Оператор системы";
        public const string ZEUSUSER_USER = "Пользователь";


        // ************** Различные режимы выносных/графических табло (в лоб, прошивка 4.0) ***********
        public const string RTMODE_UNKNOWN = "Режим не задан";
        public const string RTMODE_FIRE_ALARM = "ПС";
        /// <summary>
        /// This text equals the plain short text of the PHE panel device.
        /// </summary>
        public const string RTMODE_FIRE_EXT = "ПТ";
        public const string RTMODE_PUMP_STATION = "НС";
        public const string RTMODE_ZEUS = "ОС";
        public const string RTMODE_FIRE_TC = "TC";

        
        // ************** Различные режимы насосной станции ***********
        public const string PSMODESTR_BASE = "Базовая модификация";
        /// <summary>
        /// Pump station modification texts. The counts in the texts are part of each label.
        /// </summary>
        public const string PSMODESTR_VALVE_ON_INPUT = "Задвижка на вводе";
        public const string PSMODESTR_CIRCULATION_PUMP_1 = "Циркуляционные насосы 1";
        public const string PSMODESTR_CIRCULATION_PUMP_2 = "Циркуляционные насосы 2";
        public const string PSMODESTR_CIRCULATION_PUMP_3 = "Циркуляционные насосы 3";
        public const string PSMODESTR_BUTCHER_PUMP_1 = "Насосы - дозаторы 1";
        public const string PSMODESTR_BUTCHER_PUMP_2 = "Насосы - дозаторы 2";
        public const string PSMODESTR_2MFP_RPN_3VALVES = "3 насоса с задвижками";
        public const string PSMODESTR_3MFP_RFP_JOCKEY_DRENAGE = "3 ОПН, РПН, жокей, дренаж";
        public const string PSMODESTR_4MFP_RFP_DRENAGE = "4 ОПН, РПН, дренаж";
        public const string PSMODESTR_4MFP_RFP_JOCKEY = "4 ОПН, РПН, жокей";
        public const string PSMODESTR_5MFP_RFP = "5 ОПН, РПН";
        public const string PSMODESTR_DRENAGE_TANK_VALVE = "ДП и задвижка пополнения резервуара";
        public const string PSMODESTR_AIR_DIRECTION = "Воздушная секция";
        /// <summary>
        /// This text and the one for PSMODESTR_JOCKEY below both refer to the storage tank but are
        /// different strings.
        /// </summary>
        public const string PSMODESTR_ACCUMULATOR_TANK = "Накопительный резервуар";
        public const string PSMODESTR_2OPN_RPN_JOCKEY = "2 ОПН, РПН, жокей, 2 задвижки на вводе";
        public const string PSMODESTR_OPN_RPN_2JOCKEY = "ОПН, РПН, 2 жокея, 2 задвижки на вводе";
        public const string PSMODESTR_JOCKEY = "Задвижка для накопительного резервуара";
        /// <summary>
        /// This is the unknown modification text. It sits between the full modes and the two modes
        /// that follow.
        /// </summary>
        public const string PSMODESTR_UNKNOWN = "Неизвестная модификация";
        /// <summary>
        /// This text differs from PSMODESTR_BASE only by a trailing space, so equality tests treat
        /// the two as different, and trimming would make them equal.
        /// </summary>
        public const string PSMODESTR_HALF_BASE = "Базовая модификация ";
        /// <summary>
        /// Like the text above, this one matches PSMODESTR_VALVE_ON_INPUT except for a trailing
        /// space.
        /// </summary>
        public const string PSMODESTR_HALF_VALVE_ON_INPUT = "Задвижка на вводе ";
    }
}
