namespace ZBUSServer
{
    /// <summary>
    /// Коды сообщений, которые сервер сам выдаёт в NewMessage
    /// </summary>
    public enum Command
    {
        READ_NEW = (int)ZBUS_Notices.ERR_ADR,    // команда на отсутствующий адрес
        ERR_12 = (int)ZBUS_Notices.ERR_CMD       // команда не сформирована
    }
}
