/*
 * Rebuilds this device's rows in the typed configuration data set from configuration blocks held
 * per key, where a key packs volume and string as volume*0x100+string. InitWriteConfSize fills
 * initConfSize from GetInitConfigData. FormTableDown_Adp reads blocks through GetOneReadConfSize
 * and GetReadConfKeyAll and turns them into modbus_adapter, modbus_devices, modbus_state_event and
 * modbus_filter_zone rows, passing zone, code and command filter blocks on to
 * ChangeModBusFilterZone, ChangeModBusFilterCod and ChangeModBusFilterCommand. It deletes what is
 * stored for FullAdress, writes the adapter row, and then fills device and event tables, which
 * look that row up again. While reading port descriptors it may change this.DevType, and that
 * value picks which filling branch runs.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Net.NetworkInformation;
using MODBUS;
using ZBUS;



namespace PelreVik
{
    public partial class BaseDevice
    {
        /// <summary>
        /// Проверяет и корректирует данные конфигурации в базе параметров устройства под данные прошивки пришедшие с устройства.
        /// </summary>
        /// <param name="AdapterAddress"></param>
        /// <param name="ds"></param>
        /// <param name="datetime"></param>
        /// <param name="filename"></param>
        public bool InitWriteConfSize(byte AdapterAddress, CfgDataSet ds, string datetime, string filename, TreeView NTree)
        {
            // ret is never changed, so every call that does not throw returns true.
            bool ret = true;
            uint key;
            // The jagged result is walked with outer index i and inner index j, which become the
            // volume and string parts of each key built below.
            byte[][][] konfSize = GetInitConfigData(ds, datetime, filename, null);
            // The map is emptied before filling, so blocks from an earlier call never survive, and
            // a null result leaves it empty.
            initConfSize.Clear();
            if (konfSize != null)
            {
                for (int i = 0; i < konfSize.Length; i++)
                {
                    // Missing volumes and missing strings are skipped, so only blocks that are
                    // present get a key.
                    if (konfSize[i] != null)
                    {
                        for (int j = 0; j < konfSize[i].Length; j++)
                        {
                            if (konfSize[i][j] != null)
                            {
                                // Indices are zero-based but key parts are one-based: i=0, j=2
                                // gives 1*0x100+3 = 0x103, the same packing FormTableDown_Adp
                                // splits with /256 and %256.
                                key = (uint)((i + 1) * 0x100 + (j + 1));
                                initConfSize.Add(key, konfSize[i][j]);
                            }
                        }
                    }
                }

            }
            return ret;
        }

        /// <summary>
        /// Возвращает количество приборов с заданным типом устройства на делителе в входящем списке
        /// </summary>
        /// <param name="lstCl"></param>
        /// <returns></returns>
        public int CoutInnerLCInPlat(List<ChildrnDeviceFind> lstCl)
        {
            // Counts only entries above address 0x3C whose type is HOCHIKI_LC: address 0x3D
            // counts, 0x3C does not. An empty list gives 0.
            int ret = 0;
            for (int i = 0; i < lstCl.Count; i++)
            {
                if (lstCl[i].Adress > 0x3C && lstCl[i].DevType == DEVICES.HOCHIKI_LC)
                {
                    ret++;
                }
            }
            return ret;
        }

        /// <summary>
        /// Short form that passes Mod_Ver 2, so FEM_GAS, FEM_WATER and FEM_FOAM rows get NumPR 25;
        /// the other types ignore Mod_Ver.
        /// </summary>
        private CfgDataSet.devicesRow AddOneDeviceInDataSet(CfgDataSet target)
        {
            return AddOneDeviceInDataSet(target, 2);
        }

        private CfgDataSet.devicesRow AddOneDeviceInDataSet(CfgDataSet target, byte Mod_Ver)
        {
            // The new row describes this device: its FullAdress, the master level id, the type
            // text for DevType and adapter address 0. Only NumPR depends on type and version.
            CfgDataSet.devicesRow devRow = target.devices.NewdevicesRow();
            devRow.address = this.FullAdress;
            devRow.level_id = BaseDevice.PH_MASTER_ID_STRING;
            devRow.type = ZBUSBase.GetTypeStringByCode(this.DevType);
            devRow.adapter_address = 0;
            switch (this.DevType)
            {
                case DEVICES.PH_INPUT:
                    {
                        // Prefix below 2 gives the fixed NumPR 1. From prefix 2 on, NumPR is
                        // prefix*1000+Versija, so prefix 3 with Versija 15 gives 3015.
                        if (ver.VersijaPrefix < 2)
                        {
                            devRow.NumPR = 1;
                        }
                        else if (ver.VersijaPrefix >=2 )
                        {
                            devRow.NumPR = (uint)(ver.VersijaPrefix * 1000 + ver.Versija);
                        }
                        break;
                    }
                case DEVICES.PH_OUTPUT_VOLTAGE:
                case DEVICES.PH_OUTPUT_RELAY:
                    {
                        // Voltage and relay outputs follow the same rule as inputs.
                        if (ver.VersijaPrefix < 2)
                        {
                            devRow.NumPR = 1;
                        }
                        else if (ver.VersijaPrefix >= 2)
                        {
                            devRow.NumPR = (uint)(ver.VersijaPrefix * 1000 + ver.Versija);
                        }
                        break;
                    }
                case DEVICES.FEM_GAS:
                case DEVICES.FEM_WATER:
                case DEVICES.FEM_FOAM:
                    {
                        // For the FEM types the modification byte picks a fixed NumPR: 0 gives 23,
                        // 1 gives 24 and 2 gives 25. Any other value falls back to
                        // prefix*1000+Versija.
                        if (Mod_Ver == 0x00) //КОУБ
                        {
                            devRow.NumPR = 23;
                        }
                        else if (Mod_Ver == 0x01) //ПУСКР
                        {
                            devRow.NumPR = 24;
                        }
                        else if (Mod_Ver == 0x02) //АДИТ
                        {
                            devRow.NumPR = 25;
                        }
                        else
                        {
                            devRow.NumPR = (uint)(ver.VersijaPrefix * 1000 + ver.Versija);
                        }
                        break;
                    }
                default:
                    {
                        // All other types use prefix*1000+Versija with no lower cut, so prefix 1
                        // with Versija 4 gives 1004.
                        devRow.NumPR = (uint)(this.ver.VersijaPrefix * 1000 + ver.Versija);
                        break;
                    }
            }
            // The row is added and committed at once, so it is in the Unchanged state and does not
            // appear among pending changes. The caller gets the live row back.
            target.devices.AdddevicesRow(devRow);
            target.devices.AcceptChanges();
            return devRow;
        }

        /// <summary>
        /// Перезаписывает таблицы для случая адаптера 6000RW (временно MODBUS_ADAPTER_RW)
        /// </summary>
        /// <param name="target"></param>
        public void FormTableDown_Adp(CfgDataSet target, bool fromSizeConf)
        {
            // A single try covers the whole rebuild. Any exception stops the remaining steps and
            // is only logged. Because each step commits with AcceptChanges, what was already
            // removed or added stays that way.
            try
            {
                CfgDataSet.zones_fRow zonef = null;
                // The adapter row stored for this address; whether it exists alone decides if the
                // old child rows are purged.
                CfgDataSet.modbus_adapterRow modAdpRow = target.modbus_adapter.FindByaddress(this.FullAdress);
                CfgDataSet.modbus_state_eventRow[] modStateSel = null;
                CfgDataSet.modbus_state_eventRow modStateRow = null;
                CfgDataSet.modbus_devicesRow[] modDevSel = null;
                CfgDataSet.modbus_devicesRow modDevRow = null;
                CfgDataSet.modbus_zone_g_eventRow[] modZGEvSel = null;
                CfgDataSet.modbus_zone_f_eventRow[] modZFEvSel = null;
                CfgDataSet.modbus_filter_codRow[] modFilCodSel = null;
                CfgDataSet.modbus_filter_zoneRow[] modFilZneSel = null;
                CfgDataSet.modbus_filter_zoneRow modFilZne = null;
                CfgDataSet.modbus_filter_commandRow[] modFilCommSel = null;
                CfgDataSet.devicesRow devRow = null;
                int i;

                //Удаляем из всех таблиц данные об уровнях
                if (modAdpRow != null)
                {
                    // Child rows are purged only when an adapter row exists. Rows in the child
                    // tables that carry this adapter_address but have no adapter row are left as
                    // they are.
                    target.modbus_adapter.Removemodbus_adapterRow(modAdpRow);
                    target.modbus_adapter.AcceptChanges();

                    // Every child table is purged the same way: select the rows whose
                    // adapter_address equals FullAdress, remove each one, then commit the table.
                    modStateSel = (CfgDataSet.modbus_state_eventRow[])target.modbus_state_event.Select(string.Format("adapter_address={0}", FullAdress));
                    if (modStateSel != null)
                    {
                        for (i = 0; i < modStateSel.Length; i++)
                        {
                            target.modbus_state_event.Removemodbus_state_eventRow(modStateSel[i]);
                        }
                    }
                    target.modbus_state_event.AcceptChanges();
                    modDevSel = (CfgDataSet.modbus_devicesRow[])target.modbus_devices.Select(string.Format("adapter_address={0}", FullAdress));
                    if (modDevSel != null)
                    {
                        for (i = 0; i < modDevSel.Length; i++)
                        {
                            target.modbus_devices.Removemodbus_devicesRow(modDevSel[i]);
                        }
                    }
                    target.modbus_devices.AcceptChanges(); ;
                    modZGEvSel = (CfgDataSet.modbus_zone_g_eventRow[])target.modbus_zone_g_event.Select(string.Format("adapter_address={0}", FullAdress));
                    if (modZGEvSel != null)
                    {
                        for (i = 0; i < modZGEvSel.Length; i++)
                        {
                            target.modbus_zone_g_event.Removemodbus_zone_g_eventRow(modZGEvSel[i]);
                        }
                    }
                    target.modbus_zone_g_event.AcceptChanges();
                    modZFEvSel = (CfgDataSet.modbus_zone_f_eventRow[])target.modbus_zone_f_event.Select(string.Format("adapter_address={0}", FullAdress));
                    if (modZFEvSel != null)
                    {
                        for (i = 0; i < modZFEvSel.Length; i++)
                        {
                            target.modbus_zone_f_event.Removemodbus_zone_f_eventRow(modZFEvSel[i]);
                        }
                    }
                    target.modbus_zone_f_event.AcceptChanges();
                    modFilZneSel = (CfgDataSet.modbus_filter_zoneRow[])target.modbus_filter_zone.Select(string.Format("adapter_address={0}", FullAdress));
                    if (modFilZneSel != null)
                    {
                        for (i = 0; i < modFilZneSel.Length; i++)
                        {
                            target.modbus_filter_zone.Removemodbus_filter_zoneRow(modFilZneSel[i]);
                        }
                    }
                    target.modbus_filter_zone.AcceptChanges();
                    modFilCodSel = (CfgDataSet.modbus_filter_codRow[])target.modbus_filter_cod.Select(string.Format("adapter_address={0}", FullAdress));
                    if (modFilCodSel != null)
                    {
                        for (i = 0; i < modFilCodSel.Length; i++)
                        {
                            target.modbus_filter_cod.Removemodbus_filter_codRow(modFilCodSel[i]);
                        }
                    }
                    target.modbus_filter_cod.AcceptChanges();
                    modFilCommSel = (CfgDataSet.modbus_filter_commandRow[])target.modbus_filter_command.Select(string.Format("adapter_address={0}", FullAdress));
                    if (modFilCommSel != null)
                    {
                        for (i = 0; i < modFilCommSel.Length; i++)
                        {
                            target.modbus_filter_command.Removemodbus_filter_commandRow(modFilCommSel[i]);
                        }
                    }
                    target.modbus_filter_command.AcceptChanges();
                }
                ushort key = 0;
                byte[] size = null;
                //ССПИ-С или ССПИ-С-ТК
                bool isClient = false;
                byte uart2_factAdres = 0;
                byte uart3_factAdres = 0;
                byte u2_modSlave = 0;
                byte u3_modSlave = 0;

                // Addresses 1 to 255 count as client. Address 0 and addresses from 256 up do not.
                // This only picks which default mode text both ports start with.
                if (this.FullAdress < 256 && this.FullAdress > 0)
                {
                    isClient = true;
                }
                // A fresh adapter row starts with both ports disabled, rate 0, parity OFF and
                // rejim_0. The descriptor blocks below override only the fields they carry.
                modAdpRow = target.modbus_adapter.Newmodbus_adapterRow();
                modAdpRow.address = this.FullAdress;
                modAdpRow.type = ZBUSBase.GetTypeStringByCode(this.DevType);
                modAdpRow.port2_rate = 0;
                modAdpRow.port2_parity = MODBUSBase.GetParityStringByCode(ParityInd.OFF);
                modAdpRow.port2_rejim = rejim_0;
                modAdpRow.port3_rate = 0;
                modAdpRow.port3_parity = MODBUSBase.GetParityStringByCode(ParityInd.OFF);
                modAdpRow.port3_rejim = rejim_0;
                if (isClient)
                {
                    modAdpRow.port2_mode = default_mode;
                    modAdpRow.port3_mode = default_mode;
                    modAdpRow.port2_enable = false;
                    modAdpRow.port3_enable = false;
                }
                else
                {
                    modAdpRow.port2_mode = default_modeN;
                    modAdpRow.port3_mode = default_modeN;
                    modAdpRow.port2_enable = false;
                    modAdpRow.port3_enable = false;
                }

                //Заполняем таблицы конфиг таблиц
                if (this.DevType == DEVICES.MODBUS_ADAPTER_RW || this.DevType == DEVICES.MODBUS_ADAPTERMB_RW)
                {
                    // Only the two RW adapter types read port descriptors and add the adapter row.
                    // For any other type the new row is never added, so the lookup after this
                    // block finds nothing and the method ends after the purge. The summary text
                    // gathers each port's settings as they are applied.
                    StringBuilder sb = new StringBuilder(string.Format("FormTableDown_Adp (MODBUS_ADAPTER_RW) {0:x}", this.FullAdress));
                    //Далее по нуждам адаптера (в зависимости от настроек).

                    for (i = 0; i < 5; i++)
                    {
                        // Descriptor keys run from 0x201 to 0x205 (volume 2, strings 1 to 5). i
                        // also names the UART, so only i=2 (key 0x203) and i=3 (key 0x204)
                        // configure ports.
                        key = (ushort)(0x200 + 1 + i);
                        size = GetOneReadConfSize(key);
                        // Byte 0 is the role code: 5 marks a master block, 6 only changes the
                        // type, and 4 marks a slave block. Other codes and missing blocks leave
                        // the row untouched.
                        if (size != null && size[0] == 5)
                        {
                            // This change stays on the object and steers the rest of the method:
                            // the MODBUS_ADAPTER_RW branch below is skipped and the MB branch runs
                            // instead.
                            this.DevType = DEVICES.MODBUS_ADAPTERMB_RW;

                            // Set for every master block, including blocks where i is neither 2
                            // nor 3.
                            modAdpRow.port2_mode = default_modeN;
                            if (i == 2 )
                            {
                                modAdpRow.port2_enable = true;
                                modAdpRow.port2_TypLine = size[1];
                                // Rate is the code times 4800, except code 3, which means 19200.
                                // So code 1 gives 4800, code 2 gives 9600, code 3 gives 19200
                                // rather than 14400, and code 0 gives 0.
                                modAdpRow.port2_rate = (size[2] != 3) ? (uint)(size[2] * 4800) : 19200;
                                // A zero data-bits byte is read as 8.
                                modAdpRow.port2_DataBits = (size[3] != 0) ? size[3] : (byte)8;
                                try
                                {
                                    // The parity byte is cast to ParityInd. If turning it into
                                    // text throws, ODD is used instead.
                                    modAdpRow.port2_parity = MODBUSBase.GetParityStringByCode((ParityInd)size[4]);
                                }
                                catch (Exception ecn)
                                {
                                    modAdpRow.port2_parity = MODBUSBase.GetParityStringByCode(ParityInd.ODD);
                                }
                                // Master block layout: byte 1 is the line type, 2 the rate code, 3
                                // the data bits, 4 the parity and 5 the stop bits. These reads
                                // need at least six bytes.
                                modAdpRow.port2_StopBits = size[5];
                                sb.AppendFormat(" UART2  enable {0}, rate {1}, parity {2}, mode {3}, typ_line {4}, dataBits {5}, stopBit {6}",
                                    modAdpRow.port2_enable, modAdpRow.port2_rate, modAdpRow.port2_parity, modAdpRow.port2_mode, modAdpRow.port2_TypLine,
                                    modAdpRow.port2_DataBits, modAdpRow.port2_StopBits);
                            }
                            else if (i == 3)
                            {
                                modAdpRow.port3_enable = true;
                                // A UART3 master sets only enable, rate and parity. Its line type,
                                // data bits and stop bits are not read, and its mode keeps the
                                // value given when the row was created.
                                modAdpRow.port3_rate = (size[2] != 3) ? (uint)(size[2] * 4800) : 19200;
                                try
                                {
                                    modAdpRow.port3_parity = MODBUSBase.GetParityStringByCode((ParityInd)size[4]);
                                }
                                catch (Exception ecn)
                                {
                                    modAdpRow.port3_parity = MODBUSBase.GetParityStringByCode(ParityInd.ODD);
                                }
                                sb.AppendFormat(" UART3  enable {0}, rate {1}, parity {2}, mode {3} ,",
                                    modAdpRow.port3_enable, modAdpRow.port3_rate, modAdpRow.port3_parity, modAdpRow.port3_mode);
                            }
                            else
                            {
                                // Master blocks at i 0, 1 and 4 only log this warning.
                                PelreVikMain.AddUserLogEntry(string.Format("Мастер ModBus был определен не для 2 и не для 3 UART", "_DRV_WARNING_ "));
                            }
                        }
                        if (size != null && size[0] == 6)
                        {
                            // Code 6 switches the device to the MB type without touching any port
                            // setting.
                            this.DevType = DEVICES.MODBUS_ADAPTERMB_RW;
                        }

                        if (size != null && size[0] == 4)
                        {
                            if (i == 2)
                            {
                                modAdpRow.port2_enable = true;
                                // Slave block layout: byte 1 is the slave's own Modbus address, 2
                                // the rate code as above, 3 the parity code and 4 the slave mode.
                                modAdpRow.port2_rate = size[2] != 3 ? (uint)(size[2] * 4800) : 19200;
                                // Parity codes 0 and 3 map to error_parity, 1 to default_parity
                                // and 2 to change_parity. Any other value keeps the OFF text set
                                // at creation.
                                if (size[3] == 0 || size[3] == 3) modAdpRow.port2_parity = error_parity;
                                if (size[3] == 1) modAdpRow.port2_parity = default_parity;
                                if (size[3] == 2) modAdpRow.port2_parity = change_parity;
                                modAdpRow.port2_mode = default_mode;
                                // Kept for the modbus_devices row built later. A zero here means
                                // no device row is created for this port.
                                uart2_factAdres = (byte)(size[1]);
                                // This mode byte later decides which modDevs slot the port's
                                // device fills: 0 selects slot 0 and any other value slot 1.
                                u2_modSlave = size[4];
                                sb.AppendFormat(" UART2  enable {0}, rate {1}, parity {2}, mode {3}, adr_slave {4}",
                                    modAdpRow.port2_enable, modAdpRow.port2_rate,
                                    modAdpRow.port2_parity,
                                    modAdpRow.port2_mode, uart2_factAdres);
                            }
                            else if (i == 3)
                            {
                                modAdpRow.port3_enable = true;
                                modAdpRow.port3_rate = size[2] != 3 ? (uint)(size[2] * 4800) : 19200;
                                if (size[3] == 0 || size[3] == 3) modAdpRow.port3_parity = error_parity;
                                if (size[3] == 1) modAdpRow.port3_parity = default_parity;
                                if (size[3] == 2) modAdpRow.port3_parity = change_parity;
                                uart3_factAdres = (byte)(size[1]);
                                u3_modSlave = size[4];
                                modAdpRow.port3_mode = default_mode;
                                sb.AppendFormat(" UART3  enable {0}, rate {1}, parity {2}, mode {3}, adr_slave {4}",
                                    modAdpRow.port3_enable, modAdpRow.port3_rate, modAdpRow.port3_parity,
                                    modAdpRow.port3_mode, uart3_factAdres);
                            }
                            else
                            {
                                PelreVikMain.AddUserLogEntry(string.Format("Слейв ModBus был определен не для 2 и не для 3 UART", "_DRV_WARNING_ "));
                            }
                        }


                    } //for (i = 0);
                    // Added and committed after all five descriptor keys are read, so each field
                    // holds the value from the last block that set it.
                    target.modbus_adapter.Addmodbus_adapterRow(modAdpRow);
                    target.modbus_adapter.AcceptChanges();
                    // For client addresses a devices row with address 0 must exist. One is created
                    // with type 0 only when none is found.
                    if (modAdpRow.address > 0 && modAdpRow.address < 256)
                    {
                        string filter = "(address = 0) ";
                        CfgDataSet.devicesRow[] addSet = (CfgDataSet.devicesRow[])target.devices.Select(filter);
                        if (addSet == null || addSet.Length == 0)
                        {
                            CfgDataSet.devicesRow newDev = (CfgDataSet.devicesRow)target.devices.NewRow();
                            newDev["address"] = 0x00;
                            newDev["type"] = 0x00;
                            target.devices.AdddevicesRow(newDev);
                        }
                    }
                }



                // Read back from the table; it is non-null only when the RW branch above has just
                // added it.
                modAdpRow = target.modbus_adapter.FindByaddress(this.FullAdress);
                // Plain RW adapter: no descriptor carried code 5 or 6.
                if (this.DevType == DEVICES.MODBUS_ADAPTER_RW && modAdpRow != null)
                {
                    //Заполняем таблицу устройств на MODBUS шинах.
                    int beg_tom_u2 = 0;
                    int end_tom_u2 = 0;
                    int beg_tom_u3 = 0;
                    int end_tom_u3 = 0;
                    int kod_d7 = 0;
                    // A device row is added only for a port whose slave block gave a nonzero
                    // address.
                    if (uart2_factAdres != 0)
                    {
                        modDevRow = target.modbus_devices.Newmodbus_devicesRow();
                        modDevRow.address = uart2_factAdres;
                        modDevRow.port = md_port2;
                        modDevRow.adapter_address = this.FullAdress;
                        // The type follows the D7 modification code in UART2's descriptor: 0 gives
                        // ADAPTER_S and anything else ASUTP. All register table fields start at 0.
                        modDevRow.type = (uartOpis[2].valueD7_kodModificationConfiguration == 0) ? MODBUSBase.GetTypeStringByCode(MODBUSDEVICES.ADAPTER_S) : MODBUSBase.GetTypeStringByCode(MODBUSDEVICES.ASUTP);
                        modDevRow.mode = modAdpRow.port2_mode;
                        modDevRow.name = "Устройство " + uart2_factAdres.ToString();
                        modDevRow.state_address_table = 0;
                        modDevRow.state_numreg_table = 0;
                        modDevRow.zone_address_table = 0;
                        modDevRow.zone_numreg_table = 0;
                        modDevRow.impact_address_table = 0;
                        modDevRow.impact_numreg_table = 0;
                        modDevRow.IsOnRepeat = false;
                        target.modbus_devices.Addmodbus_devicesRow(modDevRow);
                        target.modbus_devices.AcceptChanges();

                        // With D7 code 0, this port's events lie in volumes BegTomKey_Uart through
                        // BegTomKey_Uart+8, both inclusive. The range is cut back to UART3's start
                        // volume when that is nonzero and lower. For example, start 4 with UART3
                        // at 8 gives 4..8, and volume 8 then falls in both ranges.
                        if (uartOpis[2].valueD7_kodModificationConfiguration == 0)
                        {
                            beg_tom_u2 = uartOpis[2].BegTomKey_Uart;
                            end_tom_u2 = beg_tom_u2 + 8;
                            if (uartOpis[3].BegTomKey_Uart != 0 && uartOpis[3].BegTomKey_Uart < end_tom_u2)
                            {
                                end_tom_u2 = uartOpis[3].BegTomKey_Uart;
                            }
                        }
                        else
                        {
                            // A nonzero D7 code selects extended mode: volumes 3..4 with kod_d7
                            // set to 1. The loop below then sends blocks to the filter handling
                            // instead of building plain events.
                            beg_tom_u2 = 3;
                            end_tom_u2 = 4;
                            kod_d7 = 1;
                        }
                    }
                    if (uart3_factAdres != 0)
                    {
                        // UART3 gets the same kind of row on md_port3, with its type taken from
                        // UART3's own D7 code.
                        modDevRow = target.modbus_devices.Newmodbus_devicesRow();
                        modDevRow.address = uart3_factAdres;
                        modDevRow.adapter_address = this.FullAdress;
                        modDevRow.port = md_port3;
                        modDevRow.mode = modAdpRow.port3_mode;
                        modDevRow.name = "Устройство " + uart3_factAdres.ToString();
                        modDevRow.type = (uartOpis[3].valueD7_kodModificationConfiguration == 0) ? MODBUSBase.GetTypeStringByCode(MODBUSDEVICES.ADAPTER_S) : MODBUSBase.GetTypeStringByCode(MODBUSDEVICES.ASUTP);
                        modDevRow.state_address_table = 0;
                        modDevRow.state_numreg_table = 0;
                        modDevRow.zone_address_table = 0;
                        modDevRow.zone_numreg_table = 0;
                        modDevRow.impact_address_table = 0;
                        modDevRow.impact_numreg_table = 0;
                        modDevRow.IsOnRepeat = false;
                        target.modbus_devices.Addmodbus_devicesRow(modDevRow);
                        target.modbus_devices.AcceptChanges();

                        if (uartOpis[3].valueD7_kodModificationConfiguration == 0)
                        {
                            beg_tom_u3 = uartOpis[3].BegTomKey_Uart;
                            end_tom_u3 = beg_tom_u3 + 8;
                            // UART3's range is capped by UART2's BegTomReset_Uart when that value
                            // is nonzero and lower. For example, start 10 with a cap of 12 gives
                            // 10..12.
                            if (uartOpis[2].BegTomReset_Uart != 0 && uartOpis[2].BegTomReset_Uart < end_tom_u3)
                            {
                                end_tom_u3 = uartOpis[2].BegTomReset_Uart;
                            }
                        }
                        else
                        {
                            beg_tom_u3 = 3;
                            end_tom_u3 = 4;
                            kod_d7 = 1;
                        }
                    }
                    // Keys of every block held for the device. A null result means kol_size 0 and
                    // no parsing.
                    uint[] adrKeyes = GetReadConfKeyAll();

                    int kol_size = adrKeyes != null ? adrKeyes.Length : 0;
                    // One log entry records the chosen ranges and every key in hex before any
                    // block is parsed.
                    StringBuilder sbAdr = new StringBuilder(String.Format("FormTableDownAdp->kol_size {0} d7 {1} beg_tom1 {2}, end_tom1 {3}, beg_tom2 {4}, end_tom2 {5} :",
                        kol_size, kod_d7, beg_tom_u2, end_tom_u2, beg_tom_u3, end_tom_u3));
                    for (i = 0; i < kol_size; i++)
                    {
                        sbAdr.AppendFormat(" {0:x}", adrKeyes[i]);
                    }
                    if (sbAdr.Length > 0)
                    {
                        PelreVikMain.AddUserLogEntry(sbAdr.ToString());
                    }

                    // Counts event rows across blocks. It is reset to 0 only at string 1 of
                    // UART3's start volume, so UART3's events are numbered from 1 again.
                    uint numberInd = 0;
                    // Slot 0 receives the slave device whose mode byte was 0 and slot 1 the other
                    // one. Either slot can stay null.
                    CfgDataSet.modbus_devicesRow[] modDevs = new CfgDataSet.modbus_devicesRow[2];
                    modDevs[0] = null;
                    modDevs[1] = null;
                    modFilZne = null;
                    // UART3 is checked before UART2, so if both report the same mode, the UART2
                    // device takes the slot. The lookup uses adrDevice from uartOpis, not the
                    // address read from the slave block.
                    if (uartOpis != null && uartOpis.Length >= 4)
                    {
                        if (uartOpis[3].isEnabled_Uart && uartOpis[3].typUart == Type_UART_FOR_ADAPTER_RW.SleivModbas)
                        {
                            if (u3_modSlave == 0)
                            {
                                modDevs[0] = target.modbus_devices.FindByaddressadapter_addressport(uartOpis[3].adrDevice, this.FullAdress, md_port3);
                            }
                            else
                            {
                                modDevs[1] = target.modbus_devices.FindByaddressadapter_addressport(uartOpis[3].adrDevice, this.FullAdress, md_port3);
                            }

                        }
                        if (uartOpis[2].isEnabled_Uart && uartOpis[2].typUart == Type_UART_FOR_ADAPTER_RW.SleivModbas)
                        {
                            if (u2_modSlave == 0)
                            {
                                modDevs[0] = target.modbus_devices.FindByaddressadapter_addressport(uartOpis[2].adrDevice, this.FullAdress, md_port2);
                            }
                            else
                            {
                                modDevs[1] = target.modbus_devices.FindByaddressadapter_addressport(uartOpis[2].adrDevice, this.FullAdress, md_port2);
                            }
                        }
                    }
                    if (kol_size > 0)
                    {
                        for (int n_adr = 0; n_adr < kol_size; n_adr++)
                        {
                            // Each key splits back into volume and string: 0x0405 gives volume 4,
                            // string 5.
                            size = GetOneReadConfSize(adrKeyes[n_adr]);
                            uint n_tom = adrKeyes[n_adr] / 256;
                            uint n_str = adrKeyes[n_adr] % 256;
                            if (size != null)
                            {
                                // Blocks outside both port ranges are dropped without a log entry.
                                // A port with no slave address keeps both bounds at 0, so volume 0
                                // still matches.
                                if ((n_tom >= beg_tom_u2 && n_tom <= end_tom_u2) || (n_tom >= beg_tom_u3 && n_tom <= end_tom_u3))
                                {
                                    //Просто события (с отдельными портами).
                                    if (kod_d7 == 0)
                                    {
                                        if (n_str == 1 && n_tom == beg_tom_u3)
                                            numberInd = 0;
                                        PelreVikMain.AddUserLogEntry(string.Format("n_tom {0}, n_str {1}, data {2}", n_tom, n_str, ZBUS.StaticFunction.getDataText(size)));
                                        for (int j = 0; j < 2; j++)
                                        {
                                            // Each block holds two 16-byte event records, at
                                            // offsets 0 and 16. A record whose code byte is 0 or
                                            // 0xFF is empty and skipped.
                                            int npos = j == 0 ? 0 : 16;
                                            if (size[npos] != 0 && size[npos] != 0xFF) //Значение события != 0;
                                            {
                                                try
                                                {
                                                    // The counter is incremented before the row is
                                                    // built, so the first event gets Number 1. A record
                                                    // that fails later still uses up its number.
                                                    numberInd++;
                                                    modStateRow = target.modbus_state_event.Newmodbus_state_eventRow();

                                                    modStateRow.adapter_address = this.FullAdress;
                                                    // The register address is big-endian in bytes 9 and
                                                    // 10, so 0x01 and 0x20 give 0x120.
                                                    modStateRow.address = (size[npos + 10] + size[npos + 9] * 256ul);
                                                    // A volume in UART2's range belongs to UART2 unless
                                                    // it is UART3's start volume, which settles the
                                                    // overlap left by clipping. Every other volume goes
                                                    // to UART3.
                                                    if (n_tom >= beg_tom_u2 && n_tom <= end_tom_u2 && n_tom != beg_tom_u3)
                                                    {
                                                        modStateRow.modbus_device_address = uart2_factAdres;
                                                    }
                                                    else
                                                    {
                                                        modStateRow.modbus_device_address = uart3_factAdres;
                                                    }

                                                    if (n_tom >= beg_tom_u2 && n_tom <= end_tom_u2 && n_tom != beg_tom_u3)
                                                    {
                                                        modStateRow.port = md_port2;
                                                    }
                                                    else
                                                    {
                                                        modStateRow.port = md_port3;
                                                    }
                                                    // Bytes 1 to 4 hold the source address, most
                                                    // significant first. The first leading byte equal to
                                                    // this adapter's address, reached only through zero
                                                    // bytes, is zeroed in the buffer. With FullAdress 5,
                                                    // bytes 05 02 03 04 become 00 02 03 04 and give
                                                    // 0x020304.
                                                    if (size[npos + 1] == this.FullAdress)
                                                    {
                                                        size[npos + 1] = 0;
                                                    }
                                                    else if (size[npos + 1] == 0x00 && size[npos + 2] == this.FullAdress)
                                                    {
                                                        size[npos + 2] = 0;
                                                    }
                                                    else if (size[npos + 1] == 0x00 && size[npos + 2] == 0x00 && size[npos + 3] == this.FullAdress)
                                                    {
                                                        size[npos + 3] = 0;
                                                    }
                                                    modStateRow.event_device_address = size[npos + 4] + size[npos + 3] * 256ul + size[npos + 2] * 256ul * 256ul + size[npos + 1] * 256ul * 256ul * 256ul;

                                                    PelreVikMain.AddUserLogEntry(string.Format("adapter_address {0}, modbus_device_address {1}, port {2}, address {3:x} numberInd {4},  event_device_address {5:x}",
                                                        modStateRow.adapter_address, modStateRow.modbus_device_address, modStateRow.port, modStateRow.address, numberInd, modStateRow.event_device_address));

                                                    // Byte 0 is the event code cast to NOTICES. Bytes 7
                                                    // and 8 hold the zone number, low byte first, so
                                                    // 0x10 and 0x00 give 16.
                                                    modStateRow.event_type = ZBUSBase.GetNoticeStringByCode((NOTICES)size[npos]);
                                                    modStateRow.zone_number = (short)(size[npos + 8] * 256 + size[npos + 7]);
                                                    // Byte 11 is the source device type. It feeds both
                                                    // the device lookup and the isadapter flag.
                                                    DEVICES tmp_dev = DEVICES.UNKNOWN;
                                                    try
                                                    {
                                                        tmp_dev = (DEVICES)size[npos + 11];
                                                    }
                                                    catch (Exception ecn)
                                                    {
                                                        PelreVikMain.AddMessage(string.Format("FormTableDown_Adp->Невозможно получить тип из {0} для n_tom {1} n_str {2} adr {3:x}", size[npos + 11], n_tom, n_str, modStateRow.event_device_address));
                                                        PelreVikMain.AddException(ecn);
                                                    }

                                                    // When no device matches, a warning is logged and
                                                    // zone_type becomes 0 instead of a looked-up zone
                                                    // type.
                                                    devRow = GetString.FindDeviceForModbusConfig(target, modStateRow.event_device_address, size[npos + 11]);
                                                    if (devRow == null)
                                                    {
                                                        PelreVikMain.AddMessage(string.Format("{1} FormTableDown_Adp->Невозможно найти устройство для адреса {0:x}", modStateRow.event_device_address, "_DRV_WARNING_ "));
                                                    }
                                                    modStateRow.zone_type = (devRow == null) ? (short)0 : GetString.FindTypZone(target, devRow, modStateRow.zone_number);

                                                    // A1 and A0 come from bytes 5 and 6.
                                                    // up_adapter_address is always 0 here.
                                                    modStateRow.address_A1 = size[npos + 5];
                                                    modStateRow.address_A0 = size[npos + 6];
                                                    modStateRow.isadapter = GetString.isAdapterType(tmp_dev);
                                                    modStateRow.up_adapter_address = 0;
                                                    modStateRow.Number = numberInd;
                                                    target.modbus_state_event.Addmodbus_state_eventRow(modStateRow);
                                                    // Each event row is committed on its own, and an
                                                    // exception in one record is logged without stopping
                                                    // the rest.
                                                    target.modbus_state_event.AcceptChanges();
                                                }
                                                catch (Exception ex)
                                                {
                                                    PelreVikMain.AddException(ex);
                                                }

                                            }
                                        }
                                    }
                                    else //Расширенный режим с поддержкой портов
                                    {
                                        // In extended mode only volume 3 carries data. Other
                                        // volumes in range, such as 4, are logged as unused.
                                        if (n_tom == 3)
                                        {
                                            if (modDevs != null)
                                            {
                                                // Strings 0x0B, 0x0C, 0x1F, 0x20, 0x33 and 0x34 are
                                                // zone filter blocks, passed to
                                                // ChangeModBusFilterZone together with both slots.
                                                switch (n_str)
                                                {
                                                    case 0x0B:
                                                    case 0x0C:
                                                    case 0x1F:
                                                    case 0x20:
                                                    case 0x33:
                                                    case 0x34:
                                                        {
                                                            ChangeModBusFilterZone(target, size, n_str, modDevs);
                                                        }
                                                        break;
                                                    default:
                                                        break;

                                                }

                                                // Byte 2 of string 1 works as a mask over the slots:
                                                // 1 marks slot 0, 2 marks slot 1, 3 marks both and 0
                                                // marks neither. Null slots are skipped, and the
                                                // flag is only ever set to true.
                                                if (n_str == 0x01) //Исходящие данные от портов
                                                {
                                                    if (size != null && size.Length > 0 && size[2] != 0)
                                                    {
                                                        if (modDevs[0] != null)
                                                        {
                                                            if (size[2] == 1 || size[2] == 3)
                                                            {
                                                                modDevs[0].IsOnRepeat = true;
                                                                modDevs[0].AcceptChanges();
                                                            }

                                                        }
                                                        if (modDevs[1] != null)
                                                        {
                                                            if (size[2] == 2 || size[2] == 3)
                                                            {
                                                                modDevs[1].IsOnRepeat = true;
                                                                modDevs[1].AcceptChanges();
                                                            }

                                                        }
                                                    }
                                                }
                                                //cod_s
                                                if (n_str >= 0x15 && n_str <= 0x1C || n_str >= 0x0D && n_str <= 0x14)
                                                {
                                                    // Strings 0x0D to 0x1C and 0x21 to 0x30 are code
                                                    // filter blocks. For example, string 0x0D comes
                                                    // here.
                                                    ChangeModBusFilterCod(target, size, n_str, modDevs);
                                                }

                                                //cod_o
                                                if (n_str >= 0x29 && n_str <= 0x30 || n_str >= 0x21 && n_str <= 0x28)
                                                {
                                                    ChangeModBusFilterCod(target, size, n_str, modDevs);
                                                }
                                                //Команда
                                                if (n_str >= 0x35 && n_str <= 0x3C || n_str >= 0x3D && n_str <= 0x44)
                                                {
                                                    // Strings 0x35 to 0x44 are command filter blocks.
                                                    // For example, string 0x40 comes here.
                                                    ChangeModBusFilterCommand(target, size, n_str, modDevs);
                                                }
                                            }
                                            else if (n_str == 0x01)
                                            {

                                                PelreVikMain.AddUserLogEntry(string.Format(" {2} n_ tom {0} n_str {1} устройство не найдено", n_tom, n_str, "_DRV_WARNING_ "));
                                            }
                                        }
                                        else
                                        {
                                            PelreVikMain.AddUserLogEntry(string.Format(" {2} n_ tom {0} n_str {1} том не используется", n_tom, n_str, "_DRV_WARNING_ "));
                                        }
                                    }
                                }

                            }



                        }
                    }
                }


                // Runs when a descriptor turned the device into MODBUS_ADAPTERMB_RW, or when it
                // already had that type.
                if (this.DevType == DEVICES.MODBUS_ADAPTERMB_RW && modAdpRow != null)
                {
                    //Обработка доп конфигурации таблица устройств
                    //Таблица адресов.
                    for (int j = 0; j < 4; j++)
                    {
                        // Keys 0x401 to 0x404 are presence maps with one byte per device. A byte
                        // equal to 1 at index k of map j marks device j*32+k+1, so j=1, k=4 gives
                        // address 37. Each device found becomes an EP4 on port 2 with port2_mode.
                        key = (ushort)(0x400 + j + 1);
                        size = GetOneReadConfSize(key);
                        if (size != null)
                        {
                            for (int k = 0; k < size.Length; k++)
                            {
                                if (size[k] != 0 && size[k] == 0x01) //если бит установлен то есть такое устройство.
                                {
                                    modDevRow = target.modbus_devices.Newmodbus_devicesRow();
                                    modDevRow.address = (byte)(j * 32 + k + 1); //Номер устройства по битам.
                                    modDevRow.port = md_port2;
                                    modDevRow.adapter_address = this.FullAdress;
                                    modDevRow.type = MODBUSBase.GetTypeStringByCode(MODBUSDEVICES.EP4);
                                    modDevRow.mode = modAdpRow.port2_mode;
                                    modDevRow.name = "Устройство " + modDevRow.address.ToString();
                                    modDevRow.state_address_table = 0;
                                    modDevRow.state_numreg_table = 0;
                                    modDevRow.zone_address_table = 0;
                                    modDevRow.zone_numreg_table = 0;
                                    modDevRow.impact_address_table = 0;
                                    modDevRow.impact_numreg_table = 0;
                                    modDevRow.IsOnRepeat = false;
                                    target.modbus_devices.Addmodbus_devicesRow(modDevRow);
                                }
                            }
                        }

                    }

                    // All devices from the four maps are committed together here.
                    target.modbus_devices.AcceptChanges();
                    // The filter compares port with the literal text 'Порт2', so it finds the rows
                    // added above only while md_port2 holds that same text. Rows come back sorted
                    // by address.
                    string filter = String.Format(" adapter_address = {0}  AND  port = 'Порт2' ", this.FullAdress);
                    CfgDataSet.modbus_devicesRow[] modArr = (CfgDataSet.modbus_devicesRow[])target.modbus_devices.Select(filter, "address ASC");
                    if (modArr != null && modArr.Length > 0)
                    {
                        foreach (CfgDataSet.modbus_devicesRow tmpAddr in modArr)
                        {
                            //Просто события (с отдельными портами).
                            key = (ushort)((3 + tmpAddr.address) * 0x100 + 1);
                            // Each device has its own volume, 3 plus its address, so device 2
                            // reads header key 0x501.
                            size = GetOneReadConfSize(key);
                            // The header is used only when it is longer than 24 bytes. Byte 0 is
                            // the zone table address, bytes 2 to 21 the name text, byte 22 the
                            // state table address and bytes 23 to 24 the state register count.
                            if (size != null && size.Length > 24)
                            {
                                tmpAddr.zone_address_table = size[0];
                                byte[] nameArr = new byte[20];
                                byte[] numReg = new byte[2];
                                Array.Copy(size, 2, nameArr, 0, 20);
                                if (nameArr != null)
                                {
                                    tmpAddr.name = StaticFunction.SetTextString(nameArr);
                                }
                                tmpAddr.state_address_table = size[22];
                                numReg[0] = size[23];
                                numReg[1] = size[24];
                                // BitConverter follows the machine byte order, so on little-endian
                                // hosts byte 23 is the low byte: 0x10 and 0x00 give 16.
                                tmpAddr.state_numreg_table = BitConverter.ToUInt16(numReg, 0);
                            }
                            for (int j = 0; j < 2; j++)
                            {
                                for (int k = 0; k < 32; k++)
                                {
                                    // Strings 2 to 33 hold the j=0 maps and 34 to 65 the j=1 maps.
                                    // For device 2, k=0 gives 0x502 and 0x522, and k=31 gives
                                    // 0x521 and 0x541.
                                    key = (ushort)((3 + tmpAddr.address) * 0x100 + 2 + k + 32 * j);
                                    size = GetOneReadConfSize(key);
                                    if (size != null && size.Length > 0)
                                    {
                                        for (int i1 = 0; i1 < size.Length; i1++)
                                        {
                                            // Any byte other than 0 or 0xFF is an event code for
                                            // zone k*32+i1. For example, k=1 with byte 5 means
                                            // zone 37.
                                            if (size[i1] != 0 && size[i1] != 0xFF) //если бит установлен то есть такое устройство. 0011 1111
                                            {
                                                //k - head - j = 0 - тревоги, j = 1 - неисправности; size[tmp] - код события
                                                ushort numberKey = (ushort)(k * 32 + i1);
                                                // Filter rows are keyed by device address, adapter,
                                                // port and zone number. The zone number does not
                                                // depend on j, so an alarm and a fault for the same
                                                // zone share one row.
                                                modFilZne = target.modbus_filter_zone.FindByaddressadapter_addressportnumber(tmpAddr.address, tmpAddr.adapter_address, tmpAddr.port, numberKey);
                                                if (modFilZne == null)
                                                {
                                                    modFilZne = target.modbus_filter_zone.Newmodbus_filter_zoneRow();
                                                    modFilZne.adapter_address = tmpAddr.adapter_address;
                                                    modFilZne.address = tmpAddr.address;
                                                    modFilZne.port = tmpAddr.port;

                                                    modFilZne.number = numberKey;
                                                    modFilZne.OutCommandModBus = false;
                                                    // A new row fills only the side of this map: j=0
                                                    // sets the In side and j=1 the Out side. The other
                                                    // side stays off with code 0.
                                                    if (j == 0)
                                                    {
                                                        modFilZne.InModBus = true;
                                                        modFilZne.InModCod = size[i1];
                                                        modFilZne.OutModBus = false;
                                                        modFilZne.OutModCod = 0;
                                                    }
                                                    else
                                                    {
                                                        modFilZne.InModBus = false;
                                                        modFilZne.InModCod = 0;
                                                        modFilZne.OutModBus = true;
                                                        modFilZne.OutModCod = size[i1];
                                                    }


                                                    // The filter name is copied from zones_f. When no
                                                    // text is found, the name is empty and a zones_f row
                                                    // with empty text is added for this number.
                                                    zonef = target.zones_f.FindBynumber(numberKey);
                                                    if (zonef != null && zonef.text != null)
                                                    {
                                                        modFilZne.name = zonef.text;
                                                    }
                                                    else
                                                    {
                                                        modFilZne.name = "";
                                                        zonef = target.zones_f.Newzones_fRow();
                                                        zonef.number = numberKey;
                                                        zonef.text = "";
                                                        target.zones_f.Addzones_fRow(zonef);
                                                    }

                                                    target.modbus_filter_zone.Addmodbus_filter_zoneRow(modFilZne);
                                                }
                                                else
                                                {
                                                    // For an existing row only this map's side is
                                                    // updated, so the side set by the other map is kept.
                                                    // A later code for the same side replaces an earlier
                                                    // one.
                                                    if (j == 0)
                                                    {
                                                        modFilZne.InModBus = true;
                                                        modFilZne.InModCod = size[i1];
                                                    }
                                                    else
                                                    {
                                                        modFilZne.OutModBus = true;
                                                        modFilZne.OutModCod = size[i1];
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
            catch (Exception ex)
            {
                // The exception is logged and swallowed. The caller gets no sign that the rebuild
                // stopped early.
                PelreVikMain.AddException(ex);
            }
        }


    }
}
