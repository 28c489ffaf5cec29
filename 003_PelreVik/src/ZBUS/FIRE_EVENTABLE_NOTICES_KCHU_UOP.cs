namespace ZBUS
{
	/// <summary>
	/// Типы событий для КЧУ и УОП (которые заставляют их сохранить текущее время в Eprom).
	/// </summary>
    public enum FIRE_EVENTABLE_NOTICES_KCHU_UOP {
        NO_NOTICES = 0,
        FIRE_1 = 0xF1,
		FIRE_2 = 0xF2,
		FIRE_3 = 0xF3,
        EVENT_INPUT_ACTIVE = 196,
        EVENT_INPUT_INACTIVE,
        /// <summary>
        /// The explicit 194 restarts below 197; without it this would be 198. EVENT_OUTPUT_INACTIVE
        /// follows as 195.
        /// </summary>
        EVENT_OUTPUT_ACTIVE = 194,
        EVENT_OUTPUT_INACTIVE
    };
}
