#pragma warning disable 1591

namespace ZBUS
{
    /// <summary>
    /// Типы событий ИСПОЛНИТЕЛЬНОГО УСТРОЙСТВА (которые заставляют ИСПОЛНИТЕЛЬНОЕ УСТРОЙСТВО сохранить текущее состояние станции в ROM).
    /// См. 5.5.5.
    /// </summary>
    public enum FIRE_EVENTABLE_NOTICES_OUT {        
		/// <summary>
		/// Holds every member of FIRE_EVENTABLE_NOTICES_IN, plus the drive, pump station and
		/// common-fault codes. NO_NOTICES is implicitly 0.
		/// </summary>
		NO_NOTICES,

        FAULT_USER = 2, //обрыв, замыкание шлейфа
        FAULT_NOT_ACTIVE,
        FAULT_NOT_INACTIVE,
        FAULT_SHORT_CIRCUIT, //замыкание шлейфа
        FAULT_OPEN_CIRCUIT, //обрыв шлейфа
        FAULT_SHORT_OR_OPEN_CIRCUIT,
        FAULT_MAINS_POWER = 8, //потеря основного источника питания
        FAULT_EXTENDED_POWER, //неисправность подключаемого устройства
        FAULT_RESERVE_POWER = 11, //потеря резервного источника питания
        FAULT_UNAUTHORIZED_ACCESS, //несанкционированный доступ
        FAULT_DRIVE_CONTROL_BOX = 14, //неисправность выносного пульта управления

        /// <summary>
        /// Explicit 20, then the run counts up from FAULT_DRIVE_CIRCUITS 21 and FAULT_VALVE_BLOCKED
        /// 22 to FAULT_EXTINGUISHER_OVERFLOW 27. Inserting a line here shifts those codes.
        /// </summary>
        FAULT_OPENING = 20, //неисправности при вскрытии объекта
        FAULT_DRIVE_CIRCUITS, //неисправность шлейфов переключателей состояния привода
        FAULT_VALVE_BLOCKED, //ложное срабатывание (корректное закрытие) вентиля
        FAULT_WATER_LEAKING,
        FAULT_NOT_ENOUGH_EXTINGUISHER, //критически малое кол-во средств гашения
		FAULT_DRIVE_FAIL,
		FAULT_DRIVE_BLOCKED, //привод заблокирован
		FAULT_EXTINGUISHER_OVERFLOW,
		FAULT_COMMON = 36, //авария одного из модулей "СВР-Еx-01","ЗЭУС-ББ-СН-8"
        
		FIRE_1 = 0xF1,
		FIRE_2 = 0xF2,   
		FIRE_3 = 0xF3,	
		/// <summary>
		/// 0xF7 is 247. Codes 0xF4..0xF6 are not in this set.
		/// </summary>
		PUMP_STATION_START = 0xF7,

		EVENT_OUTPUT_ACTIVE = 194, //включение выхода
		EVENT_OUTPUT_INACTIVE, //выключение выхода
		EVENT_INPUT_ACTIVE, //замыкание шлейфа
		EVENT_INPUT_INACTIVE, //размыкание шлейфа
		EVENT_PRIMARY_START_CONFIRM = 200, //команда пуска испытания
		EVENT_START_COUNTDOWN, //отсчёт 30 секунд перед пуском
		EVENT_EQUIPMENT_CONFIRM, //подтверждение гашения более чем в одной зоне
		EVENT_EQUIPMENT_CONFIRM_TIMEOUT, //подтверждение гашения не получено (по истчении таймаута)
		
		EVENT_AUTOSTART_OFF = 208, //!< отключение автоматического пуска
		EVENT_AUTOSTART_ON, //!< включение автоматического пуска
		EVENT_AUTOSTART_BLOCKED, //!< блокирование автоматического пуска
		EVENT_AUTOSTART_UNBLOCKED, //!< деблокирование автоматического пуска
		EVENT_EXTINGUISH_DONE, //!< тушение объекта, привод заблокирован
		EVENT_EXTINGUISH_FAIL, //!< взять объект - невозможно
		EVENT_START_COMMAND, //!< передача команды пуска с ПЦН

		EVENT_VALVE_NOT_CLOSED, //!< вентиль не закрыт шлейфом
		EVENT_VALVE_OPENED, //!< вентиль вскрыт (шлейф вышел из закрытого)
		EVENT_MAINS_POWER_RESTORE, //!< восстановление питания	

		/// <summary>
		/// Explicit 233 restarts after 217, and the next four follow as 234..237.
		/// </summary>
		EVENT_PUMP_STATION_FAIL = 233, //!< неисправность НС
		EVENT_PUMP_STATION_STOP, //!< ПС остановлена
		EVENT_DRENAGE_LEVEL_FAIL, //!< неисправность дренажа
		EVENT_DRIVE_STARTED, //!< привод включился
		EVENT_DRIVE_STOPPED, //!< привод выключился

		/// <summary>
		/// Must stay explicit, because after 237 an unnumbered member would get 238.
		/// EVENT_PUSK_COMMAND_CANCEL is 76.
		/// </summary>
		EVENT_VALVE_CLOSED = 75, //cостояние вентиля относительно точки контроля
		EVENT_PUSK_COMMAND_CANCEL = 76 //отмена команды пуска (получена от проходных датчиков)
    };
}
