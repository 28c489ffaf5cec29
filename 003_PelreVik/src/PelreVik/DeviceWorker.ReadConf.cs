/*
 * Reads one device's configuration as a state machine kept in task.DevCurrent.StatOwn, and each
 * call to ReadOneDeviceConf runs at most one switch case. The cases queue bus commands through
 * task.FormWaitCommand and judge replies through task.ClearStatus and task.GetOpisCommandParam.
 * The path goes from UNKNOWN through a reset, a type read, an optional state read, a command with
 * code 0xbc, then identification and page reads. It ends in SAVECOMPLETE, ERROR_SAVECOMPLETE or
 * MASK_INITCOMPLETE and their INITCOMPLETE counterparts. Once dev.IsSelfConfOwn() reports true,
 * the outcome is copied into StatProg and the task is marked END_CONF. Page results are kept in
 * the device's size table, keyed by NT + (NS << 8), and SendIdentSize fills the identification
 * entries of that table.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Threading;
using ZBUS;

namespace PelreVik
{
    public partial class DeviceWorker
    {
        /// <summary>
        /// Advances the configuration read of task.DevCurrent by one step and returns, so each
        /// further step needs another call. A null DevCurrent sets the task to ERROR. A missing or
        /// offline device ends the task with END_CONF. Any exception is logged and sets the device
        /// state to ERROR_INITCOMPLETE. Unless it returns early at the wait-list check or throws,
        /// every call ends by letting task.NewCommandCanOrNotCanSend adjust the send queue for this
        /// device.
        /// </summary>
        public void ReadOneDeviceConf(BaseAction task)
        {
            // Keys of the three identification entries that SendIdentSize fills, in the form NT +
            // (NS << 8): 0x101, 0x102 and 0x103.
            uint[] identConfSize = new uint[3] { 0x100 + 1, 0x100 + 2, 0x100 + 3 };
            // Keys whose states WAIT_IDENT_BEG checks before it queues more pages: the three
            // identification keys plus 0x201 to 0x205. Their order matters, because the fault path
            // there overwrites only the first five slots of temp_state.
            uint[] statusConfSize = new uint[8] { 0x100 + 1, 0x100 + 2, 0x100 + 3, 0x200 + 1, 0x200 + 2, 0x200 + 3, 0x200 + 4, 0x200 + 5 };
            // States read for the eight keys of statusConfSize, index for index.
            PH_DRV_STATE_CONF_SIZE[] temp_state = new PH_DRV_STATE_CONF_SIZE[8];
                                               
            // Number of commands still queued in the task, sampled under lockCommandList before
            // the switch; WAIT_ALL_CONFSIZE samples it again.
            int commandSendCount = 0; 
            BaseDevice dev = null; 
            // Reply fields filled by GetOpisCommandParam; NT and NS are combined into a page key.
            byte iNT = 0;
            byte iNS = 0;
            byte iP = 0;
            byte iRT = 0;
            byte iCS = 0;
            
            if (task.DevCurrent != null)
            {
                dev = task.DevCurrent;
                try
                {
                    // Only devices that exist and are not offline run the state machine; the else
                    // branches near the end close the task instead.
                    if (task.DevCurrent.StatProg != StateProg.NOT_EXIST)
                    {
                        if (task.DevCurrent.StatDev != StateDev.OFFLINE)
                        {
                            // IsSelfConfOwn is checked again after the switch, so if the step just
                            // taken makes it true, the outcome is recorded in the same call.
                            if (!dev.IsSelfConfOwn())
                            {
                                // For a device on the initialisation wait list, a receive code of
                                // 206 is checked against the stored state first. With S_WAIT the
                                // method returns at once, skipping both the switch and the queue
                                // adjustment at the end. With S_FAULT the status is cleared and
                                // the state is forced to ERROR_SAVECOMPLETE, which the switch
                                // below turns into ERROR_INITCOMPLETE during this same call.
                                if (IsDeviceInizializeWaitList(task.DevCurrent.FullAdress))
                                {
                                    if (task.GetKodReceive() == 206 && task.GetStateOpisCommand() == PH_DRV_STATE_CONF_SIZE.S_WAIT)
                                    {
                                        return;
                                    }
                                    if (task.GetKodReceive() == 206 && task.GetStateOpisCommand() == PH_DRV_STATE_CONF_SIZE.S_FAULT)
                                    {
                                        var temp_state1 = task.ClearStatus();
                                        task.DevCurrent.StatOwn = ZBUS_NOTICES_OWN.ERROR_SAVECOMPLETE;                                      
                                    }
                                }

                                // The same lock also guards the NewCommandCanOrNotCanSend call at
                                // the end of the method.
                                lock (task.lockCommandList)
                                {
                                    commandSendCount = task.ListCommandSendCount();
                                }
                                
                                // Each case performs one step and usually sets the next state. A
                                // case that only breaks leaves StatOwn unchanged, so the same step
                                // is tried again on the next call.
                                switch (task.DevCurrent.StatOwn)
                                {

                                    case ZBUS_NOTICES_OWN.UNKNOWN:
                                        {//начиная с этого момента начинаем передавать данные на сервер мы настроены-один раз
                                            // The check below can override this value, so an
                                            // offline or masked device goes straight to
                                            // ERROR_INITCOMPLETE without any command being queued.
                                            task.DevCurrent.StatOwn = ZBUS_NOTICES_OWN.RESET_INIZIALISE;

                                            if (task.DevCurrent.StatDev == StateDev.OFFLINE || task.DevCurrent.StatDev == StateDev.MASKED)
                                            {
                                                task.DevCurrent.StatOwn = ZBUS_NOTICES_OWN.ERROR_INITCOMPLETE;
                                            }
                                        } break;

                                    case ZBUS_NOTICES_OWN.RESET_INIZIALISE:
                                        {
                                            // ClearStatus reports the state of the previous
                                            // exchange. While that state is S_WAIT, nothing new is
                                            // queued and the case repeats on the next call.
                                            var temp_state1 = task.ClearStatus();
                                            if (temp_state1 == PH_DRV_STATE_CONF_SIZE.S_WAIT)
                                                break;//ожидаем когда придет ответ

                                            // Queues a command with code 0xbb; WAIT_TYPE_READ
                                            // evaluates its answer.
                                            task.FormWaitCommand(dev, false, (byte)10, (byte)0xbb, 0xff, 0x00, 0x00, null, ZBUS_NOTICES_OWN.WAIT_READ_DEVICE);
                                            task.DevCurrent.StatOwn = ZBUS_NOTICES_OWN.WAIT_TYPE_READ;
                                        } break;

                                    case ZBUS_NOTICES_OWN.WAIT_TYPE_READ:
                                        {
                                            // The step waits only when both conditions hold. For
                                            // example, a send code of 0 with two commands queued
                                            // keeps WAIT_TYPE_READ, while a send code of 0 with an
                                            // empty queue lets the step go ahead. The same guard
                                            // is repeated in the later cases.
                                            if (task.GetKodSend() == 0 && commandSendCount != 0)
                                                break;//если не было передачи
                                            var temp_state1 = task.ClearStatus();
                                            if (temp_state1 == PH_DRV_STATE_CONF_SIZE.S_WAIT)
                                                break;//ожидаем когда придет ответ
                                            // S_FAULT is logged and S_NOT_ is not, but both lead
                                            // to ERROR_SAVECOMPLETE. Any other finished state
                                            // counts as a successful type read.
                                            if (temp_state1 == PH_DRV_STATE_CONF_SIZE.S_FAULT)
                                            {
                                                PelreVikMain.AddUserLogEntry(string.Format("{2}  {3}ReadConf->Ошибка при чтении типа {4}{0} {1} ", ZBUS.StaticFunction.getAddressText(dev.FullAdress), dev.DevType, "_DRV_WARNING_ ", " _F:", " _ADR:"));
                                                task.DevCurrent.StatOwn = ZBUS_NOTICES_OWN.ERROR_SAVECOMPLETE;
                                            }
                                            else if (temp_state1 == PH_DRV_STATE_CONF_SIZE.S_NOT_)
                                            {
                                                task.DevCurrent.StatOwn = ZBUS_NOTICES_OWN.ERROR_SAVECOMPLETE;
                                            }
                                            else
                                            {
                                                // Devices of a masked type and remote tables get an
                                                // extra command with code 0xb1 before the
                                                // configuration read; all other devices go straight
                                                // to TYPE_READ.
                                                if (dev.IsMaskedType() || dev.DevType == ZBUS.DEVICES.REMOTE_TABLE)
                                                {
                                                    task.FormWaitCommand(dev, false, 14, 0xb1, 0xff, 0x00, 0x00, null, ZBUS_NOTICES_OWN.WAIT_READ_DEVICE);
                                                    task.DevCurrent.StatOwn = ZBUS_NOTICES_OWN.WAIT_STATE_READ;
                                                }
                                                else
                                                    task.DevCurrent.StatOwn = ZBUS_NOTICES_OWN.TYPE_READ;
                                            }
                                        } break;
                                    case ZBUS_NOTICES_OWN.WAIT_STATE_READ:
                                        {
                                            if (task.GetKodSend() == 0 && commandSendCount != 0)
                                                break;//если не было передачи
                                            // S_WAIT has no early break in this case. It only
                                            // skips both branches below and leaves StatOwn
                                            // unchanged, while the StatDev reset further down
                                            // still runs.
                                            var temp_state1 = task.ClearStatus();

                                            if (temp_state1 == PH_DRV_STATE_CONF_SIZE.S_FAULT)
                                            {
                                                if (task.DevCurrent.StatOwn != ZBUS_NOTICES_OWN.MASK_INITCOMPLETE)
                                                    task.DevCurrent.StatOwn = ZBUS_NOTICES_OWN.ERROR_SAVECOMPLETE;
                                            }
                                            else if (temp_state1 != PH_DRV_STATE_CONF_SIZE.S_WAIT)
                                            {
                                                // A device that now reports MASKED finishes as
                                                // masked; any other device continues with TYPE_READ.
                                                if (task.DevCurrent.StatDev == StateDev.MASKED)
                                                    task.DevCurrent.StatOwn = ZBUS_NOTICES_OWN.MASK_INITCOMPLETE;
                                                else
                                                    task.DevCurrent.StatOwn = ZBUS_NOTICES_OWN.TYPE_READ;
                                            }
                                            // Runs on every pass through this case, including
                                            // S_WAIT and S_FAULT, so any StatDev other than
                                            // OFFLINE or MASKED becomes NOT_DEFINED.
                                            if (task.DevCurrent.StatDev != StateDev.OFFLINE && task.DevCurrent.StatDev != StateDev.MASKED)
                                                task.DevCurrent.StatDev = StateDev.NOT_DEFINED;
                                        } break;
                                    // Calls SizeOpisKonfClear and ReadSizeConfClear on the device
                                    // before queueing the command with code 0xbc and moving to
                                    // WAIT_UART.
                                    case ZBUS_NOTICES_OWN.TYPE_READ:
                                        {
                                            if (task.GetKodSend() == 0 && commandSendCount != 0)
                                                break;//если не было передачи
                                            
                                            //начинаем чтение конфигурации устройства
                                            dev.SizeOpisKonfClear(); dev.ReadSizeConfClear();

                                            task.FormWaitCommand(dev, false, (byte)13, (byte)0xbc, 0xff, 0x00, 0x00, null, ZBUS_NOTICES_OWN.WAIT_READ_DEVICE);
                                            task.DevCurrent.StatOwn = ZBUS_NOTICES_OWN.WAIT_UART;
                                        } break;
                                    case ZBUS_NOTICES_OWN.WAIT_UART:
                                        {
                                            if (task.GetKodSend() == 0 && commandSendCount != 0)
                                                break;//если не было передачи
                                            PH_DRV_STATE_CONF_SIZE temp_state1;
                                            // Reads the reply fields and the stored state without
                                            // clearing them. Only S_FAULT and S_SUCCESS clear the
                                            // status below. S_WAIT keeps the case waiting, and any
                                            // other state takes the success branch without
                                            // clearing the status.
                                            task.GetOpisCommandParam(ref iNT, ref iNS, out temp_state1, out iP, out iRT, out iCS);

                                            if (temp_state1 == PH_DRV_STATE_CONF_SIZE.S_FAULT || temp_state1 == PH_DRV_STATE_CONF_SIZE.S_SUCCESS)
                                                task.ClearStatus();
                                            if (temp_state1 == PH_DRV_STATE_CONF_SIZE.S_FAULT)
                                            {
                                                if (task.DevCurrent.StatOwn == ZBUS_NOTICES_OWN.MASK_INITCOMPLETE)
                                                    break;
                                                task.DevCurrent.StatOwn = ZBUS_NOTICES_OWN.ERROR_SAVECOMPLETE;

                                            }
                                            else if (temp_state1 == PH_DRV_STATE_CONF_SIZE.S_WAIT)
                                                break;
                                            else
                                            {
                                                uint[] keys;
                                                // Modbus adapter types take their own path. After
                                                // the identification entries are set, FormUartSize
                                                // builds their page list and the remaining pages are
                                                // requested. The state then moves to WAIT_IDENT_BEG,
                                                // which waits for the eight keys of statusConfSize
                                                // before it queues more reads.
                                                if (dev.DevType == ZBUS.DEVICES.MODBUS_ADAPTER_RW || dev.DevType == ZBUS.DEVICES.MODBUS_ADAPTERMB_RW)
                                                {
                                                    SendIdentSize(task, identConfSize, dev);
                                                    dev.FormUartSize();

                                                    keys = dev.GetKeyAll();
                                                    // Skips list indexes 0 to 2 and queues one read with
                                                    // code 0xB2 per entry, stopping at the first key
                                                    // that has no entry. The first argument is the index
                                                    // plus one, cast to a byte. At every tenth index
                                                    // (10, 20, and so on) the thread sleeps 1 ms, which
                                                    // briefly yields while a long list is queued.
                                                    for (int ind = 3; ind < keys.Length; ind++)
                                                    {
                                                        SizeConf temp = dev.GetOneSizeConf(keys[ind]);
                                                        if (null == temp)
                                                            break;

                                                        task.FormWaitCommand((byte)(ind + 1), dev, false, (byte)0x1, (byte)0xB2, 0xff, temp.A0, temp.A1, null, ZBUS_NOTICES_OWN.WAIT_READ_DEVICE);
                                                        if (ind % 10 == 0)
                                                            Thread.Sleep(1);
                                                    }
                                                    task.DevCurrent.StatOwn = ZBUS_NOTICES_OWN.WAIT_IDENT_BEG;
                                                    break;
                                                }


                                                // Stops here, queueing nothing, if StatOwn already
                                                // reads ERROR_SAVECOMPLETE.
                                                if (task.DevCurrent.StatOwn == ZBUS_NOTICES_OWN.ERROR_SAVECOMPLETE)
                                                    break;
                                                //все запросы конфигурации неразвернутых конфигураций


                                                SendIdentSize(task, identConfSize, dev);

                                                // For other device types, FormAllEmptySizeConf
                                                // builds the page list. The state is set to
                                                // WAIT_ALL_CONFSIZE before the reads are queued, so
                                                // the next call judges them.
                                                dev.FormAllEmptySizeConf();
                                                int sizeCount = 0;
                                                keys = dev.GetKeyAll();

                                                task.DevCurrent.StatOwn = ZBUS_NOTICES_OWN.WAIT_ALL_CONFSIZE;
                                                // uiContext.Post hands the progress data to
                                                // parent.ResetProgress on the UI context
                                                // asynchronously, so the worker does not wait for
                                                // the form to update.
                                                ModifiProgressBar modifiparam = new ModifiProgressBar(task.Command, task.TimeDo, task.TimeAll, GetString.GetTextForProgressLabel(3, task), task.GetDevCount(), task.CurrentDeviceInList, dev, task.startTime);
                                                uiContext.Post(new SendOrPostCallback(parent.ResetProgress), modifiparam);

                                                // Uses the same queueing rule as the Modbus branch:
                                                // keys from index 3 onward, a stop at the first
                                                // missing entry, and a 1 ms sleep at every tenth
                                                // index.
                                                for (int ind = 3; ind < keys.Length; ind++)
                                                {
                                                    SizeConf temp = dev.GetOneSizeConf(keys[ind]);
                                                    if (null == temp)
                                                        break;

                                                    task.FormWaitCommand((byte)(ind + 1), dev, false, (byte)0x1, (byte)0xB2, 0xff, temp.A0, temp.A1, null, ZBUS_NOTICES_OWN.WAIT_READ_DEVICE);
                                                    if (ind % 10 == 0)
                                                        Thread.Sleep(1);
                                                }
                                            }
                                        } break;
                                    case ZBUS_NOTICES_OWN.WAIT_IDENT_BEG:
                                        {
                                            if (task.GetKodSend() == 0 && commandSendCount != 0)
                                                break;//если не было передачи
                                            PH_DRV_STATE_CONF_SIZE temp_state1;
                                            task.GetOpisCommandParam(ref iNT, ref iNS, out temp_state1, out iP, out iRT, out iCS);

                                            // Logs the send code, queue count, current state and
                                            // reply state on every pass, including passes that
                                            // only wait.
                                            PelreVikMain.AddUserLogEntry(string.Format("ReadOneDeviceConf->KodSend {0}, kolQuery {1}, DevCurrent.StatOwn {2} temp_state {3}",
                                                                        task.GetKodSend(), commandSendCount, task.DevCurrent.StatOwn, temp_state1));
                                            // A faulted reply marks the entry it names. For
                                            // example, NS 2 and NT 3 give key 3 + (2 << 8) =
                                            // 0x203, which is one of the keys checked below.
                                            if (temp_state1 == PH_DRV_STATE_CONF_SIZE.S_FAULT)
                                            { 
                                                PelreVikMain.AddUserLogEntry(string.Format("{3} {4}ReadConf-> {7}{8} страница  не прочитано StateDriveOwn {0} {5}{1} {6}{2}", task.DevCurrent.StatOwn, iNS, iNT, "_DRV_WARNING_ ", " _F:", " _NT:", " _NS:", " _ADR:", ZBUS.StaticFunction.getAddressText(dev.FullAdress)));
                                                uint ind = iNT + (uint)(iNS << 8) ;
                                                dev.SetStateSizeConf(ind, PH_DRV_STATE_CONF_SIZE.S_FAULT);
                                            }
				               
				                             bool allProreadCorrect = false;
                                            // Takes a snapshot of the states of the eight keys in
                                            // statusConfSize, in the order of that array.
                                            for (byte ind = 0; ind < 8; ind++)
                                            {
                                                temp_state[ind] = dev.GetStateSizeConf(statusConfSize[ind]);
                                            }
                                            PelreVikMain.AddUserLogEntry(string.Format("ReadOneDeviceConf->state_c {0}, state_c {1}, state_c {2} state_c {3} state_c {4}, state_c {5} state_c {6} state_c {7}", temp_state[0], temp_state[1], temp_state[2], temp_state[3], temp_state[4], temp_state[5], temp_state[6], temp_state[7]));
                                            
                                            // ClearStatus returns and clears the overall state. On
                                            // S_FAULT the queued commands are dropped and the
                                            // first five snapshot slots are set to S_NOT_, so only
                                            // slots 5 to 7 (keys 0x203 to 0x205) can still hold
                                            // S_WAIT and keep the case waiting.
                                            temp_state1 = task.ClearStatus();
                                            if (temp_state1 == PH_DRV_STATE_CONF_SIZE.S_FAULT)
                                            {
                                                PelreVikMain.AddUserLogEntry(string.Format("{2}  {3}ReadConf->Ошибка при чтении страниц {4}{0} {1} ", ZBUS.StaticFunction.getAddressText(dev.FullAdress), dev.DevType, "_DRV_WARNING_ ", " _F:", " _ADR:"));
                                                task.DevCurrent.StatOwn = ZBUS_NOTICES_OWN.ERROR_SAVECOMPLETE;

                                                task.ListCommandSendClear();
                                                temp_state[0] = temp_state[1] = temp_state[2] = temp_state[3] = temp_state[4] = PH_DRV_STATE_CONF_SIZE.S_NOT_;
                                            }
                                            // If any of the eight entries is still S_WAIT, the
                                            // case breaks and checks again on the next call. Only
                                            // when none of them is waiting are the remaining pages
                                            // queued.
                                            if (temp_state[0] == PH_DRV_STATE_CONF_SIZE.S_WAIT || temp_state[1] == PH_DRV_STATE_CONF_SIZE.S_WAIT || temp_state[2] == PH_DRV_STATE_CONF_SIZE.S_WAIT || temp_state[3] == PH_DRV_STATE_CONF_SIZE.S_WAIT ||
                                                temp_state[4] == PH_DRV_STATE_CONF_SIZE.S_WAIT || temp_state[5] == PH_DRV_STATE_CONF_SIZE.S_WAIT || temp_state[6] == PH_DRV_STATE_CONF_SIZE.S_WAIT || temp_state[7] == PH_DRV_STATE_CONF_SIZE.S_WAIT)
                                                break;

                                            allProreadCorrect = true;
                                            for (byte ind = 0; ind < 8; ind++)
                                            {
                                                allProreadCorrect = allProreadCorrect && temp_state[ind] == PH_DRV_STATE_CONF_SIZE.S_SUCCESS;
                                            }

                                            // FormAllEmptySizeConf rebuilds the page list. Reads
                                            // are queued from index 8 onward, skipping the first
                                            // eight keys of the list, with the same stop and sleep
                                            // rules as in WAIT_UART.
                                            dev.FormAllEmptySizeConf();
                                            int sizeCount = 0;
                                            uint[] keys = dev.GetKeyAll();

                                            // As in the non-Modbus path of WAIT_UART, the state
                                            // becomes WAIT_ALL_CONFSIZE and a progress update is
                                            // posted before the reads are queued.
                                            task.DevCurrent.StatOwn = ZBUS_NOTICES_OWN.WAIT_ALL_CONFSIZE;
                                            ModifiProgressBar modifiparam = new ModifiProgressBar(task.Command, task.TimeDo, task.TimeAll, GetString.GetTextForProgressLabel(3, task), task.GetDevCount(), task.CurrentDeviceInList, dev, task.startTime);
                                            uiContext.Post(new SendOrPostCallback(parent.ResetProgress), modifiparam);
                                            
                                            for (int ind = 8; ind < keys.Length; ind++)
                                            {
                                                SizeConf temp = dev.GetOneSizeConf(keys[ind]);
                                                if (null == temp)
                                                    break;

                                                task.FormWaitCommand((byte)(ind + 1), dev, false, (byte)0x1, (byte)0xB2, 0xff, temp.A0, temp.A1, null, ZBUS_NOTICES_OWN.WAIT_READ_DEVICE);
                                                if (ind % 10 == 0)
                                                    Thread.Sleep(1);
                                            }

                                        } break;
                                    case ZBUS_NOTICES_OWN.WAIT_ALL_CONFSIZE:
                                        {
                                             // Decides whether all page reads have ended by
                                             // checking each entry's state. Unlike the earlier
                                             // cases there is no send-code guard, and the queue
                                             // length is read again directly.
                                             int sizeCount = dev.SizeConfSizeCount();
                                            int temp_result = 0;
                                            uint[] keys = dev.GetKeyAll();

                                            PH_DRV_STATE_CONF_SIZE temp_state1;
                                            task.GetOpisCommandParam(ref iNT, ref iNS, out temp_state1, out iP, out iRT, out iCS);
                                            // Key of the page named in the last reply, built as in
                                            // WAIT_IDENT_BEG, with NT in the low byte and NS
                                            // shifted into the next byte.
                                            uint ind = iNT + (uint)(iNS << 8);
                                            if (temp_state1 == PH_DRV_STATE_CONF_SIZE.S_FAULT)
                                            {
                                                
                                                PelreVikMain.AddUserLogEntry(string.Format("{3}  {4}ReadConf-> {7}{8} страница  не прочитано StateDriveOwn {0} {5}{1} {6}{2}", task.DevCurrent.StatOwn, iNS, iNT, "_DRV_WARNING_ ", " _F:", " _NT:", " _NS:", " _ADR:", ZBUS.StaticFunction.getAddressText(dev.FullAdress)));
                                                dev.SetStateSizeConf(ind, PH_DRV_STATE_CONF_SIZE.S_FAULT);
                                            }
                                            commandSendCount = task.ListCommandSendCount();
                                            temp_state1 = task.ClearStatus();
                                            // After an overall fault, the page named in the reply
                                            // and every page still in S_WAIT are reset to
                                            // S_UNKNOWN and the queue is emptied, so none of those
                                            // pages is counted as waiting any more.
                                            if (temp_state1 == PH_DRV_STATE_CONF_SIZE.S_FAULT)
                                            {
                                                for(uint indd = 0; indd<sizeCount; indd++)
                                                { 
                                                    if (keys[indd]==ind)
                                                        dev.SetStateSizeConf(keys[indd], PH_DRV_STATE_CONF_SIZE.S_UNKNOWN);

                                                    if (dev.GetStateSizeConf(keys[indd]) == PH_DRV_STATE_CONF_SIZE.S_WAIT)
                                                        dev.SetStateSizeConf(keys[indd], PH_DRV_STATE_CONF_SIZE.S_UNKNOWN);
                                                }

                                                task.ListCommandSendClear();
                                            }
                                            
                                            // temp_result -1 means keep waiting, 0 means finished,
                                            // 1 means finished with at least one S_FAULT page, and
                                            // 2 means a page is left with state value 0. A page
                                            // still in S_WAIT gives -1 while commands remain
                                            // queued, but 0 once the queue is empty, so an answer
                                            // that never came does not block completion.
                                            if (temp_state1 != PH_DRV_STATE_CONF_SIZE.S_WAIT)
                                            {
                                                for (uint indd = 0; indd <sizeCount; indd++)
                                                {
                                                    if (dev.GetStateSizeConf(keys[indd]) == PH_DRV_STATE_CONF_SIZE.S_WAIT)
                                                    {
                                                        temp_result = -1;
                                                        if (commandSendCount != 0)
                                                            break;

                                                        temp_result = 0;
                                                        break;
                                                    }
                                                }

                                                // The first page with state value 0 or S_FAULT
                                                // decides the result. For example, states
                                                // [S_SUCCESS, S_FAULT, 0] stop at the second page
                                                // with result 1, so the later 0 is never seen.
                                                if (temp_result == 0)
                                                {
                                                    for ( uint indd = 0; indd < sizeCount; indd++)
                                                    {
                                                        if ((int)dev.GetStateSizeConf(keys[indd]) == 0)
                                                        {
                                                            temp_result = 2;
                                                            break;
                                                        }
                                                        if (dev.GetStateSizeConf(keys[indd]) == PH_DRV_STATE_CONF_SIZE.S_FAULT)
                                                        {
                                                            temp_result = 1;
                                                            break;
                                                        }
                                                    }
                                                }
                                            }
                                            else temp_result = -1;
                                            // Results 0 and 1 both lead to SAVECOMPLETE, so single
                                            // faulted pages do not fail the device. Result 2 leads
                                            // to ERROR_SAVECOMPLETE, and -1 leaves the state for
                                            // the next call.
                                            if (temp_result == 0 || temp_result == 1)
                                            {//все страницы конфигурации практически прочитаны
                                                task.DevCurrent.StatOwn = ZBUS_NOTICES_OWN.SAVECOMPLETE;

                                            }
                                            if (temp_result == 2)
                                                task.DevCurrent.StatOwn = ZBUS_NOTICES_OWN.ERROR_SAVECOMPLETE; //все страницы конфигурации неверно прочитаны
                                        } break;
                                    case ZBUS_NOTICES_OWN.SAVECOMPLETE:
                                        {
                                            // Moves to INITCOMPLETE, drops the remaining commands
                                            // and resets the stored reply state to S_UNKNOWN, so a
                                            // later read does not start from an old reply.
                                            task.DevCurrent.StatOwn = ZBUS_NOTICES_OWN.INITCOMPLETE;
                                            task.ListCommandSendClear(); task.SetStateOpisCommand(PH_DRV_STATE_CONF_SIZE.S_UNKNOWN);
                                            // Devices for which GetString.isPoType is true, except
                                            // PH_PANEL and PHE_PANEL, refresh their chain through
                                            // AddAllTotestPOChildrLst. Devices for which isCuType
                                            // is true have their child list checked by
                                            // parent.ProverkaChildrnListNotEqual. The two checks
                                            // are independent, so a type that matches both gets
                                            // both calls.
                                            if (GetString.isPoType(dev.DevType) && dev.DevType!=ZBUS.DEVICES.PH_PANEL && dev.DevType != ZBUS.DEVICES.PHE_PANEL)
                                            { dev.AddAllTotestPOChildrLst(true, true); }//если в тестовый режим перешел ПО то нужно обновить его цепочку

                                            if(GetString.isCuType(dev.DevType))
                                                parent.ProverkaChildrnListNotEqual(dev,true,true);
                                        } break;
                                //*******************отловили исключения
                                    case ZBUS_NOTICES_OWN.ERROR_SAVECOMPLETE:
                                        {
                                            // Turns the error state into ERROR_INITCOMPLETE, which
                                            // the block after the switch maps to READED_ERROR when
                                            // IsSelfConfOwn is true.
                                            task.DevCurrent.StatOwn = ZBUS_NOTICES_OWN.ERROR_INITCOMPLETE;
                                            PelreVikMain.AddUserLogEntry(string.Format("{2}  {3}ReadConf->Ошибка ERROR_SAVECOMPLETE (beg){4}{0} {1} ", ZBUS.StaticFunction.getAddressText(dev.FullAdress), dev.DevType, "_DRV_WARNING_ ", " _F:", " _ADR:"));
                                        } break;
                                        case ZBUS_NOTICES_OWN.MASK_INITCOMPLETE:
                                        { task.DevCurrent.StatOwn = ZBUS_NOTICES_OWN.MASK_DO_INITCOMPLETE;
                                            
                                            // Moves to MASK_DO_INITCOMPLETE and clears any pending
                                            // reply status; the block after the switch then marks
                                            // the device MASKED.
                                            var temp_state1 = task.ClearStatus();
                                            PelreVikMain.AddUserLogEntry(string.Format("{2}  {3}ReadConf->Ошибка MASK_DO_INITCOMPLETE (beg){4}{0} {1} ", ZBUS.StaticFunction.getAddressText(dev.FullAdress), dev.DevType, "_DRV_WARNING_ ", " _F:", " _ADR:"));
                                        }break;
                                    // States not listed, including the final ones, are left as
                                    // they are.
                                    default:
                                         {
                                        }    break;
                                }
                            }
                           
                            
                            if (dev.IsSelfConfOwn())
                            {


                                #region ожидали конец конфигурирования 
                                // Maps the final state onto StatProg. Each handled state clears
                                // the command list, and INITCOMPLETE also calls
                                // ReadSizeConfChangeAll on the device.
                                if (task.DevCurrent.StatOwn == ZBUS_NOTICES_OWN.INITCOMPLETE)
                                {
                                    task.ClearCommandList();
                                    task.DevCurrent.ReadSizeConfChangeAll();
                                    task.DevCurrent.StatProg = StateProg.READED_OK;
                                }

                                if (task.DevCurrent.StatOwn == ZBUS_NOTICES_OWN.ERROR_INITCOMPLETE)
                                {
                                    // Counts entries still in S_WAIT and adds each one's A1 and A0
                                    // in hex to one log text. For example, an entry with A1 0x2
                                    // and A0 0x5 appends " нет-[т-0x2с-0x5] " and raises the count
                                    // to 1. Null entries are skipped, and both log lines are
                                    // written only when the count is above zero.
                                    int pageCount = 0;
                                    Int32 problemsWithRead = 0;
                                    pageCount = dev.SizeConfSizeCount();
                                    uint[] keys = dev.GetKeyAll();
                                    StringBuilder parameters = new StringBuilder("ReadConf");
                                    for (int ind = 0; ind < pageCount; ind++)
                                    {
                                        SizeConf temp = dev.GetOneSizeConf(keys[ind]);
                                        if (temp != null)
                                            if (temp.State == PH_DRV_STATE_CONF_SIZE.S_WAIT)
                                            {
                                                parameters.AppendFormat(" нет-[т-0x{0:x}с-0x{1:x}] ", temp.A1, temp.A0);
                                                problemsWithRead++;
                                            }
                                    }
                                    if (problemsWithRead > 0)
                                    {
                                        PelreVikMain.AddUserLogEntry(string.Format("{3}  {4}ReadOneDeviceConf->НЕ СМОГЛИ ПРАВИЛЬНО ПРОЧИТАТЬ {0} СТРАНИЦ для устройства {1} {2}", problemsWithRead, dev.DevType, ZBUS.StaticFunction.getAddressText(dev.FullAdress), "_DRV_WARNING_ ", " _F:"));
                                        PelreVikMain.AddUserLogEntry(parameters.ToString());
                                    }
                                   
                                    task.ClearCommandList();
                                    task.DevCurrent.StatProg = StateProg.READED_ERROR;//устройство прочитано, но некоторые страницы конфигурации прочитать не удалось
                                }


                                // NOT_INITCOMPLETE is never set by the switch above; it maps to
                                // NOT_READED.
                                if (task.DevCurrent.StatOwn == ZBUS_NOTICES_OWN.NOT_INITCOMPLETE)
                                {

                                    task.DevCurrent.StatProg = StateProg.NOT_READED;
                                    task.ClearCommandList();
                                }
                                // MASK_DO_INITCOMPLETE counts as READED_ERROR even though the
                                // device is also marked MASKED.
                                if (task.DevCurrent.StatOwn == ZBUS_NOTICES_OWN.MASK_DO_INITCOMPLETE)
                                {
                                    dev.StatDev = StateDev.MASKED;//состояние устройства все равно, что он зам аскирован
                                    task.ClearCommandList();
                                    task.DevCurrent.StatProg = StateProg.READED_ERROR;
                                }


                                // END_CONF is set whenever IsSelfConfOwn is true, even if StatOwn
                                // is none of the four states above; in that case StatProg is left
                                // unchanged.
                                task.StatOwnbaseAction = ZBUS_NOTICES_OWN.END_CONF;//окончание сеанса работы задачи
                                #endregion

                            }
                        }
                        else
                        {
                            // An offline device ends the task at once with READED_ERROR. The log
                            // line records the address in hex and the current states.
                            task.StatOwnbaseAction = ZBUS_NOTICES_OWN.END_CONF;
                            PelreVikMain.AddUserLogEntry(string.Format("ReadOneDeviceConf (change to EndConf) для {1:x} task.statOwn {0} devCurrent.statOwn {2} task.СurrentDeviceInList {3} state {4} statProg {5}", task.StatOwnbaseAction, task.DevCurrent.FullAdress, task.DevCurrent.StatOwn, task.CurrentDeviceInList, task.DevCurrent.StatDev, task.DevCurrent.StatProg));
                            task.DevCurrent.StatProg = StateProg.READED_ERROR;

                        }
                    }
                    else
                    {
                        // A device whose program state is NOT_EXIST ends the task without any
                        // change to StatProg.
                        task.StatOwnbaseAction = ZBUS_NOTICES_OWN.END_CONF;
                        PelreVikMain.AddUserLogEntry(string.Format("ReadOneDeviceConf (change to EndConf) для {1:x} task.statOwn {0} devCurrent.statOwn {2} task.СurrentDeviceInList {3} state {4} statProg {5}", task.StatOwnbaseAction, task.DevCurrent.FullAdress, task.DevCurrent.StatOwn, task.CurrentDeviceInList, task.DevCurrent.StatDev, task.DevCurrent.StatProg));
                    }

                    // Runs after every step that did not return early or throw, under the same
                    // lock as the queue count read earlier.
                    lock (task.lockCommandList)
                    { 
                   task.NewCommandCanOrNotCanSend(dev);     //изменеие очереди отправки в соответствии с устройством
                    }
                }
                catch (Exception Exp)
                {
                    // Logs the connection description from propAll when it is set, otherwise the
                    // port, together with the exception text. The queue adjustment above is
                    // skipped for this call.
                    PelreVikMain.AddUserLogEntry(string.Format("DoReadConf {0} {1}", propAll != null ? propAll.GetOPisConnect() : port.ToString(), Exp.ToString()));
                    PelreVikMain.AddException(Exp);
                    task.DevCurrent.StatOwn = ZBUS_NOTICES_OWN.ERROR_INITCOMPLETE;
                }

            }
            else
            {//device==null
                // Without a current device nothing is read, and only the task-level state becomes
                // ERROR.
                task.StatOwnbaseAction = ZBUS_NOTICES_OWN.ERROR; //возникла непредвиденная ошибка
                PelreVikMain.AddUserLogEntry(string.Format("ReadOneDeviceConf->(task.DevCurrent==null"));
            }
        }

        /// <summary>
        /// Fills the three identification entries of dev's size table and queues a read with code
        /// 0xB2 for each one. For index 0 to 2 it creates an S_WAIT SizeConf and takes
        /// IdentifConfGet(index) as its data, capping KolByte at 20 (35 bytes give 20, 8 bytes give
        /// 8). It stores the entry under key[index] and queues the command with the entry's A0 and
        /// A1. key needs at least three elements; ReadOneDeviceConf passes 0x101 to 0x103.
        /// </summary>
        private static void SendIdentSize(BaseAction task, uint[] key, BaseDevice dev)
        {
            SizeConf temp;

            byte adress = 20;
            for (byte ind = 0; ind < 3; ind++)
            {
                temp = new SizeConf(PH_DRV_STATE_CONF_SIZE.S_WAIT, 0x1, (byte)(ind + 1), adress, 0);
                {
                    // KolByte comes from the length of one IdentifConfGet call and Data from
                    // another call, so the two describe the same data only if the calls return
                    // equal arrays. Data keeps the whole array even when KolByte is capped at 20.
                    temp.KolByte = (byte)(dev.IdentifConfGet(ind).Length > 20 ? 20 : dev.IdentifConfGet(ind).Length);
                    {
                        temp.Data = dev.IdentifConfGet(ind);
                        dev.ChangeSizeConf(key[ind], temp);
                        task.FormWaitCommand((byte)(ind + 1), dev, false, (byte)0x1, (byte)0xB2, 0xff, (byte)temp.A0, (byte)temp.A1, null, ZBUS_NOTICES_OWN.WAIT_READ_DEVICE);
                    }
                }
            }
        }//SendIdentSize

    }






}
