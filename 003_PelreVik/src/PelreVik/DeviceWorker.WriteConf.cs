/*
 * Writes a configuration to one device as a resumable state machine: each call of
 * WriteOneDeviceConf reads the device's StatOwn, performs one step and stores the next state, so
 * progress is kept in the device and task objects between calls. The normal path resets the task
 * status and reads the device type, plus its state for some types. It then switches the device
 * into configuration mode, waits for the erase acknowledgement, queues one write per configuration
 * page, and reads the pages back to judge the outcome. Commands are queued through
 * task.FormWaitCommand, and their results are polled through task.ClearStatus and
 * GetOpisCommandParam. Once IsSelfConfOwn holds, a finishing block maps the final StatOwn onto
 * StatWriteProg and TaskDoResult and marks the task END_CONF.
 */
using System;
using System.Windows.Forms;
using System.Text;

namespace PelreVik
{
    /// <summary>
    /// описывает команды чтения и записи конфигурации
    /// </summary>
    public partial class DeviceWorker
    {

        /// <summary>
        /// обработка записи конфигурации
        /// </summary>
        public void WriteOneDeviceConf(BaseAction task)
        {
            
            // A null DevCurrent cannot be processed, so the else branch at the bottom only marks
            // the task END_CONF and logs; all real work happens inside this branch.
            if (task.DevCurrent != null)
            {
                // device and task.DevCurrent are the same object, so device.StatOwn and
                // task.DevCurrent.StatOwn below read and write one shared state even though both
                // spellings are used.
                BaseDevice device = task.DevCurrent;
                SizeConf x;
                uint[] vse;
                PH_DRV_STATE_CONF_SIZE temp_state;
                // kolQuery is the number of commands in the task's send list, taken once under
                // lockCommandList before the switch; the wait guards in most states compare it
                // with zero.
                int kolQuery = 0;
                // p1 is only used to put the parent board's address into log text; it falls back
                // to the first device in the task list when ParentPlat is null.
                BaseDevice p1 = null;
                // Any exception thrown by the steps below is caught at the end, logged through
                // AddException, and turned into ERROR_INITCOMPLETE plus END_CONF, which ends the
                // write for this device.
                try
                {
                    // A device whose program state is NOT_EXIST skips the whole state machine; the
                    // matching else branch only marks the task END_CONF and logs.
                    if (task.DevCurrent.StatProg != StateProg.NOT_EXIST)
                    {
                    
                        // UNKNOWN_PARENTPROBLEM is treated as fatal up front: the else branch sets
                        // ERROR_INITCOMPLETE and WRITED_ERROR, removes child entries for adapter,
                        // CU and PO types, and ends the task.
                        if (task.DevCurrent.StatDev != StateDev.UNKNOWN_PARENTPROBLEM)
                        {
                            // The switch advances one step only while IsSelfConfOwn is false; the
                            // same test is repeated after the switch, so if a step makes it true,
                            // the finishing block runs within the same call.
                            if (device.IsSelfConfOwn() == false)
                            {
                                // For a device still on the initialisation wait list, receive code
                                // 206 is checked first. While its command is S_WAIT the method
                                // returns at once, skipping even the NewCommandCanOrNotCanSend
                                // call at the bottom. On S_FAULT the status is cleared and the
                                // state forced to ERROR_SAVECOMPLETE, which the switch then turns
                                // into ERROR_INITCOMPLETE.
                                if (IsDeviceInizializeWaitList(task.DevCurrent.FullAdress))
                                {
                                
                                    if (task.GetKodReceive() == 206 && task.GetStateOpisCommand() == PH_DRV_STATE_CONF_SIZE.S_WAIT) return;
                                    if (task.GetKodReceive() == 206 && task.GetStateOpisCommand() == PH_DRV_STATE_CONF_SIZE.S_FAULT)
                                    {
                                        temp_state = task.ClearStatus();
                                        task.DevCurrent.StatOwn = ZBUS_NOTICES_OWN.ERROR_SAVECOMPLETE;

                                    }
                                }
                                // The count is read under the same lock that
                                // NewCommandCanOrNotCanSend is called under at the end, so it is
                                // not taken while another holder of lockCommandList is changing
                                // the list.
                                lock (task.lockCommandList)
                                {
                                    kolQuery = task.ListCommandSendCount();
                                }
                                
                                // Each case handles one state and, once its step is done, stores
                                // the next one in StatOwn; a case that breaks without changing
                                // StatOwn is handled by the same case again on the next call.
                                // Normal order: UNKNOWN, RESET_INIZIALISE, WAIT_TYPE_READ,
                                // optionally WAIT_STATE_READ, TYPE_READ, CONFCOMMANDSEND,
                                // CONFCOMMANDSEND2, CONFCOMMANDRESEIVED2, CONFCOMMANDRESEIVED,
                                // WAIT_IDENT_BEG, WAIT_ALL_CONFSIZE, SAVECOMPLETE, then
                                // INITCOMPLETE.
                                switch (task.DevCurrent.StatOwn)
                                {
                                    case ZBUS_NOTICES_OWN.UNKNOWN:
                                        {
                                            // First entry: the default next step is
                                            // RESET_INIZIALISE, but an OFFLINE or MASKED device,
                                            // or one with ErrorInterfaceParam set, goes straight
                                            // to ERROR_INITCOMPLETE without any command being
                                            // queued.
                                            task.DevCurrent.StatOwn = ZBUS_NOTICES_OWN.RESET_INIZIALISE;
                                            if (task.DevCurrent.StatDev == StateDev.OFFLINE || task.DevCurrent.StatDev == StateDev.MASKED || task.DevCurrent.StatDev == StateDev.UNKNOWN_PARENTPROBLEM)
                                                task.DevCurrent.StatOwn = ZBUS_NOTICES_OWN.ERROR_INITCOMPLETE;
                                            if (task.DevCurrent.ErrorInterfaceParam)
                                            {
                                                // An interface-parameter error is recorded as
                                                // InterfaceParam_Error in StatWriteProg and reported
                                                // through ErrorVerifiSizeConfChange with the fixed
                                                // id bytes below.
                                                device.StatWriteProg = StateProg.InterfaceParam_Error;
                                                task.DevCurrent.StatOwn = ZBUS_NOTICES_OWN.ERROR_INITCOMPLETE;
                                                byte[] id = new byte[] { 0, 14 };
                                                device.ErrorVerifiSizeConfChange(0, id);
                                            }
                                            // The status display is reset rather than updated at
                                            // the start of the sequence; CONFCOMMANDRESEIVED
                                            // resets it again before the page writes.
                                            InStatusPanelReset(task);
                                            break;
                                        }
                                    case ZBUS_NOTICES_OWN.RESET_INIZIALISE:
                                        {
                                    
                                            // ClearStatus returns the status of the task's current
                                            // command; S_WAIT means it is still pending, so the
                                            // state is kept and this case runs again on the next
                                            // call.
                                            temp_state = task.ClearStatus();
                                            if (temp_state == PH_DRV_STATE_CONF_SIZE.S_WAIT) break;
                                    
                                            // Earlier verification errors are cleared before the
                                            // first command of the sequence is queued;
                                            // WAIT_TYPE_READ evaluates that command's result.
                                            device.ErrorVerifiSizeConfClear();
                                            task.FormWaitCommand(device, false, 10, 0xBB, 255, 0x00, 0, null, ZBUS_NOTICES_OWN.WAIT_WRITE_DEVICE);
                                            task.DevCurrent.StatOwn = ZBUS_NOTICES_OWN.WAIT_TYPE_READ;
                                            InStatusPanel(task);
                                            break;
                                        }
                                    case ZBUS_NOTICES_OWN.WAIT_TYPE_READ:
                                        {
                                    
                                            // Guard shared by most waiting states: while
                                            // GetKodSend returns 0 and commands remain in the send
                                            // list, nothing is evaluated and the state stays
                                            // unchanged. With an empty list (kolQuery 0),
                                            // execution falls through to ClearStatus.
                                            if (task.GetKodSend() == 0 && kolQuery != 0) break;

                                            // The log line is built before ClearStatus, so it
                                            // records the send code, queue length and state as
                                            // they were on entry; the outcome is appended further
                                            // down.
                                            StringBuilder sb = new StringBuilder(String.Format("WriteOneDeviceConf->KodSend {0:x}, kolQuery {1}, DevCurrent.StatOwn {2} ", task.GetKodSend(), kolQuery, task.DevCurrent.StatOwn));
                                            temp_state = task.ClearStatus();

                                            if (temp_state == PH_DRV_STATE_CONF_SIZE.S_WAIT) break;
                                            if (temp_state == PH_DRV_STATE_CONF_SIZE.S_FAULT)
                                            {
                                                // The log text reports a type-read failure; the
                                                // device then goes to ERROR_SAVECOMPLETE, which that
                                                // case turns into ERROR_INITCOMPLETE.
                                                PelreVikMain.AddUserLogEntry(String.Format("{2}  {3}WriteOneDeviceConf->Ошибка при чтении типа {4}{0} {1} ", ZBUS.StaticFunction.getAddressText(device.FullAdress), device.DevType, "_DRV_WARNING_ ", " _F:", " _ADR:"));
                                                task.DevCurrent.StatOwn = ZBUS_NOTICES_OWN.ERROR_SAVECOMPLETE;
                                            }
                                            else if (temp_state == PH_DRV_STATE_CONF_SIZE.S_NOT_)
                                            {
                                                // S_NOT_ also leads to ERROR_SAVECOMPLETE, just
                                                // without the warning log entry.
                                                task.DevCurrent.StatOwn = ZBUS_NOTICES_OWN.ERROR_SAVECOMPLETE;
                                            }
                                            else
                                            {
                                                // flagChangeModeNotSend starts true and is cleared
                                                // only when DeviceLinkToCom exists, has a nonzero
                                                // DevType and a FullAdress above 256. For example,
                                                // an address of 300 suppresses the state-read
                                                // command, while 256 or less keeps it.
                                                bool flagChangeModeNotSend = true;
                                                if (DeviceLinkToCom != null && DeviceLinkToCom.DevType != 0)
                                                {
                                                    if (DeviceLinkToCom.FullAdress > 256)
                                                    {
                                                        flagChangeModeNotSend = false;
                                                    }
                                                }
                                                // stateReadSent makes TYPE_READ the fallback
                                                // whenever no state-read command was queued.
                                                bool stateReadSent = false;
                                                // Only masked-type devices and REMOTE_TABLE get the
                                                // extra state read and go to WAIT_STATE_READ; every
                                                // other case, including those two when the flag is
                                                // cleared, goes straight to TYPE_READ.
                                                if (device.IsMaskedType() || device.DevType == ZBUS.DEVICES.REMOTE_TABLE)
                                                {
                                                    if (flagChangeModeNotSend)
                                                    {
                                                        task.FormWaitCommand(device, false, 14, 0xB1, 255, 0, 0, null, ZBUS_NOTICES_OWN.WAIT_WRITE_DEVICE);
                                                        task.DevCurrent.StatOwn = ZBUS_NOTICES_OWN.WAIT_STATE_READ;
                                                        stateReadSent = true;
                                                    }
                                                }
                                                if (!stateReadSent)
                                                    task.DevCurrent.StatOwn = ZBUS_NOTICES_OWN.TYPE_READ;
                                            }
                                            // The appended part holds the result and the new
                                            // state, so one log line covers the whole transition.
                                            sb.AppendFormat(" temp_state {0} DevCurrent.StatOwn {1} ",temp_state,task.DevCurrent.StatOwn);
                                            PelreVikMain.AddUserLogEntry(sb.ToString());
                                            InStatusPanel(task);
                                            break;
                                        }
                                    case ZBUS_NOTICES_OWN.WAIT_STATE_READ:
                                        {
                                            
                                            // Same guard as in WAIT_TYPE_READ; after it, the state
                                            // read's outcome decides between error, masked and
                                            // continuing.
                                            if (task.GetKodSend() == 0 && kolQuery != 0) break;
                                            StringBuilder sb = new StringBuilder(String.Format("WriteOneDeviceConf->KodSend {0:x}, kolQuery {1}, DevCurrent.StatOwn {2} ", task.GetKodSend(), kolQuery, task.DevCurrent.StatOwn));
                                            temp_state = task.ClearStatus();
                                            // A fault ends in ERROR_SAVECOMPLETE unless the state
                                            // already equals MASK_INITCOMPLETE. Any other finished
                                            // result makes a MASKED device MASK_INITCOMPLETE and
                                            // every other device TYPE_READ.
                                            if (temp_state != PH_DRV_STATE_CONF_SIZE.S_WAIT)
                                            {
                                                if (temp_state == PH_DRV_STATE_CONF_SIZE.S_FAULT)
                                                {
                                                    if (task.DevCurrent.StatOwn != ZBUS_NOTICES_OWN.MASK_INITCOMPLETE)
                                                        task.DevCurrent.StatOwn = ZBUS_NOTICES_OWN.ERROR_SAVECOMPLETE;
                                                    sb.AppendFormat(" temp_state {0} DevCurrent.StatOwn {1} ", temp_state, task.DevCurrent.StatOwn);
                                                    PelreVikMain.AddUserLogEntry(sb.ToString());
                                                    
                                                }
                                                else if (temp_state != PH_DRV_STATE_CONF_SIZE.S_WAIT)
                                                {

                                                    // A device whose StatDev is MASKED is not
                                                    // configured: MASK_INITCOMPLETE leads to
                                                    // MASK_DO_INITCOMPLETE, and the finishing block then
                                                    // records WRITED_ERROR and TaskDoResult 1.
                                                    if (task.DevCurrent.StatDev == StateDev.MASKED)
                                                        task.DevCurrent.StatOwn = ZBUS_NOTICES_OWN.MASK_INITCOMPLETE;
                                                    else task.DevCurrent.StatOwn = ZBUS_NOTICES_OWN.TYPE_READ;
                                                    PelreVikMain.AddUserLogEntry(sb.ToString());
                                                }
                                                sb.AppendFormat(" temp_state {0} DevCurrent.StatOwn {1} ", temp_state, task.DevCurrent.StatOwn);
                                                PelreVikMain.AddUserLogEntry(sb.ToString());
                                                InStatusPanel(task);
                                            }
                                            // This runs on every pass through the case that gets
                                            // past the first guard, even while the result is still
                                            // S_WAIT: unless the device is OFFLINE, MASKED or
                                            // UNKNOWN_PARENTPROBLEM, its StatDev is reset to
                                            // NOT_DEFINED.
                                            if (task.DevCurrent.StatDev == StateDev.OFFLINE || task.DevCurrent.StatDev == StateDev.MASKED || task.DevCurrent.StatDev == StateDev.UNKNOWN_PARENTPROBLEM)
                                                break;
                                            task.DevCurrent.StatDev = StateDev.NOT_DEFINED;
                                            break;
                                        }
                                    case ZBUS_NOTICES_OWN.TYPE_READ:
                                        {
                                            
                                            if (task.GetKodSend() == 0 && kolQuery != 0) break; 
                                            // Switching into configuration mode is needed only
                                            // while IsConfigMode is false; a device already in
                                            // that mode is moved to CONFCOMMANDSEND2 at the end of
                                            // the case.
                                            if (device.IsConfigMode == false)
                                            {
                                                bool changeModeNotSend = true;
                                                // With DoSendParendReceiveConfig, the parent is
                                                // expected to switch this device. On the first pass
                                                // (timer stopped, Kod_received UNKNOWN),
                                                // Kod_received becomes EVT_CONFIG_MODE and
                                                // WaitReceivTimer starts; no command is sent while
                                                // the timer runs. Trace: call 1 starts the timer;
                                                // later calls wait while Enabled is true; once the
                                                // timer is stopped and Kod_received is still not
                                                // UNKNOWN, both tests fail, changeModeNotSend stays
                                                // true, and the device is switched directly.
                                                if (task.DoSendParendReceiveConfig)
                                                {
                                                    if (device.WaitReceivTimer.Enabled == false && device.Kod_received == ZBUS_NOTICES.UNKNOWN)
                                                    {
                                                
                                                        device.Kod_received = ZBUS_NOTICES.EVT_CONFIG_MODE;
                                                        device.WaitReceivTimer.Start();
                                                        changeModeNotSend = false;
                                                        
                                                        
                                                    }
                                             
                                                    if (device.WaitReceivTimer.Enabled)  changeModeNotSend = false;
                                                }
                                                
                                                if (changeModeNotSend)
                                                {
                                                    // Setting Kod_received back to UNKNOWN re-arms the
                                                    // first-pass test above in case TYPE_READ is entered
                                                    // again.
                                                    device.Kod_received = ZBUS_NOTICES.UNKNOWN;
                                                    task.DevCurrent.StatOwn = ZBUS_NOTICES_OWN.CONFCOMMANDSEND;
                                                    ZBUS_NOTICES_OWN waitstatusOwnOperation = ZBUS_NOTICES_OWN.WAIT_WRITE_DEVICE;
                                                    PelreVikMain.AddUserLogEntry(String.Format("{3}  {4}WriteOneDeviceConf->(команда Переход в режим конфигурирования  для {5}{0} Send {6}{1} Reseive {7}{2})",
                                                                                                                    ZBUS.StaticFunction.getAddressText(device.FullAdress), ZBUS_COMMANDS.CMD_CFG_MASK, ZBUS_NOTICES.EVT_CONFIG_MODE,
                                                                                                                    " %%", " _F:", " _ADR:",
                                                                                                                    " _K:", " _I:"));

                                                    // The queued command is the one the log names as the
                                                    // switch into configuration mode; CONFCOMMANDSEND
                                                    // reads its outcome.
                                                    task.FormWaitCommand(device, false, 140, 0xCC, 255, 0x00, 0, null, waitstatusOwnOperation);
                                                    
                                                }
                                                else
                                                {
                                                    // While waiting on the parent, only a log entry is
                                                    // written and StatOwn stays TYPE_READ, so the case
                                                    // runs again until the timer logic lets the command
                                                    // go or IsConfigMode becomes true.
                                                    p1 = task.ParentPlat == null ? task.GetRefDevFromList(0) : task.ParentPlat;
                                                    PelreVikMain.AddUserLogEntry(String.Format("{3}  {4}WriteOneDeviceConf->(команда Ждем от верхнего {8} перевода в режим конфигурирования   для {5}{0} Send {6}{1:x} Reseive {7}{2:x})",
                                                                                                    ZBUS.StaticFunction.getAddressText(device.FullAdress), ZBUS_COMMANDS.CMD_CFG_MASK, ZBUS_NOTICES.EVT_CONFIG_MODE,
                                                                                                    " %%", " _F:", " _ADR:",
                                                                                                    " _K:", " _I:",ZBUS.StaticFunction.getAddressText(p1.FullAdress)));
                                                }
                                            }
                                            // This is checked after the branch above, so a device
                                            // found in configuration mode goes to CONFCOMMANDSEND2
                                            // without waiting for any command result.
                                            if (device.IsConfigMode) task.DevCurrent.StatOwn = ZBUS_NOTICES_OWN.CONFCOMMANDSEND2;

                                            InStatusPanel(task);
                                            break;
                                        }
                                        
                                    case ZBUS_NOTICES_OWN.CONFCOMMANDSEND:
                                        {
                                            
                                            if (task.GetKodSend() == 0 && kolQuery != 0) break; 
                                    
                                            StringBuilder sb = new StringBuilder(String.Format("WriteOneDeviceConf->KodSend {0:x}, kolQuery {1}, DevCurrent.StatOwn {2} ", task.GetKodSend(), kolQuery, task.DevCurrent.StatOwn));
                                            temp_state = task.ClearStatus();
                                            if (temp_state == PH_DRV_STATE_CONF_SIZE.S_WAIT) break;
                                            // A fault counts only while the device is still not in
                                            // configuration mode. It gives NOT_CAN_INITCOMPLETE,
                                            // which the finishing block maps to WRITED_ERROR and
                                            // TaskDoResult 3. A fault while IsConfigMode is
                                            // already true, or any other finished result, moves on
                                            // to CONFCOMMANDSEND2.
                                            if (temp_state == PH_DRV_STATE_CONF_SIZE.S_FAULT && device.IsConfigMode ==false)
                                            {
                                                device.StatOwn = ZBUS_NOTICES_OWN.NOT_CAN_INITCOMPLETE;
                                            }
                                            else if (temp_state != PH_DRV_STATE_CONF_SIZE.S_WAIT)
                                            {
                                                device.StatOwn = ZBUS_NOTICES_OWN.CONFCOMMANDSEND2;
                                            }
                                            sb.AppendFormat(" temp_state {0} DevCurrent.StatOwn {1} ",temp_state,task.DevCurrent.StatOwn);
                                            PelreVikMain.AddUserLogEntry(sb.ToString());
                                            InStatusPanel(task);
                                            break;
                                        }
                                    case ZBUS_NOTICES_OWN.CONFCOMMANDSEND2:
                                        {
                                            // This state has no wait guard: it logs that the
                                            // parent board is expected to erase the configuration
                                            // file, queues the command, and moves at once to
                                            // CONFCOMMANDRESEIVED2 to wait for its result.
                                            p1 = task.ParentPlat == null ? task.GetRefDevFromList(0) : task.ParentPlat;
                                            PelreVikMain.AddUserLogEntry(String.Format("{3} {4}WriteOneDeviceConf->(команда Ждем от платы {8} стирания файла конфигурации для {5}{0} Send {6}{1:x} Reseive {7}{2:x})",
                                                                                                ZBUS.StaticFunction.getAddressText(device.FullAdress), ZBUS_COMMANDS.CMD_CFG_VOLUME_PAGE_WR, ZBUS_NOTICES.EVT_DELETE_FILE,
                                                                                                " %%", " _F:", " _ADR:",
                                                                                                " _K:", " _I:", ZBUS.StaticFunction.getAddressText(p1.FullAdress)));

                                            task.FormWaitCommand(device, false, 129, 0x40, 255, 0, 0, null, ZBUS_NOTICES_OWN.WAIT_WRITE_DEVICE);
                                            device.StatOwn = ZBUS_NOTICES_OWN.CONFCOMMANDRESEIVED2;
                                            InStatusPanel(task);
                                            break;
                                        }
                                    case ZBUS_NOTICES_OWN.CONFCOMMANDRESEIVED2:
                                        {
                                            
                                            if (task.GetKodSend() == 0 && kolQuery != 0) break; 
                                        
                                            StringBuilder sb = new StringBuilder(String.Format("WriteOneDeviceConf->KodSend {0:x}, kolQuery {1}, DevCurrent.StatOwn {2} ", task.GetKodSend(), kolQuery, task.DevCurrent.StatOwn));
                                            
                                            temp_state = task.ClearStatus();
                                            if (temp_state == PH_DRV_STATE_CONF_SIZE.S_WAIT) break;
                                            // A fault after the erase request aborts with
                                            // ERROR_SAVECOMPLETE; any other finished result leads
                                            // to CONFCOMMANDRESEIVED, where the pages are written.
                                            if (temp_state == PH_DRV_STATE_CONF_SIZE.S_FAULT)
                                            {
                                                device.StatOwn = ZBUS_NOTICES_OWN.ERROR_SAVECOMPLETE;
                                                sb.AppendFormat(" temp_state {0} DevCurrent.StatOwn {1} ", temp_state, task.DevCurrent.StatOwn);
                                                PelreVikMain.AddUserLogEntry(sb.ToString());
                                            }
                                            else if (temp_state != PH_DRV_STATE_CONF_SIZE.S_WAIT)
                                            {
                                                device.StatOwn = ZBUS_NOTICES_OWN.CONFCOMMANDRESEIVED;
                                                sb.AppendFormat(" temp_state {0} DevCurrent.StatOwn {1} ", temp_state, task.DevCurrent.StatOwn);
                                                PelreVikMain.AddUserLogEntry(sb.ToString());
                                            }
                                            InStatusPanel(task);
                                            break;
                                        }
                                    case ZBUS_NOTICES_OWN.CONFCOMMANDRESEIVED:
                                        {
                                            
                                            int itsof = 0;
                                            // itsof is the page count from SizeConfSizeCount and
                                            // vse the key array from GetKeyAll; the loops index
                                            // vse from 0 to itsof-1, so they rely on GetKeyAll
                                            // returning at least itsof keys.
                                            itsof = device.SizeConfSizeCount();
                                            
                                            vse = device.GetKeyAll();
                                            InStatusPanelReset(task);
                                            if (vse.Length > 0)
                                            {
                                                // Every page is first marked S_WAIT, so the later
                                                // read-back can tell which pages have been
                                                // confirmed.
                                                for (int i = 0; i < itsof; i++)
                                                {
                                                    device.SetStateSizeConf(vse[i], PH_DRV_STATE_CONF_SIZE.S_WAIT);
                                                }
                                                
                                                // One write command per page: the payload is a fresh
                                                // array holding the first KolByte bytes of the
                                                // page's Data, addressed by A0 and A1 and numbered
                                                // j+1. The number is cast to byte, so with more than
                                                // 255 pages it wraps; index 255 gets 0.
                                                for (int j = 0; j < itsof; j++)
                                                {
                                                    x = device.GetOneSizeConf(vse[j]);
                                                    // Pages are skipped once the device is OFFLINE, and
                                                    // the state then goes to ERROR_SAVECOMPLETE instead
                                                    // of WAIT_IDENT_BEG.
                                                    if (x != null && device.StatDev != StateDev.OFFLINE)
                                                    {
                                                        
                                                        byte[] write_confsize = new byte[x.KolByte];
                                                        Array.Copy(x.Data, write_confsize, x.KolByte);
                                                        task.FormWaitCommand((byte)(j + 1), device, false, 129, 0xff, 255, x.A0, x.A1, write_confsize, ZBUS_NOTICES_OWN.UNKNOWN);
                                                    }
                                                }
                                            }
                            
                                            if (device.StatDev != StateDev.OFFLINE)
                                            {
                                                device.StatOwn = ZBUS_NOTICES_OWN.WAIT_IDENT_BEG;
                                                
                                            }
                                            else
                                            {
                                                device.StatOwn = ZBUS_NOTICES_OWN.ERROR_SAVECOMPLETE;
                                                
                                            }
                                            break;
                                        }
                                    case ZBUS_NOTICES_OWN.WAIT_IDENT_BEG:
                                        {
                                            // Stricter guard than the others: nothing happens
                                            // until the send list is completely empty, that is,
                                            // until all page writes queued by CONFCOMMANDRESEIVED
                                            // have left the list.
                                            if (kolQuery > 0) break;
                                            int itsof = 0;
                                            itsof = device.SizeConfSizeCount();
                                            
                                            vse = device.GetKeyAll();
                                            if (vse.Length > 0)
                                            {

                                                // States are reset to S_WAIT again because the
                                                // read-back results settle them page by page in
                                                // WAIT_ALL_CONFSIZE.
                                                for (int i = 0; i < itsof; i++)
                                                {
                                                    device.SetStateSizeConf(vse[i], PH_DRV_STATE_CONF_SIZE.S_WAIT);
                                                }
                                                // WaitReadAfterSave gives a per-type delay in
                                                // milliseconds; Thread.Sleep blocks the calling
                                                // thread for that long before any read command is
                                                // queued, and a value of 0 or less means no pause.
                                                int waitCountBeforeRead = GetString.WaitReadAfterSave(device.DevType);
                                                if(waitCountBeforeRead > 0) 
                                                {
                                                    PelreVikMain.AddUserLogEntry(String.Format("Ждем перед чтением"));
                                                    System.Threading.Thread.Sleep(waitCountBeforeRead);
                                                }
                                                
                                            
                                                device.StatOwn = ZBUS_NOTICES_OWN.WAIT_ALL_CONFSIZE;
                                                for (int j = 0; j < itsof; j++)
                                                {
                                                    x = device.GetOneSizeConf(vse[j]);
                                                    if(x != null && device.StatDev != StateDev.OFFLINE)
                                                    {// Чтобы при offline не отправлять команду магистраль занято и тормозит оно
                                                        
                                                        ZBUS_NOTICES_OWN waitstatusOwnOperation = ZBUS_NOTICES_OWN.WAIT_WRITE_DEVICE;
                                                        // For adapter types, the page with A0 3 and A1 1 has
                                                        // its State set to S_NOT_, which is none of S_WAIT,
                                                        // S_UNKNOWN or S_FAULT, so the checks in
                                                        // WAIT_ALL_CONFSIZE do not count it. Its read
                                                        // command is still queued below.
                                                        if (GetString.isAdapterType(device.DevType))
                                                        {
                                                            if (x.A0 == 3 && x.A1 == 1)
                                                            {
                                                                x.State = PH_DRV_STATE_CONF_SIZE.S_NOT_;
                                                            }
                                                        }
                                                        task.FormWaitCommand((byte)(j + 1), device, false, 1, 0xB2, 255, x.A0, x.A1, null, waitstatusOwnOperation);
                                                    }
                                                    // Without verification the loop stops after the
                                                    // first index, so at most one read command is
                                                    // queued, and WAIT_ALL_CONFSIZE later marks the
                                                    // remaining S_WAIT pages S_SUCCESS. With DoVerifi,
                                                    // every page is read back.
                                                    if(task.DoVerifi == false)
                                                        break;
                                                }
                                            }
                                            if (device.StatDev != StateDev.OFFLINE)
                                            {
                                                device.StatOwn = ZBUS_NOTICES_OWN.WAIT_ALL_CONFSIZE;
                                                
                                            }
                                            else
                                            {
                                                device.StatOwn = ZBUS_NOTICES_OWN.ERROR_SAVECOMPLETE;
                                                
                                            }
                                            break;
                                        }
                                    case ZBUS_NOTICES_OWN.WAIT_ALL_CONFSIZE:
                                        {
                                            
                                            if (task.GetKodSend() == 0 && kolQuery != 0) break; 
                                            
                                            PH_DRV_STATE_CONF_SIZE readState = PH_DRV_STATE_CONF_SIZE.S_UNKNOWN;
                                            byte task_curr_nom = 0;
                                            byte task_curr_nompaq = 0;
                                            byte task_set = 0, task_dop = 0, task_dop2 = 0;
                                            int itsof = 0;
                                            int result = 0;
                                            itsof = device.SizeConfSizeCount();
                                            vse = device.GetKeyAll();
                                            // GetOpisCommandParam fills in the page and packet
                                            // numbers and the read state of the task's current
                                            // command.
                                            task.GetOpisCommandParam(ref task_curr_nom, ref task_curr_nompaq, out readState, out task_set, out task_dop, out task_dop2);
                                            if (readState == PH_DRV_STATE_CONF_SIZE.S_FAULT || (task.DoVerifi && (readState == PH_DRV_STATE_CONF_SIZE.S_NOT_VERIFI)))
                                            {
                                                PelreVikMain.AddUserLogEntry(String.Format("{1}  {2}WriteOneDeviceConf->страница конфигурации  не прочитано {3}{0}  {4}{5} {6}{7}",
                                                                                                     ZBUS.StaticFunction.getAddressText(device.FullAdress),
                                                                                                     "_DRV_WARNING_ ", " _F:", " _ADR:", " _NT:", task_curr_nompaq, " _NS:", task_curr_nom));
                                                // The page key combines the two numbers,
                                                // task_curr_nom as the low byte and task_curr_nompaq
                                                // as the high byte. For example, nom 5 and nompaq 2
                                                // give 5 + (2 << 8) = 517. That page is marked
                                                // S_FAULT when its read failed, or when verification
                                                // is on and it did not verify.
                                                uint key = (uint)(task_curr_nom + (task_curr_nompaq << 8));
                                                device.SetStateSizeConf(key, PH_DRV_STATE_CONF_SIZE.S_FAULT);
                                            }
                                            temp_state = task.ClearStatus();
                                            // A fault, or any finished result when not verifying,
                                            // settles every page still in S_WAIT: S_FAULT if
                                            // DoVerifi is set, S_SUCCESS otherwise. The send list
                                            // is then cleared, so no remaining reads go out.
                                            if (temp_state == PH_DRV_STATE_CONF_SIZE.S_FAULT || (temp_state != PH_DRV_STATE_CONF_SIZE.S_WAIT && task.DoVerifi == false))
                                            {
                                                for (uint k = 0; k < device.SizeConfSizeCount(); k++)
                                                {
                                                    if (device.GetStateSizeConf(vse[k]) == PH_DRV_STATE_CONF_SIZE.S_WAIT)
                                                    {
                                                        if (task.DoVerifi == true)
                                                            device.SetStateSizeConf(vse[k], PH_DRV_STATE_CONF_SIZE.S_FAULT);
                                                        else device.SetStateSizeConf(vse[k], PH_DRV_STATE_CONF_SIZE.S_SUCCESS);
                                                    }
                                                }
                                                task.ListCommandSendClear();
                                            }
                                        
                                    
                                            // result encodes the outcome: -1 means still waiting
                                            // (the status is S_WAIT or some page is still S_WAIT),
                                            // 0 means all pages settled cleanly, 2 means a page
                                            // was left S_UNKNOWN, and 1 means a page is S_FAULT.
                                            // The scan stops at the first page that is S_UNKNOWN
                                            // or S_FAULT, so whichever comes first in key order
                                            // decides between 2 and 1.
                                            if (temp_state != PH_DRV_STATE_CONF_SIZE.S_WAIT)
                                            {
                                                for (uint pp = 0; pp < device.SizeConfSizeCount(); pp++)
                                                {
                                                    if (device.GetStateSizeConf(vse[pp]) == PH_DRV_STATE_CONF_SIZE.S_WAIT)
                                                    {
                                                        result = -1;
                                                        kolQuery = task.ListCommandSendCount();
                                                        break;
                                                    }
                                                }
                                                if (result == 0)
                                                {
                                                    for (uint p = 0; p < device.SizeConfSizeCount(); p++)
                                                    {
                                                        if (device.GetStateSizeConf(vse[p]) == PH_DRV_STATE_CONF_SIZE.S_UNKNOWN)
                                                        {
                                                            result = 2;
                                                            break;
                                                        }
                                                        if (device.GetStateSizeConf(vse[p]) == PH_DRV_STATE_CONF_SIZE.S_FAULT)
                                                        {
                                                            result = 1;
                                                            break;
                                                        }
                                                    }
                                                }

                                            }
                                            else result = -1;
                                            // result 0 finishes with SAVECOMPLETE; the kind of
                                            // success recorded in StatWriteProg depends on
                                            // DoVerifi, as set in the two branches.
                                            if(result == 0)
                                            {
                                                    device.StatOwn = ZBUS_NOTICES_OWN.SAVECOMPLETE;
                                                    if (task.DoVerifi == true) 
                                                    {
                                                        device.StatWriteProg = StateProg.WRITED;
                                                        
                                                    }
                                                    else
                                                    {
                                                        device.StatWriteProg = StateProg.WRITED_VERIFI_YES;
                                                        
                                                    }
                                            }
                                            // Both failure codes give ERROR_SAVECOMPLETE, and
                                            // StatWriteProg becomes WRITED_ERROR unless it already
                                            // reads WRITED_VERIFI_NO, which is kept. result -1
                                            // changes nothing, so the case runs again on the next
                                            // call.
                                            if((result == 2)||(result == 1))
                                            {
                                                device.StatOwn = ZBUS_NOTICES_OWN.ERROR_SAVECOMPLETE;
                                                if (device.StatWriteProg != StateProg.WRITED_VERIFI_NO)
                                                    device.StatWriteProg = StateProg.WRITED_ERROR;
                                            }
                                            break;
                                        }
                                    case ZBUS_NOTICES_OWN.SAVECOMPLETE:
                                        {
                                            // After saving, an adapter with FullAdress below 256
                                            // gets the reset command named in the log and waits in
                                            // WAIT_AFTER_RESET_SEND. PO types are put back into
                                            // configuration mode instead. All other devices finish
                                            // here with INITCOMPLETE.
                                            if (GetString.isAdapterType(device.DevType) && device.FullAdress < 256)
                                            {
                                                InStatusPanel(task);
                                                PelreVikMain.AddUserLogEntry(String.Format("{3}  {4}SendResetForEndWriteConf->(команда Сброса  для {5}{0} Send {6}{1} Reseive {7}{2})",
                                                                                                                    ZBUS.StaticFunction.getAddressText(device.FullAdress), ZBUS_COMMANDS.CMD_RST_RESET, ZBUS_NOTICES.EVT_RESET,
                                                                                                                    " %%", " _F:", " _ADR:",
                                                                                                                    " _K:", " _I:"));
                                                task.FormWaitCommand(device, false, 208, 0xC0, 255, 0x00, 0, null, ZBUS_NOTICES_OWN.WAIT_WRITE_DEVICE);
                                                task.DevCurrent.StatOwn = ZBUS_NOTICES_OWN.WAIT_AFTER_RESET_SEND;
                                                break;
                                            }
                                            if (GetString.isPoType(device.DevType))
                                            {
                                                device.Kod_received = ZBUS_NOTICES.UNKNOWN;
                                                PelreVikMain.AddUserLogEntry(String.Format("{3}  {4}WriteOneDeviceConf->(команда Переход в режим конфигурирования (повторно)  для {5}{0} Send {6}{1} Reseive {7}{2})",
                                                                                                                    ZBUS.StaticFunction.getAddressText(device.FullAdress), ZBUS_COMMANDS.CMD_CFG_MASK, ZBUS_NOTICES.EVT_CONFIG_MODE,
                                                                                                                    " %%", " _F:", " _ADR:",
                                                                                                                    " _K:", " _I:"));

                                                task.FormWaitCommand(device, false, 140, 0xCC, 255, 0x00, 0, null, ZBUS_NOTICES_OWN.WAIT_WRITE_DEVICE);
                                                task.DevCurrent.StatOwn = ZBUS_NOTICES_OWN.CONFCOMMANDSEND_REPEAT;
                                                // For PH_PANEL and PHE_PANEL the case stops after
                                                // queuing the repeat; other PO devices also pass
                                                // their children to AddAllTotestPOChildrLst.
                                                if (device.DevType == ZBUS.DEVICES.PH_PANEL || device.DevType == ZBUS.DEVICES.PHE_PANEL)
                                                    break;
                                                device.AddAllTotestPOChildrLst(false, true);
                                                break;
                                            }
                                            
                                            InStatusPanel(task);
                                            // Reaching INITCOMPLETE clears the send list and
                                            // resets the command state to S_UNKNOWN, so nothing
                                            // from this sequence is left pending in the task.
                                            task.DevCurrent.StatOwn = ZBUS_NOTICES_OWN.INITCOMPLETE;
                                            task.ListCommandSendClear();
                                            task.SetStateOpisCommand(PH_DRV_STATE_CONF_SIZE.S_UNKNOWN);
                                            
                                            break;
                                        }
                                        
                                    case ZBUS_NOTICES_OWN.CONFCOMMANDSEND_REPEAT:
                                        {
                                            if (task.GetKodSend() == 0 && kolQuery != 0) break;
                                            StringBuilder sb = new StringBuilder(String.Format("WriteOneDeviceConf->KodSend {0:x}, kolQuery {1}, DevCurrent.StatOwn {2} ", task.GetKodSend(), kolQuery, task.DevCurrent.StatOwn));
                                            temp_state = task.ClearStatus();
                                            
                                            // The repeated configuration-mode command only has to
                                            // finish: any result other than S_WAIT, including a
                                            // fault, leads to INITCOMPLETE.
                                            if (temp_state == PH_DRV_STATE_CONF_SIZE.S_WAIT) break;
                                            
                                            InStatusPanel(task);
                                            task.DevCurrent.StatOwn = ZBUS_NOTICES_OWN.INITCOMPLETE; 
                                            task.ListCommandSendClear();
                                            task.SetStateOpisCommand(PH_DRV_STATE_CONF_SIZE.S_UNKNOWN);
                                            sb.AppendFormat(" temp_state {0} DevCurrent.StatOwn {1} ", temp_state, task.DevCurrent.StatOwn);
                                            PelreVikMain.AddUserLogEntry(sb.ToString());
                                            
                                            break;
                                        }
                                    case ZBUS_NOTICES_OWN.WAIT_AFTER_RESET_SEND:
                                        {
                                            if (task.GetKodSend() == 0 && kolQuery != 0) break; 
                                            StringBuilder sb = new StringBuilder(String.Format("WriteOneDeviceConf->KodSend {0:x}, kolQuery {1}, DevCurrent.StatOwn {2} ", task.GetKodSend(), kolQuery, task.DevCurrent.StatOwn));
                                            temp_state = task.ClearStatus();
                                            if (temp_state == PH_DRV_STATE_CONF_SIZE.S_WAIT) break;
                                            // Only adapters evaluate the reset's outcome: a fault
                                            // is logged and becomes ERROR_SAVECOMPLETE, anything
                                            // else becomes INITCOMPLETE. Other device types go to
                                            // INITCOMPLETE below without a log entry or status
                                            // update.
                                            if (GetString.isAdapterType(device.DevType))
                                            {
                                                if (temp_state == PH_DRV_STATE_CONF_SIZE.S_FAULT)
                                                {
                                                    PelreVikMain.AddUserLogEntry(String.Format("{2}  {3}WriteOneDeviceConf->Ошибка при отправки команды сброса {4}{0} {1} ", ZBUS.StaticFunction.getAddressText(device.FullAdress), device.DevType, "_DRV_WARNING_ ", " _F:", " _ADR:"));
                                                    task.DevCurrent.StatOwn = ZBUS_NOTICES_OWN.ERROR_SAVECOMPLETE;
                                                }
                                                else
                                                {
                                                    task.DevCurrent.StatOwn = ZBUS_NOTICES_OWN.INITCOMPLETE;
                                                    task.ListCommandSendClear();
                                                    
                                                    task.SetStateOpisCommand(PH_DRV_STATE_CONF_SIZE.S_UNKNOWN);
                                                }
                                                sb.AppendFormat(" temp_state {0} DevCurrent.StatOwn {1} ", temp_state, task.DevCurrent.StatOwn);
                                                PelreVikMain.AddUserLogEntry(sb.ToString());
                                                InStatusPanel(task);
                                                break;
                                            }
                                            task.DevCurrent.StatOwn = ZBUS_NOTICES_OWN.INITCOMPLETE;
                                            task.ListCommandSendClear();
                                            task.SetStateOpisCommand(PH_DRV_STATE_CONF_SIZE.S_UNKNOWN);
                                            break;
                                        }
                                    case ZBUS_NOTICES_OWN.ERROR_SAVECOMPLETE:
                                        {
                                            // ERROR_SAVECOMPLETE is an intermediate error state;
                                            // this step only turns it into ERROR_INITCOMPLETE,
                                            // which the finishing block handles.
                                            task.DevCurrent.StatOwn = ZBUS_NOTICES_OWN.ERROR_INITCOMPLETE;
                                            InStatusPanel(task);
                                            PelreVikMain.AddUserLogEntry(String.Format("{2}  {3}WriteOneDeviceConf->Ошибка ERROR_SAVECOMPLETE (beg){4}{0} {1} ",
                                                                                     ZBUS.StaticFunction.getAddressText(device.FullAdress),
                                                                                     device.DevType, "_DRV_WARNING_ ", " _F:", " _ADR:"));
                                            break;
                                        }
                                    case ZBUS_NOTICES_OWN.MASK_INITCOMPLETE:
                                        {
                                            // MASK_INITCOMPLETE becomes MASK_DO_INITCOMPLETE; the
                                            // ClearStatus result is not used and only resets the
                                            // command status.
                                            task.DevCurrent.StatOwn = ZBUS_NOTICES_OWN.MASK_DO_INITCOMPLETE;
                                            InStatusPanel(task);
                                            temp_state = task.ClearStatus();
                                            PelreVikMain.AddUserLogEntry(String.Format("{2}  {3}WriteOneDeviceConf->Ошибка MASK_DO_INITCOMPLETE (beg){4}{0} {1} ",
                                                                                     ZBUS.StaticFunction.getAddressText(device.FullAdress),
                                                                                     device.DevType, "_DRV_WARNING_ ", " _F:", " _ADR:"));
                                            break;
                                        }
                                }
                            }
                            // Finishing block: maps the final StatOwn onto StatWriteProg and
                            // TaskDoResult, clears the command list, and always ends by setting
                            // StatOwnbaseAction to END_CONF.
                            if (device.IsSelfConfOwn())
                            {
                                InStatusPanel(task);
                                // An OFFLINE or UNKNOWN_PARENTPROBLEM device is forced to
                                // ERROR_INITCOMPLETE here, so the error branch below applies to it
                                // in this same call.
                                if (task.DevCurrent.StatDev == StateDev.OFFLINE || task.DevCurrent.StatDev == StateDev.UNKNOWN_PARENTPROBLEM)
                                {
                                    task.TaskDoResult = 1;
                                    task.DevCurrent.StatOwn = ZBUS_NOTICES_OWN.ERROR_INITCOMPLETE;
                                    InStatusPanel(task);
                                    if (GetString.isAdapterType(task.DevCurrent.DevType) || GetString.isCuType(task.DevCurrent.DevType) || GetString.isPoType(task.DevCurrent.DevType))
                                    {
                                        RemoveAllChidr(task);
                                    }
                                    PelreVikMain.AddUserLogEntry(String.Format("WriteOneDeviceConf Offline (change to EndConf) для {1:x} task.statOwn {0} devCurrent.statOwn {2} task.СurrentDeviceInList {3} state {4} statWProg {5}", task.StatOwnbaseAction, task.DevCurrent.FullAdress, task.DevCurrent.StatOwn, task.CurrentDeviceInList, task.DevCurrent.StatDev, task.DevCurrent.StatWriteProg));
                                }
                                // On success, StatWriteProg follows the task command:
                                // WRITE_CONFIG_AND_VERIFI gives WRITED_VERIFI_YES, any other
                                // command gives WRITED.
                                if (task.DevCurrent.StatOwn == ZBUS_NOTICES_OWN.INITCOMPLETE)
                                {
                                    task.ClearCommandList();
                                    if (task.Command == SELECTED_ACTION.WRITE_CONFIG_AND_VERIFI)
                                        task.DevCurrent.StatWriteProg = StateProg.WRITED_VERIFI_YES;
                                    else task.DevCurrent.StatWriteProg = StateProg.WRITED;

                                }
                                if (task.DevCurrent.StatOwn == ZBUS_NOTICES_OWN.ERROR_INITCOMPLETE)
                                {
                                    // Pages still in S_WAIT were never confirmed; each is listed
                                    // in the log by its A1 and A0 values, and a warning with their
                                    // count is written only if there is at least one.
                                    int itsof = 0, countChechSizeConfNot = 0;
                                    itsof = device.SizeConfSizeCount();
                                    vse = device.GetKeyAll();
                                    StringBuilder sb = new StringBuilder("ReadConf");
                                    for (int i = 0; i < itsof; i++)
                                    {

                                        x = device.GetOneSizeConf(vse[i]);
                                        if (x != null && x.State == PH_DRV_STATE_CONF_SIZE.S_WAIT)
                                        {
                                            sb.AppendFormat(" нет-[т-0x{0:x}с-0x{1:x}] ", x.A1, x.A0);
                                            countChechSizeConfNot++;
                                        }

                                    }
                                    if (countChechSizeConfNot > 0)
                                    {
                                        PelreVikMain.AddUserLogEntry(String.Format("{3}  {4}WriteOneConf->НЕ СМОГЛИ ПРАВИЛЬНО ПРОЧИТАТЬ {0} СТРАНИЦ для устройства {1} {5} {2}", countChechSizeConfNot, device.DevType,
                                                                                     ZBUS.StaticFunction.getAddressText(device.FullAdress), "_DRV_WARNING_ ", " _F:", " _ADR:"));
                                        PelreVikMain.AddUserLogEntry(sb.ToString());
                                    }
                                    task.ClearCommandList();
                                    // WRITED_VERIFI_NO and Type_Error are more specific outcomes
                                    // and are kept; every other value becomes WRITED_ERROR.
                                    // TaskDoResult 1 marks the failure for the task.
                                    if (task.DevCurrent.StatWriteProg != StateProg.WRITED_VERIFI_NO &&
                                        task.DevCurrent.StatWriteProg != StateProg.Type_Error)
                                        task.DevCurrent.StatWriteProg = StateProg.WRITED_ERROR;
                                    task.TaskDoResult = 1;
                                    // An adapter still gets the reset command after a failed
                                    // write, and StatOwn becomes WAIT_AFTER_RESET_SEND, although
                                    // the task is marked END_CONF at the end of this same block.
                                    if (GetString.isAdapterType(device.DevType))
                                    {
                                        PelreVikMain.AddUserLogEntry(String.Format("{3}  {4}SendResetForEndWriteConf->(команда Сброса  для {5}{0} Send {6}{1} Reseive {7}{2})",
                                                                                       ZBUS.StaticFunction.getAddressText(device.FullAdress), ZBUS_COMMANDS.CMD_RST_RESET, ZBUS_NOTICES.EVT_RESET,
                                                                                       " %%", " _F:", " _ADR:",
                                                                                       " _K:", " _I:"));
                                        task.FormWaitCommand(device, false, 208, 0xC0, 255, 0x00, 0, null, ZBUS_NOTICES_OWN.WAIT_WRITE_DEVICE);
                                        task.DevCurrent.StatOwn = ZBUS_NOTICES_OWN.WAIT_AFTER_RESET_SEND;
                                    }


                                }
                                // NOT_INITCOMPLETE records NOT_WRITED and leaves TaskDoResult
                                // untouched.
                                if (task.DevCurrent.StatOwn == ZBUS_NOTICES_OWN.NOT_INITCOMPLETE)
                                {
                                    task.DevCurrent.StatWriteProg = StateProg.NOT_WRITED;
                                    task.ClearCommandList();

                                }
                                // NOT_CAN_INITCOMPLETE, set when switching into configuration mode
                                // failed, is the only outcome that gives TaskDoResult 3.
                                if (task.DevCurrent.StatOwn == ZBUS_NOTICES_OWN.NOT_CAN_INITCOMPLETE)
                                {

                                    task.DevCurrent.StatWriteProg = StateProg.WRITED_ERROR;                                        
                                    task.TaskDoResult = 3;
                                    task.ClearCommandList();

                                }
                                // A masked device ends with TaskDoResult 1 and WRITED_ERROR, and
                                // its StatDev is set to MASKED.
                                if (task.DevCurrent.StatOwn == ZBUS_NOTICES_OWN.MASK_DO_INITCOMPLETE)
                                {
                                    task.TaskDoResult = 1;
                                    device.StatDev = StateDev.MASKED;
                                    task.ClearCommandList();
                                    task.DevCurrent.StatWriteProg = StateProg.WRITED_ERROR;
                                }
                                task.StatOwnbaseAction = ZBUS_NOTICES_OWN.END_CONF;
                            }
                            
                        }
                        else
                        {
                            
                            task.DevCurrent.StatOwn = ZBUS_NOTICES_OWN.ERROR_INITCOMPLETE;
                            InStatusPanel(task);
                            if (GetString.isAdapterType(task.DevCurrent.DevType) || GetString.isCuType(task.DevCurrent.DevType) || GetString.isPoType(task.DevCurrent.DevType))
                            {
                                RemoveAllChidr(task);
                            }
                            task.StatOwnbaseAction = ZBUS_NOTICES_OWN.END_CONF;
                            task.DevCurrent.StatWriteProg = StateProg.WRITED_ERROR;
                             PelreVikMain.AddUserLogEntry(String.Format("WriteOneDeviceConf (change to EndConf) для {1:x} task.statOwn {0} devCurrent.statOwn {2} task.СurrentDeviceInList {3} state {4} statWProg {5}", task.StatOwnbaseAction, task.DevCurrent.FullAdress, task.DevCurrent.StatOwn, task.CurrentDeviceInList, task.DevCurrent.StatDev, task.DevCurrent.StatWriteProg));
                        }
                    }//NOT_EXIST
                    else
                    {
                        task.StatOwnbaseAction = ZBUS_NOTICES_OWN.END_CONF;
                        PelreVikMain.AddUserLogEntry(String.Format("WriteOneDeviceConf (change to EndConf) для {1:x} task.statOwn {0} devCurrent.statOwn {2} task.СurrentDeviceInList {3} state {4} statProg {5}", task.StatOwnbaseAction, task.DevCurrent.FullAdress, task.DevCurrent.StatOwn, task.CurrentDeviceInList, task.DevCurrent.StatDev, task.DevCurrent.StatProg));
                        
                    }
                    // Runs at the end of every call that gets this far (the early return for code
                    // 206 skips it), under lockCommandList like the count taken before the switch.
                    lock (task.lockCommandList)
                    {
                        task.NewCommandCanOrNotCanSend(device);
                    }
                }
                catch (Exception e)
                {
                    PelreVikMain.AddException(e);
                    task.DevCurrent.StatOwn = ZBUS_NOTICES_OWN.ERROR_INITCOMPLETE;
                    task.StatOwnbaseAction = ZBUS_NOTICES_OWN.END_CONF;
                }
            }//task.DevCurrent != null
            else
            {
                task.StatOwnbaseAction = ZBUS_NOTICES_OWN.END_CONF;
                PelreVikMain.AddUserLogEntry(String.Format("WriteOneDeviceConf->(task.DevCurrent==null"));
            }
        }
    }
    
}
