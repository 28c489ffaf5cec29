/*
 * Carries ZBus frames over TCP or UDP and holds the port settings used to open either link or a
 * serial one. Each transport object takes its endpoint from the owning ZBProtocolRealise through
 * PortPropertie() and opens the link with CreateOpenConnection. AsyncRead then starts a background
 * thread that appends every incoming chunk to a shared byte list and notifies the owner through
 * SetFullMessageReseived. The owner sends with LowSend, which empties that list first, and polls
 * AllReceived, which hands the list back only once its length matches the length carried in the
 * frame header. SetAbortFlag stops the reader loop, ClosePort releases the sockets, and the small
 * EventArgs classes wrap serial-port event codes.
 */
using System;
using System.Runtime;
using System.Text;
using Microsoft.Win32;
using System.Runtime.InteropServices;
using System.Threading;
using System.Net;
using System.Net.Sockets;
using System.Net.NetworkInformation;
using System.IO.Ports;

using System.Collections.Generic;
using ZBUS;

namespace ZBUSServer
{
    #region --- Описанеи событий ---
    /// <summary>
    /// Event arguments that carry one SerialError code, set once in the constructor and exposed
    /// read-only through EventType.
    /// </summary>
    public class SerialErrorReceivedEventArgsM : EventArgs
    {
        private SerialError errorType;

        public SerialErrorReceivedEventArgsM(SerialError eventCode)
        {
            errorType = eventCode;
        }
        public SerialError EventType 
        {
            get 
            {
                return errorType;
            }
        }

    }
    /// <summary>
    /// Same pattern for a SerialData code; the constructor is internal, so only this assembly can
    /// create instances.
    /// </summary>
    public class SerialDataReceivedEventArgsM : EventArgs
    {
        internal SerialData receiveType;
        internal SerialDataReceivedEventArgsM(SerialData eventCode)
        {
            receiveType = eventCode;
        }
         public SerialData EventType {
             get
             {
                 return receiveType;
             }
         }

    }
    /// <summary>
    /// Same pattern for a SerialPinChange code, also created only inside this assembly.
    /// </summary>
    public class SerialPinChangedEventArgsM : EventArgs
    {
        private SerialPinChange pinChanged;

        internal SerialPinChangedEventArgsM(SerialPinChange eventCode)
        {
            pinChanged = eventCode;
        }

        public SerialPinChange EventType {
            get
            {
                return pinChanged;
            }
        }
    }
    #endregion
    /// <summary>
    /// Реализация приёма передачи через TCP/IP
    /// </summary>
    class NetTCP_ZBus : TcpClient, IZBProtocol
    {

        /// <summary>
        /// Remote address and port, filled by CreateOpenConnection; the address is also what
        /// isPortExist pings, and isPortExist(IPAddress) replaces it.
        /// </summary>
        IPAddress address;
        int port;
        /// <summary>
        /// Owner that supplies the settings and the two logs and receives the data and error
        /// notifications.
        /// </summary>
        protected ZBProtocolRealise mainProg;
        Thread moThreadRx;
        /// <summary>
        /// Checked by the reader thread on each pass; volatile, so a change made by SetAbortFlag on
        /// another thread is seen without a lock.
        /// </summary>
        private volatile bool abortFlag = false;
        /// <summary>
        /// Client created in CreateOpenConnection; null until then, and set back to null when
        /// ClosePort closes a connected client.
        /// </summary>
        private TcpClient sender = null;

        /// <summary>
        /// Stream of the connected client, shared by the reader thread and LowSend.
        /// </summary>
        private NetworkStream tcpStream = null;
        private bool isOpen = false;
        /// <summary>
        /// Keeps the last exception from CreateOpenConnection, including failures for which the
        /// returned code is still 0.
        /// </summary>
        private Exception exLastException = null;

        // признак, что команда 44 или 55 пришли от канала по 
        private bool previousZoneCommand = false;

        // Собираем ответ
        private List<byte> ReadOneMessage;
        /// <summary>
        /// Guards ReadOneMessage, which the reader thread fills while LowSend clears it and
        /// AllReceived checks and empties it from other threads.
        /// </summary>
        private Object lockReadOneMessage;

        /// <summary>
        /// Only prepares the empty receive list and its lock; no socket exists until
        /// CreateOpenConnection runs.
        /// </summary>
        public NetTCP_ZBus(ZBProtocolRealise _mP)
        {
            mainProg = _mP;
            ReadOneMessage = new List<byte>();
            lockReadOneMessage = new Object();
            previousZoneCommand = false;
            abortFlag = false;
        }
        /// <summary>
        /// Создание и открытие соединение по параметрам протокола
        /// </summary>
        /// <returns>Возвращаем исключение</returns>
        public int CreateOpenConnection()
        {
            // Returns 0 on success or the HRESULT of a failed Connect. A failure before
            // connecting, such as an IPName that IPAddress.Parse rejects, is only logged and
            // stored in exLastException, so the result is 0 and isOpen is not raised.
            int hr = 0;
            try
            {
                address = IPAddress.Parse(mainProg.PortPropertie().IPName);
                port = mainProg.PortPropertie().PortName;
                IPEndPoint remoteEndPoint = new IPEndPoint(address, port);
                sender = new TcpClient();
                try
                {
                    // Connect to the server
                    sender.Connect(remoteEndPoint);

                    // The open flag is raised only after Connect returns, so ISOpen can report
                    // true only for a completed connection.
                    isOpen = true;
                    mainProg.SrLog.AddInfo(String.Format("CreateOpenConnection: {0} ", GetDopName(mainProg.PortPropertie())), FLAG_WRITE_IN_LOG.ONE_EMPTY_SR);
                    mainProg.InnerErrorLog.AddInfo(String.Format("CreateOpenConnection: {0} ", GetDopName(mainProg.PortPropertie())));
                    // _R sizes its buffer from ReceiveBufferSize, so this value also caps each
                    // read at 50 bytes; longer frames arrive over several reads and are joined in
                    // ReadOneMessage.
                    sender.ReceiveBufferSize = 50;

                    tcpStream = sender.GetStream();
                }
                catch (Exception x2)
                {
                    // GetHRForException turns the exception into an HRESULT, which becomes the
                    // return value and is logged in hex.
                    hr = Marshal.GetHRForException(x2);
                    mainProg.InnerErrorLog.AddInfo(String.Format("CreateOpenConnection:ErrorOpen {0} {1:x}", GetDopName(mainProg.PortPropertie()), hr));
                    if (mainProg.SrLog != null)
                        mainProg.SrLog.AddInfo(String.Format("OpenPort:ErrorOpen {0} {1:x}", GetDopName(mainProg.PortPropertie()), hr));
                    exLastException = x2;
                }
            }
            catch (Exception x1)
            {
                exLastException = x1;

                if (mainProg.InnerErrorLog != null)
                    mainProg.InnerErrorLog.AddException2("CreateOpenConnection->",x1);
            }
            return hr;
        }
        public bool ISOpen()
        {
            // All three must hold: a client exists, its socket reports Connected, and the flag set
            // by CreateOpenConnection and cleared by ClosePort is still up.
            if (sender != null && sender.Connected && isOpen)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Закрытие соединения по адресу абонента.
        /// </summary>
        /// <remarks>
        /// Вынести вверх, потому что заработало, как и для COM 
        /// для Net нет конструктора для TcpClient, создаётся он только при открытии соединения
        /// </remarks>
        public uint ClosePort()
        {
            // The flag drops first, so ISOpen is false from here on even when the client is not
            // connected and is therefore left in place; the result is always 0.
            isOpen = false;
            if (sender != null && sender.Connected)
            {
                // Closing the client also closes the stream obtained in CreateOpenConnection,
                // which the reader thread and LowSend use.
                sender.Close();
                sender = null;
                if (mainProg.SrLog != null)
                    mainProg.SrLog.AddInfo(String.Format("ClosePort: {0} ", mainProg.Port), FLAG_WRITE_IN_LOG.ONE_EMPTY_SR);
                if (mainProg.InnerErrorLog != null)
                    mainProg.InnerErrorLog.AddInfo(String.Format("ClosePort: {0} ", mainProg.Port), FLAG_WRITE_IN_LOG.ONE_EMPTY_SR);
            }
            return 0;
        }

        /// <summary>
        /// открыть поток чтения
        /// </summary>
        /// <returns>код ошибки для порта</returns>
        void _R()
        {
            // Reader-thread body started by AsyncRead. Each pass reads whatever the stream
            // returns, appends it to ReadOneMessage under the lock and calls
            // SetFullMessageReseived. A nonzero code from that call or from an exception goes to
            // ErrorHandlerForComRead. Exceptions inside a pass are logged and the loop goes on;
            // only the abort flag or an exception outside the inner handlers ends the thread.
            int hr;
            byte[] readBufferThread;
            int size = 0;
            int realSize = 0;
            byte[] ReadAllMessage = null;

            mainProg.SrLog.AddInfo(String.Format(" ReadThread:  start for {0}", GetDopName(mainProg.PortPropertie())), FLAG_WRITE_IN_LOG.ONE_EMPTY_SR);
            // Because the flag is cleared here, a stop request takes effect only if
            // SetAbortFlag(true) is called after the thread has begun running.
            abortFlag = false;
            try
            {
                while (!abortFlag)
                {
                    hr = 0;
                    try
                    {
                        // Read on every pass, so with the 50 set at open each read takes at most
                        // 50 bytes.
                        size = sender.ReceiveBufferSize;
                        if (ISOpen())
                        {
                            readBufferThread = new byte[size];
                            // Checked again just before the blocking Read, so a stop request made
                            // during the previous pass exits without waiting for more data.
                            if (!abortFlag)
                                realSize = tcpStream.Read(readBufferThread, 0, size);
                            else
                            {
                                break;
                            }
                            // A zero-byte read adds nothing and skips the notification; realSize
                            // also selects the 10 ms pause at the end of the pass.
                            if (realSize != 0)
                            {
                                lock (lockReadOneMessage)
                                {
                                    for (int i = 0; i < realSize; i++)
                                        ReadOneMessage.Add(readBufferThread[i]);

                                    // The copy is taken inside the lock, so the log line below
                                    // works on a snapshot while other threads may change the list.
                                    ReadAllMessage = ReadOneMessage.ToArray();
                                }

                                if (ReadAllMessage != null)
                                {
                                    string text = String.Format("ReceivedEvent {0}: {1}", realSize, StaticFunction.getDataText(ReadAllMessage));
                                    mainProg.SrLog.AddInfo(text, FLAG_WRITE_IN_LOG.WRITE_ALL);
                                }

                                // Called after every non-empty chunk; this loop does not check
                                // whether a frame is complete, which AllReceived does.
                                hr = mainProg.SetFullMessageReseived();
                            } 
                        }
                    }
                    catch (Exception x)
                    {
                        try
                        {
                            // Any failure in the pass becomes an HRESULT for the error handler
                            // below; the nested try keeps a failing log call from ending the
                            // thread.
                            hr = Marshal.GetHRForException(x);
                            String Text1 = String.Format("ErroRead: {0}", hr);
                            mainProg.InnerErrorLog.AddException2(Text1, x);
                        }
                        catch (Exception x2)
                        {
                        }
                    }
                    if (hr != 0)
                    {
                        try
                        {
                            // The owner decides what a read error means; anything it throws is
                            // logged and swallowed, so the loop keeps running.
                            mainProg.ErrorHandlerForComRead(hr);
                        }
                        catch (Exception x)
                        {
                            try
                            {
                                int hr2 = Marshal.GetHRForException(x);
                                String Text1 = String.Format("ErrorHandleError: {0} {1}", hr, hr2);
                                mainProg.InnerErrorLog.AddException2(Text1, x);
                            }
                            catch (Exception x2)
                            {
                            }
                        }
                    }
                    // Pacing: 1 s between passes while the link is closed, 10 ms after a zero-byte
                    // read, and no pause after data, so the next chunk is read at once. realSize
                    // keeps the previous read's value in passes where no read happened.
                    if (!abortFlag)
                    {
                        if (!ISOpen())
                            Thread.Sleep(1000);
                        else
                            if (realSize == 0) { Thread.Sleep(10); }
                    }

                }//while (!abortFlag)

                mainProg.SrLog.AddInfo(String.Format(" ReadThread:  stop for {0}", GetDopName(mainProg.PortPropertie())), FLAG_WRITE_IN_LOG.ONE_EMPTY_SR);
            }
            catch (ThreadAbortException x)
            {
                // The abort is logged; the runtime raises it again at the end of this block, so
                // the thread still ends.
                mainProg.InnerErrorLog.AddException(x);
            }
            catch (Exception x)
            {
                try
                {
                    mainProg.InnerErrorLog.AddException(x);
                    int hr2 = Marshal.GetHRForException(x);
                    // Any other exception that leaves the loop ends the thread, and the owner is
                    // told through Fire_SystemError with the HRESULT and code 3.
                    mainProg.Fire_SystemError((uint)hr2, 3);
                }
                catch (Exception x1)
                {
                }
            }
        }

        /// <summary>
        /// Регистрация приема по событию, запуск потока
        /// </summary>
        /// <returns>Код ошибки</returns>
        public int AsyncRead()
        {
            // Starts the reader thread only when ISOpen is true and otherwise does nothing. The
            // result is always 0, because start failures are only logged. Each call that finds the
            // link open starts another reader on the same stream.
            int hr = 0;
            try
            {
                if (ISOpen())
                {
 
                    moThreadRx = new Thread(new ThreadStart(_R));
                    // The thread name carries the endpoint, which tells readers of different
                    // connections apart in a debugger.
                    moThreadRx.Name = String.Format("ReadTCP{0}",GetDopName(mainProg.PortPropertie()));
                    moThreadRx.Start();
                    mainProg.SrLog.AddInfo(String.Format("AsyncRead:Start {0} ", GetDopName(mainProg.PortPropertie())), FLAG_WRITE_IN_LOG.ONE_EMPTY_SR);
                }

            }
            catch (Exception x)
            {

                String Text1 = String.Format("AsyncRead:Error {0} {1} ", GetDopName(mainProg.PortPropertie()), x.Message);
                mainProg.SrLog.AddException2(Text1, x);
            }
            return hr;
        }

        /// <summary>
        /// Проверка доступности абонента
        /// </summary>
        /// <param name="port">Номер порта абонента</param>
        /// <returns>Есть или нет</returns>
        public bool isPortExist(int port)
        {
            // The port argument is not used. The stored address is pinged with a 1000 ms timeout,
            // so a true result shows only that the host answers ICMP echo, not that the TCP port
            // accepts connections. Any exception, including one from a null address, gives false.
            Ping ping = new Ping();
            try
            {
                if (mainProg.InnerErrorLog != null)
                    mainProg.InnerErrorLog.AddInfo(String.Format("isPortExist->adr {0} {1}", address.Address, address.ToString()));
                PingReply reply = ping.Send(address, 1000);

                if (reply.Status == IPStatus.Success)
                    return true;
                else
                    if (mainProg.SrLog != null)
                        mainProg.SrLog.AddInfo(String.Format("isPortExist: {0} {1}", mainProg.Port, reply.Status), FLAG_WRITE_IN_LOG.ONE_EMPTY_SR);
            }
            catch (Exception x)
            {
                if (mainProg.InnerErrorLog != null)
                mainProg.InnerErrorLog.AddException2("isPortExist->",x);
            }
            return false;
        }

        /// <summary>
        /// Проверка доступности абонента
        /// </summary>
        /// <param name="port">Номер порта абонента</param>
        /// <returns>Есть или нет</returns>
        public bool isPortExist(IPAddress addressIP)
        {
            // Replaces the stored address, which CreateOpenConnection otherwise sets, and then
            // pings it.
            address = addressIP;
            return isPortExist(0);
        }

        /// <summary>
        /// Устанавливаем флаг в Тру, что бы выйти из потока ReadCom
        /// </summary>
        /// Раньше надо было устанавливать в мейн данных флаг TSD_NULL, это для
        /// того, чтобы обработка приёма останосились. Теперь убрал обработку из _R()
        /// и можно делать, только флаг abortFlag
        public void SetAbortFlag(bool val)
        {
            // Only sets the flag; the reader thread sees it at its next check, which can come
            // after a blocking Read returns.
            abortFlag = val;
        }

        public string GetDopName(PortPropertie pr)
        {
             // Endpoint text used in log lines and in the reader thread's name: remote IP and
             // port.
             return String.Format(" endpoint {0} {1}", pr.IPName, pr.PortName); 
        }

        // ERROR_PORT_NOT_OPEN - запись вне соединения
        public int LowSend(byte[] buf, bool inLog, bool DoReset)
        {
            // Returns 0 on success and ERROR_PORT_NOT_OPEN both when the link is closed and when
            // any step of the send throws, so the code alone does not tell these cases apart. The
            // exception itself goes to InnerErrorLog.
            int hr = 0;
            if (ISOpen())
            {
                try
                {
                    lock (lockReadOneMessage)
                    {
                        // Emptying the receive list before sending means AllReceived assembles
                        // only bytes that arrive after this request; a leftover partial frame is
                        // dropped.
                        ReadOneMessage.Clear();
                    }
                    // buf must hold at least two bytes, or the index throws and the call reports
                    // ERROR_PORT_NOT_OPEN. A second byte above 3 forces the ONE_EMPTY_SR log level
                    // whatever inLog says: 4 forces it, while 3 keeps the caller's choice.
                    if (buf[1] > 3) inLog = true;
                    String Text1 = String.Format("Send: {0:x}",StaticFunction.getDataText(buf));
                    if( inLog ) mainProg.SrLog.AddInfo(Text1, FLAG_WRITE_IN_LOG.ONE_EMPTY_SR);
                    else mainProg.SrLog.AddInfo(Text1, FLAG_WRITE_IN_LOG.WRITE_ALL);
                    // Locking on this object keeps the timer reset and the write of one frame
                    // together, so two senders on the same object cannot interleave bytes on the
                    // stream.
                    lock (this)
                    {
                        // Здесь сбрасываем события для таймера (Минимальное время между опросом на разных портах)
                        if (DoReset)
                            mainProg.DoResetEvent();
                        // пытаемся записать сразу сообщением в равное количество байт
                        sender.SendBufferSize = buf.Length;
                        // Write returns once the buffer is handed to the socket; the reply is
                        // collected by the reader thread, not here.
                        tcpStream.Write(buf, 0, buf.Length);
                    }
                            
                }

                catch (Exception x)
                {
                    hr = Marshal.GetHRForException(x);
                    mainProg.InnerErrorLog.AddException(x);
                }
                // Every nonzero HRESULT is collapsed into the one protocol code.
                if (hr != 0) hr = (int)ErrorsPROTOCOL.ERROR_PORT_NOT_OPEN;
            }
            else hr = (int)ErrorsPROTOCOL.ERROR_PORT_NOT_OPEN;

            return hr;
        }

        /// <summary>
        /// Получение ответа в ввиде ошибки.
        /// Распаковка сообщения.
        /// </summary>
        public void GetErrorAnsver()
        {
            try
            {
                // Logs what has been collected so far without clearing it, so the bytes remain for
                // a later AllReceived or LowSend.
                if ( ReadOneMessage != null && ReadOneMessage.Count > 0 )
                {
                    byte[] buf = ReadOneMessage.ToArray();
                    mainProg.SrLog.AddInfo(String.Format("ErrorReceived : {0}", StaticFunction.getDataText(buf)), FLAG_WRITE_IN_LOG.ONE_EMPTY_SR);
                }
            }
            catch (Exception x)
            {
                mainProg.InnerErrorLog.AddException(x);
            }
        }

        /// <summary>
        /// Получение ответа.
        /// Распаковка сообщения.
        /// </summary>
        public byte[] AllReceived()
        {
            
            // Returns the collected bytes only when their count equals the expected frame length,
            // and then empties the list; otherwise returns null and keeps the bytes for the next
            // call. Fewer than three bytes always give null.
            byte[] bufff = null;
            // надо смотреть по лиши длине на случай, если пришло несколько сообщений
            // как несколько PDU 
            try
            {
                lock (lockReadOneMessage)
                {
                    if (ReadOneMessage.Count > 2)
                    {
                        int realSize = 0;
                        // Length rule: after a leading 0x88 the length byte is the third one,
                        // otherwise the second. Every 0x88 byte in the list, the first one
                        // included, then adds one. Example: 01 05 10 20 30 gives 5, equal to the
                        // count, so it is returned; 88 01 04 11 22 gives 4 + 1 = 5, also complete;
                        // 01 06 10 20 30 gives 6 against 5 and waits for more.
                        if (ReadOneMessage[0] == 0x88) 
                            realSize = ReadOneMessage[2];
                        else
                            realSize = ReadOneMessage[1];

                            for (int i = 0; i < ReadOneMessage.Count; i++)
                            {
                                if (ReadOneMessage[i] == 0x88) realSize++;
                            }

                        // Only an exact match counts; once more bytes than the computed length are
                        // present this no longer matches, and null is returned until LowSend
                        // clears the list.
                        if (realSize == ReadOneMessage.Count)
                        {
                            bufff = ReadOneMessage.ToArray();
                            bool full = true;
                            // A five-byte frame whose first and third bytes are zero is logged
                            // without its contents at WRITE_ALL; every other complete frame is
                            // logged in full at ONE_EMPTY_SR.
                            if (bufff.Length == 5 && bufff[2] == 0x00 && bufff[0] == 0x00) full = false;
                            string text = full ? String.Format("Received all {0}", StaticFunction.getDataText(bufff)) : String.Format("Received all");
                            if (full) mainProg.SrLog.AddInfo(text, FLAG_WRITE_IN_LOG.ONE_EMPTY_SR);
                            else
                                mainProg.SrLog.AddInfo(text, FLAG_WRITE_IN_LOG.WRITE_ALL);

                            // Clearing under the same lock keeps the reader from adding bytes to a
                            // frame that has already been handed out.
                            ReadOneMessage.Clear();
                        }
                    }
                }
            }

            catch (Exception x)
            {
                
                // On failure the partial data is logged and null is returned; the list is not
                // cleared.
                GetErrorAnsver();
                
                mainProg.InnerErrorLog.AddException(x);
            }
            return bufff;
            
        }
    }


    /// <summary>
    /// Реализация приёма передачи через UDP
    /// </summary>
    // Отправка идёт на удалённый порт, а получение на локальном порту (PortLocalName),
    // т.е. они должны быть разными.
    class NetUDP_ZBus : IZBProtocol
    {

       
        /// <summary>
        /// Remote address that LowSend sends to and isPortExist pings; filled by
        /// CreateOpenConnection.
        /// </summary>
        IPAddress address;
        /// <summary>
        /// Destination of every datagram that LowSend sends.
        /// </summary>
        IPEndPoint ipEndPoint;
        int port;
        /// <summary>
        /// Port the reader thread binds its receiving client to, taken from PortLocalName.
        /// </summary>
        int localPort = 0;
        protected ZBProtocolRealise mainProg;
        Thread moThreadRx;
        private volatile bool abortFlag = false;
        /// <summary>
        /// Unbound client used only for sending; receiving goes through receivingUdpClient.
        /// </summary>
        private UdpClient sender = null;
        /// <summary>
        /// Created by the reader thread when it starts, and closed either in that thread's finally
        /// block or by ClosePort.
        /// </summary>
        private UdpClient receivingUdpClient = null;
        private bool isOpen = false;
        private Exception exLastException = null;

        // признак, что команда 44 или 55 пришли от канала по 
        private bool previousZoneCommand = false;
        // Собираем ответ
        private List<byte> ReadOneMessage;
        /// <summary>
        /// Guards ReadOneMessage across the reader thread, LowSend and AllReceived.
        /// </summary>
        private Object lockReadOneMessage;
        
        public NetUDP_ZBus(ZBProtocolRealise _mP)
        {
            mainProg = _mP;
            ReadOneMessage = new List<byte>();
            lockReadOneMessage = new Object();
            previousZoneCommand = false;
            abortFlag = false;
        }
        /// <summary>
        /// Создание и открытие соединение по параметрам протокола
        /// </summary>
        /// <returns>Возвращаем исключение</returns>
        public int CreateOpenConnection()
        {
            // No packet is exchanged here: the call only parses the address, builds the endpoint
            // and creates the sending client, so it succeeds for any parseable address whether or
            // not the peer exists. A failure returns its HRESULT and does not raise isOpen.
            int hr = 0;
            try
            {
                //==========================================
                // ЭТО UDP
                //==========================================

                address = IPAddress.Parse(mainProg.PortPropertie().IPName);
                port = mainProg.PortPropertie().PortName;
                localPort = mainProg.PortPropertie().PortLocalName;

                ipEndPoint = new IPEndPoint(address, port);
                
                sender = new UdpClient();

                isOpen = true;
                mainProg.SrLog.AddInfo(String.Format("CreateOpenConnection: {0} ", GetDopName(mainProg.PortPropertie())), FLAG_WRITE_IN_LOG.ONE_EMPTY_SR);
                mainProg.InnerErrorLog.AddInfo(String.Format("CreateOpenConnection: {0} ", GetDopName(mainProg.PortPropertie())));

            }
            catch (Exception x)
            {
                hr = Marshal.GetHRForException(x);
                exLastException = x;
                mainProg.InnerErrorLog.AddInfo(String.Format("CreateOpenConnection:ErrorOpen {0} {1:x}", GetDopName(mainProg.PortPropertie()), hr));
                if (mainProg.SrLog != null) mainProg.SrLog.AddInfo(String.Format("OpenPort:ErrorOpen {0} {1:x}", GetDopName(mainProg.PortPropertie()), hr));
            }
            
            return hr;
        }
        public bool ISOpen()
        {                
           // With no connection to check, the link counts as open as soon as the sending client
           // exists and the flag is up; whether the peer can be reached plays no part.
           if (sender != null && isOpen)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Закрытие соединения по адресу абонента.
        /// </summary>
        /// <remarks>
        /// Вынести вверх, потому что заработало, как и для COM 
        /// для Net нет конструктора для TcpClient, создаётся он только при открытии соединения
        /// </remarks>
        public uint ClosePort()
        {
            // Closes the sending client and drops the flag; the receiving client is closed
            // afterwards in any case, even when the sending one was already gone.
            if (sender != null && isOpen)
            {
                sender.Close();
                sender = null;
                if (mainProg.SrLog != null)
                    mainProg.SrLog.AddInfo(String.Format("ClosePort: {0} ", mainProg.Port), FLAG_WRITE_IN_LOG.ONE_EMPTY_SR);

            }

            isOpen = false;

            if (receivingUdpClient != null )
            {
                receivingUdpClient.Close();
                receivingUdpClient = null;
            }

            return 0;
        }

        /// <summary>
        /// открыть поток чтения
        /// </summary>
        /// <returns>код ошибки для порта</returns>
        void _R()
        {
            // Reader-thread body for UDP. It binds a receiving client to the local port; then each
            // pass waits for one datagram, appends its bytes to ReadOneMessage under the lock and
            // calls SetFullMessageReseived. Nonzero codes go to ErrorHandlerForComRead. The
            // receiving client is closed in finally however the loop ends.
            int hr;
            byte[] readBufferThread = null;
            int realSize = 0;
            byte[] ReadAllMessage = null;

            mainProg.SrLog.AddInfo(String.Format(" ReadThread:  start for {0}", GetDopName(mainProg.PortPropertie())), FLAG_WRITE_IN_LOG.ONE_EMPTY_SR);
            abortFlag = false;
            // True means no datagram was handled in the pass, which selects the 10 ms pause at its
            // end; handling a datagram sets it false, so the next Receive starts at once.
            Boolean hrRealeseEvent = true;
            try
            {
                IPEndPoint RemoteIpEndPoint = null;
                // If binding fails, for example because the local port is already in use, the
                // exception leaves the loop, is reported through Fire_SystemError and ends the
                // thread.
                receivingUdpClient = new UdpClient(localPort);

                while (!abortFlag)
                {
                    hr = 0;
                    hrRealeseEvent = true;
                    try
                    {
                        if (ISOpen())
                        {

                            // Receive blocks until a datagram arrives and fills RemoteIpEndPoint
                            // with its sender; datagrams from any source are accepted, not only
                            // from ipEndPoint.
                            readBufferThread = receivingUdpClient.Receive(ref RemoteIpEndPoint);

                            if (readBufferThread != null && readBufferThread.Length != 0)
                            {
                                lock (lockReadOneMessage)
                                {

                                    // A whole datagram is appended at once, so a frame split over
                                    // several datagrams is joined here and checked later by
                                    // AllReceived.
                                    for (int i = 0; i < readBufferThread.Length; i++)
                                        ReadOneMessage.Add(readBufferThread[i]);

                                    ReadAllMessage = ReadOneMessage.ToArray();
                                }


                                if (ReadAllMessage != null)
                                {
                                    String text = String.Format("ReceivedEvent {0}: {1} ", readBufferThread.Length, StaticFunction.getDataText(ReadAllMessage));
                                    mainProg.SrLog.AddInfo(text, FLAG_WRITE_IN_LOG.WRITE_ALL);
                                }

                                hr = mainProg.SetFullMessageReseived();
                                readBufferThread = null;
                                hrRealeseEvent = false;

                            }
                        }
                    }
                    catch (Exception x)
                    {
                        try
                        {
                            hr = Marshal.GetHRForException(x);
                            // Only the HRESULT is logged; the exception details are not kept.
                            mainProg.InnerErrorLog.AddInfo(String.Format("ErroRead: {0}", hr));
                        }
                        catch (Exception x2)
                        {
                        }
                    }
                    if (hr != 0)
                    {
                        try
                        {
                            mainProg.ErrorHandlerForComRead(hr);
                        }
                        catch (Exception x)
                        {
                            try
                            {
                                int hr2 = Marshal.GetHRForException(x);
                                mainProg.InnerErrorLog.AddInfo(String.Format("ErrorHandleError: {0} {1}", hr, hr2));
                            }
                            catch (Exception x2)
                            {
                            }
                        }
                    }
                    // Pacing: 1 s between passes while closed, 10 ms when no datagram was handled,
                    // and no pause after one was handled.
                    if (!abortFlag)
                    {
                        if (!ISOpen())
                            Thread.Sleep(1000);
                        else
                            if (hrRealeseEvent) { Thread.Sleep(10); }
                    }
                }//while (!abortFlag)
                mainProg.SrLog.AddInfo(String.Format(" ReadThread:  stop for COM{0}", GetDopName(mainProg.PortPropertie())), FLAG_WRITE_IN_LOG.ONE_EMPTY_SR);
            }
            catch (ThreadAbortException x)
            {
                mainProg.InnerErrorLog.AddException(x);
            }
            catch (Exception x)
            {
                try
                {
                    mainProg.InnerErrorLog.AddException(x);
                    int hr2 = Marshal.GetHRForException(x);
                    mainProg.Fire_SystemError((uint)hr2, 3);
                }
                catch (Exception x1)
                {
                }
            }
            finally
            {
                // Runs on every exit path so the local port is released; ClosePort may already
                // have closed and cleared the client.
                if( receivingUdpClient != null )receivingUdpClient.Close();
                receivingUdpClient = null;
            }
        }

        /// <summary>
        /// Регистрация приема по событию, запуск потока
        /// </summary>
        /// <returns>Код ошибки</returns>
        public int AsyncRead()
        {
            // Starts the reader thread only when ISOpen is true; unlike the TCP version, an
            // exception during start is returned as its HRESULT.
            int hr = 0;
            try
            {
                if (ISOpen())
                {
                    moThreadRx = new Thread(new ThreadStart(_R));
                    moThreadRx.Name = String.Format("ReadUDP {0}", GetDopName(mainProg.PortPropertie())); 
                    moThreadRx.Start();
                    mainProg.SrLog.AddInfo(String.Format("AsyncRead:Start  UDP m{0} ", GetDopName(mainProg.PortPropertie())));
                }

            }
            catch (Exception x)
            {
                hr = Marshal.GetHRForException(x);
                mainProg.SrLog.AddInfo(String.Format("AsyncRead:Error UDP {0} {1:x}", GetDopName(mainProg.PortPropertie()), hr));
            }
            return hr;
        }

        /// <summary>
        /// Проверка доступности абонента
        /// </summary>
        /// <param name="port">Номер порта абонента</param>
        /// <returns>Есть или нет</returns>
        public bool isPortExist(int port)
        {
            // The port argument is not used. The stored remote address is pinged with a 1000 ms
            // timeout, which says nothing about whether anything listens on the UDP ports. Errors,
            // including a null address before CreateOpenConnection or the other overload has run,
            // give false.
            Ping ping = new Ping();
            try
            {
                PingReply reply = ping.Send(address, 1000);
                if (reply.Status == IPStatus.Success)
                    return true;
                else
                    if (mainProg.SrLog != null)
                        mainProg.SrLog.AddInfo(String.Format("isPortExist: {0} {1}", mainProg.Port, reply.Status), FLAG_WRITE_IN_LOG.ONE_EMPTY_SR);
            }
            catch (Exception x)
            {
                 if (mainProg.InnerErrorLog != null)
                    mainProg.InnerErrorLog.AddException2("isPortExist->", x);
            }
            return false;
        }
        /// <summary>
        /// Проверка доступности абонента
        /// </summary>
        /// <param name="port">Номер порта абонента</param>
        /// <returns>Есть или нет</returns>
        public bool isPortExist(IPAddress _address)
        {
            address = _address;
            return isPortExist(0);
        }


        /// <summary>
        /// Устанавливаем флаг в Тру, что бы выйти из потока ReadCom
        /// </summary>
        /// Раньше надо было устанавливать в мейн данных флаг TSD_NULL, это для
        /// того, чтобы обработка приёма останосились. Теперь убрал обработку из _R()
        /// и можно делать, только флаг abortFlag
        public void SetAbortFlag(bool val)
        {
            // The reader sees the flag only after its current Receive returns or fails.
            abortFlag = val;
        }

        public string GetDopName(PortPropertie pr)
        {
            // Adds the connection type and the local listening port to the endpoint text used in
            // logs and in the thread name.
            return String.Format(  "{3} endpoint {0} {1} localPort {2}", pr.IPName, pr.PortName, pr.PortLocalName,pr.CType);  
        }

        // ERROR_PORT_NOT_OPEN - запись вне соединения
        public int LowSend(byte[] buf, bool inLog, bool DoReset)
        {
            // Same result rule as the TCP send: 0 on success, ERROR_PORT_NOT_OPEN when closed or
            // on any exception.
            int hr = 0;
            if (ISOpen())
            {
                try
                {
                    lock (lockReadOneMessage)
                    {
                        // Pending bytes are dropped so the reply to this datagram is assembled
                        // from scratch.
                        ReadOneMessage.Clear();
                    }
                    // As in the TCP send, buf needs two bytes, and a second byte above 3 forces
                    // the ONE_EMPTY_SR log level.
                    if (buf[1] > 3) inLog = true;
                    String Text1 = String.Format("Send: {0:x}", StaticFunction.getDataText(buf));
                    if( inLog ) mainProg.SrLog.AddInfo(Text1, FLAG_WRITE_IN_LOG.ONE_EMPTY_SR);
                    else mainProg.SrLog.AddInfo(Text1, FLAG_WRITE_IN_LOG.WRITE_ALL);
                    // The lock on this object serializes the timer reset and the datagram send
                    // across callers.
                    lock (this)
                    {
                        // Здесь сбрасываем события для таймера (Минимальное время между опросом на разных портах)
                        if (DoReset)
                            mainProg.DoResetEvent();
                        // пытаемся записать сразу сообщением в равное количество байт
                        Int32 sendBytes = sender.Send(buf, buf.Length,ipEndPoint);
                        // A short send is only logged; hr stays 0, so the caller still sees
                        // success.
                        if( sendBytes !=  buf.Length)
                        {
                            Text1 = String.Format(" Ошибка отправки данных {0} != {1}", sendBytes,buf.Length);
                            mainProg.SrLog.AddInfo(Text1, FLAG_WRITE_IN_LOG.ONE_EMPTY_SR);
                        }
                       }
                            
                }

                catch (Exception x)
                {
                    hr = Marshal.GetHRForException(x);
                    mainProg.InnerErrorLog.AddException(x);
                }
                if (hr != 0) hr = (int)ErrorsPROTOCOL.ERROR_PORT_NOT_OPEN;
            }
            else hr = (int)ErrorsPROTOCOL.ERROR_PORT_NOT_OPEN;

            return hr;
        }

        /// <summary>
        /// Получение ответа в ввиде ошибки.
        /// Распаковка сообщения.
        /// </summary>
        public void GetErrorAnsver()
        {
            try
            {
                // Logs the bytes collected so far and leaves the list intact.
                if ( ReadOneMessage != null && ReadOneMessage.Count > 0 )
                {
                    byte[] buf = ReadOneMessage.ToArray();
                    mainProg.SrLog.AddInfo(String.Format("ErrorReceived : {0}", StaticFunction.getDataText(buf)), FLAG_WRITE_IN_LOG.ONE_EMPTY_SR);
                }
            }
            catch (Exception x)
            {
                mainProg.InnerErrorLog.AddException(x);
            }
        }

        /// <summary>
        /// Получение ответа.
        /// Распаковка сообщения.
        /// </summary>
        public byte[] AllReceived()
        {
            
            byte[] bufff = null;
            try
            {
                lock (lockReadOneMessage)
                {
                    // Same length rule as the TCP version: the length byte is at index 2 after a
                    // leading 0x88 and at index 1 otherwise, plus one for every 0x88 byte; the
                    // frame is handed out only when this matches the count exactly.
                    if ( ReadOneMessage.Count > 2 )
                    {
                        int realSize = 0;
                        if (ReadOneMessage[0] == 0x88) realSize = ReadOneMessage[2];
                        else
                            realSize = ReadOneMessage[1];

                        for (int i = 0; i < ReadOneMessage.Count; i++)
                        {
                            if (ReadOneMessage[i] == 0x88) realSize++;
                        }

                        if (realSize == ReadOneMessage.Count)
                        {
                            bufff = ReadOneMessage.ToArray();
                            bool full = true;
                            // Five-byte frames with zero first and third bytes are logged briefly
                            // at WRITE_ALL; others are logged in full at ONE_EMPTY_SR.
                            if (bufff.Length == 5 && bufff[2] == 0x00 && bufff[0] == 0x00) full = false;
                            string text = full ? String.Format("(UDP)Received all {0}", StaticFunction.getDataText(bufff)) : String.Format("Received all");

                            if (full) mainProg.SrLog.AddInfo(text, FLAG_WRITE_IN_LOG.ONE_EMPTY_SR);
                            else
                                mainProg.SrLog.AddInfo(text, FLAG_WRITE_IN_LOG.WRITE_ALL);


                            // Clearing inside the lock makes the next datagram start a new frame.
                            ReadOneMessage.Clear();
                        }
                        
                    }
                }
            }

            catch (Exception x)
            {
                // On failure the partial bytes are logged, null is returned and the list is kept.
                GetErrorAnsver();
                mainProg.InnerErrorLog.AddException(x);
            }
            return bufff;
        }
    }

    /// <summary>
    /// Настройки порта
    /// </summary>
    public class PortPropertie
    {
        // Значения параметров логгера
        public const string LOG_DEFAULT_TEMPLATE    = "checker";
        /// <summary>
        /// Default number of log files; Init also uses it as the default for MaxOfflinePollings.
        /// </summary>
        public const int LOG_DEFAULT_COUNT          = 20;
        /// <summary>
        /// Default log size, 1048576 = 1024 × 1024.
        /// </summary>
        public const int LOG_DEFAULT_SIZE           = 1048576;

        // ответ на пинг
        public const int MAX_WAIT_ANSWER_PING       = 1000;
        // параметры последовательного порта, кроме имени
        private int portBaundRate;
        private System.IO.Ports.Parity portParity;
        private System.IO.Ports.StopBits portStopBits;
        private byte portDataBits;
        private int portReadTimeout;
        private int portWriteTimeout;
        // Имя сетевого порта компьютера для отправки 
        private int portName;
        // Имя порта компьютера для отправки 
        private int portSendName;
        // Порт учитывается для UDP
        private int portLocalName;
        // Имя сетевого порта устройства
        private string ipName;

        // максимальное количество невосприятий, после которого считаем, что порт не существует
        private int mAX_OFFLINE_POLLINGS;

        /// <summary>
        /// какой потчок использовать для опроса ABR
        ///  true - чтение по событию
        ///  false - чтение в потоке
        /// </summary>
        private bool threadOrEvent;

        private string grz;


        #region Логгер
        public string LogNameTemplate { get; set; }
        public int    LogSize { get; set; }
        public int    LogCount { get; set; }
        public string LogPath { get; set; }
        #endregion

        /// <summary>
        /// Starts as COM; the connection type decides which fields CopyInit copies and which ones
        /// isEqual and GetOPisConnect look at.
        /// </summary>
        private ConnectType cType = ConnectType.COM; 
        /// <summary>
        /// Инициализация по умолчанию
        /// </summary>
        public PortPropertie()
        {
            // Fills every default; the copy constructor below does not call this.
            Init();
        }
        /// <summary>
        /// Копировальная инициализация
        /// </summary>
        /// <param name="other">параметры для копирования</param>
        public PortPropertie(PortPropertie other)
        {
            // Only CopyInit runs, and its description string is discarded. For a TCP or UDP source
            // the serial fields are not copied and keep their type defaults.
            CopyInit(other);
        }
        /// <summary>
        /// Инициализация по умолчанию
        /// </summary>
        public void Init()
        {
            // Defaults: 9600 baud, 8 data bits, no parity, one stop bit, read and write timeouts
            // of 500, a COM connection on port 1, send port 6500 and local UDP port 7500.
            PortBaudRate = 9600;
            PortParity = System.IO.Ports.Parity.None;
            PortStopBits = System.IO.Ports.StopBits.One;
            PortDataBits = 8;
            PortReadTimeout = 500;
            PortWriteTimeout = 500;
            MaxOfflinePollings = LOG_DEFAULT_COUNT;
            grz = ">";
            ThreadOrEvent = true;

            LogNameTemplate = LOG_DEFAULT_TEMPLATE;
            LogCount = LOG_DEFAULT_COUNT;
            LogSize = LOG_DEFAULT_SIZE;
            // LogPath is replaced only when it is null or shorter than two characters, so calling
            // Init again keeps a path already set; the default is a LogChecker folder under the
            // current directory.
            if (LogPath == null || LogPath.Length < 2)
                LogPath = System.IO.Directory.GetCurrentDirectory() + "\\LogChecker\\";
              
            portSendName = 6500;
            portLocalName = 7500;

            ipName = "10.15.33.2";
            cType = ConnectType.COM;
            portName = 1;

        }
        /// <summary>
        /// Копировальная инициализация
        /// </summary>
        /// <param name="other">параметры для копирования</param>
        public string CopyInit(PortPropertie other)
        {
            // Copies the settings from other and returns a one-line description of what was taken,
            // with fields separated by " / ". Serial settings are copied only from a COM source;
            // for TCP or UDP the text lists protocol, IP, remote port and, for UDP, the local
            // port, and the read timeout is the only timing field copied. Logger settings, port
            // numbers, IP and connection type are copied in both cases.
            StringBuilder ret = new StringBuilder("");

            if (other.CType == ConnectType.COM)
            {
                portBaundRate = other.portBaundRate;
                ret.AppendFormat("BaudRate: {0} / ",  portBaundRate);
                portParity = other.portParity;
                ret.AppendFormat("Parity: {0} / ",  portParity);
                portStopBits = other.portStopBits;
                ret.AppendFormat("StopBits: {0} / ", portStopBits);
                portDataBits = other.portDataBits;
                ret.AppendFormat("DataBits: {0} / ", portDataBits);
                portReadTimeout = other.portReadTimeout;
                ret.AppendFormat("ReadTimeout: {0} / ", PortReadTimeout);
                portWriteTimeout = other.portWriteTimeout;
                ret.AppendFormat("WriteTimeout: {0} / ", portWriteTimeout);
                MaxOfflinePollings = other.MaxOfflinePollings;              
            }
            else
            {
                ret.AppendFormat( " Protocol: {0} / ", other.CType.ToString());
                ret.AppendFormat("IP: {0} / Remote port: {1} / ", other.ipName, other.PortName);
                if (other.CType == ConnectType.UDP) ret.AppendFormat("Local Port: {0} / ", other.portLocalName);
                portReadTimeout = other.portReadTimeout;
                ret.AppendFormat("ReadTimeout: {0} / ", PortReadTimeout);
                MaxOfflinePollings = other.MaxOfflinePollings;
            } 
            
            // MaxOfflinePollings is set in both branches, so this line reports the copied value.
            ret.AppendFormat("OfflineCounter: {0} / ", MaxOfflinePollings);

            ThreadOrEvent = other.ThreadOrEvent;
            
            ret.AppendFormat("InThread: {0} ", ThreadOrEvent);
            
            grz = other.grz;

            LogNameTemplate = other.LogNameTemplate;
            LogCount = other.LogCount;
            LogSize = other.LogSize;
            LogPath = other.LogPath;

            // Применяется для TCP/UDP
            portName        = other.portName;
            portSendName    = other.portSendName;
            portLocalName   = other.portLocalName;
            // Применяется для TCP/UDP
            ipName = other.ipName;
           
            // The connection type is copied last, after the branch above has already been chosen
            // from other.CType.
            cType =  other.cType;
            return ret.ToString();
        }

        public string IPName
	    {
		    get {return ipName;}
		    set {ipName = value;}
	    }    
        public ConnectType CType
        {
            get { return cType; }
            
            set { cType   = value; }
        }
        /// <summary>
        /// Serial port number for COM and remote port for TCP and UDP; the transports connect or
        /// send to it.
        /// </summary>
        public int PortName
	    {
		    get {return portName;}
		    set {portName = value;}
	    }
        /// <summary>
        /// Port the UDP reader listens on; isEqual compares it only for UDP.
        /// </summary>
        public int PortLocalName
	    {
		    get {return portLocalName;}
		    set {portLocalName = value;}
	    }
        /// <summary>
        /// Copied with the settings and shown by GetOPisConnect as the send port; it is separate
        /// from PortName, which the transports in this document use.
        /// </summary>
        public int PortSendName
        {
            get { return portSendName; }
		    set {portSendName = value;}
        }
        public int PortBaudRate
	    {
		    get {return portBaundRate;}
		    set {portBaundRate = value;}
	    }
        public System.IO.Ports.Parity PortParity
	    {
		    get {return portParity;}
		    set {portParity = value;}
	    }
        public System.IO.Ports.StopBits PortStopBits
	    {
		    get {return portStopBits;}
		    set {portStopBits = value;}
	    }
        public Byte PortDataBits
	    {
		    get {return portDataBits;}
		    set {portDataBits = value;}
	    }
        public int PortReadTimeout
	    {
		    get {return portReadTimeout;}
		    set {portReadTimeout = value;}
	    }
        public int PortWriteTimeout
	    {
		    get {return portWriteTimeout;}
		    set {portWriteTimeout = value;}
	    }
        /// <summary>
        /// Defaults to LOG_DEFAULT_COUNT, 20, in Init, and is copied for every connection type.
        /// </summary>
        public int MaxOfflinePollings
	    {
		    get {return mAX_OFFLINE_POLLINGS;}
		    set {mAX_OFFLINE_POLLINGS = value;}
	    }
        public bool ThreadOrEvent
	    {
		    get {return threadOrEvent;}
		    set {threadOrEvent = value;}
	    }
        public string Grz
	    {
		    get {return grz;}
		    set {grz = value;}
	    }
        /// <summary>
        ///  Проверка эквивалентности конфигурации порта
        /// </summary>
        public bool isEqual(PortPropertie other)
        {
            // Two settings match when the connection type agrees and, for COM, the port number;
            // for TCP and UDP the IP text and remote port must also agree, and for UDP the local
            // port too. Baud rate, timeouts and logger settings are not compared: two UDP settings
            // with the same IP and remote port but local ports 7500 and 7501 differ.
            bool eq = true;
            if (cType != other.cType) return false;

            if (cType == ConnectType.COM)
            {
                if (portName != other.portName) return false; 
            }
            else // и для TCP/UDP
            {
                if (ipName.CompareTo(other.ipName) != 0) return false; 
                
                if (portName != other.portName) return false; 

                if( cType == ConnectType.UDP )
                    if (portLocalName != other.portLocalName) return false; 
              
            }


            return eq;
        }

        /// <summary>
        /// Функция применяется как имя устройства в отчётах
        /// </summary>
        /// <returns></returns>
        public string GetOPisConnect()
        {
            // Builds the device name used in reports: the connection type, then the port number
            // for COM, or the IP and PortSendName for TCP and UDP, with the local port added for
            // UDP.
            StringBuilder str = new StringBuilder();

            str.AppendFormat( "{0 :}", CType);

            if (cType == ConnectType.COM)
            {
                str.AppendFormat( " port {0} ", portName); 
            }
            else // и для TCP/UDP
            {
                str.AppendFormat(" IP {0} send {1} ", ipName, PortSendName);
                if (cType == ConnectType.UDP) str.AppendFormat("reseiv(UDP) {0} ", portLocalName);
            }
            return str.ToString(); 
        }

    }
}
