/*
 * Rebuilds one MAPT device's configuration inside a CfgDataSet from pages read from the device. If
 * a devices row with FullAdress exists, FormTableDown_Mapt first removes it along with every
 * ph_mapt, mapt_loops, mapt_zones, mapt_blocks and mapt_notification row for that address, and
 * then adds a fresh device row. It then walks the configuration keys, splitting each into a volume
 * (high byte) and a page (low byte). Volume 2 goes into the ph_mapt row and its loop rows, volume
 * 3 into notification zones, volume 4 into zone states and volume 5 into block states. The byte
 * layout of volume 2 depends on Mod_Ver, and extra text pages are fetched by computed keys while
 * parsing.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Collections;

namespace PelreVik
{
    /// <summary>
    /// Базовый класс для всех устройств.
    /// </summary>
    public partial class BaseDevice
    {
        /// <summary>
        /// Метод формирует таблицу из считанных байтов настроек устройства.
        /// </summary>
        /// <param name="target">Таблица.</param>
        /// <param name="adapterAdres">Адрес адаптера.</param>
        /// <param name="fromSizeConf">Параметр не используется.</param>
        public void FormTableDown_Mapt(CfgDataSet target, Byte adapterAdres, bool fromSizeConf)
        {
            // Outer guard: any exception below that is not caught locally is passed to
            // AddException and ends the method. Keys after the failing one are then not processed,
            // and rows already added stay in the tables.
            try
            {
                CfgDataSet.ph_maptRow phmaptrow = null;
                // The single-row variables are reused for every row built in the loops below; each
                // is replaced by a New...Row before it is filled.
                CfgDataSet.mapt_loopsRow[] mapt_loopsrow; CfgDataSet.mapt_loopsRow mapt_loopsrow1 = null;

                CfgDataSet.mapt_zonesRow[] mapt_zonesrow; CfgDataSet.mapt_zonesRow mapt_zonesrow1 = null;
                CfgDataSet.mapt_blocksRow[] mapt_blocksrow; CfgDataSet.mapt_blocksRow mapt_blocksrow1 = null;
                CfgDataSet.mapt_notificationRow[] mapt_notificationrow; CfgDataSet.mapt_notificationRow mapt_notificationrow1 = null;
                // Zones are keyed by number, and SortedList.Add throws ArgumentException on a
                // repeated number. The outer catch then logs it before any table has been changed,
                // so nothing else happens.
                SortedList<UInt16, CfgDataSet.zones_fRow> tempZones = new SortedList<ushort, CfgDataSet.zones_fRow>();
                foreach(CfgDataSet.zones_fRow aa in  target.zones_f.Rows)
                {
                    tempZones.Add(aa.number, aa);
                }
                // The cleanup below runs only when the device already has a devices row. If it
                // doesn't, child rows for the same address from an earlier load are left in place.
                CfgDataSet.devicesRow devicesrow = target.devices.FindByaddress(FullAdress);
                if (devicesrow != null)
                { //Eсли в таблице есть устройство с данным адресом
                    // Remove... takes the row out of the collection at once rather than marking it
                    // Deleted. The AcceptChanges that follows leaves no trace of it and also
                    // commits any other pending edits in the table.
                    target.devices.RemovedevicesRow(devicesrow);
                    target.devices.AcceptChanges();

                    // FindByaddress is the generated primary-key lookup, so at most one ph_mapt
                    // row exists per address. Removing it here lets Addph_maptRow below add a new
                    // one without a key clash.
                    phmaptrow = target.ph_mapt.FindByaddress(FullAdress);
                    if (phmaptrow != null)
                    {
                        target.ph_mapt.Removeph_maptRow(phmaptrow);
                    }
                    target.ph_mapt.AcceptChanges();

                    // Select with a "mapt_address=<n>" filter returns every row of this device,
                    // and the same pattern repeats for zones, blocks and notifications. The
                    // returned array is the table's typed row array, so the cast succeeds.
                    mapt_loopsrow = (CfgDataSet.mapt_loopsRow[])target.
                                                             mapt_loops.
                                                             Select(String.Format("mapt_address={0}", FullAdress));
                    if (mapt_loopsrow != null)
                    {
                        // Removing inside the loop works because the loop walks the array Select
                        // returned, not the table's live row collection.
                        for (int i = 0; i < mapt_loopsrow.Length; i++)
                        {
                            target.mapt_loops.Removemapt_loopsRow(mapt_loopsrow[i]);
                        }
                    }
                    target.mapt_loops.AcceptChanges();

                    // Zone-state rows of this device, cleared so that volume 4 pages can refill
                    // them.
                    mapt_zonesrow = (CfgDataSet.mapt_zonesRow[])target.
                                                             mapt_zones.
                                                             Select(String.Format("mapt_address={0}", FullAdress));


                    if (mapt_zonesrow != null)
                    {
                        for (int i = 0; i < mapt_zonesrow.Length; i++)
                        {
                            target.mapt_zones.Removemapt_zonesRow(mapt_zonesrow[i]);
                        }
                    }
                    target.mapt_zones.AcceptChanges();

                    // Block-state rows of this device, cleared so that volume 5 pages can refill
                    // them.
                    mapt_blocksrow = (CfgDataSet.mapt_blocksRow[])target.
                                                             mapt_blocks.
                                                             Select(String.Format("mapt_address={0}", FullAdress));


                    if (mapt_blocksrow != null)
                    {
                        for (int i = 0; i < mapt_blocksrow.Length; i++)
                        {
                            target.mapt_blocks.Removemapt_blocksRow(mapt_blocksrow[i]);
                        }
                    }
                    target.mapt_blocks.AcceptChanges();


                    // Notification-zone rows of this device, cleared so that volume 3 pages can
                    // refill them.
                    mapt_notificationrow = (CfgDataSet.mapt_notificationRow[])target.
                                                             mapt_notification.
                                                             Select(String.Format("mapt_address={0}", FullAdress));


                    if (mapt_notificationrow != null)
                    {
                        for (int i = 0; i < mapt_notificationrow.Length; i++)
                        {
                            target.mapt_notification.Removemapt_notificationRow(mapt_notificationrow[i]);
                        }
                    }
                    target.mapt_notification.AcceptChanges();
                }

                // n_tom and n_str hold the two halves of the current key: n_tom = key / 0x100 and
                // n_str = key % 0x100. For example, key 0x0203 gives volume 2, page 3.
                UInt32 n_tom = 0, n_str = 0;
                byte[] temp = null;

                Byte[] temp1 = null;
                // Two-byte buffer for BitConverter; each Mod_Ver layout fills it in its own byte
                // order.
                byte[] startInterval = new byte[2];

                // confKey is built from n_tom plus a page offset, to fetch the text pages that
                // belong to the page being parsed.
                int kol_size; uint confKey = 0;

                uint[] key;
                // The bytes read with key 0x201 are overwritten by the first page read in the loop
                // below before temp is used.
                temp = GetOneReadConfSize(0x201);
                // The new devices row is added right after the old one was removed, so the device
                // reappears even if parsing fails later.
                devicesrow = AddOneDeviceInDataSet(target, Mod_Ver);
                #region Расшифровка сигнальной строки
                // kol_size bounds the loop over key. An index past key's length throws, and the
                // outer catch stops the method.
                kol_size = ReadSizeConfCount();
                key = GetReadConfKeyAll();

                #region Отладка разбора
                {
                    // Debug line listing every key in hex, written before any page is parsed.
                    StringBuilder temp_str = new StringBuilder(String.Format("FormTableDown_Mapt->kol_size {0} : ", kol_size));
                    for (int i = 0; i < kol_size; i++)
                        temp_str.AppendFormat(" {0:x}", key[i]);
                    if (temp_str.Length > 0)
                        PelreVikMain.AddUserLogEntry(temp_str.ToString());
                }
                #endregion

                // With a zero or negative count, the loop is skipped and only the fresh devices
                // row remains for this address.
                if (kol_size > 0)
                {
                    // Keys are handled in the order GetReadConfKeyAll returned them. Nothing here
                    // reorders them, so page 1 of volume 2 may come before or after page 2.
                    for (int i = 0; i < kol_size; i++)
                    { //проверка каждого ключа
                        // A null page is skipped. An empty array passes this check, but each
                        // volume branch tests Length > 0 before parsing.
                        temp = GetOneReadConfSize(key[i]); // получаем каждый байт конфигурации
                        if (temp == null)
                            continue;
                        #region Отладка разбора
                        n_tom = key[i] / 0x100;
                        n_str = key[i] % 0x100;
                        // Logs the key index, volume, page and raw page bytes before any branch
                        // runs.
                        PelreVikMain.AddUserLogEntry(String.Format("{3}{4}FormTableDown_Mapt->i {2} n_tom {0} n_str {1} {5}", 
                                                                                                                              n_tom, n_str, i," %%"," _F:", ZBUS.StaticFunction.getDataText(temp)));
                        #endregion
                        // Only volumes 2, 3, 4 and 5 produce rows; every other key falls to
                        // default and is dropped.
                        switch (n_tom)
                        {
                            // Volume 4: each byte j of page n_str holds a notice code for one
                            // zone, and each usable code adds a row to mapt_zones.
                            case (0x04):
                                {
                                    if (temp.Length > 0)
                                    {
                                        for (int j = 0; j < temp.Length; j++)
                                        {
                                            ZBUS.NOTICES knd = ZBUS.NOTICES.ERROR_COMMAND_BUFFER_OVERFLOW;
                                            // 0x00 and 0xff mark a zone with nothing to report and
                                            // add no row.
                                            switch (temp[j])
                                            {
                                                case (0x00):
                                                    {
                                                        continue;
                                                    }
                                                case (0xff):
                                                    {
                                                        continue;
                                                    }
                                                default:
                                                    break;
                                            }

                                            // Byte 0 of a page is never turned into a row, so the
                                            // first zone a page can yield has offset 1.
                                            if (j == 0)
                                                continue;
                                            // Casting a byte to the enum does not check the value,
                                            // so knd takes the byte's value as it is.
                                            try
                                            {
                                                knd = (ZBUS.NOTICES)temp[j];
                                            }
                                            catch (Exception ex)
                                            {
                                                PelreVikMain.AddException(ex);
                                            }
                                            // knd starts at ERROR_COMMAND_BUFFER_OVERFLOW, so this
                                            // check skips the byte if the cast did not run. A byte
                                            // whose value equals that code is skipped as well.
                                            if (knd == ZBUS.NOTICES.ERROR_COMMAND_BUFFER_OVERFLOW)
                                                continue;
                                            // One row per usable byte; its condition column holds
                                            // the string that GetNoticeStringByCode gives for the
                                            // code.
                                            mapt_zonesrow1 = target.mapt_zones.Newmapt_zonesRow();
                                            mapt_zonesrow1.mapt_address = FullAdress;
                                            // Zone number = ((n_str - 1) mod 8) * 32 + j, so pages
                                            // 1 to 8 each cover 32 zones and page 9 starts again
                                            // at 0. For example, n_str 3 and j 5 give 2*32+5 = 69,
                                            // while n_str 9 and j 5 give 5. n_str is unsigned, so
                                            // page 0 wraps to 7*32 + j = 224 + j, and the byte
                                            // cast keeps only the low 8 bits.
                                            mapt_zonesrow1.zone_number = (byte)(((n_str - 1 - (n_str - 1) / 8 * 8) * 32) + j);
                                            mapt_zonesrow1.condition = ZBUS.ZBUSBase.GetNoticeStringByCode((ZBUS.NOTICES)knd);
                                            target.mapt_zones.Addmapt_zonesRow(mapt_zonesrow1);
                                            
                                            PelreVikMain.AddUserLogEntry(String.Format("n_tom {0} n_str {1} Nzone {2} condition {3} j {4}",
                                            n_tom, n_str, mapt_zonesrow1.zone_number, knd, j)); 
                                            // n_str / 8 picks a page group (0, 1 or 2 for pages
                                            // 0-7, 8-15, 16-23). Every case only breaks, so the
                                            // group does not change the row.
                                            switch ((Byte)(n_str / 8))
                                            {
                                                case (0): { // sh_start
                                                        break;
                                                }
                                                case (1):
                                                    { // sh_failure
                                                        break;
                                                    }
                                                case (2):
                                                    { // sh_blocked
                                                        break;
                                                    }
                                            }
                                        }
                                        // AcceptChanges marks the new rows Unchanged, so
                                        // GetChanges or an adapter Update will not see them as
                                        // added.
                                        target.mapt_zones.AcceptChanges();
                                    }
                                    break;
                                }

                            // Volume 5 mirrors volume 4 byte for byte, with the same skips and
                            // zone formula, but writes to mapt_blocks.
                            case (0x05):
                                {
                                    if (temp.Length > 0)
                                    {
                                        for (int j = 0; j < temp.Length; j++)
                                        {
                                            ZBUS.NOTICES knd = ZBUS.NOTICES.ERROR_COMMAND_BUFFER_OVERFLOW;
                                            switch (temp[j])
                                            {
                                                case (0x00):
                                                    {
                                                        continue;
                                                    }
                                                case (0xff):
                                                    {
                                                        continue;
                                                    }
                                                default:
                                                    break;
                                            }

                                            if (j == 0)
                                                continue;
                                            try
                                            {
                                                knd = (ZBUS.NOTICES)temp[j];
                                            }
                                            catch (Exception ex)
                                            {
                                                PelreVikMain.AddException(ex);
                                            }
                                            // Same sentinel test as in volume 4: a byte that was
                                            // not cast, or that equals this code, adds no block
                                            // row.
                                            if (knd == ZBUS.NOTICES.ERROR_COMMAND_BUFFER_OVERFLOW)
                                                continue;
                                            mapt_blocksrow1 = target.mapt_blocks.Newmapt_blocksRow();
                                            mapt_blocksrow1.mapt_address = FullAdress;
                                            // Same formula as in volume 4; for example, page 2 and
                                            // byte 10 give 1*32 + 10 = 42.
                                            mapt_blocksrow1.zone_number = (byte)(((n_str - 1 - (n_str - 1) / 8 * 8) * 32) + j);
                                            mapt_blocksrow1.condition = ZBUS.ZBUSBase.GetNoticeStringByCode((ZBUS.NOTICES)knd);
                                            target.mapt_blocks.Addmapt_blocksRow(mapt_blocksrow1);
                                            switch ((Byte)(n_str / 8))
                                            {
                                                case (0):
                                                    { // sh_start
                                                        break;
                                                    }
                                                case (1):
                                                    { // sh_failure
                                                        break;

                                                    }
                                                case (2):
                                                    { // sh_blocked
                                                        break;
                                                    }
                                            }
                                        }
                                        target.mapt_blocks.AcceptChanges();
                                    }
                                    break;
                                }
                            // Volume 2 holds the device settings. Page 1 fills the ph_mapt row,
                            // and for Mod_Ver 0 also the loop rows. Page 2 fills the loop rows
                            // when Mod_Ver is not 0.
                            case (0x02):
                                {
                                    if (temp.Length > 0)
                                    {
                                        Int32 kol_prov_byte;
                                        // The length is cast to byte, so a page of 256 or more
                                        // bytes is compared by its low 8 bits only.
                                        byte kol_byte = (byte)temp.Length;
                                        if (n_str == 1)
                                        {
                                            kol_prov_byte = 0x12; //18
                                            // The minimum length covers the highest byte each
                                            // layout reads. Mod_Ver 0 reads loop bytes up to index
                                            // 27 and so needs 28; other versions read up to index
                                            // 17 and so need 18. Shorter pages add no ph_mapt row
                                            // and no loops.
                                            if (Mod_Ver == 0) kol_prov_byte = 0x1c; //28
                                            PelreVikMain.AddUserLogEntry(String.Format("FormTableDown->Mapt->Mod_Ver {0} kol_prov_byte {1} kol_byte {2}", Mod_Ver, kol_prov_byte, kol_byte));
                                            if (kol_byte >= kol_prov_byte)
                                            { //Читаем настройки страницы (9-11) ПТ1 
                                                try
                                                {
                                                    // The new row is not in the table until
                                                    // Addph_maptRow below. If anything throws before
                                                    // that, the inner catch logs it and neither the
                                                    // ph_mapt row nor the loop rows are added.
                                                    phmaptrow = target.ph_mapt.Newph_maptRow();
                                                    phmaptrow.modification = ZBUS.ZBUSBase.GetTypeStringByCode(DevType);
                                                    phmaptrow.address = FullAdress;

                                                    // Mod_Ver 0 layout: byte 0 flags, bytes 1-4
                                                    // durations and delays, bytes 5-6 start interval,
                                                    // bytes 7-9 reset times and zone, bytes 10-13 notice
                                                    // codes, bytes 14-27 one byte per loop.
                                                    if (Mod_Ver == 0)
                                                    {
                                                        phmaptrow.wait_start_confirm = (ZBUS.StaticFunction.TESTBIT(temp[0], 1));
                                                        phmaptrow.wait_equipment_confirm =
                                                            (ZBUS.StaticFunction.TESTBIT(temp[0], 2));
                                                        // The decision text starts at the default and is
                                                        // overwritten by the bit 3 text, then by the bit 4
                                                        // text, so when both bits are set the bit 4 text
                                                        // wins.
                                                        phmaptrow.fire_decision = "по двум датчикам в одном шлейфе";
                                                        if (ZBUS.StaticFunction.TESTBIT(temp[0], 3))
                                                        {
                                                            phmaptrow.fire_decision =
                                                                "по двум датчикам в разных шлейфах";
                                                        }
                                                        if (ZBUS.StaticFunction.TESTBIT(temp[0], 4))
                                                        {
                                                            phmaptrow.fire_decision =
                                                                "по двум датчикам в любых шлейфах";
                                                        }
                                                        // For FEM_GAS devices bit 6 is ignored.
                                                        // activation_on_reset is only ever set to true, so a
                                                        // clear bit leaves the column's existing value.
                                                        if (
                                                            DevType !=
                                                            ZBUS.DEVICES.FEM_GAS
                                                            &&
                                                            ZBUS.StaticFunction.TESTBIT(temp[0], 6))
                                                        {
                                                            phmaptrow.activation_on_reset =
                                                                true;
                                                        }
                                                        // Bytes 1 to 4 are stored as raw values, with no
                                                        // scaling.
                                                        phmaptrow.equipment_duration = temp[1];
                                                        phmaptrow.wait_start_confirm_time = temp[2];
                                                        phmaptrow.start_delay = temp[3];
                                                        phmaptrow.start_duration = temp[4];
                                                        
                                                        // The bytes are swapped into the buffer, so on a
                                                        // little-endian host temp[5] is the high byte. For
                                                        // example, temp[5] = 0x01 and temp[6] = 0x2C give
                                                        // 0x012C = 300.
                                                        startInterval[0] = temp[6];
                                                        startInterval[1] = temp[5];
                                                        phmaptrow.start_interval =
                                                            BitConverter.ToUInt16(startInterval, 0);
                                                        // Bytes 7 and 8 are the reset times and byte 9 the
                                                        // zone, all copied unchanged.
                                                        phmaptrow.reset_off_time = temp[7];
                                                        phmaptrow.reset_ignore_time = temp[8];
                                                        phmaptrow.zone = temp[9];
                                                        /* Причины сработки ПТ1 */
                                                        try
                                                        {                                                            
                                                            // A failure here is logged, and the notice fields
                                                            // not yet assigned keep their values. Parsing
                                                            // continues with the log lines and the loops.
                                                            phmaptrow.user_notice_open_circuit =
                                                            ZBUS.ZBUSBase.GetNoticeStringByCode(
                                                                (ZBUS.NOTICES)temp[10]);
                                                            phmaptrow.user_notice_1 =
                                                                ZBUS.ZBUSBase.GetNoticeStringByCode(
                                                                    (ZBUS.NOTICES)temp[11]);
                                                            phmaptrow.user_notice_2 = ZBUS.ZBUSBase.
                                                            GetNoticeStringByCode((ZBUS.NOTICES)temp[12]);
                                                            phmaptrow.user_notice_short_circuit =
                                                                ZBUS.ZBUSBase.
                                                                GetNoticeStringByCode((ZBUS.NOTICES)temp[13]);
                                                        }
                                                        catch (Exception ex)
                                                        { PelreVikMain.AddException(ex); }


                                                        string empty = " ";

                                                       
                                                       
                                                        // Debug dump of the parsed page 1 fields plus the
                                                        // raw page in hex.
                                                        PelreVikMain.AddUserLogEntry(
                                                           String.Format(" 1 страница VariantWork {0:x} WaitStart {1} WaitDocument {2} temp {3:x} LenghtStartTO {4:x} WaitReStart {5:x} LenghtStartPT1 {6:x} LenghtStart {7:x}",
                                                            phmaptrow.fire_decision, phmaptrow.
                                                                                                 wait_start_confirm, phmaptrow.wait_equipment_confirm,
                                                            temp != null ? (temp.Length > 0 ? ZBUS.StaticFunction.getDataText(temp) : empty) : empty, phmaptrow.equipment_duration, phmaptrow.
                                                                                                                                             wait_start_confirm_time, phmaptrow.
                                                                                                                                                                          start_delay, phmaptrow.start_duration
                                                            )); 
                                                        PelreVikMain.AddUserLogEntry(
                                                            String.Format("  IntervalStart {0:x} LenghtStop {1:x} TimeNODO {2:x} ZoneK {3:x} NoteErrorKod1 {4:x} NoteActionKod1{5:x}  NoteActionKod2 {6:x} NoteActionKod2 {7:x}",
                                                             phmaptrow.start_interval, phmaptrow.
                                                                                            reset_off_time, phmaptrow.reset_ignore_time,
                                                             phmaptrow.zone, phmaptrow.
                                                                                 user_notice_open_circuit, phmaptrow.user_notice_1, phmaptrow.
                                                                                                                                        user_notice_2, phmaptrow.
                                                                                                                                                           user_notice_short_circuit
                                                            ));
                                                    }
                                                  else
                                                    {
                                                        // Layout for other versions: byte 0 flags (bit 7
                                                        // added for PT2 logic), byte 1 more flags, bytes 2-5
                                                        // durations, 6-7 interval, 8-9 reset times, 10
                                                        // timeout value, 11 zone, 12 PT2 wait, 13-15 notice
                                                        // codes, 16-17 more codes. The loops for this layout
                                                        // come from page 2.
                                                        phmaptrow.wait_start_confirm =
                                                            (ZBUS.StaticFunction.TESTBIT(temp[0], 1));
                                                        phmaptrow.wait_equipment_confirm =
                                                            (ZBUS.StaticFunction.TESTBIT(temp[0], 2));
                                                        // Same override order as in the Mod_Ver 0 branch:
                                                        // when both bits are set, the bit 4 text beats the
                                                        // bit 3 text.
                                                        phmaptrow.fire_decision = "по двум датчикам в одном шлейфе";
                                                        if (ZBUS.StaticFunction.TESTBIT(temp[0], 3))
                                                        {
                                                            phmaptrow.fire_decision =
                                                                "по двум датчикам в разных шлейфах";
                                                        }
                                                        if (ZBUS.StaticFunction.TESTBIT(temp[0], 4))
                                                        {
                                                            phmaptrow.fire_decision =
                                                                "по двум датчикам в любых шлейфах";
                                                        }
                                                        if (
                                                            ZBUS.StaticFunction.TESTBIT(temp[0], 6))
                                                        {
                                                            phmaptrow.activation_on_reset =
                                                                true;
                                                        }
                                                        // Unlike activation_on_reset, the PT2 logic flag is
                                                        // written in both states, so any older value is
                                                        // replaced.
                                                        if (ZBUS.StaticFunction.TESTBIT(temp[0], 7))
                                                        {
                                                            phmaptrow.logic_of_operation_PT2 = true;
                                                        }
                                                        else
                                                        {
                                                            phmaptrow.logic_of_operation_PT2 = false;
                                                        }                                                        
                                                         
                                                            // Byte 1 carries two more flags: bit 1 sets
                                                            // DO_Managemrnt_TO and bit 0 sets qweryTimeOut,
                                                            // whose value comes from byte 10.
                                                            if (ZBUS.StaticFunction.TESTBIT(temp[1], 1)){
                                                                    phmaptrow.DO_Managemrnt_TO=true; }
                                                            else {phmaptrow.DO_Managemrnt_TO=false;}
                                                            if (ZBUS.StaticFunction.TESTBIT(temp[1], 0)){
                                                                    phmaptrow.qweryTimeOut=true;}
                                                            else { phmaptrow.qweryTimeOut =false;}
                                                        phmaptrow.qweryTimeOutValue =  temp[10];
                                                        // A zero code is not looked up and the fixed text is
                                                        // stored instead; any other value goes through
                                                        // GetNoticeStringByCode.
                                                        phmaptrow.Fire_Equipment1 = temp[16] != 0 ? 
                                                            ( ZBUS.ZBUSBase.GetNoticeStringByCode((ZBUS.NOTICES)temp[16])) :
                                                           ("Сброс питания извещателей");
                                                        // Byte 17 goes through GetNoticeStringByCode1, not
                                                        // the lookup used for the other codes.
                                                        phmaptrow.Managment_TO = ZBUS.ZBUSBase.GetNoticeStringByCode1((ZBUS.NOTICES)temp[17]);

                                                        phmaptrow.equipment_duration = temp[2];
                                                        phmaptrow.wait_start_confirm_time = temp[3];
                                                        phmaptrow.start_delay = temp[4];
                                                        phmaptrow.start_duration = temp[5];
                                                       // Here the bytes go in unswapped, so on a
                                                       // little-endian host temp[6] is the low byte. For
                                                       // example, temp[6] = 0x2C and temp[7] = 0x01 give
                                                       // 300, the opposite order from the Mod_Ver 0 layout.
                                                       startInterval[0] = temp[6];
                                                        startInterval[1] = temp[7];
                                                        phmaptrow.start_interval =
                                                            BitConverter.ToUInt16(startInterval, 0);
                                                        phmaptrow.reset_off_time = temp[8];
                                                        phmaptrow.reset_ignore_time = temp[9];
                                                        // The zone moves to byte 11 in this layout, because
                                                        // byte 10 holds the timeout value.
                                                        phmaptrow.zone = temp[11];
                                                        phmaptrow.timeWaitPt2 = temp[12];
                                                        /* Причины сработки ПТ1 */
                                                        try
                                                        {
                                                            // Only three notice codes are read in this layout,
                                                            // so user_notice_short_circuit is not assigned here.
                                                            phmaptrow.user_notice_1 =
                                                                ZBUS.ZBUSBase.GetNoticeStringByCode(
                                                                    (ZBUS.NOTICES)temp[13]);
                                                            phmaptrow.user_notice_2 = ZBUS.ZBUSBase.
                                                            GetNoticeStringByCode((ZBUS.NOTICES)temp[14]);
                                                            phmaptrow.user_notice_open_circuit =
                                                                ZBUS.ZBUSBase.
                                                                GetNoticeStringByCode((ZBUS.NOTICES)temp[15]);
                                                        }
                                                        catch (Exception ex)
                                                        { PelreVikMain.AddException(ex); }
                                                  
                                                        string empty = " ";

                                                      
                                                        PelreVikMain.AddUserLogEntry(
                                                            String.Format(" 1 страница VariantWork {0:x} WaitStart {1} WaitDocument {2} temp {3:x} LenghtStartTO {4:x} WaitReStart {5:x} LenghtStartPT1 {6:x} LenghtStart {7:x}",
                                                             phmaptrow.fire_decision, phmaptrow.
                                                                                          wait_start_confirm, phmaptrow.wait_equipment_confirm,
                                                            temp != null ? (temp.Length > 0 ? ZBUS.StaticFunction.getDataText(temp) : empty) : empty, phmaptrow.equipment_duration, phmaptrow.
                                                                                                                                 wait_start_confirm_time, phmaptrow.
                                                                                                                                                              start_delay, phmaptrow.start_duration)
                                                            );

                                                        PelreVikMain.AddUserLogEntry(
                                                            String.Format("  IntervalStart {0:x} LenghtStop {1:x} TimeNODO {2:x} ZoneK {3:x} NoteErrorKod1 {4:x} NoteActionKod1{5:x}  NoteActionKod2 {6:x} NoteActionKod2 {7:x}",
                                                             phmaptrow.start_interval, phmaptrow.
                                                                                            reset_off_time, phmaptrow.reset_ignore_time,
                                                             phmaptrow.zone, phmaptrow.
                                                                                 user_notice_open_circuit, phmaptrow.user_notice_1, phmaptrow.
                                                                                                        user_notice_2, phmaptrow.user_notice_short_circuit)
                                                            );
                                                    }
                                                    // The page's text comes from a later page of the
                                                    // same volume: page 2 for Mod_Ver 0, page 3
                                                    // otherwise. In volume 2 that is key 0x0202 or
                                                    // 0x0203. A null read leaves text unset.
                                                    if (Mod_Ver == 0) confKey = n_tom * 0x100 + 2;
                                                    else confKey = n_tom * 0x100 + 3;
                                                    temp1 = GetOneReadConfSize(confKey);
                                                    if (temp1 != null) phmaptrow.text = ZBUS.StaticFunction.SetTextString(temp1);
                                                    // Adding throws if a row with this address is still
                                                    // in ph_mapt, which happens when no devices row was
                                                    // found earlier. The inner catch then logs it, and
                                                    // the loop rows are skipped.
                                                    target.ph_mapt.Addph_maptRow(phmaptrow);
                                                    target.ph_mapt.AcceptChanges();

                                                    #region параметры ПТ по шлейфам
                                                   // For Mod_Ver 0, the 14 loop bytes sit in page 1
                                                   // itself, starting at index 14. Other versions read
                                                   // them from page 2 below.
                                                   if (Mod_Ver == 0)
                                                    {
                                                        Byte kol_loop = 14;
                                                        Byte TempStart = 14;
                                                        for (int j = 0; j < kol_loop; j++)
                                                        {
                                                            mapt_loopsrow1 = target.mapt_loops.Newmapt_loopsRow();
                                                            mapt_loopsrow1.mapt_address = FullAdress;
                                                            mapt_loopsrow1.loop_number = (byte)(j + 1);
                                                            // Loop j+1 uses byte 14+j. Bit 0 gives enabled and
                                                            // bit 1 gives reask. Bit 7 set means normally closed
                                                            // and clear means normally open, so exactly one of
                                                            // the two flags is true.
                                                            mapt_loopsrow1.enabled =
                                                                ZBUS.StaticFunction.TESTBIT(temp[(Byte)(j + TempStart)], 0);
                                                            mapt_loopsrow1.reask =
                                                                ZBUS.StaticFunction.TESTBIT(temp[(Byte)(j + TempStart)], 1);
                                                            if (
                                                                ZBUS.StaticFunction.TESTBIT(temp[(Byte)(j + TempStart)],
                                                                                            7))
                                                            {
                                                                mapt_loopsrow1.isnormalclosed =
                                                                    true;
                                                                mapt_loopsrow1.isnormalopen = false;
                                                            }
                                                            else
                                                            {
                                                                mapt_loopsrow1.isnormalclosed =
                                                                    false;
                                                                mapt_loopsrow1.isnormalopen = true;
                                                            }
                                                            // Loop texts come from pages 3 to 16 of the same
                                                            // volume, right after the page-2 text. For example,
                                                            // loop 1 in volume 2 uses key 0x0203 and loop 14
                                                            // uses 0x0210.
                                                            confKey = (uint)(n_tom * 0x100 + j + 3);
                                                            temp1 = GetOneReadConfSize(confKey);
                                                            if (temp1 != null) mapt_loopsrow1.text = ZBUS.StaticFunction.SetTextString(temp1);
                                                            target.mapt_loops.Addmapt_loopsRow(mapt_loopsrow1);
                                                            // Each loop row is accepted as soon as it is added,
                                                            // so the rows already added stay Unchanged if a
                                                            // later loop throws.
                                                            target.mapt_loops.AcceptChanges();
                                                        }
                                                    }
                                                    #endregion
                                                }
                                                catch (Exception ex)
                                                {
                                                    PelreVikMain.AddException(ex);
                                                }

                                            }

                                        }
                                        // For non-zero Mod_Ver, page 2 of volume 2 carries the
                                        // loops, two bytes per loop, whether or not page 1 was
                                        // parsed. The length is not checked: a page shorter than
                                        // 28 bytes throws at the first missing byte, and the outer
                                        // catch ends the method, keeping the loop rows added so
                                        // far.
                                        if (n_str == 2
                                            &&
                                            Mod_Ver != 0)
                                        { //параметры ПТ по шлейфам
                                            // Fourteen loops, numbered 1 to 14, read from bytes 0
                                            // to 27 of the page.
                                            Byte kol_loop = 14;
                                            for (int j = 0; j < kol_loop; j++)
                                            {
                                                mapt_loopsrow1 = target.mapt_loops.Newmapt_loopsRow();
                                                mapt_loopsrow1.mapt_address = FullAdress;
                                                mapt_loopsrow1.loop_number = (Byte)(j + 1);
                                                // Byte 2j holds the same bits as the Mod_Ver 0 loop
                                                // byte: 0 for enabled, 1 for reask, 7 for normally
                                                // closed. For example, loop 3 uses bytes 4 and 5.
                                                mapt_loopsrow1.enabled = ZBUS.StaticFunction.TESTBIT(temp[2 * j], 0);
                                                mapt_loopsrow1.reask = ZBUS.StaticFunction.TESTBIT(temp[2 * j], 1);
                                                if (ZBUS.StaticFunction.TESTBIT(temp[2 * j], 7))
                                                {
                                                    mapt_loopsrow1.isnormalclosed = true;
                                                    mapt_loopsrow1.isnormalopen = false;
                                                }
                                                else
                                                {
                                                    mapt_loopsrow1.isnormalclosed = false;
                                                    mapt_loopsrow1.isnormalopen = true;
                                                }
                                                // The second byte of each pair contributes only its
                                                // bit 0, which becomes Barrier_on_a_loop.
                                                mapt_loopsrow1.Barrier_on_a_loop = ZBUS.StaticFunction.TESTBIT(temp[2 * j + 1], 0);
                                                // Взято для отладки
                                                PelreVikMain.AddUserLogEntry(String.Format(" шлейф {0} {1} для {2} loop_number {3}, enabled {4}, reask {5}, isnormalclosed {6}, Barrier_on_a_loo {7}",
                                                j, GetString.NameOpisShForMapt(j + 1), mapt_loopsrow1.mapt_address, mapt_loopsrow1.loop_number, mapt_loopsrow1.enabled, mapt_loopsrow1.reask, mapt_loopsrow1.isnormalclosed, mapt_loopsrow1.Barrier_on_a_loop));


                                                // Loop texts are shifted one page later than in
                                                // Mod_Ver 0, because page 3 holds the device text.
                                                // Loop 1 uses 0x0204 and loop 14 uses 0x0211.
                                                confKey = (uint)(n_tom * 0x100 + j + 4);
                                                temp1 = GetOneReadConfSize(confKey);
                                                if (temp1 != null) mapt_loopsrow1.text = ZBUS.StaticFunction.SetTextString(temp1);
                                                target.mapt_loops.Addmapt_loopsRow(mapt_loopsrow1);
                                                target.mapt_loops.AcceptChanges();
                                            }
                                        }
                                    }
                                    break;
                                }
                            // Volume 3 is a bitmap: each set bit becomes one mapt_notification row
                            // whose zone is byte index * 8 + bit index.
                            case (0x3):
                                {
                                    if (temp.Length > 0)
                                    {
                                        bool val = false;
                                        Byte mapt_zone = 0;
                                        for (Byte j = 0; j < temp.Length; j++)
                                        {
                                            // Bit positions 0 to 7 are passed to TESTBIT for every
                                            // byte, so each page byte stands for eight consecutive
                                            // zones.
                                            for (Byte bit = 0; bit < 8; bit++)
                                            {
                                                val = ZBUS.StaticFunction.TESTBIT(temp[j], bit);
                                                if (val)
                                                {
                                                    // For example, temp[1] = 0x05 sets bits 0 and 2 as
                                                    // TESTBIT reads them, giving zones 8 and 10. The
                                                    // page number is not part of the zone, so every page
                                                    // maps onto zones starting at 0.
                                                    mapt_zone = (byte)(j * 8 + bit);
                                                    PelreVikMain.AddUserLogEntry(String.Format("n_tom {0} n_str {1} Nzone {2} Typ_zone {3} k {4} j {5}", 
                                                        n_tom, n_str, mapt_zone, 4, j, bit));
                                                    // Zone 0 (bit 0 of byte 0) is logged but never
                                                    // stored.
                                                    if (mapt_zone != 0)
                                                    {
                                                        mapt_notificationrow1 = target.mapt_notification.Newmapt_notificationRow();
                                                        mapt_notificationrow1.mapt_address = FullAdress;
                                                        mapt_notificationrow1.zone_number = mapt_zone;
                                                        target.mapt_notification.Addmapt_notificationRow(mapt_notificationrow1);
                                                    }
                                                }
                                            }
                                        }

                                        // Accepted once per page, after all of the page's bits
                                        // have been turned into rows.
                                        target.mapt_notification.AcceptChanges();
                                    }
                                    break;
                                }

                            default:
                                { //обрезка лишних ключей
                                    break;
                                }
                        }
                    }
                }
                #endregion
            }
            catch (Exception ex)
            { PelreVikMain.AddException(ex); }
        }
    }
}
