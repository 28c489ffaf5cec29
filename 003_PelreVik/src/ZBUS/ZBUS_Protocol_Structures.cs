namespace ZBUS
{
    /// <summary>
    /// ABONENT_ZONE follows as 2; zero, the default, names no member.
    /// </summary>
    public enum ABONENTS
    {
        ABONENT_ADDRESS = 1,
        ABONENT_ZONE
    }

    // Commands notices for "Remote Table" Emergency notifications from the Device
    public enum ADAPTER_NOTICES_RESET_FIRE
    // FIRE and ALARM (adapter controll)
    {
        /// <summary>
        /// Each value is an explicit one-byte code, so member order does not matter but the numbers
        /// do. No member is 0, so an unset value matches none.
        /// </summary>
        FIRE_1 = 0xf1,	// Сообщение 1–го уровня о пожаре ( 
        FIRE_2 = 0xf2,	// Сообщение 2-го уровня о пожаре ( 
        FIRE_3 = 0xf3,	// Сообщение 3-го уровня о пожаре ( 
        PUMP_STATION_START = 0xf7, // Старт насосной станции ( 

            EVENT_OUTPUT_ACTIVE = 0xc2,  // выход активирован ( 
            EVENT_OUTPUT_INACTIVE = 0xc3,  // выход не активирован ( 
            EVENT_INPUT_ACTIVE = 0xc4,  // вход активирован - пришло сообщение ( 
            EVENT_INPUT_INACTIVE = 0xc5,  // вход не активирован ( 
            EVENT_PRIMARY_START_CONFIRM = 0xc8,  // начало подтверждения первичного пуска ( 
            EVENT_START_COUNTDOWN = 0xc9,  // начало обратного отсчета таймера задержки запуска ( 
            EVENT_EQUIPMENT_CONFIRM = 0xca,  // подтверждение оборудования ( 
            EVENT_EQUIPMENT_CONFIRM_TIMEOUT = 0xcb,  // не подтверждение оборудования ( 
            EVENT_EXTINGUISH_DONE = 0xd4,  // тушение произведено успешно ( 
            EVENT_EXTINGUISH_FAIL = 0xd5,  //  -тушение завершено - задержка окончена автоматически ( 
            EVENT_START_COMMAND = 0xd6,  //  - команда запуска ( 
            EVENT_VALVE_NOT_CLOSED = 0xd7,  // не закрытие клапана ( 
            EVENT_VALVE_OPENED = 0xd8,  // открытие клапана ( 
            EVENT_PUMP_STATION_FAIL = 0xe9,  // авария насосной станции
            EVENT_PUMP_STATION_STOP = 0xea,  // остановка насосной станции
            EVENT_DRIVE_STARTED = 0xec,  // запуск привода
            EVENT_DRIVE_STOPPED = 0xed,  // остановка привода
            /// <summary>
            /// These two codes lie outside the 0xc2–0xf7 band used by the rest of this enum.
            /// </summary>
            EVENT_VALVE_CLOSED = 0x4b,  // закрытие клапана
            EVENT_PUSK_COMMAND_CANCEL = 0x4c  // Команда отмены пуска ( 
    }

//сообщения об аварии
    public enum ADAPTER_NOTICES_RESET_FAULT
    // FAULT and MONITORING
    { 
        /// <summary>
        /// No code here also appears in ADAPTER_NOTICES_RESET_FIRE, so one received byte matches at
        /// most one of the two enums. Check both before adding a code.
        /// </summary>
        FAULT_NOT_ACTIVE = 0x03, // не активизация ( 
        FAULT_NOT_INACTIVE = 0x04, // не деактивиз выход ( 
        FAULT_SHORT_CIRCUIT = 0x05 ,// КЗ ( 
        FAULT_OPEN_CIRCUIT = 0x06 ,// обрыв ( 
        FAULT_SHORT_OR_OPEN_CIRCUIT = 0x07 ,// КЗ или обрыв ( 
        FAULT_MAINS_POWER = 0x08,// авария осн электропитания ( 
        FAULT_EXTENDED_POWER = 0x09 ,// авария доп электропитания ( 
        FAULT_RESERVE_POWER = 0x0b ,// авария резерв электропитания ( 
        FAULT_UNAUTHORIZED_ACCESS = 0x0c ,// несанкционированный доступ ( 
        FAULT_DRIVE_CONTROL_BOX = 0x0e ,// авария коробки управления электроприводом ( 
        FAULT_CONNECTION_LOST = 0x12 ,// отсутствие связи с ППКОП по каналу "aмерна линия" ( 
        FAULT_OPENING = 0x14 ,// авария эл привода ( 
        FAULT_DRIVE_CIRCUITS = 0x15 ,// авария привода циклона ( 
        FAULT_VALVE_BLOCKED = 0x16 ,// клапан заблокирован ( 
        FAULT_WATER_LEAKING = 0x17 ,// протечка воды ( 
        FAULT_NOT_ENOUGH_EXTINGUISHER = 0x18 ,//не достаточно огнетушащего вещества ( 
        FAULT_DRIVE_FAIL = 0x19 ,// авария привода циклона ( 
        FAULT_DRIVE_BLOCKED = 0x1a ,// цилиндры заблокированы ( 
        FAULT_EXTINGUISHER_OVERFLOW = 0x1b ,// переполнение огнетушащим веществом ( 
        FAULT_MAIN_POWER_SOURCE_FAIL = 0x1c ,// неисправен источник основного питания ( 
        FAULT_RESERVE_POWER_SOURCE_FAIL = 0x1d ,// неисправен источник резервного питания ( 
        FAULT_PUMP_STATION = 0x1e ,// неисправность насосной станции ( 
        FAULT_WATER_LEVEL_ALARM = 0x1f ,// ур-ь воды слишком высокий - закрыть клапан ( 
        FAULT_AIR_PRESSURE_ALARM = 0x20 ,// давление воздуха в р/б  слишком высокое, не возможно открытие() 
        FAULT_MAINTENANCE_REQUIRED = 0x3f ,// необходимо ТО() 
        /// <summary>
        /// Restore events sit among the faults, next to the other enum's codes: 0xd9 and 0xda
        /// follow its 0xd8, and 0xeb falls between its 0xea and 0xec.
        /// </summary>
        EVENT_MAINS_POWER_RESTORE = 0xd9 ,// вест осн питания ( 
        EVENT_RESERVE_POWER_RESTORE = 0xda ,// вест доп питания ( 
        EVENT_DRENAGE_LEVEL_FAIL = 0xeb ,// низкий ур-ь сточной воды ( 
        /// <summary>
        /// A second event block, 0x43–0x47, starts just above the fault codes, which end at 0x3f.
        /// </summary>
        EVENT_NOT_ENOUGH_EXTINGUISHER = 0x43 ,//недостаточный объём огнетушащего вещества ( 
        EVENT_UNAUTHORIZED_ACCESS = 0x44 ,// попадание с ура по неавторимованному допуску() 
        EVENT_CORRECT_WATER_LEVEL = 0x45 ,// уровень воды в норме после попадания с ур-ь воды слишком высокий - закрыть клапан()  
        EVENT_FIRE_OFF_SUBSTANCE = 0x46 ,// объём огнетушащего вещества восстановлен()  
        EVENT_CLOSED_DOOR = 0x47   // закрылась дверь после события   дверь открыта  ()
    }

}
