/*
 * Builds the byte "volumes" of a device configuration file from rows of a CfgDataSet. The file is
 * a three-level jagged array indexed as file[tom][string][byte], and each Add… method fills its
 * own tom index: 4, 5, 6 and 7, commutator toms from 10, and Modbus slave toms from a caller-given
 * index plus entries in tom 2 and in two reset toms. The SetIPAdress overloads place four address
 * bytes at a given tom, string and offset, and SETBIT/TESTBIT handle single bits. The caller must
 * allocate the outer array beforehand. For the Modbus table it must also allocate the strings of
 * tom 2, of the reset toms and of the target toms, because those are written into without being
 * allocated here. InitConvertTable and InitConvertCommandTable build lookup tables between ModBus
 * codes and ZBus codes in both directions.
 */
using System;
using System.Security;
using System.Text;
using System.IO.Ports;





using PelreVik;
using System.Collections.Generic;
using System.Collections;

namespace ZBUS
{
    public sealed partial class ZBUSBase
    {
        /// <summary>
        /// Looks up the ph_amin configuration by the device's address and returns null if there is
        /// none. Otherwise it returns a jagged array whose index 0 stays null: row 1 holds eight
        /// input records, and layout 2 adds row 2 with a zone record. numPr selects the layout,
        /// with value 2 giving the longer records and any other value giving layout 1.
        /// </summary>
        public static byte[][][] GetConfigAmInput(CfgDataSet srvdata, CfgDataSet.devicesRow devrow, uint numPr)
        {
            byte[][][] txt = null;
           CfgDataSet.ph_aminRow rowConfig = srvdata.ph_amin.FindByaddress(devrow.address);
            byte[] tempByte;
            if (rowConfig != null)
            {
                // Larger values are reduced by integer division, so 2500 becomes 2 and selects
                // layout 2. 1000 itself is not reduced and falls to the default layout.
                if (numPr > 1000)
                {
                    numPr /= 1000;
                }

                CfgDataSet.ph_amin_ioRow[] rowsIO = rowConfig.Getph_amin_ioRows();

                switch (numPr)
                {
                    case 1:
                    default:

                        // Records are indexed by io_num - 1, so io_num must lie in 1..8 or the
                        // write throws IndexOutOfRangeException. An input with no row leaves its
                        // record null.
                        txt = new byte[2][][]; //файл 2 строки
                        txt[1] = new byte[8][]; // строки файла 8

                       foreach  (CfgDataSet.ph_amin_ioRow rowIO in rowsIO)
                        {
                            // A record is allocated only on first use, so two rows with the same
                            // io_num write into the same 25 bytes and the later row wins.
                            if (txt[1][rowIO.io_num - 1] == null)
                            {
                                txt[1][rowIO.io_num - 1] = new byte[25];
                            }

                            // Byte 0 holds the mode: 0 for disabled, 1 for enabled with
                            // isnormalclosed false, 2 for enabled with isnormalclosed true.
                            if (rowIO.enabled)
                            {
                                if (rowIO.isnormalclosed)
                                {
                                    txt[1][rowIO.io_num - 1][0] = 2;
                                }
                                else
                                {
                                    txt[1][rowIO.io_num - 1][0] = 1;
                                }
                            }
                            else
                            {
                                txt[1][rowIO.io_num - 1][0] = 0;
                            }
                            // Bytes 1 to 3 hold the notice codes for threshold1, threshold2 and
                            // norm, each truncated to a byte, and byte 4 holds the zone truncated
                            // to a byte.
                            txt[1][rowIO.io_num - 1][1] = (byte)GetCodeByNoticeString(rowIO.threshold1);

                            txt[1][rowIO.io_num - 1][2] = (byte)GetCodeByNoticeString(rowIO.threshold2);

                            txt[1][rowIO.io_num - 1][3] = (byte)GetCodeByNoticeString(rowIO.norm);

                            txt[1][rowIO.io_num - 1][4] = (byte)rowIO.zone;

                            // The text is re-encoded from UTF-16 into code page 1251, a
                            // single-byte Windows code page, so one character becomes one byte. Up
                            // to 20 bytes go to offsets 5..24, which ends the 25-byte record;
                            // shorter text leaves the remaining bytes zero. Code page 1251 has to
                            // be obtainable from Encoding.GetEncoding on the running platform.
                            tempByte = Encoding.Convert(Encoding.Unicode, Encoding.GetEncoding(1251), Encoding.Unicode.GetBytes(rowIO.text));
                            Array.Copy(tempByte, 0, txt[1][rowIO.io_num - 1], 5, (rowIO.text.Length > 20) ? 20 : rowIO.text.Length);

                        }

                        break;
                    case 2:
                        // Layout 2 keeps index 0 null, uses 29-byte input records in row 1, and
                        // adds a single 23-byte zone record in row 2.
                        txt = new byte[3][][]; //файл 2 строки
                        txt[1] = new byte[8][]; // строки файла 8
                        txt[2] = new byte[1][];//файл строка 1

                        foreach (CfgDataSet.ph_amin_ioRow rowIO in rowsIO)
                        {
                            if (txt[1][rowIO.io_num - 1] == null)
                            {
                                txt[1][rowIO.io_num - 1] = new byte[29];
                            }

                            if (rowIO.enabled)
                            {
                                if (rowIO.isnormalclosed)
                                {
                                    txt[1][rowIO.io_num - 1][0] = 2;
                                }
                                else
                                {
                                    txt[1][rowIO.io_num - 1][0] = 1;
                                }
                            }
                            else
                            {
                                txt[1][rowIO.io_num - 1][0] = 0;
                            }

                            // If reading fireResetFlag throws, for example because a typed DataSet
                            // column holds DBNull, the row is given 0 so the comparisons below can
                            // read it. This assignment changes the dataset itself.
                            try
                            {
                                var fireResetFlag = rowIO.fireResetFlag;
                            }
                            catch (Exception)
                            {
                                rowIO.fireResetFlag = 0;
                            }

                            // Flag 1 sets bit 3 of byte 0 and flag 2 sets bit 4; other values set
                            // neither. Example: an enabled, normally closed input (2) with flag 1
                            // gives 2 | 8 = 10.
                            if ((rowIO.fireResetFlag == 1))
                            {
                                SETBIT(ref txt[1][rowIO.io_num - 1][0], 3);
                            }
                            if ((rowIO.fireResetFlag == 2))
                            {
                                SETBIT(ref txt[1][rowIO.io_num - 1][0], 4);
                            }
                            // Only when either threshold maps to NOTICES.FIRE_1 and recalc is 1
                            // are bytes 5 and 6 filled; otherwise they stay zero. Bytes 7 and 8
                            // are never written here.
                            if ((GetCodeByNoticeString(rowIO.threshold1) == NOTICES.FIRE_1) || (GetCodeByNoticeString(rowIO.threshold2) == NOTICES.FIRE_1))
                            {
                                 if (rowIO.recalc == 1)
                                {
                                    // Adding 4 has the effect of setting bit 2, because the
                                    // earlier steps can only have set bits 0, 1, 3 and 4. Example:
                                    // 10 + 4 = 14.
                                    txt[1][rowIO.io_num - 1][0] +=4;
                                    txt[1][rowIO.io_num - 1][5] = rowIO.offPowerTime;
                                    txt[1][rowIO.io_num - 1][6] = rowIO.timeIgnore;
 
                                }
                           }


                            txt[1][rowIO.io_num - 1][1] = (byte)GetCodeByNoticeString(rowIO.threshold1);

                            txt[1][rowIO.io_num - 1][2] = (byte)GetCodeByNoticeString(rowIO.threshold2);

                            txt[1][rowIO.io_num - 1][3] = (byte)GetCodeByNoticeString(rowIO.norm);

                            txt[1][rowIO.io_num - 1][4] = (byte)rowIO.zone;

                            tempByte = Encoding.Convert(Encoding.Unicode, Encoding.GetEncoding(1251), Encoding.Unicode.GetBytes(rowIO.text));
                            // The text starts at offset 9 in this layout, so its 20 bytes end at
                            // index 28, the last byte of the 29-byte record.
                            Array.Copy(tempByte, 0, txt[1][rowIO.io_num - 1], 9, (rowIO.text.Length > 20) ? 20 : rowIO.text.Length);

                        }

                        // Zone record layout: byte 0 is flagControl, byte 1 is the zone number,
                        // byte 2 stays zero, and bytes 3..22 hold up to 20 bytes of textZone in
                        // code page 1251.
                        txt[2][0] = new byte[23];
                        // Same guard as for fireResetFlag: if the read throws, flagControl is
                        // stored in the row as 1 and then used.
                        try
                        {
                            txt[2][0][0] = rowConfig.flagControl;
                        }
                        catch (Exception)
                        {
                            rowConfig.flagControl = 1;
                            txt[2][0][0] = rowConfig.flagControl;
                        }
                        // A nonzero numberZone is used as is, and so is a zero numberZone when
                        // flagControl is 0. Otherwise the low byte of the device address is used;
                        // for example numberZone 0, flagControl 1 and address 0x1234 give 0x34.
                        txt[2][0][1] = ((rowConfig.numberZone != 0) || (rowConfig.flagControl == 0)) ? rowConfig.numberZone : (byte)(devrow.address % 256);

                        tempByte = Encoding.Convert(Encoding.Unicode, Encoding.GetEncoding(1251), Encoding.Unicode.GetBytes(rowConfig.textZone));
                        Array.Copy(tempByte, 0, txt[2][0], 3, (rowConfig.textZone.Length > 20) ? 20 : rowConfig.textZone.Length);



                        break;
                }
            }
            else
            {
                // No ph_amin row for the address means no configuration, so callers must check for
                // null before using the result.
                txt = null;
            }
            return txt;
        }

        /// <summary>
        /// формирование тома дополнительных адаптеров
        /// </summary>
        /// <param name="srvdata"></param>
        /// <param name="address"></param>
        /// <param name="file"></param>
        public static void AddDopDeviceTom(CfgDataSet srvdata, ulong address, byte[][][] file)
        {
            // Replaces tom 4 with eight strings that map every other device address 1..255 to its
            // device type code. Address a goes to string a / 32, byte a % 32; for example address
            // 37 lands in string 1, byte 5. Strings with no device in their range of 32 addresses
            // stay null.
            file[4] = new byte[8][];
            CfgDataSet.devicesRow[] rows = (CfgDataSet.devicesRow[])srvdata.devices.Select("(address < 256) AND (address > 0) AND NOT (address = " + address.ToString() + ")");
            if (rows != null)
            {
                foreach (CfgDataSet.devicesRow row in rows)
                {
                    UInt64 qIndex = row.address / 32;
                    UInt64 rIndex = row.address % 32;

                    if (file[4][qIndex] == null)
                    {
                        file[4][qIndex] = new byte[32];
                        for (UInt64 c = 0; c < (UInt64)file[4][qIndex].Length; c++)
                        {
                            file[4][qIndex][c] = 0;
                        }
                    }

                    // The type code is truncated to a byte, and bytes for addresses without a
                    // device keep 0.
                    file[4][qIndex][rIndex] = (byte)GetCodeByTypeString(row.type);
                }
            }

        }



        /// <summary>
        /// формирование тома доп таблица сообщений активного
        /// </summary>
        /// <param name="srvdata"></param>
        /// <param name="address"></param>
        /// <param name="file"></param>
        public static void AddForMessageTom(CfgDataSet srvdata, ulong address, byte[][][] file)
        {
            // The ariadna row is keyed by the address shifted left by 8 plus
            // RESERVE_DEVICE_ADDRESS_DELTA; for address 3 the key is 768 +
            // RESERVE_DEVICE_ADDRESS_DELTA. Without such a row, tom 5 is left as it was.
            CfgDataSet.ariadnaRow adaptRow = (CfgDataSet.ariadnaRow)srvdata.ariadna.FindByaddress((address << 8) + (UInt64)RESERVE_DEVICE_ADDRESS_DELTA);
            if (adaptRow != null)
            {
                file[5] = new byte[8][];
                
                CfgDataSet.ariadna_bindRow[] adaptBindRows = adaptRow.Getariadna_bindRows();

                if (adaptBindRows != null)
                {
                    foreach (CfgDataSet.ariadna_bindRow BindRow in adaptBindRows)
                    {
                        // Each binding maps a fire zone to an alarm zone stored in string
                        // fire_zone / 32 at byte fire_zone % 32. For example fire zone 70 lands in
                        // string 2, byte 6. The eight strings cover fire zones 0..255, and a
                        // string is allocated only when a zone in its range appears.
                        byte qIndex = (byte)(BindRow.fire_zone / 32);
                        if (file[5][qIndex] == null)
                        {
                            file[5][qIndex] = new byte[32];
                        }
                        byte rIndex = (byte)(BindRow.fire_zone % 32);

                        file[5][qIndex][rIndex] = (byte)BindRow.alarm_zone;

                    }

                }


            }

        }

        /// <summary>
        /// Формирование тома коммуникаторов
        /// </summary>
        /// <param name="srvdata"></param>
        /// <param name="address"></param>
        /// <param name="file"></param>
        public static void AddCommutatirToms(CfgDataSet srvdata, ulong address, byte[][][] file)
        {
            // Any exception thrown while building these toms is logged through AddException and
            // ends the method. Toms already written stay filled, and any later commutators are
            // skipped.
            try
            {
                CfgDataSet.ph_CommutatorRow[] Rows = null;
                Rows = (CfgDataSet.ph_CommutatorRow[])srvdata.ph_Commutator.Select(string.Format("address={0}", address));
                if ((Rows != null) && (Rows.Length > 0))
                {
                    PelreVikMain.AddUserLogEntry(string.Format("Число коммуникаторов {0}", Rows.Length));

                    for (int i = 0; i < Rows.Length; i++)
                    {
                        // The tom index depends on both the commutator address and the row
                        // position. For example, row 0 with commutator_address 65 goes to tom 10,
                        // and row 1 with commutator_address 66 goes to tom 12.
                        int idxtom = Rows[i].commutator_address - 65 + 10 + i;
                        int kol_str = 1;
                        // понять по объекету число объектов
                        CfgDataSet.ph_CommutatorIDRow[] RowsIDs = null;
                        RowsIDs = (CfgDataSet.ph_CommutatorIDRow[])srvdata.ph_CommutatorID.Select(string.Format("address={0} AND commutator_address={1} AND IdParam  <> 0", address, Rows[i].commutator_address));
                        if ((RowsIDs != null) && (RowsIDs.Length > 0))
                        {
                            // Each identifier with a nonzero IdParam needs two strings after the
                            // header string, so three identifiers give 1 + 3 * 2 = 7 strings.
                            kol_str = kol_str + RowsIDs.Length * 2;
                        }
                        PelreVikMain.AddUserLogEntry(string.Format("Число идентификаторов {1} для коммуникатора {0} ntom {2} kol_str {3}",
                            Rows[i].commutator_address, RowsIDs.Length, idxtom + 1, kol_str));

                        file[idxtom] = new byte[kol_str][];
                        // Header string layout: byte 0 is the commutator address, bytes 1..4 are
                        // the IP address, and bytes 5..14 are the first ten elements of Community.
                        // Community therefore needs at least ten elements.
                        file[idxtom][0] = new byte[15];
                        for (int j = 0; j < 15; j++)
                        {
                            file[idxtom][0][j] = 0;
                        }
                        file[idxtom][0][0] = Rows[i].commutator_address;


                        // If the address text does not parse into four bytes, bytes 1..4 stay
                        // zero.
                        SetIPAdress(file, idxtom, 0, 1, Rows[i].IPAdres);

                        for (int j = 5; j < 15; j++)
                        {
                            file[idxtom][0][j] = Rows[i].Community[j - 5];
                        }
                        for (int k = 0; k < RowsIDs.Length; k++)
                        {
                            // For identifier k, string 1 + 2k holds the object ID and string 2 +
                            // 2k holds IdParam followed by its events.
                            file[idxtom][1 + 2 * k] = new byte[32];
                            file[idxtom][1 + 2 * k + 1] = new byte[26];
                            for (int j = 0; j < 26; j++)
                            {
                                file[idxtom][1 + 2 * k + 1][j] = 0;
                            }

                            // The object ID is cut to 32 bytes, and a shorter ID leaves the rest
                            // of the string zero.
                            int nBytes = 32;
                            if (RowsIDs[k].ObjectID.Length < 32)
                            {
                                nBytes = RowsIDs[k].ObjectID.Length;
                            }
                            for (int j = 0; j < nBytes; j++)
                            {

                                file[idxtom][1 + 2 * k][j] = RowsIDs[k].ObjectID[j];
                            }
                            file[idxtom][1 + 2 * k + 1][0] = RowsIDs[k].IdParam;
                            // заполнение события
                            CfgDataSet.ph_CommutatorEventRow[] RowsEvents = null;
                            RowsEvents = (CfgDataSet.ph_CommutatorEventRow[])srvdata.ph_CommutatorEvent.Select(string.Format("address={0} AND commutator_address={1}  AND numberID={2}   AND Event <> 0", address, RowsIDs[k].commutator_address, RowsIDs[k].numberID));
                            if ((RowsEvents != null) && (RowsEvents.Length > 0))
                            {
                                PelreVikMain.AddUserLogEntry(string.Format("Число событий {4} для идентификатора {1} для коммуникатора {0} ntom {2} kol_str {3}",
                                    Rows[i].commutator_address, RowsIDs[k].numberID, idxtom + 1, kol_str, RowsEvents.Length));
                                for (int j = 0; j < RowsEvents.Length; j++)
                                {
                                    // Each event takes five bytes after IdParam: four SNMPEvent
                                    // bytes and then the Event code. Event 0 fills bytes 1..5 and
                                    // event 1 fills bytes 6..10. The 26-byte string holds five
                                    // events; a sixth would index past the end and end the method
                                    // through the outer catch.
                                    int num = 5 * j + 1;
                                    for (int nn = 0; nn < 4; nn++)
                                    {
                                        file[idxtom][1 + 2 * k + 1][num + nn] = RowsEvents[j].SNMPEvent[nn];
                                    }
                                    file[idxtom][1 + 2 * k + 1][num + 4] = RowsEvents[j].Event;
                                }
                            }


                        }
                    }

                }
                else
                {
                    PelreVikMain.AddUserLogEntry(" нет коммутаторов");
                }

            }
            catch (Exception ex)
            {

                PelreVikMain.AddException(ex);
            }
            
        }

        /// <summary>
        /// формирование  доп том с описанием IP подчиненных
        /// </summary>
        /// <param name="srvdata"></param>
        /// <param name="address"></param>
        /// <param name="file"></param>
        public static bool  AddIPOpisTom(CfgDataSet srvdata, ulong address, byte[][][] file, List<CfgDataSet.devicesRow> devList,ref string listAdrForerror_interface_param)
        {
            // Fills tom 6: string 0 holds this device's own network settings, strings 1..numTom-1
            // hold two 15-byte records per device from devList, and string 33 holds service
            // addresses. The method returns true and appends the address to
            // listAdrForerror_interface_param for each device whose settings are missing or whose
            // IP is all zeros or all 255.
            bool ycacti = false;
            // For n devices, numTom is (n - 1) / 2 + 2 and last_str is (n - 1) % 2 + 1. For
            // example n = 5 gives numTom 4 (device strings 1..3) with one record on the last
            // string, and n = 4 gives numTom 3 with two records on the last string. With n = 0 no
            // device strings are built. Up to 64 devices fit in strings 1..32 before string 33 is
            // reached.
            int numTom = ((devList.Count > 0) ? ((devList.Count - 1) / 2 + 2) : 1);//число страниц описания
            int last_str = ((devList.Count > 0) ? ((devList.Count - 1) % 2 + 1) : 0); //число записей на последней странице
            int numelemstr= 0;//число записей на текущей странице


            //первый том
            file[6] = new byte[34][];
            // i walks devList and advances only when a slot has been filled, so devices are packed
            // two per string in list order.
            int i = 0;
           
             //описание адаптера
            CfgDataSet.tcp_ipRow tcp_ipRow = null;
            
            tcp_ipRow = srvdata.tcp_ip.FindByaddress(address);
           
           // строка по умолчанию
            file[6][0] = new byte[16];
            // String 0 layout: IpAdresDown at bytes 0..3, MaskaDown at 4..7, ShlusDown at 8..11,
            // then PortIn and PortOut as low byte followed by high byte. For example port 502 is
            // stored as 0xF6, 0x01.
            if (tcp_ipRow != null)
            {
                SetIPAdress(file, 6, 0, 0, tcp_ipRow.IpAdresDown);
                SetIPAdress(file, 6, 0, 4, tcp_ipRow.MaskaDown);
                SetIPAdress(file, 6, 0, 8, tcp_ipRow.ShlusDown);

                file[6][0][12] = (byte)(tcp_ipRow.PortIn % 256);
                file[6][0][13] = (byte)(tcp_ipRow.PortIn / 256);

                file[6][0][14] = (byte)(tcp_ipRow.PortOut % 256);
                file[6][0][15] = (byte)(tcp_ipRow.PortOut / 256);

                if (((file[6][0][0] == 0) && (file[6][0][1] == 0) && (file[6][0][2] == 0) && (file[6][0][3] == 0)) 
                    || ((file[6][0][0] == 255) && (file[6][0][1] == 255) && (file[6][0][2] == 255) && (file[6][0][3] == 255)))
                {
                     ycacti = true;
                    PelreVikMain.AddUserLogEntry(string.Format("для {0:x} не заданы настройки сети {1}", address, file[6][0][0]));
                    listAdrForerror_interface_param = listAdrForerror_interface_param + string.Format(" {0:x},", GetAddressString(address));
                    
                }
            }
            else
            {
                // Without a tcp_ip row, all 16 bytes of string 0 are set to 255 and the address is
                // reported.
                for (int j = 0; j < 16; j++)
                {
                    file[6][0][j] = 255;
                }
                ycacti = true;
                PelreVikMain.AddUserLogEntry(string.Format("для {0:x} не заданы настройки сети", address));
                listAdrForerror_interface_param = listAdrForerror_interface_param + string.Format(" {0:x},", GetAddressString(address));
                    
            }

            
            for (int k = 1; k < numTom; k++)
            {
               // Each device string is RESERVE_DEVICE_ADDRESS_DELTA bytes long and holds records
               // at offsets 0 and 15. A record is the low byte of the address, then IP, mask and
               // gateway at +1, +5 and +9. The length must therefore be at least 28 for the second
               // record to fit.
               file[6][k] = new byte[RESERVE_DEVICE_ADDRESS_DELTA];
               numelemstr = (k != numTom - 1) ? (2) : last_str;
               for (int j = 0; j < 2; j++)
                {


                    CfgDataSet.tcp_ipRow tcp_ipRow1 = null;
                    if (j < numelemstr)
                    {
                        tcp_ipRow1 = srvdata.tcp_ip.FindByaddress(devList[i].address);

                        if (tcp_ipRow1 != null)
                        {
                            file[6][k][j * 15] = (byte)(tcp_ipRow1.address % 256);
                            SetIPAdress(file, 6, k, j * 15 + 1, tcp_ipRow1.IPAdres);
                            SetIPAdress(file, 6, k, j * 15 + 5, tcp_ipRow1.Maska);
                            SetIPAdress(file, 6, k, j * 15 + 9, tcp_ipRow1.Shlus);
                            if ((file[6][k][j * 15 + 1] == 0) && (file[6][k][j * 15 + 2] == 0) && (file[6][k][j * 15 + 3] == 0) && (file[6][k][j * 15 + 4] == 0)
                                || (file[6][k][j * 15 + 1] == 255) && (file[6][k][j * 15 + 2] == 255) && (file[6][k][j * 15 + 3] == 255) && (file[6][k][j * 15 + 4] == 255))
                            {
                                ycacti = true;
                                PelreVikMain.AddUserLogEntry(string.Format("для {0:x} не заданы настройки сети {1}", devList[i].address, file[6][k][j * 15 + 1]));
                                listAdrForerror_interface_param = listAdrForerror_interface_param + string.Format(" {0:x},", GetAddressString(devList[i].address));
                                
                            }
                        }
                        else
                        {

                            // A device without a tcp_ip row fills from its slot to the end of the
                            // string with 255. For slot 0 this also fills slot 1, which the next
                            // pass overwrites if a second device follows.
                            for (int k1 = 15 * j; k1 < RESERVE_DEVICE_ADDRESS_DELTA; k1++)
                            {
                                file[6][k][k1] = 255;
                            }
                            PelreVikMain.AddUserLogEntry(string.Format("для {0:x} не заданы настройки сети", devList[i].address));
                            ycacti = true;
                            listAdrForerror_interface_param = listAdrForerror_interface_param + string.Format(" {0:x},", GetAddressString(devList[i].address));
                        }
                    }
                    else
                    {
                        // An unused second slot on the last string is padded with 255.
                        for (int k1 = 15 * j; k1 < RESERVE_DEVICE_ADDRESS_DELTA; k1++)
                        {
                            file[6][k][k1] = 255;
                        }
                    }
                    if (j < numelemstr)
                    {
                        i++;
                    }

                }
            }
            // String 33 is written only when there are other devices with addresses 1..255 and
            // this device has a tcp_ip row. It holds IPServiseAdres, AdjacentIP and MaskaDown in
            // 12 bytes; otherwise it stays null.
            CfgDataSet.devicesRow[] rows = (CfgDataSet.devicesRow[])srvdata.devices.Select("(address < 256) AND (address > 0) AND NOT (address = " + address.ToString() + ")");
            if ((rows != null)&&(rows.Length > 0)&&(tcp_ipRow != null))// есть подчиненные 
            {

                file[6][33] = new byte[3 * 4];
                SetIPAdress(file, 6, 33, 0, tcp_ipRow.IPServiseAdres);
                SetIPAdress(file, 6, 33, 4, tcp_ipRow.AdjacentIP);
                SetIPAdress(file, 6, 33, 8, tcp_ipRow.MaskaDown);
 
            }

            return ycacti;
        }

        /// <summary>
        /// Builds tom 7 as a single 24-byte string of up to six subnet addresses, each written in
        /// reversed byte order. More than six subnets are reported through the return value and the
        /// error list, and only the first six are stored. When the device has no tcp_ip row,
        /// devList is null or no subnets are produced, tom 7 is left unchanged.
        /// </summary>
        public static bool AddBroadCastTom(CfgDataSet srvdata, ulong address, byte[][][] file, List<CfgDataSet.devicesRow> devList,ref string listAdrForerror_interface_param)
        {
            CfgDataSet.tcp_ipRow tcp_ipRow = null;
            bool ycacti = false;
            tcp_ipRow = srvdata.tcp_ip.FindByaddress(address);
            if ((tcp_ipRow != null) && (devList != null))
            {
                List<uint> listSubnetIP = new List<uint>();
                // broadcastListForming fills listSubnetIP in place; the list starts empty, so its
                // count after the call decides whether tom 7 is built.
                MainForm.broadcastListForming(srvdata, address, devList, listSubnetIP);

                if ((listSubnetIP != null) && (listSubnetIP.Count > 0))
                {
                    int NumTom = 1;
                    int kol_el = (listSubnetIP.Count > 6) ? 6 : listSubnetIP.Count;
                    if (listSubnetIP.Count > 6)
                    {
                        PelreVikMain.AddUserLogEntry(string.Format("для {0:x} число подсетей >6", address));
                        ycacti = true;
                        listAdrForerror_interface_param = listAdrForerror_interface_param + string.Format(" {0:x} число подсетей >6,", GetAddressString(address));
                        
                    }
                    file[7] = new byte[NumTom][]; //файл строки 1


                    // Slots beyond the number of subnets keep zero bytes.
                    file[7][0] = new byte[6 * 4];
                    for (int k = 0; k < 6 * 4; k++)
                    {
                        file[7][0][k] = (byte)0;

                    }


                    for (int j = 0; j < kol_el; j++)
                    {
                        SetIPAdressReverse(file, 7, 0, j*4, listSubnetIP[j]);
                    }




                }

            }
            else
            {
                PelreVikMain.AddUserLogEntry(" нет подчиненных или не заданы интерфейсеык параметры");
            }
            return ycacti;
        }

        /// <summary>
        /// интерпретация ip_addr строки в  байты 
        /// </summary>
        /// <param name="file"></param>
        /// <param name="n_tom"></param>
        /// <param name="n_str"></param>
        /// <param name="n_first_num_byte"></param>
        /// <param name="IPAdres"></param>
        public static void SetIPAdress(byte[][][] file, int n_tom, int n_str, int n_first_num_byte, string IPAdres)
        {

            // Parses IPAdres through MainForm.IPMaskrdString and copies the four bytes in the
            // order returned. Any other result leaves the target bytes untouched. Exceptions,
            // including those from a missing tom or string or an offset past the end, are logged
            // and swallowed, so callers only see unchanged bytes.
            byte[] tmparray = null;
                try
                {
                    tmparray = MainForm.IPMaskrdString(IPAdres);
                    if ((tmparray != null) && (tmparray.Length == 4))
                    {
                        file[n_tom][n_str][n_first_num_byte] = tmparray[0];
                        file[n_tom][n_str][n_first_num_byte + 1] = tmparray[1];
                        file[n_tom][n_str][n_first_num_byte + 2] = tmparray[2];
                        file[n_tom][n_str][n_first_num_byte + 3] = tmparray[3];
                    }
                }
                catch (Exception ex)
                {
                    PelreVikMain.AddUserLogEntry( ex.ToString());
                }
            

        }

        /// <summary>
        /// интерпретация ip_addr строки в  байты 
        /// </summary>
        /// <param name="file"></param>
        /// <param name="n_tom"></param>
        /// <param name="n_str"></param>
        /// <param name="n_first_num_byte"></param>
        /// <param name="IPAdres"></param>
        public static void SetIPAdress(byte[][][] file, int n_tom, int n_str, int n_first_num_byte, uint IPAdres)
        {

            // Same as the string overload but takes the address as a uint, converting it through
            // the uint overload of IPMaskrdString. It has the same silent handling of bad input
            // and missing targets.
            byte[] tmparray = null;
            try
            {
                tmparray = MainForm.IPMaskrdString(IPAdres);
                if ((tmparray != null) && (tmparray.Length == 4))
                {
                    file[n_tom][n_str][n_first_num_byte] = tmparray[0];
                    file[n_tom][n_str][n_first_num_byte + 1] = tmparray[1];
                    file[n_tom][n_str][n_first_num_byte + 2] = tmparray[2];
                    file[n_tom][n_str][n_first_num_byte + 3] = tmparray[3];
                }
            }
            catch (Exception ex)
            {
                PelreVikMain.AddUserLogEntry(ex.ToString());
            }


        }


        /// <summary>
        /// Like the uint SetIPAdress but stores the four bytes in reverse order: a result a, b, c,
        /// d is written as d, c, b, a.
        /// </summary>
        public static void SetIPAdressReverse(byte[][][] file, int n_tom, int n_str, int n_first_num_byte, uint IPAdres)
        {

            byte[] tmparray = null;
            try
            {
                tmparray = MainForm.IPMaskrdString(IPAdres);
                if ((tmparray != null) && (tmparray.Length == 4))
                {
                    
                    file[n_tom][n_str][n_first_num_byte] = tmparray[3];
                    file[n_tom][n_str][n_first_num_byte + 1] = tmparray[2];
                    file[n_tom][n_str][n_first_num_byte + 2] = tmparray[1];
                    file[n_tom][n_str][n_first_num_byte + 3] = tmparray[0];
                }
            }
            catch (Exception ex)
            {
                PelreVikMain.AddUserLogEntry(ex.ToString());
            }


        }


        /// <summary>
        /// интерпретация ip_addr строки в широковещательный адрес 
        /// </summary>
        /// <param name="file"></param>
        /// <param name="n_tom"></param>
        /// <param name="n_str"></param>
        /// <param name="n_first_num_byte"></param>
        /// <param name="IPAdres"></param>
        public static void SetIPAdress(byte[][][] file, int n_tom, int n_str, int n_first_num_byte, string IPAdres, uint Maska)
        {

            // Writes the broadcast address computed by MainForm.CalcBroarCast from IPAdres and
            // Maska. A mask that does not convert to four bytes is replaced by 255.255.255.0. An
            // IP that does not parse leaves the target unchanged, yet the log line is still
            // written and then shows the zeros of the unfilled result array.
            byte[] tmpIPArr = null;
            byte[] tmpMaskArr = null;
            byte[] BroadCastIPArr = new byte[4];
            try
            {
                tmpIPArr = MainForm.IPMaskrdString(IPAdres);

                tmpMaskArr = MainForm.IPMaskrdString(Maska);
                if ((tmpMaskArr == null) || (tmpMaskArr.Length != 4))
                {
                    tmpMaskArr = new byte[4];
                    tmpMaskArr[0] = 255;
                    tmpMaskArr[1] = 255;
                    tmpMaskArr[2] = 255;
                    tmpMaskArr[3] = 0;
                }
                if ((tmpIPArr != null) && (tmpIPArr.Length == 4))
                {


                    MainForm.CalcBroarCast(tmpIPArr, tmpMaskArr, BroadCastIPArr);
                    file[n_tom][n_str][n_first_num_byte] = BroadCastIPArr[0];
                    file[n_tom][n_str][n_first_num_byte + 1] = BroadCastIPArr[1];
                    file[n_tom][n_str][n_first_num_byte + 2] = BroadCastIPArr[2];
                    file[n_tom][n_str][n_first_num_byte + 3] = BroadCastIPArr[3];
                }
               
                PelreVikMain.AddUserLogEntry(string.Format(" пересчет адреса подсети в адрес групповой рассылки n_first_num_byte {6} IP {0} Maska {1} -{2}.{3}.{4}.{5}", IPAdres, Maska, BroadCastIPArr[0], BroadCastIPArr[1], BroadCastIPArr[2],BroadCastIPArr[3],n_first_num_byte));

            }
            catch (Exception ex)
            {
                PelreVikMain.AddUserLogEntry(ex.ToString());
            }


        }

        /// <summary>
        /// формирование том таблицы переключения для modbus slave
        /// </summary>
        /// <param name="srvdata"></param>
        /// <param name="file"></param>
        public static void AddTableModbusSlaveTom(CfgDataSet srvdata, byte[][][] file, List <ElemForSort> arrLst , int n_tom_beg,int n_str_t3_base,byte begTomReset)
        {
            // Writes one 16-byte record per element of arrLst, two records per string, into toms
            // starting at n_tom_beg. It sets reset bits in toms begTomReset - 1 (fire) and
            // begTomReset (fault), and records a count and start position per code in tom 2. The
            // index entries assume that elements with the same code, elem_one[0], are adjacent.
            bool isFireReset = false;
            bool isFaultReset = false;
            DEVICES DeviceType = DEVICES.UNKNOWN;
            CfgDataSet.devicesRow Rows = null;
            int numel;
            int num_str = 0;//номер строки в текущем томе
            int num_tommodbus = n_tom_beg;
            int num_byte = 0;
            int num_tom_t3 = 0;
            int num_byte_t3 = 0;
            int num_bitstart = 1;


            // numstrOld is the list position where the current code group began, and
            // Old_copy_zbuskod is the previous element's code. A code value of 0 serves as the
            // marker for no previous group.
            int numstrOld = 0;
            byte Old_copy_zbuskod = 0;
            numel = 1;
            for (int j = 0; j < arrLst.Count; j++)
            {
                // numel counts the elements of the current group. It starts at 1 for the group's
                // first element and grows for each following element with the same code.
                if (arrLst[j].elem_one[0] == Old_copy_zbuskod)
                { 
                    numel++;    
                }
                // A group is closed when the code changes or at the last element. Its tom 2 entry
                // sits in string n_str_t3_base + code / 8 at offset (code % 8) * 4. The entry
                // holds a 2-byte count and a 2-byte start position, each high byte first. For
                // example code 19 uses string base + 2, offset 12.
                if (((arrLst[j].elem_one[0] != Old_copy_zbuskod) && (Old_copy_zbuskod !=0))||(j == arrLst.Count-1))
                {
                    // When the last element starts a group of its own, its entry (count 1, start
                    // j) is written here, because the flush below handles only the previous group.
                    // Trace for codes 5, 5, 9: code 9 gets count 1, start 2, then code 5 gets
                    // count 2, start 0.
                    if ((arrLst[j].elem_one[0] != Old_copy_zbuskod) && (Old_copy_zbuskod != 0)&&(j == arrLst.Count - 1))//этот элемент последний и отличается от предыдущего
                    {
                        num_tom_t3 = arrLst[j].elem_one[0] / 8;
                        num_byte_t3 = (arrLst[j].elem_one[0] % 8) * 4;
                        file[2][num_tom_t3 + n_str_t3_base][num_byte_t3 + 1] = 1;
                        file[2][num_tom_t3 + n_str_t3_base][num_byte_t3 ] = 0;
                        file[2][num_tom_t3 + n_str_t3_base][num_byte_t3 + 3] = (byte)(j % 256);
                        file[2][num_tom_t3 + n_str_t3_base][num_byte_t3+2] = (byte)(j / 256);
                    }

                    // On a one-element list this is the first pass, so the flush below writes that
                    // element's own code with count 1 and start 0.
                    if (Old_copy_zbuskod == 0)
                    {
                       Old_copy_zbuskod =  arrLst[j].elem_one[0] ;
                    }
                    //устанавливается для прошлого val копия
                    num_tom_t3 = Old_copy_zbuskod / 8;
                    num_byte_t3 = (Old_copy_zbuskod % 8)*4;
                    file[2][num_tom_t3 + n_str_t3_base][num_byte_t3 + 1] = (byte)(numel % 256);
                    file[2][num_tom_t3 + n_str_t3_base][num_byte_t3] = (byte)(numel / 256);
                    file[2][num_tom_t3 + n_str_t3_base][num_byte_t3 + 3] = (byte)(numstrOld % 256);
                    file[2][num_tom_t3 + n_str_t3_base][num_byte_t3 + 2] = (byte)(numstrOld / 256);

                    numstrOld = j;
                    numel = 1;

                }
                // The address fields of the event device are taken as bytes. Index 0 is stored
                // apart from indices 1..3 in the record below.
                byte [] addr = StaticFunction.getAddressFields (arrLst[j].st_row.event_device_address );
                // For a non-adapter event behind an upper adapter, the upper adapter address goes
                // into the first zero field among addr[1], addr[2] and addr[3]. If all three are
                // set, nothing changes.
                if ((arrLst[j].st_row.up_adapter_address != 0) && (arrLst[j].st_row.isadapter == false) && (arrLst[j].st_row.event_device_address != 0))  
                {
                    if (addr[1] == 0)
                    {
                        addr[1] = arrLst[j].st_row.up_adapter_address;
                    }
                    else if (addr[2] == 0)
                    {
                        addr[2] = arrLst[j].st_row.up_adapter_address;
                    }
                    else if (addr[3] == 0)
                    {
                        addr[3] = arrLst[j].st_row.up_adapter_address;
                    }

                }
                    

                    
                    isFireReset = isFireFaultResetKode (true,arrLst[j].elem_one[0]);
                    isFaultReset = isFireFaultResetKode(false, arrLst[j].elem_one[0]);
                    DeviceType = DEVICES.UNKNOWN;
                    Rows = (CfgDataSet.devicesRow)srvdata.devices.FindByaddress((ulong)arrLst[j].st_row.event_device_address);
                    if (Rows != null)
                    {
                        DeviceType = GetCodeByTypeString(Rows.type);
                        PelreVikMain.AddUserLogEntry(string.Format("AddTableModbusSlaveTom->typ {0} {1}", Rows.type,DeviceType));
                    }
                    // The element's address selects a bit in the reset toms: page address / 256,
                    // byte (address % 256) / 8, bit address % 8. For example address 291 gives
                    // page 1, byte 4, bit 3. Those pages must already exist in the reset toms.
                    int num_page = (int)(arrLst[j].st_row.address / 256);
                    num_bitstart = (int)(arrLst[j].st_row.address % 256 / 8);
                    byte num_bit = (byte)((arrLst[j].st_row.address % 256) % 8);

                    byte tmpbyte =0;
                    if (isFireReset == true)
                    {
                        tmpbyte = file[begTomReset - 1][num_page][num_bitstart];
                        SETBIT(ref tmpbyte, num_bit);
                        file[begTomReset - 1][num_page][num_bitstart] = tmpbyte;
                    }
                    if (isFaultReset == true)
                    {
                        tmpbyte =  file[begTomReset][num_page][num_bitstart];
                        SETBIT(ref tmpbyte, num_bit);
                        file[begTomReset][num_page][num_bitstart] = tmpbyte;

                    }                   
                
                    PelreVikMain.AddUserLogEntry(string.Format("AddTableModbusSlaveTom->n_tom {0} n_str {1} cod {2:x} isfire {3} isfault {4} смещение {10} адрес в device {5:x} тип {6} номер  (от 0) страница {7} байт {8} бит {9} ", num_tommodbus, num_str, arrLst[j].elem_one[0], isFireReset, isFaultReset, arrLst[j].st_row.event_device_address, DeviceType, num_page, num_bitstart, num_bit,arrLst[j].st_row.address));
                   

                    // Record layout: byte 0 is the code, bytes 1..3 are addr[3], addr[2] and
                    // addr[1], and byte 4 is addr[0]. Bytes 5 and 6 are A1 and A0, bytes 7..8 are
                    // zero, bytes 9..10 are the address high byte then low byte, byte 11 is the
                    // device type, and bytes 12..15 are zero.
                    file[num_tommodbus][num_str][num_byte] = arrLst[j].elem_one[0];
                    file[num_tommodbus][num_str][num_byte + 3] = addr[1];
                    file[num_tommodbus][num_str][num_byte + 2] = addr[2];
                    file[num_tommodbus][num_str][num_byte + 1] = addr[3];
                    file[num_tommodbus][num_str][num_byte + 4] = addr[0];
                    file[num_tommodbus][num_str][num_byte + 5] = arrLst[j].st_row.address_A1;
                    file[num_tommodbus][num_str][num_byte + 6] = arrLst[j].st_row.address_A0;
                    file[num_tommodbus][num_str][num_byte + 8] = 0;
                    file[num_tommodbus][num_str][num_byte + 7] = 0;
                    file[num_tommodbus][num_str][num_byte + 10] = (byte)(arrLst[j].st_row.address % 256);
                    file[num_tommodbus][num_str][num_byte + 9] = (byte)((arrLst[j].st_row.address / 256) % 256);
                    file[num_tommodbus][num_str][num_byte + 11] = (byte)DeviceType;
                    file[num_tommodbus][num_str][num_byte + 12] = 0;
                    file[num_tommodbus][num_str][num_byte + 13] = 0;
                    file[num_tommodbus][num_str][num_byte + 14] = 0;
                    file[num_tommodbus][num_str][num_byte + 15] = 0;
                    Old_copy_zbuskod = arrLst[j].elem_one[0];
                // Pairing follows the list position: even elements go to offset 0 and odd ones to
                // offset 16 of the same string. After string 0xFD (the 254th) the next tom is
                // used. Once the last of the eight toms is full, the loop stops and any remaining
                // elements are not written.
                if ((j % 2) == 1)
                {
                    num_byte = 0;
                    if (num_str == 0xfd)
                    {
                        if (num_tommodbus == n_tom_beg+7)
                        {
                            break;
                        }
                        num_tommodbus++;
                        num_str = 0;
                    }
                    else
                    {
                        num_str++;
                    }
                   
                }
                else
                {
                    num_byte = 16;
                }



            }

        }

        /// <summary>
        /// проверка является ли код сбрасываемым
        /// </summary>
        /// <param name="fire"></param>
        /// <param name="kod"></param>
        /// <returns></returns>
        public static bool isFireFaultResetKode(bool fire, int kod)
        {
            // Checks kod against every value of ADAPTER_NOTICES_RESET_FIRE when fire is true, or
            // of ADAPTER_NOTICES_RESET_FAULT otherwise, by a linear scan. Each value is cast to
            // int for the comparison.
            bool isTrue = false;
            if (fire == true)
            {
                Array AllCodes = System.Enum.GetValues(typeof(ADAPTER_NOTICES_RESET_FIRE));
                for (int i = 0; i < AllCodes.Length; i++)
                {
                      if ((int)AllCodes.GetValue(i) == kod)
                      {
                          isTrue = true;
                          break;

                      }
                }
            }
            else
            {
                Array AllCodes = System.Enum.GetValues(typeof(ADAPTER_NOTICES_RESET_FAULT));
                for (int i = 0; i < AllCodes.Length; i++)
                {
                    if ((int)AllCodes.GetValue(i) == kod)
                    {
                        isTrue = true;
                        break;
                    }
                }
            }
            
            return isTrue;
        }
        /// <summary>
        /// формирование списка соответствия кодоф основного протокола и ModBus
        /// </summary>
        /// <param name="lstConvertAZ"></param>
        /// <returns></returns>
        public static SortedList<byte, byte> InitConvertTable(SortedList<byte, byte> lstConvertAZ)
        {
            // If lstConvertAZ is empty, it is filled here as ModBus code to ZBus code for 1..255,
            // and the caller's list is changed. A nonempty list is used as given. Codes whose
            // result stays 0xFF, such as 0x60, get no entry, so no code maps to 0xFF.
            SortedList <byte, byte >lstConvertZA= new SortedList<byte, byte>();
            StringBuilder sb = new StringBuilder("Преобразование ModBus ->ZBus :");
            if (lstConvertAZ.Count == 0)
            {
                // Range rules are offsets; for example 0x15 falls in 0x10..0x2F and maps to 0x15 -
                // 0x0F = 0x06, and 0x72 maps to 0x72 - 0x71 + 0x43 = 0x44.
                for (int i = 1; i <= 0xff; i++)
                {
                    byte cod = 0xff;

                    if ((i >= 1) && (i <= 3))//1 - 3
                    {
                        cod = (byte)(i + 0xf0);
                    }
                    else if ((i >= 0x10) && (i <= 0x2f))//10-2f
                    {
                        cod = (byte)(i - 0x0f);
                    }
                    else if ((i >= 0x71) && (i <= 0x75))//71 - 75
                    {
                        cod = (byte)(i - 0x71 + 0x43);
                    }
                    else if ((i >= 0xcf) && (i <= 0xe9))//CF-E9
                    {
                        cod = (byte)(i - 0xcf + 0xc0);
                    }
                    else if ((i >= 0xf5) && (i <= 0xfc))//f5-fc
                    {
                        cod = (byte)(i - 0xf5 + 0xe6);

                    }
                    else
                    {
                        switch (i)
                        {
                            case 0x07:
                                cod = 0xf7;
                                break;
                            case 0x33:
                                cod = 0x24;
                                break;
                            case 0x4e:
                                cod = 0x3f;
                                break;
                            case 0x5f:
                                cod = 0xb1;
                                break;
                            case 0x60:
                                break;
                            case 0x61:
                                cod = 0xb3;
                                break;
                            case 0x79:
                                cod = 0x4b;
                                break;
                            case 0xee:
                                cod = 0xdF;
                                break;
                            case 0xef:
                                cod = 0xe0;
                                break;
                            default:
                                break;
                        }
                    }
                    if (cod != 0xff)
                    {
                        sb.AppendFormat("[{0} (0x{1}) {2}  {3} (0x{4})]", i, i, GetKodeNoticeStringByCode((NOTICES)cod), cod, cod);
                        lstConvertAZ.Add((byte)i, cod);
                    }
                }

            }
            byte[] keys =null;
            StringBuilder sbrev = new StringBuilder("Преобразование ZBus -> ModBus :");
            keys = new byte[lstConvertAZ.Count];
            lstConvertAZ.Keys.CopyTo(keys, 0);
            for (int i = 0; i < keys.Length; i++)
            {
                sbrev.AppendFormat("[{0} (0x{1}) {2}  {3} (0x{4})]", lstConvertAZ[keys[i]], lstConvertAZ[keys[i]], GetKodeNoticeStringByCode((NOTICES)keys[i]), keys[i], keys[i]);
                // The returned list maps ZBus code back to ModBus code. SortedList.Add throws
                // ArgumentException if two ModBus codes share a ZBus code, so the forward table
                // must be one-to-one.
                lstConvertZA.Add(lstConvertAZ[keys[i]],keys[i]);
            }
 
            return lstConvertZA;
            
        }
        /// <summary>
        /// формирование списка соответствия кодоф команд основного протокола и ModBus
        /// </summary>
        /// <param name="lstConvertAZ"></param>
        /// <returns></returns>
        public static SortedList<byte, byte> InitConvertCommandTable(SortedList<byte, byte> lstConvertAZ)
        {
            // Works like InitConvertTable for command codes: an empty lstConvertAZ is filled for
            // ModBus commands 1..15, and the reverse list is returned. Every value from 1 to 15
            // has a case, so each gets an entry.
            SortedList<byte, byte> lstConvertZA = new SortedList<byte, byte>();
            StringBuilder sb = new StringBuilder("Преобразование ModBus ->ZBus (команды) :");
            if (lstConvertAZ.Count == 0)
            {
                for (int i = 1; i <=  15; i++)
                {
                    byte cod = 0xff;


                    switch (i)
                            {
                                case 0x01://ок
                                    cod = 0xC3;
                                    break;
                                case 0x02://ок
                                    cod = 0x83;
                                    break;
                                case 0x03://ок
                                    cod = 0xC4;
                                    break;
                                case 0x04://ок
                                    cod = 0x84;
                                    break;
                                case 0x05://ок
                                    cod = 0x06;
                                    break;
                                case 0x06://ок
                                    cod = 0x8A;
                                    break;
                                case 0x07://ок
                                    cod = 0x86;
                                    break;
                                case 0x08://ок
                                    cod = 0x85;
                                    break;
                                case 0x09://ок
                                    cod = 0xD0;
                                    break;
                                case 0x0A://ок
                                    cod = 0x07;
                                    break;
                                case 0x0B:
                                    cod = 0x91;
                                    break;
                                case 0x0C://ок
                                    cod = 0x11;
                                    break;
                                case 0x0D://ок
                                    cod = 0x04;
                                    break;
                                case 0x0E://ок
                                    cod = 0x05;
                                    break;
                                case 0x0F://ок
                                    cod = 0x0E;
                                    break;
                                default:
                                    break;
                            }

                    if (cod != 0xff)
                    {
                        sb.AppendFormat("[{0} (0x{1}) {2}  {3} (0x{4})]", i, i, GetCommandStringByCode((COMMANDS)cod), cod, cod);
                        lstConvertAZ.Add((byte)i, cod);
                    }

                }

            }
            byte[] keys = null;
            StringBuilder sbrev = new StringBuilder("Преобразование ZBus -> ModBus (команды):");
            keys = new byte[lstConvertAZ.Count];
            lstConvertAZ.Keys.CopyTo(keys, 0);
            for (int i = 0; i < keys.Length; i++)
            {
                sbrev.AppendFormat("[{0} (0x{1}) {2}  {3} (0x{4})]", lstConvertAZ[keys[i]], lstConvertAZ[keys[i]], GetKodeNoticeStringByCode((NOTICES)keys[i]), keys[i], keys[i]);
                // The fifteen command codes assigned above are all different, so the reverse Add
                // does not meet a duplicate key unless the caller passed a list with repeated
                // values.
                lstConvertZA.Add(lstConvertAZ[keys[i]], keys[i]);
            
            }

            return lstConvertZA;

        }


        /// <summary>
        /// установить бит
        /// </summary>
        /// <param name="Byte"></param>
        /// <param name="Bit"></param>
       public static void SETBIT(ref byte Byte, byte Bit)
        {
                // Bit should be 0..7; a higher bit is cut off by the cast to byte and leaves Byte
                // unchanged. Example: Byte 2 with Bit 3 becomes 10.
                Byte = (byte)(Byte | (1 << Bit));
       }

        /// <summary>
        /// проверить бит
        /// </summary>
        /// <param name="Byte"></param>
        /// <param name="Bit"></param>
        /// <returns></returns>
       public static bool TESTBIT(byte Byte, byte Bit)
       {
           // Example: Byte 10 with Bit 3 gives true, and with Bit 2 gives false. Bits above 7
           // always give false.
           if ((Byte & (1 << Bit)) != 0)
           {
               return true;
           }
           return false;
       }


    }
}
