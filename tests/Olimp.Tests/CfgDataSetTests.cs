using System;
using System.Data;
using System.IO;
using System.Xml;
using PelreVik;
using Xunit;

namespace Olimp.Tests
{
    public class CfgDataSetTests
    {
        // Проект: ФЭМ (ph_mapt) с двумя шлейфами и зоной, ЛК (ph_lc) с датчиком HOCHIKI, его выходом и зоной.
        static CfgDataSet MakeProject()
        {
            var ds = new CfgDataSet();
            foreach (ulong adr in new ulong[] { 1, 2 })
            {
                var dev = ds.devices.NewdevicesRow();
                dev.address = adr;
                dev.type = adr == 1 ? "ФЭМ" : "ЛК";
                dev.level_id = "PH_ROUTER";
                dev.NumPR = 0;
                ds.devices.AdddevicesRow(dev);
            }
            var zone = ds.zones_f.Newzones_fRow();
            zone.number = 5; zone.text = "Зона 5";
            ds.zones_f.Addzones_fRow(zone);

            var mapt = ds.ph_mapt.Newph_maptRow();
            mapt.address = 1; mapt.text = "ФЭМ";
            ds.ph_mapt.Addph_maptRow(mapt);
            for (byte n = 1; n <= 2; n++)
            {
                var loop = ds.mapt_loops.Newmapt_loopsRow();
                loop.mapt_address = 1; loop.loop_number = n; loop.enabled = n == 1;
                ds.mapt_loops.Addmapt_loopsRow(loop);
            }
            var mz = ds.mapt_zones.Newmapt_zonesRow();
            mz.mapt_address = 1; mz.zone_number = 5; mz.condition = "пожар";
            ds.mapt_zones.Addmapt_zonesRow(mz);

            var lc = ds.ph_lc.Newph_lcRow();
            lc.address = 2;
            ds.ph_lc.Addph_lcRow(lc);
            var hd = ds.hochiki_devices.Newhochiki_devicesRow();
            hd.lc_address = 2; hd.hdev_adr = 3; hd.type = "ДИП";
            ds.hochiki_devices.Addhochiki_devicesRow(hd);
            var io = ds.hochiki_io.Newhochiki_ioRow();
            io.lc_address = 2; io.hdev_adr = 3; io.io_number = 1; io.isinput = false; io.zone = 5;
            ds.hochiki_io.Addhochiki_ioRow(io);
            var hz = ds.hochiki_zones.Newhochiki_zonesRow();
            hz.lc_address = 2; hz.hdev_adr = 3; hz.output = 1; hz.zone_number = 5;
            ds.hochiki_zones.Addhochiki_zonesRow(hz);
            return ds;
        }

        [Fact]
        public void ProjectSavedAsDiffGramIsReadBackWithItsChildren()
        {
            var ds = MakeProject();
            ds.AcceptChanges();
            string file = Path.GetTempFileName();
            ds.WriteXml(file, XmlWriteMode.DiffGram);   // как ReadWriteForm

            var back = new CfgDataSet();                 // как ServerForm.OpenProjectBtn_Click
            var settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };
            using (XmlReader reader = XmlReader.Create(file, settings))
                back.ReadXml(reader);
            File.Delete(file);

            var fem = (CfgDataSet.devicesRow[])back.devices.Select("type = 'ФЭМ'");
            Assert.Equal(1UL, Assert.Single(fem).address);
            var mapt = back.ph_mapt.FindByaddress(1);
            Assert.Same(mapt, back.devices.FindByaddress(1).Getph_maptRows()[0]);
            Assert.Equal(2, mapt.Getmapt_loopsRows().Length);
            Assert.True(back.mapt_loops.FindBymapt_addressloop_number(1, 1).enabled);
            Assert.Equal("Зона 5", Assert.Single(mapt.Getmapt_zonesRows()).zones_fRow.text);

            var hd = Assert.Single(back.ph_lc.FindByaddress(2).Gethochiki_devicesRows());
            var io = Assert.Single(hd.Gethochiki_ioRows());
            Assert.Same(hd, io.hochiki_devicesRowParent);
            Assert.Equal((ushort)5, Assert.Single(io.Gethochiki_zonesRows()).zone_number);
            Assert.Throws<StrongTypingException>(() => io.delay);
        }

        [Fact]
        public void RowsBreakingAKeyOrARelationAreRefused()
        {
            var ds = MakeProject();
            var dup = ds.devices.NewdevicesRow();
            dup.address = 1;
            Assert.Throws<ConstraintException>(() => ds.devices.AdddevicesRow(dup));

            var orphan = ds.mapt_loops.Newmapt_loopsRow();
            orphan.mapt_address = 7; orphan.loop_number = 1;
            Assert.Throws<InvalidConstraintException>(() => ds.mapt_loops.Addmapt_loopsRow(orphan));

            var noZone = ds.hochiki_zones.Newhochiki_zonesRow();
            noZone.lc_address = 2; noZone.hdev_adr = 3; noZone.output = 1; noZone.zone_number = 9;
            Assert.Throws<InvalidConstraintException>(() => ds.hochiki_zones.Addhochiki_zonesRow(noZone));

            // удаление устройства уносит его записи (каскад)
            ds.devices.FindByaddress(1).Delete();
            Assert.Null(ds.ph_mapt.FindByaddress(1));
            Assert.Empty(ds.mapt_loops.Select());
        }

        [Fact]
        public void EditorsCopyMergedBackUpdatesRowsInPlace()
        {
            // как FireRouterForm с BUNSForm: DeviceData.Merge(cdata), правка, cdata.Merge(DeviceData)
            var cdata = MakeProject();
            cdata.AcceptChanges();
            var edit = new CfgDataSet();
            edit.Merge(cdata);
            edit.AcceptChanges();
            edit.ph_mapt.FindByaddress(1).text = "ФЭМ-2";
            edit.mapt_loops.FindBymapt_addressloop_number(1, 2).Delete();

            cdata.Merge(edit);
            Assert.Equal(1, cdata.ph_mapt.Count);
            Assert.Equal("ФЭМ-2", cdata.ph_mapt[0].text);
            Assert.Single(cdata.ph_mapt[0].Getmapt_loopsRows());
        }

        [Fact]
        public void OpisSelectionIsSavedAndLoadedAsXml()
        {
            // как AddAllSelectRecordForm.SaveDeviceList_Click / LoadDeviceList_Click
            var vpds = new OpisDataSet();
            var row = vpds.DeviceLst.NewDeviceLstRow();
            row.fulladress = 0x0102; row.dev_address = 2; row.A1 = 1; row.A0 = 0;
            row.name = "МАПТ"; row.text = "МАПТ 1.2"; row.isadapter = true; row.devtypes = 7;
            vpds.DeviceLst.AddDeviceLstRow(row);
            var ev = vpds.EventCode.NewEventCodeRow();
            ev.code = 42;
            vpds.EventCode.AddEventCodeRow(ev);
            vpds.AcceptChanges();
            string file = Path.GetTempFileName();
            vpds.WriteXml(file);

            var back = new OpisDataSet();
            var settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };
            using (XmlReader reader = XmlReader.Create(file, settings))
                back.ReadXml(reader);
            File.Delete(file);
            var dev = Assert.Single((OpisDataSet.DeviceLstRow[])back.DeviceLst.Select());
            Assert.Equal(0x0102UL, dev.fulladress);
            Assert.Equal("МАПТ 1.2", dev.text);
            Assert.True(dev.isadapter);
            Assert.Equal((byte)7, dev.devtypes);
            Assert.Equal(42, Assert.Single((OpisDataSet.EventCodeRow[])back.EventCode.Select()).code);
        }
    }
}
