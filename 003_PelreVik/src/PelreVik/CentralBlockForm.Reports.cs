/*
 * Builds three HTML reports from the configuration data held in _cbdata: a parameter listing per
 * device, an address table and a summary of guarded zones. Each click handler follows the same
 * sequence. It asks NameFile for a target path from a default name, confirms and deletes any
 * existing file, then drives an SpReports.HtmlWrite through StartDocument, StartTable, a header
 * row, data rows, EndTable and EndDocument. Top-level devices come from the devices table in
 * address order. Under a loop-controller device the handlers also list child devices whose address
 * has the parent address as its upper byte, and query loop, relay and group tables for each child.
 * Sub-unit addresses are formed as the device address times 256 plus a small offset and formatted
 * through ZBUS.ZBUSBase helpers.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace PelreVik
{
    public partial class CentralBlockForm : Form
    {
        /// <summary>
        /// Writes the configuration report as one table of four columns: address, device type,
        /// parameter name and parameter value. Each device contributes several rows, and only its
        /// first row carries the address and type, while the following rows leave those cells
        /// blank. Nothing is written if NameFile fails or the user declines to overwrite. If
        /// StartDocument fails, an error box is shown and the method returns before any table is
        /// written.
        /// </summary>
        void conf_device_Click(object sender, EventArgs e)
        {
            String name_doc = "КОНФИГУРАЦИЯ";
            String table_name = " ТАБЛИЦА КОНФИГУРАЦИОННЫХ ПАРАМЕТРОВ СИСТЕМЫ ОХРАННОЙ СИГНАЛИЗАЦИИ \"ЗЕВС\" ";
            // Starts empty and is filled by NameFile through the ref argument.
            String filepatch = "";
            // Scratch strings shared by all devices in the loop; each branch that prints them
            // assigns a fresh value first, so nothing from a previous device leaks into a row.
            String conf_value = "";
            String conf_value_all = "";


            // Offset counter for sub-units of the current device. For AOB loops and relays it is
            // added to the device address times 256 to form the printed address, and each branch
            // that uses it resets it to 1 before counting.
            int attribute = 0;
            String description = "";
            String defaultFileName = "Conf_all.htm";

            // When NameFile returns false, success stays false and every later step is skipped,
            // including the overwrite prompt.
            bool success = NameFile(defaultFileName, ref filepatch);
            // The existing file is deleted only after an explicit Yes, and the log entry is
            // written before the deletion. Any other answer clears success, which cancels the
            // report.
            if (success && System.IO.File.Exists(filepatch))
            {
                DialogResult result = MessageBox.Show("Файл отчета уже существовал, он будет перезаписан. Продолжить ?", "Предупреждение", MessageBoxButtons.YesNo);
                if (result == System.Windows.Forms.DialogResult.Yes)
                {
                    PelreVikMain.AddUserLogEntry(String.Format("Старый файл удален {0}", filepatch));
                    System.IO.File.Delete(filepatch);
                }
                else
                {
                    success = false;
                }

            }

            if (success)
            {
                // Exactly four headings match the four cells that WriteRow4c writes for every data
                // row below.
                string[] col_name = new string[4] { @"Адрес", @"Тип устройства", @"Название параметра", @"Значение параметра" };
                SpReports.HtmlWrite output = new SpReports.HtmlWrite(filepatch);

                // The writer is bound to filepatch, and StartDocument must succeed before any
                // table call. Otherwise the method stops with a message and no further output
                // calls are made.
                if (!output.StartDocument(name_doc))
                {
                    System.Windows.Forms.MessageBox.Show("Ошибка формирования файла");
                    return;
                }
                // The caption, a background colour and a font name go to StartTable; the header
                // row follows immediately, so it is the first row of the table.
                output.StartTable(table_name, @"#C0FFCC", @"Arial");
                output.StartRow();

                for (int i = 0; i < 4; i++)
                {
                    output.WriteCell(col_name[i],HorizontalAlignment.Center,true);
                }
                output.EndRow();
                // Keeps addresses below 65536 sorted ascending. Child devices can pass this filter
                // too, but their types have no case in the outer switch, so they are printed only
                // under their parent controller.
                String expr = "address<65536";
                CfgDataSet.devicesRow[]  rows;
                rows = (CfgDataSet.devicesRow[])_cbdata.devices.Select(expr, @"address");
                //Формируем таблицу для отчета
                int ir = 1;
                foreach (CfgDataSet.devicesRow infDevRow in rows)
                {
                    // A description counts as empty when it has no characters or is exactly one
                    // space, and "-" is printed instead. For example, "" and " " both give "-",
                    // while a string of two spaces is kept as it is.
                    description = (infDevRow.Description.Length > 0 && (infDevRow.Description.Length != 1 || infDevRow.Description[0] != ' ')) ? infDevRow.Description : "-";
                    // Dispatches on the device code decoded from the type string. HOCHIKI_LC and
                    // any code without a case here add no rows.
                    switch (ZBUS.ZBUSBase.GetCodeByTypeString(infDevRow.type))
                    {
                        case ZBUS.DEVICES.HOCHIKI_LC: break;
                        case ZBUS.DEVICES.ZEUS_PANEL: //Зевс-204
                            // Panel parameters come from zeus_cb under the same address. Without
                            // such a row the panel is left out of the report entirely, not even
                            // its address is printed.
                            CfgDataSet.zeus_cbRow zrow_cb = _cbdata.zeus_cb.FindByaddress(infDevRow.address);
                            if (zrow_cb == null) break;
                            // The panel block is eight rows: modification, then description, then
                            // algorithm, delay and duration for relay 1, then the same three for
                            // relay 2. The relay name appears only on each algorithm row.
                            output.WriteRow4c(ZBUS.ZBUSBase.GetAddressString4(infDevRow.address),
                                "ЦБ",
                                ZBUS.StaticFunction.GetParamStringByCode(ZBUS.StaticFunction.Param_cod.COD_MODIFICATION),
                                zrow_cb.modification);
                            output.WriteRow4c("", "", ZBUS.StaticFunction.GetParamStringByCode(ZBUS.StaticFunction.Param_cod.COD_DESCRIPTION),
                            description);
                            
                            attribute = 1;
                            output.WriteRow4c("", "Реле 1",  ZBUS.StaticFunction.GetParamStringByCode(ZBUS.StaticFunction.Param_cod.COD_ALGORITM),
                            zrow_cb.algorithm1);

                            ++attribute;
                            output.WriteRow4c("",
                                "", ZBUS.StaticFunction.GetParamStringByCode(ZBUS.StaticFunction.Param_cod.COD_DELAY),
                                zrow_cb.delay1.ToString());
                            ++attribute;
                            output.WriteRow4c("", "",  ZBUS.StaticFunction.GetParamStringByCode(ZBUS.StaticFunction.Param_cod.COD_DURATION),
                            zrow_cb.duration1.ToString());
                            ++attribute;
                            output.WriteRow4c("", "Реле 2", ZBUS.StaticFunction.GetParamStringByCode(ZBUS.StaticFunction.Param_cod.COD_ALGORITM),
                            zrow_cb.algorithm2);
                            ++attribute;
                            output.WriteRow4c("", "", ZBUS.StaticFunction.GetParamStringByCode(ZBUS.StaticFunction.Param_cod.COD_DELAY),
                            zrow_cb.delay2.ToString());
                            ++attribute;
                            output.WriteRow4c("", "", ZBUS.StaticFunction.GetParamStringByCode(ZBUS.StaticFunction.Param_cod.COD_DURATION),
                            zrow_cb.duration2.ToString());
                            ++attribute;
                            break;
                        case ZBUS.DEVICES.REMOTE_TABLE://ВТ
                            // Filter for the vt_pair rows of this remote table, with the address
                            // inserted as a numeric literal.
                            String expr_vt = "address = " + infDevRow.address.ToString();
                            // Получаем строки данных конфигурации для текущего устройства
                            CfgDataSet.vt_pairRow[] vt_rows = (CfgDataSet.vt_pairRow[])_cbdata.vt_pair.Select(expr_vt);
                            // max_btp is the highest block index, counting whole blocks of 32
                            // pairs. For example, 64 rows give 64/32-1 = 1, meaning blocks 0 and
                            // 1, and 96 rows give 2. Integer division drops a partial block, so 40
                            // rows give 0 and fewer than 32 give -1, in which case the block loop
                            // does not run. With no rows the value stays 0. It is also printed in
                            // the device's first row.
                            int max_btp = 0;
                            bool first = true;
                            if (vt_rows!=null &&vt_rows.Length > 0)
                            {
                                max_btp = (vt_rows.Length/32)-1;
                            }

                            //  заголовок таблицы для текущего устройства
                            output.WriteRow4c(ZBUS.ZBUSBase.GetAddressString4(infDevRow.address),
                                "ВТ",
                                ZBUS.StaticFunction.GetParamStringByCode(ZBUS.StaticFunction.Param_cod.COD_PAR_BTP),
                                max_btp.ToString());
                            
                            //  заголовок таблицы для текущего устройства
                            output.WriteRow4c("", "",
                                ZBUS.StaticFunction.GetParamStringByCode(ZBUS.StaticFunction.Param_cod.COD_DESCRIPTION),
                                infDevRow.Description);
                            //Формируем таблицу для конкретного устройства
                            int i1 = 0;
                            String vt_analog = "";
                            // The outer loop walks block indexes 0..max_btp and the inner loop
                            // walks the 32 positions of a block. i1 is a running index into
                            // vt_rows shared by both loops, and the checks on i1 stop both loops
                            // once every row has been consumed.
                            for (int i = 0; i <= max_btp && vt_rows != null && i1 < vt_rows.Length; i++)
                            {
                                // Reset per block, so that only the first written row of a block
                                // receives the block label.
                                first = true;
                                for (int j = 0; j < 32; j++)
                                {
                                    //Запись в таблицу
                                    CfgDataSet.zones_gRow zrow = null;
                                    // A pair_base above zero is treated as a zone number. zrow
                                    // stays null when zones_g has no zone with that number.
                                    if (vt_rows[i1] != null && vt_rows[i1].pair_base >0)
                                    {

                                        // Looks up the zone by its number to obtain its text for
                                        // the row.
                                        CfgDataSet.zones_gRow zonerow = _cbdata.zones_g.FindBynumber(vt_rows[i1].pair_base);
                                        if (zonerow != null)
                                        {
                                            zrow = zonerow;
                                        }
                                    }
                                    if (vt_rows[i1] != null)
                                    {
                                        // A pair with pair_base of zero or less writes no row but
                                        // still advances i1, so the position number j+1 of later
                                        // rows keeps counting it.
                                        if (vt_rows[i1].pair_base > 0)//не quad_on
                                        {
                                            if (zrow != null)
                                            {
                                                // Block 0 never gets a label. In later blocks the
                                                // first row with an existing zone gets "BTP i" and
                                                // the rows after it get an empty label. For example,
                                                // in block 1 the first found zone prints "BTP 1".
                                                if (i != 0 && first != false)
                                                {
                                                    vt_analog = String.Format("BTP {0}", i);
                                                    first = false;
                                                }
                                                else
                                                {
                                                    vt_analog = "";
                                                }
                                                output.WriteRow4c("", vt_analog,
                                                    String.Format("СДИ {0}",
                                                    j + 1), String.Format("Зона {0}:{1}",
                                                    vt_rows[i1].pair_base, zrow.text));
                                            }
                                            else
                                            {
                                                // The row for a missing zone reuses whatever label
                                                // vt_analog currently holds and leaves first
                                                // unchanged, so a later found zone in the same block
                                                // can still take the block label.
                                                output.WriteRow4c("", vt_analog, 
                                                    String.Format("СДИ {0}",
                                                    j + 1), String.Format("Зона {0}:{1}",
                                                    vt_rows[i1].pair_base, "Не существует"));
                                            }
                                        }
                                    }
                                    // i1 advances at every position, written or not, so after this
                                    // step it equals i*32+j+1.
                                    ++i1;// следующий ряд

                                    // Leaving the inner loop here keeps vt_rows[i1] from being
                                    // read past the end. The matching check after the inner loop
                                    // then ends the outer loop as well.
                                    if (i1 == vt_rows.Length)
                                    {
                                        break;
                                    }
                                }
                                if (i1 == vt_rows.Length)
                                {
                                    break;
                                }

                            }
                            break;
                        // A loop-controller contributes its own parameters and then a nested
                        // listing of its child devices.
                        case ZBUS.DEVICES.ZEUS_LC:// КЛО
                            // Controller parameters come from zeus_klo. Without a row, the else
                            // branch prints the type string in place of the modification and adds
                            // only the description.
                            CfgDataSet.zeus_kloRow zrow_klo = _cbdata.zeus_klo.FindByaddress(infDevRow.address);
                            if (zrow_klo != null)
                            {
                                output.WriteRow4c(ZBUS.ZBUSBase.GetAddressString4(infDevRow.address),
                                    infDevRow.type,
                                   ZBUS.StaticFunction.GetParamStringByCode(ZBUS.StaticFunction.Param_cod.COD_MODIFICATION),
                                   zrow_klo.modification);
                                attribute = 1;
                                output.WriteRow4c("", "", ZBUS.StaticFunction.GetParamStringByCode(ZBUS.StaticFunction.Param_cod.COD_DESCRIPTION),
                                    description);
                               ++attribute;
                               // Ranges are printed as "start-final"; for example, zone_start 1
                               // and zone_final 64 give "1-64". The group range is built the same
                               // way.
                               output.WriteRow4c("", "", ZBUS.StaticFunction.GetParamStringByCode(ZBUS.StaticFunction.Param_cod.COD_ZONE_START),
                                    string.Format("{0}-{1}", zrow_klo.zone_start, zrow_klo.zone_final));
                               ++attribute;
                               output.WriteRow4c("", "", ZBUS.StaticFunction.GetParamStringByCode(ZBUS.StaticFunction.Param_cod.COD_GROUP_START),
                                    String.Format("{0}-{1}", zrow_klo.group_start, zrow_klo.group_final));
                               ++attribute;

                               // These two rows carry the answer_timeout and check_per_day values
                               // of the controller.
                               output.WriteRow4c("", "", ZBUS.StaticFunction.GetParamStringByCode(ZBUS.StaticFunction.Param_cod.COD_GROUP_FINAL),
                                    zrow_klo.answer_timeout.ToString());
                               ++attribute;
                               output.WriteRow4c("", "", ZBUS.StaticFunction.GetParamStringByCode(ZBUS.StaticFunction.Param_cod.COD_ZONE_FINAL),
                                    zrow_klo.check_per_day.ToString());
                               ++attribute;

                           }
                            else //БД не содержит информации -> выбрана программная конфигурация
                           {
                               output.WriteRow4c(ZBUS.ZBUSBase.GetAddressString4(infDevRow.address),
                                  infDevRow.type,
                                    ZBUS.StaticFunction.GetParamStringByCode(ZBUS.StaticFunction.Param_cod.COD_MODIFICATION),
                                   infDevRow.type);
                                
                               output.WriteRow4c("", "", ZBUS.StaticFunction.GetParamStringByCode(ZBUS.StaticFunction.Param_cod.COD_DESCRIPTION),
                                    description);
                                
                           }

                            //ДОЧЕРНИЕ УСТРОЙСТВА
                           String expr_klo = String.Format("(address > {0} ) AND (address < {1})",
                                infDevRow.address * 256, 256 * (infDevRow.address + 1));
                           // Children are devices with addresses strictly between address*256 and
                           // (address+1)*256, sorted by address. For a controller at address 3
                           // that is 769 to 1023; 768 itself is excluded.
                           CfgDataSet.devicesRow[] drow;
                           drow = (CfgDataSet.devicesRow[])_cbdata.devices.Select(expr_klo, @"address");
                            //Формируем таблицу для отчета
                           foreach (CfgDataSet.devicesRow dev_son in drow)
                           {
                                //Имя
                               
                               description = (dev_son.Description.Length > 0 && (dev_son.Description.Length != 1 || dev_son.Description[0] != ' ')) ? dev_son.Description : "-";

                               // Each child is dispatched by its own type code. Child types
                               // without a case here write nothing.
                               switch (ZBUS.ZBUSBase.GetCodeByTypeString(dev_son.type))
                               {
                                   // The AOB block lists the board's description, then each of its
                                   // loops with eight parameter rows, then an optional BVI row.
                                   case ZBUS.DEVICES.ZEUS_AOB:
                                        CfgDataSet.zeus_aobRow zaooRow = _cbdata.zeus_aob.FindByaddress(dev_son.address);
                                       // The AOB description row is written before the null check.
                                       // An AOB missing from zeus_aob therefore still shows its
                                       // address and description.
                                       output.WriteRow4c(ZBUS.ZBUSBase.GetAddressString4(dev_son.address), "АОБ",
                                           ZBUS.StaticFunction.GetParamStringByCode(ZBUS.StaticFunction.Param_cod.COD_DESCRIPTION),
                                           description);
                                       
                                       // continue applies to the foreach over children, so a
                                       // missing zeus_aob row skips that AOB's loops and BVI row
                                       // and moves to the next child.
                                       if (zaooRow == null) continue;
                                       attribute = 1;
                                       String expr_shs = "aob_address=" + dev_son.address.ToString();
                                       CfgDataSet.zeus_loopRow[] srows;
                                       srows = (CfgDataSet.zeus_loopRow[])_cbdata.zeus_loop.Select(expr_shs);
                                       // Each loop is printed at dev_son.address*256+attribute,
                                       // with attribute starting at 1. Loop addresses therefore
                                       // follow the order Select returns rather than loop_number.
                                       // For an AOB at 773, the first loop passes 773*256+1 =
                                       // 197889 to GetAddressString4.
                                       foreach (CfgDataSet.zeus_loopRow loopRow in srows)
                                       {
                                           output.WriteRow4c(ZBUS.ZBUSBase.GetAddressString4(dev_son.address * 256+(uint)attribute), String.Format("ШС"),
                                               ZBUS.StaticFunction.GetParamStringByCode(ZBUS.StaticFunction.Param_cod.COD_TYPE_SH),
                                               loopRow.type);
                                           // Scheme 1 is described as with an end resistor and any
                                           // other value as controlled. Both texts are prefixed by
                                           // the scheme number.
                                           output.WriteRow4c(" ", " ",
                                               ZBUS.StaticFunction.GetParamStringByCode(ZBUS.StaticFunction.Param_cod.COD_SCHEME),
                                               loopRow.scheme == 1 ?  String.Format("{0}-c оконечным резистром", loopRow.scheme):
                                               String.Format("{0}-контролируемый", loopRow.scheme));
                                            // The three flag rows print "Да" when set and "-"
                                            // otherwise.
                                            output.WriteRow4c(" ", " ",
                                               ZBUS.StaticFunction.GetParamStringByCode(ZBUS.StaticFunction.Param_cod.COD_DOUBLE_VIOLATION),
                                               loopRow.double_violation ? "Да" : "-");

                                           output.WriteRow4c(" ", " ",
                                               ZBUS.StaticFunction.GetParamStringByCode(ZBUS.StaticFunction.Param_cod.COD_AUTO_RESET),
                                               loopRow.auto_reset ? "Да" : "-");
                                           output.WriteRow4c(" ", " ",
                                               ZBUS.StaticFunction.GetParamStringByCode(ZBUS.StaticFunction.Param_cod.COD_NO_OFF),
                                               loopRow.no_off ? "Да" : "-");
                                           // A delay of 0 prints "-" instead of the number.
                                           output.WriteRow4c(" ", " ",
                                               ZBUS.StaticFunction.GetParamStringByCode(ZBUS.StaticFunction.Param_cod.COD_DELAY),
                                               loopRow.delay!=0? String.Format("{0}", loopRow.delay): "-");
                                           output.WriteRow4c(" ", " ",
                                               ZBUS.StaticFunction.GetParamStringByCode(ZBUS.StaticFunction.Param_cod.COD_TEXT),
                                               loopRow.text);
                                           output.WriteRow4c(" ", " ",
                                               ZBUS.StaticFunction.GetParamStringByCode(ZBUS.StaticFunction.Param_cod.COD_ZONE),
                                               loopRow.zone.ToString());
                                           ++attribute;
                                       }
                                                // The default "-" is never printed. The BVI row
                                                // appears only when has_bvi is set, and in that case
                                                // the value becomes "Есть".
                                                conf_value = "-";
                                       // This extra increment skips one offset after the last
                                       // loop. With 8 loops, attribute is 9 after the foreach and
                                       // becomes 10 here, so BVI prints at offset 10, the same
                                       // offset the address table uses.
                                       ++attribute;
                                       if (zaooRow.has_bvi)
                                       {
                                           conf_value = "Есть";
                                           output.WriteRow4c(ZBUS.ZBUSBase.GetAddressString4(dev_son.address * 256 + (uint)attribute), String.Format("БВИ"),
                                               "-",
                                               conf_value);
                                       }
                                        ++attribute;
                                       
                                       break;
                                   // Both relay-board sizes share this branch. Board data come
                                   // from zeus_arb and the relays from zeus_relays under the same
                                   // address.
                                   case ZBUS.DEVICES.ZEUS_RELAY_BOARD_8:
                                   case ZBUS.DEVICES.ZEUS_RELAY_BOARD_4:
                                       CfgDataSet.zeus_arbRow zarbRow = _cbdata.zeus_arb.FindByaddress(dev_son.address);
                                       if (zarbRow != null)
                                       {
                                           String expr_rele = "address=" + dev_son.address.ToString();
                                           CfgDataSet.zeus_relaysRow[] zrele;
                                           zrele = (CfgDataSet.zeus_relaysRow[])_cbdata.zeus_relays.Select(expr_rele);

                                           output.WriteRow4c(ZBUS.ZBUSBase.GetAddressString4(dev_son.address),
                                               "АРБ",
                                               ZBUS.StaticFunction.GetParamStringByCode(ZBUS.StaticFunction.Param_cod.COD_MODIFICATION),
                                               zarbRow.modification);
                                           attribute = 1;
                                           // The description row follows the modification row, and
                                           // relay offsets then start at 1.
                                           output.WriteRow4c("", "",ZBUS.StaticFunction.GetParamStringByCode(ZBUS.StaticFunction.Param_cod.COD_DESCRIPTION), description);

                                           foreach (CfgDataSet.zeus_relaysRow rele in zrele)
                                           {
                                               // A relay whose algorithm string equals the string
                                               // for NO_USE writes nothing. attribute still
                                               // advances at the bottom of the loop, so a relay's
                                               // offset is its position in zrele.
                                               if (rele.algorithm != ZBUS.ZBUSBase.GetAlgorithmStringByCode(ZBUS.ZEUS_RELAY_ALGORITHMS.NO_USE))
                                               {
                                                   conf_value = "";
                                                   // The relay's loop bindings are selected by board
                                                   // address and relay number. Each binding becomes
                                                   // aob_address*256+loop_number formatted by
                                                   // GetAddressString, and the results are joined with
                                                   // ", " and no separator before the first.
                                                   String expr_arb_loops = String.Format("arb_address={0} AND relay_number={1}",
                                                       rele.address, rele.number);
                                                   int j = 0;
                                                   CfgDataSet.arb_loopsRow[] zarb_loops;
                                                   zarb_loops =
                                                       (CfgDataSet.arb_loopsRow[])_cbdata.arb_loops.Select(expr_arb_loops);

                                                   foreach (CfgDataSet.arb_loopsRow arb_loop in zarb_loops)
                                                   {
                                                       if (j == 0)
                                                       {
                                                           // j is set only by the first binding and decides
                                                           // whether a separator is needed. For bindings (773,
                                                           // 1) and (773, 2), the values 197889 and 197890 are
                                                           // formatted and joined.
                                                           conf_value += String.Format("{0}", ZBUS.ZBUSBase.GetAddressString(arb_loop.aob_address * 256 + arb_loop.loop_number));
                                                           j++;
                                                       }
                                                       else
                                                           conf_value += String.Format(", {0}", ZBUS.ZBUSBase.GetAddressString(arb_loop.aob_address * 256 + arb_loop.loop_number));
                                                   }
                                                   // The relay block is five rows. The algorithm row
                                                   // carries the offset address, followed by manual
                                                   // control "Да"/"Нет", delay, duration and the joined
                                                   // loop list, which is empty when the relay has no
                                                   // bindings.
                                                   output.WriteRow4c(ZBUS.ZBUSBase.GetAddressString4(dev_son.address * 256 + (uint)attribute), String.Format("Реле", attribute),
                                                        ZBUS.StaticFunction.GetParamStringByCode(ZBUS.StaticFunction.Param_cod.COD_ALGORITM), 
                                                       rele.algorithm); 
                                                   output.WriteRow4c("", "",
                                                       ZBUS.StaticFunction.GetParamStringByCode(ZBUS.StaticFunction.Param_cod.COD_MANUAL_CONTROL),
                                                       rele.manual_control? "Да": "Нет");
                                                   output.WriteRow4c(" ", " ",
                                                       ZBUS.StaticFunction.GetParamStringByCode(ZBUS.StaticFunction.Param_cod.COD_DELAY),
                                                       rele.delay.ToString());
                                                   output.WriteRow4c(" ", " ",
                                                       ZBUS.StaticFunction.GetParamStringByCode(ZBUS.StaticFunction.Param_cod.COD_DURATION),
                                                       rele.duration.ToString());
                                                  
                                                   output.WriteRow4c(" ", " ",
                                                       ZBUS.StaticFunction.GetParamStringByCode(ZBUS.StaticFunction.Param_cod.COD_SH_ALL),
                                                       conf_value);
                                                   
                                               }
                                               ++attribute;
                                           }
                                       }
                                       else
                                       {
                                           // Without a zeus_arb row only one row is written, with
                                           // the type string as the modification.
                                           output.WriteRow4c(ZBUS.ZBUSBase.GetAddressString4(dev_son.address),
                                              "АРБ", 
                                               ZBUS.StaticFunction.GetParamStringByCode(ZBUS.StaticFunction.Param_cod.COD_MODIFICATION),
                                               dev_son.type);
                                       }
                                       break;
                                   case ZBUS.DEVICES.ZEUS_LOCAL_PANEL:
                                       // Local panel settings come from zeus_alpu, and its groups
                                       // come from alpu_groups by alpu_address.
                                       CfgDataSet.zeus_alpuRow zlpuRow = _cbdata.zeus_alpu.FindByaddress(dev_son.address);
                                       if (zlpuRow != null)
                                       {
                                           int zl = 0;
                                           // Cleared for this panel so that the group list starts
                                           // fresh.
                                           conf_value_all = "";
                                           //второй запрос
                                           String expr_lpu = "alpu_address=" + dev_son.address.ToString();
                                           CfgDataSet.alpu_groupsRow[] zGrooups;
                                           zGrooups = (CfgDataSet.alpu_groupsRow[])_cbdata.alpu_groups.Select(expr_lpu);
                                           // The sound-off row is the panel's first row and
                                           // carries its address.
                                           output.WriteRow4c(ZBUS.ZBUSBase.GetAddressString4(dev_son.address),
                                           "АЛПУ",ZBUS.StaticFunction.GetParamStringByCode(ZBUS.StaticFunction.Param_cod.COD_SOUND_OFF),
                                           zlpuRow.sound_off? "Да": "-");
                                           // The groups row is written only when at least one
                                           // group exists. The list starts with a space; for
                                           // example, groups 2 and 5 give " 2, 5".
                                           if (zGrooups != null && zGrooups.Length>0)
                                           {
                                               for (int j2 = 0; j2 < zGrooups.Length; j2++)
                                               {
                                                   if (zl == 0)
                                                       conf_value_all = String.Format(" {0}", zGrooups[j2].group);
                                                   else
                                                       conf_value_all += String.Format(", {0}", zGrooups[j2].group);
                                                   zl++;
                                               }
                                               output.WriteRow4c("", "", ZBUS.StaticFunction.GetParamStringByCode(ZBUS.StaticFunction.Param_cod.COD_GROUP_ALL),
                                           conf_value_all);
                                           }
                                       }
                                       else
                                       {
                                           // Without a zeus_alpu row, the sound-off row is written
                                           // with an empty value and no groups row follows.
                                           output.WriteRow4c(ZBUS.ZBUSBase.GetAddressString4(dev_son.address),
                                "АЛПУ", ZBUS.StaticFunction.GetParamStringByCode(ZBUS.StaticFunction.Param_cod.COD_SOUND_OFF),
                                "");
                                       }

                                       break;
                               }
                           }
                            

                            break;
                    }
                    ir++;
                }//закончили формирование таблицы

                // Closing calls run after the last device. They are reached only on the path where
                // StartDocument succeeded.
                output.EndTable();
                output.EndDocument();
            }
        }


        /// <summary>
        /// Формирование выходного файла формата html с таблицей адресов
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void tab_adres_Click(object sender, EventArgs e)
        {
            String name_doc = " ТАБЛИЦА АДРЕСОВ ";
            String table_name = " ТАБЛИЦА АДРЕСОВ  <br /> СИСТЕМА ОХРАННОЙ СИГНАЛИЗАЦИИ  «ЗЕВС»";
            String defaultbuffer = "Adr_all.htm";

            string file_patch = "";

            // Uses the same naming and overwrite confirmation as the configuration report, with
            // default name Adr_all.htm. Declining or a failed NameFile writes nothing.
            bool success = NameFile(defaultbuffer, ref file_patch);
            if (success && System.IO.File.Exists(file_patch))
            {
                DialogResult result = MessageBox.Show("Файл отчета уже существовал, он будет перезаписан. Продолжить ?", "Предупреждение", MessageBoxButtons.YesNo);
                if (result == System.Windows.Forms.DialogResult.Yes)
                {
                    PelreVikMain.AddUserLogEntry(String.Format("Старый файл удален {0}", file_patch));
                    System.IO.File.Delete(file_patch);
                }
                else
                {
                    success = false;
                }
            }
            if (success)
            {
                // Seven headings are defined. The header row below writes the first four with the
                // extra 1,1 arguments and then headings 4 and 5, giving six header cells that line
                // up with the six values of WriteRow6.
                string[] col_name = new string[7] { @"Адрес", @"Тип устройства", @"Наименование", "Местоположение\n\r(охраняемый объект)", @"Зоны", @"Группы", @"Привязки <br />(управление/контроль)"};
                SpReports.HtmlWrite output = new SpReports.HtmlWrite(file_patch);

                if (!output.StartDocument(name_doc))
                {
                    System.Windows.Forms.MessageBox.Show("Ошибка формирования файла");
                    return;
                }
                // Unlike the configuration report, StartTable is called here without a font
                // argument.
                output.StartTable(table_name, @"#C0FFCC");
                output.StartRow();

                for (int i = 0; i < 4; i++)
                {
                    output.WriteCell(col_name[i], HorizontalAlignment.Center, true, 1,1);
                }
                output.WriteCell(col_name[4], HorizontalAlignment.Center, true);
                output.WriteCell(col_name[5], HorizontalAlignment.Center, true);
                output.EndRow();
                // Top-level devices are selected as in the configuration report: addresses below
                // 65536, sorted ascending.
                String expr = "address<65536";
                String expr2 = "";
                String sort = "address";
                // Column scratch values. group is reset before each use that depends on it, and
                // zone is assigned only in the loop-controller branch right before it is printed.
                String zone = "";
                String group = "";
                String txt_path = "-";

                CfgDataSet.devicesRow[] rows;
                rows = (CfgDataSet.devicesRow[])_cbdata.devices.Select(expr, sort);
                //Формируем таблицу для отчета
                int ir = 1;
                foreach (CfgDataSet.devicesRow infDevRow in rows)
                {
                    // Applies the same empty-description rule in another form. One non-space
                    // character or any longer string is kept, while "" and " " become "-".
                    txt_path = (infDevRow.Description.Length > 1 || (infDevRow.Description.Length == 1 && infDevRow.Description[0] != ' ')) ? infDevRow.Description : "-";
                    switch (ZBUS.ZBUSBase.GetCodeByTypeString(infDevRow.type))
                    {
                        case ZBUS.DEVICES.HOCHIKI_LC: break;
                        case ZBUS.DEVICES.ZEUS_PANEL: //Зевс-204
                            CfgDataSet.zeus_cbRow zrow_cb = _cbdata.zeus_cb.FindByaddress(infDevRow.address);
                            if (zrow_cb != null)
                            {
                                // Panel row: short type label, modification (empty when blank),
                                // description, and "-" in the zone and group columns. Without a
                                // zeus_cb row the type string takes the modification's place.
                                output.WriteRow6(ZBUS.ZBUSBase.GetAddressString4(infDevRow.address),
                                    ZBUS.ZBUSBase.GetSmallStringByTypeString(infDevRow.type),
                                  (zrow_cb.modification.Length>0)? zrow_cb.modification: "",
                                txt_path, 
                                "-", "-");
                            }else
                            {
                                output.WriteRow6(ZBUS.ZBUSBase.GetAddressString4(infDevRow.address),
                                    ZBUS.ZBUSBase.GetSmallStringByTypeString(infDevRow.type),
                                    infDevRow.type,
                                    txt_path,
                                    "-", "-");
                            }
                            break;
                        case ZBUS.DEVICES.REMOTE_TABLE://ВТ
                            // Remote tables always get the fixed model text, with no table lookup.
                            output.WriteRow6(ZBUS.ZBUSBase.GetAddressString4(infDevRow.address),
                                ZBUS.ZBUSBase.GetSmallStringByTypeString(infDevRow.type),
                                "Зевс-Т",
                                    txt_path,
                                    "-", "-");
                            break;
                        case ZBUS.DEVICES.ZEUS_LC:// КЛО
                            CfgDataSet.zeus_kloRow zrow_klo = _cbdata.zeus_klo.FindByaddress(infDevRow.address);
                            if (zrow_klo != null)
                            {
                                
                                // Zone and group ranges in "start-final" form fill the last two
                                // columns. Without a zeus_klo row those columns are left empty
                                // rather than "-".
                                zone = String.Format("{0}-{1}", zrow_klo.zone_start, zrow_klo.zone_final);
                                group = String.Format("{0}-{1}", zrow_klo.group_start, zrow_klo.group_final);
                                output.WriteRow6(ZBUS.ZBUSBase.GetAddressString4(infDevRow.address),
                                    ZBUS.ZBUSBase.GetSmallStringByTypeString(infDevRow.type),
                                   zrow_klo.modification,
                                    txt_path,
                                    zone, group);

                            }
                            else
                            {
                                output.WriteRow6(ZBUS.ZBUSBase.GetAddressString4(infDevRow.address),
                                    ZBUS.ZBUSBase.GetSmallStringByTypeString(infDevRow.type),
                                    infDevRow.type,
                                    txt_path,
                                    "", "");
                            }

                            //ДОЧЕРНИЕ УСТРОЙСТВА
                            String expr_son = String.Format("(address > {0} ) AND (address < {1})",
                                 infDevRow.address * 256, 256 * (infDevRow.address + 1));

                            CfgDataSet.devicesRow[] srows;
                            // Children are selected by the same strict range as in the
                            // configuration report: above address*256 and below (address+1)*256,
                            // sorted by address.
                            srows = (CfgDataSet.devicesRow[])_cbdata.devices.Select(expr_son, @"address");
                            //Формируем таблицу для отчета
                            foreach (CfgDataSet.devicesRow dev_son in srows)
                            {
                                // получаем имя
                                txt_path = (dev_son.Description.Length > 1 || (dev_son.Description.Length == 1 && dev_son.Description[0] != ' ')) ? dev_son.Description : "-";
                                // Child types without a case here add no row.
                                switch (ZBUS.ZBUSBase.GetCodeByTypeString(dev_son.type))
                                {
                                    case ZBUS.DEVICES.ZEUS_AOB:
                                                String expr_shs = "";
                                                CfgDataSet.zeus_aobRow zrow_aob = _cbdata.zeus_aob.FindByaddress(dev_son.address);
                                                group = "-";
                                                
                                                // With a zeus_aob row, the AOB gets a fixed model
                                                // label and then one row per used loop. Without one,
                                                // only a single row with the type string is written.
                                                if (zrow_aob != null)
                                                {
                                                    expr_shs = "aob_address=" + dev_son.address.ToString();
                                                    output.WriteRow6(ZBUS.ZBUSBase.GetAddressString4(dev_son.address),
                                                               ZBUS.ZBUSBase.GetSmallStringByTypeString(dev_son.type),
                                                              "Зевс-АОБ(И)",
                                                    txt_path, "-","-");
                                                    CfgDataSet.zeus_loopRow[] shrows;
                                                    shrows = (CfgDataSet.zeus_loopRow[])_cbdata.zeus_loop.Select(expr_shs);
                                                    foreach (CfgDataSet.zeus_loopRow loopRow in shrows)
                                                    {
                                                        // Loops whose type decodes to ZEUSLOOP_NOT_USED are
                                                        // omitted. Unlike the configuration report, loop
                                                        // addresses here use loop_number, so loop 3 of AOB
                                                        // 773 is 773*256+3.
                                                        if (ZBUS.ZBUSBase.GetZeusLoopTypeCodeByString(loopRow.type)
                                                                != ZBUS.ZEUS_LOOP_TYPE.ZEUSLOOP_NOT_USED)
                                                        {
                                                            //третий запрос
                                                            expr2 = "zone=" + loopRow.zone.ToString();
                                                            // Reset for each loop so that groups of the previous
                                                            // loop do not carry over. The groups containing the
                                                            // loop's zone are read from group_zones_g and joined
                                                            // as " a, b".
                                                            group = "-";
                                                            CfgDataSet.group_zones_gRow[] gr_zones;
                                                            gr_zones =
                                                                (CfgDataSet.group_zones_gRow[])_cbdata.group_zones_g.Select(expr2);
                                                            if (gr_zones != null && gr_zones.Length > 0)
                                                            {
                                                                for (int z = 0; z < gr_zones.Length; z++)
                                                                {
                                                                    if (z == 0)
                                                                        group = String.Format(" {0}", gr_zones[z].group);
                                                                    else
                                                                        group += String.Format(", {0}", gr_zones[z].group);
                                                                }
                                                            }
                                                            ir++;
                                                            // In the loop row, the name column holds the loop
                                                            // text and location is "-", followed by the zone
                                                            // number and the group list.
                                                            output.WriteRow6(ZBUS.ZBUSBase.GetAddressString4(dev_son.address * 256 + loopRow.loop_number), "ШС",
                                                                loopRow.text, "-", loopRow.zone.ToString(), group);
                                                        }
                                                    }
                                                    if (zrow_aob.has_bvi)
                                                    {
                                                        ir++;
                                                        // BVI is always printed at offset 10 of the AOB
                                                        // address when has_bvi is set.
                                                        output.WriteRow6(ZBUS.ZBUSBase.GetAddressString4(dev_son.address * 256 + 10), String.Format("БВИ"),
                                                            "Зевс-БВИ",
                                        "-", "-", "-");
                                                    }
                                                }
                                                else
                                                {
                                                    output.WriteRow6(ZBUS.ZBUSBase.GetAddressString4(dev_son.address),
                                                               ZBUS.ZBUSBase.GetSmallStringByTypeString(dev_son.type),
                                                              dev_son.type,
                                                    txt_path, "-", "-");
                                                }
                                        break;
                                        case ZBUS.DEVICES.ZEUS_RELAY_BOARD_8:
                                    case ZBUS.DEVICES.ZEUS_RELAY_BOARD_4:
                                                CfgDataSet.zeus_arbRow zrow_arb = _cbdata.zeus_arb.FindByaddress(dev_son.address);
                                                if (zrow_arb != null)
                                                {
                                                    String expr_rele = "address=" + dev_son.address.ToString();
                                                    output.WriteRow6(ZBUS.ZBUSBase.GetAddressString4(dev_son.address),
                                                               ZBUS.ZBUSBase.GetSmallStringByTypeString(dev_son.type),
                                                              zrow_arb.modification,
                                                              txt_path, "-", "-");
                                                    CfgDataSet.zeus_relaysRow[] zrele;
                                                    zrele = (CfgDataSet.zeus_relaysRow[])_cbdata.zeus_relays.Select(expr_rele);

                                                   
                                                    foreach (CfgDataSet.zeus_relaysRow rele in zrele)
                                                    {
                                                        // Relays in use are printed at board address*256
                                                        // plus the relay number, with "-" in every other
                                                        // column. NO_USE relays are skipped.
                                                        if (rele.algorithm != ZBUS.ZBUSBase.GetAlgorithmStringByCode(ZBUS.ZEUS_RELAY_ALGORITHMS.NO_USE))
                                                        {
                                                            ir++;
                                                            output.WriteRow6(ZBUS.ZBUSBase.GetAddressString4(dev_son.address * 256 + (uint)rele.number), "РЕЛЕ",
                                                                 "-", "-","-","-");
                                                        }
                                                    }
                                                }
                                                else
                                                {
                                                    // Without a zeus_arb row, a single row with the type
                                                    // string is written.
                                                    output.WriteRow6(ZBUS.ZBUSBase.GetAddressString4(dev_son.address),
                                                               ZBUS.ZBUSBase.GetSmallStringByTypeString(dev_son.type),
                                                              dev_son.type,
                                                              txt_path, "-", "-");
                                                }

                                            break;
                                        case ZBUS.DEVICES.ZEUS_LOCAL_PANEL:
                                                // The local panel row does not consult zeus_alpu.
                                                // Groups are read from alpu_groups, and the name
                                                // column shows the type string. With no groups, the
                                                // last column shows "-".
                                                String expr_lpu = "alpu_address=" + dev_son.address.ToString();
                                                group = "-";
                                                CfgDataSet.alpu_groupsRow[] zGrooups;
                                                zGrooups = (CfgDataSet.alpu_groupsRow[])_cbdata.alpu_groups.Select(expr_lpu);
                                                if (zGrooups != null && zGrooups.Length > 0)
                                                {
                                                    for (int j2 = 0; j2 < zGrooups.Length; j2++)
                                                    {
                                                        if (j2 == 0)
                                                            group = String.Format(" {0}", zGrooups[j2].group);
                                                        else
                                                            group += String.Format(", {0}", zGrooups[j2].group);
                                                    }
                                                }
                                                output.WriteRow6(ZBUS.ZBUSBase.GetAddressString4(dev_son.address),
                                                               ZBUS.ZBUSBase.GetSmallStringByTypeString(dev_son.type),
                                                              dev_son.type,
                                                              txt_path,"-", group);
                                                break;
                                }
                            }
                            break;
                    }
                    
                }//закончили формирование таблицы

                // Closing calls for the address table, reached only after StartDocument succeeded.
                output.EndTable();
                output.EndDocument();
            }
        }

        /// <summary>
        /// Формирование сводной таблицы по охраняемым зонам. Выходной файл формата html
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void tab_zon_Click(object sender, EventArgs e)
        {
            String name_doc = " ТАБЛИЦА ЗОН ";
            String table_name = " СВОДНАЯ ТАБЛИЦА ОХРАНЯЕМЫХ ЗОН  <br /> СИСТЕМА  ОХРАННОЙ СИГНАЛИЗАЦИИ «ЗЕВС»";
            string defaultfilename = "Zon_all.htm";

            string file_patch = "";


            // Uses the same naming and overwrite confirmation sequence, with default name
            // Zon_all.htm.
            bool success = NameFile(defaultfilename, ref file_patch);
            if (success && System.IO.File.Exists(file_patch))
            {
                DialogResult result = MessageBox.Show("Файл отчета уже существовал, он будет перезаписан. Продолжить ?", "Предупреждение", MessageBoxButtons.YesNo);
                if (result == System.Windows.Forms.DialogResult.Yes)
                {
                    PelreVikMain.AddUserLogEntry(String.Format("Старый файл удален {0}", file_patch));
                    System.IO.File.Delete(file_patch);
                }
                else
                {
                    success = false;
                }

            }
            if (success)
            {
                // Five columns match the five values passed to WriteRow5z for each zone.
                string[] col_name = new string[5] { @"Номер зоны", @"Наименование зоны", @"Тип зоны", @"Совместность", @"Адреса ШС зоны" };
                SpReports.HtmlWrite output = new SpReports.HtmlWrite(file_patch);

                if (!output.StartDocument(name_doc))
                {
                    System.Windows.Forms.MessageBox.Show("Ошибка формирования файла");
                    return;
                }
                output.StartTable(table_name, @"#C0FFCC");
                output.StartRow();

                for (int i = 0; i < 5; i++)
                {
                    output.WriteCell(col_name[i], HorizontalAlignment.Center, true);
                }
                output.EndRow();

                string expr = "";
                String expr2 = "";

                string expr3 = "";
                string sort = "address";
                string sort_zone = "number";
                string sort3 = "aob_address, loop_number";
                string text = "";
                CfgDataSet.zeus_kloRow[] rows;
                // The empty filter selects every zeus_klo row, sorted by address. Each controller
                // contributes one caption cell followed by one row per zone.
                rows = (CfgDataSet.zeus_kloRow[])_cbdata.zeus_klo.Select(expr, sort);

                foreach (CfgDataSet.zeus_kloRow klo in rows)
                {

                    // The caption is "КЛО" plus the formatted controller address. It is written
                    // with WriteCell and the extra 1, 5 arguments, not with a row helper.
                    text = String.Format("КЛО {0}", ZBUS.ZBUSBase.GetAddressString(klo.address));

                    output.WriteCell(text, HorizontalAlignment.Left, true, 1, 5);

                    expr2 = "klo_address=" + klo.address.ToString();
                    CfgDataSet.zones_gRow[] rows_zone;
                    // The controller's zones are selected by klo_address and ordered by zone
                    // number.
                    rows_zone = (CfgDataSet.zones_gRow[])_cbdata.zones_g.Select(expr2, sort_zone);

                    foreach (CfgDataSet.zones_gRow zoneses in rows_zone)
                    {
                        text = "";

                        // A zone's loops are those with aob_address strictly between klo*256 and
                        // (klo+1)*256 and zone equal to the zone number, sorted by AOB and then
                        // loop number. Because of the strict bounds, the low byte of every
                        // selected aob_address lies in 1..255.
                        expr3 = String.Format("aob_address >{0} AND aob_address<{1} AND zone={2}",
                            zoneses.klo_address * 256, (zoneses.klo_address + 1) * 256, zoneses.number);
                        CfgDataSet.zeus_loopRow[] shs;
                        shs = (CfgDataSet.zeus_loopRow[])_cbdata.zeus_loop.Select(expr3, sort3);
                        int jj = 0;
                        // Holds the low byte of the AOB currently being listed. It starts at 0,
                        // which no selected loop can have, so the first loop always takes the else
                        // branch and no break is added.
                        ulong aob_address=0;

                        foreach (CfgDataSet.zeus_loopRow loopRow in shs)
                        {
                            // Within one AOB, a break goes before every fourth entry, counted by
                            // jj over the whole zone rather than per AOB. A change of AOB always
                            // starts a new line.
                            if (aob_address==(loopRow.aob_address & 0xFF))
                            {
                                if (jj != 0)
                                {
                                    if (jj % 4 == 0)
                                        text += @" <br />";
                                }
                            }else
                            {
                                if (jj!=0)
                                    text += @" <br />";
                                aob_address = (loopRow.aob_address & 0xFF);
                            }
                            // Entries are "aob.loop" using the low byte of the AOB, and the ", "
                            // separator still follows a break. For example, loops 3.1, 3.2 and 4.1
                            // build " 3.1, 3.2 <br />, 4.1".
                            if (jj == 0)
                                text += String.Format(" {0}.{1}", aob_address,
                                    loopRow.loop_number);
                            else
                                text += String.Format(", {0}.{1}", aob_address,
                                    loopRow.loop_number);
                            // jj counts every entry of the zone. Five loops on AOB 3 give " 3.1,
                            // 3.2, 3.3, 3.4 <br />, 3.5".
                            jj++;
                        }

                        // Common zones show "Совместная" when joint is set and "Независимая"
                        // otherwise; other zones show "-". A zone with no matching loops gets an
                        // empty address cell.
                        if (zoneses.common)
                        {
                            if (zoneses.joint)
                                output.WriteRow5z(zoneses.number.ToString(), zoneses.text, zoneses.type, "Совместная", text);
                            else
                                output.WriteRow5z(zoneses.number.ToString(), zoneses.text, zoneses.type, "Независимая", text);
                        }
                        else
                        {
                            output.WriteRow5z(zoneses.number.ToString(), zoneses.text, zoneses.type, "-", text);
                        }


                    }

                }

                // Closes the zone table and the document after the last controller.
                output.EndTable();
                output.EndDocument();
            }
        }
    }
}
