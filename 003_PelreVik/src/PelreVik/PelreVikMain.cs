namespace PelreVik
{
    using Fenralin.Logging;
    using System;

    /// <summary>
    /// Журнал программы: все записи идут в файл через Fenralin.Logging
    /// (файлы log.001, log.002 ... в каталоге Settings.LogPath, его задает Program.Main).
    /// </summary>
    internal static class PelreVikMain
    {
        /// <summary>Первый элемент списков зон контроля: зона не задана</summary>
        public static readonly string ZeroZone = "Нет";

        /// <summary>Запись о действии пользователя или ходе работы</summary>
        public static void AddUserLogEntry(string entry)
        {
            LogEx.Add(entry);
        }

        /// <summary>Сообщение об ошибке или предупреждение</summary>
        public static void AddMessage(string message)
        {
            LogEx.Add("[MESSAGE]: " + message);
        }

        /// <summary>Исключение с указанием вызвавшего метода</summary>
        public static void AddException(Exception exc)
        {
            LogEx.AddException2(exc);
        }

        /// <summary>Исключение с поясняющим текстом</summary>
        public static void AddExceptionStr(string text, Exception exc)
        {
            LogEx.Add(String.Format("{0}[EXCEPTION]: {1} {2}", text, exc.Message, exc.StackTrace));
        }
    }
}
