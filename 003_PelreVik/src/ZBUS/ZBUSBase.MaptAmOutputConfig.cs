/*
 * Converts one device's settings from the PelreVik.CfgDataSet configuration into jagged byte
 * arrays, with one method for each of three block families: the ph_mapt blocks (GetConfigMapt),
 * the ph_mapt rows laid out for the BLiZ-1S block (GetConfigMaptCB), and the ph_amout output
 * modules (GetConfigAmOutput). Each method looks up the device's row by devrow.address and returns
 * null when there is none. Otherwise it fills numbered outer slots with fixed-size byte blocks:
 * settings, 20-byte Windows-1251 names, per-zone notice codes and zone bitmasks. In GetConfigMapt
 * and GetConfigAmOutput the version number numPr selects the byte layout, and every notice string
 * becomes a byte through GetCodeByNoticeString. Slot 0 of the outer array is never filled, and
 * some catch blocks write default values back into the dataset rows, so a call can change srvdata.
 */
using System;
using System.Text;
using System.Windows.Forms;

namespace ZBUS
{
    public sealed partial class ZBUSBase
    {
        /// <summary>
        /// функция проверяет тип блока ПХ, получает его конфигурацию и переводит ее в нужнный формат
        /// </summary>
        /// <param name="srvdata">конфигурация</param>
        /// <param name="devrow">ссылка на DataRow в конфигурации</param>
        static public byte[][][] GetConfigMapt(PelreVik.CfgDataSet srvdata, DEVICES type, PelreVik.CfgDataSet.devicesRow devrow, UInt32 numPr)
        {
            // Looks up the ph_mapt row by the device address. When no row matches, every branch of
            // the switch below returns null instead of an empty layout.
            PelreVik.CfgDataSet.ph_maptRow maptrow = srvdata.ph_mapt.FindByaddress(devrow.address);
            byte[][][] res = null;

            // Any version number above 1000 is treated as layout 24. For example, numPr 2005 takes
            // the same path as 24 and 25. GetConfigAmOutput divides by 1000 instead, so the two
            // methods map large values differently.
            if (numPr > 1000)
                numPr = 24;
            // Case 23 and the default branch build the same older layout: a 28-byte settings block
            // with one byte per loop packed after the settings. Cases 24 and 25 build an 18-byte
            // settings block, a separate array with two bytes per loop, and a zone notification
            // bitmask.
            switch (numPr)
            {
                case 23:
                    if (maptrow != null)
                    {
                        // This layout fills outer slots 1 (settings and names), 3 (zone notice
                        // codes) and 4 (block control codes). Slots 0 and 2 stay null.
                        res = new byte[5][][];
                        //Основные настройки
                        res[1] = new byte[16][];
                        // Bytes 0 to 13 of res[1][0] are device settings. Each loop's flag byte
                        // sits at index 13 + loop number, so the 28 bytes hold loops 1 to 14.
                        res[1][0] = new byte[28];
                        // Byte 0 is built by adding independent flag values to a base of 3 or 1.
                        // For example, start confirmation on, equipment confirmation on, decision
                        // 2IN3, and a non-gas type with activation on reset give 3 + 4 + 8 + 64 =
                        // 79.
                        if (maptrow.wait_start_confirm)
                            res[1][0][0] = 3;
                        else
                            res[1][0][0] = 1;
                        if (maptrow.wait_equipment_confirm)
                            res[1][0][0] += 4;

                        // The 2IN1 branch assigns the byte to itself, so it adds nothing. Only
                        // 2IN3 (+8) and 2INANY (+16) add a value, and any other decision string
                        // also adds none.
                        if (maptrow.fire_decision == FEMSTR_FIREDECISION_2IN1)
                            res[1][0][0] = (byte)(res[1][0][0]);

                        else if (maptrow.fire_decision == FEMSTR_FIREDECISION_2IN3)
                            res[1][0][0] += 8;
                        else if (maptrow.fire_decision == FEMSTR_FIREDECISION_2INANY)
                            res[1][0][0] += 16;

                        // тип прибора
                        if (type != DEVICES.FEM_GAS && maptrow.activation_on_reset)
                            res[1][0][0] += 64;

                        // The +32 value depends on the row's modification string. It is
                        // independent of the type argument, which gates the +64 value just above.
                        if (maptrow.modification == DEVSTR_FEM_GAS)
                            res[1][0][0] += 32;

                        // These row fields go straight into single bytes. Only start_interval is
                        // split into two bytes, low byte first: 300 becomes 0x2C at byte 5 and
                        // 0x01 at byte 6. start_duration and zone keep only their low byte.
                        res[1][0][1] = maptrow.equipment_duration;
                        res[1][0][2] = maptrow.wait_start_confirm_time;
                        res[1][0][3] = maptrow.start_delay;
                        res[1][0][4] = (byte)(maptrow.start_duration & 0xff);
                        res[1][0][5] = (byte)(maptrow.start_interval & 0xff);
                        res[1][0][6] = (byte)(maptrow.start_interval >> 8);
                        res[1][0][7] = maptrow.reset_off_time;
                        res[1][0][8] = maptrow.reset_ignore_time;
                        res[1][0][9] = (byte)(maptrow.zone & 0xff);
                        // Bytes 10 to 13 hold notice codes cast to byte. Byte 13 is the last
                        // settings byte; loop 1's flag byte follows at index 14.
                        res[1][0][10] = (byte)GetCodeByNoticeString(maptrow.user_notice_open_circuit);
                        res[1][0][11] = (byte)GetCodeByNoticeString(maptrow.user_notice_1);
                        res[1][0][12] = (byte)GetCodeByNoticeString(maptrow.user_notice_2);
                        res[1][0][13] = (byte)GetCodeByNoticeString(maptrow.user_notice_short_circuit);
                        // название тсс
                        if (maptrow.text.Length > 0)
                        {
                            // The device name goes into res[1][1] as a 20-byte field. A new byte
                            // array starts zeroed, so a shorter name is zero-padded. With empty
                            // text, the slot stays null.
                            res[1][1] = new byte[20];
                            // Encoding.Convert turns the UTF-16 bytes into Windows-1251, one byte
                            // per character. Array.Copy needs the result to fit the 20-byte field,
                            // so the name must be at most 20 characters.
                            byte[] temp = System.Text.Encoding.Convert(System.Text.Encoding.Unicode, System.Text.Encoding.GetEncoding(1251), System.Text.Encoding.Unicode.GetBytes(maptrow.text));
                            Array.Copy(temp, 0, res[1][1], 0, temp.Length);
                        }
                        // шлейфы
                        PelreVik.CfgDataSet.mapt_loopsRow[] mapt_loopsrows = maptrow.Getmapt_loopsRows();
                        foreach (PelreVik.CfgDataSet.mapt_loopsRow mapt_loopsrow in mapt_loopsrows)
                        {
                            // A loop byte is 1 if enabled (else 0), plus 2 for re-ask, plus a
                            // fixed value per loop number, plus 128 for normally closed. Example:
                            // loop 3, enabled, with re-ask, gives 1 + 2 + 44 = 47 at index 16.
                            if (mapt_loopsrow.enabled)
                                res[1][0][13 + (int)mapt_loopsrow.loop_number] = 1;
                            else
                                res[1][0][13 + (int)mapt_loopsrow.loop_number] = 0;
                            if (mapt_loopsrow.reask)
                                res[1][0][13 + (int)mapt_loopsrow.loop_number] += 2;

                            // The per-loop values are added as written. Loops 7 and 10 use
                            // different values for FEM_GAS than for other types. Loop 13 and loop
                            // MaxBunsInputForAdapter both add 52, and a loop number not in this
                            // chain adds nothing.
                            if (mapt_loopsrow.loop_number == 1)
                                res[1][0][13 + mapt_loopsrow.loop_number] += 48;
                            else if (mapt_loopsrow.loop_number == 2)
                                res[1][0][13 + mapt_loopsrow.loop_number] += 40;
                            else if (mapt_loopsrow.loop_number == 3)
                                res[1][0][13 + mapt_loopsrow.loop_number] += 44;
                            else if (mapt_loopsrow.loop_number == 4)
                                res[1][0][13 + mapt_loopsrow.loop_number] += 36;
                            else if (mapt_loopsrow.loop_number == 5)
                                res[1][0][13 + mapt_loopsrow.loop_number] += 4;
                            else if (mapt_loopsrow.loop_number == 6)
                                res[1][0][13 + mapt_loopsrow.loop_number] += 4;
                            else if (mapt_loopsrow.loop_number == 7)
                            {
                                // On FEM_GAS, loop 7 adds 4, the same as loops 5 and 6. Other
                                // types add 16.
                                if (type == DEVICES.FEM_GAS)
                                    res[1][0][13 + mapt_loopsrow.loop_number] += 4;
                                else
                                    res[1][0][13 + mapt_loopsrow.loop_number] += 16;
                            }
                            else if (mapt_loopsrow.loop_number == 8)
                                res[1][0][13 + mapt_loopsrow.loop_number] += 32;
                            else if (mapt_loopsrow.loop_number == 9)
                                res[1][0][13 + mapt_loopsrow.loop_number] += 8;
                            else if (mapt_loopsrow.loop_number == 10)
                            {
                                // For loop 10, FEM_GAS adds 20 and other types add 24. The enable,
                                // re-ask and normally-closed parts of the byte are the same for
                                // both.
                                if (type == DEVICES.FEM_GAS)
                                    res[1][0][13 + mapt_loopsrow.loop_number] += 20;
                                else
                                    res[1][0][13 + mapt_loopsrow.loop_number] += 24;
                            }
                            else if (mapt_loopsrow.loop_number == 11)
                                res[1][0][13 + mapt_loopsrow.loop_number] += 28;
                            else if (mapt_loopsrow.loop_number == 12)
                                res[1][0][13 + mapt_loopsrow.loop_number] += 12;
                            else if (mapt_loopsrow.loop_number == 13)
                                res[1][0][13 + mapt_loopsrow.loop_number] += 52;
                            else if (mapt_loopsrow.loop_number == MaxBunsInputForAdapter)
                                res[1][0][13 + mapt_loopsrow.loop_number] += 52;
                            // Here the | operator on bools is a plain OR of the three comparisons.
                            // In this layout only loops 5, 6 and 7 can receive the +128
                            // normally-closed value.
                            if ((mapt_loopsrow.loop_number == 5 | mapt_loopsrow.loop_number == 6 | mapt_loopsrow.loop_number == 7) && mapt_loopsrow.isnormalclosed == true)
                                res[1][0][13 + mapt_loopsrow.loop_number] += 128;
                            // название шлейфа
                            if (mapt_loopsrow.text.Length > 0)
                            {
                                // Loop names go to res[1][1 + loop number], right after the device
                                // name in res[1][1]. The 16-entry array fits loop names 1 to 14,
                                // and each name must also fit in 20 bytes.
                                res[1][1 + mapt_loopsrow.loop_number] = new byte[20];
                                byte[] temp = System.Text.Encoding.Convert(System.Text.Encoding.Unicode, System.Text.Encoding.GetEncoding(1251), System.Text.Encoding.Unicode.GetBytes(mapt_loopsrow.text));
                                Array.Copy(temp, 0, res[1][1 + mapt_loopsrow.loop_number], 0, temp.Length);
                            }
                        }
                        //уведомления зон
                        res[3] = new byte[24][];
                        // Zone notice codes are stored one byte per zone in 24 chunks of 32 bytes,
                        // covering zones 0 to 767. For example, zone 70 goes to chunk 2, position
                        // 6.
                        PelreVik.CfgDataSet.mapt_zonesRow[] mapt_zonesrows = maptrow.Getmapt_zonesRows();
                        foreach (PelreVik.CfgDataSet.mapt_zonesRow mapt_zonesrow in mapt_zonesrows)
                        {
                            int uzl = (int)mapt_zonesrow.zone_number / 32;
                            int uzb = (int)mapt_zonesrow.zone_number % 32;
                            // A chunk is created only when a zone in its range is configured.
                            // Chunks with no configured zones are returned as null rather than as
                            // 32 zero bytes.
                            if (res[3][uzl] == null)
                                res[3][uzl] = new byte[32];
                            res[3][uzl][uzb] = (byte)GetCodeByNoticeString(mapt_zonesrow.condition);
                        }
                        //Управление блокировкой
                        res[4] = new byte[8][];
                        // Block control codes use the same zone / 32 and zone % 32 split, but with
                        // 8 chunks, so zone numbers must be 0 to 255.
                        PelreVik.CfgDataSet.mapt_blocksRow[] mapt_blocksrows = maptrow.Getmapt_blocksRows();
                        foreach (PelreVik.CfgDataSet.mapt_blocksRow mapt_blocksrow in mapt_blocksrows)
                        {
                            int uzl = (int)mapt_blocksrow.zone_number / 32;
                            int uzb = (int)mapt_blocksrow.zone_number % 32;
                            if (res[4][uzl] == null)
                                res[4][uzl] = new byte[32];
                            res[4][uzl][uzb] = (byte)GetCodeByNoticeString(mapt_blocksrow.condition);
                        }
                    }
                    else
                        res = null;
                    break;
                // Versions 24 and 25 share one layout. Version numbers above 1000 also arrive
                // here, through the remap at the top of the method.
                case 24:
                case 25:

                    if (maptrow != null)
                    {
                        // This layout fills slots 1 to 4: settings and names in 1, a zone
                        // notification bitmask in 2, zone notice codes in 3 and block control
                        // codes in 4.
                        res = new byte[5][][];
                        //Основные настройки
                        res[1] = new byte[17][];
                        // Byte 0 uses the same additive values as the older layout plus 0x80. Byte
                        // 1 is a second flag byte, which shifts all later settings one place
                        // compared with case 23.
                        res[1][0] = new byte[18];
                        if (maptrow.wait_start_confirm)
                            res[1][0][0] = 3;
                        else
                            res[1][0][0] = 1;
                        if (maptrow.wait_equipment_confirm)
                            res[1][0][0] += 4;


                        if (maptrow.fire_decision == FEMSTR_FIREDECISION_2IN1)
                        {
                            res[1][0][0] = (byte)(res[1][0][0]);
                        }
                        else if (maptrow.fire_decision == FEMSTR_FIREDECISION_2IN3)
                            res[1][0][0] += 8;
                        else if (maptrow.fire_decision == FEMSTR_FIREDECISION_2INANY)
                            res[1][0][0] += 16;
                        if (maptrow.modification == DEVSTR_FEM_GAS)
                            res[1][0][0] += 32;
            
                        // тип прибора
                        if (type != DEVICES.FEM_GAS && maptrow.activation_on_reset)
                            res[1][0][0] += 64;
            
                        // The 0x80 value tops off byte 0. Example: start confirmation off (1),
                        // 2INANY (+16), gas modification (+32) and PT2 logic (+128) give 177.
                        if (maptrow.logic_of_operation_PT2)
                            res[1][0][0] += (byte)0x80;
            
                        // Byte 1 is 1 for the query timeout flag, plus 2 for DO_Managemrnt_TO, so
                        // its values run from 0 to 3.
                        if(maptrow.qweryTimeOut==true)
                            res[1][0][1] = 1;
                        else
                            res[1][0][1] = 0;
                        if (maptrow.DO_Managemrnt_TO == true)
                            res[1][0][1] += 2;

                        // These are the same fields as in the older layout, one index later.
                        // start_interval is still split low byte then high byte, now at bytes 6
                        // and 7, and byte 10 adds the query timeout value.
                        res[1][0][2] = maptrow.equipment_duration;
                        res[1][0][3] = maptrow.wait_start_confirm_time;
                        res[1][0][4] = maptrow.start_delay;
                        res[1][0][5] = (byte)(maptrow.start_duration & 0xff);
                        res[1][0][6] = (byte)(maptrow.start_interval & 0xff);
                        res[1][0][7] = (byte)(maptrow.start_interval >> 8);
                        res[1][0][8] = maptrow.reset_off_time;
                        res[1][0][9] = maptrow.reset_ignore_time;
                        res[1][0][10] = maptrow.qweryTimeOutValue;
                        res[1][0][11] = (byte)(maptrow.zone & 0xff);
                        // If reading timeWaitPt2 throws, the catch first writes 0 into the dataset
                        // row and then sends 0. This changes srvdata, and later reads of the
                        // column return 0.
                        try
                        {
                            res[1][0][12] = maptrow.timeWaitPt2;
                        }
                        catch (Exception ex)
                        {
                            maptrow.timeWaitPt2 = 0;
                            res[1][0][12] = 0;
                        }
                        // Bytes 13 to 17 hold notice codes, with user_notice_2 at index
                        // MaxBunsInputForAdapter. The codes at 13, 15 and that index can be reset
                        // to 0 later by the loop 12 check.
                        res[1][0][13] = (byte)GetCodeByNoticeString(maptrow.user_notice_1);
                        res[1][0][MaxBunsInputForAdapter] = (byte)GetCodeByNoticeString(maptrow.user_notice_2);
                        res[1][0][15] = (byte)GetCodeByNoticeString(maptrow.user_notice_open_circuit);                        
                        res[1][0][16] = (byte)GetCodeByNoticeString(maptrow.Fire_Equipment1);// оповещение "Управление ПУ"
                        res[1][0][17] = (byte)GetCodeByNoticeString(maptrow.Managment_TO);// оповещение "Тревога обслуживания"

                        // шлейфы
                        int schetBit = -1; // счетчик бит в массиве шлейфов
                        PelreVik.CfgDataSet.mapt_loopsRow[] mapt_loopsrows = maptrow.Getmapt_loopsRows();
                        // The loop array is created before the loop, so with no loop rows it is
                        // sent as 28 zero bytes. That room is 14 flag/barrier pairs.
                        res[1][1] = new byte[28];
                        foreach (PelreVik.CfgDataSet.mapt_loopsRow mapt_loopsrow in mapt_loopsrows)
                        {
                            // A disabled loop 12 clears the notice codes at bytes 13, 15 and
                            // MaxBunsInputForAdapter. This check runs after those bytes were
                            // filled above, so the order of the two steps matters.
                            if ((int)mapt_loopsrow.loop_number == 12)
                            {
                                if (!mapt_loopsrow.enabled)
                                {
                                    res[1][0][15] = 0; // оповещение "Обрыв КЛ"
                                    res[1][0][MaxBunsInputForAdapter] = 0; // оповещение "Комп.ХЗ"                                   
                                    res[1][0][13] = 0; // оповещение "Пожар 1" 
                                }
                            }
                            // The flag byte uses the same parts as the older layout (enable,
                            // re-ask, per-loop value, normally closed). It goes into res[1][1] at
                            // the running position instead of after the settings.
                            if (mapt_loopsrow.enabled)
                                res[1][1][schetBit + mapt_loopsrow.loop_number] = 1;
                            else
                                res[1][1][schetBit + mapt_loopsrow.loop_number] = 0;
                            if (mapt_loopsrow.reask)
                                res[1][1][schetBit + mapt_loopsrow.loop_number] += 2;

                            // These per-loop values match the older layout, including the FEM_GAS
                            // split for loops 7 and 10.
                            if (mapt_loopsrow.loop_number == 1)
                                res[1][1][schetBit + mapt_loopsrow.loop_number] += 48;
                            else if (mapt_loopsrow.loop_number == 2)
                                res[1][1][schetBit + mapt_loopsrow.loop_number] += 40;
                            else if (mapt_loopsrow.loop_number == 3)
                                res[1][1][schetBit + mapt_loopsrow.loop_number] += 44;
                            else if (mapt_loopsrow.loop_number == 4)
                                res[1][1][schetBit + mapt_loopsrow.loop_number] += 36;
                            else if (mapt_loopsrow.loop_number == 5)
                                res[1][1][schetBit + mapt_loopsrow.loop_number] += 4;
                            else if (mapt_loopsrow.loop_number == 6)
                                res[1][1][schetBit + mapt_loopsrow.loop_number] += 4;
                            else if (mapt_loopsrow.loop_number == 7)
                            {
                                if (type == DEVICES.FEM_GAS)
                                    res[1][1][schetBit + mapt_loopsrow.loop_number] += 4;
                                else
                                    res[1][1][schetBit + mapt_loopsrow.loop_number] += 16;
                            }
                            else if (mapt_loopsrow.loop_number == 8)
                                res[1][1][schetBit + mapt_loopsrow.loop_number] += 32;
                            else if (mapt_loopsrow.loop_number == 9)
                                res[1][1][schetBit + mapt_loopsrow.loop_number] += 8;
                            else if (mapt_loopsrow.loop_number == 10)
                            {
                                if (type == DEVICES.FEM_GAS)
                                    res[1][1][schetBit + mapt_loopsrow.loop_number] += 20;
                                else
                                    res[1][1][schetBit + mapt_loopsrow.loop_number] += 24;
                            }
                            else if (mapt_loopsrow.loop_number == 11)
                                res[1][1][schetBit + mapt_loopsrow.loop_number] += 28;
                            else if (mapt_loopsrow.loop_number == 12)
                                res[1][1][schetBit + mapt_loopsrow.loop_number] += 12;
                            else if (mapt_loopsrow.loop_number == 13)
                                res[1][1][schetBit + mapt_loopsrow.loop_number] += 52;
                            else if (mapt_loopsrow.loop_number == MaxBunsInputForAdapter)
                                res[1][1][schetBit + mapt_loopsrow.loop_number] += 52;
                            // In this layout loops 5, 6, 7, 8, 11 and 12 can receive the +128
                            // normally-closed value, three more loops than in the older layouts.
                            if ((mapt_loopsrow.loop_number == 5 | mapt_loopsrow.loop_number == 6 | mapt_loopsrow.loop_number == 7 | mapt_loopsrow.loop_number == 8 | mapt_loopsrow.loop_number == 11 | mapt_loopsrow.loop_number == 12) && mapt_loopsrow.isnormalclosed == true)
                                res[1][1][schetBit + mapt_loopsrow.loop_number] += 128;
                            // The byte after each flag byte is the barrier flag. It is 1 only for
                            // loops 5 to 12 with Barrier_on_a_loop set. Every other loop gets an
                            // explicit 0, so each pair stays complete.
                            if (mapt_loopsrow.loop_number == 5 | mapt_loopsrow.loop_number == 6 | mapt_loopsrow.loop_number == 7 | mapt_loopsrow.loop_number == 8 | mapt_loopsrow.loop_number == 9 | mapt_loopsrow.loop_number == 10 | mapt_loopsrow.loop_number == 11 | mapt_loopsrow.loop_number == 12)
                            {
                                if (mapt_loopsrow.Barrier_on_a_loop == true)
                                    res[1][1][mapt_loopsrow.loop_number + schetBit + 1] = 1;
                                else
                                    res[1][1][mapt_loopsrow.loop_number + schetBit + 1] = 0;
                            }
                            else
                            {
                                res[1][1][mapt_loopsrow.loop_number + schetBit + 1] = 0;
                            }
                            // The counter is increased after both bytes of the pair are written.
                            // When the next row's loop number is one higher, its flag byte lands
                            // two places later.
                            schetBit++;

                            // название шлейфа
                            if (mapt_loopsrow.text.Length > 0)
                            {
                                // Loop names start at res[1][3] for loop 1, because res[1][2] is
                                // kept for the device name written after this loop.
                                res[1][2 + mapt_loopsrow.loop_number] = new byte[20];
                                byte[] temp = System.Text.Encoding.Convert(System.Text.Encoding.Unicode, System.Text.Encoding.GetEncoding(1251), System.Text.Encoding.Unicode.GetBytes(mapt_loopsrow.text));
                                Array.Copy(temp, 0, res[1][2 + mapt_loopsrow.loop_number], 0, temp.Length);
                            }
                        }
                        //название ТСС
                        if (maptrow.text.Length > 0)
                        {
                            // The device name is written after the loops, into res[1][2]. Loop
                            // names start at index 3, so the two never overlap.
                            res[1][2] = new byte[20];
                            byte[] temp = System.Text.Encoding.Convert(System.Text.Encoding.Unicode, System.Text.Encoding.GetEncoding(1251), System.Text.Encoding.Unicode.GetBytes(maptrow.text));
                            Array.Copy(temp, 0, res[1][2], 0, temp.Length);
                        }
                        //массив оповещения
                        res[2] = new byte[1][];
                        res[2][0] = new byte[32];
                        PelreVik.CfgDataSet.mapt_notificationRow[] mapt_notificationrows = maptrow.Getmapt_notificationRows();
                        foreach (PelreVik.CfgDataSet.mapt_notificationRow mapt_notificationrow in mapt_notificationrows)
                        {
                            // The zone number splits into a byte index and a bit position. For
                            // example, zone 19 gives byte 2 and bit position 3, which are handed
                            // to SETBIT on that byte.
                            int uzl = (int)mapt_notificationrow.zone_number / 8;
                            byte uzb = (byte)(mapt_notificationrow.zone_number % 8);
                            SETBIT(ref res[2][0][uzl],uzb);
                        }
                        // Zone notice codes and block control codes use the same chunking as the
                        // older layout: 24 chunks and 8 chunks of 32 bytes.
                        res[3] = new byte[24][];
                        PelreVik.CfgDataSet.mapt_zonesRow[] mapt_zonesrows = maptrow.Getmapt_zonesRows();
                        foreach (PelreVik.CfgDataSet.mapt_zonesRow mapt_zonesrow in mapt_zonesrows)
                        {
                            int uzl = (int)mapt_zonesrow.zone_number / 32;
                            int uzb = (int)mapt_zonesrow.zone_number % 32;
                            if (res[3][uzl] == null)
                                res[3][uzl] = new byte[32];
                            res[3][uzl][uzb] = (byte)GetCodeByNoticeString(mapt_zonesrow.condition);
                        }
                        //Управление блокировкой
                        res[4] = new byte[8][];
                        PelreVik.CfgDataSet.mapt_blocksRow[] mapt_blocksrows = maptrow.Getmapt_blocksRows();
                        foreach (PelreVik.CfgDataSet.mapt_blocksRow mapt_blocksrow in mapt_blocksrows)
                        {
                            int uzl = (int)mapt_blocksrow.zone_number / 32;
                            int uzb = (int)mapt_blocksrow.zone_number % 32;
                            if (res[4][uzl] == null)
                                res[4][uzl] = new byte[32];
                            res[4][uzl][uzb] = (byte)GetCodeByNoticeString(mapt_blocksrow.condition);
                        }
                    }
                    else
                        res = null;
                    break;
                // Any other version, such as 0 or 22, gets the same layout as case 23, built by
                // identical steps.
                default:
                    if (maptrow != null)
                    {
                        res = new byte[5][][];
                        //Основные настройки
                        res[1] = new byte[16][];
                        res[1][0] = new byte[28];
                        if (maptrow.wait_start_confirm)
                            res[1][0][0] = 3;
                        else
                            res[1][0][0] = 1;
                        if (maptrow.wait_equipment_confirm)
                            res[1][0][0] += 4;

                        if (maptrow.fire_decision == FEMSTR_FIREDECISION_2IN1)
                            res[1][0][0] = (byte)(res[1][0][0]);

                        else if (maptrow.fire_decision == FEMSTR_FIREDECISION_2IN3)
                            res[1][0][0] += 8;
                        else if (maptrow.fire_decision == FEMSTR_FIREDECISION_2INANY)
                            res[1][0][0] += 16;

                        // тип прибора
                        if (type != DEVICES.FEM_GAS && maptrow.activation_on_reset)
                            res[1][0][0] += 64;

                        // In this branch, as in case 23, the +32 value follows the row's
                        // modification string and the +64 value follows the type argument.
                        if (maptrow.modification == DEVSTR_FEM_GAS)
                            res[1][0][0] += 32;

                        res[1][0][1] = maptrow.equipment_duration;
                        res[1][0][2] = maptrow.wait_start_confirm_time;
                        res[1][0][3] = maptrow.start_delay;
                        res[1][0][4] = (byte)(maptrow.start_duration & 0xff);
                        res[1][0][5] = (byte)(maptrow.start_interval & 0xff);
                        // start_interval again occupies two bytes, low byte first. start_duration
                        // keeps only its low byte.
                        res[1][0][6] = (byte)(maptrow.start_interval >> 8);
                        res[1][0][7] = maptrow.reset_off_time;
                        res[1][0][8] = maptrow.reset_ignore_time;
                        res[1][0][9] = (byte)(maptrow.zone & 0xff);
                        res[1][0][10] = (byte)GetCodeByNoticeString(maptrow.user_notice_open_circuit);
                        res[1][0][11] = (byte)GetCodeByNoticeString(maptrow.user_notice_1);
                        res[1][0][12] = (byte)GetCodeByNoticeString(maptrow.user_notice_2);
                        res[1][0][13] = (byte)GetCodeByNoticeString(maptrow.user_notice_short_circuit);
                        // название тсс
                        if (maptrow.text.Length > 0)
                        {
                            res[1][1] = new byte[20];
                            byte[] temp = System.Text.Encoding.Convert(System.Text.Encoding.Unicode, System.Text.Encoding.GetEncoding(1251), System.Text.Encoding.Unicode.GetBytes(maptrow.text));
                            Array.Copy(temp, 0, res[1][1], 0, temp.Length);
                        }
                        // шлейфы
                        PelreVik.CfgDataSet.mapt_loopsRow[] mapt_loopsrows = maptrow.Getmapt_loopsRows();
                        foreach (PelreVik.CfgDataSet.mapt_loopsRow mapt_loopsrow in mapt_loopsrows)
                        {
                            // The loop bytes use the same formula and indexes as in case 23,
                            // starting at index 14 for loop 1.
                            if (mapt_loopsrow.enabled)
                                res[1][0][13 + (int)mapt_loopsrow.loop_number] = 1;
                            else
                                res[1][0][13 + (int)mapt_loopsrow.loop_number] = 0;
                            if (mapt_loopsrow.reask)
                                res[1][0][13 + (int)mapt_loopsrow.loop_number] += 2;

                            if (mapt_loopsrow.loop_number == 1)
                                res[1][0][13 + mapt_loopsrow.loop_number] += 48;
                            else if (mapt_loopsrow.loop_number == 2)
                                res[1][0][13 + mapt_loopsrow.loop_number] += 40;
                            else if (mapt_loopsrow.loop_number == 3)
                                res[1][0][13 + mapt_loopsrow.loop_number] += 44;
                            else if (mapt_loopsrow.loop_number == 4)
                                res[1][0][13 + mapt_loopsrow.loop_number] += 36;
                            else if (mapt_loopsrow.loop_number == 5)
                                res[1][0][13 + mapt_loopsrow.loop_number] += 4;
                            else if (mapt_loopsrow.loop_number == 6)
                                res[1][0][13 + mapt_loopsrow.loop_number] += 4;
                            else if (mapt_loopsrow.loop_number == 7)
                            {
                                if (type == DEVICES.FEM_GAS)
                                    res[1][0][13 + mapt_loopsrow.loop_number] += 4;
                                else
                                    res[1][0][13 + mapt_loopsrow.loop_number] += 16;
                            }
                            else if (mapt_loopsrow.loop_number == 8)
                                res[1][0][13 + mapt_loopsrow.loop_number] += 32;
                            else if (mapt_loopsrow.loop_number == 9)
                                res[1][0][13 + mapt_loopsrow.loop_number] += 8;
                            else if (mapt_loopsrow.loop_number == 10)
                            {
                                if (type == DEVICES.FEM_GAS)
                                    res[1][0][13 + mapt_loopsrow.loop_number] += 20;
                                else
                                    res[1][0][13 + mapt_loopsrow.loop_number] += 24;
                            }
                            else if (mapt_loopsrow.loop_number == 11)
                                res[1][0][13 + mapt_loopsrow.loop_number] += 28;
                            else if (mapt_loopsrow.loop_number == 12)
                                res[1][0][13 + mapt_loopsrow.loop_number] += 12;
                            else if (mapt_loopsrow.loop_number == 13)
                                res[1][0][13 + mapt_loopsrow.loop_number] += 52;
                            else if (mapt_loopsrow.loop_number == MaxBunsInputForAdapter)
                                res[1][0][13 + mapt_loopsrow.loop_number] += 52;
                            if ((mapt_loopsrow.loop_number == 5 | mapt_loopsrow.loop_number == 6 | mapt_loopsrow.loop_number == 7) && mapt_loopsrow.isnormalclosed == true)
                                res[1][0][13 + mapt_loopsrow.loop_number] += 128;
                            // название шлейфа
                            if (mapt_loopsrow.text.Length > 0)
                            {
                                res[1][1 + mapt_loopsrow.loop_number] = new byte[20];
                                byte[] temp = System.Text.Encoding.Convert(System.Text.Encoding.Unicode, System.Text.Encoding.GetEncoding(1251), System.Text.Encoding.Unicode.GetBytes(mapt_loopsrow.text));
                                Array.Copy(temp, 0, res[1][1 + mapt_loopsrow.loop_number], 0, temp.Length);
                            }
                        }
                        //уведомления зон
                        res[3] = new byte[24][];
                        PelreVik.CfgDataSet.mapt_zonesRow[] mapt_zonesrows = maptrow.Getmapt_zonesRows();
                        foreach (PelreVik.CfgDataSet.mapt_zonesRow mapt_zonesrow in mapt_zonesrows)
                        {
                            int uzl = (int)mapt_zonesrow.zone_number / 32;
                            int uzb = (int)mapt_zonesrow.zone_number % 32;
                            if (res[3][uzl] == null)
                                res[3][uzl] = new byte[32];
                            res[3][uzl][uzb] = (byte)GetCodeByNoticeString(mapt_zonesrow.condition);
                        }
                        //Управление блокировкой
                        res[4] = new byte[8][];
                        PelreVik.CfgDataSet.mapt_blocksRow[] mapt_blocksrows = maptrow.Getmapt_blocksRows();
                        foreach (PelreVik.CfgDataSet.mapt_blocksRow mapt_blocksrow in mapt_blocksrows)
                        {
                            int uzl = (int)mapt_blocksrow.zone_number / 32;
                            int uzb = (int)mapt_blocksrow.zone_number % 32;
                            if (res[4][uzl] == null)
                                res[4][uzl] = new byte[32];
                            res[4][uzl][uzb] = (byte)GetCodeByNoticeString(mapt_blocksrow.condition);
                        }
                    }
                    else
                        res = null;
                    break;
            }
            // The result is null when the address has no ph_mapt row.
            return res;
        }
        /// <summary>
        /// возвращает байты блока БЛиЗ-1С
        /// </summary>
        static public byte[][][] GetConfigMaptCB(PelreVik.CfgDataSet srvdata, PelreVik.CfgDataSet.devicesRow devrow)
        {
            // Reads the same ph_mapt table as GetConfigMapt but takes no version number. It always
            // builds one fixed layout, or returns null when no row matches the address.
            PelreVik.CfgDataSet.ph_maptRow maptrow = srvdata.ph_mapt.FindByaddress(devrow.address);
            byte[][][] res = null;
            byte[] temp = null;
            if (maptrow != null)
            {
                // Slots 1, 3 and 4 are filled. Slots 0 and 2 stay null.
                res = new byte[5][][];

                // In res[1], entry 0 is an 18-byte settings block, entry 1 the device name, and
                // entries 2 to 8 the names of seven loop pairs.
                res[1] = new byte[9][];
                res[1][0] = new byte[18];
                // Byte 0 uses smaller values than GetConfigMapt: 1 for start confirmation, +2 for
                // 2IN3 and +4 for 2INANY. 2IN1 and any other decision add nothing, so the byte
                // ranges from 0 to 5.
                if (maptrow.wait_start_confirm)
                    res[1][0][0] = 1;
                else
                    res[1][0][0] = 0;

                if (maptrow.fire_decision == FEMSTR_FIREDECISION_2IN1)
                    res[1][0][0] = (byte)(res[1][0][0]);
                else if (maptrow.fire_decision == FEMSTR_FIREDECISION_2IN3)
                    res[1][0][0] += 2;
                else if (maptrow.fire_decision == FEMSTR_FIREDECISION_2INANY)
                    res[1][0][0] += 4;


                // Here zone moves to byte 1, and both equipment_duration and start_duration take
                // two bytes, low byte first. For example, an equipment duration of 600 gives 0x58
                // at byte 3 and 0x02 at byte 4.
                res[1][0][1] = (byte)(maptrow.zone & 0xff);
                res[1][0][2] = maptrow.wait_start_confirm_time;
                res[1][0][3] = (byte)(maptrow.equipment_duration & 0xff);
                res[1][0][4] = (byte)(maptrow.equipment_duration >> 8);
                res[1][0][5] = maptrow.start_delay;
                res[1][0][6] = (byte)(maptrow.start_duration & 0xff);
                res[1][0][7] = (byte)(maptrow.start_duration >> 8);
                res[1][0][8] = maptrow.reset_off_time;
                res[1][0][9] = maptrow.reset_ignore_time;
                // Byte 10 carries the code for crelay_condition, a field the GetConfigMapt layouts
                // do not send.
                res[1][0][10] = (byte)GetCodeByNoticeString(maptrow.crelay_condition);
                if (maptrow.text.Length > 0)
                {
                    // Same 20-byte device name field as in GetConfigMapt, so the text must be at
                    // most 20 characters.
                    res[1][1] = new byte[20];
                    temp = System.Text.Encoding.Convert(System.Text.Encoding.Unicode, System.Text.Encoding.GetEncoding(1251), System.Text.Encoding.Unicode.GetBytes(maptrow.text));
                    Array.Copy(temp, 0, res[1][1], 0, temp.Length);
                }
                PelreVik.CfgDataSet.mapt_loopsRow[] mapt_loopsrows = maptrow.Getmapt_loopsRows();
                // Loops are handled in pairs that share one settings byte and one name slot. If
                // both loops of a pair have rows, the one enumerated later overwrites the byte,
                // and also the name when its text is not empty.
                foreach (PelreVik.CfgDataSet.mapt_loopsRow mapt_loopsrow in mapt_loopsrows)
                {
                    // Loops 1 and 3 share byte 11 and name slot 2. The following pairs move one
                    // byte and one slot on each time: 2/4, 5/7, 6/8, 9/11, 10/12, and
                    // 13/MaxBunsInputForAdapter.
                    if (mapt_loopsrow.loop_number == 1 || mapt_loopsrow.loop_number == 3)
                    {
                        // A shared byte is 1 if enabled, plus 2 for re-ask, so 0 to 3. This layout
                        // has no per-loop values and no normally-closed or barrier flags.
                        if (mapt_loopsrow.enabled)
                            res[1][0][11] = 1;
                        else
                            res[1][0][11] = 0;
                        if (mapt_loopsrow.reask)
                            res[1][0][11] += 2;
                        if (mapt_loopsrow.text.Length > 0)
                        {
                            res[1][2] = new byte[20];
                            temp = System.Text.Encoding.Convert(System.Text.Encoding.Unicode, System.Text.Encoding.GetEncoding(1251), System.Text.Encoding.Unicode.GetBytes(mapt_loopsrow.text));
                            Array.Copy(temp, 0, res[1][2], 0, temp.Length);
                        }
                    }
                    if (mapt_loopsrow.loop_number == 2 || mapt_loopsrow.loop_number == 4)
                    {
                        if (mapt_loopsrow.enabled)
                            res[1][0][12] = 1;
                        else
                            res[1][0][12] = 0;
                        if (mapt_loopsrow.reask)
                            res[1][0][12] += 2;
                        if (mapt_loopsrow.text.Length > 0)
                        {
                            res[1][3] = new byte[20];
                            temp = System.Text.Encoding.Convert(System.Text.Encoding.Unicode, System.Text.Encoding.GetEncoding(1251), System.Text.Encoding.Unicode.GetBytes(mapt_loopsrow.text));
                            Array.Copy(temp, 0, res[1][3], 0, temp.Length);
                        }
                    }
                    if (mapt_loopsrow.loop_number == 5 || mapt_loopsrow.loop_number == 7)
                    {
                        if (mapt_loopsrow.enabled)
                            res[1][0][13] = 1;
                        else
                            res[1][0][13] = 0;
                        if (mapt_loopsrow.reask)
                            res[1][0][13] += 2;
                        if (mapt_loopsrow.text.Length > 0)
                        {
                            res[1][4] = new byte[20];
                            temp = System.Text.Encoding.Convert(System.Text.Encoding.Unicode, System.Text.Encoding.GetEncoding(1251), System.Text.Encoding.Unicode.GetBytes(mapt_loopsrow.text));
                            Array.Copy(temp, 0, res[1][4], 0, temp.Length);
                        }
                    }
                    // This pair's byte index is the constant MaxBunsInputForAdapter rather than a
                    // literal. Its name goes to slot 5.
                    if (mapt_loopsrow.loop_number == 6 || mapt_loopsrow.loop_number == 8)
                    {
                        if (mapt_loopsrow.enabled)
                            res[1][0][MaxBunsInputForAdapter] = 1;
                        else
                            res[1][0][MaxBunsInputForAdapter] = 0;
                        if (mapt_loopsrow.reask)
                            res[1][0][MaxBunsInputForAdapter] += 2;
                        if (mapt_loopsrow.text.Length > 0)
                        {
                            res[1][5] = new byte[20];
                            temp = System.Text.Encoding.Convert(System.Text.Encoding.Unicode, System.Text.Encoding.GetEncoding(1251), System.Text.Encoding.Unicode.GetBytes(mapt_loopsrow.text));
                            Array.Copy(temp, 0, res[1][5], 0, temp.Length);
                        }
                    }
                    if (mapt_loopsrow.loop_number == 9 || mapt_loopsrow.loop_number == 11)
                    {
                        if (mapt_loopsrow.enabled)
                            res[1][0][15] = 1;
                        else
                            res[1][0][15] = 0;
                        if (mapt_loopsrow.reask)
                            res[1][0][15] += 2;
                        if (mapt_loopsrow.text.Length > 0)
                        {
                            res[1][6] = new byte[20];
                            temp = System.Text.Encoding.Convert(System.Text.Encoding.Unicode, System.Text.Encoding.GetEncoding(1251), System.Text.Encoding.Unicode.GetBytes(mapt_loopsrow.text));
                            Array.Copy(temp, 0, res[1][6], 0, temp.Length);
                        }
                    }
                    if (mapt_loopsrow.loop_number == 10 || mapt_loopsrow.loop_number == 12)
                    {
                        if (mapt_loopsrow.enabled)
                            res[1][0][16] = 1;
                        else
                            res[1][0][16] = 0;
                        if (mapt_loopsrow.reask)
                            res[1][0][16] += 2;
                        if (mapt_loopsrow.text.Length > 0)
                        {
                            res[1][7] = new byte[20];
                            temp = System.Text.Encoding.Convert(System.Text.Encoding.Unicode, System.Text.Encoding.GetEncoding(1251), System.Text.Encoding.Unicode.GetBytes(mapt_loopsrow.text));
                            Array.Copy(temp, 0, res[1][7], 0, temp.Length);
                        }
                    }
                    // The last pair matches loop 13 or loop MaxBunsInputForAdapter and reports
                    // into byte 17 and name slot 8.
                    if (mapt_loopsrow.loop_number == 13 || mapt_loopsrow.loop_number == MaxBunsInputForAdapter)
                    {
                        if (mapt_loopsrow.enabled)
                            res[1][0][17] = 1;
                        else
                            res[1][0][17] = 0;
                        if (mapt_loopsrow.reask)
                            res[1][0][17] += 2;
                        if (mapt_loopsrow.text.Length > 0)
                        {
                            res[1][8] = new byte[20];
                            temp = System.Text.Encoding.Convert(System.Text.Encoding.Unicode, System.Text.Encoding.GetEncoding(1251), System.Text.Encoding.Unicode.GetBytes(mapt_loopsrow.text));
                            Array.Copy(temp, 0, res[1][8], 0, temp.Length);
                        }
                    }
                }
                //уведомления зон
                res[3] = new byte[8][];
                PelreVik.CfgDataSet.mapt_zonesRow[] mapt_zonesrows = maptrow.Getmapt_zonesRows();
                foreach (PelreVik.CfgDataSet.mapt_zonesRow mapt_zonesrow in mapt_zonesrows)
                {
                    int uzl = (int)mapt_zonesrow.zone_number / 32;
                    int uzb = (int)mapt_zonesrow.zone_number % 32;
                    if (res[3][uzl] == null)
                        res[3][uzl] = new byte[32];
                    res[3][uzl][uzb] = (byte)GetCodeByNoticeString(mapt_zonesrow.condition);
                }
                //Управление блокировкой
                res[4] = new byte[8][];
                PelreVik.CfgDataSet.mapt_blocksRow[] mapt_blocksrows = maptrow.Getmapt_blocksRows();
                foreach (PelreVik.CfgDataSet.mapt_blocksRow mapt_blocksrow in mapt_blocksrows)
                {
                    int uzl = (int)mapt_blocksrow.zone_number / 32;
                    int uzb = (int)mapt_blocksrow.zone_number % 32;
                    if (res[4][uzl] == null)
                        res[4][uzl] = new byte[32];
                    res[4][uzl][uzb] = (byte)GetCodeByNoticeString(mapt_blocksrow.condition);
                }
            }
            else
            {
                res = null;
            }
            return res;
        }
        /// <summary>
        /// возвращает байты одного типа блоков
        /// </summary>
        static public byte[][][] GetConfigAmOutput(PelreVik.CfgDataSet srvdata, DEVICES type, PelreVik.CfgDataSet.devicesRow devrow, UInt32 numPr)
        {
            // Reads the ph_amout table rather than ph_mapt. The result is null when no row has the
            // device's address.
            PelreVik.CfgDataSet.ph_amoutRow amuntrow = srvdata.ph_amout.FindByaddress(devrow.address);
            byte[][][] res = null;
            if (amuntrow != null)
            {
                // A version above 1000 is divided by 1000 using integer division. For example,
                // 2005 becomes 2 and 4999 becomes 4, while 1500 becomes 1 and takes the basic
                // layout.
                if (numPr > 1000)
                    numPr = numPr / 1000;
                // Versions 2 and 4 select the extended layout, with a control zone and message
                // codes per output plus a group record. Versions 1, 3 and any other value share
                // the basic layout.
                switch (numPr)
                {
                    case 2:
                    case 4:
                        // Slot 1 holds per-output records, slot 2 per-output zone bitmasks, and
                        // slot 3 one group record. Slot 0 stays null.
                        res = new byte[4][][];
                        // Output records are indexed by io_num - 1, so io_num must be 1 to 8.
                        res[1] = new byte[8][];
                        res[2] = new byte[8][];
                        res[3] = new byte[1][];
                        PelreVik.CfgDataSet.ph_amout_ioRow[] amuntioRows_2 = amuntrow.Getph_amout_ioRows();
                        foreach (PelreVik.CfgDataSet.ph_amout_ioRow amuntioRow in amuntioRows_2)
                        {
                            // An output whose activation code is 0 is skipped entirely. Its record
                            // and zone bitmask stay null even if zones are linked to it.
                            byte activation = (byte)GetCodeByNoticeString(amuntioRow.activation);
                            if (activation != 0)
                            {
                                // Extended 32-byte record: 0 control zone, 1 activation, 2
                                // deactivation, 3 and 4 message codes, 5-6 delay, 7-8 duration, 9
                                // overload flag, 10 off zone, 11 left at 0, and 12 to 31 the name.
                                if (res[1][amuntioRow.io_num - 1] == null)
                                    res[1][amuntioRow.io_num - 1] = new byte[32];
                                res[1][amuntioRow.io_num - 1][0] = amuntioRow.controlZone;
                                res[1][amuntioRow.io_num - 1][1] = activation;
                                res[1][amuntioRow.io_num - 1][2] = (byte)GetCodeByNoticeString(amuntioRow.deactivation);
                                res[1][amuntioRow.io_num - 1][3] = (byte)GetCodeByNoticeString(amuntioRow.activationMessage);
                                res[1][amuntioRow.io_num - 1][4] = (byte)GetCodeByNoticeString(amuntioRow.deactivationMessage);
                                // The high byte is written first in code, but the stored order is
                                // low byte then high byte. For example, a delay of 1000 puts 0xE8
                                // at byte 5 and 0x03 at byte 6.
                                res[1][amuntioRow.io_num - 1][6] = (byte)(amuntioRow.delay >> 8);
                                res[1][amuntioRow.io_num - 1][5] = (byte)(amuntioRow.delay & 0xff);
                                res[1][amuntioRow.io_num - 1][8] = (byte)(amuntioRow.duration >> 8);
                                res[1][amuntioRow.io_num - 1][7] = (byte)(amuntioRow.duration & 0xff);
                                res[1][amuntioRow.io_num - 1][9] = (amuntioRow.control_overload) ? (byte)1 : (byte)0;
                                // If reading offZone throws, the catch sets the dataset row's
                                // offZone to 0 and sends 0. This changes srvdata.
                                try
                                {
                                    res[1][amuntioRow.io_num - 1][10] = (byte)amuntioRow.offZone;
                                }
                                catch (Exception ex)
                                {
                                    amuntioRow.offZone = 0;
                                    res[1][amuntioRow.io_num - 1][10] = 0;
                                }
                                // The copy length is the text length capped at 20. Windows-1251
                                // uses one byte per character, so the name fills at most bytes 12
                                // to 31, and longer text is cut.
                                byte[] temp = System.Text.Encoding.Convert(System.Text.Encoding.Unicode, System.Text.Encoding.GetEncoding(1251), System.Text.Encoding.Unicode.GetBytes(amuntioRow.text));
                                Array.Copy(temp, 0, res[1][amuntioRow.io_num - 1], 12, (amuntioRow.text.Length > 20) ? 20 : amuntioRow.text.Length);

                                // Each linked zone becomes one bit: byte zone / 8, bit zone % 8.
                                // For example, zone 13 sets 0x20 in byte 1. The 32 bytes cover
                                // zones 0 to 255, and the bitmask is created only when at least
                                // one zone is linked.
                                PelreVik.CfgDataSet.modules_zonesRow[] moduleuzrows = amuntioRow.Getmodules_zonesRows();
                                foreach (PelreVik.CfgDataSet.modules_zonesRow moduleuzrow in moduleuzrows)
                                {
                                    if (res[2][amuntioRow.io_num - 1] == null)
                                        res[2][amuntioRow.io_num - 1] = new byte[32];
                                    byte uzl = (byte)(moduleuzrow.zone_number / 8);
                                    byte uzb = (byte)(moduleuzrow.zone_number % 8);
                                    res[2][amuntioRow.io_num - 1][uzl] |= (byte)(1 << uzb);
                                }
                            }
                        }
                        // The group record has 23 bytes: 0 flagControl, 1 numberZone, 2 left at 0,
                        // and 3 to 22 the zone text. It is created even when no output qualifies.
                        res[3][0] = new byte[23];
                        try
                        {
                            // If reading flagControl throws, it falls back to 1 and that value is
                            // written back into the row. numberZone below falls back to 0 without
                            // touching the row.
                            res[3][0][0] = amuntrow.flagControl;
                        }
                        catch (Exception ex)
                        {
                            amuntrow.flagControl = 1;
                            res[3][0][0] = amuntrow.flagControl;
                        }
                        try
                        {
                            res[3][0][1] = amuntrow.numberZone;
                        }
                        catch (Exception ex)
                        {
                            res[3][0][1] = 0;
                        }
                        // The zone text uses the same capped copy as the output names, into bytes
                        // 3 to 22.
                        byte[] temp2 = System.Text.Encoding.Convert(System.Text.Encoding.Unicode, System.Text.Encoding.GetEncoding(1251), System.Text.Encoding.Unicode.GetBytes(amuntrow.textZone));
                        Array.Copy(temp2, 0, res[3][0], 3, (amuntrow.textZone.Length > 20) ? 20 : amuntrow.textZone.Length);
                        break;
                    // Listing 1 and 3 next to default changes nothing: every version other than 2
                    // and 4 lands here.
                    case 1:
                    case 3:
                    default:
                        // The basic layout has three slots: 1 for output records and 2 for zone
                        // bitmasks. There is no group record, and slot 0 stays null.
                        res = new byte[3][][];
                        res[1] = new byte[8][];
                        res[2] = new byte[8][];
                        PelreVik.CfgDataSet.ph_amout_ioRow[] amuntioRows = amuntrow.Getph_amout_ioRows();
                        foreach (PelreVik.CfgDataSet.ph_amout_ioRow amuntioRow in amuntioRows)
                        {
                            byte activation = (byte)GetCodeByNoticeString(amuntioRow.activation);
                            if (activation != 0)
                            {
                                // Basic 27-byte record: 0 activation, 1 deactivation, 2-3 delay,
                                // 4-5 duration (low byte first), 6 overload flag, and 7 to 26 the
                                // name. There is no control zone, message code or off zone.
                                if (res[1][amuntioRow.io_num - 1] == null)
                                    res[1][amuntioRow.io_num - 1] = new byte[27];
                                res[1][amuntioRow.io_num - 1][0] = activation;
                                res[1][amuntioRow.io_num - 1][1] = (byte)GetCodeByNoticeString(amuntioRow.deactivation);
                                res[1][amuntioRow.io_num - 1][3] = (byte)(amuntioRow.delay >> 8);
                                res[1][amuntioRow.io_num - 1][2] = (byte)(amuntioRow.delay & 0xff);
                                res[1][amuntioRow.io_num - 1][5] = (byte)(amuntioRow.duration >> 8);
                                res[1][amuntioRow.io_num - 1][4] = (byte)(amuntioRow.duration & 0xff);
                                // The overload byte is written only for PH_OUTPUT_VOLTAGE. For
                                // every other type it keeps its initial 0.
                                if (type == DEVICES.PH_OUTPUT_VOLTAGE)
                                    res[1][amuntioRow.io_num - 1][6] = (amuntioRow.control_overload) ? (byte)1 : (byte)0;
                                byte[] temp = System.Text.Encoding.Convert(System.Text.Encoding.Unicode, System.Text.Encoding.GetEncoding(1251), System.Text.Encoding.Unicode.GetBytes(amuntioRow.text));
                                // The name starts at byte 7 and is capped at 20 bytes, so it ends
                                // at byte 26, the last byte of the record.
                                Array.Copy(temp, 0, res[1][amuntioRow.io_num - 1], 7, (amuntioRow.text.Length > 20) ? 20 : amuntioRow.text.Length);

                                // Zone bitmasks are built exactly as in the extended layout, one
                                // bit per zone over 32 bytes.
                                PelreVik.CfgDataSet.modules_zonesRow[] moduleuzrows = amuntioRow.Getmodules_zonesRows();
                                foreach (PelreVik.CfgDataSet.modules_zonesRow moduleuzrow in moduleuzrows)
                                {
                                    if (res[2][amuntioRow.io_num - 1] == null)
                                        res[2][amuntioRow.io_num - 1] = new byte[32];
                                    byte uzl = (byte)(moduleuzrow.zone_number / 8);
                                    byte uzb = (byte)(moduleuzrow.zone_number % 8);
                                    res[2][amuntioRow.io_num - 1][uzl] |= (byte)(1 << uzb);
                                }
                            }
                        }
                        break;

                }//конец switch	
            }
            else
                res = null;

            // The result is null when the address has no ph_amout row. Otherwise it is the array
            // built by the chosen layout.
            return res;
        }
    }
}
