/*
 * Wraps a serial port (SerialPortM) so the ZBProtocolRealise owner can send ZBus frames and
 * collect replies. It configures and opens the port from the owner's PortPropertie settings,
 * writes frames through LowSend and gathers incoming bytes in a shared list. Bytes reach that list
 * in one of two ways: through the DataReceived handler, attached only when the owner's
 * ThreadOrEvent is true, or through the polling thread that AsyncRead starts. Both paths append
 * under lockReadOneMessage and then call the owner's SetFullMessageReseived, and AllReceived hands
 * out the list once its length matches the frame's length byte. ClosePort sets isBeginClosing,
 * stops the reader thread, detaches the handlers and closes the port; most failures become HRESULT
 * codes that are logged, not thrown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Net;
using System.Runtime.InteropServices;
using System.Threading;
using ZBUS;

namespace ZBUSServer { 
    class NetCom_ZBus : SerialPortM, IZBProtocol { 
        /// <summary>
        /// Owner that supplies settings, logs and callbacks; the constructor stores it without a
        /// check, and nearly every method calls into it.
        /// </summary>
        protected ZBProtocolRealise mainProg;

        private byte port;                                      
        /// <summary>
        /// Setting Port also rewrites PortName, so Port = 3 gives "COM3".
        /// </summary>
        public byte Port {                                      
            get { return port; }                                
            set {                                               
                port = value;                                   
                PortName = String.Format("COM{0}", (port));;    
            }
        }

        public bool ErrorRead {
            get { return errorRead; }
            set { errorRead = value; }
        }

        private Thread moThreadRx;
        /// <summary>
        /// Bytes received since the last clear, kept until AllReceived sees a whole frame. The
        /// reader (event handler or _R) appends, LowSend clears before each write and AllReceived
        /// drains it, all under lockReadOneMessage.
        /// </summary>
        private List<byte> ReadOneMessage;
        private object lockReadOneMessage;
        /// <summary>
        /// Set by ClosePort and cleared by OpenPort; while it is true, LowSend refuses to write and
        /// returns 258.
        /// </summary>
        private bool isBeginClosing = false;
        //Текущий поток
        private Stream openSream = null; 
        /// <summary>
        /// When true, ClosePort logs the port as missing from the system, and IsDisposeComName does
        /// not call the owner's SysErrorPortHandler.
        /// </summary>
        private bool lostName = false;
        /// <summary>
        /// Cleared at the start of OpenPort and set when OpenPort, SubscribePort or UnSubscribePort
        /// fails; ClosePort writes its opening log line only while it holds an exception.
        /// </summary>
        private Exception exLastException = null;
        /// <summary>
        /// Only stores the owner and creates the receive list and its lock; the port is configured
        /// and opened later by CreateOpenConnection.
        /// </summary>
        public NetCom_ZBus(ZBProtocolRealise _mP) { 
            mainProg = _mP;                         
            ReadOneMessage = new List<byte>();
            lockReadOneMessage = new object();
            previousZoneCommand = false;
            abortFlag = false;
        }

        
        /// <summary>
        /// Copies every port setting from the owner, attaches the event handlers in event mode,
        /// then opens. The returned code is OpenPort's HRESULT, 0 on success, because iRet is
        /// overwritten by the open result.
        /// </summary>
        public int CreateOpenConnection() { 
            int iRet = 0;

            // The owner's setting holds the port number, which becomes the "COMn" name through the
            // Port setter.
            byte iPort = (byte)mainProg.PortPropertie().PortName;
            this.Port = iPort;
            PortName = string.Format("COM{0}", iPort);
            Parity = mainProg.PortPropertie().PortParity;
            StopBits = mainProg.PortPropertie().PortStopBits;
            DataBits = mainProg.PortPropertie().PortDataBits;
            Handshake = mainProg.PortHandShake;
            RtsEnable = mainProg.PortRtsEnable;
            ReadTimeout = mainProg.PortPropertie().PortReadTimeout;
            WriteTimeout = mainProg.PortPropertie().PortWriteTimeout;
            // Handlers are attached before Open. In thread mode nothing is attached here, and
            // reading only happens once AsyncRead starts _R, which it does only while the port is
            // open.
            if (mainProg.ThreadOrEvent)
                iRet = SubscribePort();
            
            BaudRate = mainProg.PortPropertie().PortBaudRate;
            iRet = OpenPort();
          
            return iRet;
        }

        bool isSuscribe = false;
        bool errorRead = false;
        #region Обработка событий
        /// <summary>
        /// Drains whatever is pending in one Read and appends it to ReadOneMessage. It then logs
        /// the whole accumulated buffer and asks the owner to check for a complete message; a
        /// non-zero result, or an exception's HRESULT, goes to ErrorHandlerForComRead.
        /// </summary>
        private void NetCom_HHL_DataReceived(object sender, SerialDataReceivedEventArgsM e) { 
            try { 
                int iRet = 0;
                byte[] data;
                byte[] dataM = null;
                // The handlers are attached to this instance's own events, so sender is this port.
                SerialPortM sp = (NetCom_ZBus)sender;
                int i = 0;


                try { 
                    iRet = 0;
                   
                    i = sp.BytesToRead;
                  
                    

                        // With no pending bytes, or once the base stream is gone or unreadable,
                        // nothing is read and iRet stays 0.
                        if (i > 0 && CanWork()) { 
                            data = new byte[i];
                             // Read may return fewer bytes than requested; only the c bytes
                             // actually read are appended.
                             Int32 c = this.Read(data, 0, i);

                            lock (lockReadOneMessage) { 
                                for (int j = 0; j < c; j++)
                                    ReadOneMessage.Add(data[j]);
                                  // The snapshot is taken inside the lock, so the log below works
                                  // on a copy while other threads may change the list.
                                  dataM = ReadOneMessage.ToArray();
                            }
                            if (dataM != null) { 
                                    string msgi = string.Format("ReceivedEvent {0}: {1}", c, StaticFunction.getDataText(dataM));
                                    mainProg.SrLog.AddInfo(msgi, FLAG_WRITE_IN_LOG.WRITE_ALL);
                            }
                            // The owner's check for a complete frame; a non-zero return is treated
                            // as a read error below.
                            iRet = mainProg.SetFullMessageReseived();
                        }
                 
                   
                } catch (Exception ex) { 
                    // Any exception becomes its HRESULT, which is non-zero and so reaches the
                    // error handler below.
                    iRet = Marshal.GetHRForException(ex);
                    mainProg.SrLog.AddInfo(string.Format("ErroRead: {0}", iRet));
                
                }
               
                
                 if (iRet != 0) { 
                    try { 
                        // The error handler is wrapped too, so its own failure is only logged,
                        // with both codes.
                        mainProg.ErrorHandlerForComRead(iRet);
                    } catch (Exception ex) { 
                        int iRet1 = Marshal.GetHRForException(ex);
                        mainProg.InnerErrorLog.AddInfo(string.Format("ErrorHandleError: {0} {1}", iRet, iRet1));
                    }
                }
            } catch (Exception) { 
            } 

        }

        /// <summary>
        /// Maps the serial driver's error kinds to the protocol's error codes and reports them
        /// through Fire_SystemError with event number 60. Any other kind keeps Ok, so only the
        /// warning is logged.
        /// </summary>
        private void NetCom_HHL_ErrorReceived(object sender, SerialErrorReceivedEventArgsM e) { 
            int iRet = 0;
            try { 
                SerialPortM sp = (NetCom_ZBus)sender;
                mainProg.InnerErrorLog.AddWarning(string.Format("NetCom_HHL_ErrorReceived {0} {1} {2}", sp.PortName, e.EventType, e.ToString()));
                uint nom_ev = 60;
                CodeErrorForSendReseiv code_err = CodeErrorForSendReseiv.Ok;
                switch (e.EventType) { 
                    case SerialError.Frame: 
                        code_err = CodeErrorForSendReseiv.ErrorEventFrame;
                        break;
                    case SerialError.Overrun:				
                        code_err = CodeErrorForSendReseiv.ErrorEventOverrun;
                        break;
                    case SerialError.RXOver:				
                        code_err = CodeErrorForSendReseiv.ErrorEventRXOver;
                        break;
                    case SerialError.RXParity:				
                        code_err = CodeErrorForSendReseiv.ErrorEventRXParity;
                        break;
                    case SerialError.TXFull:				
                        code_err = CodeErrorForSendReseiv.ErrorEventTXFull;
                        break;
                }
                if (code_err != CodeErrorForSendReseiv.Ok)
                    mainProg.Fire_SystemError(nom_ev, (int)code_err);
            } catch (Exception ex) { 
                iRet = Marshal.GetHRForException(ex);
                mainProg.SrLog.AddInfo(string.Format("ErroRead: {0}", iRet));
            }
        }

        /// <summary>
        /// Pin changes are only logged; they do not affect reading or sending.
        /// </summary>
        private void NetCom_HHL_PinChanged(object sender, SerialPinChangedEventArgsM e) { 
            int iRet = 0;
            try { 
                SerialPortM sp = (NetCom_ZBus)sender;
                mainProg.SrLog.AddInfo(string.Format("NetCom_HHL_PinChanged {0} {1}", sp.PortName, e.EventType));
            } catch (Exception ex) { 
                iRet = Marshal.GetHRForException(ex);
                mainProg.SrLog.AddInfo(string.Format("ErroPinChanged: {0}", iRet));
            }
        }

        /// <summary>
        /// Raising abortFlag here makes the _R loop stop at its next check once the port is
        /// disposed.
        /// </summary>
        private void NetCom_HHL_Disposed(object sender, EventArgs e) { 
            int iRet = 0;
            try { 
                SerialPortM sp = (NetCom_ZBus)sender;
                mainProg.InnerErrorLog.AddInfo(string.Format("NetCom_ZBus_Disposed {0}", sp.PortName));
                abortFlag = true;
            } catch (Exception ex) { 
                iRet = Marshal.GetHRForException(ex);
                mainProg.SrLog.AddInfo(string.Format("ErroDisposed: {0}", iRet));
            }
        }

        /// <summary>
        /// Gives the owner direct control of the _R loop; if the flag is still true when AsyncRead
        /// starts a thread, _R leaves its loop at once.
        /// </summary>
        public void SetAbortFlag(bool val) { 
            abortFlag = val;
        }

        #endregion

        /// <summary>
        /// Builds a name from the given settings, so PortName 5 gives "COM5"; this port's own name
        /// is not changed.
        /// </summary>
        public string GetDopName(PortPropertie pr) { 
            string new_name = string.Format("COM{0}", pr.PortName);
            return new_name;
        }
        
        //Порт существует
        public bool isPortExist(IPAddress _address) {
            // The address is ignored; existence is checked for the current Port number.
            return isPortExist(Port);
        }

        /// <summary>
        /// Searches the list from SrvObjClass.GetSerialPorts. Each entry has its leading 'C', 'O'
        /// and 'M' characters trimmed and is parsed as a number, so "COM12" matches 12.
        /// </summary>
        public bool isPortExist(int portP) {
            bool isAvailab = true;
            try {
                List<string> strLst = SrvObjClass.GetSerialPorts();
                // If an entry fails to parse, the exception ends the search and the result is
                // false.
                if (strLst.Exists(x => int.Parse(x.TrimStart("COM".ToCharArray())) == portP) == false)
                    isAvailab = false;
            } catch (Exception) {
                isAvailab = false;
            }
            return isAvailab;
        }

        //Порт доступен
        public bool ISOpen() {
            return this.IsOpen;
        }


        /// <summary>
        /// Checked by _R on each pass of its loop; set by ClosePort, the Disposed handler and
        /// SetAbortFlag.
        /// </summary>
        private bool abortFlag = false;
        /// <summary>
        /// Tears down in order: blocks sends, stops the reader thread, detaches handlers, closes
        /// the port and logs each step. Returns 0, or the HRESULT of a failure as uint.
        /// </summary>
        public uint ClosePort() { 
            uint iRet = 0;
            try {
                // Raised first, so LowSend stops writing while teardown is under way.
                isBeginClosing = true;
                if (exLastException != null)
                    mainProg.SrLog.AddInfo(string.Format("ClosingPort: COM{0} lostName {1}", (Port), (lostName)), FLAG_WRITE_IN_LOG.ONE_EMPTY_SR);

                if (moThreadRx != null && moThreadRx.IsAlive) {
                    // The thread gets 100 ms to see abortFlag and leave its loop (it sleeps 100 ms
                    // per idle pass); if it is still alive after that, it is aborted.
                    abortFlag = true;
                    moThreadRx.Join(100);
                    try { 
                        if (moThreadRx.IsAlive) { 
                            moThreadRx.Abort();
                        }
                    }
                    catch (ThreadAbortException exa) { 
                        mainProg.InnerErrorLog.AddInfo(string.Format("ClosePort: COM{0} {1}", (Port), (exa.ToString())));
                    }
                    mainProg.SrLog.AddInfo(string.Format("ClosePort: COM{0} потоки завершены", (Port)), FLAG_WRITE_IN_LOG.ONE_EMPTY_SR);
                    mainProg.InnerErrorLog.AddInfo(string.Format("ClosePort: COM{0} потоки завершены", (Port)), FLAG_WRITE_IN_LOG.ONE_EMPTY_SR);
                }
                // Handlers are detached before Close, so none of them is entered for this port
                // after this point.
                UnSubscribePort();
                mainProg.SrLog.AddInfo(string.Format("ClosePort: COM{0} UnSubscribed", (Port)), FLAG_WRITE_IN_LOG.ONE_EMPTY_SR);
                mainProg.InnerErrorLog.AddInfo(string.Format("ClosePort: COM{0} UnSubscribed", (Port)), FLAG_WRITE_IN_LOG.ONE_EMPTY_SR);
                Close();
                // Drops the stream recorded at opening, so _R no longer compares against it.
                openSream = null;
                if (lostName)
                    mainProg.SrLog.AddInfo(string.Format("ErrorClosePort: COM{0} Не существует в системе ", (Port)), FLAG_WRITE_IN_LOG.ONE_EMPTY_SR);
                if (lostName)
                    mainProg.InnerErrorLog.AddInfo(string.Format("ErrorClosePort: COM{0} Не существует в системе ", (Port)), FLAG_WRITE_IN_LOG.ONE_EMPTY_SR);
                mainProg.SrLog.AddInfo(string.Format("ClosePort: COM{0} Closed", (Port)), FLAG_WRITE_IN_LOG.ONE_EMPTY_SR);
                mainProg.InnerErrorLog.AddInfo(string.Format("ClosePort: COM{0} Closed", (Port)), FLAG_WRITE_IN_LOG.ONE_EMPTY_SR);

            } catch (ThreadAbortException exA) {
                // Only logged here; the runtime raises a ThreadAbortException again when this
                // catch block ends.
                mainProg.InnerErrorLog.AddInfo(string.Format("ThreadAbortException->ClosePort: COM{0} {1}", (Port), (exA.ToString())));
            } catch (Exception ex) { 
                try { 
                    // Negative HRESULTs become large unsigned values here and are logged in hex.
                    iRet = (uint)Marshal.GetHRForException(ex);
                    mainProg.InnerErrorLog.AddInfo(string.Format("ClosePort:ErrorClose COM{0} {1:x}", (Port), iRet));
                } catch (Exception) { 
                }
            }
            return iRet;
        }

        /// <summary>
        /// True only while the base stream exists and can be read. It takes lock(this), the same
        /// lock LowSend uses around its discard and write steps and Dispose uses around disposal.
        /// </summary>
        public bool CanWork() { 
            bool bRet = false;
            lock (this) {
                if (BaseStream != null)
                    if (BaseStream.CanRead)
                        bRet = true;
            }
            return bRet;
        }

        /// <summary>
        /// Opens the port and records its stream; returns 0, or the HRESULT of the failure after
        /// storing the exception for ClosePort.
        /// </summary>
        public int OpenPort() { 
            int iRet = 0;
            try { 
                exLastException = null;
                { 
                    // Gives the SerialPortM base its own reference to the owner before Open.
                    base.mainProg = mainProg;
                    isBeginClosing = false;
                    Open();
                    // Remembers the stream created by this open; _R compares it with the current
                    // BaseStream to notice that the underlying stream has changed.
                    openSream = BaseStream; 
                    mainProg.SrLog.AddInfo(string.Format("OpenPort: COM{0} ", (Port)), FLAG_WRITE_IN_LOG.ONE_EMPTY_SR);
                    mainProg.InnerErrorLog.AddInfo(string.Format("OpenPort: COM{0} ", (Port)));
                }
            } catch (Exception ex) { 	
                try { 
                    iRet = Marshal.GetHRForException(ex);
                    mainProg.InnerErrorLog.AddInfo(string.Format("OpenPort:ErrorOpen COM{0} {1:x}", (Port), iRet));
                    if (mainProg.SrLog != null)
                        mainProg.SrLog.AddInfo(string.Format("OpenPort:ErrorOpen COM{0} {1:x}", (Port), iRet));
                    // Stored so ClosePort later writes its closing log line.
                    exLastException = ex;
                    openSream = BaseStream; 
                } catch (Exception) { 	
                }
            }
            return iRet;
        }


        //Проверка того доступности порта и его синхронизации с системой
        public bool IsDisposeComName() {
            // The name is compared case-insensitively with the system's port names; if none
            // matches, the port counts as lost.
            bool isErr = !(SerialPortM.GetPortNames().Any(x => string.Compare(x, PortName, true) == 0));
            // A closed or unreadable stream, or errorRead, also counts as lost.
            if (CanWork() == false || errorRead == true)
                isErr = true;
            if (isErr) { 
                mainProg.InnerErrorLog.AddWarning(string.Format("COM порт прекратил свое существование {0} ", PortName));
                // The owner's port handler is only called while lostName is false.
                if (lostName == false)
                    mainProg.SysErrorPortHandler(Port, 0x800703E3, CodeErrorForSendReseiv.ErrorStopZBus); 
            }
            return isErr;
        }

        // Без подтверждения
        public int LowSend(byte[] buf, bool inLog, bool DoReset) {
            // Writes one frame without waiting for a reply. Callers see only 0, after the write,
            // or 258, when the port is closing or closed, the checks fail, or an exception occurs.
            // buf must hold at least two bytes, because buf[1] is read.
            int iRet = 0;
            if (!isBeginClosing && IsOpen) {
                try {
                    // If bytes are pending before the send, it waits ReadTimeout milliseconds,
                    // then logs what the reader has gathered in ReadOneMessage as an unexpected
                    // reply; the send still goes ahead.
                    if (BytesToRead > 0) {
                        Thread.Sleep(ReadTimeout);
                        int BytesToReadLocal = 0;

                        lock (lockReadOneMessage) {
                            BytesToReadLocal = ReadOneMessage.ToArray().Length;
                        }
                        if (BytesToReadLocal > 0) {
                            string msg = string.Format("Error_received: {0:x}", StaticFunction.getDataText(ReadOneMessage.ToArray()));
                            mainProg.InnerErrorLog.AddWarning(msg);
                            mainProg.SrLog.AddWarning(msg, FLAG_WRITE_IN_LOG.ONE_EMPTY_SR);
                            errorRead = false;
                        }
                        else {
                            errorRead = false;
                            mainProg.SrLog.AddWarning("Error_Lenght_Buffer " + BytesToRead, FLAG_WRITE_IN_LOG.ONE_EMPTY_SR);
                        }

                    }
                    else errorRead = false;
                    // The state is checked again after the possible wait, because ClosePort can
                    // begin during it.
                    if (!isBeginClosing && IsOpen && CanWork() && !errorRead) {
                        lock (this) {
                            // Buffers are discarded only while the port is still listed and
                            // readable; otherwise IsDisposeComName reports the loss and the write
                            // below still runs.
                            if (IsDisposeComName() == false) {
                                DiscardInBuffer();
                                if (!previousZoneCommand)
                                    DiscardOutBuffer();
                                // The subtraction is cast back to byte before % 4. For example,
                                // buf[1] = 2 gives 1 % 4 = 1, so the flag is set; buf[1] = 6 gives
                                // 5 % 4 = 1, set; buf[1] = 0 wraps to 255, and 255 % 4 = 3, not
                                // set. While the flag stays true, later sends skip
                                // DiscardOutBuffer.
                                if (((byte)(buf[1] - 1) % 4) == 1)
                                    previousZoneCommand = true;
                            }
                        }
                        //Очищение необработанных данных
                        lock (lockReadOneMessage) {
                            // Clearing here means AllReceived only assembles bytes that arrive
                            // after this send.
                            ReadOneMessage.Clear();
                        }
                        // A frame whose second byte is above 3 is always logged at ONE_EMPTY_SR
                        // level, whatever the caller passed in inLog.
                        if (buf[1] > 3)
                            inLog = true;
                        string outMessage = string.Format("Send: {0:x}", StaticFunction.getDataText(buf));
                        if (inLog)
                            mainProg.SrLog.AddInfo(outMessage, FLAG_WRITE_IN_LOG.ONE_EMPTY_SR);
                        else
                            mainProg.SrLog.AddInfo(outMessage, FLAG_WRITE_IN_LOG.WRITE_ALL);
                        lock (this) {
                            // The owner's reset runs inside the same lock and before Write, so it
                            // happens before any byte of this frame goes out.
                            if (DoReset)
                                mainProg.DoResetEvent();
                            Write(buf, 0, buf.Length);
                        }
                    }
                    else
                        iRet = 258;
                } catch (Exception ex) {
                    // The exception's HRESULT is logged unless it already equals 258; the check
                    // just below then turns any non-zero code into 258.
                    iRet = Marshal.GetHRForException(ex);
                    if (iRet != 258)
                        mainProg.InnerErrorLog.AddException(ex);
                }
                if (iRet != 0)
                    iRet = 258;
            } else
                iRet = 258;

            return iRet;
        }
        //Всегда до подтверждения команда не изменяется
        public byte[] AllReceived() {
            // Returns the buffered frame once it is complete, and clears the list; otherwise it
            // returns null and leaves the bytes to grow. Fewer than three bytes always gives null.
            byte[] dataR = null;

            try {
                lock (lockReadOneMessage) {
                    if (ReadOneMessage.Count > 2) {
                        // The length byte sits at index 1, or at index 2 when the frame starts
                        // with 0x88. Example: [0x88, x, 4, y, z] reads 4, and the 0x88 at index 0
                        // adds one, giving 5; with no other 0x88 the count is 5, so the frame is
                        // complete.
                        int iExpectedLength = ReadOneMessage[0] == 0x88 ? ReadOneMessage[2] : ReadOneMessage[1];
                        // Every 0x88 byte anywhere in the list, including index 0, raises the
                        // expected length by one.
                        for (int i = 0; i < ReadOneMessage.Count; i++)
                            if (ReadOneMessage[i] == 0x88)
                                iExpectedLength++;

                        if (iExpectedLength == ReadOneMessage.Count) {
                            dataR = ReadOneMessage.ToArray();
                            bool isWritedLog = true;
                            // Five-byte frames whose bytes 0 and 2 are zero are logged without
                            // their contents and at WRITE_ALL level.
                            if (dataR.Length == 5 && dataR[2] == 0 && dataR[0] == 0)
                                isWritedLog = false;
                            string msg = isWritedLog ? string.Format("Received all {0}", StaticFunction.getDataText(dataR)) : string.Format("Received all");
                            if (isWritedLog)
                                mainProg.SrLog.AddInfo(msg, FLAG_WRITE_IN_LOG.ONE_EMPTY_SR);
                            else
                                mainProg.SrLog.AddInfo(msg, FLAG_WRITE_IN_LOG.WRITE_ALL);
                            // Cleared, so the next frame starts from an empty list.
                            ReadOneMessage.Clear();
                        }
                    }
                }
            } catch (Exception ex) { 
                // On failure, the partial buffer is logged before the exception.
                GetErrorAnsver();
                mainProg.InnerErrorLog.AddException(ex);
            }
            return dataR;
        }


        /// <summary>
        /// Logs the buffered bytes as an error reply; the list is left as it is.
        /// </summary>
        public void GetErrorAnsver() { 
            try { 
                if (ReadOneMessage != null && ReadOneMessage.Count > 0) { 
                    byte[] data = ReadOneMessage.ToArray();
                    mainProg.SrLog.AddInfo(string.Format("ErrorReceived : {0}", StaticFunction.getDataText(data)), FLAG_WRITE_IN_LOG.ONE_EMPTY_SR);
                }
            } catch (Exception ex) { 
                mainProg.InnerErrorLog.AddException(ex);
            }
        }

        /// <summary>
        /// Polling reader used in thread mode: it loops until abortFlag is set, reads all pending
        /// bytes, appends them to ReadOneMessage and asks the owner to check for a complete frame,
        /// like the DataReceived handler. It also logs anomalies in the port stream.
        /// </summary>
        private void _R() { 
            int iRet = 0;
            byte[] data;
            int i = 0;
            byte[] dataM = null;
            mainProg.SrLog.AddInfo(string.Format(" ReadThread:  start for COM{0}", (Port)), FLAG_WRITE_IN_LOG.ONE_EMPTY_SR);
            try { 
                while (!abortFlag) { 
                    iRet = 0;
                    try { 
                        // The pending count is taken fresh on each pass; when it is 0, the loop
                        // sleeps below.
                        i = this.BytesToRead;
                        if (i > 0 && CanWork()) { 
                            data = new byte[i];
                            Int32 c = this.Read(data, 0, i);
                            // Warns when the stream differs from the one recorded at opening, when
                            // Read returned fewer bytes than reported, or when the line is in
                            // break state; the bytes read are still appended afterwards.
                            if ((openSream != null && openSream.CanRead && openSream != BaseStream) || i != c || BreakState == true) { 
                              string msgi=string.Format("ReceivedEvent- Warning: all {0} received {1} BreakState {2} ", i, c,BreakState);
                              if (openSream == null) {
                                  msgi = msgi + string.Format("уничтожен буфер приема созданный при открытии");
                              }
                              if (BaseStream == null)
                              {
                                  msgi = msgi + string.Format("уничтожен буфер приема текущий");
                              }

                              if (openSream != null && BaseStream != null && openSream != BaseStream)
                              {
                                  msgi = msgi + string.Format("Другой буфер ");
                                  // Whatever the stream recorded at opening still holds is read
                                  // into a buffer of its reported Length, only so it can be
                                  // logged.
                                  byte[] dataBuf = new byte[openSream.Length];
                                  openSream.Read(dataBuf, 0, dataBuf.Length);
                                  msgi = msgi + string.Format(" в старом {0}",StaticFunction.getDataText(dataBuf));
 
                              }
                              mainProg.SrLog.AddInfo(msgi, FLAG_WRITE_IN_LOG.ONE_EMPTY_SR);  
                            
                            }
                            
                            lock (lockReadOneMessage) { 
                                for (int j = 0; j < c; j++)
                                    ReadOneMessage.Add(data[j]);
                                dataM = ReadOneMessage.ToArray();
                            }
                            if (dataM != null) { 
                                string msgi = string.Format("ReceivedEvent {0}: {1}", c, StaticFunction.getDataText(dataM));
                                mainProg.SrLog.AddInfo(msgi, FLAG_WRITE_IN_LOG.ONE_EMPTY_SR);
                           
                            }
                            // Same hook as in the event handler; a non-zero result goes to
                            // ErrorHandlerForComRead below.
                            iRet = mainProg.SetFullMessageReseived();
                        }
                    } catch (Exception ex) { 
                        try { 
                            iRet = Marshal.GetHRForException(ex);
                            mainProg.InnerErrorLog.AddInfo(string.Format("ErroRead: {0}", (iRet)));
                        } catch (Exception) { 
                        }
                    }
                    if (iRet != 0) { 
                        try { 
                            mainProg.ErrorHandlerForComRead(iRet);
                        } catch (Exception ex) { 
                            try { 
                                int iRet1 = Marshal.GetHRForException(ex);
                                mainProg.InnerErrorLog.AddInfo(string.Format("ErrorHandleError: {0} {1}", (iRet), (iRet1)));
                            } catch (Exception) { 
                            }
                        }
                    }
                    // It sleeps only when the last pass found nothing, so data arriving back to
                    // back is read without delay.
                    if (!abortFlag)
                        if (i == 0)
                            Thread.Sleep(100);

                }
      
                mainProg.SrLog.AddInfo(string.Format(" ReadThread:  stop for COM{0}", (Port)), FLAG_WRITE_IN_LOG.ONE_EMPTY_SR);
            } catch (ThreadAbortException exa) { 
                // An abort from ClosePort lands here and is logged.
                mainProg.InnerErrorLog.AddException(exa);
            } catch (Exception ex) { 
                try { 
                    mainProg.InnerErrorLog.AddException(ex);
                      int iRetEx = Marshal.GetHRForException(ex);
                    // Any other exception that escapes the loop is logged and reported to the
                    // owner, with its HRESULT as the event number and code 3.
                    mainProg.Fire_SystemError((uint)iRetEx, 3);
                } catch (Exception) { 
                }
            }

        }



        /// <summary>
        /// Starts _R on a thread named "ReadCom &lt;Port&gt;", only while the port is open; when it
        /// is closed, it returns 0 and starts nothing.
        /// </summary>
        public int AsyncRead() { 
            int iRet = 0;
            try { 
                if (IsOpen) { 
                    moThreadRx = new Thread(_R);
                    moThreadRx.Name = string.Format("ReadCom {0}", Port.ToString());
                    moThreadRx.Start();      
                    mainProg.SrLog.AddInfo(string.Format("AsyncRead:Start COM{0} ", Port));
                }
            } catch (Exception ex) { 
                iRet = Marshal.GetHRForException(ex);
                mainProg.SrLog.AddInfo(string.Format("AsyncRead:Error COM{0} {1:x}", (Port), (iRet)));
            }
            return iRet;
        }

        /// <summary>
        /// Attaches the four handlers once, and only in event mode; isSuscribe keeps a second call
        /// from attaching them twice.
        /// </summary>
        public int SubscribePort() { 
            int iRet = 0;
            if (isSuscribe == false && mainProg.ThreadOrEvent)
            {
                try { 
                    DataReceived += NetCom_HHL_DataReceived;

                    Disposed += NetCom_HHL_Disposed;
                    ErrorReceived += NetCom_HHL_ErrorReceived;

                    PinChanged += NetCom_HHL_PinChanged;

                    isSuscribe = true;
                } catch (Exception ex) { 
                    iRet = Marshal.GetHRForException(ex);
                    mainProg.InnerErrorLog.AddInfo(string.Format("SubscribePort:Error COM{0} {1:x}", (Port), (iRet)));
                    exLastException = ex;
                }
            }
            return iRet;
        }

        /// <summary>
        /// Detaches the handlers attached by SubscribePort, under the same flag and mode checks;
        /// ClosePort calls it before Close.
        /// </summary>
        public int UnSubscribePort() { 
            int iRet = 0;
            if (isSuscribe == true && mainProg.ThreadOrEvent)
            {
                try { 
                    DataReceived -= NetCom_HHL_DataReceived;
                    Disposed -= NetCom_HHL_Disposed;

                    ErrorReceived -= NetCom_HHL_ErrorReceived;

                    PinChanged -= NetCom_HHL_PinChanged;
                    isSuscribe = false;
                } catch (Exception ex) { 
                    iRet = Marshal.GetHRForException(ex);
                    mainProg.InnerErrorLog.AddInfo(string.Format("UnSubscribePort:Error COM{0} {1:x}", (Port), (iRet)));
                    exLastException = ex;
                }
            }
            return iRet;
        }
        /// <summary>
        /// Set by LowSend when a frame passes the buf[1] check; while it is true, LowSend keeps the
        /// output buffer instead of discarding it.
        /// </summary>
        private bool previousZoneCommand = false;
#region SerialPortM
        /// <summary>
        /// Runs base disposal under lock(this), the lock CanWork and LowSend also take. Exceptions
        /// are logged and not rethrown.
        /// </summary>
        protected override void Dispose(bool disposing) { 
            try { 
                lock (this) { 
                    if (disposing) { 
                        base.Dispose(disposing);
                    }
                    base.Dispose(disposing);
                }
            } catch (Exception ex) { 
                try { 
                    mainProg.InnerErrorLog.AddException(ex);
                } catch (Exception) { 
                }
            }
        }
        #endregion
    }
}
