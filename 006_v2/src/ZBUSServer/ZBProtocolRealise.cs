/*
 * Runs a polling master for the ZBUS protocol over a serial, UDP or TCP link. Callers register
 * device addresses and push outgoing messages into a locked queue. StartZB opens the link and
 * starts ServerThread, which loops forever: it takes the head of the queue, or builds a short poll
 * for the next address in round-robin order. It encodes the message with CreateCommand, sends it
 * through the transport, and waits on evtMessRead for an answer. That answer is stored by
 * SetFullMessageReseived and decoded by GetNotice and CreateNotice; the results go to the owner as
 * events. StopZB sets m_bStopServer, wakes the waiting thread, joins or aborts it and closes the
 * port.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.IO.Ports;
using System.Threading;
using System.Net.Sockets;
using System.Net;
using System.Runtime.InteropServices;
using ZBUS;


namespace ZBUSServer
{
    /// <summary>
    /// Per-link protocol state. The instance is passed to the transport constructor as its owner.
    /// Its public handler methods (SetFullMessageReseived, DoResetEvent, the SysErrorPortHandler
    /// overloads, ErrorHandlerForComRead and CreateNotice) are never called from inside this class.
    /// Shared state crosses threads: the queue is guarded by m_putdequeSO, the address list by
    /// m_addressesSO, and the stop flag is read under lock(this).
    /// </summary>
    class ZBProtocolRealise
    {
        #region POLE

        /// <summary>
        /// Manual-reset event that GetNotice waits on. ServerThread resets it before a zone send,
        /// and DoResetEvent resets it while not stopping. SetFullMessageReseived sets it when a
        /// frame is stored. StopZB sets it so that a wait in progress ends at once instead of
        /// running out its timeout.
        /// </summary>
        ManualResetEvent evtMessRead;
        private Thread _MSrvThread; // Поток сервера
        /// <summary>
        /// Owner that supplies the port settings, the logs and the event sinks. Almost every method
        /// dereferences it, so it has to be non-null for the whole lifetime.
        /// </summary>
        private SrvObjClass parent=null;// наш владелец
        /// <summary>
        /// Transport picked once in the constructor from the owner's connection type. All sends,
        /// reads, opens and closes go through it.
        /// </summary>
        private IZBProtocol netPOrt = null;
        /// <summary>
        /// Single-level addressing mode. It changes the frame layouts in CreateCommand and
        /// CreateNotice, makes polling stay on the first address only, and makes acknowledge flags
        /// apply to every address at once.
        /// </summary>
        private bool m_bOneLevel;// Однозонный режим
        /// <summary>
        /// Written by CreateNotice from bit 7 of the first byte of each frame it decodes in full.
        /// GetNotice clears it on CodSysError 1. ServerThread reads it to decide whether a zone
        /// follow-up answer is the first or the second one.
        /// </summary>
        private bool m_bZoneAck;
        /// <summary>
        /// Stop request. StopZB sets it and StartZB clears it. ServerThread polls it between every
        /// step and also before each send.
        /// </summary>
        private bool m_bStopServer = false;
        /// <summary>
        /// Set when a device answers with code 0xA2. While it is set, ServerThread takes nothing
        /// from the queue and only polls, until the stopwatch passes m_dwSkippingFinishTime (1500
        /// ms, set in the constructor).
        /// </summary>
        private bool m_bDoCommandSkip = false;
        private TimeSpan m_dwSkippingFinishTime;

        /// <summary>
        /// True after the last processed answer had code 0xA2. It is cleared by the next ordinary
        /// answer and by StartZB. While it is true, push_back empties the queue before adding a
        /// message with code 208.
        /// </summary>
        private bool bReceivedA2 = false;

        /// <summary>
        /// Last complete raw frame taken from the transport by SetFullMessageReseived. GetNotice
        /// decodes it after the event fires. It is overwritten on every call, even with null, and
        /// never cleared after it is read.
        /// </summary>
        private byte[] reseivedAnswer = null;

        /*Очередь сообщений*/
        private Queue<ZbusMessage> m_putDeque;
        /// <summary>
        /// Lock for m_putDeque. ServerThread only peeks at the head while it works on a message and
        /// dequeues it once the message is finished. A message therefore stays in the queue during
        /// all its retries and zone follow-ups.
        /// </summary>
        private object m_putdequeSO;
        /*список  адресов абонентов*/
        List<CZbusAdr> m_arrAddresses;
        /// <summary>
        /// Lock for m_arrAddresses. AddDevice and RemoveDevice take it, and so does ServerThread
        /// whenever it picks or marks an address.
        /// </summary>
        private object m_addressesSO;






        private int mAX_OFFLINE_POLLINGS;// после сколькимо раз абонент переходит в оффллайн
        private int mAX_POLL_COUNTS;// сколько раз можно передать сообщение норм абонентам
        /// <summary>
        /// Used in milliseconds both as the wait on evtMessRead in GetNotice and as the pause
        /// before a retry. It comes from PortReadTimeout in the constructor.
        /// </summary>
        private int wAIT_TIMEOUT;// тайвут ожидания между запосом датаграм
        private int bYTEGAP_TIMEOUT;// межбайтный тайвут


        #endregion

        /// <summary>
        /// The transport is chosen from CType: COM builds NetCom_ZBus, UDP builds NetUDP_ZBus, and
        /// any other value builds NetTCP_ZBus. Any exception is logged to the owner's error log,
        /// and the object is left partly set up.
        /// </summary>
        public ZBProtocolRealise(SrvObjClass _parent)
        {
            try
            {
                bReceivedA2= false;
                evtMessRead = new ManualResetEvent(false);

                parent = _parent;
                /*свойства состояния*/
                m_bOneLevel = false;//Однозонный режим
                m_bZoneAck = false;
                m_bStopServer = false;
                m_bDoCommandSkip = false;
                /*потоки*/
                _MSrvThread = null;
                /*время*/
                m_dwSkippingFinishTime = new TimeSpan(0, 0, 0, 0, 1500);

                m_putDeque = new Queue<ZbusMessage>();
                m_putdequeSO = new Object();

                m_arrAddresses = new List<CZbusAdr>();
                m_addressesSO = new Object();
                /*настраиваемые параметры*/
                mAX_OFFLINE_POLLINGS = 20;// после сколькимо раз абонент переходит в оффллайн
                mAX_POLL_COUNTS = 5;// сколько раз можно передать сообщение норм абонентам
                // Read from the owner at construction. A later change to PortReadTimeout is not
                // seen by this instance.
                wAIT_TIMEOUT = parent.PortPropertie.PortReadTimeout; // тайвут ожидания между запосом датаграм
                bYTEGAP_TIMEOUT = 1000; // межбайтный тайвут

                /*выбор порта*/
                if (parent.PortPropertie.CType == ConnectType.COM)
                {
                    // For COM the numeric PortName is cut to a byte with modulo 256, so 3 stays 3
                    // and 260 becomes 4.
                    netPOrt = new NetCom_ZBus(this);
                    ((NetCom_ZBus)netPOrt).Port = (byte)(parent.PortPropertie.PortName % 256);
            
                }
                else
                    if (parent.PortPropertie.CType == ConnectType.UDP)
                        netPOrt = new NetUDP_ZBus(this);
                    else
                        netPOrt = new NetTCP_ZBus(this);

            }
            catch (Exception e)
            {
                parent.InnerErrorLog.AddException(e);
            }
        }

        public bool BReceivedA2
        {
            get { return bReceivedA2; }
            set { bReceivedA2 = value; }
        }
        public bool MZoneAck
        {
            get { return m_bZoneAck; }
            set { m_bZoneAck = value; }
        }
        public bool MOneLevel
        {
            get { return m_bOneLevel; }
            set { m_bOneLevel = value; }
        }
        /// <summary>
        /// Setting this directly changes only the flag. It does not wake the thread or close the
        /// port as StopZB does.
        /// </summary>
        public bool M_bStopServer
        {
            get { return m_bStopServer; }
            set { m_bStopServer = value; }
        }


        /// <summary>
        /// Human-readable port name for log lines. It is empty when no transport exists.
        /// </summary>
        public string Port
        {
            get { return (netPOrt == null) ? "" : netPOrt.GetDopName(parent.PortPropertie); }

        }
        /*Доп свойста*/


        public CLog SrLog
        {
            get { return parent.SrLog; }
        }
        public CLog InnerErrorLog
        {
            get { return parent.InnerErrorLog; }
        }        
        /// <summary>
        /// Passes through the owner's setting. StartZB starts the transport's continuous read
        /// unless this is true and the link is COM.
        /// </summary>
        public bool ThreadOrEvent
        {
            get { return parent.ThreadOrEvent; }
        }

        /*сообщения самому патенту*/
        public void Fire_SystemError(uint errcode, int dop_InLog)
        {
            parent.Fire_SystemError(errcode, dop_InLog);
        }

        public PortPropertie PortPropertie()
        { return parent.PortPropertie; }
        /// <summary>
        /// Handshake and RTS settings are forwarded from the owner, presumably for the COM
        /// transport.
        /// </summary>
        public Handshake PortHandShake { get { return parent.PortHandShake; } }
        public bool PortRtsEnable { get { return parent.PortRtsEnable; } }


        /*Свойства идентификации*/
        public bool isPortExist()
        {
           // Checks the port number from the owner's settings. It throws if the constructor failed
           // before creating netPOrt.
           return netPOrt.isPortExist(parent.PortPropertie.PortName); ;
        }
        public bool isPortExist(System.Net.IPAddress address)
        {
            return netPOrt.isPortExist(address);
        }
        #region ОТКРИТЬ, ЗАКРЫТЬ порт ДЛЯ АБОНЕНТОВ ЦЕН STOPZB/STARTSZB

        /*ЗАВЕРШ РАБОТУ*/
        public uint StopZB()
        {
            // The body runs only when the stop flag is still clear, so a second call returns 0
            // without doing anything. Any exception becomes an HRESULT return value. Otherwise the
            // result is the transport's ClosePort result, or 0 if the port was not open.
            uint nRetVal = 0;
            try
            {
                /*Останвить нить сервера*/
                if (!m_bStopServer)//положить признак конца работы
                {
                    // The flag is set first, so every check in ServerThread sees it before the
                    // thread is woken below.
                    m_bStopServer = true;// положить признак окончания работы сервера
                    if (netPOrt != null)
                    {
                        // The transport gets an abort flag so a send or read in progress can
                        // return without waiting for its own timeout.
                        netPOrt.SetAbortFlag(true);
                    }

                    // Wakes GetNotice if the thread is waiting for an answer, so it reaches a stop
                    // check without waiting out wAIT_TIMEOUT.
                    evtMessRead.Set();

                    Thread.Sleep(10);

                    if (SrLog != null) SrLog.AddInfo(String.Format("StopingZB: {0} ", Port), FLAG_WRITE_IN_LOG.ONE_EMPTY_SR);
                    parent.InnerErrorLog.AddInfo(String.Format("StopingZB: {0}", Port), FLAG_WRITE_IN_LOG.ONE_EMPTY_SR);


                    /*счетчик опроса нуль*/
                    if (m_arrAddresses != null)
                    {
                        // Offline counters are reset under the list lock while the thread may
                        // still be running.
                        lock (m_addressesSO)
                        {
                            for (int i = 0; i < m_arrAddresses.Count; i++)
                            {
                                m_arrAddresses[i].ResetOfflineCounter();
                            }
                        }
                    }

                    // Set again to cover a Reset the thread may have made between the first Set
                    // and now. Reset calls are skipped only once the flag is visible.
                    evtMessRead.Set();

                    if (_MSrvThread != null)
                    {
                        if (_MSrvThread.IsAlive)
                        {
                            try
                            {
                                // Waits at most 100 ms for a clean exit, then aborts the thread.
                                // ServerThread catches ThreadAbortException both inside its loop
                                // and around it.
                                _MSrvThread.Join(100);//подождать окончания сервера
                        if (_MSrvThread.IsAlive) _MSrvThread.Abort();//Завершить
                            }
                            catch (Exception ef) { parent.InnerErrorLog.AddException(ef); }

                        }
                    }
                    if (netPOrt != null)
                    {
                        // ClosePort is called only for an open port, and its result becomes the
                        // return value. The other cases are only logged.
                        if (netPOrt.ISOpen())
                            nRetVal = netPOrt.ClosePort();
                        else
                        if (SrLog != null) SrLog.AddInfo(String.Format("net not IsOpen: {0} ", Port), FLAG_WRITE_IN_LOG.ONE_EMPTY_SR);

                    }
                    else
                        if (SrLog != null) SrLog.AddInfo(String.Format("netPOrt==null: {0} ", Port), FLAG_WRITE_IN_LOG.ONE_EMPTY_SR);

                    if (SrLog != null) SrLog.AddInfo(String.Format("StopedZB: {0} ", Port), FLAG_WRITE_IN_LOG.ONE_EMPTY_SR);

                    // The address list is emptied, so after StopZB every device has to be added
                    // again with AddDevice before it is polled.
                    m_arrAddresses.Clear();
                    // For COM the stored port number is reset to 0. The Port text in the log line
                    // below is built after this reset.
                    if (parent.PortPropertie.CType == ConnectType.COM)       
                    ((NetCom_ZBus)netPOrt).Port = 0;

                
                    parent.InnerErrorLog.AddInfo(String.Format("StopedZB: {0} ", Port), FLAG_WRITE_IN_LOG.ONE_EMPTY_SR);
                }

            }

            catch (Exception e)
            {
                try
                {
                    parent.InnerErrorLog.AddException(e);
                        
                    // An exception is turned into an HRESULT, so callers get a nonzero code
                    // instead of an exception.
                    nRetVal = (uint)Marshal.GetHRForException(e);
                }
                catch (Exception) { }
            }


            return nRetVal;//нормально завершился
        }
        /*ОТКРЫТЬ российский*/
        public int StartZB()
        {
            // Returns 0 on success, otherwise the transport's open error or an HRESULT. On success
            // the port is open and ServerThread is running. On failure the port is closed again
            // and the owner gets a system error.
            int nRetVal = (int)0;
            try
            {
                bReceivedA2 = false;

                // On COM any previous connection is closed and the address list is emptied first.
                // Addresses added before StartZB on a COM link are therefore dropped.
                if (parent.PortPropertie.CType == ConnectType.COM)
                {
                    if (netPOrt != null)
                    {
                        try
                        {
                            netPOrt.ClosePort();

                            /*очистить буфера*/
                            m_arrAddresses.Clear();
                        }
                        catch (Exception e1) { parent.InnerErrorLog.AddException(e1); }
                    }
                }

                // The offline threshold is re-read here. Addresses that already exist keep the
                // threshold they were created with in AddDevice.
                mAX_OFFLINE_POLLINGS = parent.PortPropertie.MaxOfflinePollings;
                nRetVal = netPOrt.CreateOpenConnection();

                        
                if (nRetVal == 0)
                {
                    if (SrLog != null) SrLog.AddInfo(String.Format("StartingZB: COM{0} ", Port), FLAG_WRITE_IN_LOG.ONE_EMPTY_SR);

                    // The stop flag is cleared before the thread starts, otherwise the thread
                    // would exit at its first check.
                    m_bStopServer = false;
                     _MSrvThread = new Thread(ServerThread);
                    _MSrvThread.Name = "";

                    // Continuous reading is started for network links always, and for COM only
                    // when the owner's ThreadOrEvent is false.
                    if ((!parent.ThreadOrEvent) || (PortPropertie().CType != ConnectType.COM))
                    {
                        netPOrt.AsyncRead();// стартовать непрерывное чтение в потоке OnPortDataReseived
                    }

                    _MSrvThread.Start();

                    // Success is also reported through the error channel, with code 0 and extra
                    // code 0.
                    parent.Fire_SystemError((uint)nRetVal, 0);
                }
                else /*Ошибка откраия*/
                {
                    parent.InnerErrorLog.AddWarning(String.Format("Ошибка открытия соединения. Не существует или занят {0:x} ", nRetVal));
                    // The extra code tells the two failure kinds apart: 121 when the port exists
                    // but could not be opened, 122 when it does not exist.
                    if (netPOrt.isPortExist(parent.PortPropertie.PortName))
                    {
                        parent.Fire_SystemError((uint)nRetVal, 121);
                    }

                    else
                    {
                        parent.Fire_SystemError((uint)nRetVal, 122);
                        parent.InnerErrorLog.AddWarning(String.Format("Порт не существует  {0:x} dop {1}", nRetVal, CodeErrorForSendReseiv.ErrorExistPort));    
                    }

                    netPOrt.ClosePort();
                }
            }
            catch (Exception e)
            {
                try
                {
                    parent.InnerErrorLog.AddException(e);
                    
                    nRetVal = Marshal.GetHRForException(e);
                }
                catch (Exception) { }

            }
            return nRetVal;
        }


        #endregion

        #region ДОБАВИТЬ УДАЛИТЬ КОЛИЧЕСТВО цен AddDevice/RemoveDevice/GetDeviceCount

        /*Добавить абонента*/
        public int AddDevice(byte adr)
        {
            // Address 0 is ignored and returns 0. Nothing checks for duplicates, so an address
            // added twice takes two slots in the polling round. Returns an HRESULT if adding
            // fails.
            int retnref = 0;
            if (adr != 0)
                try
                {
                    // Each entry is built with the offline threshold that is current at the time
                    // of the call.
                    CZbusAdr Temp_Zbus_adr = new CZbusAdr(adr, mAX_OFFLINE_POLLINGS);
                    lock (m_addressesSO)
                    {
                        m_arrAddresses.Add(Temp_Zbus_adr);
                        // The log call runs IncOfflineCounter, so every new entry starts with its
                        // offline counter already raised by one.
                        parent.InnerErrorLog.AddInfo(String.Format("Add adress IncOfflin {0} m {1}",Temp_Zbus_adr.IncOfflineCounter(), mAX_OFFLINE_POLLINGS) );
                    }
                }
                catch (Exception e)
                {
                    parent.InnerErrorLog.AddException(e);
                    retnref = Marshal.GetHRForException(e);

                }
            return retnref;
        }

        /*Удалить абонента*/
        public int RemoveDevice(byte adr)
        {
            // Removes only the first entry with a matching address; zero is ignored. An address
            // that is not in the list is a no-op that returns 0.
            int retnref = 0;
            if (adr != 0)
                try
                {
                    lock (m_addressesSO)
                    {
                        CZbusAdr Temp_Zbus_adr = m_arrAddresses.Find(x => x.Adr == adr);
                        if (Temp_Zbus_adr != null)
                        {
                            m_arrAddresses.Remove(Temp_Zbus_adr);
                            parent.InnerErrorLog.AddInfo(String.Format("Remove adress {0}", adr));
                        }
                    }
                }
                catch (Exception e)
                {
                    parent.InnerErrorLog.AddException(e);
                    retnref = Marshal.GetHRForException(e);

                }
            return retnref;
        }

        /*Количество абонентов*/
        public int GetDeviceCount()
        {
            // Logs the count on every call. The count is read without taking m_addressesSO.
            if (m_arrAddresses != null)
            {
                parent.InnerErrorLog.AddInfo(String.Format("Count adress {0}", m_arrAddresses.Count));
                return m_arrAddresses.Count;
            }
            else return 0;
        }

        #endregion

        #region PushBack/ОЧИСТИТЬ ОЧЕРЕД + Реализация ОПРОСА ZBus
        /*Вставить очередь*/
        public int push_back(ZbusMessage msg)
        {
            // A null message is silently ignored and the result is still 0. The message is stored
            // as a reference, so the thread later sees any changes made to the same object.
            int retnref = 0;
            try
            {
                lock (m_putdequeSO)
                {

                    if (msg != null)
                    {
                        // While the last answer was 0xA2, a message with code 208 (0xD0) discards
                        // everything still queued, including a head the thread may be working on,
                        // before it is added.
                        if ((BReceivedA2) && (msg.code == 208))
                            m_putDeque.Clear();
                        m_putDeque.Enqueue(msg);
                    }
                }
            }
            catch (Exception e)
            {
                parent.InnerErrorLog.AddException(e);
                retnref = Marshal.GetHRForException(e);
            }
            return retnref;

        }

        #region Поток работы сервера
        /************************************************************/
        /*Реализация ОПРОСА ZBUS*/
        private void ServerThread()
        {

            // Thread body. Each pass of the outer loop picks either the queue head or a poll for
            // the next address. The inner do-while sends it and handles the answer, repeating
            // while doack is 2. The thread ends when the stop flag is seen, or when an addressed
            // send fails (see the terminate handling near the end).
            parent.SrLog.AddInfo(String.Format("Server thread on {0} started ", Port), FLAG_WRITE_IN_LOG.ONE_EMPTY_SR);

            // Measures the 1500 ms quiet period that follows an 0xA2 answer.
            Stopwatch wath = new Stopwatch();

            // Result of the last LowSend. Any nonzero value ends the current command.
            int comportret = 0;//результат выполнения
            int retcons = 0;//результаты выполнения из консуматора


            // Send result from the previous command. An error is reported only when it differs
            // from this, so a link that keeps failing with the same code reports it once.
            int count_tr = 0;//предыдущий результат отправки
            bool terminate = false;
            /*информация абонентов*/
            CZbusAdr tReqAbon = null; // текущий аббонент

            /*информация запроса*/
            ZbusMessage tZbusMsg = null;// текущий запрос
            // A zone message whose per-address follow-ups are still running. While it is non-null,
            // the queue is not read and only addresses marked ZackWait are polled.
            ZbusMessage tReqZbus = null;// к текущему запросу ! ПЕРВАЯ ЗОНА в больш не обработ

            ZbusMessage tZbusResp = null;// текущий ответ


            // Round-robin index. It is incremented before use, so with three addresses the first
            // poll goes to index 1, then 2, then 0.
            int curr_addr = 0;// что за адрес используется из списка адресов
            byte[] sendCharMG = null;// Посылаемый байтах на магистраль
            // Loop control for one command: 1 resends the same frame in the inner loop, and 2
            // rebuilds the frame from the possibly changed message and runs the outer do-while
            // again.
            byte doack = 0;

            // Retry counter for the current addressed command, compared with mAX_POLL_COUNTS.
            byte indtyp = 0;
            try
                {

            // Reused poll message: abonent 1, code 0, no data. Only its address is rewritten for
            // each device, so it is never queued or dequeued.
            ZbusMessage pery = new ZbusMessage();

            pery.abonent = 1;
             pery.address = 0;
             pery.code = 0;

             comportret = 0;
            /* Цикл обработки сообщений */
            while (!terminate)
            {

                try
                {
                    // Per-pass state is dropped so that a device or message from the last pass
                    // cannot leak into this one.
                    if (tReqAbon != null)
                    {
                        tReqAbon = null;
                    }
                    if (tZbusMsg != null)
                        tZbusMsg = null;


                    #region ПРОВЕРКА ОСТАНОВКИ
                    // Сначало проверим не ждет ли нить — завершения
                    lock (this)
                    {
                        // The stop flag is copied under lock(this). StopZB writes it without that
                        // lock.
                        terminate = m_bStopServer;
                    }

                    if (terminate)
                    {
                        parent.SrLog.AddInfo(String.Format("Stop command received_1 on {0}  ", Port), FLAG_WRITE_IN_LOG.ONE_EMPTY_SR);
                        break;
                    }

                    #endregion ПРОВЕРКА ОСТАНОВКИ

                    #region ТОРМОЗ отправления
                    // In skip mode the stopwatch is stopped to read Elapsed and restarted if the
                    // period is not over. For example, 400 ms after the 0xA2 it restarts, and
                    // after 1500 ms the mode ends and the watch stays stopped.
                    if (m_bDoCommandSkip)
                    {
                        if (wath.IsRunning) wath.Stop();
                        if (wath.Elapsed > m_dwSkippingFinishTime)
                            m_bDoCommandSkip = false;
                        else wath.Start();
                    }

                    #endregion

                    #region СЛЕДУЮЩЕЕ СООБЩЕНИЕ ИЗ ОЧЕРЕДИ
                    // Сравнить очередную цензурную из очереди
                    if ((tReqZbus == null) && !m_bDoCommandSkip)
                    {
                        // The head is only peeked, not removed. It is dequeued later once the
                        // message is done, rejected or fails to encode.
                        lock (m_putdequeSO)
                        {
                            if (m_putDeque.Count > 0)
                            {

                                tZbusMsg = m_putDeque.Peek();
                                // Queued messages with code 0 are thrown away here. Code 0 is
                                // reserved for the thread's own polls.
                                if ((tZbusMsg != null) && tZbusMsg.code == 0)//пустое в голову нафик
                                {
                                    m_putDeque.Dequeue();
                                    if (m_putDeque.Count == 0) { parent.Fire_PutDequeEmpty(); }
                                    tZbusMsg = null;
                                }
                            }
                        }
                    }

                    #endregion СЛЕДУЮЩЕЕ СООБЩЕНИЕ ИЗ ОЧЕРЕДИ

                    #region СЛЕДУЮЩИЙ АДРЕС ИЗ СПИСКА + ПРОСТО ЗОНА БЕЗ ОТВ ЗАПРОСЫ и ТАМ г ЕСЛИ ТО ОБЪЯВЛЕНИЕ НАЙДЕНО + ОБРАБОТКА СЕРВИСНОЙ ОЧ ЗОНЫ исп ДЛЯ ГЕНЕРАЦИИ ДАТАГРАМЫ
                    if (tZbusMsg == null)
                    {

                        // Попробовать найти следующего абонента
                        lock (m_addressesSO)
                        {
                            // With no registered addresses there is nobody to poll. tReqAbon stays
                            // null, and the check below sleeps one second.
                            if (m_arrAddresses.Count == 0)// если нет никого на всей зоне давай по кругу
                            {
                                tReqAbon = null;
                                tReqZbus = null;
                            }
                            else
                            {
                                // A zone message is waiting for follow-ups, so the next address
                                // marked ZackWait is polled instead of the next in the round. If
                                // several are marked, the last one in the list wins.
                                if (tReqZbus != null)
                                { // Поиск абонента которого ждем ACK
                                    for (int i = 0; i < m_arrAddresses.Count; i++)
                                    {
                                        if (m_arrAddresses[i].ZackWait)
                                        {
                                            tReqAbon = m_arrAddresses[i];
                                        }
                                    }
                                    // No address is still waiting, so the zone message at the head
                                    // is finished and removed. The queue is not read while
                                    // tReqZbus is set, so the head is that message.
                                    if (tReqAbon == null) // если такого нет то  удалить старое сообщение тк только он мог быть иначе удалить уже сообщение на вершине
                                    {
                                        tReqZbus = null;
                                        lock (m_putdequeSO)
                                        {
                                            m_putDeque.Dequeue();
                                            if (m_putDeque.Count == 0) { parent.Fire_PutDequeEmpty(); }
                                        }

                                    }
                                }
                                if (tReqAbon == null)
                                {
                                    #region ПРОКРУТИМ СПИСОК АБОНЕНТОВ ПО КРУГУ ЕСЛИ ТОЛЬКО ОДНА ЗОНА
                                    // In single-level mode maxIndex is 1 and only index 0 is ever
                                    // polled. With three addresses and curr_addr 2, the increment
                                    // gives 3, which wraps to 0.
                                    int maxIndex = (m_bOneLevel ? 1 : m_arrAddresses.Count);
                                    if ((maxIndex) <= ++curr_addr) curr_addr = 0;

                                    /*новый адрес*/
                                    if (m_arrAddresses.Count > 0) tReqAbon = m_arrAddresses[curr_addr];

                                    #endregion ПРОКРУТИМ СПИСОК АБОНЕНТОВ ПО КРУГУ ЕСЛИ ТОЛЬКО ОДНА ЗОНА
                                }
                            }
                        }

                        if (tReqAbon == null)
                        {
                            #region ЕСЛИ НЕТ СВЯЗАННЮ С АБОНЕНТОМ СПИТЬ 1 СЕК И ДАЛЬШЕ ПОКА ЕСТЬ
                            // One-second idle wait while no address is registered, so the loop
                            // does not spin.
                            Thread.Sleep(1000);
                            continue;
                            #endregion
                        }
                      

                        /*Опрос*/
                        tZbusMsg = pery;
                // The poll address puts the device byte in bits 16–23, for example device 0x12
                // becomes 0x120000. This is the form GetHighLevelAdr reads back.
                tZbusMsg.address = ((ulong)tReqAbon.Adr) << 16;

                    }
                    else
                    {
                        #region СЛЕДУЮЩЕЕ СООБЩЕНИЕ ИЗ ОЧЕРЕДИ: данные на адрес пришли - выяснить двухзон
                        // Addressed and transparent messages must target a registered device. The
                        // device is found by the highest nonzero byte of the address as returned
                        // by GetHighLevelAdr. For an address of 0xFFFF or less that byte is 0,
                        // which AddDevice never stores.
                        if ((tZbusMsg.abonent == 1) || (tZbusMsg.abonent == 3)) // одиночный опрос
                        {
                            byte level;
                            byte tadr = GetHighLevelAdr(tZbusMsg.address, out level);
                            lock (m_addressesSO)
                            {
                                curr_addr = -1;
                                for (int i = 0; i < m_arrAddresses.Count; i++)
                                    if (m_arrAddresses[i].Adr == tadr)
                                    {
                                        curr_addr = i;
                                        break;
                                    }
                            }
                            // Unknown device: the owner gets code 0xA5 with a 12-byte buffer whose
                            // first byte is the message code. The error is ErrAdressFault unless
                            // one was already set. The message is then removed.
                            if (curr_addr == -1)//нет адреса
                            {
                                byte[] Buffer = new byte[12];
                                Buffer[0]=tZbusMsg.code;
                                if ((Byte)tZbusMsg.CodError == 0) tZbusMsg.CodError = CodeErrorForSendReseiv.ErrAdressFault;//устанавдиваем если не устан

                                parent.Fire_NewMessage(tZbusMsg.address, 0xA5, Buffer, (UInt32)tZbusMsg.CodError);

                                lock (m_putdequeSO)
                                {
                                    m_putDeque.Dequeue();//вытарслм нафиг
                                    if (m_putDeque.Count == 0) { parent.Fire_PutDequeEmpty(); }
                                }

                                tZbusMsg = null; //и вперед
                                continue;

                            }
                            lock (m_addressesSO)
                            {
                                tReqAbon = m_arrAddresses[curr_addr];
                            }
                        }
                        else if (tZbusMsg.abonent == 2)//зона если не был зона занятио и сказать что зона требует ответа
                        {
                            if (tZbusMsg.code != 0xD0)//кроме пустох кодов
                            {
                                lock (m_addressesSO)
                                {
                                    if (m_bOneLevel && m_arrAddresses.Count > 0)
                                    {
                                        m_arrAddresses[0].ZackWait = true;
                                    }
                                    else
                                        for (int i = 0; i < m_arrAddresses.Count; i++) m_arrAddresses[i].ZackWait = true;
                                }
                                tReqZbus = tZbusMsg;//нам нужно сообщение для дальнейшего исп
                            }
                        }


                        #endregion СЛЕДУЮЩЕЕ СООБЩЕНИЕ ИЗ ОЧЕРЕДИ
                    }
                    #endregion ПРОСТО ЗОНА и ЕСТЬ  В ОЧЕРЕДИ И ДАННЫЕ НА АДРЕС

                    /*Окончательный опрос*/
                    do
                    {

                        doack = 0;


                        #region ПРОВЕРКА ОСТАНОВКИ
                        // Сначало проверим не ждет ли нить — завершения
                        lock (this)
                        {
                            terminate = m_bStopServer;
                        }

                        if (terminate)
                        {
                            parent.SrLog.AddInfo(String.Format("Stop command received_2 on {0}  ", Port), FLAG_WRITE_IN_LOG.ONE_EMPTY_SR);
                            break;
                        }
                        #endregion ПРОВЕРКА ОСТАНОВКИ

                        #region СФОРМИРОВАТЬ команду
                        /*если установлен флаг необходм подтверждение отправим запрос на подтверждение*/
                        if ((tZbusMsg.abonent == 1) || (tZbusMsg.abonent == 3) )
                        {
                            // After an ordinary answer a device is flagged NAckWait. Its next
                            // frame is built with doack 1 (control bit 0x80) and the flag is
                            // cleared, for every address in single-level mode. The flag is cleared
                            // only when a frame was built.
                            if (tReqAbon.NAckWait)
                            {
                                sendCharMG = CreateCommand(tZbusMsg, 1);
                                if ((sendCharMG != null) && (sendCharMG.Length > 0))
                                {
                                    if (m_bOneLevel)
                                    {
                                        lock (m_addressesSO)
                                        {
                                            for (int i = 0; i < m_arrAddresses.Count; i++) m_arrAddresses[i].NAckWait = false;
                                        }
                                    }
                                    else tReqAbon.NAckWait = false;
                                }

                            }
                            else
                                sendCharMG = CreateCommand(tZbusMsg, 0);

                        }
                        else
                            if (tZbusMsg.abonent == 2)//отправить и все
                            {
                                // Zone frames are never sent with the acknowledge bit, because
                                // CreateCommand rejects a zone message with doack above 0.
                                sendCharMG = CreateCommand(tZbusMsg, (byte)0);
                            }

                            else
                                {
                                    // Any other abonent value cannot be encoded and falls into the
                                    // rejection branch below.
                                    sendCharMG = null;
                                }

                        #region АБОНЕНТ НЕ УСТАНОВЛЕН ИЛИ ОСТАНОВИТЬ
                        // An empty frame means CreateCommand rejected the message, or the abonent
                        // was unknown. The owner gets code 0xA1 with the message code and the
                        // error that CreateCommand set.
                        if (sendCharMG == null || sendCharMG.Length == 0)
                        {/*ОСТАНОВИТЬ ИЛИ У АБ ОШИБКА В КОМАНДЕ*/
                            byte[] Buffer = new byte[1];

                            Buffer[0] = (byte)tZbusMsg.code;
                            parent.Fire_NewMessage(tZbusMsg.address, 0xA1, Buffer, (UInt32)tZbusMsg.CodError);

                            // Only queued messages are removed here. A failed poll has code 0 and
                            // was never in the queue.
                            if (tZbusMsg.code != 0)
                            {
                                lock (m_putdequeSO)
                                {
                                    m_putDeque.Dequeue();//вытарслм нафиг
                                    if (m_putDeque.Count == 0) { parent.Fire_PutDequeEmpty(); }
                                }
                            }
                            tZbusMsg = null; //и вперед
                            tReqAbon = null;
                            // Inside a do-while, continue jumps to the loop test. With doack 0
                            // that leaves the inner loop and starts a new outer pass.
                            continue;
                        }

                        #endregion Сформировать комманду

                        #endregion Сформировать комманду

                        #region ВЫПОЛНИТЬ КОМАНДУ
                        // The previous result is remembered before sending so that an error
                        // repeated from last time is not reported again.
                        count_tr = comportret;//запомнить текущ результат
                        retcons = 0;

                        if (tZbusMsg.abonent == 2) //только если зона
                        {
                            #region ВЫПОЛНИТЬ ЗОН КОМАНДУ
                            // The event is reset before the zone send, unless a stop is under way,
                            // so that a Set from StopZB is not lost.
                            if (!m_bStopServer)
                                evtMessRead.Reset();
                            else
                            {
                                break;
                            }

                            // A zone frame is sent up to three times in a row, and sending stops
                            // at the first nonzero result. No answer is awaited for it here.
                            comportret = netPOrt.LowSend(sendCharMG, true, false);
                            
                            if (!m_bStopServer && comportret == 0)
                                comportret = netPOrt.LowSend(sendCharMG, true, false);
                            
                            if (!m_bStopServer && comportret == 0)
                                comportret = netPOrt.LowSend(sendCharMG, true, false);

                            if (!m_bStopServer)
                            {
                                // A zone send failure is reported with extra code 51 if it is a
                                // new error. It ends this command but not the thread, because
                                // terminate stays false.
                                if (comportret != 0)
                                {
                                    if (!m_bStopServer)
                                        if (comportret != count_tr)
                                            if (netPOrt != null)
                                            {
                                                parent.Fire_SystemError((uint)comportret, 51);
                                            }
                                    break;
                                }
                            }

                            // Code 0xD0 zone messages need no follow-ups, so they are removed
                            // right after sending. Other zone codes stay at the head as tReqZbus.
                            if (tZbusMsg.code == 0xD0)
                            {
                                tReqZbus = null;//очистить признак ожидания ответов зоны
                                lock (m_putdequeSO)
                                {
                                    m_putDeque.Dequeue();//вытарслм нафиг
                                    if (m_putDeque.Count == 0) { parent.Fire_PutDequeEmpty(); }
                                }
                            }
                            tZbusMsg = null; //и вперед

                            lock (this)
                            {
                                terminate = m_bStopServer;
                            }
                            if (terminate || (comportret != 0))
                            {
                                if (comportret != count_tr)
                                    parent.SrLog.AddInfo(String.Format("dwErrWrite {1:x} received_3 on {0} for send in zone ", Port, comportret), FLAG_WRITE_IN_LOG.ONE_EMPTY_SR);
                                break;
                            }
                            #endregion ВЫПОЛНИТЬ ЗОН КОМАНДУ
                        }
                        else if ((tZbusMsg.abonent == 1) || (tZbusMsg.abonent == 3))
                        {
                            #region ВЫПОЛНИТЬ АДРЕСУЮЩУЮ КОМАДУ
                            // Addressed path: the frame is sent, the answer is awaited through
                            // GetNotice and handled. On a timeout or a bad answer the same frame
                            // is sent again, as long as retries remain.
                            indtyp = 0;/*попытки*/

                            
                            do
                            {
                                #region ПРОВЕРКА ОСТАНОВКИ
                                // Сначало проверим не ждет ли нить — завершения
                                lock (this)
                                {
                                    terminate = m_bStopServer;
                                }

                                if (terminate)
                                {
                                    parent.SrLog.AddInfo(String.Format("Stop command received_4 on {0}  ", Port), FLAG_WRITE_IN_LOG.ONE_EMPTY_SR);
                                    break;
                                }
                                #endregion ПРОВЕРКА ОСТАНОВКИ    

                                doack = 0;
                                /*опрос*/
                                lock (this)
                                {
                                    terminate = m_bStopServer;
                                }
                                // The second LowSend argument is false for polls (code 0) and true
                                // for real commands.
                                if (!m_bStopServer)
                                    comportret = netPOrt.LowSend(sendCharMG, (tZbusMsg.code != 0), true);

                                lock (this)
                                {
                                    terminate = m_bStopServer;
                                }

                                if (terminate)
                                {
                                    parent.SrLog.AddInfo(String.Format("Stop command received_5 on {0}  ", Port), FLAG_WRITE_IN_LOG.ONE_EMPTY_SR);
                                    break;
                                }


                                /*проверка результатов выполнения команды*/

                                int SendResult = comportret;// Результат входящего сообщения
                                // A send failure is reported with extra code 51 if it differs from
                                // the previous result. The check after the switch then ends the
                                // thread.
                                if ( SendResult != 0)
                                {/*ОШБ при отправнлении*/
                                    if (SendResult != count_tr)
                                        if (netPOrt != null)
                                        {
                                            parent.Fire_SystemError((uint)SendResult, 51);
                                        }
                                }
                                else if (!m_bStopServer)
                                {
                                    /*ВЕРНУТья ЛИ СООБЩЕНИИЕ*/
                                    retcons = GetNotice(out tZbusResp);

                                  if ((retcons == 0) &&( tZbusResp!=null)   )
                                  {
                                      // A timeout comes back as result 0 with CodSysError 0x102.
                                      // It is moved to the 0x102 branch so that it is treated like
                                      // a bad frame.
                                      if (tZbusResp.CodSysError == 0x102)
                                          retcons = 0x102;
                                  }

                                  if (!m_bStopServer)
                                    switch (retcons)//чем завершилсь прием
                                    {

                                        case 0:
                                            // Result 0 with a null message comes from GetNotice
                                            // dropping a zone-error answer. It is handled like a
                                            // missing answer in the else branch below.
                                            if (tZbusResp != null)//если ок
                                            {

                                                //если длинный опрос почистить очередь
                                                if ((tReqZbus == null)
                                                    && ((tZbusMsg.abonent == 1) || (tZbusMsg.abonent == 3))
                                                    && (tZbusMsg.code != 0) && (tZbusResp.code != 0xA2))
                                                {
                                                    lock (m_putdequeSO)
                                                    {
                                                        m_putDeque.Dequeue();//вытаскиваем т.к. не нужно уже
                                                        if (m_putDeque.Count == 0) { parent.Fire_PutDequeEmpty(); }
                                                    }
                                                }
                                                /*преобразуем адрес у ответа*/
                                                if ( (tZbusResp.address &0xFF0000) ==0)
                                                {
                                                ZbusMessage qq = tZbusResp;
                                                qq.address = qq.address + (((ulong)tReqAbon.Adr) << 16);
                                                }

                                                //сброс оффлайн улучшенный либо вернули по запросу зоны ответ
                                                if (tReqAbon.IsOffline())
                                                {
                                                    // Any valid answer brings an offline device back and
                                                    // resets its counter.
                                                    parent.Fire_OwnDeviceOnline(tReqAbon.Adr);
                                                }

                                                tReqAbon.ResetOfflineCounter();

                                              /*создать сообщение*/


                                                if (tZbusResp.code != 0)
                                                {
                                                    /*изьяли сообщение*/
                                                    byte[] buf = new byte[tZbusResp.datalength];
                                                    // The payload is copied into a new array of
                                                    // datalength bytes before it is handed to the owner.
                                                    tZbusResp.CopyIN(0, buf);

                                                     parent.Fire_NewMessage(tZbusResp.address, tZbusResp.code, buf, (UInt32)0);

                                                    buf = null;
                                                }
                                                // A plain empty answer from a device that is not in
                                                // a zone follow-up, with the zone-ack bit clear,
                                                // ends the command. The break here and below leaves
                                                // the switch, and doack stays 0.
                                                if ((tZbusResp.code == 0 && !(tReqAbon.ZackWait))
                                                    && !(m_bZoneAck))
                                                {
                                                    break;
                                                }
                                                else if ((tZbusResp != null) && (tZbusResp.code == 0xA2))
                                                {
                                                    // Answer 0xA2 starts the 1500 ms quiet period. The
                                                    // queue is not read again until it ends, and
                                                    // push_back may clear the queue meanwhile.
                                                    m_bDoCommandSkip = true;
                                                    bReceivedA2 = true;

                                                    wath.Restart();
                                                    break;//ПЕРВАЯ ЗОНА А2
                                                }
                                                else
                                                {

                                                    //сброс признака оффлайн - флаг изменяется в корекцию
                                                    // сбросить NAckReq все что исходили из пр ВЕРНУЛИСЬ
                                                    bReceivedA2 = false;
                                            
                                                    // After an ordinary answer the device, or every
                                                    // device in single-level mode, gets NAckWait. Its
                                                    // next frame is then built with the acknowledge bit.
                                                    if (!tReqAbon.ZackWait)//если обычный опрос
                                                    {
                                                        //устоновить NAckReq дя всех у_би_время
                                                        if (m_bOneLevel)
                                                        {
                                                            for (int i = 0; i < m_arrAddresses.Count; i++) m_arrAddresses[i].NAckWait = true;
                                                        }
                                                        else tReqAbon.NAckWait = true;                                                
                                                    }
                                                    else if ((!m_bZoneAck) && tReqAbon.ZackWait)
                                                    {//если первый ответ зоны

                                                        /*ВЕРНУТЬСЯ ВПРОС НАДРЕС И ПОНЯТСЯ ИЗ НЕГО СООБЩЕНИИ*/
                                                        tReqAbon.ZackWait = false;//не ждем уже
                                                        // First zone follow-up for this device: the zone
                                                        // message at the head is peeked and rewritten in
                                                        // place into an abonent 3 message for this device.
                                                        // With doack 2 the outer loop rebuilds and sends it.
                                                        // The queued object itself changes, so every later
                                                        // Peek sees the rewritten form.
                                                        lock (m_putdequeSO)
                                                        tZbusMsg = m_putDeque.Peek();//простой выстрел копии на верху


                                                        TranslateZoneToAddress(tZbusMsg, tReqAbon.Adr);

                                                        Thread.Sleep(wAIT_TIMEOUT);
                                                        doack = 2;//повторения ответа и вернуться в начало И ПЕРЕСТРОИТЬ НОРМ КОМАНДУ!

                                                    }
                                                    else if ((m_bZoneAck) && tReqAbon.ZackWait)
                                                    {//если это был ответ зоны по второму разу устоновить идти дальше
                                                        /*ОЙ СНОВА ВЕРНУЛИСЬ*/
                                                        tReqAbon.ZackWait = false;
                                        
                                                    /*устоновить ЖДЕМ нормальный опрос*/
                                                          if (m_bOneLevel)
                                                        {
                                                            // Second answer in a zone follow-up with the
                                                            // zone-ack bit set: the follow-up for this device is
                                                            // done, and its next frame will carry the
                                                            // acknowledge bit.
                                                            for (int i = 0; i < m_arrAddresses.Count; i++) m_arrAddresses[i].NAckWait = true;
                                                        }
                                                          else tReqAbon.NAckWait = true;

                                                    }
                                                    else
                                                    {
                                                        parent.SrLog.AddInfo(String.Format("Unknown internal server error"));
                                                    }

                                                }/*Перешли к обычному опросу*/


                                            }
                                            else
                                            {/*есть ответ таймаута*/
                                                // No usable answer: the acknowledge bit is dropped
                                                // and the offline counter rises. The owner hears
                                                // about an offline device when IncOfflineCounter
                                                // returns true.
                                                if (m_bOneLevel)
                                                {
                                                    for (int i = 0; i < m_arrAddresses.Count; i++) m_arrAddresses[i].NAckWait = false;
                                                }
                                                else tReqAbon.NAckWait = false;
                                                if (tReqAbon.IncOfflineCounter()) //инкриментировать счетчик 
                                                {
                                                    parent.Fire_OwnDeviceOffline(tReqAbon.Adr);
                                                }
                                                // The retry test is done after the counter is
                                                // incremented. With mAX_POLL_COUNTS 5, failures at
                                                // indtyp 0 to 4 each cause a resend and the sixth
                                                // failure stops, so a silent device gets six sends,
                                                // each followed by a wAIT_TIMEOUT pause.
                                                if (indtyp++ < mAX_POLL_COUNTS)
                                                {
                                                     Thread.Sleep(wAIT_TIMEOUT);
                                                     doack = 1;/*повторение запроса*/
                                                }
                                            }

                                               //Опрос завершен
                                        break;

                                        case 0x102:
                                            {//неправильный прием

                                                // Bad or timed-out answer. The transport is told
                                                // through GetErrorAnsver, and the offline handling
                                                // is the same as above.
                                                netPOrt.GetErrorAnsver();
                                                if (m_bOneLevel)
                                                {
                                                    lock (m_addressesSO)
                                                    {
                                                        for (int i = 0; i < m_arrAddresses.Count; i++) m_arrAddresses[i].NAckWait = false;
                                                    }
                                                }
                                                else tReqAbon.NAckWait = false;
                                                if (tReqAbon.IncOfflineCounter()) //инкриментировать счетчик 
                                                {
                                                    parent.Fire_OwnDeviceOffline(tReqAbon.Adr);
                                                }
                                                // The same limit of six sends as above applies, but
                                                // without the extra sleep, because a timeout has
                                                // already waited wAIT_TIMEOUT inside GetNotice.
                                                if (indtyp++ < mAX_POLL_COUNTS)
                                                {
                                                    doack = 1;/*повторение запроса*/
                                                }
                                            }
                                            break;
                                        default:
                                            {
                                                // Any other result, such as an HRESULT from
                                                // GetNotice, is reported with extra code 2, and the
                                                // command ends.
                                                parent.Fire_SystemError((uint)retcons, 2);
                                            }
                                            break;
                                    }
                                }


                                lock (this)
                                {
                                    terminate = m_bStopServer;
                                }
                                // A nonzero send result sets the local terminate flag. The checks
                                // that follow then leave every loop, and the thread ends even
                                // though m_bStopServer stays false.
                                if (terminate || (comportret != 0))
                                {
                                    if (comportret != count_tr)
                                        parent.SrLog.AddInfo(String.Format("dwErrWrite {1:x} received on {0} for send in address ", Port, comportret), FLAG_WRITE_IN_LOG.ONE_EMPTY_SR);

                                    lock (this)
                                    {
                                    terminate = true;
                                    }

                                    break;
                                }


                            } while (doack == 1);

                            /*Нужно ли повторить формирование сообщения*/

                            if (!terminate)
                            {
                                lock (this)
                                {
                                    terminate = m_bStopServer;
                                }

                            }
                            // The local terminate value is re-read from the stop flag only when it
                            // is false, so a terminate set by a send failure is kept.
                            if (terminate || (comportret != 0))
                            {
                                if (comportret != count_tr)
                                    parent.SrLog.AddInfo(String.Format("ERROR received on {0}  {1} ", Port, comportret), FLAG_WRITE_IN_LOG.ONE_EMPTY_SR);

                                break;
                            }
                            #endregion ВЫПОЛНИТЬ АДРЕСУЮЩУЮ КОМАДУ
                        }

                        if (!terminate)
                        {
                            lock (this)
                            {
                                terminate = m_bStopServer;
                            }
                        }
                        if (terminate || (comportret != 0))
                        {
                            break;
                        }
                        #endregion ВЫПОЛНИТЬ КОМАНДУ

                      


                    } while (doack > 1);// ЕСЛИ НАДО ПОВТОРИЛИ АД

                }
                catch (ThreadAbortException) { }
                catch (Exception e)
                {
                    // Other exceptions are reported with extra code 3. The loop goes on unless the
                    // stop flag is set.
                    parent.InnerErrorLog.AddException(e);
                    retcons = Marshal.GetHRForException(e);
                    parent.Fire_SystemError((uint)retcons, 3);                    
                }

                // Сначало проверим не ждет ли нить — завершения
                if (!terminate)
                {
                    // When the pass ended without a stop, the flag is read again here. Only a true
                    // value ends the thread, and that includes the terminate forced by a send
                    // failure.
                    lock (this)
                    {
                        terminate = m_bStopServer;
                    }
                }
                if (terminate)
                {
                    parent.SrLog.AddInfo(String.Format("Stop command received on {0}  ", Port), FLAG_WRITE_IN_LOG.ONE_EMPTY_SR);
                    break;
                }
            }
            parent.SrLog.AddInfo(String.Format("Server thread on {0} closed ", Port), FLAG_WRITE_IN_LOG.ONE_EMPTY_SR);

            }

            catch (ThreadAbortException)
            {
            }

            catch (Exception e)
            {
                try
                {
                    
                    parent.InnerErrorLog.AddException(e);
                    retcons = Marshal.GetHRForException(e);
                    parent.Fire_SystemError((uint)retcons, 3);
                }
                catch { }
            }

            catch
            {
            }                                   

        }


        /*получить хвост адреса и уровень иерархии для 2 v 3 зн макета*/
        public byte GetHighLevelAdr(ulong address, out byte level)
        {
            // Returns the highest nonzero byte of the address and sets level to that byte's index.
            // For 0x120000 it returns 0x12 with level 2. For 0x0D0C120000 it returns 0x0D with
            // level 4. Addresses of 0xFFFF or less give 0 with level 2.
            if (address == 0L)
            {
                level = 2;
                return 0;
            }
             
            else
            {
                // At least one byte above bit 15 is nonzero in this branch, so the mask loop
                // always stops before the mask reaches zero.
                if ((address > ((UInt64)0x0)) && ((address & (UInt64)0xFFFFFFFFFFFF0000) == 0UL))
                {
                    level = 2;
                    return 0;
                }

                else
                {
                    UInt64 Level0Mask = (UInt64)0xFF00000000000000;
                    byte higherLevelByteNumber = 0;

                    while ((Level0Mask & address) == 0L)//ищим поле уровней вверху
                    {
                        higherLevelByteNumber++;
                        Level0Mask >>= 8;
                    }
                  
                    /*соэранить и вернуть*/
                    level = (byte)(7 - higherLevelByteNumber);

                    return (byte)((address & Level0Mask) >> (56 - higherLevelByteNumber * 8));
                }

            }
        }

        /// <summary>
        /// Adds bytes[indBeg] through bytes[byteslength − 1] to the address, the first at bits
        /// 24–31 and each next one 8 bits higher. byteslength is an end index, not a count. For
        /// example, the tail bytes 0x0C and 0x0D add 0x0D0C000000.
        /// </summary>
        public void SetHighLevelAdr(byte[] bytes, byte indBeg, byte byteslength, ref ulong  address)
        {
            int j=0;
            for (byte i = indBeg; i < byteslength; i++, j++)
                        address += (((ulong)bytes[ i] )) << (j * 8 + 24);                                                  
        }


        /*преобразовать зонси ответе сообщению - саму хвосту адрес*/
        public void TranslateZoneToAddress(ZbusMessage msg, byte targetadr)
        {
            // Marks the message as transparent to one device and rewrites its address in place.
            // The address is shifted down one byte and the target is put in bits 16–23. For
            // example, zone address 0x050700 for target 0x0C becomes 0x0C0507.
            msg.abonent = 3;//теперь указана конкретная зона
            /*уберем зону*/
            ZbusMessage rr = msg;
            rr.address = rr.address >> 8;
            rr = msg;
            rr.address = rr.address + ((ulong)targetadr << 16);
        }

        /**/
        #region ФОРМИРОВАНИЕ ДАТАГРАМЫ ИЗ ЗБУС СООБЩЕНИЯ

        /*МЕТОД ФОРМИРОВАНИЯ ДАТАГРАМЫ ИЗ ЗБУС СООБЩЕНИЯ ИСХОДЯЩЕЙ CreateCommand*/
        private byte[] CreateCommand(ZbusMessage msg, Byte doack)
        {
            // Builds one outgoing frame and returns null after setting CodError if the message
            // does not fit the mode. The layout is a 0xAA marker, a control byte, the length minus
            // one, the address bytes, the code, the optional length and data, the optional extra
            // address bytes, and two check bytes. After that, any 0xAA and 0x88 bytes following
            // the marker are escaped.
            byte messageLength = 0;
            byte indtyp;
            byte[] buf = null;

            // Messages that IsErrorData flags are refused before any checks on address or mode.
            if (msg.IsErrorData())
            {
                msg.CodError = CodeErrorForSendReseiv.ErrCommandForming;
                return null;
            }


            // In multi-level mode an addressed message must have a device byte above bit 15,
            // otherwise the address has no device part to send.
            if ((msg.address & 0xFFFFFFFFFFFF0000) == 0 && (msg.abonent == 1 ))
                if (!m_bOneLevel)
                {
                    msg.CodError = CodeErrorForSendReseiv.Err2CommandForming;
                    return null;
                }

            // A zone in single-level mode may use only bits 16–23. In multi-level mode it may use
            // only bits 8–23. Any other set bit rejects it.
            if ((msg.address & 0xFFFFFFFFFF00FFFF) > 0 && (msg.abonent == 2 ) )
                if (m_bOneLevel)
                {    
                    msg.CodError = CodeErrorForSendReseiv.Err3CommandZForming;
                    return null;
                }

            if ((msg.address & 0xFFFFFFFFFF0000FF) > 0 && (msg.abonent == 2))
                if (!m_bOneLevel)
                {
                    msg.CodError = CodeErrorForSendReseiv.ErrCommandZoneCountByte;
                    return null;
                }

            
            // Zone frames get no answer, so an empty zone poll and a zone frame with the
            // acknowledge bit are both refused.
            if ( (msg.abonent == 2) && (msg.code == 0))
            {
                msg.CodError = CodeErrorForSendReseiv.ErrCommandShortPollInZone;
                return null;
            }

            if ((msg.abonent == 2) && (doack > 0))
            {
                msg.CodError = CodeErrorForSendReseiv.ErrCommandAskInZone;
                return null;
            }
            
            if ( msg.abonent==1 ) /*опрос старщего адреса*/
                {
                    // Addressed layout: bits 16–23 hold the device byte. Nonzero bits 0–15 make it
                    // a three-address frame of 9 bytes plus data instead of the 7-byte two-level
                    // form.
                    UInt16 adr = (UInt16)((msg.address & 0xFF0000) >> 16);// в адресе указаны 2 или 3
                    byte adrMin = (byte)((msg.address & 0xFF00) >> 8);// гарантированно установлено в пользу передача 3х
                    byte adrMax = (byte)((msg.address & 0xFF) >> 0);
                    byte h2Resid = 0;// аддрес выходит за рамки 2 зоны?
                    

                    if ( (adrMin >0) || (adrMax >0) )// если не 2 зона 3я
                        messageLength = (byte)(9 + msg.datalength);
                    else
                        messageLength = (byte)(7 + msg.datalength);

                    // In multi-level mode, levels above 2 add one tail byte per level beyond 2.
                    // Data or a tail also adds a length byte. A poll of 0x120000 stays at 7 bytes,
                    // while 0x0D0C120000 with no data needs 7 + 1 + 2 = 10.
                    if (!m_bOneLevel)
                    {
                        GetHighLevelAdr(msg.address, out h2Resid);// т.е. векторы 3
                        if (h2Resid > 2 || msg.datalength > 0)
                            messageLength++;

                        messageLength += (byte)(h2Resid - 2);
                    }

                    buf = new byte[messageLength];

                    /*ВЫСТАВИТЬ КОМАНДУ ЗАПРОС ПИТАЛОВО*/
                    if (doack > 0)                    
                        buf[1]= 0x80;
                    else 
                        buf[1] = 0x00;


                    if (adrMin == 0 && adrMax == 0)
                        buf[1]++;// признак - 2 зона

                    buf[3] = (byte)adr;//всегда задействовано

                    if ((adrMin > 0)||(adrMax >0))// не 2 зона на 3 адреса transport data
                    {
                        buf[4] = adrMin;
                        buf[5] = adrMax;
                        buf[6] = msg.code;
 
                        if (m_bOneLevel)
                        {
                            if (msg.datalength > 0) msg.CopyIN(7, buf);
                        }
                        else
                        {
                            if (msg.datalength > 0 || h2Resid > 2)//данные или лишние симв+длина
                                buf[7] = msg.datalength;//длина

                            if (msg.datalength > 0) msg.CopyIN(8, buf);//данные

                            // Extra levels are written after the data, lowest first. For
                            // 0x0D0C120000 the first pass takes 0x0D into the last slot and clears
                            // bit range 32–39, and the second takes 0x0C, giving the tail 0x0C,
                            // 0x0D. SetHighLevelAdr restores exactly this order.
                            if (h2Resid > 2)// после 2 зона и длина перезапись
                            {
                           //опр лишние
                                byte[] temp = new byte[h2Resid - 2];
                                ulong temp2 = msg.address;
                                byte level3 = 0;
                                for (int i = 0; i < h2Resid - 2; i++)
                                {
                                    temp[h2Resid - 2 - i - 1] = GetHighLevelAdr(temp2, out level3);
                                    temp2 &= ~((ulong)0xFF << ((h2Resid - i) * 8));

                                }
                                Array.Copy(temp, 0, buf, 8 + msg.datalength, h2Resid - 2);

                            }


                          

                        }
                    }
                    else////transport data 2 level
                    {
                        // The two-level form puts the code right after the device byte. The
                        // optional length, data and tail follow, as in the three-address form.
                        buf[4] = msg.code;


                        if (m_bOneLevel)
                        {

                            if (msg.datalength > 0) msg.CopyIN(5,buf);
                        }
                        else
                        {


                            if (msg.datalength > 0 || h2Resid > 2)//данные или лишние симв+длина
                                buf[5] = msg.datalength;//длина

                            if (msg.datalength > 0) 
                                msg.CopyIN(6, buf);//данные

                            if (h2Resid > 2)// после 2 зона и длина перезапись
                            {
                                //опр лишние
                                byte[] temp = new byte[h2Resid - 2];
                                ulong temp2 = msg.address;
                                byte level3 = 0;
                                for (int i = 0; i < h2Resid - 2; i++)
                                {
                                    temp[h2Resid - 2 - i - 1] = GetHighLevelAdr(temp2, out level3);
                                    temp2 &= ~((ulong)0xFF << ((h2Resid - i) * 8));

                                }
                                Array.Copy(temp, 0, buf, 6 + msg.datalength, h2Resid - 2);
 
                            }

                        }
                    }
                }
           else if (msg.abonent == 3)              //transparent data         // ВСЕГДА
           {
                // Transparent data uses control 0x03, or 0x83 with the acknowledge bit.
                // Single-level mode sends two address bytes (8 bytes plus data). Multi-level mode
                // sends three, plus a length byte when there is data.
                UInt16 adrTh = (UInt16)((msg.address & 0xFF0000) >> 16);
  
                    if (m_bOneLevel)
                    {
                         UInt16 adrMax2 = (UInt16)((msg.address & 0xFF00) >> 8);
                        
                        messageLength = (byte)(8 + msg.datalength);
 
                        buf = new byte[messageLength];

                        if (doack > 0) buf[1] = 0x83; else buf[1] = 0x03;// TD

                        buf[3] = (byte)adrTh;
                        buf[4] = (byte)adrMax2;
                        buf[5] = msg.code;

                        if (msg.datalength > 0) msg.CopyIN(6, buf);

                    }
                    else
                    {
                        UInt16 adrMin2 = (UInt16)((msg.address & 0xFF00) >> 8);
                        UInt16 adrMax2 = (UInt16)((msg.address & 0xFF) >> 0);
                        
                        messageLength = (byte)(9 + msg.datalength);
                        if (msg.datalength > 0) messageLength++;

                        buf = new byte[messageLength];

                        if (doack > 0) buf[1] = 0x83; else buf[1] = 0x03;// TD

                        buf[3] = (byte)adrTh;
                        buf[4] = (byte)adrMin2;
                        buf[5] = (byte)adrMax2;
                        buf[6] = msg.code;
                        if (msg.datalength > 0)
                        {
                            buf[7] = msg.datalength;
                            msg.CopyIN(8, buf);
                        }
                    }

               }
                else
                {
                    // Zone frames use control 0x02 and never carry the acknowledge bit.
                    // Single-level mode sends one zone byte from bits 16–23. Multi-level mode
                    // sends bits 16–23 and 8–15, plus a length byte when there is data.
                    if (msg.abonent == 2)//зона
                    {
                        /*ЕПрямо без двух зон*/
                        if (m_bOneLevel)
                        {
                            UInt16 adrMax1 = (UInt16)((msg.address & 0xFF0000) >> 16);

                            messageLength = (byte)(7 + msg.datalength);

                            buf = new byte[messageLength];

                            buf[1] = 0x02;// БЕЗ ОТВЕТА

                            buf[3] = (byte)adrMax1;
                            buf[4] = msg.code;

                            if (msg.datalength > 0) msg.CopyIN(5, buf);

                        }
                        else
                        {
                            /*идем и с двумя зонами*/
                            UInt16 adrMin1 = (UInt16)((msg.address & 0xFF0000) >> 16);
                            UInt16 adrMax1 = (UInt16)((msg.address & 0xFF00) >> 8);

                            messageLength = (byte)(8 + msg.datalength);
                            if (msg.datalength > 0) messageLength++;

                            buf = new byte[messageLength];

                            buf[1] = 0x02;

                            buf[3] = (byte)adrMin1;
                            buf[4] = (byte)adrMax1;
                            buf[5] = msg.code;

                            if (msg.datalength > 0)
                            {
                                buf[6] = msg.datalength;
                                msg.CopyIN(7, buf);
                            }
                        }
                    }
                }

                #region УСТАНОВИТЬ ПРИЗНАК НАЧАЛА И ДЛИНУ

                // The length byte holds the unescaped frame size minus one, so a 7-byte poll
                // carries 6. It is written before the check bytes and before escaping.
                buf[0] = 0xAA;
                buf[2] = (byte)(messageLength - 1);

                #endregion УСТАНОВИТЬ ПРИЗНАК НАЧАЛА И ДЛИНУ

                #region ПОСЧИТАТЬ КОНТРОЛЬНУЮ СВЯЗКУ

                // The check is computed over the unescaped frame. It is given 1 and messageLength
                // − 3, which for a 7-byte frame means the bytes from index 1 up to just before the
                // two check bytes.
                CCRC temCRC = new CCRC(buf, 1, (byte)(messageLength - 3));
                buf[messageLength - 2] = temCRC.get_highCRC();// Заполняем байт инверсии и младшие 7 бит суммы
                buf[messageLength - 1] = temCRC.get_lowCRC();

                #endregion ПОСЧИТАТЬ КОНТРОЛЬНУЮ СВЯЗКУ

                #region ЗАМЕНА БАЙТОВ И ВЫЧИСЛЕНИЕ КВУ
                // Counts the bytes after the marker that need escaping. Each one grows the frame
                // by one byte, so the start marker stays the only raw 0xAA on the line.
                indtyp = 0;//сколько dle вхоит в дейтаграму 2ДЛУ
                for (byte i = 1; i < messageLength; i++)
                    if ((buf[i] == 0xAA) ||  (buf[i] == 0x88 )  )
                        indtyp++;

                if (indtyp != 0)//если надо заменить ДЛЕ на <P>.
                {
                    
                    byte[] temp = new byte[messageLength + indtyp];
                    
                    temp[0] = buf[0];
                    // 0xAA becomes 0x88 0x22 and 0x88 becomes 0x88 0x00. For example, device byte
                    // 0xAA in a poll turns 0xAA 0x01 0x06 0xAA … into 0xAA 0x01 0x06 0x88 0x22 ….
                    for ( int i = 1, j=1; i < messageLength; i++, j++ )
                    {
                        if (buf[i] == 0xAA)
                        {
                            temp[j++] = 0x88;  temp[j]= 0x22; 
                        }
                        else if (buf[i] == 0x88 )
                        {
                            temp[j++] = 0x88;  temp[j] = 0x00; 
                        }
                        else
                            temp[j] = buf[i]; 
                    }
                


                   return temp;
                }

 	        #endregion ЗАМЕНА БАЙТОВ И ВЫЧИСЛЕНИЕ КВУ


                else  return buf;
            }
        #endregion ФОРМИРОВАНИЕ ДАТАГРАМЫ ИЗ ЗБУС СООБЩЕНИЯ

        #region РАЗБОР ПАКЕТА на ЗБУС командн COM -> Zbus
        /*ОСНОВНЫЙ РАЗБОР ПАКЕТА чтоб получить ответ*/


        /*ТЕХНИЧЕСКИЙ КОНСУМАТОР СОЗДАЕТ Збус сообщение РАЗБОРЩИК напрямую помошнику отправителя сообще
         Этот ответчик! исп для разбора получаемого потока в Zbus
         */
        public ZbusMessage CreateNotice(byte[] bufS, out byte[] buf)
        {
            // Decodes one received frame into a message. Every result is abonent 1. Errors are
            // returned in CodError instead of by throwing. The out buffer gets the unescaped
            // frame, or null when the input is null or shorter than five bytes.
            UInt32 length;
            uint position = 0;

            ZbusMessage msg1 = new ZbusMessage();

            length = (uint)((bufS == null) ? 0 : bufS.Length);// Длина сообщения из компорта для КВУ

            buf=null;

            if (bufS == null) { msg1.CodError = CodeErrorForSendReseiv.Err2CommandForming; return msg1; }// В случае ошибки 
            // The raw frame must be at least 5 bytes long. Null and short input both give
            // Err2CommandForming.
            if (length < 5) { msg1.CodError = CodeErrorForSendReseiv.Err2CommandForming; return msg1; }// В случае если сообщение меньше 5 байт

            buf = new byte[length];//копия чтоб не порвать bufS
            Array.Copy(bufS, buf, length);

            byte writecount = 0;
            byte[] dubl = new byte[length];
            CCRC ReadedCRC;



            #region КОПИРОВАНИЕ СО ВЫБРОСОМ ТЕХНИЧЕСК БАЙТОВ

            // Reverses the escaping done in CreateCommand: 0x88 (136) followed by 0x22 (34) gives
            // 0xAA, and 0x88 followed by 0 gives 0x88. A trailing 0x88, or any other follower,
            // rejects the frame.
            for( writecount=0,position=0; position < length;  writecount++, position++ )
            {
                if (bufS[position] == 136)
                {
                    if (position == length - 1)
                    { msg1.CodError = CodeErrorForSendReseiv.Err2CommandForming; return msg1; }

                    if (buf[++position] == 34)
                        dubl[writecount] = 0xAA;
                    else if (buf[position] == 0)
                        dubl[writecount] = 0x88;
                    else { msg1.CodError = CodeErrorForSendReseiv.ErrCommandForming; return msg1; }
                }
                else
                    dubl[writecount] = buf[position];
            }


            buf = new byte[writecount];
            Array.Copy(dubl, buf, writecount);

            length = writecount;

            #endregion Выкинули все зн кром 88 22

            #region по длине исходящего считали Длину Сообщения
            // The expected frame starts with the control byte, and byte 1 must equal the unescaped
            // length exactly. A larger value gives Err2CommandForming and a smaller one gives
            // ErrCommandForming.
            if (buf[1] > length) { msg1.CodError = CodeErrorForSendReseiv.Err2CommandForming; return msg1; }// В случае ошибки Длины сообщения 
            if (buf[1] < length) { msg1.CodError = CodeErrorForSendReseiv.ErrCommandForming; return msg1; }// В случае ошибки Длины сообщения 
            #endregion

            #region ПОСЧИТАЛТЬ КВУ ВХОД СООБЩ  ПРОВЕРИТЬ КВУ
             // The two last bytes must match a check computed over everything before them,
             // starting at index 0.
             ReadedCRC = new CCRC(buf, 0, (byte)(length - 2));

             if ((ReadedCRC.get_highCRC() != buf[length - 2]) || ReadedCRC.get_lowCRC() != buf[length - 1])                          
             {
                 msg1.CodError = CodeErrorForSendReseiv.ErrCommandForming; return msg1; 
             }

            #endregion

            #region РАЗБОР ПАКЕТА

            #region ИНИЦИАЛИЗИРОВАТЬ РАЗОБР ИНДЕКС

            writecount = 0;

            #endregion ИНИЦИАЛИЗИРОВАТЬ РАЗОБР ИНДЕКС

            msg1.abonent = 1;
           
            msg1.address = 0;
            /*ИНФОРМАЦИОННОЕ СООБЩ ИЗ УСТРОЙ ЗБУС*/
            if (StaticFunction.TESTBIT(buf[0], 0))// Если транспортный пакет
            {
                msg1.address += (UInt64)buf[2] << 16;//3 битовый старщий адерс в 2 зону

                msg1.address += (UInt64)buf[3] << 8;
                msg1.address += buf[4];
                msg1.code = buf[5];


                // Frames longer than 8 bytes carry data. In single-level mode the size is implied
                // (length − 8, from index 6). Otherwise byte 6 gives it and the data starts at
                // index 7.
                if (buf[1] > 8)//ПО ДЛИНЕ СООБЩЕНИЯ ЕСЛИ СООБЩЕНИЕ ИНФОР
                {
                    if (m_bOneLevel)
                    {
                        msg1.datalength = (byte)(buf[1] - 8);
                        if (msg1.datalength > 0)
                            msg1.CopyOut(6, buf, msg1.datalength);
                    }
                    else
                    {
                        msg1.datalength = buf[6];
                        if (msg1.datalength > 0)
                            msg1.CopyOut(7, buf, msg1.datalength);

                        //если длина сообщения больше 9 и данные то хвос адрес 
                        if (buf[1] > (9 + msg1.datalength))
                        {
                            if ((buf[1] - (9 + msg1.datalength)) > 5)
                            {
                                /*не 5 байт хвост*/
                                msg1.CodError = CodeErrorForSendReseiv.ErrCommandForming;
                                return msg1;
                            }

                            /*выдрать хвост адрес*/
                            UInt64 extAddr = 0;
                                
                            SetHighLevelAdr(buf, (byte)(7 + msg1.datalength), (byte)(buf.Length - 2), ref extAddr );

                            /*остальные 5 байт хвоста*/
                            msg1.address +=extAddr;

                        }

                    }
                }
            }
             /*ту хз пакет*/
            else
            {
                msg1.code = buf[2];

                // Short form: the code is in byte 2. Data follows from index 3 when the length is
                // above 5. In multi-level mode byte 3 is the data length and any remaining bytes
                // before the check bytes are extra address levels, again at most 5.
                if (buf[1] > 5)
                {
                    if(m_bOneLevel )
                    {
                        msg1.datalength = (byte)(buf[1] -5);
                        if (msg1.datalength > 0)
                            msg1.CopyOut(3, buf, msg1.datalength);
                    }
                    else
                    {
                        
                        msg1.datalength = buf[3];/*задвинулось*/
                        if (msg1.datalength > 0)
                            msg1.CopyOut(4, buf, msg1.datalength);

                    if (buf[1] > (6 + msg1.datalength))
                    {
                        if ((buf[1] - (6 + msg1.datalength)) > 5)
                        {
                            /*не 5 байт хвост*/
                            msg1.CodError = CodeErrorForSendReseiv.ErrCommandForming;
                            return msg1;
                        }

                        /*выдрать хвост адрес*/
                        UInt64 extAddr = 0;
                        SetHighLevelAdr(buf, (byte)(4 + msg1.datalength), (byte)(buf.Length - 2), ref extAddr);
                        /*остальные 5 байт хвоста*/
                        msg1.address += extAddr;

                    }
            
                    }
                }
            }

            // The zone-ack flag follows bit 7 of every frame that gets this far. Frames rejected
            // earlier leave the flag unchanged.
            if (StaticFunction.TESTBIT(buf[0], 7)) m_bZoneAck = true;
            else
                m_bZoneAck = false;

            #endregion РАЗБОР ПАКЕТА

            return msg1;
        }
        #endregion
       
         #endregion

        #endregion


        /// <summary>
        /// Skipped once a stop is under way, so the Set that StopZB uses to wake the thread is not
        /// undone.
        /// </summary>
        public void DoResetEvent()
        {
             if (!m_bStopServer)
                evtMessRead.Reset();

        }
        /*отпраляем менеджеру сообщение котор получили*/
        public int SetFullMessageReseived()
        {
            // Takes whatever the transport has collected and wakes GetNotice if that is a frame,
            // or if a stop is under way. The stored frame is replaced even when the transport
            // returns null.
            int nRetVal = 0;
            try
            {
                reseivedAnswer = netPOrt.AllReceived();
                if (reseivedAnswer != null)
                {
                    evtMessRead.Set(); 
                }

                if (m_bStopServer)
                    evtMessRead.Set();
            }
            catch (Exception e)
            {
                parent.InnerErrorLog.AddInfoInf("SetFullMessageReseived :");
                parent.InnerErrorLog.AddException(e);
                nRetVal = (int)Marshal.GetHRForException(e);
            }
            return nRetVal;

        }

        /// <summary>
        /// Serial line errors are only logged. Polling is not affected.
        /// </summary>
        public void SysErrorPortHandler(byte port, System.IO.Ports.SerialError sysError)
        {
            parent.InnerErrorLog.AddInfo(String.Format("SysErrorPortHandler-> port {0},{1}", port, sysError.ToString() ) );
        }
        public void SysErrorPortHandler(byte port, uint sysErr, CodeErrorForSendReseiv sysError)
        {
            // Passed to the owner only when either code is nonzero, with the protocol error code
            // used as the extra code.
            if (sysErr != 0 || (uint)sysError != 0)
                parent.Fire_SystemError(sysErr,(int) sysError);
        }

        /*получим информацию*/
        public int GetNotice(out ZbusMessage m_LastMsg)
        {
            // Waits up to wAIT_TIMEOUT ms for an answer and decodes it. The event is not reset
            // here and the stored frame is not cleared, so the event has to be reset before each
            // send for a wakeup to mean a new answer.
            int rezult=0;
            m_LastMsg = null;
byte[] m_LastReseivedCommandChar;

            bool hapsignal = false;
            try
            {
                hapsignal = evtMessRead.WaitOne(wAIT_TIMEOUT);
                if ( hapsignal &&  (reseivedAnswer != null))
                {
                    {                          
                        /*обработка входящей информации*/
                        
                        m_LastMsg = CreateNotice(reseivedAnswer, out m_LastReseivedCommandChar);
                    }
               }
                else
                {                    
                    // A timeout, or a wakeup with no stored frame, gives an empty message marked
                    // with CodSysError 0x102. ServerThread treats that as a bad answer.
                    m_LastMsg = new ZbusMessage(0x00);
                    m_LastMsg.CodSysError = 0x102;
                }

                // Only messages with an error reach this switch. A CodSysError of 1 clears the
                // zone-ack flag and drops the message, so the caller gets 0 and null.
                if ((m_LastMsg != null) && ((m_LastMsg.CodError != 0) || (m_LastMsg.CodSysError!= 0 ) ))
                {
                    switch (m_LastMsg.CodSysError) // return err calss
                    {
                        case 0: break;
                        case 1://trancparent data zonoi
                            m_bZoneAck = false;

                            if (m_LastMsg != null)
                            {
                                m_LastMsg = null;
                            }

                            break;
                        case 2:
                            break;
                    }
                    // The result is 0x102 only for a message that is still present with CodError
                    // set. A timeout message has no CodError and returns 0, and the caller looks
                    // at its CodSysError instead.
                    rezult = ((m_LastMsg != null) && (m_LastMsg.CodError != 0)) ? 0x102 : 0;
                }
               
            }
            catch (Exception e)
            {
                // An exception becomes its HRESULT. ServerThread reports that through its default
                // case with extra code 2.
                rezult=Marshal.GetHRForException(e);
            }
            

            return rezult;
        }


        public void ErrorHandlerForComRead(int errSysCode)
        {
            // Read errors go to the owner with extra code 50.
            parent.Fire_SystemError((uint)errSysCode, 50);
        }

    }

}
