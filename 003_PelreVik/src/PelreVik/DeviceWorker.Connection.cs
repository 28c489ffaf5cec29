/*
 * Connects this worker to a ZBUS server object and turns the server's events into queued items.
 * ConnectPort creates the server through InitZBUSServer, which also subscribes six event handlers,
 * and only then calls InitPort, which starts the server and the read, write and info threads.
 * DisconnectPort calls CloseZBUSServer, which unsubscribes the same handlers and closes the
 * server, and then clears the three queues. While connected, incoming messages become byte packets
 * in outQueue, and address, online/offline, empty-queue and error events become InfoErrorMessage
 * items in outInfErrQueue. The server instance is guarded by lockSrv and each queue by its own
 * locker object.
 */
#region

using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net.NetworkInformation;
using System.Text;
using System.Threading;
using ZBUS;
using ZBUSServer;

#endregion

namespace PelreVik
{
    public partial class DeviceWorker
    {
        /// <summary>
        /// проверяем не является ли Ад получ в A1A0
        /// </summary>
        /// <param name="kod">код сообщения</param>
        /// <param name="adrl">Ад отпр</param>
        /// <returns></returns>
        public bool isNotAdresInA1A0(byte kod, byte[] adrl)
        {
            // Returns true only for codes 180, 178 and 183 and false for every other code; the
            // address array is not read.
            var ret = false;
            switch (kod)
            {
                case 180:
                case 178:
                case 183: ret = true; break;
                default: ret = false; break;
            }
            return ret;
        }

        /// <summary>
        ///     Служебные пакеты
        /// </summary>
        /// <param name="mes"></param>
        /// <returns></returns>
        public bool IsServiceNotify(byte mes)
        {
            // Returns true only for 0xA2 and false for any other byte.
            var ret = false;
            switch (mes)
            {
                //случайная сетевая задержка
                case 0xA2: ret = true; break;
                default: ret = false; break;
            }
            return ret;
        }
        /// <summary>
        /// Разбор сообщения
        /// </summary>
        /// <param name="outTCP"></param>Входящий массив
        /// <param name="kodNew"></param>Выходной код сообщения
        /// <param name="adrf"></param>Адрес отпр ( для паспорта данных)
        /// <param name="adrl"></param>Адрес получ
        /// <param name="dtb"></param>Вр метка
        public static void DoMessageToArray(byte[] outTCP, out byte kodNew, out byte[] adrf, ref byte[] adrl, ref byte[] dtb)
        {
            // Outputs are reset first, so an array shorter than 16 bytes yields code 0 and a null
            // adrf while dtb and adrl keep their previous contents.
            adrf = null;
            kodNew = 0;
            // Reads the packet layout built by _srv_NewMessage: bytes 0–5 are the time stamp, byte
            // 6 is the direction flag (not read here), byte 7 is the code, bytes 8–15 are the
            // address, and the data starts at byte 16.
            if (outTCP.Length >= 16)
            {
                // dtb must already hold at least 6 bytes, because Array.Copy writes into the
                // caller's array and does not allocate one.
                Array.Copy(outTCP, dtb, 6);
                kodNew = outTCP[7];
                if (outTCP.Length > 16)
                {
                    // Takes everything after the 16-byte header. For example, a 20-byte packet
                    // gives a 4-byte adrf copied from offsets 16–19; a packet of exactly 16 bytes
                    // leaves adrf null.
                    adrf = new byte[outTCP.Length - 8 - 2 - 6];
                    Array.Copy(outTCP, 16, adrf, 0, outTCP.Length - 8 - 2 - 6);
                }
                else
                    adrf = null;
                // adrl must already hold at least 8 bytes, or Array.Copy throws.
                Array.Copy(outTCP, 8, adrl, 0, 8);
            }
        }
        /// <summary>
        ///     Является ли запрос допустимым при A1A0
        /// </summary>
        /// <param name="kod"></param>
        /// <returns></returns>
        public bool isDopA1A0Command(byte kod)
        {
            // Returns true only for codes 0x8C, 0x01, 0x81, 0x10 and 0x08.
            bool ret = false;
            switch (kod)
            {
                case 0x8c:
                    ret = true;
                    break;
                case 0x01:
                    ret = true;
                    break;
                case 0x81:
                    ret = true;
                    break;
                case 0x10:
                    ret = true;
                    break;
                case 0x08:
                    ret = true;
                    break;
                default:
                    break;
            }
            return ret;
        }
        /// <summary>
        ///     Подключиться к порту
        /// </summary>
        public void ConnectPort()
        {
            // The log identifies the connection by propAll's description when propAll is set, and
            // by the numeric port otherwise. The same choice is used in InitPort and
            // DisconnectPort.
            PelreVikMain.AddUserLogEntry(string.Format("ConnectPort {0}", propAll != null ? propAll.GetOPisConnect() : port.ToString(CultureInfo.InvariantCulture)));
            // A failure while creating the server is logged and recorded in ErrorCreate rather
            // than thrown. The next block then reads ErrorCreate to decide whether to start the
            // port.
            try
            {
                InitZBUSServer();
            }
            catch (Exception ex)
            {
                ErrorCreate = true;
                var cmnd = new StringBuilder();
                cmnd.AppendFormat("{0}{1}InitZBUSServer->  Исключение!!!!!! ", " _DRV_EXCEPTION_ ", " _F:");
                cmnd.AppendFormat(" Дополнительно Метод {0}{3} Сообщение {1}  Источник {2} Стек {4}", ex.TargetSite, ex.Message,
                                    ex.Source, ex.TargetSite.DeclaringType, ex.StackTrace);
                PelreVikMain.AddUserLogEntry(cmnd.ToString());
                PelreVikMain.AddUserLogEntry(string.Format("{2}{3}ConnectPort-> Ошибка при инициализации ZBUSServer {4}{0}-> {1}", propAll != null ? propAll.GetOPisConnect() : port.ToString(CultureInfo.InvariantCulture), ex.ToString(), "_DRV_WARNING_ ", " _F:", " _COM:"));
            }

            try
            {
                // InitPort runs only when the server object was created. Otherwise the state is
                // set to ABSENT and no threads are started. This method does not clear
                // ErrorCreate.
                if (!ErrorCreate)
                {
                    StateDriveProg = ZBUS_NOTICES_PROG.UNKNOWN;
                    InitPort();
                }
                else
                    StateDriveProg = ZBUS_NOTICES_PROG.ABSENT;
            }
            catch (Exception ex)
            {
                var cmnd = new StringBuilder();
                cmnd.AppendFormat("{0}{1}ConnectPort->  Исключение!!!!!!", " _DRV_EXCEPTION_ ", " _F:");
                cmnd.AppendFormat(" Дополнительно Метод {0}{3} Сообщение {1}  Источник {2} Стек {4}", ex.TargetSite, ex.Message,
                                    ex.Source, ex.TargetSite.DeclaringType, ex.StackTrace);
                PelreVikMain.AddUserLogEntry(cmnd.ToString());

                PortConnected = false;
                StateDriveProg = ZBUS_NOTICES_PROG.ABSENT;
            }
        }
        /// <summary>
        ///     Выделить потоки
        /// </summary>
        public void InitPort()
        {
            // The thread names are built from one StringBuilder. Append and then two Replace calls
            // turn it into "PH_COM<id>_Read", then "_Write", then "_ReadInf".
            var creatNameString = new StringBuilder("PH_COM");
            creatNameString.AppendFormat("{0}", propAll != null ? propAll.GetOPisConnect() : port.ToString(CultureInfo.InvariantCulture));
            try
            {
                // PortConnected is set before the lock is taken and is set back to false only if
                // something in this block throws.
                PortConnected = true;
                lock (this)
                {
                    IsZBusServerStopped = false;
                    // The server is started only once per started/stopped cycle. With propAll it
                    // starts with no argument; without propAll it starts on the numeric port, cast
                    // to a byte.
                    if (!IsZBusServerStarted)
                    {
                        if (propAll != null)
                            Srv.Start();
                        else
                            Srv.Start((Byte)port);
                    }
                    IsZBusServerStarted = true;
                    // Each worker thread is created only when it does not exist or has ended, so
                    // calling InitPort again does not duplicate threads that are still running.
                    if ((_srvThreadRead == null) || (!_srvThreadRead.IsAlive))
                    {
                        _srvThreadRead = new Thread(ReadInfo);
                        _srvThreadRead.Name = creatNameString.Append("_Read").ToString();
                        _srvThreadRead.Start();
                    }
                    if ((_srvThreadWrite == null) || (!_srvThreadWrite.IsAlive))
                    {
                        _srvThreadWrite = new Thread(WriteInfo);
                        _srvThreadWrite.Name = creatNameString.Replace("_Read", "_Write").ToString();
                        _srvThreadWrite.Start();
                    }
                    if ((_srvThreadInfoRead == null) || (!_srvThreadInfoRead.IsAlive))
                    {
                        _srvThreadInfoRead = new Thread(ReadInfoInf);
                        _srvThreadInfoRead.Name = creatNameString.Replace("_Write", "_ReadInf").ToString();
                        _srvThreadInfoRead.Start();
                    }
                }
            }
            catch (Exception ex)
            {
                PortConnected = false;
                PelreVikMain.AddUserLogEntry(String.Format("Модуль порта COM{0} {1}", port, ex.ToString()));
            }
        }
        /// <summary>
        ///     Отключиться от порта
        /// </summary>
        public void DisconnectPort()
        {
            // The same builder is appended to later, so the second log line repeats the
            // "Disconnect begin" text.
            var creatNameString = new StringBuilder("");
            creatNameString.AppendFormat("( {0} Disconnect begin) ", propAll != null ? propAll.GetOPisConnect() : port.ToString(CultureInfo.InvariantCulture));
            PelreVikMain.AddUserLogEntry(creatNameString.ToString());
            try
            {
                // Only when a server exists is the port marked as disconnected and the server torn
                // down. Srv is then set to null in either case.
                if (Srv != null)
                {
                    creatNameString.AppendFormat("{1}  {2}DisconnectPort ->{3}{4}  наличие соединения {0}", PortConnected, " _DRV_INF_ ", " _F:", " _COM:", port);
                 
                    PelreVikMain.AddUserLogEntry(creatNameString.ToString());
                    PortConnected = false;
                    CloseZBUSServer();
                }
                Srv = null;
                // Each queue is cleared under its own lock, so producer threads that enqueue under
                // the same lockers cannot interleave with the clear.
                lock (lockerOutQueue)
                    outQueue.Clear();
                lock (lockerOutInfQueue)
                    this.outInfErrQueue.Clear();
                lock (lockerInQueue)
                    inQueueCorrected.Clear();
                StateDriveProg = ZBUS_NOTICES_PROG.ABSENT;
                port = 0;                
            }
            catch (Exception ex)
            {
                var cmnd = new StringBuilder();
                cmnd.AppendFormat("{0}{1}DisconnectPort->  Исключение!!!!!!", " _DRV_EXCEPTION_ ", " _F:");
                cmnd.AppendFormat(" Дополнительно Метод {0}{3} Сообщение {1}  Источник {2} Стек {4}", ex.TargetSite, ex.Message,
                                    ex.Source, ex.TargetSite.DeclaringType, ex.StackTrace);
                PelreVikMain.AddUserLogEntry(cmnd.ToString());
            }
        }

        /// <summary>
        ///     Существует ли данный порт
        /// </summary>
        /// <returns></returns>
        public bool isPortExist()
        {
            // Returns false when propAll is null or when any exception is thrown; the exception is
            // reported through AddException.
            var ret = false;
            try
            {
                if (propAll != null)
                {
                    // A serial connection is checked against the list of serial ports. Any other
                    // connection type is checked by pinging propAll.IPName.
                    if (propAll.CType == ZBUSServer.ConnectType.RS232c)
                        ret = isPortExistC(propAll.PortName);
                    else
                        ret = isPortExistT();
                }
            }
            catch (Exception ex)
            {
                PelreVikMain.AddException(ex);
            }
            return ret;
        }


        public bool isPortExistT()
        {
            Ping ping = new Ping();

            try
            {
                // IPAddress.Parse throws on a host name or malformed text. The catch below then
                // logs the exception and the method returns false.
                var ipaddress = System.Net.IPAddress.Parse(this.propAll.IPName);
                PelreVikMain.AddUserLogEntry(string.Format("isPortExist->adr {0}", this.propAll.IPName));
                // Waits at most 1000 ms for the reply. Any status other than Success is logged
                // together with PortSendName and gives false.
                var reply = ping.Send(ipaddress, 1000);

                if (reply.Status == IPStatus.Success)
                    return true;
                else
                    PelreVikMain.AddUserLogEntry(string.Format("isPortExist: {0} {1}", this.propAll.PortSendName, reply.Status));
            }
            catch (Exception exp)
            {
                PelreVikMain.AddExceptionStr("isPortExist->", exp);
            }

            return false;
        }

        public bool isPortExistC(int portP)
        {
            bool ret = true;
            try
            {
                // An empty port list makes Exists false, so the result is false.
                List<String> ports = SrvObjClass.GetSerialPorts();
                // TrimStart strips every leading 'C', 'O' or 'M' character before parsing, so
                // "COM3" becomes 3. A name that then fails Int32.Parse throws, which the catch
                // turns into false.
                if (!ports.Exists(x => (Int32.Parse(x.TrimStart("COM".ToCharArray())) == portP)))
                    ret = false;
            }
            catch (Exception)
            {

                ret = false;
            }
            return ret;
        }
        /// <summary>
        ///     Производит подмену адреса в сервере
        /// </summary>
        /// <param name="AdrOld">старый адрес (А1А0)</param>
        /// <param name="AdrHome">новый адрес(штатный)</param>
        /// <returns>true- OK Сбросили перенесли прослушивание с  A0A1 на адрес прибора</returns>
        private bool DoResetZbusServer(byte AdrOld, byte AdrHome)
        {
            bool ret = true;
            // Equal addresses are treated as success without touching the server.
            if (AdrOld == AdrHome)
            {
                PelreVikMain.AddUserLogEntry(string.Format("Изменения адреса не производили поскольку он уже установлен {0}", AdrOld));
                return true;
            }
            // The swap is attempted only when the server was created and the port is connected.
            // Otherwise the method logs, clears parent.Flag_do_adres, and returns with ret still
            // true.
            if ((!ErrorCreate)&&(PortConnected))
                try
                {
                    lock (lockSrv)
                    {
                        // The old address is removed only while the server is stopped, and the
                        // server is restarted before the new address is added. An old address of 0
                        // skips this step entirely.
                        if ((AdrOld != 0) && (_srv != null))
                        {
                            _srv.Stop();
                            _srv.RemoveDevice(AdrOld);
                            adresListener = 0;
                            _srv.Start();
                        }
                    }
                    // Example: AdrOld 0 and AdrHome 5 skip the stop/remove step and only add
                    // device 5, so adresListener becomes 5. If AdrHome is 0, adresListener stays 0
                    // after a removal.
                    if (AdrHome != 0)
                    {
                        _srv.AddDevice(AdrHome);
                        adresListener = AdrHome;

                        PelreVikMain.AddUserLogEntry(
                            string.Format("Изменили прослушивание с адреса {0} на адрес {1} ", AdrOld, AdrHome));
                    }
                }
                catch (Exception ex)
                {
                    var cmnd = new StringBuilder();
                    cmnd.AppendFormat("{5} DoResetZbusServer-> Дополнительно Метод {0}{3} Сообщение {1}  Источник {2} Стек {4}", ex.TargetSite, ex.Message, ex.Source,
                                        ex.TargetSite.DeclaringType, ex.StackTrace, "_F");
                    PelreVikMain.AddUserLogEntry(cmnd.ToString());
                    ret = false;
                }
            else
            {
                // ret is not changed here, so callers see true even though no address was changed.
                PelreVikMain.AddUserLogEntry(string.Format("Изменения адреса не производили поскольку нет связи с портом {0}", port));
                parent.Flag_do_adres = false;
            }
            return ret;
        }
        /// <summary>
        ///     Инициализация ZBUSServer 
        /// </summary>
        private void InitZBUSServer()
        {
            var zbusLogPath="";
            // Creation and event subscription happen under lockSrv, the same lock CloseZBUSServer
            // and DoResetZbusServer use, so the server cannot be replaced or closed halfway
            // through setup.
            lock (lockSrv)
            {
                //пока не подключится данный порт не будем ловить сообщения
                adresListener = 0;
                PelreVikMain.AddUserLogEntry(
                    string.Format("Поток инициализации ZBusServer запущен на порту COM{0}", port));
                parent.SafeAddEntry(
                    string.Format("Поток инициализации ZBusServer запущен на порту COM{0}", port), 0);
                zbusLogPath = Properties.Settings.Default.LogPath + Path.DirectorySeparatorChar;
                // Only creates and configures the server; Start is called later from InitPort.
                // LogMaxSize is LogFileSize times 1024, so a setting of 512 gives 524288.
                _srv = new SrvObjClass(zbusLogPath, propAll){
                    // Set configuration properties
                    LogMaxCount = (int)Properties.Settings.Default.LogFilesCount,
                    LogMaxSize = (int)(Properties.Settings.Default.LogFileSize * 1024),
                    LogNameTemplate = Properties.Settings.Default.LogNameTemplate,
                    LogPath = Properties.Settings.Default.LogPath + Path.DirectorySeparatorChar,
                    TrafficLog = Properties.Settings.Default.DoLog,
                    OneLevelNetwork = false
                };
                // These six subscriptions are removed one for one in CloseZBUSServer. A handler
                // added here without a matching removal there would stay attached to the closed
                // server.
                _srv.NewAddress += _srv_NewAddress;
                _srv.NewMessage += _srv_NewMessage;
                _srv.OwnDeviceOffline += _srv_OwnDeviceOffline;
                _srv.OwnDeviceOnline += _srv_OwnDeviceOnline;
                _srv.PutDequeEmpty += _srv_PutDequeEmpty;
                _srv.SystemError += _srv_SystemError;
                parent.SafeAddEntry("Основной сервер создан. Запуск...", 0);
            }
            PelreVikMain.AddUserLogEntry(string.Format("InitZBUSServer {0} путь к файлам лога {1} adresListener {2}", port, zbusLogPath, adresListener));
        }
        /// <summary>
        ///     Отсоединяемся от порта если утащили его
        /// </summary>
        private void CloseZBUSServer()
        {
            try
            {
                lock (lockSrv)
                {
                    // The handlers are detached before Stop, so events raised while the server
                    // shuts down are not added to the queues.
                    if (_srv != null)
                    {
                        _srv.NewAddress -= _srv_NewAddress;
                        _srv.NewMessage -= _srv_NewMessage;
                        _srv.OwnDeviceOffline -= _srv_OwnDeviceOffline;
                        _srv.OwnDeviceOnline -= _srv_OwnDeviceOnline;
                        _srv.PutDequeEmpty -= _srv_PutDequeEmpty;
                        _srv.SystemError -= _srv_SystemError;
                        // Stop is called only when the server was started and not already stopped.
                        // The flags are updated around the call to keep this state in step with
                        // InitPort.
                        if (isZBusServerStarted && (!isZBusServerStopped))
                        {
                            isZBusServerStopped = true;
                            _srv.Stop();
                            isZBusServerStarted = false;
                        }
                        _srv.CloseSrvObj();
                        _srv = null;
                    }
                    // The wait list and adresListener are reset even when no server exists.
                    DeviceInizializeWaitListClear();
                    adresListener = 0;
                    PelreVikMain.AddUserLogEntry(String.Format("CloseZBUSServer {0} ", port));
                }
            }
            catch (Exception ex)
            {
                PelreVikMain.AddException(ex);
            }
        }
        /// <summary>
        ///     Произошел рестарт ZBUSServer
        /// </summary>
        public void OnStartComplete()
        {
            // Called from _srv_SystemError when both error codes are 0. It clears the restart flag
            // under the same lock InitPort uses and sets the state to OK.
            lock (this)
            {
                newStartZBusServer = false;
            }
            StateDriveProg = ZBUS_NOTICES_PROG.OK;
            PelreVikMain.AddUserLogEntry(string.Format("{0}  {1}OnStartComplete->{2}{3} adresListener {4} Старт ZBUSSErver", " _DRV_INF_ ", " _F:", " _COM:", port, adresListener));
        }

        #region ZBusServer

        private Boolean isClosingError(uint ErrorCodeDop)
        {
            // Returns false for the listed offline, timeout, flow, length, control-byte and CRC
            // codes, which _srv_SystemError only logs. Any other code returns true and goes on to
            // full handling.
            var ret = true;
            if (ErrorCodeDop == (uint)SrvObjClassAdditionalErrorCodes.FC_ZBUS_SCUN_DeviceOffline)
                ret = false;
            if (ErrorCodeDop == (uint)SrvObjClassAdditionalErrorCodes.FC_ZBUS_SCUN_CommandFlowError)
                ret = false;
            if (ErrorCodeDop == (uint)SrvObjClassAdditionalErrorCodes.FC_ZBUS_SCUN_OwnDeviceOffline)
                ret = false;
            if (ErrorCodeDop == (uint)SrvObjClassAdditionalErrorCodes.FC_ZBUS_SCUN_SendingTimeout)
                ret = false;
            if (ErrorCodeDop == (uint)SrvObjClassAdditionalErrorCodes.FC_ZBUS_SCUN_TrimmedMessage)
                ret = false;
            if (ErrorCodeDop == (uint)ErrorsCodesZbus.FC_ZBUS_CRC)
                ret = false;
            if (ErrorCodeDop == (uint)ErrorsCodesZbus.FC_ZBUS_CRC_RESPONSE)
                ret = false;
            if (ErrorCodeDop == (uint)ErrorsCodesZbus.FC_ZBUS_CRCNL)
                ret = false;
            if (ErrorCodeDop == (uint)ErrorsCodesZbus.FC_ZBUS_CRCNL_RESPONSE)
                ret = false;
            if (ErrorCodeDop == (uint)ErrorsCodesZbus.FC_ZBUS_CONTROL_BYTE)
                ret = false;
            if (ErrorCodeDop == (uint)ErrorsCodesZbus.FC_ZBUS_MESSAGE_LENGTH)
                ret = false;
            if (ErrorCodeDop == (uint)ErrorsCodesZbus.FC_ZBUS_CRC_DUPLICATE)
                ret = false;
            return ret;
        }
        private void _srv_SystemError(object Sender, SystemErrorEventArgs evt)
        {
            // Only errors that isClosingError accepts reach the start-complete or error-queue
            // logic; the rest are logged as ignored.
            if (isClosingError(evt.ErrorCodeDop))
            {
                // Dop code 40 is also logged and ignored when the stored errorCodeDop is 121 or
                // 122.
                if (((this.errorCodeDop == 122) || (this.errorCodeDop == 121)) && (evt.ErrorCodeDop == 40))
                    PelreVikMain.AddUserLogEntry(String.Format("{1}  {2}ReadInfoInf-> ZBUS Сервер сгенирировал  ошибку с кодом {0} dop {3} ошибку игнорируем ", evt.ErrorCode.ToString(), "_DRV_WARNING_ ", " _F:", evt.ErrorCodeDop));
                else
                    if ((evt.ErrorCode == 0) && (evt.ErrorCodeDop == 0))
                        OnStartComplete();
                    else
                    {
                        // Any other nonzero combination is logged as a server failure and passed
                        // on as an Info_Error item.
                        PelreVikMain.AddUserLogEntry(string.Format("{1}  {2}OnError->{4}{5} Сервер упал с ошибкой {3}0x{0:x} dop {6} ",
                                                                   evt.ErrorCode, "_DRV_WARNING_ ", " _F:", " _E:", " _COM:", port,
                                                                   evt.ErrorCodeDop));
                        var info = new InfoErrorMessage();
                        info.TypMes = TypeMessage.Info_Error;
                        info.Err = evt.ErrorCode;

                        // The dop code is split into a high byte and a low byte. For example, 786
                        // (0x0312) gives Type 3 and Address 18 (0x12).
                        info.Type = (Byte)(evt.ErrorCodeDop / 256);
                        info.Address = (Byte)(evt.ErrorCodeDop % 256);
                        lock (lockerOutInfQueue)
                            outInfErrQueue.Enqueue(info);
                    }
            }
            else
                PelreVikMain.AddUserLogEntry(String.Format("{1}  {2}ReadInfoInf-> ZBUS Сервер сгенирировал  ошибку с кодом {0} dop {3} ошибку игнорируем ", evt.ErrorCode.ToString(), "_DRV_WARNING_ ", " _F:", evt.ErrorCodeDop));
            // Both codes are recorded after handling on every path, including ignored errors.
            this.ErrorCodeDop = evt.ErrorCodeDop;
            this.ErrorCode = evt.ErrorCode;
        }
        /// <summary>
        ///     Очередь команд пустая
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="evt"></param>
        private void _srv_PutDequeEmpty(object sender, EventArgs evt)
        {
            PelreVikMain.AddUserLogEntry(String.Format("{0}  {1}OnPutDequeEmpty->{2}{3} от ZBUSServer ->Очередь команд пустая ", " _Z_EMPTY_Q_ ", " _F:", " _COM:", port));
            // Queues a notice with all fields zero except TypMes, which marks that the server's
            // command queue is empty.
            var info = new InfoErrorMessage();
            info.TypMes = TypeMessage.Info_PutDequeEmpty;
            info.Err = 0;

            info.Type = 0;
            info.Address = 0;
            lock (lockerOutInfQueue)
                outInfErrQueue.Enqueue(info);
        }
        /// <summary>
        ///     Потерянное соединение восстановлено
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="evt"></param>
        private void _srv_OwnDeviceOnline(object sender, OwnDeviceEventArgs evt)
        {
            // Queues an Info_On notice carrying only the device's own address; Err and Type stay
            // 0.
            var info = new InfoErrorMessage();
            info.TypMes = TypeMessage.Info_On;
            info.Err = 0;

            info.Type = 0;
            info.Address = evt.OwnAdr;
            lock (lockerOutInfQueue)
                outInfErrQueue.Enqueue(info);
            PelreVikMain.AddUserLogEntry(
                String.Format( "_______ZBUSSERVER__________OnDeviceOnline->извещение от ZBUSServerСервер восстановил связь с адресом ->{0} на порту {1}", evt.OwnAdr.ToString(), port));
        }

        /// <summary>
        ///     Потеря сообщения в ответ
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="evt"></param>
        private void _srv_OwnDeviceOffline(object sender, OwnDeviceEventArgs evt)
        {
            // Mirrors the online handler but marks the notice Info_Off.
            var info = new InfoErrorMessage();
            info.TypMes = TypeMessage.Info_Off;
            info.Err = 0;

            info.Type = 0;
            info.Address = evt.OwnAdr;
            lock (lockerOutInfQueue)
                outInfErrQueue.Enqueue(info);
            PelreVikMain.AddUserLogEntry(string.Format("{1}  {2}ON_DeviceOffline->{4}{5} от ZBUSServer-> потеря связи  c {3}{0:x}",
                           evt.OwnAdr, " _COM_R_ ", " _F:", " _ADR:", " _COM:", port));
        }

        private void _srv_NewMessage(object sender, NewMessageEventArgs evt)
        {
            try
            {
            var codeTCP=new StringBuilder();
            codeTCP.AppendFormat("{3}  {4}OnNewMessage->{5}{6} от ZBUSServer {0}{1:x} {7}{2}", " _I:", evt.Code, ZBUS.StaticFunction.getAddressText(evt.Fulladr), " _COM_R_ ", " _F:", " _COM:", port, " _ADR:");
            
            // Builds the packet that DoMessageToArray takes apart: 6 time bytes, a direction byte,
            // a code byte, the address from offset 8, and the data from offset 16.
            byte[] dt = DBSystemTime.GetTime();
            // The packet size is the data length plus the 16-byte header. For example, 3 data
            // bytes give a 19-byte array.
            var outTCP = new byte[evt.data.Length + 8 + 2 + 6];
            var byteAdr = ZBUS.StaticFunction.getAddressFields(evt.Fulladr);
            // DBSystemTime.GetTime must return at least 6 bytes; a shorter array throws here and
            // the message is dropped by the catch.
            for (int i = 0; i < 6; ++i)
                outTCP[i] = dt[i];
            // The address bytes start at offset 8. Header bytes they do not cover stay 0.
            for (int i = 0; i < byteAdr.Length; ++i)
                outTCP[i + 8] = byteAdr[i];
            //isMessageIn=1
            outTCP[6] = 1;
            //code
            outTCP[7] = evt.Code;
            // With no data, the packet is just the 16-byte header and the log line has no
            // parameter text.
            if (evt.data.Length > 0)
            {
                codeTCP.AppendFormat("{0}{1} Параметры {2}", " _L_PARAM:", evt.data.Length, ZBUS.StaticFunction.getDataText(evt.data));
                for (int i = 0; i < evt.data.Length; ++i)
                {
                    outTCP[i + 8 + 2 + 6] = (byte)evt.data.GetValue(i);
                }
            }
            PelreVikMain.AddUserLogEntry(codeTCP.ToString());
            // Enqueued under lockerOutQueue, the same lock DisconnectPort uses to clear outQueue.
            // Any exception before this point logs the error and drops the message.
            lock (lockerOutQueue)
                outQueue.Enqueue(outTCP);
            }
            catch (Exception ex)
            {
                var cmnd = new StringBuilder();
                cmnd.AppendFormat("{0}{1}OnNewMessage->  Исключение!!!!!!", " _DRV_EXCEPTION_ ", " _F:");
                cmnd.AppendFormat(" Дополнительно Метод {0}{3} Сообщение {1}  Источник {2} Стек {4}", ex.TargetSite, ex.Message,
                                    ex.Source, ex.TargetSite.DeclaringType, ex.StackTrace);
                PelreVikMain.AddUserLogEntry(cmnd.ToString());
            }
        }

        private void _srv_NewAddress(object sender, NewAddressEventArgs evt)
        {
            try
            {
                // Type carries the device type code and Address the device's own address. Any
                // exception discards the notice without logging.
                var info = new InfoErrorMessage();
                info.TypMes = TypeMessage.Info_Addr;
                info.Err = 0;

                info.Type = evt.TypeDev;
                info.Address = evt.OwnAdr;

                PelreVikMain.AddUserLogEntry(
                    string.Format("Найдено устройство {0}  с собственным адресом {1} ",
                    ZBUSBase.GetTypeStringByCode((ZBUS.DEVICES)evt.TypeDev), evt.OwnAdr.ToString()));
                // The notice is queued only after the log line, so a failure while formatting the
                // type text also keeps the notice from being queued.
                lock (lockerOutInfQueue)
                    outInfErrQueue.Enqueue(info);
            }
            catch (Exception)
            {                
            }
        }

        #endregion
    }
}
