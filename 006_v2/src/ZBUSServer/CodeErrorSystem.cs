namespace ZBUSServer
{
    /// <summary>
    /// The values match the Win32 error codes of the same names.
    /// </summary>
    public enum CodeErrorSystem
    {
        ERROR_SUCCESS = 0x00,
        WAIT_TIMEOUT = 0x102,               // ожидание таймаут сработало
        ERROR_IO_PENDING = 0x3E5,           // Overlapped I/O event is not in a signaled state.
    }
}
