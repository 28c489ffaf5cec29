#pragma warning disable 1591

namespace ZBUS
{
	/// <summary>
	/// Команды по протоколу ЗЭУС-P (CRC16)
	/// </summary>
	public enum COMMANDS
	{
		/// <remarks/>
		UNKNOWN = 0, // неизвестная команда
		/// <remarks/>
		CONFIG_GET_TYPE = 10, // запрос типа, серии, сборки контроллера	
		/// <remarks/>
		CONFIG_GET_SERIAL_NUMBER	= 13, //запрос серийного номера
		/// <remarks/>
		CONFIG_GET_CONFIGURATION_PAGE	=	1, //считать страницу конфигурации контроллера
		/// <remarks/>
		CONFIG_SET_CONFIGURATION_PAGE	=	129, //записать страницу конфигурации контроллера
		/// <remarks/>
		CONFIG_GET_USER_PAGE	=			23, //считать страницу пользователя
		/// <remarks/>
		CONFIG_SET_USER_PAGE	=			24, //записать страницу пользователя
		/// <remarks/>
		CONFIG_SET_AUTOCONFIGURATION = 193, //задать конфигурацию ("очистка адресов")
		/// <remarks/>
		CONFIG_SET_CONFIGURATION_MODE	=	0x8c, //установить режим конфигурации	
		/// <remarks/>
		CONFIG_SET_SLAVE = 20, //выбор устройства
		/// <remarks/>
		CONFIG_CHANGE_RESERVE_MODE = 25, //сменить резервный источник питания
		/// <remarks/>
		ACTIV_ACTIVATE	=	195, //активировать выход
		/// <remarks/>
		ACTIV_DEACTIVATE =	0x83, //деактивировать выход	
		/// <remarks/>
		MASK_MASK	=	196, //маскировать адрес
		/// <remarks/>
		MASK_UNMASK	=	0x84, //снять маскирование адреса	
		/// <remarks/>
		RESET_FIRE	=	0x85, //сброс с таймаутом 10 сек
		/// <remarks/>
		RESET_FAULT	=	0x86, //сброс неисправности
		/// <remarks/>
		RESET_FULL = 208, //полный сброс системы
		/// <remarks/>
		RESET_ALARM = 11, //сброс тревоги		
		/// <remarks/>
		RESET_SABOTAGE	=	12, //сброс тревоги вскрытия	
		/// <remarks/>
		RESET_PANEL_LOCK = 15, //сброс блокировки матрицы или ПДП
		/// <remarks/>
		CALIB_CALIBRATE	=	0x88, //тест и калибровка	
		/// <remarks/>
		CLOCK_SET_CURRENT	=	0x8A, //установить реальное время	
		/// <remarks/>
		CLOCK_GET_CURRENT	=		6, //запросить реальное время	
		/// <remarks/>
		STATE_READ_ADDRESS	=	14, //проверка связи с адресом
		/// <remarks/>
		STATE_READ_ZONE	=		18, //считать состояние зоны
		/// <remarks/>
		STATE_READ_GROUP	=		19, //считать состояние группы
		/// <remarks/>
		STATE_INFORMATION	=		7, //информация о состоянии
		/// <remarks/>
		STATE_GET_LOG_PAGE	=		8, //страница журнала
		/// <remarks/>
		STATE_GET_LOG_CURRENT_POS	=	0x10, //текущая запись в журнале 
		/// <remarks/>
		AUTO_ON =		0x91, //включить автоматический пуск	
		/// <remarks/>
		AUTO_OFF = 17, //выключить автоматический пуск		
		/// <remarks/>
		AUTO_BLOCK	=	4, //заблокировать автоматический пуск	
		/// <remarks/>
		AUTO_UNBLOCK=		5, //разблокировать автоматический пуск
		/// <remarks/>
		SOUND_OFF	=		9, //отключить звук
		/// <remarks/>
		ALARMGROUP_SET_PROTECTION	=	2,  // поставить на охрану зоны тушения
		/// <remarks/>
		ALARMGROUP_RESET_PROTECTION	=	3, // снять с охраны зоны тушения
		/// <remarks/>
		USER_LOGIN	=		21,
		/// <remarks/>
		USER_LOGOUT	=		22
	};
}
