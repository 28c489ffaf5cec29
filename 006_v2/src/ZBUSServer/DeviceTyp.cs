namespace ZBUSServer
{
    /// <summary>
    /// The codes are sparse, with no member for 0x04, 0x08, 0x09, 0x0F, 0x11 or 0x12. A byte cast
    /// to this type can therefore hold an unnamed value, and Enum.IsDefined tells the two cases
    /// apart.
    /// </summary>
    public enum DeviceTyp
    {
        /// <summary>
        /// Zero is also the default of the type, so an unset field reads as TYPE_UNKNOWN.
        /// </summary>
        TYPE_UNKNOWN = 0x00,            //  неопр.
        PANEL_FIRE_ALARM = 0x01,        //  пож.сигн.
        PANEL_FIRE_ALARM_EXTINGUISH     = 0x02, //  пож.сигн.с управлением пусками
        DEV_INTRUSION_MODULE            = 0x03,
        PANEL_INTRUSION_ALARM = 0x05,   //  миг.
        DEV_FIRE_LC = 0x06,             //  пож.шлейф
        DEV_REMOTE_DIAGRAM              = 0x07,
        PANEL_VOICE_ALARM               = 0x0A,
        ROUTE_FIRE                      = 0x0B, //  ретранслятор ПЖ
        DEV_PUMP_CONTROL_BLOCK_6        = 0x0C, //  Ун. Побудит. Черных and(или) взрыв-опасных сигналов Лето-ВС6 "Выход"
        DEV_INTRUSION_RELAY_8= 0x0D,    // Лето-ВС8-Р
        DEV_GAS_SECTION                 = 0x0E, //  ун. авт. газ. пуск
        DEV_INTRUSION_LC = 0x10,        // Лето_ЛКМ
        DEV_WATER_SECTION               = 0x13, //  ун. авт. вод. пуск
        DEV_FOAM_SECTION                = 0x14, //  ун. авт. (?) пуск
        DEV_INTRUSION_CONSOLE           = 0x15, //  пульт конт. состояния сигн
        PANEL_PDP8                      = 0x16,
        DEV_STORY_SECTION               = 0x17, //Ун. Автомат. Хладон пуск
        DEV_GAS_AUTO_SECTION            = 0x18, //Ун. Автомат. Газовый пуск
        DEV_PUMP_CONTROL_BLOCK_3= 0x19, //  Ун. Побудит. Черных and(или) взрыв-опасных сигналов Лето-ПС3 "Выход"
        DEV_OUTPUT_VOLTAGE              = 0x1A, //  Ун. Выход. Выход. Напряж
        DEV_OUTPUT_RELAY                = 0x1B, //  Ун. Выход. Выход. Реле
        DEV_INPUT = 0x1C,               // Лето-ВХ
        DEV_INTRUSION_RELAY_4= 0x1D,    // Лето_ВС4_Р
    }
}
