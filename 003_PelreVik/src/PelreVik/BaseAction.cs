/*
 * Runs one configuration read or write job over a list of devices. It keeps a device list, a queue
 * of CommandSend entries and one current command (opisCommand) whose State gates sending.
 * FormWaitCommand queues entries. SendWaitCommand takes the head when the current command is idle,
 * frames it through FormCommandCOM or FormMessageCOMZone into the parent's outgoing queue and arms
 * a one-shot reply timer. OpisCommandReceived marks a matching reply done,
 * NewCommandCanOrNotCanSend closes it and sends the next, and the timer handler waits again,
 * resends or faults.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Timers;
using System.Windows.Forms;

using ZBUS;


namespace PelreVik
{
    /// <summary>
    /// Three lock objects split the shared state: lock(this) guards the scalar fields and the
    /// current command's bookkeeping, lockdevList guards devLst, lockCommandList guards
    /// listCommandSend and lockStrickedList guards strickedList. The reply timer has no
    /// SynchronizingObject set, so its Elapsed handler runs on a thread-pool thread and meets
    /// callers from other threads on these locks.
    /// </summary>
    public class BaseAction
    {
        /// <summary>
        /// Owning DeviceWorker. It supplies the outgoing frame queue (inQueueCorrected under
        /// lockerInQueue), the device linked to the port, the device tree and the init-wait list,
        /// so it must be set through Parent before any command is framed or sent.
        /// </summary>
        private DeviceWorker parent;

        private TaskForTwoPort allPortopistask;

        private SELECTED_ACTION command; /**< тип выполняемой операции ( чтение конфигурации или запись конфигурации)*/

        private byte adapteradres;/**<адрес адаптера который используется для доступа*/

        private BaseDevice parentPlat; /**<родительское устройство, основное для подчиненных*/

        private List<BaseDevice> devLst;/**<список устройств, по которым будет выполняться опреция чтения или зфписи  конфигурации */
        /// <summary>
        /// Lock for devLst. GetRefToList hands out the list object itself, so any caller that walks
        /// it must take this lock as well.
        /// </summary>
        public object lockdevList;

        private int currentDeviceInList; /**< номер текущего выбранного устройства в списке */
        private int timeDo;       /**<переменная для отсчета времени для операции   */
        private int timeAll;        /**<переменная для отсчета времени для операции    */
        public DateTime startTime;/**<переменная для отсчета времени  для операции */
        private BaseDevice devCurrent; /**<устройство которое в данный момент читается или записывается */
        /// <summary>
        /// Starts true; AddNewDeviceInList also sets it true on the temporary task it passes to
        /// ModifiTreeNode.
        /// </summary>
        private bool modifyCurrent = true;
        private ZBUS_NOTICES_OWN statOwnbaseAction; /**< статус выполнения команд*/
        private CommandSend opisCommand;   /**< текущая команда, взятая из listCommandSend*/

        /// <summary>
        /// FIFO of pending commands. FormWaitCommand adds to it, SendWaitCommand peeks and dequeues
        /// the head, and the ModifySizeConf_* methods edit queued entries in place to cancel them;
        /// every access goes under lockCommandList.
        /// </summary>
        protected Queue<CommandSend> listCommandSend;
        public object lockCommandList;

        public System.Timers.Timer WaitReceivCommandTimer; /**< таймер ожидания ответа для ждуших команд*/

        private int taskDoResult;/**< результат решения задачи*/
        private bool doVerifi;/**< флаг использования верификации конфигурации*/
        private bool doSendParendReceiveConfig;

        /// <summary>
        /// Keyed by device address; GetStrickedChildrn hands back the byte list stored for one
        /// address, or null when the key is absent. Guarded by lockStrickedList.
        /// </summary>
        public SortedList<ulong, List<Byte>> strickedList;
        public object lockStrickedList;

        public TaskForTwoPort AllPortopistask
        {
            get
            {
                return allPortopistask;
            }

            set
            {
                lock (this)
                {
                    allPortopistask = value;
                }
            }
        }

        /// <summary>
        /// The selected action switches on write-only behaviour: AuditSizeConf rejects all-zero
        /// pages and records verification faults only for WRITE_CONFIG and WRITE_CONFIG_AND_VERIFI,
        /// and SendWaitCommand advances the status panel only for writes.
        /// </summary>
        public SELECTED_ACTION Command
        {
            get
            {
                SELECTED_ACTION ret;
                lock (this)
                {
                    ret = this.command;
                }
                return ret;
            }
            set
            {
                lock (this)
                {
                    this.command = value;
                }
            }
        }

        public byte Adapteradres
        {
            get
            {
                byte ret;
                lock (this)
                {
                    ret = this.adapteradres;
                }
                return ret;
            }
            set
            {
                lock (this)
                {
                    this.adapteradres = value;
                }

            }
        }

        /// <summary>
        /// Index into devLst. The timer handler logs the address at this index and SendWaitCommand
        /// reads the type at it, so it must stay inside the list bounds while commands run.
        /// </summary>
        public int CurrentDeviceInList
        {
            get
            {
                int ret;
                lock (this)
                {
                    ret = this.currentDeviceInList;
                }
                return ret;
            }
            set
            {
                lock (this)
                {
                    this.currentDeviceInList = value;
                }
            }
        }

        /// <summary>
        /// SendWaitCommand overwrites it with the StateOwn of each queued command it takes that
        /// carries a known StateOwn; OpisCommandReceived writes it to the log.
        /// </summary>
        public ZBUS_NOTICES_OWN StatOwnbaseAction
        {
            get
            {
                ZBUS_NOTICES_OWN ret;
                lock (this)
                {
                    ret = this.statOwnbaseAction;
                }
                return ret;
            }
            set
            {
                lock (this)
                {
                    this.statOwnbaseAction = value;
                }
            }
        }
        /// <summary>
        /// Read-only here. GetDevFromList fills it under lock(this), while SetDevCurrent assigns
        /// the field directly.
        /// </summary>
        public BaseDevice DevCurrent
        {
            get
            {
                BaseDevice ret;
                lock (this)
                {
                    ret = this.devCurrent;
                }
                return ret;
            }
        }
        public BaseDevice ParentPlat
        {
            get
            {
                BaseDevice ret;
                lock (this)
                {
                    ret = this.parentPlat;
                }
                return ret;
            }
        }
        public bool ModifyCurrent
        {
            get
            {
                bool ret;
                lock (this)
                {
                    ret = this.modifyCurrent;
                }
                return ret;
            }
            set
            {
                lock (this)
                {
                    this.modifyCurrent = value;
                }
            }
        }
        public int TaskDoResult
        {
            get
            {
                int ret;
                lock (this)
                {
                    ret = this.taskDoResult;
                }
                return ret;
            }
            set
            {
                lock (this)
                {
                    this.taskDoResult = value;
                }
            }
        }
        public int TimeDo
        {
            get
            {
                int ret;
                lock (this)
                {
                    ret = this.timeDo;
                }
                return ret;
            }
            set
            {
                lock (this)
                {
                    this.timeDo = value;
                }
            }
        }
        public int TimeAll
        {
            get
            {
                int ret;
                lock (this)
                {
                    ret = this.timeAll;
                }
                return ret;
            }
            set
            {
                lock (this)
                {
                    this.timeAll = value;
                }
            }
        }
        public bool DoSendParendReceiveConfig
        {
            get
            {
                bool ret;
                lock (this)
                {
                    ret = this.doSendParendReceiveConfig;
                }
                return ret;
            }
            set
            {
                lock (this)
                {
                    this.doSendParendReceiveConfig = value;
                }
            }
        }

        /// <summary>
        /// Stores dev as the parent device only when it is non-null and GetString.isPoType accepts
        /// its type; any other argument clears the reference to null.
        /// </summary>
        public void SetRefParentPlat(BaseDevice dev)
        {
            lock (this)
            {
                if(dev != null && GetString. isPoType(dev.DevType))
                this.parentPlat = dev;
                else parentPlat = null;
            }
        }
        /// <summary>
        /// Empties the list but keeps the list object, so a later AddInDevList reuses it; does
        /// nothing when no list was ever created.
        /// </summary>
        public void CleadDevList()
        {
            lock (lockdevList)
            {
                if (devLst != null)
                {
                    devLst.Clear();
                }
            }
        }
        /// <summary>
        /// Creates the list on first use, then appends dev unless it is null or List.Contains
        /// already finds it, so repeated calls with the same device add it once.
        /// </summary>
        public bool AddInDevList(BaseDevice dev)
        {
            bool ret = false;
            lock (lockdevList)
            {
                if(devLst==null)
                {
                    devLst = new List<BaseDevice>();
                }
                if (dev != null && !devLst.Contains(dev))
                {
                    devLst.Add(dev);
                }
            }
            return ret;
        }
        /// <summary>
        /// Counts under the list lock and gives 0 both for an empty list and for one never created.
        /// </summary>
        public int GetDevCount()
        {
            int ret = 0;
            lock (lockdevList)
            {
                if (devLst != null)
                {
                    ret = devLst.Count();

                }
            }
            return ret;

        }
        /// <summary>
        /// Hands back the live list entry itself, or null when the list is missing or ind is not
        /// below Count.
        /// </summary>
        public BaseDevice GetRefDevFromList(int ind)
        {
            BaseDevice dev = null;
            lock (lockdevList)
            {
                if (devLst != null)
                {
                    if (devLst.Count > ind)
                    {
                        dev = devLst[ind];
                    }
                }
            }
            return dev;

        }
        /// <summary>
        /// Builds a new BaseDevice from the entry at ind through the constructor taking a
        /// BaseDevice, holding the entry's own lock while it is read, and then makes that new
        /// object devCurrent under lock(this). The list entry itself does not become devCurrent;
        /// SetDevInList is the path that writes results back into the list. An index past the end
        /// leaves devCurrent unchanged.
        /// </summary>
        public void GetDevFromList(int ind)
        {
            BaseDevice ret = null;
            BaseDevice temp = null;
            lock (lockdevList)
            {
                if (devLst != null)
                {
                    if (devLst.Count > ind)
                    {
                        ret = devLst[ind];

                    }
                }
            }
            if (ret != null)
            {
                lock (ret)
                {
                    temp = new BaseDevice(ret);
                    
                }
            }
            if (temp != null)
            {
                lock (this)
                {
                    this.devCurrent = temp;
                    
                }
            }

        }

        /// <summary>
        /// Assigns devCurrent directly, outside the lock(this) used by the DevCurrent getter.
        /// AddNewDeviceInList uses it on a fresh task to point that task at a device taken from the
        /// tree.
        /// </summary>
        public void SetDevCurrent(BaseDevice dev)
        {
            this.devCurrent = dev;
        }
        /// <summary>
        /// Writes dev into the list entry at ind by calling InitCopy on that entry, so the list
        /// keeps the same object at that index. The first log reads devLst before lockdevList is
        /// taken; the write itself happens under the lock. An index past the end only produces the
        /// two tree log lines.
        /// </summary>
        public void SetDevInList(BaseDevice dev, int ind)
        {
            parent.SelectNodeTreeTolog("SetDevInList beg");
 
            if(devLst!=null&&devLst.Count>ind)
            {
                PelreVikMain.AddUserLogEntry(string.Format("SetDevInList-> ind {0} in list {1} {2} ставим {3} {4}",
                    ind, devLst[ind].FullAdress, devLst[ind].DevType, dev.FullAdress, dev.DevType));
            }
            BaseDevice ret = null;
            lock (lockdevList)
            {
                if (devLst != null)
                {
                    if (devLst.Count > ind)
                    {
                        ret = devLst[ind];

                    }
                }
                if(ret!=null)
                {
                    ret.InitCopy(dev);
                }
            }
            parent.SelectNodeTreeTolog("SetDevInList end");
            
        }

        /// <summary>
        /// Builds a one-line dump of the list for the log, for example "--- [i 0 adr 1a typ X ]"
        /// with hex addresses. Any flag other than 1, or a list never created, yields just "---".
        /// </summary>
        public string ListAdrInLog(int flag)
        {
            StringBuilder builder = new StringBuilder("---");
            if (flag == 1 && devLst != null)
            {
                lock (lockdevList)
                {
                    for (int i = 0; i < devLst.Count; i++)
                    {
                        builder.AppendFormat(" [i {0} adr {1:x} typ {2} ]", i, devLst[i].FullAdress, devLst[i].DevType);
                    }
                }
            }
            return builder.ToString();
        }
        /// <summary>
        /// Hands out the list object without locking, or null before the first AddInDevList;
        /// callers must lock lockdevList while they use it.
        /// </summary>
        public List<BaseDevice> GetRefToList()
        {
            return devLst;
        }
 
        /// <summary>
        /// Sets IsConfigMode on the first device whose FullAdress equals adr; no match changes
        /// nothing. A list never created makes Find throw, which the catch passes to AddException.
        /// </summary>
        public void ChangeConfigMode(ulong adr, bool isCongigMode)
        {
            try
            {
                BaseDevice dev;


                lock (lockdevList)
                {
                    dev = devLst.Find(x => x.FullAdress == adr);
                    if (dev != null)
                    {
                        dev.IsConfigMode = isCongigMode;

                    }
                }
            }
            catch(Exception ex)
            {
                PelreVikMain.AddException(ex);
            }
        }
        /// <summary>
        /// Sets stat on every list device that GetString.isChildrn reports as a child of current,
        /// judged by full addresses. current itself changes only if isChildrn says so for its own
        /// address.
        /// </summary>
        public void ChangeStateChildrnDevice(BaseDevice current, StateDev stat)
        {
            int i;
            lock (lockdevList)
            {
                for (i = 0; i < devLst.Count; i++)
                {
                    if (GetString.isChildrn(current.FullAdress, devLst[i].FullAdress))
                    {
                        devLst[i].StatDev = stat;
                    }
                }
            }
        }
        /// <summary>
        /// Calls CommandSend.ClearStatus for devCurrent while holding the device's lock. With no
        /// current device it gives S_UNKNOWN without touching the command.
        /// </summary>
        public PH_DRV_STATE_CONF_SIZE ClearStatus()
        {
            PH_DRV_STATE_CONF_SIZE ret = PH_DRV_STATE_CONF_SIZE.S_UNKNOWN;

            if (devCurrent != null)
            {
                lock (devCurrent)
                {
                    ret = opisCommand.ClearStatus(devCurrent);

                }
            }
            return ret;
        }

        /// <summary>
        /// These accessors read the current command's fields directly, outside lock(this).
        /// opisCommand is assigned once in the constructor and never replaced; only its fields
        /// change through InitCopy and the setters.
        /// </summary>
        public byte GetKodSend()
        {
            byte ret = 0;
            ret = opisCommand.KodSend;
            return ret;
        }
        public byte GetKodReceive()
        {
            byte ret = 0;
            ret = opisCommand.KodReceive;
            return ret;
        }
        public ZBUS_NOTICES_OWN GetStateOwn()
        {
            ZBUS_NOTICES_OWN ret = ZBUS_NOTICES_OWN.UNKNOWN;
            ret = opisCommand.StateOwn;
            return ret;
        }

        public void SetStateOpisCommand(PH_DRV_STATE_CONF_SIZE st)
        {
            opisCommand.State = st;
        }
        public PH_DRV_STATE_CONF_SIZE GetStateOpisCommand()
        {
            return opisCommand.State;
        }
        /// <summary>
        /// Gives the byte at ind of the current command's data, or 0 when there is no data or ind
        /// is beyond it, so 0 also stands for "no byte".
        /// </summary>
        public byte GetOpisCommandData(int ind)
        {
            byte ret = 0;
            if (opisCommand.Data != null && opisCommand.Data.Length > ind)
            {
                ret = opisCommand.Data[ind];
            }
            return ret;
        }

        public byte GetOpisCommandA1()
        {
            byte ret = 0;
            ret = opisCommand.A1;
            return ret;


        }
        public byte GetOpisCommandA0()
        {
            byte ret = 0;
            ret = opisCommand.A0;
            return ret;

        }
        /// <summary>
        /// Gives 0 when there is no current command; the initial 1 is always overwritten. Every
        /// call writes a log line.
        /// </summary>
        public byte GetOpisCommandNumberInList()
        {
            byte ret = 1;
            ret = opisCommand != null ? opisCommand.NumberInList : (byte)0;
            PelreVikMain.AddUserLogEntry(string.Format("GetOpisCommandNumberInList {0} ", ret));
            return ret;

        }
       
        
        /// <summary>
        /// Hands back the stored byte list for adr, or null when adr has no entry.
        /// </summary>
        public List<byte> GetStrickedChildrn(ulong adr)
        {
            List<byte> ret = null;
            lock (lockStrickedList)
            {
                if(strickedList.ContainsKey(adr))
                {
                    strickedList.TryGetValue(adr, out ret);
                }
            }
            return ret;
        }
        /// <summary>
        /// класс для описания работы с выбранным устройством по снятю или запись конфигурации 
        /// </summary>
        /// <param name="task">тип операции</param>
        public BaseAction(SELECTED_ACTION task)
        {
            // Verification is on by default. The action starts with an empty queue, an idle
            // current command (state S_UNKNOWN, send and reply codes 0) and no current device.
            doVerifi = true;
            doSendParendReceiveConfig = false;
            PelreVikMain.AddUserLogEntry("Конструктор BaseAction ");
            command = task;
            statOwnbaseAction = ZBUS_NOTICES_OWN.UNKNOWN;
            strickedList = new SortedList<ulong, List<byte>>();
            lockStrickedList = new Object();
            lockCommandList = new Object();
            lockdevList=new Object();
            listCommandSend = new Queue<CommandSend>();
            opisCommand = new CommandSend(false, PH_DRV_STATE_CONF_SIZE.S_UNKNOWN, 0, 0, 0, 0, 0);
            devCurrent = null;
            currentDeviceInList = 0;
            // таимер ожидания задается для конкретной задачи
            WaitReceivCommandTimer = new System.Timers.Timer(30000);
            WaitReceivCommandTimer.Elapsed += new ElapsedEventHandler(WaitReceivCommandTimerElapsed);
            // One-shot: the timer fires once per Start. Every restart goes through an explicit
            // Start in SendWaitCommand or in the elapsed handler, with whatever Interval
            // SelectTimeWait set last.
            WaitReceivCommandTimer.AutoReset = false;
            WaitReceivCommandTimer.Enabled = false;

            TaskDoResult = 0;
        }
        /// <summary>
        /// Stops a running reply timer before emptying the queue, so no timeout fires for a command
        /// that is gone. It then resets the current command and empties the device list.
        /// </summary>
        public void ClearTask()
        {
            if(WaitReceivCommandTimer !=null && WaitReceivCommandTimer.Enabled)
            {
                WaitReceivCommandTimer.Stop();
            }
            ClearCommandList();
            CleadDevList();
        }

        public bool DoVerifi
        {
            get { return doVerifi; }
            set { doVerifi = value; }
        }
        /// <summary>
        /// для записи  ссылки на родительский класс
        /// </summary>
        public DeviceWorker Parent
        {
            get { return parent; }
            set { parent = value; }
        }

        /// <summary>
        /// метод для очистки очереди
        /// </summary>
        public void ClearCommandList()
        {
            PelreVikMain.AddUserLogEntry("ClearCommandList->очистка listCommandSendесли остались застрявшие команды");
            // Clears the queue first, then marks the current command idle and unowned, so
            // SendWaitCommand can take the next command queued after this.
            ListCommandSendClear();
            opisCommand.State = PH_DRV_STATE_CONF_SIZE.S_UNKNOWN;
            opisCommand.StateOwn = ZBUS_NOTICES_OWN.UNKNOWN;

            /*отмена ждущих команд*/
            ClearStatus();

        }


        /// <summary>
        /// таймер истекает если не получили ответа по команде
        /// </summary>
        /// <param name="source"></param>
        /// <param name="e"></param>
        private void WaitReceivCommandTimerElapsed(object source, ElapsedEventArgs e)
        {
            // Runs when no reply arrived within Interval. GetOpisCommandParam fills its outputs as
            // reply code, send code, wait code, so here kod_w holds the reply code and kod_s the
            // send code. Either code at 255 sends the command down the closing branch. While the
            // command waits, the handler faults an offline device and waits again while devices
            // initialize or the parent asks once more. It takes send code 13 as done, and
            // otherwise resends once before faulting.
            bool cantimer = false;
            byte[] data = new byte[1];
            byte kod_s, kod_w, kod_wait;
            byte A0 = 0, A1 = 0;
            bool owner = false;
            PH_DRV_STATE_CONF_SIZE stat;
            byte kol_repeat = 0;
            bool wait_sending = true;
            ZBUS_NOTICES_OWN own = ZBUS_NOTICES_OWN.UNKNOWN;
            // Stopped at once, so the one-shot timer stays off unless a branch below sets cantimer
            // and starts it again.
            WaitReceivCommandTimer.Stop();

            try
            {
                 
                PelreVikMain.AddUserLogEntry(string.Format("{0}  {1}{2}{3}{4:x}{5}WaitReceivCommandTimerElapsed->_____таймер не был остановлен во-время", "_DRV_WARNING_ ",
                    " _ID:", 0, " _ADR:", devLst[currentDeviceInList].FullAdress,
                    " _F:"));
                Parent.WorkOfflineMaskStateInActiveJur(this);
                GetString.isAdapterType(DevCurrent.DevType);
                // kod_w receives KodReceive here, because the fourth out parameter of
                // GetOpisCommandParam is the reply code.
                GetOpisCommandParam(ref A0, ref A1, out stat, out kod_w, out kod_s, out kod_wait);
                wait_sending = opisCommand.Send_adr;
                byte kolbyte = opisCommand.KolByte;
                own = opisCommand.StateOwn;
                owner = opisCommand.Owner;
                kol_repeat = opisCommand.Kol_repeat;
                PelreVikMain.AddUserLogEntry(string.Format("{0}  {1}{2:x}{3}WaitReceivCommandTimerElapsed->BEGIN ID   stateOwn-{4} state {5} owner {6}  {7}{8:x} {9}{10:x} DevCurrent.StatDev {11}, DevCurrent.StatOwn {12}, DevCurrent.StatProg {13}",
                    " %%", " _ADR:",
                    StaticFunction.getAddressText(DevCurrent.FullAdress), " _F:", own, stat,
                    owner, " _K:", kod_s, " _I:", kod_w, DevCurrent.StatDev, DevCurrent.StatOwn, DevCurrent.StatProg));


                // 255 is the value ChangeStatusWaitCommand writes into both codes when it idles a
                // command. With either code at 255 the command is closed in the else branch
                // instead of being retried.
                if (kod_s != 255 && kod_w != 255)
                {
                    // The command's own data is reused for a possible resend; KolByte 0 means no
                    // data travels with it.
                    if (kolbyte != 0)
                    {
                        data = new byte[kolbyte];
                        data = opisCommand.Data;
                    }
                    else
                    {
                        data = null;
                    }
                    // Only a command still in S_WAIT is handled here; one that has already
                    // finished or faulted falls through, and the timer stays stopped.
                    if (stat == PH_DRV_STATE_CONF_SIZE.S_WAIT)
                    {
                        // An offline device ends the wait at once. The current command goes back
                        // to idle and unowned, so the queue can move on.
                        if (DevCurrent.StatDev == StateDev.OFFLINE)
                        {
                            stat = PH_DRV_STATE_CONF_SIZE.S_FAULT;
                            opisCommand.State = PH_DRV_STATE_CONF_SIZE.S_UNKNOWN;
                            opisCommand.StateOwn = ZBUS_NOTICES_OWN.UNKNOWN;
                        }
                        else if (parent.IsDeviceInizializeWaitList(DevCurrent.FullAdress) && !GetString.isPoType(DevCurrent.DevType))
                        {
                            // Reply code 206 (0xCE, the code SelectTimeWait gives 480000 ms) ends
                            // the wait for a device still on the parent's init-wait list. The
                            // command becomes S_FAULT, the device leaves that list and the parent
                            // gets EVT_POWERUP_DONE. Any other reply code keeps the timer running
                            // while the device is on the list.
                            if (kod_w != 206)
                            {
                                cantimer = true;
                                PelreVikMain.AddUserLogEntry(string.Format(" WaitReceivCommandTimerElapsed->инициализация устройства не была завершена"));
                            
                            }
                            else
                            {
                                opisCommand.State = PH_DRV_STATE_CONF_SIZE.S_FAULT;

                                // The device takes over the command's StateOwn only when the value
                                // read at entry was known.
                                if (own != ZBUS_NOTICES_OWN.UNKNOWN)
                                {
                                    DevCurrent.StatOwn = opisCommand.StateOwn;
                                }
                                parent.DeviceInizializeWaitListRemove(DevCurrent.FullAdress, this);
                                parent.MessageProg(this, ZBUS_NOTICES.EVT_POWERUP_DONE, StaticFunction.getAddressFields(DevCurrent.FullAdress), A0, A1, null, null);


                            }
                        }
                        else if (parent.DeviceInizializeWaitListCount() != 0)
                        {
                            // Another device is still initializing, so the handler waits again. It
                            // also resets the repeat count, so the single resend below is still
                            // available once initialization is over.
                            cantimer = true;
                            lock (this)
                            {
                                opisCommand.Kol_repeat = 0;
                            }
                            kol_repeat = 0;
                            PelreVikMain.AddUserLogEntry(string.Format(" WaitReceivCommandTimerElapsed->инициализация устройства  {0} не была завершена",
                                StaticFunction.getAddressText(parent.DeviceInizializeWaitListGetFirst())));

                        }
                        else if (parent.FlagRepeatWaitTimerStart)
                        {
                            // The parent flag grants exactly one extra wait. It is cleared before
                            // restarting, so it does not apply to the following timeout.
                            cantimer = true;
                            parent.FlagRepeatWaitTimerStart = false;
                            lock (this)
                            {
                                opisCommand.Kol_repeat = 0;
                            }
                            kol_repeat = 0;
                            PelreVikMain.AddUserLogEntry(string.Format(" WaitReceivCommandTimerElapsed->FlagRepeatWaitTimerStart повторно"));

                        }
                        else if (kod_s == 13) //команда перезагрузка 
                        {
                            opisCommand.State = PH_DRV_STATE_CONF_SIZE.S_SUCCESS;


                        }
                        else
                        {
                            try
                            {
                                string pat = "";
                                pat = parent.Srv.LogPath;
                                PelreVikMain.AddUserLogEntry(string.Format("{0}{1}WaitReceivCommandTimerElapsed->get_LogPath-{2}", " %%", " _F:",
                                    pat));
                            }
                            catch (Exception )
                            {

                            }
                            // Resend once: only for an online device not yet repeated (Kol_repeat
                            // below 1) and not owner. Send_adr picks the addressed frame from
                            // FormCommandCOM or the zone frame from FormMessageCOMZone. The repeat
                            // count then becomes 1, so the next timeout reaches the fault branch.
                            if (DevCurrent.StatDev != StateDev.OFFLINE && kol_repeat < 1 && owner==false)
                            {
                                cantimer = true;

                                if (wait_sending)
                                {
                                    FormCommandCOM(DevCurrent, (ZBUS_COMMANDS)kod_s, A0, A1, data);
                                }
                                else
                                {
                                    FormMessageCOMZone(owner, (ZBUS_COMMANDS)kod_s, 0, data);
                                }
                                lock (this)
                                {
                                    opisCommand.Kol_repeat += 1;
                                }
                                PelreVikMain.AddUserLogEntry(string.Format(
                                    "WaitReceivCommand Повторно !!!!-> Отправлена команда Код:0x{0:x} в Адрес:  0x{1:x}", kod_s, StaticFunction.getAddressText(DevCurrent.FullAdress)));

                            }
                            else
                            {
                                CommandSend com = new CommandSend(opisCommand);
                                // No resend left: the command is marked S_FAULT and the timer
                                // stays stopped.
                                opisCommand.State = PH_DRV_STATE_CONF_SIZE.S_FAULT;
                            }
                        }
                    }
                    // Every branch that asked to keep waiting restarts the timer here with its
                    // unchanged Interval.
                    if (cantimer)
                    {
                        WaitReceivCommandTimer.Start();

                        PelreVikMain.AddUserLogEntry(string.Format(" WaitReceivCommandTimerElapsed->таймер перезапущен"));

                    }
                     

                }
                else
                {
                    // Closing branch: a command still waiting is faulted and its KodWait set to
                    // 255. Reply code 206 also takes the device off the init-wait list, whatever
                    // the state.
                    if (stat == PH_DRV_STATE_CONF_SIZE.S_WAIT)
                    {
                        opisCommand.State = PH_DRV_STATE_CONF_SIZE.S_FAULT;
                        opisCommand.KodWait = 255;
                        if (own != ZBUS_NOTICES_OWN.UNKNOWN)
                        {
                            own = opisCommand.StateOwn;
                        }
                    }
                    if (kod_w == 206)
                    {
                        parent.DeviceInizializeWaitListRemove(DevCurrent.FullAdress, this);

                    }
                }
                PelreVikMain.AddUserLogEntry(string.Format("{0}  {1}{2:x}{3}WaitReceivCommandTimerElapsed->END  stateOwn {4}  opisCommand.(state,stateown) {5} {6}",
                     " %%", " _ADR:",
                    StaticFunction.getAddressText(DevCurrent.FullAdress), " _F:", own, opisCommand.State, opisCommand.StateOwn));
            }
            catch (Exception ex)
            {
                StringBuilder sb = new StringBuilder();
                sb.AppendFormat("{0}{1}-> WaitReceivedCommandTime Исключение!!!!!!", " _DRV_EXCEPTION_ ", " _F:");
                sb.AppendFormat(" Дополнительно Метод {0}{3} Сообщение {1}  Источник {2} Стек {4}",
                    ex.TargetSite, ex.Message, ex.Source, ex.TargetSite.DeclaringType, ex.StackTrace);
                PelreVikMain.AddUserLogEntry(sb.ToString());
            }
        }
      
       
        public void ListCommandSendClear()
        {
            lock (lockCommandList)
            {
                listCommandSend.Clear();
            };
        }
        public int ListCommandSendCount()
        {
            int ret = 0;
            lock (lockCommandList)
            {
                ret = listCommandSend.Count;
            };

            return ret;
        }
       
        /// <summary>
        /// проверка  конфигурации
        /// </summary>
        /// <param name="NStr">номер строки</param>
        /// <param name="NTom">номер тома</param>
        /// <param name="data">полученные данные</param>
        public bool AuditSizeConf(byte NStr, byte NTom, byte[] data)
        {
            // Checks one configuration page read back against the stored one and gives true only
            // when the page matches and, for writes, is not all zeros. On a mismatch during a read
            // the device's data wins and the page counts as a success, though the result is still
            // false. During a write the page ends S_FAULT and the difference is recorded.
            // Exceptions are logged and give false.
            uint temp;
            bool ret = false;
            StringBuilder builderTest = new StringBuilder("");

            // The page key packs tome and line as NTom*256 + NStr; for example NStr 5 and NTom 3
            // give 3*256 + 5 = 773, the same key layout the ModifySizeConf_* methods use.
            temp = (uint)(NStr + (NTom << 8));

            try
            {
                builderTest.AppendFormat("{0}  {3}AUDISizeConf-> Результат проверки (A0){6}{4} (A1){7}{5}  у устройства {1}{2} ",
                    " _DRV_INF_ ", " _ADR:", StaticFunction.getAddressText(DevCurrent.FullAdress), " _F:",
                    NStr, NTom, " _NS:", " _NT:");

                // The next two checks only add log text: IsUneChar with 0 and with 0xff, the cases
                // the log names as a page made only of 0 or only of 0xff.
                if (data != null && StaticFunction.IsUneChar(data, 0, 0))
                {
                    builderTest.AppendFormat(" {0}{1} {2} состоит из одних 0 {3} ", " _L_PARAM:", data.Length, StaticFunction.getDataText(data), StaticFunction.IsUneChar(data, 0, 0));
                }
                if (data != null && StaticFunction.IsUneChar(data, 0xff, 0))
                {
                    builderTest.AppendFormat(" {0}{1} {2} состоит из одних 0xff {3} ", " _L_PARAM:", data.Length, StaticFunction.getDataText(data), StaticFunction.IsUneChar(data, 0xff, 0));
                }
                bool isValid = true;
                // CompareSizeConfData gets mode 1 when the device linked to the port is a CU type,
                // and 0 when it is not or when no link device is set.
                if (Parent.DeviceLinkToCom == null || !GetString.isCuType(Parent.DeviceLinkToCom.DevType))
                {
                    isValid = DevCurrent.CompareSizeConfData(temp, data, 0, true);
                }
                else isValid = DevCurrent.CompareSizeConfData(temp, data, 1, true);
                if (isValid == true)
                {
                    if (command == SELECTED_ACTION.WRITE_CONFIG || command == SELECTED_ACTION.WRITE_CONFIG_AND_VERIFI)
                    {
                        // A write whose page matches but reads back as all zeros is refused. The
                        // page stays S_NOT_VERIFI, false is returned and the jump to LOut skips
                        // storing the data.
                        if (StaticFunction.IsUneChar(data, 0, 0))
                        {
                            DevCurrent.SetStateSizeConf(temp, PH_DRV_STATE_CONF_SIZE.S_NOT_VERIFI);

                            builderTest.AppendFormat("1 страница при записи из одних 0 {0}", " _ERR_");
                            PelreVikMain.AddUserLogEntry(builderTest.ToString());
                            ret = false;
                            goto LOut;

                        }
                    }
                    // Match: the page becomes S_SUCCESS and the data read is stored with
                    // ChangeSizeConfData.
                    DevCurrent.SetStateSizeConf(temp, PH_DRV_STATE_CONF_SIZE.S_SUCCESS);

                    DevCurrent.ChangeSizeConfData(temp, data);
                    builderTest.AppendFormat(" {0}", " _SUS_");
                    PelreVikMain.AddUserLogEntry(builderTest.ToString());

                    ret = true;
                }
                else
                {
                    DevCurrent.SetStateSizeConf(temp, PH_DRV_STATE_CONF_SIZE.S_NOT_VERIFI);
                    // Mismatch during a read: the page is first marked S_NOT_VERIFI, then the data
                    // read replaces the stored data and the page ends S_SUCCESS.
                    if (!(command == SELECTED_ACTION.WRITE_CONFIG || command == SELECTED_ACTION.WRITE_CONFIG_AND_VERIFI))
                    {
                        DevCurrent.ChangeSizeConfData(temp, data);
                        DevCurrent.SetStateSizeConf(temp, PH_DRV_STATE_CONF_SIZE.S_SUCCESS);
                        builderTest.AppendFormat("Read {0}", " _SUS_");
                        PelreVikMain.AddUserLogEntry(builderTest.ToString());
                    }
                    else
                    {
                        // Mismatch during a write: the device's write state becomes
                        // WRITED_VERIFI_NO and the log gets the AddInLogSizeConf text. The page
                        // ends S_FAULT, and the data read is stored and passed to
                        // ErrorVerifiSizeConfChange.
                        DevCurrent.SetStateSizeConf(temp, PH_DRV_STATE_CONF_SIZE.S_NOT_VERIFI);
                        DevCurrent.StatWriteProg = StateProg.WRITED_VERIFI_NO;
                        string text = DevCurrent.AddInLogSizeConf(true, temp, data);
                        builderTest.AppendFormat(text);
                        DevCurrent.SetStateSizeConf(temp, PH_DRV_STATE_CONF_SIZE.S_FAULT);
                        PelreVikMain.AddUserLogEntry(builderTest.ToString());

                        DevCurrent.ChangeSizeConfData(temp, data);
                        DevCurrent.ErrorVerifiSizeConfChange(temp, data);
                    }
                    ret = false;
                }
            // Every path that does not throw reaches LOut. ReadSizeConfChange runs for every
            // action except plain WRITE_CONFIG, so reads and WRITE_CONFIG_AND_VERIFI record each
            // page read.
            LOut:
                if (command != SELECTED_ACTION.WRITE_CONFIG)
                {
                    DevCurrent.ReadSizeConfChange(temp, data);
                }
            }
            catch(Exception ex)
            {
                builderTest.AppendFormat("**** ОШИБКА! Метод {0}{3} Сообщение {1}  Источник {2} Стек {4}",
                  ex.TargetSite, ex.Message, ex.Source, ex.TargetSite.DeclaringType, ex.StackTrace);
                PelreVikMain.AddUserLogEntry(builderTest.ToString());
            }
            return ret;
        }




        /// <summary>
        /// меняет полученную из файла конфигурации  на данные полученные при чтении конфигурации из модуля 
        /// </summary> 
        public void ModifySizeConf_Adp(byte A1, byte A0, byte[] data, BaseDevice dev)
        {
            // Applies one page read from an adapter to dev. For A1 2 it describes the UART at
            // index A0-1 and, depending on data[0], adds expected pages in state S_WAIT with
            // ChangeSizeConf. For A1 3 on a MODBUS_ADAPTERMB_RW it opens tomes per flagged byte.
            // For a SleivModbas UART it drops the rest of its tome range when a page holds a 0 or
            // 0xff marker. Added keys follow A1*256 + A0, and A0 must be at least 1 when A1 is 2.
            SizeConf sizech;
            uint temp;
            int i_str_text = -1;
            byte k_temp, kost, kost_temp, temp_key, k_temp2;
            List<uint> key_mod = new List<uint>();
            int beg_text;

            PelreVikMain.AddUserLogEntry(string.Format("temp ModifySizeConf adr {0} a1 {3} a0 {1}  Count for{2}",
                StaticFunction.getAddressText(DevCurrent.FullAdress), A0, DevCurrent.SizeConfSizeCount(), A1));

            dev.SizeConfSizeCount();
            if (data != null)
            {
                // Only a page with A1 2 and at least one byte carries a UART description; data[0]
                // selects its kind.
                if (A1 == 2 && data.Length > 0)
                {
                    switch (data[0])
                    {
                        case 2:
                            // Kind 2 enables the UART as SleivZBUS only when data[1] is non-zero
                            // and equals the low byte of dev's address; for example address 0x1205
                            // needs data[1] 0x05. Otherwise only a warning is logged.
                            if (data.Length >= 2 && data[1] != 0 && data[1] == (dev.FullAdress % 256))
                            {
                                dev.uartOpis[A0 - 1].isEnabled_Uart = true;
                                dev.uartOpis[A0 - 1].typUart = Type_UART_FOR_ADAPTER_RW.SleivZBUS;


                            }
                            else
                            {
                                PelreVikMain.AddUserLogEntry(string.Format("{0} Получено мало данных или не те-  тип {1} имеем {2} ожидали {3} вдреса не совпали {4} != {5}",
                                     "_DRV_WARNING_ ", data[0], data.Length, 2, data.Length < 2 ? 0 : data[1],
                                    dev.FullAdress % 256));
                            }
                            break;
                        case 3:
                            // Kind 3 needs a full 32-byte page before the UART is enabled as
                            // MasterZBUS; a data[1] other than 1 or 30 is logged but still
                            // accepted. FormNewDevice with flag 3 reads this same layout when it
                            // builds children.
                            if (data.Length < 32)
                            {
                                PelreVikMain.AddUserLogEntry(string.Format("{0} Получено мало данных-  тип {1} имеем {2} ожидали {3}",
                                    "_DRV_WARNING_ ", data[0], data.Length, 32));
                            }
                            else
                            {
                                dev.uartOpis[A0 - 1].isEnabled_Uart = true;
                                dev.uartOpis[A0 - 1].typUart = Type_UART_FOR_ADAPTER_RW.MasterZBUS;
                                if (data[1] != 1 && data[1] != 30)
                                {
                                    PelreVikMain.AddUserLogEntry(string.Format("{0} для типа не то значение имеем {1} ожидали {2} или {3}",
                                    "_DRV_WARNING_ ", data[0], data[1], 1, 30));
                                }
                            }
                            break;

                        case 4://адаптер modbus
                            bool isAddSize = true;
                            // A zero data[1] leaves this UART untouched. With 8 or more bytes the
                            // UART description takes data[4..7] and data[1]. With exactly 7 bytes
                            // the fourth value is 0, and shorter pages add no pages at all.
                            if (data[1] != 0)
                            {

                                byte endMB = 0;
                                byte begKeyMB = 0;
                                if (data.Length >= 8)
                                {
                                    endMB = data[7];
                                    begKeyMB = data[4];

                                    dev.uartOpis[A0 - 1] = new IndexBegForAdaperRW(data[4], data[5], data[6], data[7], data[1]);

                                }
                                else if (data.Length == 7)
                                {
                                    dev.uartOpis[A0 - 1] = new IndexBegForAdaperRW(data[4], data[5], data[6], 0, data[1]);
                                }
                                else
                                {
                                    isAddSize = false;
                                    PelreVikMain.AddUserLogEntry(string.Format("{0} Получено мало данных-  тип {1} имеем {2} ожидали {3}",
                                        "_DRV_WARNING_ ", data[0], data.Length, 7));
                                }


                                // endMB comes from data[7], so a 7-byte page also takes this
                                // branch.
                                if (endMB == 0)
                                {
                                    if (isAddSize)
                                    {
                                        // First block: 32 pages in tome 3 that start after
                                        // data[4]*32, kept to a byte. For example data[4] 2 gives
                                        // A0 65..96 and keys 833..864.
                                        k_temp = 32;
                                        temp_key = (byte)(data[4] * 32);
                                        for (short z = 0; z < k_temp; z++)
                                        {
                                            sizech = new SizeConf(PH_DRV_STATE_CONF_SIZE.S_WAIT, 3, (byte)(temp_key + z + 1), 32, 0);
                                            temp = (uint)(768 + temp_key + z + 1);
                                            dev.ChangeSizeConf(temp, sizech);
                                            key_mod.Add(temp);
                                        }
                                        k_temp = 254;
                                        temp_key = data[5];
                                        for (byte z = temp_key; z < temp_key + 8; z++)
                                        {
                                            for (int g = 0; g < k_temp; g++)
                                            {
                                                sizech = new SizeConf(PH_DRV_STATE_CONF_SIZE.S_WAIT, z, (byte)(g + 1), 32, 0);
                                                temp = (uint)(256 * z + g + 1);
                                                dev.ChangeSizeConf(temp, sizech);
                                                key_mod.Add(temp);
                                            }
                                        }
                                        k_temp = 2;
                                        temp_key = data[6];
                                        for (byte z = temp_key; z < temp_key + 2; z++)
                                        {
                                            for (int g = 0; g < k_temp; g++)
                                            {
                                                sizech = new SizeConf(PH_DRV_STATE_CONF_SIZE.S_WAIT, z, (byte)(g + 1), 32, 0);
                                                temp = (uint)(256 * z + g + 1);
                                                dev.ChangeSizeConf(temp, sizech);
                                                key_mod.Add(temp);
                                            }
                                        }
                                    }
                                }
                                if (endMB > 0)
                                {
                                    if (isAddSize)
                                    {
                                        sizech = new SizeConf(PH_DRV_STATE_CONF_SIZE.S_WAIT, 3, 1, 4, 0);
                                        temp = 769;
                                        dev.ChangeSizeConf(temp, sizech);
                                        key_mod.Add(temp);
                                        k_temp = 2;
                                        if (dev.FullAdress < 256)
                                        {
                                            k_temp = 3;
                                        }
                                        for (int i = 0; i < k_temp; i++)
                                        {
                                            // begKeyMB (data[4]) picks the header line of each
                                            // group: 11, 31, 51 when it is 0, else 12, 32, 52.
                                            // With begKeyMB 0 at a top-level address the header
                                            // keys are 779, 799 and 819.
                                            if (begKeyMB == 0)
                                            {
                                                k_temp2 = 11;
                                                switch (i)
                                                {
                                                    case 0:
                                                        k_temp2 = 11;
                                                        break;
                                                    case 1:
                                                        k_temp2 = 31;
                                                        break;
                                                    default:
                                                        k_temp2 = 51;
                                                        break;
                                                }


                                            }
                                            else
                                            {
                                                k_temp2 = 12;
                                                switch (i)
                                                {
                                                    case 0:
                                                        k_temp2 = 12;
                                                        break;
                                                    case 1:
                                                        k_temp2 = 32;
                                                        break;
                                                    default:
                                                        k_temp2 = 52;
                                                        break;
                                                }

                                            }

                                            sizech = new SizeConf(PH_DRV_STATE_CONF_SIZE.S_WAIT, 3, (byte)k_temp2,
                                                32, 0);
                                            temp = (uint)(768 + k_temp2);
                                            dev.ChangeSizeConf(temp, sizech);
                                            key_mod.Add(temp);
                                        }
                                        // Each group then gets 8 consecutive lines starting at 21,
                                        // 41, 61 (begKeyMB 0) or 13, 33, 53. With begKeyMB 0 that
                                        // gives keys 789..796, 809..816 and 829..836.
                                        for (int i = 0; i < k_temp; i++)
                                        {

                                            for (int i2 = 0; i2 < 8; i2++)
                                            {
                                                if (begKeyMB == 0)
                                                {
                                                    k_temp2 = 21;
                                                    switch (i)
                                                    {
                                                        case 0:
                                                            k_temp2 = 21;
                                                            break;
                                                        case 1:
                                                            k_temp2 = 41;
                                                            break;
                                                        default:
                                                            k_temp2 = 61;
                                                            break;
                                                    }

                                                }
                                                else
                                                {
                                                    k_temp2 = 13;
                                                    switch (i)
                                                    {
                                                        case 0:
                                                            k_temp2 = 13;
                                                            break;
                                                        case 1:
                                                            k_temp2 = 33;
                                                            break;
                                                        default:
                                                            k_temp2 = 53;
                                                            break;
                                                    }

                                                }
                                                sizech = new SizeConf(PH_DRV_STATE_CONF_SIZE.S_WAIT, 3,
                                                    (byte)(k_temp2 + i2),

                                                    32, 0);
                                                temp = 768 + (uint)k_temp2 + (uint)i2;
                                                dev.ChangeSizeConf(temp, sizech);
                                                key_mod.Add(temp);
                                            }
                                        }

                                    }
                                }


                            }
                            break;

                        case 5://базовая конфигурация адаптера modbus
                            // Kind 5 switches dev to MODBUS_ADAPTERMB_RW and adds its four base
                            // pages, keys 769..772.
                            dev.DevType = ZBUS.DEVICES.MODBUS_ADAPTERMB_RW;

                            k_temp = 4;
                            for (int z = 0; z < k_temp; z++)
                            {
                                sizech = new SizeConf(PH_DRV_STATE_CONF_SIZE.S_WAIT, 3, (byte)(z + 1), 32, 0);
                                temp = (uint)(768 + z + 1);
                                dev.ChangeSizeConf(temp, sizech);
                                key_mod.Add(temp);
                            }
                            break;
                        // Kinds 0, 1 and 6, and any kind not listed, add no pages.
                        case 0:
                            break;
                        case 1:
                            break;
                        case 6:
                            break;
                        default:

                            break;

                    }
                    // This check against the UART index only writes warnings. UART index 0 warns
                    // unless the kind is 2. For UART index 1, a non-zero kind on a current device
                    // at address 256 or more gets one warning, and every kind other than 3 that is
                    // not caught by that test gets another.
                    switch (A0 - 1)
                    {
                        case 0://UART0 может принять только значение 2
                            if (data[0] != 2)
                            {
                                PelreVikMain.AddUserLogEntry(string.Format("{0} UART0 - не того типа имеем {1} ожидали {2}",
                                    "_DRV_WARNING_ ", data[0], 2));
                            }
                            break;
                        case 1://UART1 может принять значение 0 или 3
                            if (DevCurrent.FullAdress >= 256 && data[0] != 0)
                            {
                                PelreVikMain.AddUserLogEntry(string.Format("{0} UART1 - не должен конфигурироваться при подключении адаптера не на верхним уровни получили тип {1} ожидали {2}",
                                   "_DRV_WARNING_ ", data[0], 0));
                            }
                            else if (data[0] != 3)
                            {
                                PelreVikMain.AddUserLogEntry(string.Format("{0} UART1 - не того типа имеем {1} ожидали {2}",
                                    "_DRV_WARNING_ ", data[0], 3));
                            }
                            break;
                        default:
                            break;
                    }
                }
                if (dev.DevType == ZBUS.DEVICES.MODBUS_ADAPTERMB_RW && A1 == 3)
                {

                    if (data != null)
                    {
                        for (int l = 0; l < data.Length; l++)
                        {
                            if (data[l] == 1)
                            {
                                kost = (byte)(l + 1);
                                kost_temp = (byte)(3 + kost);
                                for (int j = 0; j < 65; j++)
                                {
                                    sizech = new SizeConf(PH_DRV_STATE_CONF_SIZE.S_WAIT, (byte)kost_temp, (byte)(j + 1), 32, 0);
                                    temp = (uint)(kost_temp * 256 + j + 1);
                                    dev.ChangeSizeConf(temp, sizech);
                                    key_mod.Add(temp);
                                }

                            }
                        }
                    }
                }
                // Walks all five UART slots. Only an enabled SleivModbas slot with modification
                // code 0 can trim pages, and its BegTomKey_Uart is the first of the slot's 8
                // tomes.
                for (int k = 0; k < 5; k++)
                {
                    if (dev.uartOpis[k] != null && dev.uartOpis[k].isEnabled_Uart == true && dev.uartOpis[k].typUart == Type_UART_FOR_ADAPTER_RW.SleivModbas
                        && dev.uartOpis[k].valueD7_kodModificationConfiguration == 0)
                    {
                        kost = dev.uartOpis[k].BegTomKey_Uart;
                        if (A1 >= kost && A1 < kost + 8 && A0 != 1 && data.Length > 15)
                        {
                            if (data[0] == 0xff || data[0] == 0)
                                i_str_text = 0;
                            else if (data[15] == 0xff || data[15] == 0)
                                i_str_text = 15;
                        }
                        if (i_str_text > -1)
                        {
                            key_mod.Clear();
                            for (int i = kost; i < kost + 8; i++)
                            {
                                beg_text = i == kost ? A0 + 1 : 1;
                                for (int j = beg_text; j <= 254; j++)
                                {
                                    temp = (uint)(i * 256 + j);
                                    dev.RemoveSizeOpisConf(temp);
                                    key_mod.Add(temp);
                                }
                            }
                            // Queued reads (KodSend 1) for removed keys get both codes set to 255
                            // and KodWait 0. SendWaitCommand discards such heads while at least
                            // one more command follows them.
                            lock (lockCommandList)
                            {
                                foreach (CommandSend task in listCommandSend)
                                {
                                    for (int j = 0; j < key_mod.Count; j++)
                                    {
                                        if (task.KodSend == 1 && task.A1 == key_mod[j] / 256 && task.A0 == key_mod[j] % 256)
                                        {
                                            task.State = PH_DRV_STATE_CONF_SIZE.S_UNKNOWN; //закрываем ответы на чтение и запись фрагментов!
                                            task.StateOwn = ZBUS_NOTICES_OWN.UNKNOWN;
                                            task.KodSend = 255;
                                            task.KodReceive = 255;
                                            task.KodWait = 0;
                                        }

                                    }

                                }
                            }
                        }
                    }
                }
            }

        }
        #region ModifySizeConf_Plat платы
        /// <summary>
        /// удаляет из конфигурации платы фрагменты, не нужные по полученным данным
        /// </summary>
        /// <param name="A1"></param>
        /// <param name="A0"></param>
        /// <param name="data"></param>
        public void ModifySizeConf_Plat(byte A1, byte A0, byte[] data)
        {
            uint temp;
            uint temp_key;
            int i_str_text = -1;
            int beg_text = 0;
            // Tome bases: 1024 for tome 4 and 1792 for tome 7; from tome 11 on, the base is
            // computed as A1*256 instead.
            uint[] konst = new uint[] { 1024, 1792 };

            PelreVikMain.AddUserLogEntry(string.Format("temp ModifySizeConf adr {0} a1 {3} a0 {1}  Count for{2}",
                StaticFunction.getAddressText(DevCurrent.FullAdress), A0, DevCurrent.SizeConfSizeCount(), A1));

            if (data != null)
            {
                if (A1 == 4)
                {
                    // The marker position only serves as a flag; removal below starts after A0,
                    // not at the marker.
                    for (int i = 0; i < data.Length; i += 3)
                    {
                        if (data[i] == 0xff)
                        {
                            i_str_text = i;
                            break;
                        }
                    }
                }
                if (A1 == 7 && A0 != 1)
                {
                    if (data.Length > 15)
                    {
                        if (data[0] == 0xff)
                            i_str_text = 0;
                        if (data[15] == 0xff)
                            i_str_text = 15;
                    }
                }
                // A page of at least 15 bytes that IsUneChar accepts for 0xff or for 0 sets the
                // flag to A0.
                if (A1 >= 0xb && A0 != 1)
                {
                    if (data.Length >= 15)
                    {
                        if (StaticFunction.IsUneChar(data, 0xff, 0) || StaticFunction.IsUneChar(data, 0, 0))
                        {
                            i_str_text = A0;
                        }
                    }

                }


            }
            if (i_str_text > -1)
            {
                // Example for A1 4, A0 2: beg_text 30 removes keys 1027..1054. For A1 7, A0 5 on a
                // device other than PH_E_ROUTER, beg_text 33 removes keys 1798..1825.
                int k_temp = (A1 == 4) ? 0 : 1;

                temp_key = konst[k_temp];
                if (A1 == 4)
                {
                    beg_text = 30;

                }
                if (A1 == 7)
                {
                    beg_text = DevCurrent.DevType == ZBUS.DEVICES.PH_E_ROUTER ? 16 : 33;
                }
                int k_temp_1 = 1;
                // From tome 11 on, lines run up to 17 and 31 - A1 tomes are covered, so the range
                // always ends at tome 30. A1 11 covers tomes 11..30, and A1 30 covers only itself.
                if (A1 >= 0xb)
                {
                    temp_key = (uint)(A1 * 256);
                    beg_text = 17;
                    k_temp_1 = 20 - A1 + 11;
                }
                for (int j = 0; j < k_temp_1; j++)
                {
                    byte A02;
                    A02 = (byte)(A0 + 1);
                    if (j != 0) A02 = 1;
                    for (byte i = A02; i <= beg_text; i++)
                    {
                        temp = (uint)(temp_key + j * 256 + i);
                        DevCurrent.RemoveSizeOpisConf(temp);
                    }
                }
                // The same ranges are applied to the queue, taking the lock once per tome. Each
                // entry is checked against the range of its own tome and closed on its first hit.
                for (int g = 0; g < k_temp_1; g++)
                {
                    lock (lockCommandList)
                    {
                        foreach (CommandSend task in listCommandSend)
                        {
                            if (task.KodSend == 1 || task.KodSend == 0x81)
                            {
                                if (task.A1 == A1 + g)
                                {
                                    int j;
                                    byte A02;
                                    A02 = (byte)(A0 + 1);
                                    if (g != 0) A02 = 1;
                                    for (j = A02; j <= beg_text; j++)
                                    {
                                        if (j == task.A0)
                                        {
                                            task.State = PH_DRV_STATE_CONF_SIZE.S_UNKNOWN; //закрываем ответы на чтение и запись фрагментов!
                                            task.StateOwn = ZBUS_NOTICES_OWN.UNKNOWN;
                                            task.KodWait = 0;
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }

                }


            }
        }
        #endregion
        #region ModifySizeConf_LC линейных контроллеров

        /// <summary>
        /// Adjusts a line controller's expected pages for the module at A0 after its type byte was
        /// read. konst holds the bases of tomes 3, 4, 6 and 5 at indexes 1..4. Type 255 removes all
        /// four pages at A0 and cancels queued reads and writes for them with both codes 0xff.
        /// Other types keep tomes 3 and 4 and drop tome 6, and perhaps tome 5, according to
        /// GetKolOut.
        /// </summary>
        public void ModifySizeConf_LC(byte A0, byte typ)
        {
            uint temp;

            byte k_temp = 0;
            int i_str_text = 0;
            uint[] konst = new uint[] { 512, 768, 1024, 1536, 1280 };
            if (typ == 255)
            {

                for (byte k = 1; k < 5; k++)
                {

                    temp = (uint)(konst[k] + A0);
                    DevCurrent.RemoveSizeOpisConf(temp);
                }

                i_str_text = 0;

                lock (lockCommandList)
                {
                    foreach (CommandSend task in listCommandSend)
                    {
                        if (task.KodSend == 1 || task.KodSend == 0x81)
                        {
                            if (task.A0 == A0)
                            {
                                if (task.A1 == 3 || task.A1 == 4 || task.A1 == 5 || task.A1 == 6)
                                {
                                    task.State = PH_DRV_STATE_CONF_SIZE.S_UNKNOWN; //закрываем ответы на чтение  и запись фрагментов!
                                    task.StateOwn = ZBUS_NOTICES_OWN.UNKNOWN;
                                    task.KodSend = 0xff;
                                    task.KodReceive = 0xff;
                                    task.KodWait = 0;
                                }

                            }
                        }
                        i_str_text++;

                    }
                }

            }
            else
            {

                // Count from GetKolOut for the type cast to HOCHIKIDEVICES. If that throws, 2
                // stays and nothing is removed.
                k_temp = 2;
                try
                {
                    k_temp = GetString.GetKolOut((HOCHIKIDEVICES)typ);
                }
                catch (Exception)
                {
                }
                if (k_temp < 0) k_temp = 0;

                // Count 1 removes only key 1536+A0 (tome 6); count 0 also removes 1280+A0 (tome
                // 5); 2 or more removes nothing.
                if (k_temp < 2)
                {
                    for (byte k = 3; k < 5 - k_temp; k++)
                    {

                        temp = (uint)(konst[k] + A0);
                        DevCurrent.RemoveSizeOpisConf(temp);
                    }
                    i_str_text = 0;

                    lock (lockCommandList)
                    {
                        foreach (CommandSend task in listCommandSend)
                        {
                            if (task.KodSend == 1 || task.KodSend == 0x81)
                            {
                                if (task.A0 == A0)
                                {
                                    // Matching queued entries are marked S_SUCCESS with codes 0xff
                                    // rather than reset to S_UNKNOWN. SendWaitCommand then drops
                                    // them without sending, either as dead heads or through its
                                    // "del not send" branch.
                                    if ((task.A1 == 5 && k_temp == 0) || (task.A1 == 6))
                                        {
                                        task.State = PH_DRV_STATE_CONF_SIZE.S_SUCCESS; //закрываем ответы на чтение и запись фрагментов!

                                        task.KodSend = 0xff;
                                        task.KodReceive = 0xff;
                                        task.KodWait = 0;
                                    }

                                }
                            }
                            i_str_text++;

                        }
                    }


                }
            }


        }
        #endregion
        #region ModifySizeConf_UNITEST_LC unitest---вн
        /// <summary>
        /// Rebuilds expected pages for up to five modules described in one page, 6 bytes per
        /// module: byte 0 is the module's address and byte 1 its type. An A0 above 26 leaves
        /// everything unchanged. For each module with a positive count it adds input and output
        /// pages and queues a read (send 1, reply 0xb2) for each. It then sets the device to
        /// WAIT_ALL_CONFSIZE; a type of 255 instead removes the rest of tome 2.
        /// </summary>
        public void ModifySizeConf_UNITEST_LC(byte A0, byte[] data)
        {
            SizeConf sizech;

            uint temp;
            byte type_temp = 0;
            int brd = DevCurrent.SizeConfSizeCount();
            int i_str_text = 0;
            if (A0 > 26) return;
            uint[] konst = new uint[] { 512, 768, 1024, 1280, 1536, 1792, 2048 };


            if (data != null)
            {
                PelreVikMain.AddUserLogEntry(string.Format("temp ModifySizeConf_UNITEST_LC adr {0} a0  {1} Count for {2} {3}",
                    StaticFunction.getAddressText(DevCurrent.FullAdress), A0, DevCurrent.SizeConfSizeCount(), StaticFunction.getDataText(data)));
                // Records start at offsets 0, 6, 12, 18 and 24, so data must hold at least 26
                // bytes.
                for (int g = 0; g < 30; g += 6)
                {
                    byte adr = data[g];
                    byte typshl = data[g + 1];
                    // Type 255 removes lines A0+1..26 of tome 2 (keys 512+m). It cancels queued
                    // tome-2 reads and writes in that range with codes 0xff, and the loop goes on
                    // with the next record.
                    if (typshl == 255)
                    {
                        for (byte m = (byte)(A0 + 1); m < 27; m++)
                        {
                            temp = (uint)(konst[0] + m);
                            DevCurrent.RemoveSizeOpisConf(temp);
                        }
                        i_str_text = 0;

                        lock (lockCommandList)
                        {
                            foreach (CommandSend task in listCommandSend)
                            {
                                if (task.KodSend == 1 || task.KodSend == 0x81)
                                {
                                    if (task.A0 > A0 && task.A0 < 27 && task.A1 == 2)
                                    {
                                        task.State = PH_DRV_STATE_CONF_SIZE.S_UNKNOWN; //закрываем ответы на чтение типа модуля!
                                        task.StateOwn = ZBUS_NOTICES_OWN.UNKNOWN;
                                        task.KodSend = 0xff;
                                        task.KodReceive = 0xff;
                                        task.KodWait = 0;
                                    }
                                }
                                i_str_text++;

                            }
                        }
                    }
                    else
                    {
                        // Count from GetKolOut for the type cast to UNITESTDEVICES; if that
                        // throws, 1 stays. brd and key_mod are taken fresh for each record.
                        type_temp = 1;
                        try
                        {
                            type_temp = GetString.GetKolOut((UNITESTDEVICES)typshl);
                            PelreVikMain.AddUserLogEntry(string.Format("ModifySizeConf_UNITEST_LC->число входов выходов для adr {0} typ {1} kol {2}",
                                adr, (UNITESTDEVICES)typshl, type_temp));
                        }
                        catch (Exception ex)
                        {
                            PelreVikMain.AddException(ex);
                        }
                        if (type_temp < 0) type_temp = 0;
                        brd = DevCurrent.SizeConfSizeCount();
                        List<uint> key_mod = new List<uint>();
                        if (type_temp > 0)
                        {

                            // Inputs go to tomes 4, 5, 6 (key konst[k]+adr, tome k+2, k from 2)
                            // and outputs to tomes 7, 8 and beyond (k from 5). For example adr 5
                            // with count 2 gives inputs 1029 and 1285 and, when allowed, outputs
                            // 1797 and 2053.
                            for (byte k = 2; k < 2 + type_temp; k++)
                            {
                                //вход
                                temp = (uint)(konst[k] + adr);
                                sizech = new SizeConf(PH_DRV_STATE_CONF_SIZE.S_WAIT, (byte)(k + 2), adr, 32, 0);
                                DevCurrent.ChangeSizeConf(temp, sizech);
                                key_mod.Add(temp);
                            }
                            //выход
                            for (byte k = 5; k < 5 + type_temp; k++)
                            {
                                // An output page is added only when ishasOutTyp allows output
                                // number k-4, that is 1 for tome 7 and 2 for tome 8.
                                if (GetString.ishasOutTyp(typshl, (byte)(k - 4)))
                                {
                                    temp = (uint)(konst[k] + adr);
                                    sizech = new SizeConf(PH_DRV_STATE_CONF_SIZE.S_WAIT, (byte)(k + 2), adr, 32, 0);
                                    DevCurrent.ChangeSizeConf(temp, sizech);
                                    key_mod.Add(temp);
                                }
                            }


                        }
                        // Queued reads are numbered after the page count taken before this
                        // record's pages were added. With 40 pages before and four keys, they get
                        // numbers 41..44, and a key without a page stops the queuing.
                        for (int k = 0; k < key_mod.Count; k++)
                        {
                            sizech = DevCurrent.GetOneSizeConf(key_mod[k]);
                            if (sizech == null)
                                break;
                            FormWaitCommand((byte)(k + 1 + brd), DevCurrent, false,
                                1, 0xb2, 255, sizech.A0, sizech.A1, null, ZBUS_NOTICES_OWN.WAIT_READ_DEVICE);
                        }
                        DevCurrent.StatOwn = ZBUS_NOTICES_OWN.WAIT_ALL_CONFSIZE;


                    }
                }
            }
        }
        #endregion
        #region ModifySizeConf_MAPT  statten mapt
        /// <summary>
        /// меняет полученную из файла конфигурации  на данные полученные при чтении конфигурации из модуля     
        /// </summary> 
        public void ModifySizeConf_MAPT(byte[] data)
        {
            uint[] konst = new uint[] { 512, 1024, 1280, 768 };
            uint temp;
            List<uint> key_mod;
            int brd;
            int kol = 0;
            try
            {
                brd = DevCurrent.SizeConfSizeCount();

                if (data != null)
                {
                    PelreVikMain.AddUserLogEntry(string.Format("МАПТ ModifySizeConf adr {0}  Count for {1} data {2}",
                    StaticFunction.getAddressText(DevCurrent.FullAdress), DevCurrent.SizeConfSizeCount(), StaticFunction.getDataText(data)));

                }
                else PelreVikMain.AddUserLogEntry(string.Format("МАПТ ModifySizeConf adr {0}  Count for{1}",
                 StaticFunction.getAddressText(DevCurrent.FullAdress), DevCurrent.SizeConfSizeCount()));

                SizeConf sizech;
                byte k_str_text = 14;
                byte beg_str_txt = 2;
                DevCurrent.Mod_Ver = 0;
                // Example: 18 bytes give key 514 (value 28) and keys 515..529 (value 20) in tome
                // 2; any other length gives keys 514..528.
                if (data.Length == 18)
                {
                    beg_str_txt = 3;
                    DevCurrent.Mod_Ver = 1;
                }
                key_mod = new List<uint>();
                PelreVikMain.AddUserLogEntry(string.Format("k_str_text {0} beg_str_txt {1}",
                    k_str_text, beg_str_txt));
                if (beg_str_txt == 3)
                {
                    sizech = new SizeConf(PH_DRV_STATE_CONF_SIZE.S_WAIT, 2, (byte)(beg_str_txt - 1), 28, 0);
                    temp = (uint)(konst[0] + (byte)(beg_str_txt - 1));
                    key_mod.Add(temp);
                    kol++;
                    DevCurrent.ChangeSizeConf(temp, sizech);
                }
                for (int j = 0; j <= k_str_text; j++)
                {
                    sizech = new SizeConf(PH_DRV_STATE_CONF_SIZE.S_WAIT, 2, (byte)(beg_str_txt + j), 20, 0);
                    temp = (uint)(konst[0] + (byte)(beg_str_txt + j));
                    key_mod.Add(temp);
                    kol++;
                    devCurrent.ChangeSizeConf(temp, sizech);

                }
                // An 18-byte page on a device other than FEM_STORY therefore yields 1 + 15 + 1 +
                // 24 + 8 = 49 pages.
                if (DevCurrent.Mod_Ver == 1 && DevCurrent.DevType != ZBUS.DEVICES.FEM_STORY)
                {
                    sizech = new SizeConf(PH_DRV_STATE_CONF_SIZE.S_WAIT, 3, (byte)(1), 32, 0);
                    temp = (uint)(konst[3] + 1);
                    key_mod.Add(temp);
                    kol++;
                    DevCurrent.ChangeSizeConf(temp, sizech);

                    PelreVikMain.AddUserLogEntry(string.Format("Add for MAPT key_temp {0} A1 {1} A0 {2} Data {3} ",
                           temp, sizech.A1, sizech.A0, StaticFunction.getDataText(sizech.Data)));

                }


                byte shlgr;
                if (DevCurrent.DevType != ZBUS.DEVICES.FEM_STORY)
                {

                    shlgr = 24;
                }
                else  
                {

                    shlgr = 8;
                }
                for (int j = 0; j < shlgr; j++)
                {
                    sizech = new SizeConf(PH_DRV_STATE_CONF_SIZE.S_WAIT, 4, (byte)(1 + j), 32, 0);
                    temp = (uint)(konst[1] + 1 + j);
                    key_mod.Add(temp);
                    
                    kol++;
                    DevCurrent.ChangeSizeConf(temp, sizech);
                    PelreVikMain.AddUserLogEntry(string.Format("Add for MAPT key_temp {0} A1 {1} A0 {2} Data {3} ",
                           temp, sizech.A1, sizech.A0, StaticFunction.getDataText(sizech.Data)));
                }

               

                shlgr = 8;
                for (int j = 0; j < shlgr; j++)
                {
                    sizech = new SizeConf(PH_DRV_STATE_CONF_SIZE.S_WAIT, 5, (byte)(j + 1), 32, 0);
                    temp = (uint)(konst[2] + 1 + j);
                    key_mod.Add(temp);
                    kol++;
                    DevCurrent.ChangeSizeConf(temp, sizech);
                    PelreVikMain.AddUserLogEntry(string.Format("Add for MAPT key_temp {0} A1 {1} A0 {2} Data {3} ",
                      temp, sizech.A1, sizech.A0, StaticFunction.getDataText(sizech.Data)));
                }
                //ожидающие команды
                for (int j = 0; j < key_mod.Count; j++)
                {
                    // Read numbers continue after the count taken before any page was added, and a
                    // missing page stops the loop.
                    sizech = DevCurrent.GetOneSizeConf(key_mod[j]);
                    if (sizech == null)
                        break;
                    FormWaitCommand((byte)(j + 1 + brd), DevCurrent, false,
                        1, 0xb2, 255, sizech.A0, sizech.A1, null, ZBUS_NOTICES_OWN.WAIT_READ_DEVICE);
                }
                DevCurrent.StatOwn = ZBUS_NOTICES_OWN.WAIT_ALL_CONFSIZE;

            }
            catch (Exception ex)
            {
                PelreVikMain.AddUserLogEntry(string.Format("{0}{1} ModifySizeConf (МАПТ)-> Ошибка", " _DRV_EXCEPTION_ ",
                     " _F:"));
                StringBuilder sb = new StringBuilder();
                sb.AppendFormat(" Дополнительно Метод {0}{3} Сообщение {1}  Источник {2} Стек {4}",
                    ex.TargetSite, ex.Message, ex.Source, ex.TargetSite.DeclaringType, ex.StackTrace);
                PelreVikMain.AddUserLogEntry(sb.ToString());
            }
        }
        #endregion

        #region команды
        /// <summary>
        /// формирование команды и постановка её в очередь
        /// </summary>
        public bool FormWaitCommand(BaseDevice dev, bool owner,  byte kod_s, byte kod_r, byte kod_w, byte A0, byte A1, byte[] data,
            ZBUS_NOTICES_OWN stateOwn)
        {
            // The short overloads never queue at the front. They use number 1 unless a number is
            // given and cansend true unless given, and all end in the full FormWaitCommand.
            return FormWaitCommand(1, dev, false,true, owner, kod_s, kod_r, kod_w, A0, A1, data, stateOwn);
        }
        public bool FormWaitCommand(BaseDevice dev,bool cansend, bool owner, byte kod_s, byte kod_r, byte kod_w, byte A0, byte A1, byte[] data,
            ZBUS_NOTICES_OWN stateOwn)
        {
            return FormWaitCommand(1, dev,false, cansend,owner, kod_s, kod_r, kod_w, A0, A1, data,stateOwn);
        }
        public bool FormWaitCommand(byte number,BaseDevice dev, bool owner,  byte kod_s, byte kod_r, byte kod_w, byte A0, byte A1, byte[] data,
            ZBUS_NOTICES_OWN stateOwn)
        {
            return FormWaitCommand(number, dev, false, true, owner, kod_s, kod_r, kod_w, A0, A1, data, stateOwn);
        }
        public bool FormWaitCommand(byte number, BaseDevice dev, bool cansend, bool owner, byte kod_s, byte kod_r, byte kod_w, byte A0, byte A1, byte[] data,
            ZBUS_NOTICES_OWN stateOwn)
        {
            return FormWaitCommand(number, dev, false, cansend, owner, kod_s, kod_r, kod_w, A0, A1, data, stateOwn);
        }
        /// <summary>
        /// Builds a CommandSend and puts it at the tail of the queue, or at the head when begin_do
        /// is true. A0 and A1 are set only if either is non-zero, and data only if it has bytes.
        /// Any exception is logged with dev's address and gives false.
        /// </summary>
        public bool FormWaitCommand(byte numberCommand, BaseDevice dev,bool begin_do,bool cansend, bool owner, byte kod_s, byte kod_r, byte kod_w, byte A0, byte A1, byte[] data,
            ZBUS_NOTICES_OWN stateOwn)
        {
            int counttemp;
            PH_DRV_STATE_CONF_SIZE state;
            CommandSend command;
            bool ret = false;
            int countR = 0;

            lock (lockCommandList)
            {
                counttemp= listCommandSend.Count;

            }
            state = opisCommand.State;
            try
            {
              
                // The initial state is the numeric value 3 when a reply code is expected, or when
                // the send code is 0x00 with reply 0xff; otherwise it is 5. For example reply 0xb2
                // gives 3, and send 1 with reply 0xff gives 5.
                state = (PH_DRV_STATE_CONF_SIZE)(kod_r != 0xff || (kod_r == 0xff && kod_s == 0x00) ? 3 : 5);
                command = new CommandSend(owner, state,kod_s, kod_r, kod_w, 0, 0);
                command.NumberInList = numberCommand;
                command.StateOwn = stateOwn;
                // KolByte is set to 0 here; SendWaitCommand puts Data into the frame only when
                // KolByte is non-zero.
                command.KolByte = 0;
                command.Send_adr = cansend;
                if (A0 != 0 || A1 != 0)
                {
                    command.A0 = A0;
                    command.A1 = A1;
                }
                if (data != null && data.Length > 0)
                {
                    command.Data = data;
                    PelreVikMain.AddUserLogEntry(string.Format("FormWaitCommand-> результат {0} исходный {1}  NumberInList {2}",
                        StaticFunction.getDataText(command.Data), StaticFunction.getDataText(data), command.NumberInList));
                }
                // An empty queue takes a plain Enqueue; otherwise GetString.AddInBeginQueue gets
                // the queue by ref so it can place the command first.
                if(begin_do)
                {
                    PelreVikMain.AddUserLogEntry("Добавляем в начало очереди ");
                    lock (lockCommandList)
                    {
                        if (listCommandSend.Count > 0)
                        {
                           
                            GetString.AddInBeginQueue(ref listCommandSend, command);
                        }
                        else
                        {
                            listCommandSend.Enqueue(command);
                        }
                    }
                }
                else
                {
                    lock (lockCommandList)
                    {
                        listCommandSend.Enqueue(command);
                        countR = listCommandSend.Count;
                    }
                    PelreVikMain.AddUserLogEntry(string.Format("FormWaitCommand->добавлено  KodSend {0:x} KodReceive {1:x}  A0 {2:x}  A1 {3:x} KodWait {4:x} в адрес {5}  State {6}  StateOwn {7} {8} всего {9} NumberInList {10}",
                        command.KodSend, command.KodReceive, command.A0, command.A1, command.KodWait,command.Send_adr,command.State,
                        command.StateOwn,  StaticFunction.getAddressText(dev.FullAdress),countR, command.NumberInList ));
                    
                }

            }
            catch (System.Exception)
            {
                PelreVikMain.AddUserLogEntry(string.Format("{0}{1}{2}{3:x}{4}FormWaitCommand неожиданная ощибка ", " %%",
                    " _ID:", " _ADR:",
                                dev.FullAdress,
                                " _F:"));

                return false;
            }
            return ret;
        }


        /// <summary>
        /// Only writes a log line, and only when kod_wait is not 0xFF; it changes no state.
        /// </summary>
        public void ClearStateCurrentOpisCommand(BaseDevice dev,PH_DRV_STATE_CONF_SIZE stat,  byte A0, byte A1, byte kod_wait, bool owner)
        {
            if (kod_wait != 0xFF)
            {

                PelreVikMain.AddUserLogEntry(string.Format("{0} {1}{2}{3:x}{4}ClearStateCurrentOpisCommand->___ЖДАЛИ РЕЗУЛЬТАТА  A1 {6} A0 {7} ждали выполнения команды  {7} результат {4}",
                       " %%", " _ID:", " _ADR:",
                        StaticFunction.getAddressText(dev.FullAdress), " _F:", stat, A1, A0, kod_wait));
            }
        }
        /// <summary>
        /// Closes the current command according to stat. S_UNKNOWN only stops a running timer, and
        /// S_WAIT and S_ERROR_ANSWER leave everything to SendWaitCommand. Every other state stops
        /// the timer and, when StateOwn is UNKNOWN, resets opisCommand to idle (S_UNKNOWN, codes
        /// 0xff, A0 and A1 0, Send_adr true). A command with a known StateOwn keeps its finished
        /// state, and no new command is taken until that state becomes S_UNKNOWN.
        /// </summary>
        public void ChangeStatusWaitCommand(BaseDevice dev, PH_DRV_STATE_CONF_SIZE stat, byte A0, byte A1, byte kod_wait)
        {
            ZBUS_NOTICES_OWN stateOwn;
            bool owner;
            bool cantimer;
            StringBuilder bulder;

            try
            {

                if (stat == PH_DRV_STATE_CONF_SIZE.S_UNKNOWN && WaitReceivCommandTimer.Enabled == true)
                {
                    
                    WaitReceivCommandTimer.Stop();

                    PelreVikMain.AddUserLogEntry(string.Format("{0}  {1}{2}{3:x}{4}ChangeStatusWaitCommand->освобождаю таймер для  a0 0x{5:x} a1 0x{6:x} send 0x{7:x} res 0x{8:x} wait 0x{9:x} own {10}",
                        " %%", " _ID:", " _ADR:",
                    StaticFunction.getAddressText(dev.FullAdress), " _F:", opisCommand.A0, opisCommand.A1,
                    opisCommand.KodSend, opisCommand.KodReceive, opisCommand.KodWait, opisCommand.StateOwn));


                }
                switch (stat)
                {
                    case PH_DRV_STATE_CONF_SIZE.S_UNKNOWN:  // полное заверщение
                        break;
                    case PH_DRV_STATE_CONF_SIZE.S_WAIT:    //повторное ожидание
                        break;
                    case PH_DRV_STATE_CONF_SIZE.S_ERROR_ANSWER:
                        break;
                    default://успешное завершение
                         
                        {
                            cantimer = false;
                            stateOwn=ZBUS_NOTICES_OWN.UNKNOWN ;
                            PH_DRV_STATE_CONF_SIZE st_temp = opisCommand.State;
                            stateOwn = opisCommand.StateOwn;
                        
                            owner = opisCommand.Owner;
                            
                            // The timer state is read before ClearStateCurrentOpisCommand, so the
                            // stop below happens only if the timer was running.
                            cantimer = WaitReceivCommandTimer.Enabled;
                             ClearStateCurrentOpisCommand(dev, stat, A0, A1, kod_wait, owner);
                             
                            if (cantimer == true)
                            {
                                WaitReceivCommandTimer.Stop();

                                PelreVikMain.AddUserLogEntry(string.Format("{7} {8}ChangeStatusWaitCommand->освобождаю таймер для {9}{0} a0 0x{1:x} a1 0x{2:x} send 0x{3:x} res 0x{4:x} wait 0x{5:x} own {6} stat {10}",
                                StaticFunction.getAddressText(dev.FullAdress), opisCommand.A0, opisCommand.A1,
                                opisCommand.KodSend, opisCommand.KodReceive, opisCommand.KodWait, opisCommand.StateOwn,
                                " %%", " _F:", " _ADR:", opisCommand.State));
                             

                            }
                            // обнуление флага ожидания операции
                            if (stateOwn == ZBUS_NOTICES_OWN.UNKNOWN)
                            {
                                
                                PelreVikMain.AddUserLogEntry(string.Format("{0}  {1}{2}{3:x}{4}ChangeStatusWaitCommand->сброс статуса отправки для  a0 0x{5:x} a1 0x{6:x} send 0x{7:x} res 0x{8:x} wait 0x{9:x}",
                                    " %%", " _ID:", " _ADR:",
                                StaticFunction.getAddressText(dev.FullAdress), " _F:", opisCommand.A0, opisCommand.A1,
                                opisCommand.KodSend, opisCommand.KodReceive, opisCommand.KodWait));
                                // The reset happens under lock(this), so SendWaitCommand's
                                // InitCopy, taken under the same lock, cannot interleave with it
                                // field by field.
                                lock (this)
                                {
                                    opisCommand.State = PH_DRV_STATE_CONF_SIZE.S_UNKNOWN; //закончили   

                                    opisCommand.A0 = 0;
                                    opisCommand.A1 = 0;
                                    opisCommand.KodSend = 0xff;
                                    opisCommand.KodReceive = 0xff;
                                    opisCommand.KodWait = 0xff;
                                    opisCommand.Owner = false;
                                    opisCommand.StateOwn = ZBUS_NOTICES_OWN.UNKNOWN;
                                    opisCommand.Send_adr = true;
                                    opisCommand.KolByte = 0;
                                }
                            }
                        }
                        break;

                }
            }
            catch (Exception ex)
            {
                bulder = new System.Text.StringBuilder();
                bulder.AppendFormat(" Дополнительно Метод {0}{3} Сообщение {1}  Источник {2} Стек {4}",
                    ex.TargetSite, ex.Message, ex.Source, ex.TargetSite.DeclaringType, ex.StackTrace);
                PelreVikMain.AddUserLogEntry(bulder.ToString());
            }

         }

        /// <summary>
        /// задание интервала таймера в зависимости от ожидаемого кода ответа
        /// </summary>
        /// <param name="KodReceive"></param>
        public void SelectTimeWait(byte KodReceive)
        {
            // Maps the expected reply code to a timeout in ms. 0x40, 0xc1, 0xc6, 0xcc and 0xe0
            // wait 60000, 0xb1 waits 90000, 0xbc 5000, 0xce 480000 and any other code 30000.
            // SendWaitCommand calls it before Start, and a restart from the timer handler keeps
            // the same value.
            switch (KodReceive)
            {
                case 0x40:
                    WaitReceivCommandTimer.Interval = 60000;
                    break;
                case 0xb1:
                    WaitReceivCommandTimer.Interval = 90000;
                    break;
                case 0xbc:
                    WaitReceivCommandTimer.Interval = 5000;
                    break;

                case 0xcE: //  ожидания завершения перезагрузки
                    WaitReceivCommandTimer.Interval = 480000;
                    break;
 
                case 0xc1:
                case 0xc6:
                case 0xcc:
                case 0xe0:
                    WaitReceivCommandTimer.Interval = 60000;
                    break;
                default:
                    WaitReceivCommandTimer.Interval = 30000;
                    break;

            }
        }
        /// <summary>
        /// отправляет команду в устройство (для com-команды), 
        /// задает новый таймер ожидания в соответствии с флагом ожидания операции в очереди (для com-команды)
        /// </summary>
        public void SendWaitCommand(BaseDevice dev)
        {

            // Sends at most one command per call. It first discards dead heads, then either takes
            // the head when the current command is idle (S_UNKNOWN) or resends the current one
            // after S_ERROR_ANSWER. Nothing goes out while the parent's outgoing queue holds more
            // than 20 frames, and a head not taken then stays queued for a later call.
            byte[] data = null;
            PH_DRV_STATE_CONF_SIZE st = PH_DRV_STATE_CONF_SIZE.S_WAIT;
            byte kod_r = 0, kod_s = 0, A0 = 0, A1 = 0, kod_wait = 0;
            bool can_send = false;
            bool send_adr = true;
            CommandSend newCommand = null;
            can_send = false;
            try
            {
                // devLst must hold an entry at currentDeviceInList; otherwise the indexer throws
                // and the catch ends the call without sending.
                GetString.isAdapterType(devLst[currentDeviceInList].DevType);
                int ret = -1;
                lock (lockCommandList)
                {
                    ret = listCommandSend.Count;  
                    st = opisCommand.State;

                    if (ret > 0)
                    {
                        newCommand = listCommandSend.Peek();
                    }
                    //очистка команд потерявших актуальность
                    int num = 0;
                    // Dead heads have both codes at 0xff, as the cancelling code in
                    // ModifySizeConf_Adp, ModifySizeConf_LC and ModifySizeConf_UNITEST_LC leaves
                    // them. They are dropped only while another command follows, so the last entry
                    // is never removed here. After every 30 drops the thread sleeps 1 ms while
                    // still holding lockCommandList.
                    while (ret > 1 && newCommand.KodSend == 0xff && newCommand.KodReceive == 0xff)
                    {
                        listCommandSend.Dequeue();
                        ret = listCommandSend.Count;
                        newCommand = listCommandSend.Peek();
                        num++;
                        if(num==30)
                        {
                            num = 0;
                            Thread.Sleep(1);
                        } 
                    }

                }
                st = opisCommand.State;
                // The state is read again after the lock; only an idle current command lets the
                // head be taken.
                if (st == PH_DRV_STATE_CONF_SIZE.S_UNKNOWN && ret > 0 && newCommand != null)
                {
                    can_send = true;
                    kod_r = newCommand.KodReceive;
                    kod_s = newCommand.KodSend;
                    kod_wait = newCommand.KodWait;
                    A1 = newCommand.A1;
                    A0 = newCommand.A0;
                    send_adr = newCommand.Send_adr;
                    PelreVikMain.AddUserLogEntry(string.Format("{0}  {1}{2}{3:x}{4} a1 {7:x} a0 {8:x} SendWaitCommand-> newCommand  код  Send 0x{5:x} Received  0x{6:x}",
                          " %%", " _ID:", " _ADR:", 
                        StaticFunction.getAddressText(dev.FullAdress), " _F:",
                          newCommand.KodSend, newCommand.KodReceive, newCommand.A1, newCommand.A0));


                } 
                // S_ERROR_ANSWER resends the current command's own codes and registers, and its
                // state goes straight back to S_WAIT.
                if (st == PH_DRV_STATE_CONF_SIZE.S_ERROR_ANSWER)
                {
                    can_send = true;
                    kod_r = opisCommand.KodReceive;
                    kod_s = opisCommand.KodSend;
                    kod_wait = opisCommand.KodWait;
                    A1 = opisCommand.A1;
                    A0 = opisCommand.A0;
                    send_adr = opisCommand.Send_adr;
                    opisCommand.State = PH_DRV_STATE_CONF_SIZE.S_WAIT;
                    newCommand = null;
                    PelreVikMain.AddUserLogEntry(string.Format(
                        "SendWaitCommand->__S_ERROR_ANSWER___ Adress {0:x} Type {1} состояние команды {2} A1 {3:x} A0 {4:x} kod_r {5:x} kod_s {6:x} kod_wait {7:x}  ",
                        dev.FullAdress, dev.DevType, st, A1, A0, kod_r, kod_s, kod_wait));


                }
                if (can_send)
                {
                    // Throttle: more than 20 frames waiting in the parent's queue cancels this
                    // call's send.
                    lock (parent.lockerInQueue)
                    {
                        if (parent.inQueueCorrected.Count > 20)
                        {
                            can_send = false;
                        }
                    }
                }

                //если команда найдена 
                if (can_send)
                {
                    if (newCommand != null)
                    {
                        //если команда не была отправлена или это подтверждение приема 0х81
                        if (newCommand.State != PH_DRV_STATE_CONF_SIZE.S_SUCCESS || newCommand.KodSend == 0x81)
                        {

                            // Entries not marked S_SUCCESS, and any 0x81 entry whatever its state,
                            // are copied into the current command with InitCopy under lock(this).
                            // With no expected reply (0xff) the current command becomes S_SUCCESS
                            // at once; otherwise it waits in S_WAIT.
                            lock (this)
                            {
                                //переносим свойства новой команды в текущую
                                opisCommand.InitCopy(newCommand);
                                A0 = opisCommand.A0;
                                A1 = opisCommand.A1;
                                send_adr = opisCommand.Send_adr;
                                //не ждем ответа
                                if (newCommand.KodReceive == 0xff)
                                {
                                    opisCommand.State = PH_DRV_STATE_CONF_SIZE.S_SUCCESS;

                                }
                                //команда задана,  переход к ожиданию ответа
                                else
                                {
                                    opisCommand.State = PH_DRV_STATE_CONF_SIZE.S_WAIT;
                                }
                            }
                            //если таймер для предыдущего ожидания запущен останавливаем 

                            if (WaitReceivCommandTimer.Enabled) { WaitReceivCommandTimer.Stop(); }
                            //берем данные для команды 
                            data = null;
                            // Data goes into the frame only for a non-zero KolByte.
                            if (newCommand.KolByte != 0)
                            {
                                data = new byte[newCommand.KolByte];
                                data = newCommand.Data;
                                PelreVikMain.AddUserLogEntry(
                                    string.Format("SendWaitCommand->параметры {0} A1 {1} A0 {2}", StaticFunction.getDataText(data), A1, A0));

                            }

                            //если ожидается ответ переходим к режиму ожидания
                            if (newCommand.KodReceive != 0xff || newCommand.KodSend != 0xff)
                            {
                                // A known StateOwn on the new command replaces statOwnbaseAction;
                                // both branches below assign it the same way.
                                if (newCommand.StateOwn != ZBUS_NOTICES_OWN.UNKNOWN)
                                {
                                    if (statOwnbaseAction != newCommand.StateOwn)
                                    {
                                        PelreVikMain.AddUserLogEntry(string.Format(
                                "SendWaitCommand->сменили {0} на соответствующий для новой команды {1}", statOwnbaseAction, newCommand.StateOwn));
                                    }
                                    if (newCommand.KodSend == 0x01 || newCommand.KodSend == 0x81
                                        || newCommand.KodSend == 0x10 || newCommand.KodSend == 0x08)
                                    {

                                        statOwnbaseAction = newCommand.StateOwn;

                                    }
                                    else
                                    {
                                        statOwnbaseAction = newCommand.StateOwn;
                                    }

                                }
                                // The interval is picked from the expected reply before the timer
                                // is started further down.
                                SelectTimeWait(newCommand.KodReceive);
                            }
                            // A real send code builds a frame. Writes advance the status panel by
                            // NumberInList, and under WRITE_CONFIG_AND_VERIFI only 0x81 commands
                            // do. The timer starts before the frame is queued, so a reply handled
                            // right after queuing finds it running and can stop it.
                            if (newCommand.KodSend != 0xff)
                            {
                                PelreVikMain.AddUserLogEntry(string.Format("{0}  {1}{2:x}{3} a1 {6:x} a0 {7:x} SendWaitCommand-> Добавляем в очередь отправки  код  Send 0x{4:x} Received  0x{5:x} Own {8}",
                                     " %%", " _ADR:",
                                    StaticFunction.getAddressText(dev.FullAdress), " _F:",
                                    newCommand.KodSend, newCommand.KodReceive, newCommand.A1, newCommand.A0,newCommand.StateOwn));

                                /*подсчет счетчик входящих сообщений при записи */
                                if (command == SELECTED_ACTION.WRITE_CONFIG ||                                      
                                    (command == SELECTED_ACTION.WRITE_CONFIG_AND_VERIFI && newCommand.KodSend == 0x81))
                                {

                                    parent.InStatusPanel(this, newCommand.NumberInList);

                                }
                                //ожидается ответ- запускаем таймер 
                                if (newCommand.KodReceive != 255)
                                {
                                    WaitReceivCommandTimer.Start();
                                }

                                // Send_adr chooses an addressed frame (FormCommandCOM with A0 and
                                // A1) or a zone frame for zone 0 (FormMessageCOMZone).
                                if (send_adr)
                                {
                                    FormCommandCOM(dev, (ZBUS_COMMANDS)newCommand.KodSend, A0, A1, data);
                                }
                                else
                                {
                                    FormMessageCOMZone(newCommand.Owner, (ZBUS_COMMANDS)newCommand.KodSend, 0, data);
                                }
                            }
                            //ожидается сообщение- запускаем таймер 
                            else if (newCommand.KodReceive == 204)
                            {
                                // With send code 0xff, an awaited code 204 (0xCC), or any other
                                // non-zero reply code below, only starts the timer; no frame is
                                // sent.
                                WaitReceivCommandTimer.Start();
                                PelreVikMain.AddUserLogEntry(string.Format("SendWaitCommand->_____таймер запущен на ожидание 0xсс"));

                            }
                            else if (newCommand.KodReceive != 0)
                            {

                                WaitReceivCommandTimer.Start();
                                PelreVikMain.AddUserLogEntry(string.Format("SendWaitCommand->_____таймер запущен на ожидание {0:x}", newCommand.KodReceive));

                            }



                        }
                        else
                        {
                            PelreVikMain.AddUserLogEntry(string.Format("{0}  {1}{2}{3:x}{4} a1 {7:x} a0 {8:x} SendWaitCommand-> del not send  код  Send 0x{5:x} Received  0x{6:x}",
                                    " %%", " _ID:", " _ADR:",
                     StaticFunction.getAddressText(dev.FullAdress), " _F:",
                     newCommand.KodSend, newCommand.KodReceive, newCommand.A1, newCommand.A0));
                        }
                        // The head is removed on every path that got here, including an entry
                        // skipped as already done.
                        lock (lockCommandList)
                        {
                            if (listCommandSend.Count > 0)
                            {
                                listCommandSend.Dequeue();
                            }
                        }


                    }
                    //обработка статуса ошибки отправки и повторная отправка
                    else if ( st == PH_DRV_STATE_CONF_SIZE.S_ERROR_ANSWER && kod_s != 0xff)
                        {
                        // Resend after an error answer, using the current command's own send code
                        // and registers.
                        PelreVikMain.AddUserLogEntry(string.Format("{0} {1}{2}{3:x}{4}SendWaitCommand-> Добавляем в очередь отправки повторно код 0x{5:x}",
                           " %%", " _ID:", " _ADR:",
                       StaticFunction.getAddressText(dev.FullAdress), " _F:",
                       opisCommand.KodSend));
                        if (send_adr)
                        {
                            FormCommandCOM(dev, (ZBUS_COMMANDS)opisCommand.KodSend, A0, A1, data);
                        }
                        else
                        {
                            FormMessageCOMZone(opisCommand.Owner, (ZBUS_COMMANDS)opisCommand.KodSend, 0, data);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                StringBuilder bulder = new StringBuilder();
                bulder.AppendFormat(" Дополнительно Метод {0}{3} Сообщение {1}  Источник {2} Стек {4}",
                    ex.TargetSite, ex.Message, ex.Source, ex.TargetSite.DeclaringType, ex.StackTrace);
                PelreVikMain.AddUserLogEntry(bulder.ToString());
            }
        }

        /// <summary>
        /// взять из текущей команды параметры для формирования ответов и ожиданий 
        /// </summary>
        /// <param name="A0"></param>
        /// <param name="A1"></param>
        /// <param name="stat"></param>
        /// <param name="kod_r"></param>
        /// <param name="kod_s"></param>
        /// <param name="kod_wait"></param>
        public void GetOpisCommandParam(ref byte A0, ref byte A1, out PH_DRV_STATE_CONF_SIZE stat, out byte kod_r, out byte kod_s, out byte kod_wait)
        {

            // Reads the current command without locking. The out parameters come in the order
            // state, reply code, send code, wait code, so callers must match them by position, not
            // by the names they give their variables.
            stat = opisCommand.State;
            kod_r = opisCommand.KodReceive;
            kod_s = opisCommand.KodSend;
            kod_wait = opisCommand.KodWait;
            A1 = opisCommand.A1;
            A0 = opisCommand.A0;

        }
        /// <summary>
        /// обработать состояние текущей команды и отправить следующую команду из очереди
        /// </summary>
        public void NewCommandCanOrNotCanSend(BaseDevice dev)
        {
            // Order matters: ChangeStatusWaitCommand first idles a finished command, and only then
            // does SendWaitCommand see S_UNKNOWN and take the next queued one. SendWaitCommand
            // alone after a reply would find the command still S_SUCCESS and send nothing new.
            PH_DRV_STATE_CONF_SIZE stat;
            byte kod_wait = 0;
            int temp = 0;
            byte kod_r, kod_s, A1 = (byte)temp, A0 = (byte)temp;

            try
            {
                GetOpisCommandParam(ref A0, ref A1, out stat, out kod_r, out kod_s, out kod_wait);

                // The zeros passed for A0 and A1 reach only the log in
                // ClearStateCurrentOpisCommand.
                ChangeStatusWaitCommand(dev, stat, 0, 0, kod_wait);

                SendWaitCommand(dev);
            }
            catch (Exception ex)
            {
                PelreVikMain.AddUserLogEntry(string.Format("{0}{1} NewCommandCanOrNotCanSend-> Ошибка",
                                    " _DRV_EXCEPTION_ ", " _F:"));
                StringBuilder bulder = new StringBuilder();
                bulder.AppendFormat(" Дополнительно Метод {0}{3} Сообщение {1}  Источник {2} Стек {4}",
                    ex.TargetSite, ex.Message, ex.Source, ex.TargetSite.DeclaringType, ex.StackTrace);
                PelreVikMain.AddUserLogEntry(bulder.ToString());

            }
        }


        public void FormCommandCOM(BaseDevice devC, ZBUS_COMMANDS mes, byte A0, byte A1, byte[] data)
        {
            // Builds an addressed frame and queues it on the parent. Byte 0 is 0x01 and byte 1 the
            // command code. Bytes 2..9 are the address fields of (address << 16) + A1*256 + A0,
            // with the first two overwritten by A0 and A1. Any data follows from byte 10, and the
            // device address is first corrected for the device the port is linked to.
            bool can_send = true;
            byte[] tempadr;
            byte[] message = null;
            ulong temp_ulong;
            ulong correctAdr = devC.FullAdress;
            bool hasAdapt = false;
            byte adapterAdres = 0;
            // When the link device is not an adapter, or is an adapter above 0xff, the address is
            // recalculated by CorrAddresIfNotMainInFile. A Po-type link device leaves it as it is.
            if (parent.DeviceLinkToCom != null &&
                (!GetString.isAdapterType(parent.DeviceLinkToCom.DevType) ||
                (GetString.isAdapterType(parent.DeviceLinkToCom.DevType) 
                && parent.DeviceLinkToCom.FullAdress> 0xff)))
            {
                if (!GetString.isPoType(parent.DeviceLinkToCom.DevType))
                {
                    temp_ulong = correctAdr;
                    correctAdr = GetString.CorrAddresIfNotMainInFile(parent.DeviceLinkToCom.FullAdress,
                        correctAdr, true);
                    
                    PelreVikMain.AddUserLogEntry(string.Format(
                          "подключение не к адаптеру пересчет адрес из {0:x} в {1:x} базовый {2:x}",
                          temp_ulong, correctAdr, parent.DeviceLinkToCom.FullAdress));
                   
                }
            }
            //подключение к адаптеру
            else if (parent.DeviceLinkToCom != null && GetString.isAdapterType(parent.DeviceLinkToCom.DevType))
            {
                // When the link is an adapter at 0xff or below, its low byte is the adapter
                // address. An adapter target with that very address goes uncorrected; any other
                // target goes through CorrAddresIfAdapterExist. With no link device at all, the
                // address is used as it is.
                temp_ulong = correctAdr;
                //адаптер, к которому подключились
                adapterAdres = (byte)(parent.DeviceLinkToCom.FullAdress % 256);

                
                hasAdapt = false;
                //если я сам адаптер  
                if ((GetString.isAdapterType(devC.DevType)) && devC.FullAdress == adapterAdres)
                {
                    hasAdapt = true;
                }
                else
                {
                    correctAdr = GetString.CorrAddresIfAdapterExist(adapterAdres,
                           correctAdr, hasAdapt, true);
                }
                PelreVikMain.AddUserLogEntry(string.Format("подключение  к адаптеру"
                    + " пересчет адрес из {0:x} в {1:x} базовый {2:x} {3}, AdapterAdres {4} device  {5:x} {6}, isad {7}", temp_ulong,
                   correctAdr, parent.DeviceLinkToCom.FullAdress, parent.DeviceLinkToCom.DevType, adapterAdres,
                   devC.FullAdress, devC.DevType, hasAdapt));
            }

            temp_ulong = correctAdr;

            // Example: a corrected address 0x0512 with A1 0x03 and A0 0x01 gives 0x05120301 before
            // it is split into fields.
            temp_ulong = (temp_ulong << 16) + (ulong)(A1 << 8) + A0;
            if (data != null)
            {
                message = new Byte[10 + data.Length];
            }
            else
            {
                message = new Byte[10];
            }

            message[0] = 0x01; //тип команды
            message[1] = (byte)mes; //код команды
            tempadr = StaticFunction.getAddressFields(temp_ulong);

            tempadr[0] = A0; //регистр А0
            tempadr[1] = A1; //регистр А1
            Array.Copy(tempadr, 0, message, 2, 8);
            if (data != null)
            {
                Array.Copy(data, 0, message, 10, data.Length);
            }
            if (can_send)
                if (message != null)
                {
                    StringBuilder builderComSend = new StringBuilder("");
                    builderComSend.AppendFormat("{1}{2}FormCommandCOM->  {3}{0} {4}",
                    parent.Port, " _DRV_INF_ ", " _F:", " _COM:", StaticFunction.getDataText(message));
                    PelreVikMain.AddUserLogEntry(builderComSend.ToString());

                    // Frames go to the parent's inQueueCorrected under lockerInQueue, the same
                    // lock SendWaitCommand takes to count them.
                    lock (parent.lockerInQueue)
                    {
                        parent.inQueueCorrected.Enqueue(message);
                       
                    }

                }
        }
        /// <summary>
        /// формирует сообщение по зоне для отправки в ком-порт
        /// </summary>
        public void FormMessageCOMZone(bool owner, ZBUS_COMMANDS mes, byte zone, byte[] data)
        {
            // Builds a zone frame. Byte 0 is 0x02, byte 1 the command, bytes 2 and 3 zero, byte 4
            // the zone, and bytes 5..9 stay zero.
            bool can_send = true;
            byte[] message = null;
            message = null;
            // CMD_CFG_MASK, CMD_RST_RESET and CMD_RST_FIRE always build 10 bytes and ignore data;
            // every other command appends data from byte 10.
            switch (mes)
            {
                case ZBUS_COMMANDS.CMD_CFG_MASK://команда без данных только адрес запроса
                    message = new Byte[10];
                    message[1] = (byte)mes; //код команды
                    message[0] = 0x02; //тип команды протокола 
                    message[2] = 0;
                    message[3] = 0;
                    message[4] = zone;
                    break;
                case ZBUS_COMMANDS.CMD_RST_RESET://команда reset без данных только адрес запроса
                    message = new Byte[10];
                    message[1] = (byte)mes; //код команды
                    message[0] = 0x02; //тип команды протокола 
                    message[2] = 0;
                    message[3] = 0;
                    message[4] = zone;
                    break;
                case ZBUS_COMMANDS.CMD_RST_FIRE://команда reset без данных только адрес запроса
                    message = new Byte[10];
                    message[1] = (byte)mes; //код команды
                    message[0] = 0x02; //тип команды протокола 
                    message[2] = 0;
                    message[3] = 0;
                    message[4] = zone;
                    break;
                default://команды с параметрами
                    if (data != null)
                    {
                        message = new Byte[10 + data.Length];
                    }
                    else
                    {
                        message = new Byte[10];
                    }
                    message[0] = 0x02; //тип команды протокола 
                    message[1] = (byte)mes; //код команды
                    message[2] = 0;
                    message[3] = 0;
                    message[4] = zone;
                    if (data != null)
                    {
                        Array.Copy(data, 0, message, 10, data.Length);
                    }
                    break;
            }
            if (can_send)
                if (message != null)
                {
                    PelreVikMain.AddUserLogEntry(string.Format("{3}FormMessageCOMZONE-> {4}{0}, {5}{1} {6}{2} {7}{8} {9}",
                        zone, mes, " _COM_S_ ", " _F:", " _COM:",
                        " _ZK:", " _K:", " _L_PARAM:", message.Length, StaticFunction.getDataText(message)));

                    // Queued under lockerInQueue like the addressed frames, so both kinds share
                    // the same order and the same throttle count.
                    lock (parent.lockerInQueue)
                    {
                        parent.inQueueCorrected.Enqueue(message);
                    }
                }
        }
        #endregion
        #region полученные данные
        /// <summary>
        /// получение результата выполнения команды
        /// </summary>
        /// <param name="kod"></param>
        /// <param name="A0"></param>
        /// <param name="A1"></param>
        /// <param name="data"></param>
        public void OpisCommandReceived(ZBUS_NOTICES kod, byte A0, byte A1, byte[] data)
        {
            // Marks the current command S_SUCCESS only when it waits and the notice code, A1 and
            // A0 all match; for example a 0xb2 notice for A1 4, A0 7 completes a read queued with
            // those values. A MF_CONNECTION_LOST notice with A0 and A1 both 0 always faults the
            // command, even one just completed. The timer is left running; ChangeStatusWaitCommand
            // stops it.
            bool ret;
            try
            {
                ret = false;

                lock (this)
                {
                    if (opisCommand != null && opisCommand.KodReceive == (byte)kod && opisCommand.State == PH_DRV_STATE_CONF_SIZE.S_WAIT &&
                        A1 == opisCommand.A1 && A0 == opisCommand.A0)
                    {
                        opisCommand.State = PH_DRV_STATE_CONF_SIZE.S_SUCCESS;//завершено 
                    }
                    PelreVikMain.AddUserLogEntry(string.Format("OpisCommandReceived opisCommand KodSend {0:x} KodReceive {1:x} KodWait {2:x} stateOwn {3} A1 {7} A0 {8} state {9} параметры A1 {4} A0 {5}, kod {6} task.statOwn {10}",
                            opisCommand.KodSend, opisCommand.KodReceive, opisCommand.KodWait, opisCommand.StateOwn, A1, A0, kod,
                            opisCommand.A1, opisCommand.A0, opisCommand.State,statOwnbaseAction));
                    if (A1 == 0 && A0 == 0 && kod == ZBUS_NOTICES.MF_CONNECTION_LOST)
                    {
                        if (!ret)
                        {
                            opisCommand.State = PH_DRV_STATE_CONF_SIZE.S_FAULT;
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                StringBuilder bulder = new StringBuilder();
                bulder.AppendFormat("{0}{1}OpisCommandReceived(ADP)->  Исключение!!!!!!", " _DRV_EXCEPTION_ ", " _F:");
                bulder.AppendFormat(" Дополнительно Метод {0}{3} Сообщение {1}  Источник {2} Стек {4}",
                    ex.TargetSite, ex.Message, ex.Source, ex.TargetSite.DeclaringType, ex.StackTrace);
                PelreVikMain.AddUserLogEntry(bulder.ToString());
            }
        }
        #endregion
        #region для подчиненного устройства

        public bool AddNewDeviceInList(BaseDevice parentDev, bool doAdd)
        {
            // Compares the children named in the current device's stored configuration with those
            // in the tree. FormNewDevice reads the child addresses, and the new devices, in the
            // layout that fits the device kind. New devices go to the tree through a temporary
            // read task. Addresses that parent.GetAllChildrnAdresNotExistInLst returns become
            // NOT_EXIST, or READED_ERROR when the current device was read with errors, and with
            // doAdd they join devLst.
            bool ret = false;
            bool isAdapter = false;

            List<ulong> NewLstAdr = null;
            List<ulong> OldLstAdr = null;
            List<BaseDevice> DevNew = new List<BaseDevice>();
            BaseDevice dev = null;
            // Children of a panel or router have full address parent*256 + n; for example parent
            // 0x12 gives 0x1200 + n. Adapters pass base 0 instead.
            ulong temp_0 = parentDev.FullAdress * 256;
            bool isChildrnFile = false;

            try
            {
                if (DevCurrent != null)
                {
                    // Adapters read tome 2: a MODBUS_ADAPTER_RO reads two pages as a type table,
                    // and other adapters read five pages in the UART layout (flag 3).
                    if (GetString.isAdapterType(DevCurrent.DevType))
                    {
                        if (DevCurrent.DevType == ZBUS.DEVICES.MODBUS_ADAPTER_RO)
                        {
                            NewLstAdr = FormNewDevice(1, 0, 2, 2, doAdd, DevNew);
                            isAdapter = true;
                        }
                        else
                        {
                            NewLstAdr = (FormNewDevice(3, 0, 2, 5, doAdd, DevNew));
                            isAdapter = true;
                        }

                        // A top-level adapter (address below 256) later looks up its old children
                        // from address 0, with the extra true argument.
                        if (DevCurrent.FullAdress < 256)
                            isChildrnFile = true;
                    }

                    else if (GetString.isPoType(DevCurrent.DevType))
                    {
                        if (DevCurrent.DevType == ZBUS.DEVICES.PH_PANEL || DevCurrent.DevType == ZBUS.DEVICES.PHE_PANEL)
                        {
                            // A panel whose low address byte is above 30 builds no list, so
                            // NewLstAdr stays null. Instead it looks up the tree devices for that
                            // low byte and for the byte 30 lower, and compares their children.
                            if (parentDev.FullAdress % 256 > 30)
                            {
                                BaseDevice devPae1 = parent.FindTagInTree(parentDev.FullAdress % 256 - 30, false, DevCurrent.DevType);
                                BaseDevice devPae2 = parent.FindTagInTree(parentDev.FullAdress % 256, false, DevCurrent.DevType);
                                if (devPae1 != null && devPae2 != null)
                                {
                                    CompareOsnRezChildrn(devPae1, devPae2);
                                }
                            }
                            else
                            {
                                NewLstAdr = FormNewDevice(1, temp_0, 4, 2, doAdd, DevNew);
                            }

                        }
                        // E and C panels read 30 pages of 3-byte records from tome 4; routers
                        // below read one type-table page from tome 4.
                        if (DevCurrent.DevType == ZBUS.DEVICES.PH_E_PANEL || DevCurrent.DevType == ZBUS.DEVICES.PHE_E_PANEL)
                        {
                            NewLstAdr = FormNewDevice(2, temp_0, 4, 30, doAdd, DevNew);
                        }
                        if (DevCurrent.DevType == ZBUS.DEVICES.PH_C_PANEL || DevCurrent.DevType == ZBUS.DEVICES.PHE_C_PANEL)
                        {
                            NewLstAdr = FormNewDevice(2, temp_0, 4, 30, doAdd, DevNew);
                        }
                        isAdapter = true;



                    }
                    else if (GetString.isCuType(DevCurrent.DevType))
                    {
                        if (DevCurrent.DevType == ZBUS.DEVICES.PH_ROUTER)
                        {
                            NewLstAdr = FormNewDevice(1, temp_0, 4, 1, doAdd, DevNew);
                        }
                        if (DevCurrent.DevType == ZBUS.DEVICES.PH_E_ROUTER)
                        {
                            NewLstAdr = FormNewDevice(1, temp_0, 4, 1, doAdd, DevNew);
                        }
                        isAdapter = true;
                    }

                    if (isAdapter)
                    {
                        // Each new device goes to the tree through a separate BaseAction
                        // (READ_CONFIG_SELECTED_OBJECT) whose current device is set to it.
                        if (DevNew.Count > 0)
                        {
                            BaseAction task = new BaseAction(SELECTED_ACTION.READ_CONFIG_SELECTED_OBJECT);
                            foreach (BaseDevice dev_1 in DevNew)
                            {
                                task.SetDevCurrent(dev_1);
                                task.ModifyCurrent = true;
                                
                                Parent.ModifiTreeNode(Parent.UiContext, task, dev_1);
                            }

                        }
                        // Old children are looked up under the parent's address, or under 0 for a
                        // top-level adapter, against the new address list.
                        if (!isChildrnFile)
                        {
                            OldLstAdr = parent.GetAllChildrnAdresNotExistInLst(parentDev.FullAdress, NewLstAdr);
                        }
                        else
                        {
                            OldLstAdr = parent.GetAllChildrnAdresNotExistInLst(0, NewLstAdr, true);
                        }

                        if (OldLstAdr != null && OldLstAdr.Count > 0)
                        {
                            for (int j = 0; j < OldLstAdr.Count; j++)
                            {
                                dev = parent.FindTagInTree(OldLstAdr[j], false, ZBUS.DEVICES.UNKNOWN, true);
                                if (dev != null)
                                {
                                    lock (dev)
                                    {
                                        //состояние "прочитано с ошибкой" не меняем
                                        if (DevCurrent.StatProg != StateProg.READED_ERROR)
                                        {
                                            dev.StatProg = StateProg.NOT_EXIST;
                                        }
                                        else
                                        {
                                            dev.StatProg = StateProg.READED_ERROR;
                                        }
                                        if (doAdd)
                                        {
                                            devLst.Add(dev);
                                        }
                                        parent.ModifiTreeNode(parent.UiContext, this, dev);

                                    }
                                }
                            }
                        }
                        // The summary line lists the new addresses first and then the old ones.
                        StringBuilder builder = new StringBuilder("AddNewDeviceInList-> после чтения  списка подчиненных устройств для ");
                        builder.AppendFormat(" {0:x} {1} получили адреса: [", parentDev.FullAdress, parentDev.DevType);
                        if (NewLstAdr != null)
                        {
                            for (int j = 0; j < NewLstAdr.Count; j++)
                            {
                                builder.AppendFormat(" {0:x},", NewLstAdr[j]);

                            }
                        }
                        builder.AppendFormat("] а из файла также были получены получены :");
                        if (OldLstAdr != null)
                        {
                            for (int j = 0; j < OldLstAdr.Count; j++)
                            {
                                builder.AppendFormat(" {0:x}  StateProg {1},", OldLstAdr[j], dev.StatProg);

                            }
                        }
                        PelreVikMain.AddUserLogEntry(builder.ToString());


                    }

                }
                else
                {
                    PelreVikMain.AddUserLogEntry(string.Format("{0} AddNewDeviceInList=>DevCurrent==null", "_DRV_WARNING_ "));
                }


            }
            catch (Exception ex)
            {
                PelreVikMain.AddException(ex);
            }
            return ret;
        }


        /// <summary>
        /// сравниваем подчиенных устройств основного и резервного пультов, должны быть идентичны
        /// </summary>
        /// <param name="osn"></param>
        /// <param name="rez"></param>
        /// <returns></returns>
        public bool CompareOsnRezChildrn(BaseDevice osn, BaseDevice rez)
        {
            // Gives true when both panels have the same Po type and their child lists are both
            // empty or match per GetString.CompareBaseDeviceLst. Different types, a type that is
            // not Po, or different child counts give false.
            bool ret = true;
            if (osn.DevType != rez.DevType)
            {
                ret = false;
                goto LO;
            }
            if (!GetString.isPoType(osn.DevType))
            {
                ret = false;
                goto LO;
            }
            List<ChildrnDeviceFind> lstOsn = osn.GetChildrnList(false);
            List<ChildrnDeviceFind> lstRez = rez.GetChildrnList(false);
            if (lstOsn.Count == 0 && lstRez.Count == 0)
                goto LO;
            if (lstOsn.Count != lstRez.Count)
            {
                ret = false;
                goto LO;
            }
            ret = GetString.CompareBaseDeviceLst(lstOsn, lstRez);
 

        LO: return ret;

        }


        /// <summary>
        /// формирует массив адресов подчиненных устройств на основе конфигурационного файла
        /// </summary>
        /// <param name="flag">1-таблица типов по адресам, 2- записи по 3 байта, 3-адаптер</param>
        /// <param name="adr">полный адрес программируемого устройства</param>
        /// <param name="nTom">том программируемого устройства</param>
        /// <param name="KolSize">число блоков</param>
        /// <param name="doAdd">добавлять устройства в список</param>
        /// <param name="DevNew">список новых устройств</param>
        /// <returns>возвращает список адресов устройств читаемых из файла конфигурации для дальнейшего сравнения с реальной</returns>
        private List<ulong> FormNewDevice(int flag, ulong adr, byte nTom, int KolSize, bool doAdd, List<BaseDevice> DevNew)
        {
            // Reads KolSize pages from tome nTom (keys nTom*256 + 1 + i) of the current device and
            // turns each described child into an address in the returned list. DevNew is cleared
            // first and collects the devices AddChildrDeviceInLst hands back. Missing pages are
            // skipped, and an exception is logged and the partial list returned.
            List<ulong> lstAdrNew = new List<ulong>();
            DevNew.Clear();
            BaseDevice dev = null;
            SizeConf sizech = null;

            bool isexcape = false;
            try
            {
                // Flag 1, type table: byte j of page i is the type of the child at adr + j + 32*i,
                // and byte 0 of the first page is skipped. With adr 0x1200, page 0 byte 3 is child
                // 0x1203 and page 1 byte 0 is 0x1220.
                if (flag == 1)
                {

                    for (uint i = 0; i < KolSize; i++)
                    {
                        uint key = (uint)(nTom * 256) + 1 + i;

                        sizech = DevCurrent.GetOneSizeConf(key);
                        if (sizech != null)
                        {
                            for (int j = 0; j < 32; j++)
                            {
                                if (sizech.Data.Length <= j)
                                    break;
                                if (i != 0 || j != 0)
                                {
                                    ulong adr_temp = adr + (ulong)j + i * 32;
                                    dev = AddChildrDeviceInLst(adr_temp, sizech.Data[j], lstAdrNew, doAdd);
                                    if (dev != null)
                                    {
                                        DevNew.Add(dev);
                                    }


                                }
                            }
                        }

                    }
                }
                // Flag 2, 3-byte records, at most ten per page: [marker, type, offset]. Marker 0
                // adds a child at adr + offset, marker 0xff stops all pages, and other markers are
                // skipped. A record is read only while the page is longer than 3*(j+1) bytes.
                if (flag == 2)
                {
                    for (int i = 0; i < KolSize; i++)
                    {
                        uint key = (uint)(nTom * 256) + 1 + (uint)i;

                        sizech = DevCurrent.GetOneSizeConf(key);
                        if (sizech != null)
                        {
                            for (int j = 0; j < 10; j++)
                            {
                                if (sizech.Data.Length <= 3 * (j + 1))
                                    break;
                                if (sizech.Data[3 * j] == 0xff)
                                {
                                    isexcape = true;
                                    break;
                                }
                                if (sizech.Data[3 * j] == 0)
                                {
                                    ulong adrt = adr + sizech.Data[3 * j + 2];
                                    dev = AddChildrDeviceInLst(adrt, sizech.Data[3 * j + 1], lstAdrNew, doAdd);
                                    if (dev != null)
                                    {
                                        DevNew.Add(dev);
                                    }

                                }

                            }
                        }
                        if (isexcape)
                            break;
                    }
                }
                // Flag 3, adapter UART pages: only a page whose byte 0 is 3 and byte 1 is 1 or 30
                // names children. A non-zero byte j (2..31) is the type of child adr + j - 1, plus
                // 30 when byte 1 is 30; byte 2 thus gives adr+1, or adr+31.
                if (flag == 3)
                {
                    for (uint i = 0; i < KolSize; i++)
                    {
                        uint key = (uint)(nTom * 256) + 1 + i;
                        sizech = DevCurrent.GetOneSizeConf(key);

                        if (sizech != null)
                        {
                            if (sizech.Data.Length > 1)
                            {
                                if (sizech.Data[0] == 3)
                                {
                                    if (sizech.Data[1] == 1 || sizech.Data[1] == 30)
                                    {
                                        for (int j = 2; j < 32; j++)
                                        {
                                            if (sizech.Data.Length <= j)
                                                break;
                                            if (sizech.Data[j] != 0)
                                            {
                                                ulong adrt = adr + (ulong)(j - 1);
                                                if (sizech.Data[1] == 30)
                                                {
                                                    adrt = adrt + 30;
                                                }
                                                dev = AddChildrDeviceInLst(adrt, sizech.Data[j], lstAdrNew, doAdd);
                                                if (dev != null)
                                                {
                                                    DevNew.Add(dev);
                                                }
                                            }

                                        }

                                    }
                                }
                            }
                        }

                    }
                }



            }
            catch (System.Exception ex)
            {
                PelreVikMain.AddException(ex);
            }


            return lstAdrNew;
        }

        /// <summary>
        /// метод для создания подчиненного устройства
        /// </summary>
        /// <param name="adr_temp">полный адрес</param>
        /// <param name="addtypDev">тип устройства</param>
        /// <param name="OldLstAdr">список адресов подчиненных обнаруженных при чтении конфигурации родителя</param>
        /// <returns></returns>
        private BaseDevice AddChildrDeviceInLst(ulong adr_temp, byte addtypDev, List<ulong> OldLstAdr, bool doAdd)
        {
            // Type 0 means no child and gives null. A tree device found at the address with the
            // same type is reused. One with a different type is flagged by SetErrType WARNING,
            // marked NOT_EXIST and replaced by a new device with ExistinFile false and
            // NEW_DEVICE_NOT_READER. For any non-zero type the address goes into the list. With
            // doAdd the device joins devLst and only a new one is handed back; without doAdd the
            // found or new device is.
            BaseDevice dev = null;
            bool newdev = false;
            if (addtypDev != 0 )
            {
                try
                {
                    dev = parent.FindTagInTree(adr_temp, false, (ZBUS.DEVICES)addtypDev);
                    if (dev != null)
                    {
                        // addtypDev is compared as an integer against the numeric value of the
                        // device's type.
                        if (addtypDev != (int)dev.DevType) //изменился тип с уже существующим не совместимый при сравнении
                        {

                            dev.SetErrType(PH_DRV_DEVICE_TYP_ERROR.WARNING, addtypDev);
                            dev.StatProg = StateProg.NOT_EXIST;
                            newdev = true;
                            PelreVikMain.AddUserLogEntry(string.Format(
                                 "{3} FormNewDevice-> В дереве было устройство для адреса   {0:x} {1} но тип в родительском для данного адреса {2}", dev.FullAdress, dev.DevType, (ZBUS.DEVICES)addtypDev, "_DRV_WARNING_ "));
                        }

                    }
                    else
                    {
                        newdev = true;
                    }



                    if (newdev)
                    {
                        dev = new BaseDevice(adr_temp);

                        dev.ExistinFile = false;
                        dev.DevType = (ZBUS.DEVICES)addtypDev;
                        dev.StatProg = StateProg.NEW_DEVICE_NOT_READER;




                    }
                    PelreVikMain.AddUserLogEntry(ListAdrInLog(1));
                    if (doAdd)
                    {
                        devLst.Add(dev);
                    }
                    OldLstAdr.Add(adr_temp);

                    if (doAdd)
                    {
                        if (newdev)
                        { 
                                PelreVikMain.AddUserLogEntry(string.Format("FormNewDevice-> К списку для чтения конфигурации добавлено новое устройство {0:x} {1}",
                                    dev.FullAdress, dev.DevType)); 
                        }
                        if(!newdev)
                        {
                            PelreVikMain.AddUserLogEntry(string.Format("FormNewDevice-> К списку для чтения конфигурации добавлено существующее устройствр {0:x} {1} ",
                            dev.FullAdress, dev.DevType));
                            dev = null;
                        } 
                    }
                }
                catch (System.Exception)
                {
                  
                }
            }
            return dev;
        }

        public void FormAllWriteSizeConf(CfgDataSet srvdata, string datetime, string filename, SortedList<ulong, List<Byte>> AdrStrickedDevice)
        {
            // Asks every listed device to build its write pages from the shared data set, the date
            // text, the name and the address-keyed byte lists, holding the list lock throughout.
            int i;
            lock (lockdevList)
            {
                for (i = 0; i < devLst.Count; i++)
                {
                    devLst[i].FormAllWriteSizeConf(srvdata, datetime, filename, AdrStrickedDevice);
                }
            }

        }


    #endregion
    }
}
