namespace ZBUS
{	    
	/// <summary>
	/// Типы событий для MaptSh8 (которые заставляют MaptSh8 сохранить текущее время в Eprom).
	/// </summary>
    public enum FIRE_EVENTABLE_NOTICES_MaptSh8{
        /// <summary>
        /// NO_NOTICES is 0 implicitly, followed only by fire levels 241..243.
        /// </summary>
        NO_NOTICES,
        FIRE_1 = 0xF1,
		FIRE_2 = 0xF2,
		FIRE_3 = 0xF3
    };
}
