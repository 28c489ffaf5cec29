#pragma warning disable 1591

namespace ZBUS
{

	/// <summary>
	/// Notice codes kept as plain numbers. Every value lies in 0..247, so each fits in one byte.
	/// The ranges are: faults 1..36 and 63, events 64..76, errors 161..169, state replies 177..188,
	/// events 192..240, and fire and alarm levels 241..247. Codes 37..62, 77..160, 170..176 and
	/// 189..191 have no member, so casting such a number gives an unnamed value. Names and numbers
	/// match ADAPTER_NOTICES_ZONE_BLOCKED member for member.
	/// </summary>
	public enum ADAPTER_NOTICES_ZONE_ACTIVATED
	{
		/// <remarks/>
		NO_NOTICES = 0,
		/// <remarks/>
		FAULT_INNER = 1,
		/// <remarks/>
		FAULT_USER = 2,
		/// <remarks/>
		FAULT_NOT_ACTIVE = 3,
		/// <remarks/>
		FAULT_NOT_INACTIVE = 4,
		/// <remarks/>
		FAULT_SHORT_CIRCUIT = 5,
		/// <remarks/>
		FAULT_OPEN_CIRCUIT = 6,
		/// <remarks/>
		FAULT_SHORT_OR_OPEN_CIRCUIT = 7,
		/// <remarks/>
		FAULT_MAINS_POWER = 8,
		/// <remarks/>
		FAULT_EXTENDED_POWER = 9,
		/// <remarks/>
		FAULT_CALIBRATION_OR_OPERATION = 10,
		/// <remarks/>
		FAULT_RESERVE_POWER = 11,
		/// <remarks/>
		FAULT_UNAUTHORIZED_ACCESS = 12,
		/// <remarks/>
		FAULT_BAD_CONNECTION_LINE = 13,
		/// <remarks/>
		FAULT_DRIVE_CONTROL_BOX = 14,
		/// <remarks/>
		FAULT_BAD_TYPE = 15,
		/// <remarks/>
		FAULT_DOUBLE_ADDRESS = 16,
		/// <remarks/>
		FAULT_UNKNOWN_DEVICE = 17,
		/// <remarks/>
		FAULT_CONNECTION_LOST = 18,
		/// <remarks/>
		FAULT_BAD_CONFIG = 19,
		/// <remarks/>
		FAULT_OPENING = 20,
		/// <remarks/>
		FAULT_DRIVE_CIRCUITS = 21,
		/// <remarks/>
		FAULT_VALVE_BLOCKED = 22,
		/// <remarks/>
		FAULT_WATER_LEAKING = 23,
		/// <remarks/>
		FAULT_NOT_ENOUGH_EXTINGUISHER = 24,
		/// <remarks/>
		FAULT_DRIVE_FAIL = 25,
		/// <remarks/>
		FAULT_DRIVE_BLOCKED = 26,
		/// <remarks/>
		FAULT_EXTINGUISHER_OVERFLOW = 27,
		/// <remarks/>
		FAULT_MAIN_POWER_SOURCE_FAIL = 28,
		/// <remarks/>
		FAULT_RESERVE_POWER_SOURCE_FAIL = 29,
		/// <remarks/>
		FAULT_PUMP_STATION = 30,
		/// <remarks/>
		FAULT_WATER_LEVEL_ALARM = 31,
		/// <remarks/>
		FAULT_AIR_PRESSURE_ALARM = 32,
		/// <remarks/>
		FAULT_D_CONTROL_NOT_GO = 33,
		/// <remarks/>
		FAULT_POWER_FAIL = 34,
		/// <remarks/>
		FAULT_WATER_GO = 35,
		/// <remarks/>
		FAULT_COMMON = 36,
		/// <remarks/>
		FAULT_MAINTENANCE_REQUIRED = 63,
		/// <remarks/>
		EVENT_CONFIG_ERASED = 64,
		/// <remarks/>
		EVENT_RESERVE_MODE_CHANGED = 65,
		/// <remarks/>
		EVENT_ZEUS_ZONE_CHANGED = 66,
		/// <remarks/>
		EVENT_NOT_ENOUGH_EXTINGUISHER = 67,
		/// <remarks/>
		EVENT_UNAUTHORIZED_ACCESS = 68,
		/// <remarks/>
		EVENT_CORRECT_WATER_LEVEL = 69,
		/// <remarks/>
		EVENT_FIRE_OFF_SUBSTANCE = 70,
		/// <remarks/>
		EVENT_CLOSED_DOOR = 71,
		/// <remarks/>
		EVENT_D_CONTROL_GO = 72,
		/// <remarks/>
		EVENT_PUSK_STOP = 73,
		/// <remarks/>
		EVENT_POWER_RESTORE = 74,
		/// <remarks/>
		EVENT_VALVE_CLOSED = 75,
		/// <remarks/>
		EVENT_PUSK_COMMAND_CANCEL = 76,
		/// <summary>
		/// Fire and alarm levels are written in hex, so 0xF1..0xF7 is 241..247. They are declared
		/// before the smaller decimal codes, so source order is not numeric order. Every member
		/// here has an explicit value, so moving lines changes no number.
		/// </summary>
		FIRE_1 = 0xF1,
		FIRE_2 = 0xF2,
		FIRE_3 = 0xF3,
		ALARM = 0xF4,
		ALARM_SILENT = 0xF5,
		ALARM_AGGRESSION = 0xF6,
		PUMP_STATION_START = 0xF7,
		/// <summary>
		/// Command error replies fill 161..169 with no gaps.
		/// </summary>
		ERROR_BAD_COMMAND = 161,                  // ошибка в команде
		ERROR_COMMAND_BUFFER_OVERFLOW = 162,      // переполнение командного буффера
		ERROR_BAD_MODE = 163,                     // не тот режим
		ERROR_LOGIN = 164,                        // не тот логин (вход в комнаду пользователя)
		ERROR_BAD_ADDRESS = 165,                  // не верный адрес
		ERROR_UNCONFIGURABLE_ADDRESS = 166,       // неконфигурируемый адрес, попытка использования 0.-я зона, 2.-я группа
		ERROR_UNDER_PRIVILIGIES = 167,			  // недостаточно прав для выполнения команды
		ERROR_MODE_ALREADY_SET = 168,			  // режим уже установлен (нельзя получить подтверждение режима, если режим уже установлен)
		ERROR_PAROL_SET = 169,					  // задан неверный пароль
		/// <summary>
		/// State replies run 177..188, and 189..191 stay unused before the event block at 192.
		/// </summary>
		STATE_ADDRESS = 177, //!< запрошенный адрес (проверка связи ЗЭУС 5)
		STATE_CONFIG_PAGE = 178, //!< конфигурация станции
		STATE_DATETIME = 179, //!< дата и время
		STATE_LOG_PAGE = 180, //!< страница журнала
		STATE_ZONE = 181, //!< результат запроса состояния зоны
		STATE_GROUP = 182, //!< результат запроса состояния группы
		STATE_LOG = 183, //!< текущая запись в журнале
		STATE_USER_PAGE = 184, //!< страница пользователя
		STATE_QUERY = 185, //!< состояние станции
		GET_REJIM_CHANGE = 186, //!< возвращение в федеральный режим
		STATE_TYPE = 187, //!< тип, номер исполнения и сборка контроллера
		STATE_SERIAL_NUMBER =		188, //!< серийный номер контроллера
		/// <summary>
		/// Events run 192..240 without gaps. EVENT_USER_LOGOUT = 240 is 0xF0, directly below FIRE_1
		/// = 0xF1, so this block cannot grow upward without meeting the fire codes.
		/// </summary>
		EVENT_RESET =		192, //!< сброс станции
		EVENT_MASK_SET =		193, //!< маскирование адреса
		EVENT_OUTPUT_ACTIVE =		194, //!< включение выхода
		EVENT_OUTPUT_INACTIVE =		195, //!< выключение выхода
		EVENT_INPUT_ACTIVE =		196, //!< замыкание шлейфа
		EVENT_INPUT_INACTIVE =		197, //!< размыкание шлейфа
		EVENT_MASK_CLEAR =		198, //!< снятие маскирования адреса
		EVENT_FIRE_RESET_RESULT =	199, //!< результат нажатия кнопки "Сброс"
		EVENT_PRIMARY_START_CONFIRM =	200, //!< команда пуска испытания
		EVENT_START_COUNTDOWN =	201, //!< отсчёт 30 секунд перед пуском
		EVENT_EQUIPMENT_CONFIRM =	202, //!< подтверждение гашения более чем в одной зоне
		EVENT_EQUIPMENT_CONFIRM_TIMEOUT =	203, //!< подтверждение гашения не получено (по истчении таймаута)
		EVENT_CONFIG_MODE_SET =	204, //!< установка режима конфигурирования
		EVENT_DATETIME_CHANGED =	205, //!< изменение даты и времени
		EVENT_INITIALIZATION_DONE =	206, //!< инициализация выполнена
		EVENT_AUTOSUMMER_CHANGED =		207, //!< изменение автоматики УОП
		EVENT_AUTOSTART_OFF =	208, //!< отключение автоматического пуска
		EVENT_AUTOSTART_ON = 209, //!< включение автоматического пуска
		EVENT_AUTOSTART_BLOCKED=	210, //!< блокирование автоматического привода
		EVENT_AUTOSTART_UNBLOCKED =	211, //!< деблокирование автоматического привода
		EVENT_EXTINGUISH_DONE =	212, //!< тушение объекта, привод заблокирован
		EVENT_EXTINGUISH_FAIL = 213, //!< взять объект - невозможно
		EVENT_START_COMMAND =	214, //!< передача команды пуска с ПЦН
		EVENT_VALVE_NOT_CLOSED	=	215, //!< вентиль не закрыт шлейфом
		EVENT_VALVE_OPENED	=		216, //!< вентиль вскрыт (шлейф вышел из закрытого)
		EVENT_MAINS_POWER_RESTORE	=	217, //!< восстановление питания
		EVENT_RESERVE_POWER_RESTORE	=	218, //!< переход на резервное питание
		EVENT_FIRST_LEVEL_PASSWORD_CHANGED = 219,	//!< изменение пароля уровня привилегий 1
		EVENT_SECOND_LEVEL_PASSWORD_CHANGED = 220, //!< изменение пароля уровня привилегий 2
		EVENT_PROTECTION_SET	=	221, //!< постановка шлейфа на охрану
		EVENT_PROTECTION_RESET	=	222, //!< снятие шлейфа с охраны
		EVENT_FIRE_RESET	=		223, //!< сброс группы зон (шлейфов)
		EVENT_FAULT_RESET	=		224, //!< сброс неисправностей
		EVENT_SABOTAGE	=			225, //!< вскрытие крышки (матрицы, пдп)
		EVENT_PANEL_LOCKED	=		226, //!< блокировка ПДП
		EVENT_ALARM_RESET_RESULT= 227, //!< результат нажатия кнопки "Сброс тревоги"
		EVENT_SABOTAGE_RESET_RESULT = 228, //!< результат нажатия кнопки "Сброс вскрытия"
		EVENT_PANEL_LOCK_RESET_RESULT= 229, //!< результат нажатия кнопки "Сброс блокировки"
		EVENT_FAULT_RESET_RESULT= 230, //!< результат нажатия кнопки "Сброс неисправности"
		EVENT_CONNECTION_RESTORE =	231, //!< связь с оборудованием восстановлена
		EVENT_TEST_STARTED		= 232, //!< тестовый пуск
		EVENT_PUMP_STATION_FAIL = 233, //!< неисправность НС
		EVENT_PUMP_STATION_STOP = 234, //!< ПС остановлена
		EVENT_DRENAGE_LEVEL_FAIL = 235, //!< неисправность дренажа
		EVENT_DRIVE_STARTED = 236, //!< привод включился
		EVENT_DRIVE_STOPPED = 237, //!< привод выключился
		EVENT_CONTROL_POINT_PASS = 238, //!< аппарат контроля точки прошёл
		EVENT_USER_LOGIN = 239,			//!< пользователь вошёл в систему
		EVENT_USER_LOGOUT = 240 //!< пользователь вышел из системы
	};

}
