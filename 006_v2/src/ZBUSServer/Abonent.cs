namespace ZBUSServer
{
    /// <summary>
    /// Абонент получатель команды (см. ZBUS_CommandReseiver)
    /// </summary>
    public enum Abonent
    {
        PRIMARY = (int)ZBUS_CommandReseiver.ABONENT_ADDRESS,    // на адрес
        SEKOND = (int)ZBUS_CommandReseiver.ABONENT_ZONE         // на зону
    }
}
