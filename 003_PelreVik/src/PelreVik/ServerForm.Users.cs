/*
 * Writes user accounts to the single configured panel over the ZBUS link, deletes them from it,
 * and parses password lists read back from it. SrvUsersEditThread and SrvUserDeleteThread start
 * the same way. Under lockSrv they reset the device set, pick exactly one panel row from
 * srvdata.devices and register the adapter or panel address. They then check the reported device
 * type before sending user pages, and both call SrvGetUserThread in finally. _getUserServiceThread
 * drains getUsersServiceList and hands each packet to ParsePasswords, which updates the tree
 * through SafeUpdateUserNode. SrvThreadAbort sets the shared wait handles before it aborts the
 * worker threads.
 */
using System;
using System.Data;
using System.Drawing;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using System.Windows.Forms.VisualStyles;

using ZBUS;

using OLCControls;

namespace PelreVik
{
    public partial class ServerForm : BaseForm
    {
        #region Events

        /// <summary>
        /// Clicking ResDevCheckBox makes ResDevComboBox editable only while the box is checked.
        /// </summary>
        private void ResDevCheckBox_Click(object sender, EventArgs e)
        {
            ResDevComboBox.Enabled = ResDevCheckBox.Checked;
        }

        #endregion

        #region Private  methods

        #region SrvUsersEditThread

        /// <summary>
        /// Writes each user row of srvdata.users that is not already on the panel as two user
        /// pages. It asks the operator about forbidden passwords and about clashes with accounts
        /// listed in RealUsersTreeView. Any exception other than a thread abort is shown, logged
        /// and followed by a 5 s wait, and in every case the finally block calls SrvGetUserThread.
        /// </summary>
        private void SrvUsersEditThread()
        {
            try
            {
                // count holds the users actually written, not the rows visited; skipped and
                // already-present rows leave it unchanged, so it drives the progress and time
                // figures below.
                int count = 0;
                int elapsetime = 0;
                int allcount = 0;
                // удаляем все устройства из сети 
                lock (lockSrv)
                {
                    // The null check under lockSrv lets this step pass quietly when _srv is not
                    // set; the device set is then rebuilt below with a single address.
                    if (_srv != null)
                        _srv.RemoveDevice((byte)0);
                }
                _pf.SetStopEnable(true);
                _pf.ResetProgress();
                DateTime startdt = DateTime.Now;
                _pf.SetElapsedTime(0);
                _pf.SetRemainingTime(0);

                // Matches panels with an address from 1 to 255 and an empty level_id; exactly one
                // row must match, otherwise the thread throws and goes straight to the catch and
                // finally blocks.
                string filter = "(address < 256) AND (address > 0) AND (LEN(level_id) = 0) AND (type = '" + ZBUSBase.GetTypeStringByCode(DEVICES.ZEUS_PANEL) + "')";
                CfgDataSet.devicesRow[] rows = (CfgDataSet.devicesRow[])srvdata.devices.Select(filter);
                if (rows == null || rows.Length == 0)
                    throw (new Exception("Не найдены устройства для записи пользователей"));
                if (rows.Length > 1)
                    throw (new Exception("Найдено несколько устройств для записи пользователей"));


                // ищем адапетр напрямую подключеннный к ПЭВМ 


                stop_user = false;
                // lost_address is taken under its own lock before clearing, so this run starts
                // with an empty list even if another thread uses it.
                lock (lost_address)
                {
                    lost_address.Clear();
                }

                // добаляем устройство в сеть
                if (AdapterAddress > 0)
                {
                    // With a nonzero AdapterAddress the adapter is registered instead of the
                    // panel, and the panel is then reached through it by way of hsh_addr.
                    lock (lockSrv)
                    {
                        if (_srv != null)
                            _srv.AddDevice((byte)AdapterAddress);
                    }
                }
                else
                {
                    lock (lockSrv)
                    {
                        if (_srv != null)
                            _srv.AddDevice((byte)rows[0].address);
                    }
                }
                // образуем абсолютный адрес устройства
                ulong hsh_addr = ((ulong)AdapterAddress) << 8;
                // The absolute address puts AdapterAddress in the high byte and the panel address
                // in the low byte: adapter 2 and panel 5 give 0x205, and with AdapterAddress 0 it
                // is just the panel address.
                _pf.LabelText = "Проверка типа устройства по адресу " + ZBUSBase.GetAddressString(rows[0].address | hsh_addr) +
                     "...";
                // The absolute address is shifted left 16 bits for the abonent field, so 0x205
                // becomes 0x2050000. The reply is awaited as STATE_TYPE from the same address, and
                // its first byte is the device type code.
                byte[] data = Send(ABONENTS.ABONENT_ADDRESS, ((ulong)(rows[0].address | hsh_addr) << 16),
                    COMMANDS.CONFIG_GET_TYPE, null,
                   NOTICES.STATE_TYPE, ((ulong)(rows[0].address | hsh_addr) << 16)
                );
                // A null or empty reply lets the operator continue without the type check; only a
                // No answer ends the run with an exception.
                if (data == null || data.Length == 0)
                {
                    if (MessageBox.Show(this, "Произошла ошибка при чтении типа устройства по адресу " +
                     ZBUSBase.GetAddressString(rows[0].address | hsh_addr) + ".\r\nПродолжить?", "Подтверждение"
                     , MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                    {
                        throw (new Exception("Ошибка при чтении типа устройства по адресу " +
                         ZBUSBase.GetAddressString(rows[0].address | hsh_addr)));
                    }
                }
                else if (data[0] != (byte)ZBUSBase.GetCodeByTypeString(rows[0].type))
                {
                    // On a type mismatch the reported byte is turned into a DEVICES value only for
                    // the message text; the error is shown and the thread throws, so no users are
                    // written.
                    DEVICES dt = DEVICES.UNKNOWN;
                    try
                    {
                        dt = (DEVICES)data[0];
                    }
                    catch (Exception)
                    {
                    }
                    string str1 = "Тип устройства по адресу " + ZBUSBase.GetAddressString(rows[0].address | hsh_addr) +
                    " указан неверно." +
                     "Обнаружено: " + ZBUSBase.GetTypeStringByCode(dt);
                    MessageBox.Show(this, str1, "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    throw (new Exception(str1));
                }
                // проверка версий ЛС, запишут ли пользователей 
                string filterLC = "(type = '" +
                   ZBUSBase.GetTypeStringByCode(DEVICES.ZEUS_LC) + "')";
                // Each ZEUS_LC device is queried at its own address, without the adapter high
                // byte. Only a null reply matters here, and the operator then decides whether to
                // go on; a received reply is not examined.
                CfgDataSet.devicesRow[] rows_lc = (CfgDataSet.devicesRow[])srvdata.devices.Select(filterLC);
                foreach (CfgDataSet.devicesRow r in rows_lc)
                {
                    byte[] data_lc = Send(ABONENTS.ABONENT_ADDRESS, r.address << 16, COMMANDS.CONFIG_GET_TYPE, null,
                      NOTICES.STATE_TYPE, r.address << 16);


                    if (data_lc == null)
                        // не чего делать с КЛО нет связи

                        if (MessageBox.Show(this, "Нет связи с КЛО " + ZBUSBase.GetAddressString(r.address) +
                                 ". Продолжение конфигурирования может привести к неправильной работе прибора " +
                                     ZBUSBase.GetAddressString(rows[0].address | hsh_addr) + ".\r\n Все равно продолжить?", "Подтверждение"
                           , MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                        {
                            throw (new Exception("Ошибка при чтении типа устройства по адресу " +
                                 ZBUSBase.GetAddressString(rows[0].address | hsh_addr)));
                        }
                }

                // allcount counts every user row, including built-in and already-present ones, so
                // the progress maximum can be larger than the number of users written.
                allcount = srvdata.users.Rows.Count;
                PelreVikMain.AddUserLogEntry(String.Format("SrvUsersYhread - пишем страниц  {0} ", allcount));
                _pf.ProgressMaximum = allcount;
                foreach (CfgDataSet.usersRow row in srvdata.users)
                {
                    string s3 = "Запись пользователя \"" + row.ID + "\" (" + (count + 1).ToString() +
                     " / " + allcount.ToString() + ")";
                    _pf.LabelText = s3;
                    PelreVikMain.AddUserLogEntry(s3);

                    // Nodes in LoadedUsersTreeView are keyed by password. A row must match exactly
                    // one node, otherwise an exception with no message ends the whole run.
                    TreeNode[] nodes = LoadedUsersTreeView.Nodes.Find(row.password, true);
                    if (nodes == null || nodes.Length != 1)
                        throw (new Exception());
                    if (nodes[0].BackColor == Color.PaleGreen)
                    {
                        continue; // уже в панели
                    }
                    // Names are compared after Trim and ToLower, so a padded or capitalised
                    // built-in name is skipped as well.
                    if ((row.ID.Trim().ToLower() == "администратор") || (row.ID.Trim().ToLower() == "инсталлятор"))
                        continue; // это штатные учетные записи

                    else
                    {
                        // проверка на запрещенные пароли

                        if ((nodes[0].Name == admin_pswd) || (nodes[0].Name == inst_pswd))
                        {

                            // Passwords equal to admin_pswd or inst_pswd are never written. OK
                            // skips just this user, while Cancel leaves the loop, so no later
                            // users are written either.
                            if (MessageBox.Show(this, "Пароль для учетной записи '" + nodes[0].Text + "' недопустим." +
                            "\nПродолжить конфигурирование остальных пользователей ?", "Внимание !",
                               MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.Cancel)
                                break;
                            else
                            {
                                continue;
                            }
                        }

                        // same_name and no_overwrite are set only when the operator picks Cancel
                        // in the clash dialogs below; either one keeps this row from being
                        // written.
                        bool same_name = false;
                        bool no_overwrite = false;
                        // проверка на одну и ту же учетную запись с другими параметрами
                        foreach (TreeNode n in this.RealUsersTreeView.Nodes)
                        {
                            // Each RealUsersTreeView node keeps the password in Name and starts
                            // its text with the user name before the first colon, so parts[0] is
                            // the name compared with row.ID.
                            string[] parts = n.Text.Split(":".ToCharArray());
                            if (parts.Length > 0)
                            {
                                // Same password but another name: Cancel keeps the existing
                                // account and sets same_name, while OK stops the scan and the new
                                // pages are sent below. A match on both password and name needs no
                                // action.
                                if (n.Name == row.password)
                                {
                                    if (row.ID.Trim().ToLower() != parts[0].Trim().ToLower())
                                    {
                                        if (MessageBox.Show(this, "Пользователь '" + parts[0].Trim() + "' с паролем '" + n.Name + "'" +
                                        " уже существует в системе.\nЗаменить ?", "Внимание !",
                                           MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.Cancel)
                                        {
                                            same_name = true;
                                            break;
                                        }
                                        else
                                        {
                                            break;
                                        }
                                    }
                                }
                                else
                                {
                                    // Same name with a different password: Cancel sets
                                    // no_overwrite, while OK first removes the old account by its
                                    // password and then lets the new pages be sent.
                                    if (row.ID.Trim().ToLower() == parts[0].Trim().ToLower())
                                    {
                                        if (MessageBox.Show(this, "Пользователь с именем '" + parts[0].Trim() + "'" +
                                        ", но с другим паролем существует в системе." +
                                        "\nЗаменить все параметры учетной записи ?", "Внимание !",
                                           MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.Cancel)
                                        {
                                            no_overwrite = true;
                                            break;
                                        }
                                        else
                                        {
                                            // dialog result = ok 
                                            // удаляем указанную учетную запись
                                            bool repeat_delete = true;
                                            while (repeat_delete)
                                            {
                                                // The old password is converted to code page 1251
                                                // bytes, as every name and password sent in this
                                                // file is, and becomes the payload of page 3.
                                                byte[] delbuf = System.Text.UnicodeEncoding.Convert(
                                                    System.Text.UnicodeEncoding.Unicode,
                                                    System.Text.Encoding.GetEncoding(1251),
                                                    System.Text.UnicodeEncoding.Unicode.GetBytes(n.Name));

                                                // Page 3, at offset 256*3, carries a password to
                                                // delete and is sent with no notice awaited. The
                                                // code then waits for _putdequeemptymre to be
                                                // signalled and pauses 2 s before reading back.
                                                Send(ABONENTS.ABONENT_ADDRESS, ((ulong)(rows[0].address | hsh_addr) << 16) + (ulong)(256 * 3), COMMANDS.CONFIG_SET_USER_PAGE, delbuf, NOTICES.NO_NOTICES, 0);
                                                _putdequeemptymre.WaitOne();

                                                Thread.Sleep(2000);
                                                // Reading the user page with the old password as
                                                // payload checks the deletion. A non-empty reply
                                                // means the account still answers and the operator
                                                // may retry; a null or empty reply ends the loop.
                                                data = Send(ABONENTS.ABONENT_ADDRESS, (ulong)(rows[0].address | hsh_addr) << 16, COMMANDS.CONFIG_GET_USER_PAGE, delbuf,
                                                NOTICES.STATE_USER_PAGE, ((ulong)(rows[0].address | hsh_addr) << 16));

                                                if (data != null && data.Length > 0)
                                                {
                                                    if (MessageBox.Show(this, "Не удается изменить учетную запись пользователя '" + parts[0].Trim() + "'." +
                                                    "\nПовторить ?", "Предупреждение",
                                                       MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.Cancel)
                                                    {
                                                        // Cancel after a failed deletion sets no_overwrite,
                                                        // so the new pages for this row are not sent.
                                                        no_overwrite = true;
                                                        break;
                                                    }
                                                }
                                                else
                                                {
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        if (!same_name && !no_overwrite)
                        {
                            /////////////////////////////////////////
                            // в новой прошивке в случае совпадения имен пользователей осуществляется замена
                            // до изменения прошивки пользователи с одинаковыми именами с разными паролями при 
                            // заливке заменят друг друга, второй просто не добавится 
                            ////////////////////////////////////////////////////

                            byte[] buf = new byte[32];
                            // The first page is buf (32 bytes) and the second is zbuf (29 bytes).
                            // In buf the name starts at offset 0, the password at offset 14, the
                            // access code sits at offset 20, and group bytes start at offset 21.
                            byte[] zbuf = new byte[29];
                            byte[] tempbuf = UnicodeEncoding.Convert(UnicodeEncoding.Unicode,
                                System.Text.Encoding.GetEncoding(1251), UnicodeEncoding.Unicode.GetBytes(row.ID));
                            // Only as many bytes as the name has characters are copied. Code page
                            // 1251 gives one byte per character, so the counts agree, and the
                            // unused bytes stay zero.
                            Array.Copy(tempbuf, 0, buf, 0, row.ID.Length);
                            tempbuf = UnicodeEncoding.Convert(UnicodeEncoding.Unicode,
                            System.Text.Encoding.GetEncoding(1251), UnicodeEncoding.Unicode.GetBytes(row.password));
                            Array.Copy(tempbuf, 0, buf, 14, row.password.Length);

                            // Bit 7 of the access byte marks all_groups: access code 3 with
                            // all_groups set becomes 131.
                            buf[20] = (byte)(ZBUSBase.GetZeusUserCodeByString(row.access));
                            if (row.all_groups)
                                buf[20] += 128;
                            CfgDataSet.user_groupsRow[] groups_rows = row.Getuser_groupsRows();
                            // pbuf starts as buf and switches to zbuf when p reaches 32. Group
                            // bytes therefore fill offsets 21 to 31 of the first page (11 bytes)
                            // and then continue from offset 0 of the second. With 2-byte values,
                            // the sixth group starts at 31 and its second byte lands in zbuf[0].
                            // BitConverter gives the bytes in the machine's byte order.
                            byte[] pbuf = buf;
                            int p = 21;
                            foreach (CfgDataSet.user_groupsRow r in groups_rows)
                            {
                                byte[] b = BitConverter.GetBytes(r.group);
                                for (int t = 0; t < b.Length; t++)
                                {
                                    pbuf[p] = b[t];
                                    p++;
                                    if (p == 32)
                                    {
                                        pbuf = zbuf;
                                        p = 0;
                                    }
                                }
                            }

                            // Pages 1 and 2 go to offsets 256*1 and 256*2 of the panel address
                            // without notices. zbuf is sent even when it is all zero because the
                            // groups fit in buf.
                            Send(ABONENTS.ABONENT_ADDRESS, ((ulong)(rows[0].address | hsh_addr) << 16) + (ulong)(256 * 1), COMMANDS.CONFIG_SET_USER_PAGE, buf, NOTICES.NO_NOTICES, 0);
                            Send(ABONENTS.ABONENT_ADDRESS, ((ulong)(rows[0].address | hsh_addr) << 16) + (ulong)(256 * 2), COMMANDS.CONFIG_SET_USER_PAGE, zbuf, NOTICES.NO_NOTICES, 0);

                            // _putdequeemptymre must be signalled before this user is counted.
                            // SrvThreadAbort sets it, so an aborted run does not stay blocked
                            // here.
                            _putdequeemptymre.WaitOne();

                            _pf.UpdateProgress();
                            count++;
                            elapsetime = (int)DateTime.Now.Subtract(startdt).TotalSeconds;
                            _pf.SetElapsedTime(elapsetime);
                            // The value passed is allcount*elapsed/count, a projection over all
                            // rows: with allcount 10, count 2 and 30 s elapsed it is 150. count is
                            // at least 1 at this point, so the division is defined.
                            _pf.SetRemainingTime(((allcount) * elapsetime) / count);
                        }
                    }
                }
            }
            catch (ThreadAbortException)
            {
            }
            catch (Exception e)
            {
                // Any other error ends the run: the message is printed, shown and logged,
                // SetStopEnable(false) is called, and the thread waits 5 s before finally runs.
                Console.WriteLine(e.ToString());
                _pf.LabelText = e.Message;
                _pf.SetStopEnable(false);
                SafeAddEntry(e.Message, 0);
                PelreVikMain.AddUserLogEntry(e.Message);
                Thread.Sleep(5000);
            }
            finally
            {
                // SrvGetUserThread runs on every exit path, including a ThreadAbortException, an
                // early break and a normal finish.
                SrvGetUserThread();
            }
        }

        #endregion

        /// <summary>
        /// Deletes one account. It uses the same panel selection, addressing and type check as
        /// SrvUsersEditThread, then sends a single page-3 request carrying the password of the
        /// account selected in RealUsersTreeView. Unlike the edit path, it does not wait on
        /// _putdequeemptymre or read back to confirm.
        /// </summary>
        private void SrvUserDeleteThread()
        {
            try
            {
                // удаляем все устройства из сети 
                lock (lockSrv)
                {
                    if (_srv != null)
                        _srv.RemoveDevice((byte)0);
                }
                _pf.SetStopEnable(true);

                string filter = "(address < 256) AND (address > 0) AND (LEN(level_id) = 0) AND (type = '" + ZBUSBase.GetTypeStringByCode(DEVICES.ZEUS_PANEL) + "')";
                CfgDataSet.devicesRow[] rows = (CfgDataSet.devicesRow[])srvdata.devices.Select(filter);
                if (rows == null || rows.Length == 0)
                    throw (new Exception("Не найдены устройства для записи пользователей"));
                if (rows.Length > 1)
                    throw (new Exception("Найдено несколько устройств для записи пользователей"));
                // ищем адапетр напрямую подключеннный к ПЭВМ 

                if (AdapterAddress > 0)
                {
                    lock (lockSrv)
                    {
                        if (_srv != null)
                            _srv.AddDevice((byte)AdapterAddress);
                    }
                }
                else
                {
                    lock (lockSrv)
                    {
                        if (_srv != null)
                            _srv.AddDevice((byte)rows[0].address);
                    }
                }
                // образуем абсолютный адрес устройства
                ulong hsh_addr = ((ulong)AdapterAddress) << 8;
                // This label shows only the panel address, while the query and error texts use the
                // absolute address that includes the adapter byte.
                _pf.LabelText = "Проверка типа устройства по адресу " + ZBUSBase.GetAddressString(rows[0].address) +
                     "...";
                byte[] data = Send(ABONENTS.ABONENT_ADDRESS, ((ulong)(rows[0].address | hsh_addr) << 16),
                    COMMANDS.CONFIG_GET_TYPE, null,
                   NOTICES.STATE_TYPE, ((ulong)(rows[0].address | hsh_addr) << 16));
                if (data == null || data.Length == 0)
                {
                    if (MessageBox.Show(this, "Произошла ошибка при чтении типа устройства по адресу " +
                    ZBUSBase.GetAddressString(rows[0].address | hsh_addr) + ".\r\nПродолжить?", "Подтверждение"
                    , MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                    {
                        throw (new Exception("Ошибка при чтении типа устройства по адресу " + ZBUSBase.GetAddressString(rows[0].address | hsh_addr)));
                    }
                }
                else if (data[0] != (byte)ZBUSBase.GetCodeByTypeString(rows[0].type))
                {
                    DEVICES dt = DEVICES.UNKNOWN;
                    try
                    {
                        dt = (DEVICES)data[0];
                    }
                    catch (Exception)
                    {
                    }
                    string str1 = "Тип устройства по адресу " + ZBUSBase.GetAddressString(rows[0].address | hsh_addr) +
                    " указан неверно." +
                     "Обнаружено: " + ZBUSBase.GetTypeStringByCode(dt);
                    MessageBox.Show(this, str1, "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    throw (new Exception(str1));
                }
                // ищем учетную запись пользователя, которого нужно удалить
                string user_password_for_delete;
                // The selected node may be a child node; climbing to Level 0 reaches the account
                // node, whose Name holds the password. With no selection the Level access throws,
                // and the catch block reports it.
                TreeNode node_for_user_delete = SafeGetRealUsersSelectedNode();
                for (; ; )
                {
                    if (node_for_user_delete.Level == 0)
                        break;
                    node_for_user_delete = node_for_user_delete.Parent;
                }
                user_password_for_delete = node_for_user_delete.Name;
                // отправляем учетную запись
                byte[] u_delete_buf = System.Text.UnicodeEncoding.Convert(
                       System.Text.UnicodeEncoding.Unicode,
                       System.Text.Encoding.GetEncoding(1251),
                       System.Text.UnicodeEncoding.Unicode.GetBytes(user_password_for_delete));

                // This is the same page-3 delete request as in the edit path, sent with
                // NO_NOTICES, so no reply is awaited.
                Send(ABONENTS.ABONENT_ADDRESS, ((ulong)(rows[0].address | hsh_addr) << 16) + (ulong)(256 * 3), COMMANDS.CONFIG_SET_USER_PAGE, u_delete_buf, NOTICES.NO_NOTICES, 0);
            }
            catch (ThreadAbortException)
            {
            }
            catch (Exception e)
            {
                Console.WriteLine(e.ToString());
                _pf.LabelText = e.Message;
                _pf.SetStopEnable(false);
                SafeAddEntry(e.Message, 0);
                PelreVikMain.AddUserLogEntry(e.Message);
                Thread.Sleep(5000);
            }
            finally
            {
                SrvGetUserThread();
            }
        }

        /// <summary>
        /// Sets _svcmre, _putdequeemptymre and _pausemre first, so threads waiting on them are
        /// released, then aborts _srvThread and rsrv_srvthread if they are alive.
        /// srvThread_canStart is reset only when _srvThread was alive. Exceptions are ignored, and
        /// the entry is logged either way.
        /// </summary>
        private void SrvThreadAbort()
        {
            try
            {
                if (_svcmre != null)
                    _svcmre.Set();
                if (_putdequeemptymre != null)
                    _putdequeemptymre.Set();
                if (_pausemre != null)
                    _pausemre.Set();
                if (_srvThread != null && _srvThread.IsAlive)
                {
                    Thread thr = this._srvThread;
                    thr.Abort();
                    srvThread_canStart = true;
                }
                if (rsrv_srvthread != null && rsrv_srvthread.IsAlive)
                {
                    rsrv_srvthread.Abort();
                }
            }
            catch (Exception)
            {
            }
            SafeAddEntry("Процесс прерван", 0);
        }

        /// <summary>
        /// Consumer loop for getUsersServiceList. Each pass takes the oldest packet (index 0) under
        /// the list's lock, parses it after the lock is released, and sleeps 100 ms. It ends once
        /// getUserDoStop is true, for example after ParsePasswords reports the end marker, and then
        /// sets _svcmre.
        /// </summary>
        private void _getUserServiceThread()
        {

            Console.WriteLine("Разбор: Вход в поток разбора");
            Console.WriteLine("Разбор: Новый проход потока разбора");
            byte[] data = null;
            do
            {
                // Only the removal from the list is done under the lock, so parsing a packet does
                // not block other code that locks getUsersServiceList.
                lock (getUsersServiceList)
                {
                    Console.WriteLine("Разбор: Список заблокирован");
                    if (getUsersServiceList.Count > 0)
                    {
                        data = getUsersServiceList[0];
                        getUsersServiceList.RemoveAt(0);
                        Console.WriteLine("Разбор: В потоке выбран очередной пакет");
                    }
                    else
                        data = null;
                }
                if (data != null)
                {
                    Console.WriteLine("Разбор: Есть данные для разбора");
                    PelreVikMain.AddUserLogEntry(String.Format("Разбор:  данных для разбора"));
                    if (ParsePasswords(data) == false)
                    {
                        Console.WriteLine("Разбор: В потоке разбора обнаружен признак конца потока");
                        PelreVikMain.AddUserLogEntry(String.Format("Разбор: В потоке разбора обнаружен признак конца потока"));
                        getUserDoStop = true;
                    }
                }
                if (!getUserDoStop) Thread.Sleep(100);
            }
            while (!getUserDoStop);
            Console.WriteLine("Разбор: Выход из внешнего цикла");
            PelreVikMain.AddUserLogEntry(String.Format("Разбор: Выход из внешнего цикла"));
            _svcmre.Set();
            Console.WriteLine("Разбор: Поток разбора завершен");
            PelreVikMain.AddUserLogEntry(String.Format("Разбор: Поток разбора завершен"));
        }
        /// Разбор результата - пароли Первой страницы пользователя

        private bool ParsePasswords(byte[] data)
        {

            // Reads fixed 6-byte passwords in code page 1251 and passes each one to
            // SafeUpdateUserNode. A zero byte marks the end of the whole stream and returns false;
            // reaching the end of data returns true, so the next packet is parsed. For example, 12
            // non-zero bytes give two passwords and true, while 8 give one password and the last 2
            // bytes go unused.
            int index = 0;
            int do_count = 0;
            byte[] pwdbuf = new byte[6];
            string password;
            for (; ; )
            {
                if (index == data.Length)
                    return true;
                if (data[index] == (byte)0x00)
                {
                    return false;
                }
                pwdbuf[do_count++] = data[index++];

                // Every sixth byte, counted from the start of the packet, completes a password,
                // and do_count then restarts at 0 for the next one.
                if (index % 6 == 0)
                {
                    if (index != 0)
                    {
                        do_count = 0;
                        password = System.Text.Encoding.GetEncoding(1251).GetString(pwdbuf);
                        SafeUpdateUserNode(password, null, null, null, false);
                    }
                }
            }

        }

        // **************** служебные функции ********************//


        // отладочная печать DataSet 
        private void PrintDataSet(DataSet ds, string name)
        {
            // Debug output: prints each table, row state and column value of the DataSet to the
            // console under the given name.
            if (ds == null)
            {
                Console.WriteLine("-------" + name + ": no data---------");
                return;
            }
            else
            {
                Console.WriteLine("-------" + name + "----------------");
            }

            foreach (DataTable table in ds.Tables)
            {
                Console.WriteLine("table \"" + table.TableName + "\":");
                for (int t = 0; t < table.Rows.Count; t++)
                {
                    DataRow row = table.Rows[t];
                    Console.WriteLine("--row " + t.ToString() + ": " + row.RowState.ToString());
                    foreach (DataColumn column in table.Columns)
                    {
                        // Deleted rows expose only their Original version, and reading Current on
                        // them throws, so the version is picked by row state.
                        if (row.RowState == DataRowState.Deleted)
                        {
                            Console.WriteLine("----" +
                            column.ColumnName + "=" + row[column.ColumnName, DataRowVersion.Original] + "; ");
                        }
                        else
                        {
                            Console.WriteLine("----" +
                            column.ColumnName + "=" + row[column.ColumnName, DataRowVersion.Current] + "; ");
                        }
                    }
                }
            }
            Console.WriteLine("--------------------------------------------");
        }
        /// управление прибором, поток для аварийного прерывания действий с прибором 
        /// в конфигураторе ручная передача страниц имеет приоритет над конфигурированием

        private void RunThreadAbort()
        {
            // SrvThreadAbort runs on a new thread, so the caller returns at once while the events
            // are set and the threads aborted. The log entry may be written before that work has
            // finished.
            try
            {
                Thread sendabort = new Thread(new ThreadStart(SrvThreadAbort));
                sendabort.Start();
                PelreVikMain.AddUserLogEntry(String.Format("ServerForm: процесс прерван"));
            }
            catch (Exception)
            {
            }

        }//RunThreadAbort()
        #region Signal control

        /// <summary>
        /// Bit is expected to be 0 to 7. SETBIT on 0x01 with bit 3 gives 0x09, and CLEARBIT on 0x09
        /// with bit 0 gives 0x08.
        /// </summary>
        private void SETBIT(ref byte Byte, byte Bit)
        {
            Byte = (byte)(Byte | ((byte)(1 << Bit)));
        }

        private void CLEARBIT(ref byte Byte, byte Bit)
        {
            Byte = (byte)(Byte & ~((byte)(1 << Bit)));
        }

        private bool TESTBIT(byte Byte, byte Bit)
        {
            // TESTBIT on 0x08 returns true for bit 3 and false for bit 2.
            if ((Byte & (1 << Bit)) != 0)
                return true;
            else
                return false;
        }

        #endregion

        private void WaitTimer_Tick(object sender, EventArgs e)
        {
        }

        private void MainSplitContainer_SplitterMoved(object sender, SplitterEventArgs e)
        {
        }
        #endregion
        private delegate byte[] bytearrdelegate();
        private delegate void intboolparamedelegate(int param1, bool param2);
        private delegate int intreturndelegate();
        private delegate void string2ushortarrstringbool(string param1, string param2, ushort[] param3, string param4, bool param5);
        private delegate void stringintparamdelegate(string param1, int param2);
        private delegate void stringparamdelegate(string param);
        private delegate string stringreturndelegate();
        private delegate TreeNode treenodevoiddelegate();
        private delegate void voidparamdelegate();
    }

}
