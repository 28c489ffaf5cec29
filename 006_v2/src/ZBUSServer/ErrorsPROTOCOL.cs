namespace ZBUSServer
{
    public enum ErrorsPROTOCOL
    {
        ERROR_PORT_NOT_OPEN = 258           // порт не открыт, отправка не выполнена (как в NetCom_ZBus)
    }
}
