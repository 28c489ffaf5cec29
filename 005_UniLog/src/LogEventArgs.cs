/*
 * Event argument types and delegates for the logger: LogEventArgs carries one timestamped message
 * for LogUpdated, LogErrorEventArgs a LogEventError level for LogErrorDiskSpace.
 */
using System;

namespace Fenralin.Logging
{
    public class LogEventArgs : EventArgs
    {
        public String Message { get; private set; }

        public LogEventArgs(String aMessage)
        {
            this.Message = aMessage;
        }
    }

    public class LogErrorEventArgs : EventArgs
    {
        private readonly LogEventError _typErr;
        public LogEventError TypErr { get { return _typErr; } }

        public LogErrorEventArgs(LogEventError aMessage)
        {
            this._typErr = aMessage;
        }
    }

    public delegate void LogDelegate(Object Sender, LogEventArgs e);
    public delegate void LogErrorDelegate(Object Sender, LogErrorEventArgs e);
    // типы ошибоr
    public enum LogEventError
    {
        /// <summary>
        /// OK follows recovery after an Error, Warning and Error follow the two free-space limits,
        /// EXCEPTION follows a failure in the writer loop.
        /// </summary>
        OK = 0,
        Warning = 1,
        Error = 2,
        EXCEPTION = 3
    }
}
