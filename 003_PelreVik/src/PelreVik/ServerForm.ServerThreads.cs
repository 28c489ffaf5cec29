/*
 * Builds firmware configuration tables for panels as jagged byte arrays, and runs the server
 * form's background threads for server start-up, configuration and journal reading. GetConfigPlat
 * fills table 3 from the devices table of srvdata. It uses AddSeviceInSortList to keep only
 * devices whose TargetNetworkTree node exists and is not struck out, then passes the same file
 * array to ZBUSBase helpers for the other tables. AddTableModbusSlaveTom, with
 * isFireFaultResetKode, writes 16-byte event records, a per-code index and reset bit masks into
 * volumes of a file array. SrvStartThread creates the ZBUS server under lockSrv; SrvConfigThread
 * and SrvJurnalThread register addresses with it under the same lock and, in finally, re-enable
 * the buttons and set srvThread_canStart.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using OLCControls;
using ZBUS;
using System.Threading;
using SpReports;
using PelreVik.Properties;

namespace PelreVik
{
    public partial class ServerForm : BaseForm
    {
        /// <summary>
        /// Replaces the caller's array through ref, so whatever file held before is discarded.
        /// base_address selects the child address range (base_address &lt;&lt; 8, (base_address +
        /// 1) &lt;&lt; 8). address is the unit address passed on to the ZBUSBase table helpers.
        /// </summary>
        private void GetConfigPlat(ulong base_address, ulong address, ref byte[][][] file, DEVICES type)
        {
            ulong byte_no;
            ulong bit_no;
            ulong j;
            string filter;
            List<CfgDataSet.devicesRow> devList = null;

            // Plain and C panels get 6 volumes; every other type, E panels included, gets 30.
            // Types that match neither table-3 branch below leave file[3] null.
            if ((type == DEVICES.PH_C_PANEL) || (type == DEVICES.PHE_C_PANEL) || (type == DEVICES.PH_PANEL) || (type == DEVICES.PHE_PANEL))
                file = new byte[6][][]; //3-я, 4-я и 5-я таблицы прошивки
            else
                file = new byte[30][][];

            //строим таблицу 3 (приборы ПКП и панели ПКП, не ПУСК)
            if ((type == DEVICES.PH_PANEL) || (type == DEVICES.PHE_PANEL))
            {
                // 8 rows of 32 slots cover all 256 values of an address's low byte.
                file[3] = new byte[8][]; //макимально 256
                // Both bounds are exclusive. For base_address 5 this selects 1281..1535, so low
                // byte 0 (address 1280 itself) never enters the table.
                filter = "((address > " + (base_address << 8) + ") AND (address < " + ((base_address + 1) << 8) + "))";
                CfgDataSet.devicesRow[] rows = (CfgDataSet.devicesRow[])srvdata.devices.Select(filter);
                if (rows != null)
                    foreach (CfgDataSet.devicesRow row in rows)
                    {
                        // Tree node keys are the decimal address, prefixed by the adapter address
                        // when one is set. For example, adapter 3 and address 1282 give "31282".
                        string key = "";
                        if (AdapterAddress == 0)
                            key = "" + row.address;
                        else
                            key = AdapterAddress + "" + row.address;
                        // Only the first match of a recursive search is used. A row with no node
                        // in the tree is skipped.
                        TreeNode[] nodes = this.TargetNetworkTree.Nodes.Find(key, true);
                        TreeNode node = null;
                        if (nodes != null && nodes.Length > 0)
                            node = nodes[0];
                        if (node != null)
                        {
                            // A struck-out font marks a device to leave out of the firmware, so
                            // only nodes with no font or a non-strikeout font are written.
                            if ((node.NodeFont == null) || (!node.NodeFont.Strikeout))//не зачеркнуто
                            {
                                // Worked example: low byte 69 gives row 69 / 32 = 2 and slot 69 %
                                // 32 = 5. Each slot holds one device type code rather than a
                                // single bit.
                                ulong address_byte = row.address & 0xFF;
                                //Определяем смещение в байтах по адресу прибора - делим на 32 и пять цифр уходят
                                byte_no = address_byte / 32;
                                //Аналогично для смещения в битах - берем остаток от деления и вправо на 5 бит                        
                                bit_no = address_byte % 32;
                                // Rows are created only when a device falls into them, so rows
                                // with no devices stay null in file[3].
                                if (file[3][byte_no] == null)
                                {
                                    file[3][byte_no] = new byte[32];
                                    //обнуляем строку таблицы
                                    for (j = 0; j < (ulong)file[3][byte_no].Length; j++)
                                    {
                                        file[3][byte_no][j] = 0;
                                    }
                                    //файл 3-й таблицы пуска готов: #0x00 #0x01 #0x02........................#0x1F

                                }
                                //код набора. Соответствует значению поля ADDRESS_SUBSCRIPTION таблицы 1.
                                file[3][byte_no][bit_no] = (byte)ZBUSBase.GetCodeByTypeString(row.type);
                            }
                        }
                    }
            }

            // C and E panels use a packed list of 3-byte entries instead of the 32-slot
            // bitmap-style table.
            if ((type == DEVICES.PH_C_PANEL) || (type == DEVICES.PHE_C_PANEL) || (type == DEVICES.PH_E_PANEL) || (type == DEVICES.PHE_E_PANEL))
            {
                filter = "((address > " + (base_address << 8) + ") AND (address < " + ((base_address + 1) << 8) + "))";
                // Sorting by address keeps the packed entries in ascending address order, with
                // router children inserted after their router by AddSeviceInSortList.
                CfgDataSet.devicesRow[] rows = (CfgDataSet.devicesRow[])srvdata.devices.Select(filter, "address ASC");
                if (rows != null)
                {
                    devList = new List<CfgDataSet.devicesRow>();
                    // doCU true makes routers contribute their own children, one level deep.
                    AddSeviceInSortList(rows, devList, true);
                    //конструкция попроще - она обрабатывает все адреса в одном пакете/прошивке
                    int string_count = devList.Count > 0 ? (devList.Count - 1) / 10 + 1 : 0;
                    // Rows hold 10 devices each. For 23 devices the previous line gives (22 / 10)
                    // + 1 = 3 rows, and this gives (22 % 10) + 1 = 3 entries on the last row. An
                    // empty list gives 0 rows and an empty file[3].
                    int string_on_last_page = devList.Count > 0 ? (devList.Count - 1) % 10 + 1 : 0;
                    int string_on_page = 0;
                    // Overwrites any file[3] allocated earlier, so each type ends up with exactly
                    // one table-3 layout.
                    file[3] = new byte[string_count][];
                    int tempi = 0;
                    for (int k = 0; k < string_count; k++)
                    {
                        file[3][k] = new byte[30];
                        // Every row except the last is full; the last holds string_on_last_page
                        // entries.
                        string_on_page = k != string_count - 1 ? 10 : string_on_last_page;
                        for (int l = 0; l < 10; l++)
                        {
                            if (l < string_on_page)
                            {
                                // АДРЕС_ПРИБОРА MSB, КОД ТИПА ПРИБОРА, АДРЕС_ПРИБОРА LSB
                                byte lsb = (byte)(devList[tempi].address % 256);
                                byte msb = 0;
                                // msb stays 0 unless address / 256 is above 256. For example,
                                // address 1282 gives quotient 5, so msb is 0 and lsb is 2.
                                if ((devList[tempi].address / 256) > 256)
                                    msb = (byte)((devList[tempi].address / 256) % 256);
                                // Entry layout within the 30-byte row: byte l*3 is msb, l*3+1 is
                                // the type code, l*3+2 is lsb.
                                file[3][k][l * 3] = msb;
                                file[3][k][l * 3 + 1] = (byte)ZBUSBase.GetCodeByTypeString(devList[tempi].type);
                                file[3][k][l * 3 + 2] = lsb;
                            }
                            else
                            {//3 последних байта
                                // Unused slots on the last row are filled with 255 in all three
                                // bytes, marking them as empty.
                                file[3][k][l * 3] = 255;
                                file[3][k][l * 3 + 1] = 255;
                                file[3][k][l * 3 + 2] = 255;
                            }
                            // tempi advances only on filled slots, so it walks devList
                            // continuously across rows.
                            if (l < string_on_page)
                                tempi++;
                        }
                    }
                }
            }
            // Both helpers receive the unit address rather than base_address, and work on the file
            // array whose table 3 has just been built.
            ZBUSBase.AddDopDeviceTom(srvdata, address, file);

            ZBUSBase.AddForMessageTom(srvdata, address, file);
            // Cleared so the router-expanded list from the C/E branch is not passed to the IP and
            // broadcast helpers below.
            devList = null;
            //заполняем таблицу 240.0 ip опрос если км
            if ((type == DEVICES.PH_E_PANEL) || (type == DEVICES.PHE_E_PANEL))
            {
                // Same exclusive child range as above, again sorted ascending.
                filter = "((address > " + (base_address << 8) + ") AND (address < " + ((base_address + 1) << 8) + "))";
                CfgDataSet.devicesRow[] rows2 = (CfgDataSet.devicesRow[])srvdata.devices.Select(filter, "address ASC");
                if (rows2 != null)
                {
                    devList = new List<CfgDataSet.devicesRow>();
                    // doCU false keeps only direct children of base_address, without router
                    // sub-devices.
                    AddSeviceInSortList(rows2, devList, false);

                    // error_interface_param and listAdrForerror_interface_param are form fields
                    // that the helper updates here and AddBroadCastTom updates next.
                    error_interface_param = ZBUSBase.AddIPOpisTom(srvdata, address, file, devList, ref listAdrForerror_interface_param);
                }
                //добавляем NET для ПР
                bool resNET = ZBUSBase.AddBroadCastTom(srvdata, address, file, devList, ref listAdrForerror_interface_param);
                // Only raises the flag and never clears it, so a true result from AddIPOpisTom is
                // kept.
                if (resNET)
                    error_interface_param = true;
            }
            if ((type == DEVICES.PH_E_PANEL) || (type == DEVICES.PHE_E_PANEL))
            {
                // Commutator tables are added last, after the IP and broadcast tables, and only
                // for E panels.
                ZBUSBase.AddCommutatirToms(srvdata, address, file);
            }
        }

        /// <summary>
        /// Appends to devList, in devrows order, each row whose tree node exists and is not struck
        /// out. With doCU true, each PH_ROUTER or PH_E_ROUTER is followed at once by its own
        /// filtered children. The recursion passes doCU false, so children of those children are
        /// never expanded.
        /// </summary>
        private void AddSeviceInSortList(CfgDataSet.devicesRow[] devrows, List<CfgDataSet.devicesRow> devList, bool doCU)
        {
            // A null devrows leaves devList unchanged.
            if (devrows != null)
                //отсортированный по возрастанию адреса список всех приборов адрепта дефолт, 24 бита
                foreach (CfgDataSet.devicesRow row in devrows)
                {
                    string key = "";
                    if (AdapterAddress == 0)
                        key = "" + row.address;
                    else
                        key = AdapterAddress + "" + row.address;
                    TreeNode[] nodes = this.TargetNetworkTree.Nodes.Find(key, true);
                    TreeNode node = null;
                    if (nodes != null && nodes.Length > 0)
                        node = nodes[0];
                    if (node != null)
                    {
                        if ((node.NodeFont == null) || (!node.NodeFont.Strikeout))//не зачеркнуто
                        {
                            devList.Add(row);
                            if (doCU)
                            {//если это спурск то добавляем подчиненные приборы в делайс лист
                                if ((ZBUSBase.GetCodeByTypeString(row.type) == DEVICES.PH_ROUTER) || (ZBUSBase.GetCodeByTypeString(row.type) == DEVICES.PH_E_ROUTER))
                                {
                                    // Children of a router are the addresses strictly between
                                    // router << 8 and (router + 1) << 8. For router 5 that is
                                    // 1281..1535.
                                    string filter = "((address > " + (row.address << 8) + ") AND (address < " + ((row.address + 1) << 8) + "))";
                                    CfgDataSet.devicesRow[] rows = (CfgDataSet.devicesRow[])srvdata.devices.Select(filter, "address ASC");
                                    if (rows != null && rows.Length > 0)
                                    {
                                        // Recursing into the same list keeps children immediately
                                        // after their router in the final order.
                                        AddSeviceInSortList(rows, devList, false);
                                    }
                                }
                            }
                        }
                    }
                }
        }

        /// <summary>
        /// Построить таблицу 0
        /// </summary>
        public static void AddTableModbusSlaveTom(CfgDataSet srvdata, byte[][][] file, List<ElemForSort> arrLst, int n_tom_beg, int n_str_t3_base, byte begTomReset)
        {
            // Expects arrLst grouped by event code (elem_one[0]), since groups are detected only
            // where consecutive codes change. For each element it writes a 16-byte record, two
            // records per row, starting at row 0 of volume n_tom_beg. It also sets fire or fault
            // reset bits in volumes begTomReset - 1 and begTomReset. For each code it writes a
            // 4-byte index entry in file[2] at row n_str_t3_base + code / 8.
            bool fireFaultReset = false;
            bool faultReset = false;
            DEVICES device_type = DEVICES.UNKNOWN;
            CfgDataSet.devicesRow row = null;
            int i = 0;
            int num_row_in_tom = 0;
            int num_row_tom_in_page = 0;
            // Records fill volumes n_tom_beg through n_tom_beg + 7, 254 rows each, two records per
            // row: at most 4064 entries.
            int num_tom = n_tom_beg;
            int num_page_tom = 0;
            // Size of the current group, counted from 1 because the group's first element is not
            // added by the increment below.
            int num_in_array_belong_one_code = 1;
            int num_row_begin_one_code = 0;
            // 0 means no code seen yet, so a code equal to 0 is never treated as closing a group.
            byte last_elem_sort_code = 0;
            i = 0;
            for (; i < arrLst.Count; i++)
            {
                // Example: codes A, A, A, B give counts 1, 2, 3 over the first three elements.
                // When B arrives, group A is closed with count 3 and start 0.
                if (arrLst[i].elem_one[0] == last_elem_sort_code)
                    num_in_array_belong_one_code++;
                // A group is closed when the code changes after a non-zero code, or at the last
                // element. For a single-element list, the second clause alone closes it with count
                // 1 and start 0.
                if ((arrLst[i].elem_one[0] != last_elem_sort_code)
                     && (last_elem_sort_code != 0) || (i == arrLst.Count - 1))
                {
                    // The index writes below reuse num_row_tom_in_page as a byte offset, so the
                    // record offset is saved here and restored afterwards.
                    int row_col_saved = num_row_tom_in_page;
                    // When the last element starts a new code, that code would otherwise never be
                    // closed. It is written here with count 1 and its own position i as start.
                    if ((arrLst[i].elem_one[0] != last_elem_sort_code)
                     && (last_elem_sort_code != 0) && (i == arrLst.Count - 1))//если последний код не как и предыдущий - добавим для не закрытого лога
                    {
                        num_page_tom = arrLst[i].elem_one[0] / 8;
                        // Each code owns 4 bytes, and 8 codes share a row. For example, code 19
                        // goes to row 2 (plus n_str_t3_base) at byte 12.
                        num_row_tom_in_page = (arrLst[i].elem_one[0] % 8) * 4;
                        file[2][num_page_tom + n_str_t3_base][num_row_tom_in_page + 1] = 1;
                        file[2][num_page_tom + n_str_t3_base][num_row_tom_in_page] = 0;

                        file[2][num_page_tom + n_str_t3_base][num_row_tom_in_page + 3] = (byte)(i % 256);
                        file[2][num_page_tom + n_str_t3_base][num_row_tom_in_page + 2] = (byte)(i / 256);
                    }
                    // Only reached for a single-element list, where no previous code exists. The
                    // index is then written for the element's own code.
                    if (last_elem_sort_code == 0)
                        last_elem_sort_code = arrLst[i].elem_one[0];
                    num_page_tom = last_elem_sort_code / 8;
                    num_row_tom_in_page = (last_elem_sort_code % 8) * 4;
                    // Index entry layout: bytes 0 and 1 hold the group count high then low, bytes
                    // 2 and 3 the group's start position high then low. A count of 300 is stored
                    // as 1, 44.
                    file[2][num_page_tom + n_str_t3_base][num_row_tom_in_page + 1] = (byte)(num_in_array_belong_one_code % 256);
                    file[2][num_page_tom + n_str_t3_base][num_row_tom_in_page] = (byte)(num_in_array_belong_one_code / 256);

                    file[2][num_page_tom + n_str_t3_base][num_row_tom_in_page + 3] = (byte)(num_row_begin_one_code % 256);
                    file[2][num_page_tom + n_str_t3_base][num_row_tom_in_page + 2] = (byte)(num_row_begin_one_code / 256);

                    // The element that triggered the close starts the next group.
                    num_row_begin_one_code = i;
                    num_in_array_belong_one_code = 1;
                    num_row_tom_in_page = row_col_saved;
                }
                // Address bytes of the event source. Index 0 is written below as the high byte of
                // the main address, and indexes 1..3 as the local address.
                byte[] mess_addres_inf = ZBUS.StaticFunction.getAddressFields(arrLst[i].st_row.event_device_address);
                //заменяем 0 адрес 1 на up_adapter_address
                if ((arrLst[i].st_row.up_adapter_address != 0) && (!arrLst[i].st_row.isadapter) && (arrLst[i].st_row.event_device_address != 0))
                {
                    // up_adapter_address is placed in the first zero byte among indexes 1, 2 and
                    // 3. If all three are non-zero, the address is left unchanged.
                    if (mess_addres_inf[1] == 0)
                        mess_addres_inf[1] = arrLst[i].st_row.up_adapter_address;
                    else
                    {
                        if (mess_addres_inf[2] == 0)
                            mess_addres_inf[2] = arrLst[i].st_row.up_adapter_address;
                        else
                        {
                            if (mess_addres_inf[3] == 0)
                                mess_addres_inf[3] = arrLst[i].st_row.up_adapter_address;
                        }
                    }
                }
                // One code may belong to both reset sets, in which case both bit masks get the
                // bit.
                fireFaultReset = isFireFaultResetKode(true, arrLst[i].elem_one[0]);
                faultReset = isFireFaultResetKode(false, arrLst[i].elem_one[0]);

                device_type = DEVICES.UNKNOWN;
                // Source type falls back to UNKNOWN when the event device address has no row in
                // srvdata.devices.
                row = srvdata.devices.FindByaddress(arrLst[i].st_row.event_device_address);
                if (row != null)
                    device_type = ZBUSBase.GetCodeByTypeString(row.type);

                // The record address picks a bit across the reset masks. For example, address 531
                // gives row 2, byte (531 % 256) / 8 = 2, bit 3.
                int page = (int)((arrLst[i].st_row.address / 256));// смещение в странице
                int byte_no = (int)(((arrLst[i].st_row.address % 256) / 8));
                byte bit_no = (byte)(((arrLst[i].st_row.address % 256) % 8));
                byte temp = 0;
                //тома Т0-Т5
                if (fireFaultReset)
                {
                    // The fire reset mask lives in the volume just before begTomReset, so
                    // begTomReset must be at least 1.
                    temp = file[begTomReset - 1][page][byte_no];//последний ИП Т404 (последний прием Т403)
                    ZBUSBase.SETBIT(ref temp, bit_no);
                    file[begTomReset - 1][page][byte_no] = temp;
                }
                if (faultReset)
                {
                    temp = file[begTomReset][page][byte_no];//первый том Т404 ФИП                       
                    ZBUSBase.SETBIT(ref temp, bit_no);
                    file[begTomReset][page][byte_no] = temp;
                }
                PelreVikMain.AddUserLogEntry(string.Format("n_tom {0} n_str {1} cod {2:x} isfire {3} isfault {4} смещение {10} адрес в device {5:x} тип {6} номер  (от 0) страница {7} байт {8} бит {9} ", num_tom, num_row_tom_in_page, arrLst[i].elem_one[0], fireFaultReset, faultReset, arrLst[i].st_row.event_device_address, device_type, page, byte_no, bit_no, arrLst[i].st_row.address));
                // Record layout at offset 0 or 16 of the row: code, local address bytes in reverse
                // order at 1..3, main address at 4..6, zeros at 7..8, record address high and low
                // at 9..10, source type at 11, zeros at 12..15.
                file[num_tom][num_row_in_tom][num_row_tom_in_page] = arrLst[i].elem_one[0];//код события
                file[num_tom][num_row_in_tom][num_row_tom_in_page + 3] = mess_addres_inf[1];// старший байт локального адреса прибора  
                file[num_tom][num_row_in_tom][num_row_tom_in_page + 2] = mess_addres_inf[2];// средний байт локального адреса прибора 
                file[num_tom][num_row_in_tom][num_row_tom_in_page + 1] = mess_addres_inf[3];// младший байт локального адреса прибора      
                file[num_tom][num_row_in_tom][num_row_tom_in_page + 4] = mess_addres_inf[0];// старший байт основного адреса источника .
                file[num_tom][num_row_in_tom][num_row_tom_in_page + 5] = arrLst[i].st_row.address_A1;// средний байт основного адреса источника   
                file[num_tom][num_row_in_tom][num_row_tom_in_page + 6] = arrLst[i].st_row.address_A0;// младший байт основного адреса источника . 
                file[num_tom][num_row_in_tom][num_row_tom_in_page + 8] = 0;//0
                file[num_tom][num_row_in_tom][num_row_tom_in_page + 7] = 0;//0
                file[num_tom][num_row_in_tom][num_row_tom_in_page + 10] = (byte)(arrLst[i].st_row.address % 256);
                file[num_tom][num_row_in_tom][num_row_tom_in_page + 9] = (byte)((arrLst[i].st_row.address / 256) % 256);
                file[num_tom][num_row_in_tom][num_row_tom_in_page + 11] = (byte)device_type;// Код типа источника. 
                file[num_tom][num_row_in_tom][num_row_tom_in_page + 12] = 0;//0
                //заполнение не реализованных в этой прошивке полей в конце строки 16
                file[num_tom][num_row_in_tom][num_row_tom_in_page + 13] = 0;//0
                file[num_tom][num_row_in_tom][num_row_tom_in_page + 14] = 0;//0
                file[num_tom][num_row_in_tom][num_row_tom_in_page + 15] = 0;//0

                // Stored after the record so the next iteration can compare its code with this
                // one.
                last_elem_sort_code = arrLst[i].elem_one[0]; //запомним код для проверки тождественности следующей строки


                // Even positions use offset 0 of a row and odd positions offset 16. After each odd
                // position the row advances, so each row holds 32 bytes of records.
                if ((i % 2) == 1)//i не 0 i =1 3 5 .... выбор страницы (на 1 инкремента 2 строки)
                {
                    num_row_tom_in_page = 0;
                    // Rows run 0..253 in each volume; after row 253 writing continues at row 0 of
                    // the next volume.
                    if (num_row_in_tom == 253)//проверка на максимальный индекс страницы тома (254)
                    {
                        // Elements beyond the 8th volume's last row are dropped. The index entries
                        // already written still count only the elements seen so far.
                        if (num_tom == n_tom_beg + 7)
                            break;
                        num_tom++;
                        num_row_in_tom = 0;
                    }
                    else
                        num_row_in_tom++;
                }
                else
                    num_row_tom_in_page = 16;
            }
        }
        /// <summary>
        /// Linear search over the declared values of ADAPTER_NOTICES_RESET_FIRE when fire is true,
        /// or ADAPTER_NOTICES_RESET_FAULT otherwise. Returns true when kod equals any of them,
        /// false for any other code.
        /// </summary>
        public static bool isFireFaultResetKode(bool fire, int kod)
        {
            bool fireFaultReset = false;
            if (fire)
            {
                Array values = Enum.GetValues(typeof(ADAPTER_NOTICES_RESET_FIRE));
                for (int i = 0; i < values.Length; i++)
                    if ((int)values.GetValue(i) == kod)
                    {
                        fireFaultReset = true;
                        break;
                    }
            }
            else
            {

                Array values = Enum.GetValues(typeof(ADAPTER_NOTICES_RESET_FAULT));
                for (int i = 0; i < values.Length; i++)
                    if ((int)values.GetValue(i) == kod)
                    {
                        fireFaultReset = true;
                        break;
                    }
            }
            return fireFaultReset;
        }

        /// <summary>
        /// Thread body that creates and starts the ZBUS server. On any failure the form itself is
        /// closed.
        /// </summary>
        private void SrvStartThread()
        {
            try
            {
                // Creation and start run under lockSrv, the lock the configuration and journal
                // threads take before touching _srv.
                lock (lockSrv)
                {
                    SafeAddEntry("Поток инициализации основного сервера запущен", 0);
                    _srv = new ZBUSServer.SrvObjClass(Settings.Default.LogPath, _port);
                    _srv.LogMaxCount = (int)Settings.Default.LogFilesCount;
                    // LogFileSize is multiplied by 1024 to get the byte limit given to the server.
                    _srv.LogMaxSize = (int)(Settings.Default.LogFileSize * 1024);
                    _srv.LogNameTemplate = Settings.Default.LogNameTemplate;
                    _srv.LogPath = Settings.Default.LogPath + System.IO.Path.DirectorySeparatorChar;
                    _srv.TrafficLog = Settings.Default.DoLog;
                    _srv.OneLevelNetwork = false;
                    // Handlers are attached before Start so that events raised by the running
                    // server are not missed.
                    _srv.NewAddress += new EventHandler<ZBUSServer.NewAddressEventArgs>(_srv_NewAddress);
                    _srv.NewMessage += new EventHandler<ZBUSServer.NewMessageEventArgs>(_srv_NewMessage);
                    _srv.OwnDeviceOffline += new EventHandler<ZBUSServer.OwnDeviceEventArgs>(_srv_OwnDeviceOffline);
                    _srv.OwnDeviceOnline += new EventHandler<ZBUSServer.OwnDeviceEventArgs>(_srv_OwnDeviceOnline);
                    _srv.PutDequeEmpty += new EventHandler(_srv_PutDequeEmpty);
                    _srv.SystemError += new EventHandler<ZBUSServer.SystemErrorEventArgs>(_srv_SystemError);
                    SafeAddEntry("Основной сервер создан. Запуск...", 0);
                    // The port number is narrowed to a byte for Start.
                    _srv.Start((byte)_port);
                }
                SafeAddEntry("Основной сервер успешно запущен.", 0);
            }
            catch (Exception ee)
            {
                // Setting srvThread_canStart before closing allows another start attempt to pass
                // that check.
                MessageBox.Show(this, ee.ToString());
                srvThread_canStart = true;
                this.Close();
            }
        }

        /// <summary>
        /// Процедура  конфигурирования, вызываемая из потока.
        /// </summary>
        private void SrvConfigThread()
        {         
            try
            {              
             

                // Listening on address 0 is removed before any addresses are registered for
                // configuring.
                lock (lockSrv)
                {
                    if (_srv != null)
                        _srv.RemoveDevice((byte)0);//уберем прослущивание дефолт чтобы считать
                }
                
                // Enables the stop control of the progress form for the duration of the run.
                _pf.SetStopEnable(true);
                
                // With an adapter, all configuration goes through the adapter address. Without
                // one, each top-level device is configured in turn.
                if (AdapterAddress > 0)
                {
                    PelreVikMain.AddUserLogEntry(String.Format("SrvConfigThread->Конфигурируем при наличии адаптера {0}", AdapterAddress));
                    lock (lockSrv)
                    {
                        if (_srv != null)
                            _srv.AddDevice((byte)AdapterAddress);
                    }
                    // Writes the whole configuration through the adapter before the reset below.
                    WriteConfig(AdapterAddress, true, true);
                    string filter = "(address < 31 AND address>0) ";
                    CfgDataSet.devicesRow[] rows = (CfgDataSet.devicesRow[])srvdata.devices.Select(filter);
                    if ((rows != null) && (rows.Length > 0))
                    {
                        // The break below means only the first row returned gets the full reset.
                        foreach (CfgDataSet.devicesRow row in rows)// летим по приборам с первого адреса                      
                        {
                            if (row.address <= 30)
                            {
                                // Address corrected for the adapter, then shifted left by 16 when
                                // sent, the same layout used for direct addresses below.
                                ulong sendAddr = CorrAddresIfAdapterExist(row.address, false, true);
                                PelreVikMain.AddUserLogEntry(String.Format("SrvConfigThread->Окончание конфигурирования - послан сброс {0}", row.address));
                                _pf.LabelText = "Выполняется сброс адреса " + ZBUSBase.GetAddressString(sendAddr) + "...";
                                Send(ABONENTS.ABONENT_ADDRESS, sendAddr << 16, COMMANDS.RESET_FULL, null, NOTICES.NO_NOTICES, 0);
                                break;
                            }
                        }
                    }
                    // Blocks until _putdequeemptymre is signalled. This wait also happens when no
                    // device with address 1..30 exists and nothing was sent.
                    _putdequeemptymre.WaitOne();
                    MessageBox.Show(this, "Конфигурирование адаптера через порт COM" + _port.ToString() + " успешно завершено!", "Сообщение", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else
                {
                    // Top-level devices only: address 1..255 and an empty level_id.
                    string filter = "(address < 256) AND (address > 0) AND (LEN(level_id) = 0)";
                    CfgDataSet.devicesRow[] rows = (CfgDataSet.devicesRow[])srvdata.devices.Select(filter);
                    foreach (CfgDataSet.devicesRow row in rows)
                    {
                        lock (lockSrv)
                        {
                            // Each device address is added for listening before its configuration
                            // is written.
                            if (_srv != null)
                                _srv.AddDevice((byte)row.address);
                        }
                        PelreVikMain.AddUserLogEntry(String.Format("SrvConfigThread->Прослушивание адреса {0}", row.address));
                        WriteConfig(row.address, true, false);


                        // When the reserve-line option is checked and the reserve thread is still
                        // alive, the thread waits on _pausemre after resetting it. The reset makes
                        // the wait last until another Set call.
                        if (ResDevCheckBox.Visible && ResDevCheckBox.Checked && AdapterAddress == 0 && rsrv_srvthread.IsAlive)
                        {
                            //Если устройства выбраны для работы с резервной линией
                            //поток для резервного сервера еще не остановили - ждем завершения его работы
                            _pf.LabelText = "Ожидание завершения работы резервного потока ...";
                            _pausemre.Reset();
                            _pausemre.WaitOne();                        
                        }                  
                        _pf.LabelText = "Выполняется сброс адреса " + ZBUSBase.GetAddressString(row.address) + "...";
                        Send(ABONENTS.ABONENT_ADDRESS, row.address << 16, COMMANDS.RESET_FULL, null, NOTICES.NO_NOTICES, 0);
                        // Waits for _putdequeemptymre before the success message. The message is
                        // shown once per device, inside the loop.
                        _putdequeemptymre.WaitOne();
                        MessageBox.Show(this, "Конфигурирование системы через порт COM" + _port.ToString() + " успешно завершено!", "Сообщение", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
            }
            catch (ThreadAbortException e) { }
            catch (Exception e)
            {
                try
                {
                    Console.WriteLine(e.ToString());
                    if (_pf != null)
                    {
                        _pf.LabelText = e.Message;
                        _pf.SetStopEnable(false);
                    }
                    SafeAddEntry(e.Message, 0);
                    PelreVikMain.AddException(e);
                    // The 5-second pause keeps the error text on the progress form before finally
                    // closes it.
                    Thread.Sleep(5000);
                }
                catch (Exception)
                { }
            }
            finally
            {
                try
                {
                    
                    // Both progress forms are closed on every exit path, including abort and
                    // error.
                    SafeCloseProgressForm();// закрываем окно ожидания
                    RsrvSafeCloseProgressForm();// закрываем окно ожидания

                    // Allows a new server thread to be started, then re-enables the write and read
                    // buttons.
                    srvThread_canStart = true;
                    SetEnabledButton((int)TABTAGS.WRITE_BUTTON, true);
                    SetEnabledButton((int)TABTAGS.READ_BUTTON_SETI, true);
                }
                catch (Exception e)
                { }
            }
        }
        /// <summary>
        /// Процедура  чтения журналов, вызываемая из потока.
        /// </summary>
        private void SrvJurnalThread()
        {          
          
            // Declared outside try so finally can close a document left open by an exception.
            HtmlWrite Document = null;
            int Type;
            int Count;
            int longPage;

            try
            {              

                lock (lockSrv)
                {
                    if (_srv != null)
                        _srv.RemoveDevice((byte)0);
                }
                _pf.SetStopEnable(true);
                

                // Same split as configuration: with an adapter, only panels at addresses up to 30
                // are read through it.
                if (AdapterAddress > 0)
                {
                    lock (lockSrv)
                    {
                        if (_srv != null)
                            _srv.AddDevice((byte)AdapterAddress);
                    }
                    // Matches the Zeus panel and the six PH/PHE panel variants by their type
                    // strings.
                    string filter = string.Format("( (address<=30) AND ( (type = '{0}') OR (type = '{1}') OR (type='{2}')"
                                                 + "  OR (type = '{3}') OR (type='{4}')  OR (type = '{5}') OR (type='{6}')))",
                                                 ZBUSBase.GetTypeStringByCode(DEVICES.ZEUS_PANEL),
                                                 ZBUSBase.GetTypeStringByCode(DEVICES.PH_PANEL),
                                                 ZBUSBase.GetTypeStringByCode(DEVICES.PHE_PANEL),
                                                 ZBUSBase.GetTypeStringByCode(DEVICES.PH_C_PANEL),
                                                 ZBUSBase.GetTypeStringByCode(DEVICES.PHE_C_PANEL),
                                                 ZBUSBase.GetTypeStringByCode(DEVICES.PH_E_PANEL),
                                                 ZBUSBase.GetTypeStringByCode(DEVICES.PHE_E_PANEL)
                                                 );
                    CfgDataSet.devicesRow[] rows = (CfgDataSet.devicesRow[])srvdata.devices.Select(filter);
                    foreach (CfgDataSet.devicesRow row in rows)
                    {
                        // Zeus panels get one journal, type 3, with count 9999. All other panels
                        // get two journals, types 1 and 2, with count 1999 each.
                        if (row.type.CompareTo(ZBUSBase.GetTypeStringByCode(DEVICES.ZEUS_PANEL)) == 0)//если Зевс панель
                        {
                            Type = 3;
                            Count = 9999;
                            longPage = 1;
                        }
                        else
                        {
                            longPage = 2;
                            Type = 1;
                            Count = 1999;
                        }
                        for (int i = 1; i <= longPage; i++)
                        {
                            // Each journal gets its own document. When Jurnal_WriteFileBeg yields
                            // null, that journal is skipped but Type still advances.
                            Jurnal_WriteFileBeg(Type, out Document);
                            if (Document != null)
                            {
                                // The first argument says whether to read through the adapter:
                                // true here, false in the direct branch.
                                ReadJurnalConfig(true, Type, Count, row, Document);
                                Document.EndTable();
                                Document.EndDocument();
                                // Cleared after closing so finally does not close the same
                                // document a second time.
                                Document = null;
                            }
                            Type++;
                        }
                    }
                    MessageBox.Show(this, "Чтение журналов через порт COM" + _port.ToString() + " успешно завершено!", "Сообщение", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else
                {
                    // Direct reading covers every top-level device, not only panels. Non-Zeus rows
                    // get journals of types 1 and 2.
                    string filter = "(address < 256) AND (address > 0) AND (LEN(level_id) = 0)";
                    CfgDataSet.devicesRow[] rows = (CfgDataSet.devicesRow[])srvdata.devices.Select(filter);
                    foreach (CfgDataSet.devicesRow row in rows)
                    {
                        lock (lockSrv)
                        {
                            if (_srv != null)
                                _srv.AddDevice((byte)row.address);
                        }                      

                        if (row.type.CompareTo(ZBUSBase.GetTypeStringByCode(DEVICES.ZEUS_PANEL)) == 0)//если Зевс панель
                        {
                            Type = 3;
                            Count = 9999;
                            longPage = 1;
                        }
                        else
                        {
                            longPage = 2;
                            Type = 1;
                            Count = 1999;
                        }
                        for (int i = 1; i <= longPage; i++)
                        {
                            Jurnal_WriteFileBeg(Type, out Document);
                            if (Document != null)
                            {
                                ReadJurnalConfig(false, Type, Count, row, Document);
                                Document.EndTable();
                                Document.EndDocument();
                                Document = null;
                            }
                            Type++;
                        }
                    }
                    MessageBox.Show(this, "Чтение журналов через порт COM" + _port.ToString() + " успешно завершено!", "Сообщение", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            catch (ThreadAbortException e) { }
            catch (Exception e)
            {
                // Unlike the configuration thread, this catch has no inner try, and it does not
                // record the exception with AddException.
                Console.WriteLine(e.ToString());
                if (_pf != null)
                {
                    _pf.LabelText = e.Message;
                    _pf.SetStopEnable(false);
                }
                SafeAddEntry(e.Message, 0);
                Thread.Sleep(5000);                    
            }
            finally
            {
                try
                {
                    // A document still referenced here was interrupted mid-read and is closed
                    // before the buttons are restored.
                    if (Document != null)
                    {
                        Document.EndTable();
                        Document.EndDocument();
                    }
                    SafeCloseProgressForm();// закрываем окно ожидания

                    srvThread_canStart = true;
                    PelreVikMain.AddUserLogEntry("до разблокировки кнопки 1 ((ReadJurnalConfig))");
                    SetEnabledButton((int)TABTAGS.WRITE_BUTTON, true);
                    PelreVikMain.AddUserLogEntry("до разблокировки кнопки 2 ((ReadJurnalConfig))");
                    SetEnabledButton((int)TABTAGS.READ_BUTTON_SETI, true);
                }
                catch (Exception e)
                { }
            }
        }

    }
}
