using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Windows.Forms;
using PelreVik.Common_forms;
using ZBUS;

namespace PelreVik
{
    /// <summary>
    /// Главное окно программы: MDI-контейнер окон устройств, проекты (файлы CfgDataSet),
    /// соединения с приборами и общие функции окон устройств.
    /// </summary>
    public partial class MainForm : Form
    {
        /// <summary>Активные окна устройств верхнего уровня (их функции вызывают окна подчиненных устройств)</summary>
        public static PHNetForm PHWindow;
        public static CentralBlockForm CBWindow;
        public static PR19.ZeusKloForm KloWindow;

        // проекты: данные и файл окна устройства верхнего уровня
        private readonly Dictionary<Form, CfgDataSet> projects = new Dictionary<Form, CfgDataSet>();
        private readonly Dictionary<Form, string> files = new Dictionary<Form, string>();

        // таблицы настроек устройств: устройство без строки в своей таблице не настроено
        private static readonly Dictionary<DEVICES, string> settingsTables = new Dictionary<DEVICES, string>
        {
            { DEVICES.FEM_GAS, "ph_mapt" }, { DEVICES.FEM_WATER, "ph_mapt" }, { DEVICES.FEM_FOAM, "ph_mapt" }, { DEVICES.FEM_STORY, "ph_mapt" },
            { DEVICES.HOCHIKI_LC, "ph_lc" }, { DEVICES.PH_INPUT, "ph_amin" }, { DEVICES.PH_OUTPUT_VOLTAGE, "ph_amout" }, { DEVICES.PH_OUTPUT_RELAY, "ph_amout" },
            { DEVICES.PH_ROUTER, "ph_concentrator" }, { DEVICES.PH_E_ROUTER, "ph_concentrator" },
            { DEVICES.PUMP_STATION_3, "ph_buns" }, { DEVICES.PUMP_STATION_6, "ph_buns" }, { DEVICES.REMOTE_TABLE, "vt_pair" }
        };

        public MainForm()
        {
            InitializeComponent();
            PelreVikMain.AddUserLogEntry("MainForm: запуск программы");
        }

        #region Меню

        private void NewPHToolStripMenuItem_Click(object sender, EventArgs e)
        {
            NewProject(DEVICES.PH_PANEL);
        }

        private void NewZeusToolStripMenuItem_Click(object sender, EventArgs e)
        {
            NewProject(DEVICES.ZEUS_PANEL);
        }

        private void NewModBusToolStripMenuItem_Click(object sender, EventArgs e)
        {
            NewProject(DEVICES.MODBUS_ADAPTER_RW);
        }

        private void NewDeviceToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DeviceSelectionForm dsf = new DeviceSelectionForm();
            if (dsf.ShowDialog(this) == DialogResult.OK && dsf.SelectedDevice != null)
            {
                foreach (DEVICES dev in dsf.SelectedDevice)
                {
                    NewProject(dev);
                }
            }
        }

        private void NewProject(DEVICES devtype)
        {
            PelreVikMain.AddUserLogEntry("MainForm: создание устройства " + ZBUSBase.GetTypeStringByCode(devtype));
            CfgDataSet data;
            Form frm = ZBUSDevice.CreateDevice(true, devtype, this, 1, GetLastNumPr(false, devtype), out data);
            if (frm != null)
            {
                projects[frm] = data;
                frm.Show();
            }
        }

        private void OpenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string file = GetSourceFileNameFromUser();
            if (file != null)
                OpenProject(file);
        }

        /// <summary>Открывает проект из файла в окне его устройства верхнего уровня</summary>
        private void OpenProject(string file)
        {
            CfgDataSet loaded = new CfgDataSet();
            DataRow[] roots = null;
            try
            {
                loaded.ReadXml(file);
                // корневой адаптер ModBus есть только в modbus_adapter; служебная строка devices адреса 0 - не прибор
                roots = loaded.modbus_adapter.Select("address > 0 AND address < 256");
                if (roots.Length == 0)
                    roots = loaded.devices.Select("address > 0 AND address < 256", "address ASC");
            }
            catch (Exception ex)
            {
                PelreVikMain.AddException(ex);
            }
            if (roots == null || roots.Length == 0)
            {
                MessageBox.Show(this, "Не удалось распознать структуру файла.\r\nФайл поврежден или не является файлом \"Олимп-конфигуратор\".",
                                "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            DataRow root = roots[0];
            CfgDataSet data;
            Form frm = ZBUSDevice.CreateDevice(true, ZBUSBase.GetCodeByTypeString((string)root["type"]), this, (ulong)root["address"],
                                               root.Table.Columns.Contains("NumPR") && !root.IsNull("NumPR") ? (uint)root["NumPR"] : 0, out data);
            if (frm == null)
                return;
            data.Merge(loaded);
            data.AcceptChanges();
            projects[frm] = data;
            files[frm] = file;
            System.Reflection.PropertyInfo target = frm.GetType().GetProperty("TargetFile");
            if (target != null)
                target.SetValue(frm, file, null);
            PelreVikMain.AddUserLogEntry("MainForm: открыт файл " + file);
            frm.Show();
        }

        private void SaveToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (ActiveMdiChild == null || !projects.ContainsKey(ActiveMdiChild))
            {
                MessageBox.Show(this, "Выберите окно устройства верхнего уровня (проекта)", "Сохранение", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            SaveProject(ActiveMdiChild, sender == SaveAsToolStripMenuItem);
        }

        /// <summary>Сохраняет проект окна frm в его файл (или в файл, выбранный пользователем)</summary>
        private bool SaveProject(Form frm, bool askName)
        {
            // окно заменяет свои данные копией после правки подчиненного устройства: сохраняются текущие
            CfgDataSet data = projects[frm] = (CfgDataSet)frm.GetType().GetProperty("DeviceData").GetValue(frm, null);
            string file;
            if (askName || !files.TryGetValue(frm, out file))
                file = GetTargetFileNameFromUser("xml");
            if (file == null)
                return false;
            try
            {
                AddVersionString(data, data);
                CorrectTCPOrNOTTCPSelecttedType(data);
                data.AcceptChanges();
                CorrectModBusInfo(0, data);
                data.AcceptChanges();
                data.WriteXml(file);
                files[frm] = file;
                frm.Text = frm.Text.TrimEnd('*');
                PelreVikMain.AddUserLogEntry("MainForm: проект сохранен в файл " + file);
                return true;
            }
            catch (Exception ex)
            {
                PelreVikMain.AddException(ex);
                MessageBox.Show(this, "Не удается сохранить данные конфигурации в файл.\nВозможно доступ на запись в указанный каталог запрещен.",
                                "Внимание", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }

        private void ExitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void ServerToolStripMenuItem_Click(object sender, EventArgs e)
        {
            int port = AskPort("Активное соединение");
            if (port <= 0)
                return;
            ServerForm srv = new ServerForm(port);
            srv.RsrvPortList.AddRange(Helper.GetAvailableComPorts());
            srv.Show(this);
        }

        private void ReadWriteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            new ReadWriteForm(0).Show(this);    // соединение (COM, TCP, UDP) задается в окне: SelectComAndAdressForm
        }

        private void UserPropToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DataProperties dp = new ConfigXML().ReadDataConfig() ?? new DataProperties();
            new FormUserProp(dp).ShowDialog(this);
        }

        private void KCHUToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                ShowKCHUConfig();
            }
            catch (Exception ex)
            {
                PelreVikMain.AddException(ex);
                MessageBox.Show(this, "Окно настройки КЧУ недоступно: " + ex.Message, "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        // окно WPF: типы WPF загружаются только здесь
        private void ShowKCHUConfig()
        {
            KCHUConfigForm kf = new KCHUConfigForm();
            kf.SetContent(new Fenralin.KAUConfig.Controls.MainControl());
            kf.Show(this);
        }

        /// <summary>Номер COM-порта, введенный пользователем; 0 - отказ</summary>
        private int AskPort(string title)
        {
            using (Form f = new Form())
            {
                NumericUpDown num = new NumericUpDown { Minimum = 1, Maximum = 255, Value = 1, Left = 120, Top = 12, Width = 60 };
                Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Left = 20, Top = 45 };
                Button cancel = new Button { Text = "Отмена", DialogResult = DialogResult.Cancel, Left = 105, Top = 45 };
                f.Controls.AddRange(new Control[] { new Label { Text = "Номер COM-порта:", Left = 10, Top = 15, Width = 110 }, num, ok, cancel });
                f.Text = title;
                f.FormBorderStyle = FormBorderStyle.FixedDialog;
                f.StartPosition = FormStartPosition.CenterParent;
                f.ClientSize = new System.Drawing.Size(200, 80);
                f.AcceptButton = ok;
                f.CancelButton = cancel;
                return f.ShowDialog(this) == DialogResult.OK ? (int)num.Value : 0;
            }
        }

        /// <summary>Закрытие окна устройства: несохраненный проект (заголовок с "*") можно сохранить, место окна освобождается</summary>
        public void MainForm_ChildFormClosing(object sender, FormClosingEventArgs e)
        {
            Form frm = (Form)sender;
            if (!e.Cancel && projects.ContainsKey(frm) && frm.Text.EndsWith("*"))
            {
                DialogResult res = MessageBox.Show(this, "Сохранить изменения проекта \"" + frm.Text.TrimEnd('*') + "\"?", "Закрытие",
                                                   MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                e.Cancel = res == DialogResult.Cancel || (res == DialogResult.Yes && !SaveProject(frm, false));
            }
            if (e.Cancel)
                return;
            if (sender == PHWindow) PHWindow = null;
            if (sender == CBWindow) CBWindow = null;
            if (sender == KloWindow) KloWindow = null;
            projects.Remove(frm);
            files.Remove(frm);
        }

        private void MainForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            Properties.Settings.Default.Save();
            PelreVikMain.AddUserLogEntry("MainForm: завершение программы");
        }

        #endregion

        #region Файлы

        /// <summary>Запрашивает у пользователя файл конфигурации. Null - отмена</summary>
        public static string GetSourceFileNameFromUser()
        {
            OpenFileDialog fd = new OpenFileDialog();
            fd.CheckFileExists = true;
            fd.DefaultExt = "xml";
            fd.Filter = "Файлы конфигурации (*.xml)|*.xml|Все файлы (*.*)|*.*";
            fd.Title = "Открыть";
            if (fd.ShowDialog() != DialogResult.OK)
                return null;
            PelreVikMain.AddUserLogEntry("MainForm: выбран файл " + fd.FileName);
            return fd.FileName;
        }

        /// <summary>Запрашивает у пользователя куда сохранить файл с расширением ext. Null - отмена</summary>
        public static string GetTargetFileNameFromUser(string ext)
        {
            return GetTargetFileNameFromUser(ext, "", "");
        }

        public static string GetTargetFileNameFromUser(string ext, string path, string name)
        {
            SaveFileDialog fd = new SaveFileDialog();
            fd.AddExtension = true;
            fd.DefaultExt = ext;
            fd.Filter = string.Format("Файлы (*.{0})|*.{0}|Все файлы (*.*)|*.*", ext);
            fd.InitialDirectory = path;
            fd.FileName = name;
            fd.Title = "Сохранить";
            if (fd.ShowDialog() != DialogResult.OK)
                return null;
            PelreVikMain.AddUserLogEntry("MainForm: файл для сохранения " + fd.FileName);
            return fd.FileName;
        }

        /// <summary>Колесо мыши не меняет адрес (значение) элемента</summary>
        public static void DisableAddresMouseWheel(object sender, MouseEventArgs e)
        {
            HandledMouseEventArgs he = e as HandledMouseEventArgs;
            if (he != null)
                he.Handled = true;
        }

        #endregion

        #region Устройство в файле

        // адрес лежит в ветви устройства top (само устройство или его подчиненные)
        private static bool IsInside(ulong adr, ulong top)
        {
            for (; adr != 0; adr >>= 8)
                if (adr == top)
                    return true;
            return false;
        }

        /// <summary>Сохраняет устройство adr (с подчиненными) в файл, выбранный пользователем</summary>
        public static bool SaveDeviceInfo(CfgDataSet data, ulong adr, DEVICES type)
        {
            string file = GetTargetFileNameFromUser("xml");
            return file != null && SaveDeviceInfo(data, adr, type, file);
        }

        public static bool SaveDeviceInfo(CfgDataSet data, ulong adr, DEVICES type, string file)
        {
            try
            {
                CfgDataSet.devicesRow dev = data.devices.FindByaddress(adr);
                if (dev == null)
                    return false;
                // вторая плата устройства: ДК-85 на следующем адресе, резервная плата прибора на адресе +30
                ulong second = ZBUSBase.GetCodeByTypeString(dev.type) == DEVICES.FEM_STORY ? adr + 1 : (adr <= 30 ? adr + 30 : 0);
                CfgDataSet part = (CfgDataSet)data.Copy();
                foreach (CfgDataSet.devicesRow row in part.devices.Select())
                {
                    if (!IsInside(row.address, adr) && !(second != 0 && IsInside(row.address, second)))
                        row.Delete();
                }
                part.AcceptChanges();
                part.WriteXml(file);
                PelreVikMain.AddUserLogEntry(string.Format("MainForm: устройство {0:x} ({1}) сохранено в файл {2}", adr, type, file));
                return true;
            }
            catch (Exception ex)
            {
                PelreVikMain.AddException(ex);
                return false;
            }
        }

        /// <summary>Загружает устройство из файла, выбранного пользователем, на адрес adr</summary>
        public static bool LoadDeviceInfo(CfgDataSet data, ulong adr, DEVICES type)
        {
            string file = GetSourceFileNameFromUser();
            return file != null && LoadDeviceInfo(data, adr, type, file);
        }

        public static bool LoadDeviceInfo(CfgDataSet data, ulong adr, DEVICES type, string file)
        {
            try
            {
                CfgDataSet part = new CfgDataSet();
                part.ReadXml(file);
                part.AcceptChanges();
                DataRow[] rows = part.devices.Select("", "address ASC");
                if (rows.Length == 0)
                    return false;
                ulong first = ((CfgDataSet.devicesRow)rows[0]).address;
                List<ulong> tops = new List<ulong>();
                foreach (CfgDataSet.devicesRow row in rows)
                {
                    if (!tops.Exists(t => IsInside(row.address, t)))
                        tops.Add(row.address);
                }
                // перенос на новый адрес без пересечения старых и новых адресов
                if (adr > first)
                    tops.Reverse();
                foreach (ulong top in tops)
                    ChangeAdressDevice(top, top - first + adr, part);
                part.AcceptChanges();
                // строки, которые уже есть в проекте (зоны, группы...), остаются проектными
                part.EnforceConstraints = false;
                foreach (DataTable t in part.Tables)
                {
                    DataTable own = data.Tables[t.TableName];
                    if (own == null || own.PrimaryKey.Length == 0)
                        continue;
                    foreach (DataRow row in t.Select())
                    {
                        object[] key = Array.ConvertAll(t.PrimaryKey, c => row[c]);
                        if (own.Rows.Find(key) != null)
                            t.Rows.Remove(row);
                    }
                }
                data.Merge(part);
                PelreVikMain.AddUserLogEntry(string.Format("MainForm: устройство из файла {0} загружено на адрес {1:x} ({2})", file, adr, type));
                return data.devices.FindByaddress(adr) != null;
            }
            catch (Exception ex)
            {
                PelreVikMain.AddException(ex);
                return false;
            }
        }

        /// <summary>Переносит устройство с подчиненными с адреса oldAdr на newAdr</summary>
        public static void ChangeAdressDevice(ulong oldAdr, ulong newAdr, CfgDataSet data)
        {
            foreach (CfgDataSet.devicesRow row in data.devices.Select())
            {
                for (int sh = 0; (row.address >> sh) != 0; sh += 8)
                {
                    if ((row.address >> sh) == oldAdr)
                    {
                        row.address = (newAdr << sh) | (row.address & ((1UL << sh) - 1));
                        break;
                    }
                }
            }
            PelreVikMain.AddUserLogEntry(string.Format("MainForm: адрес устройства {0:x} изменен на {1:x}", oldAdr, newAdr));
        }

        #endregion

        #region Проверка и поправки конфигурации

        /// <summary>
        /// Проверка устройств, которые настраивает форма formType (BUNSForm - БУНС, иначе остальные устройства сети):
        /// 0 - ошибок нет, 1 - есть ненастроенные устройства, 2 - ошибки интерфейсных параметров (текст в message)
        /// </summary>
        public static int TestDeviceConfig(Type formType, CfgDataSet data, out string message)
        {
            StringBuilder notSet = new StringBuilder();
            StringBuilder errors = new StringBuilder();
            bool buns = formType == typeof(BUNSForm);
            SortedList<uint, AdrDouble> ips = CountIPEqual(data);
            List<uint> broadcasts = new List<uint>();
            AllbroadcastListForming(data, broadcasts);
            foreach (CfgDataSet.devicesRow dev in data.devices.Select("address > 255"))
            {
                DEVICES t = ZBUSBase.GetCodeByTypeString(dev.type);
                if ((t == DEVICES.PUMP_STATION_3 || t == DEVICES.PUMP_STATION_6) != buns)
                    continue;
                string table;
                if (settingsTables.TryGetValue(t, out table) && data.Tables[table].Select("address = " + dev.address).Length == 0)
                    notSet.Append(" " + ZBUSBase.GetAddressString(dev.address));
                CfgDataSet.tcp_ipRow tcp = data.tcp_ip.FindByaddress(dev.address);
                if (tcp == null)
                    continue;
                string err = TestInterface(Field(tcp, "IPAdres"), Field(tcp, "Maska"), Field(tcp, "Shlus"), ips, broadcasts);
                if (t == DEVICES.PH_E_ROUTER)
                {
                    err += TestInterface(Field(tcp, "IpAdresDown"), Field(tcp, "MaskaDown"), Field(tcp, "ShlusDown"), ips, broadcasts);
                    List<uint> subnets = new List<uint>();
                    broadcastListForming(data, dev.address, new List<CfgDataSet.devicesRow>((CfgDataSet.devicesRow[])data.devices.Select(
                        "address > " + (dev.address << 8) + " AND address < " + ((dev.address + 1) << 8))), subnets);
                    if (subnets.Count > 6)
                        err += " число подсетей >6;";
                }
                if (err.Length > 0)
                    errors.AppendFormat(" {0}:{1}", ZBUSBase.GetAddressString(dev.address), err);
            }
            message = errors.ToString();
            if (notSet.Length > 0)
                message += " Не настроены устройства:" + notSet;
            PelreVikMain.AddUserLogEntry("MainForm: проверка конфигурации " + formType.Name + message);
            return errors.Length > 0 ? 2 : (notSet.Length > 0 ? 1 : 0);
        }

        private static string TestInterface(string ip, string mask, string shlus, SortedList<uint, AdrDouble> ips, List<uint> broadcasts)
        {
            string err = "";
            AdrDouble d;
            if (ips.TryGetValue(GetUintIP(ip), out d) && d.AdrF.Count >= 2)
                err += " IP адрес " + ip + " уже назначен другому прибору;";
            if (!isAdrAndShlus(ip, mask, shlus))
                err += " IP адрес и шлюз не в одной подсети;";
            bool multicast;
            if (!isAdrUnicast(ip, mask, shlus, broadcasts, out multicast))
                err += multicast ? " IP адрес групповой (multicast);" : " IP адрес широковещательный (broadcast);";
            return err;
        }

        // строковое поле tcp_ip (пустое поле - null)
        private static string Field(DataRow row, string column)
        {
            return row[column] as string;
        }

        /// <summary>Добавляет в проект target строку версии программы, сохранившей файл (и строки source)</summary>
        public static void AddVersionString(CfgDataSet source, CfgDataSet target)
        {
            string version = "Олимп-конфигуратор " + Application.ProductVersion;
            DataTable ver = target.informVer;
            if (!ver.Columns.Contains("version"))
                ver.Columns.Add("version", typeof(string));
            if (source != target && source.informVer.Columns.Contains("version"))
                ver.Merge(source.informVer);
            if (ver.Select("version = '" + version + "'").Length == 0)
                ver.Rows.Add(version);
        }

        /// <summary>
        /// Интерфейс TCP/IP по выбранному типу прибора Посейдон-Н: в сети прибора без Ethernet (не E)
        /// удаляются TCP/IP параметры и концентраторы становятся концентраторами без Ethernet, в сети E - наоборот
        /// </summary>
        public static void CorrectTCPOrNOTTCPSelecttedType(CfgDataSet data)
        {
            foreach (CfgDataSet.devicesRow panel in data.devices.Select("address < 256"))
            {
                DEVICES pt = ZBUSBase.GetCodeByTypeString(panel.type);
                bool tcp = pt == DEVICES.PH_E_PANEL || pt == DEVICES.PHE_E_PANEL;
                if (!tcp && pt != DEVICES.PH_PANEL && pt != DEVICES.PH_C_PANEL && pt != DEVICES.PHE_PANEL && pt != DEVICES.PHE_C_PANEL)
                    continue;
                foreach (CfgDataSet.devicesRow dev in data.devices.Select())
                {
                    if (!IsInside(dev.address, panel.address))
                        continue;
                    DEVICES t = ZBUSBase.GetCodeByTypeString(dev.type);
                    if (tcp)
                    {
                        if (t == DEVICES.PH_ROUTER)
                            dev.type = ZBUSBase.GetTypeStringByCode(DEVICES.PH_E_ROUTER);
                        continue;
                    }
                    CfgDataSet.tcp_ipRow tcprow = data.tcp_ip.FindByaddress(dev.address);
                    if (tcprow != null)
                        tcprow.Delete();
                    if (t == DEVICES.PH_E_ROUTER)
                        dev.type = ZBUSBase.GetTypeStringByCode(DEVICES.PH_ROUTER);
                }
            }
        }

        /// <summary>
        /// Таблицы ModBus-устройств адаптера adr (0 - всех адаптеров): таблица без каналов (событий) не опрашивается,
        /// ее адрес и число регистров обнуляются
        /// </summary>
        public static void CorrectModBusInfo(ulong adr, CfgDataSet data)
        {
            foreach (CfgDataSet.modbus_devicesRow md in data.modbus_devices.Select(adr == 0 ? "" : "adapter_address = " + adr))
            {
                string key = string.Format("modbus_device_address = {0} AND adapter_address = {1} AND port = '{2}'", md.address, md.adapter_address, md.port);
                if (data.modbus_state_event.Select(key).Length == 0)
                {
                    md.state_address_table = 0;
                    md.state_numreg_table = 0;
                }
                if (data.modbus_zone_f_event.Select(key).Length == 0 && data.modbus_zone_g_event.Select(key).Length == 0)
                {
                    md.zone_address_table = 0;
                    md.zone_numreg_table = 0;
                }
            }
        }

        /// <summary>Первый (самый ранний) номер прошивки устройства type, 0 - у устройства нет вариантов прошивки</summary>
        public static uint GetFirstNumPr(bool isView, DEVICES type)
        {
            return NumPr(type, true);
        }

        /// <summary>Последний (самый новый) номер прошивки устройства type, 0 - у устройства нет вариантов прошивки</summary>
        public static uint GetLastNumPr(bool isView, DEVICES type)
        {
            return NumPr(type, false);
        }

        private static uint NumPr(DEVICES type, bool first)
        {
            Type prs;
            switch (type)
            {
                case DEVICES.ZEUS_LC:
                    prs = typeof(ZEUS_PR_KLO_TYPE);
                    break;
                case DEVICES.FEM_GAS:
                case DEVICES.FEM_WATER:
                case DEVICES.FEM_FOAM:
                    prs = typeof(ZEUS_PR_MAPT_TYPE);
                    break;
                case DEVICES.PH_INPUT:
                case DEVICES.PH_OUTPUT_VOLTAGE:
                case DEVICES.PH_OUTPUT_RELAY:
                    prs = typeof(ZEUS_PR_AM_TYPE);
                    break;
                default:
                    return 0;
            }
            uint res = first ? uint.MaxValue : 0;
            foreach (object pr in Enum.GetValues(prs))
            {
                uint n = Convert.ToUInt32(pr);
                res = first ? Math.Min(res, n) : Math.Max(res, n);
            }
            return res;
        }

        #endregion

        #region IP адреса

        /// <summary>IP адрес (маска) "a.b.c.d" в байты a, b, c, d; null - не IP адрес</summary>
        public static byte[] IPMaskrdString(string ip)
        {
            if (ip == null)
                return null;
            string[] parts = ip.Trim().Split('.');
            if (parts.Length != 4)
                return null;
            byte[] res = new byte[4];
            for (int i = 0; i < 4; i++)
            {
                if (!byte.TryParse(parts[i].Trim(), out res[i]))
                    return null;
            }
            return res;
        }

        /// <summary>IP адрес числом (старший байт - первый) в байты</summary>
        public static byte[] IPMaskrdString(uint ip)
        {
            return new byte[] { (byte)(ip >> 24), (byte)(ip >> 16), (byte)(ip >> 8), (byte)ip };
        }

        /// <summary>IP адрес "a.b.c.d" числом (старший байт - a); 0 - адрес не задан</summary>
        public static uint GetUintIP(string ip)
        {
            byte[] b = IPMaskrdString(ip);
            return b == null ? 0 : ((uint)b[0] << 24) | ((uint)b[1] << 16) | ((uint)b[2] << 8) | b[3];
        }

        /// <summary>Широковещательный адрес подсети: broadcast = ip | ~mask</summary>
        public static void CalcBroarCast(byte[] ip, byte[] mask, byte[] broadcast)
        {
            for (int i = 0; i < 4; i++)
                broadcast[i] = (byte)(ip[i] | ~mask[i]);
        }

        /// <summary>Адрес ip и шлюз (другой адрес) shlus в одной подсети с маской mask</summary>
        public static bool isAdrAndShlus(string ip, string mask, string shlus)
        {
            uint m = GetUintIP(mask);
            return (GetUintIP(ip) & m) == (GetUintIP(shlus) & m);
        }

        /// <summary>
        /// Адрес ip может быть адресом прибора: не групповой (multicast = true) и не широковещательный -
        /// ни своей подсети, ни подсетей проекта из списка broadcasts
        /// </summary>
        public static bool isAdrUnicast(string ip, string mask, string shlus, List<uint> broadcasts, out bool multicast)
        {
            uint a = GetUintIP(ip);
            uint host = ~GetUintIP(mask);
            multicast = (a >> 28) == 0xE;
            if (multicast)
                return false;
            return !(host != 0 && (a & host) == host) && (broadcasts == null || !broadcasts.Contains(a));
        }

        // широковещательный адрес строки tcp_ip; 0 - IP адрес не задан
        private static uint Broadcast(string ip, string mask)
        {
            uint a = GetUintIP(ip);
            return a == 0 ? 0 : a | ~GetUintIP(mask);
        }

        private static void AddOnce(List<uint> list, uint value)
        {
            if (value != 0 && !list.Contains(value))
                list.Add(value);
        }

        /// <summary>Широковещательные адреса подсетей приборов devList (кроме address) - для тома 8 концентратора</summary>
        public static void broadcastListForming(CfgDataSet data, ulong address, List<CfgDataSet.devicesRow> devList, List<uint> broadcasts)
        {
            foreach (CfgDataSet.devicesRow dev in devList)
            {
                CfgDataSet.tcp_ipRow tcp = data.tcp_ip.FindByaddress(dev.address);
                if (dev.address != address && tcp != null)
                    AddOnce(broadcasts, Broadcast(Field(tcp, "IPAdres"), Field(tcp, "Maska")));
            }
        }

        /// <summary>Широковещательные адреса всех подсетей проекта (оба интерфейса)</summary>
        public static void AllbroadcastListForming(CfgDataSet data, List<uint> broadcasts)
        {
            foreach (CfgDataSet.tcp_ipRow tcp in data.tcp_ip)
            {
                AddOnce(broadcasts, Broadcast(Field(tcp, "IPAdres"), Field(tcp, "Maska")));
                AddOnce(broadcasts, Broadcast(Field(tcp, "IpAdresDown"), Field(tcp, "MaskaDown")));
            }
        }

        /// <summary>IP адреса подчиненных приборов (адрес от 256) и приборы, которым каждый назначен</summary>
        public static SortedList<uint, AdrDouble> CountIPEqual(CfgDataSet data)
        {
            SortedList<uint, AdrDouble> res = new SortedList<uint, AdrDouble>();
            foreach (CfgDataSet.tcp_ipRow tcp in data.tcp_ip.Select("address >= 256"))
            {
                foreach (uint ip in new uint[] { GetUintIP(Field(tcp, "IPAdres")), GetUintIP(Field(tcp, "IpAdresDown")) })
                {
                    AdrDouble d;
                    if (ip == 0)
                        continue;
                    if (res.TryGetValue(ip, out d))
                        d.AddDouble(tcp.address);
                    else
                        res.Add(ip, new AdrDouble(ip, tcp.address));
                }
            }
            return res;
        }

        /// <summary>IP адреса, назначенные нескольким приборам</summary>
        public static List<uint> CountIPEqualOneAdr(CfgDataSet data)
        {
            List<uint> res = new List<uint>();
            foreach (KeyValuePair<uint, AdrDouble> ip in CountIPEqual(data))
            {
                if (ip.Value.AdrF.Count >= 2)
                    res.Add(ip.Key);
            }
            return res;
        }

        #endregion
    }
}
