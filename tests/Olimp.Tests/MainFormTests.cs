using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using PelreVik;
using PelreVik.Common_forms;
using Xunit;
using ZBUS;

namespace Olimp.Tests
{
    public class MainFormTests
    {
        static CfgDataSet.devicesRow AddDevice(CfgDataSet ds, ulong adr, DEVICES type)
        {
            var dev = ds.devices.NewdevicesRow();
            dev.address = adr;
            dev.type = ZBUSBase.GetTypeStringByCode(type);
            dev.level_id = "PH_MASTER";
            dev.NumPR = 0;
            ds.devices.AdddevicesRow(dev);
            return dev;
        }

        static void AddTcp(CfgDataSet ds, ulong adr, string ip, string mask, string shlus)
        {
            var tcp = ds.tcp_ip.Newtcp_ipRow();
            tcp.address = adr; tcp.IPAdres = ip; tcp.Maska = mask; tcp.Shlus = shlus;
            tcp.IPValue = MainForm.GetUintIP(ip);
            ds.tcp_ip.Addtcp_ipRow(tcp);
        }

        // Сеть ПЧ-E: прибор 1, концентратор-E 1.1 и БУНС 1.2, оба настроены и с IP адресами подсети 192.168.1.0/24.
        static CfgDataSet MakeNet()
        {
            var ds = new CfgDataSet();
            AddDevice(ds, 1, DEVICES.PH_E_PANEL);
            AddDevice(ds, 0x101, DEVICES.PH_E_ROUTER);
            AddDevice(ds, 0x102, DEVICES.PUMP_STATION_6);
            var conc = ds.Tables["ph_concentrator"].NewRow(); conc["address"] = 0x101UL; ds.Tables["ph_concentrator"].Rows.Add(conc);
            var buns = ds.Tables["ph_buns"].NewRow(); buns["address"] = 0x102UL; ds.Tables["ph_buns"].Rows.Add(buns);
            AddTcp(ds, 0x101, "192.168.1.10", "255.255.255.0", "192.168.1.1");
            ds.tcp_ip.FindByaddress(0x101).IpAdresDown = "10.0.0.1";
            ds.tcp_ip.FindByaddress(0x101).MaskaDown = "255.255.255.0";
            ds.tcp_ip.FindByaddress(0x101).ShlusDown = "10.0.0.254";
            AddTcp(ds, 0x102, "192.168.1.11", "255.255.255.0", "192.168.1.1");
            ds.AcceptChanges();
            return ds;
        }

        [Fact]
        public void IPRulesTellUnicastBroadcastMulticastAndSubnet()
        {
            bool multicast;
            Assert.True(MainForm.isAdrUnicast("192.168.1.10", "255.255.255.0", "192.168.1.1", new List<uint>(), out multicast));
            Assert.False(MainForm.isAdrUnicast("192.168.1.255", "255.255.255.0", "192.168.1.1", new List<uint>(), out multicast));
            Assert.False(multicast);
            Assert.False(MainForm.isAdrUnicast("224.0.0.5", "255.255.255.0", "192.168.1.1", new List<uint>(), out multicast));
            Assert.True(multicast);

            // адрес, широковещательный для другой подсети проекта (10.0.0.0/24 концентратора), не может быть адресом прибора
            var ds = MakeNet();
            var broadcasts = new List<uint>();
            MainForm.AllbroadcastListForming(ds, broadcasts);
            Assert.Contains(MainForm.GetUintIP("10.0.0.255"), broadcasts);
            Assert.False(MainForm.isAdrUnicast("10.0.0.255", "255.255.0.0", "10.0.0.1", broadcasts, out multicast));

            Assert.True(MainForm.isAdrAndShlus("192.168.1.10", "255.255.255.0", "192.168.1.1"));
            Assert.False(MainForm.isAdrAndShlus("192.168.1.10", "255.255.255.0", "192.168.2.1"));
            Assert.Equal(new byte[] { 192, 168, 1, 255 }, MainForm.IPMaskrdString(MainForm.GetUintIP("192.168.1.10") | 0xFF));
            Assert.Null(MainForm.IPMaskrdString("192.168.1"));

            // повтор IP адреса у двух приборов
            Assert.Empty(MainForm.CountIPEqualOneAdr(ds));
            ds.tcp_ip.FindByaddress(0x102).IPAdres = "192.168.1.10";
            Assert.Equal(new List<uint> { MainForm.GetUintIP("192.168.1.10") }, MainForm.CountIPEqualOneAdr(ds));
        }

        [Fact]
        public void TestDeviceConfigFindsUnsetDevicesAndInterfaceErrors()
        {
            var ds = MakeNet();
            string msg;
            Assert.Equal(0, MainForm.TestDeviceConfig(typeof(PHNetForm), ds, out msg));
            Assert.Equal(0, MainForm.TestDeviceConfig(typeof(BUNSForm), ds, out msg));

            // шлюз БУНС в другой подсети: ошибка интерфейса только у БУНС
            ds.tcp_ip.FindByaddress(0x102).Shlus = "192.168.7.1";
            Assert.Equal(2, MainForm.TestDeviceConfig(typeof(BUNSForm), ds, out msg));
            Assert.Contains("шлюз не в одной подсети", msg);
            Assert.Equal(0, MainForm.TestDeviceConfig(typeof(PHNetForm), ds, out msg));

            // концентратор без настроек
            ds.Tables["ph_concentrator"].Rows[0].Delete();
            Assert.Equal(1, MainForm.TestDeviceConfig(typeof(PHNetForm), ds, out msg));
        }

        [Fact]
        public void DeviceSavedToFileLoadsAtAnotherAddress()
        {
            var ds = MakeNet();
            string file = Path.Combine(Path.GetTempPath(), "olimp-dev-" + Guid.NewGuid().ToString("N") + ".xml");
            try
            {
                Assert.True(MainForm.SaveDeviceInfo(ds, 0x102, DEVICES.PH_E_PANEL, file));
                Assert.False(MainForm.SaveDeviceInfo(ds, 0x109, DEVICES.PH_E_PANEL, file));

                var target = MakeNet();
                Assert.True(MainForm.LoadDeviceInfo(target, 0x105, DEVICES.PH_E_PANEL, file));
                Assert.Equal(ZBUSBase.GetTypeStringByCode(DEVICES.PUMP_STATION_6), target.devices.FindByaddress(0x105).type);
                Assert.Single(target.Tables["ph_buns"].Select("address = " + 0x105));
                Assert.Equal("192.168.1.11", target.tcp_ip.FindByaddress(0x105).IPAdres);
                Assert.NotNull(target.devices.FindByaddress(0x102));
                Assert.Equal(4, target.devices.Count);
            }
            finally
            {
                File.Delete(file);
            }
        }

        const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
        static object Call(object o, string name, params object[] args)
        {
            return o.GetType().GetMethods(Any).First(m => m.Name == name && m.GetParameters().Length == args.Length).Invoke(o, args);
        }
        static object Field(object o, string name)
        {
            for (var t = o.GetType(); t != null; t = t.BaseType)
                if (t.GetField(name, Any) != null) return t.GetField(name, Any).GetValue(o);
            return null;
        }

        static readonly MouseEventArgs LeftClick = new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0);

        /// <summary>Файл -> Сохранить окна в file, Файл -> Открыть его: новое окно того же вида.</summary>
        static T SaveAndReopen<T>(MainForm mf, T form, string file) where T : Form
        {
            ((Dictionary<Form, string>)Field(mf, "files"))[form] = file;
            Assert.True((bool)Call(mf, "SaveProject", form, false));
            Call(mf, "OpenProject", file);
            var reopened = (T)mf.MdiChildren.Last();
            Assert.NotSame(form, reopened);
            return reopened;
        }

        /// <summary>Шаги на STA потоке; модальные окна устройств получают ответ answer, MessageBox - "Да", их тексты - в boxes</summary>
        static void OnSta(Action steps, Action<Form> answer, List<string> boxes)
        {
            Exception error = null;
            var t = new Thread(() =>
            {
                var seen = new HashSet<Form>();
                var timer = new System.Windows.Forms.Timer { Interval = 100 };
                timer.Tick += (s, e) =>
                {
                    var f = Application.OpenForms.Cast<Form>().LastOrDefault(x => x.Modal && x.Visible);
                    if (f == null || !seen.Add(f)) return;
                    if (f.GetType().Name.Contains("MessageBox"))
                    {
                        boxes.Add((string)f.GetType().GetField("msgbox_text", Any).GetValue(f));
                        f.DialogResult = DialogResult.Yes;
                    }
                    else
                        f.BeginInvoke(new Action(() => answer(f)));
                };
                timer.Start();
                try { steps(); }
                catch (Exception e) { error = e; }
                timer.Stop();
            });
            t.SetApartmentState(ApartmentState.STA);
            t.Start();
            Assert.True(t.Join(60000));
            if (error != null) throw new Exception("STA", error);
        }

        [Fact]
        public void ProjectWithLineControllerDeviceIsSavedAndReopened()
        {
            string file = Path.Combine(Path.GetTempPath(), "olimp-prj-" + Guid.NewGuid().ToString("N") + ".xml");
            var boxes = new List<string>();
            OnSta(() =>
            {
                var mf = new MainForm();
                mf.Show();
                // Файл -> Создать -> Сеть прибора: ПЧ; контроллер линии HOCHIKI на адресе 1, его устройство добавлено в окне контроллера
                Call(mf, "NewPHToolStripMenuItem_Click", mf, EventArgs.Empty);
                var ph = (PHNetForm)mf.MdiChildren[0];
                ((ToolStripButton)Field(ph, "HOCHIKIToolStripButton")).PerformClick();
                var panel = (DevicePanel)Field(ph, "SlaveDevicePanel");
                panel.devpb_MouseClick(panel.Controls["1"], LeftClick);
                Call(ph, "RemoveToolStripSelection");
                panel.devpb_MouseClick(panel.Controls["1"], LeftClick);
                Assert.Single(ph.DeviceData.hochiki_devices);

                var reopened = SaveAndReopen(mf, ph, file);
                Assert.Equal(ZBUSBase.GetTypeStringByCode(DEVICES.HOCHIKI_LC), reopened.DeviceData.devices.FindByaddress(0x101).type);
                Assert.Single(reopened.DeviceData.hochiki_devices);
                mf.Dispose();
            }, f =>
            {
                if (f is HOCHIKILCForm) { Call(f, "AddButton_Click", null, EventArgs.Empty); Call(f, "OKBtn_Click", null, EventArgs.Empty); }
                else f.DialogResult = DialogResult.OK;
            }, boxes);
            File.Delete(file);
        }

        [Fact]
        public void ModBusAdapterProjectIsReopenedInAdapterWindow()
        {
            string file = Path.Combine(Path.GetTempPath(), "olimp-mb-" + Guid.NewGuid().ToString("N") + ".xml");
            var boxes = new List<string>();
            OnSta(() =>
            {
                var mf = new MainForm();
                mf.Show();
                // Файл -> Создать -> Адаптер ModBus; прибор ПХ в вертикали адаптера на адресе 1, служебная строка devices - на адресе 0
                Call(mf, "NewModBusToolStripMenuItem_Click", mf, EventArgs.Empty);
                var mba = (ModBusAdapterForm)mf.MdiChildren[0];
                ((ToolStripButton)Field(mba, "FireToolStripButton")).PerformClick();
                var panel = (DevicePanel)Field(mba, "VerticalNetTableLayoutPanel");
                panel.devpb_MouseClick(panel.Controls["1"], LeftClick);
                Assert.NotNull(mba.DeviceData.devices.FindByaddress(0));

                var reopened = SaveAndReopen(mf, mba, file);
                Assert.Equal(ZBUSBase.GetTypeStringByCode(DEVICES.PHE_PANEL), reopened.DeviceData.devices.FindByaddress(1).type);
                mf.Dispose();
            }, f => f.Close(), boxes);
            Assert.Empty(boxes);
            File.Delete(file);
        }

        [Fact]
        public void StateTableOfModBusDeviceUnderPHAdapterIsSavedAndReopened()
        {
            string file = Path.Combine(Path.GetTempPath(), "olimp-phmb-" + Guid.NewGuid().ToString("N") + ".xml");
            var boxes = new List<string>();
            OnSta(() =>
            {
                var mf = new MainForm();
                mf.Show();
                // ПХ с адаптером ModBus 1.2; в окне адаптера - система АСУТП на порту 2, в ее таблице состояния - строка с событием
                Call(mf, "NewPHToolStripMenuItem_Click", mf, EventArgs.Empty);
                var ph = (PHNetForm)mf.MdiChildren[0];
                ((ToolStripButton)Field(ph, "AdapterKStripButton")).PerformClick();
                var panel = (DevicePanel)Field(ph, "SlaveDevicePanel");
                panel.devpb_MouseClick(panel.Controls["2"], LeftClick);
                Call(ph, "RemoveToolStripSelection");
                panel.devpb_MouseClick(panel.Controls["2"], LeftClick);
                Assert.Single(ph.DeviceData.modbus_state_event);

                var reopened = SaveAndReopen(mf, ph, file);
                Assert.Equal(0x102UL, reopened.DeviceData.modbus_state_event[0].adapter_address);
                mf.Dispose();
            }, f =>
            {
                if (f is ModBusAdapterForm)
                {
                    ((ToolStripButton)Field(f, "AddAcypButton")).PerformClick();
                    var port2 = (DevicePanel)Field(f, "Port2NetTableLayoutPanel");
                    port2.devpb_MouseClick(port2.Controls["5"], LeftClick);
                    ((ToolStripButton)Field(f, "AddAcypButton")).PerformClick();
                    port2.devpb_MouseClick(port2.Controls["5"], LeftClick);
                    f.DialogResult = DialogResult.OK;
                }
                else if (f is ModBusDeviceSForm)
                {
                    var grid = (DataGridView)Field(f, "StateEventsDataGridView");
                    var events = (DataGridViewComboBoxColumn)Field(f, "StateEventsColumn");
                    grid.Rows[0].Cells[events.Index].Value = events.Items[1];
                    Call(f, "OkButton_Click", null, EventArgs.Empty);
                }
                else f.Close();
            }, boxes);
            File.Delete(file);
        }

        [Fact]
        public void RouterEditorRefusesDuplicateAndBroadcastIP()
        {
            // концентратор 1.1 без интерфейса (его строку создает окно), у БУНС 1.2 - адрес 192.168.1.11
            var ds = MakeNet();
            ds.tcp_ip.FindByaddress(0x101).Delete();
            ds.AcceptChanges();
            var boxes = new List<string>();
            var open = new List<bool>();
            var result = DialogResult.None;
            OnSta(() =>
            {
                var frf = new FireRouterForm(0x101, false) { IsEForm = true, DeviceType = DEVICES.PH_E_ROUTER };
                frf.DeviceData.Merge(ds);
                result = frf.ShowDialog();
            }, f =>
            {
                // отказ по кнопке ОК оставляет окно открытым, верный адрес закрывает его с OK
                var ip = (Control)Field(f, "ipAddressControl1");
                var gw = (Control)Field(f, "ipMaskrdControl3");
                gw.Text = "192.168.1.1";
                Call(f, "ipMaskrdControl3_Leave", gw, EventArgs.Empty);
                foreach (var addr in new[] { "192.168.1.11", "192.168.1.255", "192.168.1.12" })
                {
                    ip.Text = addr;
                    Call(f, "ipAddressControl1_Leave", ip, EventArgs.Empty);
                    ((Button)Field(f, "OKBtn")).PerformClick();
                    open.Add(f.Visible && !f.IsDisposed && f.DialogResult == DialogResult.None);
                }
            }, boxes);
            Assert.Equal(new[] { true, true, false }, open);
            Assert.Equal(DialogResult.OK, result);
            Assert.Contains("уже назначен другому прибору", boxes[0]);
            Assert.Contains("широковещательным", boxes[1]);
        }

        [Fact]
        public void RouterEditorDeletesDeviceWithItsRowsAndRenumbersUnderItsPanel()
        {
            OnSta(() =>
            {
                // концентратор 1.1, на его адресе 3 - модуль выходов со своим устройством 1.1.3.1
                var frf = new FireRouterForm(0x101, false);
                var data = frf.DeviceData;
                AddDevice(data, 0x101, DEVICES.PH_ROUTER);
                AddDevice(data, 0x10103, DEVICES.PH_OUTPUT_RELAY);
                AddDevice(data, 0x1010301, DEVICES.PH_OUTPUT_RELAY);
                Call(frf, "DeleteDevice", 3);
                Assert.Null(data.devices.FindByaddress(0x1010301));
                // новый номер 2: концентратор 1.2 того же прибора
                ((NumericUpDown)Field(frf, "AddressNumericUpDown")).Value = 2;
                Assert.NotNull(data.devices.FindByaddress(0x102));
            }, f => f.Close(), new List<string>());
        }

        [Fact]
        public void CentralBlockAddsLightControllerWhileAnotherBlockHasDisplayOnLine2()
        {
            // центральные блоки 1 и 2, у блока 2 - ВТ на адресе 40; в блок 1 добавляется КЛО на адрес 20
            var ds = new CfgDataSet();
            AddDevice(ds, 1, DEVICES.ZEUS_PANEL);
            AddDevice(ds, 2, DEVICES.ZEUS_PANEL);
            AddDevice(ds, 2 * 256 + 40, DEVICES.REMOTE_TABLE);
            var boxes = new List<string>();
            CfgDataSet data = null;
            OnSta(() =>
            {
                var cb = new CentralBlockForm(1, false);
                cb.DeviceData.Merge(ds);
                data = cb.DeviceData;
                cb.ShowDialog();
            }, f =>
            {
                ((ToolStripButton)Field(f, "AddKloToolStripButton")).PerformClick();
                var panel = (DevicePanel)Field(f, "VerticalNetTableLayoutPanel");
                panel.devpb_MouseClick(panel.Controls["20"], LeftClick);
                f.Close();
            }, boxes);
            Assert.Empty(boxes);
            Assert.Equal(ZBUSBase.GetTypeStringByCode(DEVICES.ZEUS_LC), data.devices.FindByaddress(0x114).type);
        }

        [Fact]
        public void AMOutputEditorKeepsOverloadControlOffAfterSave()
        {
            // выход 1 модуля АМ (ПРМ-2) по "Пожар 2" без контроля перегрузки: открыт в редакторе и сохранен
            var ds = DeviceLayerTests.MakeAmOutput(out _);
            ds.ph_amout_io[0].control_overload = false;
            CfgDataSet data = null;
            OnSta(() =>
            {
                var am = new PelreVik.Ver2_0.AMOutputForm(0x105, false, DEVICES.PH_OUTPUT_VOLTAGE, false);
                am.DeviceData.Merge(ds);
                data = am.DeviceData;
                Assert.Equal(DialogResult.OK, am.ShowDialog());
            }, f => Call(f, "OKBtn_Click", null, EventArgs.Empty), new List<string>());
            Assert.Equal(0, ZBUSBase.GetConfigAmOutput(data, DEVICES.PH_OUTPUT_VOLTAGE, data.devices.FindByaddress(0x105), 2)[1][0][9]);
        }

        [Fact]
        public void UserPropChecksOldPasswordThreeTimesAndConfirmation()
        {
            var configXml = typeof(MainForm).Assembly.GetType("PelreVik.ConfigXML");
            var cfg = Activator.CreateInstance(configXml, true);
            string file = Path.Combine(Directory.GetCurrentDirectory(), "PelreVikSetting.xml");
            byte[] shipped = File.ReadAllBytes(file);       // файл настроек, поставляемый с программой: admin, 1111
            var boxes = new List<string>();
            try
            {
                OnSta(() =>
                {
                    var dp = (DataProperties)Call(cfg, "ReadDataConfig");
                    Assert.Equal("1111", dp.Password);
                    var form = new FormUserProp(dp);
                    Action<string, string, string> ok = (old, p1, p2) =>
                    {
                        ((TextBox)Field(form, "PasswordOld")).Text = old;
                        ((TextBox)Field(form, "PasswordBox1")).Text = p1;
                        ((TextBox)Field(form, "PasswordBox2")).Text = p2;
                        Call(form, "button1_Click", null, EventArgs.Empty);
                    };
                    // подтверждение не совпадает
                    ok("1111", "2222", "3333");
                    Assert.Equal(DialogResult.None, form.DialogResult);
                    Assert.Contains("не совпадают", boxes.Last());
                    // новый пароль записан в файл настроек
                    ok("1111", "2222", "2222");
                    Assert.Equal(DialogResult.OK, form.DialogResult);
                    Assert.Equal("2222", ((DataProperties)Call(cfg, "ReadDataConfig")).Password);
                    // три неверных старых пароля: отказ
                    form = new FormUserProp((DataProperties)Call(cfg, "ReadDataConfig"));
                    ok("1111", "5555", "5555");
                    ok("1111", "5555", "5555");
                    Assert.Equal(DialogResult.None, form.DialogResult);
                    ok("1111", "5555", "5555");
                    Assert.Equal(DialogResult.Cancel, form.DialogResult);
                    Assert.Contains("введено неправильно", boxes.Last());
                    Assert.Equal("2222", ((DataProperties)Call(cfg, "ReadDataConfig")).Password);
                }, f => f.Close(), boxes);
            }
            finally
            {
                File.WriteAllBytes(file, shipped);
            }
        }
    }
}
