/*
 * Collects log text in memory, and a background thread appends it to size-limited CSV part files
 * in a Logs folder beside the application. Add raises the static LogUpdated event. The lazily
 * created single instance subscribes to it and enqueues the text into one of two queues. Its
 * LogThread drains the other queue once per second, swaps the queues and hands the text in batches
 * to AddToFile. AddToFile rotates parts, checks free disk space and appends under _lockAddFile.
 * SetFileName must run before the first batch is written, because nothing else gives _pathString
 * its starting value.
 */
using Fenralin.Logging;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;


namespace UniLib
{
    /// <summary>Logger</summary>
    public class Logger
    {
        #region Some values

        /// <summary>
        /// A part counts as full at 1,048,576 bytes (1 MiB), and IterFileName then moves on to the
        /// next part.
        /// </summary>
        private const int MaxLogSize = 1048576;
        /// <summary>
        /// Parts .001 through .020 are scanned for the newest one, and rotation cycles through them
        /// before wrapping back to .001.
        /// </summary>
        private const int MaxQuantInit = 20;

        /// <summary>Number of free bytes on partition when we will record warning-message</summary>
        private const int WarningLogSize = 500000;

        /// <summary>Number of free bytes on partition when we should stop recording</summary>
        private const int ErrorLogSize = 100000;

        #endregion

        #region Fields

        /// <summary>
        /// Backing field for LogUpdated, changed only by the compare-and-swap loops in the
        /// accessors.
        /// </summary>
        private static LogDelegate _logUpdated;
        private static string _workDir;
        /// <summary>
        /// Current part name relative to _workDir, shaped &lt;stamp&gt;.&lt;NNN&gt;.csv. It is null
        /// until SetFileName runs.
        /// </summary>
        private static string _pathString;
        /// <summary>
        /// Stays false until the first IterFileName call, which then adopts the newest existing
        /// part.
        /// </summary>
        private bool _usualCall;

        /// <summary>
        /// Double buffer: producers enqueue into the queue that _isQueue1Writing names, while
        /// LogThread drains the other one, each under that queue's SyncRoot.
        /// </summary>
        private Queue _logQueue1;
        private Queue _logQueue2;
        /// <summary>
        /// True means producers use _logQueue1 and the reader drains _logQueue2. Only
        /// ReadFromInputBuffer flips it, after each drain.
        /// </summary>
        private bool _isQueue1Writing;
        private Thread _logThread;

        /// <summary>Instance of this object</summary>
        private static Logger _log;

        /// <summary>
        /// Drive holding the log folder. It stays null when SetWorkDir cannot match it, and
        /// AddToFile then skips the free-space checks.
        /// </summary>
        private static DriveInfo _disk;
        /// <summary>
        /// Latched when free space falls below ErrorLogSize or when the reader loop catches an
        /// exception. While it is set, AddToFile discards messages. Only a reading of at least
        /// 1,000,000 free bytes on a known _disk clears it.
        /// </summary>
        private static bool _flagErrorLog;
        /// <summary>
        /// Latched once the low-space warning has been written, and cleared together with
        /// _flagErrorLog.
        /// </summary>
        private static bool _flagWarningLog;

        /// <summary>
        /// Every AddToFileInner call runs under this lock, because each call opens the file itself.
        /// </summary>
        private object _lockAddFile;

        #endregion

        #region Ctors

        static Logger()
        {
            _workDir = "";
            // Runs before any static member is used, so the folder exists and _disk is resolved
            // before the first write.
            SetWorkDir(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Logs"));
        }

        #endregion

        /// <summary>
        /// Use only on a point at which log file name should be updated
        /// </summary>
        public static void SetFileName()
        {
            // The timestamp holds no dots, so splitting on '.' gives exactly stamp, 001 and csv;
            // the other methods take the stamp as everything but the last two segments. Each new
            // stamp starts a fresh series at .001.
            _pathString = String.Format("{0:yyyy-MM-dd_HH-mm-ss}.001.csv", DateTime.Now);
        }
        /// <summary>LogFileUpdated</summary>
        public static event LogDelegate LogUpdated
        {
            // Lock-free add: combine the handler into a snapshot and store the result with
            // CompareExchange only if _logUpdated still equals that snapshot. If another thread
            // changed it in between, retry with the value just read.
            add
            {
                LogDelegate oldHandler;
                LogDelegate assumedHandler = _logUpdated;
                do
                {
                    oldHandler = assumedHandler;
                    LogDelegate newHandler = (LogDelegate)Delegate.Combine(oldHandler, value);
                    assumedHandler = System.Threading.Interlocked.CompareExchange(ref _logUpdated, newHandler, oldHandler);
                } while (assumedHandler != oldHandler);
            }
            // Same retry loop, removing the handler instead.
            remove
            {
                LogDelegate oldHandler;
                LogDelegate assumedHandler = _logUpdated;
                do
                {
                    oldHandler = assumedHandler;
                    LogDelegate newHandler = (LogDelegate)Delegate.Remove(oldHandler, value);
                    assumedHandler = System.Threading.Interlocked.CompareExchange(ref _logUpdated, newHandler, oldHandler);
                } while (assumedHandler != oldHandler);
            }
        }

        /// <summary>Sets work directory</summary>
        private static void SetWorkDir(string aDir)
        {
            if (!Directory.Exists(aDir))
            {
                Directory.CreateDirectory(aDir);
            }
            _workDir = aDir;
            // Необходимо отслеживать размер свободного места на диске

            FileInfo f;
            DriveInfo[] drives;
            int logdisknum;
            try
            {
                f = new FileInfo(aDir);
                DirectoryInfo logdisk = f.Directory.Root;
                drives = System.IO.DriveInfo.GetDrives();
                // Counts the drives before the first one whose root matches. If none matches, the
                // count equals drives.Length and the indexing throws; the catch absorbs this and
                // leaves _disk null.
                logdisknum = drives.TakeWhile(d => d.RootDirectory.FullName.CompareTo(logdisk.FullName) != 0).Count();
                _disk = drives[logdisknum];
            }
            catch (System.Exception ex)
            {
                // Нет прав? Всё оставляем как есть.
            }
        }

        /// <summary>addObject</summary>
        /// <param name="aObjectToLog"></param>
        public static void Add(object aObjectToLog)
        {
            // A null argument is logged as the text "null reference" instead of throwing.
            Add((aObjectToLog != null) ? aObjectToLog.ToString() : "null reference");
        }

        /// <summary>Calculates last existing file name, find maximum modifying date</summary>
        /// <param name="maxQuant"></param>
        /// <param name="correct"></param>
        /// <returns></returns>
        private static string GetFileNameOfLastRecord(int maxQuant, bool correct)
        {
            // Joins every segment but the last two with no separator; for <stamp>.001.csv this
            // yields just the stamp.
            string pathStr = "";
            IEnumerable<string> s = _pathString.Split('.');
            for (int i = 0; i < s.Count() - 2; i++)
            {
                pathStr += _pathString.Split('.').ElementAt(i);
            }
            string lastName;
            try
            {
                DateTime dtt = DateTime.MinValue;
                int num = 1;
                // Keeps the number of the part with the latest LastWriteTime; ties keep the lower
                // number, and num stays 1 if no part exists. Example: .002 written after .001
                // gives <stamp>.002.csv.
                for (int i = 1; i <= maxQuant; i++)
                {
                    string number = i.ToString("D3");
                    string fileName = String.Format("{0}\\{1}.{2}.csv", _workDir, pathStr, number);
                    if (File.Exists(fileName))
                    {
                        FileInfo fi = new FileInfo(fileName);
                        if (dtt < fi.LastWriteTime)
                        {
                            dtt = fi.LastWriteTime;
                            num = i; // выбираем тот, который писался в последний раз, его и будем продолжать...
                        }
                        // With correct set, a part dated in the future is reset to one second
                        // before now and the change is logged. The comparison above has already
                        // used the future time.
                        if (correct && fi.LastWriteTime > DateTime.Now)
                        {
                            Add(
                                "Wrong file \"" + pathStr + "." + number +
                                ".csv\" attributes were corrected to current date, which is set on FENRALIN server.");
                            try
                            {
                                fi.LastWriteTime = DateTime.Now.AddSeconds(-1.0);
                            }
                            catch (Exception ex)
                            {
                                Add(
                                    "Error while changing attribute LastWriteTime for file \"" + pathStr + "." + number +
                                    ".csv\". Permission denied.\n" + ex);
                            }
                        }
                    }
                }
                string lastNum = num.ToString("D3");
                lastName = pathStr + "." + lastNum + ".csv";
            }
            catch
            {
                // On any failure the current name is kept.
                lastName = _pathString;
            }
            return lastName;
        }

        /// <summary>Change log path string</summary>
        private void IterFileName()
        {
            // On the first call, switch to the newest existing part without correcting dates.
            if (!_usualCall)
            {
                _usualCall = true;
                _pathString = GetFileNameOfLastRecord(MaxQuantInit, false);
            }
            // Nothing to rotate while the current part is missing or still below MaxLogSize.
            if (!File.Exists(Path.Combine(_workDir, _pathString)))
            {
                return;
            }
            FileInfo fileInfo2 = new FileInfo(Path.Combine(_workDir, _pathString));
            if (fileInfo2.Length < MaxLogSize)
            {
                return;
            }
            // Splits the file's Name but indexes _pathString; both hold the same name, so
            // preLogName becomes the stamp.
            string[] sl1 = fileInfo2.Name.Split('.');
            var preLogName = string.Empty;
            for (int i = 0; i < sl1.Length - 2; i++)
            {
                preLogName += _pathString.Split('.')[i];
            }
            string number;
            try
            {
                // Re-resolves the newest part, correcting future dates, and parses its number, for
                // example "007" → 7.
                _pathString = GetFileNameOfLastRecord(MaxQuantInit, true);
                var n = _pathString.Split('.')[_pathString.Split('.').Length - 2];
                var nn = int.Parse(n.TrimStart('0'));
                number = nn.ToString("D3");
                var fi2 = new FileInfo(Path.Combine(_workDir, preLogName + "." + number + ".csv"));
                // If that part is full, advance the number; 20 wraps to 0 so the increment gives
                // 1. Any old file already holding the new number is deleted so the part starts
                // empty. Example: a full .020 leads to .001, and the old .001 is removed. A
                // missing part makes Length throw, and the catch falls back to 001.
                if (fi2.Length >= MaxLogSize)
                {
                    if (nn == MaxQuantInit)
                        nn = 0;
                    number = (++nn).ToString("D3");
                    if (File.Exists(Path.Combine(_workDir, preLogName + "." + number + ".csv")))
                        File.Delete(Path.Combine(_workDir, preLogName + "." + number + ".csv"));
                }
            }
            catch
            {
                number = "001";
            }
            _pathString = preLogName + "." + number + ".csv";
        }

        /// <summary>LogUpdated</summary>
        private void Log_LogUpdated(object sender, LogEventArgs e)
        {
            // The round trip through Encoding.Default leaves only characters that encoding can
            // represent, which is the encoding AddToFileInner writes with.
            var _ecp = Encoding.GetEncoding("windows-1251");
            var inpbuf = Encoding.Default.GetBytes(e.Message);
            var chptr = Encoding.Default.GetString(inpbuf);
            // Enqueues into the queue producers currently own, under that queue's SyncRoot lock.
            if (_isQueue1Writing)
            {
                try
                {
                    Monitor.Enter(_logQueue1.SyncRoot);
                    _logQueue1.Enqueue(chptr);
                }
                finally
                {
                    Monitor.Exit(_logQueue1.SyncRoot);
                }

            }
            else
            {
                try
                {
                    Monitor.Enter(_logQueue2.SyncRoot);
                    _logQueue2.Enqueue(chptr);
                }
                finally
                {
                    Monitor.Exit(_logQueue2.SyncRoot);
                }
            }
        }


        /// <summary>Reading  certain amount of messages from input buffer</summary>
        private void ReadFromInputBuffer()
        {
            // Loops for the life of the background thread: drain the idle queue, flip the flag,
            // then wait one second. A message can therefore wait about two seconds before it is
            // written.
            while (true)
            {
                try
                {
                    int cnt = 0;
                    string nextMessage = "";
                    if (_isQueue1Writing)
                    {
                        try
                        {
                            Monitor.Enter(_logQueue2.SyncRoot);
                            while (_logQueue2.Count > 0)
                            {
                                var s = _logQueue2.Dequeue();
                                if (!String.IsNullOrEmpty(s.ToString()))
                                {
                                    nextMessage = nextMessage + s + "\n";
                                }
                                cnt++;
                                // Every sixth dequeued entry, empty ones included, flushes the
                                // batch to AddToFile and pauses 10 ms. Each non-empty entry gets a
                                // trailing newline.
                                if (cnt > 5)
                                {
                                    if (nextMessage.Length > 0)
                                    {
                                        AddToFile(nextMessage);
                                    }
                                    nextMessage = string.Empty;
                                    Thread.Sleep(10);
                                    cnt = 0;
                                }
                            }
                        }
                        finally
                        {
                            Monitor.Exit(_logQueue2.SyncRoot);
                        }
                        // Flipping after the drain moves producers to the now empty queue, so the
                        // next pass drains the queue that was just filled.
                        _isQueue1Writing = false;
                    }
                    else
                    {
                        // Mirror of the branch above, this time for _logQueue1.
                        try
                        {
                            Monitor.Enter(_logQueue1.SyncRoot);
                            while (_logQueue1.Count > 0)
                            {
                                var s = _logQueue1.Dequeue();
                                if (!String.IsNullOrEmpty(s.ToString()))
                                {
                                    nextMessage = nextMessage + s + "\n";
                                }
                                cnt++;
                                if (cnt > 5)
                                {
                                    if (nextMessage.Length > 0)
                                    {
                                        AddToFile(nextMessage);
                                    }
                                    nextMessage = string.Empty;
                                    Thread.Sleep(10); // ни одного отдельного байта не пишем!
                                    cnt = 0;
                                }
                            }
                        }
                        finally
                        {
                            Monitor.Exit(_logQueue1.SyncRoot);
                        }
                        _isQueue1Writing = true;
                    }
                    // Writes the last partial batch, at most five entries, after the queue lock
                    // has been released.
                    if (nextMessage.Length > 0)
                    {
                        AddToFile(nextMessage);
                    }
                }
                catch (Exception ex)
                {
                    // The exception latches _flagErrorLog, so AddToFile drops later batches until
                    // 1,000,000 free bytes are seen. The exception text itself is written
                    // directly, bypassing that check.
                    _flagErrorLog = true;
                    try
                    {
                        try
                        {
                            Monitor.Enter(_lockAddFile);
                            AddToFileInner(String.Format("Excrption----Event-----TCP---------ReadFromInputBuffer {0} ",
                                                         ex));
                        }
                        finally
                        {
                            Monitor.Exit(_lockAddFile);
                        }
                    }
                    catch (Exception exx)
                    {
                    }
                }
                Thread.Sleep(1000);
            }
        }

        /// <summary>Static object for logging messages with delegates support</summary>
        private static void Add(string aLogMessage)
        {
            // The first call creates the instance, its queues and lock, subscribes it to
            // LogUpdated and starts LogThread as a background thread, which does not keep the
            // process alive.
            if (_log == null)
            {
                _log = new Logger {_lockAddFile = new object()};
                _log._logQueue1 = new Queue();
                _log._logQueue2 = new Queue();
                _log._isQueue1Writing = true;
                LogUpdated += _log.Log_LogUpdated;
                _log._logThread = new Thread(_log.ReadFromInputBuffer) {IsBackground = true, Name = "LogThread"};
                _log._logThread.Start();
            }
            // Each LogUpdated subscriber, the instance included, receives the text with a null
            // sender. The file write happens later, on LogThread.
            if (_logUpdated != null)
                _logUpdated(null, new LogEventArgs(aLogMessage));
        }

        /// <summary>Cоздает и пишет сообщения в файл, производит запись сообщений на диск</summary>
        private void AddToFile(string aLogMessage)
        {
            // Rotation comes first, so the batch goes to the current part.
            IterFileName();
            try
            {
                // Thresholds with hysteresis: below 500,000 bytes a warning is written once, below
                // 100,000 writing stops, and it resumes only at 1,000,000 or more. Example: 80,000
                // sets both flags, 600,000 keeps them, 1,200,000 clears them.
                if (_disk != null)
                {
                    long freeSpace = _disk.AvailableFreeSpace;
                    if ((freeSpace < WarningLogSize) && (!_flagWarningLog))
                    {
                        _flagWarningLog = true;
                        lock (_lockAddFile)
                        {
                            AddToFileInner("WARNING----Event-----TCP---------AddToFile - disk full " +
                                           "установлен флаг flagWarningLog для " + _disk.Name +
                                           " доступно " + freeSpace);
                        }
                    }
                    if ((freeSpace < ErrorLogSize) && (!_flagErrorLog))
                    {
                        _flagErrorLog = true;
                        lock (_lockAddFile)
                        {
                            AddToFileInner("ERROR----Event-----TCP---------AddToFile - disk full " +
                                           "установлен флаг flagErrorLog для " + _disk.Name +
                                           " доступно " + freeSpace);
                        }
                    }
                    // The warning flag is cleared only here, so a warning without an error stays
                    // latched.
                    if ((freeSpace >= 1000000L) && _flagErrorLog)
                    {
                        _flagErrorLog = false;
                        _flagWarningLog = false;
                        lock (_lockAddFile)
                        {
                            AddToFileInner(
                                "OK----Event-----TCP---------AddToFile - disk сброшены фдаги для " + _disk.Name +
                                " доступно " + freeSpace);
                        }
                    }
                }
                if (_flagErrorLog)
                {
                    return;
                }
                lock (_lockAddFile)
                {
                    AddToFileInner(aLogMessage);
                }
            }
            catch (Exception exx)
            {
            }
        }

        /// <summary>
        /// Opens the current part in append mode for each call, writes with Encoding.Default and
        /// closes it. Any exception drops the text silently; callers hold _lockAddFile.
        /// </summary>
        private static void AddToFileInner(string aLogMessage)
        {
            try
            {
                using (StreamWriter logger = new StreamWriter(Path.Combine(_workDir, _pathString), true, Encoding.Default))
                {
                    logger.Write(aLogMessage);
                }
            }
            catch (Exception ex)
            {
            }
        }
    }
}
