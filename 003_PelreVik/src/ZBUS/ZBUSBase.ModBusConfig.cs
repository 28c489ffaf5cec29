/*
 * Builds the binary configuration image for one ZBUS adapter from the CfgDataSet tables and
 * returns it as a jagged array: the outer index selects a table, the middle index a 32-byte row,
 * and the inner index a byte. The adapter row and the settings of UART ports 2 and 3 decide the
 * layout. If either port is a Slave whose device has the ASUTP type, table 2 receives zone bitmaps
 * and code and command conversion tables for each Slave port. Otherwise the state events of the
 * Slave devices are sorted and laid out in data blocks that AddTableModbusSlaveTom fills. In both
 * layouts table 1 receives five descriptor rows: the adapter address, the central devices at
 * addresses 1–30 and 31–60, and one row per port with its mode, slave address, rate, parity and
 * table locations.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using PelreVik;
using System.Collections;
using System.Windows.Forms;

namespace ZBUS
{
    public sealed partial class ZBUSBase
    {
        /// <summary>
        /// The method reads srvdata throughout. Leaving aside what AddTableModbusSlaveTom does with
        /// srvdata, the only value written back here is adapter_row.rtu_tcp. Only result[1] is sure
        /// to be filled; result[2] and the block tables stay null when no port yields data.
        /// </summary>
        public static byte[][][] GetConfigAdapterRW(CfgDataSet srvdata, ulong address)
        {
            String filter;
            byte[][][] result = null;
            CfgDataSet.devicesRow[] devrows;
            CfgDataSet.modbus_adapterRow adapter_row;

            
            // All MODBUS devices hung on this adapter, ordered by port and address. They are only
            // logged and, in the ASUTP layout, must be non-empty before table 2 is built.
            CfgDataSet.modbus_devicesRow[] a_rows = (CfgDataSet.modbus_devicesRow[])srvdata.modbus_devices.Select("adapter_address = " + address.ToString(), "port ASC, address ASC");
            // An adapter address below 256 marks a slave adapter. This flag picks the device
            // filter, the length of the table 2 header, and whether command tables are built.
            bool slave = false;
            if (address < 256)
                slave = true;
            

            adapter_row = srvdata.modbus_adapter.FindByaddress(address);

            // A missing adapter row cannot be turned into a configuration, so the method logs and
            // throws instead of returning a value.
            if (adapter_row == null)
            {
                result = null;
                PelreVikMain.AddUserLogEntry(String.Format("Нет данных по адаптеру "));
                throw new Exception();
            }

            PelreVikMain.AddUserLogEntry(String.Format("адаптер {0} тип {1}  порт 2  {2} {3} {4} {5} {6} порт3 {7} {8} {9} {10} {11}", new object[] { adapter_row.address, adapter_row.type, adapter_row.port2_enable, adapter_row.port2_mode, adapter_row.port2_parity, adapter_row.port2_rate, adapter_row.port2_rejim, adapter_row.port3_enable, adapter_row.port3_mode, adapter_row.port3_parity, adapter_row.port3_rate, adapter_row.port3_rejim }));
            if(a_rows!=null)
                 PelreVikMain.AddUserLogEntry(String.Format("Число устройств всего {0}", a_rows.Length));
            
            // Locations of the per-port tables. M_2 and M_3 select the 32-row half of table 2 for
            // port 2 or port 3. DEV_IN and DEV_T are the first block numbers of the port 2 and
            // port 3 event data. DEV_BYTE and BYTE index their byte tables. The same values are
            // written into the port descriptors of table 1.
            const byte M_2 = (byte)0;
            const byte M_3 = (byte)1;
            byte DEV_IN;
            byte DEV_T;
            byte DEV_BYTE;
            byte BYTE;

            DEV_IN = (byte)4;
            DEV_T = (byte)12;
            DEV_BYTE = 0xE0;
            BYTE = 0xE2;
            // Формирование фильтра для выборки для устройств ZBUS


            if (slave)
            {
                // A slave adapter takes the central devices attached to it with addresses 1 to
                // 255. Sorting ascending makes devrows[0] the lowest address, which the table 2
                // header uses.
                filter = "adapter_address = " + address.ToString() + " AND (address < 256) AND (address > 0) ";
                devrows = (CfgDataSet.devicesRow[])srvdata.devices.Select(filter, "address ASC");
            }
            else
            {
                // Формирование фильтра для выборки для устройств MODBUS
                filter = String.Format(" (address < 256) AND (address > 0) AND  ( type='{0}' OR type='{1}' OR type='{2}'  OR type='{3}' OR type='{4}' OR type='{5}' OR type='{6}')",
                GetTypeStringByCode(DEVICES.PH_PANEL),
                GetTypeStringByCode(DEVICES.PHE_PANEL),
                GetTypeStringByCode(DEVICES.ZEUS_PANEL),
                GetTypeStringByCode(DEVICES.PHE_C_PANEL),
                GetTypeStringByCode(DEVICES.PH_C_PANEL),
                GetTypeStringByCode(DEVICES.PHE_E_PANEL),
                GetTypeStringByCode(DEVICES.PH_E_PANEL));
                                // A non-slave adapter instead takes every panel of the seven
                                // listed types with an address from 1 to 255, whatever adapter it
                                // belongs to.
                                devrows = (CfgDataSet.devicesRow[])srvdata.devices.Select(filter, "address ASC");
            }
            if (devrows == null)
            {
                result = null;
                PelreVikMain.AddUserLogEntry(String.Format(" для адаптеру не смогли определить центрального устройства"));
                throw new Exception();
            }

            // Byte fields of the adapter address; only field 0 is used, as byte 1 of descriptor
            // row 0.
            byte[] fields_value = StaticFunction.getAddressFields(address);

            // data_2_3 is set while descriptor row 1 is built, when a central device has an
            // address above 30, and makes row 4 list addresses 31 to 60. data_asutp switches the
            // whole image to the ASUTP layout as soon as either port has an ASUTP Slave device.
            bool data_2_3 = false;
            bool data_asutp = false;


            // Sortable event entries collected from the Slave device of port 2 and of port 3.
            List<ElemForSort> elems_port2 = new List<ElemForSort>();
            List<ElemForSort> elems_port3 = new List<ElemForSort>();

            // Slave address and repeat flag per port, left at 0 and false when the port has no
            // Slave device. The addresses go into the port descriptors and select the zone, code
            // and command rows.
            byte address_2 = 0;
            bool isOnRepeat2 = false;
            
            byte address_3 = 0;
            bool isOnRepeat3 = false;
             
            int data = 0;
            // j = 0 handles UART port 2 and j = 1 handles port 3. A port is examined only when it
            // is enabled and its mode is exactly "Slave".
            for (int j = 0; j < 2; j++)
            {
                if ((adapter_row.port2_enable == true && adapter_row.port2_mode == "Slave" && j == 0) || (adapter_row.port3_enable == true && adapter_row.port3_mode == "Slave" && j == 1))
                {
                    string str_port="";
                    if(j==0)
                        str_port="Порт2";
                    else
                        str_port="Порт3";
                    // Port rows carry the names Порт2 and Порт3, so the name built here must match
                    // those strings.
                    string fil = String.Format(" adapter_address = {0} AND port = '{1}'", address, str_port);

                    CfgDataSet.modbus_devicesRow[] rows_2_3 = (CfgDataSet.modbus_devicesRow[])srvdata.modbus_devices.Select(fil);
                    CfgDataSet.modbus_devicesRow device2_3_row = null;
                    // When several devices share the port, only the first row returned is used.
                    if (rows_2_3 != null && rows_2_3.Length > 0)
                        device2_3_row = rows_2_3[0];

                    if (device2_3_row == null)
                        PelreVikMain.AddUserLogEntry(String.Format("для режима Slave нет устройства для  UART {0} ",j + 2));
                    else if (device2_3_row.type == MODBUS.MODBUSBase.GetTypeStringByCode(MODBUS.MODBUSDEVICES.ASUTP))
                    {
                        // An ASUTP device makes the port carry the ASUTP tables; its state events
                        // are not collected.
                        data_asutp = true;
                        if (j == 0)
                        {
                            address_2 = device2_3_row.address;
                            // The repeat flags end up as bits 0 and 1 of byte 2 in the table 2
                            // header.
                            isOnRepeat2 = rows_2_3[0].IsOnRepeat;
                        }
                        else
                        {
                            address_3 = device2_3_row.address;
                            isOnRepeat3 = rows_2_3[0].IsOnRepeat;
                        }
                        PelreVikMain.AddUserLogEntry(String.Format("--------------> Режим Slave порт {0} Устройство АСУТП ", str_port));

                        try
                        {

                            // Reading a typed column that holds no value throws. The catch then
                            // stores 0, so the later cast into descriptor byte 8 can read the
                            // column.
                            int i = (int)adapter_row.rtu_tcp;
                        }
                        catch (Exception e)
                        {
                            adapter_row.rtu_tcp = (byte)0;
                        }
                        if (adapter_row.rtu_tcp == 0)
                        {
                            adapter_row.rtu_tcp = (byte)0;
                        }
                    }
                    else
                    {
                        // For any other device type the port carries that device's state events.
                        if (j == 0)
                            address_2 = device2_3_row.address;
                        else
                            address_3 = device2_3_row.address;

                        // Selects events of this device on this adapter and port, skipping those
                        // whose type is the no-notice value. They are ordered by event type, zone,
                        // device address and the A1/A0 fields.
                        string expr = "modbus_device_address = {0} AND adapter_address = {1} AND port = '{2}' AND event_type <> '{3}'";
                        string filter_event = String.Format(expr, device2_3_row.address, device2_3_row.adapter_address, device2_3_row.port, GetNoticeStringByCode(NOTICES.NO_NOTICES));
                        string sort = "event_type,zone_number,event_device_address, address_A1, address_A0";

                        CfgDataSet.modbus_state_eventRow[] ev_rows = (CfgDataSet.modbus_state_eventRow[])srvdata.modbus_state_event.Select(filter_event, sort);
                        // data only numbers the entries for the log.
                        data = 0;
                        PelreVikMain.AddUserLogEntry(String.Format("--------------> Режим Slave порт {0} <--------------------------------", j + 2));
                        foreach (CfgDataSet.modbus_state_eventRow row in ev_rows)
                        {
                            byte[] aaa = null;
                            aaa = StaticFunction.getAddressFields(row.event_device_address);
                            // For a device behind another adapter, the upper adapter address goes
                            // into the first zero field among bytes 1 to 3 of the device address;
                            // byte 0 is never replaced. Example: fields {7, 3, 0, 0} with
                            // up_adapter_address 12 become {7, 3, 12, 0}.
                            if (row.up_adapter_address != 0 && row.isadapter == false)
                            {
                                if (aaa[1] == 0)
                                    aaa[1] = row.up_adapter_address;
                                else if (aaa[2] == 0)
                                    aaa[2] = row.up_adapter_address;
                                else if (aaa[3] == 0)
                                    aaa[3] = row.up_adapter_address;

                            }// up_adapter_address

                            // Each entry holds the event code, the four address bytes from highest
                            // to lowest, then A1 and A0. Next come the zone number as high and low
                            // byte (zone 300 gives 1 and 44) and the low two bytes of the row
                            // address (1000 gives 3 and 232).
                            ElemForSort elem = new ElemForSort(
                                        (byte)GetCodeByNoticeString(row.event_type),
                                         aaa[3], aaa[2], aaa[1], aaa[0],
                                         row.address_A1, row.address_A0, (byte)(row.zone_number / 256), (byte)(row.zone_number % 256),
                                         (byte)((row.address / 256) % 256), (byte)(row.address % 256)
                                        );
                            // The source row travels with the entry through the sort.
                            elem.st_row = row;
                            if (j == 0)
                                elems_port2.Add(elem);
                            else
                                elems_port3.Add(elem);
                            data++;
                        }
                    }
                }// Port 2 
            }

            // Each list is sorted by ElemForSort's own comparison and logged in its final order.
            // This is the order in which AddTableModbusSlaveTom receives the entries.
            if (elems_port2.Count > 0)
            {
                PelreVikMain.AddUserLogEntry(String.Format("--------------> Режим Slave порт {0} <--------------------------------", 2));
                elems_port2.Sort();
                data = 0;
                foreach (ElemForSort e in elems_port2)
                {
                    PelreVikMain.AddUserLogEntry(String.Format(" после ---ind {0} elem {1} ", data, StaticFunction.getDataText(e.elem_one)));
                    data++;

                }

            }
            if (elems_port3.Count > 0)
            {
                PelreVikMain.AddUserLogEntry(String.Format("--------------> Режим Slave порт {0} <--------------------------------", 3));
                elems_port3.Sort();
                data = 0;
                foreach (ElemForSort e in elems_port3)
                {
                    PelreVikMain.AddUserLogEntry(String.Format(" после ---ind {0} elem {1} ", data, StaticFunction.getDataText(e.elem_one)));
                    data++;
                }

            }

            // Names of the Slave ports, port 2 before port 3. The position in this list, not the
            // port number, selects the table rows below, so when only port 3 is a Slave it uses
            // the position 0 rows.
            List<String> ports = new List<String>();
            if (data_asutp)
            {
                // The ASUTP layout fills only tables 1 and 2, so four outer slots suffice.
                result = new byte[4][][];
                for (int u = 0; u < 4; u++)
                    result[u] = null;

                // Table 2 is built only when the adapter has MODBUS devices and at least one port
                // is an enabled Slave; otherwise result[2] stays null.
                if (a_rows != null && a_rows.Length > 0 && ((adapter_row.port2_enable == true && adapter_row.port2_mode == "Slave") || (adapter_row.port3_enable == true && adapter_row.port3_mode == "Slave")))
                {

                    if (adapter_row.port2_enable == true && adapter_row.port2_mode == "Slave")
                    {
                        ports.Add("Порт2");
                    }
                    if (adapter_row.port3_enable == true && adapter_row.port3_mode == "Slave")
                    {
                        ports.Add("Порт3");
                    }

                    
                    // The fixed row indexes used below reach 67, the last row of the position 0
                    // command table.
                    result[2] = new byte[69][];  // по УСПИ

                    // Row 0 is a header. Bytes 0 and 1 hold the third and second byte of the
                    // adapter address. Byte 2 holds the repeat flags, bit 0 for port 2 and bit 1
                    // for port 3. For a slave adapter, byte 3 holds the low byte of the lowest
                    // central device address.
                    if (slave)
                        result[2][0] = new byte[4];
                    else
                        result[2][0] = new byte[3];
                    // Example: address 70000 is 273 * 256 + 112, so byte 1 = 273 % 256 = 17 and
                    // byte 0 = 273 / 256 = 1.
                    result[2][0][1] = (byte)(address > 256 ? ((address / 256) % 256) : 0);
                    result[2][0][0] = (byte)(address > 65536 ? ((address / 256 / 256) % 256) : 0);
                    result[2][0][2] = (byte)(isOnRepeat2 == true ? 1 : 0);
                    if (isOnRepeat3 == true)
                        result[2][0][2] = (byte)(result[2][0][2] + 2);
                    if (slave)
                        if (devrows != null && devrows.Length > 0)
                            result[2][0][3] = (byte)(devrows[0].address % 256);

                    for (int n = 0; n < ports.Count; n++)
                    {
                        // Zone, code and command rows are filtered by this port's Slave device
                        // address, the adapter address and the port name.
                        filter = String.Format("address={0} AND adapter_address={1} AND port='{2}'", (ports[n] == "Порт2" ? address_2 : address_3), address, ports[n]);
                        PelreVik.CfgDataSet.modbus_filter_zoneRow[] zones = (PelreVik.CfgDataSet.modbus_filter_zoneRow[])srvdata.modbus_filter_zone.Select(filter, "number ASC");

                        // Two 256-bit zone maps per port, cleared first: row 10 + n holds zones
                        // flagged InModBus, and row RESERVE_DEVICE_ADDRESS_DELTA + n holds zones
                        // flagged OutModBus.
                        result[2][10 + n] = new byte[32];
                        result[2][RESERVE_DEVICE_ADDRESS_DELTA + n] = new byte[32];

                        for (int i = 0; i < 32; i++)
                        {
                            result[2][10 + n][i] = (byte)0;
                             result[2][RESERVE_DEVICE_ADDRESS_DELTA + n][i] = (byte)0;
                        }
                        if (zones != null && zones.Length > 0)
                            for (int i = 0; i < zones.Length; i++)
                            {
                                if ((zones[i].InModBus == true || zones[i].OutModBus == true))
                                {
                                    // The zone number selects byte number / 8 and bit number % 8,
                                    // so zone 19 sets bit 3 of byte 2.
                                    byte num0 = (byte)(zones[i].number / 8);
                                    byte num1 = (byte)(zones[i].number % 8);
                                    // бит прохождения в СКУД
                                    if (zones[i].InModBus == true)
                                    {
                                        SETBIT(ref result[2][10 + n][num0], num1);
                                    }
                                    // бит выдачи сигнала
                                    if (zones[i].OutModBus == true)
                                    {
                                        SETBIT(ref result[2][RESERVE_DEVICE_ADDRESS_DELTA + n][num0], num1);
                                    }
                                }
                            }
                        // Position 0 puts its input code table at rows 20–27 and its output table
                        // at rows 40–47. Position 1 uses rows 12–19 and 32–39.
                        int A = 0, B = 0;

                        if (n == 0){A = 20; B = 40;}
                        else {A = 12; B = 32;}
                     
                        // Each table is 8 rows of 32 bytes, one byte per code 0–255, pre-filled
                        // with 0xFF so that codes without a mapping read as 0xFF.
                        for (int i = 0; i < 8; i++)
                        {
                            result[2][i + A] = new byte[32];
                            result[2][i + B] = new byte[32];
                            for (int j = 0; j < 32; j++)
                            {
                                result[2][i + A][j] = (byte)0xFF;
                                result[2][i + B][j] = (byte)0xFF;
                            }
                        } // end for
                        // A fresh table is filled by InitConvertTable for each port; the log text
                        // below treats it as mapping a MODBUS code to a ZBUS code.
                        SortedList<byte, byte> convert_table = new SortedList<byte, byte> { };

                        InitConvertTable(convert_table);

                        PelreVik.CfgDataSet.modbus_filter_codRow[] codrows = (PelreVik.CfgDataSet.modbus_filter_codRow[])srvdata.modbus_filter_cod.Select(filter, "cod ASC");
                        if (codrows != null && codrows.Length > 0)
                            for (int i = 0; i < codrows.Length; i++)
                            {
                                // An input entry stores code_user at the position of the converted
                                // code cod2. An output entry stores cod2 at the position of the
                                // MODBUS code cod. Example: cod2 = 70 lands in row A + 70 / 32 = A
                                // + 2, byte 70 % 32 = 6.
                                if ((codrows[i].InModBus == true || codrows[i].OutModBus == true))
                                {
                                    byte cod = codrows[i].cod;
                                    byte code_user = codrows[i].code_user;
                                    byte cod2 = 0;
                                    try
                                    {
                                        // SortedList's indexer throws for an unknown key. The
                                        // catch logs the code and processing continues with cod2
                                        // left at 0.
                                        cod2 = convert_table[cod];

                                    }
                                    catch (Exception ee)
                                    {
                                        PelreVikMain.AddUserLogEntry(String.Format("Невозможно выполнить преобразование типа из MB {0} в ZB", cod));
                                        PelreVikMain.AddException(ee);
                                    }
                                    byte i_2 = (byte)0;
                                    byte j_2 = (byte)0;
                                    if (codrows[i].InModBus == true)
                                    {
                                        i_2 = (byte)((byte)(cod2 / 32));
                                        j_2 = (byte)((byte)(cod2 % 32));
                                        result[2][i_2 + A][j_2] = code_user;
                                    }
                                    if (codrows[i].OutModBus == true)
                                    {
                                        i_2 = (byte)((byte)(cod / 32));
                                        j_2 = (byte)((byte)(cod % 32));
                                        result[2][i_2 + B][j_2] = cod2;
                                    }
                                }



                            }
                        // Command tables are built only for a slave adapter.
                        if (slave)
                        {
                            // The command zone bitmap is at row 50 for position 0 and row 51 for
                            // position 1. It is set from OutCommandModBus with the same byte/bit
                            // split as the zone maps.
                            int VD_A;
                            if (n == 0) { VD_A = 50; }
                            else { VD_A = 50 + 1; }

                            result[2][VD_A] = new byte[32];

                            for (int j = 0; j < 32; j++)
                            {
                                result[2][VD_A][j] = (byte)0;
                            }
                            if (zones != null && zones.Length > 0)
                            {
                                for (int i = 0; i < zones.Length; i++)
                                {

                                    if (zones[i].OutCommandModBus == true)
                                    {
                                        byte num0 = (byte)(zones[i].number / 8);
                                        byte num1 = (byte)(zones[i].number % 8);
                                        SETBIT(ref result[2][VD_A][num0], num1);
                                    }
                                }
                            }
                            // The command conversion table then uses rows 60–67 for position 0 and
                            // rows 52–59 for position 1.
                            if (n == 0) { VD_A = 60; }
                            else { VD_A = 52; }


                            // FF 8 строк обозначают что нет подхдящего поля
                            for (int i = 0; i < 8; i++)
                            {
                                result[2][i + VD_A] = new byte[32];
                                for (int j = 0; j < 32; j++)
                                {
                                    result[2][i + VD_A][j] = (byte)0xFF;
                                }
                            }
                            SortedList<byte, byte> convert_command_table = new SortedList<byte, byte> { };

                            InitConvertCommandTable(convert_command_table);

                            PelreVik.CfgDataSet.modbus_filter_commandRow[] commandrows = (PelreVik.CfgDataSet.modbus_filter_commandRow[])srvdata.modbus_filter_command.Select(filter, "ModBusCommand ASC");
                            if (commandrows != null && commandrows.Length > 0)
                                for (int i = 0; i < commandrows.Length; i++)
                                {
                                    if (commandrows[i].OutCommandModBus == true)
                                    {
                                        byte cod = commandrows[i].ModBusCommand;
                                        // Unlike the code table above, this lookup has no catch,
                                        // so a command missing from the conversion table throws
                                        // out of the method. Each entry stores cod2 at the
                                        // position of cod.
                                        byte cod2 = convert_command_table[cod];
                                        byte i_2 = (byte)0;
                                        byte j_2 = (byte)0;
                                        i_2 = (byte)((byte)(cod / 32));
                                        j_2 = (byte)((byte)(cod % 32));
                                        result[2][i_2 + VD_A][j_2] = cod2;
                                    }
                                }
                        } // Конец запись в таблицу
                    } // End for
                }
            }
            else
            {
                // The event layout indexes tables by byte values, so the outer array has 255
                // slots. Indexes in use are 1, 2, the event blocks from 3 upward, and 223 to 226.
                result = new byte[255][][];
                for (int i = 0; i < 255; i++)
                    result[i] = null;

                // Without any collected events, only table 1 is filled below.
                if (elems_port2 != null && elems_port2.Count > 0 || elems_port3 != null && elems_port3.Count > 0)
                {
                    // Table 2 gets 64 rows: rows 0–31 belong to port 2 (M_2 * 32) and rows 32–63
                    // to port 3 (M_3 * 32). Only the half of a port that has events is allocated.
                    result[2] = new byte[2 * 32][];
                    for (int i = 0; i < 32; i++)
                    {
                        if (elems_port2 != null && elems_port2.Count > 0)
                        {
                            result[2][i + M_2 * 32] = new byte[32];
                            for (int j = 0; j < 32; j++)
                            {
                                result[2][i + M_2 * 32][j] = (byte)0;
                            }
                        }
                        if (elems_port3 != null && elems_port3.Count > 0)
                        {
                            result[2][i + M_3 * 32] = new byte[32];
                            for (int j = 0; j < 32; j++)
                            {
                                result[2][i + M_3 * 32][j] = (byte)0;
                            }
                        }
                    }

                    // Byte tables 223 and 224 (DEV_BYTE - 1, DEV_BYTE) and 225 and 226 (BYTE - 1,
                    // BYTE) are allocated zeroed whenever either port has events. DEV_BYTE is
                    // passed with port 2 and BYTE with port 3.
                    result[DEV_BYTE - 1] = new byte[4][];
                    result[DEV_BYTE] = new byte[4][];
                    for (int i = 0; i < 4; i++)
                    {
                        result[DEV_BYTE - 1][i] = new byte[32];
                        for (int j = 0; j < 32; j++)
                        {
                            result[DEV_BYTE - 1][i][j] = (byte)0;
                        }
                        result[DEV_BYTE][i] = new byte[32];
                        for (int j = 0; j < 32; j++)
                        {
                            result[DEV_BYTE][i][j] = (byte)0;
                        }
                    }
                    result[BYTE - 1] = new byte[4][];
                    result[BYTE] = new byte[4][];
                    for (int i = 0; i < 4; i++)
                    {
                        result[BYTE - 1][i] = new byte[32];
                        for (int j = 0; j < 32; j++)
                        {
                            result[BYTE - 1][i][j] = (byte)0;
                        }
                        result[BYTE][i] = new byte[32];
                        for (int j = 0; j < 32; j++)
                        {
                            result[BYTE][i][j] = (byte)0;
                        }
                    }

                    int res2 = 0, res_5 = 0;

                    int res3 = 0, res_53 = 0;
                    if (elems_port2 != null && elems_port2.Count > 0)
                    {
                        // Blocks are sized for two events per 32-byte row and at most 254 rows per
                        // block. With pairs = ceil(count / 2), res2 = ceil(pairs / 254) is the
                        // block count and res_5 is the row count of the last block, always 1 to
                        // 254. Example: 600 events give 300 pairs, res2 = 2 and res_5 = 46, so
                        // result[3] gets 254 rows and result[4] gets 46.
                        res2 = (elems_port2.Count / 2 + elems_port2.Count % 2 - 1) / 254 + 1;
                        res_5 = (elems_port2.Count / 2 + elems_port2.Count % 2 - 1) % 254 + 1;

                        for (int i = 0; i < res2; i++)
                        {
                            // Every block has 254 rows except the last, which has res_5.
                            int n = 254;
                            if ((res_5 != 0) && (i == res2 - 1))
                                n = res_5;
                            result[i + DEV_IN - 1] = new byte[n][];

                            for (int j = 0; j < n; j++)
                            {
                                result[i + DEV_IN - 1][j] = new byte[32];
                            }
                        }
                    }

                    if (elems_port3 != null && elems_port3.Count > 0)
                    {
                        res3 = (elems_port3.Count / 2 + elems_port3.Count % 2 - 1) / 254 + 1;
                        res_53 = (elems_port3.Count / 2+ elems_port3.Count % 2 - 1) % 254 + 1;
                        // Port 3 blocks start right after those of port 2, since DEV_T becomes
                        // DEV_IN + res2. In the example above they begin at result[5], and with no
                        // port 2 events at result[3]. The initial 12 is kept only if the sum would
                        // reach 256.
                        if (DEV_IN + res2 < 256)
                            DEV_T = (byte)(DEV_IN + res2);


                        for (int i = 0; i < res3; i++)
                        {
                            int n = 254;
                            if ((res_53 != 0) && i == (res3 - 1))
                                n = res_53;

                            result[i + DEV_T - 1] = new byte[n][];

                            for (int j = 0; j < n; j++)
                            {
                                result[i + DEV_T - 1][j] = new byte[32];
                            }
                        }
                    }

                    // AddTableModbusSlaveTom receives the sorted entries, the index of the port's
                    // first block, its row offset in table 2 and its byte table index.
                    if (elems_port2 != null && elems_port2.Count > 0)
                    {
                        AddTableModbusSlaveTom(srvdata, result, elems_port2, DEV_IN - 1, M_2 * 32, DEV_BYTE);
                    }

                    if (elems_port3 != null && elems_port3.Count > 0)
                    {
                        AddTableModbusSlaveTom(srvdata, result, elems_port3, DEV_T - 1, M_3 * 32, BYTE);
                    }

                }
            }

            // Table 1 holds five 32-byte descriptor rows in both layouts. Each row is cleared
            // before it is filled, so any byte the switch leaves unset stays zero.
            result[1] = new byte[5][];

            for (int i = 0; i < 5; i++)
            {

                result[1][i] = new byte[32]; // Очистить пакет данных 
                for (int u = 0; u < 32; u++)
                {
                    result[1][i][u] = 0;
                }

                // Rows are filled in index order, and the order matters: case 1 sets data_2_3
                // before case 4 reads it.
                switch (i)
                {
                    case 0:
                        if (address < 256)
                        {
                            // Row 0 holds type 2 and address field 0; both branches write the same
                            // bytes.
                            result[1][0][0] = (byte)2;
                            result[1][0][1] = fields_value[0];
                        }
                        else // только для центрального МОДУЛЯ
                        {
                            result[1][0][0] = (byte)2;  // adapter
                            result[1][0][1] = fields_value[0];
                        }
                        break;
                    case 1:
                        if (address < 256)
                        {
                            // Row 1 for a slave adapter holds type 3 and configuration type 1,
                            // then the type code of each central device at byte address + 1.
                            // Address 5 goes to byte 6 and address 30 to byte 31; addresses above
                            // 30 only set data_2_3.
                            result[1][1][0] = (byte)3; // zeta
                            result[1][1][1] = (byte)1; // Тип конфигурации 1 zeta
                            for (int u = 0; u < RESERVE_DEVICE_ADDRESS_DELTA; u++)
                            {
                                result[1][1][u + 2] = (byte)0; // zeta

                            }
                            for (int k = 0; k < devrows.Length; k++)
                            {
                                if ((devrows[k].address >= 1) && (devrows[k].address <= 30))
                                {
                                    result[1][1][devrows[k].address + 1] = (byte)GetCodeByTypeString(devrows[k].type);
                                }
                                else if (devrows[k].address > 30)
                                {
                                    data_2_3 = true;
                                }
                            }
                        }
                        else
                        {
                            result[1][1][0] = (byte)0;
                        }
                        
                        break;

                    case 4:
                        if (address < 256)
                        {
                            if (data_2_3)
                            {
                                // Row 4 lists addresses 31 to 60 in the same way, shifted by 30:
                                // address 31 goes to byte 2 and 60 to byte 31. Byte 1 holds
                                // RESERVE_DEVICE_ADDRESS_DELTA.
                                result[1][4][0] = (byte)3; // zeta

                                result[1][4][1] = RESERVE_DEVICE_ADDRESS_DELTA;

                                for (int u = 0; u < RESERVE_DEVICE_ADDRESS_DELTA; u++)
                                {
                                    result[1][4][u + 2] = (byte)0; // zeta

                                }
                                for (int k = 0; k < devrows.Length; k++)
                                {
                                    if ((devrows[k].address > 30) && (devrows[k].address <= 60))
                                    {
                                        result[1][4][devrows[k].address + 1 - 30] = (byte)GetCodeByTypeString(devrows[k].type);
                                    }

                                }

                            }
                            else
                            {
                                result[1][4][0] = (byte)0; // zeta
                            }
                        }
                        else
                        {
                            result[1][4][0] = (byte)0;
                        }
                        break;

                    case 2: // com-port2


                        // Row 2 describes port 2. A disabled port keeps only byte 0 = 0, and
                        // continue moves on to the next row.
                        if (!adapter_row.port2_enable)
                        {
                            result[1][2][0] = (byte)0;
                            continue;
                        }
                        // Mode code 5 means Master and 4 means Slave. Any other mode leaves byte 0
                        // at 0, but the remaining bytes are still written.
                        if (adapter_row.port2_mode.CompareTo("Master") == 0)
                        {
                            result[1][2][0] = (byte)5; //Master
                        }


                        if (adapter_row.port2_mode.CompareTo("Slave") == 0)
                        {
                            result[1][2][0] = (byte)4; // Slave
                        }

                        result[1][2][1] = address_2; // Адрес в случае Slave

                        // Rate codes: 4800 gives 1, 9600 gives 2, 19200 gives 3, and any other
                        // rate 0. Parity Чет then gives 1, Нечет 2, and anything else 3.
                        switch ((int)adapter_row.port2_rate)
                        {

                            case 4800:
                                result[1][2][2] = (byte)(1);
                                break;
                            case 9600:
                                result[1][2][2] = (byte)(2);
                                break;
                            case 19200:
                                result[1][2][2] = (byte)(3);
                                break;
                            default:
                                result[1][2][2] = (byte)(0);
                                break;
                        }
                        if (adapter_row.port2_parity == "Чет")
                        {
                            result[1][2][3] = (byte)(1);

                        }
                        else if (adapter_row.port2_parity == "Нечет")
                        {
                            result[1][2][3] = (byte)(2);
                        }
                        else
                        {
                            result[1][2][3] = (byte)(3);

                        }
                        // In the ASUTP layout, bytes 4–6 are 0, byte 7 is 1 and byte 8 is rtu_tcp.
                        // Otherwise bytes 4–6 hold M_2, DEV_IN and DEV_BYTE, the locations used
                        // for port 2's event data.
                        if (data_asutp)
                        {
                            result[1][2][4] = (byte)0;
                            result[1][2][5] = (byte)0;
                            result[1][2][6] = (byte)0;
                            result[1][2][7] = (byte)1;
                            result[1][2][8] = (byte)adapter_row.rtu_tcp;

                        }
                        else
                        {
                            result[1][2][4] = M_2;
                            result[1][2][5] = DEV_IN;
                            result[1][2][6] = DEV_BYTE;
                            result[1][2][7] = 0;
                            result[1][2][8] = 0;
                        }
                        break;


                    case 3: //Port3

                        // Row 3 mirrors row 2 for port 3; a disabled port gets byte 0 = 0 through
                        // the else branch.
                        if (adapter_row.port3_enable)
                        {
                            if (adapter_row.port3_mode.CompareTo("Slave") == 0)
                            {
                                result[1][3][0] = (byte)4; // Slave.
                            }

                            if (adapter_row.port3_mode.CompareTo("Master") == 0)
                            {
                                result[1][3][0] = (byte)5; // Master.
                            }


                            result[1][3][1] = address_3; // Address 3 if Slave

                            switch ((int)adapter_row.port3_rate)
                            {

                                case 4800:
                                    result[1][3][2] = (byte)(1);
                                    break;
                                case 9600:
                                    result[1][3][2] = (byte)(2);
                                    break;
                                case 19200:
                                    result[1][3][2] = (byte)(3);
                                    break;
                                default:
                                    result[1][3][2] = (byte)(0);
                                    break;
                            }
                            if (adapter_row.port3_parity == "Чет")
                            {
                                result[1][3][3] = (byte)(1);

                            }
                            else if (adapter_row.port3_parity == "Нечет")
                            {
                                result[1][3][3] = (byte)(2);
                            }
                            else
                            {
                                result[1][3][3] = (byte)(3);

                            }

                            if (data_asutp)
                            {
                                // In the ASUTP layout, byte 4 gives the position port 3 took in
                                // ports: 1 when both ports are Slaves and 0 when port 3 is the
                                // only one, matching the rows its tables used.
                                if (ports.Count > 1)
                                    result[1][3][4] = (byte)1;
                                else
                                    result[1][3][4] = (byte)0;
                                result[1][3][5] = (byte)0;
                                result[1][3][6] = (byte)0;
                                result[1][3][7] = (byte)1;
                                result[1][3][8] = (byte)adapter_row.rtu_tcp;
                            }
                            else
                            {
                                // Otherwise port 3 points at half 1 of table 2, its first block
                                // DEV_T as moved above, and byte table BYTE.
                                result[1][3][4] = (byte)M_3; // Start 
                                result[1][3][5] = (byte)DEV_T; // Start
                                result[1][3][6] = (byte)BYTE; // Start
                                result[1][3][7] = (byte)0;
                                result[1][3][8] = (byte)0;
                            }
                            

                        }
                        else // Com port3 Disabled
                        {
                            result[1][3][0] = (byte)0;
                        }
                        break;
                    default:
                        break;
                }//switch
            } // for 
            return result;
        }
    }
}
