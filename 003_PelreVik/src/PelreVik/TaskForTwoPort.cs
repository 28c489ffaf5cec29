/*
 * Runs one read or write action on the main and reserve port panels of a ReadWriteForm. The action
 * runs on one side alone, on both at once, or in sequence on a background thread; the sequence is
 * used for WRITE_CONFIG and WRITE_CONFIG_AND_VERIFI when both sides are present. DoTask starts or
 * cancels the work. The sequenced path goes through SrvThread_Task to SaveReadListenAll, a polling
 * state machine kept in flagDoTask. It starts the reserve action, waits until its
 * StatOwnbaseAction is OK or ERROR, then starts the main action, and once that finishes it shows
 * the combined result on the UI thread and can write an HTML report. abortFlag is the shared
 * signal that ends the loop, and lstReport collects extra lines that are added after the device
 * table.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using PelreVik.Properties;
using System.Windows.Forms;
using ZBUS;

namespace PelreVik
{
    
    
    /// <summary>
    /// Дополнительный Класс для Управления Доп операциями
    /// </summary>
    public class TaskForTwoPort
    {
        /// <summary>
        /// The main panel's context is used when a main task exists, and the reserve panel's
        /// otherwise. It is passed to the worker thread as its state.
        /// </summary>
        SynchronizationContext uiContext;
        
        /// <summary>
        /// Основная работаюшая задача
        /// </summary>
        SELECTED_ACTION CurrentCommand;
        readonly Queue<BaseAction> lstTaskDop = new Queue<BaseAction>();
        ReadWriteForm parent;
        /// <summary>
        /// Action for the main port. It is null when only the reserve port is used, and the worker
        /// sets it to null once the action has been reported.
        /// </summary>
        BaseAction task_osn;
        /// <summary>
        /// Action for the reserve port. It is null when only the main port is used.
        /// </summary>
        BaseAction task_rez;

        /// <summary>
        /// Current step of the SaveReadListenAll state machine. It is reset to UNKNOWN each time
        /// the loop starts.
        /// </summary>
        ZBUS_NOTICES_OWN flagDoTask;
        private Thread _srvThreadAllTask;
        /// <summary>
        /// Set false while the worker loop runs and true again after the loop exits.
        /// </summary>
        bool srvThread_canStart = true;
        /// <summary>
        /// Once set true, it makes SaveReadListenAll leave its loop at the next check.
        /// </summary>
        bool abortFlag;

        List<string> lstReport = new List<string>();
        /// <summary>
        /// Links each non-null action back to this coordinator through AllPortopistask.
        /// </summary>
        public TaskForTwoPort(SELECTED_ACTION _CurrentCommand, BaseAction _one, BaseAction _two, ReadWriteForm _p)
        {
            task_osn = _one;
            task_rez = _two;
            parent = _p;
            CurrentCommand = _CurrentCommand;
            srvThread_canStart = true;
            if (task_rez != null)
            {
               task_rez.AllPortopistask = this;

                uiContext = parent.rez_pl.UiContext;
            }
           
            // This runs after the reserve branch, so when both tasks exist the main panel's UI
            // context wins.
            if (task_osn != null)
            {
                task_osn.AllPortopistask = this;
                uiContext = parent.osn_pl.UiContext;
            }
        }

        /// <summary>
        /// уничтожить текущую задачу
        /// </summary>
        public void ClearTask()
        {
            // Cancels the command on both panels, waits 200 ms for them to react, and aborts the
            // worker thread if it is still alive after that.
            try
            {
                parent.osn_pl.DoTask(CurrentCommand, false);//прерываем основную

                // прерываем Резервную
                parent.rez_pl.DoTask(CurrentCommand, false);


                Thread.Sleep(200);

                if (_srvThreadAllTask != null)
                {
                    if (_srvThreadAllTask.IsAlive)
                    {
                        PelreVikMain.AddUserLogEntry(
                            string.Format(
                                "{0} SrvThreadAll_Task не был уничтожен перед его созданием, уничтожаем принудительно {1} {2}",
                                "_DRV_WARNING_ ", parent.PortNumber, parent.PortNumberRes));

                        _srvThreadAllTask.Abort();

                    }
                }
            }

            catch (Exception ex)
            {
                PelreVikMain.AddException(ex);
            }

        }

        /// <summary>
        /// With flagDoUndo true the command is started, and with false it is cancelled. The task
        /// argument is not read; CurrentCommand from the constructor is used instead. The result is
        /// true only if both sides report true.
        /// </summary>
        public bool DoTask(SELECTED_ACTION task, bool flagDoUndo)
        {
            bool osn_rezult = true;
            bool rez_rezult = true;

            try
            {
                if (flagDoUndo)
                {

                    #region doWork

                    // With a single task, only its panel is called, and the answer goes into
                    // osn_rezult whichever side it came from.
                    if (task_rez == null)
                    {
                         osn_rezult = parent.osn_pl.DoTask(CurrentCommand, true, task_osn);
                       
                    }
                    else if (task_osn == null)
                    {
                        osn_rezult = parent.rez_pl.DoTask(CurrentCommand, true, task_rez);
                        
                    }
                    else
                    {
                        // для твердой конфигурации можно выполнить одновременно
                        // для программной конфигурации обязательно очередь
                        if (CurrentCommand == SELECTED_ACTION.WRITE_CONFIG ||
                            CurrentCommand == SELECTED_ACTION.WRITE_CONFIG_AND_VERIFI)
                        {
                            // The threaded path returns at once. Both results keep their initial
                            // true, so the return value does not say whether the write succeeded.
                            SrvThread_Task(CurrentCommand);
                        }
                        else
                        {
                            osn_rezult = parent.osn_pl.DoTask(CurrentCommand, true, task_osn);
                            rez_rezult = parent.rez_pl.DoTask(CurrentCommand, true, task_rez);
                        }

                    }
                

                #endregion
                }
                else
                {
                    #region undo

                    // Set before the panels are called, so the worker loop stops at its next check
                    // even when the calls below throw.
                    abortFlag = true;

                    // прерываем основную
                    if (task_rez == null)
                    {
                        osn_rezult = parent.osn_pl.DoTask(CurrentCommand, false);
                     
                    }
                    else if (task_osn == null)
                    {
                        osn_rezult = parent.rez_pl.DoTask(CurrentCommand, false);

                    }
                    else
                    {
                       
                        // для твердой конфигурации можно выполнить одновременно
                        // для программной конфигурации обязательно очередь
                        if (CurrentCommand == SELECTED_ACTION.WRITE_CONFIG ||
                            CurrentCommand == SELECTED_ACTION.WRITE_CONFIG_AND_VERIFI)
                        {
                            // For the sequenced write, cancelling goes through ClearTask, which
                            // also stops the worker thread.
                            ClearTask();
                        }
                        else
                        {
                            osn_rezult = parent.osn_pl.DoTask(CurrentCommand, false);
                            rez_rezult = parent.rez_pl.DoTask(CurrentCommand, false);
                        }

                    }
                   
                    #endregion
                }
            }
            catch (Exception ex)
            {
                PelreVikMain.AddException(ex);
            }
            // Example: main true and reserve false give false. An exception thrown before a result
            // is assigned leaves that result at true.
            if (osn_rezult)
            {
                return rez_rezult;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Returns false only when both tasks exist and the given task is the reserve one; every
        /// other case returns true.
        /// </summary>
        public bool DoResetSend(BaseAction task)
        {
            bool rezult = true;

            if (task_osn != null && task_rez != null)
            {
                if (task == task_rez)
                    rezult = false;
            }

            return rezult;
        }
        public bool AbortTaskFlag
        {
            get { return abortFlag; }
            set { abortFlag = value; }
        }
        /// <summary>
        /// True unless both the main and the reserve task are present.
        /// </summary>
        public bool isOneTask
        {
            get
            {
                bool rezult = true;

                if (task_osn != null && task_rez != null)
                {
                    rezult = false;
                }

                return rezult;
            }
        }
        /// <summary>
        /// True when task is the same object as task_rez. Two nulls also count as a match.
        /// </summary>
        public bool isRezTask(BaseAction task)
        {
            bool rezult = true;
            if (task_rez != task)
            {
                rezult = false;
            }
            return rezult;

        }
       
        /// <summary>
        /// Формировать отчет только по ошибкам с звязке  , запсывается в первый резервированный
        /// </summary>
        public void FormingErrorWriteReport()
            {
                // Gets a file name from GetString.NameFile, writes the device table for both
                // actions, adds the lstReport lines after the table, and saves the HTML document
                // to that file.
                string reportFileName = ""; //имя файла, куда будет записан отчёт

                GetString.NameFile(GetString.GetDefaultSmalNameFileForReport(SELECTED_REPORT.WRITE_TreeDevice), ref reportFileName);
                // An empty or null name, for example when no file is chosen, means no report and
                // no log line.
                if (reportFileName != null && reportFileName.Length > 0)
                {
                    SpReports.HtmlWrite jurnalHW;
                    parent.Jurnal_WriteFileBeg(SELECTED_REPORT.WRITE_TreeDevice, reportFileName, out jurnalHW); //  с журналом
                                        {
                        if (jurnalHW != null)
                        {
                            // The reserve action is passed first and the main action second.
                            parent.Report_WriteFile(task_rez, jurnalHW, task_osn);   // не с журналом

                            jurnalHW.EndTable();
                            for (int i = 0; i < lstReport.Count; i++)
                            {
                                jurnalHW.WriteText(lstReport[i]);
                            }

                            jurnalHW.EndDocument();
                            //выводим в файл
                            jurnalHW.OutDocument(reportFileName);
                            jurnalHW = null;
                        }
                                 // The log line is written even when no journal writer was
                                 // created.
                                 string str = string.Format(" Отчет {0} сформирован в файле {1}", GetString.GetStringBySELECTED_REPORT(SELECTED_REPORT.WRITE_TreeDevice)
                                            , reportFileName);
                                 PelreVikMain.AddUserLogEntry(str);
                                 }

                }

            }
   
        
        /// <summary>
        /// Формировать отчет только по ошибкам с звязке  , запсывается в первый резервированный
        /// </summary>
        /// <param name="task"></param>
        public void FormingErrorWriteReport( BaseAction task )
            {
                // The same report for a single action. The second action argument is null.
                string reportFileName = ""; //имя файла, куда будет записан отчёт

                GetString.NameFile(GetString.GetDefaultSmalNameFileForReport(SELECTED_REPORT.WRITE_TreeDevice), ref reportFileName);
                if (reportFileName != null && reportFileName.Length > 0)
                {
                    SpReports.HtmlWrite jurnalHW;
                    parent.Jurnal_WriteFileBeg(SELECTED_REPORT.WRITE_TreeDevice, reportFileName, out jurnalHW); //  с журналом
                                        {
                        if (jurnalHW != null)
                        {
                        

                            parent.Report_WriteFile(task, jurnalHW, null);   // не с журналом

                            jurnalHW.EndTable();
                            for (int i = 0; i < lstReport.Count; i++)
                            {
                                jurnalHW.WriteText(lstReport[i]);
                            }

                            jurnalHW.EndDocument();
                            //выводим в файл
                            jurnalHW.OutDocument(reportFileName);
                            jurnalHW = null;
                        }
                                 string str = string.Format(" Отчет {0} сформирован в файле {1}", GetString.GetStringBySELECTED_REPORT(SELECTED_REPORT.WRITE_TreeDevice)
                                            , reportFileName);
                                 PelreVikMain.AddUserLogEntry(str);
                                 }

                }

            }

        public void LstClear()
        {
            lstReport.Clear();

        }

        public void AddlstReport(String str)
        {
            // Appends are serialized by a lock on the list itself.
            lock (lstReport)
            {
                lstReport.Add(str);
            }
        }


        #region MyRegion

        /// <summary>
        /// функция запуска потока ожидания выполнения задачи по опросу
        /// </summary>
        public void SrvThread_Task(SELECTED_ACTION task)
        {


            // Only one worker runs at a time. A live earlier worker is aborted, and the 200 ms
            // pause gives it time to end before the new one starts.
            if (_srvThreadAllTask != null)
            {
                if (_srvThreadAllTask.IsAlive)
                {
                    PelreVikMain.AddUserLogEntry(
                        string.Format(
                            "{0} SrvThreadAll_Task не был уничтожен перед его созданием, уничтожаем принудительно {1} {2}",
                            "_DRV_WARNING_ ", parent.PortNumber, parent.PortNumberRes));

                    _srvThreadAllTask.Abort();
                    Thread.Sleep(200);

                }
            }

            // The thread name is built from the main port number: port 3 gives
            // "PH_COM3_SaveReadLst".
            StringBuilder name = new StringBuilder("PH_COM");
            name.AppendFormat("{0}", parent.PortNumber.ToString());

            _srvThreadAllTask = new Thread(SaveReadListenAll);
            _srvThreadAllTask.Name = name.Append("_SaveReadLst").ToString();
            // uiContext is the thread state, and SaveReadListenAll uses it to show its dialog on
            // the UI thread.
            _srvThreadAllTask.Start(uiContext);
        }

        /// <summary>
        /// реальная задача - ждать операция  записи считывания с двух портов 
        /// </summary>
        public void SaveReadListenAll(object state)
        {
            // Polls the two actions about every 210 ms and moves flagDoTask through a fixed order:
            // three idle steps, start the reserve action, wait for it, start the main action, wait
            // for it, then report.
            StringBuilder rezult = new StringBuilder(" ");

            bool doEndTask = false;

            PelreVikMain.AddUserLogEntry(string.Format("{0} {1}SaveReadListenAll-> поток обработки запущен", " _DRV_INF_ ", " _F:"));

            srvThread_canStart = false;

            // Each run starts at UNKNOWN, so the idle steps repeat even when this object has run a
            // task before.
            flagDoTask = ZBUS_NOTICES_OWN.UNKNOWN;
            while (!doEndTask)
            {
                Thread.Sleep(10);

                try
                {
                    doEndTask = AbortTaskFlag;

                    if (doEndTask)
                    {
                        break;
                    }

                        // Both tasks become null after the result is reported, so this check is
                        // the normal way out of the loop.
                        if(task_osn == null && task_rez == null)
                    {
                        break;
                    }
                    // The reserve result is accepted only while WAIT_READ_DEVICE is the step, so
                    // the main action is started exactly once, after the reserve one ends.
                    if (task_rez != null && flagDoTask == ZBUS_NOTICES_OWN.WAIT_READ_DEVICE)
                    {
                            if (task_rez.StatOwnbaseAction == ZBUS_NOTICES_OWN.OK ||
                                task_rez.StatOwnbaseAction == ZBUS_NOTICES_OWN.ERROR )
                            {
                                flagDoTask = ZBUS_NOTICES_OWN.CONFCOMMANDSEND_REPEAT;
                            }
                    }
                    // A main action that is OK or ERROR moves the loop to reporting whatever the
                    // current step is, including when the inner catch below has set it to ERROR.
                    if (task_osn != null)
                    {
                        if ( task_osn.StatOwnbaseAction == ZBUS_NOTICES_OWN.OK ||
                             task_osn.StatOwnbaseAction == ZBUS_NOTICES_OWN.ERROR
                         )
                    {
                                flagDoTask = ZBUS_NOTICES_OWN.WAIT_SEND_BLOK;
                            }
                    }




                    try
                    {

                        // Each pass advances one step. UNKNOWN, WAIT_TYPE_READ and WAIT_STATE_READ
                        // only move on, so the reserve action starts on the fourth pass, about 630
                        // ms after the loop starts.
                        switch (flagDoTask)
                        {
                            case ZBUS_NOTICES_OWN.UNKNOWN:
                                {
                                    flagDoTask = ZBUS_NOTICES_OWN.WAIT_TYPE_READ;
                                }
                                break;
                            case ZBUS_NOTICES_OWN.WAIT_TYPE_READ:
                                {

                                    flagDoTask = ZBUS_NOTICES_OWN.WAIT_STATE_READ;
                                }
                                break;
                            case ZBUS_NOTICES_OWN.WAIT_STATE_READ:
                                {
                                    flagDoTask = ZBUS_NOTICES_OWN.CONFCOMMANDSEND;
                                }
                                break;

                            case ZBUS_NOTICES_OWN.CONFCOMMANDSEND:
                                {
                                    // The reserve write is started first. The main write waits
                                    // until the reserve status is OK or ERROR.
                                    parent.rez_pl.DoTask(CurrentCommand, true, task_rez);
                                    flagDoTask = ZBUS_NOTICES_OWN.WAIT_READ_DEVICE;
                                }
                                break;
                            case ZBUS_NOTICES_OWN.CONFCOMMANDSEND_REPEAT:
                            {
                                PelreVikMain.AddUserLogEntry(string.Format("SaveReadListenAll->rez {0} osn {1} flagDoTask {2}",
                                    task_rez.StatOwnbaseAction, task_osn.StatOwnbaseAction, flagDoTask));
                                // After the main action is started, WAIT_QUERY has no case of its
                                // own and idles until the check above sees the main result.
                                parent.osn_pl.DoTask(CurrentCommand, true, task_osn);
                                flagDoTask = ZBUS_NOTICES_OWN.WAIT_QUERY;
                            }
                                break;
                            case ZBUS_NOTICES_OWN.WAIT_SEND_BLOK:
                                {
                                    // Проанализировать результат - завершить задачу
                                    int rez = task_osn.TaskDoResult + task_rez.TaskDoResult;

                                    // rez is the sum of both TaskDoResult values. A sum of 0
                                    // selects the information dialog and any other sum selects the
                                    // warning dialog.
                                    string rezText = GetString.GetResultWriteString(rez);

                                    DialogResult rezultDialog = DialogResult.None;
                                    SendOrPostCallback showResult = delegate
                                    {
                                        if (rez == 0)
                                        {
                                            rezultDialog = MessageBox.Show(parent, rezText, Resources._str_Message, MessageBoxButtons.OKCancel, MessageBoxIcon.Information);
                                        }
                                        else
                                        {
                                            rezultDialog = MessageBox.Show(parent, rezText, Resources._str_Warning, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);
                                        }
                                    };
                                    // Send runs the delegate on the UI thread and blocks until it
                                    // returns, so rezultDialog is set before it is tested. Without
                                    // a context, the dialog is shown from this worker thread.
                                    SynchronizationContext ctx = state as SynchronizationContext;
                                    if (ctx != null)
                                        ctx.Send(showResult, null);
                                    else
                                        showResult(null);
                                    // Pressing OK writes the report that covers both actions.
                                    if (rezultDialog == DialogResult.OK)
                                    {
                                        FormingErrorWriteReport();
                                    }
                                  
                                    // Clearing and nulling both tasks lets the check at the top of
                                    // the loop end the loop on the next pass.
                                    if (task_osn != null)
                                    {
                                        task_osn.ClearTask();
                                        task_osn = null;
                                    }
                                    if (task_rez != null)
                                    {
                                        task_rez.ClearTask();
                                        task_rez = null;
                                    }

                                    flagDoTask = ZBUS_NOTICES_OWN.WAIT_QUERY;
                                   

                                }
                                break;
                            case ZBUS_NOTICES_OWN.WAIT_READ_DEVICE:
                                break;
                            default:

                                break;
                        }

                    }
                    catch (Exception)
                    {
                        // On a failure inside a step, both actions are marked ERROR. The next pass
                        // then moves to WAIT_SEND_BLOK and reports the failure.
                        PelreVikMain.AddUserLogEntry(string.Format("Задача {0} не может быть выполнена", task_osn.Command));
                        parent.SafeAddEntry(string.Format("Задача {0} не может быть выполнена",  GetString.GetStringBySELECTED_ACTION(task_osn.Command)), 0);

                        task_osn.StatOwnbaseAction = ZBUS_NOTICES_OWN.ERROR;
                        task_rez.StatOwnbaseAction = ZBUS_NOTICES_OWN.ERROR;
                    }
           
                    doEndTask = AbortTaskFlag;

                    if (doEndTask)
                    {
                        break;
                    }
                    // The 200 ms pause plus the 10 ms at the top of the loop set the polling rate.
                    // abortFlag is checked before and after the pause so a cancel ends the loop
                    // without waiting a full pass.
                    Thread.Sleep(200);
                    doEndTask = AbortTaskFlag;

                    if (doEndTask)
                    {
                        break;
                    }
                }

                catch (Exception ex)
                {
                    // Exceptions are logged only when no abort is in progress.
                    if (this != null)
                        doEndTask = AbortTaskFlag;
                    if (!doEndTask)
                    {
                        StringBuilder strErr = new StringBuilder();
                        strErr.AppendFormat("{0}{1}SaveReadListenAll->  Исключение!!!!!!", " _DRV_EXCEPTION_ ", " _F:");
                        strErr.AppendFormat(" Дополнительно Метод {0}{3} Сообщение {1}  Источник {2} Стек {4}",
                                             ex.TargetSite, ex.Message, ex.Source, ex.TargetSite.DeclaringType, ex.StackTrace);
                        PelreVikMain.AddUserLogEntry(strErr.ToString());
                    }
                }
                if (doEndTask)
                {
                    break;
                }
            }

            try
            {

                // Shared state is reset when the loop exits for any reason: both tasks are
                // cleared, the extra report lines are dropped, and srvThread_canStart is set back
                // to true.
                if (task_osn != null)
                {
                    task_osn.ClearTask();
                    task_osn = null;
                }
                if (task_rez != null)
                {
                    task_rez.ClearTask();
                    task_rez = null;
                }
                lstReport.Clear();
                srvThread_canStart = true;
                
                rezult.AppendFormat("{0}{1}SaveReadListenAll ->поток закрыт", "_DRV_WARNING_ ", " _F:");
                PelreVikMain.AddUserLogEntry(rezult.ToString());
            }
            catch (Exception ex) { PelreVikMain.AddException(ex); }
        }

        #endregion 
    }
   
}
