namespace ZBUSServer
{
    /// <summary>
    /// Состояние сервера после ответа устройства (биты те же, что у PelreVik.SERVER_STATUS)
    /// </summary>
    public enum SERVER_STATUS : uint
    {
        CONNECTION_LOST = 1,            // потеря связи
        BAD_ARGUMENT = 2,               // неверный адрес
        BAD_COMMAND = 4,                // неверная команда
        ERROR_CONFIGURATION_MODE = 8,   // неверный режим
        ERROR_AUTHORIZE = 16,           // ошибка авторизации
        ERROR_PERMISSION_DENIED = 32    // недостаточно прав
    }
}
