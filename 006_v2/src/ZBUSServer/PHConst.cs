using System.IO.Ports;
namespace ZBUSServer
{
    /// <summary>
    /// Все константы
    /// </summary>
    public abstract class PHConst
    {
        /// <summary>
        /// Abstract with a protected constructor, so this type is never created directly. Its
        /// members are constants and are read through the type name.
        /// </summary>
        protected PHConst()
            : base()
        {
        }

        #region log

        /// <summary>
        /// Папка для хранения логов
        /// </summary>
        public const string DEFAULT_LOG_PATH = "\\LogZBus\\";
        /// <summary>
        /// Начало имени файла лога
        /// </summary>
        public const string DEFAULT_LOG_NAME_TEMPLATE = "log";
        /// <summary>
        /// Максимальный размер файла лога в байтах
        /// </summary>
        public const int DEFAULT_LOG_MAX_LENGTH = 1048576;
        /// <summary>
        /// Сколько будет хранится логов в папке логов.
        /// </summary>
        public const int DEFAULT_LOG_MAX_FILE_COUNT = 100;
        #endregion
        #region COM


        /// <summary>
        /// With the 8N1 framing below, each byte takes 10 bits on the wire, so 9600 baud carries
        /// about 960 bytes per second, roughly 1.04 ms per byte.
        /// </summary>
        public const int Default_BaudRate = 9600;
        /// <summary>
        /// Together with 8 data bits and one stop bit, this gives the common 8N1 framing.
        /// </summary>
        public const Parity DefaultParity = Parity.None;
        public const StopBits DefaultStopBits = StopBits.One;
        public const byte DefaultDataBits = 8;
        public const Handshake Default_HandShake = Handshake.None;
        public const bool Default_RtsEnable = true;
        public const int Default_ReadTimeout = 500;
        public const int Default_WriteTimeout = 500;
        public const int DefaultPortName = 6500;
        public const int DefaultPortLName = 7500;
        public const string DefaultIPName = "10.15.33.2";
        #endregion
        #region zbus


        /// <summary>
        /// Количество попыток поиска подчиненного в оффлайне, перед выдачей сообщения об его оффлайне
        /// </summary>
        public const int ZBUS_MAX_OFFLINE_POLLINGS = 20;

        public const int ZBUS_MAX_POLL_COUNTS = 5;

        /// <summary>
        /// Таймаут ожидания байта (таймаут время в ms разделенное на 3)
        /// </summary>
        public const int ZBUS_WAIT_TIMEOUT = 333;
        /// <summary>
        /// Таймаут ожидания байта для буфера
        /// </summary>
        public const int ZBUS_BYTEGAP_TIMEOUT = 1000;

        /// <summary>
        /// Вложенность подчинения в сети . 
        /// Данная вложенность подрузамевает только собственную вложенность устройства 
        /// </summary>
        public const int ZBUS_MAX_INNER_LEVELS = 5;
        /// <summary>
        /// Максимальное количество пропусков команд после которых возвращается false,
        /// для функции SendSupervisory
        /// </summary>
        public const int ZBUS_MAX_COMMAND_SKIP = 20;
        /// <summary>
        /// Длина буферов
        /// </summary>
        public const int ZBUS_MAX_ADDRESS = 64;
        /// <summary>
        /// Длина адреса
        /// </summary>
        public const int MAX_ROUTE_ADDRESS_LENGTH = 2;
        /// <summary>
        /// Максимальное количество параметров
        /// </summary>
        public const int MAX_PARAM_LENGTH = 36;
        /// <summary>
        /// Максимальное количество байт в сообщении
        /// </summary>
        public const int MAX_BUF_LENGTH = (2 + 8 + MAX_PARAM_LENGTH);
        /// <summary>
        /// Уровень заполнения очереди при котором происходит принудительная очистки буфера
        /// </summary>
        public const double OVFW_LEVEL = 0.7;
        #endregion
        #region основные ошибки
        /// <summary>
        /// Declared as uint because 0x80070057 is above int.MaxValue. Assigning it to an int would
        /// need an unchecked cast.
        /// </summary>
        public const uint E_INVALIDARG = 0x80070057;
        #endregion
    }

}
