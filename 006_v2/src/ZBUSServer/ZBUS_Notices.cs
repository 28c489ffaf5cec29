namespace ZBUSServer
{
    /// <summary>
    /// Backed by byte, so every value fits in 0x00 to 0xFF. Each value is unique. Bytes in 0x24 to
    /// 0x3E, 0x4D to 0xA0, 0xAA to 0xB0, 0xBD to 0xBF and 0xF8 to 0xFC have no name.
    /// </summary>
    public enum ZBUS_Notices : byte
    {
        //неисправности от устройства к мастеру
        /// <summary>
        /// нет сообщения
        /// </summary>
        NO_NOTICES = 0x00,
        /// <summary>
        /// The fault codes run from 0x01 to 0x23. DO_NOT_COMTROL at 0x21 sits in this block without
        /// the MF_ prefix.
        /// </summary>
        MF_INNER = 0x01,
        MF_INPUT_LATCH_ACTIVE = 0x02,
        MF_OUTPUT_NO_ACTIVATION = 0x03,
        MF_OUTPUT_NO_DEACTIVATION = 0x04,
        MF_SHORT_CIRCUIT = 0x05,
        MF_BREAK = 0x06,
        MF_SHORT_CIRCUIT_OR_BREAK = 0x07,

        MF_POWER_MAIN = 0x08,
        MF_POWER_EXTENDED = 0x09,

        MF_CALIBRATION_ERROR= 0x0A,     //2.0.3
        MF_POWER_ACCUMULATOR= 0x0B,     //3.1.5
        MF_ISOLATION = 0x0C,            //4.2.pp.
        /// <summary>
        /// EVT_ISOLATION and the other EVT_ members in 0x40 to 0x4C are declared among the faults
        /// and lie outside the 0xC0 to 0xF7 event band noted at the end.
        /// </summary>
        EVT_ISOLATION = 0x44,           //4.2.pp.=68
		EVT_NORMA_ISOLATION=0x47,       //4.2.pp.=71

        MF_BAD_CONNECTION = 0x0D,       // плохое соединение
        MF_BAD_SHY = 0x0E,
        MF_BAD_TYPE = 0x0F,
        MF_DOUBLE_ADDRESS = 0x10,
        MF_UNKNOWN_DEVICE = 0x11,
        MF_CONNECTION_LOST = 0x12,
        MF_BAD_CONFIG = 0x13,
        MF_OPENING = 0x14,              //2.3.08
        MF_CYCLONE_BAD = 0x15,          //2.3.08
        MF_VALVE_BLOCKED = 0x16,		//2.2.11
        MF_WATER_LEAKING = 0x17,		//3.10.11
        MF_NOT_ENOUGH_EXTINGUISHER=0x18,//1.3.12
        EVT_NOT_ENOUGH_EXTINGUISHER=0x43,//1.3.12=67
		EVT_ENOUGH_EXTINGUISHER=	0x46,//1.3.12=70
		MF_CYCLONE_RU=	0x19,			//1.2.шаб
        MF_CYCLONE_BALLONS= 0x1A,		//1.3.шаб
        MF_CYCLONE_LCIM = 0x1B,         //3.2.шаб
        MF_CYCLONE_LCIM_POWER_MAIN = 0x1C,  //3.3.шаб
        MF_CYCLONE_LCIM_POWER_RESERVE = 0x1D,//3.4.шаб
        MF_BUNC = 0x1E,                 //3.5.шаб.1
        MF_WATER_NOT_ENOUG = 0x1F,      //3.5.шаб.2
        MF_BAK_ALL = 0x20,              //4.1.03

        DO_NOT_COMTROL = 0x21,          //2.3.12.5.2.1
		MF_LCIM_POWER_MAIN = 0x22,      //3.3.11  Нарушена работа питания от «основного» источника на блоке ЛУЧ-БОИ
        MF_LCIM_POWER_BLOK = 0x23,      //3.4.11  Снижение напряжения питания от «резервного» источника на блоке ЛУЧ-БОИ

        /// <summary>
        /// 0x3F stands apart from the other faults. The next value up, 0x40, is EVT_DELETE_FILE.
        /// </summary>
        MF_NEED_SERVICING = 0x3F, //4.3г.02

        //события от устройства к мастеру
        
        /// <summary>
        /// Пожар 1
        /// </summary>
        FIRE_1 = 0xF1,
        /// <summary>
        /// Пожар 2
        /// </summary>
        FIRE_2 = 0xF2,
        /// <summary>
        /// Пожар 3
        /// </summary>
        FIRE_3 = 0xF3,
        /// <summary>
        /// Внимание1
        /// </summary>
        ALARM1 = 0xF4,
        /// <summary>
        /// Внимание2
        /// </summary>
        ALARM2 = 0xF5,
        /// <summary>
        /// Внимание3
        /// </summary>
        ALARM3 = 0xF6,
        /// <summary>
        /// Пуск БУНЦ
        /// </summary>
        BUNC_START = 0xF7,
        //ошибки установки
        /// <summary>
        /// Ошибочная команда
        /// </summary>
        ERR_CMD= 0xA1,
        ERR_CMD_BUFFER_OVERFLOW = 0xA2,
        ERR_CMD_NOT_CFGMODE = 0xA3,
        ERR_CMD_LOGON = 0xA4,
        ERR_ADR = 0xA5,
        ERR_ADR_UNCONFIGURABLE = 0xA6,
        ERR_NO_RIGHT = 0xA7,
        ERR_NOT_DO = 0xA8,
        ERR_PASSWORT_FAULT = 0xA9,
        //ответы от устройства к мастеру
        STATE = 0xB1,
        STATE_CFG_VOLUME_PAGE = 0xB2,
        /// <summary>
        /// CMD_CLK_DATETIME_READ and REJIM_RESERVIRED_QUERY lack the STATE_ prefix but fall in the
        /// 0xB1 to 0xBF state band, so a match by name prefix misses them.
        /// </summary>
        CMD_CLK_DATETIME_READ = 0xB3,
        STATE_J_VOLUME_PAGE = 0xB4,
        STATE_ZONE = 0xB5,
        STATE_GROUP = 0xB6,
        STATE_J_CURRENT_PAGE=0xB7,
        STATE_USER_SIZE=0xB8,
        STATE_QUERY= 0xB9,
        REJIM_RESERVIRED_QUERY = 0xBA,
        STATE_TYPE=0xBB,
        STATE_SN=0xBC,
        //события от устройства к мастеру
        EVT_RESET = 0xC0,
        /// <summary>
        /// Events from 0xC0 to 0xF0 are contiguous. FIRE_1 to BUNC_START, 0xF1 to 0xF7, are
        /// declared earlier and close the band.
        /// </summary>
        EVT_DEVICE_MASKED = 0xC1,
        EVT_OUTPUT_ACTIVE = 0xC2,
        EVT_OUTPUT_NOT_ACTIVE = 0xC3,
        EVT_INPUT_ACTIVE = 0xC4,
        EVT_INPUT_NOT_ACTIVE = 0xC5,
        EVT_DEVICE_UNMASKED = 0xC6,
        /// <summary>
        /// Событие сброса состояния «СРАБОТАЛО»
        /// </summary>
        EVT_FIRE_RESET_RESULT = 0xC7,   //результат сброса Пожара, если не прошло сообщение «сброс выполнен»
        EVT_PRIMARY_START_CONFIRM = 0xC8,
        /// <summary>
        /// Событие отсчёта задержки включения 
        /// </summary>
        EVT_START_COUNTDOWN = 0xC9,     //Событие отсчёта задержки включения
        EVT_EQUIPMENT_CONFIRM = 0xCA,
        EVT_EQUIPMENT_NO_CONFIRM = 0xCB,
        EVT_CONFIG_MODE = 0xCC,
        EVT_DATETIME_CORRECTION = 0xCD,

        /// <summary>
        /// Событие отсчёта задержки включения  на времени от сети
        /// </summary>
        EVT_POWERUP_DONE = 0xCE,

        EVT_SUMMERTIME_CORRECTION = 0xCF,

        EVT_AUTO_OFF = 0xD0,
        EVT_AUTO_ON = 0xD1,
        EVT_START_BLOCKED = 0xD2,
        EVT_START_UNBLOCKED = 0xD3,
        EVT_EXTINGUISH_DONE = 0xD4,
        EVT_EXTINGUISH_FAIL = 0xD5,
        EVT_START_COMMAND = 0xD6,
        EVT_VALVE_NOT_CLOSED = 0xD7,
        EVT_VALVE_OPENED = 0xD8,
        EVT_POWER_MIAN_RESTORE = 0xD9,
        EVT_POWER_RESERVE_RESTORE = 0xDA,
        EVT_LEVEL1PWD_CHANGE = 0xDB,
        EVT_LEVEL2PWD_CHANGE = 0xDC,
        EVT_ZONE_DO = 0xDD,
        EVT_ZONE_UNDO = 0xDE,
        EVT_FIRE_RESET_DONE = 0xDF,//Событие исполнения сброса состояния «СРАБОТАЛО»

        EVT_FAULT_RESET_DONE = 0xE0,
        EVT_ALARM = 0xE1,
        EVT_USER_BLOKED = 0xE2,
        EVT_ALARM1_DO = 0xE3,
        EVT_ALARM_DO = 0xE4,                //Событие исполнения сброса состояния «ВНИМАНИЕ»
        EVT_USER_BLOKED_DO = 0xE5,
        EVT_MF_DO = 0xE6,
        EVT_CONNECT_SET = 0xE7,
        /// <summary>
        /// Событие Исполнения Сброса Состояния "Проверка"
        /// </summary>
        EVT_RESET_TEST_DONE = 0xE8,

        /// <summary>
        /// Событие "Сбой начала пуска"
        /// </summary>
        EVT_BUNC_FAILURE = 0xE9,

        /// <summary>
        /// Событие Останов пуска или Блокировка пуска
        /// </summary>
        EVT_BUNC_STOP = 0xEA,

        /// <summary>
        /// Событие БУНЦ: Неисправность
        /// </summary>
        EVT_BUNC_FAULT = 0xEB,
        /// <summary>
        /// 0x45 is not next to its BUNC neighbours at 0xE9 to 0xEB, so the numeric order differs
        /// from the declaration order here.
        /// </summary>
        EVT_BUNC_NORMA = 0x45,           //3.5

        EVT_CYCLONE_START = 0xEC,
        EVT_CYCLONE_STOP = 0xED,
        EVT_GO_POINT = 0xEE,
        EVT_USER_DO_IN = 0xEF,
        EVT_USER_DO_OUT = 0xF0,

        /// <summary>
        /// 0x41 and 0x42 are declared in reverse order, as are 0x4B and 0x4C.
        /// </summary>
        EVT_DELETE_FILE = 0x40,//3.7.11
		EVT_STATE_ZONE_Z=       0x42,  //0x3?.01
		EVT_REJIM_CHANGE=       0x41,  //0x3?.01
        DO_CONTROL=0x48,//2.3.12.4
		PUSK_STOP=0x49,
		EVT_LCIM_POWER_MAIN=0x4A,
		EVT_PUSK_CANCEL=0x4C,//3.3.11
		EVT_VALVE_CLOSED=0x4B,//3.4.11



        /// <summary>
        /// Потеря связи (оффлайн)
        /// </summary>
        MY_NOTICE_OFFLINE = 0xFD,

        /// <summary>
        /// Появление на связи (онлайн)
        /// </summary>
        MY_NOTICE_ONLINE = 0xFE,
        /// <summary>
        /// Casting an undefined byte such as 0x30 keeps that number rather than becoming 0xFF. The
        /// MY_ values 0xFD and 0xFE above lie outside every band listed below.
        /// </summary>
        NOTICE_UNKNOWN = 0xff,

        //ошибки установки
        //ERR_...           (0xA1:0xAF)   -   ошибки установки
        //EVT_...           (0xC0:0xF7)   -   события устройства без ошибок//зона для добавления событий
        //STATE_...         (0xB1:0xBF)   -   информация о состоянии устройства
    }
}
