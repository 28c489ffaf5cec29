    /*
     * Turns raw configuration pages read from a panel into rows of CfgDataSet for this device.
     * Three private helpers read ModBus filter pages. The page number picks the ModBus device row
     * from targetrow and the meaning of each byte. Each helper then finds the filter row by device
     * address, adapter_address, port and slot key, and either raises a flag on it or adds a new
     * row. The public methods rebuild this device's devices and ph_panel rows after removing its
     * old dependent rows, and parse volume 7 and volumes 11–30 into tcp_ip and commutator tables.
     * Nearly every table change is followed at once by AcceptChanges, and most errors are logged
     * through PelreVikMain instead of being thrown.
     */
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using ZBUS;
using System.Collections;

    namespace PelreVik
    {
        /// <summary>
        /// Базовый класс для устройств
        /// Владеет общими для них методами
        /// </summary>
        public partial class BaseDevice
        {
            #region Работа с таблицей Команд фильтра ModBus
            /// <summary>
            /// Работа с таблицей Команд фильтра ModBus
            /// </summary>
            private void ChangeModBusFilterCommand(CfgDataSet target, byte[] data, uint n_str, CfgDataSet.modbus_devicesRow[] targetrow)
            {
                // Each byte of data is one ModBus command slot of page n_str. A byte other than 0
                // or 255 is a ZBUS command code that gets linked to that slot number in
                // modbus_filter_command for the selected ModBus device, either by updating the
                // existing row or by adding a new one.
                CfgDataSet.modbus_filter_commandRow modbusFilterCommadRow = null;
                int numDevTarget = 0;


                // Pages 53–60 use the second entry of targetrow and every other page, including
                // 61–68, uses the first, so targetrow must hold at least two entries when pages
                // 53–60 arrive.
                if (n_str >= 53 && n_str <= 60)//External Device -> External Zone
                {
                    numDevTarget = 1;
                }

                // A null or empty page changes nothing in the table.
                if (data != null && data.Length > 0)
                {

                    byte numComItem = 0;
                    for (int i = 0; i < data.Length; i++)
                    {
                        // Each page holds 32 slots, so the slot number is (page − first page of
                        // the range) × 32 + byte index. The byte cast fits eight pages exactly:
                        // n_str 68 and i 31 give 7 × 32 + 31 = 255.
                        if (n_str >= 61 && n_str <= 68)//SubSet - External Device -> External Zone
                        {
                            numComItem = (byte)(((n_str - 61) * 32) + i);
                        }
                        else //External Device -> External Zone
                        {
                            // Pages outside 61–68 are counted from 53: n_str 54 and i 5 give 1 ×
                            // 32 + 5 = 37, and n_str 60 and i 31 give 255, the last slot.
                            numComItem = (byte)(((n_str - 53) * 32) + i);
                        }
                        //определяем запись по кодам команд
                        if ((data[i] != 0) && (data[i] != 255))
                        {
                            // The row key is the device's address, adapter_address and port plus
                            // the slot number, so each slot holds at most one ZBUS command per
                            // ModBus device.
                            modbusFilterCommadRow = target.modbus_filter_command.FindByaddressadapter_addressportModBusCommand(targetrow[numDevTarget].address,
                                                                                                                           targetrow[numDevTarget].adapter_address,
                                                                                                                           targetrow[numDevTarget].port,
                                                                                                                           numComItem);
                            if (modbusFilterCommadRow != null)
                            {
                                // An existing row is switched on for outgoing commands and its
                                // ZBUS command text is replaced with the name of the new code. Its
                                // other fields keep their values.
                                modbusFilterCommadRow.OutCommandModBus = true;
                                modbusFilterCommadRow.ZBusCommand = ZBUSBase.GetCommandStringByCode((COMMANDS)data[i]);
                            }
                            else
                            {
                                // A new row copies the device key from the chosen targetrow entry
                                // and takes the slot number as ModBusCommand. It is added and
                                // accepted at once.
                                modbusFilterCommadRow = target.modbus_filter_command.Newmodbus_filter_commandRow();
                                modbusFilterCommadRow.adapter_address = targetrow[numDevTarget].adapter_address;
                                modbusFilterCommadRow.address = targetrow[numDevTarget].address;
                                modbusFilterCommadRow.port = targetrow[numDevTarget].port;
                                modbusFilterCommadRow.ModBusCommand = numComItem;

                                modbusFilterCommadRow.ZBusCommand = ZBUSBase.GetCommandStringByCode((COMMANDS)data[i]);

                                modbusFilterCommadRow.OutCommandModBus = true;
                                target.modbus_filter_command.Addmodbus_filter_commandRow(modbusFilterCommadRow);
                                target.modbus_filter_command.AcceptChanges();
                            }
                        }
                    }
                }
            }
            /// <summary>
            /// Заполняет таблицу фильтров вн. устройств по кодам сообщений
            /// </summary>
            private void ChangeModBusFilterCod(CfgDataSet target, byte[] data, uint n_str, CfgDataSet.modbus_devicesRow[] targetrow)
            {
                // Each byte of a page pairs a ZBUS notice with a ModBus code for one device and
                // stores the pair in modbus_filter_cod. Pages 13–28 describe the incoming
                // direction (InModBus) and pages 33–48 the outgoing one (OutModBus).
                CfgDataSet.modbus_filter_codRow modbusFilterCodRow = null;
                int numDevTarget = 0;


                // Pages 13–20 and 33–40 go to the second entry of targetrow, while the subset
                // pages 21–28 and 41–48 go to the first.
                if ((n_str >= 13 && n_str <= 20) ||
                    (n_str >= 33 && n_str <= 40))
                {
                    numDevTarget = 1;
                }

                if (data != null && data.Length > 0)
                {
                    // The table that ZBUSBase.InitConvertTable fills gives a ModBus code for a
                    // ZBUS notice number. Only the incoming pages use it, and the SortedList
                    // indexer throws KeyNotFoundException when a notice number is missing from it.
                    SortedList<byte, byte> List_Zbus_Modbus_Code = new SortedList<byte, byte>();

                    List_Zbus_Modbus_Code = ZBUSBase.InitConvertTable(List_Zbus_Modbus_Code);

                    // The page-range blocks below set these three values. numConcItem is the ZBUS
                    // notice number whose text is stored, numLoc goes into code_user, and numRem
                    // is the cod key of the row.
                    byte numConcItem = 0;
                    byte numLoc = 0;
                    byte numRem = 0;

                    for (int i = 0; i < data.Length; i++)
                    {
                        //External Device -> External Zone
                        if (n_str >= 13 && n_str <= 20)
                        {
                            // Incoming page: the slot position is the notice number and the byte
                            // is the user code. For n_str 14, i 3 and data[3] 7, numConcItem is 1
                            // × 32 + 3 = 35, numLoc is 7, and numRem is the table entry for 35.
                            numConcItem = (byte)(((n_str - 13) * 32) + i);
                            numLoc = data[i];//code_user
                            numRem = List_Zbus_Modbus_Code[numConcItem];//cod
                        }
                        //External Device -> External Zone
                        if (n_str >= 33 && n_str <= 40)
                        {
                            // Outgoing page: the roles swap. The slot position becomes both
                            // code_user and cod, and the byte is the notice number. For n_str 35,
                            // i 2 and data[2] 9, numLoc and numRem are 2 × 32 + 2 = 66 and
                            // numConcItem is 9.
                            numLoc = (byte)(((n_str - 33) * 32) + i);
                            numConcItem = data[i];
                            numRem = numLoc;

                        }
                        //SubSet - External Device -> External Zone
                        if (n_str >= 21 && n_str <= 28)
                        {
                            // Same mapping as pages 13–20, counted from 21, so n_str 21 and i 0
                            // use notice 0.
                            numConcItem = (byte)(((n_str - 21) * 32) + i);
                            numLoc = data[i];
                            numRem = List_Zbus_Modbus_Code[numConcItem];
                        }
                        //SubSet - External Device -> External Zone
                        if (n_str >= 41 && n_str <= 48)
                        {
                            // Same mapping as pages 33–40, counted from 41, so n_str 41 and i 0
                            // give code 0.
                            numLoc = (byte)(((n_str - 41) * 32) + i);
                            numConcItem = data[i];
                            numRem = numLoc;

                        }
                        //определяем запись по событиям
                        if ((data[i] != 0) && (data[i] != 255))
                        {
                            // The lookup uses the device key plus cod. If an incoming page and an
                            // outgoing page produce the same cod, they meet in one row, and each
                            // raises its own flag on it.
                            modbusFilterCodRow = target.modbus_filter_cod.FindByaddressadapter_addressportcod(targetrow[numDevTarget].address,
                                                                                                             targetrow[numDevTarget].adapter_address,
                                                                                                             targetrow[numDevTarget].port,
                                                                                                             numRem);

                            if (modbusFilterCodRow != null)
                            {
                                // Only the flag for this page's direction is raised and the other
                                // flag keeps its value. The notice text and code_user are
                                // overwritten with this page's values.
                                if (n_str >= 13 && n_str <= 28)
                                {
                                    modbusFilterCodRow.InModBus = true;
                                }
                                else
                                {
                                    modbusFilterCodRow.OutModBus = true;
                                }
                                modbusFilterCodRow.ZBusMessage = ZBUSBase.GetNoticeStringByCode((NOTICES)numConcItem);
                                modbusFilterCodRow.code_user = numLoc;
                                target.modbus_filter_cod.AcceptChanges();
                            }
                            else
                            {
                                // A new row gets the device key, cod and code_user. Exactly one
                                // direction flag is set, chosen by the page range.
                                modbusFilterCodRow = target.modbus_filter_cod.Newmodbus_filter_codRow();

                                modbusFilterCodRow.adapter_address = targetrow[numDevTarget].adapter_address;
                                modbusFilterCodRow.address = targetrow[numDevTarget].address;
                                modbusFilterCodRow.port = targetrow[numDevTarget].port;
                                modbusFilterCodRow.cod = numRem;
                                modbusFilterCodRow.code_user = numLoc;

                                if (n_str >= 13 && n_str <= 28)
                                {
                                    modbusFilterCodRow.InModBus = true;
                                    modbusFilterCodRow.OutModBus = false;
                                }
                                else
                                {
                                    modbusFilterCodRow.InModBus = false;
                                    modbusFilterCodRow.OutModBus = true;
                                }
                                modbusFilterCodRow.ZBusMessage = ZBUSBase.GetNoticeStringByCode((NOTICES)numConcItem);
                                target.modbus_filter_cod.Addmodbus_filter_codRow(modbusFilterCodRow);
                                target.modbus_filter_cod.AcceptChanges();
                            }
                        }
                    }
                }
            }
            /// <summary>
            /// Заполняет таблицу фильтов ModBus по зонам
            /// </summary>
            private void ChangeModBusFilterZone(CfgDataSet target, byte[] data, uint n_str, CfgDataSet.modbus_devicesRow[] targetrow)
            {
                // Zone pages come in pairs: 11/12 raise InModBus, 31/32 raise OutModBus and 51/52
                // raise OutCommandModBus. The flag is raised for every zone number that
                // GetListNumZoneFromSizeConf returns for the page.
                CfgDataSet.zones_fRow zone_fRow = null;
                List<byte> zoneList = new List<byte>();
                CfgDataSet.modbus_filter_zoneRow targetRow = null;
                int numDevTarget = 0;

                // The even page of each pair (12, 32, 52) targets the second entry of targetrow;
                // the odd page targets the first.
                if (n_str == 12 || n_str == 32 || n_str == 52)
                {
                    numDevTarget = 1;
                }

                // If the selected ModBus device entry is null, the whole page is ignored.
                if (targetrow[numDevTarget] != null)
                {

                    // With null or empty data, zoneList stays empty and the loop below does
                    // nothing.
                    if (data != null && data.Length > 0)
                    {
                        zoneList = GetListNumZoneFromSizeConf(data);
                    }
                    for (int i = 0; i < zoneList.Count; i++)
                    {
                        ushort zoneNum = zoneList[i];

                        // Zone rows are keyed by the device's address, adapter_address and port
                        // plus the zone number.
                        targetRow = target.modbus_filter_zone.FindByaddressadapter_addressportnumber(targetrow[numDevTarget].address,
                                                                                                     targetrow[numDevTarget].adapter_address,
                                                                                                     targetrow[numDevTarget].port,
                                                                                                     zoneNum);
                        if (targetRow != null)
                        {
                            // An existing zone row only gains the flag for this page's pair. Flags
                            // raised earlier by other pages stay set, so one zone can collect all
                            // three.
                            if (n_str == 11 || n_str == 12)
                            {
                                targetRow.InModBus = true;
                            }
                            if (n_str == 31 || n_str == 32)
                            {
                                targetRow.OutModBus = true;
                            }
                            if (n_str == 51 || n_str == 52)
                            {
                                targetRow.OutCommandModBus = true;
                            }
                            target.modbus_filter_zone.AcceptChanges();
                        }
                        else
                        {
                            // The zone name is copied from the zones_f row with the same number
                            // when that row exists and has text; otherwise it is an empty string.
                            zone_fRow = target.zones_f.FindBynumber(zoneNum);
                            targetRow = target.modbus_filter_zone.Newmodbus_filter_zoneRow();
                            targetRow.adapter_address = targetrow[numDevTarget].adapter_address;
                            targetRow.address = targetrow[numDevTarget].address;
                            targetRow.port = targetrow[numDevTarget].port;
                            targetRow.number = zoneNum;

                            if (zone_fRow != null && zone_fRow.text != null)
                            {
                                targetRow.name = zone_fRow.text;
                            }
                            else
                            {
                                targetRow.name = "";
                            }

                            // A new row has only the flag of this page's pair set. A page outside
                            // the three pairs would add a row with all three flags false.
                            targetRow.InModBus = (n_str == 11 || n_str == 12) ? true : false;
                            targetRow.OutModBus = (n_str == 31 || n_str == 32) ? true : false;
                            targetRow.OutCommandModBus = (n_str == 51 || n_str == 52) ? true : false;

                            target.modbus_filter_zone.Addmodbus_filter_zoneRow(targetRow);
                            target.modbus_filter_zone.AcceptChanges();
                        }
                    }
                }

            }
            #endregion

            #region ЗАПОЛНЕНИЕ ТАБЛИЦ ДЛЯ ПЛАТ С ТИПОМ УСТРОЙСТВА PRO И PROE

            /// <summary>
            /// Заполнение таблиц для ADP-MT
            /// </summary>
            public void FormTableDownAdp(CfgDataSet target, bool fromSizeConf)
            {
                try
                {

                    // Looks up the modbus_adapter row for FullAdress. Any exception is passed to
                    // PelreVikMain.AddException instead of reaching the caller.
                    CfgDataSet.modbus_adapterRow modbusAdapterRaw = target.modbus_adapter.FindByaddress(FullAdress);

                }
                catch (Exception ex)
                {
                    PelreVikMain.AddException(ex);
                }
            }

            /// <summary>
            /// Пересоздаёт записи платы в таблицах устройств и панелей
            /// </summary>
            public void FormTableDown_Plat(CfgDataSet srvdataR, byte adapterAdres, bool fromSizeConf)
            {
                try
                {
                    // Removes this device's previous row from devices, together with its rows in
                    // ph_panel, tcp_ip, GroupSendIP, ph_Commutator, ph_CommutatorID and
                    // ph_CommutatorEvent. It then adds a new devices row and a new ph_panel row,
                    // whose modification text depends on the panel type and the number of inner
                    // boards.
                    CfgDataSet.devicesRow devrow = srvdataR.devices.FindByaddress(FullAdress);
                    CfgDataSet.ph_panelRow ph_panelrow = null;
                    CfgDataSet.tcp_ipRow tcpipdrow = null;
                    CfgDataSet.GroupSendIPRow[] groupsendiprow = null;
                    CfgDataSet.ph_CommutatorEventRow[] ph_commutatoreventrow = null;
                    CfgDataSet.ph_CommutatorIDRow[] ph_commutatoridrow = null;
                    CfgDataSet.ph_CommutatorRow[] ph_commutatorrow = null;
                    // The dependent tables are cleared only inside this branch, so they are
                    // cleared only when a devices row for FullAdress already exists.
                    if (devrow != null)
                    {
                        srvdataR.devices.RemovedevicesRow(devrow);
                        srvdataR.devices.AcceptChanges();
                        // ph_panel and tcp_ip are looked up by address with FindByaddress and hold
                        // at most one row for FullAdress. The other three tables can hold several
                        // and are filtered below.
                        ph_panelrow = srvdataR.ph_panel.FindByaddress(FullAdress);
                        if (ph_panelrow != null)
                        {
                            srvdataR.ph_panel.Removeph_panelRow(ph_panelrow);
                        }
                        srvdataR.ph_panel.AcceptChanges();
                        tcpipdrow = srvdataR.tcp_ip.FindByaddress(FullAdress);
                        if (tcpipdrow != null)
                        {
                            srvdataR.tcp_ip.Removetcp_ipRow(tcpipdrow);
                        }
                        srvdataR.tcp_ip.AcceptChanges();
                        // Select with the filter address=FullAdress returns every matching row as
                        // an array. Removing the rows from the table one by one while looping over
                        // that array doesn't disturb the loop.
                        groupsendiprow = (CfgDataSet.GroupSendIPRow[])srvdataR.GroupSendIP.Select(string.Format("address={0}", FullAdress));
                        if (groupsendiprow != null)
                        {
                            for (int ii = 0; ii < groupsendiprow.Length; ii++)
                            {
                                srvdataR.GroupSendIP.RemoveGroupSendIPRow(groupsendiprow[ii]);
                            }
                        }
                        srvdataR.GroupSendIP.AcceptChanges();
                        ph_commutatorrow = (CfgDataSet.ph_CommutatorRow[])srvdataR.ph_Commutator.Select(string.Format("address={0}", FullAdress));
                        if (ph_commutatorrow != null)
                        {
                            for (int ii = 0; ii < ph_commutatorrow.Length; ii++)
                            {
                                srvdataR.ph_Commutator.Removeph_CommutatorRow(ph_commutatorrow[ii]);
                            }
                        }
                        srvdataR.ph_Commutator.AcceptChanges();
                        ph_commutatoridrow = (CfgDataSet.ph_CommutatorIDRow[])srvdataR.ph_CommutatorID.Select(string.Format("address={0}", FullAdress));
                        if (ph_commutatoridrow != null)
                        {
                            for (int ii = 0; ii < ph_commutatoridrow.Length; ii++)
                            {
                                srvdataR.ph_CommutatorID.Removeph_CommutatorIDRow(ph_commutatoridrow[ii]);
                            }
                        }
                        srvdataR.ph_CommutatorID.AcceptChanges();
                        ph_commutatoreventrow = (CfgDataSet.ph_CommutatorEventRow[])srvdataR.ph_CommutatorEvent.Select(string.Format("address={0}", FullAdress));
                        if (ph_commutatoreventrow != null)
                        {
                            for (int ii = 0; ii < ph_commutatoreventrow.Length; ii++)
                            {
                                srvdataR.ph_CommutatorEvent.Removeph_CommutatorEventRow(ph_commutatoreventrow[ii]);
                            }
                        }
                        srvdataR.ph_CommutatorEvent.AcceptChanges();
                    }
                    // GetChildrnList receives fromSizeConf and its result is passed to
                    // CoutInnerLCInPlat. The count it returns becomes the offset inside the
                    // PH_CB_TYPE codes of the panel type.
                    List<ChildrnDeviceFind> childrnList = GetChildrnList(fromSizeConf);
                    int innerCount = CoutInnerLCInPlat(childrnList);
                    // CreateNewDevice builds and adds a new row, so the devrow removed above is
                    // not reused.
                    devrow = CreateNewDevice(srvdataR, adapterAdres, ver, devrow);
                    // A new ph_panel row for FullAdress is added whatever the panel type. This
                    // requires the old row to have been removed above, since ph_panel is looked up
                    // by address.
                    ph_panelrow = srvdataR.ph_panel.Newph_panelRow();
                    ph_panelrow.address = FullAdress;
                    // PH panels start at PH_CB_TYPE code 0, PHE at 5, PH_C at 10 and PHE_C at 15,
                    // each plus the inner board count; a PHE_PANEL with 2 inner boards gives code
                    // 7. Both E panel types get PHE0_E, and any other DevType leaves modification
                    // unset.
                    switch (DevType)
                    {
                        case DEVICES.PH_PANEL:
                            ph_panelrow.modification = ZBUSBase.GetPHCBStringByTypeCode((PH_CB_TYPE)innerCount);
                            break;
                        case DEVICES.PHE_PANEL:
                            ph_panelrow.modification = ZBUSBase.GetPHCBStringByTypeCode((PH_CB_TYPE)(5 + innerCount));
                            break;
                        case DEVICES.PH_C_PANEL:
                            ph_panelrow.modification = ZBUSBase.GetPHCBStringByTypeCode((PH_CB_TYPE)(10 + innerCount));
                            break;
                        case DEVICES.PHE_C_PANEL:
                            ph_panelrow.modification = ZBUSBase.GetPHCBStringByTypeCode((PH_CB_TYPE)(15 + innerCount));
                            break;
                        case DEVICES.PHE_E_PANEL:
                        case DEVICES.PH_E_PANEL:
                            ph_panelrow.modification = ZBUSBase.GetPHCBStringByTypeCode(PH_CB_TYPE.PHE0_E);
                            break;
                    }
                    srvdataR.ph_panel.Addph_panelRow(ph_panelrow);
                    srvdataR.ph_panel.AcceptChanges();
                }
                catch (Exception ex)
                {
                    // Any failure, including one from CreateNewDevice, is passed to AddException.
                    // The tables may then hold the removals without the new rows.
                    PelreVikMain.AddException(ex);
                }
            }

            /// <summary>
            /// Создаёт запись устройства в таблице устройств
            /// </summary>
            public CfgDataSet.devicesRow CreateNewDevice(CfgDataSet srvdataR, byte adapterAdres, VersijaPR verProb, CfgDataSet.devicesRow devrow)
            {
                // The devrow argument is replaced by a new row before use, so whatever the caller
                // passes in has no effect on the result.
                devrow = srvdataR.devices.NewdevicesRow();
                devrow.address = FullAdress;
                // level_id is empty only for a device on adapter 0 whose FullAdress is 30 or less;
                // every other device gets PH_MATE_ID_STRING.
                devrow.level_id = (adapterAdres == 0 && FullAdress <= 30) ? "" : PH_MATE_ID_STRING;
                devrow.type = ZBUSBase.GetTypeStringByCode(DevType);
                devrow.adapter_address = adapterAdres;
                // NumPR packs the version as prefix × 1000 + number, so prefix 2 with version 15
                // gives 2015.
                devrow.NumPR = (uint)(verProb.VersijaPrefix * 1000 + verProb.Versija);
                // The row is added and accepted before it is returned, so the caller receives a
                // row that already belongs to the devices table.
                srvdataR.devices.AdddevicesRow(devrow);
                srvdataR.devices.AcceptChanges();
                return devrow;
            }

            /// <summary>
            /// Заполняет таблицы сетевых настроек и коммутаторов по считанной конфигурации
            /// </summary>
            public void FormTableDownPlat(CfgDataSet srvdataR, byte adapterAdres, bool fromSizeConf, List<BaseDevice> lstDev)
            {
                try
                {
                    // Walks every configuration key read from the device and splits each into a
                    // volume and a page. For E panels, volume 7 becomes tcp_ip rows (for this
                    // device and for up to two devices behind it), and volumes 11–30 become
                    // commutator, object ID and event rows.
                    srvdataR.devices.FindByaddress(FullAdress);
                    CfgDataSet.devicesRow[] devrow = null;
                    CfgDataSet.tcp_ipRow tcpipdrow = null;
                    CfgDataSet.ph_CommutatorEventRow ph_commutatoreventrow = null;
                    CfgDataSet.ph_CommutatorIDRow ph_commutatoridrow = null;
                    CfgDataSet.ph_CommutatorRow ph_commutatorrow = null;
                    int kol_size = 0;
                    ushort n_tom = 0;
                    uint[] data = null;


                    uint n_str = 0;
                    uint n_tom1 = 0;
                    // numberID numbers the object ID records and lives across the whole loop. Only
                    // page 1 of a volume in 11–30 resets it, so numbering per commutator depends
                    // on that page 1 coming before the volume's even pages in the key list.
                    byte numberID = 0;
                    // kol_size tells how many entries of data are valid; both loops stop at
                    // kol_size, not at data.Length.
                    kol_size = ReadSizeConfCount();
                    data = GetReadConfKeyAll();
                    // Every key is written to the user log in hex before any of them is parsed.
                    StringBuilder logString = new StringBuilder(string.Format("FormTableDownPlat->kol_size {0} :", kol_size));
                    for (int i = 0; i < kol_size; i++)
                    {
                        logString.AppendFormat(" {0:x}", data[i]);
                    }
                    if (logString.Length > 0)
                        PelreVikMain.AddUserLogEntry(logString.ToString());
                    if (kol_size > 0)
                    {
                        for (int i = 0; i < kol_size; i++)
                        {
                            byte[] dat = GetOneReadConfSize(data[i]);
                            // A key is volume × 256 + page. Key 0x0701 (1793) gives n_tom1 7 and
                            // n_str 1, and key 0x0722 gives volume 7, page 34.
                            n_tom1 = data[i] / 256;
                            n_str = data[i] % 256;
                        // Keys whose page came back null are skipped without a log entry.
                        if (dat != null)
                            {
                                PelreVikMain.AddUserLogEntry(string.Format("{3}{4}FormTableDownPlat->i {2} n_tom {0} n_str {1} {5}", n_tom1, n_str, i, " %%", " _F:", StaticFunction.getDataText(dat)));
                                // An error while parsing one key is passed to AddException and the
                                // loop carries on with the next key.
                                try
                                {
                                    switch (n_tom1)
                                    {
                                        //Конфигурация модуля ПУ
                                        case 7:
                                            {
                                                // Volume 7 is parsed only for PHE_E_PANEL and
                                                // PH_E_PANEL; for other types the key is skipped.
                                                if (DevType == DEVICES.PHE_E_PANEL || DevType == DEVICES.PH_E_PANEL)
                                                {
                                                    if (n_str == 1)
                                                    {
                                                        // Page 1 holds this device's own network settings.
                                                        // 1792 + 1 is 0x701, the key being processed, so the
                                                        // same page is read again.
                                                        n_tom = (ushort)(1792 + n_str);
                                                        dat = GetOneReadConfSize(n_tom);
                                                        if (dat == null)
                                                            break;
                                                        if (dat.Length >= 4)
                                                        {
                                                            // Each address is stored as four bytes in reverse
                                                            // order and is flipped in place before the octets
                                                            // are set. Bytes 0–3 are the IP, 4–7 the mask and
                                                            // 8–11 the gateway, and each part is used only if
                                                            // the page is long enough to hold it.
                                                            Array.Reverse(dat, 0, 4);
                                                            for (short t = 0; t < 4; t++)
                                                            {
                                                                SetOneIPDown((byte)t, dat[t]);
                                                            }
                                                        }
                                                        if (dat.Length >= 8)
                                                        {
                                                            Array.Reverse(dat, 4, 4);
                                                            for (short t = 0; t < 4; t++)
                                                            {
                                                                SetOneMDown((byte)t, dat[4 + t]);
                                                            }
                                                        }
                                                        if (dat.Length >= 12)
                                                        {
                                                            Array.Reverse(dat, 8, 4);
                                                            for (short t = 0; t < 4; t++)
                                                            {
                                                                SetOneSDown((byte)t, dat[8 + t]);
                                                            }
                                                        }
                                                        // The tcp_ip row for this device takes the down-side
                                                        // IP, mask and gateway set just above. IPValue is
                                                        // what MainForm.GetUintIP returns for the IP string.
                                                        tcpipdrow = srvdataR.tcp_ip.Newtcp_ipRow();
                                                        tcpipdrow.address = FullAdress;
                                                        tcpipdrow.IpAdresDown = FormIPString(IPAdressDown);
                                                        tcpipdrow.MaskaDown = FormIPString(MaskaDown);
                                                        tcpipdrow.ShlusDown = FormIPString(ShlusDown);
                                                        tcpipdrow.IPValue = MainForm.GetUintIP(tcpipdrow.IpAdresDown);
                                                        try
                                                        {
                                                            // PortIn comes from bytes 12–13 and PortOut from
                                                            // bytes 14–15 through BitConverter, so their byte
                                                            // order follows the machine's. A page shorter than
                                                            // 16 bytes throws here; the exception is logged and
                                                            // the row is still added without ports.
                                                            byte[] portxx = new byte[2];
                                                            portxx[0] = dat[12];
                                                            portxx[1] = dat[13];
                                                            tcpipdrow.PortIn = BitConverter.ToUInt16(portxx, 0);
                                                            portxx[0] = dat[14];
                                                            portxx[1] = dat[15];
                                                            tcpipdrow.PortOut = BitConverter.ToUInt16(portxx, 0);
                                                        }
                                                        catch (Exception e)
                                                        {
                                                            PelreVikMain.AddUserLogEntry(string.Format("{0} FormTableDown(PU)->{1}", " _DRV_EXCEPTION_ ", e));
                                                        }

                                                        // Key 0x722 (volume 7, page 34) holds the service
                                                        // address, the adjacent IP and a mask, each as four
                                                        // reversed bytes. It is used only when exactly 12
                                                        // bytes come back and IsUneChar is false for both 0
                                                        // and 255.
                                                        const ushort IP_SERVICED_ADDRESS_INDEX = 0x722;
                                                        n_tom = IP_SERVICED_ADDRESS_INDEX;
                                                        dat = GetOneReadConfSize(n_tom);
                                                        if (dat != null && dat.Length == 12 && !(StaticFunction.IsUneChar(dat, 0, 0)) && !(StaticFunction.IsUneChar(dat, 255, 0)))
                                                        {
                                                            byte[] IP = new byte[4];
                                                            Array.Reverse(dat, 0, 4);
                                                            for (short t = 0; t < 4; t++)
                                                            {
                                                                Array.Copy(dat, 0, IP, 0, 4);
                                                            }
                                                            tcpipdrow.IPServiseAdres = FormIPString(IP);
                                                            Array.Reverse(dat, 4, 4);
                                                            for (short t = 0; t < 4; t++)
                                                            {
                                                                Array.Copy(dat, 4, IP, 0, 4);
                                                            }
                                                            tcpipdrow.AdjacentIP = FormIPString(IP);
                                                            Array.Reverse(dat, 8, 4);
                                                            for (short t = 0; t < 4; t++)
                                                            {
                                                                Array.Copy(dat, 8, IP, 0, 4);
                                                            }
                                                            // The third address is only compared with the mask
                                                            // from page 1. A mismatch is logged as a warning and
                                                            // no field changes.
                                                            if (MainForm.GetUintIP(FormIPString(IP)) != MainForm.GetUintIP(FormIPString(MaskaDown)))
                                                                PelreVikMain.AddUserLogEntry(string.Format("{0} FormTableDown(PU)->маска не совпала {2} {3} для адреса 0x{1:x} ", "_DRV_WARNING_ ", FullAdress, FormIPString(IP), FormIPString(MaskaDown)));
                                                        }

                                                        // The row is added even when page 34 is missing or
                                                        // rejected. tcp_ip is keyed by address, so no row
                                                        // for FullAdress may exist yet; FormTableDown_Plat
                                                        // removes one when it rebuilds the device.
                                                        srvdataR.tcp_ip.Addtcp_ipRow(tcpipdrow);
                                                        srvdataR.tcp_ip.AcceptChanges();

                                                        break;
                                                    }
                                                    // Volume 7 pages other than 1 and 34 carry two
                                                    // 15-byte records for devices behind this one, so a
                                                    // full page is 30 bytes. A shorter page is logged as
                                                    // a warning but still parsed as far as it goes.
                                                    if (n_str != 34)
                                                    {
                                                        if (dat.Length < 30)
                                                            PelreVikMain.AddUserLogEntry(string.Format("{0} FormTableDown(PU) 7 том 1 страница {2} не то число байт {1} ", "_DRV_WARNING_ ", dat.Length, n_str));
                                                        try
                                                        {
                                                            for (byte p = 0; p < 2; p++)
                                                            {
                                                                // Record p starts at byte 15 × p: byte 0 is the
                                                                // adapter address, 1–4 the IP, 5–8 the mask, 9–12
                                                                // the gateway and 13–14 PortIn. For p = 1 these are
                                                                // bytes 15, 16–19, 20–23, 24–27 and 28–29.
                                                                byte adapter_address = dat[15 * p];
                                                                try
                                                                {
                                                                    // Adapter addresses 0 and 255 mark an empty record.
                                                                    if (adapter_address > 0 && adapter_address < 255)
                                                                    {
                                                                        // The child's full address is FullAdress × 256 +
                                                                        // adapter address; for FullAdress 3 and adapter 2
                                                                        // that is 770.
                                                                        string str = string.Format("address={0}", FullAdress * 256 + adapter_address);
                                                                        devrow = (CfgDataSet.devicesRow[])srvdataR.devices.Select(str);
                                                                        BaseDevice tecel = GetString.FindInList(FullAdress * 256 + adapter_address, lstDev);
                                                                        // The record is applied only when the child exists
                                                                        // both as a devices row and as a BaseDevice in
                                                                        // lstDev. The octets are written into that child
                                                                        // object, not into this device.
                                                                        if (tecel != null && devrow != null && devrow.Length > 0)
                                                                        {
                                                                            if (dat.Length >= 5)
                                                                            {
                                                                                Array.Reverse(dat, 15 * p + 1, 4);
                                                                                for (short t = 0; t < 4; t++)
                                                                                {
                                                                                    tecel.SetOneIPDown((byte)t, dat[15 * p + t + 1]);
                                                                                }
                                                                            }
                                                                            if (dat.Length >= 9)
                                                                            {
                                                                                Array.Reverse(dat, 15 * p + 4 + 1, 4);
                                                                                for (short t = 0; t < 4; t++)
                                                                                {
                                                                                    tecel.SetOneMDown((byte)t, dat[15 * p + 4 + t + 1]);
                                                                                }
                                                                            }
                                                                            if (dat.Length >= 13)
                                                                            {
                                                                                Array.Reverse(dat, 15 * p + 8 + 1, 4);
                                                                                for (short t = 0; t < 4; t++)
                                                                                {
                                                                                    tecel.SetOneSDown((byte)t, dat[15 * p + 8 + t + 1]);
                                                                                }
                                                                            }
                                                                            // The child's tcp_ip row is reused when it exists,
                                                                            // so a repeated page updates it instead of adding a
                                                                            // second one. Only IPAdres, Maska, Shlus, IPValue
                                                                            // and PortIn are set, not PortOut.
                                                                            tcpipdrow = srvdataR.tcp_ip.FindByaddress(devrow[0].address);
                                                                            bool nnew = false;
                                                                            if (tcpipdrow == null)
                                                                                nnew = true;
                                                                            if (nnew)
                                                                                tcpipdrow = srvdataR.tcp_ip.Newtcp_ipRow();
                                                                            tcpipdrow.address = devrow[0].address;
                                                                            tcpipdrow.IPAdres = FormIPString(tecel.IPAdressDown);
                                                                            tcpipdrow.Maska = FormIPString(tecel.MaskaDown);
                                                                            tcpipdrow.Shlus = FormIPString(tecel.ShlusDown);
                                                                            tcpipdrow.IPValue = MainForm.GetUintIP(tcpipdrow.IPAdres);
                                                                            byte[] portxx = new byte[2];
                                                                            portxx[0] = dat[15 * p + 13];
                                                                            portxx[1] = dat[15 * p + 14];
                                                                            tcpipdrow.PortIn = BitConverter.ToUInt16(portxx, 0);
                                                                            PelreVikMain.AddUserLogEntry(string.Format("PortIn->{0}", tcpipdrow.PortIn));
                                                                            // Only a new row is added to the table; an existing
                                                                            // row was changed in place, and AcceptChanges
                                                                            // commits either case.
                                                                            if (nnew)
                                                                                srvdataR.tcp_ip.Addtcp_ipRow(tcpipdrow);
                                                                            srvdataR.tcp_ip.AcceptChanges();
                                                                        }
                                                                    }
                                                                }
                                                                catch (Exception e)
                                                                {
                                                                    // A failure in one record is logged with its adapter
                                                                    // address and page, and the other record of the page
                                                                    // is still tried.
                                                                    PelreVikMain.AddUserLogEntry(string.Format("{0} FormTableDown(PU) 7 том  страница {2} устройство не найдено {1} ex {3}", "_DRV_WARNING_ ", adapter_address, n_str, e));
                                                                }
                                                            }
                                                        }
                                                        catch (Exception e)
                                                        {
                                                            // Errors outside the per-record handler end this
                                                            // page and are logged in the same way as those from
                                                            // page 1.
                                                            PelreVikMain.AddUserLogEntry(string.Format("{0} FormTableDown(PU)->{1}", " _DRV_EXCEPTION_ ", e));
                                                        }
                                                        break;
                                                    }
                                                    break;
                                                }
                                                else
                                                {
                                                    break;
                                                }
                                            }
                                        //Конфигурация модуля ПУ
                                        case 8:
                                            {
                                                // Volume 8 is accepted but produces no rows.
                                                break;
                                            }
                                        default:
                                            {
                                                // Volumes 11–30 describe commutators, again only for
                                                // the two E panel types. Each volume is one
                                                // commutator, and its letter is volume + 65 − 11, so
                                                // volume 11 is 'A' (65) and volume 30 is 'T' (84).
                                                if (n_tom1 >= 11 && n_tom1 <= 30)
                                                {
                                                    if (((DevType == DEVICES.PHE_E_PANEL || DevType == DEVICES.PH_E_PANEL)))
                                                    {
                                                        if (n_str == 1)
                                                        {
                                                            // Page 1 starts a commutator and resets numberID.
                                                            // Its IP is in reversed bytes 1–4 and goes through
                                                            // this device's IPAdressDown, so it overwrites the
                                                            // down IP that volume 7 page 1 set.
                                                            numberID = 0;
                                                            if (dat.Length >= 5)
                                                            {
                                                                Array.Reverse(dat, 1, 4);
                                                                for (short t = 0; t < 4; t++)
                                                                {
                                                                    SetOneIPDown((byte)t, dat[t + 1]);
                                                                }
                                                            }

                                                            ph_commutatorrow = srvdataR.ph_Commutator.Newph_CommutatorRow();
                                                            ph_commutatorrow.address = FullAdress;
                                                            ph_commutatorrow.IPAdres = FormIPString(IPAdressDown);
                                                            ph_commutatorrow.IPValur = MainForm.GetUintIP(ph_commutatorrow.IPAdres);
                                                            ph_commutatorrow.commutator_address = (byte)((n_tom1 + 65) - 11);//Адрес коммутатора	'A' - 65
                                                            // Community is a fixed 10-byte copy of bytes 5–14. A
                                                            // page shorter than 15 bytes throws, and the per-key
                                                            // catch logs it before the row is added.
                                                            ph_commutatorrow.Community = new byte[10];
                                                            for (int xx = 0; xx < 10; xx++)
                                                            {
                                                                ph_commutatorrow.Community[xx] = dat[5 + xx];
                                                            }
                                                            srvdataR.ph_Commutator.Addph_CommutatorRow(ph_commutatorrow);
                                                            srvdataR.ph_Commutator.AcceptChanges();
                                                        }
                                                        //адреса устройств
                                                        else if ((n_str % 2) == 0)
                                                        {
                                                            // An even page holds an object ID and the following
                                                            // odd page holds its parameter and event slots, so
                                                            // that odd page is read here. Odd pages other than 1
                                                            // add nothing on their own.
                                                            byte[] dat2 = GetOneReadConfSize(n_tom1 * 256 + n_str + 1);
                                                            PelreVikMain.AddUserLogEntry(string.Format("{3}{4}FormTableDownPlat-> {2} n_tom {0} n_str {1} {5}", n_tom1, n_str + 1, i, " %%", " _F:", StaticFunction.getDataText(dat2)));
                                                            // A pair is stored only when both pages have data
                                                            // and the first object ID byte is neither 0 nor 255.
                                                            // numberID is incremented first, so IDs start at 1
                                                            // after each page 1.
                                                            if (dat != null && dat2 != null && (dat.Length > 0 && dat2.Length > 0) && (dat[0] != 0 && dat[0] != 255))
                                                            {
                                                                numberID++;
                                                                ph_commutatoridrow = srvdataR.ph_CommutatorID.Newph_CommutatorIDRow();
                                                                ph_commutatoridrow.address = FullAdress;
                                                                ph_commutatoridrow.numberID = numberID;
                                                                ph_commutatoridrow.commutator_address = (byte)((n_tom1 + 65) - 11);//Адрес коммутатора	'A' - 65
                                                                // ObjectID is a zero-filled 32-byte array with dat
                                                                // copied to its start. A dat longer than 32 bytes
                                                                // throws, and the per-key catch logs it before the
                                                                // row is added.
                                                                ph_commutatoridrow.ObjectID = new byte[32];
                                                                for (int hh = 0; hh < 32; hh++)
                                                                {
                                                                    ph_commutatoridrow.ObjectID[hh] = 0;
                                                                }
                                                                if (dat != null && dat.Length > 0)
                                                                {
                                                                    for (int hh = 0; hh < dat.Length; hh++)
                                                                    {
                                                                        ph_commutatoridrow.ObjectID[hh] = dat[hh];
                                                                    }
                                                                }
                                                                if (dat2 != null && dat2.Length > 0)
                                                                {
                                                                    // Byte 0 of the odd page becomes IdParam.
                                                                    ph_commutatoridrow.IdParam = dat2[0];
                                                                }
                                                                srvdataR.ph_CommutatorID.Addph_CommutatorIDRow(ph_commutatoridrow);
                                                                srvdataR.ph_CommutatorID.AcceptChanges();

                                                                // The odd page has five event slots of five bytes
                                                                // starting at byte 1: four SNMP event bytes, then
                                                                // the event code. Slot hh 2 uses bytes 11–14 and
                                                                // code byte 15, so reading all five slots needs a
                                                                // page of at least 26 bytes.
                                                                for (int hh = 0; hh < 5; hh++)
                                                                {
                                                                    // A slot whose code is 0 or 255 is empty and adds no
                                                                    // row. numberEvent keeps the slot position 1–5 even
                                                                    // when earlier slots are empty, and each event row
                                                                    // is tied to its object ID through numberID.
                                                                    if (dat2[hh * 5 + 5] != 0 && dat2[hh * 5 + 5] != 255)
                                                                    {
                                                                        ph_commutatoreventrow = srvdataR.ph_CommutatorEvent.Newph_CommutatorEventRow();
                                                                        ph_commutatoreventrow.address = FullAdress;
                                                                        ph_commutatoreventrow.numberID = numberID;
                                                                        ph_commutatoreventrow.numberEvent = (byte)(hh + 1);
                                                                        ph_commutatoreventrow.Event = dat2[hh * 5 + 5];
                                                                        ph_commutatoreventrow.commutator_address = (byte)((n_tom1 + 65) - 11);//Адрес коммутатора	'A' - 65
                                                                        ph_commutatoreventrow.SNMPEvent = new byte[4];
                                                                        for (int gg = 0; gg < 4; gg++)
                                                                        {
                                                                            ph_commutatoreventrow.SNMPEvent[gg] = 0;
                                                                        }
                                                                        for (int gg = 0; gg < 4; gg++)
                                                                        {
                                                                            ph_commutatoreventrow.SNMPEvent[gg] = dat2[hh * 5 + 1 + gg];
                                                                        }
                                                                        srvdataR.ph_CommutatorEvent.Addph_CommutatorEventRow(ph_commutatoreventrow);
                                                                        srvdataR.ph_CommutatorEvent.AcceptChanges();
                                                                    }
                                                                }
                                                            }//if dat dat2 != null
                                                        }//if n_str
                                                    }//if PHE
                                                }//if >= 11 && <= 30
                                                break;
                                            }

                                    }
                                }
                                catch (Exception ex)
                                {
                                    PelreVikMain.AddException(ex);
                                }
                            }//if != null)
                        }//for i<реальный размер
                    }//if kol_size >0
                }
                catch (Exception exg)
                {
                    // Errors outside the per-key handler, such as while reading the key list, end
                    // the method and are passed to AddException.
                    PelreVikMain.AddException(exg);
                }
            }

            /// <summary>
            /// заполняет таблицу с устройствами ContactUniversal на основе содержимого считанной конфигурации
            /// </summary>
            /// <param name="srvdataR"></param>
            public void FormTableDown_Cu(CfgDataSet srvdataR, byte adapterAdres, bool fromSizeConf)
            {
                // Clears this device's rows the same way FormTableDown_Plat does, except that
                // tcp_ip rows are kept, and then creates the device row through
                // AddOneDeviceInDataSet. There is no try/catch here, so exceptions reach the
                // caller, and adapterAdres and fromSizeConf are not passed on.
                CfgDataSet.devicesRow devrow = srvdataR.devices.FindByaddress(FullAdress);
                CfgDataSet.ph_panelRow ph_panelrow = null;
                CfgDataSet.GroupSendIPRow[] groupsendiprow = null;
                CfgDataSet.ph_CommutatorEventRow[] ph_commutatoreventrow = null;
                CfgDataSet.ph_CommutatorIDRow[] ph_commutatoridrow = null;
                CfgDataSet.ph_CommutatorRow[] ph_commutatorrow = null;
                if (devrow != null)
                {
                    srvdataR.devices.RemovedevicesRow(devrow);
                    srvdataR.devices.AcceptChanges();
                    ph_panelrow = srvdataR.ph_panel.FindByaddress(FullAdress);
                    if (ph_panelrow != null)
                    {
                        srvdataR.ph_panel.Removeph_panelRow(ph_panelrow);
                    }
                    srvdataR.ph_panel.AcceptChanges();
                    // As in FormTableDown_Plat, each table is filtered with address=FullAdress and
                    // then accepted, so the removals are committed before the new row is created.
                    groupsendiprow = (CfgDataSet.GroupSendIPRow[])srvdataR.GroupSendIP.Select(string.Format("address={0}", FullAdress));
                    if (groupsendiprow != null)
                    {
                        for (int ii = 0; ii < groupsendiprow.Length; ii++)
                        {
                            srvdataR.GroupSendIP.RemoveGroupSendIPRow(groupsendiprow[ii]);
                        }
                    }
                    srvdataR.GroupSendIP.AcceptChanges();
                    ph_commutatorrow = (CfgDataSet.ph_CommutatorRow[])srvdataR.ph_Commutator.Select(string.Format("address={0}", FullAdress));
                    if (ph_commutatorrow != null)
                    {
                        for (int ii = 0; ii < ph_commutatorrow.Length; ii++)
                        {
                            srvdataR.ph_Commutator.Removeph_CommutatorRow(ph_commutatorrow[ii]);
                        }
                    }
                    srvdataR.ph_Commutator.AcceptChanges();
                    ph_commutatoridrow = (CfgDataSet.ph_CommutatorIDRow[])srvdataR.ph_CommutatorID.Select(string.Format("address={0}", FullAdress));
                    if (ph_commutatoridrow != null)
                    {
                        for (int ii = 0; ii < ph_commutatoridrow.Length; ii++)
                        {
                            srvdataR.ph_CommutatorID.Removeph_CommutatorIDRow(ph_commutatoridrow[ii]);
                        }
                    }
                    srvdataR.ph_CommutatorID.AcceptChanges();
                    ph_commutatoreventrow = (CfgDataSet.ph_CommutatorEventRow[])srvdataR.ph_CommutatorEvent.Select(string.Format("address={0}", FullAdress));
                    if (ph_commutatoreventrow != null)
                    {
                        for (int ii = 0; ii < ph_commutatoreventrow.Length; ii++)
                        {
                            srvdataR.ph_CommutatorEvent.Removeph_CommutatorEventRow(ph_commutatoreventrow[ii]);
                        }
                    }
                    srvdataR.ph_CommutatorEvent.AcceptChanges();
                }
                // The new devices row comes from AddOneDeviceInDataSet, and no ph_panel row is
                // created here, unlike in FormTableDown_Plat.
                devrow = AddOneDeviceInDataSet(srvdataR);
            }

            #endregion

        }
    }
