using System;
using System.Data;
using System.Text;
using PelreVik;
using ZBUS;
using Xunit;

namespace Olimp.Tests
{
    // Слой устройств 003: образ конфигурации, который строит ZBUSBase, разбор строк журнала (0xB4) и время сообщений.
    public class DeviceLayerTests
    {
        // Модуль АМ с двумя выходами: выход 1 по "Пожар 2" в зоне 10, выход 2 не задан.
        internal static CfgDataSet MakeAmOutput(out CfgDataSet.devicesRow dev)
        {
            var ds = new CfgDataSet();
            dev = ds.devices.NewdevicesRow();
            dev.address = 0x0105;
            dev.type = ZBUSBase.GetTypeStringByCode(DEVICES.PH_OUTPUT_VOLTAGE);
            dev.level_id = "PH_ROUTER";
            dev.NumPR = 0;
            ds.devices.AdddevicesRow(dev);

            var am = ds.ph_amout.Newph_amoutRow();
            am.address = 0x0105; am.flagControl = 1; am.numberZone = 10; am.textZone = "Зона АМ"; am.modification = "";
            ds.ph_amout.Addph_amoutRow(am);
            for (byte n = 1; n <= 2; n++)
            {
                var io = ds.ph_amout_io.Newph_amout_ioRow();
                io.address = 0x0105; io.io_num = n; io.controlZone = 3; io.text = "Выход" + n;
                io.activation = ZBUSBase.GetNoticeStringByCode(n == 1 ? NOTICES.FIRE_2 : NOTICES.NO_NOTICES);
                io.deactivation = ZBUSBase.GetNoticeStringByCode(NOTICES.FAULT_OPEN_CIRCUIT);
                io.activationMessage = io.deactivationMessage = ZBUSBase.GetNoticeStringByCode(NOTICES.NO_NOTICES);
                io.delay = 0x0102; io.duration = 0x0304; io.control_overload = true; io.offZone = 9;
                ds.ph_amout_io.Addph_amout_ioRow(io);
            }
            var zf = ds.zones_f.Newzones_fRow();
            zf.number = 10;
            ds.zones_f.Addzones_fRow(zf);
            var z = ds.modules_zones.Newmodules_zonesRow();
            z.address = 0x0105; z.io_num = 1; z.zone_number = 10;
            ds.modules_zones.Addmodules_zonesRow(z);
            return ds;
        }

        [Fact]
        public void AmOutputImage_FirstVersion_HoldsNoticeCodesTimesTextAndZoneBits()
        {
            var ds = MakeAmOutput(out var dev);
            byte[][][] img = ZBUSBase.GetConfigAmOutput(ds, DEVICES.PH_OUTPUT_VOLTAGE, dev, 1);

            Assert.Equal(3, img.Length);
            byte[] page = img[1][0];
            Assert.Equal((byte)NOTICES.FIRE_2, page[0]);
            Assert.Equal((byte)NOTICES.FAULT_OPEN_CIRCUIT, page[1]);
            Assert.Equal(new byte[] { 0x02, 0x01, 0x04, 0x03, 1 }, new[] { page[2], page[3], page[4], page[5], page[6] });
            Assert.Equal(Encoding.GetEncoding(1251).GetBytes("Выход1"), new ArraySegment<byte>(page, 7, 6));
            Assert.Null(img[1][1]);                   // выход без извещения активации не пишется
            Assert.Equal(1 << 2, img[2][0][1]);       // зона 10: байт 1, бит 2
        }

        [Fact]
        public void AmOutputImage_SecondVersion_AddsZoneControlPage()
        {
            var ds = MakeAmOutput(out var dev);
            byte[][][] img = ZBUSBase.GetConfigAmOutput(ds, DEVICES.PH_OUTPUT_VOLTAGE, dev, 2000);

            Assert.Equal(4, img.Length);
            Assert.Equal(3, img[1][0][0]);            // зона управления
            Assert.Equal((byte)NOTICES.FIRE_2, img[1][0][1]);
            Assert.Equal(9, img[1][0][10]);           // зона отключения
            Assert.Equal(new byte[] { 1, 10 }, new[] { img[3][0][0], img[3][0][1] });
            Assert.Equal(Encoding.GetEncoding(1251).GetBytes("Зона АМ"), new ArraySegment<byte>(img[3][0], 3, 7));
        }

        // строка, у которой все поля заданы: нули и пустые строки
        static T Zeroed<T>(T row) where T : DataRow
        {
            foreach (DataColumn c in row.Table.Columns)
                row[c] = c.DataType == typeof(string) ? "" : Convert.ChangeType(0, c.DataType);
            return row;
        }

        [Fact]
        public void AmImages_TakeTheFirstTwentyCharactersOfALongIoText()
        {
            const string text = "Дымоудаление, корпус Б, эт.2";
            byte[] first20 = Encoding.GetEncoding(1251).GetBytes(text.Substring(0, 20));
            var ds = MakeAmOutput(out var dev);
            ds.ph_amout_io[0].text = text;
            Assert.Equal(first20, new ArraySegment<byte>(ZBUSBase.GetConfigAmOutput(ds, DEVICES.PH_OUTPUT_RELAY, dev, 1)[1][0], 7, 20));
            Assert.Equal(first20, new ArraySegment<byte>(ZBUSBase.GetConfigAmOutput(ds, DEVICES.PH_OUTPUT_RELAY, dev, 2000)[1][0], 12, 20));

            var amin = Zeroed(ds.ph_amin.Newph_aminRow());
            amin.address = dev.address;
            ds.ph_amin.Addph_aminRow(amin);
            var io = Zeroed(ds.ph_amin_io.Newph_amin_ioRow());
            io.address = dev.address; io.io_num = 1; io.text = text;
            ds.ph_amin_io.Addph_amin_ioRow(io);
            Assert.Equal(first20, new ArraySegment<byte>(ZBUSBase.GetConfigAmInput(ds, dev, 1)[1][0], 5, 20));
            Assert.Equal(first20, new ArraySegment<byte>(ZBUSBase.GetConfigAmInput(ds, dev, 2000)[1][0], 9, 20));
        }

        [Fact]
        public void GasUnitImage_HasTheGasBitBesideTheFireDecision()
        {
            var ds = new CfgDataSet();
            var dev = ds.devices.NewdevicesRow();
            dev.address = 0x0105; dev.type = ZBUSBase.GetTypeStringByCode(DEVICES.FEM_GAS); dev.level_id = "PH_ROUTER";
            ds.devices.AdddevicesRow(dev);
            var mapt = Zeroed(ds.ph_mapt.Newph_maptRow());
            mapt.address = 0x0105; mapt.modification = dev.type;
            mapt.fire_decision = ZBUSBase.FEMSTR_FIREDECISION_2INANY;
            ds.ph_mapt.Addph_maptRow(mapt);
            // 1 (без подтверждений) + 0x10 (по двум датчикам в любых шлейфах) + 0x20 (газ)
            Assert.Equal(0x31, ZBUSBase.GetConfigMapt(ds, DEVICES.FEM_GAS, dev, 23)[1][0][0]);
            Assert.Equal(0x31, ZBUSBase.GetConfigMapt(ds, DEVICES.FEM_GAS, dev, 1)[1][0][0]);
        }

        [Fact]
        public void ReadBackCompare_AcceptsOnlyZeroPaddingBeyondTheShorterArray()
        {
            Assert.True(StaticFunction.CompareBytearrays(new byte[] { 5, 6 }, new byte[] { 5, 6, 0, 0 }, 0));
            Assert.True(StaticFunction.CompareBytearrays(new byte[] { 5, 0, 0 }, new byte[] { 5 }, 0));
            Assert.False(StaticFunction.CompareBytearrays(new byte[] { 5, 6, 1, 0 }, new byte[] { 5, 6 }, 0));
        }

        [Fact]
        public void PanelChildList_TakesTheAddressFromThePageAndThePlaceInIt()
        {
            var panel = new BaseDevice(5) { DevType = DEVICES.PH_PANEL };
            var page = new byte[32];
            page[5] = (byte)DEVICES.HOCHIKI_LC;
            panel.ReadSizeConfChange(0x402, page);   // вторая страница: адреса 32..63
            var child = Assert.Single(panel.GetChildrnList(false));
            Assert.Equal(37, child.Adress);
        }

        [Fact]
        public void PumpStation_ReadAgain_ReplacesItsRows()
        {
            var ds = new CfgDataSet();
            var ps = new BaseDevice(0x0107) { DevType = DEVICES.PUMP_STATION_3 };
            ps.FormTableDown_PUMP_STATION(ds, 0, false);
            ps.FormTableDown_PUMP_STATION(ds, 0, false);
            Assert.NotNull(ds.devices.FindByaddress(0x0107));
        }

        // строка журнала: номер 0x0102, код 18, тип, доп., зона 300, A2 A1 A0 CU, доп.код, время 10:20:30 25.12.24
        static byte[] JurRow(ushort num, byte day) => new byte[]
            { (byte)num, (byte)(num >> 8), 18, (byte)DEVICES.PH_OUTPUT_RELAY, 0, 0x2C, 0x01, 3, 4, 5, 6, 7, 10, 20, 30, day, 12, 24 };

        [Fact]
        public void JurnalRow_IsParsedFromPage()
        {
            var r = new ActiveStateJurRow(JurRow(0x0102, 25));
            Assert.Equal(0x0102, r.N_str);
            Assert.Equal(18, r.Event_kod);
            Assert.Equal(DEVICES.PH_OUTPUT_RELAY, r.Typ_dev);
            Assert.Equal(300, r.Zone);
            Assert.Equal(new byte[] { 3, 4, 5, 6, 7 }, new[] { r.A2, r.A1, r.A0, r.CU, r.Kod_dop });
            Assert.Equal(new DateTime(2024, 12, 25, 10, 20, 30), r.DT);
        }

        [Fact]
        public void JurnalRow_WithImpossibleDate_KeepsTheValidFields()
        {
            var r = new ActiveStateJurRow(JurRow(1, 32));   // 32 декабря
            Assert.Equal(new DateTime(2024, 12, 1, 10, 20, 30), r.DT);
            Assert.Equal(18, r.Event_kod);
        }

        [Fact]
        public void Jurnal_SameRowNumberReplaces_EndOfJurnalIsEmpty()
        {
            var jur = new ActiveStateJur(Type_Active_Jurnal.Common);
            jur.ChangeRow(JurRow(7, 25));
            byte[] again = JurRow(7, 25); again[2] = 0xF2;
            jur.ChangeRow(again);
            jur.ChangeRow(JurRow(8, 25));

            Assert.Equal(2, jur.KolRow);
            Assert.Equal(0xF2, jur.FindNumStr(7).Event_kod);
            Assert.True(jur.FindAdrKod(6, 3, 4, 5, 18));
            Assert.True(jur.IsEmptyPageJurD(new byte[18] { 0, 0, 2, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0 }));
            Assert.False(jur.IsEmptyPageJurD(JurRow(8, 25)));
        }

        [Fact]
        public void MessageTime_IsTheLocalTime()
        {
            byte[] t = DBSystemTime.GetTimeZBus();   // часы, минуты, секунды, день, месяц, год
            DateTime now = DateTime.Now;
            var got = new DateTime(2000 + t[5], t[4], t[3], t[0], t[1], t[2]);
            Assert.InRange((now - got).TotalSeconds, -2, 2);
        }
    }
}
