/*
 * Binds one ZBUS connection, given either as a COM port number or as a PortPropertie set, to the
 * ReadWriteForm that owns it, and feeds that connection with commands wrapped as BaseAction
 * objects. DoTask either queues a new task after checking the driver state and starting the
 * task-handler thread if needed, or turns a cancel request into one of the RunThreadAbort modes.
 * Results and progress reach the form only by posting to a UI SynchronizationContext. Scalar state
 * flags are read and written through properties that lock on the instance; the task queue has its
 * own lock, as does the list of devices waiting for an initialization reply. The server is started
 * by the constructor when the port is nonzero, by SetPort when no port is set yet, or by
 * SetProperty.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using ZBUS;
using ZBUSServer;

namespace PelreVik
{
    public partial class DeviceWorker
    {
        //syn локеры для ключей
        private object lockCurrentTask = new object();
        private object lockSrv = new object();
        //syn локеры для ключей

        //syn локер для флага срабатывания для старта обработчика
        private bool srvThread_canStart = true;
        /// <summary>
        /// Cleared by RunThreadAbort before it builds the abort thread, and set back to true if
        /// building or starting that thread throws.
        /// </summary>
        private bool abortThread_canStart = true;
        //syn локер для флага срабатывания для старта обработчика


        private ReadWriteForm parent; // форма
        public BaseDevice DeviceLinkToCom;//устр "Связь через CoM "
        /// <summary>
        /// Context of the form's UI thread; DoTask posts progress resets to it, and RunThreadAbort
        /// passes it as the abort thread's start parameter.
        /// </summary>
        private System.Threading.SynchronizationContext uiContext; // ограничение для работы в диалоге

        // очередь выполнения функций драйвера
        private Queue<BaseAction> taskOpis = new Queue<BaseAction>();
        /// <summary>
        /// Guards taskOpis, the FIFO of BaseAction tasks that DoTask enqueues for the task handler.
        /// </summary>
        private object lockTask = new object();
        //текущая задача
        private int port = 0;           // com
        private BaseAction currentTask; // текущая команда в зип сервере
        public PortPropertie propAll = null;

        //спец драйвера
        private SrvObjClass _srv = null;//обработчик драйвера
        /// <summary>
        /// RunThreadAbort asks for the listened address to be cleared only when this is nonzero.
        /// </summary>
        private byte adresListener = 0; //счетчик повторного срабатывания старта обработчика 
        private bool flagRepeatWaitTimerStart = false;

        /// <summary>
        /// Full addresses of devices still awaiting a reply during initialization; every helper
        /// below touches it only under lockDeviceInizializeWaitList.
        /// </summary>
        protected List<ulong> DeviceInizializeWaitList;
        public object lockDeviceInizializeWaitList;

        private bool portConnected = false;// порт занят
        private bool errorCreate = false;//=true при неудачной отработке старта zbus
        private uint errorCode = 0;  //ErrorCode
        private uint errorCodeDop = 0;  //ErrorCode
        private bool isZBusServerStarted = false;// флаг zbus запущен 
        private bool isZBusServerStopped = false;// флаг zbus остановлен (не запущен)

        /// <summary>
        /// Handles of the handler threads; DoTask, SetPort and SetProperty test _srvThreadTask for
        /// null or IsAlive before asking for a new task thread.
        /// </summary>
        private System.Threading.Thread _srvThreadRead = null;//отдельный поток обработчика драйвера
        private System.Threading.Thread _srvThreadInfoRead = null;//отдельный поток обработчика драйвера
        private System.Threading.Thread _srvThreadWrite = null;//отдельный поток обработчика драйвера
        private System.Threading.Thread _srvThreadTask = null;//отдельный поток обработчика завачи драйвера
        private System.Threading.Thread threadAbort = null;   //отдельный поток обработчика прерывания драйвера
        private ZBUS_NOTICES_OWN  writeWaitComFlag = ZBUS_NOTICES_OWN.UNKNOWN;       //флаг записи
        private ZBUS_NOTICES_OWN writeWaitComFlagDop = ZBUS_NOTICES_OWN.UNKNOWN;       //флаг записи


        private bool a2_reseived = false;
        private bool skipmessages = false;
        private uint kolBufferOverlow = 0;
        private uint kolQueryBufferOverlov = 0;
        private bool inLstReport = false;

        /// <summary>
        /// Each queue below is paired with its own lock object, created in the constructor.
        /// </summary>
        private Queue<byte[]> outQueue; //очередь вывода драйвера
        private object lockerOutQueue;  //lock очерди вывода драйвера
        public Queue<byte[]> inQueueCorrected; //очередь ввода драйвера с корректировкой
        public object lockerInQueue;    //lock очерди ввода драйвера
        private Queue<InfoErrorMessage> outInfErrQueue; //очередь вывода драйвера сообщений об ошибках
        private object lockerOutInfQueue;  //lock очерди вывода драйвера

        /// <summary>
        /// Abort requests set by RunThreadAbort; mode 0x00 raises all three, mode 0x01 only the
        /// task flag, and mode 0x03 the task and server flags.
        /// </summary>
        private bool abortFlag = false; //флаг прерывания работы драйвера
        private bool abortTaskFlag = false;//флаг прерывания работы драйвера
        private bool abortZBusServerFlag = false;//флаг прерывания работы драйвера
        /// <summary>
        /// Per its own comment, switches the ZBUS port without stopping the driver; only exposed
        /// through NewStartZBusServer here.
        /// </summary>
        private bool newStartZBusServer = false;//переключение порта zbus без остановки драйвера 
        private ZBUS_NOTICES_PROG stateDriveProg = ZBUS_NOTICES_PROG.UNKNOWN;
        /// <summary>
        /// Raised by RunThreadAbort modes 0x02 and 0x03 when a listener address is set.
        /// </summary>
        private bool clearListenedAdres = false;//переключение адреса клиента драйвера 

        /// <summary>
        /// Resets every state flag and creates the queues and their locks before anything can use
        /// them; exceptions are sent to the application log rather than thrown to the form.
        /// </summary>
        public DeviceWorker(ReadWriteForm _parent, int _port)
        {
            try
            {
                port = _port;
                DeviceLinkToCom = null;
                // propAll is still null at this point, so the log entry always shows the numeric
                // port.
                PelreVikMain.AddUserLogEntry(String.Format("DeviceWorker: Инициализация подключения через {0}",propAll != null ? propAll.GetOPisConnect() : port.ToString()));
                parent = _parent;
                adresListener = 0;
                skipmessages = false;
                srvThread_canStart = true;
                portConnected = false;
                errorCreate = false;
                isZBusServerStarted = false;
                isZBusServerStopped = false;
             
                abortFlag = false;
                abortTaskFlag = false;
                abortZBusServerFlag = false;
                newStartZBusServer = false;
                clearListenedAdres = false;
                outQueue = new Queue<byte[]>();
                lockerOutQueue = new object();

                inQueueCorrected = new Queue<byte[]>();
                lockerInQueue = new object();

                outInfErrQueue = new Queue<InfoErrorMessage>();
                lockerOutInfQueue = new object();

               lockDeviceInizializeWaitList = new object(); ;
               DeviceInizializeWaitList = new List<ulong>();
                // A port of 0 means no connection is known yet; the server is then started later
                // through SetPort or SetProperty.
                if (port != 0)
                {
                    SrvThread_Task(SELECTED_ACTION.START_ZBUSSERVER);
                }
            }
            catch (Exception err)
            {
               // A failure here leaves the worker constructed but possibly with some queues or
               // locks unset.
               PelreVikMain.AddException(err);
            }
        }
 

        //привзяка к диалогу
        // 
        public System.Threading.SynchronizationContext UiContext
        {
            // Each property below locks the instance itself, the same monitor RunThreadAbort
            // holds; Monitor is re-entrant, so setting them inside that lock does not block.
            get { lock (this) { return uiContext; } }
            set { lock (this) { uiContext = value; } }
        }
        //привзяка к диалогу
        public bool FlagRepeatWaitTimerStart
        {
            get { lock (this) { return flagRepeatWaitTimerStart; } }
            set { lock (this) { flagRepeatWaitTimerStart = value; } }
        }
        public bool AbortThread_canStart
        {
            get { lock (this) { return abortThread_canStart; } }
            set { lock (this) { abortThread_canStart = value; } }
        }
        public bool InLstReport
        {
            get { lock (this) { return inLstReport; } }
            set { lock (this) { inLstReport = value; } }
        }
        /*текущий обрабатываемый объект*/
        public ZBUSServer.SrvObjClass Srv
        {
            get { lock (this) { return _srv; } }
            set { lock (this) { _srv = value; } }
        }
        public bool IsZBusServerStarted
        {
            get { lock (this) { return isZBusServerStarted; } }
            set { lock (this) { isZBusServerStarted = value; } }
        }
        public bool IsZBusServerStopped
        {
            get { lock (this) { return isZBusServerStopped; } }
            set { lock (this) { isZBusServerStopped = value; } }
        }
        public bool AbortFlag
        {
            get { lock (this) { return abortFlag; } }
            set { lock (this) { abortFlag = value; } }
        }
        public bool AbortZBusServerFlag
        {
            get { lock (this) { return abortZBusServerFlag; } }
            set { lock (this) { abortZBusServerFlag = value; } }
        }
        public bool AbortTaskFlag
        {
            get { lock (this) { return abortTaskFlag; } }
            set { lock (this) { abortTaskFlag = value; } }
        }
        public bool PortConnected
        {
            get { lock (this) { return portConnected; } }
            set { lock (this) { portConnected = value; } }
        }
        public int Port
        {
            get { lock (this) { return port; } }
            set { lock (this) { port = value; } }
        }
        public bool ErrorCreate
        {
            get { lock (this) { return errorCreate; } }
            set { lock (this) { errorCreate = value; } }
        }
        public uint ErrorCode
        {
            get { lock (this) { return errorCode; } }
            set { lock (this) { errorCode = value; } }
        }
        
        
        public uint ErrorCodeDop
        {
            get { lock (this) { return errorCodeDop; } }
            set { lock (this) { errorCodeDop = value; } }
        }
        public ZBUS_NOTICES_PROG StateDriveProg
        {
            get { lock (this) { return stateDriveProg; } }
            set { lock (this) { stateDriveProg = value; } }
        }
        public ZBUS_NOTICES_OWN WriteWaitComFlagDop
        {
            get { lock (this) { return writeWaitComFlagDop; } }
            set { lock (this) { writeWaitComFlagDop = value; } }
        }
        public ZBUS_NOTICES_OWN WriteWaitComFlag
        {
            get { lock (this) { return writeWaitComFlag; } }
            set { lock (this) { writeWaitComFlag = value; } }
        }
        public bool NewStartZBusServer
        {
            get { lock (this) { return newStartZBusServer; } }
            set { lock (this) { newStartZBusServer = value; } }
        }

        /// <summary>
        /// Requests a full driver stop (mode 0x00) and forgets the connection properties, so a
        /// later SetProperty call counts as a first setup.
        /// </summary>
        public void Clear() {
            RunThreadAbort(0);
            propAll = null;
        }
        /// <summary>
        /// Posts a tree-refresh request to the form through the supplied context; Post is
        /// asynchronous, so the form handler runs later on the UI thread.
        /// </summary>
        public void ModifiTreeNode(System.Threading.SynchronizationContext uiTContext, BaseAction task,BaseDevice dev) {
            // The flag is cleared before the message is built, so the ModifiTreeNod always carries
            // false for it.
            task.ModifyCurrent = false;
            // связь с диалогом - отображение результата
            ModifiTreeNod reg_wr1_send = new ModifiTreeNod(task.ModifyCurrent, dev, task.lockdevList, task.GetRefToList());
            //отображение в конфигураторе
            uiTContext.Post(parent.ModifiSelectNodeTree, reg_wr1_send);
            // связь с диалогом - отображение результата


        }




        /// <summary>
        /// прерывание отдельного типа задачи
        /// </summary>
        public bool DoTask(SELECTED_ACTION task, bool flagDoUndo)
        {
            // Passing null makes the main overload build a new BaseAction and let the form pick
            // its devices.
            return DoTask( task,  flagDoUndo,null);
        }

        /// <summary>
        /// flagDoUndo true means run the command and false means cancel it. It returns true when a
        /// task was queued or a cancel was issued.
        /// </summary>
        public bool DoTask(SELECTED_ACTION task, bool flagDoUndo,BaseAction taskFor)
        {
            bool result = false;

            PelreVikMain.AddUserLogEntry(String.Format(" DeviceWorker.DoTask: Команда {1}  Порт  {0} . Флаг(выполнить)  {2} Задача {3}", port, task, flagDoUndo, parent.CurrentCommand));

            if (flagDoUndo)
            {
                // && binds tighter than ||. A command is refused when the driver is not OK, unless
                // it is START_ZBUSSERVER or CHANGE_LISTENERADRES, and CHANGE_LISTENERADRES is also
                // refused once the driver is ABSENT. For example, state UNKNOWN with
                // START_ZBUSSERVER passes, and state ABSENT with CHANGE_LISTENERADRES returns
                // false.
                if (StateDriveProg != ZBUS_NOTICES_PROG.OK && task != SELECTED_ACTION.START_ZBUSSERVER && task != SELECTED_ACTION.CHANGE_LISTENERADRES
                    ||
                    (StateDriveProg == ZBUS_NOTICES_PROG.ABSENT && task == SELECTED_ACTION.CHANGE_LISTENERADRES))
                {
                    PelreVikMain.AddUserLogEntry(String.Format("{2}- Команда {1} не будет выполнена. Порт  {0} недоступен статус {3}", port, task, "_DRV_WARNING_ ", StateDriveProg));
                    return result;
                }

                // Moving ABSENT back to UNKNOWN lets a restart pass the state checks that follow
                // it.
                if (StateDriveProg == ZBUS_NOTICES_PROG.ABSENT && task == SELECTED_ACTION.START_ZBUSSERVER)
                {
                    StateDriveProg = ZBUS_NOTICES_PROG.UNKNOWN;
                } 

                //проверяем запущен ли обработчик задачь драйвера, если нет запускаем
                if (srvThread_canStart || _srvThreadTask == null || (_srvThreadTask != null && !_srvThreadTask.IsAlive))
                {
                    // Starts the handler with the requested command when no live task thread
                    // exists or a start is still allowed.
                    SrvThread_Task(task);
                }

                 BaseAction newtask=null;
                 bool SelectDevice=false;

                 // With no prepared task, the form fills the new BaseAction with the target
                 // devices and reports whether any were found.
                 if (taskFor == null)
                 {
                     newtask = new BaseAction(task);
                     newtask.Parent = this;
                     SelectDevice = parent.FindDevciceForCommand(task,newtask, this);
                 }
                 else
                 {
                     // A prepared task is accepted only if it already lists at least one device.
                     newtask = taskFor;
                     SelectDevice = newtask.GetDevCount() > 0;
                 }


                // Queueing also needs the form's approval of the command; otherwise only a warning
                // is logged and false is returned.
                if (newtask != null && SelectDevice != false && parent.CanDoSelectedCommand(task))
                {
                    //добавляем 1 действие расчета timeOut
                    newtask.TimeDo = 0;
                    // Timing counters start at zero and startTime at DateTime's default value, so
                    // the progress bar is reset from an empty state for the first device in the
                    // list.
                    newtask.TimeAll = 0;
                    newtask.startTime = new DateTime();
                    //очистка индикатора выполнения
                    ModifiProgressBar mod_pr = new ModifiProgressBar(newtask.Command, newtask.TimeDo, newtask.TimeAll, GetString.GetTextForProgressLabel(1, newtask), newtask.GetDevCount(),
                        newtask.CurrentDeviceInList, newtask.GetRefDevFromList(0), newtask.startTime);

                    // The form resets its progress display on the UI thread from this snapshot
                    // before the task is queued.
                    uiContext.Post(parent.ResetProgress, mod_pr);

                    //ставим в список задачь
                    lock (lockTask)
                    {
                        // The queue lock is held only for the enqueue; the task handler dequeues
                        // in FIFO order.
                        taskOpis.Enqueue(newtask);
                    }
                    result = true;
                }
                else
                {
                    // When the form found no device, the address is reported as 0.
                    PelreVikMain.AddUserLogEntry(String.Format("{2}- Команда {1} не будет выполнена. Порт  {0} . Устройство не найдено {3} ", port, task, "_DRV_WARNING_ ", newtask.DevCurrent != null ? (ulong)newtask.DevCurrent.FullAdress : 0));
                }
            }
            else
            {
                /// запрещено выполнение ранее заказанной команды  
               
                if (task == SELECTED_ACTION.START_ZBUSSERVER)
                {
                    //стартом zbus с вырубанием любой текущей операции и очистка списка выполнения задании
                    RunThreadAbort(0x03); //с включением старта порта по порту указанному программой
                    result = true;
                }
                else if (task == SELECTED_ACTION.CHANGE_LISTENERADRES)
                {
                    // Cancel requests map to abort modes: START_ZBUSSERVER stops the server and
                    // clears queued work (0x03), CHANGE_LISTENERADRES drops the listened address
                    // (0x02), and the form's running command stops only the current task (0x01).
                    RunThreadAbort(0x02);//очистили отслеживаемый адрес
                    result = true;
                } else
                if (parent.CurrentCommand == task)
                {
                    //проверяем задача находится в обработке если да можно прервать
                    RunThreadAbort(0x01);
                    // Reached only when the command being cancelled is the one the form marks as
                    // current.
                    result = true;
                }
                else
                {
                    // The command to cancel was never started, so the request is logged both to
                    // the application log and to the form's log.
                    PelreVikMain.AddUserLogEntry(String.Format("Ошибка - указанная для прерывания команда {1} не выполнялась  порт{0} выполняемая {2}", port, task, parent.CurrentCommand));
                    parent.SafeAddEntry(String.Format("Ошибка - указанная для прерывания команда {1} не выполнялась  порт{0} выполняемая {2}", port, task, parent.CurrentCommand),0);
                    //нажато кнопку прервать, но еще не начинала выполняться команда - ну и обнулем запрос
                    parent.Flag_do_command = false;
                    // Resets the form's pending request so a later command can be chosen.
                    parent.CurrentCommand = SELECTED_ACTION.NOT_SELECTED;
                    result = false;
                }
            }
            return result;
        }
        /////////////
        public void SelectNodeTreeTolog(string str_prefix)
        {
             // This and the next lookups simply delegate to the owning form's tree.
             parent.SelectNodeTreeTolog( str_prefix);
        }

        public System.Windows.Forms.TreeNode FindNodeDeviceInTree(ulong Fulladress, ZBUS.DEVICES tDev)
        {
            return parent.FindNodeDeviceInTree(Fulladress, tDev);
        }
        public BaseDevice FindTagInTree(ulong adr, bool flag, ZBUS.DEVICES tdev)
        {
            // The short overload passes false for isNoMain.
            return parent.FindDeviceInTree(adr, flag, tdev,false);
        }
        public BaseDevice FindTagInTree(ulong adr, bool flag, ZBUS.DEVICES tdev,bool isNoMain)
        {
            return parent.FindDeviceInTree(adr, flag, tdev,isNoMain);
        }
        public List<ulong> GetAllChildrnAdresNotExistInLst(ulong Adress, List<ulong> NAdr)
        {
             return GetAllChildrnAdresNotExistInLst(Adress, NAdr, false);
        }

        /// <summary>
        /// The form returns the device's child addresses that are not already in NAdr; MainA is
        /// passed on as given.
        /// </summary>
        public List<ulong> GetAllChildrnAdresNotExistInLst(ulong FullAdress, List<ulong> NAdr, bool MainA)
        {
            List<ulong> newadr = null;
            newadr = parent.GetAllChildrnAdresNotExistInLst(FullAdress, NAdr, MainA);
            return newadr;
        }

        //con
        /// <summary>
        ///  смена порта работающего zbus сервера
        /// установка порта работющего zbus сервера
        /// </summary>
        public bool SetPort(int newport)
        {
           // A port can only be set while none is assigned; if one is already set, the request is
           // logged and false is returned without changing anything.
           bool result = false;

           if (port != 0)
           {
               PelreVikMain.AddUserLogEntry(String.Format("DeviceWorker.SetPort: запрошена смена Com с {0} на {1} ", port, newport));
           }
           else
           {
               // The server start is issued only when the task thread may start or is not running;
               // otherwise false is returned and the port stays 0.
               if (srvThread_canStart || _srvThreadTask == null || (_srvThreadTask != null && !_srvThreadTask.IsAlive))
               {
                PelreVikMain.AddUserLogEntry(String.Format("DeviceWorker.SetPort: запрошена установка Com  {0} ", newport));
                port = newport;
                ErrorCreate = false;
                // Clearing the error flag and setting state UNKNOWN lets DoTask's state check pass
                // START_ZBUSSERVER.
                StateDriveProg = ZBUS_NOTICES_PROG.UNKNOWN;
                //старт zbus сервера - запускается поток запуска сервера
                SrvThread_Task(SELECTED_ACTION.START_ZBUSSERVER);
                result = true;
               }
           }
           return result;
        }

        public bool SetProperty(PortPropertie newport)
        {
            // Mirrors SetPort for a PortPropertie connection: a different set of properties over
            // existing ones is only logged.
            bool result = false;

            // The else branch is taken when propAll is null or equal to newport, so repeating the
            // same properties can start the server again.
            if (propAll != null && !propAll.isEqual(newport))
            {
                PelreVikMain.AddUserLogEntry(String.Format("DeviceWorker.Property: запрошена смена соединения с {0} на {1} ", propAll.GetOPisConnect(), newport.GetOPisConnect()));
            }
            else
            {
                if (srvThread_canStart || _srvThreadTask == null || (_srvThreadTask != null && !_srvThreadTask.IsAlive))
                {
                    PelreVikMain.AddUserLogEntry(String.Format("DeviceWorker.Property: запрошена установка   {0} ", newport.GetOPisConnect()));
                    propAll = newport;
                    ErrorCreate = false;
                    StateDriveProg = ZBUS_NOTICES_PROG.UNKNOWN;
                    //старт zbus сервера - запускается поток запуска сервера
                    SrvThread_Task(SELECTED_ACTION.START_ZBUSSERVER);
                    result = true;
                }
            }

            return result;
        }
        ////con
        public SELECTED_ACTION GetCurrentTask()
        {
            // Returns NOT_SELECTED when no task is being processed.
            SELECTED_ACTION  result= SELECTED_ACTION.NOT_SELECTED;
            if (currentTask != null) {
                result=currentTask.Command;
            }
            return result;
        }

        public void DeviceInizializeWaitListClear()
        {
            // The null checks below guard against use before the constructor creates the list.
            lock (lockDeviceInizializeWaitList)
            {
                    if (DeviceInizializeWaitList != null)
                    {
                        DeviceInizializeWaitList.Clear();
                    }
            }
        }

        public int DeviceInizializeWaitListCount()
        {
            int result = 0;

            lock (lockDeviceInizializeWaitList)
            {
                if (DeviceInizializeWaitList != null)
                {
                    result = DeviceInizializeWaitList.Count;
                }
            }

            return result;
        }

        public ulong DeviceInizializeWaitListGetFirst()
        {
            // An empty list yields 0, the same value a device with address 0 would give.
            ulong result = 0;

            lock (lockDeviceInizializeWaitList)
            {
                if (DeviceInizializeWaitList != null && DeviceInizializeWaitList.Count > 0)
                {
                    result = DeviceInizializeWaitList[0];
                }
            }

            return result;
        }

        public bool IsDeviceInizializeWaitListAll()
        {
            // Returns true whenever at least one address is still waiting.
            bool result = false;

            lock (lockDeviceInizializeWaitList)
            {
                if (  DeviceInizializeWaitList.Count>0)
                {
                  result = true;
                }
            }
            
            return result;
        }
        public bool IsDeviceInizializeWaitList(ulong adr)
        {
            bool result = false;
            // The one-argument form only checks membership and never removes anything.
            result = IsDeviceInizializeWaitList(adr, false);
            return result;
        }
        /// <summary>
        /// Looks for adr in the wait list and, when del is true, also removes it. Without del the
        /// scan stops at the first match; with del it keeps scanning after the removal. For
        /// example, a list [5, 7] and adr 5 with del false returns true and leaves the list
        /// unchanged.
        /// </summary>
        public bool IsDeviceInizializeWaitList(ulong adr,bool del)
        {
            bool result = false;
            ulong p_adr = 0;
            

            lock (lockDeviceInizializeWaitList)
            {
                for (int i = 0; i < DeviceInizializeWaitList.Count; i++)
                {
                    if (DeviceInizializeWaitList[i] == adr)
                    {
                        if (del)
                        {
                            // The same lock is taken again on a thread that already holds it;
                            // Monitor re-entry makes this a no-op.
                            lock (lockDeviceInizializeWaitList)
                            {
                                {
                                    // List.Remove deletes the first entry equal to adr.
                                    DeviceInizializeWaitList.Remove(adr);
                                }
                            }   
                        }

                        if (del) PelreVikMain.AddUserLogEntry(String.Format("IsDeviceInizializeWaitList-> удалили {0}{1} count {2}", " _ADR:", StaticFunction.getAddressText(adr), DeviceInizializeWaitList.Count));
                        
                        result = true;
                        if (!del)
                        {
                            break;
                        }
                    }
                      
                } //for

                // After a removal, a second log entry is written; p_adr is still 0 there.
                if (!result ||del)
                {
                    if (del)
                    {
                        PelreVikMain.AddUserLogEntry(String.Format("IsDeviceInizializeWaitList->{0}{1} парная  {2}{3} null", " _ADR:", StaticFunction.getAddressText(adr), " _ADR:", StaticFunction.getAddressText(p_adr)));
                    }
                }
            }

            return result;
        }
        /// <summary>
        /// добавляем уст-во в список ожидания ответа - задача - инициализация
        /// </summary>
        /// <param name="adr"></param>
        public bool DeviceInizializeWaitListAdd(ulong adr,BaseAction task)
        {
            bool result = false;

             return result;
        }


        public bool DeviceInizializeWaitListRemove(ulong adr, BaseAction task)
        {
            // Removes adr from the wait list and, when it was present, logs the task's send and
            // receive codes and the calling thread's name and hash.
            bool result = false;

            result = IsDeviceInizializeWaitList(adr, true);
            if (result)
            {
                if (task != null)
                {
                    lock (task)
                    {
                    }
                    if (task.DevCurrent != null)
                    {
                        PelreVikMain.AddUserLogEntry(String.Format("{0}{1}DeviceInizializeWaitListRemove->{2}{3} Kod {4:x} Res {5:x} state {6} own {7}", " %%", " _F:", " _ADR:", StaticFunction.getAddressText(task.DevCurrent.FullAdress),
                            task.GetKodSend(), task.GetKodReceive(), task.GetStateOpisCommand(), task.GetStateOwn()));
                    }
                }
                // Logged only on a successful removal; a missing address writes nothing and
                // returns false.
                PelreVikMain.AddUserLogEntry(String.Format("{1} {6}{7} {8}{9} {2}DeviceInizializeWaitListRemove->{4}{5} {3}{0}", StaticFunction.getAddressText(adr), " _DRV_INF_ ", " _F:", " _ADR:"
                    , " _COM:", port, " _TN:", Thread.CurrentThread.Name, " _TI:", Thread.CurrentThread.GetHashCode()));
            }

            return result;
        }
        ///
        /// прерывание текущих операций драйвера zbus
        ///
        private void RunThreadAbort(byte flag)
        {
                // Any exception while building or starting the abort thread is swallowed, and
                // aborts are re-enabled in the catch.
                try
                {
                    PelreVikMain.AddUserLogEntry(String.Format("DeviceWorker.RunThreadAbort: запрoшено  прерывание процесса флаг {0}", flag));

                    // Запускаем поток прерывания работы com драйвера - нахождения в обработке драйвера в любом состоянии
                    lock (this)
                    {
                        // flag picks the scope of the abort; the thread is only created inside
                        // each case and is started after the switch, still under the lock.
                        switch (flag)
                        {
                            //стоп драйвера - задания устанока - 0x00
                            case 0x00:
                                // Mode 0x00 is the full stop: the driver is marked ABSENT and the
                                // task, general and server abort flags are all raised.
                                StateDriveProg = ZBUS_NOTICES_PROG.ABSENT;
                                AbortTaskFlag = true;
                                AbortFlag = true;
                                AbortZBusServerFlag = true;
                                //запрещаем запуск потока сработки при начале проверки потока
                                AbortThread_canStart = false;
                                //создаем поток - но без стара
                                this.threadAbort = new Thread(new ParameterizedThreadStart(SrvThreadAbort));
                                break;
                            //стоп текущего задания драйвера - задания устанока - 0x01
                            case 0x01:
                                // Mode 0x01 raises only the task abort flag, leaving the driver
                                // state and server untouched.
                                AbortTaskFlag = true;
                                //запрещаем запуск потока сработки при начале проверки потока
                                AbortThread_canStart = false;
                                //создаем поток - но без стара
                                this.threadAbort = new Thread(new ParameterizedThreadStart(SrvThreadAbort));
                                break;
                            // отписываем Listenadres - 0x02
                            case 0x02:
                                // Mode 0x02 sets up a thread only when a listener address is set.
                                if (adresListener != 0)
                                {
                                    clearListenedAdres = true;
                                    //запрещаем запуск потока сработки при начале проверки потока
                                    AbortThread_canStart = false;
                                    //создаем поток - но без стара
                                    this.threadAbort = new Thread(new ParameterizedThreadStart(SrvThreadAbort));
                                }
                                break;
                           //стоп драйвера - Speed 250  - 0x03
                            case 0x03:
                                // Mode 0x03 stops the task and the server and marks the driver
                                // ABSENT, but leaves AbortFlag unset; it also clears the listener
                                // address when one is set.
                                StateDriveProg = ZBUS_NOTICES_PROG.ABSENT;
                                AbortTaskFlag = true;
                                AbortZBusServerFlag = true;
                                if (adresListener != 0)
                                {
                                    clearListenedAdres = true;
                                }
                                //запрещаем запуск потока сработки при начале проверки потока
                                AbortThread_canStart = false;
                                //создаем поток - но без стара
                                this.threadAbort = new Thread(new ParameterizedThreadStart(SrvThreadAbort));
                                break;
                        }
                        //запускаем поток прерывания любого процесса драйвера
                        if (this.threadAbort != null)
                        {
                            // Naming the thread makes it recognizable in the thread names written
                            // to the log.
                            this.threadAbort.Name = "RunThreadAbort";
                            // The UI context is handed to SrvThreadAbort as its start parameter.
                            this.threadAbort.Start(uiContext);
                        }
                    }
                    PelreVikMain.AddUserLogEntry("DeviceWorker: запрошено прерывание процесса");
                }
                catch (Exception)
                {
                    // Re-enabling the flag lets a later cancel request build a new abort thread.
                    AbortThread_canStart=true;
                }
        }
    }
}
