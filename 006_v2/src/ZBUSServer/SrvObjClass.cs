using System;
using System.IO.Ports;
using System.Threading;
using Microsoft.Win32;
using System.Net;
using System.Collections.Generic;
namespace ZBUSServer
{
    /// <summary>
    /// Основной класс dll
    /// </summary>
    public class SrvObjClass : WorkInterfaceZBus
    {
        #region Конструкторы


        /// <summary>
        /// Устанавливает параметры по умолчанию
        /// </summary>
        public SrvObjClass(string workDir, int numPort)
            : base()
        {
            _portPropertie = new PortPropertie();
            _portPropertie.CType = ConnectType.COM;
            _portPropertie.IPName = "";
            _portPropertie.PortName = numPort;
            if (workDir[workDir.Length - 1] != System.IO.Path.DirectorySeparatorChar)
                Init(workDir + System.IO.Path.DirectorySeparatorChar, numPort.ToString());
            else
                Init(workDir, numPort.ToString());
        }
        /// <summary>
        /// Устанавливает параметры задаваемые в конструкторе
        /// </summary>
        /// 
        public SrvObjClass(string workDir, PortPropertie source)
            : base()
        {
            _portPropertie = new PortPropertie(source);
            if (_portPropertie.CType == ConnectType.COM)
            {
                if (workDir[workDir.Length - 1] != System.IO.Path.DirectorySeparatorChar)
                    Init(workDir + System.IO.Path.DirectorySeparatorChar, _portPropertie.PortName.ToString());
                else
                    Init(workDir, _portPropertie.PortName.ToString());
            }
            else
            {
                string CType = _portPropertie.CType.ToString();
                if (workDir[workDir.Length - 1] != System.IO.Path.DirectorySeparatorChar)
                    Init(workDir + System.IO.Path.DirectorySeparatorChar, CType + " " + _portPropertie.IPName);
                else
                    Init(workDir, CType + " " + _portPropertie.IPName);

            }

        }

        private void Init(string _workDir, string numPort)
        {
            oneLevelNetwork = false;
            countMsgZeroAdress = 0;
            workDir = _workDir;

            flag_sr = FLAG_WRITE_IN_LOG.ONE_EMPTY_SR; traffigLog = true;

            LogNameTemplate = "lcom.lzb";
            string[] slit = "log.lzb".Split('.');
            LogMaxSize = PHConst.DEFAULT_LOG_MAX_LENGTH;
            LogMaxCount = PHConst.DEFAULT_LOG_MAX_FILE_COUNT;
            LogPath = workDir;
            innerErrorLog = new CLog(numPort, false);
            innerErrorLog.SetWorkDir(LogPath);
            innerErrorLog.IsDebugging = FLAG_WRITE_IN_LOG.WRITE_ALL;
            innerErrorLog.MAX_COUNT_FILE = PHConst.DEFAULT_LOG_MAX_FILE_COUNT;
            innerErrorLog.MAX_LOG_SIZE = PHConst.DEFAULT_LOG_MAX_LENGTH;
            string dop = String.Format("{0}_", numPort);
            innerErrorLog.PathStringName = (slit.Length > 0) ? slit[0] + dop : "log" + dop;
            innerErrorLog.PathStringExt = (slit.Length > 1) ? slit[1] : "lzb";
            portHandShake = Handshake.None;
            portRtsEnable = true;

            innerErrorLog.StartWritetLog();

            innerErrorLog.AddInfo(String.Format("object ZbusSrv Create PortReadTimeout {0}", _portPropertie.PortReadTimeout));

            protocolZB = new ZBProtocolRealise(this);

        }


        /// <summary>
        /// Деструктор. Убиваем COM-порт, потоки, файлы
        /// </summary>
        public void CloseSrvObj()
        {
            ClearSrvOb();
        }


        internal void ClearSrvOb()
        {
            try
            {
                if (innerErrorLog != null)
                    innerErrorLog.AddInfo(String.Format("object ZbusSrv Clear"));
                lock (lockObj)
                {
                    if (!isStopped)
                    {
                        if (protocolZB != null)
                            protocolZB.StopZB();

                        if (srLog != null)
                            srLog.StopWriteLog();
                    }
                    countMsgZeroAdress = 0;

                    if (innerErrorLog != null)
                        innerErrorLog.StopWriteLog();
                }
            }
            catch (System.Exception ex)
            { }
        }
        #endregion


        #region Объекты
        /// <summary>
        /// Объект для вывода трафика в лог
        /// </summary>
        public CLog SrLog
        {
            get
            {
                return srLog;
            }
        }
        /// <summary>
        /// Объект для вывода ошибок в лог
        /// </summary>
        public CLog InnerErrorLog
        {
            get
            {
                return innerErrorLog;
            }
        }
        #endregion
        #region Зойства сервера
        #region Связь
        /// <summary>
        /// На каком порту висит Zbus Protocol, если int.MinValue, то не связано
        /// </summary>
        public string Port
        {
            get
            {
                return protocolZB.Port;
            }
        }

        #endregion

        #region настройка логов
        /// <summary>
        /// Сколько будет хранится логов в папке логов.
        /// </summary>
        public int LogMaxCount
        {
            get
            {
                return _portPropertie.LogCount;
            }
            set
            {
                _portPropertie.LogCount = value;
            }
        }
        /// <summary>
        /// Начало имён logов
        /// </summary>
        public string LogNameTemplate
        {
            get
            {
                return _portPropertie.LogNameTemplate;
            }
            set
            {
                _portPropertie.LogNameTemplate = value;
            }
        }

        /// <summary>
        /// Максимальный размер logа в байтах
        /// </summary>
        public int LogMaxSize
        {
            get
            {
                return _portPropertie.LogSize;
            }
            set
            {
                _portPropertie.LogSize = value;
            }
        }
        /// <summary>
        /// Папка для хранения logов
        /// </summary>
        public string LogPath
        {
            get
            {
                return _portPropertie.LogPath;
            }
            set
            {
                _portPropertie.LogPath = value;
            }
        }
        /// <summary>
        /// Включить/Выключить запись трафика в Лог
        /// </summary>
        public bool TrafficLog
        {
            get
            {
                return traffigLog;
            }

            set
            {
                if (!traffigLog &
                    value &&
                    srLog != null)
                {//Запускаем то что не запустили
                    srLog.StartWritetLog();
                }
                if (this.traffigLog &&
                    !value &&
                    srLog != null)
                {//останавливаем то что запущено
                    srLog.StopWriteLog();
                }
                traffigLog = value;
            }
        }
        /// <summary>
        /// Флаг для записи трафика
        /// </summary>
        public FLAG_WRITE_IN_LOG Flag_sr
        {
            get
            {
                return flag_sr;
            }

            set
            {
                flag_sr = value;
                if (traffigLog &&
                    srLog != null)
                {
                    srLog.IsDebugging = flag_sr;
                }
            }
        }



        #endregion
        #region ThreadOrEvent
        /// <summary>
        /// Поток или событие
        /// </summary>
        public bool ThreadOrEvent
        {
            get
            {
                bool bOldValue = true;
                if (_portPropertie != null)
                    bOldValue = _portPropertie.ThreadOrEvent;
                return bOldValue;
            }

            set
            {
                if (_portPropertie != null)
                    _portPropertie.ThreadOrEvent = value;
            }
        }
        #endregion
        #region OneLevelNetwork
        /// <summary>
        /// Свойство одноуровневой сети
        /// Должно быть либо отключено, либо всем устройствам присвоено
        /// в методе SrvObjClass_Created
        /// </summary>
        public bool OneLevelNetwork
        {
            get
            {
                return oneLevelNetwork;
            }

            set
            {
                oneLevelNetwork = value;
            }
        }
        #endregion
        #region PortHandShake
        /// <summary>
        /// Протокол управления потоком данных
        /// (работает при закрытом порте)
        /// </summary>
        public Handshake PortHandShake
        {
            get
            {
                return portHandShake;
            }

            set
            {
                portHandShake = value;
            }
        }
        #endregion
        #region PortRtsEnable
        /// <summary>
        /// Драйвер транспорта, сигнализация готовности драйвера
        /// передачи данных к отправке
        /// (работает при закрытом порте)
        /// </summary>
        public bool PortRtsEnable
        {
            get
            {
                return portRtsEnable;
            }

            set
            {
                portRtsEnable = value;
            }
        }

        /// <summary>
        /// Свойства порта
        /// </summary>
        public PortPropertie PortPropertie
        {
            get
            {
                return _portPropertie;
            }
        }
        #endregion
        #endregion
        #region Методы
        #region Start&Stop&CheckNetwork

        /// <summary>
        /// Запуск протокола. Запускает потоки протокола.
        /// </summary>
        /// <returns>
        /// Код ошибки или 0 если все в порядке
        /// </returns>
        public Int32 Start()
        {
            return Start((byte)_portPropertie.PortName);
        }

        /// <summary>
        /// Запуск протокола. Запускает потоки протокола.
        /// </summary>
        /// <param name="port">
        /// Номер записывается в reg, определяет порт на котором будет работать сервер
        /// </param>
        /// <returns>
        /// Код ошибки или 0 если все в порядке
        /// </returns>
        public Int32 Start(byte port)
        {
            Int32 ret = 0;
            string dop = "";
            if (_portPropertie.CType == ConnectType.COM)
            {
                if (port != (byte)_portPropertie.PortName)
                    _portPropertie.PortName = port;
                dop = _portPropertie.PortName.ToString();
            }
            else
            {
                dop = _portPropertie.IPName;
            }

            try
            {
                lock (lockObj)
                {
                    if (isStarted)
                    {
                        innerErrorLog.AddInfo(String.Format("ZbusSrv уже стартует"));
                        return 0;
                    }
                    String[] slit = this.LogNameTemplate.Split('.');
                    srLog = new CLog(dop, false);
                    srLog.SetWorkDir(LogPath);
                    srLog.IsDebugging = TrafficLog ? flag_sr : default(FLAG_WRITE_IN_LOG);
                    srLog.MAX_COUNT_FILE = LogMaxCount;
                    srLog.MAX_LOG_SIZE = LogMaxSize;
                    string sDop = String.Format(" {0} {1}_", _portPropertie.CType.ToString(), dop);
                    srLog.PathStringName = (slit.Length > 0) ? slit[0] + sDop : "lcom" + sDop;
                    srLog.PathStringExt = (slit.Length > 1) ? slit[1] : "lzb";
                    try
                    {
                        if (TrafficLog)
                            srLog.StartWritetLog();

                        ret = protocolZB.StartZB();
                        if (ret == 0)
                        {
                            srLog.AddInfo(String.Format(" ZbusSrv Started"));
                            isStarted = true;
                            isStopped = false;
                        }
                        else
                            srLog.StopWriteLog();

                    }
                    catch (System.Exception ex)
                    {
                        ret = System.Runtime.InteropServices.Marshal.GetHRForException(ex);

                        innerErrorLog.AddInfo(String.Format("Error ZbusSrv Started"));
                        innerErrorLog.AddException(ex);
                    }

                }

            }
            catch (System.Exception ex)
            {
                ret = System.Runtime.InteropServices.Marshal.GetHRForException(ex);

                innerErrorLog.AddException(ex);

            }
            if (ret != 0)
            {
                innerErrorLog.AddInfo(String.Format("Error ZbusSrv Started"));
                Fire_SystemError(((uint)ret), (int)VarsMe.errorsZbus.START_FAIL);
            }
            return ret;
        }

        /// <summary>
        /// Стоп протокола. Останавливает потоки
        /// </summary>
        /// <returns>
        /// Код ошибки или 0 если все в порядке
        /// </returns>
        public uint Stop()
        {
            uint ret = 0;


            try
            {
                lock (lockObj)
                {
                    if (!isStarted)
                    {
                        innerErrorLog.AddInfo(String.Format("ZbusSrv уже останавливается"));
                    }
                    else
                    {
                        isStarted = false;

                        innerErrorLog.AddInfo(String.Format("Stop:  "), FLAG_WRITE_IN_LOG.ONE_EMPTY_SR);
                        if (protocolZB != null)
                            ret = protocolZB.StopZB();
                        if (ret != 0)
                        {
                            innerErrorLog.AddInfo(String.Format("Error ZbusSrv Stopped"));
                            Fire_SystemError(ret, (int)VarsMe.errorsZbus.STOP_FAIL);
                        }
                        System.Threading.Thread.Sleep(10);
                        isStopped = true;
                    }
                    if (srLog != null)
                    {
                        srLog.StopWriteLog();
                    }
                }
            }
            catch (System.Exception ex)
            {
                innerErrorLog.AddException(ex);
                ret = (uint)System.Runtime.InteropServices.Marshal.GetHRForException(ex);
                isStopped = true;

            }

            return ret;
        }

        public void CheckNetwork()
        {

        }
        /// <summary>
        /// Добавить устройство
        /// на некотором уровне вложенности устройства самостоятельно создают слой 
        /// Zbus порта внутри своего порта.
        /// Это будет происходить прозрачно для пользователя, при добавлении каждого 
        /// подчиненного устройства
        /// </summary>
        /// <param name="adr"> адрес указанного устройства, без бита виртуального адресса</param>
        /// <returns>
        /// Код ошибки, 0, если все в порядке
        /// </returns>
        public int AddDevice(byte adr)
        {
            lock (lockObj)
                if (adr != 0 & protocolZB != null)
                    return protocolZB.AddDevice(adr);
            return 0;
        }
        /// <summary>
        /// Удалить устройство
        /// </summary>
        /// <param name="adr">адрес указанного устройства, без бита виртуального адреса</param>
        /// <returns>
        /// Код ошибки, 0, если все в порядке
        /// </returns>
        /// <remarks>Для replay работает как error устройства. Любой запрос к 
        /// не подключенному устройству возвращает сообщение об ошибки содержащее
        /// адрес отправителя</remarks>
        public Int32 RemoveDevice(byte adr)
        {
            lock (lockObj)
                if (adr != 0 & protocolZB != null)
                    return protocolZB.RemoveDevice(adr);
            return 0;
        }
        /// <summary>
        /// Возвращает количество подключенных устройств
        /// </summary>
        /// <returns>
        /// Количество устройств
        /// </returns>
        public int GetDeviceCount()
        {
            lock (lockObj)
                if (protocolZB != null)
                    return protocolZB.GetDeviceCount();
            return 0;
        }
        /// <summary>
        /// Отправить сообщение на низкий уровень
        /// </summary>
        /// <param name="abonent">Номер абонента получателя, куда отправлять, первый или второй</param>
        /// <param name="address">Полный адрес получателя</param>
        /// <param name="code">Код запроса</param>
        /// <param name="data">сообщение. Массив байт</param>
        /// <returns>
        /// Код ошибки. 0 в любом другом случае.
        /// </returns>
        public uint Send(
                 byte abonent,       // номер абонента получателя
                  UInt64 address,    // полный адрес получателя
                  byte code,         // код запроса
                  byte[] data)       // запрос
        {

            uint result = 0;
            try
            {
                lock (lockObj)
                {
                    if (isStarted & !isStopped)
                    {
                        if (abonent != (byte)Abonent.PRIMARY &
                            abonent != (byte)Abonent.SEKOND)
                        {

                            return PHConst.E_INVALIDARG;
                        }
                        ZbusMessage msg;
                        if (data == null ||
                            data.Length == 0)
                        {
                            msg = new ZbusMessage((byte)0);
                        }
                        else
                        {
                            msg = new ZbusMessage((byte)data.Length);
                        }
                        msg.abonent = abonent;
                        msg.address = address;
                        msg.code = code;
                        if (data != null && data.Length != 0)
                            msg.CopyOut(0, data, (byte)data.Length);

                        result = (uint)protocolZB.push_back(msg);
                    }
                }
            }
            catch (System.Exception ex)
            {
                if (innerErrorLog != null)
                    innerErrorLog.AddException(ex);
                result = (uint)System.Runtime.InteropServices.Marshal.GetHRForException(ex);

            }

            return result;
        }
        #endregion
        #endregion

        #region Вызовы пользовательских событий
        /// <summary>
        /// Сообщает о системной ошибке (см. описание кодов ошибок).
        /// </summary>
        internal void Fire_SystemError(uint errcode, int dop_InLog)
        {
            try
            {
                if (dop_InLog == (int)VarsMe.errorsZbus.RESPONSE)
                    innerErrorLog.AddWarning(String.Format("{1}: Exception . Error code is {0:x}.", errcode, protocolZB.Port));

                if (dop_InLog == (int)VarsMe.errorsZbus.EXCEPTION)
                    innerErrorLog.AddWarning(String.Format("COMP{1}: Exception . Error code is {0} {0:x}.", errcode, protocolZB.Port));
                else if (dop_InLog == (int)VarsMe.errorsZbus.LOW_LEVEL)
                    innerErrorLog.AddInfo(String.Format("COMP{1}: System error  while LowSend. Error code is {0:x}.", errcode, protocolZB.Port));
                else
                    if (dop_InLog == (int)VarsMe.errorsZbus.HIGH_LEVEL && errcode != 0)
                    {
                        innerErrorLog.AddWarning(String.Format("COMP{1}: System error while GetNotice. Error code is {0:x}.", errcode, protocolZB.Port));
                    }

                if (dop_InLog != 0)
                {
                    innerErrorLog.AddWarning(String.Format("COMP{1}: System error {0:x}.. ZBus Error code is {2}.", errcode, protocolZB.Port, dop_InLog));
                }

                SystemErrorEventArgs e = new SystemErrorEventArgs(errcode, (uint)dop_InLog);
                this.OnSystemError(e);
            }
            catch (System.Exception ex)
            { }
        }
        /// <summary>
        /// Сообщает об отсутствии своего подчиненного
        /// </summary>
        internal void Fire_OwnDeviceOffline(byte ownadr)
        {
            try
            {
                innerErrorLog.AddWarning(String.Format("COMP {1}: address 0x{0:x} connection lost", ownadr, protocolZB.Port));
                if (srLog != null)
                    srLog.AddInfo(String.Format("COMP {1}: address 0x{0:x} connection lost", ownadr, protocolZB.Port), FLAG_WRITE_IN_LOG.ONE_EMPTY_SR);
                OwnDeviceEventArgs e = new OwnDeviceEventArgs(ownadr);
                this.OnOwnDeviceOffline(e);
            }
            catch (System.Exception ex)
            { }
        }
        /// <summary>
        /// Сообщает о наличии своего подчиненного
        /// </summary>
        internal void Fire_OwnDeviceOnline(byte ownadr)
        {
            try
            {
                innerErrorLog.AddWarning(String.Format("COMP{1}: address 0x{0:x} connection restore", ownadr, protocolZB.Port));

                if (srLog != null)
                    srLog.AddInfo(String.Format("COMP{1}: address 0x{0:x} connection restore", ownadr, protocolZB.Port), FLAG_WRITE_IN_LOG.ONE_EMPTY_SR);
                OwnDeviceEventArgs e = new OwnDeviceEventArgs(ownadr);
                this.OnOwnDeviceOnline(e);
            }
            catch (System.Exception ex)
            { }
        }
        /// <summary>
        /// Сообщает, что получено сообщение
        /// </summary>
        internal void Fire_NewMessage(
                                        System.UInt64 fulladr,
                                        byte code,
                                        byte[] data,
                                        UInt64 errorCod)
        {

            bool res = true;
            if (data != null && data.Length != 0 && errorCod != 0)
            {
                if (code == (byte)Command.READ_NEW)
                    innerErrorLog.AddWarning(String.Format("COMP{3}: Command to absent address 0x{0:x} received. Inner code is {1}. Command code is {2}",
                                                                                                                     fulladr, errorCod, data[0], protocolZB.Port));
                else if (code == (byte)Command.ERR_12)
                {
                    if (fulladr != 0)
                        countMsgZeroAdress = 0;
                    if (countMsgZeroAdress == 0)
                    {
                        innerErrorLog.AddWarning(String.Format("COMP{3}: Error while creating command buffer to address {0:x}. Inner code is {1}. Command code is {2}",
                                                                              fulladr, errorCod, data[0], protocolZB.Port));
                        countMsgZeroAdress++;
                    }
                    else
                        res = false;
                }
                else
                {
                    countMsgZeroAdress = 0;
                }
            }
            if (res)
            {
                NewMessageEventArgs e = new NewMessageEventArgs(fulladr, code, data);
                this.OnNewMessage(e);
            }

        }
        /// <summary>
        /// Выдает события опустошения дека
        /// </summary>
        internal void Fire_PutDequeEmpty()
        {
            this.OnPutDequeEmpty(new EventArgs());
        }
        #endregion


        #region Дополнит методы и свойства
        /// <summary>
        /// Метода события для опустошения дека
        /// </summary>
        public event EventHandler PutDequeEmpty;
        /// <summary>
        /// Метод события для опустошения дека
        /// </summary>
        /// <param name="e">
        /// Аргументы события
        /// </param>
        protected virtual void OnPutDequeEmpty(EventArgs e)
        {

            EventHandler handler = PutDequeEmpty;

            if (handler != null)
            {
                handler(this, e);
            }
        }
        /// <summary>
        /// Метод события системной ошибки
        /// </summary>
        public event EventHandler<SystemErrorEventArgs> SystemError;
        /// <summary>
        /// Метод события системной ошибки
        /// </summary>
        /// <param name="e">
        /// Аргументы события
        /// </param>
        protected virtual void OnSystemError(SystemErrorEventArgs e)
        {

            EventHandler<SystemErrorEventArgs> handler = SystemError;

            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Событие нового сообщения
        /// </summary>
        public event EventHandler<NewMessageEventArgs> NewMessage;
        /// <summary>
        /// Метод события нового сообщения
        /// </summary>
        /// <param name="e">
        /// Аргументы события
        /// </param>
        protected virtual void OnNewMessage(NewMessageEventArgs e)
        {

            EventHandler<NewMessageEventArgs> handler = NewMessage;

            if (handler != null)
            {
                handler(this, e);
            }
        }
        /// <summary>
        /// Событие о новом адресе
        /// </summary>
        public event EventHandler<NewAddressEventArgs> NewAddress;
        /// <summary>
        /// Метод события о новом адресе
        /// </summary>
        /// <param name="e">
        /// Аргументы события
        /// </param>
        protected virtual void OnNewAddress(NewAddressEventArgs e)
        {

            EventHandler<NewAddressEventArgs> handler = NewAddress;

            if (handler != null)
            {
                handler(this, e);
            }
        }
        /// <summary>
        /// Событие об отсутствии подчиненного
        /// </summary>
        public event EventHandler<OwnDeviceEventArgs> OwnDeviceOffline;

        /// <summary>
        /// Метод события об отсутствии подчиненного
        /// </summary>
        /// <param name="e">
        /// Аргументы события
        /// </param>
        protected virtual void OnOwnDeviceOffline(OwnDeviceEventArgs e)
        {

            EventHandler<OwnDeviceEventArgs> handler = OwnDeviceOffline;

            if (handler != null)
            {
                handler(this, e);
            }
        }
        /// <summary>
        /// Событие о наличии подчиненного после его отсутствия
        /// </summary>
        public event EventHandler<OwnDeviceEventArgs> OwnDeviceOnline;
        /// <summary>
        /// Метод события о наличии подчиненного после его отсутствия
        /// </summary>
        /// <param name="e">
        /// Аргументы события
        /// </param>
        protected virtual void OnOwnDeviceOnline(OwnDeviceEventArgs e)
        {

            EventHandler<OwnDeviceEventArgs> handler = OwnDeviceOnline;

            if (handler != null)
            {
                handler(this, e);
            }
        }

        #region Статические методы
        /// <summary>
        /// Возвращает все имена комуникационных портов компьютера
        /// Например: COM1,COM2 ...
        /// </summary>
        /// <returns>
        /// список имен
        /// </returns>
        public static List<string> GetSerialPorts()
        {
            List<string> ports_arr = new List<string>();

            try
            {
                //read com-ports
                RegistryKey HKLM = Registry.LocalMachine;
                RegistryKey hw = HKLM.OpenSubKey("HARDWARE\\DEVICEMAP\\SERIALCOMM");
                String[] ports = hw.GetValueNames();
                foreach (string port in ports)
                {
                    ports_arr.Add((String)hw.GetValue(port));
                }
            }
            catch (System.Exception ex)
            {
            }
            return ports_arr;
        }
        /// <summary>
        /// Проверяет можно ли успешно создать порт с
        /// указанными характеристиками
        /// </summary>
        /// <returns>
        /// true - удача
        /// </returns>
        public bool isPortExist()
        {
            return protocolZB.isPortExist();
        }
        /// <summary>
        /// Проверяет можно ли успешно создать подключение с
        /// указанными характеристиками( IP - адресом)
        /// </summary>
        /// <param name="address">
        /// IP-Address
        /// </param>
        /// <returns>
        /// true - удача
        /// </returns>
        public bool isPortExist(IPAddress address)
        {
            return protocolZB.isPortExist(address);
        }
        #endregion
        #endregion


        #region Переменные
        //workDir - это папка, где будут лежать файлы LOG
        private string workDir;


        /// <summary>
        /// Флаг, который показывает, что в сети присутсвует OneLevelNetwork устройство
        /// или нетзоноуровневое устройство 
        /// </summary>
        private bool oneLevelNetwork;
        /// <summary>
        /// Все свойства ком-порта, кроме типа транспорта
        /// </summary>
        private readonly PortPropertie _portPropertie;

        /// <summary>
        /// Протокол управления потоком данных
        /// </summary>
        private Handshake portHandShake;
        /// <summary>
        /// Драйвер транспорта, сигнализация готовности драйвера
        /// передачи данных к отправке
        /// </summary>
        private bool portRtsEnable;

        #region команды от Zbus
        /// <summary>
        /// Протокол Zbus
        /// </summary>
        private ZBProtocolRealise protocolZB = null;//создается в конструкторе

        #endregion
        #region ini.файл и логи

        /// <summary>
        /// Флаг записи логов (трафика)
        /// </summary>
        private bool traffigLog;
        /// <summary>
        /// Флаг записи логов c ошибками
        /// </summary>
        private FLAG_WRITE_IN_LOG flag_sr;

        /// <summary>
        /// Внутренний лог
        /// </summary>
        private CLog innerErrorLog = null;
        /// <summary>
        /// Лог (трафика)
        /// </summary>
        private CLog srLog = null;
        #endregion
        #region Фин переменная

        /// <summary>
        /// Индикатор запуска протокола
        /// </summary>
        private bool isStarted = false;

        /// <summary>
        /// Индикатор остановки протокола
        /// </summary>
        private bool isStopped = false;
        #endregion


        private Object lockObj = new Object();
        #endregion
        #region переменные

        private int countMsgZeroAdress;


        #endregion

    }
}
