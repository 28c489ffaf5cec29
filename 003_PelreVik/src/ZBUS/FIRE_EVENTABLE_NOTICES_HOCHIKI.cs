namespace ZBUS
{	    
	/// <summary>
	/// Типы событий для HOCHIKI (которые заставляют HOCHIKI сохранить текущее время в Eprom).
	/// </summary>
    public enum FIRE_EVENTABLE_NOTICES_HOCHIKI{
        /// <summary>
        /// There is no member for 0, so the default value of this enum has no name.
        /// </summary>
        FIRE_1 = 0xF1,
		FIRE_2 = 0xF2,
		FIRE_3 = 0xF3,
    };
}
