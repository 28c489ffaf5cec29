namespace ZBUS
{
    public enum Zone_Type_in_ModBus
    { 
        Zone_Kontrol = 1,
        Zone_Work = 2,
        Zone_Not = 0

    }
	public enum ZEUS_ZONE_TYPE
	{
		ZEUSZONE_UNKNOWN		= 0x00,		// Тип зоны не задан
		ZEUSZONE_GUARD			= 0x01,		// Зона охраняемая
		ZEUSZONE_ALARM			= 0x02,		// Зона тревожная
		ZEUSZONE_INFORMATIONAL	= 0x03,		// Зона информационная
		ZEUSZONE_CONTROL        = 0x04,		// Зона контроля
	}

	public enum ZEUS_LOOP_TYPE
	{
		ZEUSLOOP_NOT_USED		= 0,		// Шлейф не задействован
		ZEUSLOOP_GUARD			= 1,		// Охранный
		ZEUSLOOP_ENTEREXIT		= 2,		// Проходной
		ZEUSLOOP_PASS			= 3,		// Выходного типа
		ZEUSLOOP_ALARM			= 4, 		// Шлейф тревожной сигнализации
		ZEUSLOOP_QUIET_ALARM	= 5, 		// Шлейф тихой тревожной сигнализации
		ZEUSLOOP_CONTROL		= 6,		// Шлейф контроля
		ZEUSLOOP_INFORMATION	= 7			// Информационный шлейф
	}

	public enum ZEUS_CB_TYPE
	{
		CB_100		= 0,		// ЦБ для ДПЛС версии 1.00
		CB_200		= 1,		// ЦБ для ДПЛС версии 2.00
		CB_300		= 2,		// ЦБ для ДПЛС версии 3.00
		CB_110		= 3,		// ЦБ для ДПЛС версии 1.10
		CB_220		= 4,		// ЦБ для ДПЛС версии 2.20
		CB_330		= 5,		// ЦБ для ДПЛС версии 3.30
		CB_101		= 6,		// ЦБ для ДПЛС версии 1.01
		CB_201		= 7,		// ЦБ для ДПЛС версии 2.01
		CB_301		= 8,		// ЦБ для ДПЛС версии 3.01
		CB_111		= 9,		// ЦБ для ДПЛС версии 1.11
		CB_221		= 10,		// ЦБ для ДПЛС версии 2.21
		CB_331		= 11		// ЦБ для ДПЛС версии 3.31
	}

	public enum ZEUS_KLO_TYPE
	{
		KLO_101		= 0,		// КЛО для ДПЛС версии 1.01
		KLO_202		= 1,		// КЛО для ДПЛС версии 2.02
		KLO_302		= 2,		// КЛО для ДПЛС версии 3.02
		KLO_111		= 3,		// КЛО для ДПЛС версии 1.11
		KLO_222		= 4,		// КЛО для ДПЛС версии 2.22
		KLO_332		= 5,		// КЛО для ДПЛС версии 3.32
		KLO_303		= 6,		// КЛО для ДПЛС версии 3.03
		KLO_333		= 7			// КЛО для ДПЛС версии 3.33
	}

	public enum ZEUS_PR_AM_TYPE
	{
		PR_ONE_T_ASK		= 0x01,
		PR_T_ASK			= 0x02,
		PR_T_ASK_M			= 0x04
	}

	public enum ZEUS_PR_KLO_TYPE
	{
		PR_ONE_D_CONT		= 0x13,
		PR_D_CONT			= 0x14
	}

	public enum ZEUS_PR_MAPT_TYPE
	{
		PR_ONE_T_ASK		= 0x17,
		PR_T_ASK			= 0x18,
		PR_T_ASK_SH8		= 0x19
	}

	public enum ZEUS_USER_ACCESS
	{
		ZEUS_USER_USER				= 0x01,		// Пользователь в режиме "USER"
		ZEUS_USER_PROTECTION		= 0x02,		// Пользователь в режиме "ОХРАНА"
		ZEUS_USER_SYSTEM_OPERATOR	= 0x03,		// Пользователь в режиме "СИСТЕМНЫЙ ОПЕРАТОР"
		ZEUS_USER_OPERATOR			= 0x04,		// Пользователь в режиме "ОПЕРАТОР"
		ZEUS_USER_ADMINISTRATOR     = 0x06		// Пользователь в режиме "АДМИНИСТРАТОР"
	}

	public enum ZEUS_RELAY_ALGORITHMS
	{
		NO_USE			= 15,		// Выход не используется
		PCN				= 1,
		LIGHT_ANNOUNCIATOR = 2,		// Управление световым оповещателем
		SOUND_ANNOUNCIATOR = 3,		// Управление звуковым оповещателем
		ALARM				= 4,		// По изменению тревоги в зоне
		FAULT				= 5,		// По изменению неисправности в зоне
		GUARDING_ON			= 6,		// Если зона взята на охрану
		GUARDING_OFF		= 7,		// Если зона снята с охраны
		SABOTAGE			= 8,
		INFORMATION_FAULT   = 9,
		REMOTE_CONTROL = 10	// шлейф ДУ
	}

	public enum UNITESTDEVICES
	{ 
		Ip435 = 75,
		Ip212 = 73,
		Ip101 = 72,
		A16_Ipr = 33,
        A16_Tk = 80,
        Makc_U = 88,
        A16_Uop = 34,
		A16_UOP_B = 35,
        A16_Tk_3 = 43,
        UNKNOWN = 255
	}
}
