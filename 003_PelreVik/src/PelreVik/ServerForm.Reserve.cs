/*
 * Runs the backup (reserve) ZBUS server for the form and loads configuration pages into backup
 * panels through it. RsrvSrvStartThread builds rsrv_srv, attaches the rsrv_srv_* handlers and
 * starts it. RsrvSrvConfigThread then finds the mate of the first top-level master and hands it to
 * RsrvWriteConfig, which runs SaveReservPanel's steps in order: identify, mode check,
 * configuration mode, erase, page write and verify. The handlers share state with the sending
 * side: NewMessage stores an awaited notice's data in rsrv_alertparams or error bits in
 * rsrv_alertstatus and then sets rsrv_svcmre, PutDequeEmpty sets rsrv_putdequeemptymre, and
 * EVENT_CONFIG_MODE_SET raises rsrv_devicesConfigMode, which SaveReservPanel polls. When
 * AdapterAddress is nonzero, most of those steps go through Send and _putdequeemptymre instead of
 * the backup server's objects.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using ZBUS;
using System.Threading;
using ZBUSServer;
using System.Net.Sockets;

namespace PelreVik
{
    public partial class ServerForm : BaseForm
    {
        #region УВЕДОМЛЕНИЯ СЕРВЕРА
        #region Уведомления резервного сервера

        /// <summary>
        /// Every code other than ERROR_OK is logged to the form and the user log and shown to the
        /// user, and it marks the backup server as not loaded by clearing rsrv_srv_load. ERROR_OK
        /// itself is ignored.
        /// </summary>
        private void rsrv_srv_SystemError(object Sender, SystemErrorEventArgs evt)
        {
            uint error = evt.ErrorCode;
            if (error != (uint)ErrorsCode.ERROR_OK)
            {
                SafeAddEntry("Резервный сервер вернул ошибку с кодом " +
                    error.ToString(), 0);
                PelreVikMain.AddUserLogEntry("Резервный сервер вернул ошибку с кодом " +
                    error.ToString());

                // The four address, bind and refused codes are reported as the chosen port being
                // taken. ERROR_ECONNABORTED and every other code get the generic advice to reopen
                // the window.
                switch (error)
                {
                    case (uint)ErrorsCode.ERROR_EADDRINUSE:
                    case (uint)ErrorsCode.ERROR_EADDRNOTAVAIL:
                    case (uint)ErrorsCode.ERROR_EBIND:
                    case (uint)ErrorsCode.ERROR_ECONNREFUSED:
                        MessageBox.Show(this,
                            "Сервер для резервного устройства не смог запуститься, потому что назначенный порт занят другим приложением.\r\n" +
                            "Выберите другой порт для сервера резервного устройства.\r\n");
                        break;
                    case (uint)ErrorsCode.ERROR_ECONNABORTED:
                    default:

                        MessageBox.Show(this,
                            "Произошла ошибка в ключевом компоненте программы.\r\n" +
                            "Рекомендуется закрыть окно соединения и открыть его вновь.\r\n" +
                            "При повторении ошибки обратитесь к службу технической поддержки.");
                        break;
                }
                rsrv_srv_load = false;
            }
        }

        /// <summary>
        /// Raised when the backup server's outgoing queue has drained. SaveReservPanel waits on
        /// rsrv_putdequeemptymre after each page it queues, so pages go out one at a time.
        /// </summary>
        private void rsrv_srv_PutDequeEmpty(object sender, EventArgs evt)
        {
            rsrv_putdequeemptymre.Set();
        }

        

        private void rsrv_srv_OwnDeviceOnline(object sender, OwnDeviceEventArgs evt)
        {
            SafeAddEntry("Сервер восстановил связь с адресом " + evt.OwnAdr.ToString(), 0);
            PelreVikMain.AddUserLogEntry("Сервер восстановил связь с адресом " + evt.OwnAdr.ToString());

        }

        /// <summary>
        /// Besides logging, this releases a pending wait whose target device went offline. The
        /// waiter then gets null parameters instead of waiting for a notice that can no longer
        /// arrive.
        /// </summary>
        private void rsrv_srv_OwnDeviceOffline(object sender, OwnDeviceEventArgs evt)
        {
            SafeAddEntry("Сервер потерял связь с адресом " + evt.OwnAdr.ToString(), 0);
            PelreVikMain.AddUserLogEntry("Сервер потерял связь с адресом " + evt.OwnAdr.ToString());
            // The own address sits above the low 16 bits of a full address. For OwnAdr 5 the
            // shifted value is 0x50000, and an awaited address such as 0x50102 masked with
            // 0xFFFFFFFFFFFF0000 also gives 0x50000, so that wait is released.
            if ((rsrv_alertevt != NOTICES.NO_NOTICES) &&
                ((long)(rsrv_alertadr & 0xFFFFFFFFFFFF0000) == (evt.OwnAdr << 16)))
            {
                rsrv_alertparams = null;
                rsrv_svcmre.Set();
            }
        }

        /// <summary>
        /// Handles each notice from the backup network in two stages. First it logs the notice,
        /// which is skipped while rsrv_skipmessages is set during page writes. Then, in every case,
        /// it may complete a pending wait described by rsrv_alertevt and rsrv_alertadr.
        /// </summary>
        private void rsrv_srv_NewMessage(object sender, NewMessageEventArgs evt)
        {

            // Обработка извещения от устройства
            ulong adr = evt.Fulladr;
            byte notice = evt.Code;
            Array data = evt.data;
            // Every notice is echoed to the console with its full address and data, whatever
            // rsrv_skipmessages says. The data is cast to byte[] here.
            Console.WriteLine("Новое сообщение: fulladr = " + ZBUSBase.GetAddressString(adr) + "; code = 0x" + notice.ToString("X") + "; data = " +
                BitConverter.ToString((byte[])data));
            if (!rsrv_skipmessages)
            {
                // формируем строку
                string str_for_history = "Сообщение от адреса (резервная) " + ZBUSBase.GetAddressString(adr) + ": ";        // ретранслированное
                str_for_history += ZBUSBase.GetNoticeStringByCode((NOTICES)notice);

                if (notice != (byte)NOTICES.ERROR_COMMAND_BUFFER_OVERFLOW)
                {
                    // An address equal to its own bits 16–23 is treated as a coordinator: 0x050000
                    // is one, 0x050102 is not. Any non-overflow notice from a coordinator re-arms
                    // display of the next buffer-overflow notice.
                    if ((adr & 0xFF0000) == adr) // координатор
                    {
                        rsrv_a2_reseived = false;
                    }

                    if (data != null && data.Length > 0)
                    {
                        str_for_history += ". Параметры: ";
                        // Parameters are appended as hex bytes without padding. For example, data
                        // {0x0A, 0x03} adds "0xA 0x3 ".
                        for (int i = 0; i < data.Length; i++)
                        {
                            str_for_history += "0x" + ((byte)data.GetValue(i)).ToString("X") + " ";
                        }
                    }
                    SafeAddEntry(str_for_history, 0);
                    PelreVikMain.AddUserLogEntry("_rsrv_NewMessage->" + str_for_history);


                }
                else
                {
                    // A buffer-overflow notice from a coordinator is shown once, then suppressed
                    // until another coordinator notice clears rsrv_a2_reseived. Overflow from
                    // other addresses is always shown. Overflow notices never go to the user log.
                    if ((adr & 0xFF0000) == adr) // координатор
                    {

                        if (!rsrv_a2_reseived)
                        {
                            SafeAddEntry(str_for_history, 0);
                            rsrv_a2_reseived = true;
                        }

                    }
                    else
                    {
                        SafeAddEntry(str_for_history, 0);
                    }
                }
            }

                // This flag and the wait handling below run even when history logging is skipped.
                // SaveReservPanel's configuration-mode step spins until this flag is set.
                if (notice == (byte)NOTICES.EVENT_CONFIG_MODE_SET)
                {
                    rsrv_devicesConfigMode = true;
                }
                // The branches are tried in order, and the first match stores its result, sets
                // rsrv_svcmre and returns. An awaited notice that is also one of the error codes
                // below, such as EVENT_CONFIG_ERASED for the erase step, is caught by the first
                // branch when its address matches. In that case it carries data instead of a
                // status bit.
                if (rsrv_alertevt != NOTICES.NO_NOTICES)
                {
                    // ожидается уведовление
                    if ((rsrv_alertevt == (NOTICES)notice) && (rsrv_alertadr == adr))
                    {
                        // было получено ожидаемое уведомление
                        rsrv_alertparams = (byte[])data;
                        rsrv_svcmre.Set();
                        return;
                    }
                    else if ((byte)NOTICES.FAULT_CONNECTION_LOST == (byte)notice &&
                        (rsrv_alertadr & 0xFFFFFFFFFFFF0000) == adr)
                    {
                        // эта ошибка отображается в ответ на команду паспортизации
                        rsrv_alertparams = null;
                        // Reached when FAULT_CONNECTION_LOST comes from the awaited address with
                        // its low 16 bits cleared, e.g. 0x220000 for an awaited 0x220103. The
                        // waiter sees null parameters plus ERR_OTHER_DEVICE_NOT_ENABLED.
                        rsrv_alertstatus |= SERVER_STATUS.ERR_OTHER_DEVICE_NOT_ENABLED;
                        rsrv_svcmre.Set();
                        return;
                    }
                    else if ((byte)NOTICES.STATE_CHANGE_DEVICES_LIST == (byte)notice &&
                        (rsrv_alertadr == adr || rsrv_alertadr == (adr & 0xFF0000)))
                    {
                        // A device-list change counts as the answer in two cases: it comes from
                        // the awaited address, or the awaited address equals the coordinator part
                        // (bits 16–23) of the sender. Its data is passed back like a normal reply.
                        rsrv_alertparams = (byte[])data;
                        rsrv_svcmre.Set();
                        return;

                    }
                    else if ((byte)NOTICES.FAULT_CALIBRATION_OR_OPERATION == (byte)notice)
                    {
                        // эта ошибка отображается в ответ на команду калибровки детектора
                        rsrv_alertparams = null;
                        // This branch and the fault branches after it accept the notice from any
                        // address. Any such notice ends a pending wait with null parameters and
                        // the matching SERVER_STATUS bit OR-ed into rsrv_alertstatus.
                        rsrv_alertstatus |= SERVER_STATUS.ERR_CALIBRATION_FAILED;
                        rsrv_svcmre.Set();
                        return;
                    }
                    else if ((byte)NOTICES.ERROR_UNDER_PRIVILIGIES == (byte)notice)
                    {
                        // эта ошибка отображается в ответ на команду установки
                        // конфигурационного режима (если на ПЦН не получен доступ
                        // к базе данных
                        rsrv_alertparams = null;
                        rsrv_alertstatus |= SERVER_STATUS.UNDER_PRIVILIGIES;
                        rsrv_svcmre.Set();
                        return;
                    }
                    else if ((byte)NOTICES.EVENT_CONFIG_ERASED == (byte)notice)
                    {
                        // эта ошибка отображается в ответ на команду очистки страницы
                        rsrv_alertparams = null;
                        rsrv_alertstatus |= SERVER_STATUS.ERR_CONFIG_PAGE_ERASED;
                        rsrv_svcmre.Set();
                        return;
                    }
                    else if ((byte)NOTICES.FAULT_UNKNOWN_DEVICE == (byte)notice)
                    {
                        // Неизвестный тип устройства по данному адресу
                        rsrv_alertparams = null;
                        rsrv_alertstatus |= SERVER_STATUS.ERR_UNKNOWN_DEVICE_TYPE;
                        rsrv_svcmre.Set();
                        return;
                    }
                    else if ((byte)NOTICES.FAULT_BAD_CONFIG == (byte)notice)
                    {
                        // Ошибка записи во флеш данных конфигурации
                        rsrv_alertparams = null;
                        rsrv_alertstatus |= SERVER_STATUS.ERR_PAGE_MEMORY_ERROR;
                        rsrv_svcmre.Set();
                        return;
                    }
                }
            
        }

        /// <summary>
        /// Only logs the found device's type name and own address; no shared state changes.
        /// </summary>
        private void rsrv_srv_NewAddress(object sender, NewAddressEventArgs evt)
        {
            SafeAddEntry("Резервным сервером найдено устройство \"" +
                            ZBUSBase.GetTypeStringByCode((DEVICES)evt.TypeDev) + "\" с собственным адресом " + evt.OwnAdr.ToString(), 0);
            PelreVikMain.AddUserLogEntry("Резервным сервером найдено устройство \"" + ZBUSBase.GetTypeStringByCode((DEVICES)evt.TypeDev) + "\" с собственным адресом " + evt.OwnAdr.ToString());
        }

        #endregion

        /// <summary>
        /// True only for the six panel types listed. RsrvWriteConfig skips every other type, and
        /// SaveReservPanel's mode check tests the same six.
        /// </summary>
        private bool IsRsrvDeviceConfigurable(DEVICES type)
        {
            switch (type)
            {
                case DEVICES.PH_PANEL:
                case DEVICES.PHE_PANEL:
                case DEVICES.PHE_C_PANEL:
                case DEVICES.PHE_E_PANEL:
                case DEVICES.PH_C_PANEL:
                case DEVICES.PH_E_PANEL:
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Runs on a worker thread. Handlers are attached before Start so no early notice or error
        /// is missed. rsrv_srv_load is raised before Start and can be lowered again by the catch
        /// below or later by rsrv_srv_SystemError.
        /// </summary>
        private void RsrvSrvStartThread()
        {
            try
            {
                SafeAddEntry("Поток инициализации резервного сервера запущен", 0);
                PelreVikMain.AddUserLogEntry("Поток инициализации резервного сервера запущен");
                rsrv_srv = new ZBUSServer.SrvObjClass(Properties.Settings.Default.LogPath, rsrv_port);
                rsrv_srv.LogMaxCount = 1;
                // LogFileSize is scaled by 1024 before the int cast, so a setting of 512 gives
                // 524288.
                rsrv_srv.LogMaxSize = (int)(Properties.Settings.Default.LogFileSize * 1024);
                // The _rsrv suffix keeps the backup server's log names distinct from names built
                // from the same template.
                rsrv_srv.LogNameTemplate = Properties.Settings.Default.LogNameTemplate + "_rsrv";
                rsrv_srv.LogPath = Properties.Settings.Default.LogPath + System.IO.Path.DirectorySeparatorChar;
                rsrv_srv.TrafficLog = PelreVik.Properties.Settings.Default.DoLog;

                rsrv_srv.OneLevelNetwork = false;

                rsrv_srv.NewAddress += new EventHandler<ZBUSServer.NewAddressEventArgs>(rsrv_srv_NewAddress);
                rsrv_srv.NewMessage += new EventHandler<ZBUSServer.NewMessageEventArgs>(rsrv_srv_NewMessage);
                rsrv_srv.OwnDeviceOffline += new EventHandler<ZBUSServer.OwnDeviceEventArgs>(rsrv_srv_OwnDeviceOffline);
                rsrv_srv.OwnDeviceOnline += new EventHandler<ZBUSServer.OwnDeviceEventArgs>(rsrv_srv_OwnDeviceOnline);
                rsrv_srv.PutDequeEmpty += new EventHandler(rsrv_srv_PutDequeEmpty);
                rsrv_srv.SystemError += new EventHandler<ZBUSServer.SystemErrorEventArgs>(rsrv_srv_SystemError);

                rsrv_srv_load = true;

                SafeAddEntry("Резервный сервер создан. Запуск...", 0);
                rsrv_srv.Start(rsrv_port);
                SafeAddEntry("Резервный сервер успешно запущен.", 0);
                PelreVikMain.AddUserLogEntry("Резервный сервер успешно запущен.");

            }
            catch (Exception ex)
            {
                // Any failure, including one inside Start, leaves rsrv_srv_load false and shows
                // the full exception text.
                rsrv_srv_load = false;
                MessageBox.Show(this, ex.ToString());


            }
        }

        /// <summary>
        /// Runs on a worker thread that uses rsrv_pf as its progress form. The finally block closes
        /// that form on success, abort or error.
        /// </summary>
        private void RsrvSrvConfigThread()
        {//ConfigMode
            try
            {
                rsrv_srv.RemoveDevice(0);
                rsrv_pf.SetStopEnable(true);

                //Поиск всех мастеров (классических и интегрированных)
                string str = "(address < 256) AND (address > 0)  AND (LEN(level_id) = 0)";//только мастера (без вложенных уровней)

                // Masters are rows with an address from 1 to 255 and an empty level_id, meaning no
                // nested level.
                CfgDataSet.devicesRow[] mstrDevices = 
                    (CfgDataSet.devicesRow[])rsrv_srvdata.devices.Select(str);

                //Добавление в сеть резервного сервера мастеров
                if (mstrDevices.Length>0)
                {
                   // Only the first master is used. Its mate is the PH_PANEL_MATE row 30 addresses
                   // above it, so master 4 gives mate 34. No match means nothing is written.
                   str = "(address = " + (mstrDevices[0].address + 30).ToString() + ") AND (level_id = 'PH_PANEL_MATE')";

                    CfgDataSet.devicesRow[] exMstrDevices =
                        (CfgDataSet.devicesRow[])rsrv_srvdata.devices.Select(str);

                    foreach (CfgDataSet.devicesRow exMstrRow in exMstrDevices)
                    {
                        // The address is truncated to a byte for AddDevice. RsrvWriteConfig gets
                        // the full value and is told to force configuration mode.
                        rsrv_srv.AddDevice((byte)exMstrRow.address);

                        RsrvWriteConfig(exMstrRow.address, true);
                    }
                }
            }
            catch (ThreadAbortException)
            {
            }
            catch (Exception ex)
            {
                // An abort ends the run silently. Any other error is printed, shown on the
                // progress label and in the history, then held for five seconds so it can be read
                // before the form closes.
                Console.WriteLine(ex.ToString());
                rsrv_pf.LabelText = ex.Message;
                SafeAddEntry(ex.Message, 0);
                Thread.Sleep(5000);
            }
            finally
            {
                RsrvSafeCloseProgressForm();
            }
        }
        #endregion

        /// <summary>
        /// Загрузка конфигурации одного устройства
        /// </summary>
        /// <param name="address"></param>
        /// <param name="setconfigmode">true - принудительно установить режим конфигурирования</param>
        private void RsrvWriteConfig(ulong address, bool setconfigmode)
        {//ConfigMode
            // The row is used without a null check, so the address must exist in
            // rsrv_srvdata.devices.
            CfgDataSet.devicesRow devrow = null;

            devrow = rsrv_srvdata.devices.FindByaddress(address);

            if (!IsRsrvDeviceConfigurable((DEVICES)ZBUSBase.GetCodeByTypeString(devrow.type)))
                return;

            // The tree node is keyed by the main device's address, 30 below the backup one. A main
            // device that is unchecked or shown struck out is skipped, while a missing node does
            // not block the write.
            TreeNode[] nodes = TargetNetworkTree.Nodes.Find((address - 30).ToString(), true);
            TreeNode node = nodes.Length > 0 ? nodes[0] : null;
            if (node != null)
            {
                if (!node.Checked || (node.NodeFont != null && node.NodeFont.Strikeout))
                    return;
            }

            // Notice logging is turned back on for the identification and mode steps.
            // SaveReservPanel turns it off again while writing pages.
            rsrv_skipmessages = false;
            // SaveReservPanel returns true only when no configuration data exists for the address.
            // In that case the progress times and _pausemre are left untouched.
            if (SaveReservPanel(0, rsrv_pf, address, address, setconfigmode, devrow))
                return;

            rsrv_pf.SetElapsedTime(0);
            rsrv_pf.SetRemainingTime(0);

            _pausemre.Set();
        }

        /// <summary>
        /// flag_work 0 runs every step in order; 1 to 6 each run a single step: identify, mode
        /// check, configuration mode, erase, page write, verify. With AdapterAddress 0 a step talks
        /// through the backup server (RsrvSend), otherwise through Send; the configuration-mode
        /// request always uses RsrvSend. Returns true only when GetConfigDataForRsrv yields null
        /// and false after a finished run. Most failures stop the run, tell the user and throw.
        /// </summary>
        private bool SaveReservPanel(int flag_work,ProgressForm rsrv_pf,ulong address_one_adapter, ulong address,
            bool setconfigmode, CfgDataSet.devicesRow devrow)
        {
            int i;
            int j;
            int counter = 0;
            int currwritten = 0;
            int elapsed;
            byte[] buffer = null;
            bool result = true;
            // startTime is taken at entry, so the write step's elapsed time also includes the
            // identification and mode-check waits.
            DateTime startTime = DateTime.Now;
            byte[][][] data = null;

            if (flag_work == 0 || flag_work == 1)
            {
                // 1) Идентификация устройства
                rsrv_pf.LabelText = "Идентификация резервного устройства по адресу " + ZBUSBase.GetAddressString(address << 16) + "...";
                rsrv_pf.ResetProgress();
                // Device addresses are shifted left 16 bits to form the full bus address, so 34
                // becomes 0x220000. The reply expected is STATE_TYPE from that same address.
                if(AdapterAddress==0) 
                {
                    buffer = RsrvSend(ABONENTS.ABONENT_ADDRESS,
                       address << 16, COMMANDS.CONFIG_GET_TYPE, null, NOTICES.STATE_TYPE, address << 16);
                }
                else
                {
                    buffer = Send(ABONENTS.ABONENT_ADDRESS,
                        address << 16, COMMANDS.CONFIG_GET_TYPE, null, NOTICES.STATE_TYPE, address << 16);
                }
                // No reply is fatal. _pausemre is released before On_StopClicked only on the
                // backup path, a pattern repeated at each error exit below.
                if (buffer == null || buffer.Length == 0)
                {
                    if(AdapterAddress==0) _pausemre.Set();
                    On_StopClicked(this, new EventArgs());
                    MessageBox.Show(this,
                        "Произошла ошибка при чтении типа устройства по адресу " + ZBUSBase.GetAddressString(address) + ".",
                        "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    PelreVikMain.AddUserLogEntry("Ошибка при чтении типа резервного устройства по адресу (ответ не получен) " 
                        + ZBUSBase.GetAddressString(address));
                    throw (new Exception("Ошибка при чтении типа устройства по адресу " + ZBUSBase.GetAddressString(address)));
                }
                // The first reply byte is the device type code and must equal the type configured
                // in devrow.
                if (buffer[0] != (byte)ZBUSBase.GetCodeByTypeString(devrow.type))
                {
                    if(AdapterAddress==0) _pausemre.Set();
                    On_StopClicked(this, new EventArgs());
                    DEVICES typeFind = DEVICES.UNKNOWN;
                    try
                    {
                        typeFind = (DEVICES)buffer[0];
                    }
                    catch (Exception)
                    { }
                    string strError = "Тип устройства по адресу " + ZBUSBase.GetAddressString(address) + " указан неверно." +
                        "Обнаружено: " + ZBUSBase.GetTypeStringByCode(typeFind);
                    MessageBox.Show(this, strError,
                        "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    PelreVikMain.AddUserLogEntry(strError);
                    throw (new Exception(strError));
                }
            }
            if (flag_work == 0 || flag_work == 2)
            {
                //Резервн панель прежде, чем грузить ей конфиг,получаем состояние/коммутация
                if (ZBUSBase.GetCodeByTypeString(devrow.type) == DEVICES.PH_PANEL
                    || ZBUSBase.GetCodeByTypeString(devrow.type) == DEVICES.PHE_PANEL
                    || ZBUSBase.GetCodeByTypeString(devrow.type) == DEVICES.PH_C_PANEL
                    || ZBUSBase.GetCodeByTypeString(devrow.type) == DEVICES.PHE_C_PANEL
                    || ZBUSBase.GetCodeByTypeString(devrow.type) == DEVICES.PH_E_PANEL
                    || ZBUSBase.GetCodeByTypeString(devrow.type) == DEVICES.PHE_E_PANEL)
                {
                    // Only the six panel types get this check. When the cross_connection field
                    // holds 0, the code waits 4.5 s before asking for state. The reply must be
                    // STATE_ADDRESS from the device address and is followed by a 200 ms pause.
                    rsrv_pf.LabelText = "Проверка режима работы устройства по адресу " + ZBUSBase.GetAddressString(address << 16) + "...";
                    if (cross_connection == 0x00)
                    {
                        Thread.Sleep(4500);
                    }
                    if(AdapterAddress==0) 
                    {
                        buffer = RsrvSend(ABONENTS.ABONENT_ADDRESS,
                            address << 16, COMMANDS.STATE_READ_ADDRESS, null, NOTICES.STATE_ADDRESS, address << 16);
                    }
                    else
                    {
                        buffer = Send(ABONENTS.ABONENT_ADDRESS,
                            address << 16, COMMANDS.STATE_READ_ADDRESS, null, NOTICES.STATE_ADDRESS, address << 16);
                    }
                    Thread.Sleep(200);

                    // A null reply is fatal. A reply of five bytes or fewer is rejected the same
                    // way further down.
                    if (buffer == null)
                    {
                        if(AdapterAddress==0) _pausemre.Set();
                        On_StopClicked(this, new EventArgs());
                        MessageBox.Show(this,
                            "Произошла ошибка при запросе состояния резервного устройства по адресу " + ZBUSBase.GetAddressString(address) + ".",
                            "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        throw (new Exception("Ошибка при чтении состояния резервного устройства по адресу " + ZBUSBase.GetAddressString(address)));
                    }
                    if (buffer.Length > 4)
                    {
                        // A nonzero byte 3 means the backup unit runs in main mode, and byte 4 is
                        // stored in cross_connection. A byte 4 of 0 reports both units in main
                        // mode with the inter-device link present; any other value reports the
                        // link as absent. Both cases stop the configuration.
                        if (buffer[3] != 0x00)
                        {
                            cross_connection = buffer[4];
                            if (cross_connection == 0x00)
                            {
                                if(AdapterAddress==0) _pausemre.Set();
                                On_StopClicked(this, new EventArgs());
                                SafeAddEntry("Резервный прибор работает в основном режиме", 0);
                                MessageBox.Show(this,
                                    "Основное и резервное устройства работают в основном режиме при наличии межприборной связи." +
                                     "\nКонфигурирование остановлено.",
                                    "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                throw (new Exception("Основное устройство по адресу " + ZBUSBase.GetAddressString(address - 30) +
                                    " и резервное устройство по адресу " + ZBUSBase.GetAddressString(address) +
                                    " работают в основном режиме. Конфигурирование остановлено."));
                            }
                            else
                            {
                                if(AdapterAddress==0) _pausemre.Set();
                                On_StopClicked(this, new EventArgs());
                                SafeAddEntry("Резервный прибор работает в основном режиме при отсутсвии межприборной связи.", 0);
                                MessageBox.Show(this,
                                    "Резервный прибор работает в основном режиме при отсутсвии межприборной связи." +
                                     "\nКонфигурирование с резервированием остановлено.",
                                    "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                throw (new Exception("Отсутсвует межприборная связь при конфигурировании с резервированием. Конфигурирование остановлено."));
                            }
                        }
                        // Byte 3 is zero, so the backup unit is in reserve mode and the run goes
                        // on.
                        SafeAddEntry("Резервный прибор работает в резервном режиме", 0);
                        if(AdapterAddress==0) _pausemre.Set();
                    }
                    else
                    {
                        if(AdapterAddress==0) _pausemre.Set();
                        On_StopClicked(this, new EventArgs());
                        MessageBox.Show(this, "Произошла ошибка при запросе состояния резервного устройства по адресу " + ZBUSBase.GetAddressString(address),
                            "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        throw (new Exception("Ошибка при чтении состояния резервного устройства по адресу " + ZBUSBase.GetAddressString(address)));
                    }
                }
            }
            if (flag_work == 0 || flag_work == 3)
            {
                // 2) Если принудительный вход в конфигурационный режим
                this.rsrv_pf.LabelText = "Ожидание установки режима конфигурирования по адресу " + ZBUSBase.GetAddressString(address) + "...";
                // The request always goes through the backup server, even when AdapterAddress is
                // set.
                if (setconfigmode)
                {
                    RsrvSend(ABONENTS.ABONENT_ADDRESS,
                        address << 16, COMMANDS.CONFIG_SET_CONFIGURATION_MODE,
                        null, NOTICES.EVENT_CONFIG_MODE_SET, address << 16);
                }
                // Polls every 50 ms, with no time limit, until rsrv_srv_NewMessage has seen
                // EVENT_CONFIG_MODE_SET. If the flag is already set, the loop passes at once.
                while (!rsrv_devicesConfigMode)
                {
                    Thread.Sleep(50);
                }
            }
            if (flag_work == 0 || flag_work == 4)
            {
                // 3) Очистка конфигурации
                rsrv_pf.LabelText = "Удаление конфигурационного файла по адресу " + ZBUSBase.GetAddressString(address) + "...";
                // Erasure is requested with the page command and no data on the device address
                // itself, and is answered by EVENT_CONFIG_ERASED.
                if(AdapterAddress==0) 
                {
                    RsrvSend(ABONENTS.ABONENT_ADDRESS,
                        address << 16, COMMANDS.CONFIG_SET_CONFIGURATION_PAGE,
                        null, NOTICES.EVENT_CONFIG_ERASED, address << 16);
                }
                else
                {
                    Send(ABONENTS.ABONENT_ADDRESS,
                        address << 16, COMMANDS.CONFIG_SET_CONFIGURATION_PAGE,
                        null, NOTICES.EVENT_CONFIG_ERASED, address << 16);
                }
            }
            if (flag_work == 0 || flag_work == 5)
            {
                // 4) Запись страниц конфигурации
                rsrv_pf.LabelText = "Запись конфигурационного файла по адресу " + ZBUSBase.GetAddressString(address) + "...";
                // Data is fetched by address_one_adapter, not by address. Null data ends the
                // method with true before anything is written.
                data = GetConfigDataForRsrv(address_one_adapter);
                if (data == null) return result;

                ulong addressOfPage;
                // The first pass only counts non-null pages to size the progress bar and the time
                // estimate. Null volumes and pages are skipped in both passes.
                for (i = 0; i < data.Length; i++)
                {
                    if (data[i] == null) 
                        continue;
                    for (j = 0; j < data[i].Length; j++)
                    {
                        if (data[i][j] == null) continue;
                        counter++;
                    }
                }
                rsrv_pf.ProgressMaximum = counter;
                // Notices are kept out of the history during the write so per-page traffic does
                // not flood it; pending waits are still served.
                rsrv_skipmessages = true;
                SafeAddEntry("Запись страницы ", 0);
                rsrv_pf.SetElapsedTime(0);
                rsrv_pf.SetRemainingTime(0);

                for (i = 0; i < data.Length; i++)
                {
                    if (data[i] == null) continue;
                    for (j = 0; j < data[i].Length; j++)
                    {
                        if (data[i][j] == null) continue;

                        // The device sits in bits 16 and up, volume index plus one in bits 8–15,
                        // and page index plus one in the low byte. For address 34, i = 0, j = 2:
                        // 0x220000 + 0x100 + 3 = 0x220103.
                        addressOfPage = (address << 16) + ((ulong)(i + 1) << 8) + (ulong)j + 1;

                        if (AdapterAddress == 0)
                        {
                            // Pages are sent without awaiting a notice. Instead, the loop blocks
                            // until the matching server's outgoing queue reports empty, so each
                            // page leaves before the next is queued.
                            RsrvSend(ABONENTS.ABONENT_ADDRESS, addressOfPage,
                                COMMANDS.CONFIG_SET_CONFIGURATION_PAGE, data[i][j], NOTICES.NO_NOTICES, 0);
                        }
                        else
                        {
                            Send(ABONENTS.ABONENT_ADDRESS, addressOfPage,
                                COMMANDS.CONFIG_SET_CONFIGURATION_PAGE, data[i][j], NOTICES.NO_NOTICES, 0);
                        }
                        if (AdapterAddress == 0)
                        {
                            rsrv_putdequeemptymre.WaitOne();
                        }
                        else
                        {
                            _putdequeemptymre.WaitOne();
                        }

                        rsrv_pf.UpdateProgress();
                        currwritten++;
                        var now = DateTime.Now;
                        var elapsedTime = now.Subtract(startTime);
                        elapsed = (int)elapsedTime.TotalSeconds;
                        rsrv_pf.SetElapsedTime(elapsed);
                        // The estimate scales the average time per page. With 10 pages, 4 written
                        // and 8 s elapsed it shows (10 - 4) * 8 / 4 = 12 s. currwritten is at
                        // least 1 here.
                        rsrv_pf.SetRemainingTime(((counter - currwritten) * elapsed) / currwritten);
                        SafeAddEntry("Запись страницы " + ZBUSBase.GetAddressString(addressOfPage), -1);
                        PelreVikMain.AddUserLogEntry("Запись страницы ((RsrvWriteConfig))" + ZBUSBase.GetAddressString(addressOfPage));
                        PelreVikMain.AddUserLogEntry("Запись страницы (RsrvWriteConfig) адрес " + ZBUSBase.GetAddressString(addressOfPage)
                                                        + " параметры " + ZBUS.StaticFunction.getDataText(data[i][j]));
                    }
                }
            }
            if (flag_work == 0 || flag_work == 6)
            {
                // 5) Верификация
                if (AutoVerificationCheckBox.Checked)
                {
                    // The clock and written count restart, but counter keeps its value from the
                    // write step. When flag_work is 6 alone, counter is 0, the estimate goes
                    // negative, and Math.Max clamps it to 0.
                    currwritten = 0;
                    startTime = DateTime.Now;
                    rsrv_pf.SetElapsedTime(0);
                    rsrv_pf.SetRemainingTime(0);
                    rsrv_pf.LabelText = "Верификация конфигурационных данных по адресу " + ZBUSBase.GetAddressString(address) + "...";
                    rsrv_pf.ResetProgress();
                    SafeAddEntry("Чтение страницы ", 0);
                    Thread.Sleep(50);
                    // Data is fetched again, so pages are compared against what
                    // GetConfigDataForRsrv returns now.
                    data = GetConfigDataForRsrv(address_one_adapter);
                    if (data == null) return result;
                    ulong addressOfPageVerif;
                    for (i = 0; i < data.Length; i++)
                    {
                        if (data[i] == null) continue;
                        for (j = 0; j < data[i].Length; j++)
                        {
                            if (data[i][j] == null) continue;
                            addressOfPageVerif = (address << 16) + ((ulong)(i + 1) << 8) + (ulong)j + 1;
                            if(AdapterAddress==0) 
                            {
                                // Each page is read using the same address formula as the write
                                // and must come back as STATE_CONFIG_PAGE from that page address.
                                buffer = RsrvSend(ABONENTS.ABONENT_ADDRESS,
                                    addressOfPageVerif, COMMANDS.CONFIG_GET_CONFIGURATION_PAGE,
                                    null, NOTICES.STATE_CONFIG_PAGE, addressOfPageVerif);
                            }
                            else
                            {
                                buffer = Send(ABONENTS.ABONENT_ADDRESS, addressOfPageVerif,
                                COMMANDS.CONFIG_GET_CONFIGURATION_PAGE, null, NOTICES.STATE_CONFIG_PAGE, addressOfPageVerif);
                            }
                            // A missing page asks the user whether to continue. Any answer but Yes
                            // throws; Yes moves on to the next page.
                            if (buffer == null)
                            {
                                SafeAddEntry("Чтение страницы при верификации " + ZBUSBase.GetAddressString(addressOfPageVerif) + " выполнено с ошибкой", -1);
                                if (MessageBox.Show(
                                    this, "Произошла ошибка при чтении конфигурационного файла по адресу " + ZBUSBase.GetAddressString(address) + ".\r\n" +
                                    "Продолжить?",
                                    "Подтверждение", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                                {
                                    throw (new Exception("Ошибка чтения конфигурационного файла по адресу " + ZBUSBase.GetAddressString(address)));
                                }
                            }
                            else
                            {
                                string strong = BitConverter.ToString(data[i][j]);
                                string strog = BitConverter.ToString(buffer);
                                // Pages are compared as hyphenated hex strings, so the length and
                                // every byte must match. A mismatch shows both strings with
                                // one-based volume and page numbers, then asks whether to
                                // continue.
                                if (strong != strog)
                                {
                                    SafeAddEntry("Чтение страницы " + ZBUSBase.GetAddressString(addressOfPageVerif) + ", верификация не пройдена", -1);
                                    MessageBox.Show(this, "Верификация по адресу " + ZBUSBase.GetAddressString(address) + " не пройдена.\r\n" +
                                        "Сбой пакета в томе " + (i + 1).ToString() + ", страница " + (j + 1).ToString() +
                                        ".\r\nОжидалось:\t" + strong + "\r\nПолучено:\t" + strog + "");

                                    if (MessageBox.Show(
                                    this, "Произошла ошибка верификации по адресу " + ZBUSBase.GetAddressString(address) + ".\r\n" +
                                        "Продолжить?",
                                        "Подтверждение", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                                    {
                                        throw (new Exception("Ошибка верификации"));
                                    }
                                }
                                else
                                {
                                    SafeAddEntry("Чтение страницы " + ZBUSBase.GetAddressString(addressOfPageVerif), -1);
                                    PelreVikMain.AddUserLogEntry("Чтение страницы " + ZBUSBase.GetAddressString(addressOfPageVerif));
                                    PelreVikMain.AddUserLogEntry("Чтение страницы (RsrvWriteConfig) адрес " + ZBUSBase.GetAddressString(addressOfPageVerif)
                                                                    + " параметры " + ZBUS.StaticFunction.getDataText(data[i][j]));
                                }

                            }
                            rsrv_pf.UpdateProgress();
                            currwritten++;
                            elapsed = (int)(DateTime.Now.Subtract(startTime)).TotalSeconds;
                            rsrv_pf.SetElapsedTime(elapsed);
                            rsrv_pf.SetRemainingTime(Math.Max(0, ((counter - currwritten) * elapsed) / currwritten));
                        }
                    }
                }
                else
                { // Проверялось, что последняя запись страницы записалась
                    // Walks volumes and pages backwards and reads only the last non-null page.
                    // first is set right after the read, so both loops stop there whether or not a
                    // reply came, and the result is only logged. This branch uses the data loaded
                    // in the write step.
                    bool first = false;
                    for (i = data.Length - 1; i >= 0; i--)
                    {
                        if (data[i] == null) continue;
                        for (j = data[i].Length - 1; j >= 0; j--)
                        {
                            if (data[i][j] == null) continue;
                            ulong addressOfPageVerif = (address << 16) + ((ulong)(i + 1) << 8) + (ulong)j + 1;
                            if(AdapterAddress==0) 
                            {
                                buffer = RsrvSend(ABONENTS.ABONENT_ADDRESS,
                                           addressOfPageVerif, COMMANDS.CONFIG_GET_CONFIGURATION_PAGE,
                                           null, NOTICES.STATE_CONFIG_PAGE, addressOfPageVerif);
                            }
                            else
                            {
                                buffer = Send(ABONENTS.ABONENT_ADDRESS, addressOfPageVerif,
                                    COMMANDS.CONFIG_GET_CONFIGURATION_PAGE, null, NOTICES.STATE_CONFIG_PAGE, addressOfPageVerif);
                            }
                            first = true;
                            if (buffer == null)
                            {
                                PelreVikMain.AddUserLogEntry("При чтении страницы для проверки завершения записи страница не получена " + ZBUSBase.GetAddressString(addressOfPageVerif));
                            }
                            else
                            {
                                PelreVikMain.AddUserLogEntry("Произведено чтение страницы для проверки завершения записи  " + ZBUSBase.GetAddressString(addressOfPageVerif));
                            }
                            if (first) break;
                        }
                        if (first) break;
                    }
                }
            }
            // Reached after every selected step finishes. false tells RsrvWriteConfig to reset the
            // progress times and release _pausemre.
            return false;
        }
    }
}
