/*
 * Rebuilds this device's rows in a typed configuration DataSet from configuration sections fetched
 * by key, with one routine for a MaptE device and one for a Hochiki loop controller. Each routine
 * first removes the device's existing rows from the devices table and from its own child tables,
 * then adds a fresh device row, reads the section count and key list, and walks the sections in
 * key order. A key packs a volume number in its high byte and a line number in its low byte, and
 * the volume selects how the section's bytes become rows. The sections must be available through
 * ReadSizeConfCount, GetReadConfKeyAll and GetOneReadConfSize when either routine is called.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;

namespace PelreVik
{
    #region BaseDevice

    /// <summary>
    /// Базовое устройство
    /// </summary>    
    public partial class BaseDevice
    {
        /// <summary>
        /// Формирование базы данных по новой схеме из памяти компьютера
        /// После считывания конфигурации
        /// 1) считывание общего объема конфигурации m_countSizeConf
        /// 2) формирование списка ключей всех секций файла конфигурации
        /// </summary>
        public void FormTableDown_MaptE(CfgDataSet target, byte adapterAdres, bool fromSizeConf,byte addresOffset)
        {
            // The whole rebuild runs inside one try block. An exception from any step is logged
            // and ends the rebuild at that point, and rows already removed or added stay as they
            // are.
            try
            {

                CfgDataSet.ph_maptRow maptRow = null;

                CfgDataSet.mapt_loopsRow[] mapt_loopsRows = null;
                CfgDataSet.mapt_loopsRow mapt_loopsRow = null;

                CfgDataSet.mapt_zonesRow[] mapt_zonesRows = null;
                CfgDataSet.mapt_zonesRow mapt_zonesRow = null;

                CfgDataSet.mapt_blocksRow[] mapt_blocksRows = null;
                CfgDataSet.mapt_blocksRow mapt_blocksRow = null;

                CfgDataSet.mapt_notificationRow[] mapt_notificationRows = null;

                //All zones_f read from DataBase to dictionary structure
                SortedList<ushort, CfgDataSet.zones_fRow> sortedZones_F = new SortedList<ushort, CfgDataSet.zones_fRow>();
                // Filled from every zones_f row, keyed by zone number. SortedList.Add throws on a
                // repeated number, and that exception reaches the outer catch before anything is
                // deleted.
                foreach (CfgDataSet.zones_fRow row in target.zones_f.Rows) sortedZones_F.Add(row.number, row);

                //Удаление устройства из базы данных
                CfgDataSet.devicesRow devRow = target.devices.FindByaddress(FullAdress);
                // Old rows are removed only when the devices table already holds this address, so
                // a device seen for the first time goes straight to the rebuild. Each child table
                // is filtered on mapt_address equal to FullAdress. AcceptChanges follows each
                // table, so that table's pending edits are committed before the next one is
                // touched.
                if (devRow != null)
                {
                    target.devices.RemovedevicesRow(devRow);
                    target.devices.AcceptChanges();
                    maptRow = target.ph_mapt.FindByaddress(FullAdress);
                    if (maptRow != null)
                    {
                        target.ph_mapt.Removeph_maptRow(maptRow);
                    }
                    target.ph_mapt.AcceptChanges();
                    // The filter is a DataTable expression built from the numeric address; with an
                    // address of 5 it reads mapt_address=5. The zones, blocks and notification
                    // tables below use the same pattern.
                    mapt_loopsRows = (CfgDataSet.mapt_loopsRow[])target.mapt_loops.Select(string.Format("mapt_address={0}", FullAdress));
                    if (mapt_loopsRows != null)
                    {
                        for (int i = 0; i < mapt_loopsRows.Length; i++)
                        {
                            target.mapt_loops.Removemapt_loopsRow(mapt_loopsRows[i]);
                        }
                    }
                    target.mapt_loops.AcceptChanges();
                    mapt_zonesRows = (CfgDataSet.mapt_zonesRow[])target.mapt_zones.Select(string.Format("mapt_address={0}", FullAdress));
                    if (mapt_zonesRows != null)
                    {
                        for (int i = 0; i < mapt_zonesRows.Length; i++)
                        {
                            target.mapt_zones.Removemapt_zonesRow(mapt_zonesRows[i]);
                        }
                    }
                    target.mapt_zones.AcceptChanges();
                    mapt_blocksRows = (CfgDataSet.mapt_blocksRow[])target.mapt_blocks.Select(string.Format("mapt_address={0}", FullAdress));
                    if (mapt_blocksRows != null)
                    {
                        for (int i = 0; i < mapt_blocksRows.Length; i++)
                        {
                            target.mapt_blocks.Removemapt_blocksRow(mapt_blocksRows[i]);
                        }
                    }
                    target.mapt_blocks.AcceptChanges();
                    mapt_notificationRows = (CfgDataSet.mapt_notificationRow[])target.mapt_notification.Select(string.Format("mapt_address={0}", FullAdress));
                    if (mapt_notificationRows != null)
                    {
                        for (int i = 0; i < mapt_notificationRows.Length; i++)
                        {
                            target.mapt_notification.Removemapt_notificationRow(mapt_notificationRows[i]);
                        }
                    }
                    target.mapt_notification.AcceptChanges();
                }

                {
                    uint[] keyConf = null;//Массив ключей в секциях конфигурации
                    int kol_size = 0; //Количество секций конфигурации

                    //Массив конфигурации
                    byte[] bufSizeConf = null;

                    //Ключ и содержимое секции с текстом
                    uint keyText;
                    byte[] bufText = null;

                    //Текущая строка
                    uint n_str = 0;
                    //Текущий том                                        
                    uint n_tom = 0;

                    // The device row is added back before any section is read. The device
                    // therefore stays in the devices table even when it has no sections or none of
                    // them decode.
                    devRow = AddOneDeviceInDataSet(target);//Добавление устройства в базу данных

                    kol_size = this.ReadSizeConfCount();  //Получаем количество секций в конфигурации                 
                    // kol_size bounds every loop over keyConf, so the key array must hold at least
                    // that many entries.
                    keyConf = this.GetReadConfKeyAll(); //Получаем ключи для всех секций конфигурации                 

                    StringBuilder strb = new StringBuilder(string.Format("FormTableDown_MaptE->kol_size {0}: addresOffset {1}", kol_size,addresOffset));
                    // The log line lists each key in hex after the count. For example, a count of
                    // 2 with keys 0x201 and 0x401 and offset 0 gives
                    // "FormTableDown_MaptE->kol_size 2: addresOffset 0 201 401".
                    for (int j = 0; j < kol_size; j++)//Формирование строки для лога программы                 
                        strb.AppendFormat(" {0:x}", keyConf[j]);

                    if(strb.Length>0)
                        PelreVikMain.AddUserLogEntry(strb.ToString());//Выдача строки в лог программы

                    if (kol_size > 0)
                    {
                        //Основной цикл просмотра секций конфигурации считанной из памяти компьютера 
                        for (int i = 0; i < kol_size; i++)
                        {//Начало цикла основного цикла просмотра секций конфигурации
                            //Читаем одну секцию конфигурации
                            bufSizeConf = this.GetOneReadConfSize(keyConf[i]);
                            // A key whose section comes back null is skipped without a log entry.
                            if (bufSizeConf != null)
                            {
                                n_tom = keyConf[i] / 256;
                                n_str = keyConf[i] % 256;
                      
                                PelreVikMain.AddUserLogEntry(string.Format("{3}{4}FormTableDown_MaptE->i {2} n_tom {0} n_str {1} {5}", 
                                    (uint)n_tom,(byte)n_str,i," %%", " _F:",ZBUS.StaticFunction.getDataText(bufSizeConf)));                                                               

                                // Only volumes 2, 4 and 5 are decoded. A section from any other
                                // volume is logged above and otherwise ignored.
                                switch (n_tom)//Определение типа секции бита потока
                                {
                                    case 4: //КЗ                                     
                                        if (bufSizeConf.Length > 0)
                                        {
                                            // Both the length and the index are bytes, so the walk
                                            // covers Length modulo 256 positions. For example, a
                                            // 40-byte section is walked for j = 0 to 39.
                                            byte lenB = (byte)bufSizeConf.Length;
                                            for (byte j = 0; j < lenB; j++)
                                            {
                                                byte marker = bufSizeConf[j];
                                                ZBUS.NOTICES note = ZBUS.NOTICES.ERROR_COMMAND_BUFFER_OVERFLOW;
                                                // A byte of 0 or 255 marks an unused position and
                                                // produces no row.
                                                if (marker == 255 || marker == 0) continue;

                                                // Position 0 never produces a row, even when it
                                                // holds a nonzero marker. Only positions 1 onward
                                                // map to zones.
                                                if (j != 0)
                                                {
                                                    try
                                                    {
                                                        // Each remaining byte is taken as a notice code.
                                                        // ERROR_COMMAND_BUFFER_OVERFLOW also serves as the
                                                        // "nothing decoded" value, so a byte equal to that
                                                        // code is dropped by the check below as well.
                                                        note = (ZBUS.NOTICES)marker;
                                                    }
                                                    catch (Exception el)
                                                    {
                                                        PelreVikMain.AddException(el);
                                                    }
                                                    if (note != ZBUS.NOTICES.ERROR_COMMAND_BUFFER_OVERFLOW)
                                                    {
                                                        //Primary Key mapt_address,zone_number
                                                        mapt_zonesRow = target.mapt_zones.Newmapt_zonesRow();
                                                        mapt_zonesRow.mapt_address = this.FullAdress;
                                                        mapt_zonesRow.zone_number = (byte)(((n_str - 1) - (n_str - 1) / 8 * 8) * 32 + j);
                                                        mapt_zonesRow.condition = ZBUS.ZBUSBase.GetNoticeStringByCode(note);
                                                        target.mapt_zones.Addmapt_zonesRow(mapt_zonesRow);
                                                        PelreVikMain.AddUserLogEntry(string.Format("n_tom {0} n_str {1} Nzone {2} condition {3} j {4}", 
                                                            n_tom, n_str, mapt_zonesRow.zone_number, note, j));
                                                    }
                                                }
                                            }
                                            // All rows for this section are committed together
                                            // with one AcceptChanges after the walk.
                                            target.mapt_zones.AcceptChanges(); 
                                        }
                                        break;//КЗ                                    

                                    // Decoded the same way as volume 4, with the same zone
                                    // formula, the same skipped position 0 and the same 0/255
                                    // markers. The rows go to mapt_blocks instead, and no per-row
                                    // log entry is written.
                                    case 5://Блоки входы-выходы                                    
                                        if (bufSizeConf.Length > 0)
                                        {
                                            byte lenB = (byte)bufSizeConf.Length;
                                            for (byte j = 0; j < lenB; j++)
                                            {
                                                byte marker = bufSizeConf[j];
                                                ZBUS.NOTICES note = ZBUS.NOTICES.ERROR_COMMAND_BUFFER_OVERFLOW;
                                                if (marker == 255 || marker == 0) continue;

                                                if (j != 0)
                                                {
                                                    try
                                                    {
                                                        note = (ZBUS.NOTICES)marker;
                                                    }
                                                    catch (Exception em)
                                                    {
                                                        PelreVikMain.AddException(em);
                                                    }
                                                    if (note != ZBUS.NOTICES.ERROR_COMMAND_BUFFER_OVERFLOW)
                                                    {
                                                        //Primary Key mapt_address,zone_number
                                                        mapt_blocksRow = target.mapt_blocks.Newmapt_blocksRow();
                                                        mapt_blocksRow.mapt_address = this.FullAdress;
                                                        mapt_blocksRow.zone_number = (byte)(((n_str - 1) - (n_str - 1) / 8 * 8) * 32 + j);
                                                        mapt_blocksRow.condition = ZBUS.ZBUSBase.GetNoticeStringByCode(note);
                                                        target.mapt_blocks.Addmapt_blocksRow(mapt_blocksRow);
                                                    }
                                                }
                                            }
                                            target.mapt_blocks.AcceptChanges(); 
                                        }                                      
                                        break;//Блоки

                                    case 2://Параметры
                                        if (bufSizeConf.Length > 0)
                                        {
                                            string str;
                                            byte lenB = (byte)bufSizeConf.Length;

                                            if (n_str == 1)
                                            {
                                                byte kolBytes = (byte)18;
                                                PelreVikMain.AddUserLogEntry(string.Format("FormTableDown->MaptE->Mod_Ver {0} kol_prov_byte {1} kol_byte {2}", Mod_Ver, kolBytes, lenB));


                                                // The parameter page must be at least 18 bytes long.
                                                // Bytes 0 to 10 are single settings and bytes 11 to
                                                // 17 are the status bytes of seven loops. A shorter
                                                // page yields no ph_mapt row and no loop rows.
                                                if (lenB >= kolBytes)
                                                {
                                                    // A failure anywhere while building the parameter
                                                    // row or its loops is logged in the catch below. The
                                                    // outer loop then moves on to the next section, and
                                                    // any loop rows already added stay in place.
                                                    try
                                                    {
                                                        maptRow = target.ph_mapt.Newph_maptRow();

                                                        // The modification text comes from the device's own
                                                        // type code. The address is FullAdress, the same
                                                        // value used above to find the old rows.
                                                        maptRow.modification = ZBUS.ZBUSBase.GetTypeStringByCode(this.DevType);
                                                        maptRow.address = this.FullAdress;

                                                        // Byte 0 is a bit field. Bit 0 is the
                                                        // start-confirmation flag, and bits 1 and 2 choose
                                                        // the fire decision text. Bit 2 is tested last, so
                                                        // it wins when both are set; with neither bit set,
                                                        // the first text stays.
                                                        maptRow.wait_start_confirm = ZBUS.StaticFunction.TESTBIT(bufSizeConf[0], 0);
                                                        //bit1, bit2 - "Решение о пожаре"
                                                        maptRow.fire_decision = "по двум датчикам в одном шлейфе";
                                                        if (ZBUS.StaticFunction.TESTBIT(bufSizeConf[0], 1))
                                                            maptRow.fire_decision = "по двум датчикам в разных шлейфах";
                                                        if (ZBUS.StaticFunction.TESTBIT(bufSizeConf[0], 2))
                                                            maptRow.fire_decision = "по двум датчикам в любых шлейфах";

                                                        // Bytes 1 and 2 are single-byte settings: the zone
                                                        // and the start-confirmation wait time. Bytes 5, 8
                                                        // and 9 likewise give the start delay, the reset off
                                                        // time and the reset ignore time.
                                                        maptRow.zone = bufSizeConf[1];
                                                        maptRow.wait_start_confirm_time = bufSizeConf[2];
                                                        //Time equipment_duration:
                                                        byte[] timAr = new byte[2];
                                                        // Bytes 3-4 and 6-7 are 16-bit values rebuilt with
                                                        // BitConverter in the machine's byte order. On a
                                                        // little-endian machine the low byte comes first, so
                                                        // 0x2C followed by 0x01 gives 300.
                                                        timAr[0] = bufSizeConf[3]; timAr[1] = bufSizeConf[4];
                                                        maptRow.equipment_duration = (byte)BitConverter.ToUInt16(timAr, 0);

                                                        maptRow.start_delay = bufSizeConf[5];
                                                        //Time start_duration:
                                                        timAr[0] = bufSizeConf[6]; timAr[1] = bufSizeConf[7];
                                                        maptRow.start_duration = BitConverter.ToUInt16(timAr, 0);

                                                        maptRow.reset_off_time = (byte)bufSizeConf[8];
                                                        maptRow.reset_ignore_time = (byte)bufSizeConf[9];
                                                        try
                                                        {
                                                            // Byte 10 is a notice code for the relay condition.
                                                            // If turning it into text throws, the exception is
                                                            // logged and the row is still added with that field
                                                            // left unset.
                                                            maptRow.crelay_condition = ZBUS.ZBUSBase.GetNoticeStringByCode((ZBUS.NOTICES)bufSizeConf[10]);
                                                        }
                                                        catch (Exception ps)
                                                        {
                                                            PelreVikMain.AddException(ps);
                                                        }
                                                        str = " ";

                                                        // The first diagnostic line also dumps the raw
                                                        // parameter page in hex.
                                                        PelreVikMain.AddUserLogEntry(
                                                        string.Format(" 1 страница VariantWork {0:x} WaitStart {1} WaitDocument {2} temp {3:x} LenghtStartTO {4:x} WaitReStart {5:x} LenghtStartPT1 {6:x} LenghtStart {7:x}",
                                                           maptRow.fire_decision, maptRow.wait_start_confirm, maptRow.wait_equipment_confirm, (bufSizeConf != null && bufSizeConf.Length > 0) ? ZBUS.StaticFunction.getDataText(bufSizeConf) : str,
                                                             maptRow.equipment_duration,
                                                            maptRow.wait_start_confirm_time, maptRow.start_delay, maptRow.start_duration
                                                            ));

                                                        PelreVikMain.AddUserLogEntry(
                                                          string.Format("  IntervalStart {0:x} LenghtStop {1:x} TimeNODO {2:x} ZoneK {3:x} NoteErrorKod1 {4:x} NoteActionKod1{5:x}  NoteActionKod2 {6:x} NoteActionKod2 {7:x}",
                                                           maptRow.start_interval, maptRow.reset_off_time, maptRow.reset_ignore_time, maptRow.zone, maptRow.user_notice_open_circuit,
                                                           maptRow.user_notice_1, maptRow.user_notice_2, maptRow.user_notice_short_circuit
                                                            ));

                                                        {
                                                            keyText = n_tom * 256 + 2;
                                                            bufText = this.GetOneReadConfSize(keyText);
                                                            if (bufText != null)
                                                                maptRow.text = ZBUS.StaticFunction.SetTextString(bufText);
                                                        }

                                                        // The parameter row is added and committed before
                                                        // any loop row is built.
                                                        target.ph_mapt.Addph_maptRow(maptRow);
                                                        target.ph_mapt.AcceptChanges();

                                                        // Seven loops are decoded from status bytes 11 to
                                                        // 17. numOffset steps through 0, 4, 8 and 12 every
                                                        // two loops, and portOffset drops from 2 to 1 for
                                                        // the last loop. The loop number is numOffset + 1 +
                                                        // j%2 + portOffset*addresOffset. With addresOffset 0
                                                        // this gives 1, 2, 5, 6, 9, 10, 13; with
                                                        // addresOffset 1 it gives 3, 4, 7, 8, 11, 12, 14.
                                                        byte countErrs = 7;

                                                        byte statusOffset = 11;
                                                        byte numOffset = 0;
                                                        byte portOffset = 2;//2 loops per port
                                                        for (byte j = 0; j < countErrs; j++)
                                                        {
                                                            if (j == 2) numOffset = 4;
                                                            if (j == 4) numOffset = 8;
                                                            if (j == 6)
                                                            {
                                                                numOffset = 12;
                                                                portOffset = 1;
                                                            }

                                                            mapt_loopsRow = target.mapt_loops.Newmapt_loopsRow();
                                                            mapt_loopsRow.mapt_address = this.FullAdress;
                                                            mapt_loopsRow.loop_number = (byte)(numOffset + 1 + j % 2 + portOffset * addresOffset);//26.02.18
                                                            // In each status byte, bit 0 enables the loop and
                                                            // bit 1 sets reask. Bit 7 picks normally closed when
                                                            // set and normally open when clear, so those two
                                                            // flags are always opposite.
                                                            mapt_loopsRow.enabled = ZBUS.StaticFunction.TESTBIT(bufSizeConf[j + statusOffset], 0);
                                                            mapt_loopsRow.reask = ZBUS.StaticFunction.TESTBIT(bufSizeConf[j + statusOffset], 1);

                                                            #region old                                                            
                                                            if (ZBUS.StaticFunction.TESTBIT(bufSizeConf[j + statusOffset], 7))
                                                            {
                                                                mapt_loopsRow.isnormalclosed = true;
                                                                mapt_loopsRow.isnormalopen = false;
                                                            }
                                                            else
                                                            {
                                                                mapt_loopsRow.isnormalclosed = false;
                                                                mapt_loopsRow.isnormalopen = true;
                                                            }
                                                            #endregion

                                                            keyText = n_tom * 256 + j + 3;
                                                            bufText = this.GetOneReadConfSize(keyText);
                                                            if (bufText != null)
                                                                mapt_loopsRow.text = ZBUS.StaticFunction.SetTextString(bufText);
                                                            target.mapt_loops.Addmapt_loopsRow(mapt_loopsRow);
                                                            // Each loop row is committed as soon as it is added.
                                                            target.mapt_loops.AcceptChanges();
                                                        }
                                                    }
                                                    catch (Exception ex)
                                                    {
                                                        PelreVikMain.AddException(ex);
                                                    }
                                                }
                                            }
                                        }//Параметры
                                        break;
                                }//переключатель по номерам портов
                            }
                        }//Конец цикла основного цикла просмотра секций конфигурации                          
                    }
                }
            }
            catch (Exception e)
            {
                // Anything that escapes the inner catches is logged here and the method returns
                // normally, so callers never see an exception from this routine.
                PelreVikMain.AddException(e);
            }
        }//FormTableDown_MaptE()

        /// <summary>
        /// Формирование базы данных по новой схеме из памяти компьютера
        /// После считывания конфигурации
        /// 1) считывание общего объема конфигурации m_countSizeConf
        /// 2) формирование списка ключей всех секций файла конфигурации        
        /// </summary>
        public void FormTableDown_HOCHIKI_LC(CfgDataSet target, byte adapterAdres, bool fromSizeConf)
        {

            //All zones_f read from DataBase to dictionary structure
            SortedList<ushort, CfgDataSet.zones_fRow> sortedZones_F = new SortedList<ushort, CfgDataSet.zones_fRow>();
            // Built the same way as in the MaptE routine. This method has no enclosing try block,
            // so a repeated zone number here, or any other exception outside the per-zone catch
            // below, reaches the caller.
            foreach (CfgDataSet.zones_fRow row in target.zones_f.Rows) sortedZones_F.Add(row.number, row);

          

            //Удаление устройства из базы данных
            CfgDataSet.devicesRow devRow = target.devices.FindByaddress(FullAdress);
            // Old rows are removed only when the devices table holds this address. The ph_lc row
            // is removed, along with all hochiki_devices, hochiki_io and hochiki_zones rows whose
            // lc_address equals FullAdress, and each table is committed in turn.
            if (devRow != null)
            {
                target.devices.RemovedevicesRow(devRow);
                target.devices.AcceptChanges();
                CfgDataSet.ph_lcRow ph_lcRow = target.ph_lc.FindByaddress(FullAdress);
                if (ph_lcRow != null)
                {
                    target.ph_lc.Removeph_lcRow(ph_lcRow);
                }
                target.ph_lc.AcceptChanges();
                CfgDataSet.hochiki_devicesRow[] hochiki_devicesRows = (CfgDataSet.hochiki_devicesRow[])target.hochiki_devices.Select(string.Format("lc_address={0}", FullAdress));
                if (hochiki_devicesRows != null)
                {
                    for (int i = 0; i < hochiki_devicesRows.Length; i++)
                    {
                        target.hochiki_devices.Removehochiki_devicesRow(hochiki_devicesRows[i]);
                    }
                }
                target.hochiki_devices.AcceptChanges();
                CfgDataSet.hochiki_ioRow[] hochiki_ioRows = (CfgDataSet.hochiki_ioRow[])target.hochiki_io.Select(string.Format("lc_address={0}", FullAdress));
                if (hochiki_ioRows != null)
                {
                    for (int i = 0; i < hochiki_ioRows.Length; i++)
                    {
                        target.hochiki_io.Removehochiki_ioRow(hochiki_ioRows[i]);
                    }
                }
                target.hochiki_io.AcceptChanges();
                CfgDataSet.hochiki_zonesRow[] hochiki_zonesRows = (CfgDataSet.hochiki_zonesRow[])target.hochiki_zones.Select(string.Format("lc_address={0}", FullAdress));
                if (hochiki_zonesRows != null)
                {
                    for (int i = 0; i < hochiki_zonesRows.Length; i++)
                    {
                        target.hochiki_zones.Removehochiki_zonesRow(hochiki_zonesRows[i]);
                    }
                }
                target.hochiki_zones.AcceptChanges();
            }

            {
                uint[] keyConf = null;//Массив ключей в секциях конфигурации
                int kol_size = 0; //Количество секций конфигурации (<=8)
                uint n_tom = 0; //Текущий том
                uint n_str = 0;//Текущая строка

                //Массив конфигурации
                byte[] bufSizeConf = null;
                //Массив конфигурации выходного канала
                byte[] bufIO = null;
                
                //Зоны
                CfgDataSet.hochiki_zonesRow hochiki_zonesRow = null;
                //Выходной канал
                CfgDataSet.hochiki_ioRow hochiki_ioRow = null;                
                //Устройства Hochiki
                CfgDataSet.hochiki_devicesRow hochiki_devicesRow = null;

                // The device row and a ph_lc row holding only the address are added and committed
                // before any section is read. The controller therefore appears in the tables even
                // when it has no usable sections.
                AddOneDeviceInDataSet(target);//Добавление устройства в базу данных

                CfgDataSet.ph_lcRow ph_lcRow = target.ph_lc.Newph_lcRow();
                ph_lcRow.address = this.FullAdress;
                target.ph_lc.Addph_lcRow(ph_lcRow); target.ph_lc.AcceptChanges();

                kol_size = this.ReadSizeConfCount();  //Получаем количество секций в конфигурации                 
                keyConf = this.GetReadConfKeyAll(); //Получаем ключи для всех секций конфигурации                 
                
                StringBuilder strb = new StringBuilder(string.Format("FormTableDown_HochikiLC->kol_size {0} :", kol_size));
                // As in the MaptE routine, the log line gives the count followed by every key in
                // hex.
                for (int j = 0; j < kol_size; j++)//Формирование строки для лога программы                 
                    strb.AppendFormat(" {0:x}", keyConf[j]);
                if (strb.Length > 0)
                    PelreVikMain.AddUserLogEntry(strb.ToString());//Выдача строки в лог программы

                if (kol_size > 0)
                {
                    //Основной цикл просмотра секций конфигурации считанной из памяти компьютера 
                    for (int i = 0; i < kol_size; i++)
                    {//Начало цикла основного цикла просмотра секций конфигурации
                        //Читаем одну секцию конфигурации
                        bufSizeConf = this.GetOneReadConfSize(keyConf[i]);
                        n_tom = keyConf[i] / 256;
                        n_str = keyConf[i] % 256;
                        if (bufSizeConf != null)
                        {
                            // A section is used only if it has bytes and its first byte is not
                            // 255. Volumes 5 and above are exempt from the 255 test, so a zone
                            // list that starts with 255 still reaches GetListNumZoneFromSizeConf.
                            if (bufSizeConf.Length > 0 && (bufSizeConf[0] != 255 || n_tom >= 5))
                            {
                                PelreVikMain.AddUserLogEntry(string.Format("{3}{4}FormTableDown_HochikiL?C->i {2} n_tom {0} n_str {1} {5}",
                                            (uint)n_tom, (byte)n_str, i, " %%", " _F:", ZBUS.StaticFunction.getDataText(bufSizeConf)));

                                switch (n_tom)//Определение типа секции бита потока
                                {
                                    case 2://Устройства                                            
                                        {
                                            // Repeats the volume-2 filter. Here continue moves the
                                            // outer for loop to the next section, rather than just
                                            // leaving the switch.
                                            if (bufSizeConf.Length <= 0 || (bufSizeConf[0] == 255)) continue;
                                            hochiki_devicesRow = target.hochiki_devices.Newhochiki_devicesRow();
                                            hochiki_devicesRow.lc_address = this.FullAdress;
                                            // The line number of a volume-2 section is the Hochiki
                                            // device address, and it is reused as the device
                                            // address for the I/O and zone rows.
                                            hochiki_devicesRow.hdev_adr = (byte)n_str;

                                            ZBUS.HOCHIKIDEVICES dev = ZBUS.HOCHIKIDEVICES.UNKNOWN;
                                            try
                                            {
                                                // Byte 0 is the device type code. UNKNOWN stays as
                                                // the fallback if the conversion throws, and the
                                                // stored type text comes from HOCHIKIBase.
                                                dev = (ZBUS.HOCHIKIDEVICES)bufSizeConf[0];
                                            }
                                            catch (Exception)
                                            {
                                                PelreVikMain.AddUserLogEntry(string.Format("{1} Несушествующий тип Hichiki {0}", bufSizeConf[0], "_DRV_WARNING_ "));

                                            }
                                            hochiki_devicesRow.type = ZBUS.HOCHIKIBase.GetTypeStringByCode(dev);
                                            target.hochiki_devices.Addhochiki_devicesRow(hochiki_devicesRow);
                                            target.hochiki_devices.AcceptChanges();

                                            //Входной-выходной канал Hochiki
                                            hochiki_ioRow =AddIOToHochikiTable(target, hochiki_ioRow, (byte)n_str, dev, 1,bufSizeConf);                                            
                                            bufIO = this.GetOneReadConfSize(256 * 3 + n_str);
                                            if (bufIO != null)
                                            {
                                                if (bufIO.Length > 0 && (bufIO[0] != 255))
                                                {
                                                    PelreVikMain.AddUserLogEntry(string.Format("{3}{4}FormTableDown_HochikiL?C->i {2} n_tom {0} n_str {1} {5}",
                                                        (uint)3, (byte)n_str, i, " %%", " _F:", ZBUS.StaticFunction.getDataText(bufSizeConf)));

                                                    hochiki_ioRow= AddIOToHochikiTable(target, hochiki_ioRow, (byte)n_str, dev, 2,bufIO);                                                         
                                                }
                                            }
                                            bufIO = this.GetOneReadConfSize(256 * 4 + n_str);
                                            if (bufIO != null)
                                            {
                                                if (bufIO.Length > 0 && (bufIO[0] != 255))
                                                {
                                                    PelreVikMain.AddUserLogEntry(string.Format("{3}{4}FormTableDown_HochikiL?C->i {2} n_tom {0} n_str {1} {5}",
                                                        (uint)4, (byte)n_str, i, " %%", " _F:", ZBUS.StaticFunction.getDataText(bufSizeConf)));

                                                    hochiki_ioRow = AddIOToHochikiTable(target, hochiki_ioRow, (byte)n_str, dev, 3, bufIO);                                                         
                                                }
                                            }
                                        }
                                        break;//Устройства                                    

                                    case 5://Блоки входы-выходы
                                    // Volumes 5 and 6 are zone lists for a device's outputs, with
                                    // the line as the device address. The output number is n_tom -
                                    // 4, so volume 5 gives output 1 and volume 6 gives output 2.
                                    case 6:
                                        {
                                            List<byte> nums = new List<byte>();
                                            // An empty section leaves nums empty and adds no rows.
                                            // Otherwise the zone numbers come from
                                            // GetListNumZoneFromSizeConf, and zero entries are
                                            // skipped below.
                                            if (bufSizeConf.Length > 0) nums = GetListNumZoneFromSizeConf(bufSizeConf);                                            
                                            for (int j = 0; j < nums.Count; j++)
                                            {
                                                try
                                                {
                                                    if (nums[j] != 0)
                                                    {
                                                        //Primary Key n_str,n_tom,zone_number
                                                        hochiki_zonesRow = target.hochiki_zones.Newhochiki_zonesRow();
                                                        hochiki_zonesRow.lc_address = this.FullAdress;
                                                        //Адрес устройства
                                                        hochiki_zonesRow.hdev_adr = (byte)n_str;
                                                        hochiki_zonesRow.output = (byte)(n_tom - 4); //is equipment output
                                                        hochiki_zonesRow.zone_number = nums[j];
                                                        target.hochiki_zones.Addhochiki_zonesRow(hochiki_zonesRow);
                                                    }
                                                }
                                                catch (Exception ex)
                                                {
                                                    // If adding a zone row throws, for instance on a key
                                                    // clash, the index, the controller address in hex,
                                                    // the line, the volume and the zone are logged
                                                    // before the exception. The walk then continues with
                                                    // the next number.
                                                    PelreVikMain.AddUserLogEntry(String.Format("ind {0}, FullAdress {1:x}, n_str {2} ,n_tom {3} ,zone {4}", j, FullAdress, n_str, n_tom, nums[j]));
                                                    PelreVikMain.AddException(ex);
                                                }
                                            }
                                            // All zone rows for this section are committed
                                            // together once the list has been walked.
                                            target.hochiki_zones.AcceptChanges();
                                        }
                                        break;//Зоны
                                }//переключатель по номерам портов
                            }
                        }                      
                    }//Конец цикла основного цикла просмотра секций конфигурации                          
                }
            }
        }//FormTableDown_HOCHIKI_LC()
    }
    #endregion
}
