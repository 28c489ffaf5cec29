/*
 * Collects text messages from any thread, stamps each with the time and appends them to numbered
 * log files in a working directory. All file writing happens on one background thread. Static Add
 * creates the singleton on first use, subscribes its handler to LogUpdated and starts that thread.
 * Raising LogUpdated puts the message into whichever of two queues is currently the input. Once a
 * second the thread drains the other queue and hands batches to AddToFile, which picks the current
 * file (rotating on size), checks free disk space and raises LogErrorDiskSpace as thresholds are
 * crossed.
 */
#define TRACE

using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Threading;
using System.Diagnostics;
using System.Collections;

namespace Fenralin.Logging
{
    public class Log
    {
        /// <summary>
        /// Paths are built by plain string concatenation with _pathString, so the directory needs a
        /// trailing separator for the files to land inside it.
        /// </summary>
        private static string _workDir = "";
        private static string _pathString = "log.001";
        /// <summary>
        /// Size in bytes at which the current file counts as full and writing moves on to the next
        /// number.
        /// </summary>
        private static int MAX_LOG_SIZE = 1000000;
        /// <summary>
        /// Highest file number used in rotation; after it, numbering wraps back to 001.
        /// </summary>
        private static int maxQuantInit = 999;
        /// <summary>
        /// Free-space thresholds in bytes: below the first a warning is raised once, below the
        /// second an error is raised once and file writes stop.
        /// </summary>
        const int WARNING_LOG_SIZE = 500000;
        const int ERROR_LOG_SIZE = 100000;


        /// <summary>
        /// Starts as true, so AddInfo writes until the setter turns it off.
        /// </summary>
        private static bool _isDebugging = true;
        /// <summary>
        /// Stays null unless SetWorkDir resolves a drive; while null, AddToFile skips every
        /// disk-space check.
        /// </summary>
        private static DriveInfo disk = null;

        /// <summary>
        /// Set on low space or on an exception in the writer thread; while true, AddToFile drops
        /// normal messages.
        /// </summary>
        private static bool flagErrorLog = false;
        private static bool flagWarningLog = false;

        public static event LogDelegate LogUpdated;
        public static event LogErrorDelegate LogErrorDiskSpace;

        public static bool IsDebugging
        {
            set
            {
                _isDebugging = value;
            }
        }

        public static bool FlagErrorLog
        {
            get { return flagErrorLog; }
        }

        public static bool FlagWarningLog
        {
            get { return flagWarningLog; }
        }

        /// <summary>
        /// False until the first IterFileName call, which then resolves the starting file from
        /// files already on disk.
        /// </summary>
        private Boolean usualCall;
        private Queue _logQueue1;
        private Queue _logQueue2;
        /// <summary>
        /// True means producers enqueue into _logQueue1 while the writer thread drains _logQueue2;
        /// the writer flips it after each drain.
        /// </summary>
        private Boolean _isQueue1Writing;
        private Thread _logThread;

        /// <summary>
        /// Single instance created lazily under _initLock by the static Add.
        /// </summary>
        private static Log _log;

        private Log()
        {
        }

        /// <summary>
        /// Creates the directory if needed, stores it and looks up the drive holding it for the
        /// free-space checks.
        /// </summary>
        public static void SetWorkDir(String aDir)
        {
            if (!Directory.Exists(aDir))
            {
                Directory.CreateDirectory(aDir);
            }
            _workDir = aDir;

            // Определение диска, на котором находится рабочий каталог
            try
            {
                // The root of the directory's path is matched by full name against each drive's
                // root directory.
                FileInfo fi = new FileInfo(aDir);
                DirectoryInfo di = fi.Directory.Root;
                DriveInfo[] drive = DriveInfo.GetDrives();
                int i = 0;
                foreach (DriveInfo d in drive)
                {
                    if (d.RootDirectory.FullName.CompareTo(di.FullName) == 0)
                        break;
                    ++i;
                }
                // If no drive matches, i equals the array length, the indexing throws and the
                // empty catch leaves disk as it was.
                disk = drive[i];
            }
            catch (Exception)
            {

            }
        }

        public static string GetWorkDir()
        {
            return _workDir;
        }

        public static void SetMAX_LOG_SIZE(int size)
        {
            MAX_LOG_SIZE = size;
        }

        public static void SetmaxFile(int maxFile)
        {
            maxQuantInit = maxFile;
        }

       public static void SetPathNameFile(String name)
       {
           // A base name such as "app" becomes "app.001", the first file of the rotation.
           _pathString = name + ".001";
       }

        /// <summary>
        /// Только в режиме отладки
        /// </summary>
        /// <param name="aObjectToLog">Объект, информацию о котором запросить у него самого</param>
        public static void AddInfo(Object aObjectToLog)
        {
            // Messages go through the same path as Add, only gated by the debugging flag.
            if (_isDebugging)
            {
                Add(aObjectToLog);
            }
        }

        /// <summary>
        /// Только в режиме отладки
        /// </summary>
        /// <param name="aStringToLog">Строка для записи в лог</param>
        public static void AddInfo(String aStringToLog)
        {
            if (_isDebugging)
            {
                Add(aStringToLog);
            }
        }

        public static void Add(Object aObjectToLog)
        {
            // A null object is logged as the text "null reference" instead of failing.
            if (aObjectToLog != null)
            {
                Add(aObjectToLog.ToString());
            }
            else
            {
                Add("null reference");
            }
        }

        // возвращает полное имя файла последней записи для формирования PathString
        // передается максимальное количество файлов в ротации
        private String GetFileNameOfLastRecord(Int32 maxQuant, Boolean Correct)
        {
            // Splits _pathString at its last dot; for "app.log.001" the name part is "app.log" and
            // the extension "001".
            String fileName = "";
            String fileExtent = "";
            int quant = _pathString.Split('.').Length;
            for (int i = 0; i < quant - 1; i++)
            {
                if (i > 0) fileName += ".";
                fileName += _pathString.Split('.')[i];
            }
            fileExtent = _pathString.Split('.')[quant - 1];
            String PathString;
            try
            {
                // Scans name.001 up to name.NNN and keeps the number with the newest write time;
                // for example, if .001 and .002 exist and .002 is newer, the result is
                // "app.log.002". If no file exists, index stays 1.
                DateTime newestTime = DateTime.MinValue;
                int index = 1;
                for (int i = 1; i <= maxQuant; i++)
                {
                    String zeroStr = i.ToString().PadLeft(3, '0');
                    if (File.Exists(_workDir + fileName + "." + zeroStr))
                    {
                        FileInfo fi = new FileInfo(_workDir + fileName + "." + zeroStr);
                        if (newestTime < fi.LastWriteTime)
                        {
                            newestTime = fi.LastWriteTime;
                            index = i;
                        }
                        // A file dated in the future would win every later scan, so its time is
                        // reset to one second ago. The note goes through Add and is queued like
                        // any other message.
                        if (Correct && (fi.LastWriteTime > DateTime.Now))
                        {
                            Add("Wrong file \"" + fileName + "." + zeroStr + "\" attributes were corrected to current date, which is set on FENRALIN server.");
                            try
                            {
                                fi.LastWriteTime = DateTime.Now.AddSeconds(-1);
                            }
                            catch (Exception e)
                            {
                                Add("Error while changing attribute LastWriteTime for file \"" + fileName + "." + zeroStr + "\". Permission denied.\n" + e);
                            }
                        }
                    }
                }
                fileExtent = index.ToString().PadLeft(3, '0');
                PathString = fileName + "." + fileExtent;
            }
            catch
            {
                // Any exception during the scan leaves the current name in use.
                PathString = _pathString;
            }
            return PathString;
        }

        // "итерация" имени файла (вычисление нового)
        private void IterFileName()
        {
            String fileName = "";
            String fileExtent = "";

            Int32 quant = 0;                    // счетчик дополнительных файлов
            Int32 maxQuant = maxQuantInit;      // количество дополнительных файлов для ротации
            // The first call picks up the newest existing file without correcting timestamps, so
            // logging continues in the file used before.
            if (!usualCall)
            {
                //определяем _pathString
                usualCall = true;
                _pathString = GetFileNameOfLastRecord(maxQuant, false);
            }
            if (File.Exists(_workDir + _pathString))
            {
                FileInfo fi = new FileInfo(_workDir + _pathString);
                Int32 fSize = (int)fi.Length;
                // Rotation is considered only once the current file reaches MAX_LOG_SIZE; smaller
                // files are appended to as they are.
                if (fSize >= MAX_LOG_SIZE)
                {
                    fileExtent = fi.Extension;
                    fileName = Path.GetFileNameWithoutExtension(fi.Name);
                    try
                    {
                        // дополнительные файлы : находим самый свежий по времени записи
                        _pathString = GetFileNameOfLastRecord(maxQuant, true);

                        // The number is read back from the newest file's extension, for example
                        // "002" trimmed to "2" gives 2.
                        quant = Int32.Parse(_pathString.Split('.')[_pathString.Split('.').Length - 1].TrimStart('0'));

                        fileExtent = (quant).ToString().PadLeft(3, '0');

                        fi = new FileInfo(_workDir + fileName + "." + fileExtent);
                        // If that file is full too, the number advances, wrapping from maxQuant to
                        // 1. With maxQuant 3, a full .003 leads to .001, which is deleted so the
                        // new file starts empty.
                        if (((int)fi.Length) >= MAX_LOG_SIZE)
                        {
                            //переходим к следующему файлу
                            if (quant == maxQuant)
                                quant = 0;
                            fileExtent = (++quant).ToString().PadLeft(3, '0');
                            if (File.Exists(_workDir + fileName + "." + fileExtent))
                            {
                                File.Delete(_workDir + fileName + "." + fileExtent);
                            }
                        }
                    }
                    catch
                    {
                        // If parsing or file access throws, writing falls back to file 001.
                        fileExtent = "001";
                    }
                    // The name part comes from the file name alone, without any directory from
                    // _pathString.
                    _pathString = fileName + "." + fileExtent;
                }
            }
        }

        private void Log_LogUpdated(object sender, LogEventArgs e)
        {
            //Фильтрация запрещенных символов ASCII таблицы в диапазоне 128 - 159.
            Encoding enc = Encoding.GetEncoding("windows-1251");

            // The round trip through the single-byte code page replaces characters that page
            // cannot encode before the text is queued.
            byte[] bytes = enc.GetBytes(e.Message);

            String msg = enc.GetString(bytes);
            // Writes into the queue that the writer thread is not currently draining, under that
            // queue's SyncRoot lock.
            if (_isQueue1Writing)
            {
                lock (_logQueue1.SyncRoot)
                {
                    _logQueue1.Enqueue(msg);
                }
            }
            else
            {
                lock (_logQueue2.SyncRoot)
                {
                    _logQueue2.Enqueue(msg);
                }
            }
        }

        // чтение данных из очередей и запись в файл
        private void ReadFromInputBuffer()
        {
            // Runs for the life of the process on a background thread, so it does not keep the
            // application alive.
            while (true)
            {
                try
                {
                    int step = 0;
                    String portion = "";
                    if (_isQueue1Writing)
                    {
                        lock (_logQueue2.SyncRoot)
                        {
                            while (_logQueue2.Count > 0)
                            {
                                // Each message is wrapped as newline, text, carriage return; the
                                // batch becomes one file write.
                                portion += "\n" + _logQueue2.Dequeue().ToString() + "\r";
                                ++step;
                                // Every six messages the batch is flushed to disk with a 10 ms
                                // pause, so a long queue is written in pieces while the lock is
                                // held.
                                if (step > 5)
                                {
                                    if (portion.Length > 0) AddToFile(portion);
                                    portion = "";
                                    System.Threading.Thread.Sleep(10);
                                    step = 0;
                                }
                            }
                        }                        
                        // After draining, producers switch to the queue just emptied and the next
                        // cycle drains the one that was filling.
                        _isQueue1Writing = false;
                    }
                    else
                    {
                         lock (_logQueue1.SyncRoot)
                        {
                            while (_logQueue1.Count > 0)
                            {
                                portion += "\n" + _logQueue1.Dequeue().ToString() + "\r";
                                ++step;
                                if (step > 5)
                                {
                                    if (portion.Length > 0) AddToFile(portion);
                                    portion = "";
                                    System.Threading.Thread.Sleep(10);
                                    step = 0;
                                }
                            }
                        }                         
                        _isQueue1Writing = true;
                    }                
                    // Writes what is left of the batch, for example the last four of ten messages.
                    if (portion.Length > 0) AddToFile(portion);                    
                }
                catch (Exception exc)
                {
                    // With a known drive, an exception blocks normal writes until AddToFile sees
                    // at least 1000000 bytes free and clears the flag.
                    if (disk != null) flagErrorLog = true;

                    try
                    {
                        lock (lockAddFile)
                        {
                            AddToFileInner(string.Format("Excrption----Event-----TCP---------ReadFromInputBuffer {0} ", exc.ToString()));
                        }
                        if (LogErrorDiskSpace != null)
                            LogErrorDiskSpace(null, new LogErrorEventArgs(LogEventError.EXCEPTION));
                    }
                    catch (Exception) { }
                }

                // Messages therefore reach the file with up to about a second of delay.
                Thread.Sleep(1000);        //периодичность проверки
            }
        }

        private static readonly object _initLock = new object();
        private static void Add(string aLogMessage)
        {
            // The lock covers only the lazy creation, so exactly one instance, subscription and
            // thread are set up; raising the event happens outside it.
            lock (_initLock)
            if (_log == null)
            {
                _log = new Log();
                _log.lockAddFile = new object();
                _log._logQueue1 = new Queue();
                _log._logQueue2 = new Queue();
                LogUpdated += new LogDelegate(_log.Log_LogUpdated);
                _log._isQueue1Writing = true;
                _log._logThread = new Thread(new ThreadStart(_log.ReadFromInputBuffer));
                _log._logThread.IsBackground = true;
                _log._logThread.Name = "LogThread";
                _log._logThread.Start();
            }

            if (LogUpdated != null)
            {
                // Prefixes long time and unpadded milliseconds; at 14:03:07 and 5 ms the prefix is
                // "14:03:07.5 ".
                LogUpdated(null, new LogEventArgs(DateTime.Now.ToLongTimeString() + "." + DateTime.Now.Millisecond.ToString() + " " + aLogMessage));
            }
        }

        private object lockAddFile;
        /// <summary>
        /// Picks the current file, updates the disk-space flags and events, then writes the batch
        /// unless the error flag is set.
        /// </summary>
        private void AddToFile(string aLogMessage)
        {
            IterFileName();

            try
            {
                // Without a known drive this default is at or above every threshold, so no flag is
                // ever set here.
                long freeSpace = 1000000;
                if (disk != null)
                {
                    freeSpace = disk.AvailableFreeSpace;
                    // Each threshold fires once until reset; at 80000 bytes free, both the warning
                    // and the error branches run in the same call.
                    if ((freeSpace < WARNING_LOG_SIZE) && (flagWarningLog == false))
                    {
                        flagWarningLog = true;
                        if (LogErrorDiskSpace != null)
                        {
                            LogErrorDiskSpace(null, new LogErrorEventArgs(LogEventError.Warning));

                            lock (lockAddFile)
                            {
                                AddToFileInner(string.Format("WARNING----Event-----TCP---------AddToFile - disk full установлен флаг flagWarningLog для {0} доступно {1}", disk.Name, freeSpace));
                            }                               
                        }
                        else
                        {
                            lock (lockAddFile)
                            {
                                AddToFileInner(string.Format("WARNING----Event-----TCP---------AddToFile - disk full установлен флаг flagWarningLog для {0} доступно {1}", disk.Name, freeSpace));
                            }                               
                        }
                    }

                    if ((freeSpace < ERROR_LOG_SIZE) && (flagErrorLog == false))
                    {
                        flagErrorLog = true;
                        if (LogErrorDiskSpace != null)
                        {
                            LogErrorDiskSpace(null, new LogErrorEventArgs(LogEventError.Error));

                            lock (lockAddFile)
                            {
                                AddToFileInner(string.Format("ERROR----Event-----TCP---------AddToFile - disk full установлен флаг flagErrorLog для {0} доступно {1}", disk.Name, freeSpace));
                            }
                        }
                        else
                        {
                            lock (lockAddFile)
                            {
                                AddToFileInner(string.Format("ERROR----Event-----TCP---------AddToFile - disk full установлен флаг flagErrorLog для {0} доступно {1}", disk.Name, freeSpace));
                            }                            
                        }
                    }
                    // Flags are cleared only when space is back to 1000000 bytes and the error
                    // flag is set; a warning alone stays set.
                    if (freeSpace >= 1000000) // восстановлено место по отношению к критической категории
                    {
                        if (flagErrorLog == true)
                        {
                            flagErrorLog = false;
                            flagWarningLog = false;
                            if (LogErrorDiskSpace != null)
                            {
                                lock (lockAddFile)
                                {
                                    AddToFileInner(string.Format("OK----Event-----TCP---------AddToFile - disk сброшены фдаги для {0} доступно {1}", disk.Name, freeSpace));
                                }

                                LogErrorDiskSpace(null, new LogErrorEventArgs(LogEventError.OK));
                            }
                            else
                            {
                                lock (lockAddFile)
                                {
                                    AddToFileInner(string.Format("OK----Event-----TCP---------AddToFile - disk сброшены фдаги для {0} доступно {1}", disk.Name, freeSpace));
                                }
                            }
                        }
                    }
                }
                // если ошибка, писать в лог запрещаем
                if (flagErrorLog == false)
                {
                    // While flagErrorLog is true the batch is discarded, not kept for later.
                    lock (lockAddFile)
                    {
                        AddToFileInner(aLogMessage);
                    }
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Opens the current file for each call, writes one line prefixed with the short date,
        /// flushes and closes it; any failure is swallowed.
        /// </summary>
        private static void AddToFileInner(string aLogMessage)
        {
            try
            {
                using (TextWriterTraceListener writer = new TextWriterTraceListener(_workDir + _pathString))
                {
                    writer.WriteLine(DateTime.Now.ToShortDateString() + " " + aLogMessage);
                    writer.Flush();
                }
            }
            catch (Exception) { }
        }
    }

    /// <summary>
    /// Carries one already formatted message from Add to the queue handler.
    /// </summary>
    public class LogEventArgs : EventArgs
    {
        private String _message;

        public String Message
        {
            get
            {
                return _message;
            }
        }

        public LogEventArgs(String aMessage)
        {
            _message = aMessage;
        }
    }

    /// <summary>
    /// Carries the kind of disk or writer problem reported through LogErrorDiskSpace.
    /// </summary>
    public class LogErrorEventArgs : EventArgs
    {
        private LogEventError _typErr;

        /// <summary>
        /// Message 0 - Is - OK
        /// Message 1 - Is - Warning
        /// Message 2 - Is - Error
        /// </summary>

        public LogEventError TypErr
        {
            get
            {
                return _typErr;
            }
        }

        public LogErrorEventArgs(LogEventError aMessage)
        {
            _typErr = aMessage;
        }
    }

    public delegate void LogDelegate(Object Sender, LogEventArgs e);
    public delegate void LogErrorDelegate(Object Sender, LogErrorEventArgs e);

    /// <summary>
    /// OK, Warning and Error come from the free-space checks in AddToFile; EXCEPTION comes from the
    /// writer thread's catch.
    /// </summary>
    public enum LogEventError
    {
        OK = 0,
        Warning = 1,
        Error = 2,
        EXCEPTION = 3
    };
}
