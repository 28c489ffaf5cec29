/*
 * Handles one notice from the bus driver. It turns the notice's address into a device in the
 * parent's tree, then updates device and task state according to the notice code. The address
 * taken from adrl is first recomputed, depending on whether the link device (DeviceLinkToCom) is
 * an adapter or not. Error notices are sorted into fault, success or ignored outcomes for the
 * task's current command. Other notices from the device the task is working on go through a switch
 * that updates journals, versions, configuration sizes, reset and config-mode state, and are then
 * handed to task.OpisCommandReceived. Notices from any other tree device only change that device's
 * link and config-mode state.
 */
using System;
using System.Windows.Forms;
using System.Threading; 
using System.Net.Sockets; 
using System.Net.NetworkInformation;
using ZBUS;
namespace PelreVik
{
    public partial class DeviceWorker
    {
        /// <summary>
        /// task may be null, and then only the branch for devices outside the task runs. A0 and A1
        /// are the notice's two sub-codes, data is its payload, and dt is passed on unchanged to
        /// MessageProg_B1 for STATE notices. kod is a local copy, so rewriting it below affects
        /// only this call.
        /// </summary>
        public void MessageProg(BaseAction task, ZBUS_NOTICES kod, byte[] adrl,
            byte A0, byte A1, byte[] data, byte[] dt)
        {
            // The whole body is wrapped so that any exception, including index or null errors from
            // short payloads, is logged through AddException and never reaches the caller.
            try
            {
                // korpus is the index into data where the STATE_TYPE branch reads the reported
                // device type. It is taken from dev.KolParentCU() there.
                byte korpus = 0;
                // MPB is rebuilt in each branch that reports progress and is posted to the UI
                // thread, never shown directly.
                ModifiProgressBar MPB;
                // dev is first the tree device, or task.DevCurrent when the tree lookup fails. It
                // is reassigned at the task-device check further down.
                BaseDevice dev = null;
                // devJur stays null unless the task is reading one journal of a single PO device.
                // The journal-page cases below write into it.
                ActiveStateJur devJur = null;
                // The shift drops the low 16 bits of whatever setAddressFields builds from adrl.
                // For example, 0x12340000 becomes 0x1234.
                ulong Addres = StaticFunction.setAddressFields(adrl) >> 16;
                BaseDevice _device = null;

                // Before the link device is considered, any address below 256 is treated as the
                // adapter itself.
                bool inzAdapter = Addres < 256;

                // This branch covers a known, typed link device that is either not an adapter or
                // sits above address 256. In that case the notice never comes from an adapter. For
                // non-PO link devices the address is also recomputed relative to the link's
                // FullAdress, and both values are logged.
                if (DeviceLinkToCom != null && DeviceLinkToCom.DevType != 0 &&
                    (GetString.isAdapterType(DeviceLinkToCom.DevType) == false || DeviceLinkToCom.FullAdress > 256))
                {
                    inzAdapter = false;
                    if (GetString.isPoType(DeviceLinkToCom.DevType) == false)
                    {
                        Addres = GetString.CorrAddresIfNotMainInFile(DeviceLinkToCom.FullAdress, Addres, false);
                        PelreVikMain.AddUserLogEntry(string.Format("подключение не к адаптеру пересчет адрес из {0:x} в {1:x} базовый {2:x}", StaticFunction.setAddressFields(adrl) >> 16, Addres, DeviceLinkToCom.FullAdress));
                    }
                }
                else if (DeviceLinkToCom != null)
                {
                    // korpusL is the low byte of the link address. For example, FullAdress 0x0205
                    // gives 0x05. The notice counts as the adapter's own only when that byte
                    // equals the shifted address, and CorrAddresIfAdapterExist then recomputes
                    // Addres using that flag.
                    byte korpusL = (byte)(DeviceLinkToCom.FullAdress % 0x100);
                    inzAdapter = false;
                    if (korpusL == Addres)
                    {
                        inzAdapter = true;
                    }
                    Addres = GetString.CorrAddresIfAdapterExist(korpusL, Addres, inzAdapter, false);
                }
				// The adapter's own notices are looked up at tree address 0. All others use the
				// recomputed address. The UNKNOWN type is passed to FindDeviceInTree in both
				// calls.
				if (inzAdapter)
				{
					_device = parent.FindDeviceInTree(0, true, ZBUS.DEVICES.UNKNOWN);
				}
				else
				{
					_device = parent.FindDeviceInTree(Addres, true, ZBUS.DEVICES.UNKNOWN);
				}
                // A missing tree device is only logged. Processing goes on with task.DevCurrent as
                // the fallback device.
                if (_device == null)
                {
                    PelreVikMain.AddUserLogEntry(String.Format("В дереве устройство с адресом  не найдено {0:x}", Addres));
                }
                // This diagnostic line compares the task's current device, the tree device and the
                // current list entry. Each missing reference is logged as 0.
                if (task != null)
                    PelreVikMain.AddUserLogEntry(String.Format("DevCurrent.FullAdress {0:x} devCurr.FullAdress {1:x} ind {2} task.FullAdres {3:x}",
                   task.DevCurrent != null ? task.DevCurrent.FullAdress : 0,
                   _device != null ? _device.FullAdress : 0,
                   task.CurrentDeviceInList,
                   task.GetRefDevFromList(task.CurrentDeviceInList) != null ? task.GetRefDevFromList(task.CurrentDeviceInList).FullAdress : 0));



                // Logs the notice code, the raw and shifted address bytes, the recomputed address,
                // and the current device's StatOwn. UNKNOWN is logged when there is no task
                // device.
                PelreVikMain.AddUserLogEntry(String.Format("MessageProg-> kod {2} dev (от которого получено сообщение {0:x} платы {1:x}  adrl {3} {4:x} {5:x} dev.StatOwn {6})",
                    _device == null ? 0 : _device.FullAdress, task == null || task.DevCurrent == null ? 0 : task.DevCurrent.FullAdress, kod, StaticFunction.getDataText(adrl),  StaticFunction.setAddressFields(adrl),  Addres, task == null || task.DevCurrent == null ? ZBUS_NOTICES_OWN.UNKNOWN : task.DevCurrent.StatOwn));

                // The tree device is preferred because it matches the notice's address.
                // task.DevCurrent is used only when the lookup failed.
                if (_device != null)
                    dev = _device;
                else if (task != null)
                    dev = task.DevCurrent;

                // Error classification needs both a task and a device. Without them an error
                // notice goes straight to the general section below.
                if (task != null && dev != null)
                {
                    // Error notices are classified here and are later kept away from
                    // OpisCommandReceived by the check near the end of the method.
                    if (kod == ZBUS_NOTICES.ERR_CMD || kod == ZBUS_NOTICES.ERR_ADR)
                    {
                        // kodRet is compared below with the code the task sent, so it identifies
                        // the command being rejected. kodAdr is compared as a sub-address under
                        // the tree device.
                        byte kodRet = 0;
                        byte kodAdr = 0;
                        // isFaultProcess starts true. Each branch that treats the error as an
                        // expected or harmless reply clears it. A value still true at the end
                        // marks DevCurrent with ERROR_SAVECOMPLETE.
                        bool isFaultProcess = true;
                        // CountError rises with every error notice and is reset to 0 when any
                        // other notice reaches the task section. The 0x81 adapter branch uses it
                        // to tolerate a single error in a row.
                        dev.CountError++;
                        // A short or null payload leaves the codes at 0. With empty data, kodRet
                        // stays 0 and only the 0x0d check further down can apply.
                        if (data != null && data.Length > 0) kodRet = data[0];
                        if (data != null && data.Length > 1) kodAdr = data[1];

                        // Every outcome inside this block also requires the task to have a current
                        // list entry.
                        if (kodRet != 0)
                        {
                            if (kodRet != 0 && task.GetRefDevFromList(task.CurrentDeviceInList) != null)
                            {
                                PelreVikMain.AddUserLogEntry(String.Format("MessageProg-> kod_ret-{0} kod_adr {1} dev.Aress {2:x}  task -adr {3:x}  {4:x}",
                                   kodRet, kodAdr, dev.FullAdress, task.GetRefDevFromList(task.CurrentDeviceInList).FullAdress, _device != null ? _device.FullAdress * 0x100 + kodAdr : 0));
                                // The error names a sub-device of the tree device: tree address
                                // times 0x100 plus kodAdr. For example, 0x12 * 0x100 + 0x03 =
                                // 0x1203. When that equals the current list entry, the command
                                // fails, the task status is cleared, both devices are set offline,
                                // and the tree node is refreshed.
                                if (kodAdr != 0 && _device != null && _device.FullAdress * 0x100 + kodAdr == task.GetRefDevFromList(task.CurrentDeviceInList).FullAdress)
                                {
                                    task.SetStateOpisCommand(PH_DRV_STATE_CONF_SIZE.S_FAULT);
                                    task.ClearStatus();
                                    task.GetRefDevFromList(task.CurrentDeviceInList).StatDev = StateDev.OFFLINE;
                                    if (task.DevCurrent != null)
                                        task.DevCurrent.StatDev = StateDev.OFFLINE;
                                    ModifiTreeNod MTN1 = new ModifiTreeNod(true, task.GetRefDevFromList(task.CurrentDeviceInList), task.lockdevList, task.GetRefToList());
                                    // Tree changes are posted through uiContext so that
                                    // ModifiSelectNodeTree runs on the UI thread.
                                    uiContext.Post(new SendOrPostCallback(parent.ModifiSelectNodeTree), MTN1); 
                                }
                                else if (task.DevCurrent != null && GetString.isAdapterType(task.DevCurrent.DevType) && kodRet == 0x81)
                                {
                                    if (task.DevCurrent != null)
                                    {
                                        // When CountError is 1, the error is only logged and
                                        // isFaultProcess is cleared. From 2 on it is a fault. The
                                        // warning box appears only at exactly 2, so the user sees
                                        // it once per run of errors.
                                        if (dev.CountError >= 2)
                                        {
                                            PelreVikMain.AddUserLogEntry("Много a1 полученный при отправки страниц на запись");
                                            if (dev.CountError == 2)
                                            {
                                                // MessageBox.Show blocks the calling thread until
                                                // the box is closed. The text asks the user to check
                                                // that the configuration version chosen in the file
                                                // matches the device firmware.
                                                MessageBox.Show(String.Format("Запись конфигурации  устройства {0:x} {1} невозможна. Проверьте соответствует ли выбранная для конфигурирования в файле версия с версией прошивки устройства .", dev.FullAdress, dev.DevType), "Предупреждение", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                            }
                                            isFaultProcess = true;
                                        }
                                        else
                                        {
                                            isFaultProcess = false;
                                            PelreVikMain.AddUserLogEntry("Игнорируем a1 полученный при отправки страниц на запись");
                                        }
                                    }
                                }
                                else if (task.DevCurrent != null && GetString.isAdapterType(task.DevCurrent.DevType) && task.GetKodSend() == 1)
                                {
                                    if (task.DevCurrent != null)
                                    {                                       
                                        // The same size, 0x103, is recorded with SetStateSizeConf
                                        // whether the outcome is success or fault.
                                        uint size = 0x103;  
                                        if (GetString.isAdapterType(task.DevCurrent.DevType) &&
                                            task.GetOpisCommandA0() == 3 && task.GetOpisCommandA1() == 1)
                                        {
                                            isFaultProcess = false;
                                            task.SetStateOpisCommand(PH_DRV_STATE_CONF_SIZE.S_SUCCESS);
                                            task.DevCurrent.SetStateSizeConf(size, PH_DRV_STATE_CONF_SIZE.S_SUCCESS);
                                        }
                                        else
                                        {
                                            task.SetStateOpisCommand(PH_DRV_STATE_CONF_SIZE.S_FAULT);
                                            task.DevCurrent.SetStateSizeConf(size, PH_DRV_STATE_CONF_SIZE.S_FAULT);
                                        }                                       
                                    }                                    
                                }
                                else if (task.GetKodSend() == kodRet)
                                {
                                    // A rejection of code 0x86 counts as success. The log calls it
                                    // an A1 taken as a fault reset.
                                    if (task.GetKodSend() == 0x86)
                                    {
                                        isFaultProcess = false;
                                        task.SetStateOpisCommand(PH_DRV_STATE_CONF_SIZE.S_SUCCESS);
                                        PelreVikMain.AddUserLogEntry("MessageProg - A1 как сброс неисправностей");
                                    }
                                    else if (task.GetKodSend() == 0x0d)
                                    {
                                        isFaultProcess = false;
                                        if (task.Command == SELECTED_ACTION.READ_VERSION)
                                        {
                                            task.SetStateOpisCommand(PH_DRV_STATE_CONF_SIZE.S_FAULT);
                                        }
                                        else
                                        {
                                            task.SetStateOpisCommand(PH_DRV_STATE_CONF_SIZE.S_SUCCESS);
                                        }
                                        if (_device != null)
                                        {
                                            // A null version object is created as 0/0 first, so
                                            // the placeholder rule below still applies to it.
                                            if (_device.ver == null) _device.ver = new VersijaPR(0, 0);

                                            if (_device.ver.VersijaPrefix == 0 && _device.ver.Versija == 0)
                                            {
                                                _device.ver.Versija = 1;
                                            }
                                        }
                                        if (task.DevCurrent != null)
                                        {
                                            if (task.DevCurrent.ver == null) task.DevCurrent.ver = new VersijaPR(0, 0);
                                            if (task.DevCurrent.ver.VersijaPrefix == 0 && task.DevCurrent.ver.Versija == 0)
                                            {
                                                task.DevCurrent.ver.Versija = 1;
                                            }
                                        }

                                        // The tree node of dev is refreshed so that the changed
                                        // version can be shown.
                                        ModifiTreeNod MTN2 = new ModifiTreeNod(true, dev, task.lockdevList, task.GetRefToList());
                                        uiContext.Post(new SendOrPostCallback(parent.ModifiSelectNodeTree), MTN2); 

                                    }
                                    else if (Enum.IsDefined(typeof(Type_Active_Jurnal), (int)task.GetOpisCommandA1()) &&
                                        (task.GetKodSend() == 16 || task.GetKodSend() == 8))
                                    {
                                        PelreVikMain.AddUserLogEntry(String.Format(" {0} MessageProg -(Error) не получили  число событий  или страница в активном журнале {3} ошибка  {1} {2} ADR {4}", "_DRV_WARNING_ ", kodRet, kodAdr, task.GetOpisCommandA1(), StaticFunction.getAddressText(dev.FullAdress)));
                                        // Only PO devices with a non-zero notice A1 (the
                                        // parameter, not the command's A1) are handled. Every
                                        // other combination fails the command.
                                        if (GetString.isPoType(dev.DevType))
                                        {
                                            if (A1 > 0)
                                            {
                                                try
                                                {
                                                    // A rejected page count means the journal can't be
                                                    // read. It is flagged NotCanRead on the device and
                                                    // treated as success, so the task can move on.
                                                    if (task.GetKodSend() == 16)
                                                    {
                                                        Type_Active_Jurnal typeJur = (Type_Active_Jurnal)task.GetOpisCommandA1();
                                                        dev.SetTypeReadJur(typeJur, TypeReadJur.NotCanRead);
                                                        PelreVikMain.AddUserLogEntry(String.Format("  Установлен флаг журнала  {0} в  {1} для {2}", typeJur, TypeReadJur.NotCanRead, StaticFunction.getAddressText(dev.FullAdress)));
                                                        isFaultProcess = false;
                                                        task.SetStateOpisCommand(PH_DRV_STATE_CONF_SIZE.S_SUCCESS);
                                                    }
                                                    else if (task.GetKodSend() == 8)
                                                    {
                                                        Type_Active_Jurnal typeJur = (Type_Active_Jurnal)task.GetOpisCommandA1();
                                                        PelreVikMain.AddUserLogEntry(String.Format("  Ошибка при чтении журнала  {0}  для {1}", typeJur, StaticFunction.getAddressText(dev.FullAdress)));
                                                        isFaultProcess = false;
                                                        task.SetStateOpisCommand(PH_DRV_STATE_CONF_SIZE.S_FAULT);

                                                    }
                                                }
                                                catch (Exception)
                                                {
                                                    task.SetStateOpisCommand(PH_DRV_STATE_CONF_SIZE.S_FAULT);
                                                }
                                            }
                                            else
                                                task.SetStateOpisCommand(PH_DRV_STATE_CONF_SIZE.S_FAULT);
                                        }
                                        else
                                            task.SetStateOpisCommand(PH_DRV_STATE_CONF_SIZE.S_FAULT);
                                    }
                                    else
                                    {
                                        // Any other rejected code sets the current list entry and
                                        // DevCurrent offline, refreshes the tree and fails the
                                        // command. The entry is known to be non-null from the
                                        // check above.
                                        task.GetRefDevFromList(task.CurrentDeviceInList).StatDev = StateDev.OFFLINE;
                                        if (task.DevCurrent != null)
                                            task.DevCurrent.StatDev = StateDev.OFFLINE;
                                        ModifiTreeNod MTN3 = new ModifiTreeNod(true, task.GetRefDevFromList(task.CurrentDeviceInList), task.lockdevList, task.GetRefToList());
                                        uiContext.Post(new SendOrPostCallback(parent.ModifiSelectNodeTree), MTN3); 
                                        task.SetStateOpisCommand(PH_DRV_STATE_CONF_SIZE.S_FAULT);
                                    }
                                    
                                }
                            }
                        }
                        else if (kodAdr == 0 && kodRet != 0 && kod == ZBUS_NOTICES.ERR_ADR && GetString.isPoType(dev.DevType))
                        {
                            PelreVikMain.AddUserLogEntry(String.Format(" {0} MessageProg При получении ошибки {2} на запрос т на адрес {1}", "_DRV_WARNING_ ", kod, kodAdr));
                        }
                        else if (kodRet == 0 && task.GetKodSend() == 0x0d)
                        {
                            isFaultProcess = false;
                            if (task.Command == SELECTED_ACTION.READ_VERSION)
                            {
                                task.SetStateOpisCommand(PH_DRV_STATE_CONF_SIZE.S_FAULT);
                            }
                            else
                            {
                                task.SetStateOpisCommand(PH_DRV_STATE_CONF_SIZE.S_SUCCESS);
                            }
                        }


                        
                        // This is reached only for error notices no branch accepted. The device's
                        // own state records that saving ended in error.
                        if (isFaultProcess && task.DevCurrent != null) task.DevCurrent.StatOwn = ZBUS_NOTICES_OWN.ERROR_SAVECOMPLETE;
                    }
                }
                    // inzInMT means the notice did not come from the device the task works on. It
                    // stays true when there is no task, so such notices go only to the tree-device
                    // branch at the end.
                    bool inzInMT = true;
                    if (task != null)
                    {
                        // The task's device is DevCurrent, or the current list entry when
                        // DevCurrent is null.
                        if (task.DevCurrent != null || task.GetRefDevFromList(task.CurrentDeviceInList) != null)
                        {
                            dev = task.DevCurrent != null ? task.DevCurrent : task.GetRefDevFromList(task.CurrentDeviceInList);
                            // A match is the same FullAdress as the tree device, or, when no tree
                            // device was found, the recomputed address itself.
                            if ((_device != null && _device.FullAdress == dev.FullAdress) || (_device == null && dev.FullAdress == Addres))
                            {
                                inzInMT = false;
                                // A journal is selected only for single-device tasks on PO
                                // devices. Each of the five read commands maps to its own journal,
                                // and the five commands are distinct, so at most one assignment
                                // takes effect.
                                if (task != null && task.Command == SELECTED_ACTION.READ_JURNAL_FAULT && task.GetDevCount() == 1
                                    && GetString.isPoType(dev.DevType))
                                {
                                    devJur = dev.MJur;
                                }

                                if (task != null && task.Command == SELECTED_ACTION.READ_JURNAL_MASK && task.GetDevCount() == 1
                                    && GetString.isPoType(dev.DevType))
                                {
                                    devJur = dev.MaskJurr;
                                }
                                if (task != null && task.Command == SELECTED_ACTION.READ_JURNAL_FIRE && task.GetDevCount() == 1
                                    && GetString.isPoType(dev.DevType))
                                {
                                    devJur = dev.FJur;
                                }
                                if (task != null && task.Command == SELECTED_ACTION.READ_JURNAL_A && task.GetDevCount() == 1
                                    && GetString.isPoType(dev.DevType))
                                {
                                    devJur = dev.AbJur;
                                }
                                if (task != null && task.Command == SELECTED_ACTION.READ_JURNAL && task.GetDevCount() == 1
                                     && GetString.isPoType(dev.DevType))
                                {
                                    devJur = dev.CommonJur;
                                }

                                // Codes without a case here, and cases that break early, still
                                // reach OpisCommandReceived after the switch unless they are error
                                // notices.
                                switch (kod)
                                {
                                    case ZBUS_NOTICES.MF_CONNECTION_LOST:
                                        {
                                            // A lost connection counts only when both sub-codes
                                            // are 0. Otherwise the notice changes no device state
                                            // here.
                                            if (A1 != 0) break;
                                            if (A0 != 0) break;
                                            // DevCurrent is set offline only if both its address
                                            // and its type match the notice's device. The notice's
                                            // device, the tree device or else dev, is always set
                                            // offline.
                                            if (task != null && task.DevCurrent != null &&
                                                task.DevCurrent.FullAdress == (_device ?? dev).FullAdress && task.DevCurrent.DevType == (_device ?? dev).DevType)
                                                task.DevCurrent.StatDev = StateDev.OFFLINE;
                                            (_device ?? dev).StatDev = StateDev.OFFLINE;
                                            PelreVikMain.AddUserLogEntry(String.Format("Потеря связи с {0} {1} ", (_device ?? dev).FullAdress, (_device ?? dev).DevType));

                                            break;
                                        }
                                    // The device is not in configuration mode. Pending sent
                                    // commands are dropped and the device is marked
                                    // ERROR_INITCOMPLETE.
                                    case ZBUS_NOTICES.ERR_CMD_NOT_CFGMODE:
                                        {
                                            task.ListCommandSendClear();
                                            dev.StatOwn = ZBUS_NOTICES_OWN.ERROR_INITCOMPLETE;
                                            break;
                                        }
                                    case ZBUS_NOTICES.ERR_NOT_DO:
                                        {
                                            // A payload starting with 0x8c is taken as the device
                                            // already being in config mode. kod is rewritten, so
                                            // OpisCommandReceived below receives EVT_CONFIG_MODE
                                            // instead of ERR_NOT_DO.
                                            if (data != null && data.Length > 0 && data[0] == 0x8c)
                                            {
                                                dev.IsConfigMode = true;
                                                PelreVikMain.AddUserLogEntry(String.Format("kod {3} {0:x} {1} IsConfigMode {2}", dev.FullAdress, dev.DevType, dev.IsConfigMode, kod));
                                                kod = ZBUS_NOTICES.EVT_CONFIG_MODE;
                                            }
                                            break;
                                        }
                                    // State payloads are parsed by MessageProg_B1, which is given
                                    // the tree device when one was found.
                                    case ZBUS_NOTICES.STATE:
                                        {
                                            PelreVikMain.AddUserLogEntry(String.Format("STATE call  MessageProg_B1"));
                                            if (_device != null)
                                                MessageProg_B1(_device, kod, A0, A1, data, dt);
                                            else
                                                MessageProg_B1(dev, kod, A0, A1, data, dt);
                                            break;
                                        }
                                    case ZBUS_NOTICES.STATE_TYPE:
                                        {
                                            // A type reply is used only while the task waits for
                                            // reply code 0xbb. Otherwise it is logged and skipped,
                                            // but still passed on after the switch.
                                            if (task.GetKodReceive() != 0xbb)
                                            {

                                                PelreVikMain.AddUserLogEntry(String.Format("MessageProg получен тип ждали другое сообщение"));
                                                break;
                                            }
                                            try
                                            {
                                                // The reported type is read at index korpus. A
                                                // payload shorter than that throws and is logged
                                                // through the general catch below.
                                                korpus = dev.KolParentCU();
                                                if (dev.DevType != 0)
                                                {
                                                    // A mismatch with a known type marks the device with
                                                    // a type error, records Type_Error, and throws, so
                                                    // the command ends as S_NOT_. A reported 0x12 is
                                                    // accepted for MODBUS_ADAPTERMB_RW.
                                                    if (data[korpus] != (byte)dev.DevType && (data[korpus] != 0x12 || dev.DevType != ZBUS.DEVICES.MODBUS_ADAPTERMB_RW))
                                                    {
                                                        dev.SetErrType(PH_DRV_DEVICE_TYP_ERROR.ERROR, data[korpus]);
                                                        dev.StatWriteProg = StateProg.Type_Error;
                                                        dev.ErrorVerifiSizeConfChange(0, data);
                                                        throw new PH_DRV_Exception(PH_DRV_ERROR_EXCEPTION.ERROR_TYPE);
                                                    }
                                                }
                                                else
                                                {
                                                    // With no type known yet, the reported byte is taken
                                                    // only if it is a defined DEVICES value. Otherwise
                                                    // the same exception is thrown.
                                                    int t = data[korpus];

                                                    if (!System.Enum.IsDefined(typeof(ZBUS.DEVICES), t))
                                                        throw new PH_DRV_Exception(PH_DRV_ERROR_EXCEPTION.ERROR_TYPE);
                                                    dev.DevType = (ZBUS.DEVICES)t;
                                                    PelreVikMain.AddUserLogEntry(String.Format("Получен тип ранее не полученный {0} для {1:x}", dev.DevType, dev.FullAdress));
                                                    // When the newly typed device is the link device or
                                                    // the parent's own address, the status bar type and
                                                    // the command and report lists are refreshed on the
                                                    // UI thread.
                                                    if ((DeviceLinkToCom != null && dev.FullAdress == DeviceLinkToCom.FullAdress) || (parent.Fulladress == dev.FullAdress))
                                                    {
                                                        PelreVikMain.AddUserLogEntry(String.Format("Изменяем тип в строке статуса {0} для {1:x}", dev.DevType, dev.FullAdress));
                                                        parent.SetTypeDev(dev.DevType);
                                                        uiContext.Post(new SendOrPostCallback(parent.FillCmdTask), task); 
                                                        uiContext.Post(new SendOrPostCallback(parent.FillCmdReport), task); 
                                                        uiContext.Post(new SendOrPostCallback(parent.ChangetoolStripStatusLCommand), task); 
                                                    }
                                                }
                                            }
                                            catch (PH_DRV_Exception sds)
                                            {
                                                // A type failure ends the command with S_NOT_, not
                                                // S_FAULT, and is logged with its code and stack.
                                                task.SetStateOpisCommand(PH_DRV_STATE_CONF_SIZE.S_NOT_);
                                                PelreVikMain.AddUserLogEntry(String.Format("{3} EroorSendProg->{0}, {1} {2} ", sds.Message, sds.KodErr, sds.StackTrace, "_DRV_WARNING_ "));

                                            }
                                            catch (Exception e)
                                            {
                                                PelreVikMain.AddException(e);
                                            }

                                            break;
                                        }
                                    case ZBUS_NOTICES.STATE_SN:
                                        {
                                            // Logs the received version bytes, or an empty text
                                            // when there is no payload.
                                            PelreVikMain.AddUserLogEntry(String.Format(" {0} MessageProg прочитана версия прошивки {1} {2} ", " _DRV_INF_ ", StaticFunction.getAddressText(dev.FullAdress), data != null? StaticFunction.getDataText(data):""));
                                            if (data != null && data.Length > 0)
                                            {
                                                // The first byte is the version prefix and the
                                                // second the version. A one-byte payload leaves
                                                // Versija unchanged.
                                                dev.ver.VersijaPrefix = data[0];
                                                if (data.Length > 1) 
                                                    dev.ver.Versija = data[1];
                                            }
                                            if (task != null)
                                            {
                                                // A READ_VERSION task also refreshes the tree node
                                                // so the new version shows. Other tasks only update
                                                // progress.
                                                if (task.Command == SELECTED_ACTION.READ_VERSION)
                                                {
                                                    MPB = new ModifiProgressBar(task.Command, task.TimeDo, task.TimeAll, GetString.GetTextForProgressLabel(3, task),
                                                       task.GetDevCount(), task.CurrentDeviceInList, dev, task.startTime);
                                                     
                                                    uiContext.Post(new SendOrPostCallback(parent.UpdateProgress), MPB);
                                                    ModifiTreeNod MTN4 = new ModifiTreeNod(true, dev, task.lockdevList, task.GetRefToList());
                                                    uiContext.Post(new SendOrPostCallback(parent.ModifiSelectNodeTree), MTN4); 
                                                }
                                                else
                                                {
                                                    MPB = new ModifiProgressBar(task.Command, task.TimeDo, task.TimeAll, GetString.GetTextForProgressLabel(3, task),
                                                       task.GetDevCount(), task.CurrentDeviceInList, dev, task.startTime);
                                                    uiContext.Post(new SendOrPostCallback(parent.UpdateProgress), MPB);
                                                }
                                            }
                                        }
                                        break;
                                    case ZBUS_NOTICES.STATE_CFG_VOLUME_PAGE:
                                        {
                                            // When the task is being aborted, the page is not
                                            // processed. break leaves only the switch, so the
                                            // notice still reaches OpisCommandReceived.
                                            if (AbortTaskFlag == true)
                                                break;
                                            MPB = new ModifiProgressBar(task.Command, task.TimeDo, task.TimeAll, GetString.GetTextForProgressLabel(4, task),
                                               task.GetDevCount(), task.CurrentDeviceInList, dev, task.startTime);
                                            // CurrentAnswer is the position of the described
                                            // command in the task's list, so the progress bar can
                                            // show how far the page sequence has got.
                                            MPB.CurrentAnswer = task.GetOpisCommandNumberInList();
                                            uiContext.Post(new SendOrPostCallback(parent.UpdateProgress), MPB);
                                            // Every configuration page is audited before the write
                                            // check. Write tasks stop right after this and never
                                            // reach the size adjustments below.
                                            task.AuditSizeConf(A0, A1, data);
                                            if (task.Command == SELECTED_ACTION.WRITE_CONFIG ||
                                                task.Command == SELECTED_ACTION.WRITE_CONFIG_AND_VERIFI)
                                            {
                                                break;
                                            }

                                            // For MODBUS_ADAPTER_RW with non-zero A0 and a
                                            // payload, the adapter size is adjusted when A1 is 2
                                            // or either IsUneChar check, with 0 or 0xff, returns
                                            // true.
                                            if (GetString.isAdapterType(dev.DevType) && dev.DevType == ZBUS.DEVICES.MODBUS_ADAPTER_RW &&
                                               A0 != 0 && data != null && data.Length > 0)
                                            {
                                                if (A1 == 0x02 || StaticFunction.IsUneChar(data, 0, 0) || 
                                                    StaticFunction.IsUneChar(data, 0xff, 0))
                                                {
                                                    task.ModifySizeConf_Adp(A1, A0, data, dev);                    
                                                }
                                            }
                                            // && binds tighter than ||, so there are two
                                            // alternatives. The first is C/E panels with A1 4. The
                                            // second is E router or E panels with A1 7 or from 11
                                            // to 30. For example, PH_E_PANEL with A1 12 matches,
                                            // but PH_C_PANEL with A1 12 does not.
                                            if ((GetString.isPoType(dev.DevType) || GetString.isCuType(dev.DevType)) &&
                                            A1 == 0x04 && (dev.DevType == ZBUS.DEVICES.PHE_C_PANEL || dev.DevType == ZBUS.DEVICES.PHE_E_PANEL
                                            || dev.DevType == ZBUS.DEVICES.PH_C_PANEL || dev.DevType == ZBUS.DEVICES.PH_E_PANEL) ||
                                             ((GetString.isPoType(dev.DevType) || GetString.isCuType(dev.DevType)) && (A1 == 7 || (A1 >= 11 && A1 <= 30)) && (dev.DevType == ZBUS.DEVICES.PH_E_ROUTER || dev.DevType == ZBUS.DEVICES.PH_E_PANEL || dev.DevType == ZBUS.DEVICES.PHE_E_PANEL)))
                                            {
                                                if (A0 != 0 && data != null && data.Length > 0)
                                                {
                                                    task.ModifySizeConf_Plat(A1, A0, data);
                                                }
                                            }

                                            // For HOCHIKI_LC only the first payload byte is passed
                                            // to the size adjustment.
                                            if (dev.DevType == ZBUS.DEVICES.HOCHIKI_LC && A1 == 0x02 &&
                                                A0 != 0 && data != null && data.Length > 0)
                                            {
                                                task.ModifySizeConf_LC(A0, data[0]);
                                            }
                                            // For UNITEST_LC the whole payload is passed.
                                            if (dev.DevType == ZBUS.DEVICES.UNITEST_LC && A1 == 0x02 &&
                                                A0 != 0 && data != null && data.Length > 0)
                                            {
                                                task.ModifySizeConf_UNITEST_LC(A0, data);
                                            }
                                            // For the three FEM types only page A1 2, A0 1 changes
                                            // the size. Progress is then reset, not just updated,
                                            // after the adjustment.
                                            if ((dev.DevType == ZBUS.DEVICES.FEM_FOAM || dev.DevType == ZBUS.DEVICES.FEM_GAS || dev.DevType == ZBUS.DEVICES.FEM_WATER) &&
                                                A1 == 0x02 && A0 == 0x01 &&
                                                data != null && data.Length > 0)
                                            {
                                                task.ModifySizeConf_MAPT(data);

                                                MPB = new ModifiProgressBar(task.Command, task.TimeDo, task.TimeAll, GetString.GetTextForProgressLabel(4, task),
                                                                                              task.GetDevCount(), task.CurrentDeviceInList, dev, task.startTime);
                                                MPB.CurrentAnswer = task.GetOpisCommandNumberInList();
                                                uiContext.Post(new SendOrPostCallback(parent.ResetProgress), MPB);
                                            }
                                            break;
                                        }
                                    case ZBUS_NOTICES.STATE_J_CURRENT_PAGE:
                                        {
                                            // Only a payload of exactly two bytes is accepted.
                                            // BitConverter uses the machine's byte order: on a
                                            // little-endian machine {0x10, 0x02} gives 0x0210 =
                                            // 528, and values of 0x8000 or more become negative.
                                            if (data != null && data.Length == 0x02)
                                            {
                                                int kolPage = BitConverter.ToInt16(data, 0);
                                                PelreVikMain.AddUserLogEntry(String.Format("номер журнала {4} номер страницы журнала {0} 0x{1:x} byte 0- {2:x} 1-{3:x}",
                                                kolPage, kolPage, data[0], data[1], A1));
                                                // When A1 is not a journal type, no command state is
                                                // set at all and the command is left as it was.
                                                if (Enum.IsDefined(typeof(Type_Active_Jurnal), (int)A1))
                                                {
                                                    Type_Active_Jurnal typeJur;
                                                    typeJur = (Type_Active_Jurnal)A1;
                                                    if (GetString.isPoType(dev.DevType))
                                                    {
                                                        // The page count goes into the journal chosen above
                                                        // and marks it readable. Progress is then reset for
                                                        // the page reads that follow.
                                                        devJur.KolPage = kolPage;
                                                        devJur.Can_read = TypeReadJur.CanRead;
                                                        PelreVikMain.AddUserLogEntry(String.Format("  Число страниц в журнале  {0} =  {1} ( {5:x} )для {2} command StateOwn{3} task.stateOwn {4}",
                                                          typeJur, kolPage, StaticFunction.getAddressText(dev.FullAdress), task.GetStateOwn(), task.StatOwnbaseAction, devJur.KolPage));

                                                        MPB = new ModifiProgressBar(task.Command, task.TimeDo, task.TimeAll, GetString.GetTextForProgressLabel(3, task),
                                                        task.GetDevCount(), task.CurrentDeviceInList, dev, task.startTime);
                                                        uiContext.Post(new SendOrPostCallback(parent.ResetProgress), MPB);
                                                        task.SetStateOpisCommand(PH_DRV_STATE_CONF_SIZE.S_SUCCESS);

                                                    }
                                                    else
                                                        task.SetStateOpisCommand(PH_DRV_STATE_CONF_SIZE.S_FAULT);
                                                }
                                            }
                                            else
                                            {
                                                task.SetStateOpisCommand(PH_DRV_STATE_CONF_SIZE.S_FAULT);
                                                PelreVikMain.AddUserLogEntry(String.Format("Ошибка при чтении текущей позиции журнала"));
                                            }
                                            break;
                                        }
                                    // Journal page replies: types above 2 carry one row per reply,
                                    // and types 1 and 2 carry page data that replaces an existing
                                    // row.
                                    case ZBUS_NOTICES.STATE_J_VOLUME_PAGE:
                                        {
                                            if (AbortTaskFlag == true)
                                                break;
                                            if (!Enum.IsDefined(typeof(Type_Active_Jurnal), (int)A1))
                                                break;
                                            if (A1 > 2)
                                            {
                                                Type_Active_Jurnal typeJur;
                                                typeJur = (Type_Active_Jurnal)A1;
                                                // A row needs at least 0x12 payload bytes. Shorter
                                                // replies, or non-PO devices, fail the command. The
                                                // log compares the requested page bytes with the
                                                // first two bytes received.
                                                if (GetString.isPoType(dev.DevType) && data != null && data.Length >= 0x12)
                                                {
                                                    ActiveStateJurRow r = new ActiveStateJurRow(data);
                                                    MPB = new ModifiProgressBar(task.Command, task.TimeDo, task.TimeAll, GetString.GetTextForProgressLabel(4, task),
                                                   task.GetDevCount(), task.CurrentDeviceInList, dev, task.startTime);
                                                    uiContext.Post(new SendOrPostCallback(parent.UpdateProgress), MPB);
                                                    devJur.AddRow(r);
                                                    PelreVikMain.AddUserLogEntry(String.Format("  Прочитана страниц в журнале  {0} = запрошена {1} {3} получена {2} {4} для {5}",
                                                       typeJur, task.GetOpisCommandData(0), data[0], task.GetOpisCommandData(1), data[1], StaticFunction.getAddressText(dev.FullAdress)));
                                                    task.SetStateOpisCommand(PH_DRV_STATE_CONF_SIZE.S_SUCCESS);
                                                }
                                                else
                                                    task.SetStateOpisCommand(PH_DRV_STATE_CONF_SIZE.S_FAULT);
                                            }
                                            else
                                            {
                                                if (data == null)
                                                    break;                                                
                                                MPB = new ModifiProgressBar(task.Command, task.TimeDo, task.TimeAll, GetString.GetTextForProgressLabel(4, task),
                                                                  task.GetDevCount(), task.CurrentDeviceInList, dev, task.startTime);
                                                uiContext.Post(new SendOrPostCallback(parent.UpdateProgress), MPB);
                                                // An empty page ends the command with S_NOT_ instead
                                                // of success, so it is kept apart from a failed
                                                // read.
                                                if (!devJur.IsEmptyPageJurD(data))
                                                {
                                                    devJur.ChangeRow(data);
                                                    task.SetStateOpisCommand(PH_DRV_STATE_CONF_SIZE.S_SUCCESS);
                                                }
                                                else
                                                    task.SetStateOpisCommand(PH_DRV_STATE_CONF_SIZE.S_NOT_);
                                            }
                                            break;
                                        }
                                    case ZBUS_NOTICES.EVT_RESET:
                                        {
                                            // After a reset the device is put on the
                                            // initialization wait list. EVT_POWERUP_DONE or
                                            // EVT_CONFIG_MODE later removes it.
                                            DeviceInizializeWaitListAdd(dev.FullAdress, task);
                                            // When the device was waiting for this reset, both the
                                            // task's command timer and the device timer stop, and
                                            // the expected code is cleared.
                                            if (dev.Kod_received == ZBUS_NOTICES.EVT_RESET)
                                            {
                                                if (task.WaitReceivCommandTimer.Enabled)
                                                    task.WaitReceivCommandTimer.Stop();
                                                dev.WaitReceivTimer.Stop();
                                                dev.Kod_received = ZBUS_NOTICES.UNKNOWN;
                                            }
                                            dev.IsConfigMode = false;
                                            // The tree device may be a different object from dev.
                                            // It gets the same config-mode clearing and timer
                                            // stop.
                                            if (_device != null)
                                            {
                                                _device.IsConfigMode = false;
                                                if (_device.Kod_received == ZBUS_NOTICES.EVT_RESET)
                                                {
                                                    _device.WaitReceivTimer.Stop();
                                                    _device.Kod_received = ZBUS_NOTICES.UNKNOWN;
                                                    if (task.WaitReceivCommandTimer.Enabled)
                                                        task.WaitReceivCommandTimer.Stop();
                                                }
                                            }
                                            // For PO devices a reset cancels the pending parent
                                            // send of the received configuration.
                                            if (GetString.isPoType(dev.DevType))
                                                task.DoSendParendReceiveConfig = false;
                                            // A task waiting for a reset or for reset
                                            // initialization is moved to INITCOMPLETE. Other task
                                            // states are left as they are.
                                            if (task.StatOwnbaseAction == ZBUS_NOTICES_OWN.RESET_INIZIALISE ||
                                                task.StatOwnbaseAction == ZBUS_NOTICES_OWN.WAIT_AFTER_RESET_SEND)
                                                task.StatOwnbaseAction = ZBUS_NOTICES_OWN.INITCOMPLETE;
                                            break;
                                        }
                                    case ZBUS_NOTICES.EVT_POWERUP_DONE:
                                        {
                                            PelreVikMain.AddUserLogEntry("EVT_POWERUP_DONE1");
                                            // Power-up ends the wait started by EVT_RESET. The
                                            // command timer stops if a reset was expected, but
                                            // Kod_received is left set here.
                                            DeviceInizializeWaitListRemove(dev.FullAdress, task);
                                            if (dev.Kod_received == ZBUS_NOTICES.EVT_RESET && task.WaitReceivCommandTimer.Enabled)
                                                task.WaitReceivCommandTimer.Stop();
                                            if (dev.StatOwn == ZBUS_NOTICES_OWN.WAIT_AFTER_RESET_SEND)
                                                dev.StatOwn = ZBUS_NOTICES_OWN.INITCOMPLETE;
                                            break;
                                        }
                                    case ZBUS_NOTICES.EVT_CONFIG_MODE:
                                        {
                                            // Entering config mode also ends the wait. A device
                                            // still in WAIT_INIZIALISE moves to RESET_INIZIALISE.
                                            DeviceInizializeWaitListRemove(dev.FullAdress, task);
                                            if (dev.StatOwn == ZBUS_NOTICES_OWN.WAIT_INIZIALISE)
                                                dev.StatOwn = ZBUS_NOTICES_OWN.RESET_INIZIALISE;
                                            dev.IsConfigMode = true;
                                            PelreVikMain.AddUserLogEntry(String.Format("kod {3} {0:x} {1} IsConfigMode {2}", dev.FullAdress, dev.DevType, dev.IsConfigMode, kod));
                                            break;
                                        }
                                }

                                // Error notices were handled in the classification block. Skipping
                                // them here keeps them from completing the command and keeps
                                // CountError from resetting.
                                if (kod == ZBUS_NOTICES.ERR_CMD || kod == ZBUS_NOTICES.ERR_ADR)
                                { }
                                else
                                {
                                    if (task != null)
                                    {
                                        if (kod != ZBUS_NOTICES.ERR_CMD && kod != ZBUS_NOTICES.ERR_ADR)
                                            dev.CountError = 0;
                                        // The task gets the possibly rewritten kod, so a 0x8c
                                        // ERR_NOT_DO arrives as EVT_CONFIG_MODE.
                                        task.OpisCommandReceived(kod, A0, A1, data);
                                        
                                        PelreVikMain.AddUserLogEntry(String.Format("MessageProg-> от {3} {4:x}  DevCurrent.StatOwn {0}, DevCurrent.StatProg {1}, DevCurrent.StatDev {2}",
                                                                dev.StatOwn, dev.StatProg, dev.StatDev, dev.DevType, dev.FullAdress));
                                    }
                                }
                            }
                        }
                    }
             
                    // A notice from a tree device other than the task's device, or any tree device
                    // when there is no task, updates only that device's link and mode state.
                    if (inzInMT &&
                        _device != null)
                    {
                        if (inzInMT == true)
                            PelreVikMain.AddUserLogEntry(String.Format("Получили не от  от запрошенного адреса"));
                        {
                            switch (kod)
                            {
                                case ZBUS_NOTICES.MY_NOTICE_OFFLINE:
                                    {
                                        // The device is marked offline. NORM returns it to
                                        // NOT_DEFINED rather than online.
                                        _device.StatDev = StateDev.OFFLINE;
                                        PelreVikMain.AddUserLogEntry(String.Format("Потеря связи с {0} {1} ", _device.FullAdress, _device.DevType));
                                        break;
                                    }
                                case ZBUS_NOTICES.NORM:
                                    {
                                        _device.StatDev = StateDev.NOT_DEFINED;
                                        PelreVikMain.AddUserLogEntry(String.Format("Восстановление связи с {0} {1} ", _device.FullAdress, _device.DevType));
                                        break;
                                    }
                                case ZBUS_NOTICES.EVT_RESET:
                                    {
                                        // A reset of a device outside the task still adds it to
                                        // the wait list, and the task's config-mode record for
                                        // that address is cleared.
                                        DeviceInizializeWaitListAdd(_device.FullAdress, task);
                                        _device.StatDev = StateDev.NOT_DEFINED;
                                        _device.IsConfigMode = false;
                                        if (task != null)
                                            task.ChangeConfigMode(_device.FullAdress, false);
                                        PelreVikMain.AddUserLogEntry(String.Format("Сброс произведен с {0:x} {1} ", _device.FullAdress, _device.DevType));
                                        if (_device.Kod_received == ZBUS_NOTICES.EVT_RESET)
                                        {
                                            _device.WaitReceivTimer.Stop();
                                            _device.Kod_received = ZBUS_NOTICES.UNKNOWN;
                                        }
                                        break;
                                    }
                                case ZBUS_NOTICES.EVT_CONFIG_MODE:
                                    {
                                        PelreVikMain.AddUserLogEntry(String.Format("Переход в режим конфигурации {0} {1} ", _device.FullAdress, _device.DevType));
                                        // The device's own config-mode flag is set only when it
                                        // was waiting for this code. The task's record is updated
                                        // either way.
                                        if (_device.Kod_received == ZBUS_NOTICES.EVT_CONFIG_MODE)
                                        {
                                            _device.WaitReceivTimer.Stop();
                                            _device.Kod_received = ZBUS_NOTICES.UNKNOWN;
                                            _device.IsConfigMode = true;
                                        }
                                        if (task != null)
                                            task.ChangeConfigMode(_device.FullAdress, true);
                                        break;
                                    }
                            }
                            // The tree node is refreshed with the notice code. When there is no
                            // task, the lock and list references are passed as null.
                            if (uiContext != null)
                            {
                                ModifiTreeNod MTN5 = new ModifiTreeNod(true, (byte)kod, _device, task != null ? task.lockdevList : null, task != null ? task.GetRefToList() : null);
                                uiContext.Post(new SendOrPostCallback(parent.ModifiSelectNodeTree), MTN5);
                            }
                        }
                    }

                
            }
            catch (Exception e)
            {
                // Logged and swallowed, so a bad notice never stops the caller's receive loop.
                PelreVikMain.AddException(e);
            }

        }
    }

}
