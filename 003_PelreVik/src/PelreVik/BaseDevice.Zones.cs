/*
 * Gathers the zone numbers one device refers to and writes them into the target configuration's
 * zones_f table, tagged with the panel address passed in. The numbers come either from
 * configuration records read from the device, fetched as byte arrays by 16-bit key, or from the
 * source CfgDataSet's device tables; which records or tables are used depends on DevType. Both
 * gathering methods fill a SortedList through AddToLstRow and then hand it to SaveZone_F, which
 * creates or updates the rows. A separate method replaces one pump station's device, ph_buns,
 * buns_inputs and buns_zones rows in a target dataset with copies from a source dataset. All
 * methods key their lookups on the instance's FullAdress.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ZBUS;

namespace PelreVik
{
    public partial class BaseDevice
    {
        /// <summary>
        /// Копирование двнных из одного набора в другой для одного устройства)
        /// </summary>

        public void CopyOneDeviceData_PUMP_STATION(CfgDataSet source, CfgDataSet target)
        {
            // Works in two phases: first it deletes this device's rows from the target, then it
            // rebuilds them from the source. Each table is committed with AcceptChanges as soon as
            // it is changed. If an exception is thrown midway, it is passed to
            // PelreVikMain.AddException, and the tables already committed stay as they are. The
            // result is a target with a partly replaced device.
            try
            {
                // Both lookups use this device's FullAdress, so only rows for this one device are
                // touched in either dataset.
                CfgDataSet.devicesRow drS = source.devices.FindByaddress(FullAdress);
                CfgDataSet.devicesRow drT = target.devices.FindByaddress(FullAdress);

                CfgDataSet.ph_bunsRow drS_ph_buns = null;
                CfgDataSet.ph_bunsRow drT_ph_buns = null;

                CfgDataSet.buns_inputsRow[] arrBuns_inputs = null;
                CfgDataSet.buns_inputsRow drBuns_inputs = null;

                CfgDataSet.buns_zonesRow[] arrBuns_zones = null;
                CfgDataSet.buns_zonesRow drBuns_zones = null;


                // Child rows in ph_buns, buns_inputs and buns_zones are removed only when the
                // target already holds a devices row. If no devices row exists, any leftover child
                // rows stay and the copy below adds more next to them.
                if (drT != null)
                {
                    // The devices row is removed first, and its own changes are accepted before
                    // the dependent tables are cleaned.
                    target.devices.RemovedevicesRow(drT);
                    target.devices.AcceptChanges();

                    drT_ph_buns = target.ph_buns.FindByaddress(FullAdress);
                    if (drT_ph_buns != null)
                    {
                        target.ph_buns.Removeph_bunsRow(drT_ph_buns);
                    }
                    target.ph_buns.AcceptChanges();

                    // All input rows whose buns_address equals FullAdress are selected and removed
                    // one by one. The table is then committed whether or not any rows matched.
                    arrBuns_inputs = (CfgDataSet.buns_inputsRow[])(target.buns_inputs.Select(string.Format("buns_address={0}", FullAdress)));
                    if (arrBuns_inputs != null)
                    {
                        for (int i3 = 0; i3 < arrBuns_inputs.Length; i3++)
                        {
                            target.buns_inputs.Removebuns_inputsRow(arrBuns_inputs[i3]);
                        }
                    }
                    target.buns_inputs.AcceptChanges();

                    // The zone links for this pump station are cleared in the same way as the
                    // inputs above, so the copy below starts from an empty set.
                    arrBuns_zones = (CfgDataSet.buns_zonesRow[])(target.buns_zones.Select(string.Format("buns_address={0}", FullAdress)));
                    if (arrBuns_zones != null)
                    {
                        for (int i6 = 0; i6 < arrBuns_zones.Length; i6++)
                        {
                            target.buns_zones.Removebuns_zonesRow(arrBuns_zones[i6]);
                        }
                    }
                    target.buns_zones.AcceptChanges();
                }

                // If the source has no row for this address, the method stops after the deletion.
                // The device then disappears from the target.
                if (drS != null)
                {
                    // A fresh row is built and filled field by field instead of importing the
                    // source row. This keeps the target table's own row objects separate from the
                    // source dataset.
                    drT = target.devices.NewdevicesRow();
                    drT.address = drS.address;
                    drT.level_id = drS.level_id;
                    drT.type = drS.type;
                    drT.adapter_address = drS.adapter_address;
                    drT.NumPR = drS.NumPR;

                    target.devices.AdddevicesRow(drT);
                    target.devices.AcceptChanges();

                    // The ph_buns settings are copied only when the source has them. Without them
                    // the target keeps the device row but gets no pump station settings.
                    drS_ph_buns = source.ph_buns.FindByaddress(FullAdress);
                    if (drS_ph_buns != null)
                    {
                        try
                        {
                            // Reading the typed property throws when the stored column value is
                            // DBNull. The catch then writes false into the source row, so the copy
                            // of rezJOCKEY below cannot fail on older data that lacks the value.
                            bool x = drS_ph_buns.rezJOCKEY;//для старых
                        }
                        catch (Exception exX) 
                        {
                            drS_ph_buns.rezJOCKEY = false;
                        }

                        // Every settings column is copied explicitly. A column added to ph_buns
                        // later is not carried over unless it is also listed here.
                        drT_ph_buns = target.ph_buns.Newph_bunsRow();

                        drT_ph_buns.address = drS_ph_buns.address;
                        drT_ph_buns.modification = drS_ph_buns.modification;
                        drT_ph_buns.zone = drS_ph_buns.zone;

                        drT_ph_buns.pumpconfig = drS_ph_buns.pumpconfig;
                        drT_ph_buns.inp37delay = drS_ph_buns.inp37delay;
                        drT_ph_buns.ekmdelay = drS_ph_buns.ekmdelay;
                        drT_ph_buns.rsdelay = drS_ph_buns.rsdelay;
                        drT_ph_buns.gotoab = drS_ph_buns.gotoab;
                        drT_ph_buns.rezJOCKEY = drS_ph_buns.rezJOCKEY;

                        drT_ph_buns.wait_start_confirm_time = drS_ph_buns.wait_start_confirm_time;
                        drT_ph_buns.delay_after_valve = drS_ph_buns.delay_after_valve;
                        drT_ph_buns.drive_start_interval = drS_ph_buns.drive_start_interval;
                        drT_ph_buns.stop_jockey = drS_ph_buns.stop_jockey;

                        drT_ph_buns.text = drS_ph_buns.text;

                        target.ph_buns.Addph_bunsRow(drT_ph_buns);
                        target.ph_buns.AcceptChanges();

                    }

                    // Source input rows for this address are copied with their input number and
                    // scheme. All of them are added before one AcceptChanges commits the batch.
                    arrBuns_inputs = (CfgDataSet.buns_inputsRow[])(source.buns_inputs.Select(string.Format("buns_address={0}", FullAdress)));
                    if (arrBuns_inputs != null)
                    {
                        for (int i3 = 0; i3 < arrBuns_inputs.Length; i3++)
                        {
                            drBuns_inputs = target.buns_inputs.Newbuns_inputsRow();

                            drBuns_inputs.buns_address = arrBuns_inputs[i3].buns_address;
                            drBuns_inputs.input = arrBuns_inputs[i3].input;
                            drBuns_inputs.scheme = arrBuns_inputs[i3].scheme;

                            target.buns_inputs.Addbuns_inputsRow(drBuns_inputs);
                        }
                        target.buns_inputs.AcceptChanges();

                    }

                    // Zone links are copied with their condition, ext_duration and start_all
                    // values, so the target pump station triggers on the same zones as in the
                    // source.
                    arrBuns_zones = (CfgDataSet.buns_zonesRow[])(source.buns_zones.Select(string.Format("buns_address={0}", FullAdress)));
                    if (arrBuns_zones != null)
                    {
                        for (int i6 = 0; i6 < arrBuns_zones.Length; i6++)
                        {
                            drBuns_zones = target.buns_zones.Newbuns_zonesRow();

                            drBuns_zones.buns_address = arrBuns_zones[i6].buns_address;
                            drBuns_zones.zone = arrBuns_zones[i6].zone;
                            drBuns_zones.condition = arrBuns_zones[i6].condition;

                            drBuns_zones.ext_duration = arrBuns_zones[i6].ext_duration;
                            drBuns_zones.start_all = arrBuns_zones[i6].start_all;

                            target.buns_zones.Addbuns_zonesRow(drBuns_zones);
                        }
                        target.buns_zones.AcceptChanges();
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception here is only logged, and the caller gets no signal that the copy
                // stopped.
                PelreVikMain.AddException(e);
            }
        }

        /// <summary>
        /// Derives zone numbers from the configuration records read from the device. Each record is
        /// fetched by a key whose high byte selects the record group and whose low byte selects the
        /// item. It appends a trace of what it found to sp and saves the zones under adrPlat.
        /// SaveZone_F is called only when at least one nonzero zone was found, so a device with no
        /// zones leaves target untouched.
        /// </summary>
        public  void SaveZoneFInStructFromReadSize(StringBuilder sp, ulong adrPlat, CfgDataSet source, CfgDataSet target)
        {
            try
            {
                byte[] arrByteRSize = null;
                byte numZone = 0;
                byte Maska_SleivModbusAdapter;

                byte konfigModificationAdresProtocol;
                byte function;
                int ColConf = 0;
                UInt32[] arrKluchConfRead;
                UInt16 key = 0;
               
                // The list is keyed by zone number, so duplicates collapse and SaveZone_F later
                // sees the numbers in ascending order.
                SortedList<UInt16, OpisZone> lstZ = new SortedList<UInt16, OpisZone>();

                sp.Append(" SaveZoneFInStructFromReadSize ");
                // Device types not handled in this switch, or handled with an empty case, add no
                // zones.
                switch (DevType)
                {
                    #region MODBUS_ADAPTER_RW
                    case ZBUS.DEVICES.MODBUS_ADAPTER_RW:
                        Maska_SleivModbusAdapter = 0;
                        // The adapter's zones are read only if one of its UARTs is enabled and set
                        // to the SleivModbas type. The first such UART found supplies the
                        // modification code, and a code of 0 skips the adapter entirely.
                        if (uartOpis!= null && uartOpis.Length > 0)
                        {
                            for (int k = 0; k < uartOpis.Length; k++)
	                        {
		                        if ((uartOpis[k].isEnabled_Uart)&&(uartOpis[k].typUart== Type_UART_FOR_ADAPTER_RW.SleivModbas))
	                            {
		                            Maska_SleivModbusAdapter = uartOpis[k].valueD7_kodModificationConfiguration ;
                                    break;
	                            }
	                        }
                        }
                        if (Maska_SleivModbusAdapter != 0)
                        {
                            // The loop expects GetReadConfKeyAll to return at least ColConf keys,
                            // the count reported by ReadSizeConfCount.
                            ColConf = ReadSizeConfCount();
                            arrKluchConfRead = GetReadConfKeyAll();
                            for (int i = 0; i < ColConf; i++)
                            {
                                key = (UInt16)(arrKluchConfRead[i]);
                                arrByteRSize = GetOneReadConfSize(key);

                                // The key is split into its high and low byte. For example, key
                                // 0x31F (799) gives group 3 and function 31.
                                konfigModificationAdresProtocol = (byte)(arrKluchConfRead[i] / 256);
                                function = (byte)(arrKluchConfRead[i] % 256);

                                List<byte> arrByteList = new List<byte>();
                                switch (konfigModificationAdresProtocol)
                                {
                                    case 3:
                                        switch (function)
                                        {
                                            // Cases 11 and 31 have no body and fall through to 51,
                                            // so functions 11, 31 and 51 in group 3 are all
                                            // decoded the same way.
                                            case 11:

                                            case 31:

                                            case 51:
                                                // The key is rebuilt from its two bytes: group 3 and
                                                // function 51 give 3*256+51 = 819 (0x333). It is
                                                // then used to fetch the size record again.
                                                key = (UInt16)(konfigModificationAdresProtocol * 256 + function);
                                                arrByteRSize = GetOneReadConfSize(key);
                                                if (arrByteRSize != null && arrByteRSize.Length > 0)
                                                {
                                                    // An empty or missing record leaves arrByteList
                                                    // empty, so nothing is added for that key.
                                                    arrByteList = GetListNumZoneFromSizeConf(arrByteRSize);
                                                }
                                                for (int k = 0; k < arrByteList.Count; k++)
                                                {
                                                    AddToLstRow(lstZ, adrPlat, arrByteList[k], "");
                                                }

                                                break;
                                        }
                                        break;

                                }
                            }
                        }

                        break; 
                    #endregion;
                    #region FEM_WATER, FEM_GAS , FEM_FOAM
                    case ZBUS.DEVICES.FEM_GAS:
                    case ZBUS.DEVICES.FEM_WATER:
                    case ZBUS.DEVICES.FEM_FOAM:

                        // Fire extinguishing modules with a version prefix below 3 keep their zone
                        // in byte 9 of record 0x201. A null version takes the newer branch.
                        if (ver != null && ver.VersijaPrefix < 3)
                        {
                            key = 0x201;// 513 дискретные
                            numZone = 0;
                            arrByteRSize = GetOneReadConfSize(key);
                            // numZone stays 0 when the record is shorter than 10 bytes, and
                            // AddToLstRow then ignores it.
                            if (arrByteRSize != null && arrByteRSize.Length > 9)
                            {
                                numZone = arrByteRSize[9];
                            }
                            AddToLstRow(lstZ, adrPlat, numZone, "");
                        }
                        else
                        {
                            // In newer versions the zone for the discrete inputs moves to byte 11
                            // of the same 0x201 record.
                            key = 0x201;// 513 дискретные
                            arrByteRSize = GetOneReadConfSize(key);
                            if (arrByteRSize != null && arrByteRSize.Length > 11)
                            {
                                numZone = arrByteRSize[11];
                            }
                            AddToLstRow(lstZ, adrPlat, numZone, "");
                            // Record 0x301 can hold several zone numbers, so it is decoded into a
                            // list rather than read at a fixed offset.
                            key = 0x301;// 769 - Генератор АПТ

                            arrByteRSize = GetOneReadConfSize(key);
                            List<byte> arrByteList = new List<byte>();
                            if (arrByteRSize != null && arrByteRSize.Length > 0)
                            {
                                arrByteList = GetListNumZoneFromSizeConf(arrByteRSize);
                            }
                            for (int k = 0; k < arrByteList.Count; k++)
                            {
                                AddToLstRow(lstZ, adrPlat, arrByteList[k], "");
                            }
                        }
                        #region  задачи  для зон выхода по 8 на каждый выход  - всего 24 (0x401 - 0x418)
                        // k runs 0 to 23, so the keys go from 0x401 up to 0x400+24 = 0x418. Each
                        // output's index k+1 (1 to 24) is passed to the decoder alongside its
                        // record.
                        for (int k = 0; k < 24; k++)
                        {
                            key = (UInt16)(0x400 + k + 1);// смешаен на 1 
                            arrByteRSize = GetOneReadConfSize(key);
                            List<byte> arrByteList = new List<byte>();
                            if (arrByteRSize != null && arrByteRSize.Length > 0)
                            {
                                arrByteList = GetListNumZoneFromSizeConf(arrByteRSize, (byte)(k + 1));
                            }
                            for (int k1 = 0; k1 < arrByteList.Count; k1++)
                            {
                                AddToLstRow(lstZ, adrPlat, arrByteList[k1], "");
                            }
                        } 
                        #endregion
                        #region задачи  для зон выхода по 8 на каждый выход  - всего 8 (0x501-0x508)
                        // The same pattern is repeated for the eight records 0x501 to 0x508, with
                        // output indexes 1 to 8.
                        for (int k = 0; k < 8; k++)
                        {
                            key = (UInt16)(0x500 + k + 1);// смешаен на 1 
                            arrByteRSize = GetOneReadConfSize(key);
                            List<byte> arrByteList = new List<byte>();
                            if (arrByteRSize != null && arrByteRSize.Length > 0)
                            {
                                arrByteList = GetListNumZoneFromSizeConf(arrByteRSize, (byte)(k + 1));
                            }
                            for (int k1 = 0; k1 < arrByteList.Count; k1++)
                            {
                                AddToLstRow(lstZ, adrPlat, arrByteList[k1], "");
                            }
                        }
                        #endregion
                        break;
                    #endregion;
                    #region  FEM_STORY
                    // The floor module has no version split, and its zone for the discrete input
                    // sits in byte 1 of record 0x201.
                    case ZBUS.DEVICES.FEM_STORY:
                        key = 0x201;// 513  - статус дискретного входа с мгновенным контролем 2-го уровня
                        arrByteRSize = GetOneReadConfSize(key);
                        // If the record has fewer than 2 bytes, numZone keeps its initial 0 and no
                        // zone is added.
                        if (arrByteRSize != null && arrByteRSize.Length > 1)
                        {
                            numZone = arrByteRSize[1];
                        }
                        AddToLstRow(lstZ, adrPlat, numZone, "");
                        #region задачи  для зон выхода по 8 на каждый выход  - всего 8 (0x401-0x408)
                        // Only eight 0x4xx records are read here (0x401 to 0x408), unlike the 24
                        // used by the FEM_GAS, FEM_WATER and FEM_FOAM branch.
                        for (int k = 0; k < 8; k++)
                        {
                            key = (UInt16)(0x400 + k + 1);// смешаен на 1 
                            arrByteRSize = GetOneReadConfSize(key);
                            List<byte> arrByteList = new List<byte>();
                            if (arrByteRSize != null && arrByteRSize.Length > 0)
                            {
                                arrByteList = GetListNumZoneFromSizeConf(arrByteRSize, (byte)(k + 1));
                            }
                            for (int k1 = 0; k1 < arrByteList.Count; k1++)
                            {
                                AddToLstRow(lstZ, adrPlat, arrByteList[k1], "");
                            }
                        } 
                        #endregion
                        #region  задачи  для зон выхода по 8 на каждый выход  - всего 8 (0x501-0x508)
                        for (int k = 0; k < 8; k++)
                        {
                            key = (UInt16)(0x500 + k + 1);// смешаен на 1 
                            arrByteRSize = GetOneReadConfSize(key);
                            List<byte> arrByteList = new List<byte>();
                            if (arrByteRSize != null && arrByteRSize.Length > 0)
                            {
                                arrByteList = GetListNumZoneFromSizeConf(arrByteRSize, (byte)(k + 1));
                            }
                            for (int k1 = 0; k1 < arrByteList.Count; k1++)
                            {
                                AddToLstRow(lstZ, adrPlat, arrByteList[k1], "");
                            }
                        }
                        #endregion                        
                        break;
                    #endregion;
                    #region HOCHIKI_LC
                    // The Hochiki loop controller goes through every key the device reported
                    // instead of a fixed key range, and chooses the decoding by the key's high
                    // byte.
                    case ZBUS.DEVICES.HOCHIKI_LC:
                        ColConf = ReadSizeConfCount();
                        arrKluchConfRead = GetReadConfKeyAll();
                        for (int i = 0; i < ColConf; i++)
                        {
                            key = (UInt16)(arrKluchConfRead[i]);
                            arrByteRSize = GetOneReadConfSize(key);
                            
                            // The high byte chooses the layout. For example, key 0x0503 gives
                            // group 5 and is decoded as a list, while 0x0203 gives group 2 and is
                            // read at byte 1.
                            konfigModificationAdresProtocol = (byte)(arrKluchConfRead[i] / 256); 
                            function = (byte)(arrKluchConfRead[i] % 256);

                            List<byte> arrByteList = new List<byte>();
                            // Groups other than 2 to 6 contribute no zones.
                            switch (konfigModificationAdresProtocol)
                            {
                                case 5:
                                case 6:
                                    // Groups 5 and 6 can carry several zones per record, so they
                                    // go through the list decoder; the list is added after the
                                    // switch.
                                    if (arrByteRSize.Length > 0)
                                    {
                                        arrByteList = GetListNumZoneFromSizeConf(arrByteRSize);
                                    } 
                                    break;
                                // Groups 2, 3 and 4 hold a single zone in byte 1, which is added
                                // right away. Records shorter than 2 bytes are skipped.
                                case 2:
                                case 3:
                                case 4:
                                    if (arrByteRSize.Length > 1)
                                    {
                                        numZone = arrByteRSize[1];
                                        AddToLstRow(lstZ, adrPlat, numZone, "");
                                    }
                                    break;
                            }
                            for (int k = 0; k < arrByteList.Count; k++)
                            {
                                AddToLstRow(lstZ, adrPlat, arrByteList[k], "");
                            }

                        }
                        break; 
                    #endregion;
                    #region UNITEST_LC
                    // Mirrors the Hochiki branch with other group numbers: 7 and 8 are decoded as
                    // lists, while 4, 5 and 6 hold one zone in byte 1.
                    case ZBUS.DEVICES.UNITEST_LC:
                        ColConf = ReadSizeConfCount();
                        arrKluchConfRead = GetReadConfKeyAll();
                        for (int i = 0; i < ColConf; i++)
                        {
                            key = (UInt16)(arrKluchConfRead[i]);
                            arrByteRSize = GetOneReadConfSize(key);

                            konfigModificationAdresProtocol = (byte)(arrKluchConfRead[i] / 256);
                            function = (byte)(arrKluchConfRead[i] % 256);

                            List<byte> arrByteList = new List<byte>();
                            switch (konfigModificationAdresProtocol)
                            {
                                case 7:
                                case 8:
                                    if (arrByteRSize.Length > 0)
                                    {
                                        arrByteList = GetListNumZoneFromSizeConf(arrByteRSize);
                                    }
                                    break;
                                case 4:
                                case 5:
                                case 6:
                                    if (arrByteRSize.Length > 1)
                                    {
                                        numZone = arrByteRSize[1];
                                        AddToLstRow(lstZ, adrPlat, numZone, "");
                                    }
                                    break;
                            }
                            for (int k = 0; k < arrByteList.Count; k++)
                            {
                                AddToLstRow(lstZ, adrPlat, arrByteList[k], "");
                            }

                        }
                        break; 
                    #endregion;
                    #region PH_INPUT
                    case ZBUS.DEVICES.PH_INPUT:
                        // From version prefix 2 on, the zone of the programmable relay output is
                        // read from byte 1 of record 0x301. A zero there means no zone and is
                        // skipped.
                        if (ver != null && ver.VersijaPrefix >= 2)// --- он прошек и показать та зон, что входы для реле адреса 513+8+1
                        {
                            //ConfigVol_220B_SX_Route - Программируемый выход реле - проектная информация ОшС
                            key = 0x301;// 769
                            arrByteRSize = GetOneReadConfSize(key);
                            if (arrByteRSize != null && arrByteRSize.Length > 1 && arrByteRSize[1] != 0)
                            {
                                AddToLstRow(lstZ, adrPlat, arrByteRSize[1], "");
                            }
                        }
                        // Keys 0x201 to 0x208 are the eight inputs, and each input's zone is in
                        // byte 4.
                        for (int k = 0; k < 8; k++)
                        {
                            key = (UInt16)(0x200 + k + 1);// смешан на 1 
                            arrByteRSize = GetOneReadConfSize(key);
                            // When a record is missing or shorter than 5 bytes, numZone keeps the
                            // previous input's value. That zone is then passed again, and
                            // AddToLstRow drops the repeat because its text is empty.
                            if (arrByteRSize != null && arrByteRSize.Length >= 5)
                            {
                                numZone = arrByteRSize[4];
                            }
                            AddToLstRow(lstZ, adrPlat, numZone, "");
                        }


                        break;
                    #endregion;
                    #region PH_OUTPUT_VOLTAGE,PH_OUTPUT_RELAY
                    case ZBUS.DEVICES.PH_OUTPUT_VOLTAGE:
                    case ZBUS.DEVICES.PH_OUTPUT_RELAY:
                        // Both output module types are decoded the same way, and their relay zone
                        // lives in record 0x401 rather than 0x301.
                        if (ver != null && ver.VersijaPrefix >= 2)// --- он прошек и показать та зон, что входы для реле адреса 513+8+1
                        {
                            //ConfigVol_12B_SX_Route - Программируемый выход реле - проектная информация ОшС
                            key = 0x401;// 1025
                            arrByteRSize = GetOneReadConfSize(key);
                            if (arrByteRSize != null && arrByteRSize.Length > 1 && arrByteRSize[1] != 0)
                            {
                                AddToLstRow(lstZ, adrPlat, arrByteRSize[1], "");
                            }
                            // These eight input records are read only for version prefix 2 and up.
                            // For these modules the zone is byte 0 of each record 0x201 to 0x208.
                            for (int k = 0; k < 8; k++)
                            {

                                key = (UInt16)(0x200 + k + 1);// смешан на 1 
                                arrByteRSize = GetOneReadConfSize(key);
                                if (arrByteRSize != null && arrByteRSize.Length >= 1)
                                {
                                    numZone = arrByteRSize[0];
                                }
                                AddToLstRow(lstZ, adrPlat, numZone, "");
                            }
                        }


                        // The output records 0x301 to 0x308 are decoded as lists for every
                        // version, and no output index is passed to the decoder.
                        for (int k = 0; k < 8; k++)
                        {
                            key = (UInt16)(0x300 + k + 1);// смешаен на 1 
                            arrByteRSize = GetOneReadConfSize(key);
                            List<byte> arrByteList = new List<byte>();
                            if (arrByteRSize != null && arrByteRSize.Length > 0)
                            {
                                arrByteList = GetListNumZoneFromSizeConf(arrByteRSize);
                            }
                            for (int k1 = 0; k1 < arrByteList.Count; k1++)
                            {
                                AddToLstRow(lstZ, adrPlat, arrByteList[k1], "");
                            }
                        }
                        break;
                    #endregion;
                    #region PUMP_STATION_6, PUMP_STATION_3                   
                    // Both pump station sizes share one layout. Byte 0 of record 0x201 is the
                    // station's own zone, but only when the record has at least 4 bytes.
                    case ZBUS.DEVICES.PUMP_STATION_6:
                    case ZBUS.DEVICES.PUMP_STATION_3:

                        key = 0x201;// 513 дискретные статусы - управления и работы 
                        arrByteRSize = GetOneReadConfSize(key);
                        if (arrByteRSize != null && arrByteRSize.Length >= 4)
                        {
                            numZone = arrByteRSize[0];
                        }
                        AddToLstRow(lstZ, adrPlat, numZone, "");
                         
                        // The offset is 3 here, so k from 0 to 7 reads keys 0x203 to 0x20A, each
                        // paired with index k+1 (1 to 8).
                        for (int k = 0; k < 8; k++)
                        {
                            key = (UInt16)(0x200 + k + 3);// смешаен на 3 
                            arrByteRSize = GetOneReadConfSize(key);
                            List<byte> arrByteList = new List<byte>();
                            if (arrByteRSize != null && arrByteRSize.Length > 0)
                            {
                                arrByteList = GetListNumZoneFromSizeConf(arrByteRSize, (byte)(k + 1));
                            }
                            for (int k1 = 0; k1 < arrByteList.Count; k1++)
                            {
                                AddToLstRow(lstZ, adrPlat, arrByteList[k1], "");
                            }
                        } 
                        break; 
                    #endregion;
                    #region REMOTE_TABLE, PHE_C_PANEL, PHE_E_PANEL, ARIADNA_PANEL, PH_ROUTER, 
                    // These panel and router types are listed only so the switch names them, and
                    // they add no zones.
                    case ZBUS.DEVICES.REMOTE_TABLE:
                        break;
                    case ZBUS.DEVICES.PHE_C_PANEL:
                        break;
                    case ZBUS.DEVICES.PHE_E_PANEL:
                        break;
                    case ZBUS.DEVICES.ARIADNA_PANEL:
                        break;
                    case ZBUS.DEVICES.PH_ROUTER:
                        break;
                    #endregion
                    #region ZEUS_RELAY_BOARD_8, PH_E_ROUTER, ZEUS_LC, ZEUS_LOCAL_PANEL, PDP8_PANEL, FEM_AUTONOMOUS, MODBUS_ADAPTERMB_RW 
                    // These types are likewise listed with empty cases, so the list stays empty
                    // for them.
                    case ZBUS.DEVICES.ZEUS_RELAY_BOARD_8:
                        break;
                    case ZBUS.DEVICES.PH_E_ROUTER:
                        break;
                    case ZBUS.DEVICES.ZEUS_LC:
                        break;
                    case ZBUS.DEVICES.ZEUS_LOCAL_PANEL:
                        break;
                    case ZBUS.DEVICES.PDP8_PANEL:
                        break;
                    case ZBUS.DEVICES.FEM_AUTONOMOUS:
                        break;
                    case ZBUS.DEVICES.MODBUS_ADAPTERMB_RW:
                        break;
                    #endregion
                }
                // The trace in sp gets one [key number] pair per collected zone, in ascending key
                // order.
                OpisZone opZ;
                foreach (var item in lstZ)
                {
                    opZ = item.Value;
                    sp.AppendFormat("[{0} {1}],",item.Key,opZ.Number );
                }
                // Saving is skipped when nothing was found, so existing zones_f rows are neither
                // touched nor logged.
                if (lstZ.Count > 0)
                    SaveZone_F(adrPlat, source, target,lstZ );
            }
            catch (Exception e)
            {
                // Exceptions from any decoding step end the whole method, so zones collected
                // before the failure are not saved.
                PelreVikMain.AddException(e);
            }
        }
         /// <summary>
        /// Добавление в список зон для добавления
        /// </summary>
        private void AddToLstRow(SortedList<UInt16, OpisZone> lstZ, ulong adrPlat, byte num_zon, string text_zone)
        {
            // Merges one zone into the pending list. New numbers are inserted with the given text,
            // while for a number already present only a non-empty text replaces the stored one.
            try
            {
                // Zone 0 means "no zone" in the decoded records and is never stored.
                if (num_zon != 0)
                {
                    OpisZone opZone;
                    // The byte widens to the UInt16 key, so for example zone 17 is stored under
                    // key 17.
                    if (!lstZ.ContainsKey(num_zon))
                    {
                        opZone = new OpisZone(num_zon, text_zone);
                        lstZ.Add(num_zon, opZone);
                    }
                    else 
                        if (text_zone.Length>0)
                        {
                            // Reached only for an existing number with non-empty text. That text
                            // overwrites the text already stored, so the last non-empty text for a
                            // number wins.
                            lstZ.TryGetValue(num_zon, out opZone);
                            if (opZone !=null)
                            {
                                opZone.Text = text_zone;
                            }
                        }
                }
            }
            catch (Exception e)
            {
            
                PelreVikMain.AddException(e);
            }
        }

        /// <summary>
        /// Сохранение зон F зон из SortedList 
        /// </summary>
        private void SaveZone_F(ulong adrPlat, CfgDataSet source, CfgDataSet target, SortedList<UInt16, OpisZone> lstZ)
        {
            // Writes each pending zone into target.zones_f. Missing numbers get new rows, and
            // existing rows are updated in place with the number and panel address. A log line
            // lists every zone with a flag that is true for rows that already existed.
            try
            {
                OpisZone opZone;
                CfgDataSet.zones_fRow drZ1, drZ2;
                // The keys are copied into an array so the loop can index them in the SortedList's
                // ascending order.
                UInt16[] keys = new UInt16[lstZ.Count];
                lstZ.Keys.CopyTo(keys,0 );
                // Despite its name, this flag ends up true when a row with this number already
                // exists in target and false when a new row is created.
                bool isAddingRowsZ = false;
                StringBuilder sp1 = new StringBuilder(string.Format("Зоны  добавляемые для  {0:x} {1} платы {2:x}:", FullAdress, DevType,  adrPlat) );

                for (int k = 0; k < lstZ.Count; k++)
                {
                    opZone = lstZ[keys[k]];
                    
                    if (opZone != null)
                    {
                        isAddingRowsZ = true;
                        // The lookup goes by zone number, so the same zone written by several
                        // devices ends up in one row, and the last adrPlat written wins.
                        drZ1 = target.zones_f.FindBynumber(keys[k]);
                        if (drZ1 == null)
                        {
                            isAddingRowsZ = false;
                            drZ1 = target.zones_f.Newzones_fRow();
                        }
                        // The number is set for both new and existing rows. For an existing row it
                        // simply rewrites the key it was found by.
                        drZ1.number = lstZ[keys[k]].Number;
                        drZ1.ph_panel_address = adrPlat;
                        // Text from the pending list takes priority. Without it, a new row copies
                        // the text of the same zone in source, or gets "" if source has none,
                        // while an existing row keeps its current text.
                        if (lstZ[keys[k]].Text.Length > 0)
                        {
                            drZ1.text = lstZ[keys[k]].Text;
                        }
                        else if (!isAddingRowsZ)
                        {
                            drZ2 = source.zones_f.FindBynumber(keys[k]);
                            if (drZ2 != null)
                            {
                                drZ1.text = drZ2.text;
                            }
                            else
                            {
                                drZ1.text = "";
                            }
                        }


                        // Only newly created rows are added to the table, because rows that
                        // already existed are edited where they sit.
                        if (!isAddingRowsZ)
                            target.zones_f.Addzones_fRow(drZ1);
                        sp1.AppendFormat("[{0} {1} {2} ]", isAddingRowsZ, drZ1.number, drZ1.text);
                    }
                }
                // One user log line is written per call, even when the list is empty.
                PelreVikMain.AddUserLogEntry(sp1.ToString());
                // AcceptChanges on the whole dataset commits every pending change in target, not
                // just the zones_f rows edited here.
                target.AcceptChanges();
            }
            catch (Exception e)
            {

                PelreVikMain.AddException(e);
            }
        }


        /// <summary>
        /// Builds the zone list from the source CfgDataSet rows that refer to this device, instead
        /// of from device reads. A zone is taken only when its number also exists in
        /// source.zones_f, and each OpisZone is built from that zones_f row. SaveZone_F is then
        /// always called, even with an empty list.
        /// </summary>
        public void SaveZoneFInStructFromCfgDataSet(StringBuilder sp, ulong adrPlat, CfgDataSet source, CfgDataSet target)
        {
            try
            {

                // Each branch checks ContainsKey before adding, so a zone referenced by several
                // tables is kept once, with the data of its first source row.
                SortedList<UInt16, OpisZone> lstZ = new SortedList<UInt16, OpisZone>();
                CfgDataSet.zones_fRow drZ = null;
                OpisZone opZone;
                string filter = ""; 
                
                sp.Append(" SaveZoneFInStructFromCfgDataSet ");
                switch (DevType)
                {
                    case ZBUS.DEVICES.MODBUS_ADAPTER_RW:
                        // Modbus adapter zones come from two tables filtered by adapter address:
                        // zone filters sorted by number and zone-F events sorted by zone number.
                        filter = string.Format("adapter_address ={0}", FullAdress);
			            CfgDataSet.modbus_filter_zoneRow[] drArr_mz;  drArr_mz = (CfgDataSet.modbus_filter_zoneRow[])(source.modbus_filter_zone.Select(filter, "number ASC")); 
                        CfgDataSet.modbus_zone_f_eventRow[] drArr_zf;  drArr_zf = (CfgDataSet.modbus_zone_f_eventRow[])(source.modbus_zone_f_event.Select(filter, "zone_number ASC")); 
                        if (drArr_mz != null) {
                        for (int k = 0; k < drArr_mz.Length; k++) 
			            {  
                            // Numbers without a matching zones_f row are skipped, so dangling
                            // references never reach the target.
                            drZ = source.zones_f.FindBynumber(drArr_mz[k].number);  
                        	if (drZ != null && !lstZ.ContainsKey(drZ.number))
			                {  
                                opZone = new OpisZone(drZ);
                            	lstZ.Add(drArr_mz[k].number, opZone);  
		                    }
                        } 
                        }
			            // Event zones are added after the filter zones. A number already taken
			            // from the filter list is not added twice.
			            if (drArr_zf != null) 
			            {  
				            for (int k = 0; k < drArr_zf.Length; k++) 
				            {  
                                drZ = source.zones_f.FindBynumber(drArr_zf[k].zone_number);  
                        	    if (drZ != null && !lstZ.ContainsKey(drZ.number))
			                    {  
                                    opZone = new OpisZone(drZ);
                            	    lstZ.Add(drArr_zf[k].zone_number, opZone );  
		                        }
				            } 
                        }
                        break;
                    case ZBUS.DEVICES.FEM_GAS:
                    case ZBUS.DEVICES.FEM_WATER:
                    case ZBUS.DEVICES.FEM_FOAM:
                    case ZBUS.DEVICES.FEM_STORY:
                        // The module's own zone and all its notification, zone and block child
                        // rows are gathered only when ph_mapt has a row for this address.
                        CfgDataSet.ph_maptRow drPh_map;  drPh_map = source.ph_mapt.FindByaddress(FullAdress); 
                        if (drPh_map != null) {  
                        	drZ = source.zones_f.FindBynumber(drPh_map.zone); 
                        	if (drZ != null && !lstZ.ContainsKey(drZ.number)) {  
                                opZone = new OpisZone(drZ);
                                lstZ.Add(drZ.number, opZone); } 
                                    
                        // Get...Rows returns the child rows linked to this ph_mapt row through the
                        // typed dataset's relation, so only this module's notifications are
                        // scanned.
                        CfgDataSet.mapt_notificationRow[] drArr_notif; drArr_notif = drPh_map.Getmapt_notificationRows(); 
			            if (drArr_notif != null) 
			            {  foreach (CfgDataSet.mapt_notificationRow item in drArr_notif) 
				            {  
                            	drZ = source.zones_f.FindBynumber(item.zone_number);  
                        	    if (drZ != null && !lstZ.ContainsKey(drZ.number))
			                    {  
                                    opZone = new OpisZone(drZ);
                            	    lstZ.Add(drZ.number, opZone );  
		                        }
                            } 
                        }
                        // Zones linked through mapt_zones are merged after those from
                        // notifications, and earlier entries win on duplicates.
                        CfgDataSet.mapt_zonesRow[] drArr_mz2; drArr_mz2 = drPh_map.Getmapt_zonesRows(); 
                        if (drArr_mz2 != null) 
			            {   
                            foreach (CfgDataSet.mapt_zonesRow item in drArr_mz2) 
				            {  
                                drZ = source.zones_f.FindBynumber(item.zone_number); 
			                    if (drZ != null && !lstZ.ContainsKey(drZ.number))
			                    {  
                                    opZone = new OpisZone(drZ);
                            	    lstZ.Add(drZ.number, opZone );  
		                        }
				            }
			            }
                        // Block rows are the last source for this module, and they follow the same
                        // rule: only zones present in zones_f, each added once.
                        CfgDataSet.mapt_blocksRow[] drArr_mb; 
                        drArr_mb = drPh_map.Getmapt_blocksRows();
                        if (drArr_mb != null)
                        {
                            foreach (CfgDataSet.mapt_blocksRow item in drArr_mb)
                            {
                                drZ = source.zones_f.FindBynumber(item.zone_number);
                                if (drZ != null && !lstZ.ContainsKey(drZ.number))
                                {
                                    opZone = new OpisZone(drZ);
                                    lstZ.Add(drZ.number, opZone);
                                }
                            }
                        }
                        }
                        break;
                    case ZBUS.DEVICES.HOCHIKI_LC:
			            // Hochiki zones come from I/O rows sorted by zone and from zone rows
			            // sorted by zone_number, both filtered by the loop controller address.
			            filter = string.Format("lc_address ={0}", FullAdress);
			            CfgDataSet.hochiki_ioRow[] drArr_ioh; drArr_ioh = (CfgDataSet.hochiki_ioRow[])(source.hochiki_io.Select(filter,"zone ASC")); 
                        CfgDataSet.hochiki_zonesRow[] drArr_zh; drArr_zh = (CfgDataSet.hochiki_zonesRow[])(source.hochiki_zones.Select(filter,"zone_number ASC"));

                        if (drArr_ioh != null) 
			            {  
				            for (int k = 0; k < drArr_ioh.Length; k++) 
				            {  
                                // Hochiki I/O rows whose zone is not in zones_f are ignored.
                                drZ = source.zones_f.FindBynumber(drArr_ioh[k].zone);  
                        	    if (drZ != null && !lstZ.ContainsKey(drZ.number))
			                    {  
                                    opZone = new OpisZone(drZ);
                            	    lstZ.Add(drArr_ioh[k].zone, opZone );  
		                        }
                            } 
                        } 
                        if (drArr_zh != null) 
			            {  
				            for (int k = 0; k < drArr_zh.Length; k++) 
				            {  
                                drZ = source.zones_f.FindBynumber(drArr_zh[k].zone_number);  
                        	    if (drZ != null && !lstZ.ContainsKey(drZ.number))
			                    {  
                                    opZone = new OpisZone(drZ);
                            	    lstZ.Add(drArr_zh[k].zone_number, opZone );  
		                        }
				            } 
                        }
 
                        break;
                    case ZBUS.DEVICES.PH_INPUT:
                        // The input module's own zone counts only when numberZone is nonzero and
                        // exists in zones_f. It is cast to UInt16 to match the list key.
                        CfgDataSet.ph_aminRow drAmIn;  drAmIn = source.ph_amin.FindByaddress(FullAdress); 
			            if (drAmIn != null && drAmIn.numberZone != 0) {  
				            drZ = source.zones_f.FindBynumber(drAmIn.numberZone);  
                        	if (drZ != null && !lstZ.ContainsKey(drZ.number))
			                {  
                                opZone = new OpisZone(drZ);
                            	lstZ.Add((UInt16)drAmIn.numberZone, opZone );  
		                    }
			            }
			            // After its own zone, the zones attached to the input module's individual
			            // inputs are collected from ph_amin_io.
			            filter = string.Format("address ={0}", FullAdress);
			            CfgDataSet.ph_amin_ioRow[] drArr_Pin;  drArr_Pin = (CfgDataSet.ph_amin_ioRow[])(source.ph_amin_io.Select(filter, "zone ASC")); 
                        if (drArr_Pin != null) 
			            {  
				            for (int k = 0; k < drArr_Pin.Length; k++) 
				            {  
                                drZ = source.zones_f.FindBynumber(drArr_Pin[k].zone);  
                        	    if (drZ != null && !lstZ.ContainsKey(drZ.number))
			                    {  
                                    opZone = new OpisZone(drZ);
                            	    lstZ.Add(drArr_Pin[k].zone, opZone );  
		                        }
	
                            } 
                        } 
                        break;
                    case ZBUS.DEVICES.PH_OUTPUT_VOLTAGE:
                    case ZBUS.DEVICES.PH_OUTPUT_RELAY:
                        // The output module's own zone is read from ph_amout under the same
                        // nonzero rule as the input module.
                        CfgDataSet.ph_amoutRow drAmOut;  drAmOut = source.ph_amout.FindByaddress(FullAdress); 
			            if (drAmOut != null && drAmOut.numberZone != 0) {  
				            drZ = source.zones_f.FindBynumber(drAmOut.numberZone);  
                        	if (drZ != null && !lstZ.ContainsKey(drZ.number))
			                {  
                                opZone = new OpisZone(drZ);
                            	lstZ.Add((UInt16)drAmOut.numberZone, opZone );  
		                    }
			            }
			            // Zones tied to the outputs come from modules_zones rows for this address,
			            // sorted by zone number.
			            filter = string.Format("address ={0}", FullAdress);
			            CfgDataSet.modules_zonesRow[] drArr_Pout;  drArr_Pout = (CfgDataSet.modules_zonesRow[])(source.modules_zones.Select(filter, "zone_number ASC")); 
                        if (drArr_Pout != null) 
			            {  
				            for (int k = 0; k < drArr_Pout.Length; k++) 
				            {  
                                drZ = source.zones_f.FindBynumber(drArr_Pout[k].zone_number);  
                        	    if (drZ != null && !lstZ.ContainsKey(drZ.number))
			                    {  
                                    opZone = new OpisZone(drZ);
                            	    lstZ.Add(drArr_Pout[k].zone_number, opZone );  
		                        }
	
                            } 
                        } 
                        break;
                    case ZBUS.DEVICES.PUMP_STATION_6:
                    case ZBUS.DEVICES.PUMP_STATION_3:
                        // The filter is built before the switch body runs its selects, and it is
                        // used for the buns_zones query below.
                        filter = string.Format("buns_address ={0}", FullAdress);
			            // The pump station's own zone comes from its ph_buns row. A station
			            // without settings still contributes the zones linked in buns_zones.
			            CfgDataSet.ph_bunsRow drPh_buns;  drPh_buns = source.ph_buns.FindByaddress(FullAdress); 
			            if (drPh_buns != null) {  
				            drZ = source.zones_f.FindBynumber(drPh_buns.zone);  
                        	if (drZ != null && !lstZ.ContainsKey(drZ.number))
			                {  
                                opZone = new OpisZone(drZ);
                            	lstZ.Add(drZ.number, opZone );  
		                    }
			            }
			            // The zones the station reacts to are taken from buns_zones and merged
			            // under the same existence and duplicate checks.
			            CfgDataSet.buns_zonesRow[] drArr_zb;  drArr_zb = (CfgDataSet.buns_zonesRow[])(source.buns_zones.Select(filter, "zone ASC")); 
                        if (drArr_zb != null) 
			            {  
				            for (int k = 0; k < drArr_zb.Length; k++) 
				            {  
                                drZ = source.zones_f.FindBynumber(drArr_zb[k].zone);  
                        	    if (drZ != null && !lstZ.ContainsKey(drZ.number))
			                    {  
                                    opZone = new OpisZone(drZ);
                            	    lstZ.Add(drArr_zb[k].zone, opZone );  
		                        }
                            } 
                        } 
                        break;
                    // These types, including UNITEST_LC, add no zones here, although the
                    // device-read method handles UNITEST_LC.
                    case ZBUS.DEVICES.ZEUS_RELAY_BOARD_8:
                        break;
                    case ZBUS.DEVICES.PH_E_ROUTER:
                        break;
                    case ZBUS.DEVICES.ZEUS_LC:
                        break;
                    case ZBUS.DEVICES.UNITEST_LC:
                        break;
                    case ZBUS.DEVICES.ZEUS_LOCAL_PANEL:
                        break;
                    case ZBUS.DEVICES.PDP8_PANEL:
                        break;
                    case ZBUS.DEVICES.FEM_AUTONOMOUS:
                        break;
                    case ZBUS.DEVICES.MODBUS_ADAPTERMB_RW:
                        break;
            }
            // The trace in sp lists each gathered zone as [key number] before saving.
            OpisZone opZ;
            foreach (var item in lstZ)
            {
                opZ = item.Value;
                sp.AppendFormat("[{0} {1}],", item.Key, opZ.Number);
            }
            // Unlike the device-read method, this one saves even an empty list. That still writes
            // a log entry and commits target.
            SaveZone_F(adrPlat, source, target,lstZ );

            }
            catch (Exception e)
            {
                PelreVikMain.AddException(e);
            }
        }
	 
    }
}
