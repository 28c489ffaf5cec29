namespace PelreVik
{
    internal enum AM_EVENTABLE_NOTICES_OUT : int
    {
        NO_NOTICES = 0,
        EVENT_OUTPUT_ACTIVE = 194,
        EVENT_START_COMMAND = 214,
        EVENT_EXTINGUISH_DONE = 212,
        EVENT_PUSK_COMMAND_CANCEL = 76
    }

    internal enum AM_EVENT_FAULT_RESET : int
    {
        NO_NOTICES = 0,
        EVENT_OUTPUT_INACTIVE = 195,
        EVENT_PUSK_COMMAND_CANCEL = 76
    }

    public enum FlagDoAutorize : int
    {
        NO = 1,
        NO_DO = 2,
        DO = 3,
        YES = 4
    }

    public enum FlagDoSaveTRee : int
    {
        NO = 0,
        YES = 1,
        DO = 2,
        NotCan = 3
    }

    public enum FlagReadJur : int
    {
        Unknown = 1,
        SendQueryKolPageJur = 2,
        WaitReseivedQueryKolPageJur = 3,
        WaitReseivedQueryAllSizeJur = 4,
        AllSizeJurReseived = 5,
        FirstSAizeJurReseived = 6,
        AllSizeJurErrorReseived = 7
    }

    public enum FlagSetText : int
    {
        AdresListenDo = 1,
        AdresListenUnDo = 2,
        DoCommand = 3,
        CancelCommand = 4,
        DoReport = 5,
        DoReportAs = 6
    }

    public delegate void OutputMessageDelegate(string str);

    public enum PH_DRV_DEVICE_TYP_ERROR : int
    {
        UNKNOWN = 0,
        WARNING = 1,
        ERROR = 2,
        SUSSES = 3
    }

    public enum PH_DRV_STATE_CONF_SIZE : int
    {
        S_UNKNOWN = 0,
        S_FAULT = 6,
        S_WAIT = 3,
        S_SUCCESS = 5,
        S_NOT_VERIFI = 2,
        S_NOT_ = 7,
        S_ERROR_ANSWER = 8
    }

    public enum PH_DRV_TYPE_CONF_SIZE : int
    {
        NOT = 0,
        ALL_BIT = 1,
        ONE_NULL = 2
    }

    public enum QueryDataSetString : int
    {
        PlAllTypeUndoAdapter = 1,
        PlAllType = 2,
        PlRezFroOffset = 3,
        AdressOneTYpeSmall = 4,
        AdressOneTYpeChildrn = 5
    }

    public enum RejimQork : int
    {
        Devices = 1,
        Users = 2
    }

    public enum TypeMessage : byte
    {
        Info_UNKNOWN = 0,
        Info_InitComplete = 1,
        Info_Error = 2,
        Info_On = 3,
        Info_Off = 4,
        Info_Addr = 5,
        Info_Empty = 255,
        Info_StartComplete = 6,
        Info_PutDequeEmpty = 7
    }

    public enum TypeReadJur : int
    {
        Unknown = 1,
        CanRead = 2,
        AllReceived = 3,
        NotCanRead = 4,
        AllErrorReceived = 5
    }

    public enum Type_Active_Jurnal : int
    {
        Common = 1,
        AutomaticAll = 2,
        Fire = 5,
        Moult = 6,
        Avtomatic = 7,
        Mask = 8
    }

    public enum ZBUS_NOTICES_OWN : int
    {
        UNKNOWN = 0,
        WAIT_QUERY = 9,
        WAIT_TYPE_READ = 1,
        TYPE_READ = 16,
        WAIT_STATE_READ = 17,
        STATE_READ = 32,
        WAIT_TIME_READ = 100,
        WAIT_TIME_SEND = 101,
        TIMEREAD = 64,
        TIMEWRITE = 69,
        WAIT_UART = 10,
        WAIT_IDENT_BEG = 2,
        CONFCOMMANDSEND = 3,
        CONFCOMMANDSEND_REPEAT = 48,
        CONFCOMMANDRESEIVED = 4,
        CONFCOMMANDSEND2 = 50,
        CONFCOMMANDRESEIVED2 = 49,
        WAIT_ALL_CONFSIZE = 5,
        WAIT_IDENT_END = 6,
        WAIT_AFTER_RESET_SEND = 8,
        END_CONF = 33,
        SAVECOMPLETE = 7,
        ERROR_SAVECOMPLETE = 247,
        MASK_INITCOMPLETE = 237,
        INITCOMPLETE = 15,
        ERROR_INITCOMPLETE = 255,
        NOT_INITCOMPLETE = 239,
        NOT_CAN_INITCOMPLETE = 238,
        MASK_DO_INITCOMPLETE = 236,
        RESET_INIZIALISE = 223,
        WAIT_INIZIALISE = 222,
        JURFORM = 71,
        JURSEND = 70,
        OK = 96,
        WAIT_READ_DEVICE = 80,
        WAIT_SEND_BLOK_FOR_READ = 73,
        WAIT_SEND_BLOK_FOR_WRITE = 72,
        WAIT_SEND_BLOK = 81,
        WAIT_RECEIVED_TABLE_ID = 82,
        WAIT_MESSAGE_SEND = 83,
        WAIT_WRITE_DEVICE = 84,
        WAIT_INIT_RECEIVED = 85,
        SET_READ_FLAG = 256,
        SET_WRITE_FLAG = 257,
        ERROR = 258
    }

    public enum ZBUS_NOTICES_PROG : int
    {
        UNKNOWN = 0,
        ABSENT = 1,
        OK = 2,
        OFF = 3
    }

    public enum REMOTE_TABLE_MODES_Z1
    {
        UNKNOWN = 0,
        ZEUS = 4
    }

    public enum REMOTE_TABLE_MODES_P1
    {
        UNKNOWN = 0,
        FIRE_ALARM = 1,
        FIRE_EXT = 2,
        PUMP_STATION = 3,
        FIRE_TC = 5
    }
    public enum ZBUS_ABONENTS
    {
        ADDRESS = 1,
        ZONE
    }


    public enum SELECTED_ACTION : ushort
    {
        NOT_SELECTED = 1,

        //для вкладки - Web сервер
        START_ZBUSSERVER,
        CHANGE_LISTENERADRES,

        //для вкладки - Программирование
        WRITE_CONFIG_AND_VERIFI = 8,
        WRITE_CONFIG = 9,

        //для вкладки - Чтение
        READ_CONFIG_ALL = 16,
        READ_CONFIG_CHECKED_OBJECT,
        READ_CONFIG_SELECTED_OBJECT,

        //для вкладки - Состояние
        READ_VERSION = 32,
        READ_JURNAL,
        READ_JURNAL_FAULT,
        READ_JURNAL_FIRE,
        READ_JURNAL_MASK,
        READ_JURNAL_A,
        READ_VOLT_TEMP,

        //задачи без обработчика в DeviceWorker
        CLEAR_EVENT = 48,
        ADRESACIA,
        SET_ADRESS_FIRST
    }
    public enum SELECTED_REPORT : ushort
    {
        NOT_SELECTED = 1,

        //для вкладки - Отчеты
        History = 2,
        READ_JURNAL = 33,
        READ_JURNAL_FAULT,
        READ_JURNAL_FIRE,
        READ_JURNAL_MASK,
        READ_JURNAL_A,
        READ_TrereDevice ,
        WRITE_TreeDevice,
    }

    public enum SERVER_STATUS : uint
    {
        OK = 0,
        CONNECTION_LOST = 1,
        BAD_ADDRESS = 2,
        BAD_COMMAND = 4,
        BAD_MODE = 8,
        BAD_LOGIN = 16,
        UNDER_PRIVILIGIES = 32,
        ERROR_MODE_ALREADY_SET = 64,
        NEW_FIRMWARE = 128,
        GET_USERS_DONE = 256,
        DELETE_USER_DONE = 512,
        PUT_POLICE_DONE = 1024,
        CONFIG_MODE_BEGIN = 2048,
        ERR_OTHER_DEVICE_NOT_ENABLED = 4096,
        ERR_CALIBRATION_FAILED = 8192,
        ERR_CONFIG_PAGE_ERASED = 16384,
        ERR_UNKNOWN_DEVICE_TYPE = 32768,
        ERR_PAGE_MEMORY_ERROR = 65536
    }

    public enum Type_UART_FOR_ADAPTER_RW : int
    {
        NOT_ENABLED = 0,
        SYSTEM_JUR = 1,
        SleivZBUS = 2,
        MasterZBUS = 3,
        SleivModbas = 4,
        MasterMidBas = 5,
        SleivModbas1 = 6
    }

    public enum StateDev : int
    { 
        NOT_DEFINED = 0,
        OK = 1,
        OFFLINE = 2,
        FAULED = 3,
        MASKED = 4,
        NOT_ANSWER=5,
        UNKNOWN_PARENTPROBLEM
    }

    public enum ZoneType : int
    {
        ACTUATING = 0,
        BLOCKING = 1,
        NOTIFICATION = 2
    }

    public enum StateProg : int
    {
        NOT_READED = 0,
        WRITED,
        WRITED_ERROR,
        WRITED_VERIFI_NO,
        WRITED_VERIFI_YES,
        READED_NOT_EQUAL,
        READED_ERROR,


        NOT_EXIST,

        NEW_DEVICE_OK,
        NEW_DEVICE_NOT_READER,
        NEW_DEVICE_READER_ERROR = 11,


        READED_OK = 10,

        Type_Error = 12,
        NOT_WRITED,
        InterfaceParam_Error

    }

    public enum StatusString : int
    {
        HomeAdresDevice=1,
        StartListAdres = 2,
        StartCommand = 3,
        StatusCom = 4,
        StatusSaveHistory = 5,
        StatusAutorize = 6


    }

    public enum ZBUS_BUNC_TYPE_SH : byte
    {
        OPH = 1,
        RPH = 2,
        JOKEI = 3,
        KOMPRESSOR = 4,
        DRENAJ = 5,
        ZADVIJ = 6,
        CH = 7,
        OHD = 8,
        RHD = 9,

        ONE = 15
    }

    public enum ZBUS_MAPT_TYPE_SH : byte
    {
        NO = 0,
        SHC_1_3 = 1,
        SHC5 = 2,
        SHC8 = 3,
        SHC3 = 4,
        SHC6_OTB = 5,
        SHC6_CDU = 6,
        SHC7 = 7,
        SHC4 = 8,
        OP4 = 9,
        OP2 = 10,
        OP3 = 11,
        OP1 = 12,
        PT1 = 13,
        PT2 = 14,

        POWER = 16


    }

    public enum ZBUS_NOTICES : byte
    {
        UNKNOWN = 0xFF,
        NORM = 0xFE,
        NULL = 0x00,

        // – внутренний отказ устройства;         
        MF_INNER = 1,

        // – не активизацияѕ       
        MF_INPUT_LATCH_ACTIVE,

        // – не активиз выход       
        MF_OUTPUT_NO_ACTIVATION,

        // - не деактив       
        MF_OUTPUT_NO_DEACTIVATION,

        // – КЗ         
        MF_SHORT_CIRCUIT,

        // – обрыв         
        MF_BREAK,

        // – КЗ или обрыв           
        MF_SHORT_CIRCUIT_OR_BREAK,

        // – авария основного источника электропитанияѕ 
        MF_POWER_MAIN,

        // – авария дополнительного источника электропитанияѕ        
        MF_POWER_EXTENDED,

        // – ошибка калибровки        
        MF_CALIBRATION_ERROR,

        // – авария источника резервного электропитания;  
        MF_POWER_ACCUMULATOR,

        // - общее обозначение несанкционированного доступа
        MF_ISOLATION,

        // - несанкционированный доступ
        EVT_ISOLATION = 68,

        // - нормализация после несанкционированного доступа  
        EVT_NORMA_ISOLATION = 71,          

        // - неисправность связи       
        MF_BAD_CONNECTION = 13,

        // - связь, установленная в результате перепаковки    
        MF_BAD_SHY,

        // - тип прибора не корректен ѕ
        MF_BAD_TYPE,

        //- дубликат адреса      
        MF_DOUBLE_ADDRESS,

        //- неизвестное устройство     
        MF_UNKNOWN_DEVICE, 

        //– отсутствие связи с ППКОП по каналу "aмерна линия";     
        MF_CONNECTION_LOST,

        //  – ошибка конфигурационных данных 
        MF_BAD_CONFIG, 

        //  – авария электропривода     
        MF_OPENING,

        //  – авария привода циклона      
        MF_CYCLONE_BAD,

        // – клапан заблокирован    
        MF_VALVE_BLOCKED,

        // – протечка воды      
        MF_WATER_LEAKING,

        //- не достаточно огнетушащего вещества    
        MF_NOT_ENOUGH_EXTINGUISHER,  

        //- недостаточный объём огнетушащего вещества     
        EVT_NOT_ENOUGH_EXTINGUISHER = 67,

        //- объём огнетушащего вещества восстановлен    
        EVT_ENOUGH_EXTINGUISHER = 70,

        // – авария привода циклона - общее обозначение    
        MF_CYCLONE_RU = 25,

        // – цилиндры не на своих местах   
        MF_CYCLONE_BALLONS,

        // – сообщения от ЛСИМ на ППКОП  
        MF_CYCLONE_LCIM,

        // – авария питания ЛСИМ от основного источника электропитания     
        MF_CYCLONE_LCIM_POWER_MAIN,

        // - авария питания ЛСИМ от резервного источника электропитания 
        MF_CYCLONE_LCIM_POWER_RESERVE, 

        //- неопознанный тип БУНС          
        MF_BUNC,

        //- недостаточное давление воды в трубопроводе      
        MF_WATER_NOT_ENOUG,  

        //- неисправен источник питания колонок     
        MF_BAK_ALL, 

        //- не управляется     
        DO_NOT_COMTROL,

        //- авария питания    
        MF_LCIM_POWER_MAIN, 

        //- авария питания блока      
        MF_LCIM_POWER_BLOK,      

        MF_NEED_SERVICING = 63,          





        //Сообщения, посылаемые с адаптера 

        // - сообщение 1 уровня о пожаре
        FIRE_1 = 0xf1,

        // - сообщение 2 уровня о пожаре
        FIRE_2 = 0xf2,

        // - сообщение 3 уровня о пожаре
        FIRE_3 = 0xf3,

        // - сообщение 0 уровня о пожаре.
        ALARM1 = 0xf4,

        // - сообщение 1 уровня о пожаре
        ALARM2 = 0xf5,

        // - сообщение 2 уровня о пожаре
        ALARM3 = 0xf6,          

        // - старт насосной станции
        BUNC_START = 0xf7,

        //Ответы на команды
        ERR_CMD = 0xA1,         

        // - Буфер команд переполнен
        ERR_CMD_BUFFER_OVERFLOW = 0xA2,

        // - Команда не во время конфигурирования 
        ERR_CMD_NOT_CFGMODE = 0xA3,       

        // - Нет регистрации
        ERR_CMD_LOGON = 0xA4,                     

        // - Ошибка адреса
        ERR_ADR = 0xA5,

        // - Несконфигурируемый адрес
        ERR_ADR_UNCONFIGURABLE = 0xA6,

        // - Отсутствие прав
        ERR_NO_RIGHT = 0xA7,

        // - Не активая
        ERR_NOT_DO = 0xA8,

        // - Не верный пароль
        ERR_PASSWORT_FAULT = 0xA9,

        // - общее состояние
        STATE = 0xB1,         

        // - объём страницы конфигурации
        STATE_CFG_VOLUME_PAGE = 0xB2,

        //  - текущие дата и время  
        CMD_CLK_DATETIME_READ = 0xB3,

        // - объём страницы журнала
        STATE_J_VOLUME_PAGE = 0xB4,

        // - состояние зоны
        STATE_ZONE = 0xB5,

        // - состояние группы
        STATE_GROUP = 0xB6,

        // - текущая страница журнала    
        STATE_J_CURRENT_PAGE = 0xB7,

        // - объём пользовательского архива
        STATE_USER_SIZE = 0xB8,

        // - необходимость опроса      
        STATE_QUERY = 0xB9,

        // - резервированный запрос общего состояния        
        REJIM_RESERVIRED_QUERY = 0xBA,
        STATE_TYPE = 0xBB,
        STATE_SN = 0xBC,

        // - сброс     
        EVT_RESET = 0xC0,

        // - прибор замаскирован   
        EVT_DEVICE_MASKED = 0xC1,

        // - выход активирован  
        EVT_OUTPUT_ACTIVE = 0xC2,

        // - выход не активирован      
        EVT_OUTPUT_NOT_ACTIVE = 0xC3,

        // - вход активирован  - пришло сообщение
        EVT_INPUT_ACTIVE = 0xC4,

        // - вход не активирован     
        EVT_INPUT_NOT_ACTIVE = 0xC5,

        // - прибор снят с маскирования     
        EVT_DEVICE_UNMASKED = 0xC6,

        // - результат сброса режима пожара      
        EVT_FIRE_RESET_RESULT = 0xC7,

        // - начало подтверждения первичного пуска      
        EVT_PRIMARY_START_CONFIRM = 0xC8,

        // - начало обратного отсчета таймера задержки запуска      
        EVT_START_COUNTDOWN = 0xC9,

        // - подтверждение оборудования        
        EVT_EQUIPMENT_CONFIRM = 0xCA,

        // - не подтверждение оборудования            
        EVT_EQUIPMENT_NO_CONFIRM = 0xCB,

        // - включен режим конфигурирования        
        EVT_CONFIG_MODE = 0xCC,

        // - коррекция даты/времени (датчик)        
        EVT_DATETIME_CORRECTION = 0xCD,

        // - включение питания   
        EVT_POWERUP_DONE = 0xCE,

        // - перевод на летнее время     
        EVT_SUMMERTIME_CORRECTION = 0xCF,

        // - требования всех АПС21ХХ подтверждены   
        EVT_AUTO_OFF = 0xD0,

        // - АУПТ переведена в автоматический режим       
        EVT_AUTO_ON = 0xD1,

        // - запуск заблокирован   
        EVT_START_BLOCKED = 0xD2,

        // - запуск разблокирован     
        EVT_START_UNBLOCKED = 0xD3,

        // - тушение произведено успешно (идет задержка - поэтому только команда)       
        EVT_EXTINGUISH_DONE = 0xD4,

        // - тушение завершено - задержка окончена автоматически
        EVT_EXTINGUISH_FAIL = 0xD5,

        // - команда запуска    
        EVT_START_COMMAND = 0xD6,

        // - не закрытие клапана    
        EVT_VALVE_NOT_CLOSED = 0xD7,

        // - открытие клапана    
        EVT_VALVE_OPENED = 0xD8,

        // - восстановление основного электропитания - далее задержка на 3 секунды      
        EVT_POWER_MIAN_RESTORE = 0xD9,

        // - восстановление дополнительного электропитания - далее задержка на 3 секунды    
        EVT_POWER_RESERVE_RESTORE = 0xDA,

        // - обращение к странице изменения пароля 1 уровня    
        EVT_LEVEL1PWD_CHANGE = 0xDB,

        // - обращение к странице изменения пароля 2 уровня    
        EVT_LEVEL2PWD_CHANGE = 0xDC,

        // - пуск зоны    
        EVT_ZONE_DO = 0xDD,

        // - снятие зоны    
        EVT_ZONE_UNDO = 0xDE,

        // - сброс режима пожар    
        EVT_FIRE_RESET_DONE = 0xDF,

        // - сброс режима неисправности     
        EVT_FAULT_RESET_DONE = 0xE0,

        // - сигнал тревоги    
        EVT_ALARM = 0xE1,

        // - отсутствует зарегистрированный пользователь   
        EVT_USER_BLOKED = 0xE2,

        // - выполнена команда снятия блокировки    
        EVT_ALARM1_DO = 0xE3,

        // - выполнена команда сброса режима тревога        
        EVT_ALARM_DO = 0xE4,

        // - выполнена команда снятия блокировки   
        EVT_USER_BLOKED_DO = 0xE5,
        EVT_MF_DO = 0xE6,
        EVT_CONNECT_SET = 0xE7,
        EVT_RESET_TEST_DONE = 0xE8,
        EVT_BUNC_FAILURE = 0xE9,
        EVT_BUNC_STOP = 0xEA,
        EVT_BUNC_FAULT = 0xEB,
        EVT_BUNC_NORMA = 0x45,
        EVT_CYCLONE_START = 0xEC,
        EVT_CYCLONE_STOP = 0xED,
        EVT_GO_POINT = 0xEE,
        EVT_USER_DO_IN = 0xEF,
        EVT_USER_DO_OUT = 0xF0,

        EVT_DELETE_FILE = 0x40,
        EVT_STATE_ZONE_Z = 0x42,
        EVT_REJIM_CHANGE = 0x41,
        DO_CONTROL = 0x48,
        PUSK_STOP = 0x49,
        EVT_LCIM_POWER_MAIN = 0x4A,
        EVT_VALVE_CLOSED  = 0x4B,

        //внутренние сообщения
        MY_NOTICE_OFFLINE = 0xFD,
        MY_NOTICE_ONLINE = 0xFE,

        NOTICE_UNKNOWN = 0xFF
    }

    public enum ZBUS_COMMANDS : byte
    {
        //0x0 Короткий опрос станции.
        CMD_SHORT_POLL = 0x00,

        //0xA Чтение типа станции и прошивки. 
        CMD_CFG_GET_TYPE = 0x0A,

        //0xD Чтение серийного номра станции. 
        CMD_CFG_GET_SN = 0x0D,

        //0x1 Чтение страницы конфигурации.
        CMD_CFG_VOLUME_PAGE_RD = 0x01,

        //0x81 Запись страницы конфигурации. 
        CMD_CFG_VOLUME_PAGE_WR = 0x81,

        //0x17 Чтение расширенных настроек станции.
        CMD_CFG_WORKER_R = 0x17,

        //0x18 Запись расширенных настроек станции.
        CMD_CFG_WORKER_W = 0x18,

        //0xC1 Включение автоматического режима работы станции.
        CMD_CFG_AUTO  = 0xC1,

        //0x8C Маскирование контроллера. Обратная команда - CMD_MASK_UNMASK.
        CMD_CFG_MASK  = 0x8C,

        //0x19 Включение/выключение резервированной связи.
        CMD_MODE_RESERV = 0x19,

        //0xC3 Ручной пуск АУПТ.
        CMD_ACT_ACTIVATE = 0xC3,

        //0x83 Ручное отключение запуска АУПТ.
        CMD_ACT_DEACTIVATE = 0x83,

        //0x1A Включение/выключение передачи событий на АРМ оператора.
        CMD_CRO_ACTIVATE = 0x1A,

        //0xC4 Маскирование устройства(входа, выхода, группы входов, группы выходов). В том числе - для подготовки группы к командам CMD_ACT_ACTIVATE|CMD_ACT_DEACTIVATE.
        CMD_MASK_MASK  = 0xC4,

        //0x84 Снятие устройства(входа, выхода, группы входов, группы выходов) с маскирования. В том числе - снятие с подготовки группы к командам CMD_ACT_ACTIVATE|CMD_ACT_DEACTIVATE.
        CMD_MASK_UNMASK  = 0x84,

        //0x85 Сброс режима "Пожар".
        CMD_RST_FIRE  = 0x85,

        //0x86 Сброс режима "Неисправность".
        CMD_RST_FAULT  = 0x86,

        //0xD0 Сброс режима "Состояние готовности".
        CMD_RST_RESET  = 0xD0,

        //0x0B Сброс режима "Тревога".
        CMD_RST_ALARM = 0x0B,

        //0x0C Сброс режима "АУПТ отключена".
        CMD_RST_CBT  = 0x0C,

        //0x0F Сброс режима "блокировка контроллера".
        CMD_RST_PULT_BLOKED = 0x0F,

        //0x88 Калибровка прибора.
        CMD_CLB_CALIBRATE  = 0x88,

        //0x8A Запись даты/времени в устройство.
        CMD_CLK_DATETIME_WRITE  = 0x8A,

        //0x06 Чтение даты/времени из устройства.
        CMD_CLK_DATETIME_READ = 0x06,

        //0x0E Чтение состояния станции.
        CMD_STATE_READ  = 0x0E,

        //0x12 Чтение состояния зоны.
        CMD_STATE_READ_ZONE  = 0x12,

        //0x13 Чтение состояния группы.
        CMD_STATE_READ_GROUP = 0x13,

        //0x07 Запрос информации - нужно ли станции опрашивать и страница для чтения .
        CMD_STATE_INFORMATION  = 0x07,

        //0x08 Чтение страницы журнала.
        CMD_J_VOLUME_PAGE_RD  = 0x08,

        //0x10 Переход на страницу журнала.
        CMD_J_VOLUME_PAGE_NUM = 0x10,

        //0x1C Управление дверями.
        CMD_DO_CONTROL  = 0x1C,

        //0x91 Включить автоматический режим АУПТ.
        CMD_AUTO_ON = 0x91,

        //0x11 Отключить автоматический режим АУПТ.
        CMD_AUTO_OFF = 0x11,

        //0x04 Запретить запуск системы.
        CMD_BLK_BLOCK = 0x04,

        //0x05 Разрешить запуск системы.
        CMD_BLK_UNBLOCK  = 0x05,

        //0x08 Включить звук.
        CMD_SOUND_ON  = 0x08,

        //0x09 Выключить звук.
        CMD_SOUND_OFF  = 0x09,

        //0x02 Включить режим обслуживания.
        CMD_CONTROL_ON  = 0x02,

        //0x03 Выключить режим обслуживания.
        CMD_CONTROL_OFF  = 0x03,

        //0x15 Управление автоматами БУНС.
        CMD_WORKER_ON = 0x15,

        //0x16 Управление автоматами БУНС.
        CMD_WORKER_OFF = 0x16,

        CMD_UNKNOWN = 0xFF
    }


}
