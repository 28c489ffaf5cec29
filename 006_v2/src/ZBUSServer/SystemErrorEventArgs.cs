using System;

namespace ZBUSServer
{
    /// <summary>
    /// Аргументы события системной ошибки (0, 0 - старт выполнен)
    /// </summary>
    public class SystemErrorEventArgs : EventArgs
    {
        private uint errorCode;
        private uint errorCodeDop;

        public SystemErrorEventArgs(uint errorCode, uint errorCodeDop)
        {
            this.errorCode = errorCode;
            this.errorCodeDop = errorCodeDop;
        }

        /// <summary>
        /// Системный код ошибки
        /// </summary>
        public uint ErrorCode { get { return errorCode; } }

        /// <summary>
        /// Дополнительный код ошибки ZBus
        /// </summary>
        public uint ErrorCodeDop { get { return errorCodeDop; } }
    }
}
