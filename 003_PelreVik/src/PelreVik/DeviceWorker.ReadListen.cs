/*
 * Implements the per-port server event loop, the task loop and a helper that sends one command per
 * device. ReadInfoInf polls outInfErrQueue under lockerOutInfQueue every 100 ms. It peeks the head
 * message, reacts to server errors, link loss and link recovery, and removes the message only
 * after handling it. SaveReadListen takes tasks from taskOpis under lockTask one at a time,
 * dispatches them by Command to the Do helpers, then dequeues finished tasks and posts tree,
 * button and status updates through SynchronizationContext objects. The two loops are coupled
 * through StateDriveProg: when ReadInfoInf sets it to ABSENT, SaveReadListen sets AbortTaskFlag
 * and exits.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Threading;
using System.Runtime;
using ZBUSServer;
using System.Runtime.CompilerServices;
using ZBUS;


namespace PelreVik
{
    public partial class DeviceWorker
    {
        //Поток получения событий сервера
        public void ReadInfoInf()
        {

            // The port text in every log line comes from propAll.GetOPisConnect() when propAll is
            // set, and otherwise from the numeric port; the same choice is repeated throughout
            // both loops.
            PelreVikMain.AddUserLogEntry(string.Format("{0}  {1}ReadInfoInf->{2}{3} поток получения событий запущен", " _DRV_INF_ ", " _F:", " _COM:",
                                                      propAll != null ? propAll.GetOPisConnect() : port.ToString()));
            // The builder is reused for the whole thread life and emptied at the top of each pass,
            // so text appended by the handlers covers only the current message; the final "thread
            // closed" line is appended to whatever the last pass left in it.
            StringBuilder sberrDo = new StringBuilder();
            // Only element 0 of this buffer is written, with the low byte of port, in the Info_Off
            // and Info_On branches.
            byte[] messOP = new byte[9];

            // This one message variable is reused on every pass; its type, error and address are
            // reset before each queue read so an empty pass does not carry values from the
            // previous one.
            InfoErrorMessage infErrMes = new InfoErrorMessage();
            // Holds the message address shifted left by 16 bits. For example, Address 3 gives 3 *
            // 65536 = 196608. This value is what getAddressText and getAddressFields receive in
            // the link loss and recovery branches.
            ulong adr = 0;
            errorCode = 0;           
            sberrDo = new StringBuilder();
            byte[] tked=null;
            // The field AbortFlag is checked at the loop head and again before the sleep ends and
            // before the queue is touched, so an abort request set during the 100 ms pause stops
            // the thread without reading another message.
            while (!AbortFlag)
            {
                if (AbortFlag) break;
                // The queue is polled rather than waited on, so at most one message is handled per
                // pass, plus the time its handling takes.
                Thread.Sleep(100);
                sberrDo.Remove(0,sberrDo.Length);

                infErrMes.TypMes = TypeMessage.Info_UNKNOWN;
                infErrMes.Err = 0;
                infErrMes.Address = 0;
                
                if (AbortFlag) break;
                // Извлечение  сообщения из очереди
                bool lockTaken = false;
                // The lockTaken form of Monitor.Enter lets the finally block release the lock only
                // if it was actually acquired.
                try
                {
                    Monitor.Enter(lockerOutInfQueue, ref lockTaken);
                    if (outInfErrQueue.Count != 0)
                    {
                        // Peek leaves the message in the queue while it is handled; it is removed
                        // in the finally block further down, so the queue count seen by other
                        // threads still includes the message in progress.
                        infErrMes = outInfErrQueue.Peek();
                    }
                    else
                    {
                        // Info_Empty is the marker that skips the whole handling block and also
                        // the Dequeue in its finally.
                        infErrMes.TypMes = TypeMessage.Info_Empty;
                    }

                }
                finally
                {
                    if (lockTaken) Monitor.Exit(lockerOutInfQueue);

                }

                // The if governs the try/catch/finally statement as a whole, so on an empty queue
                // neither the handlers nor the Dequeue run.
                if (infErrMes.TypMes != TypeMessage.Info_Empty)

                    try
                    {
                        // The shifted address is recomputed from every message before the switch,
                        // so the Off and On branches always report the address of the current
                        // message.
                        adr = (ulong)infErrMes.Address << 16;
                        PelreVikMain.AddUserLogEntry(string.Format("Получено событие -  TypMes {0}, Type {1}, Address {2}, Err 0x{3:x}",
                                                                   infErrMes.TypMes, infErrMes.Type, infErrMes.Address,
                                                                   infErrMes.Err));
                        // The switch dispatches on the message kind. Info_Error goes through
                        // reporting, resetting parent state and an optional restart. Info_Off and
                        // Info_On push offline and normal notices through MessageProg.
                        // Info_PutDequeEmpty clears the write wait flag. Info_Addr and unknown
                        // kinds are only consumed or logged.
                        switch (infErrMes.TypMes)
                        {
                            // Initialisation complete only adds an entry to the parent's list; no
                            // state changes here.
                            case TypeMessage.Info_InitComplete:
                                // Завершение инициализации порта
                                parent.SafeAddEntry("Получено событие - Завершение инициализации сервера", 0);
                                break;
                            // A server error always clears PortConnected. The rest of the handling
                            // runs only when Srv is set.
                            case TypeMessage.Info_Error:
                                // Пришла ошибка из сервера
                                uint dop = (uint)(infErrMes.Type * 256 + infErrMes.Address);
                                //Потеря связи с Адаптером
                                PortConnected = false;
                                // dop combines the message fields as Type * 256 + Address; for
                                // example Type 2 and Address 3 give 515. The combined value is
                                // compared with the CodeErrorForSendReseiv values to choose the
                                // text reported.
                                if (Srv != null)
                                {
                                    // Port does not exist: both the log and the parent list get
                                    // the ErrorExistPort text together with the raw error code.
                                    if (dop == (uint)CodeErrorForSendReseiv.ErrorExistPort)
                                    {
                                        PelreVikMain.AddUserLogEntry(string.Format("Получено событие - Ошибка сервера {0:x} Com порт Не существует {1}",
                                                                                           infErrMes.Err,
                                                                                           (CodeErrorForSendReseiv)
                                                                                           CodeErrorForSendReseiv.ErrorExistPort));
                                        parent.SafeAddEntry(
                                            string.Format("Получено событие - Ошибка сервера {0:x}  {1}  Com порт Не существует", infErrMes.Err,(CodeErrorForSendReseiv)
                                                                                           CodeErrorForSendReseiv.ErrorExistPort), 0);
                                    }
                                    else if (dop == (uint)CodeErrorForSendReseiv.ErrorOpenPort)
                                    {
                                        // The port-busy case writes the enum name to the log but
                                        // puts the numeric dop into the parent list entry.
                                        PelreVikMain.AddUserLogEntry(string.Format("Получено событие - Ошибка сервера 0x{0:x} Com порт занят {1}",
                                                                                           infErrMes.Err,
                                                                                           (CodeErrorForSendReseiv)
                                                                                           CodeErrorForSendReseiv.ErrorOpenPort));
                                        parent.SafeAddEntry(
                                            string.Format("Получено событие - Ошибка сервера 0x{0:x}  {1} Com порт занят", infErrMes.Err,dop), 0);
                                    }
                                    else if (dop == (uint)CodeErrorForSendReseiv.ErrorStartZBus)
                                    {
                                        // The ZBus-not-started case follows the same pattern as
                                        // the busy port, with the enum name logged and dop shown
                                        // in the list entry.
                                        PelreVikMain.AddUserLogEntry(string.Format("Получено событие - Ошибка сервера 0x{0:x} ZBus не запущен {1}",
                                                                                           infErrMes.Err,
                                                                                           (CodeErrorForSendReseiv)
                                                                                           CodeErrorForSendReseiv.ErrorStartZBus));
                                        parent.SafeAddEntry(
                                            string.Format("Получено событие - Ошибка сервера 0x{0:x}  {1} ZBus не запущен", infErrMes.Err,dop), 0);
                                    }
                                    else
                                    {
                                        // Any other dop is reported as a generic server failure.
                                        // The follow-up text depends on newStartZBusServer: when
                                        // it is set, the server is reported as stopped; otherwise
                                        // a restart is announced.
                                        parent.SafeAddEntry(
                                           string.Format("Получено событие - Ошибка сервера {0:x} ", infErrMes.Err), 0);
                                        //Запись в журнал лог
                                        PelreVikMain.AddUserLogEntry(string.Format("{1} {2}ReadInfoInf-> ZBUS Сервер упал с ошибкой 0x{0:x}  dop {3}", infErrMes.Err, "_DRV_WARNING_ ", " _F:", dop));
                                        
                                       
                                        // The field newStartZBusServer decides the text here,
                                        // while the property NewStartZBusServer decides whether
                                        // the restart really happens in the block below.
                                        if (newStartZBusServer)
                                        {
                                            sberrDo.AppendFormat("{1}{2}ReadInfoInf->  ZBUS Сервер на {3}{4} остановлен. NewStartZBusServer={0}",
                                                                 NewStartZBusServer, "_DRV_WARNING_ ", " _F:", " _COM:",
                                                                 propAll != null ? propAll.GetOPisConnect() : port.ToString());
                                            PelreVikMain.AddUserLogEntry(sberrDo.ToString());

                                            parent.SafeAddEntry(
                                            string.Format("ZBUS Сервер на {0}{1} остановлен. ", " _COM:",
                                                                 propAll != null ? propAll.GetOPisConnect() : port.ToString()), 0);
                                        }
                                        else
                                        {

                                            PelreVikMain.AddUserLogEntry(
                                            string.Format("Производится перезапуск ZBUS Сервера на {0}{1}. ",
                                                                 " _COM:",
                                                                 propAll != null ? propAll.GetOPisConnect() : port.ToString()));

                                            parent.SafeAddEntry(
                                            string.Format("Производится перезапуск ZBUS Сервера на {0}{1}. ", " _COM:",
                                                                 propAll != null ? propAll.GetOPisConnect() : port.ToString()), 0);
                                        }
                                    }


                                    

                                    // Resets the parent's command state before any restart. A
                                    // running command is cancelled, the connection is undone, and
                                    // the selected command and address flags are cleared. If any
                                    // of these throws, NewStartZBusServer is set to true, which
                                    // sends the code below to the no-restart branch.
                                    try
                                    {
                                        if (this.parent.Flag_do_command && this.parent.CurrentCommand != SELECTED_ACTION.NOT_SELECTED)
                                        {
                                            this.parent.CancelCurrentTask(false);
                                        }
                                        this.parent.Flag_do_command = false;
                                        this.parent.UnDoConnect();
                                        this.parent.CurrentCommand = SELECTED_ACTION.NOT_SELECTED;
                                        this.parent.Flag_do_adres = false;
                                    }
                                    catch (Exception)
                                    {
                                        NewStartZBusServer = true;
                                    }
                                   // The listener address is zeroed after every server error, so
                                   // later link loss and recovery messages report address 0 until
                                   // it is set again.
                                   adresListener = 0;
                                    try
                                    {
                                        // A fatal error never restarts the server. StateDriveProg
                                        // becomes ABSENT, which makes SaveReadListen set
                                        // AbortTaskFlag and leave its loop on its next pass.
                                        if (infErrMes.IsMortError())
                                        {
                                                  NewStartZBusServer = true;
                                                  StateDriveProg = ZBUS_NOTICES_PROG.ABSENT;
                                                parent.SafeAddEntry(
                                                                       string.Format("Сервер остановлен в результате критической ошибке. Работа с портом продолжаться не может"), 0);

                                                               PelreVikMain.AddUserLogEntry(string.Format("Сервер остановлен в результате критической ошибке. Работа с портом продолжаться не может"));
                                                      
                                        }
                                         
                                               else if (NewStartZBusServer==false)
                                               {

                                                   // Restart path, taken only while NewStartZBusServer
                                                   // is false. It waits 4 seconds, sets StateDriveProg
                                                   // to UNKNOWN and calls parent.DoConnect. It then
                                                   // sets NewStartZBusServer to true, so a second
                                                   // non-fatal error takes the no-restart branch below.
                                                   parent.SafeAddEntry(
                                                    string.Format("Сервер остановлен в результате ошибке. "), 0);

                                                   PelreVikMain.AddUserLogEntry(
                                                   string.Format("Сервер остановлен в результате ошибке. "));


                                                   // Fixed 4-second pause on this event thread before
                                                   // the restart attempt; no other queued event is
                                                   // handled during it.
                                                   Thread.Sleep(4000);

                                                   parent.SafeAddEntry(
                                                   string.Format("Производится попытка запуска сервера. "), 0);

                                                   PelreVikMain.AddUserLogEntry(
                                                   string.Format("Производится попытка запуска сервера. "));
                                                   
                                                   // Changing TypMes to Info_Empty before DoConnect
                                                   // makes the finally block below skip its Dequeue for
                                                   // this pass.
                                                   StateDriveProg = ZBUS_NOTICES_PROG.UNKNOWN;
                                                   //Переводим в режим пустой очереди
                                                   infErrMes.TypMes = TypeMessage.Info_Empty;
                                                   parent.DoConnect();
                                                   NewStartZBusServer = true;

                                               }
                                               else
                                               { 
                                                   // A restart has already been attempted, so the port
                                                   // is marked ABSENT and no further restart is made.
                                                   StateDriveProg = ZBUS_NOTICES_PROG.ABSENT;

                                                    PelreVikMain.AddUserLogEntry(string.Format("{0}  {1}ReadInfoInf-> Перезапуск ZBUSSERVER на {2}{3} не будет производиться",
                                                                                                " _DRV_INF_ ", " _F:", " _COM:",
                                                                                                propAll != null
                                                                                                    ? propAll.GetOPisConnect()
                                                                                                    : port.ToString()));

                                               }
                                               }
                                        catch
                                        {

                                                // Any exception in the fatal or restart handling
                                                // also blocks later restarts and marks the port
                                                // ABSENT. If even that logging throws, the inner
                                                // catch writes the exception details instead.
                                                NewStartZBusServer = true;
                                                try
                                            {
                                                StateDriveProg = ZBUS_NOTICES_PROG.ABSENT;
                                                
                                                PelreVikMain.AddUserLogEntry(string.Format("{0}  {1}ReadInfoInf-> Перезапуск ZBUSSERVER на {2}{3} не прошел",
                                                                                            " _DRV_INF_ ", " _F:", " _COM:",
                                                                                            propAll != null
                                                                                                ? propAll.GetOPisConnect()
                                                                                                : port.ToString()));

                                            }
                                                catch (Exception ex)
                                            {
                                                // Exception details are gathered into one log line:
                                                // target method, declaring type, message, source and
                                                // stack trace.
                                                StringBuilder sber = new StringBuilder();
                                                sber.AppendFormat("{0}{1}TypeSay->  Исключение!!!!!!", " _DRV_EXCEPTION_ ", " _F:");
                                                sber.AppendFormat(" Дополнительно Метод {0}{3} Сообщение {1}  Источник {2} Стек {4}", ex.TargetSite,
                                                                  ex.Message, ex.Source, ex.TargetSite.DeclaringType, ex.StackTrace);
                                                PelreVikMain.AddUserLogEntry(sber.ToString());
                                            }
                                        }
                                    }
                                   
                                break;
                            // Link loss. The log line uses the shifted address adr, but the parent
                            // list entry shows adresListener. The device status change goes
                            // through MessageProg with MY_NOTICE_OFFLINE, the address fields
                            // derived from adr and a timestamp from DBSystemTime.
                            case TypeMessage.Info_Off:
                                //Потеря связи
                                {
                                    PelreVikMain.AddUserLogEntry(string.Format("{6}{0}  {1}ReadInfoInf-> Потеря связи  на {2}{3} c {4}{5}", "_DRV_WARNING_ ", " _F:",
                                                                               " _COM:",
                                                                               propAll != null
                                                                                   ? propAll.GetOPisConnect()
                                                                                   : port.ToString(), " _ADR:",
                                                                               StaticFunction.getAddressText(adr), " _COM_R_ "));

                                    messOP[0] = (byte) port;
                                    parent.SafeAddEntry(string.Format("Потеря связи с адресом {0} для порта {1} ",
                                                                      adresListener,
                                                                      propAll != null
                                                                          ? propAll.GetOPisConnect()
                                                                          : port.ToString() 
                                                                      ), 0);

                                    //Измнение статуса устройств - в потере связи на данном порту устройства с адресом адаптера
                                    
                                        try
                                           {
                                               // The timestamp is taken just before the notice so
                                               // it records when the loss was processed.
                                               tked = DBSystemTime.GetTime();
                             
                                               MessageProg(null,
                                               ZBUS_NOTICES.MY_NOTICE_OFFLINE, StaticFunction.getAddressFields(adr), 0,
                                               0, null, tked);
                                           }
                                        catch (Exception)
                                        {
                                            // Any exception from the time lookup or MessageProg is
                                            // reported as an address that is not described in the
                                            // configuration; no status change is made.
                                            sberrDo.AppendFormat("{6}{0}{1}ReadInfoInf-> на {2}{3} Потеря связи. Неизвестный (не описанный в конфигурации)адрес устройства {4}{5} ", "_DRV_WARNING_ ", " _F:", " _COM:",
                                                   propAll != null
                                                           ? propAll.GetOPisConnect()
                                                           : port.ToString(), " _ADR:", StaticFunction.getAddressText(adr), " _COM_R_ ");
                                            PelreVikMain.AddUserLogEntry(sberrDo.ToString());
                                        }
                                    }
                                break;

                            // Link recovery mirrors link loss, using the NORM notice.
                            // StateDriveProg becomes OK only when MessageProg returns without
                            // throwing.
                            case TypeMessage.Info_On:
                                //Востановление
                                try
                                {
                                    messOP[0] = (byte) port;
                                    sberrDo.AppendFormat("{6}{0}{1}ReadInfoInf-> Восстановление связи на {2}{3} с {4}{5}", " _DRV_INF_ ", " _F:",
                                                               " _COM:",
                                                               propAll != null
                                                                   ? propAll.GetOPisConnect()
                                                                   : port.ToString(), " _ADR:",
                                                               StaticFunction.getAddressText(adr), " _COM_R_ ");
                                    PelreVikMain.AddUserLogEntry(sberrDo.ToString());

                                    parent.SafeAddEntry(string.Format("Восстановление связи с адресом {0} для порта {1} ",
                                                                      adresListener,
                                                                      propAll != null
                                                                          ? propAll.GetOPisConnect()
                                                                          : port.ToString()
                                                                      ), 0);
                                    //Измнение статуса устройств - Восстановления связи на данном порту устройства с адресом адаптера
                                    

                                     tked = DBSystemTime.GetTime();

                                     MessageProg(null,
                                        ZBUS_NOTICES.NORM, StaticFunction.getAddressFields(adr), 0, 0,
                                        null, tked);

                                    // Setting OK here is what lets SaveReadListen continue when it
                                    // later checks StateDriveProg.
                                    StateDriveProg = ZBUS_NOTICES_PROG.OK;
                                }
                                catch (Exception)
                                {
                                    // On an exception the recovery is logged as an unknown
                                    // address, and StateDriveProg keeps its previous value.
                                    sberrDo.AppendFormat("{0}{1}ReadInfoInf-> на {2}{3}Восстановление связи.  Неизвестный (не описанный в конфигурации)адрес устройства {4}{5} ", "_DRV_WARNING_ ", " _F:", " _COM:",
                                                          propAll != null
                                                                  ? propAll.GetOPisConnect()
                                                                  : port.ToString(), " _ADR:", StaticFunction.getAddressText(adr));
                                    PelreVikMain.AddUserLogEntry(sberrDo.ToString());
                                }
                                break;
                            // The send queue has drained. The write wait flag is reset to UNKNOWN
                            // only when it currently holds SET_WRITE_FLAG; any other value is left
                            // as it is.
                            case TypeMessage.Info_PutDequeEmpty:
                                {
                                    if (WriteWaitComFlag == ZBUS_NOTICES_OWN.SET_WRITE_FLAG)
                                    {
                                        WriteWaitComFlag = ZBUS_NOTICES_OWN.UNKNOWN;
                                    }
                                    // очередь опустела
                                }
                                break;
                            // Answer messages need no action here; they are still removed from the
                            // queue by the finally block.
                            case TypeMessage.Info_Addr:
                                //Получен ответ
                                break;
                            // Any other message kind is logged as a send queue failure, then
                            // dequeued like the others.
                            default:
                                sberrDo.AppendFormat("{0}{1}{2}ReadInfoOnf-> неизвестная команда (сбой в очереди отправки)", " %%","_DRV_WARNING_ ", " _F:");
                                PelreVikMain.AddUserLogEntry(sberrDo.ToString());

                                break;
                        }
                    }
                    catch (Exception ex)
                    {
                        // An exception from any handler is logged with its details. The finally
                        // block still removes the message, so one bad message cannot block the
                        // queue.
                        StringBuilder sber = new StringBuilder();
                        sber.AppendFormat("{0}{1}TypeSay->  Исключение!!!!!!", " _DRV_EXCEPTION_ ", " _F:");
                        sber.AppendFormat(" Дополнительно Метод {0}{3} Сообщение {1}  Источник {2} Стек {4}", ex.TargetSite,
                                          ex.Message, ex.Source, ex.TargetSite.DeclaringType, ex.StackTrace);
                        PelreVikMain.AddUserLogEntry(sber.ToString());
                    }
                    finally
                    {
                            // The message is removed only after handling. It is skipped when
                            // TypMes was turned into Info_Empty during handling, as in the restart
                            // branch above.
                            if (infErrMes.TypMes != TypeMessage.Info_Empty)
                            {
                                bool lockTaken2 = false;
                                try
                                {
                                    Monitor.Enter(lockerOutInfQueue, ref lockTaken2);
                                    // The count check avoids an exception if the queue was emptied
                                    // while the lock was not held. The head removed here is taken
                                    // to be the message that was peeked.
                                    if (outInfErrQueue.Count > 0)
                                        outInfErrQueue.Dequeue();
                                }
                                finally
                                {
                                    if (lockTaken2) Monitor.Exit(lockerOutInfQueue);

                                }
                            }
                    }
                }

            // Logged once the loop exits through AbortFlag.
            sberrDo.AppendFormat("{0}{1}ReadInfoIn ->на {2}{3} поток закрыт", "_DRV_WARNING_ ", " _F:", " _COM:",
                                                     (propAll != null
                                                         ? propAll.GetOPisConnect()
                                                         : port.ToString()));

            PelreVikMain.AddUserLogEntry(sberrDo.ToString());
        }

        //Поток обработки очереди задач
        public void SaveReadListen(object state)
        {
            // The builder is used only for the closing log line of this thread.
            StringBuilder sberrDo = new StringBuilder(" ");
            // This local AbortFlag hides the field of the same name that ReadInfoInf uses. This
            // loop stops on AbortTaskFlag or on StateDriveProg being ABSENT.
            bool AbortFlag = false;
            // The thread argument is expected to be the UI SynchronizationContext; it is used to
            // Post tree, button and address updates from this worker thread.
            SynchronizationContext context = state as SynchronizationContext;
            PelreVikMain.AddUserLogEntry(string.Format("{0} {1}SaveReadListen->{2}{3} поток обработки запущен", " _DRV_INF_ ", " _F:",
                                                      " _COM:",
                                                      propAll != null ? propAll.GetOPisConnect() : port.ToString()));
            // The task in progress. It stays set across passes until the task is finished, and a
            // new task is taken from the queue only while it is null.
            BaseAction taskXLM = null;

            // The flag is false while this loop runs and is set back to true after it exits,
            // together with clearing the task queue.
            this.srvThread_canStart = false;

            while (AbortFlag == false)
            {
                // A short pause per pass; the longer 500 or 200 ms wait comes at the end of each
                // pass.
                Thread.Sleep(10); //освобождение ресурсов потоком

                try
                {
                    #region выбора задачи
                    // взять в работу событие из очереди
                    bool lockTaken = false;
                    try
                    {
                        // The task is peeked, not dequeued, so it stays at the head of taskOpis
                        // while it runs. It is removed only by the completion block or by the
                        // START_ZBUSSERVER branch.
                        Monitor.Enter(lockTask, ref lockTaken);
                        if (taskXLM == null && taskOpis.Count > 0)
                        {
                            // currentTask exposes the running task to the rest of DeviceWorker.
                            // Parent links the task back to this worker, its status is reset to
                            // UNKNOWN, and the device cursor starts at 0, or at -1 when the task
                            // has no devices.
                            this.currentTask = taskXLM = taskOpis.Peek();
                            //Привязываем объект вычисляющий задачу к объекту содержащей информацию                          
                            taskXLM.Parent = this;
                            taskXLM.StatOwnbaseAction = ZBUS_NOTICES_OWN.UNKNOWN;
                            taskXLM.CurrentDeviceInList = taskXLM.GetDevCount() > 0 ? 0 : -1;
                        }
                    }
                    finally
                    {
                        if (lockTaken) Monitor.Exit(lockTask);
                    }
                    // Abort and port state are checked after every task pick. An ABSENT port, as
                    // set by ReadInfoInf on a fatal or repeated error, stops this loop and raises
                    // AbortTaskFlag for anyone else that polls it.
                    AbortFlag = this.AbortTaskFlag;
                    if (AbortFlag) break;
                    if (StateDriveProg==ZBUS_NOTICES_PROG.ABSENT)
                    { 
                        AbortTaskFlag = true;
                        AbortFlag = true;
                        break;
                    }
                    #endregion
                    #region работа с задачей
                    if (taskXLM != null)
                    {
                        try
                        {
                            // Dispatches on the task command. NOT_SELECTED and START_ZBUSSERVER
                            // are handled inline; every other command goes to the nested switch
                            // under default.
                            switch (taskXLM.Command)
                            {
                                    //Выполнение заглушки
                               case SELECTED_ACTION.NOT_SELECTED:
                                    {
                                        // The placeholder task is marked OK. The completion check
                                        // below excludes this command, so this branch does not
                                        // dequeue it.
                                        taskXLM.StatOwnbaseAction = ZBUS_NOTICES_OWN.OK;
                                    }
                                    break;
                                 // Server start runs ConnectPort and waits 200 ms. It then reports
                                 // success only if isZBusServerStarted is true and StateDriveProg
                                 // is OK; otherwise it explains the failure from ErrorCodeDop.
                                 case SELECTED_ACTION.START_ZBUSSERVER:
                                    //Инициализация  - запуск сервера в указанном режиме
                                    {
                                        try
                                        {
                                            PelreVikMain.AddUserLogEntry(
                                           string.Format("SaveReadListen-> инициализация запущена {0}",
                                                         propAll != null
                                                             ? propAll.GetOPisConnect()
                                                             : port.ToString()));

                                            // ConnectPort is expected to start the server and
                                            // update isZBusServerStarted, StateDriveProg and the
                                            // error codes read below.
                                            ConnectPort();
                                            
                                            Thread.Sleep(200);
                                            if (isZBusServerStarted && StateDriveProg == ZBUS_NOTICES_PROG.OK)
                                            {
                                                parent.SafeAddEntry(
                                                    string.Format("Сервер успешно запущен на порту {0}",
                                                                  propAll != null
                                                                      ? propAll.GetOPisConnect()
                                                                      : port.ToString()), 0);
                                                PelreVikMain.AddUserLogEntry(string.Format("Сервер успешно запущен на порту {0}",
                                                                  propAll != null
                                                                      ? propAll.GetOPisConnect()
                                                                      : port.ToString() ));
                                            }
                                            else
                                            {
                                                string sts = "";
                                                // The failure text is chosen from ErrorCodeDop: a
                                                // port that does not exist, a busy port, or
                                                // otherwise the raw ErrorCode and ErrorCodeDop
                                                // values.
                                                if (ErrorCodeDop == (uint)CodeErrorForSendReseiv.ErrorExistPort)
                                                {
                                                    sts = string.Format("Сервер не смог запуститься на порту {0}. COM порт не существует ",
                                                                  propAll != null
                                                                      ? propAll.GetOPisConnect()
                                                                      : port.ToString());
                                                }
                                                else
                                                {


                                                    if (ErrorCodeDop == (uint)CodeErrorForSendReseiv.ErrorOpenPort)
                                                    {
                                                        sts = string.Format(
                                                            "Сервер не смог запуститься на порту {0}. COM порт занят ",
                                                            propAll != null
                                                                ? propAll.GetOPisConnect()
                                                                : port.ToString());
                                                    }
                                                    else
                                                    {
                                                        sts = string.Format(
                                                            "Сервер не смог запуститься на порту {0}. Код ошибки {1:x} dop {2}",
                                                            propAll != null
                                                                ? propAll.GetOPisConnect()
                                                                : port.ToString(), ErrorCode, ErrorCodeDop);
                                                    }
                                                }
                                                 // The message box is modal on this worker thread,
                                                 // with parent as owner, so no further tasks are
                                                 // taken until the user closes it.
                                                 MessageBox.Show(parent, sts, PelreVik.Properties.Resources._str_Message,
                                                                       MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                                parent.SafeAddEntry(
                                                    string.Format("Сервер не смог запуститься на порту {0}",
                                                                  propAll != null
                                                                      ? propAll.GetOPisConnect()
                                                                      : port.ToString()), 0);
                                                PelreVikMain.AddUserLogEntry(string.Format(
                                                    "Сервер не смог запуститься на порту {0} , ErrorCreate {1}, ErrorCode {2}",
                                                    propAll != null
                                                        ? propAll.GetOPisConnect()
                                                        : port.ToString(), ErrorCreate, ErrorCode));
                                            }
                                            PelreVikMain.AddUserLogEntry(
                                                string.Format("Поток для произведения инициализации завершен {0}",
                                                              propAll != null
                                                                  ? propAll.GetOPisConnect()
                                                                  : port.ToString()));
                                        }
                                        catch (Exception ex)
                                        {
                                            // Запись в журнал об ошибке
                                            PelreVikMain.AddException(ex);
                                        }
                                        finally
                                        {
                                            try
                                            {
                                                // EndComPortConnected runs whether the start
                                                // succeeded, failed or threw, and its own exceptions
                                                // are logged separately.
                                                parent.EndComPortConnected();
                                            }
                                            catch (Exception ex)
                                            {
                                                // Запись в журнал об ошибке
                                                PelreVikMain.AddException(ex);
                                            }
                                        }
                                        // This command is excluded from the completion block
                                        // below, so the branch clears the current task and
                                        // dequeues it itself, under the same lockTask.
                                        taskXLM = null;
                                        lock (lockTask)
                                        {
                                            taskOpis.Dequeue();
                                        }
                                    }
                                    break;
                                    // All remaining commands share the nested switch. Commands
                                    // without a case here do nothing, and their status stays as
                                    // set when they were picked.
                                    default:
                                    BaseDevice firstDev;
                                    bool lockTaken3;
                                    switch (taskXLM.Command)
                                    {
                                        case SELECTED_ACTION.CHANGE_LISTENERADRES:
                                            // An address change uses only the first device of the
                                            // task. The new listener address is the low byte of
                                            // its full address; for example FullAdress 0x1203
                                            // (4611) gives 4611 % 256 = 3.
                                            firstDev = taskXLM.GetRefDevFromList(0);
                                            if (firstDev != null)
                                            {
                                                lockTaken3 = false;
                                                BaseDevice somber = null;
                                                try
                                                {
                                                    // The device object is used as the lock, the same
                                                    // object that DoOneCommandWaitAnswer locks. somber
                                                    // keeps the locked reference so the same object is
                                                    // released in finally.
                                                    Monitor.Enter(somber = firstDev, ref lockTaken3);
                                                    byte newadres = (byte)(firstDev.FullAdress % 256);
                                                    PelreVikMain.AddUserLogEntry(string.Format("After DoResetZbusServer {0}  флаг возможности работы с портoм {1} был {2} полный {3} стал {4}",
                                                        taskXLM.Command,StateDriveProg,adresListener,firstDev.FullAdress,newadres));

                                                    // DoResetZbusServer receives the current
                                                    // adresListener and the new low-byte address. The
                                                    // task is marked OK once it returns.
                                                    DoResetZbusServer(adresListener, newadres);
                                                    taskXLM.StatOwnbaseAction = ZBUS_NOTICES_OWN.OK;
                                                }
                                                finally
                                                {
                                                    if (lockTaken3) Monitor.Exit(somber);
                                                }
                                            }

                                            else
                                            {
                                                // With no first device the task gets
                                                // ERROR_INITCOMPLETE, which is neither OK nor ERROR,
                                                // so the completion block below does not treat it as
                                                // finished.
                                                taskXLM.StatOwnbaseAction = ZBUS_NOTICES_OWN.ERROR_INITCOMPLETE;
                                            }
                                            break;
                                        // The three configuration read commands all go through
                                        // DoArrayCommandWaitAnswer with the UI context; that
                                        // helper is expected to set the task status.
                                        case SELECTED_ACTION.READ_CONFIG_ALL:
                                            DoArrayCommandWaitAnswer(taskXLM, context);
                                            break;
                                        case SELECTED_ACTION.READ_CONFIG_CHECKED_OBJECT:
                                            DoArrayCommandWaitAnswer(taskXLM, context);
                                            break;
                                        case SELECTED_ACTION.READ_CONFIG_SELECTED_OBJECT:
                                            DoArrayCommandWaitAnswer(taskXLM, context);
                                            break;
                                        // All journal read commands share DoArrayCommandList,
                                        // which gets no context.
                                        case SELECTED_ACTION.READ_JURNAL:
                                            DoArrayCommandList(taskXLM);
                                            break;
                                        case SELECTED_ACTION.READ_JURNAL_FAULT:
                                        case SELECTED_ACTION.READ_JURNAL_FIRE:
                                        case SELECTED_ACTION.READ_JURNAL_MASK:
                                        case SELECTED_ACTION.READ_JURNAL_A:
                                            DoArrayCommandList(taskXLM);
                                            break;
                                        // The version read sends one command per device, waits 100
                                        // ms and then marks the task OK whatever the devices
                                        // answered.
                                        case SELECTED_ACTION.READ_VERSION:
                                            DoOneCommandWaitAnswer(taskXLM);                                                   
                                            Thread.Sleep(100);
                                            taskXLM.StatOwnbaseAction = ZBUS_NOTICES_OWN.OK;
                                            break;
                                        // Both write commands, with or without verification, go
                                        // through DoArrayCommandWaitWAnswer with the UI context.
                                        case SELECTED_ACTION.WRITE_CONFIG:
                                            DoArrayCommandWaitWAnswer(taskXLM, context);
                                            break;
                                        case SELECTED_ACTION.WRITE_CONFIG_AND_VERIFI:
                                            DoArrayCommandWaitWAnswer(taskXLM, context);
                                            break;
                                    }
                                    break;
                            }
                        }
                        catch (Exception)
                        {
                            // Any exception from a task handler marks the task as ERROR, so the
                            // completion block finishes and dequeues it instead of retrying it.
                            PelreVikMain.AddUserLogEntry(string.Format("Задача {0} не может быть выполнена", taskXLM.Command));
                            parent.SafeAddEntry(string.Format("Задача {0} не может быть выполнена", GetString.GetStringBySELECTED_ACTION(taskXLM.Command)), 0);
                            taskXLM.StatOwnbaseAction = ZBUS_NOTICES_OWN.ERROR;
                        }

                        //Проверка необходимости окончания задачи
                        if (taskXLM != null && (taskXLM.Command != SELECTED_ACTION.NOT_SELECTED && taskXLM.Command != SELECTED_ACTION.START_ZBUSSERVER) &&
                            (taskXLM.StatOwnbaseAction == ZBUS_NOTICES_OWN.OK ||
                             taskXLM.StatOwnbaseAction == ZBUS_NOTICES_OWN.ERROR))
                        {
                            // парарметры чтения журнала устройства
                            ActiveStateJur journalstate = GetString.isJurnalReadTask(taskXLM);
                            // The completion block runs only for commands other than NOT_SELECTED
                            // and START_ZBUSSERVER whose status is OK or ERROR. For journal read
                            // tasks, the journal state records whether the whole journal was
                            // received or ended with an error.
                            if (journalstate != null)
                            {
                                journalstate.ReadFlag = taskXLM.StatOwnbaseAction == ZBUS_NOTICES_OWN.OK ? FlagReadJur.AllSizeJurReseived : FlagReadJur.AllSizeJurErrorReseived;
                            }
                            // The finished task is removed from the head of the queue under
                            // lockTask; the count check covers a queue already cleared elsewhere.
                            lock (lockTask)
                            {
                                if (taskOpis.Count > 0)
                                    taskOpis.Dequeue();
                            }

                            // The parent's busy flag is cleared for every finished command except
                            // an address change, which updates Flag_do_adres instead.
                            if (taskXLM.Command != SELECTED_ACTION.CHANGE_LISTENERADRES)
                            {
                                this.parent.Flag_do_command = false;
                            }
                            else
                            {

                                // fl keeps the old address flag. On success the flag is toggled
                                // only when this port is the parent's reserve port, or when the
                                // reserve is absent or not two-port. The UI is posted only if the
                                // flag actually changed.
                                bool fl = parent.Flag_do_adres;
                                // Смена адреса адаптера на данном порту
                                if (taskXLM.StatOwnbaseAction == ZBUS_NOTICES_OWN.OK)
                                {
                                    if (port == parent.PortNumberRes || this.parent.rezPLExist == false ||
                                        this.parent.rezPLTwoPort == false)
                                        this.parent.Flag_do_adres = !fl;

                                }
                                if (fl != parent.Flag_do_adres)
                                {
                                    context.Post(parent.ChangeButtonTextAdr, taskXLM);
                                    context.Post(parent.ChangetoolStripStatusAdres, taskXLM);
                                }

                                PelreVikMain.AddUserLogEntry(
                                    string.Format(" Завершена SELECTED_ACTION.CHANGE_LISTENERADRES флаг {0}",
                                                  parent.Flag_do_adres));
                            }
                            // After a configuration read the task's ModifyCurrent is cleared, and
                            // the current device and device list are posted so the tree node is
                            // redrawn on the UI thread.
                            if (taskXLM.Command == SELECTED_ACTION.READ_CONFIG_ALL ||
                                taskXLM.Command == SELECTED_ACTION.READ_CONFIG_CHECKED_OBJECT ||
                                taskXLM.Command == SELECTED_ACTION.READ_CONFIG_SELECTED_OBJECT)
                            {
                                // Перерисовка - после выполнения задачи
                                taskXLM.ModifyCurrent = false;
                                ModifiTreeNod modSt = new ModifiTreeNod(taskXLM.ModifyCurrent, taskXLM.DevCurrent,
                                                                        taskXLM.lockdevList, taskXLM.GetRefToList());
                                context.Post(parent.ModifiSelectNodeTree, modSt);
                                
                            }
                            // After a write the tree is redrawn through ModifiTargetNodeTree,
                            // using the same data as after a read.
                            if (taskXLM.Command == SELECTED_ACTION.WRITE_CONFIG ||
                                taskXLM.Command == SELECTED_ACTION.WRITE_CONFIG_AND_VERIFI)
                            {
                                // Перерисовка - после выполнения задачи записи - над записанными элементами устешно - знак зеленая галочка
                                // не устешно - восклицательный знак красный
                                taskXLM.ModifyCurrent = false;
                                ModifiWTreeNod modSt = new ModifiWTreeNod(taskXLM.ModifyCurrent, taskXLM.DevCurrent,
                                                                        taskXLM.lockdevList, taskXLM.GetRefToList());
                                context.Post(parent.ModifiTargetNodeTree, modSt);
                            }
                             // Every finished task resets the parent's current command and updates
                             // the command button and status strip. The button goes through the
                             // thread context and the status strip through uiContext.
                             parent.CurrentCommand = SELECTED_ACTION.NOT_SELECTED;
                             context.Post(parent.ChangeButtonTextCommand, taskXLM);
                             uiContext.Post(parent.ChangetoolStripStatusLCommand, taskXLM);
                            // Clearing the current task lets the next pass take the next task from
                            // the queue.
                            taskXLM = null;
                        }
                    }
                    #endregion
                    // The abort flag is checked before and after the wait. The wait is 500 ms when
                    // no task is running and 200 ms while a task is still in progress.
                    AbortFlag = this.AbortTaskFlag;
                    if (AbortFlag) break;
                    if(taskXLM==null)
                        Thread.Sleep(500);
                    else  
                        Thread.Sleep(200);
                    AbortFlag = this.AbortTaskFlag;
                    if (AbortFlag) break;

                }
                catch (Exception ex)
                {
                    // Errors outside the task handlers are logged only if no abort was requested.
                    // The loop then continues with the same taskXLM, so an unfinished task is run
                    // again on the next pass.
                    if (this != null)
                    {
                        AbortFlag = this.AbortTaskFlag;
                    }
                    if (AbortFlag == false)
                    {
                        StringBuilder sber = new StringBuilder();
                        sber.AppendFormat("{0}{1}SaveReadListen->{2}{3}  Исключение!!!!!!", " _DRV_EXCEPTION_ ", " _F:",
                                          " _COM:", propAll != null ? propAll.GetOPisConnect() : port.ToString());
                        sber.AppendFormat(" Дополнительно Метод {0}{3} Сообщение {1}  Источник {2} Стек {4}", ex.TargetSite,
                                          ex.Message, ex.Source, ex.TargetSite.DeclaringType, ex.StackTrace);
                        PelreVikMain.AddUserLogEntry(sber.ToString());
                    }
                }
                // An abort noticed in the catch block ends the loop here.
                if (AbortFlag == true)
                {
                    break;
                }

            }
         
            try 
            {
                // Tasks still queued on exit are discarded, and srvThread_canStart allows the task
                // thread to be started again.
                taskOpis.Clear();
                this.srvThread_canStart = true;
                sberrDo.AppendFormat("{0}{1}SaveReadListen ->поток закрыт", "_DRV_WARNING_ ", " _F:");
                PelreVikMain.AddUserLogEntry(sberrDo.ToString());
            }
            catch (Exception ex)
            {
                PelreVikMain.AddException(ex);

            }
        }

        //Выполнение одиночной команды для каждого устройства задачи
        public void DoOneCommandWaitAnswer(BaseAction task)
        {
            // Walks the task's devices in order and sends one command to each. The command comes
            // from the task command, and commands that map to CMD_UNKNOWN send nothing. The device
            // count is read again on every iteration, and null entries are skipped. Any exception
            // ends the walk for the remaining devices and is logged with the port text.
            try
            {
                if (task.GetDevCount() > 0)
                {
                    for (int devIndex = 0; devIndex < task.GetDevCount(); devIndex++)
                    {
                        BaseDevice device = task.GetRefDevFromList(devIndex);
                        // CurrentDeviceInList follows the loop index, so a task with 3 devices
                        // goes through 0, 1 and 2 while its commands are formed.
                        task.CurrentDeviceInList = devIndex;
                        if (device != null)
                        {
                            // Отображение хода выполнения
                            ModifiProgressBar progress = new ModifiProgressBar(task.Command, task.TimeDo, task.TimeAll,
                                                                               GetString.GetTextForProgressLabel(2, task),
                                                                               task.GetDevCount(), devIndex, device, task.startTime);
                            // A progress update is posted to the UI thread before each device,
                            // carrying the device index and the total count.
                            uiContext.Post(parent.UpdateProgress, progress);
                            // The device is locked while its command is formed, the same lock the
                            // address change path in SaveReadListen takes.
                            lock (device)
                            {
                                GetString.isAdapterType(device.DevType);
                                ZBUS_COMMANDS command = GetString.GetZBUSCommandFromTask(task.Command);
                                if (command != ZBUS_COMMANDS.CMD_UNKNOWN)
                                {
                                    // FormCommandCOM gets the device and the mapped command, with
                                    // zero for both numeric arguments and null for the last one.
                                    task.FormCommandCOM(device, command, 0, 0, null);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The log entry carries the port text and the full exception text.
                PelreVikMain.AddUserLogEntry(string.Format("DoOneCommandWaitAnswer {0} {1}",
                                                           propAll != null ? propAll.GetOPisConnect() : port.ToString(),
                                                           ex.ToString()));
            }
        }
      }
}
