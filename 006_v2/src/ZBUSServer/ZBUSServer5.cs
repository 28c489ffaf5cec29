/*
 * Asynchronous rotating text logger. Callers' messages get a timestamp and are raised through the
 * LogUpdated event; the handler subscribed by StartWritetLog puts them into one of two queues
 * while a background thread drains the other every 100 ms. Drained batches are written to numbered
 * files in the work directory. When the current file reaches the size limit, writing moves to the
 * next index, wrapping after MAX_COUNT_FILE, and any file already at that index is deleted.
 * StartWritetLog must run before anything reaches disk; StopWriteLog drops later messages, waits
 * briefly for the thread and discards what is still queued.
 */
namespace ZBUSServer
{
    #region Using Directives

    using System;
    using System.Diagnostics;
    using System.IO;
    using System.Text;
    using System.Threading;
    using System.Collections;


    #endregion
    public class CLog
    {
        /// <summary>
        /// Default work directory; file paths are built by plain concatenation with the file name.
        /// </summary>
        private String _workDir = "\\LogZBus\\";
        /// <summary>
        /// File names are this prefix, a three-digit index, a dot and the extension, e.g.
        /// "lcom007.lzb".
        /// </summary>
        private String _pathStringName = "lcom";
        private String _pathStringExt = "lzb";
        /// <summary>
        /// Size in bytes at which IterFileName moves to the next file; 1 MiB by default.
        /// </summary>
        int mAX_LOG_SIZE;
        /// <summary>
        /// Highest file index, not a count: indices run from 0 through this value inclusive, so the
        /// default 100 allows 101 files.
        /// </summary>
        int mAX_COUNT_FILE;
        /// <summary>
        /// Index of the file being written; taken from the newest existing file on the first
        /// IterFileName call, which usualCall guards.
        /// </summary>
        int curNum = 0;
        bool usualCall;

        /// <summary>
        /// Double buffer: producers enqueue into the queue the flag selects, while the writer
        /// thread drains the other one and then flips the flag.
        /// </summary>
        Queue _logQueue1;
        Queue _logQueue2;
        bool _isQueue1Writing;
        Thread _logThread;

        /// <summary>
        /// Mode checked by the AddInfo overloads; NO_WRITE suppresses them and WRITE_ALL passes
        /// everything.
        /// </summary>
        private FLAG_WRITE_IN_LOG _isDebugging = FLAG_WRITE_IN_LOG.WRITE_ALL;

        public FLAG_WRITE_IN_LOG IsDebugging
        {
            set
            {
                lock (this)
                {
                    _isDebugging = value;
                }

                // Goes through the private Add, so this notice is logged whatever the new mode is.
                Add(String.Format("set rejimLog {0}", _isDebugging));
            }
        }

        /// <summary>
        /// Set by StopWriteLog; while true, Add and the queue handler drop input and the writer
        /// thread ends once both queues are empty.
        /// </summary>
        bool _isWaitAborted = false;

        private String indLog = "";

        private String nameLog;

        private bool isOsnLog = true;

        /// <summary>
        /// When true, the next batch written gets the short date in front; set at construction, on
        /// rotation and when the day changes.
        /// </summary>
        private bool addDataInLog;

        private DateTime sendData;
        /// <summary>
        /// Besides the handler added by StartWritetLog, any outside subscriber receives the same
        /// timestamped text.
        /// </summary>
        public event LogDelegate LogUpdated;

        public int MAX_LOG_SIZE
        {
            set { lock (this) { mAX_LOG_SIZE = value; } }
        }
        /// <summary>
        /// Unlike the other setters this one is not locked; IterFileName reads the value on the
        /// writer thread.
        /// </summary>
        public int MAX_COUNT_FILE
        {
            set { this.mAX_COUNT_FILE = value; }
        }

        public String PathStringName
        {
            set { lock (this) { _pathStringName = value; } }
        }

        public String PathStringExt
        {
            set { lock (this) { _pathStringExt = value; } }
        }

        public CLog(String ind, bool osn)
        {
            indLog = ind;

            isOsnLog = osn;
            mAX_LOG_SIZE = 1024 * 1024;
            mAX_COUNT_FILE = 100;

            usualCall = false;
            _isWaitAborted = false;
            
            // The lock object is static, so every instance shares it; only main logs take it
            // around file writes.
            if (lockAddToFile == null)
                lockAddToFile = new Object();
            // For example ind "1" with osn true gives "LogZBS_OS_1", used as the thread name and
            // in the start and stop notices.
            nameLog = string.Format("LogZBS_{0}_{1}", isOsnLog ? "OS" : "SR", indLog);
            _logQueue1 = new Queue();
            _logQueue2 = new Queue();
            addDataInLog = true;
            sendData = DateTime.Now;
            // Producers start on queue 1, so the writer's first pass drains queue 2.
            _isQueue1Writing = true;
        }

        private void ClearWritetLog()
        {
            _logQueue1.Clear();
            _logQueue2.Clear();
        }

        public void StartWritetLog()
        {
            try
            {
                // A running writer that is not already stopping is stopped first, so a restart
                // does not leave two threads or two handler subscriptions.
                if (!_isWaitAborted && _logThread != null && _logThread.IsAlive)
                    StopWriteLog();

                _isWaitAborted = false;

                // Without this subscription Add raises an event with no queueing handler and
                // nothing reaches the files.
                LogUpdated += new LogDelegate(Log_LogUpdated);

                // Queued before the thread starts, so it is the first line written.
                Add(String.Format("----------------------{0}->Started rejim {1} LogMaxCount {2}", nameLog, _isDebugging, mAX_COUNT_FILE));
                
                _logThread = new Thread(new ThreadStart(ReadFromInputBuffer));
                _logThread.Name = nameLog;
                _logThread.Start();

            }
            catch (Exception) { };
        }

        public void StopWriteLog()
        {
            if (!_isWaitAborted)
            {
                // From here on Add and the queue handler drop input.
                _isWaitAborted = true;
                Add(String.Format("----------------------{0}->Stopped rejim {1} LogMaxCount {2}", nameLog, _isDebugging, mAX_COUNT_FILE));
                Thread.Sleep(50);
                LogUpdated -= new LogDelegate(Log_LogUpdated);
                if (_logThread != null)
                {
                    // Waits at most 500 ms for the writer to drain both queues and return;
                    // anything still queued is then cleared, and the thread is aborted if it is
                    // still running.
                    _logThread.Join(500);
                    ClearWritetLog();
                    if (_logThread.IsAlive)
                        _logThread.Abort();
                    _logThread = null;
                }
                ClearWritetLog();
            }
        }

        /// <summary>
        /// Устанавливает рабочую диреторию.
        /// </summary>
        /// <param name="aDir">Рабочая диретория.</param>
        public void SetWorkDir(String aDir)
        {
            if (!Directory.Exists(aDir))
            {
                // Creates the directory, including missing parents, when absent.
                Directory.CreateDirectory(aDir);
            }
            // Stored unchanged and concatenated with file names, so it must end with a path
            // separator for the files to land inside it.
            _workDir = aDir;
        }

        /// <summary>
        /// Получает рабочую диреторию.
        /// </summary>
        public String GetWorkDir()
        {
            return _workDir;
        }

        /// <summary>
        /// Scans indices 0 through maxQuant and returns the one whose file was written most
        /// recently, or 0 if none exist or the scan throws.
        /// </summary>
        private int GetFileCurNumOfLastRecord(int maxQuant, bool Correct)
        {
            int fileCurNum = 0;

            try
            {
                DateTime lastDate = DateTime.MinValue;

                for (int i = 0; i <= maxQuant; i++)
                {
                    string s = String.Format("{0}{1:D3}.{2}", _pathStringName, i, _pathStringExt);

                    if (File.Exists(_workDir + s))
                    {
                        FileInfo fi2 = new FileInfo(_workDir + s);

                        // Example: lcom000 at 10:00, lcom001 at 10:05 and lcom002 at 09:00 give 1.
                        if (lastDate < fi2.LastWriteTime)
                        {
                            lastDate = fi2.LastWriteTime;
                            fileCurNum = i;
                        }

                        // With Correct set, files dated in the future are reset to one second ago
                        // so they stop winning this comparison on later scans; the current scan
                        // has already used the old time.
                        if (Correct)
                        {
                            if (fi2.LastWriteTime > DateTime.Now)
                            {
                                Add("Wrong file \"" + s + "\" attributes were corrected to current date");

                                try
                                {
                                    fi2.LastWriteTime = DateTime.Now.AddSeconds(-1);
                                }
                                catch (Exception e)
                                {
                                    // A failure here is only logged and the scan continues.
                                    Add("Error while changing attribute LastWriteTime for file \"" + s + "\". Permission denied." + "\n" + e);
                                }

                            }
                        }

                    }


                }
                return fileCurNum;
            }
            catch
            {
                Debug.WriteLine("Error while try to obtain last file. First file will be used instead: " + fileCurNum);
                return fileCurNum;
            }
        }

        private String IterFileName()
        {
            int maxQuant;
            maxQuant = this.mAX_COUNT_FILE;

            // Only the first call scans the directory; afterwards curNum is kept in memory.
            if (!usualCall)
            {
                usualCall = true;
                curNum = GetFileCurNumOfLastRecord(maxQuant, false);
            }

            string s = String.Format("{0}{1:D3}.{2}", _pathStringName, curNum, _pathStringExt);

            // A missing current file is simply used, because writing creates it.
            if (File.Exists(_workDir + s))
            {
                FileInfo fi = new FileInfo(_workDir + s);

                int fileLength = (int)fi.Length;

                // Example: with the default limit, a 1,048,576-byte lcom005.lzb moves writing to
                // lcom006.lzb, which is deleted first if it exists, so the oldest file in the ring
                // is overwritten.
                if (fileLength >= mAX_LOG_SIZE)
                {
                    try
                    {
                        // The first batch in the new file gets a date prefix.
                        addDataInLog = true;

                        // At the highest index the counter wraps to 0, e.g. with MAX_COUNT_FILE
                        // 100, lcom000 follows lcom100.
                        if (curNum == maxQuant)
                            curNum = 0;
                        else
                            curNum++;

                        s = String.Format("{0}{1:D3}.{2}", _pathStringName, curNum, _pathStringExt);

                        if (File.Exists(_workDir + s))
                        {
                            File.Delete(_workDir + s);
                        }

                    }
                    catch
                    {
                        Debug.WriteLine("Wrong log file name " + s);

                    }

                }

            }

            return s;
        }

        /// <summary>
        /// Добавляет предупреждение в лог. Подставляется имя метода из которого вызван AddWarning.
        /// </summary>
        /// <param name="astrToLog">Информация поступающая в лог.</param> 
        public void AddWarning(String astrToLog)
        {
            AddWarning(astrToLog, FLAG_WRITE_IN_LOG.WRITE_ALL);
        }

        /// <summary>
        /// Добавляет предупреждение в лог. Подставляется имя метода из которого вызван AddWarning.
        /// </summary>
        /// <param name="msg">Информация поступающая в лог.</param> 
        /// <param name="flag">Флаг.</param>
        public void AddWarning(String msg, FLAG_WRITE_IN_LOG flag)
        {
            // Frame 1 is the method that called this overload; its declaring type and name form a
            // prefix such as "[Worker.Run]".
            StackFrame f = new StackFrame(1);
            String method = "[" + f.GetMethod().DeclaringType.Name + "." + f.GetMethod().Name + "]";

            // Goes through AddInfo(String, flag), so the flag is checked against the current mode.
            AddInfo(method + "[WARNING]: " + msg, flag);
        }

        /// <summary>
        /// Добавляет информацию об ошибке в лог. Подставляется имя метода из которого вызван AddException.
        /// </summary>
        /// <param name="exc">Описание ошибки</param>
        public void AddException(Exception exc)
        {
            AddException("", exc);
        }

        /// <summary>
        /// Добавляет информацию об ошибке в лог. Подставляется имя метода из которого вызван AddException.
        /// </summary>
        /// <param name="exc">Описание ошибки</param>
        public void AddException(String str, Exception exc)
        {
            StackFrame f = new StackFrame(1);
            String method = "[" + f.GetMethod().DeclaringType.Name + "." + f.GetMethod().Name + "]";
            // Produces "[Type.Method][EXCEPTION]:<str> <message> <stack trace>", with str placed
            // right after the colon.
            AddInfo(String.Format("{0}[EXCEPTION]:{3} {1} {2}", method, exc.Message, exc.StackTrace, str));
        }


        /// <summary>
        /// Добавляет информацию об ошибке в лог. Подставляется имя метода, вызвавшего метод из которого вызван AddException2.
        /// </summary>
        /// <param name="exc">Описание ошибки</param>
        public void AddException2(Exception exc)
        {
            AddException2("", exc);
        }

        /// <summary>
        /// Добавляет информацию об ошибке в лог. Подставляется имя метода, вызвавшего метод из которого вызван AddException2.
        /// </summary>
        /// <param name="exc">Описание ошибки</param>
        public void AddException2(String str, Exception exc)
        {
            // Frame 2 skips one more level, naming the caller of the method that called this one.
            StackFrame f = new StackFrame(2);
            String method = "[" + f.GetMethod().DeclaringType.Name + "." + f.GetMethod().Name + "]";
            AddInfo(String.Format("{0}[EXCEPTION]:{3} {1} {2}", method, exc.Message, exc.StackTrace, str));
        }


        /// <summary>
        /// Добавляет информационное сообщение в лог. Подставляется имя метода из которого вызван AddInfoInf.
        /// </summary>
        /// <param name="msg">Информация поступающая в лог.</param> 
        public void AddInfoInf(String msg)
        {
            StackFrame f = new StackFrame(1);
            String method = "[" + f.GetMethod().DeclaringType.Name + "." + f.GetMethod().Name + "]";

            AddInfo(method + "[INFORMATION]: " + msg);
        }

        public void AddMark()
        {
            StackFrame f = new StackFrame(1);
            String method = "[" + f.GetMethod().DeclaringType.Name + "." + f.GetMethod().Name + "]";

            // Logs only the caller prefix, marking that execution passed there.
            AddInfo(method + "[MARK]: ");
        }

        /// <summary>
        /// Добавляет информацию в лог.
        /// </summary>
        /// <param name="aObjectToLog">Объект поступающий в лог.</param>
        public void AddInfo(object aObjectToLog)
        {
            AddInfo(aObjectToLog, FLAG_WRITE_IN_LOG.WRITE_ALL);

        }

        /// <summary>
        /// Добавляет информацию в лог.
        /// </summary>
        /// <param name="aObjectToLog">Объект поступающий в лог.</param>
        /// <param name="flag">Флаг.</param>
        public void AddInfo(object aObjectToLog, FLAG_WRITE_IN_LOG flag)
        {

            // In this object overload, when the mode is not WRITE_ALL only messages flagged
            // ONE_EMPTY_SR pass, whichever other mode is set.
            if (_isDebugging != FLAG_WRITE_IN_LOG.NO_WRITE)
            {
                if (_isDebugging == FLAG_WRITE_IN_LOG.WRITE_ALL)
                    Add(aObjectToLog);
                else if (flag == FLAG_WRITE_IN_LOG.ONE_EMPTY_SR)
                    Add(aObjectToLog);
            }
        }

        /// <summary>
        /// Добавляет информацию в лог.
        /// </summary>
        /// <param name="aStringToLog">Строка поступающая в лог.</param>
        public void AddInfo(String aStringToLog)
        {
            AddInfo(aStringToLog, FLAG_WRITE_IN_LOG.WRITE_ALL);
        }

        /// <summary>
        /// Добавляет информацию в лог.
        /// </summary>
        /// <param name="aStringToLog">Строка поступающая в лог.</param>
        /// <param name="flag">Флаг.</param>
        public void AddInfo(String aStringToLog, FLAG_WRITE_IN_LOG flag)
        {
            if (_isDebugging != FLAG_WRITE_IN_LOG.NO_WRITE)
            {
                // In this string overload, when the mode is not WRITE_ALL a message passes only if
                // its flag equals the current mode.
                if (_isDebugging == FLAG_WRITE_IN_LOG.WRITE_ALL)
                    Add(aStringToLog);
                else if (flag == _isDebugging)
                    Add(aStringToLog);
            }
        }

        private void Add(object aObjectToLog)
        {
            if (!_isWaitAborted)
            {
                // A null value becomes the text "null reference" instead of failing on ToString.
                if (aObjectToLog != null)
                {
                    Add(aObjectToLog.ToString());
                }
                else
                {
                    Add("null reference");
                }

            }

        }

        private void Add(String aLogMessage)
        {

            if (!_isWaitAborted)
            {

                // With no subscriber, before StartWritetLog or after a stop, the message is lost.
                if (LogUpdated != null)
                {
                    // Result looks like "14:03:07.045 text"; the long time string follows the
                    // current culture.
                    LogEventArgs e = new LogEventArgs(String.Format("{0}.{1:d3} {2}", DateTime.Now.ToLongTimeString(), DateTime.Now.Millisecond, aLogMessage));
                    LogUpdated(null, e);
                }

            }

        }

        private void Log_LogUpdated(object sender, LogEventArgs e)
        {
            if (!_isWaitAborted)
            {
                // The round trip through windows-1251 replaces characters that code page cannot
                // represent before the text is queued.
                Encoding win1251 = Encoding.GetEncoding("windows-1251");
                byte[] win1251Bytes = win1251.GetBytes(e.Message);
                string ss = win1251.GetString(win1251Bytes);

                // The flag is read without a lock; the writer may flip it right after, which only
                // decides which queue gets the message, and both are drained.
                if (_isQueue1Writing)
                {
                    lock (_logQueue1.SyncRoot)
                    {
                        _logQueue1.Enqueue(ss);
                    }
                }
                else
                {
                    lock (_logQueue2.SyncRoot)
                    {
                        _logQueue2.Enqueue(ss);
                    }
                }
            }
        }

        /// <summary>
        /// Writer loop: each pass drains the queue producers are not using, flips the flag and
        /// writes the batch; it returns only when stopping with both queues empty.
        /// </summary>
        void ReadFromInputBuffer()
        {
            bool isQueue1Empty = false;
            bool isQueue2Empty = false;

            while (true)
            {
                try
                {
                    String logMessage = "";

                    if (_isQueue1Writing)
                    {
                        int i = 0;
                        lock (_logQueue2.SyncRoot)
                        {
                            while (_logQueue2.Count > 0)
                            {
                                // Batch layout is a leading "\n" with messages separated by "\r";
                                // A and B give "\nA\rB", and Trace.WriteLine adds the final line
                                // break.
                                if (i == 0) logMessage += "\n";
                                logMessage += _logQueue2.Dequeue().ToString();
                                i++;

                                if (_logQueue2.Count != 0) logMessage += "\r";
                            }
                        }
                        // Producers move to the queue just drained; the next pass drains the other
                        // one.
                        _isQueue1Writing = false;
                    }
                    else
                    {
                        int i = 0;
                        lock (_logQueue1.SyncRoot)
                        {
                            while (_logQueue1.Count > 0)
                            {
                                if (i == 0) logMessage += "\n";
                                logMessage += _logQueue1.Dequeue().ToString();
                                i++;

                                if (_logQueue1.Count != 0) logMessage += "\r";
                            }
                        }
                        _isQueue1Writing = true;
                    }

                    if (logMessage.Length > 0)
                    {
                        if (!addDataInLog)
                        {
                            // Only the day of month is compared with sendData, which is set at
                            // construction.
                            if (!(DateTime.Now.Day == sendData.Day)) addDataInLog = true;
                        }
                        // Main logs serialize file writes on the shared static lock; other
                        // instances write without it.
                        if (isOsnLog)
                        {
                            lock (lockAddToFile)
                            {
                                AddToFile(logMessage);

                            }
                        }
                        else
                            AddToFile(logMessage);
                    }
                    lock (_logQueue2.SyncRoot)
                    {
                        isQueue2Empty = _logQueue2.Count == 0;
                    }

                    lock (_logQueue1.SyncRoot)
                    {
                        isQueue1Empty = _logQueue1.Count == 0;

                    }
                    // Both queues are checked because a single pass drains only one of them.
                    if (_isWaitAborted && isQueue1Empty && isQueue2Empty)
                        return;
                }
                catch (Exception e)
                {
                    // The error is itself logged through Add, and the loop keeps running.
                    Add("---------CLog---------ReadFromInputBuffer" + e.ToString());
                }

                Thread.Sleep(100);


            }

        }

        /// <summary>
        /// Attaches a listener on the target file to the global Trace.Listeners, writes and
        /// flushes, then removes it; the using block closes the file after each batch.
        /// </summary>
        private void AddToFile(String aLogMessage)
        {
            String fileName = IterFileName();

            try
            {
                using (TextWriterTraceListener l = new TextWriterTraceListener(_workDir + fileName))
                {

                    // While the listener is attached, this line also goes to every other
                    // registered trace listener, and anything traced elsewhere in that window
                    // lands in this file.
                    lock (Trace.Listeners)
                    {
                        Trace.Listeners.Add(l);
                        if (addDataInLog)
                        {
                            // After the dated line the flag is cleared, so later batches in the
                            // same file go without the date.
                            Trace.WriteLine(DateTime.Now.ToShortDateString() + " " + aLogMessage);
                            addDataInLog = false;
                        }
                        else
                            Trace.WriteLine(aLogMessage);

                        Trace.Flush();

                        Trace.Listeners.Remove(l);
                    }
                }
            }
            catch (Exception e)
            {
                // Failures only go to debug output, and the batch is lost.
                Debug.WriteLine(e);
            }
        }
        /// <summary>
        /// Created by the first constructor call and shared by every instance.
        /// </summary>
        static Object lockAddToFile;

    }


    /// <summary>
    /// Предназначен для передачи аргументов события обновления лога.
    /// </summary>
    public class LogEventArgs : EventArgs
    {
        /// <summary>
        /// Set once by the constructor and exposed read-only through Message.
        /// </summary>
        String _message;

        public String Message
        {
            get { return _message; }
        }

        public LogEventArgs(String aMessage)
        {
            this._message = aMessage;
        }
    }

}
