/*
 * Runs the background threads that serve one device port, and stops them. WriteInfo takes outgoing
 * frames from inQueueCorrected, checks them and sends them through Srv.Send. ReadInfo takes
 * incoming notices from outQueue, logs them, counts command-buffer overflow notices and passes
 * other notices to MessageProg. Each queue is guarded by its own lock object, the task queue
 * taskOpis by lockTask, and every loop stops once it sees AbortFlag. SrvThreadAbort ends the
 * current task, sends UI updates through a SynchronizationContext, can reset the listener address
 * or close the port, and calls AbortThreat, which aborts every worker thread that is still alive.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO.Ports;
using System.Threading;
using System.Windows.Forms;
using ZBUSServer;
using ZBUS;
namespace PelreVik
{
    public partial class DeviceWorker
    {
        /// <summary>
        /// прерывание процесса подключения в режиме поллинга
        /// </summary>
        /// <param name="state"></param>
        public void SrvThreadAbort(Object state)
        {
            // Cancels work as the flags AbortTaskFlag, clearListenedAdres, AbortZBusServerFlag and
            // AbortFlag ask, in that order. The caller passes the UI SynchronizationContext as the
            // thread state. Most UI changes are posted through that context rather than made
            // directly from this thread.
            SynchronizationContext uiSyncContext = state as SynchronizationContext;
            try
            {
                PelreVikMain.AddUserLogEntry(string.Format("SrvThreadAbort: запрoшено  прерывание процесса флаг {0} {1} clearListenedAdres {2}", abortTaskFlag, AbortFlag, this.clearListenedAdres));

                lock (lockerInQueue)
                {
                    // Dropping the pending outgoing frames first means WriteInfo cannot keep
                    // sending commands for a task that is being cancelled.
                    inQueueCorrected.Clear();
                }
                // Cancelling the task is the only part that depends on AbortTaskFlag. The
                // listener-address, port-close and full-abort steps below run whether or not this
                // flag is set.
                if (AbortTaskFlag)
                {
                    if ((_srvThreadTask != null) && (_srvThreadTask.IsAlive))
                    {
                        // On a full driver stop (AbortFlag) the current task is not finished off
                        // here. The task queue is cleared and the threads are killed later by
                        // AbortThreat.
                        if (AbortFlag == false)
                        {
                            // Peek leaves the task at the head of taskOpis. It is removed at the
                            // Dequeue below only after its bookkeeping is done. If the queue is
                            // empty, t is null.
                            BaseAction t = taskOpis.Count > 0 ? t = taskOpis.Peek() : null;

                            // Stopping the receive-wait timer and clearing the command list keeps
                            // the timer from firing on a task that no longer runs.
                            if (t != null && t.WaitReceivCommandTimer.Enabled)
                            {
                                t.ClearCommandList();
                                t.WaitReceivCommandTimer.Stop();

                            }
                            if ((t != null) && (t.Command != SELECTED_ACTION.NOT_SELECTED))
                            {
                                // The cancelled task is given ERROR status, so any journal read
                                // linked to it is marked as received with error.
                                t.StatOwnbaseAction = ZBUS_NOTICES_OWN.ERROR;

                                this.parent.Flag_do_command = false;

                                if ((t.StatOwnbaseAction == ZBUS_NOTICES_OWN.OK) || (t.StatOwnbaseAction == ZBUS_NOTICES_OWN.ERROR))
                                {
                                    // если тип задачи завершающая 
                                    ActiveStateJur activeState = GetString.isJurnalReadTask(t);
                                    // isJurnalReadTask returns an ActiveStateJur only for
                                    // journal-read tasks. Its ReadFlag then tells readers how the
                                    // read ended.
                                    if (activeState != null)
                                    {
                                        activeState.ReadFlag = (t.StatOwnbaseAction == ZBUS_NOTICES_OWN.OK) ? FlagReadJur.AllSizeJurReseived : FlagReadJur.AllSizeJurErrorReseived;
                                    }

                                    lock (lockTask)
                                    {
                                        // Removes the head task (t) while holding lockTask, which
                                        // also guards the Clear further down.
                                        taskOpis.Dequeue();
                                    }

                                    // When the aborted task was starting the ZBUS server, the
                                    // address flag is dropped as well.
                                    if (t.Command == SELECTED_ACTION.START_ZBUSSERVER)
                                    { this.parent.Flag_do_adres = false; }
                                    if (t.Command != SELECTED_ACTION.CHANGE_LISTENERADRES)
                                    { this.parent.Flag_do_command = false; }
                                    else
                                    {
                                        // For a listener-address change, the old Flag_do_adres is
                                        // kept so the button text and status-bar text are posted
                                        // only when the flag actually flips. The flag flips only
                                        // when the task status is OK.
                                        bool l = this.parent.Flag_do_adres;
                                        if (t.StatOwnbaseAction == ZBUS_NOTICES_OWN.OK)
                                        {
                                            this.parent.Flag_do_adres = !l;
                                        }
                                        if (l != this.parent.Flag_do_adres)
                                        {
                                            uiSyncContext.Post(this.parent.ChangeButtonTextAdr, t);
                                            uiSyncContext.Post(this.parent.ChangetoolStripStatusAdres, t);
                                        }
                                    }
                                    // After a config read the task's ModifyCurrent is cleared, and
                                    // the source tree node is refreshed on the UI thread through a
                                    // ModifiTreeNod built from the task's device and list.
                                    if (t.Command == SELECTED_ACTION.READ_CONFIG_ALL
                                    || t.Command == SELECTED_ACTION.READ_CONFIG_CHECKED_OBJECT
                                    || t.Command == SELECTED_ACTION.READ_CONFIG_SELECTED_OBJECT)
                                    {
                                        t.ModifyCurrent = false;
                                        ModifiTreeNod mod = new ModifiTreeNod(t.ModifyCurrent, t.DevCurrent, t.lockdevList, t.GetRefToList());
                                        uiSyncContext.Post(this.parent.ModifiSelectNodeTree, mod);
                                    }
                                    // Write commands refresh the target tree the same way, using
                                    // ModifiWTreeNod and ModifiTargetNodeTree.
                                    if (t.Command == SELECTED_ACTION.WRITE_CONFIG || t.Command == SELECTED_ACTION.WRITE_CONFIG_AND_VERIFI)
                                    {
                                        t.ModifyCurrent = false;
                                        ModifiWTreeNod mod = new ModifiWTreeNod(t.ModifyCurrent, t.DevCurrent, t.lockdevList, t.GetRefToList());
                                        uiSyncContext.Post(this.parent.ModifiTargetNodeTree, mod);
                                    }
                                   
                                    PelreVikMain.AddUserLogEntry(string.Format("Очистка статусов Progress "));
                                    // Progress, the current command and the command button/status
                                    // text are reset. These posts go through the uiContext field,
                                    // not through the uiSyncContext parameter.
                                    uiContext.Post(this.parent.ResetProgress, null);
                                    parent.CurrentCommand = SELECTED_ACTION.NOT_SELECTED;
                                    uiSyncContext.Post(this.parent.ChangeButtonTextCommand, t);
                                    uiContext.Post(this.parent.ChangetoolStripStatusLCommand, t);
                                    
                                    // Only the local reference is cleared; the task object has
                                    // already been dequeued.
                                    t = null;
                                }
                            }
                        }

                        // Whatever the first task was, the whole task queue is emptied, so no
                        // queued task starts after the abort.
                        lock (lockTask)
                        {
                            this.taskOpis.Clear();
                        }
                        // The 500 ms pause gives the task thread time to leave on its own before
                        // it is aborted by force.
                        Thread.Sleep(500);

                        if ((_srvThreadTask != null) && (_srvThreadTask.IsAlive))
                        {
                            // The thread is copied to a local before Abort. Then the field is
                            // cleared and srvThread_canStart is set, so SrvThread_Task can create
                            // a new thread later.
                            Thread th = _srvThreadTask;
                            th.Abort();
                            _srvThreadTask = null;
                            srvThread_canStart = true;
                        }

                        PelreVikMain.AddUserLogEntry(string.Format(" процесс на {0} порту прерван", (propAll != null) ? propAll.GetOPisConnect() : port.ToString()));
                        // Clearing the flag marks the task-cancel request as handled.
                        AbortTaskFlag = false;
                    }
                    else
                    {
                        // The task thread is already gone or was never started, so only the flag
                        // and the stale reference are reset.
                        AbortTaskFlag = false;
                        _srvThreadTask = null;

                    }


                }

                if (clearListenedAdres)
                {
                    // Resets the ZBUS server listener address with a second argument of 0, then
                    // shows the address button as off.
                    DoResetZbusServer(adresListener, 0);
                    this.parent.Flag_do_adres = false;
                    uiSyncContext.Post(this.parent.ChangeButtonTextAdr, SELECTED_ACTION.CHANGE_LISTENERADRES);
                }
                // Closes the port. The "closed" message goes to the panel only when this is not
                // also a full driver stop.
                if (AbortZBusServerFlag)
                {
                    //--если это флаг оставновки работы драйвера через прерывания задачи то сообщение печатается здесь
                    if (!AbortFlag)
                    {
                        parent.SafeAddEntry(string.Format("{0} закрыт ", (propAll != null) ? propAll.GetOPisConnect() : port.ToString()), 0);
                    }
                    DisconnectPort();

                    AbortZBusServerFlag = false;
                }

                // A full stop aborts every worker thread and sets the driver state to UNKNOWN.
                // Otherwise the user is only told that the task was interrupted.
                if (AbortFlag)
                {
                    AbortThreat();
                    AbortFlag = false;
                    StateDriveProg = ZBUS_NOTICES_PROG.UNKNOWN;
                }
                else
                {
                    //--вывести на панель
                    parent.SafeAddEntry("Процесс выполнения задачи прерван", 0);

                }
            }
            catch (Exception ex)
            {
                // An exception is logged and the driver state is set to UNKNOWN. The lines after
                // the catch still run.
                PelreVikMain.AddException(ex);
                StateDriveProg = ZBUS_NOTICES_PROG.UNKNOWN;
            }
            PelreVikMain.AddUserLogEntry(" SrvThreadAbort Процесс завершен");
            // Runs on every path. Clearing threadAbort and setting AbortThread_canStart lets a
            // later abort request start a new abort thread.
            this.parent.Flag_do_command = false;
            threadAbort = null;
            AbortThread_canStart = true;
        }

        /// <summary>
        /// Kills the read, write, task and info-read threads after one grace period. Any exception
        /// is logged and not rethrown.
        /// </summary>
        public void AbortThreat()
        {
            try
            {//-- последовательность - читаем - записываем - выполняем задачу - остальные прерывания
                if ((_srvThreadRead != null && _srvThreadRead.IsAlive) || (_srvThreadWrite != null && _srvThreadWrite.IsAlive) ||
                    (_srvThreadTask != null && _srvThreadTask.IsAlive) || (_srvThreadInfoRead != null && _srvThreadInfoRead.IsAlive))
                {
                    // One 500 ms wait in total, not one per thread. It lets loops that poll
                    // AbortFlag (WriteInfo and ReadInfo sleep at most about 200 ms per pass) end
                    // before Abort is used.
                    Thread.Sleep(500);
                }

                if ((_srvThreadRead != null) && (_srvThreadRead.IsAlive))
                {
                    _srvThreadRead.Abort();
                }
                if ((_srvThreadWrite != null) && (_srvThreadWrite.IsAlive))
                {
                    _srvThreadWrite.Abort();
                }
                if ((_srvThreadTask != null) && (_srvThreadTask.IsAlive))
                {
                    _srvThreadTask.Abort();
                }
                if ((_srvThreadInfoRead != null) && (_srvThreadInfoRead.IsAlive))
                {
                    _srvThreadInfoRead.Abort();
                }

            }
            catch (Exception ex)
            {
                PelreVikMain.AddException(ex);
            }
        }

        /// <summary>
        /// Starts a fresh task thread that runs SaveReadListen. A thread left over from before is
        /// aborted first, with a 200 ms pause.
        /// </summary>
        public void SrvThread_Task(SELECTED_ACTION task)
        {
            if ((_srvThreadTask != null) && (_srvThreadTask.IsAlive))
            {
                PelreVikMain.AddUserLogEntry(string.Format("{0} SrvThread_Task не был уничтожен перед его созданием, уничтожаем принудительно {1}", "_DRV_WARNING_ ", (propAll != null) ? propAll.GetOPisConnect() : port.ToString()));
                this._srvThreadTask.Abort();
                Thread.Sleep(200);
            }

            // The thread name is "PH_COM" plus the port text plus "_SaveReadLst". For example, a
            // port whose text is 5 gives "PH_COM5_SaveReadLst".
            StringBuilder tempName = new StringBuilder("PH_COM");

            tempName.AppendFormat("{0}", port.ToString());

            _srvThreadTask = new Thread(SaveReadListen);
            _srvThreadTask.Name = tempName.Append("_SaveReadLst").ToString();
            // uiContext is passed as the start argument of SaveReadListen.
            this._srvThreadTask.Start(uiContext);
        }

        /// <summary>
        /// поток записи информации в порт и обработка задач
        /// </summary>
        public void WriteInfo()
        {
            // Sender loop. Each pass peeks the head frame of inQueueCorrected, checks it, builds
            // the address, sends it and only then dequeues it. Sending pauses while the incoming
            // notice queue is backed up.
            PelreVikMain.AddUserLogEntry(string.Format("{0}  {1}WriteInfo->{2}{3} поток запущен", " _DRV_INF_ ", " _F:", " _COM:", (propAll != null) ? propAll.GetOPisConnect() : port.ToString()));

            int kol;
            int oldLenght;
            int oldSlovar;
            int lenght;
            byte[] outtemp;
            bool disconnectme = false;
            UInt64 aa;
            StringBuilder st = new StringBuilder();
            bool abortme = false;
            int p = 0;

            // AbortFlag is read before the loop and again before and after each short sleep, so a
            // stop request is seen within one pass.
            abortme = AbortFlag;
            oldLenght = 0;//количество
            oldSlovar = 0;
            outtemp = null;
            Thread.Sleep(200);

            while (!abortme)
            {
                try
                {
                    abortme = AbortFlag;
                    if (abortme) break;
                    Thread.Sleep(10);
                    abortme = AbortFlag;
                    if (abortme) break;
                    lock (lockerInQueue)
                    {

                        // The two queue counts are read under their own locks. The counts can
                        // change before the Peek below, which takes the lock again.
                        oldSlovar = inQueueCorrected.Count;
                    }
                    lock (lockerOutQueue)
                    {
                        // kol is the number of incoming notices still waiting for ReadInfo. It is
                        // used here as a back-pressure signal.
                        kol = outQueue.Count;
                    }
                    if ((oldLenght != kol) && (kol != 0))
                    {
                        oldLenght = kol;
                    }
                    outtemp = new byte[0];
                    // A frame is sent only when there is one and the pause flag is UNKNOWN.
                    // Otherwise the loop idles for 200 ms.
                    if ((oldSlovar != 0) && (WriteWaitComFlagDop == ZBUS_NOTICES_OWN.UNKNOWN))
                    {
                        lock (lockerInQueue)
                        {
                            //читаем сообщение, не удаляя из очереди - типо превью
                            outtemp = (inQueueCorrected.Peek());

                        }
                    }
                    else
                    {

                        // Pause with hysteresis: the flag is set once more than 20 notices are
                        // waiting when a frame is sent, and cleared only after fewer than 10
                        // remain. For example, kol = 25 pauses sending until the reader brings it
                        // down to 9.
                        if (kol < 10)
                        {
                            WriteWaitComFlagDop = ZBUS_NOTICES_OWN.UNKNOWN;
                        }

                        Thread.Sleep(200);
                        continue;

                    }
                    // When the port is not connected, the frame stays queued. "Connection lost" is
                    // reported once, until a connected pass resets disconnectme.
                    if (this.PortConnected)
                    {
                        disconnectme = false;
                        lenght = outtemp.Length;
                        // Frame layout: byte 0 is the mode (1 or 2), byte 1 is the command code,
                        // bytes 2–9 are the 8-byte address and the rest are parameters. A frame
                        // shorter than 10 bytes throws PH_DRV_Exception, which is logged at the
                        // matching catch.
                        if (lenght < 10)
                        {
                            throw new PH_DRV_Exception((byte)this.port, PH_DRV_ERROR_EXCEPTION.LENGHT_SMALL);
                        }
                        // A command byte of 0xFF, or a mode other than 1 or 2, is reported to the
                        // user as a program failure, and nothing is sent.
                        if ((outtemp[1] == (byte)0xFF) || ((outtemp[0] != (byte)2) && (outtemp[0] != (byte)1)))
                        {
                            parent.SafeAddEntry(string.Format("сбой программы"), 0);

                        }
                        else
                        {
                            // There are length − 10 parameter bytes. For example, a 14-byte frame
                            // gives 4 parameter bytes copied from offset 10, and a 10-byte frame
                            // gives an empty array.
                            byte[] address = new byte[8];
                            byte[] data = new byte[outtemp.Length - 10];
                            Array.Copy(outtemp, 2, address, 0, 8);

                            if (outtemp[1] == (byte)140)//или посылаем команду сессии то очищаем адрес 1
                            {
                                address[0] = (byte)0;
                                address[1] = (byte)0;
                            }
                            // In mode 2 only address bytes 0–2 are kept and bytes 3–7 are zeroed
                            // before the address is packed.
                            if (outtemp[0] == (byte)2)
                            {
                                address[3] = (byte)0;
                                address[4] = (byte)0;
                                address[5] = (byte)0;
                                address[6] = (byte)0;
                                address[7] = (byte)0;
                            }
                          
                            // setAddressFields packs the 8 address bytes into the UInt64 that
                            // Srv.Send and the log text use.
                            aa = StaticFunction.setAddressFields(address);
                            Array.Copy(outtemp, 10, data, 0, lenght - 2 - 8);
                            st.Remove(0, st.Length);
                            st.AppendFormat("{3}  {4}WriteInfo-> (SEND)(0x{0:x} {5}{1} {6}{2:x}  ", outtemp[0], StaticFunction.getAddressText(aa), outtemp[1], " _COM_S_ ", " _F:", " _ADR:", " _K:");
                            if (data != null)
                            {
                                st.AppendFormat("{0}{1} Параметры:{2}", " _L_PARAM:", data.Length, StaticFunction.getDataText(data));
                            }
                            // This is where sending is paused if the notice queue has grown past
                            // 20 (see the check above).
                            if (kol > 20)
                            { WriteWaitComFlagDop = ZBUS_NOTICES_OWN.SET_WRITE_FLAG; }
                            if ((oldLenght != kol) && (kol != 0))
                            {
                                oldLenght = kol;
                            }

                            // Arguments are mode, packed address, command code and parameters.
                            Srv.Send(outtemp[0], aa, outtemp[1], data);
                            PelreVikMain.AddUserLogEntry(st.ToString());
                          
                            #region Сообщения пользователю
                            // The user message names the command. In mode 1 it gives the full
                            // address; otherwise it gives the zone, taken as bits 16–23 of the
                            // packed address. For example, 0x00050000 is shown as zone 5.
                            string a = string.Format("Прошла команда \" {0} \"", ZBUSBase.GetCommandStringByCode((COMMANDS)outtemp[1]));

                            a += ((outtemp[0] == (byte)1) ? " в адрес " : " в зону ");

                            string b = (outtemp[0] != (byte)1) ? string.Format("{0}", ((aa & 0x00FF0000) >> 16)) : ZBUS.ZBUSBase.GetAddressString(aa);

                            a += b;

                            if (data != null)
                            {
                                a += string.Format(" параметры ({0})", StaticFunction.getDataText(data));
                            }
                            // When isNotAdresInA1A0 holds, the message is added with 0, and p
                            // counts such messages while skipmessages is set. Otherwise the first
                            // such message is added with 0 and sets skipmessages, and later ones
                            // are added with −p. For example, three counted sends make p = 3, and
                            // the next send is added with −3.
                            if (isNotAdresInA1A0(outtemp[1], address))
                            {
                                parent.SafeAddEntry(a, 0);
                                if (skipmessages)
                                    p++;
                                else
                                    p = 0;
                            }
                            else
                                if (!skipmessages)
                                {
                                    parent.SafeAddEntry(a, 0);
                                    skipmessages = true;
                                }
                                else
                                    parent.SafeAddEntry(a, -p);
                            PelreVikMain.AddUserLogEntry("Send->" + a);
                            #endregion
                            //удаляем это сообщение пошло
                            bool lockTaken = false;
                            // The frame is removed only after Send has returned, so a frame whose
                            // Send threw is still at the head on the next pass. The Count check
                            // covers the queue being cleared by SrvThreadAbort in the meantime,
                            // and lockTaken makes Exit run only if Enter succeeded.
                            try
                            {
                                Monitor.Enter(lockerInQueue, ref lockTaken);
                                if (inQueueCorrected.Count > 0)
                                {
                                    inQueueCorrected.Dequeue();
                                }
                            }
                            finally
                            {
                                if (lockTaken) Monitor.Exit(lockerInQueue);
                            }
                            // A short pause between frames sent one after another.
                            Thread.Sleep(10);

                        }

                    }
                    else
                    {
                        if (!disconnectme)
                        {
                            parent.SafeAddEntry(string.Format("потеря связи с ПУ"), 0);
                            disconnectme = true;
                        }
                    }
                }
                catch (PH_DRV_Exception thx)
                {
                    // Driver exceptions are only logged, and the loop goes on with the next pass.
                    PelreVikMain.AddUserLogEntry(string.Format("{2}{3}WriteInfo-> Модуль порта {4}{0} -> ошибка сгенерированная программой {1}", port, thx.ToString(), " _DRV_EXCEPTION_ ", " _F:", " _COM:"));
                }

                catch (Exception e)
                {
                    // Any other exception is logged with its method, source and stack, and the
                    // loop goes on.
                    StringBuilder sEx = new StringBuilder();
                    sEx.AppendFormat("{0}{1}TypeSay->  Исключение!!!!!!", " _DRV_EXCEPTION_ ", " _F:");
                    sEx.AppendFormat(" Дополнительно Метод {0}{3} Сообщение {1}  Источник {2} Стек {4}", e.TargetSite, e.Message,
                    e.Source, e.TargetSite.DeclaringType, e.StackTrace);
                    PelreVikMain.AddUserLogEntry(sEx.ToString());
                }
            }

            // The port is marked disconnected once the sender loop has left because of AbortFlag.
            PortConnected = false;

            PelreVikMain.AddUserLogEntry(string.Format("{1}  {2}WriteInfo Модуль порта {3}{0}  -> поток закрыт",
                        (propAll != null) ? propAll.GetOPisConnect() : port.ToString(), "_DRV_WARNING_ ", " _F:", " _COM:"));
        }

        /// <summary>
        /// поток приема информации на порт и выбор задачи
        /// </summary>
        public void ReadInfo()
        {
            // Receiver loop. Each pass peeks the head notice of outQueue, decodes and logs it,
            // handles it, and removes it in a finally block, so every processed notice is dequeued
            // even if handling fails.
            PelreVikMain.AddUserLogEntry(string.Format("{0} {4}{5} {6}{7} {1}ReadInfo->{2}{3} поток получения извещений запущен", " _DRV_INF_ ", " _F:", " _COM:",
                (propAll != null) ? propAll.GetOPisConnect() : port.ToString(), " _TN:",
                Thread.CurrentThread.Name, " _TI:", Thread.CurrentThread.GetHashCode()));

            byte[] pardateTroWait;
            byte[] rec = null;
            byte[] address = new byte[8];
            byte[] datUnPack = new byte[6];
            byte head = (byte)0;
            byte car = (byte)0;
            byte com_old = (byte)0;
            byte com_new = (byte)0;
            UInt32 kol_mes = 0;
            bool abortme = false;
            abortme = AbortFlag;
            pardateTroWait = new byte[0];
            StringBuilder st = new StringBuilder();
            int koll = 0;
            // The overflow statistics start from zero each time this thread starts.
            // kolBufferOverlow is the total number of overflow notices, and kolQueryBufferOverlov
            // is the longest run of them in a row.
            kolBufferOverlow = 0;
            kolQueryBufferOverlov = 0;

            while (!abortme)
            {
                try
                {
                    abortme = AbortFlag; if (abortme) break;

                    st.Remove(0, st.Length);

                    Thread.Sleep(1);

                    abortme = AbortFlag; if (abortme) break;

                    lock (lockerOutQueue)
                    {
                        //считываем размер буфера пакетов хранящихся в ККБ
                        koll = outQueue.Count;
                    }

                    // address is filled by ref in DoMessageToArray and partly zeroed later, so it
                    // is cleared before each notice.
                    Array.Clear(address, 0, 8);
                    pardateTroWait = null;

                    if (koll > 0)
                    {
                        lock (lockerOutQueue)
                        {
                            //читаем сообщение, не удаляя из очереди
                            pardateTroWait = outQueue.Peek();
                        }
                    }

                    // Only notices longer than 7 bytes are decoded, because byte 7 is read as the
                    // notice code. Empty or shorter ones are dropped in the else branch.
                    if ((koll > 0) && (pardateTroWait != null) && (pardateTroWait.Length > 7))
                    {
                        try
                        {
                            try
                            {
                                // While the port is disconnected, the notice is only logged, and
                                // the finally block below discards it.
                                if (this.PortConnected)
                                {
                                    // The previous code is kept so that repeated overflow notices
                                    // can be counted as one run.
                                    com_old = com_new;
                                    // Splits the raw notice into its code, parameter bytes,
                                    // address and unpacked data.
                                    DoMessageToArray(pardateTroWait, out com_new, out rec, ref address, ref datUnPack);

                                    st = new StringBuilder("");
                                    st.AppendFormat("{2}  {3}ReadInfo  {4}{0} ->{5}{1} {6} ", (propAll != null) ? propAll.GetOPisConnect() : port.ToString(),
                                        pardateTroWait.Length, " %%", " _F:", " _COM:", " _L:", " _ACS_R_ ");
                                    // Codes that are not defined in ZBUS_NOTICES are logged as
                                    // unknown.
                                    if (Enum.IsDefined(typeof(ZBUS_NOTICES), com_new))
                                    {
                                        st.AppendFormat("{0}{1:x} {2}", " _I:", com_new, " _ADR:");
                                    }
                                    else
                                    {
                                        st.AppendFormat("{0}{1:x} Код неизвестен {2}", " _I:", com_new, " _ADR:");
                                    }
                                    st.AppendFormat("{0}", StaticFunction.getAddressText(StaticFunction.setAddressFields(address)));
                                    if (rec != null)
                                    {
                                        st.AppendFormat(" Параметры: {0}{1} {2}", " _L_PARAM:", rec.Length, StaticFunction.getDataText(rec));
                                    }
                                    PelreVikMain.AddUserLogEntry(st.ToString());

                                    st.Remove(0, st.Length);
                                    st.AppendFormat("Сообщение от адреса  {0} : {1}",
                                    ZBUSBase.GetAddressString(StaticFunction.setAddressFields(address)),
                                    ZBUSBase.GetNoticeStringByCode((NOTICES)(com_new)));
                                    if (rec != null)
                                    {
                                        if (rec.Length != 0) st.AppendFormat(". Параметры: ");
                                        // Each parameter byte is shown in hex with no padding. For
                                        // example, 10 becomes "0xA ".
                                        for (int jd = 0; jd < rec.Length; jd++) st.AppendFormat("0x{0} ", ((byte)rec.GetValue(jd)).ToString("X"));
                                    }

                                    if (isNotAdresInA1A0(pardateTroWait[7], address))
                                    {
                                        parent.SafeAddEntry(st.ToString(), 0);
                                    }
                                    else
                                        parent.SafeAddEntry(st.ToString(), 0);

                                    // Address bytes 1 and 0 are saved here because ordinary
                                    // notices clear them before MessageProg, which receives the
                                    // saved values separately as car and head.
                                    head = address[1];
                                    car = address[0];//чтобы не потерялись данные из прищедшего основного сообщения

                                    try
                                    {
                                        // Service notices are not passed to MessageProg. Of these,
                                        // only the command-buffer overflow notice changes state
                                        // here.
                                        if (IsServiceNotify(pardateTroWait[7]))
                                        {
                                            if (pardateTroWait[7] == (byte)NOTICES.ERROR_COMMAND_BUFFER_OVERFLOW)
                                            {
                                                a2_reseived = true;
                                                lock (this)
                                                {
                                                    kolBufferOverlow++;
                                                }

                                                // Run counting: consecutive overflow notices
                                                // increase kol_mes. When an overflow arrives after a
                                                // different code, the run that ended is compared
                                                // with the maximum and a new run starts at 1. For
                                                // example, three overflows, one other notice, then
                                                // one overflow record a maximum of 3.
                                                if (com_old == com_new)//если был получен первый ошибочный А2 
                                                { kol_mes++; }
                                                else
                                                {
                                                    lock (this)
                                                    {
                                                        if (kolQueryBufferOverlov < kol_mes)
                                                        {//запоминание наибольшего переполнения буфера
                                                            kolQueryBufferOverlov = kol_mes;
                                                        }

                                                        kol_mes = 1;
                                                    }
                                                }
                                                // Sets WriteWaitComFlag to SET_WRITE_FLAG after an
                                                // overflow notice, writing it only when it is not
                                                // already set.
                                                if (WriteWaitComFlag != ZBUS_NOTICES_OWN.SET_WRITE_FLAG)
                                                {
                                                    WriteWaitComFlag = ZBUS_NOTICES_OWN.SET_WRITE_FLAG;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // Ordinary notices go to MessageProg for the current
                                            // task, with the text from getMessageByCode and with
                                            // address bytes 0 and 1 cleared.
                                            address[1] = 0x00;
                                            address[0] = 0x00;
                                            MessageProg(currentTask, GetString.getMessageByCode(pardateTroWait[7]), address, car, head, rec, datUnPack);
                                        }
                                    }
                                    catch (Exception exNotice)
                                    {
                                        // An error while handling one notice is logged and does
                                        // not stop the loop. The notice is still removed in the
                                        // finally block.
                                        StringBuilder sExNotice = new StringBuilder();
                                        sExNotice.AppendFormat("{0}{1}ReadInfo->  Исключение!!!!!!", " _DRV_EXCEPTION_ ", " _F:");
                                        sExNotice.AppendFormat(" Дополнительно Метод {0}{3} Сообщение {1}  Источник {2} Стек {4}", exNotice.TargetSite, exNotice.Message,
                                         exNotice.Source, exNotice.TargetSite.DeclaringType, exNotice.StackTrace);
                                        PelreVikMain.AddUserLogEntry(sExNotice.ToString());
                                    }
                                }
                                else
                                {
                                    PelreVikMain.AddUserLogEntry(string.Format("{0}{1}  {2}ReadInfo->Извещение удаляется из очереди(потеря связи с COM)", " %%", "_DRV_WARNING_ ", " _F:"));
                                }
                            }
                            catch (Exception exMessage)
                            {
                                StringBuilder sExMessage = new StringBuilder();
                                sExMessage.AppendFormat("{0}{1}ReadInfo->  Исключение!!!!!!", " _DRV_EXCEPTION_ ", " _F:");
                                sExMessage.AppendFormat(" Дополнительно Метод {0}{3} Сообщение {1}  Источник {2} Стек {4}", exMessage.TargetSite, exMessage.Message,
                                 exMessage.Source, exMessage.TargetSite.DeclaringType, exMessage.StackTrace);
                                PelreVikMain.AddUserLogEntry(sExMessage.ToString());
                            }
                        }
                        finally
                        {
                            // Removes the head notice whatever happened above. The Count check
                            // covers a queue emptied by another thread, and errors here are
                            // swallowed so the loop keeps running.
                            try
                            {
                                bool lockTaken = false;
                                try
                                {
                                    Monitor.Enter(lockerOutQueue, ref lockTaken);
                                    if (outQueue.Count > 0)
                                    {
                                        outQueue.Dequeue();
                                    }
                                }
                                finally
                                {
                                    if (lockTaken) Monitor.Exit(lockerOutQueue);
                                }

                                Thread.Sleep(1);
                            }
                            catch
                            { }
                        }
                    }//IF если данные не пустые
                    else
                    {
                        // A too-short notice at the head is discarded so it does not block the
                        // queue. Then the thread idles for 200 ms.
                        if (koll > 0 && pardateTroWait != null)
                        {
                            lock (lockerOutQueue)
                            {
                                if (outQueue.Count > 0)
                                {
                                    outQueue.Dequeue();
                                }
                            }
                        }
                        abortme = AbortFlag; if (abortme) break;
                        Thread.Sleep(200);
                    }
                    abortme = AbortFlag; if (abortme) break;
                }
                catch (Exception e)
                {
                    StringBuilder sEx = new StringBuilder();
                    sEx.AppendFormat("{0}{1}ReadInfo->  Исключение!!!!!!", " _DRV_EXCEPTION_ ", " _F:");
                    sEx.AppendFormat(" Дополнительно Метод {0}{3} Сообщение {1}  Источник {2} Стек {4}", e.TargetSite, e.Message,
                     e.Source, e.TargetSite.DeclaringType, e.StackTrace);
                    PelreVikMain.AddUserLogEntry(sEx.ToString());
                }

            }//while
            // Logs that the receiver thread has closed once AbortFlag ends the loop.
            st.AppendFormat("{0}{1}ReadInfo  ->{2}{3} поток закрыт ", "_DRV_WARNING_ ", " _F:", " _COM:",
              (propAll != null) ? propAll.GetOPisConnect() : port.ToString());


            PelreVikMain.AddUserLogEntry(st.ToString());
        }//readInfo end Function

    }//end Class DeviceWorker
}
