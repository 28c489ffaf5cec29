using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using PelreVik;
using PelreVik.Common_forms;
using Xunit;
using ZBUS;
using ZBUSServer;
using ZbusDevice;

namespace Olimp.Tests
{
    [CollectionDefinition("ReadWriteForm", DisableParallelization = true)]
    public class ReadWriteFormCollection { }

    /// <summary>Окно "Работа с устройствами" (ReadWriteForm) с устройствами-заменителями по TCP и COM (резерв по UDP):
    /// кнопки ленты, диалог подключения, задачи, отчеты - как их нажимает пользователь.
    /// Одни, без других тестов рядом: папка отчетов в настройках общая на процесс.</summary>
    [Collection("ReadWriteForm")]
    public class ReadWriteFormTests : IDisposable
    {
        const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
        readonly Bus bus = new Bus(new byte[] { 0x21, 1, 7 }, new byte[] { 1, 5 }, "");    // без пароля: окно пишет без входа
        readonly Server device;
        readonly int tcp = ZbusServerTests.FreePort(), udp = ZbusServerTests.FreePort(), local = ZbusServerTests.FreePort();
        readonly string dir = Path.Combine(Path.GetTempPath(), "rw-tests-" + Guid.NewGuid().ToString("N"));
        readonly List<string> boxes = new List<string>();
        readonly object settings = typeof(ReadWriteForm).Assembly.GetType("PelreVik.Properties.Settings").GetProperty("Default").GetValue(null);
        readonly object reportFolder;
        ReadWriteForm form;
        int com;                                    // не 0: основное соединение - этот COM порт

        public ReadWriteFormTests()
        {
            bus.Add(5);
            bus.Add(35);
            device = new Server(bus);
            device.StartTcp(tcp);
            device.StartUdp(udp, local);
            Directory.CreateDirectory(dir);
            reportFolder = ReportFolder(dir);           // отчеты - в папку теста
        }

        public void Dispose()
        {
            ReportFolder(reportFolder);
            device.Stop();
            try { Directory.Delete(dir, true); } catch (Exception) { }
        }

        /// <summary>Проект: ПЧ-С по адресу 5 и, если задан, его резервный прибор 35.</summary>
        string Project(bool mate)
        {
            var ds = new CfgDataSet();
            foreach (ulong adr in mate ? new ulong[] { 5, 35 } : new ulong[] { 5 })
            {
                var dev = ds.devices.NewdevicesRow();
                dev.address = adr; dev.type = ZBUSBase.GetTypeStringByCode(DEVICES.PH_C_PANEL); dev.NumPR = 0;
                dev.level_id = adr == 5 ? "PH_MASTER" : "PH_PANEL_MATE";
                ds.devices.AdddevicesRow(dev);
            }
            string file = Path.Combine(dir, "proj.xml");
            ds.WriteXml(file);
            return file;
        }

        object ReportFolder(object path)
        {
            var p = settings.GetType().GetProperty("ReportPathTextBox");
            object old = p.GetValue(settings);
            p.SetValue(settings, path);
            return old;
        }

        static object Get(object o, string name)
        {
            for (var t = o.GetType(); t != null; t = t.BaseType)
            {
                var f = t.GetField(name, Any);
                if (f != null) return f.GetValue(o);
                var p = t.GetProperty(name, Any);
                if (p != null) return p.GetValue(o);
            }
            throw new MissingMemberException(name);
        }

        static void Pump(int ms)
        {
            for (var end = DateTime.Now.AddMilliseconds(ms); DateTime.Now < end; Thread.Sleep(10))
                Application.DoEvents();
        }

        bool Busy { get { return (bool)Get(form, "Flag_do_command"); } }

        string Log { get { return string.Join("\n", ((ListBox)Get(form, "logListBox")).Items.Cast<object>()); } }

        void Until(Func<bool> done, int sec = 30)
        {
            for (var end = DateTime.Now.AddSeconds(sec); !done() && DateTime.Now < end; ) Pump(100);
            Assert.True(done(), "не дождались; журнал окна:\n" + Log + "\nсообщения: " + string.Join(" | ", boxes)
                 + "\nдерево записи: " + string.Join(" | ", ((TreeView)Get(form, "TargetNetworkTree")).Nodes.Cast<TreeNode>().Select(n => n.Text)));
        }

        /// <summary>Кнопка ленты, как ее нажимает пользователь.</summary>
        void Click(string button)
        {
            var view = (ToolStripItem)typeof(RibbonItem).GetField("View", Any).GetValue(Get(form, button));
            if (view is ToolStripSplitButton) ((ToolStripSplitButton)view).PerformButtonClick(); else view.PerformClick();
            Pump(300);
        }

        /// <summary>Выбор пункта выпадающего списка ленты (задачи, отчеты).</summary>
        void Pick(string combo, object tag)
        {
            var cb = (RibbonComboBox)Get(form, combo);
            int i = cb.DropDownItems.ToList().FindIndex(x => tag.Equals(x.Tag));
            var box = (ToolStripComboBox)typeof(RibbonItem).GetField("View", Any).GetValue(cb);
            box.SelectedIndex = i == 0 ? 1 : 0;
            box.SelectedIndex = i;
        }

        void Run(SELECTED_ACTION task, int sec = 30)
        {
            Pick("cmbTasks", task);
            Click("btnTaskMake");
            Until(() => !Busy, sec);
        }

        /// <summary>Окно на STA потоке: диалог подключения заполняется значениями пользователя,
        /// MessageBox закрывается кнопкой ОК, его текст сохраняется.</summary>
        void OnForm(string file, bool reserve, Action steps)
        {
            Exception error = null;
            var t = new Thread(() =>
            {
                var timer = new System.Windows.Forms.Timer { Interval = 100 };
                timer.Tick += (s, e) =>
                {
                    foreach (Form d in Application.OpenForms.Cast<Form>().Where(x => x != form && x.Visible).ToList())
                    {
                        var dlg = d as SelectComAndAdressForm;
                        if (dlg != null)
                        {
                            dlg.SetCType(true, com != 0 ? ConnectType.COM : ConnectType.TCP); dlg.SetNumPOrt(true, 1, (uint)com);
                            dlg.SetIPAdr(true, 0x7F000001); dlg.SetNumPOrt(true, 2, (uint)tcp);
                            dlg.SetCType(false, ConnectType.UDP); dlg.SetIPAdr(false, 0x7F000001);
                            dlg.SetNumPOrt(false, 2, (uint)udp); dlg.SetNumPOrt(false, 3, (uint)local);
                            dlg.setRezExist(reserve);
                            dlg.SetFileName(file ?? "");
                            ((RadioButton)Get(dlg, file != null ? "FileRadioButton" : "AdresRadioButton")).Checked = true;
                            ((TextBox)Get(dlg, "AdresTextBox")).Text = "5";
                            ((Button)Get(dlg, "OKBtn")).PerformClick();
                        }
                        else if (d.GetType().Name.Contains("MessageBox"))
                        {
                            string text = (string)d.GetType().GetField("msgbox_text", Any)?.GetValue(d) ?? "";
                            lock (boxes) boxes.Add(text);
                            d.DialogResult = DialogResult.OK;
                        }
                    }
                };
                timer.Start();
                try
                {
                    // В Mono контекст WinForms шлет вызовы в поток, первым создавшему элемент; у каждого теста свой поток
                    var marshal = new Control();
                    marshal.CreateControl();
                    typeof(WindowsFormsSynchronizationContext).GetField("invoke_control", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, marshal);
                    form = new ReadWriteForm(0);
                    form.Show();
                    Pump(300);
                    steps();
                }
                catch (Exception e) { error = e; }
                finally { timer.Stop(); form.Close(); Pump(300); }
            });
            t.SetApartmentState(ApartmentState.STA);
            t.Start();
            Assert.True(t.Join(TimeSpan.FromMinutes(2)), "окно не закончило работу");
            if (error != null) throw new Exception("шаги окна", error);
        }

        /// <summary>Настроить (диалог подключения) и Подключиться к прибору 5.</summary>
        void Connect()
        {
            Click("btnPortConnect");
            Click("btnDeviceConnect");
            Until(() => Log.Contains("Восстановление связи с адресом 5"));
        }

        TreeNode Node(string tree, int i) { return ((TreeView)Get(form, tree)).Nodes[i]; }

        [Fact]
        public void Connect_ThroughTheDialog_StartsTheServerAndKeepsTheSettings()
        {
            OnForm(null, false, () =>
            {
                Connect();
                Assert.Contains("Сервер успешно запущен на порту TCP IP 127.0.0.1 send " + tcp, Log);
                Assert.Equal("5 : Неизвестное устройство", Node("SelectNodeTree", 0).Text);
            });
            PortPropertie pp = new SelectComAndAdressForm().SetProperty(true);     // connectParam.xml рядом с программой
            Assert.Equal(new object[] { ConnectType.TCP, "127.0.0.1", tcp }, new object[] { pp.CType, pp.IPName, pp.PortName });
        }

        [Fact]
        public void WriteWithVerification_OverCom_PutsTheImageIntoTheDeviceAndChecksIt()
        {
            device.StartCom(com = 44);      // заменитель - в списке последовательных портов, как драйвер порта в Windows
            OnForm(Project(false), false, () =>
            {
                Connect();
                Run(SELECTED_ACTION.WRITE_CONFIG_AND_VERIFI);
                Until(() => Node("TargetNetworkTree", 0).Text.Contains("Верификация произведена"));
            });
            var header = Encoding.GetEncoding(1251).GetBytes("proj.xml");     // имя файла проекта без пути - в заголовке
            Assert.Equal(header, bus[5].ConfigPages[0x0101].Take(header.Length));
            Assert.Contains(boxes, b => b.StartsWith("Запись произведена успешно"));
            Assert.True(File.Exists(Path.Combine(dir, "write_report.htm")));
        }

        [Fact]
        public void ReadConfiguration_OfTheSelectedDevice_TakesItsPagesAndVersion()
        {
            bus[5].ConfigPages[0x0101] = new byte[] { 1, 2, 3 };
            OnForm(Project(false), false, () =>
            {
                Connect();
                Run(SELECTED_ACTION.READ_CONFIG_CHECKED_OBJECT, 60);   // ничего не отмечено - читается выбранный
                var dev = (BaseDevice)Node("SelectNodeTree", 0).Tag;
                Assert.Equal(new byte[] { 1, 2, 3 }, dev.GetOneSizeConf(0x0101).Data.Take(3));
                Assert.EndsWith("[1.5]", Node("SelectNodeTree", 0).Text);
            });
        }

        [Fact]
        public void FirmwareVersion_IsReadFromTheTreeMenu()
        {
            OnForm(Project(false), false, () =>
            {
                Connect();
                ((TreeView)Get(form, "SelectNodeTree")).SelectedNode = Node("SelectNodeTree", 0);
                ((ToolStripItem)Get(form, "tSMenuItemGetVer")).PerformClick();
                Until(() => Log.Contains("Версия ПО адреса. Параметры: 0x1 0x5"));
            });
        }

        [Theory]
        [InlineData(SELECTED_ACTION.READ_JURNAL, SELECTED_REPORT.READ_JURNAL)]               // кольцевой: от последней записи назад
        [InlineData(SELECTED_ACTION.READ_JURNAL_FAULT, SELECTED_REPORT.READ_JURNAL_FAULT)]   // по порядку с первой
        public void Journal_IsReadToItsEnd_AndSavedAsReportInTheReportFolder(SELECTED_ACTION task, SELECTED_REPORT report)
        {
            var now = DateTime.Now;
            foreach (byte code in new[] { (byte)NOTICES.EVENT_RESET, (byte)NOTICES.EVENT_CONFIG_ERASED })
                bus[5].Journal.Add(new byte[] { (byte)(bus[5].Journal.Count + 1), 0, code, 0x21, 0, 0, 0, 5, 0, 0, 0, 0, 10, 20, 30, 25, 12, 24 });
            OnForm(Project(false), false, () =>
            {
                Connect();
                ((TreeView)Get(form, "SelectNodeTree")).SelectedNode = Node("SelectNodeTree", 0);
                Run(task);
                Pick("btnReports", report);
                Click("btnsaveReports");
                Until(() => Log.Contains("сформирован в файле"));
            });
            string html = File.ReadAllText(Directory.GetFiles(dir, "jur_*.htm").Single());
            Assert.Contains("Всего страниц в журнале 2  Из них прочитано 2", html);
            Assert.Contains(ZBUSBase.GetNoticeStringByCode(NOTICES.EVENT_CONFIG_ERASED), html);
            Assert.Contains("25.12.2024", html);
        }

        [Fact]
        public void ReservePort_WritesTheMateThroughUdpAndTheMainThroughTcp()
        {
            OnForm(Project(true), true, () =>
            {
                Connect();
                Until(() => Log.Contains("Восстановление связи с адресом 35 для порта UDP"));
                Pick("cmbTasks", SELECTED_ACTION.WRITE_CONFIG);
                Click("btnTaskMake");
                Until(() => Node("TargetNetworkTree", 0).Text.Contains("Запись произведена успешно")
                    && Node("TargetNetworkTree", 1).Text.Contains("Запись произведена успешно"), 40);
            });
            Assert.NotEmpty(bus[35].ConfigPages);
            Assert.Equal(bus[35].ConfigPages[0x0101], bus[5].ConfigPages[0x0101]);
        }

        [Fact]
        public void WriteToTheMateAlone_IsRefusedWithAWarning_AndTheWindowTakesTasksAgain()
        {
            OnForm(Project(true), true, () =>
            {
                Connect();
                Until(() => Log.Contains("Восстановление связи с адресом 35 для порта UDP"));
                Pick("cmbTasks", SELECTED_ACTION.WRITE_CONFIG);
                Node("TargetNetworkTree", 0).Checked = false;
                Click("btnTaskMake");
                Assert.Contains(boxes, b => b.Contains("Рекомендуем выключить основной прибор"));
                Assert.False(Busy);
            });
        }

        [Fact]
        public void RunningTask_IsBrokenByTheUser()
        {
            OnForm(Project(false), false, () =>
            {
                Connect();
                Pick("cmbTasks", SELECTED_ACTION.READ_CONFIG_ALL);
                Click("btnTaskMake");
                Until(() => Log.Contains("Чтение страницы тома конфигурации"));
                Click("btnTaskBreak");
                Until(() => !Busy && Log.Contains("Процесс выполнения задачи прерван"), 5);
            });
            Assert.Contains(boxes, b => b.Contains("прервет запущенную задачу"));
        }

        [Fact]
        public void ProjectThatIsNoConfiguration_IsRefused()
        {
            string bad = Path.Combine(dir, "bad.xml");
            File.WriteAllText(bad, "не xml");
            OnForm(bad, false, () =>
            {
                Click("btnPortConnect");
                Until(() => boxes.Any(b => b.StartsWith("Не удалось распознать структуру файла")));
                Assert.Empty(((TreeView)Get(form, "SelectNodeTree")).Nodes);
            });
        }
    }
}
