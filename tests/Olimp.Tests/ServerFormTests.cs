using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using PelreVik;
using Xunit;
using ZBUS;
using ZbusDevice;

namespace Olimp.Tests
{
    // ServerForm ("COM43: Активное соединение") against the stand-in Зевс-ЦБ at address 1 on a pseudo-terminal
    // linked as COM43 in the test's working directory; its dialogs are answered as a user would.
    [CollectionDefinition("ServerForm", DisableParallelization = true)]
    public class ServerFormCollection { }

    [Collection("ServerForm")]      // the program's settings and log are the process's
    public class ServerFormTests : IDisposable
    {
        const BindingFlags BF = BindingFlags.Instance | BindingFlags.NonPublic;
        static readonly Encoding Cp1251 = Encoding.GetEncoding(1251);
        readonly Bus bus = new Bus(new byte[] { (byte)DEVICES.ZEUS_PANEL, 1, 7 }, new byte[] { 1, 5 }, "123456");
        readonly Server device;
        readonly ServerForm form;
        readonly List<string> boxes = new List<string>();
        readonly string dir = Path.Combine(Path.GetTempPath(), "srvform-" + Guid.NewGuid().ToString("N"));
        volatile bool closed;
        string fileAnswer;

        public ServerFormTests()
        {
            Directory.CreateDirectory(dir);
            bus.Add(1);
            foreach (var u in new[] { "Инсталлятор:111111", "Администратор:222222", "Старый:444444" })
            {
                var page = new byte[32];
                Cp1251.GetBytes(u.Split(':')[0]).CopyTo(page, 0);
                Cp1251.GetBytes(u.Split(':')[1]).CopyTo(page, 14);
                bus.SetUser(bus[1], 1, page);
            }
            device = new Server(bus);
            device.StartCom(43);
            form = new ServerForm(43);
            new Thread(AnswerDialogs) { IsBackground = true }.Start();
            Until(() => Log.Any(s => s.Contains("Основной сервер успешно запущен")));
            Open(MakeProject());
        }

        public void Dispose()
        {
            closed = true;
            Call("ServerForm_FormClosing", form, new FormClosingEventArgs(CloseReason.UserClosing, false));
            device.Stop();
            try { Directory.Delete(dir, true); } catch (Exception) { }
        }

        T Field<T>(string name) { return (T)typeof(ServerForm).GetField(name, BF).GetValue(form); }
        object Call(string name, params object[] args)
        {
            try { return typeof(ServerForm).GetMethod(name, BF).Invoke(form, args); }
            catch (TargetInvocationException e) { throw e.InnerException; }
        }
        void Click(string handler, object sender = null) { Call(handler, sender ?? form, EventArgs.Empty); }
        List<string> Log { get { return Field<ListBox>("logListBox").Items.Cast<string>().ToList(); } }
        string[] DeviceUsers { get { return bus[1].Users.Select(u => Cp1251.GetString(u, 0, 14).TrimEnd('\0')).ToArray(); } }

        // the form's worker threads hand their results to this (the form's) thread
        void Until(Func<bool> done)
        {
            for (var end = DateTime.Now.AddSeconds(30); !done(); Thread.Sleep(20))
            {
                Assert.True(DateTime.Now < end, "timed out; log: " + string.Join(" | ", Log) + "; boxes: " + string.Join(" | ", boxes));
                Application.DoEvents();
            }
        }
        void UntilIdle() { Thread.Sleep(300); Until(() => Field<bool>("srvThread_canStart")); Application.DoEvents(); }

        // message boxes: "Yes"/"OK"; file dialogs: the file given
        void AnswerDialogs()
        {
            while (!closed)
            {
                Thread.Sleep(100);
                foreach (Form x in Application.OpenForms.Cast<Form>().ToList())
                {
                    if (!x.Visible || !x.IsHandleCreated) continue;
                    if (x.GetType().Name == "MessageBoxForm")
                    {
                        lock (boxes) boxes.Add((string)x.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(x));
                        x.BeginInvoke((Action)(() => x.DialogResult = DialogResult.Yes));
                    }
                    else if (x.Text == "Открыть" || x.Text == "Сохранить")
                        x.BeginInvoke((Action)(() =>
                        {
                            Controls(x).OfType<ComboBox>().Where(c => c.GetType() == typeof(ComboBox)).ElementAt(1).Text = fileAnswer;
                            Controls(x).OfType<Button>().First(b => b.Text == "Open" || b.Text == "Save").PerformClick();
                        }));
                }
            }
        }
        static IEnumerable<Control> Controls(Control c) { foreach (Control x in c.Controls) { yield return x; foreach (var y in Controls(x)) yield return y; } }

        // a Зевс-ЦБ with two boards and three users, as CentralBlockForm and UserForm write them
        string MakeProject()
        {
            var ds = new CfgDataSet();
            foreach (var (adr, type, level) in new[] { (1UL, DEVICES.ZEUS_PANEL, ""), (0x101UL, DEVICES.ZEUS_RELAY_BOARD_8, "ZEUS_CB_MASTER"), (0x102UL, DEVICES.ZEUS_AOB, "ZEUS_CB_MASTER") })
            {
                var d = ds.devices.NewdevicesRow();
                d.address = adr; d.type = ZBUSBase.GetTypeStringByCode(type); d.level_id = level; d.adapter_address = 0;
                ds.devices.AdddevicesRow(d);
            }
            var cb = ds.zeus_cb.Newzeus_cbRow();
            cb.address = 1; cb.delay1 = 3; cb.delay2 = 0; cb.duration1 = 300; cb.duration2 = 0;
            cb.algorithm1 = cb.algorithm2 = ZBUSBase.GetAlgorithmStringByCode(ZEUS_RELAY_ALGORITHMS.NO_USE);
            cb.modification = ZBUSBase.GetZeusCBStringByTypeCode(ZEUS_CB_TYPE.CB_331);
            ds.zeus_cb.Addzeus_cbRow(cb);
            foreach (var (id, pwd) in new[] { ("Инсталлятор", "111111"), ("Администратор", "222222"), ("Охранник", "333333") })
            {
                var u = ds.users.NewusersRow();
                u.ID = id; u.password = pwd; u.all_groups = true; u.cb_address = 1;
                u.access = ZBUSBase.GetZeusUserStringByCode(ZEUS_USER_ACCESS.ZEUS_USER_OPERATOR);
                ds.users.AddusersRow(u);
            }
            string file = Path.Combine(dir, "zeus-project.xml");
            ds.WriteXml(file);
            return file;
        }

        void Open(string file)
        {
            fileAnswer = file;
            Click("OpenProjectBtn_Click");
            var tree = Field<TreeView>("TargetNetworkTree");
            Assert.Equal(new[] { "1", "257", "258" }, new[] { tree.Nodes[0] }.Concat(tree.Nodes[0].Nodes.Cast<TreeNode>()).Select(n => n.Name));
            Assert.True(tree.Nodes[0].Checked);
        }

        [Fact]
        public void Configure_LogsInWithThePasswordBox_WritesVerifiesAndResets()
        {
            Field<CheckBox>("UsePasswordCheckBox").Checked = true;
            Field<Control>("PwdTextBox").Text = "123456";
            Field<CheckBox>("AutoVerificationCheckBox").Checked = true;
            Click("UploadProjectBtn_Click");
            UntilIdle();

            Assert.Contains("Конфигурирование системы через порт COM43 успешно завершено!", boxes);
            Assert.Equal(new[] { 0x101, 0x102, 0x103, 0x401, 0x601 }, bus[1].ConfigPages.Keys.OrderBy(k => k));
            Assert.Contains(bus[1].ConfigPages.Values, p => Encoding.ASCII.GetString(p).StartsWith("zeus-project.xml\0"));  // the file's name, not its path
            Assert.Equal(new byte[] { 3, 0x2C, 1 }, bus[1].ConfigPages[0x601].Skip(1).Take(3));    // delay1, duration1 of the Зевс-ЦБ
            Assert.Contains(Log, s => s.EndsWith("Сообщение от адреса 1.0.0: Вход пользователя выполнен"));
            Assert.Contains(Log, s => s.EndsWith("Чтение страницы 1.6.1"));     // verification
            Assert.False(bus[1].ConfigMode);     // the reset ended the write
        }

        [Fact]
        public void DeviceLogin_PasswordBoxNeedsSixCharacters_ThenUserExitLogsOut()
        {
            var erase = new object[] { ABONENTS.ABONENT_ADDRESS, 1UL << 16, COMMANDS.CONFIG_SET_CONFIGURATION_PAGE, null, NOTICES.EVENT_CONFIG_ERASED, 1UL << 16 };
            bus[1].ConfigPages[0x101] = new byte[] { 1 };
            Field<ZBUSServer.SrvObjClass>("_srv").AddDevice(1);
            Field<CheckBox>("UsePasswordCheckBox").Checked = true;
            Field<Control>("PwdTextBox").Text = "123";
            Assert.Throws<ZBUSBadLoginException>(() => Call("Send", erase));
            Assert.NotEmpty(bus[1].ConfigPages);            // refused: "недостаточно прав"

            Field<Control>("PwdTextBox").Text = "123456";
            Call("Send", erase);
            Assert.True(bus[1].LoggedIn);
            Assert.Empty(bus[1].ConfigPages);

            Click("UserExitButton_Click");
            UntilIdle();
            Assert.False(bus[1].LoggedIn);
        }

        [Fact]
        public void Users_ReadDeleteRefusedForTheStaffWriteNeedsBothPasswords()
        {
            Click("TasksToolStripButton_Click", Field<ToolStripButton>("UsersToolStripButton"));
            var real = Field<TreeView>("RealUsersTreeView");
            Assert.Equal(new[] { "111111", "222222", "444444" }, real.Nodes.Cast<TreeNode>().Select(n => n.Name));
            Assert.Equal("111111", Field<string>("inst_pswd"));
            Assert.Equal("222222", Field<string>("admin_pswd"));

            real.SelectedNode = real.Nodes[0];
            Click("DeleteUserToolStripMenuItem_Click");
            Assert.Contains("Невозможно удалить пользователя Инсталлятор", boxes);
            real.SelectedNode = real.Nodes.Cast<TreeNode>().First(n => n.Name == "444444");
            Click("DeleteUserToolStripMenuItem_Click");
            UntilIdle();
            Assert.Equal(new[] { "Инсталлятор", "Администратор" }, DeviceUsers);

            typeof(ServerForm).GetField("admin_pswd", BF).SetValue(form, "");
            Click("UploadProjectBtn_Click");
            Assert.Contains("Для конфигурирования пользователей необходимо запросить список пользователей из прибора.", boxes);
            Assert.Equal(2, DeviceUsers.Length);
            Assert.True(Field<Button>("UploadProjectBtn").Enabled && Field<Button>("JurnalReadStart").Enabled);   // the refusal leaves the buttons usable

            var guard = new byte[32];       // the device's Охранник has another password: the write replaces it
            Cp1251.GetBytes("Охранник").CopyTo(guard, 0);
            Cp1251.GetBytes("555555").CopyTo(guard, 14);
            bus.SetUser(bus[1], 1, guard);

            Click("TasksToolStripButton_Click", Field<ToolStripButton>("UsersToolStripButton"));
            Click("UploadProjectBtn_Click");
            UntilIdle();
            Assert.Equal(new[] { "Инсталлятор", "Администратор", "Охранник" }, DeviceUsers);   // the staff accounts are not rewritten
            Assert.Equal("Охранник: Оператор", real.Nodes.Cast<TreeNode>().Single(n => n.Name == "333333").Text);
        }

        [Fact]
        public void Journal_PagesGoIntoTheHtmlReport_AndTheLogIsSaved()
        {
            Field<ZBUSServer.SrvObjClass>("_srv").AddDevice(1);
            bus.RaiseEvent(1, (byte)NOTICES.FIRE_1, new byte[] { 3 });
            Until(() => bus[1].Journal.Count == 1 && bus[1].Events.Count == 0);
            for (int i = 2; i <= 100; i++)         // a full journal of 100 pages
                bus[1].Journal.Add(new byte[] { (byte)i, 0, (byte)NOTICES.EVENT_RESET, (byte)DEVICES.ZEUS_PANEL, 0, 0, 0, 1, 0, 0, 0, 0, 10, 20, 30, 25, 12, 24 });
            var settings = (System.Configuration.ApplicationSettingsBase)typeof(ServerForm).Assembly
                .GetType("PelreVik.Properties.Settings").GetProperty("Default").GetValue(null);
            var folder = settings["ReportPathTextBox"];
            settings["ReportPathTextBox"] = dir;        // the report folder of the program's settings
            typeof(ServerForm).GetField("_pf", BF).SetValue(form, new ProgressForm(form));
            // SrvJurnalThread's steps for a Зевс-ЦБ, over the 100 newest of its 9999 pages (a page in 1% of the progress)
            var args = new object[] { 3, null };
            Call("Jurnal_WriteFileBeg", args);
            var report = (SpReports.HtmlWrite)args[1];
            Call("ReadJurnalConfig", false, 3, 100, Field<CfgDataSet>("srvdata").devices.FindByaddress(1), report);
            report.EndTable();
            report.EndDocument();
            settings["ReportPathTextBox"] = folder;

            string html = File.ReadAllText(Path.Combine(dir, "jur_all_z.htm"));
            var rec = bus[1].Journal[0];
            Assert.Contains(string.Format("{0:d2}:{1:d2}:{2:d2}", rec[12], rec[13], rec[14]), html);
            Assert.Contains(ZBUSBase.GetNoticeStringByCode(NOTICES.FIRE_1), html);
            Assert.Contains("25.12.24", html);
            Assert.Contains("Общий журнал событий", html);

            fileAnswer = Path.Combine(dir, "server.log");
            Click("SaveLogButton_Click");
            Assert.Equal(Log, File.ReadAllLines(fileAnswer, Encoding.Unicode));
        }
    }
}
