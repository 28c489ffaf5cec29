/*
 * Handler signature for log events, taking the sender and LogEventArgs.
 */
namespace ZBUSServer
{
    public delegate void LogDelegate(object Sender, LogEventArgs e);
}
