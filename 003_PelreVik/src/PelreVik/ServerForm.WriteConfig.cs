/*
 * Writes one bus device's stored configuration and then that of the devices below it, with each
 * step a Send that waits for the matching notice. WriteConfig checks the device's tree node and
 * type, settles the main/reserve mode of PH-family panels, sets configuration mode, erases the old
 * configuration and writes every page from GetConfigData. It can also read each page back and
 * compare it. Modbus adapters go to OnlyAdatterWriteConfig instead. _pausemre, _putdequeemptymre
 * and devicesConfigModeList are waited on, while cross_connection, skipmessages and the rsrv_
 * flags are set here. Any early return also skips every child device.
 */
using System;
using System.Data;
using System.Threading;
using System.Windows.Forms;
using System.Xml.XPath;

using ZBUS;
using System.Diagnostics;


namespace PelreVik {
    public partial class ServerForm : BaseForm {
        /// <summary>
        /// address is the device's key in srvdata.devices; shifted left by 16 it becomes the frame
        /// address, whose low 16 bits select volume and page. setconfigmode asks for the
        /// configuration-mode commands: the child pass passes false for children of an ordinary
        /// device and true for panels under an adapter. isadapter true configures the adapter at
        /// AdapterAddress and then the mate panels under it, while false configures the single row
        /// at address. Exceptions thrown by failed steps leave this call and every enclosing
        /// recursive call, except around OnlyAdatterWriteConfig, where they are logged and
        /// swallowed.
        /// </summary>
        private void WriteConfig(ulong address, bool setconfigmode, bool isadapter) {
            // k counts pages already sent (or read back, during verification) and p holds elapsed
            // whole seconds; together with cnt they feed the elapsed and remaining time shown
            // during the page loops.
            int i, j, k = 0, p;
            ulong usModId;
            byte[] ConfigData = null;
            // subaddress1 keeps the address exactly as passed in, before any adapter correction.
            // It stays the srvdata key used for GetConfigData, for the child range at the end, for
            // the node lookup and for the subaddress1 < 30 test.
            ulong subaddress1 = address;

            // A reserve panel sits 30 addresses above its main panel, so main 5 gives reserve 35.
            // subrsrvaddress stays the srvdata key of the reserve row, while wasubrsrvaddress is
            // the bus address sent to, which may be corrected for an adapter below.
            ulong subrsrvaddress = address + 30;
            ulong wasubrsrvaddress = address + 30;

            #region  привязка в том числе для адаптера
            if (!isadapter)
            {
                PelreVikMain.AddUserLogEntry("не адаптер на верхнем уровне (WriteConfig) либо уже под ним");
                CfgDataSet.devicesRow m = srvdata.devices.FindByaddress(address);
                CfgDataSet.devicesRow wam = null;

                if (!IsDeviceConfigurable(ZBUS.ZBUSBase.GetCodeByTypeString(m.type)))
                    return;
                // With an adapter present, the bus address is rewritten by
                // CorrAddresIfAdapterExist, while m and subaddress1 still refer to the uncorrected
                // srvdata key. The reserve bus address is corrected only for the six PH-family
                // panel types, the only types for which this method handles a reserve partner.
                if (this.AdapterAddress > 0)
                {
                    address = this.CorrAddresIfAdapterExist(address, isadapter, true);
                    if ((ZBUS.ZBUSBase.GetCodeByTypeString(m.type) == ZBUS.DEVICES.PH_PANEL) ||
                        (ZBUS.ZBUSBase.GetCodeByTypeString(m.type) == ZBUS.DEVICES.PHE_PANEL) ||
                        (ZBUS.ZBUSBase.GetCodeByTypeString(m.type) == ZBUS.DEVICES.PH_C_PANEL) ||
                        (ZBUS.ZBUSBase.GetCodeByTypeString(m.type) == ZBUS.DEVICES.PHE_C_PANEL) ||
                        (ZBUS.ZBUSBase.GetCodeByTypeString(m.type) == ZBUS.DEVICES.PH_E_PANEL) ||
                        (ZBUS.ZBUSBase.GetCodeByTypeString(m.type) == ZBUS.DEVICES.PHE_E_PANEL)

                        )
                        wasubrsrvaddress = this.CorrAddresIfAdapterExist(wasubrsrvaddress, isadapter, true);

                }

               

                TreeNode tn = null;

                // The node is looked up with both the corrected bus address and the original key,
                // and a missing node is treated below the same way as an unchecked one.
                tn = GetNodeFromAdress(address, isadapter, subaddress1, tn);


                // A device is written only when its node exists, is checked and is not drawn
                // struck out. The log entries cast the node's Tag to Calvanex.Snew to read DevType
                // and NumCheck, so any existing node reaching them must carry that type. A missing
                // node returns without logging. Returning here also skips every child device.
                if ((tn == null) || ((tn != null) && ((!tn.Checked) || ((tn.NodeFont != null) && (tn.NodeFont.Strikeout == true)))))
                {
                    if ((tn != null) && (tn.NodeFont != null))
                    {
                        Calvanex.Snew a = (Calvanex.Snew)tn.Tag;
                        PelreVikMain.AddUserLogEntry(String.Format("не конфигурируем {0} cheked {1} striked {2} typ {3} numChek {4}", tn.Text, tn.Checked, (tn.NodeFont.Strikeout == true), a.DevType, a.NumCheck));
                    }
                    else
                        if (tn != null)
                        {
                            Calvanex.Snew a = (Calvanex.Snew)tn.Tag;
                            PelreVikMain.AddUserLogEntry(String.Format("не конфигурируем {0} cheked {1}  typ {2} numChek {3}", tn.Text, tn.Checked, a.DevType, a.NumCheck));
                        }

                    return;
                }
                // Read-only Modbus adapters are only logged and get no write. Unlike the returns
                // above, this path still falls through to the child pass at the end.
                if (ZBUS.ZBUSBase.GetCodeByTypeString(m.type) == ZBUS.DEVICES.MODBUS_ADAPTER_RO)
                {
                    PelreVikMain.AddUserLogEntry("не производим записи неконфигурируемщго адаптера ((WriteConfig))" + ZBUS.ZBUSBase.GetAddressString(m.address));
                }
                else
                {
                    // Inside this branch isadapter is always false, so doWriteAdapter is always
                    // set before OnlyAdatterWriteConfig runs with the corrected address and the
                    // srvdata key. A failure is logged and swallowed, so the child pass still runs
                    // after a failed adapter write.
                    if (ZBUS.ZBUSBase.GetCodeByTypeString(m.type) == ZBUS.DEVICES.MODBUS_ADAPTER_RW)
                    {
                        try
                        {
                            if (!isadapter)
                               this.doWriteAdapter = true;
                            this.OnlyAdatterWriteConfig(isadapter, address, m.address);
                        }
                        catch (Exception ex) { PelreVikMain.AddException(ex); }
                    }
                    else  // если не адаптер вообще а обычное устройство
                    {
                        GetConfigData(subaddress1, false);

                        //1 чтение типа устройства
                        _pf.LabelText = "Идентификация устройства по адресу " + ZBUS.ZBUSBase.GetAddressString(address << 16) + "...";
                        _pf.ResetProgress();
                        // Step 1: the type query goes to frame address address << 16, with volume
                        // and page bytes zero, and awaits STATE_TYPE from the same address. The
                        // checks below treat a null or empty result as no answer and read byte 0
                        // of the payload as the device type code.
                        ConfigData = Send(ABONENTS.ABONENT_ADDRESS, address << 16, COMMANDS.CONFIG_GET_TYPE, null, NOTICES.STATE_TYPE, address << 16);
                        PelreVikMain.AddUserLogEntry(String.Format("WriteConfig->тип прочитан {0:x} {1}", m.address, m.type));
                        // With no answer, the panel types (ZEUS and the six PH variants) always
                        // stop with an error box and an exception; isadapter is always false here,
                        // so the inner test never excludes them. Other types let the user choose:
                        // No throws, while Yes continues with ConfigData null or empty, which the
                        // type check below passes over.
                        if ((ConfigData == null) || (ConfigData.Length == 0))
                        {
                            if (!isadapter)
                            {
                                if ((ZBUS.ZBUSBase.GetCodeByTypeString(m.type) == DEVICES.ZEUS_PANEL) || (ZBUS.ZBUSBase.GetCodeByTypeString(m.type) == DEVICES.PH_C_PANEL) || (ZBUS.ZBUSBase.GetCodeByTypeString(m.type) == DEVICES.PHE_C_PANEL) || (ZBUS.ZBUSBase.GetCodeByTypeString(m.type) == DEVICES.PH_E_PANEL) || (ZBUS.ZBUSBase.GetCodeByTypeString(m.type) == DEVICES.PHE_E_PANEL) || (ZBUS.ZBUSBase.GetCodeByTypeString(m.type) == DEVICES.PH_PANEL) || (ZBUS.ZBUSBase.GetCodeByTypeString(m.type) == DEVICES.PHE_PANEL))
                                {
                                    MessageBox.Show(this, "Произошла ошибка при чтении типа устройства по адресу " + ZBUS.ZBUSBase.GetAddressString(address) + ".\r\nПроверьте соединение СОМ-порта", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    PelreVikMain.AddUserLogEntry(String.Format("WriteConfig->Произошла ошибка при чтении типа устройства ((answer == null) || (answer.Length == 0)) по адресу {0:x} ", ZBUS.ZBUSBase.GetAddressString(address)));
                                    throw new Exception("Ошибка при чтении типа устройства по адресу " + ZBUS.ZBUSBase.GetAddressString(address));
                                }
                            }
                            if (MessageBox.Show(this, "Произошла ошибка при чтении типа устройства  по адресу " + ZBUS.ZBUSBase.GetAddressString(address) + ".\r\nПродолжить?", "Подтверждение", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                            {
                                PelreVikMain.AddUserLogEntry(String.Format("WriteConfig->Произошла ошибка при чтении типа устройства ((answer == null) || (answer.Length == 0) адаптер или плата неизвестного тьипа) по адресу {0:x} ", ZBUS.ZBUSBase.GetAddressString(address)));

                                throw new Exception("Ошибка при чтении типа устройства по адресу " + ZBUS.ZBUSBase.GetAddressString(address));
                            }
                        }
                        // Byte 0 of the answer must equal the srvdata type code of the row, or
                        // MODBUS_ADAPTER_RW when isadapter is set. For example, a row stored as a
                        // PH panel that answers with another code shows the detected type name and
                        // throws, which also ends any enclosing recursive calls.
                        if ((ConfigData != null) && (ConfigData.Length > 0) && (((!isadapter) && (ConfigData[0] != (byte)ZBUS.ZBUSBase.GetCodeByTypeString(m.type))) || ((isadapter) && (ConfigData[0] != (byte)DEVICES.MODBUS_ADAPTER_RW))))
                        {
                            DEVICES devType = DEVICES.UNKNOWN;
                            try
                            {
                                devType = (DEVICES)ConfigData[0];
                            }
                            catch (Exception) { }
                            string s = "Тип устройства по адресу " + ZBUS.ZBUSBase.GetAddressString(address) + " указан неверно.Обнаружено: " + ZBUS.ZBUSBase.GetTypeStringByCode(devType);
                            MessageBox.Show(this, s, "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            throw new Exception(s);
                        }

                        // 2 отправка команды завершения авторизации, если нужно
                        if (!isadapter)
                        {
                            // Step 2: only a ZEUS panel with setconfigmode gets USER_LOGOUT,
                            // awaited as EVENT_USER_LOGOUT. ignore is set to true just before this
                            // send and is not reset anywhere in this method.
                            if ((setconfigmode) && (ZBUS.ZBUSBase.GetCodeByTypeString(m.type) == ZBUS.DEVICES.ZEUS_PANEL))
                            {
                                _pf.LabelText = "Завершение авторизации пользователя в устройстве с адресом " + ZBUS.ZBUSBase.GetAddressString(address) + "...";
                                ignore = true;
                                Send(ABONENTS.ABONENT_ADDRESS, address << 16, COMMANDS.USER_LOGOUT, null, NOTICES.EVENT_USER_LOGOUT, address << 16);
                            }
                        }

                        // 3 запрос состояния и возможно необходимы перевод в основной режим
                        if (!isadapter)
                        {
                            // Step 3, PH-family panels only: the loop reads the panel state until
                            // it can tell whether the reserve partner still needs setup.
                            // skipReserveSetup ends true whenever the loop has already handled the
                            // reserve or chosen to leave it. It stays false only when the main
                            // panel answered directly in main mode, and only then can the block
                            // after the loop configure the reserve.
                            if ((ZBUS.ZBUSBase.GetCodeByTypeString(m.type) == DEVICES.PH_PANEL) || (ZBUS.ZBUSBase.GetCodeByTypeString(m.type) == DEVICES.PHE_PANEL) || (ZBUS.ZBUSBase.GetCodeByTypeString(m.type) == DEVICES.PH_C_PANEL) || (ZBUS.ZBUSBase.GetCodeByTypeString(m.type) == DEVICES.PHE_C_PANEL) || (ZBUS.ZBUSBase.GetCodeByTypeString(m.type) == DEVICES.PH_E_PANEL) || (ZBUS.ZBUSBase.GetCodeByTypeString(m.type) == DEVICES.PHE_E_PANEL))
                            {
                                bool todoReservCheckDoWorkers = true;
                                bool skipReserveSetup = false;
                                do
                                {
                                    _pf.LabelText = "Проверка режима работы основного устройства по адресу " + ZBUS.ZBUSBase.GetAddressString(address << 16) + "...";
                                    // cross_connection is cleared before each read, so a missing
                                    // or too-short answer leaves it at 0 when the loop breaks.
                                    this.cross_connection = 0;
                                    // STATE_ADDRESS payload as used below: byte 2 == 1 flags an
                                    // internal fault and byte 3 == 1 means the panel runs in main
                                    // mode. Byte 4 goes into cross_connection, where the code
                                    // after the loop treats any non-zero value as no link between
                                    // main and reserve panels.
                                    ConfigData = Send(ABONENTS.ABONENT_ADDRESS, address << 16, COMMANDS.STATE_READ_ADDRESS, null, NOTICES.STATE_ADDRESS, address << 16);
                                    // No answer: choosing No throws, while Yes gives up on reserve
                                    // setup and leaves the loop, so the main panel is still
                                    // written.
                                    if (ConfigData == null)
                                    {
                                        // ошибка если нет ответа 
                                        if (MessageBox.Show(this, "Произошла ошибка при запросе состояния основного устройства по адресу " + ZBUS.ZBUSBase.GetAddressString(address) + ".\r\nПродолжить?", "Подтверждение", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                                        {
                                            PelreVikMain.AddUserLogEntry(String.Format("Произошла ошибка при запросе состояния основного устройства по адресу {0}", ZBUS.ZBUSBase.GetAddressString(address)));

                                            throw new Exception("Ошибка при чтении состояния основного устройства по адресу " + ZBUS.ZBUSBase.GetAddressString(address));
                                        }

                                        skipReserveSetup = true;
                                        break;
                                    }
                                    
                                    // An answer of 4 bytes or fewer holds no byte 4, so the loop
                                    // stops here before indexing it. For example, a 4-byte answer
                                    // breaks with cross_connection still 0 and reserve setup
                                    // skipped.
                                    if (ConfigData.Length <= 4)
                                    {
                                        skipReserveSetup = true;
                                        break;
                                    }
                                    // An internal fault stops the write only when reserve
                                    // configuration is requested through the visible, checked
                                    // ResDevCheckBox. Without that request, byte 2 is not acted
                                    // on.
                                    if ((ConfigData[2] == 1) && (this.ResDevCheckBox.Visible) && (this.ResDevCheckBox.Checked))
                                    {
                                        MessageBox.Show(this, "Обнаружена внутренняя неисправность основного устройства по адресу " + ZBUS.ZBUSBase.GetAddressString(address) + " при конфигурировании с резервированием.", "Остановка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                        PelreVikMain.AddUserLogEntry(String.Format("Обнаружена внутренняя неисправность основного устройства по адресу {0}", ZBUS.ZBUSBase.GetAddressString(address)));
                                        throw new Exception("Обнаружена внутренняя неисправность основного устройства по адресу " + ZBUS.ZBUSBase.GetAddressString(address) + ".");
                                    }
                                    this.cross_connection = ConfigData[4];
                                    // Main mode ends the loop with skipReserveSetup still false,
                                    // and that is the only exit that lets the block after the loop
                                    // run.
                                    if (ConfigData[3] == 1)
                                    {
                                        //основное устройство работает в основном режиме
                                        break;
                                    }
                                    // переводим основной прибор в основной режим если работает в резервном режиме
                                    else
                                    {
                                        // Without reserve configuration, the user may switch the
                                        // main panel back to main mode. Cancel calls
                                        // On_StopClicked and returns, so this device and its
                                        // children are not written. The switch must be answered
                                        // with EVENT_RESERVE_MODE_CHANGED whose byte 0 is 1,
                                        // otherwise an error box is shown and the call throws.
                                        if (!this.ResDevCheckBox.Checked)
                                        {
                                            if (MessageBox.Show(this, "Основной прибор работает в резервном режиме.\nПеревести в основной режим ?", "Подтверждение", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) != DialogResult.OK)
                                            {
                                                this.On_StopClicked(this, new EventArgs());
                                                return;
                                            }

                                            ConfigData = Send(ABONENTS.ABONENT_ADDRESS, address << 16, COMMANDS.CONFIG_CHANGE_RESERVE_MODE, null, NOTICES.EVENT_RESERVE_MODE_CHANGED, address << 16);
                                            if (ConfigData == null)
                                            {
                                                MessageBox.Show(this, "Произошла ошибка при переводе в основной режим работы основного устройства по адресу " + ZBUS.ZBUSBase.GetAddressString(address) + ".", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                                throw new Exception("Ошибка при отправке команды смены режима работы основного устройства по адресу " + ZBUS.ZBUSBase.GetAddressString(address));
                                            }
                                            if (ConfigData[0] != 1)
                                            {
                                                MessageBox.Show(this, "Произошла ошибка при переводе в основной режим работы основного устройства по адресу " + ZBUS.ZBUSBase.GetAddressString(address) + ".", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                                throw new Exception("Ошибка при переводе основного устройства по адресу " + ZBUS.ZBUSBase.GetAddressString(address) + " в основной режим");
                                            }
                                            skipReserveSetup = true;
                                            break;
                                        }
                                        else
                                        {
                                            // With reserve configuration requested, the first pass
                                            // runs TimerConfigThread and blocks on _pausemre.
                                            // _pausemre is reset first, so only a signal given
                                            // after the reset releases this thread. Once released,
                                            // the flag is cleared and the loop reads the state
                                            // again.
                                            SafeAddEntry("Основной прибор работает в резервном режиме", 0);
                                            if (todoReservCheckDoWorkers)
                                            {
                                                _pausemre.Reset();
                                                timer_thread = new Thread(new ThreadStart(TimerConfigThread));
                                                timer_thread.Name = "OLIMPCFG_TIMER_THREAD";
                                                timer_thread.Start();
                                                _pausemre.WaitOne();
                                                todoReservCheckDoWorkers = false;
                                            }
                                            else
                                            {
                                                // On the second reserve-mode pass the user must
                                                // confirm the switch, and Cancel stops and returns.
                                                // After CONFIG_CHANGE_RESERVE_MODE, an answer whose
                                                // byte 0 is 1 counts as the change having been made.
                                                // Any other non-null answer shows an error box and
                                                // throws.
                                                if (MessageBox.Show(this, "Основной прибор работает в резервном режиме.\nПеревести в основной режим ?", "Подтверждение", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) != DialogResult.OK)
                                                {
                                                    this.On_StopClicked(this, new EventArgs());
                                                    return;
                                                }
                                                SafeAddEntry("Выполняется смена режимов работы основного и резервного приборов ...", 0);
                                                ConfigData = Send(ABONENTS.ABONENT_ADDRESS, address << 16, COMMANDS.CONFIG_CHANGE_RESERVE_MODE, null, NOTICES.EVENT_RESERVE_MODE_CHANGED, address << 16);
                                                if (ConfigData == null)
                                                {
                                                    MessageBox.Show(this, "Произошла ошибка при переводе в основной режим работы основного устройства по адресу " + ZBUS.ZBUSBase.GetAddressString(address) + ".", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                                    throw new Exception("Ошибка при отправке команды смены режима работы основного устройства по адресу " + ZBUS.ZBUSBase.GetAddressString(address));
                                                }
                                                // смена режима подтверждена, основной режим
                                                if (ConfigData[0] == 1)
                                                {
                                                    // After the switch the state is read again only to
                                                    // refresh cross_connection. The user may accept a
                                                    // missing answer, and an answer without byte 4 keeps
                                                    // the value from the earlier read.
                                                    ConfigData = Send(ABONENTS.ABONENT_ADDRESS, address << 16, COMMANDS.STATE_READ_ADDRESS, null, NOTICES.STATE_ADDRESS, address << 16);
                                                    if ((ConfigData == null) && (MessageBox.Show(this, "Произошла ошибка при запросе состояния основного устройства по адресу " + ZBUS.ZBUSBase.GetAddressString(address) + ".\r\nПродолжить?", "Подтверждение", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes))
                                                    {
                                                        throw new Exception("Ошибка при чтении состояния основного устройства по адресу " + ZBUS.ZBUSBase.GetAddressString(address));

                                                    }
                                                    if ((ConfigData != null) && (ConfigData.Length > 4))
                                                    {
                                                        this.cross_connection = ConfigData[4];
                                                    }
                                                    // Without an adapter, the reserve panel is handled
                                                    // by RsrvSrvConfigThread, and no new thread starts
                                                    // while the previous rsrv_srvthread is not stopped.
                                                    // Otherwise rsrv_devicesConfigMode is cleared and
                                                    // rsrv_wait_mode_notice set before the thread
                                                    // starts, _pausemre is reset before the start and
                                                    // waited on after it, and rsrv_wait_mode_notice is
                                                    // cleared once the wait returns.
                                                    if (AdapterAddress == 0)
                                                    {
                                                        if (rsrv_srvthread.ThreadState != System.Threading.ThreadState.Stopped)
                                                        {
                                                            skipReserveSetup = true;
                                                            break;
                                                        }

                                                        SafeAddEntry("Основной прибор работает в основном режиме", 0);
                                                        SafeAddEntry("Проверка режима для резервного прибора ...", 0);
                                                        _pausemre.Reset();
                                                        rsrv_devicesConfigMode = false;
                                                        rsrv_wait_mode_notice = true;
                                                        rsrv_srvthread = new Thread(new ThreadStart(RsrvSrvConfigThread));
                                                        rsrv_srvthread.Name = "OLIMPCFG_RSRV_SERVER_THREAD";
                                                        rsrv_srvthread.Start();
                                                        PelreVikMain.AddUserLogEntry(String.Format("ServerForm: запущен поток записи в режиме конфигурирования резервного оборудования"));
                                                        _pf.LabelText = "Проверка режима работы резервного устройства ...";
                                                        _pausemre.WaitOne();
                                                        rsrv_wait_mode_notice = false;
                                                        skipReserveSetup = true;
                                                        break;
                                                    }
                                                    else
                                                    {
                                                        SafeAddEntry("Основной прибор работает в основном режиме", 0);
                                                        SafeAddEntry("Проверка режима для резервного прибора ...", 0);
                                                        _pausemre.Reset();
                                                        rsrv_devicesConfigMode = false;
                                                        rsrv_wait_mode_notice = true;

                                                        _pf.LabelText = "Проверка режима работы резервного устройства ...";

                                                        // With an adapter, the reserve row at subrsrvaddress
                                                        // is looked up and SaveReservPanel runs with step 1
                                                        // and then step 2. A true result returns at once,
                                                        // skipping the main panel's write and the child
                                                        // pass. rsrv_wait_mode_notice is cleared only when
                                                        // both steps return false.
                                                        wam = srvdata.devices.FindByaddress(subrsrvaddress);

                                                        if (!IsRsrvDeviceConfigurable(ZBUS.ZBUSBase.GetCodeByTypeString(m.type)))
                                                        {
                                                            return;
                                                        }
                                                        if (SaveReservPanel(1, _pf, subrsrvaddress, wasubrsrvaddress, true, wam))
                                                        {
                                                            return;
                                                        }
                                                        if (SaveReservPanel(2, _pf, subrsrvaddress, wasubrsrvaddress, true, wam))
                                                        {
                                                            return;
                                                        }

                                                        rsrv_wait_mode_notice = false;
                                                        skipReserveSetup = true;
                                                        break;
                                                    }

                                                }
                                                else
                                                {
                                                    MessageBox.Show(this, "Произошла ошибка при переводе в основной режим работы основного устройства по адресу " + ZBUS.ZBUSBase.GetAddressString(address) + ".", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                                    throw new Exception("Ошибка при переводе основного устройства по адресу " + ZBUS.ZBUSBase.GetAddressString(address) + " в основной режим");
                                                }

                                            }
                                        }
                                    }

                                    // Only the first reserve-mode pass reaches this point, because
                                    // every other branch breaks, returns or throws. If rsrv_mode
                                    // is not WORK, On_StopClicked is called, but the loop still
                                    // goes round and reads the state again.
                                    if (rsrv_mode != (int)EMode.WORK)
                                    {
                                        On_StopClicked(this, new EventArgs());
                                    }

                                }
                                while (true);

                                // Runs only when the loop saw main mode directly and reserve
                                // configuration is requested. A non-zero cross_connection (byte 4
                                // of the state) means no link between main and reserve panels:
                                // Cancel stops and returns, while OK continues with the main panel
                                // only.
                                if ((!skipReserveSetup) && (this.ResDevCheckBox.Visible) && (this.ResDevCheckBox.Checked))
                                {
                                    if (cross_connection != 0)
                                    {
                                        if (MessageBox.Show(this, "Связь между основным и резервным прибором отсутствует.\nПродолжить конфигурирование только основного прибора ?", "Запрос", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) != DialogResult.OK)
                                        {
                                            On_StopClicked(this, new EventArgs());
                                            return;
                                        }
                                        else
                                        {
                                            PelreVikMain.AddUserLogEntry(String.Format("Связь между основным и резервным прибором отсутствует"));
                                            skipReserveSetup = true;
                                        }
                                    }

                                    if (!skipReserveSetup)
                                    {
                                        // Without an adapter, a new RsrvSrvConfigThread starts
                                        // only if the previous one has stopped, with
                                        // rsrv_devicesConfigMode cleared first. This thread then
                                        // blocks on _pausemre, which was reset before the start,
                                        // until it is signalled.
                                        if (AdapterAddress == 0)
                                        {
                                            if (rsrv_srvthread.ThreadState == System.Threading.ThreadState.Stopped)
                                            {
                                                SafeAddEntry("Основной прибор работает в основном режиме", 0);
                                                SafeAddEntry("Проверка режима для резервного прибора ...", 0);
                                                _pausemre.Reset();
                                                rsrv_devicesConfigMode = false;
                                                rsrv_srvthread = new Thread(new ThreadStart(RsrvSrvConfigThread));
                                                rsrv_srvthread.Name = "OLIMPCFG_RSRV_SERVER_THREAD";
                                                rsrv_srvthread.Start();
                                                PelreVikMain.AddUserLogEntry(String.Format("ServerForm: запущен поток записи в режиме конфигурирования резервного оборудования"));
                                                _pf.LabelText = "Проверка режима работы резервного устройства ...";
                                                _pausemre.WaitOne();
                                            }
                                        }
                                        else
                                        {
                                            // With an adapter, the reserve row must exist in
                                            // srvdata, and if it does not the call returns without
                                            // writing the main panel or its children. Otherwise
                                            // the reserve row's type must pass
                                            // IsRsrvDeviceConfigurable, and SaveReservPanel steps
                                            // 1 and 2 must both return false for the main write to
                                            // continue.
                                            SafeAddEntry("Основной прибор работает в основном режиме", 0);
                                            SafeAddEntry("Проверка режима для резервного прибора ...", 0);
                                            _pausemre.Reset();
                                            rsrv_devicesConfigMode = false;
                                            rsrv_wait_mode_notice = true;

                                            _pf.LabelText = "Проверка режима работы резервного устройства ...";

                                            wam = srvdata.devices.FindByaddress(subrsrvaddress);
                                            if (wam != null)
                                            {
                                                if (!IsRsrvDeviceConfigurable(ZBUS.ZBUSBase.GetCodeByTypeString(wam.type)))
                                                {
                                                    return;
                                                }
                                                if (SaveReservPanel(1, _pf, subrsrvaddress, wasubrsrvaddress, true, wam))
                                                {
                                                    return;
                                                }
                                                if (SaveReservPanel(2, _pf, subrsrvaddress, wasubrsrvaddress, true, wam))
                                                {
                                                    return;
                                                }
                                                rsrv_wait_mode_notice = false;
                                            }
                                            else
                                            {
                                                return;
                                            }
                                        }
                                    }
                                }
                            }
                        } 

                    // устанавливаем режим конфигурирования если нужно
                    if (setconfigmode)
                    {
                        // Configuration mode for PH-family panels: with subaddress1 below 30, an
                        // adapter present and reserve configuration requested, the reserve panel
                        // is put into configuration mode before the main panel. For example, main
                        // key 5 first sends to the corrected bus address of reserve 35.
                        if ((ZBUS.ZBUSBase.GetCodeByTypeString(m.type) == DEVICES.PH_PANEL) || (ZBUS.ZBUSBase.GetCodeByTypeString(m.type) == DEVICES.PHE_PANEL) || (ZBUS.ZBUSBase.GetCodeByTypeString(m.type) == DEVICES.PH_C_PANEL) || (ZBUS.ZBUSBase.GetCodeByTypeString(m.type) == DEVICES.PHE_C_PANEL) || (ZBUS.ZBUSBase.GetCodeByTypeString(m.type) == DEVICES.PH_E_PANEL) || (ZBUS.ZBUSBase.GetCodeByTypeString(m.type) == DEVICES.PHE_E_PANEL))
                        {
                            // устанавливаем режим конфигурирования резерва
                            if ((subaddress1 < 30) && (this.AdapterAddress > 0) && (this.ResDevCheckBox.Visible) && (this.ResDevCheckBox.Checked))
                            {
                          
                                CfgDataSet.devicesRow rsrvRow = srvdata.devices.FindByaddress(subrsrvaddress);
                            
                                if (rsrvRow != null)
                                {
                                    _pf.LabelText = "Ожидание установки режима конфигурирования резервного устройства по адресу " + ZBUS.ZBUSBase.GetAddressString(wasubrsrvaddress) + "...";
                                    Send(ABONENTS.ABONENT_ADDRESS, wasubrsrvaddress << 16, COMMANDS.CONFIG_SET_CONFIGURATION_MODE, null, NOTICES.EVENT_CONFIG_MODE_SET, wasubrsrvaddress << 16);
                                    // devicesConfigModeList is read at the row's position in
                                    // srvdata.devices.Rows, so the list must follow the table's
                                    // row order. The loop polls every 500 ms with no timeout and
                                    // ends only when another thread sets that entry.
                                    int iiii = srvdata.devices.Rows.IndexOf(rsrvRow);
                                    while (devicesConfigModeList[iiii] == false)
                                        Thread.Sleep(500);
                                }
                            }
                        }
                        _pf.LabelText = "Ожидание установки режима конфигурирования по адресу " + ZBUS.ZBUSBase.GetAddressString(address) + "...";
                        // The main device then gets CONFIG_SET_CONFIGURATION_MODE at its own frame
                        // address, awaited as EVENT_CONFIG_MODE_SET.
                        Send(ABONENTS.ABONENT_ADDRESS, address << 16, COMMANDS.CONFIG_SET_CONFIGURATION_MODE, null, NOTICES.EVENT_CONFIG_MODE_SET, address << 16);

                    }
                    else
                    {
                        _pf.LabelText = "Ожидание установки режима конфигурирования по адресу " + ZBUS.ZBUSBase.GetAddressString(address) + "...";
                    }

                    // Every non-adapter call waits in 50 ms steps until this row's entry in
                    // devicesConfigModeList is true, including calls with setconfigmode false. So
                    // a child written without the mode command goes ahead only once its flag has
                    // been set elsewhere.
                    if (!isadapter)
                    {
                        int dataind = srvdata.devices.Rows.IndexOf(m);
                        while (devicesConfigModeList[dataind] == false)
                            Thread.Sleep(50);
                    }

                    // Under an adapter with reserve configuration requested, SaveReservPanel step
                    // 4 runs for the reserve row after configuration mode is set and before the
                    // main panel is erased; a true result ends the call.
                    if (((ZBUS.ZBUSBase.GetCodeByTypeString(m.type) == DEVICES.PH_PANEL) || (ZBUS.ZBUSBase.GetCodeByTypeString(m.type) == DEVICES.PHE_PANEL) || (ZBUS.ZBUSBase.GetCodeByTypeString(m.type) == DEVICES.PH_C_PANEL) || (ZBUS.ZBUSBase.GetCodeByTypeString(m.type) == DEVICES.PHE_C_PANEL) || (ZBUS.ZBUSBase.GetCodeByTypeString(m.type) == DEVICES.PH_E_PANEL) || (ZBUS.ZBUSBase.GetCodeByTypeString(m.type) == DEVICES.PHE_E_PANEL)) && (this.AdapterAddress > 0))
                    {
                        if ((this.ResDevCheckBox.Visible) && (this.ResDevCheckBox.Checked))
                        {
                            CfgDataSet.devicesRow zRow = srvdata.devices.FindByaddress(subrsrvaddress);
                            if (zRow != null)
                            {
                                if (SaveReservPanel(4, _pf, subrsrvaddress, wasubrsrvaddress, true, zRow))// ошибка при конфигурировании панели
                                {
                                    return;
                                }
                            }
                        }
                    }


                    // сброс конфигурационного файла
                    _pf.LabelText = "Удаление конфигурационного файла по адресу " + ZBUS.ZBUSBase.GetAddressString(address) + "...";
                    // Erase: CONFIG_SET_CONFIGURATION_PAGE with no data goes to volume 0, page 0
                    // (frame address address << 16) and is awaited as EVENT_CONFIG_ERASED. Data
                    // pages start at volume 1, page 1, so they never reuse this address.
                    Send(ABONENTS.ABONENT_ADDRESS, address << 16, COMMANDS.CONFIG_SET_CONFIGURATION_PAGE, null, NOTICES.EVENT_CONFIG_ERASED, address << 16);
                    // SaveReservPanel steps 5 and 6 follow the erase for the reserve row, under
                    // the same conditions as step 4, and either returning true ends the call.
                    if (((ZBUS.ZBUSBase.GetCodeByTypeString(m.type) == DEVICES.PH_PANEL) || (ZBUS.ZBUSBase.GetCodeByTypeString(m.type) == DEVICES.PHE_PANEL) || (ZBUS.ZBUSBase.GetCodeByTypeString(m.type) == DEVICES.PH_C_PANEL) || (ZBUS.ZBUSBase.GetCodeByTypeString(m.type) == DEVICES.PHE_C_PANEL) || (ZBUS.ZBUSBase.GetCodeByTypeString(m.type) == DEVICES.PH_E_PANEL) || (ZBUS.ZBUSBase.GetCodeByTypeString(m.type) == DEVICES.PHE_E_PANEL)) && (this.AdapterAddress > 0))
                    {
                        if ((this.ResDevCheckBox.Visible) && (this.ResDevCheckBox.Checked))
                        {
                            CfgDataSet.devicesRow zRow = srvdata.devices.FindByaddress(subrsrvaddress);
                            if (zRow != null)
                            {
                                if (SaveReservPanel(5, _pf, subrsrvaddress, wasubrsrvaddress, true, zRow))// ошибка при конфигурировании панели
                                {
                                    return;
                                }
                                if (SaveReservPanel(6, _pf, subrsrvaddress, wasubrsrvaddress, true, zRow))// ошибка при конфигурировании панели
                                {
                                    return;
                                }
                            }
                        }
                    }
                    // запись конфигурационного файла

                    _pf.LabelText = "Запись конфигурационного файла по адресу " + ZBUS.ZBUSBase.GetAddressString(address) + "...";
                    
                    // GetConfigData returns pages grouped as TomCfilesdata[volume][page], where a
                    // null volume or a null page is skipped in every loop below. A null result
                    // ends the call before anything is written, which also skips the child pass.
                    byte[][][] TomCfilesdata = GetConfigData(subaddress1, false);

                    if (TomCfilesdata == null)
                    {

                        return;
                    }
                    //на всякий случай проверка есть ли проблемы с интерфейсом
                    if (error_interface_param == true)
                    {
                        // error_interface_param is cleared before the message is shown, so the
                        // next device starts without it. An OK-only box returns OK when closed, so
                        // the call throws with the addresses in listAdrForerror_interface_param.
                        error_interface_param = false;
                        if (MessageBox.Show(this, "Произошла ошибка- не все интерфейсные параметры заданы у адреса " + ZBUS.ZBUSBase.GetAddressString(address) + " - " + this.listAdrForerror_interface_param, "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error) == DialogResult.OK)
                        {
                            throw new Exception("Ошибка отсутствие необходимых интерфейсных параметров " + ZBUS.ZBUSBase.GetAddressString(address) + " - " + this.listAdrForerror_interface_param);
                        }
                        return;
                    }

                    // The first pass counts only non-null pages, so the progress maximum and the
                    // time estimate match the pages actually sent. For example, volumes {3 pages,
                    // null, 2 slots with one null} give cnt = 4.
                    int cnt = 0;
                    for (i = 0; i < TomCfilesdata.Length; i++)
                    {
                        if (TomCfilesdata[i] != null)
                        {
                            for (j = 0; j < TomCfilesdata[i].Length; j++)
                            {
                                if (TomCfilesdata[i][j] != null)
                                {
                                    cnt++;
                                }
                            }
                        }
                    }
                    _pf.ProgressMaximum = cnt;
                    // skipmessages stays true through writing and verification and is cleared
                    // afterwards, when the entries waiting in wait_out_message are flushed.
                    skipmessages = true;
                    SafeAddEntry("Запись страницы ", 0);
                    DateTime StartTime = DateTime.Now;
                    _pf.SetElapsedTime(0);
                    _pf.SetRemainingTime(0);

                    for (i = 0; i < TomCfilesdata.Length; i++)
                    {
                        if (TomCfilesdata[i] != null)
                        {
                            for (j = 0; j < TomCfilesdata[i].Length; j++)
                            {
                                if (TomCfilesdata[i][j] != null)
                                {
                                    // The frame address holds the device address in bits 16 and
                                    // up, volume i+1 in bits 8 to 15 and page j+1 in bits 0 to 7.
                                    // For example, address 0x05, i = 0, j = 2 gives 0x050000 +
                                    // 0x100 + 3 = 0x050103. Volume and page numbers fit their byte
                                    // only up to 255.
                                    ulong adr = (address << 16) + (ulong)((i + 1) << 8) + (ulong)j + 1;
                                    // Pages are sent with NO_NOTICES, so no reply is awaited.
                                    // Instead the loop blocks on _putdequeemptymre, and the next
                                    // page goes out only after that event is signalled.
                                    Send(ABONENTS.ABONENT_ADDRESS, adr, COMMANDS.CONFIG_SET_CONFIGURATION_PAGE, TomCfilesdata[i][j], NOTICES.NO_NOTICES, 0);

                                    _putdequeemptymre.WaitOne();
                                    _pf.UpdateProgress();
                                    k++;

                                    DateTime otherTime = DateTime.Now;
                                    TimeSpan span = otherTime.Subtract(StartTime);
                                    // p is whole seconds since StartTime and k is incremented
                                    // before the division, so k is at least 1. SetRemainingTime
                                    // receives cnt * p / k; for example, cnt = 40 and k = 10 after
                                    // p = 5 give 40 * 5 / 10 = 20.
                                    p = (int)span.TotalSeconds;
                                    _pf.SetElapsedTime(p);
                                    _pf.SetRemainingTime(cnt * p / k);
                                    SafeAddEntry("Запись страницы " + ZBUS.ZBUSBase.GetAddressString(adr), -1);
                                    PelreVikMain.AddUserLogEntry(String.Format("Запись страницы ((WriteConfig))" + ZBUS.ZBUSBase.GetAddressString(adr)));
                                    PelreVikMain.AddUserLogEntry(String.Format("Запись страницы (WriteConfig) адрес " + ZBUS.ZBUSBase.GetAddressString(adr) + " параметры " + ZBUS.StaticFunction.getDataText(TomCfilesdata[i][j])));
                                }
                            }
                        }
                    }

                    // верификация
                    if (AutoVerificationCheckBox.Checked)
                    {
                        // Verification reads each written page back with
                        // CONFIG_GET_CONFIGURATION_PAGE at the same frame address and awaits
                        // STATE_CONFIG_PAGE from it. It compares the dash-separated hex text from
                        // BitConverter.ToString for sent and received bytes. k and the clock
                        // restart, while cnt from the write pass remains the total.
                        k = 0;
                        StartTime = DateTime.Now;
                        _pf.SetElapsedTime(0);
                        _pf.SetRemainingTime(0);
                        _pf.LabelText = "Верификация конфигурационных данных по адресу " + ZBUS.ZBUSBase.GetAddressString(address) + "...";
                        _pf.ResetProgress();
                        SafeAddEntry("Чтение страницы ", 0);
                        System.Threading.Thread.Sleep(50);
                        for (i = 0; i < TomCfilesdata.Length; i++)
                        {
                            if (TomCfilesdata[i] != null)
                            {
                                for (j = 0; j < TomCfilesdata[i].Length; j++)
                                {
                                    if (TomCfilesdata[i][j] != null)
                                    {
                                        ulong adr2 = (address << 16) + (ulong)((i + 1) << 8) + (ulong)j + 1;
                                        ConfigData = Send(ABONENTS.ABONENT_ADDRESS, adr2, COMMANDS.CONFIG_GET_CONFIGURATION_PAGE, null, NOTICES.STATE_CONFIG_PAGE, adr2);
                                        // A missing reply stops the write only if the user
                                        // declines to continue. Yes moves on without comparing,
                                        // and the page still counts toward progress.
                                        if (ConfigData == null)
                                        {
                                            SafeAddEntry("Чтение страницы при верификации " + ZBUS.ZBUSBase.GetAddressString(adr2) + " выполнено с ошибкой", -1);

                                            if (MessageBox.Show(this, "Произошла ошибка при чтении конфигурационного файла по адресу " + ZBUS.ZBUSBase.GetAddressString(address) + ".\r\nПродолжить?", "Подтверждение", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                                            {
                                                throw new Exception("Ошибка чтения конфигурационного файла по адресу " + ZBUS.ZBUSBase.GetAddressString(address));
                                            }
                                        }
                                        else
                                        {
                                            string expected = System.BitConverter.ToString(TomCfilesdata[i][j]);
                                            string actual;
                                            // usModId is the parent key, address / 256, so 0x0312
                                            // gives 3. The condition holds for every address below
                                            // 65536: below 256, usModId is 0 and the device itself
                                            // is top-level; otherwise usModId is 1 to 255.
                                            usModId = address / 256;
                                            if ((address < 256) || ((usModId > 0) && (usModId < 256)))
                                            {
                                                // m is replaced here by the row at the bus address,
                                                // which can differ from subaddress1 after an adapter
                                                // correction. When no such row exists, the raw reply
                                                // is compared unchanged.
                                                m = srvdata.devices.FindByaddress(address);
                                                if (m != null)
                                                {
                                                    CfgDataSet.devicesRow m2 = srvdata.devices.FindByaddress(usModId);
                                                    DEVICES dv = ZBUS.ZBUSBase.GetCodeByTypeString(m.type);
                                                    DEVICES dv2 = DEVICES.UNKNOWN;
                                                    if (m2 != null)
                                                        dv2 = ZBUS.ZBUSBase.GetCodeByTypeString(m2.type);

                                                    // A reply from a PH or PH_E router at top level, or
                                                    // from a device whose parent row is such a router,
                                                    // has its first byte dropped before comparison; for
                                                    // example, 07-AA-BB becomes AA-BB. A reply of one
                                                    // byte or less is compared as it is.
                                                    if ((address < 256) && ((dv == DEVICES.PH_ROUTER) || (dv == DEVICES.PH_E_ROUTER)))
                                                    {
                                                        if ((ConfigData.Length - 1) > 0)
                                                        {
                                                            byte[] buffer = new byte[ConfigData.Length - 1];

                                                            Array.Copy(ConfigData, 1, buffer, 0, ConfigData.Length - 1);

                                                            actual = System.BitConverter.ToString(buffer);
                                                        }
                                                        else
                                                        {
                                                            actual = System.BitConverter.ToString(ConfigData);
                                                        }
                                                    }
                                                    else if ((dv2 == DEVICES.PH_ROUTER) || (dv2 == DEVICES.PH_E_ROUTER))
                                                    {
                                                        if ((ConfigData.Length - 1) > 0)
                                                        {
                                                            byte[] buffer = new byte[ConfigData.Length - 1];

                                                            Array.Copy(ConfigData, 1, buffer, 0, ConfigData.Length - 1);

                                                            actual = System.BitConverter.ToString(buffer);
                                                        }
                                                        else
                                                        {
                                                            actual = System.BitConverter.ToString(ConfigData);
                                                        }
                                                    }
                                                    else
                                                    {
                                                        actual = System.BitConverter.ToString(ConfigData);
                                                    }
                                                }
                                                else
                                                {
                                                    actual = System.BitConverter.ToString(ConfigData);
                                                }
                                            }
                                            else
                                            {
                                                actual = System.BitConverter.ToString(ConfigData);
                                            }
                                            // On a mismatch, the volume and page are reported
                                            // 1-based, matching bytes 1 and 0 of the frame
                                            // address, together with both hex strings. The user
                                            // may continue past the failure or stop with an
                                            // exception.
                                            if (expected != actual)
                                            {
                                                SafeAddEntry("Чтение страницы " + ZBUS.ZBUSBase.GetAddressString(adr2) + ", верификация не пройдена", -1);

                                                string s = "Верификация по адресу " + ZBUS.ZBUSBase.GetAddressString(address) + " не пройдена.\r\nСбой пакета в томе " + (i + 1) + ", страница " + (j + 1) + ".\r\nОжидалось:\t" + expected + "\r\nПолучено:\t" + actual;
                                                PelreVikMain.AddUserLogEntry(s);
                                                MessageBox.Show(this, s);
                                                if (MessageBox.Show(this, "Произошла ошибка верификации по адресу " + ZBUS.ZBUSBase.GetAddressString(address) + ".\r\nПродолжить?", "Подтверждение", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                                                {
                                                    throw new Exception("Ошибка верификации");
                                                }
                                            }
                                            else
                                            {
                                                SafeAddEntry("Чтение страницы " + ZBUS.ZBUSBase.GetAddressString(adr2), -1);
                                                PelreVikMain.AddUserLogEntry(String.Format("Чтение страницы ((WriteConfig))" + ZBUS.ZBUSBase.GetAddressString(adr2)));
                                                PelreVikMain.AddUserLogEntry(String.Format("Чтение страницы (WriteConfig) адрес " + ZBUS.ZBUSBase.GetAddressString(adr2) + " параметры " + ZBUS.StaticFunction.getDataText(TomCfilesdata[i][j])));
                                            }
                                        }
                                        _pf.UpdateProgress();
                                        k++;
                                        DateTime otherTime = DateTime.Now;
                                        TimeSpan span = otherTime.Subtract(StartTime);
                                        p = (int)span.TotalSeconds;
                                        _pf.SetElapsedTime(p);
                                        _pf.SetRemainingTime(cnt * p / k);
                                    }
                                }
                            }
                        }
                    }

                    // With writing and verification done, skipmessages is cleared. Under lockQ
                    // every entry in wait_out_message is dequeued in order into SafeAddEntry, so
                    // the queue is empty when the lock is released.
                    skipmessages = false;
                    _pf.SetElapsedTime(0);
                    _pf.SetRemainingTime(0);
                    lock (lockQ)
                    {
                        while (wait_out_message.Count > 0)
                        {
                            String s;
                            s = wait_out_message.Dequeue();

                            SafeAddEntry(s, 0);
                        }
                    }
                    // With setconfigmode, the configuration-mode command is sent once more after
                    // the write, and the thread sleeps 1 s before moving on to the child devices.
                    if (setconfigmode)
                    {
                        _pf.LabelText = "Ожидание установки режима конфигурирования по адресу " + ZBUS.ZBUSBase.GetAddressString(address) + "...";
                        Send(ABONENTS.ABONENT_ADDRESS, address << 16, COMMANDS.CONFIG_SET_CONFIGURATION_MODE, null, NOTICES.EVENT_CONFIG_MODE_SET, address << 16);
                        Thread.Sleep(1000);
                    }
                }
            }
            }
            else
            {
                // Adapter path: the adapter's node is searched in the whole TargetNetworkTree
                // under AdapterAddress as text. An unchecked or struck-out node skips only the
                // adapter's own write, and the mate panels below are still processed.
                bool adapterSkipped = false;
                TreeNode adapterNode = null;
                adapterNode = TargetNetworkTree.Nodes.Find(AdapterAddress.ToString(), true)[0];
                if (adapterNode != null)
                {
                    if ((!adapterNode.Checked) || ((adapterNode.NodeFont != null) && (adapterNode.NodeFont.Strikeout)))
                        adapterSkipped = true;
                }
                if (!adapterSkipped)
                {
                    try
                    {
                        // Only the lowest-addressed adapter row with address 1 to 255 is
                        // considered. A read-only type is logged, otherwise OnlyAdatterWriteConfig
                        // gets AdapterAddress as both addresses. Exceptions are logged and
                        // swallowed, so the mate-panel pass still runs.
                        CfgDataSet.modbus_adapterRow[] adapters = (CfgDataSet.modbus_adapterRow[])srvdata.modbus_adapter.Select("(address < 256) AND (address > 0)", "address ASC");
                        if ((adapters != null) && (adapters.Length > 0))
                        {
                            if (ZBUS.ZBUSBase.GetCodeByTypeString(adapters[0].type) == ZBUS.DEVICES.MODBUS_ADAPTER_RO)
                            {
                                PelreVikMain.AddUserLogEntry("не производим записи неконфигурируемщго адаптера ((WriteConfig))" + ZBUS.ZBUSBase.GetAddressString(adapters[0].address));
                            }
                            else
                            {
                                PelreVikMain.AddUserLogEntry(" хотим конфигурировать адаптер на верхнем уровне (WriteConfig)");
                                this.OnlyAdatterWriteConfig(isadapter, AdapterAddress, AdapterAddress);
                            }
                        }
                    }
                    catch (Exception ex) { PelreVikMain.AddException(ex); }
                }
            }
            #endregion

            // Child pass, reached after the device itself unless an earlier return or exception
            // has ended the call.
            string sss = "";
            if (isadapter)
            {
                // Under an adapter, the children are the top-level rows (address 1 to 255) whose
                // level_id is PH_PANEL_MATE or ZEUS_CB_MATE.
                sss = String.Format("(address < 256) AND (address > 0) AND  ((level_id = '{0}') OR (level_id = '{1}'))", "PH_PANEL_MATE", "ZEUS_CB_MATE");
            }
            else
            {
                // Otherwise the children are rows strictly between subaddress1 << 8 and
                // (subaddress1 + 1) << 8. For example, subaddress1 = 5 selects 1281 to 1535 (0x501
                // to 0x5FF). The bounds use the uncorrected key, so they match srvdata addresses.
                sss = "((address > " + (subaddress1 << 8) + ") AND (address < " + ((subaddress1 + 1) << 8) + "))";
            }
            // Rows are sorted by address, so children are written in ascending order. Each
            // recursive call runs its own child pass before the next sibling, which gives a
            // depth-first walk of the tree.
            CfgDataSet.devicesRow[] rows = (CfgDataSet.devicesRow[])srvdata.devices.Select(sss, "address");
            if ((rows != null) && (rows.Length > 0))
            {
                foreach (CfgDataSet.devicesRow row in rows)
                {
                    // Children of an ordinary device are written with setconfigmode false, so they
                    // get no configuration-mode commands of their own. An exception in one child
                    // leaves the loop and skips its remaining siblings.
                    if (!isadapter)
                    {
                        WriteConfig(row.address, false, false);
                        PelreVikMain.AddUserLogEntry(String.Format("after ((WriteConfig)) {0}", row.address));
                    }

                    if (isadapter)
                    {
                        // резервная панель под адаптером не записывается
                        bool iscontinue = true;
                        // Under an adapter, PH-family panels above address 30 are reserve partners
                        // and are not written on their own, because their writing goes through
                        // SaveReservPanel during the main panel's call. Every other selected row
                        // is written with setconfigmode true as an ordinary device.
                        if ((ZBUS.ZBUSBase.GetCodeByTypeString(row.type) == DEVICES.PH_PANEL) || (ZBUS.ZBUSBase.GetCodeByTypeString(row.type) == DEVICES.PHE_PANEL) || (ZBUS.ZBUSBase.GetCodeByTypeString(row.type) == DEVICES.PH_C_PANEL) || (ZBUS.ZBUSBase.GetCodeByTypeString(row.type) == DEVICES.PHE_C_PANEL) || (ZBUS.ZBUSBase.GetCodeByTypeString(row.type) == DEVICES.PH_E_PANEL) || (ZBUS.ZBUSBase.GetCodeByTypeString(row.type) == DEVICES.PHE_E_PANEL))
                        {
                            if (row.address > 30)
                                iscontinue = false;
                        }
                        if (iscontinue)
                        {
                            PelreVikMain.AddUserLogEntry("резервная плата под адаптером (WriteConfig)");
                            WriteConfig(row.address, true, false);
                        }
                    }

                }
            }
        }
    }
}
