namespace Fenralin.BaseAuthoriz
{
    /// <summary>
    /// Numbers are explicit, so reordering members keeps their meaning, but renumbering one changes
    /// how stored or received values are read.
    /// </summary>
    enum AccessEnum
    {
        NoComputerRegister = 0,             // Компьютер не зарегистрирован в системе метки времени
        ApplicationNoPermission = 1,        // Запрет к применению. Окончание срока действия лицензии
        AccessDeny = 2,                     // Доступ запрещен
        UserNoRole = 3,                     // Пользователь не имеет ролей. Доступ со значениями по умолчанию
        AccessFail = 4,
        NoConnection = 5,                   // нет соединения с сервером
        NeedRetry = 6,                      // предыдущая попытка входа окончилась неудачей. Необходимо повторить попытку входа
        MissingUpdates = 7                  // отсутствуют доступные обновления
    }
}
