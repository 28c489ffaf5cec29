/*
 * Drives the configuration write for a task's device list as a state machine. Each call to
 * DoArrayCommandWaitWAnswer reads task.StatOwnbaseAction, does one step and stores the next state,
 * so the caller must keep calling it until the state reaches OK or ERROR. A new task makes its
 * first device current, and devices are then written one after another through WriteOneDeviceConf.
 * After the last device a reset may be queued by SendResetForEndWriteConf, whose target comes from
 * GetDeviceForReset. Progress bar and tree updates are posted to UI synchronization contexts, and
 * InLstReport stays set from the start of a run until one of its closing steps.
 */
using System;
using System.Text;
using System.Windows.Forms;
using ZBUS;
using System.Threading;
using ZBUSServer;

namespace PelreVik
{
    //* класс работы с устройствами 
    public partial class DeviceWorker
    {
        /// <summary>
        /// Задание на команду 
        /// </summary>
        /// <param name="task">Задача которую надо выполнить</param>
        /// <param name="uiTContext">поток uiTContext</param>
        /// 
        public void DoArrayCommandWaitWAnswer(BaseAction task, SynchronizationContext uiTContext)
        {
            // Any exception in a step is caught below, logged and turned into the ERROR state, so
            // a failure ends the run rather than leaving it waiting.
            try
            {
                if (task != null)
                {
                    // A step runs only when a current device exists or the task is new (UNKNOWN),
                    // because the new-task step is the one that picks the first device; every
                    // other case drops to the fallback check after the switch.
                    if (task.DevCurrent != null || task.StatOwnbaseAction == ZBUS_NOTICES_OWN.UNKNOWN)
                    {
                        switch (task.StatOwnbaseAction)
                        {
                            // Start of a run: the port's task list is reset when needed, config
                            // mode is cleared on all devices and device 0 becomes current. The
                            // result is WAIT_WRITE_DEVICE when writing may begin, otherwise
                            // ERROR_INITCOMPLETE, which the next call turns into the final ERROR.
                            case ZBUS_NOTICES_OWN.UNKNOWN://новая задача
                                {
                                    //задача для порта
                                    //возможно только если порт один
                                    if (task.AllPortopistask.isOneTask || task.AllPortopistask.isRezTask(task))
                                    {
                                        // The list is cleared only for a single task or when
                                        // isRezTask accepts this task.
                                        task.AllPortopistask.LstClear();
                                    }

                                    // Cleared again in both INITCOMPLETE and ERROR_INITCOMPLETE,
                                    // so it stays true for the whole run.
                                    InLstReport = true;
                                    if (task.GetDevCount() > 0)
                                    {
                                        // Clearing IsConfigMode on every device puts the whole
                                        // list into the same starting state before any of them is
                                        // written.
                                        for (int i = 0; i < task.GetDevCount(); i++)
                                        {
                                            task.GetRefDevFromList(i).IsConfigMode = false;
                                        }
                                        // Writing always starts from index 0, and the first
                                        // device's own state is set to UNKNOWN so its write begins
                                        // afresh.
                                        task.CurrentDeviceInList = 0;
                                        task.GetRefDevFromList(0).StatOwn = ZBUS_NOTICES_OWN.UNKNOWN;
                                        // DevCurrent is checked right after this call, so a null
                                        // there means device 0 could not be made current and the
                                        // run fails.
                                        task.GetDevFromList(0);
                                        if (task.DevCurrent != null)
                                        {
                                            PelreVikMain.AddUserLogEntry(String.Format("DoArrayCommandWaitWAnswer для {1:x} task.statOwn {0} devCurrent.statOwn {2}", task.StatOwnbaseAction,task.DevCurrent.FullAdress,task.DevCurrent.StatOwn));
                                            bool canDoWrite = true;
                                            // Extra gate: the write depends on
                                            // ProverkaChildrnListNotEqual only when the current
                                            // device has the same FullAdress as DeviceLinkToCom
                                            // and is a CU type; for any other device canDoWrite
                                            // stays true.
                                            if(DeviceLinkToCom != null && DeviceLinkToCom.FullAdress == task.DevCurrent.FullAdress && GetString.isCuType(task.DevCurrent.DevType))
                                            {
                                                canDoWrite = parent.ProverkaChildrnListNotEqual(task.DevCurrent,true,true);
                                            }
                                            if(canDoWrite)
                                            {
                                                // Writing starts on the next call through the
                                                // WAIT_WRITE_DEVICE case, and the progress bar is
                                                // reset with the device count and index 0.
                                                task.StatOwnbaseAction = ZBUS_NOTICES_OWN.WAIT_WRITE_DEVICE;
                                                ModifiProgressBar modif = new ModifiProgressBar(task.Command, task.TimeDo, task.TimeAll, "", task.GetDevCount(), task.CurrentDeviceInList, task.DevCurrent, task.startTime);
                                                uiContext.Post(parent.ResetProgress, modif);
                                            }
                                            else
                                            {
                                                task.StatOwnbaseAction = ZBUS_NOTICES_OWN.ERROR_INITCOMPLETE;
                                            } 
                                        }
                                        else
                                        {
                                            task.StatOwnbaseAction = ZBUS_NOTICES_OWN.ERROR_INITCOMPLETE;
                                        }
                                    }
                                    else//список устройств соответствующих типу для задачи отсутствует на порту
                                    {
                                        // An empty device list means there is nothing to write,
                                        // which is reported as a failed run.
                                        task.StatOwnbaseAction = ZBUS_NOTICES_OWN.ERROR_INITCOMPLETE;
                                    }
                                }
                                break;
                            // All three write states share one handler. WriteOneDeviceConf decides
                            // the next state for the current device, and the run moves on only
                            // when it sets END_CONF.
                            case ZBUS_NOTICES_OWN.CONFCOMMANDSEND:
                            case ZBUS_NOTICES_OWN.CONFCOMMANDSEND_REPEAT:
                            case ZBUS_NOTICES_OWN.WAIT_WRITE_DEVICE:
                                {
                                    WriteOneDeviceConf(task);
                                }
                                break;
                            // One device has finished writing. If it is the last in the list, the
                            // run is closed with or without a reset; otherwise the next device
                            // becomes current and writing resumes.
                            case ZBUS_NOTICES_OWN.END_CONF:
                                {
                                    // The value returned by ClearStatus is not used in this step.
                                    task.ClearStatus();
                                    PelreVikMain.AddUserLogEntry(String.Format("DoArrayCommandWaitWAnswer для {1:x} task.statOwn {0} devCurrent.statOwn {2} task.СurrentDeviceInList {3} ", task.StatOwnbaseAction,task.DevCurrent.FullAdress,task.DevCurrent.StatOwn,task.CurrentDeviceInList));
                                    // With 3 devices the indices are 0, 1 and 2: END_CONF at 0 and
                                    // 1 moves on to the next device, and END_CONF at 2 takes this
                                    // branch.
                                    if (task.CurrentDeviceInList == task.GetDevCount() - 1)
                                    {
                                        // A write state other than WRITED or WRITED_VERIFI_YES
                                        // only adds a warning to the user log; it does not stop
                                        // the run.
                                        if (task.DevCurrent.StatWriteProg != StateProg.WRITED && task.DevCurrent.StatWriteProg != StateProg.WRITED_VERIFI_YES)
                                        {
                                            string mess = task.DevCurrent.FormErrorWriteCDonfMessage(parent.AdapterAddress);
                                            PelreVikMain.AddUserLogEntry(String.Format("{0} {1}", "_DRV_WARNING_ ", mess));
                                        }

                                        task.SetDevInList(task.DevCurrent, task.CurrentDeviceInList);
                                        

                                        task.ModifyCurrent = true;
                                        task.SetDevInList(task.DevCurrent, task.CurrentDeviceInList);
                                        // The finished device is pushed to the tree view and the
                                        // progress bar before the final state is chosen.
                                        ModifiWTreeNod modifWTree = new ModifiWTreeNod(task.ModifyCurrent, task.DevCurrent, task.lockdevList, task.GetRefToList());
                                        uiTContext.Post(parent.ModifiTargetNodeTree, modifWTree);
                                        ModifiProgressBar modif = new ModifiProgressBar(task.Command, task.TimeDo, task.TimeAll, "", task.GetDevCount(), task.CurrentDeviceInList, task.DevCurrent, task.startTime);
                                        uiTContext.Post(parent.UpdateProgress, modif);
                                        // An adapter below address 256 gets no reset. Its outcome
                                        // depends only on TaskDoResult: 0 or 1 gives INITCOMPLETE,
                                        // and 2 or more gives ERROR_INITCOMPLETE.
                                        if (GetString.isAdapterType(task.DevCurrent.DevType) && 
                                            task.DevCurrent.FullAdress < 256)
                                        {
                                            //сам адаптер по уму 256 так как сброс не требуется 
                                            if (task.TaskDoResult < 2)
                                            {
                                                task.StatOwnbaseAction = ZBUS_NOTICES_OWN.INITCOMPLETE;
                                            }
                                            else
                                            {
                                                task.StatOwnbaseAction = ZBUS_NOTICES_OWN.ERROR_INITCOMPLETE;
                                            }
                                        }
                                        else if (task.AllPortopistask.DoResetSend(task))
                                        {
                                            //передать для устройства команду сброс 
                                            if (SendResetForEndWriteConf(task))
                                            {
                                                // SendResetForEndWriteConf has made the reset target
                                                // the current device, so the WAIT_AFTER_RESET_SEND
                                                // step works on that device. A false result means no
                                                // reset target was found.
                                                task.StatOwnbaseAction = ZBUS_NOTICES_OWN.WAIT_AFTER_RESET_SEND;
                                                InStatusPanel(task);
                                            }
                                            else
                                            {
                                                task.StatOwnbaseAction = ZBUS_NOTICES_OWN.ERROR_INITCOMPLETE;
                                            }
                                        }
                                        else
                                        {
                                            // DoResetSend declined a reset, so the run finishes
                                            // successfully at once.
                                            task.StatOwnbaseAction = ZBUS_NOTICES_OWN.INITCOMPLETE;
                                        }

                                        task.ModifyCurrent = true;
                                        // The progress bar is updated again so that it reflects
                                        // the state chosen above.
                                        modif = new ModifiProgressBar(task.Command, task.TimeDo, task.TimeAll, "", task.GetDevCount(), task.CurrentDeviceInList, task.DevCurrent, task.startTime);
                                        uiContext.Post(parent.UpdateProgress, modif);
                                    }
                                    else
                                    {
                                        // Moving to the next device can throw, for example on an
                                        // index outside the list. This catch turns that into
                                        // ERROR_INITCOMPLETE and leaves the run to close normally
                                        // on the next call.
                                        try
                                        {
                                            task.ModifyCurrent = true;
                                            if (task.DevCurrent.StatWriteProg != StateProg.WRITED && task.DevCurrent.StatWriteProg != StateProg.WRITED_VERIFI_YES)
                                            {
                                                string mess = task.DevCurrent.FormErrorWriteCDonfMessage(parent.AdapterAddress);
                                                PelreVikMain.AddUserLogEntry(String.Format("{0} {1}", "_DRV_WARNING_ ", mess));
                                            }

                                            task.SetDevInList(task.DevCurrent, task.CurrentDeviceInList);
                                            ModifiWTreeNod modifWTree = new ModifiWTreeNod(task.ModifyCurrent, task.DevCurrent, task.lockdevList, task.GetRefToList());
                                            uiTContext.Post(parent.ModifiTargetNodeTree, modifWTree);
                                            ModifiProgressBar modif = new ModifiProgressBar(task.Command, task.TimeDo, task.TimeAll, "", task.GetDevCount(), task.CurrentDeviceInList, task.DevCurrent, task.startTime);
                                            uiTContext.Post(parent.UpdateProgress, modif);
                                            // The index moves up by one, and the new device's own
                                            // state is reset to UNKNOWN before it becomes current.
                                            // WAIT_WRITE_DEVICE then makes the next call start
                                            // writing it.
                                            task.CurrentDeviceInList += 1;
                                            task.GetRefDevFromList(task.CurrentDeviceInList).StatOwn = ZBUS_NOTICES_OWN.UNKNOWN;
                                            task.GetDevFromList(task.CurrentDeviceInList);
                                            task.StatOwnbaseAction = ZBUS_NOTICES_OWN.WAIT_WRITE_DEVICE;
                                        }
                                        catch(Exception ex)
                                        {
                                            PelreVikMain.AddUserLogEntry(String.Format("{0} DoArrayCommandWaitWAnswer смена текущего устройства {1},{2}"," _DRV_EXCEPTION_ ",(propAll != null ? propAll.GetOPisConnect() : port.ToString()),ex.ToString()));
                                            task.StatOwnbaseAction = ZBUS_NOTICES_OWN.ERROR_INITCOMPLETE;
                                        }
                                    }
                                }
                                break;

                            // Waits for the reset command to complete. The pending command count
                            // is read under lockCommandList, and while commands remain,
                            // NewCommandCanOrNotCanSend processes them for the reset device under
                            // the same lock.
                            case ZBUS_NOTICES_OWN.WAIT_AFTER_RESET_SEND://передали сброс 
                                //провермить что есть 
                                int kolQuery = 0;
                                lock (task.lockCommandList)
                                {
                                    kolQuery = task.ListCommandSendCount();
                                }
                                if (kolQuery > 0)
                                {
                                    lock (task.lockCommandList)
                                    {
                                        task.NewCommandCanOrNotCanSend(GetDeviceForReset(task));
                                    }
                                }
                                // The wait ends once a send code is set or the command list is
                                // empty. ClearStatus then decides: S_WAIT keeps this state so the
                                // next call checks again, S_FAULT ends with ERROR_INITCOMPLETE,
                                // and any other value ends with INITCOMPLETE.
                                if (task.GetKodSend() != 0 || kolQuery == 0)
                                {
                                    PH_DRV_STATE_CONF_SIZE retSize = task.ClearStatus();
                                    if (retSize != PH_DRV_STATE_CONF_SIZE.S_WAIT)
                                    {
                                        BaseDevice devFoReset = GetDeviceForReset(task);
                                        StringBuilder sb = new StringBuilder(String.Format("WDoArrayCommandWaitWAnswer->KodSend {0:x}, kolQuery {1}, DevCurrent.StatOwn {2} ", task.GetKodSend(), kolQuery, devFoReset.StatOwn));
                                        if (retSize == PH_DRV_STATE_CONF_SIZE.S_FAULT)
                                        {
                                            PelreVikMain.AddUserLogEntry(String.Format("{2}  {3}DoArrayCommandWaitWAnswer->Ошибка косанды сброс {4}{0} {1} ", StaticFunction.getAddressText(devFoReset.FullAdress), devFoReset.DevType,"_DRV_WARNING_ "," _F:"," _ADR:"));
                                            task.StatOwnbaseAction = ZBUS_NOTICES_OWN.ERROR_INITCOMPLETE;
                                        }
                                        else
                                        {
                                            task.StatOwnbaseAction = ZBUS_NOTICES_OWN.INITCOMPLETE;
                                        }
                                    }
                                }
                                break;
                            // Closing step after a failure: it clears InLstReport, resets the
                            // progress bar with label text 6 and sets the final ERROR state. ERROR
                            // has no case of its own in this switch.
                            case ZBUS_NOTICES_OWN.ERROR_INITCOMPLETE:
                                {
                                    InLstReport = false;
                                    ModifiProgressBar modif = new ModifiProgressBar(task.Command, task.TimeDo, task.TimeAll, GetString.GetTextForProgressLabel(6,task), task.GetDevCount(), task.CurrentDeviceInList, task.DevCurrent, task.startTime);
                                    uiContext.Post(parent.ResetProgress, modif);
                                    task.StatOwnbaseAction = ZBUS_NOTICES_OWN.ERROR;
                                    // The result text is shown only for a single task. Pressing OK
                                    // builds the write report, and the port's task list is cleared
                                    // whichever button is pressed.
                                    if (task.AllPortopistask != null && task.AllPortopistask.isOneTask)
                                    {
                                        string str = GetString.GetResultWriteString(task.TaskDoResult);
                                        {
                                            if (Thread.CurrentThread.IsAlive)
                                            {
                                                DialogResult messres;
                                                // A TaskDoResult of 0 picks an information box; any
                                                // other value picks a warning box.
                                                if (task.TaskDoResult == 0)
                                                {
                                                    messres = MessageBox.Show(str, Properties.Resources._str_Message, MessageBoxButtons.OKCancel, MessageBoxIcon.Information);
                                                }
                                                else
                                                {
                                                    messres = MessageBox.Show(str, Properties.Resources._str_Warning, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);
                                                }
                                                if (messres == System.Windows.Forms.DialogResult.OK)
                                                {
                                                    task.AllPortopistask.FormingErrorWriteReport(task);
                                                }
                                            }
                                        }
                                        task.AllPortopistask.LstClear();
                                    }
                                }
                                break;

                            // Closing step after success: the same as the failure step, but with
                            // label text 5 and the final state OK.
                            case ZBUS_NOTICES_OWN.INITCOMPLETE:
                                {
                                    InLstReport = false;
                                    ModifiProgressBar modif = new ModifiProgressBar(task.Command, task.TimeDo, task.TimeAll, GetString.GetTextForProgressLabel(5,task), task.GetDevCount(), task.CurrentDeviceInList, task.DevCurrent, task.startTime);
                                    uiContext.Post(parent.ResetProgress, modif);
                                    task.StatOwnbaseAction = ZBUS_NOTICES_OWN.OK;
                                    if (task.AllPortopistask != null && task.AllPortopistask.isOneTask)
                                    {
                                        string str = GetString.GetResultWriteString(task.TaskDoResult);
                                        {
                                            DialogResult messres;
                                            if (task.TaskDoResult == 0)
                                            {
                                                messres = MessageBox.Show(str, Properties.Resources._str_Message, MessageBoxButtons.OKCancel, MessageBoxIcon.Information);
                                            }
                                            else
                                            {
                                                messres = MessageBox.Show(str, Properties.Resources._str_Warning, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);
                                            }
                                            if (messres == System.Windows.Forms.DialogResult.OK)
                                            {
                                                task.AllPortopistask.FormingErrorWriteReport(task);
                                            }
                                        }
                                        task.AllPortopistask.LstClear();
                                    }
                                }
                                break;
                            // States not handled here, including the final OK and ERROR, are only
                            // written to the log.
                            default:
                                PelreVikMain.AddUserLogEntry(String.Format("{0} DoArrayCommandWaitWAnswer Неожидаемое состояние ожидания port {1},task.StatOwnbaseAction {2}","_DRV_WARNING_ ",(propAll != null ? propAll.GetOPisConnect() : port.ToString()),task.StatOwnbaseAction));
                                break;
                        }
                        // Returning here keeps a handled step from reaching the fallback check
                        // below.
                        return;
                    }
                }

                // Reached when there is no current device and the task is not new. A task already
                // at OK is left alone; any other state becomes ERROR, and the user is told that no
                // device was chosen.
                if (task.StatOwnbaseAction != ZBUS_NOTICES_OWN.OK)//не установлен 
                {
                    task.StatOwnbaseAction = ZBUS_NOTICES_OWN.ERROR; //ошибка
                    PelreVikMain.AddUserLogEntry(String.Format("DoArrayCommandWaitWAnswer : Не нашли текущего устройств"));
                    MessageBox.Show(parent, "НЕ выбрано устройство для записи", Properties.Resources._str_Warning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
            catch(Exception ex)
            {
                // The connection text comes from propAll when it exists, otherwise from port.
                PelreVikMain.AddUserLogEntry(String.Format("{0} DoArrayCommandWaitWAnswer {1},{2}"," _DRV_EXCEPTION_ ",(propAll != null ? propAll.GetOPisConnect() : port.ToString()),ex.ToString()));
                task.StatOwnbaseAction = ZBUS_NOTICES_OWN.ERROR;
            }
            catch
            {
            }
        }


        /// <summary>
        /// удалить все дочерние 
        /// </summary>
        /// <param name="task">задача с текущим устройством</param>
        public void RemoveAllChidr(BaseAction task)
        {
            // Only a current device of adapter, PO or CU type has its children marked
            // UNKNOWN_PARENTPROBLEM; for any other type nothing changes. The three checks are
            // independent, so a type that matches more than one is passed to
            // ChangeStateChildrnDevice once per match.
            if (task != null && task.DevCurrent != null)
            {
                ZBUS.DEVICES devT = task.DevCurrent.DevType;
                if(GetString.isAdapterType(devT))
                {
                    task.ChangeStateChildrnDevice(task.DevCurrent, StateDev.UNKNOWN_PARENTPROBLEM);
                }
                if(GetString.isPoType(devT))
                {
                    task.ChangeStateChildrnDevice(task.DevCurrent, StateDev.UNKNOWN_PARENTPROBLEM);
                }
                if (GetString.isCuType(devT))
                {
                    task.ChangeStateChildrnDevice(task.DevCurrent, StateDev.UNKNOWN_PARENTPROBLEM);
                }
            }
        }


        /// <summary>
        /// Отправка сброса для УО 
        /// </summary>
        /// <param name="task"></param>
        /// <returns>true  - если не было проблем с размером</returns>
        public bool SendResetForEndWriteConf(BaseAction task)
        {
            // Returns false when the task is null or no reset target exists; the caller then ends
            // the run with ERROR_INITCOMPLETE.
            bool result = false;
            BaseDevice devReset = null;
            if (task != null)
            {
                devReset = GetDeviceForReset(task);
                if (devReset != null)
                {
                    // The target is marked WAIT_AFTER_RESET_SEND and made the task's current
                    // device in place of the last written one. Later steps and the DevCurrent
                    // check at the start of DoArrayCommandWaitWAnswer therefore refer to it.
                    devReset.StatOwn = ZBUS_NOTICES_OWN.WAIT_AFTER_RESET_SEND;
                    task.SetDevCurrent(devReset);
                    result = true;
                    PelreVikMain.AddUserLogEntry(String.Format("{3}  {4}SendResetForEndWriteConf->(команда Сброса  для {5}{0} Send {6}{1} Reseive {7}{2})", StaticFunction.getAddressText(devReset.FullAdress), ZBUS_COMMANDS.CMD_RST_RESET, ZBUS_NOTICES.EVT_RESET, " %%"," _F:"," _ADR:"," _K:"," _I:"));
                    // The reset command is formed with WAIT_AFTER_RESET_SEND as its expected
                    // state. It is then handed to NewCommandCanOrNotCanSend under lockCommandList,
                    // the same lock the waiting step uses.
                    task.FormWaitCommand(devReset, false, 0xD0, 0xC0, 0xFF, 0x00, (byte)0x00, null, ZBUS_NOTICES_OWN.WAIT_AFTER_RESET_SEND);
                    lock (task.lockCommandList) { task.NewCommandCanOrNotCanSend(devReset); }
                }
                else
                {
                    PelreVikMain.AddUserLogEntry(String.Format("{0} При записи сброс не делали, не нашди в списке центрального устройства","_DRV_WARNING_ "));
                }
            }
            return result;
        }

        /// <summary>
        /// Picks the reset target. When parent.isMainInFile is false and the list is not empty, the
        /// target is device 0, unless that device is an adapter, in which case there is none.
        /// Otherwise the target is task.ParentPlat, which may be null.
        /// </summary>
        private BaseDevice GetDeviceForReset(BaseAction task)
        {
            BaseDevice devReset = null;
            try
            {
                if (!parent.isMainInFile && task.GetDevCount() > 0)
                {
                    devReset = task.GetRefDevFromList(0);
                    if (GetString.isAdapterType(devReset.DevType))
                    {
                        devReset = null;
                    }
                }
                else
                    if (task.ParentPlat != null)
                {
                    devReset = task.ParentPlat;
                }
            }
            catch (Exception ex) { 
                // The exception is only logged, and the method returns whatever devReset held when
                // it was thrown, which may be null.
                PelreVikMain.AddException(ex);
            }

            return devReset;
        }
    }
}
