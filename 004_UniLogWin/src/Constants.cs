namespace UniLib
{
    /// <summary>
    /// CycleInterval is in milliseconds. UniClient compares it with Stopwatch.ElapsedMilliseconds.
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// Интервал опроса КАУ всех групп
        /// </summary>
        public const int CycleInterval = 500;
    }
}
