using System;
using System.Collections.Generic;
using System.IO;
using PelreVik;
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
    }
}
