/*
 * Collects log messages from any thread and writes them, on one background thread, to numbered
 * files such as log.001 in a work directory, with a check on free disk space. The first Add
 * creates the single instance, hooks its handler to the static LogUpdated event and starts the
 * writer thread. Each later Add raises that event with a timestamped message, and the handler
 * queues it in whichever of two queues is currently being filled. Once a second the writer drains
 * the other queue, swaps the queues' roles and passes batches to AddToFile, which rotates files by
 * size, checks free space and raises LogErrorDiskSpace. TRACE is defined so that the Trace calls
 * that write the file are compiled in.
 */
#define TRACE

using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using System.IO;
using System.Diagnostics;
using System.Threading;

namespace Fenralin.Logging
{
    public class Log
    {
        /// <summary>
        /// Prefixed to the file name with no separator added, so it must end with a directory
        /// separator for files to land inside it, e.g. "logs\" + "log.001".
        /// </summary>
        private static string _workDir = "";
        /// <summary>
        /// Current file name relative to _workDir; the part after its last dot is the three-digit
        /// file index.
        /// </summary>
        private static string _pathString = "log.001";

        /// <summary>
        /// Both limits are compared with the free bytes on the log drive: below 500000 a Warning is
        /// raised once, below 100000 an Error is raised once and writing stops.
        /// </summary>
        private const Int32 WARNING_LOG_SIZE = 500000;
        private const Int32 ERROR_LOG_SIZE = 100000;

        /// <summary>
        /// File size in bytes at which writing moves on to the next index.
        /// </summary>
        private static Int32 MAX_LOG_SIZE = 1000000;
        /// <summary>
        /// Highest file index; after it the index wraps back to 001.
        /// </summary>
        private static Int32 maxQuantInit = 999;
        private static Boolean _isDebugging = true;
        /// <summary>
        /// Drive holding the work directory; while it is null no free-space checks are made.
        /// </summary>
        private static DriveInfo disk = null;

        /// <summary>
        /// Once set, log writes are suppressed until free space is back to at least 1000000 bytes.
        /// </summary>
        private static Boolean flagErrorLog = false;
        private static Boolean flagWarningLog = false;

        public static event LogDelegate LogUpdated;
        public static event LogErrorDelegate LogErrorDiskSpace;
        /// <summary>
        /// Stays false until the first IterFileName has resumed the most recently written file.
        /// </summary>
        Boolean usualCall = false;

        #region ctor
        /// <summary>
        /// Double buffer: the handler fills queue 1 while _isQueue1Writing is true and queue 2
        /// otherwise, and the writer drains the one not being filled.
        /// </summary>
        Queue _logQueue1;
        Queue _logQueue2;
        Boolean _isQueue1Writing;
        Thread _logThread;

        /// <summary>
        /// Created lazily inside Add under _initLock.
        /// </summary>
        private static Log _log;

        public static Boolean IsDebugging
        {
            set { _isDebugging = value;}
        }
        public static Boolean FlagErrorLog
        {
            get { return flagErrorLog; }
        }

        public static Boolean FlagWarningLog
        {
            get { return flagWarningLog; }
        }

        private Log() { }
        #endregion

        /// <summary>
        /// The drive is found by counting drives before the one whose root matches; if none
        /// matches, the index equals the array length, the lookup throws, the error is swallowed
        /// and disk keeps its previous value.
        /// </summary>
        public static void SetWorkDir(String aDir)
        {
            if (!Directory.Exists(aDir))
            {
                Directory.CreateDirectory(aDir);
            }
            _workDir = aDir;

            try
            {
                FileInfo file = new FileInfo(aDir);
                DirectoryInfo logdisk = file.Directory.Root;
                DriveInfo[] drives = DriveInfo.GetDrives();
                int idx = drives
                          .TakeWhile(d => d.RootDirectory.FullName.CompareTo(logdisk.FullName) != 0)
                          .Count();

                disk = drives[idx];
            }
            catch (Exception)
            {
            }

        }

        public static String GetWorkDir()
        {
            return _workDir;
        }

        public static void SetMAX_LOG_SIZE(Int32 size)
        {
            MAX_LOG_SIZE = size;
        }

        public static void SetmaxFile(Int32 maxFile)
        {
            maxQuantInit = maxFile;
        }

        /// <summary>
        /// Only the base name is given; the index always restarts at 001 and is recomputed by the
        /// first IterFileName.
        /// </summary>
        public static void SetPathNameFile(String name)
        {
            _pathString = name + ".001";
        }

        /// <summary>
        /// Dropped when debugging has been switched off; plain Add always logs.
        /// </summary>
        public static void AddInfo(Object aObjectToLog)
        {
            if (_isDebugging)
            {
                Add(aObjectToLog);
            }
        }

        public static void AddInfo(String aStringToLog)
        {
            if (_isDebugging)
            {
                Add(aStringToLog);
            }
        }

        public static void Add(Object aObjectToLog)
        {
            Add(aObjectToLog != null ? aObjectToLog.ToString() : "null reference");
        }

        /// <summary>
        /// Scans indexes 1 to maxQuant and returns the name of the file with the latest
        /// LastWriteTime; with equal times the lower index wins, and with no files the result is
        /// index 001. E.g. log.001 written at 10:00 and log.002 at 10:05 give "log.002". When
        /// correct is true, files dated in the future are reset to one second ago, so a wrong clock
        /// value cannot keep pinning rotation to them. Any exception falls back to the current
        /// _pathString.
        /// </summary>
        private String GetFileNameOfLastRecord(Int32 maxQuant, Boolean correct)
        {
            String baseName = "";

            Int32 cnt = _pathString.Split('.').Length;

            for (Int32 i = 0; i < cnt - 1; i++)
            {
                baseName += _pathString.Split('.')[i];
            }
            String index = _pathString.Split('.')[cnt - 1];
            String fileName;
            try
            {
                DateTime lastDateTime = DateTime.MinValue;
                Int32 lastiter = 1;
                for (int iter = 1; iter <= maxQuant; iter++)
                {
                    String sufix = iter.ToString().PadLeft(3, '0');
                    String fn = _workDir + (baseName) + "." + sufix;
                    if (File.Exists(fn))
                    {
                        FileInfo file = new FileInfo(fn);
                        if (lastDateTime < file.LastWriteTime )
                        {
                            lastDateTime = file.LastWriteTime;
                            lastiter = iter;
                        }
                        if (correct)
                        {
                            if (file.LastWriteTime > DateTime.Now)
                            {
                                Add("Wrong file \"" + baseName + "." + sufix + "\" " +
                                    "attributes were corrected to current date, which is set on FENRALIN server.");
                                try
                                {
                                    file.LastWriteTime = DateTime.Now.AddSeconds(-1);
                                }
                                catch (Exception exc)
                                {
                                    Add("Error while changing attribute LastWriteTime for file \"" +
                                        baseName + "." + sufix + "\". Permission denied.\n" + exc);
                                }
                            }
                        }

                    }

                }
                index = lastiter.ToString().PadLeft(3, '0');
                fileName = baseName + "." + index;
            }
            catch
            {
                fileName = _pathString;
            }
            return fileName;
        }

        /// <summary>
        /// Picks the file the next batch goes to. When the current file has reached MAX_LOG_SIZE,
        /// the latest file is found again; if it is full too, the index advances, wrapping maxQuant
        /// back to 1, and any existing file at the new index is deleted so it starts empty. E.g.
        /// with maxQuant 3 and a full log.003, iter becomes 0, then 1, and log.001 is deleted and
        /// reused.
        /// </summary>
        private void IterFileName()
        {
            //----- Компактный код для ведения логов по МАКС_РАЗМЕРУ файла и МАКС_КОЛ-ВУ файлов
            Int32 maxQuant = maxQuantInit;

            if (!usualCall)
            {
                usualCall = true;
                _pathString = GetFileNameOfLastRecord(maxQuant, false);
            }
            // A missing file keeps the current name; the next write creates it.
            if (!File.Exists(_workDir + _pathString))
            {
                return;
            }
            FileInfo filestatus = new FileInfo(_workDir + _pathString);

            Int32 curSize = (Int32)filestatus.Length;
            String extension = filestatus.Extension;
            String changeName = Path.GetFileNameWithoutExtension(filestatus.Name);

            if (curSize >= MAX_LOG_SIZE)
            {
                try
                {
                    _pathString = GetFileNameOfLastRecord(maxQuant, true);
                    String[] filename = _pathString.Split('.');
                    String index = filename[_pathString.Split('.').Length - 1];
                    Int32 iter = Int32.Parse(index.TrimStart('0'));
                    extension = iter.ToString().PadLeft(3, '0');
                    filestatus = new FileInfo(_workDir + changeName + "." + extension);
                    Int32 size = (Int32)filestatus.Length;

                    if (size >= MAX_LOG_SIZE)
                    {
                        if (iter == maxQuant) iter = 0;
                        extension = (++iter).ToString().PadLeft(3, '0');
                        if (File.Exists(_workDir + changeName + "." + extension))
                        {
                            File.Delete(_workDir + changeName + "." + extension);
                        }
                    }
                }
                catch
                {
                    // Any failure while rotating falls back to index 001.
                    extension = "001";
                }
                _pathString = changeName + "." + extension;
            }
        } //void IterFileName()

        /// <summary>
        /// The message is round-tripped through windows-1251, so characters that code page cannot
        /// hold are replaced before queuing.
        /// </summary>
        private void Log_LogUpdated(Object sender, LogEventArgs e)
        {
            Encoding encWin1251 = Encoding.GetEncoding("windows-1251");
            Byte[] baseBytes = encWin1251.GetBytes(e.Message);
            String msg = encWin1251.GetString(baseBytes);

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

        /// <summary>
        /// Endless loop of the writer thread. Each pass empties the queue not being filled, then
        /// flips _isQueue1Writing so producers switch queues. Messages are written in batches of
        /// six, each wrapped as "\n" + message + "\r", with a 10 ms pause between batches; e.g. 14
        /// queued messages give writes of 6, 6 and then 2 after the loop.
        /// </summary>
        private void ReadFromInputBuffer()
        {
            while (true)
            {
                try
                {
                    Int32 i = 0;
                    String tempString = "";

                    if (_isQueue1Writing)
                    {
                        lock (_logQueue2.SyncRoot)
                        {
                            while (_logQueue2.Count > 0)
                            {
                                tempString += "\n" + _logQueue2.Dequeue() + "\r";
                                i++;
                                if (i > 5)
                                {
                                    if (tempString.Length > 0)
                                    {
                                        AddToFile(tempString);
                                    }
                                    tempString = "";
                                    Thread.Sleep(10);
                                    i = 0;
                                }
                            }
                        }
                        _isQueue1Writing = false;
                    }
                    else
                    {
                        lock (_logQueue1.SyncRoot)
                        {
                            while (_logQueue1.Count > 0)
                            {
                                tempString += "\n" + _logQueue1.Dequeue() + "\r";
                                i++;
                                if (i > 5)
                                {
                                    if (tempString.Length > 0)
                                    {
                                        AddToFile(tempString);
                                    }
                                    tempString = "";
                                    Thread.Sleep(10);
                                    i = 0;
                                }
                            }
                        }
                        _isQueue1Writing = true;
                    }
                    if (tempString.Length > 0)
                    {
                        AddToFile(tempString);
                    }
                }
                catch (Exception exc)
                {
                    // Setting flagErrorLog here also stops normal writes until AddToFile sees free
                    // space of 1000000 bytes or more.
                    if (disk != null) flagErrorLog = true;
                    try{
                    lock (lockAddFile)
                    {
                       AddToFileInner(String.Format("Excrption----Event-----TCP---------ReadFromInputBuffer {0} ",exc.ToString()));
                    }
                    if (LogErrorDiskSpace != null)
                            LogErrorDiskSpace(null, new LogErrorEventArgs(LogEventError.EXCEPTION));
                    }
                    catch (Exception) { }
                }
                // Pause between drains; messages gather in the other queue meanwhile.
                Thread.Sleep(1000);
            }
        }

        /// <summary>
        /// Every AddToFileInner call in this class is made while holding this lock.
        /// </summary>
        private Object lockAddFile;
        private static readonly Object _initLock = new Object();
        private static void Add(String aLogMessage)
        {
            // The lock covers only the creation check; the event is raised outside it.
            lock (_initLock)
            if (_log == null)
            {
                _log = new Log();
                _log.lockAddFile = new Object();
                _log._logQueue1 = new Queue();
                _log._logQueue2 = new Queue();
                _log._isQueue1Writing = true;

                // Any other subscriber to the static LogUpdated also receives every message.
                LogUpdated += new LogDelegate(_log.Log_LogUpdated);

                // запуск потока для записи логов в файл
                _log._logThread = new Thread(new ThreadStart(_log.ReadFromInputBuffer));
                _log._logThread.IsBackground = true;
                _log._logThread.Name = "LogThread";
                _log._logThread.Start();
            }


            if (LogUpdated != null)
                LogUpdated(null, new LogEventArgs(DateTime.Now.ToLongTimeString() + "." + DateTime.Now.Millisecond + " " + aLogMessage));
        }

        /// <summary>
        /// Rotates first, then checks free space, then writes unless flagErrorLog is set. The flags
        /// clear together only when flagErrorLog is set and free space reaches 1000000 bytes; e.g.
        /// 300000 free raises Warning, 80000 raises Error and stops writing, 1200000 clears both
        /// and raises OK. A Warning alone is not cleared. Exceptions are swallowed, so the batch is
        /// lost.
        /// </summary>
        private void AddToFile(String aLogMessage)
        {
           

            IterFileName();
            try
            {
                   // проверка дисковой памяти

                if (disk != null)
                {
                    Int64 aaa = disk.AvailableFreeSpace;
                   
                    if (aaa < WARNING_LOG_SIZE && !flagWarningLog)
                    {
                        flagWarningLog = true;

                        if (LogErrorDiskSpace != null)
                            LogErrorDiskSpace(null, new LogErrorEventArgs(LogEventError.Warning));
                       
                        lock (lockAddFile)
                        {
                        AddToFileInner(String.Format("WARNING----Event-----TCP---------AddToFile - disk full установлен флаг flagWarningLog для {0} доступно {1}",disk.Name,aaa));
                        }
                    }
                    if (aaa < ERROR_LOG_SIZE && !flagErrorLog)
                    {
                        flagErrorLog = true;

                        if (LogErrorDiskSpace != null)
                            LogErrorDiskSpace(null, new LogErrorEventArgs(LogEventError.Error));
                      
                        lock (lockAddFile)
                        {
                        AddToFileInner(String.Format("ERROR----Event-----TCP---------AddToFile - disk full установлен флаг flagErrorLog для {0} доступно {1}", disk.Name, aaa));
                        }
                    }

                    if (aaa >= 1000000 && flagErrorLog)
                    {
                        flagErrorLog = false;
                        flagWarningLog = false;
                        if (LogErrorDiskSpace != null)
                        {
                         lock (lockAddFile)
                         {
                          AddToFileInner(String.Format("OK----Event-----TCP---------AddToFile - disk сброшены фдаги для {0} доступно {1}", disk.Name,aaa));
                         }
                         LogErrorDiskSpace(null, new LogErrorEventArgs(LogEventError.OK));
                         }
                        else {

                            lock (lockAddFile)
                            {
                                AddToFileInner(String.Format("OK----Event-----TCP---------AddToFile - disk сброшены фдаги для {0} доступно {1}", disk.Name, aaa));
                            }
                        }
                    }
            }
                // не записываем в лог - если закончилось дисковое пространство
                if (!flagErrorLog) {
                    lock (lockAddFile)
                    {
                        AddToFileInner(aLogMessage);
                    }
                }
                
            }
            catch (Exception)
            {
            }

        }

        /// <summary>
        /// Adds a TextWriterTraceListener for the current file to the shared Trace.Listeners,
        /// writes one line and removes it, so listeners the process already has also get the line.
        /// The short date is written once per call, ahead of the whole batch.
        /// </summary>
        private static void AddToFileInner(String aLogMessage)
        {
            try
            {
                using (TextWriterTraceListener fileLoging = new TextWriterTraceListener(_workDir + _pathString))
                {
                    Trace.Listeners.Add(fileLoging);
                    Trace.WriteLine(DateTime.Now.ToShortDateString() + " " + aLogMessage);
                    Trace.Flush();
                    Trace.Listeners.Remove(fileLoging);
                }
            }
            catch (Exception)
            {
                return;
            }
        }
    }
}
