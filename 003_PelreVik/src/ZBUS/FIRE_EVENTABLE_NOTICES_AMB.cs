namespace ZBUS
{
    /// <summary>
    /// Типы событий для АМБ (которые заставляют АМБ сохранить текущее время в Eprom).
    /// </summary>
    public enum FIRE_EVENTABLE_NOTICES_AMB{
        /// <summary>
        /// Only zero and the three fire levels 241..243 are in this set.
        /// </summary>
        NO_NOTICES = 0,
        FIRE_1 = 0xF1,
		FIRE_2 = 0xF2,
		FIRE_3 = 0xF3
    };
}
