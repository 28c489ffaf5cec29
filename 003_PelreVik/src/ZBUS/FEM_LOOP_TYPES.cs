namespace ZBUS
{
    /// <summary>
	/// Типы ШС для мозгов ФЭМ
	/// </summary>    
    public enum FEM_LOOP_TYPES
    {
        /// <remarks/>
        LT_UNPROGRAMMABLE = 0,
        /// <remarks/>
        LT_FIRE_ALARM =	1, //пожарное оповещение
        /// <remarks/>    
        LT_AUTO_CONTROL	= 2, //автоматическое пожаротушение
        /// <remarks/>    
        LT_USER	= 3, //ШС пользователя
        /// <remarks/>    
        LT_VALVE =		4, //ШС вентиля
        /// <remarks/>    
        LT_GAS_EXTINGUISH =	5, //ШС газового пожаротушения
        /// <remarks/>    
        LT_WATER_EXTINGUISH=6, //ШС водяного пожаротушения
        /// <remarks/>    
        LT_EQUIPMENT =		7,	//ШС матрицы или проходного датчика
        /// <remarks/>    
        LT_USER_ALARM =	8, //ШС пользовательской проходной
        /// <remarks/>    
        LT_NOTIFY_FIRE =	9, //ШС включения свето-звуковой сигнализации
        /// <remarks/>    
        LT_NOTIFY_GOAWAY = 10, //ШС включения светового оповещения
        /// <remarks/>    
        LT_NOTIFY_NOENTER = 11, //ШС включения светового запрета входа
        /// <remarks/>    
        LT_NOTIFY_AUTO_OFF = 12, //ШС выключения автоматического режима
        /// <remarks/>    
        LT_START	=		13, //ШС взлома объекта
        /// <remarks/>    
        LT_START_USER =	14, //ШС Пользовательский взлом
        /// <remarks/>    
        LT_24V	=			16	//ШС запуска системы пожаротушения в автоматическом режиме
    };
}
