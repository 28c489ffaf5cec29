/*
 * Rebuilds one device's configuration rows in a CfgDataSet from numbered configuration blocks, and
 * copies one adapter's rows from one dataset into another. The three FormTableDown_* methods
 * follow the same steps. First they delete the existing rows for FullAdress, then re-add the
 * device through AddOneDeviceInDataSet and log the block keys. They then fetch each block with
 * GetOneReadConfSize and decode its bytes into typed rows, calling AcceptChanges per table. All of
 * them share the instance state FullAdress, DevType, ver and KolDopBT. Most failures go to
 * PelreVikMain.AddException instead of being rethrown, so a failure part-way leaves the rows
 * already committed in place.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Text;
using System.Net.Sockets;
using ZBUS;
using System.Xml.Serialization;
using System.Security.Permissions;
using System.Resources;



namespace PelreVik
{
    public partial class BaseDevice
    {
        /// <summary>
        /// Fills ph_amout, ph_amout_io and modules_zones for this module. It reads block 0x401 for
        /// the module and blocks 0x201-0x208 for outputs 1-8. For each configured output it also
        /// reads block 0x301-0x308 to get its zone bitmask. The byte layout of the output blocks
        /// depends on ver.VersijaPrefix.
        /// </summary>
        public void FormTableDown_AMO(CfgDataSet target, byte adapterAdres, bool fromSizeConf)
        {
            CfgDataSet.ph_amoutRow rowAMO = null;  //буфер для добавляемых записей 
            CfgDataSet.ph_amout_ioRow[] finditAMOIO = null;
            CfgDataSet.ph_amout_ioRow  rowAMOIO= null;  //буфер для добавляемых записей 
            CfgDataSet.modules_zonesRow[] finditMODZONE = null;
            CfgDataSet.modules_zonesRow rowMODZONE = null;  //буфер для добавляемых записей 
            SortedList<ushort, CfgDataSet.zones_fRow> zonesSL = new SortedList<ushort, CfgDataSet.zones_fRow>();
            byte[] buff = null;
            byte[] bufarr = new byte[2];

            try
            {
                foreach (CfgDataSet.zones_fRow eq in target.zones_f.Rows)
                {
                    // SortedList.Add throws ArgumentException on a repeated zone number. That
                    // exception lands in the outer catch and ends the method before any row is
                    // removed or added.
                    zonesSL.Add(eq.number, eq);
                }


                CfgDataSet.devicesRow DeviceRow = target.devices.FindByaddress(FullAdress);


                CfgDataSet.devicesRow findit = target.devices.FindByaddress(FullAdress);

                {

					#region оставили удаление записи с найденным адресом , можно было бы и не удалять
                    // Old rows in ph_amout, ph_amout_io and modules_zones are removed only when a
                    // devices row exists for FullAdress. Without such a row, any existing rows in
                    // the other three tables are left in place.
                    if (DeviceRow != null)
                    {

                        target.devices.RemovedevicesRow(DeviceRow);
                        // Each table's changes are accepted straight after its removals, so the
                        // table is back to an unchanged state before new rows are added.
                        target.devices.AcceptChanges();

                        rowAMO = target.ph_amout.FindByaddress(FullAdress);
                        if (rowAMO != null)
                        {

                            
                            target.ph_amout.Removeph_amoutRow(rowAMO);
                        }
                        target.ph_amout.AcceptChanges();


                        // The filter compares the numeric address column. When nothing matches,
                        // Select gives an empty array and the loop body never runs.
                        finditAMOIO = (CfgDataSet.ph_amout_ioRow[])target.ph_amout_io.Select(string.Format("address={0}", FullAdress));
                        if (finditAMOIO != null)
                        {
                            for (int ind = 0; ind < finditAMOIO.Length; ind++)
                            {
                                target.ph_amout_io.Removeph_amout_ioRow(finditAMOIO[ind]);

                            }
                        }
                        target.ph_amout_io.AcceptChanges();



                        finditMODZONE = (CfgDataSet.modules_zonesRow[])target.modules_zones.Select(string.Format("address={0}", FullAdress));
                        if (finditMODZONE != null)
                        {
                            for (int ind = 0; ind < finditMODZONE.Length; ind++)
                            {
                                target.modules_zones.Removemodules_zonesRow(finditMODZONE[ind]);

                            }
                        }
                        target.modules_zones.AcceptChanges();


                    }

					#endregion

                    // The logging loop reads KeyinReadConf[i] for every i below kol_size. The key
                    // array must therefore hold at least kol_size entries, or an
                    // IndexOutOfRangeException ends the method in the outer catch.
                    int kol_size = ReadSizeConfCount();

                    uint[] KeyinReadConf = GetReadConfKeyAll();

                    byte[] currentConfSize = null;

                    StringBuilder buf = new StringBuilder(string.Format("FormTableDown_AMO->kol_size {0} :", kol_size));
                    for (int i = 0; i < kol_size; i++)
                    {
                        buf.AppendFormat(" {0:x}", KeyinReadConf[i]);
                    }

                    if (buf.Length > 0)
                        PelreVikMain.AddUserLogEntry(buf.ToString());

                    // The device row removed above is added again here, before the module's own
                    // ph_amout row is built.
                    AddOneDeviceInDataSet(target, Mod_Ver);
                    rowAMO = target.ph_amout.Newph_amoutRow();
                    rowAMO.address = (ulong)FullAdress;
                    rowAMO.modification = ZBUS.ZBUSBase.GetTypeStringByCode(DevType);
                    uint Readkey = 0;
                    //1025
                    Readkey = 0x400 + 1;
                    currentConfSize = GetOneReadConfSize((uint)(Readkey));
                    if(currentConfSize != null)
                    {
                        // Byte 0 is used only when the block has at least 2 bytes; a 1-byte block
                        // gives flagControl 1. Byte 1 needs at least 3 bytes. Byte 2 is not read,
                        // and the text starts at offset 3.
                        if (currentConfSize.Length > 1)
                            rowAMO.flagControl = currentConfSize[0];   //код параметра из массива - первый элемент
                        else
                            rowAMO.flagControl = 1;

                        if (currentConfSize.Length > 2)
                            rowAMO.numberZone = currentConfSize[1];
                        if (currentConfSize.Length > 3)
                        {
                            // The text is capped at 20 bytes. A 10-byte block copies bytes 3-9 (7
                            // bytes), and a 30-byte block copies bytes 3-22.
                            int kolCopy = currentConfSize.Length - 3 > 20 ? 20 : currentConfSize.Length - 3;
                            try
                            {
                                buff = new byte[kolCopy];
                                Array.Copy(currentConfSize, 3, buff, 0, kolCopy);

                            }
                            catch (Exception exc)
                            {
                                PelreVikMain.AddException(exc);
                            }
                                                    
                        }
                        if (buff != null) rowAMO.textZone = StaticFunction.SetTextString(buff);
                    }
					target.ph_amout.Addph_amoutRow(rowAMO);
					target.ph_amout.AcceptChanges();

                    // LocalFrom picks the byte that marks an output block as configured. That is
                    // byte 0 for prefix below 2 (or no ver) and byte 1 for prefix 2 and above, the
                    // same byte that holds the activation code in each layout.
                    byte LocalFrom = 0;
                    if (ver != null)
                    {
                        if (ver.VersijaPrefix >= 2)
                            LocalFrom = 1;
                    }
                    #region таблица детекторов заполнение
                    // The loop runs for outputs 1-8. Blocks that are missing or only 1 byte long
                    // produce no ph_amout_io row at all.
                    for (int i = 0; i < 8; i++)
                    {
                        // Output i+1 uses key 0x200+i+1, so output 1 reads 0x201 and output 8
                        // reads 0x208.
                        Readkey = 0x200 + (uint)i + 1;
                        currentConfSize = GetOneReadConfSize((uint)(Readkey));

                        bool SaveData = false;  //выходы тип клапана
                        if (currentConfSize != null)
                        {
                            if(currentConfSize.Length > 1)
                            {
                                // A marker byte of 0 or 0xFF means the output is unconfigured.
                                // Such outputs get the default row in the else branch, and no zone
                                // bitmask is read for them.
                                if (currentConfSize[LocalFrom] == 0 || currentConfSize[LocalFrom] == 0xff)
                                    SaveData = false;
                                else SaveData = true;

                                if (SaveData)
                                {
                                    rowAMOIO = target.ph_amout_io.Newph_amout_ioRow();
                                    rowAMOIO.address = (ulong)FullAdress;
                                    rowAMOIO.io_num = (byte)(i + 1);


                                    // The defaults are the layout for prefix below 2. Bytes 0-1
                                    // hold the activation and deactivation codes, bytes 2-3 the
                                    // delay, bytes 4-5 the duration, byte 6 the overload flag and
                                    // byte 7 offZone. The text is copied from offset 7, so this
                                    // layout needs at least 8 bytes.
                                    byte pp1 = 0;
                                    byte pp2 = 2;
                                    byte textPos = 7;
                                    if (ver != null)
                                    {
                                        // For prefix 2 and above, byte 0 is controlZone. Bytes 1-2
                                        // hold the activation and deactivation codes and bytes 3-4
                                        // the two message codes. Bytes 5-6 are the delay, 7-8 the
                                        // duration, 9 the overload flag and 10 offZone. Byte 11 is
                                        // not read, and the text starts at 12, so at least 11
                                        // bytes are needed. A shorter block throws into the outer
                                        // catch and stops the rest of the outputs.
                                        if (ver.VersijaPrefix >= 2)
                                        {

                                            pp1 = 1;
                                            pp2 = 5;
                                            textPos = 12;
                                            rowAMOIO.controlZone = currentConfSize[0];
                                            rowAMOIO.activationMessage = ZBUS.ZBUSBase.GetNoticeStringByCode((ZBUS.NOTICES)currentConfSize[3]);   //код сообщения по активации -
                                            rowAMOIO.deactivationMessage = ZBUS.ZBUSBase.GetNoticeStringByCode((ZBUS.NOTICES)currentConfSize[4]);   //код сообщения по деактивации -
                                        }
                                    }
                                    // pp1 moves the code pair by one byte for the newer layout.
                                    // The deactivation code is always the byte right after the
                                    // activation code.
                                    rowAMOIO.activation = ZBUS.ZBUSBase.GetNoticeStringByCode((ZBUS.NOTICES)currentConfSize[pp1]);   //код сообщения по активации -
                                    rowAMOIO.deactivation = ZBUS.ZBUSBase.GetNoticeStringByCode((ZBUS.NOTICES)currentConfSize[pp1 + 1]);   //код сообщения по деактивации -


                                    bufarr[0] = currentConfSize[pp2];
                                    bufarr[1] = currentConfSize[pp2 + 1];


                                    // The two bytes go through BitConverter in the machine's byte
                                    // order. On little-endian hardware, bytes 0x2C 0x01 give a
                                    // delay of 300.
                                    rowAMOIO.delay = BitConverter.ToUInt16(bufarr, 0);
                                    bufarr[0] = currentConfSize[pp2 + 2];
                                    bufarr[1] = currentConfSize[pp2 + 3];
                                    rowAMOIO.duration = BitConverter.ToUInt16(bufarr, 0);
                                    // Only the exact value 1 turns control_overload on; any other
                                    // byte, including 0xFF, leaves it off.
                                    if (currentConfSize[pp2 + 4] == 1)
                                        rowAMOIO.control_overload = true;   //признак состояния - включен
                                    else
                                        rowAMOIO.control_overload = false;
                                    rowAMOIO.offZone = currentConfSize[pp2 + 5];


                                    // The text length is capped at 20 bytes. With the old layout,
                                    // a 15-byte block copies bytes 7-14 (8 bytes).
                                    if (currentConfSize.Length > textPos)
                                    {
                                        int kolCopy = currentConfSize.Length - textPos > 20 ? 20 : currentConfSize.Length - textPos;
                                        try
                                        {
                                            buff = new byte[kolCopy];
                                            Array.Copy(currentConfSize, textPos, buff, 0, kolCopy);

                                        }
                                        catch (Exception exc)
                                        {
                                            PelreVikMain.AddException(exc);
                                        }

                                    }
                                    if (buff != null) rowAMOIO.text = StaticFunction.SetTextString(buff);

                                    // Each output row is committed at once, before its zone rows
                                    // are read.
                                    target.ph_amout_io.Addph_amout_ioRow(rowAMOIO);
                                    target.ph_amout_io.AcceptChanges();


                                    // Key 0x300+i+1 holds the output's zone bitmask. Each set bit
                                    // adds one modules_zones row linking this output to a zone.
                                    Readkey = 0x300 + (uint)i + 1;
                                    currentConfSize = GetOneReadConfSize((uint)(Readkey));

                                    if (currentConfSize != null && currentConfSize.Length > 0)
                                    {
                                        bool SaveDataz = false;

                                        byte znum = 0;
                                        for (byte i1 = 0; i1 < currentConfSize.Length; i1++)
                                        {
                                            for (byte i2 = 0; i2 < 8; i2++)
                                            {
                                                SaveDataz = StaticFunction.TESTBIT(currentConfSize[i1], i2);
                                                if (SaveDataz)
                                                {

                                                    // The zone number is the byte index times 8 plus the
                                                    // bit index. For example, byte 1 with bit 2 set
                                                    // gives zone 10. Because of the byte cast, masks
                                                    // longer than 32 bytes wrap to small zone numbers.
                                                    znum = (byte)(i1 * 8 + i2);
                                                    // Bit 0 of byte 0 would be zone 0, which is never
                                                    // stored.
                                                    if (znum != 0)
                                                    {
                                                        rowMODZONE = target.modules_zones.Newmodules_zonesRow();
                                                        rowMODZONE.address = (ulong)FullAdress;
                                                        rowMODZONE.io_num = (byte)(i + 1);
                                                        rowMODZONE.zone_number = znum;

                                                        target.modules_zones.Addmodules_zonesRow(rowMODZONE);
                                                    }
                                                }
                                            }
                                        }

										// The zone rows of one output are committed together after
										// its whole mask has been scanned.
										target.modules_zones.AcceptChanges();
                                    }

                                }
                                else
                                {


                                    //уменьшили размерность уровня входов-выходов - подобавляли исключения
                                    rowAMOIO = target.ph_amout_io.Newph_amout_ioRow();

                                    // The default row keeps the output numbered with no notices
                                    // and zero timing. controlZone, offZone and text are left
                                    // unset.
                                    rowAMOIO.address = (ulong)FullAdress;
                                    rowAMOIO.io_num = (byte)(i + 1);
                                    rowAMOIO.activation = ZBUS.ZBUSBase.GetNoticeStringByCode(ZBUS.NOTICES.NO_NOTICES);   //код сообщения по активации -
                                    rowAMOIO.deactivation = ZBUS.ZBUSBase.GetNoticeStringByCode(ZBUS.NOTICES.NO_NOTICES);   //код сообщения по деактивации -
                                    rowAMOIO.delay = 0;
                                    rowAMOIO.duration = 0;
                                    rowAMOIO.control_overload = false;
                                    target.ph_amout_io.Addph_amout_ioRow(rowAMOIO);
                                    target.ph_amout_io.AcceptChanges();

                                }

                            }
                        }

                    }
                    #endregion


                }
            }
            catch (Exception exc)
            {
                // Any exception in this method is only logged. Rows already added and accepted
                // stay in the dataset.
                PelreVikMain.AddException(exc);
            }




        }
        /// <summary>
        /// Fills ph_buns, buns_inputs and buns_zones for a pump station. The station settings come
        /// from block 0x201 and the 40 input schemes from the bitmask in 0x202. Zones come from
        /// eight groups of three blocks: conditions at 0x203+, extended durations at 0x20B+ and
        /// start flags at 0x213+.
        /// </summary>
        public void FormTableDown_PUMP_STATION(CfgDataSet target, byte adapterAdres, bool fromSizeConf)
        {
            CfgDataSet.ph_bunsRow rowBUNS = null;  //буфер для добавляемых записей 
            CfgDataSet.buns_inputsRow[] finditBUNSI = null;
            CfgDataSet.buns_zonesRow[] finditBUNSZ = null;
            CfgDataSet.buns_inputsRow rowBUNSI = null;  //буфер для добавляемых записей 
            CfgDataSet.buns_zonesRow rowBUNSZ = null;  //буфер для добавляемых записей 
            SortedList<ushort, CfgDataSet.zones_fRow> zonesSL = new SortedList<ushort, CfgDataSet.zones_fRow>();

            byte[] BUNSconfig = null;
            byte[] BUNSzones = null;
            byte[] BUNSSHLEIF = null;
            byte[] buff = null;

            uint BUNSconfigKEY = 0;
            uint BUNSzonesKEY = 0;
            uint BUNSSHLEIFKEY = 0;



            try
            {
                foreach (CfgDataSet.zones_fRow eq in target.zones_f.Rows)
                {
                    // A repeated zone number makes Add throw. The outer catch then ends the method
                    // before anything is changed.
                    zonesSL.Add(eq.number, eq);
                }
                CfgDataSet.devicesRow DeviceRow = target.devices.FindByaddress(FullAdress);
                CfgDataSet.devicesRow findit = target.devices.FindByaddress(FullAdress);

                {

					#region удаление записи с найденным адресом
                    // findit and DeviceRow come from the same lookup, so checking one and removing
                    // the other act on the same row.
                    if (findit != null)
                    {
                        target.devices.RemovedevicesRow(DeviceRow);
                        target.devices.AcceptChanges();

                        rowBUNS = target.ph_buns.FindByaddress(FullAdress);
                        if (rowBUNS != null)
                        {
                            target.ph_buns.Removeph_bunsRow(rowBUNS);
                        }
                        target.ph_buns.AcceptChanges();


                        // The station's child tables key on buns_address, not address.
                        finditBUNSI = (CfgDataSet.buns_inputsRow[])target.buns_inputs.Select(string.Format("buns_address={0}", FullAdress));
                        if (finditBUNSI != null)
                        {
                            for (int ind = 0; ind < finditBUNSI.Length; ind++)
                            {
                                target.buns_inputs.Removebuns_inputsRow(finditBUNSI[ind]);

                            }
                        }
                        target.buns_inputs.AcceptChanges();




                        finditBUNSZ = (CfgDataSet.buns_zonesRow[])target.buns_zones.Select(string.Format("buns_address={0}", FullAdress));
                        if (finditBUNSZ != null)
                        {
                            for (int ind = 0; ind < finditBUNSZ.Length; ind++)
                            {
                                target.buns_zones.Removebuns_zonesRow(finditBUNSZ[ind]);

                            }
                        }
                        target.buns_zones.AcceptChanges();


                    }

					#endregion

                    // As in the module method, KeyinReadConf must hold at least kol_size keys for
                    // this log loop.
                    int kol_size = ReadSizeConfCount();

                    uint[] KeyinReadConf = GetReadConfKeyAll();

                    StringBuilder buf = new StringBuilder(string.Format("FormTableDown_BUNS->kol_size {0} :", kol_size));
                    for (int i = 0; i < kol_size; i++)
                    {
                        buf.AppendFormat(" {0:x}", KeyinReadConf[i]);
                    }

                    if (buf.Length > 0)
                        PelreVikMain.AddUserLogEntry(buf.ToString());


                    // The re-added device row is kept in DeviceRow.
                    DeviceRow = AddOneDeviceInDataSet(target);
                    rowBUNS = target.ph_buns.Newph_bunsRow();
                    rowBUNS.address = (ulong)FullAdress;
                    rowBUNS.modification = ZBUS.ZBUSBase.GetTypeStringByCode(DevType);
                    // In block 0x201 each field is read only if the block reaches that byte. A
                    // 4-byte block sets zone, pumpconfig, inp37delay and ekmdelay and leaves the
                    // rest unset. A missing block leaves all of them unset.
                    BUNSconfigKEY = 0x201;
                    BUNSconfig = GetOneReadConfSize((uint)(BUNSconfigKEY));
                    if (BUNSconfig != null)
                    {
                        if (BUNSconfig.Length >= 1)
                        {
                            rowBUNS.zone = BUNSconfig[0];   //код параметра из массива - первый элемент
                            if (BUNSconfig.Length >= 2)
                            {
                                try
                                {
                                    // If the mode lookup throws for byte 1, pumpconfig falls back
                                    // to PSMODE_BASE and the error is logged.
                                    rowBUNS.pumpconfig = ZBUS.ZBUSBase.GetPSModeString((ZBUS.PUMP_STATION_MODE)BUNSconfig[1]);
                                }
                                catch (Exception exc)
                                {
                                    rowBUNS.pumpconfig = ZBUS.ZBUSBase.GetPSModeString(ZBUS.PUMP_STATION_MODE.PSMODE_BASE);
                                    PelreVikMain.AddException(exc);

                                }
                                if (BUNSconfig.Length >= 3)
                                {
                                    rowBUNS.inp37delay = BUNSconfig[2];
                                    if (BUNSconfig.Length >= 4)
                                    {

                                        rowBUNS.ekmdelay = BUNSconfig[3];
                                        if (BUNSconfig.Length >= 5)
                                        {

                                            rowBUNS.rsdelay = BUNSconfig[4];
                                            if (BUNSconfig.Length >= 6)
                                            {

                                                // gotoab and rezJOCKEY are true when their byte is
                                                // 0, and false for any other value.
                                                rowBUNS.gotoab = BUNSconfig[5] == 0 ? true : false;
                                                if (BUNSconfig.Length >= 7)
                                                {

                                                    rowBUNS.wait_start_confirm_time = BUNSconfig[6];
                                                    if (BUNSconfig.Length >= 8)
                                                    {

                                                        rowBUNS.drive_start_interval = BUNSconfig[7];
                                                        if (BUNSconfig.Length >= 9)
                                                        {

                                                            rowBUNS.delay_after_valve = BUNSconfig[8];
                                                            if (BUNSconfig.Length >= 10)
                                                            {

                                                                rowBUNS.rezJOCKEY = BUNSconfig[9] == 0 ? true : false;

                                                                // Byte 10 is not read. The text starts at offset 11,
                                                                // is capped at 20 bytes, and is copied only when the
                                                                // block is longer than 11 bytes.
                                                                if (BUNSconfig.Length > 11)
                                                                {
                                                                    int kolCopy = BUNSconfig.Length - 11 > 20 ? 20 : BUNSconfig.Length - 11;
                                                                    try
                                                                    {
                                                                        buff = new byte[kolCopy];
                                                                        Array.Copy(BUNSconfig, 11, buff, 0, kolCopy);
                                                                    }
                                                                    catch (Exception exc)
                                                                    {
                                                                        PelreVikMain.AddException(exc);
                                                                    }
                                                                    if (buff != null) rowBUNS.text = StaticFunction.SetTextString(buff);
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


                    // The station row is added even when block 0x201 is missing, with only address
                    // and modification set.
                    target.ph_buns.Addph_bunsRow(rowBUNS);
                    target.ph_buns.AcceptChanges();

                    // Block 0x202 is a bitmask of input schemes, one bit per input.
                    BUNSconfigKEY = 0x202;
                    BUNSconfig = GetOneReadConfSize((uint)(BUNSconfigKEY));

                    #region таблица бунс инпутс заполнение
                    // The loop runs over inputs 1-40. Each input gets exactly one buns_inputs row,
                    // whatever the block holds.
                    for (int i = 1; i < 41; i++)
                    {
                        rowBUNSI = target.buns_inputs.Newbuns_inputsRow();

                        rowBUNSI.buns_address = (ulong)FullAdress;
                        rowBUNSI.input = (byte)i;


                        // Without a usable bitmask, inputs 34 and 35 default to the first scheme
                        // string and every other input to the second.
                        if (i == 34 || i == 35)
                            rowBUNSI.scheme = "НЗ";
                        else
                            rowBUNSI.scheme = "НР";

                        // At least 5 bytes are required, because 40 inputs need 40 bits. Input i
                        // uses bit (i-1)%8 of byte (i-1)/8, so input 10 reads bit 1 of byte 1. A
                        // set bit selects the second scheme string and a clear bit the first.
                        if (BUNSconfig != null && BUNSconfig.Length >=5)
                        {
                            byte num = (byte)((i - 1) / 8);
                            byte num1 = (byte)((i - 1) % 8);
                            bool tmpsh = StaticFunction.TESTBIT(BUNSconfig[num], num1);  //значения по биту
                            if (tmpsh)
                                rowBUNSI.scheme = "НР";
                            else
                                rowBUNSI.scheme = "НЗ";
                        }

                      

                        target.buns_inputs.Addbuns_inputsRow(rowBUNSI);
                        target.buns_inputs.AcceptChanges();
                    }
                    #endregion


                    #region таблица бунс зоны заполнение
                    bool SaveData = false;
                    // There are eight zone groups of up to 32 zones each. A group whose condition
                    // block is missing adds no zones.
                    for (int i = 0; i < 8; i++)
                    {
                        
                        // Group i reads its condition block at 0x203+i, extended durations at
                        // 0x20B+i and start flags at 0x213+i. Group 0 uses 0x203, 0x20B and 0x213.
                        BUNSconfigKEY = (uint)(0x203 + i);
                        BUNSzonesKEY = (uint)(0x20B + i);
                        BUNSSHLEIFKEY = (uint)(0x213 + i);

                        BUNSconfig = GetOneReadConfSize((uint)(BUNSconfigKEY));
                        BUNSzones = GetOneReadConfSize((uint)(BUNSzonesKEY));
                        BUNSSHLEIF = GetOneReadConfSize((uint)(BUNSSHLEIFKEY));


                        if (BUNSconfig != null)
                        {
                            
                            // The log shows the group index, the three keys and their bytes, with
                            // "null" for a missing durations or start block.
                            PelreVikMain.AddUserLogEntry(string.Format("FormTableDown_PUMP_STATION-> i {0} key {1} {2} key1 {3} {4} key2 {5} {6} ", i, BUNSconfigKEY, StaticFunction.getDataText(BUNSconfig), BUNSzonesKEY, BUNSzones != null ? StaticFunction.getDataText(BUNSzones) : "null", BUNSSHLEIFKEY, BUNSSHLEIF != null ? StaticFunction.getDataText(BUNSSHLEIF) : "null"));
                            SaveData = true;

                            byte znum = 0;
                            for (byte i2 = 0; i2 < BUNSconfig.Length; i2++)
                            {
                                SaveData = true;
                                // Zone 0 (group 0, byte 0) is never stored.
                                if (i == 0 && i2 == 0)
                                    SaveData = false;

                                // A condition byte of 0 or 0xFF means the zone is unused and is
                                // skipped.
                                if (BUNSconfig[i2] == 0 || BUNSconfig[i2] == 0xff)
                                    SaveData = false;


                                if (SaveData)
                                {
                                    // The zone number is the group times 32 plus the byte index,
                                    // so group 1, byte 5 is zone 37. Group 7 reaches zone 255 at
                                    // byte 31.
                                    znum = (byte)(i * 32 + i2);

                                    rowBUNSZ = target.buns_zones.Newbuns_zonesRow();
                                    rowBUNSZ.buns_address = (ulong)FullAdress;
                                    rowBUNSZ.zone = znum;

                                    rowBUNSZ.condition = ZBUS.ZBUSBase.GetNoticeStringByCode((ZBUS.NOTICES)BUNSconfig[i2]);
                                    // The durations block is read in parallel with the condition
                                    // block. A missing or shorter block gives 0 for that zone.
                                    rowBUNSZ.ext_duration = (BUNSzones != null && BUNSzones.Length > i2) ? BUNSzones[i2] : (byte)0;
                                    // start_all is set only when the matching byte in the start
                                    // block is exactly 2.
                                    rowBUNSZ.start_all = (BUNSSHLEIF != null && BUNSSHLEIF.Length > i2 && BUNSSHLEIF[i2] == 2) ? true : false;



                                    target.buns_zones.Addbuns_zonesRow(rowBUNSZ);

                                }
                            }

                        }

                    }
                    // All zone rows are committed once, after the eight groups are done.
                    target.buns_zones.AcceptChanges();
                    #endregion


                }
            }
            catch (Exception exc)
            {
                // Errors are only logged, so rows already accepted in ph_buns and buns_inputs
                // stay.
                PelreVikMain.AddException(exc);
            }




        }
        /// <summary>
        /// Fills vt_pair for a remote table from every configuration block the device reports. Only
        /// blocks of table 2 are decoded, ten pairs per block. There is no outer try block, so an
        /// exception outside the per-pair handler reaches the caller.
        /// </summary>
        public void FormTableDown_REMOTE_TABLE(CfgDataSet target, byte adapterAdres, bool fromSizeConf)
        {

            CfgDataSet.vt_pairRow[] findit = null;
            CfgDataSet.vt_pairRow rowPair = null;  //буфер для добавляемых записей 
            CfgDataSet.devicesRow DeviceRow = target.devices.FindByaddress(FullAdress);

            // Pairs are removed only when a devices row exists for FullAdress.
            if (DeviceRow != null)
            {

                target.devices.RemovedevicesRow(DeviceRow);
                target.devices.AcceptChanges();

                findit = (CfgDataSet.vt_pairRow[])target.vt_pair.Select(string.Format("address={0}", FullAdress));
                if (findit != null)
                {
                    for (int ind = 0; ind < findit.Length; ind++)
                    {
                        target.vt_pair.Removevt_pairRow(findit[ind]);

                    }
                }
                target.vt_pair.AcceptChanges();

            }

            uint[] KeyinReadConf;

            int kol_size = 0;

            uint N_tabl = 0;
            uint N_str = 0;
            byte[] currentConfSize = null;
            byte[] bufarr = new byte[2];

            // The device row is re-added whether or not an old one was found.
            AddOneDeviceInDataSet(target);

            kol_size = ReadSizeConfCount();

            KeyinReadConf = GetReadConfKeyAll();


            StringBuilder buf = new StringBuilder(string.Format("FormTableDown_RT->kol_size {0} :", kol_size));
            for (int i = 0; i < kol_size; i++)
            {
                buf.AppendFormat(" {0:x}", KeyinReadConf[i]);
            }

            if (buf.Length > 0)
                PelreVikMain.AddUserLogEntry(buf.ToString());

            // max_str_bt is the row number of the last block. That block holds fewer pairs than
            // the others.
            byte max_str_bt = MaxStrBt(KolDopBT);
            buf.AppendFormat("KolDopBT {0}  maxBT {1}",KolDopBT,max_str_bt);

            if (kol_size > 0)
            {
                for (int i3 = 0; i3 < kol_size; i3++)
                {
                    currentConfSize = GetOneReadConfSize((uint)(KeyinReadConf[i3]));


                    if (currentConfSize != null)
                    {


                        // The key's high byte is the table number and the low byte the row number.
                        // Key 0x0203 gives table 2, row 3.
                        N_tabl = (uint)KeyinReadConf[i3] >> 8;
                        N_str = (uint)KeyinReadConf[i3] % 256;
  
                        PelreVikMain.AddUserLogEntry(string.Format("{3}{4}FormTableDown_RT->i {2} n_tom {0} n_str {1} {5}", N_tabl, N_str, i3," %%", " _F:", StaticFunction.getDataText(currentConfSize)));
                        // Blocks of any table other than 2 are only logged.
                        switch (N_tabl)
                        {
                            case 0x02: //2"Ведущие пары"
                                if (currentConfSize.Length > 0)
                                {

                                    byte count = (byte)currentConfSize.Length;

                                    // A row block needs at least 30 bytes, 3 bytes for each of 10
                                    // pairs. Shorter blocks only produce a warning log entry. The
                                    // length goes through a byte cast, so a block of 256 bytes or
                                    // more is counted modulo 256.
                                    if (count >= 30)
                                    {


                                        byte maxPair = 10;

                                        // For the last row, the pair count shrinks. With
                                        // max_str_bt 4, (4*10)%32 is 8, so maxPair becomes 10-8,
                                        // which is 2.
                                        if (N_str == max_str_bt)
                                            maxPair = (byte)(10 - (max_str_bt * 10) % 32);

                                        for (byte i2 = 0; i2 < maxPair; i2++)
                                        {
                                            try
                                            {
                                                byte Mode = 0;
                                                // Each pair takes 3 bytes: a mode byte, then the
                                                // base length as a 16-bit value in machine byte
                                                // order. Pair 2 uses bytes 6, 7 and 8.
                                                Mode = currentConfSize[i2 * 3];
                                                bufarr[0] = currentConfSize[1 + i2 * 3];
                                                bufarr[1] = currentConfSize[2 + i2 * 3];



                                                rowPair = target.vt_pair.Newvt_pairRow();
                                                rowPair.address = FullAdress;
                                                // Pairs are numbered across rows. Row 3, pair 4
                                                // becomes pair_number 24.
                                                rowPair.pair_number = (byte)((N_str - 1) * 10 + i2);    // текущий номер пары - для нумерации в таблице пар
                                                // A mode of 0 leaves pair_type unset.
                                                if (Mode != 0)
                                                    rowPair.pair_type = ZBUS.ZBUSBase.GetRTModeStringByCode((ZBUS.REMOTE_TABLE_MODES)Mode);    // режим  для пары НЕТ РЕЖИМА ОТРИЦАНИЯ НАЛИЧИЯ ВОЗДЕЙСТВИЯ НЕТ ГРУППЫ ВХОД ОТРИЦАНИЯ
                                                rowPair.pair_base = BitConverter.ToUInt16(bufarr, 0);    // длина базы
                                                target.vt_pair.Addvt_pairRow(rowPair);
                                            }
                                            catch (Exception exc)
                                            {
                                                // A failing pair is logged and skipped, and the loop
                                                // goes on with the next pair.
                                                PelreVikMain.AddException(exc);
                                            }
                                        }

                                        target.vt_pair.AcceptChanges();

                                    }
                                    else
                                        PelreVikMain.AddUserLogEntry(string.Format("{2}{0}{1}FormTableDown-> kol_byte {3} ", " %%", " _F:", "_DRV_WARNING_ ", count));
                                }
                                break;
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Copies one adapter's modbus_adapter row from source into target, and its devices row
        /// when FullAdress is above 256. Before that, it clears the target's rows for this adapter
        /// in modbus_adapter, devices and seven modbus_* tables. Of the rows it clears, only the
        /// adapter row and that devices row are copied back here.
        /// </summary>
        public void CopyOneDeviceData_Adp(CfgDataSet source, CfgDataSet target)
        {
            try
            {
                // All four lookups use FullAdress. Any of them may be null, and those nulls decide
                // which steps below run.
                CfgDataSet.modbus_adapterRow sourceRowMBA = source.modbus_adapter.FindByaddress(FullAdress);
                CfgDataSet.modbus_adapterRow targetRowMBA = target.modbus_adapter.FindByaddress(FullAdress);

                CfgDataSet.devicesRow sourceRowD = source.devices.FindByaddress(FullAdress);
                CfgDataSet.devicesRow targetRowD = target.devices.FindByaddress(FullAdress);

                #region destination variables
                CfgDataSet.modbus_state_eventRow[] currentRows0 = null;
                CfgDataSet.modbus_devicesRow[] currentRows1 = null;
                CfgDataSet.modbus_zone_g_eventRow[] currentRows2 = null;
                CfgDataSet.modbus_zone_f_eventRow[] currentRows3 = null;
                CfgDataSet.modbus_filter_codRow[] currentRows4 = null;
                CfgDataSet.modbus_filter_commandRow[] currentRows5 = null;
                CfgDataSet.modbus_filter_zoneRow[] currentRows6 = null;
                #endregion

                //Первое. Удаление всех строк, относящихся к источнику
                if (targetRowMBA != null)
                {
                    // Clearing happens only when the target already has an adapter row. Without
                    // one, nothing in the target is removed.
                    target.modbus_adapter.Removemodbus_adapterRow(targetRowMBA);
                    target.modbus_adapter.AcceptChanges();

                    // Only addresses above 256 have their own devices row here. An address of
                    // exactly 256 passes neither this test nor the later test for addresses below
                    // 256.
                    if (FullAdress > 256)
                    {
                        target.devices.RemovedevicesRow(targetRowD);
                        target.devices.AcceptChanges();
                    }

                    // The seven child tables are matched on adapter_address. Each table's removals
                    // are committed before the next table is cleared.
                    currentRows0 = (CfgDataSet.modbus_state_eventRow[])target.modbus_state_event.Select(string.Format("adapter_address={0}", FullAdress));
                    if (currentRows0 != null)
                    {
                        for (int i = 0; i < currentRows0.Length; i++)
                        {
                            target.modbus_state_event.Removemodbus_state_eventRow(currentRows0[i]);
                        }
                    }
                    target.modbus_state_event.AcceptChanges();

                    currentRows1 = (CfgDataSet.modbus_devicesRow[])target.modbus_devices.Select(string.Format("adapter_address={0}", FullAdress));
                    if (currentRows1 != null)
                    {
                        for (int i = 0; i < currentRows1.Length; i++)
                        {
                            target.modbus_devices.Removemodbus_devicesRow(currentRows1[i]);
                        }
                    }
                    target.modbus_devices.AcceptChanges();

                    currentRows2 = (CfgDataSet.modbus_zone_g_eventRow[])target.modbus_zone_g_event.Select(string.Format("adapter_address={0}", FullAdress));
                    if (currentRows2 != null)
                    {
                        for (int i = 0; i < currentRows2.Length; i++)
                        {
                            target.modbus_zone_g_event.Removemodbus_zone_g_eventRow(currentRows2[i]);
                        }
                    }
                    target.modbus_zone_g_event.AcceptChanges();

                    currentRows3 = (CfgDataSet.modbus_zone_f_eventRow[])target.modbus_zone_f_event.Select(string.Format("adapter_address={0}", FullAdress));
                    if (currentRows3 != null)
                    {
                        for (int i = 0; i < currentRows3.Length; i++)
                        {
                            target.modbus_zone_f_event.Removemodbus_zone_f_eventRow(currentRows3[i]);
                        }
                    }
                    target.modbus_zone_f_event.AcceptChanges();

                    currentRows6 = (CfgDataSet.modbus_filter_zoneRow[])target.modbus_filter_zone.Select(string.Format("adapter_address={0}", FullAdress));
                    if (currentRows6 != null)
                    {
                        for (int i = 0; i < currentRows6.Length; i++)
                        {
                            target.modbus_filter_zone.Removemodbus_filter_zoneRow(currentRows6[i]);
                        }
                    }
                    target.modbus_filter_zone.AcceptChanges();

                    currentRows4 = (CfgDataSet.modbus_filter_codRow[])target.modbus_filter_cod.Select(string.Format("adapter_address={0}", FullAdress));
                    if (currentRows4 != null)
                    {
                        for (int i = 0; i < currentRows4.Length; i++)
                        {
                            target.modbus_filter_cod.Removemodbus_filter_codRow(currentRows4[i]);
                        }
                    }
                    target.modbus_filter_cod.AcceptChanges();

                    currentRows5 = (CfgDataSet.modbus_filter_commandRow[])target.modbus_filter_command.Select(string.Format("adapter_address={0}", FullAdress));
                    if (currentRows5 != null)
                    {
                        for (int i = 0; i < currentRows5.Length; i++)
                        {
                            target.modbus_filter_command.Removemodbus_filter_commandRow(currentRows5[i]);
                        }
                    }
                    target.modbus_filter_command.AcceptChanges();

                }




                // Второе.  копирование устройства в таблицу devices
                if (FullAdress > 256)
                {
                    // sourceRowD must exist for addresses above 256. If it is null, the field
                    // reads throw and the outer catch ends the copy before the adapter row is
                    // written.
                    targetRowD = target.devices.NewdevicesRow();
                    targetRowD.address = sourceRowD.address;
                    targetRowD.level_id = sourceRowD.level_id;
                    targetRowD.type = sourceRowD.type;
                    targetRowD.adapter_address = sourceRowD.adapter_address;
                    targetRowD.NumPR = sourceRowD.NumPR;

                    target.devices.AdddevicesRow(targetRowD);
                    target.devices.AcceptChanges();

                }


                
                //Третье. Добавление данных в datatable-ы 

                // таблица  modbus_adapter
                if (sourceRowMBA != null)
                {
                    // The adapter row is copied field by field into a new row of the target table,
                    // not moved.
                    targetRowMBA = target.modbus_adapter.Newmodbus_adapterRow();
                    targetRowMBA.address = sourceRowMBA.address;
                    targetRowMBA.type = sourceRowMBA.type;
                    targetRowMBA.port2_rate = sourceRowMBA.port2_rate;
                    targetRowMBA.port2_parity = sourceRowMBA.port2_parity;
                    targetRowMBA.port2_enable = sourceRowMBA.port2_enable;
                    targetRowMBA.port2_rejim = sourceRowMBA.port2_rejim;
                    targetRowMBA.port2_mode = sourceRowMBA.port2_mode;
                    targetRowMBA.port3_rate = sourceRowMBA.port3_rate;
                    targetRowMBA.port3_parity = sourceRowMBA.port3_parity;
                    targetRowMBA.port3_enable = sourceRowMBA.port3_enable;
                    targetRowMBA.port3_rejim = sourceRowMBA.port3_rejim;
                    targetRowMBA.port3_mode = sourceRowMBA.port3_mode; ;
                    targetRowMBA.Description = sourceRowMBA.Description;
                    try
                    {
                        // If reading rtu_tcp from the source throws, which a typed DataSet does
                        // for a null column, both rows get 0. This write also changes the source
                        // dataset.
                        targetRowMBA.rtu_tcp = sourceRowMBA.rtu_tcp;
                    }
                    catch
                    {
                        targetRowMBA.rtu_tcp = 0;
                        sourceRowMBA.rtu_tcp = 0;
                    }

                    // The new adapter row is committed before the placeholder check below.
                    target.modbus_adapter.Addmodbus_adapterRow(targetRowMBA);
                    target.modbus_adapter.AcceptChanges();

                    // добавление специального устройства, представляющего адаптер (для корректного отображения дерева в списке устройств)

                    if (targetRowMBA.address > 0 && targetRowMBA.address < 256)
                    {
                        // For adapter addresses 1-255, a devices row with address 0 and type 0 is
                        // added when none exists yet. There is never more than one such row.
                        string find = "(address = 0) ";
                        CfgDataSet.devicesRow[] findit = (CfgDataSet.devicesRow[])target.devices.Select(find);

                        if (findit == null || findit.Length == 0)
                        {
                            CfgDataSet.devicesRow targetSpecRow = (CfgDataSet.devicesRow)target.devices.NewRow();

                            //сохранение записи об адаптере c адресом 0
                            targetSpecRow["address"] = 0;
                            targetSpecRow["type"] = 0;

                            // No AcceptChanges follows, so this placeholder row stays in the Added
                            // state.
                            target.devices.AdddevicesRow(targetSpecRow);
                        }

                    }

                }

            }


            catch (Exception exc)
            {
                // Any failure is only logged. Removals and additions already accepted in target
                // are kept.
                PelreVikMain.AddException(exc);
            }

        }


    }
}
