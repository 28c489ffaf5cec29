namespace ZBUSServer
{
    public class VarsMe
    {
        /// <summary>
        /// Дополнительные коды ошибок ZBus в SystemError
        /// </summary>
        public enum errorsZbus
        {
            HIGH_LEVEL = 2,                                         // ошибка при GetNotice
            EXCEPTION = 3,                                          // исключение в потоке
            START_FAIL = (int)CodeErrorForSendReseiv.ErrorStartZBus,     // ошибка запуска
            STOP_FAIL = (int)CodeErrorForSendReseiv.ErrorStopZBus,       // ошибка остановки
            RESPONSE = 50,                                          // ошибка чтения ответа
            LOW_LEVEL = 51                                          // ошибка при LowSend
        }
    }
}
