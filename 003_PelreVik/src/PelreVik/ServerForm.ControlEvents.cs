using System;
using System.Diagnostics;
using System.Threading;
using System.IO;
using System.Text;
using System.Net.Sockets;
using System.Windows.Forms;
using System.Collections.Generic;

using ZBUS;

namespace PelreVik
{
    public partial class ServerForm : BaseForm
    {
        #region Работа с журналом
        private void JurnalReadStart_Click(object sender, EventArgs e)
        {
            bool srvStartOK = false;
            SetEnabledButton(2, (false));
            SetEnabledButton(1, (true));
            _pf = new ProgressForm(this);
            _pf.Text = @"Чтение журналов - связь через COM" + Convert.ToString(_port) + @" ...";
            _pf.Owner = this;
            _pf.StopClicked += new EventHandler(On_StopClicked);
            _pf.konf_do = 10;
            if (this.TargetNetworkTree.Nodes == null || this.TargetNetworkTree.Nodes.Count == 0)
            {
                MessageBox.Show(this, "Нет данных о центральном устройстве", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else
            {
                PelreVikMain.AddUserLogEntry(string.Format(@" Состояние потока {0}", _srvThread.ThreadState));
                if (srvThread_canStart)
                {
                    _srvThread = new Thread(new ThreadStart(SrvJurnalThread));
                    _srvThread.Name = "OLIMPCFG_JURNAL_THREAD";
                    srvStartOK = true;
                    srvThread_canStart = false;
                    _pf.Show();
                    _srvThread.Start();     // окно прогресса уже показано: поток пишет в него через его поток
                    PelreVikMain.AddUserLogEntry("ServerForm: запущен поток чтения журналов");
                }
            }
            if (!srvStartOK)
            {
                SetEnabledButton(2, true);
                SetEnabledButton(1, true);
            }
        }
        private void SaveLogButton_Click(object sender, EventArgs e)
        {
            string filename = MainForm.GetTargetFileNameFromUser(@"log");
            if (filename == null) return;
            Stream st = File.Open(filename, FileMode.Create, FileAccess.Write, FileShare.Write);
            StreamWriter sw = new StreamWriter(st, Encoding.Unicode);
            for (int i = 0; i < logListBox.Items.Count; i++)
            {
                string s = (String)logListBox.Items[i];
                sw.WriteLine(s);
            }
            sw.Close();
            st.Close();
            PelreVikMain.AddUserLogEntry("ServerForm: сохранен журнал событий");
        }
#endregion
        #region Общие элементы управления
        private void On_StopClicked(object sender, EventArgs e)
        {
            RunThreadAbort();
        }
        private void UserExitButton_Click(object sender, EventArgs e)
        {
            if (srvThread_canStart)
            {
                _pf = new ProgressForm(this);
                _pf.Text = @"Основной прибор - связь через COM" + Convert.ToString(_port) + @" ...";
                _pf.Owner = this;
                srvThread_canStart = false;
                _pf.StopClicked += new EventHandler(On_StopClicked);
                _srvThread = new Thread(new ThreadStart(SrvLogOutUserThread));
                _srvThread.Name = "OLIMPCFG_SERVER_THREAD";
                _pf.Shown += delegate { _srvThread.Start(); };     // поток пишет в окно прогресса, когда оно уже показано
                _pf.ShowDialog();
                UpdateData();
                inst_pswd = "";
                admin_pswd = "";
            }
            PelreVikMain.AddUserLogEntry("ServerForm: завершение авторизации пользователя");
        }
        private void TasksToolStripButton_Click(object sender, EventArgs e)
        {
            ToolStripButton btn = (ToolStripButton)sender;
            foreach (ToolStripButton b in TasksToolStrip.Items)
            {
                if (b == btn)
                    b.Checked = true;
                else
                    b.Checked = false;
            }
            if (btn.Name == @"HWToolStripButton")
            {
                this.TargetNetworkTreeLabel.Text = "Отметьте галочкой устройства для перезаписи конфигурации.\nЗачеркните устройства для удаления из конфигурации системы (правая кнопка мыши).";
                TargetNetworkTree.Visible = true;
                if (srvdata.devices.Rows.Count == 0)
                {
                    SetEnabledButton(1, false);
                    this.ResDevCheckBox.Visible = false;
                    this.ResDevComboBox.Visible = false;
                }
                else
                {
                    SetOptionForReserveDevice();
                    SetEnabledButton(1, true);
                }
                UsersSplitContainer.Visible = false;
                UsersSourceComboBox.Visible = false;
                UsersSourceLabel.Visible = false;
                UserExitButton.Enabled = false;
                UsersSplitContainer.Dock = DockStyle.None;
                TargetNetworkTree.Dock = DockStyle.Fill;
                PelreVikMain.AddUserLogEntry("ServerForm: переход в режим конфигурирования оборудования");
                return;
            }
            if (btn.Name == @"UsersToolStripButton")
            {
                this.TargetNetworkTreeLabel.Text = @"Состав пользователей.";
                TargetNetworkTree.Visible = false;
                UsersSplitContainer.Visible = true;
                UsersSourceComboBox.Visible = true;
                UsersSourceLabel.Visible = true;
                this.ResDevCheckBox.Visible = false;
                this.ResDevComboBox.Visible = false;
                TargetNetworkTree.Dock = DockStyle.None;
                UsersSplitContainer.Dock = DockStyle.Fill;
                if (UsersSourceComboBox.Items.Count == 0)
                    return;
                string current = (string)UsersSourceComboBox.Items[UsersSourceComboBox.SelectedIndex];
                string[] parts = current.Split(" ".ToCharArray());
                if (2 == parts.Length)
                {
                    if (parts[0] == "Зевс-ЦБ")
                    {
                        UploadProjectBtn.Enabled = true;
                        LoadedUsersTreeView.Visible = true;
                        KLOLoadedUsersTreeView.Visible = false;
                    }
                    else
                    {
                        UploadProjectBtn.Enabled = false;
                        LoadedUsersTreeView.Visible = false;
                        KLOLoadedUsersTreeView.Visible = true;
                    }
                }
                if (UsersSourceComboBox.Items.Count > 0)
                    UserExitButton.Enabled = true;
                else
                    UserExitButton.Enabled = false;
                if (srvThread_canStart)
                {
                    if (2 == parts.Length)
                    {
                        if (parts[0] == "Зевс-ЦБ")
                        {
                            foreach (TreeNode ret in LoadedUsersTreeView.Nodes)
                            {
                                ret.BackColor = System.Drawing.Color.FromArgb(254, 180, 180);
                            }
                        }
                        else
                        {
                            foreach (TreeNode ret in KLOLoadedUsersTreeView.Nodes)
                            {
                                ret.BackColor = System.Drawing.Color.FromArgb(254, 180, 180);
                            }
                        }
                    }
                    _pf = new ProgressForm(this);
                    _pf.Text = @"Основной прибор - связь через COM" + Convert.ToString(_port) + @" ...";
                    _pf.Owner = this;
                    srvThread_canStart = false;
                    _pf.StopClicked += new EventHandler(On_StopClicked);
                    _srvThread = new Thread(new ThreadStart(SrvGetUserThread));
                    _srvThread.Name = "OLIMPCFG_SERVER_THREAD";
                    _pf.Shown += delegate { _srvThread.Start(); };     // поток пишет в окно прогресса, когда оно уже показано
                    _pf.ShowDialog();
                    inst_pswd = "";
                    admin_pswd = "";
                    foreach (TreeNode ret in RealUsersTreeView.Nodes)
                    {
                        if (ret.Text.Length > 0)
                        {
                            if (ret.Text.Length >= 11 && ret.Text.Substring(0, 11).ToLower() == "инсталлятор")
                                inst_pswd = ret.Name;
                            if (ret.Text.Length >= 13 && ret.Text.Substring(0, 13).ToLower() == "администратор")
                                admin_pswd = ret.Name;
                        }
                    }
                }
                PelreVikMain.AddUserLogEntry("ServerForm: переход в режим конфигурирования пользователей");
            }
        }
        #endregion
        #region Работа с пользователями
        private void UsePasswordCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            PwdTextBox.Enabled = UsePasswordCheckBox.Checked;
            if (UsePasswordCheckBox.Checked)
                PelreVikMain.AddUserLogEntry("ServerForm: включена привязка к паролю");
            else
                PelreVikMain.AddUserLogEntry("ServerForm: выключена привязка к паролю");
        }
        /// <summary>
        /// Обработчик двойного клика на дереве пользователей
        /// </summary>
        private void RealUsersTreeView_DoubleClick(object sender, EventArgs e)
        {
            if (srvThread_canStart)
            {
                if (LoadedUsersTreeView.Visible)
                {
                    foreach (TreeNode ret in LoadedUsersTreeView.Nodes)
                    {
                        ret.BackColor = System.Drawing.Color.FromArgb(254, 180, 180);
                    }
                }
                if (KLOLoadedUsersTreeView.Visible)
                {
                    foreach (TreeNode ret in KLOLoadedUsersTreeView.Nodes)
                    {
                        ret.BackColor = System.Drawing.Color.FromArgb(254, 180, 180);
                    }
                }
                _pf = new ProgressForm(this);
                _pf.Text = @"Основной прибор - связь через COM" + Convert.ToString(_port) + @" ...";
                _pf.Owner = this;
                srvThread_canStart = false;
                _pf.StopClicked += new EventHandler(On_StopClicked);
                _srvThread = new Thread(new ThreadStart(SrvGetUserThread));
                _srvThread.Name = "OLIMPCFG_SERVER_THREAD";
                _pf.Shown += delegate { _srvThread.Start(); };     // поток пишет в окно прогресса, когда оно уже показано
                _pf.ShowDialog();
            }
            PelreVikMain.AddUserLogEntry("ServerForm: запущено обновление списка пользователей");
        }
        private void RealUsersTreeView_MouseClick(object sender, MouseEventArgs e)
        {
            TreeNode selected_node = RealUsersTreeView.GetNodeAt(e.X, e.Y);
            if (selected_node != null)
            {
                RealUsersTreeView.SelectedNode = selected_node;
                PelreVikMain.AddUserLogEntry("ServerForm: выбрана ветка " + selected_node.Text);
            }
        }
        /// <summary>
        /// Обработчик команды 'удалить записи' для пользователя
        /// </summary>
        private void DeleteUserToolStripMenuItem_Click(object sender, EventArgs e)
        {
            PelreVikMain.AddUserLogEntry("ServerForm: команда удаления пользователя");
            TreeNode delete_user_node = RealUsersTreeView.SelectedNode;
            if (RealUsersTreeView.SelectedNode == null)
            {
                PelreVikMain.AddUserLogEntry("ServerForm: не задан удаляемый пользователь");
                return;
            }
            while (delete_user_node.Level > 0)
                delete_user_node = delete_user_node.Parent;
            String del_usr = delete_user_node.Text.Substring(0, delete_user_node.Text.IndexOf(":"));
            if ((del_usr == "Инсталлятор") || (del_usr == "Администратор"))
            {
                PelreVikMain.AddUserLogEntry("ServerForm: попытка удалить пользователя " + del_usr);
                MessageBox.Show(this, @"Невозможно удалить пользователя " + del_usr, @"Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            if (MessageBox.Show(this, @"Вы действительно хотите удалить пользователя " + del_usr + @"?", @"Подтверждение",
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                TreeNode[] n = LoadedUsersTreeView.Nodes.Find(delete_user_node.Name, true);
                if ((n != null) && (n.Length == 1))
                {
                    n[0].BackColor = System.Drawing.Color.FromArgb(254, 180, 180);
                }
                if (srvThread_canStart)
                {
                    _pf = new ProgressForm(this);
                    _pf.Text = @"Основной прибор - связь через COM" + Convert.ToString(_port) + @" ...";
                    _pf.Owner = this;
                    _pf.StopClicked += new EventHandler(On_StopClicked);
                    srvThread_canStart = false;
                    _srvThread = new Thread(new ThreadStart(SrvUserDeleteThread));
                    _srvThread.Name = "OLIMPCFG_SERVER_THREAD";
                    _pf.Shown += delegate { _srvThread.Start(); };     // поток пишет в окно прогресса, когда оно уже показано
                    _pf.ShowDialog();
                }
                PelreVikMain.AddUserLogEntry("ServerForm: удален пользователь " + del_usr);
            }
            else
            {
                PelreVikMain.AddUserLogEntry("ServerForm: отказ от удаления пользователя " + del_usr);
            }
        }
        private void UsersSourceComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            string current = (string)UsersSourceComboBox.Items[UsersSourceComboBox.SelectedIndex];
            string[] parts = current.Split(" ".ToCharArray());
            if (2 == parts.Length)
            {
                if (parts[0] == "Зевс-ЦБ")
                {
                    UploadProjectBtn.Enabled = true;
                    LoadedUsersTreeView.Visible = true;
                    KLOLoadedUsersTreeView.Visible = false;
                }
                else
                {
                    try
                    {
                        UploadProjectBtn.Enabled = false;
                        LoadedUsersTreeView.Visible = false;
                        this.KLOLoadedUsersTreeView.Nodes.Clear();
                        List<int> list;
                        TreeNode tn;
                        List<int> newtag;
                        foreach (TreeNode node in this.LoadedUsersTreeView.Nodes)
                        {
                            list = (List<int>)node.Tag;
                            if (list.Contains(UsersSourceComboBox.SelectedIndex))
                            {
                                tn = (TreeNode)node.Clone();
                                newtag = new List<int>();
                                foreach (int i in list)
                                {
                                    newtag.Add(i);
                                }
                                tn.Tag = newtag;
                                tn.BackColor = System.Drawing.Color.FromArgb(254, 180, 180);
                                this.KLOLoadedUsersTreeView.Nodes.Add(tn);
                            }
                        }
                        KLOLoadedUsersTreeView.Visible = true;
                    }
                    catch (Exception exp)
                    {
                        PelreVikMain.AddException(exp);
                    }
                }
            }
            PelreVikMain.AddUserLogEntry("ServerForm: устройство " + current + " выбрано для считывания пользователей");
        }
        /// <summary>
        /// Обработчик команды 'обновить список' для пользователей
        /// </summary>
        private void UpdateListToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (srvThread_canStart)
            {
                if (LoadedUsersTreeView.Visible)
                {
                    foreach (TreeNode ret in LoadedUsersTreeView.Nodes)
                    {
                        ret.BackColor = System.Drawing.Color.FromArgb(254, 180, 180);
                    }
                }
                if (KLOLoadedUsersTreeView.Visible)
                {
                    foreach (TreeNode ret in KLOLoadedUsersTreeView.Nodes)
                    {
                        ret.BackColor = System.Drawing.Color.FromArgb(254, 180, 180);
                    }
                }
                _pf = new ProgressForm(this);
                _pf.Text = @"Основной прибор - связь через COM" + Convert.ToString(_port) + @" ...";
                _pf.Owner = this;
                srvThread_canStart = false;
                _pf.StopClicked += new EventHandler(On_StopClicked);
                _srvThread = new Thread(new ThreadStart(SrvGetUserThread));
                _srvThread.Name = "OLIMPCFG_SERVER_THREAD";
                _pf.Shown += delegate { _srvThread.Start(); };     // поток пишет в окно прогресса, когда оно уже показано
                _pf.ShowDialog();
            }
            PelreVikMain.AddUserLogEntry("ServerForm: обновление списка пользователей");
        }
        #endregion
        #region Работа с сервером ZBUS (обработчики собыий)
        
        private void _srv_SystemError(Object Sender, ZBUSServer.SystemErrorEventArgs evt)
        {
            try
            {
                uint err = evt.ErrorCode;
                if (err == 0)
                    return; // сервер ZBUS сообщает так о завершении запуска
                if (err != 0)
                {
                    SafeAddEntry("Сервер вернул ошибку с кодом " + err.ToString(), 0);
                    switch (err)
                    {
                        case 0x03:
                        case 0x05:
                        case 0x7B:
                        case 0x80:
                            MessageBox.Show(this, "Сервер не смог запуститься, потому что назначенный порт занят другим приложением.\r\n" + "Закройте окно сервера, и задайте другой порт подключения.\r\n");
                            break;
                        default:
                            MessageBox.Show(this, "Произошла ошибка в ключевом компоненте программы.\r\nРекомендуется закрыть окно соединения и открыть его вновь.\r\nПри повторении ошибки обратитесь к службу технической поддержки.");
                            break;
                    }
                }
                lock (lockSrv)
                {
                    TargetNetworkTree.Enabled = false;
                    logListBox.Enabled = false;
                    OpenProjectBtn.Enabled = false;
                    UploadProjectBtn.Enabled = false;
                    AutoVerificationCheckBox.Enabled = false;
                    JurnalReadStart.Enabled = false;
                    if (_srv != null)
                    {
                        _srv.NewAddress -= _srv_NewAddress;
                        _srv.NewMessage -= _srv_NewMessage;
                        _srv.OwnDeviceOffline -= _srv_OwnDeviceOffline;
                        _srv.OwnDeviceOnline -= _srv_OwnDeviceOnline;
                        _srv.PutDequeEmpty -= _srv_PutDequeEmpty;
                        _srv.SystemError -= _srv_SystemError;
                        _srv.Stop();
                        _srv = null;
                    }
                }

            }
            catch (Exception ex)
            {
                PelreVikMain.AddException(ex);
            }
        }
        private void _srv_PutDequeEmpty(object sender, EventArgs evt)
        {
            try
            {
                if (stop_user && (alertevt == 0))
                {
                    bool isLocked = false;
                    if (lost_address != null && lost_address.Count > 0)
                    {
                        StringBuilder sb = new StringBuilder("Получено сообщение о потере связи при изменении конфигурации устройства по адресaм : ");
                        try
                        {
                            Monitor.Enter(lost_address, ref isLocked);
                            for (int i = 0; i < lost_address.Count; i++)
                            {
                                sb.AppendFormat(" {0}, ", ZBUS.ZBUSBase.GetAddressString(lost_address[i]));
                            }
                        }

                        finally
                        {
                            if (isLocked) Monitor.Exit(lost_address);
                        }
                        sb.AppendFormat(".\r\nПродолжить?", new object[0]);
                        if (MessageBox.Show(this, sb.ToString(), "Подтверждение",
                                MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                        {
                            RunThreadAbort();
                        }
                        stop_user = false;
                        isLocked = false;
                        try
                        {
                            Monitor.Enter(lost_address, ref isLocked);
                            lost_address.Clear();
                        }

                        finally
                        {
                            if (isLocked) Monitor.Exit(lost_address);
                        }
                    }
                }
                _putdequeemptymre.Set();
            }
            catch (Exception ex)
            {
                PelreVikMain.AddException(ex);
            }
        }
        private void _srv_OwnDeviceOnline(object sender, ZBUSServer.OwnDeviceEventArgs evt)
        {
            SafeAddEntry("Сервер восстановил связь с адресом " + evt.OwnAdr.ToString(), 0);
        }
        private void _srv_OwnDeviceOffline(object sender, ZBUSServer.OwnDeviceEventArgs evt)
        {
            try
            {
                SafeAddEntry("Сервер потерял связь с адресом " + evt.OwnAdr.ToString(), 0);
                UInt64 adrbase = 0xFFFFFFFFFFFF0000;
                int skip_adr_bit = 0;
                if (AdapterAddress > 0)
                {
                    adrbase = 0xFFFFFFFFFF000000;
                    skip_adr_bit = 8;
                }
                if (alertevt != 0 && (long)(alertadr & adrbase) == (evt.OwnAdr << (16 + skip_adr_bit)))
                {
                    bool isLocked = false;
                    try
                    {
                        Monitor.Enter(lockAlertParam, ref isLocked);
                        alertparams = null;
                    }

                    finally
                    {
                        if (isLocked) Monitor.Exit(lockAlertParam);
                    }
                    _svcmre.Set();
                }
            }
            catch (Exception)
            {
            }
        }
        private void _srv_NewMessage(object sender, ZBUSServer.NewMessageEventArgs evt)
        {
            try
            {
                UInt64 fulladr = evt.Fulladr;
                byte code = evt.Code;
                Array data = evt.data;
                Console.WriteLine("Новое сообщение: fulladr = " + ZBUS.ZBUSBase.GetAddressString(fulladr) + "; code = 0x" + code.ToString("X") + "; data = " + BitConverter.ToString((byte[])data));
                if (code != 0xa2)
                {
                    string s = "Сообщение от адреса " + ZBUS.ZBUSBase.GetAddressString(fulladr) + ": " + ZBUSBase.GetNoticeStringByCode((NOTICES)code);
                    if ((data != null) && (data.Length > 0))
                    {
                        s += ". Параметры: ";
                        for (int i = 0; i < data.Length; i++)
                        {
                            s = s + "0x" + ((byte)data.GetValue(i)).ToString("X") + " ";
                        }
                    }
                    // данную обработку устраняем при обновлении полиса у резервного устройства
                    if (skipmessages == false)
                    {
                        SafeAddEntry(s, 0);
                        PelreVikMain.AddUserLogEntry("_srv_NewMessage->" + s);
                    }
                    else
                    {
                        if (code != 0xb2)
                        {
                            bool isLocked = false;
                            try
                            {
                                Monitor.Enter(lockQ, ref isLocked);
                                wait_out_message.Enqueue(s);
                            }
                            finally
                            {
                                if (isLocked) Monitor.Exit(lockQ);
                            }
                            PelreVikMain.AddUserLogEntry("_srv_NewMessage->" + s);
                        }
                    }
                }

                if ((code == 18) && (alertevt == 0))
                {
                    bool isLocked = false;
                    try
                    {
                        Monitor.Enter(lost_address, ref isLocked);
                        lost_address.Add(fulladr);
                    }

                    finally
                    {
                        if (isLocked) Monitor.Exit(lost_address);
                    }
                    stop_user = true;
                }
                UInt64 adrbase = 0xFFFFFFFFFFFF0000;
                UInt64 adrserial = 0x00FF0000;
                if (AdapterAddress > 0)
                {
                    adrbase = 0xFFFFFFFFFF000000;
                    adrserial = 0xFF000000;
                }
                if (code == 0xcc || code == 0xA8)
                {
                    try
                    {
                        UInt64 adr_find1 = fulladr;
                        if (AdapterAddress > 0)
                        {
                            bool rservernet = (AdapterAddress == fulladr);
                            adr_find1 = CorrAddresIfAdapterExist(fulladr, rservernet, false);
                        }
                        CfgDataSet.devicesRow res_find1 = srvdata.devices.FindByaddress(adr_find1 >> 16);

                        if (res_find1 == null) PelreVikMain.AddUserLogEntry(string.Format("не нашли  для {0} 0x{1:x} всего {2}", adr_find1 >> 16, adr_find1 >> 16, ZBUS.ZBUSBase.GetAddressString(adr_find1 >> 16)));
                        int indx_find = -1;
                        if (res_find1 != null)
                            indx_find = srvdata.devices.Rows.IndexOf(res_find1);

                        if (AdapterAddress > 0 && res_find1 != null && res_find1.address > 30 && res_find1.address < 256)
                        {
                            rsrv_devicesConfigMode = true;
                            PelreVikMain.AddUserLogEntry(string.Format(" установлен режима конфигурирования  для резервного устройства {0}", ZBUS.ZBUSBase.GetAddressString(res_find1.address)));

                        }
                        if (res_find1 != null)
                            PelreVikMain.AddUserLogEntry(string.Format("При  установки режима конфигурирования  для {0} индекс {1} всего {2}", ZBUS.ZBUSBase.GetAddressString(res_find1.address), srvdata.devices.Rows.IndexOf(res_find1), srvdata.devices.Rows.Count));


                        if (indx_find >= 0)
                        {
                            bool isLocked = false;
                            try
                            {
                                Monitor.Enter(devicesConfigModeList, ref isLocked);
                                devicesConfigModeList[indx_find] = true;
                            }
                            finally
                            {
                                if (isLocked) Monitor.Exit(devicesConfigModeList);
                            }
                        }
                        if (res_find1 != null)
                            PelreVikMain.AddUserLogEntry(string.Format(" Установлен режим конфигурирования  для {0} индекс {1} всего {2}", ZBUS.ZBUSBase.GetAddressString(res_find1.address), srvdata.devices.Rows.IndexOf(res_find1), srvdata.devices.Rows.Count));

                    }
                    catch (Exception exc)
                    {
                        PelreVikMain.AddException(exc);
                    }
                }

                try
                {

                    PelreVikMain.AddUserLogEntry(string.Format("_srv_Message->code {0:x} {1:x} {2}", code, fulladr, (fulladr / 0x100) % 0x100));
                    if (code == 0xB8 && ((fulladr / 0x100) % 0x100) == 3)
                    {
                        PelreVikMain.AddUserLogEntry(string.Format("_srv_Message->AddToLst for", new object[0]));
                        if ((byte[])data != null && ((byte[])data).Length > 0)
                        {

                            bool isLocked = false;
                            try
                            {
                                Monitor.Enter(getUsersServiceList, ref isLocked);
                                getUsersServiceList.Add((byte[])data);
                            }

                            finally
                            {

                                if (isLocked) Monitor.Exit(getUsersServiceList);
                            }
                            PelreVikMain.AddUserLogEntry(string.Format("_srv_Message->AddToLst after {0}", getUsersServiceList.Count));
                        }
                    }
                    else
                    {
                        if (alertevt != 0)
                        {
                            PelreVikMain.AddUserLogEntry(string.Format("_srv_Message-> ", alertevt));
                            if (alertevt == (NOTICES)code && alertadr == fulladr)
                            {
                                bool isLocked = false;
                                try
                                {
                                    Monitor.Enter(lockAlertParam, ref isLocked);
                                    alertparams = null;
                                    if ((byte[])data != null && ((byte[])data).Length > 0)
                                        alertparams = (byte[])data;
                                }

                                finally
                                {
                                    if (isLocked) Monitor.Exit(lockAlertParam);
                                }
                                _svcmre.Set();
                            }
                            else
                            {
                                if (code == 0x12 && ((alertadr & adrbase) == fulladr))
                                {
                                    PelreVikMain.AddUserLogEntry("NewMessage->1 for blok lockAlertParam");
                                    bool isLocked = false;
                                    try
                                    {
                                        Monitor.Enter(lockAlertParam, ref isLocked);
                                        alertparams = null;
                                    }

                                    finally
                                    {
                                        if (isLocked) Monitor.Exit(lockAlertParam);
                                    }
                                    PelreVikMain.AddUserLogEntry("NewMessage->1 after blok lockAlertParam");

                                    alertstatus |= SERVER_STATUS.CONNECTION_LOST;
                                    _svcmre.Set();
                                }
                                else
                                {
                                    if (code == 0xB8)
                                    {
                                        // здесь устройство одно а поиск вернул адрес (для резерва находит мастера)
                                        if ((alertadr == fulladr) || (alertadr == (fulladr & adrserial)))
                                        {
                                            bool isLocked = false;
                                            try
                                            {
                                                Monitor.Enter(lockAlertParam, ref isLocked);
                                                alertparams = null;
                                                if ((byte[])data != null && ((byte[])data).Length > 0)
                                                {
                                                    alertparams = new byte[((byte[])data).Length];
                                                    Array.Copy((Array)(byte[])data, 0, alertparams, 0, ((byte[])data).Length);
                                                }
                                            }

                                            finally
                                            {
                                                if (isLocked) Monitor.Exit(lockAlertParam);
                                            }
                                            _svcmre.Set();
                                        }
                                    }
                                    else
                                    {
                                        if (code == 0xA5)
                                        {
                                            PelreVikMain.AddUserLogEntry("NewMessage->3 for blok lockAlertParam");
                                            bool isLocked = false;
                                            try
                                            {
                                                Monitor.Enter(lockAlertParam, ref isLocked);
                                                alertparams = null;
                                            }

                                            finally
                                            {
                                                if (isLocked) Monitor.Exit(lockAlertParam);
                                            }
                                            PelreVikMain.AddUserLogEntry("NewMessage->3 after blok lockAlertParam");
                                            alertstatus |= SERVER_STATUS.BAD_ADDRESS;
                                            _svcmre.Set();
                                        }
                                        else
                                        {
                                            if (code == 0xA1)
                                            {
                                                bool isLocked = false;
                                                try
                                                {
                                                    Monitor.Enter(lockAlertParam, ref isLocked);
                                                    alertparams = null;
                                                }

                                                finally
                                                {
                                                    if (isLocked) Monitor.Exit(lockAlertParam);
                                                }
                                                alertstatus |= SERVER_STATUS.BAD_COMMAND;
                                                _svcmre.Set();
                                            }
                                            else
                                            {
                                                if (code == 0xA4)
                                                {
                                                    bool isLocked = false;
                                                    try
                                                    {
                                                        Monitor.Enter(lockAlertParam, ref isLocked);
                                                        alertparams = null;
                                                    }

                                                    finally
                                                    {
                                                        if (isLocked) Monitor.Exit(lockAlertParam);
                                                    }
                                                    alertstatus |= SERVER_STATUS.BAD_LOGIN;
                                                    _svcmre.Set();
                                                }
                                                else
                                                {
                                                    if (code == 0xA3)
                                                    {
                                                        bool isLocked = false;
                                                        try
                                                        {
                                                            Monitor.Enter(lockAlertParam, ref isLocked);
                                                            alertparams = null;
                                                        }

                                                        finally
                                                        {
                                                            if (isLocked) Monitor.Exit(lockAlertParam);
                                                        }
                                                        alertstatus |= SERVER_STATUS.BAD_MODE;
                                                        _svcmre.Set();
                                                    }
                                                    else
                                                    {
                                                        if (code == 0xA7)
                                                        {
                                                            bool isLocked = false;
                                                            try
                                                            {
                                                                Monitor.Enter(lockAlertParam, ref isLocked);
                                                                alertparams = null;
                                                            }

                                                            finally
                                                            {
                                                                if (isLocked) Monitor.Exit(lockAlertParam);
                                                            }
                                                            alertstatus |= (SERVER_STATUS)ZBUSServer.SERVER_STATUS.ERROR_PERMISSION_DENIED;
                                                            _svcmre.Set();
                                                        }
                                                        else
                                                        {
                                                            if (code == 0xA8)
                                                            {
                                                                bool isLocked = false;
                                                                try
                                                                {
                                                                    Monitor.Enter(lockAlertParam, ref isLocked);
                                                                    alertparams = null;
                                                                }

                                                                finally
                                                                {
                                                                    if (isLocked) Monitor.Exit(lockAlertParam);
                                                                }
                                                                alertstatus |= SERVER_STATUS.CONFIG_MODE_BEGIN;
                                                                _svcmre.Set();
                                                            }

                                                        }

                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                catch (Exception ex)
                {
                    PelreVikMain.AddException(ex);
                }
            }

            catch (Exception ex2)
            {
                PelreVikMain.AddException(ex2);
            }
        }
        private void _srv_NewAddress(object sender, ZBUSServer.NewAddressEventArgs evt)
        {
            try
            {
                SafeAddEntry("Найдено устройство \"" + ZBUSBase.GetTypeStringByCode((DEVICES)evt.TypeDev) +
                             "\" с собственным адресом " + evt.OwnAdr.ToString(), 0);
                TargetNetworkTree.Nodes.Add(evt.OwnAdr.ToString() + ": " +
                                            ZBUSBase.GetTypeStringByCode((DEVICES)evt.TypeDev));
            }
            catch (Exception ex)
            {
                PelreVikMain.AddException(ex);
            }
        }
        #endregion


    }
}
