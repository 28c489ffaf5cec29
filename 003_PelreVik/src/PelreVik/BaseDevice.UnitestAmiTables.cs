/*
 * Rebuilds this device's rows in a CfgDataSet from configuration records read from the device,
 * with one entry point for a UNITEST line controller and one for an AMI device. Each entry point
 * first removes the rows already stored under FullAdress, adds the device through
 * AddOneDeviceInDataSet, and then reads records with ReadSizeConfCount, GetReadConfKeyAll and
 * GetOneReadConfSize. A record key packs a volume and a record number as volume*256+record. Fixed
 * byte positions in each record are copied into typed rows. The two private helpers each turn one
 * raw input/output record into a row and commit it.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Collections;
using System.Data.OleDb;
using ZBUS;
using System.Data;

namespace PelreVik
{
    public partial class BaseDevice
    {
        /// <summary>
        /// Each configuration key is dispatched by its volume: volume 2 holds the UNITEST device
        /// list and the controller CRC, volume 3 the adjacent-controller address, volume 4 the
        /// first input/output of a device (which also pulls in volumes 5 and 6), and volumes 7 and
        /// 8 the zones for device outputs.
        /// </summary>
        public void FormTableDown_UNITEST_LC(CfgDataSet target, Byte adapterAdres, bool fromSizeConf)
        {
            // SortedList.Add throws ArgumentException on a key that is already present, so two
            // zones_f rows with the same number stop the method before any table is changed.
            SortedList<UInt16, CfgDataSet.zones_fRow> ZonesLine = new SortedList<ushort, CfgDataSet.zones_fRow>();
            foreach (CfgDataSet.zones_fRow znHTable in target.zones_f.Rows)
            {
                ZonesLine.Add(znHTable.number, znHTable);
            }

            // The old pu_lc and unitest rows for this address are cleared only when a devices row
            // exists; without one they stay and the rows added below sit beside them.
            CfgDataSet.devicesRow DevTab = target.devices.FindByaddress(this.FullAdress);
            if (DevTab != null)
            {
                target.devices.RemovedevicesRow(DevTab);
                target.devices.AcceptChanges();
                CfgDataSet.pu_lcRow PUTab = target.pu_lc.FindByaddress(this.FullAdress);
                if (PUTab != null)
                {
                    target.pu_lc.Removepu_lcRow(PUTab);
                }
                target.pu_lc.AcceptChanges();

                // The filter puts FullAdress into the expression as a plain decimal number.
                CfgDataSet.unitest_deviceRow[] mass1 = (CfgDataSet.unitest_deviceRow[])target.unitest_device.Select(string.Format("lc_address={0}", this.FullAdress));
                if (mass1 != null)
                {
                    for (int i = 0; i < mass1.Length; i++)
                    {
                        target.unitest_device.Removeunitest_deviceRow(mass1[i]);
                    }
                }

                target.unitest_device.AcceptChanges();

                CfgDataSet.unitest_ioRow[] mass2 = (CfgDataSet.unitest_ioRow[])target.unitest_io.Select(string.Format("lc_address={0}", this.FullAdress));
                if (mass2 != null)
                {
                    for (int i = 0; i < mass2.Length; i++)
                    {
                        target.unitest_io.Removeunitest_ioRow(mass2[i]);
                    }
                }

                target.unitest_io.AcceptChanges();

                CfgDataSet.unitest_zonesRow[] mass3 = (CfgDataSet.unitest_zonesRow[])target.unitest_zones.Select(string.Format("lc_address={0}", this.FullAdress));
                if (mass3 != null)
                {
                    for (int i = 0; i < mass3.Length; i++)
                    {
                        target.unitest_zones.Removeunitest_zonesRow(mass3[i]);
                    }
                }

                target.unitest_zones.AcceptChanges();
            }

            CfgDataSet.pu_lcRow puRow = null;
            // 2-й том
            CfgDataSet.unitest_deviceRow UDevRow = null;//Unitest
            CfgDataSet.unitest_ioRow UIoTable = null;//Unitest
            CfgDataSet.unitest_zonesRow UnZonesRow = null;//Unitest
            int kol_size = 0;
            uint[] Keys = new uint[200];
            Byte[] tomData = null;
            byte[] databyte = new byte[2];
            uint n_tom = 0;
            uint n_str = 0;
            // The pu_lc row is added and committed here, before any record is read, so the volume
            // 2 record 27 and volume 3 branches below can find it by address.
            this.AddOneDeviceInDataSet(target);
            puRow = target.pu_lc.Newpu_lcRow();
            puRow.address = this.FullAdress;
            target.pu_lc.Addpu_lcRow(puRow);
            target.pu_lc.AcceptChanges();
            kol_size = this.ReadSizeConfCount();            
            // The loops below read only the first kol_size entries, so the key array must hold at
            // least that many.
            Keys = this.GetReadConfKeyAll();
            StringBuilder stBKeys = new StringBuilder(string.Format("FormTableDown_UnitestLC->kol_size {0} :", kol_size));
            for (int i = 0; i < kol_size; i++)
                stBKeys.AppendFormat(" {0:x}", Keys[i]);
            if (stBKeys.Length > 0)
                PelreVik.PelreVikMain.AddUserLogEntry(stBKeys.ToString());
            if (kol_size > 0)
            {                
                for (int i = 0; i < kol_size; i++)
                {
                    tomData = this.GetOneReadConfSize(Keys[i]);
                    // Example: key 0x0203 (515) gives n_tom 2 and n_str 3, and key 0x0407 gives
                    // volume 4, device 7.
                    n_tom = Keys[i] / 256;
                    n_str = Keys[i] % 256;
                    // A record must have at least two bytes to be handled at all.
                    if ((tomData != null) && (tomData.Length > 1))
                    {
                        // A first byte of 0xFF means an empty record only for volumes 4 to 6;
                        // records of other volumes are handled even when they start with 0xFF.
                        if ((tomData[0] != 255) || n_tom < 4 || n_tom > 6)
                        {
                            PelreVikMain.AddUserLogEntry(string.Format("{3}{4}FormTableDown_UNITESTLC->i {2} n_tom {0} n_str {1} {5}", n_tom, n_str, i, " %%", " _F:", ZBUS.StaticFunction.getDataText(tomData)));
                            switch (n_tom)
                            {
                                case 2:// unitest_device
                                    // Record 27 of volume 2 carries the controller CRC instead of
                                    // device entries.
                                    if (n_str != 27)
                                    {
                                        // A volume 2 record holds up to five 6-byte device
                                        // entries: address, type code, two serial bytes, reserve
                                        // and CRC.
                                        for (int j = 0; j < 5; j++)
                                        {
                                            // An entry is read only if the whole 6-byte slot fits
                                            // and its type byte is not 0xFF; for example, a
                                            // 14-byte record yields slots 0 and 1 only, since slot
                                            // 2 would need 18 bytes.
                                            if ((tomData.Length >= (j + 1) * 6) && (tomData[j * 6 + 1] != 255))
                                            {
                                                UDevRow = target.unitest_device.Newunitest_deviceRow();
                                                UDevRow.lc_address = this.FullAdress;
                                                UDevRow.hdev_adr = tomData[j * 6 + 0];
                                                ZBUS.UNITESTDEVICES typ = ZBUS.UNITESTDEVICES.UNKNOWN;
                                                try { typ = (ZBUS.UNITESTDEVICES)tomData[j * 6 + 1]; }
                                                catch (Exception) { PelreVikMain.AddUserLogEntry(string.Format("{1} Несушествующий тип UNITEST {0}", tomData[j * 6 + 1], "_DRV_WARNING_ ")); }
                                                UDevRow.type = UNITESTBase.GetTypeStringByCode(typ);
                                                databyte[0] = tomData[j * 6 + 2];
                                                databyte[1] = tomData[j * 6 + 3];
                                                // BitConverter uses the host byte order, so on a
                                                // little-endian machine the serial is byte 2 plus
                                                // byte 3 times 256.
                                                UDevRow.sn_num = BitConverter.ToUInt16(databyte, 0);
                                                UDevRow.reserv = tomData[j * 6 + 4];
                                                UDevRow.CRC = tomData[j * 6 + 5];
                                                target.unitest_device.Addunitest_deviceRow(UDevRow);
                                                target.unitest_device.AcceptChanges();
                                            }
                                        }                                        
                                    }
                                    else
                                    {
                                        puRow = target.pu_lc.FindByaddress(this.FullAdress);
                                        if (puRow == null)
                                            break;
                                        databyte[0] = tomData[0];
                                        databyte[1] = tomData[1];
                                        // The first two bytes form the controller CRC in the same
                                        // host byte order.
                                        puRow.CRC = BitConverter.ToUInt16(databyte, 0);
                                        puRow.typAddressLine = 1;
                                        puRow.reservAddress = 0;
                                        target.pu_lc.AcceptChanges();
                                    }
                                    break;
                                case 3:
                                    if (tomData.Length >= 4)
                                    {
                                        // LC
                                        puRow = target.pu_lc.FindByaddress(this.FullAdress);
                                        if (puRow == null)
                                            break;
                                        // Byte 3 of the volume 3 record is the address line type;
                                        // bytes 0 to 2 are the adjacent controller address, lowest
                                        // byte first.
                                        puRow.typAddressLine = tomData[3];
                                        ulong dopAdr = 0;
                                        // All three address bytes 0xFF mean no adjacent
                                        // controller, so reservAddress stays 0.
                                        if (!(tomData[0] == 0xff && tomData[1] == 0xff && tomData[2] == 0xff))
                                        {
                                            // Bytes 1 and 2 both zero put the adjacent controller
                                            // under the same board or hub, so only the lowest byte
                                            // of FullAdress is replaced; e.g. FullAdress 0x030512
                                            // with byte 0 = 0x14 gives 0x030514.
                                            if ((tomData[1] == 0x00) && (tomData[2] == 0x00))
                                            {
                                                if ((tomData[0] != 0x00) && (tomData[0] != 0xff))
                                                {
                                                    dopAdr = (this.FullAdress / (256)) * 256 + tomData[0];
                                                    PelreVikMain.AddUserLogEntry(string.Format("{1} смкжный и данный под одной платой или концентратором {0} adr {2:x} adrDop {3:x}",
                                                        tomData[0], " _DRV_INF_ ", this.FullAdress, dopAdr));
                                                }
                                            }
                                            else if ((tomData[1] != 0x00) && (tomData[1] != 0xff)
                                                  && (tomData[2] != 0x00) && (tomData[2] != 0xff))
                                            {
                                                // When both upper bytes are valid, byte 2 must equal
                                                // the third byte of FullAdress; otherwise only a
                                                // warning is logged and reservAddress stays 0.
                                                if ((this.FullAdress / 256 / 256) % 256 != tomData[2])
                                                    PelreVikMain.AddUserLogEntry(string.Format("{3}FormTableDown_UNITESTLC->i {2} n_tom {0} n_str {1} ошибка в адресации смежного Кш-Ю {4:x}", n_tom, n_str, i, "_DRV_WARNING_ ", this.FullAdress));
                                                else if ((tomData[0] != 0x00) && (tomData[0] != 0xff))
                                                {
                                                    // Keeps FullAdress from its third byte up and
                                                    // replaces the two low bytes; e.g. FullAdress
                                                    // 0x030512 with bytes {0x14, 0x07, 0x03} gives
                                                    // 0x030714.
                                                    dopAdr = (this.FullAdress / 256 / 256 * 256 + tomData[1]) * 256 + tomData[0];
                                                    PelreVikMain.AddUserLogEntry(string.Format("{1} смкжный и данный под разными концентраторами {0} adr {2:x} adrDop {3:x}",
                                                        tomData[0], " _DRV_INF_ ", this.FullAdress, dopAdr));
                                                }
                                            }
                                            else if ((tomData[2] == 0x00) || (tomData[2] == 0xff))
                                            {
                                                // Byte 2 is 0x00 or 0xFF here; the adjacent address
                                                // is taken as a two-byte address when byte 1 equals
                                                // the third byte of FullAdress.
                                                if ((this.FullAdress / 256 / 256) % 256 == tomData[1])
                                                {
                                                    // Example: bytes {0x14, 0x07, 0xFF} give 0x0714.
                                                    dopAdr = (ulong)(tomData[1] * 256 + tomData[0]);
                                                    PelreVikMain.AddUserLogEntry(string.Format("{1} смежный под платой данный под концентратором {0} adr {2:x} adrDop {3:x}",
                                                        tomData[0], " _DRV_INF_ ", this.FullAdress, dopAdr));
                                                }
                                                else
                                                {
                                                    // The second byte of FullAdress moves up to the
                                                    // third position; e.g. FullAdress 0x0512 with bytes
                                                    // {0x14, 0x07, 0x00} gives (0x05*256+0x07)*256+0x14
                                                    // = 0x050714.
                                                    dopAdr = (((this.FullAdress / 256) % 256) * 256 + tomData[1]) * 256 + tomData[0];
                                                    PelreVikMain.AddUserLogEntry(string.Format("{1} смкжный  под  концентратором данный под платой {0} adr {2:x} adrDop {3:x}",
                                                        tomData[0], " _DRV_INF_ ", this.FullAdress, dopAdr));
                                                }
                                            }
                                        }
                                        // When no branch matched, for example byte 1 is 0x00 or
                                        // 0xFF while byte 2 is a valid value, 0 is stored; this
                                        // row is committed after the loop.
                                        puRow.reservAddress = dopAdr;
                                    }
                                    else
                                    {
                                        PelreVikMain.AddUserLogEntry(string.Format("{3}FormTableDown_UNITESTLC->i {2} n_tom {0} n_str {1} длина меньше ожидаемого", n_tom, n_str, i, "_DRV_WARNING_ "));
                                    }
                                    break;
                                case 4://unitest_io
                                    // Byte 0 of a volume 4 record is the UNITEST type code of
                                    // device n_str.
                                    if (tomData.Length > 0 && tomData[0] != 0xff)
                                    {
                                        ZBUS.UNITESTDEVICES typeUnitest = ZBUS.UNITESTDEVICES.UNKNOWN;
                                        // The lookup succeeds only if a volume 2 record listing
                                        // this device was handled earlier in the key loop.
                                        UDevRow = target.unitest_device.FindBylc_addresshdev_adr(this.FullAdress, n_str);
                                        // The record is rejected for the device row when the
                                        // device is missing or when its stored type, turned back
                                        // into a code, differs from byte 0.
                                        if (UDevRow == null || (UDevRow != null && tomData[0] != (byte)UNITESTBase.GetCodeByTypeString(UDevRow.type)))
                                        {
                                            if (UDevRow == null)
                                                PelreVikMain.AddUserLogEntry(string.Format("{2} Устройство не было создано (не прописано во 2 томе) adr {0}  typ {1}",
                                                    n_str, tomData[0], "_DRV_WARNING_ "));
                                            else
                                                PelreVikMain.AddUserLogEntry(string.Format("{3} Устройство не того типа ( прописано во 2 томе с другим типом чем в 5)  adr{0}   typ(5) {1} typ(2) {2}",
                                                    n_str, tomData[0], UDevRow.type, "_DRV_WARNING_ "));
                                        }
                                        else
                                        {
                                            // Byte 8 is read here, so a matching volume 4 record
                                            // must be at least 9 bytes long.
                                            UDevRow.param = tomData[8];
                                            try { typeUnitest = (ZBUS.UNITESTDEVICES)tomData[0]; }
                                            catch (Exception) { PelreVikMain.AddUserLogEntry(string.Format("{1} Несушествующий тип UNITEST {0}", tomData[0], "_DRV_WARNING_ ")); }
                                        }
                                        // An I/O row is still added when the type does not match;
                                        // in that case typeUnitest stays UNKNOWN.
                                        if (UDevRow != null)// если устройство законно или не определено
                                        {
                                            PelreVikMain.AddUserLogEntry(string.Format("{3}{4}FormTableDown_UNITESTLC->i {2} n_tom {0} n_str {1} {5}", 4, n_str, i, " %%", " _F:", ZBUS.StaticFunction.getDataText(tomData)));
                                            // Volume 4 supplies I/O number 1 of the device.
                                            UIoTable = AddIOToUnitestTable(target, UIoTable, n_str, typeUnitest, 1, tomData);                                            
                                        }
                                        // 1280 is 5*256, the volume 5 record for the same device,
                                        // stored as I/O number 2; volumes 5 and 6 are read only
                                        // here, and this happens even when no device row was
                                        // found.
                                        byte[] tempData = this.GetOneReadConfSize((uint)(1280 + n_str));
                                        if (tempData != null && tempData.Length > 0 && tempData[0] != 0xff)
                                        {
                                            PelreVikMain.AddUserLogEntry(string.Format("{3}{4}FormTableDown_UNITESTLC->i {2} n_tom {0} n_str {1} {5}", 5, n_str, i, " %%", " _F:", ZBUS.StaticFunction.getDataText(tomData)));
                                            UIoTable = AddIOToUnitestTable(target, UIoTable, n_str, typeUnitest, (byte)(2), tempData);
                                        }
                                        // 1536 is 6*256, the volume 6 record for the same device,
                                        // stored as I/O number 3.
                                        tempData = this.GetOneReadConfSize((uint)(1536 + n_str));
                                        if (tempData != null && tempData.Length > 0 && tempData[0] != 0xff)
                                        {
                                            PelreVikMain.AddUserLogEntry(string.Format("{3}{4}FormTableDown_UNITESTLC->i {2} n_tom {0} n_str {1} {5}", 6, n_str, i, " %%", " _F:", ZBUS.StaticFunction.getDataText(tomData)));
                                            UIoTable = AddIOToUnitestTable(target, UIoTable, n_str, typeUnitest, (byte)(3), tempData);
                                        }
                                    }
                                    target.unitest_device.AcceptChanges();
                                    break;
                                case 7:
                                case 8:
                                    List<byte> znList = new List<byte>();
                                    if (tomData.Length > 0)
                                    {
                                        // GetListNumZoneFromSizeConf decodes the record into zone
                                        // numbers.
                                        znList = this.GetListNumZoneFromSizeConf(tomData);
                                    }
                                    for (int j = 0; j < znList.Count; j++)
                                    {
                                        try
                                        {
                                            // Zone number 0 is skipped.
                                            if (znList[j] != 0)
                                            {
                                                UnZonesRow = target.unitest_zones.Newunitest_zonesRow();
                                                UnZonesRow.lc_adress = this.FullAdress;
                                                UnZonesRow.hdev_adr = n_str;
                                                // Volume 7 gives output 1 and volume 8 gives output
                                                // 2.
                                                UnZonesRow.output = (byte)(n_tom - 6);
                                                UnZonesRow.zone_number = znList[j];
                                                target.unitest_zones.Addunitest_zonesRow(UnZonesRow);
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            PelreVikMain.AddUserLogEntry(string.Format("ind {0}, FullAdress {1:x}, n_str {2} ,n_tom {3} ,zone {4}", j, this.FullAdress, n_str, n_tom, znList[j]));
                                            PelreVikMain.AddException(ex);
                                        }
                                    }
                                    target.unitest_zones.AcceptChanges();
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                }
                // Commits reservAddress and typAddressLine set from volume 3, which that branch
                // does not commit itself.
                target.pu_lc.AcceptChanges();
            }
        }

        /// <summary>
        /// Record layout: byte 1 zone, byte 2 flags, bytes 3 to 7 notice codes, byte 8 param, byte
        /// 10 delay, byte 11 duration, and from byte 12 a 20-byte text. The array must reach at
        /// least index 11 or indexing throws. Returns the new row, which is already added and
        /// committed.
        /// </summary>
        private CfgDataSet.unitest_ioRow AddIOToUnitestTable(CfgDataSet target, CfgDataSet.unitest_ioRow hIoT, UInt32 n_str, ZBUS.UNITESTDEVICES hTyp, Byte io_number, Byte[] data)
        {
            // The hIoT argument is replaced at once, so the caller's row is never changed.
            hIoT = target.unitest_io.Newunitest_ioRow();
            hIoT.lc_address = this.FullAdress;
            hIoT.hdev_adr = n_str;
            hIoT.io_number = io_number;
            hIoT.zone = data[1];

            // When TESTBIT reports bit 0 of byte 2, the point is an output.
            if (ZBUS.StaticFunction.TESTBIT(data[2], 0))
                hIoT.isinput = false;
            else
                hIoT.isinput = true;

            // Conditions start empty, so a code that GetNoticeStringByCode rejects leaves an empty
            // string after the warning.
            hIoT.act_condition1 = "";
            hIoT.act_condition2 = "";
            hIoT.deact_condition = "";

            try { hIoT.act_condition1 = ZBUS.ZBUSBase.GetNoticeStringByCode((ZBUS.NOTICES)data[3]); }
            catch (Exception) { PelreVikMain.AddUserLogEntry(string.Format("{1} Несушествующий код активации1 {0}", data[3], "_DRV_WARNING_ ")); }

            try { hIoT.act_condition2 = ZBUS.ZBUSBase.GetNoticeStringByCode((ZBUS.NOTICES)data[4]); }
            catch (Exception) { PelreVikMain.AddUserLogEntry(string.Format("{1} Несушествующий код активации2 {0}", data[4], "_DRV_WARNING_ ")); }

            try { hIoT.deact_condition = ZBUS.ZBUSBase.GetNoticeStringByCode((ZBUS.NOTICES)data[5]); }
            catch (Exception) { PelreVikMain.AddUserLogEntry(string.Format("{1} Несушествующий код деактивации {0}", data[5], "_DRV_WARNING_ ")); }

            try { hIoT.deact_condition = ZBUS.ZBUSBase.GetNoticeStringByCode((ZBUS.NOTICES)data[5]); }
            catch (Exception) { PelreVikMain.AddUserLogEntry(string.Format("{1} Несушествующий код деактивации {0}", data[5], "_DRV_WARNING_ ")); }

            try { hIoT.c_act = ZBUS.ZBUSBase.GetNoticeStringByCode((ZBUS.NOTICES)data[6]); }
            catch (Exception) { PelreVikMain.AddUserLogEntry(string.Format("{1} Несушествующий код условия акимвации {0}", data[6], "_DRV_WARNING_ ")); }

            try { hIoT.c_deact = ZBUS.ZBUSBase.GetNoticeStringByCode((ZBUS.NOTICES)data[7]); }
            catch (Exception) { PelreVikMain.AddUserLogEntry(string.Format("{1} Несушествующий код условия деактивации {0}", data[7], "_DRV_WARNING_ ")); }


            hIoT.param = data[8];
            hIoT.delay = (byte)(data[10]);
            // The duration byte is multiplied by 5; e.g. 12 gives 60, and the largest byte, 255,
            // gives 1275, which fits UInt16.
            hIoT.duration = (UInt16)(data[11] * 5);


            // The text is taken from bytes 12 onward, 20 bytes long.
            hIoT.text = ZBUS.StaticFunction.SetTextString(data, 12, 20);

            target.unitest_io.Addunitest_ioRow(hIoT);
            target.unitest_io.AcceptChanges();

            PelreVikMain.AddUserLogEntry(string.Format("AddIOToUnitestTable Сохраняем вход {0} номер {1} устройства {2:x} КШ {3:x}", hIoT.isinput, hIoT.io_number, hIoT.hdev_adr, hIoT.lc_address));

            return hIoT;
        }




        /// <summary>
        /// Same pattern for a Hochiki record: byte 1 zone, byte 2 flags, bytes 3 and 4 notice
        /// codes, bytes 5 and 6 threshold and gradient decoded for hTyp, bytes 7 to 26 text, byte
        /// 27 delay and byte 28 duration. The array needs at least 29 bytes.
        /// </summary>
        private CfgDataSet.hochiki_ioRow AddIOToHochikiTable(CfgDataSet target, CfgDataSet.hochiki_ioRow hIoT, UInt32 n_str, ZBUS.HOCHIKIDEVICES hTyp, Byte io_number, Byte[] data)
        {
            hIoT = target.hochiki_io.Newhochiki_ioRow();
            hIoT.lc_address = this.FullAdress;
            hIoT.hdev_adr = n_str;
            hIoT.io_number = io_number;
            hIoT.zone = data[1];
            // Bit 0 of the flag byte sets reask.
            if (ZBUS.StaticFunction.TESTBIT(data[2], 0))
                hIoT.reask = true;
            else
                hIoT.reask = false;
            // Bit 1 of the flag byte set means output, and clear means input.
            if (!ZBUS.StaticFunction.TESTBIT(data[2], 1))
                hIoT.isinput = true;
            else
                hIoT.isinput = false;
            hIoT.act_condition = "";
            hIoT.deact_condition = "";
            try { hIoT.act_condition = ZBUS.ZBUSBase.GetNoticeStringByCode((ZBUS.NOTICES)data[3]); }
            catch (Exception) { PelreVikMain.AddUserLogEntry(string.Format("{1} Несушествующий код активации {0}", data[3], "_DRV_WARNING_ ")); }
            try { hIoT.deact_condition = ZBUS.ZBUSBase.GetNoticeStringByCode((ZBUS.NOTICES)data[4]); }
            catch (Exception) { PelreVikMain.AddUserLogEntry(string.Format("{1} Несушествующий код деактивации {0}", data[4], "_DRV_WARNING_ ")); }
            hIoT.treshold = GetString.DecodeSensorThreshold(hTyp, data[5]);
            hIoT.gradient = GetString.DecodeSensorGradient(hTyp, data[6]);
            hIoT.delay = (byte)(data[27]);
            // As in the UNITEST helper, the duration byte times 5 stays within UInt16.
            hIoT.duration = (UInt16)(data[28] * 5);
            hIoT.text = ZBUS.StaticFunction.SetTextString(data, 7, 20);

            target.hochiki_io.Addhochiki_ioRow(hIoT);
            target.hochiki_io.AcceptChanges();

            PelreVikMain.AddUserLogEntry(string.Format("AddIOToHochikiTable Сохраняем вход {0} номер {1} устройства {2:x} КШ {3:x}", hIoT.isinput, hIoT.io_number, hIoT.hdev_adr, hIoT.lc_address));

            return hIoT;
        }






        /// <summary>
        /// Rebuilds the AMI rows for this address: one ph_amin row from the zone record and eight
        /// ph_amin_io rows, one per input, whether or not each input's record exists.
        /// </summary>
        public void FormTableDown_AMI(CfgDataSet target, Byte adapterAdres, bool fromSizeConf)
        {

            CfgDataSet.ph_aminRow PhAmin = null;
            CfgDataSet.ph_amin_ioRow[] mass = null;
            CfgDataSet.ph_amin_ioRow PhAminIO = null;

            SortedList<UInt16, CfgDataSet.zones_fRow> ZonesLine = new SortedList<ushort, CfgDataSet.zones_fRow>();
            foreach (CfgDataSet.zones_fRow znHTable in target.zones_f.Rows)
            {
                ZonesLine.Add(znHTable.number, znHTable);
            }

            CfgDataSet.devicesRow DevTab = target.devices.FindByaddress(this.FullAdress);
            // As in the UNITEST method, old rows are cleared only when a devices row exists for
            // this address.
            if (DevTab != null)
            {
                target.devices.RemovedevicesRow(DevTab);
                target.devices.AcceptChanges();
                PhAmin = target.ph_amin.FindByaddress(this.FullAdress);
                if (PhAmin != null)
                {
                    target.ph_amin.Removeph_aminRow(PhAmin);
                }
                target.ph_amin.AcceptChanges();
                mass = (CfgDataSet.ph_amin_ioRow[])target.ph_amin_io.Select(string.Format("address={0}", this.FullAdress));
                if (mass != null)
                {
                    for (int i = 0; i < mass.Length; i++)
                    {
                        target.ph_amin_io.Removeph_amin_ioRow(mass[i]);
                    }
                }
                target.ph_amin_io.AcceptChanges();
            }


            int kol_size = this.ReadSizeConfCount();
            uint[] Keys = this.GetReadConfKeyAll();
            StringBuilder st = new StringBuilder(string.Format("FormTableDown_AMI->kol_size {0} :", kol_size));
            for (int i = 0; i < kol_size; i++)
                st.AppendFormat(" {0:x}", Keys[i]);
            if (st.Length > 0)
                PelreVikMain.AddUserLogEntry(st.ToString());
            byte[] tomData = null;
            byte[] loopbuf = null;


            uint n_str = 0;

            this.AddOneDeviceInDataSet(target);
            PhAmin = target.ph_amin.Newph_aminRow();
            PhAmin.address = this.FullAdress;

            n_str = 1;
            // With n_str 1 this is key 769 = 3*256+1, record 1 of volume 3.
            uint n_tom = (uint)(769 + (n_str - 1));
            tomData = this.GetOneReadConfSize(n_tom);
            // Byte 0 is the control flag, byte 1 the zone number and bytes 3 onward the zone text;
            // each field is set only when the record is long enough, so a 2-byte record sets
            // flagControl alone.
            if (tomData != null && tomData.Length > 1)
            {
                PhAmin.flagControl = tomData[0];
                if (tomData.Length > 2)
                {
                    PhAmin.numberZone = tomData[1];
                    if (tomData.Length > 3)
                    {
                        // The text is capped at 20 bytes; e.g. a 10-byte record gives 7 text
                        // bytes, and a 30-byte record gives 20.
                        int dlina = tomData.Length - 3 > 20 ? 20 : tomData.Length - 3;
                        loopbuf = new byte[dlina];
                        try
                        {
                            Array.Copy(tomData, 3, loopbuf, 0, dlina);
                        }
                        catch (Exception ex)
                        {
                            PelreVikMain.AddException(ex);
                        }
                    }
                    if (loopbuf != null)
                        PhAmin.textZone = ZBUS.StaticFunction.SetTextString(loopbuf);
                }
            }
            else
            {
                // A missing record, or one under two bytes, gets control flag 1, zone 0 and empty
                // text.
                PhAmin.flagControl = 1;
                PhAmin.textZone = "";
                PhAmin.numberZone = 0;
            }
            target.ph_amin.Addph_aminRow(PhAmin);
            target.ph_amin.AcceptChanges();

            // Inputs 1 to 8 are read from keys 513 to 520, records 1 to 8 of volume 2.
            for (int i = 0; i < 8; i++)
            {
                n_str = (uint)(i + 1);
                n_tom = (uint)(512 + (n_str));
                tomData = this.GetOneReadConfSize(n_tom);
                PhAminIO = target.ph_amin_io.Newph_amin_ioRow();
                PhAminIO.address = this.FullAdress;
                PhAminIO.io_num = (byte)(i + 1);
                // A missing record, or one whose first byte is 0, stores the input as disabled
                // with only its address and number.
                if (tomData == null || tomData[0] == 0)
                {
                    PhAminIO.enabled = false;
                }
                else
                {
                    PhAminIO.enabled = true;
                    PhAminIO.io_typ = true;
                    // In the flag byte, bit 1 marks a normally closed input and bit 2 chooses
                    // recalc 1 over 0.
                    if (ZBUS.ZBUSBase.TESTBIT(tomData[0], 1))
                        PhAminIO.isnormalclosed = true;
                    else
                        PhAminIO.isnormalclosed = false;
                    if (ZBUS.ZBUSBase.TESTBIT(tomData[0], 2))
                        PhAminIO.recalc = 1;// полярное
                    else
                        PhAminIO.recalc = 0;// квадратное
                    // Byte 4 is the zone, so an enabled record must hold at least 5 bytes.
                    PhAminIO.zone = tomData[4];
                    byte offset = 5;
                    // With VersijaPrefix 2 or more and a record over 6 bytes, bytes 5 and 6 hold
                    // the power-off time and the ignore time, and the text moves from offset 5 to
                    // offset 9.
                    if (ver != null && ver.VersijaPrefix >= 2 && tomData.Length > 6)//режим сброса пожара 
                    {
                        PhAminIO.fireResetFlag = 0;
                        if (ZBUS.ZBUSBase.TESTBIT(tomData[0], 3))
                            PhAminIO.fireResetFlag = 1;
                        // Bit 4 is tested after bit 3, so when both are set the fire reset flag is
                        // 2.
                        if (ZBUS.ZBUSBase.TESTBIT(tomData[0], 4))
                            PhAminIO.fireResetFlag = 2;
                        PhAminIO.offPowerTime = (byte)tomData[5];
                        PhAminIO.timeIgnore = (byte)tomData[6];
                        offset = 9;
                    }
                    if (tomData.Length > offset)
                    {
                        // The text is capped at 20 bytes from the chosen offset; e.g. a 15-byte
                        // record with offset 9 gives 6 bytes.
                        int dlina = tomData.Length - offset > 20 ? 20 : tomData.Length - offset;
                        loopbuf = new byte[dlina];
                        try
                        {
                            Array.Copy(tomData, offset, loopbuf, 0, dlina);
                        }
                        catch (Exception ex)
                        {
                            PelreVikMain.AddException(ex);
                        }
                    }
                    if (loopbuf != null)
                        PhAminIO.text = ZBUS.StaticFunction.SetTextString(loopbuf);
                    try
                    {
                        // Bytes 1 to 3 are notice codes for threshold1, threshold2 and norm.
                        PhAminIO.threshold1 = ZBUS.ZBUSBase.GetNoticeStringByCode((ZBUS.NOTICES)(tomData[1]));
                        PhAminIO.threshold2 = ZBUS.ZBUSBase.GetNoticeStringByCode((ZBUS.NOTICES)(tomData[2]));
                        PhAminIO.norm = ZBUS.ZBUSBase.GetNoticeStringByCode((ZBUS.NOTICES)(tomData[3]));
                        // The input counts as a fire input (io_typ true) only when both thresholds
                        // are fire notices and the norm code is 0; otherwise io_typ is cleared.
                        if (!GetString.isFireNotices((NOTICES)tomData[1]) || !GetString.isFireNotices((NOTICES)tomData[2]) || tomData[3] != 0
                            )
                        {
                            PhAminIO.io_typ = false;
                        }
                    }
                    catch (Exception ex)
                    {
                        PelreVikMain.AddException(ex);
                    }
                }

                target.ph_amin_io.Addph_amin_ioRow(PhAminIO);
                target.ph_amin_io.AcceptChanges();
            }
        }
    }
}
