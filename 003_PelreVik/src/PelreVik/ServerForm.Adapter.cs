/*
 * Maps device addresses between an adapter and the devices behind it, writes configuration pages
 * to an adapter, and sends bus commands that block until a matching notice arrives. Send is the
 * common path: it records the expected notice and address in shared fields, sends through _srv,
 * waits on _svcmre, and reads back the alertstatus flags and alertparams that other code fills in.
 * OnlyAdatterWriteConfig calls Send in a fixed order: identify the device, enter configuration
 * mode, erase, write each page, optionally read the pages back, then reset. While pages are
 * written, skipmessages stops Send from logging each command, and any messages held in
 * wait_out_message are written out afterwards.
 */
using System;
using System.Data;
using System.Text;
using System.Windows.Forms;
using System.Threading;

using ZBUSServer;
using ZBUS;
using OLCControls;
using System.Linq.Expressions;

namespace PelreVik
{
    public partial class ServerForm : BaseForm
    {
        
        /// <summary>
        /// Looks up a tree node for a device. If no match is found, the node passed in is returned
        /// unchanged, so callers can pass a default.
        /// </summary>
        TreeNode GetNodeFromAdress(ulong address, bool isadapter,ulong copy_address,TreeNode node)
        {
            TreeNode[] nodes=null;
            
            // When a device that is not the adapter sits behind an adapter (AdapterAddress > 0),
            // the node key is built from the adapter and copy addresses, and address is not used.
            if (((isadapter == false) && (AdapterAddress > 0)))
            {
                PelreVikMain.AddUserLogEntry(string.Format(" адаптер на верхнем уровне конфигурируем адрес {0}",AdapterAddress.ToString()+copy_address.ToString()));
                // The key joins the two decimal strings as text, not as numbers: AdapterAddress 5
                // and copy_address 12 give the key "512". Find searches all levels of the tree,
                // and only the first match is used.
                nodes = TargetNetworkTree.Nodes.Find(AdapterAddress.ToString()+copy_address.ToString(), true);
                if(((nodes!=null)&&(nodes.Length>0)))
                {
                    node = nodes[0];
                    PelreVikMain.AddUserLogEntry(string.Format(" адаптер на верхнем уровне конфигурируем node {0} {1} {2}" ,node.Text,node.Name,node.Checked));
                }
            }else
            {
                nodes = TargetNetworkTree.Nodes.Find(address.ToString(), true);
                if (nodes != null && nodes.Length > 0)
                {
                    node = nodes[0];
                }
            }
            return node;
        }
        /// <summary>
        /// Converts an address between the form seen through an adapter and the form used on the
        /// bus. down adds the adapter level and !down removes it. The adapter itself moves by one
        /// byte, and other devices get AdapterAddress added or their top byte removed. The old and
        /// new values are logged.
        /// </summary>
        ulong CorrAddresIfAdapterExist(ulong address,bool isadapter,bool down)
        {
            ulong old_address = address;
            // For the adapter, down shifts left by one byte and up shifts right by one byte: 0x05
            // becomes 0x0500 and 0x0500 becomes 0x05.
            if (isadapter==true)
            {
                if (down == true)
                {
                    address = (address << 8);
                }
                else
                {
                    address = (address >> 8);
                }
            }
            else
            {
                if (down == true)
                {
                    // The range tells how many bytes the address uses, and AdapterAddress is
                    // placed in the byte just above them. For example, with AdapterAddress 0x05,
                    // address 0x12 becomes 0x0512 and 0x1234 becomes 0x051234.
                    if (((address > 0) && (address < 0x100)))
                    {
                        address = address | (AdapterAddress << 8);                        
                    }else if (((address > 0x100) && (address < 0x10000)))
                    {
                        address = address | (AdapterAddress << 16);
                    }
                    else if (((address > 0x10000) && (address < 0x1000000)))
                    {
                        address = address | (AdapterAddress << 24);
                    }
                    else if (((address > 0x1000000) && (address < 0x100000000)))
                    {
                        address = address | (AdapterAddress << 32);                        
                    }else
                    {
                        address = address | (AdapterAddress << 40);
                    }


                }else
                {
                    // The reverse step keeps only the bytes below the highest used byte, dropping
                    // the adapter byte: 0x0512 becomes 0x12, 0x051234 becomes 0x1234, and a
                    // single-byte address becomes 0.
                    if (address > 0 && address < 0x100)
                    {
                        address = 0 ;
                    }
                    else if(address > 0x100 && address<0x10000)
                    {
                        address = address & 0xFF;
                    }
                    else if(address>0x10000 && address<0x1000000)
                    {
                        address = address & 0xffff;
                    }
                    else if(address>0x1000000 && address <0x100000000)
                    {
                        address = address & 0xffffff;
                    }
                    else if(address>0x100000000 && address < 0x10000000000)
                    {
                        address = address & 0xffffffff;
                    }else
                    {
                        address = address & 0xffffffffff;
                    }
                }
            }
            
            PelreVikMain.AddUserLogEntry(string.Format(" Пересчет адреса был {0} стал {1}",ZBUSBase.GetAddressString(old_address),ZBUSBase.GetAddressString(address)));
            return (address);
        }
        /// <summary>
        /// Writes the configuration of one adapter over the bus. isupAdapter selects the top-level
        /// adapter path, which enters configuration mode and resets the device itself. Otherwise
        /// the method waits for a flag set by other code. address is the bus address, and
        /// adresInTable is the key used to fetch the data and the devices row. Errors are shown to
        /// the user and, unless they choose to continue, raised as exceptions.
        /// </summary>
        void OnlyAdatterWriteConfig(bool isupAdapter, ulong address,ulong adresInTable)
        {
            int i = 0;
            int j = 0;
            PelreVikMain.AddUserLogEntry(string.Format("OnlyAdatterWriteConfig-> begin isupAdapter {0}  address {1} adresInTable {2}",isupAdapter ,ZBUSBase.GetAddressString(address),ZBUSBase.GetAddressString(adresInTable)));
                
            // pargs is indexed as volume, then page, then the page bytes. Null volumes and null
            // pages are skipped in every loop below.
            byte[][][] pargs = GetConfigData(adresInTable, isupAdapter);

            int pages = 0;


            _pf.LabelText = "Идентификация адаптера по адресу " + ZBUSBase.GetAddressString(address << 16) + "...";
            _pf.ResetProgress();

            // Identification: asks for the device type at address << 16 and waits for the
            // STATE_TYPE notice. The first byte of the reply is the device type code.
            byte[] data = Send(ABONENTS.ABONENT_ADDRESS, address << 16,
            COMMANDS.CONFIG_GET_TYPE, null, NOTICES.STATE_TYPE, address << 16);            

            // With no reply, the top-level adapter always stops with an exception. Other devices
            // let the user continue, in which case the type check is skipped.
            if (data == null || data.Length == 0)
            {
                if (isupAdapter)
                {
                    MessageBox.Show(
                        this, "Произошла ошибка при чтении типа устройства по адресу " + ZBUSBase.GetAddressString(address) + ".\r\n" +
                        "Проверьте соединение СОМ-порта",
                        "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error
                    );
                    throw new Exception("Ошибка при чтении типа устройства по адресу " + ZBUSBase.GetAddressString(address));
                }
                else if (MessageBox.Show(
                    this, "Произошла ошибка при чтении типа устройства по адресу " + ZBUSBase.GetAddressString(address) + ".\r\n" +
                    "Продолжить?",
                    "Подтверждение", MessageBoxButtons.YesNo, MessageBoxIcon.Question
                ) != DialogResult.Yes)
                {
                    throw new Exception("Ошибка при чтении типа устройства по адресу " + ZBUSBase.GetAddressString(address));
                }
            }
            else if (data[0] != (byte)DEVICES.MODBUS_ADAPTER_RW) // не адаптер
            {
                // Any reply whose type is not MODBUS_ADAPTER_RW stops the write. The detected type
                // is shown, logged and raised as an exception.
                DEVICES devType = DEVICES.UNKNOWN;
                try
                {
                    devType = (DEVICES)data[0];
                }
                catch (Exception ) { }
                string msg = "Тип устройства по адресу " + ZBUSBase.GetAddressString(address) + " указан неверно." +
                    "Обнаружено: " + ZBUSBase.GetTypeStringByCode(devType);
                MessageBox.Show(
                    this, msg, "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error
                );
                PelreVikMain.AddUserLogEntry(msg);
                throw new Exception(msg);
            }

            // Everything below, including erase, write, verification and reset, runs only when
            // doWriteAdapter is set. Otherwise the method only identifies the device.
            if (doWriteAdapter)
            {
                if (isupAdapter)
                {
                    _pf.LabelText = "Ожидание установки режима конфигурирования адаптера по адресу " + ZBUSBase.GetAddressString(address) + "...";
                    // The top-level adapter is switched into configuration mode here. If the reply
                    // carries BAD_COMMAND, the method returns and nothing is erased or written.
                    // Send has already asked the user about that flag and returned because they
                    // chose to continue.
                    Send(ABONENTS.ABONENT_ADDRESS, address << 16,
                    COMMANDS.CONFIG_SET_CONFIGURATION_MODE, null, NOTICES.EVENT_CONFIG_MODE_SET, address << 16);
                    if ((alertstatus & SERVER_STATUS.BAD_COMMAND) != 0)
                    {
                        return;
                    }
                }
                else
                {
                    // For other devices, the position of the row in srvdata.devices is used as the
                    // index into devicesConfigModeList. This loop polls every 50 ms with no time
                    // limit until other code sets that entry.
                    CfgDataSet.devicesRow drow = srvdata.devices.FindByaddress(adresInTable);
                    int ind = srvdata.devices.Rows.IndexOf(drow);
                                        
                    while (!(devicesConfigModeList[ind]))
                    {
                        Thread.Sleep(50);
                       
                    }
                    
                }


                _pf.LabelText = "Удаление конфигурационного файла адаптера по адресу " + ZBUSBase.GetAddressString(address) + "...";
                // Sending CONFIG_SET_CONFIGURATION_PAGE with no data and waiting for
                // EVENT_CONFIG_ERASED erases the stored configuration before any page is written.
                Send(ABONENTS.ABONENT_ADDRESS, address << 16,
                COMMANDS.CONFIG_SET_CONFIGURATION_PAGE, null, NOTICES.EVENT_CONFIG_ERASED, address << 16);

                _pf.LabelText = "Запись конфигурационного файла адаптера по адресу " + ZBUSBase.GetAddressString(address) + "...";
                // This check comes after the erase, so a device with no configuration data is left
                // erased.
                if (pargs == null)
                    return;

                // Counts the non-null pages so that the progress maximum and the time estimates
                // match the number of pages actually sent.
                for (int m = 0; m < pargs.Length; m++)
                {
                    if (pargs[m] != null)
                    {
                        for (int p = 0; p < pargs[m].Length; p++)
                        {
                            if (pargs[m][p] != null)
                                pages++;
                        }
                    }
                }

                
                _pf.ProgressMaximum = pages;
                // Suppresses the per-command log line in Send while pages are written. The page
                // loop logs its own entries instead.
                skipmessages = true;
                SafeAddEntry("Запись страницы ");
                DateTime before = DateTime.Now;
                _pf.SetElapsedTime(0); _pf.SetRemainingTime(0);
                for (int m = 0; m < pargs.Length; m++)
                {
                    if (pargs[m] != null)

                    {
                        for (int p = 0; p < pargs[m].Length; p++)
                        {
                            if (pargs[m][p] != null)
                            {
                                // Page address: the device address in the upper bytes, the volume
                                // number (from 1) in bits 8–15, and the page number (from 1) in
                                // bits 0–7. For address 0x05, volume index 0 and page index 2,
                                // this gives 0x050000 + 0x0100 + 3 = 0x050103.
                                ulong page = ((address << 16) + ((ulong)((m + 1) << 8))) + (ulong)(p + 1);
                                Send(ABONENTS.ABONENT_ADDRESS, page,
                                COMMANDS.CONFIG_SET_CONFIGURATION_PAGE, pargs[m][p], NOTICES.NO_NOTICES, 0);
                                // Pages are sent with NO_NOTICES, so Send does not wait. Pacing
                                // comes from _putdequeemptymre instead, which Send resets before
                                // each transmission, so each page waits for its own signal.
                                _putdequeemptymre.WaitOne();
                                _pf.UpdateProgress();
                                i++;
                                DateTime after = DateTime.Now;
                                TimeSpan dt = after.Subtract(before);
                                j = (int)dt.TotalSeconds;
                                _pf.SetElapsedTime(j);
                                // The figure is pages × elapsed seconds / pages done. For example,
                                // 40 pages with 10 s elapsed after 8 pages gives 50.
                                _pf.SetRemainingTime(pages * j / i);
                                SafeAddEntry("Запись страницы " + ZBUSBase.GetAddressString(page), -1);
                                PelreVikMain.AddUserLogEntry("Запись страницы ((OnlyAdatterWriteConfig))" + ZBUSBase.GetAddressString(page));
                                PelreVikMain.AddUserLogEntry("Запись страницы (OnlyAdatterWriteConfig) адрес " + ZBUSBase.GetAddressString(page) + " параметры " + StaticFunction.getDataText(pargs[m][p]));
                            }
                        }
                    }
                }

                // Optional read-back of every written page, in the same volume and page order and
                // with the same page addresses as the write.
                if (AutoVerificationCheckBox.Checked == true)
                {
                    i = 0;
                    before = DateTime.Now;
                    _pf.SetElapsedTime(0); _pf.SetRemainingTime(0);
                    _pf.LabelText = "Верификация конфигурационных данных адаптера по адресу " + ZBUSBase.GetAddressString(address) + "...";
                    _pf.ResetProgress();
                    SafeAddEntry("Чтение страницы ");
                    Thread.Sleep(50);

                    for (int m = 0; m < pargs.Length; m++)
                    {
                        if (pargs[m] != null)
                        {
                            for (int p = 0; p < pargs[m].Length; p++)
                            {
                                if (pargs[m][p] != null)
                                {
                                    ulong page = ((address << 16) + ((ulong)((m + 1) << 8))) + (ulong)(p + 1);
                                    // Each read waits for STATE_CONFIG_PAGE from the same page
                                    // address, and the reply bytes come back from Send as a copy.
                                    data = Send(ABONENTS.ABONENT_ADDRESS, page,
                                    COMMANDS.CONFIG_GET_CONFIGURATION_PAGE, null, NOTICES.STATE_CONFIG_PAGE, page);
                                    if (data == null)
                                    {
                                        SafeAddEntry("Чтение страницы при верификации " + ZBUSBase.GetAddressString(page) + " выполнено с ошибкой (нет ответа)", -1);

                                        if (MessageBox.Show(
                                            this, "Произошла ошибка при чтении конфигурационного файла адаптера по адресу " + ZBUSBase.GetAddressString(address) + ".\r\n" +
                                            "Продолжить?",
                                            "Подтверждение", MessageBoxButtons.YesNo, MessageBoxIcon.Question
                                        ) != DialogResult.Yes)
                                        {
                                            throw new Exception("Ошибка чтения конфигурационного файла адаптера е по адресу " + ZBUSBase.GetAddressString(address));
                                        }
                                    }
                                    else
                                    {
                                        // The written and read bytes are compared as hyphenated
                                        // hex strings. A difference in length or in any byte
                                        // counts as a failure, and the user chooses whether to go
                                        // on.
                                        String wr = BitConverter.ToString(pargs[m][p]);
                                        String rd = BitConverter.ToString(data);
                                        if (wr != rd)
                                        {
                                            SafeAddEntry("Чтение страницы " + ZBUSBase.GetAddressString(page) + ", верификация не пройдена", -1);

                                            PelreVikMain.AddUserLogEntry("Чтение страницы (WriteConfig) адрес " + ZBUSBase.GetAddressString(page) + " Получено " + rd + "  Ожидалось: " + wr);


                                            MessageBox.Show(
                                                this, "Верификация по адресу " + ZBUSBase.GetAddressString(address) + " не пройдена.\r\n" +
                                                "Сбой пакета в томе " + (m + 1).ToString() + ", страница " + (p + 1).ToString() + ".\r\n" +
                                                "Ожидалось:\t" + wr + "\r\n" +
                                                "Получено:\t" + rd
                                            );
                                            if (MessageBox.Show(
                                                this, "Произошла ошибка верификации по адресу " + ZBUSBase.GetAddressString(address) + ".\r\n" +
                                                "Продолжить?",
                                                "Подтверждение", MessageBoxButtons.YesNo, MessageBoxIcon.Question
                                            ) != DialogResult.Yes)
                                            {
                                                throw new Exception("Ошибка верификации");
                                            }

                                        }
                                        else
                                        {
                                            SafeAddEntry("Чтение страницы " + ZBUSBase.GetAddressString(page), -1);
                                            PelreVikMain.AddUserLogEntry("Чтение страницы ((WriteConfig))" + ZBUSBase.GetAddressString(page));
                                            PelreVikMain.AddUserLogEntry("Чтение страницы (WriteConfig) адрес " + ZBUSBase.GetAddressString(page) + " параметры " + StaticFunction.getDataText(pargs[m][p]));

                                        }

                                    }

                                    _pf.UpdateProgress();
                                    i++;
                                    DateTime after = DateTime.Now;
                                    TimeSpan dt = after.Subtract(before);
                                    j = (int)dt.TotalSeconds;
                                    _pf.SetElapsedTime(j);
                                    // The progress maximum is not reset before the read-back, and
                                    // the estimate again uses the page count from the write pass.
                                    _pf.SetRemainingTime(pages * j / i);

                                }
                            }
                        }
                    }
                }



                // Restores Send's normal logging. The elapsed and remaining times are cleared.
                skipmessages = false;
                _pf.SetElapsedTime(0);
                _pf.SetRemainingTime(0);
                // Messages collected in wait_out_message are moved to the log under lockQ, the
                // same lock that guards the queue elsewhere.
                lock (lockQ)
                {
                    while (wait_out_message.Count > 0)
                    {
                        String s = wait_out_message.Dequeue();
                        SafeAddEntry(s);
                    }
                }

                // Only the top-level adapter is reset after writing. The method then waits for
                // EVENT_RESET and pauses another second before returning.
                if (isupAdapter)
                {
                    _pf.LabelText = "Выполняется сброс адреса " + ZBUSBase.GetAddressString(address) + "...";
                    Send(ABONENTS.ABONENT_ADDRESS, address << 16,
                        COMMANDS.RESET_FULL, null, NOTICES.EVENT_RESET, address << 16);
                    Thread.Sleep(1000);
                    
                }
            }
        }
        /// <summary>
        /// Sends one command and, unless alertevent is NO_NOTICES, blocks until _svcmre is
        /// signalled. It then handles status flags raised by the reply and returns a copy of the
        /// notice parameters. It returns null when _srv is null, when no notice is awaited, or when
        /// the notice carried no parameters.
        /// </summary>
        byte[] Send(ZBUS.ABONENTS ab, ulong adr, ZBUS.COMMANDS cmd, byte[] data, ZBUS.NOTICES alertevent, ulong alertadr)
        {
            // ожидание ответа готовится до отправки: ответ может прийти раньше, чем закончится запись в журнал
            alertevt = alertevent;
            this.alertadr = alertadr;
            _svcmre.Reset();
            _putdequeemptymre.Reset();
            // Clearing alertstatus before sending means flags left over from an earlier call are
            // not applied to this reply.
            alertstatus = 0;
            // lockSrv ensures that only one thread at a time calls _srv.Send.
            lock (lockSrv)
            {
                if (_srv != null)
                {
                    _srv.Send((byte)ab, adr, (byte)cmd, data);
                }
            }
            if (_srv != null)
            {
                if (!skipmessages)
                {
                    string s = "Прошла команда ";
                    s += "\"" + ZBUS.ZBUSBase.GetCommandStringByCode(cmd) + "\"";
                    s += ab == ABONENTS.ABONENT_ADDRESS ? " в адрес " : " в зону ";
                    // An address command logs the full address. A zone command logs only bits
                    // 16–23 of adr, so 0x030000 is logged as zone 3.
                    s += ab == ABONENTS.ABONENT_ADDRESS ? ZBUSBase.GetAddressString(adr) : ((adr & 0xFF0000) >> 16).ToString();
                    // Parameters of USER_LOGIN are not logged, because they hold the password
                    // bytes.
                    if (data != null && cmd != COMMANDS.USER_LOGIN)
                    {
                        s += string.Format(" параметры ({0})", ZBUS.StaticFunction.getDataText(data));
                    }
                    SafeAddEntry(s);
                    PelreVikMain.AddUserLogEntry("Send->" + s);
                }

                if (alertevent != ZBUS.NOTICES.NO_NOTICES)
                {
                    // The wait has no timeout. It depends on other code setting _svcmre after it
                    // has filled alertstatus and alertparams.
                    _svcmre.WaitOne();
                    // The flags are checked one after another. A "No" answer throws the matching
                    // exception. A "Yes" answer moves on to the next flag, so one reply can raise
                    // several prompts.
                    if (((ZBUSServer.SERVER_STATUS)alertstatus & ZBUSServer.SERVER_STATUS.CONNECTION_LOST) != 0)
                    {
                        if (MessageBox.Show(
                            this, "Получено сообщение о потере связи.\r\nПродолжить?",
                            "Подтверждение", MessageBoxButtons.YesNo, MessageBoxIcon.Question
                        ) != DialogResult.Yes)
                        {
                            throw new ZBUSConnectionLostException("Потеря связи");
                        }
                    }
                    if (((ZBUSServer.SERVER_STATUS)alertstatus & ZBUSServer.SERVER_STATUS.BAD_ARGUMENT) != 0)
                    {
                        if (MessageBox.Show(
                            this, "Получено сообщение \"Неверный адрес\".\r\nПродолжить?",
                            "Подтверждение", MessageBoxButtons.YesNo, MessageBoxIcon.Question
                        ) != DialogResult.Yes)
                        {
                            throw new ZBUSBadArgumentException("Неверный адрес");
                        }
                    }
                    if (((ZBUSServer.SERVER_STATUS)alertstatus & ZBUSServer.SERVER_STATUS.BAD_COMMAND) != 0)
                    {
                        // BAD_COMMAND in reply to USER_LOGOUT is passed over without a prompt or
                        // an exception.
                        if (cmd != COMMANDS.USER_LOGOUT && MessageBox.Show(
                            this, "Получено сообщение \"Неверная команда\".\r\nПродолжить?",
                            "Подтверждение", MessageBoxButtons.YesNo, MessageBoxIcon.Question
                        ) != DialogResult.Yes)
                        {
                            throw new ZBUSBadArgumentException("Неверная команда");
                        }
                    }
                    if (((ZBUSServer.SERVER_STATUS)alertstatus & ZBUSServer.SERVER_STATUS.ERROR_AUTHORIZE) != 0)
                    {
                        // While ignore is set, an authorization error raises no prompt or
                        // exception. ignore is cleared after the first such reply.
                        if (!ignore && MessageBox.Show(
                            this, "Получено сообщение \"Ошибка авторизации\".\r\nПродолжить?",
                            "Подтверждение", MessageBoxButtons.YesNo, MessageBoxIcon.Question
                        ) != DialogResult.Yes)
                        {
                            throw new ZBUSBadLoginException("Ошибка авторизации");
                        }
                        ignore = false;
                    }
                    if (((ZBUSServer.SERVER_STATUS)alertstatus & ZBUSServer.SERVER_STATUS.ERROR_CONFIGURATION_MODE) != 0)
                    {
                        if (MessageBox.Show(
                            this, "Получено сообщение \"Неверный режим\".\r\nПродолжить?",
                            "Подтверждение", MessageBoxButtons.YesNo, MessageBoxIcon.Question
                        ) != DialogResult.Yes)
                        {
                            throw new ZBUSBadModeException("Неверный режим");
                        }
                    }
                    // On PERMISSION_DENIED, the method logs in to the device and then repeats the
                    // original command.
                    if (((ZBUSServer.SERVER_STATUS)alertstatus & ZBUSServer.SERVER_STATUS.ERROR_PERMISSION_DENIED) != 0)
                    {
                        byte[] login = null;
                        if (UsePasswordCheckBox.Checked)
                        {
                            // A password shorter than 6 characters stops at once. Otherwise the
                            // text is converted from UTF-16 to code page 1251 bytes for the login
                            // command.
                            if (PwdTextBox.Text.Length < 6)
                            {
                                throw new ZBUSBadLoginException("Недостаточно прав");
                            }
                            login = System.Text.Encoding.Convert(System.Text.Encoding.Unicode, System.Text.Encoding.GetEncoding(1251), System.Text.Encoding.Unicode.GetBytes(PwdTextBox.Text));
                        }
                        else if (MessageBox.Show(
                            this,
                            "Недостаточно прав для выполнения операции.\r\n" +
                            "Возможно, вы не авторизованы на приборе.\r\n" +
                            "Авторизоваться сейчас?",
                            "Ошибка",
                            MessageBoxButtons.YesNo,
                            MessageBoxIcon.Question
                        ) == DialogResult.Yes)
                        {
                            login = SafeGetLogin();
                        }
                        else
                        {
                            throw new ZBUSBadLoginException("Недостаточно прав");
                        }

                        if (login == null)
                        {
                            throw new ZBUSBadLoginException("Недостаточно прав");
                        }

                        ulong addr = adr;
                        // The login goes to the top-level address, the highest non-zero byte of
                        // adr. For example, 0x050103 shifts down to 0x05, and the login is sent to
                        // 0x050000.
                        while (addr > 0xFF)
                        {
                            addr = addr >> 8;
                        }
                        Send(ABONENTS.ABONENT_ADDRESS, addr << 16,
                        COMMANDS.USER_LOGIN, login, NOTICES.EVENT_USER_LOGIN, addr << 16);
                        // The retry passes through the same checks, so another PERMISSION_DENIED
                        // starts another login and another retry.
                        return Send(ab, adr, cmd, data, alertevent, alertadr);
                    }

                    byte[] consdata = null;
                    // alertparams is copied under lockAlertParam, so the array returned to the
                    // caller is not changed by later notices.
                    lock (lockAlertParam)
                    {
                        if (alertparams != null && alertparams.Length > 0)
                        {
                            consdata = new byte[alertparams.Length];
                            Array.Copy(alertparams, 0, consdata, 0, alertparams.Length);
                        }
                    }
                    return consdata;
                }
                else
                {
                    // With NO_NOTICES, the call does not wait, and there is no reply data to
                    // return.
                    return null;
                }
            }
            // Reached only when _srv is null, after the lock has been released.
            return null;
        }
        
    }
}
