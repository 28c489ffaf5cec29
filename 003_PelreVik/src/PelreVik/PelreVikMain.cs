namespace PelreVik
{
    using Fenralin.Logging;
    using PelreVik.Properties;
    using System;
    using System.IO;

    /// <summary>
    /// Журнал программы: все записи идут в файл через Fenralin.Logging,
    /// в каталог Settings.LogPath (файлы log.001, log.002 ...).
    /// </summary>
    internal static class PelreVikMain
    {
        /// <summary>Первый элемент списков зон контроля: зона не задана</summary>
        public static readonly string ZeroZone = "Нет";

        static PelreVikMain()
        {
            Log.SetWorkDir(Settings.Default.LogPath + Path.DirectorySeparatorChar);
            Log.SetmaxFile((int)Settings.Default.LogFilesCount);
            Log.SetMAX_LOG_SIZE((int)(Settings.Default.LogFileSize * 1024));
        }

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
