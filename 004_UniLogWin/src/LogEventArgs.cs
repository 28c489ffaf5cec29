/*
 * Wraps one log message; Logger.Add hands each text to LogUpdated handlers in this.
 */
using System;

namespace UniLib
{
    public delegate void LogDelegate(object sender, LogEventArgs e);
    public class LogEventArgs : EventArgs
    {
        public string Message { get; private set; }

        public LogEventArgs(string aMessage)
        {
            Message = aMessage;
        }
    }
}
