/*
 * Builds child-device lists for a PO-type panel from per-page configuration bytes, decodes zone
 * numbers from configuration strings, and holds the device's downstream IP, mask, gateway and BR
 * address bytes. AddAllTotestPOChildrLst drives the child search. It takes the list from
 * GetChildrnList and keeps only the CU-type entries. For each of them it calls
 * GetChildrForCuInList, which scans pages 0x0401 to 0x041E of either SizeOpisKonf (read under
 * lockList) or readConfSize (read under lockReadList), and it stores every non-empty result in
 * testPoChildrt. The other members are type tests, a fixed row-count table, byte setters that
 * allocate their 4-byte arrays on first use, and the handler that resets StatOwn when the
 * receive-wait timer fires.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Timers;
using PelreVik.Properties;
using ZBUS;

namespace PelreVik
{
    public partial class BaseDevice
    {
        /// <summary>
        /// Returns the children attached to the CU at adrCU, or an empty list when this device is
        /// not a PO type. Each page is read either from the loaded configuration (fromSizeConf
        /// true) or from the bytes read back from the device (false), and both sources are decoded
        /// the same way.
        /// </summary>
        public List<ChildrnDeviceFind> GetChildrForCuInList(bool fromSizeConf, Byte adrCU)
        {
            // Only dopZone[2] (0x0400) is read in this method; it is the base of the connection
            // pages.
            UInt32[] dopZone = new UInt32[]{
                0x0200, 0x0300,0x0400,0x0500,0x0700,0x0800
            };
            Byte maxK;


            Byte n_pg = 0;

            UInt32 curPG;
            
            //если чтение из файла конфигурации то используем sizeConf
            SizeConf temp_sc = null;
            //если чтение из устройства то используем readConfSize
            Byte[] temp_size = null;
            List<ChildrnDeviceFind> rezult = new List<ChildrnDeviceFind>();

            PelreVikMain.AddUserLogEntry(string.Format("GetChildrForCuInList->beg {0:x}", fullAddress));
            if (GetString.isPoType(this.DevType))
            {
                // Thirty pages are scanned, one per loop pass.
                maxK = (Byte) (30);

                for (n_pg = 0; n_pg < maxK; n_pg++)
                {
                    // The page number is base + n_pg + 1: n_pg 0 gives 0x0401 and n_pg 29 gives
                    // 0x041E.
                    curPG = (UInt32)(dopZone[2] + n_pg + 1);
                    if (fromSizeConf)
                    {
                        // The lookup runs under the same lock that guards SizeOpisKonf, so a
                        // concurrent writer cannot change the table between ContainsKey and
                        // TryGetValue; a missing page sets temp_sc back to null so the previous
                        // page's data is not reused.
                        lock (lockList)
                        {
                            if (SizeOpisKonf.ContainsKey(curPG))
                            {
                                SizeOpisKonf.TryGetValue(curPG, out temp_sc);
                            }
                            else
                            {
                                temp_sc = null;
                            }
                        }
                    }
                    else
                    {
                        // The same pattern for the device read-back table, under its own lock.
                        lock (lockReadList)
                        {
                            if (readConfSize.ContainsKey(curPG))
                            {
                                readConfSize.TryGetValue(curPG, out temp_size);
                            }
                            else
                            {
                                temp_size = null;
                            }
                        }
                    }
                    // A page that is missing or has zero length is skipped without logging.
                    if ((fromSizeConf && temp_sc != null && temp_sc.GetDataLenght() > 0) ||
                        (!fromSizeConf && temp_size != null && temp_size.Length > 0))
                    {
                        Byte count;
                        Byte myadr, childStatus,childType;

                        //проверка является ли обнаруженный адрес те адрес ведомого обноружения.
                        count =  (fromSizeConf) ? temp_sc.GetDataLenght() : (Byte) temp_size.Length;

                        // Children are decoded only for these four panel types; any other PO type
                        // scans the pages but returns an empty list.
                        if (DevType == DEVICES.PHE_C_PANEL || DevType == DEVICES.PHE_E_PANEL ||
                            DevType == DEVICES.PH_C_PANEL || DevType == DEVICES.PH_E_PANEL )
                        {
                            // Each child takes a 3-byte record: address, type, status. Integer
                            // division drops a trailing partial record, so 8 bytes give 2 records
                            // and the last 2 bytes are ignored.
                            if(count >0)  
                                for (int k = 0; k < count / 3; k++)
                                {
                                    myadr = (fromSizeConf) ? temp_sc.GetDataByte((3 * k) + 0) : temp_size[(3 * k) + 0];
                                    // Type устройства
                                    childType = (fromSizeConf) ? temp_sc.GetDataByte((3 * k) + 1) : temp_size[(3 * k) + 1];
                                    childStatus = (fromSizeConf) ? temp_sc.GetDataByte((3 * k) + 2) : temp_size[(3 * k) + 2];

                                    // Address 0xFF marks an unused slot.
                                    if (myadr == 0xFF)
                                    {
                                        continue;
                                    }

                                    DEVICES type = DEVICES.UNKNOWN;
                                    try
                                    {
                                        type = (DEVICES) childType;
                                    }
                                    catch (Exception)
                                    {
                                        PelreVikMain.AddUserLogEntry(string.Format("{0} В странице {4:x} подклюяения прочитан неизвестный имп j {1} type {2} adress {3}",
                                            "_DRV_WARNING_ ", k, childType, childStatus, curPG));
                                    }

                                    // Type bytes 0x00 and 0xFF also mark an empty slot and are
                                    // skipped before the address test.
                                    switch( childType)
                                    {
                                        case 0x00: continue;

                                        case 0xFF: continue;

                                        // A record with address 0 and a known type is added
                                        // whatever adrCU is. The continue then skips the adrCU
                                        // test below, so that record is not added a second time
                                        // when adrCU is also 0.
                                        default:
                                            //мы только по фулл адресам тащим туда  устройства в любом случае если не ксу -то покидаем цикл как не нужный
                                            if(myadr == 0 && type != DEVICES.UNKNOWN)
                                            {
                                                PelreVikMain.AddUserLogEntry(string.Format("******** j {0} type {1} {3} adress {2} ", k, childType, childStatus, type));

                                                ChildrnDeviceFind findNewDev = new ChildrnDeviceFind(childStatus, type);
                                                rezult.Add(findNewDev);
                                                continue;
                                            }
                                            break;
                                    }

                                    // Example: with adrCU 5, a record {0x05, t, s} is added,
                                    // {0x07, t, s} is not, and {0x00, t, s} was already added
                                    // above.
                                    if( myadr == adrCU && type != DEVICES.UNKNOWN)
                                    {
                                        PelreVikMain.AddUserLogEntry(string.Format("********adr_p {4} j {0} type {1} adress {2} CurRejim {3}", k, childType, childStatus, fromSizeConf, myadr));

                                        ChildrnDeviceFind findNewDev = new ChildrnDeviceFind(childStatus, type);
                                        rezult.Add(findNewDev);
                                    }
                                }
                        }
                    }
                }
            }

            PelreVikMain.AddUserLogEntry(string.Format("GetChildrForCuInList->end {0:x}", fullAddress));
            return rezult;
        }

        /// <summary>
        /// Rebuilds testPoChildrt as a map from CU full address to that CU's children. The adapter
        /// list comes from GetChildrnList and is then filtered to CU types before the per-CU
        /// search.
        /// </summary>
        public void AddAllTotestPOChildrLst(bool fromSizeConf, bool doProwWarning)
        {
            // Сохраняем дочерние устройства в словарь
            // testPoChildrt -- Как бы список детей устройств
            try
            {

                PelreVikMain.AddUserLogEntry(string.Format("AddAllTotestPOChildrLst->beg {0:x}", fullAddress));

                // The table is cleared first, so entries from an earlier call never survive, even
                // when a later step throws.
                testPoChildrt.Clear();

                List<ChildrnDeviceFind> rezultPoiskChildrn = new List<ChildrnDeviceFind>();
                // сначала получаем устройство адаптер
                rezultPoiskChildrn = GetChildrnList(fromSizeConf);
                // потом его детей
                if (rezultPoiskChildrn != null)
                {
                    for (int j = 0; j < rezultPoiskChildrn.Count; j++)
                    {
                        // Removing an item shifts the later items down by one, so j-- makes the
                        // next pass look at the same index again. Null entries are left in place
                        // and are skipped in the second loop.
                        if (rezultPoiskChildrn[j] != null && !GetString.isCuType(rezultPoiskChildrn[j].DevType))
                        {
                            rezultPoiskChildrn.Remove(rezultPoiskChildrn[j]);
                            j--;
                        }
                    }

                    for (int j = 0; j < rezultPoiskChildrn.Count; j++)
                    {
                        if (rezultPoiskChildrn[j] != null)
                        {
                            List<ChildrnDeviceFind> rezult = GetChildrForCuInList(fromSizeConf, rezultPoiskChildrn[j].Adress);

                            if (rezult != null && rezult.Count > 0)
                            {
                                // The key appends the CU address as a low byte: FullAdress 0x12
                                // and CU address 3 give 0x1203.
                                UInt64 fulladr = FullAdress * 256 + rezultPoiskChildrn[j].Adress;
                                // A CU with no children gets no key at all.
                                testPoChildrt.Add(fulladr, rezult);
                            }
                        }
                    }
                }

                PelreVikMain.AddUserLogEntry(string.Format("AddAllTotestPOChildrLst->end {0:x}", fullAddress));
            }
            catch (Exception exception)
            {
                // Any exception ends the rebuild at that point. Entries that were already added
                // stay in the table.
                PelreVikMain.AddException(exception);
            }
        }

        public string FormIPString(Byte[] data)
        {
            //обратный порядок Back order byte octet
            return string.Format("{0:d}.{1:d}.{2:d}.{3:d}", data[3], data[2], data[1], data[0]);

        }
        
        /// <summary> заполняем list строками, пришедшими из SizeConf 
        /// 1 - число которое начинается со второго разряда -Sostav_N.Bx.xxxx
        /// </summary>
        public List<Byte> GetListNumZoneFromSizeConf(Byte[] temp_size, Byte n_str)
        {
            // Each byte of string n_str stands for one zone; bytes 0x00 and 0xFF mean the zone is
            // absent.
            List<Byte> rezult = new List<Byte>();
            if (temp_size.Length > 0)
            {
                Byte temp_n_str4 = (Byte)temp_size.Length;
                for (Byte i = 0; i < temp_n_str4; i++)
                {
                    switch (temp_size[i])
                    {
                     
                        case 0x00: break;
                   
                        case 0xFF: break;

                        default:
                            // Index 0 of string 1 is skipped, so zone number 0 is never produced.
                            if (!(i == 0 && n_str == 1))
                            {
                                // Zone = ((n_str - 1) mod 8) * 32 + i. For example, n_str 10 and i
                                // 5 give (9 mod 8) * 32 + 5 = 37, and n_str 1 and i 3 give 3.
                                rezult.Add((Byte)(((n_str - 1) - ((n_str - 1) / 8) * 8) * 32 + i));
                            }
                            break;
                    }

                }
            }

            return rezult;
        }
        
        /// <summary> заполняем list строками, пришедшими из прбора устройства 
        /// 2 - число которое начинается с первого бита 
        /// </summary>
        public List<Byte> GetListNumZoneFromSizeConf(Byte[] temp_size)
        {
            // Reads temp_size as a bitmap in which position j of byte k stands for zone k * 8 + j.
            List<Byte> rezult = new List<Byte>();
            bool doZv = false;
            StringBuilder strBeg = new StringBuilder(string.Format("GetListNumZoneFromSizeConf-> {0}", StaticFunction.getDataText(temp_size)));

            if (temp_size.Length > 0)
            {
                bool temp = false;
                Byte Nzone = 0;
                // Every byte is checked at all 8 positions, so an empty array returns an empty
                // list and logs nothing.
                for (Byte k = 0; k < temp_size.Length; k++)
                        {
                        for (Byte j = 0; j < 8; j++)
                        {
                            temp = StaticFunction.TESTBIT(temp_size[k], j);

                            if (temp)
                            {
                                // Example: a set position 3 in byte 2 gives zone 2 * 8 + 3 = 19.
                                Nzone = (Byte)((k * 8) + j);

                                strBeg.AppendFormat(" Nzone {0}  k {1} j {2}", Nzone, k, j);
                                // Zone 0 is left out of the result but still sets doZv, so a
                                // bitmap whose only set position is 0 is logged while the returned
                                // list stays empty.
                                if (Nzone != 0)
                                {
                                    rezult.Add(Nzone);
                                }
                                doZv = true;

                            }



                        }


                    }
                    // The log line, listing every set position found, is written only when at
                    // least one position was set.
                    if (doZv)
                    {
                        PelreVikMain.AddUserLogEntry(strBeg.ToString());
                    }

                }


                return rezult;
            }
        
        /// <summary>
        /// Определяем удаленное устройство из ряда
        /// Определить: является ли текущее устройство
        /// только адаптером 
        /// </summary>
        /// <returns></returns>
        public Byte KolParentCU()
        {
            return 0;
        }
        
        /// <summary>
        /// Определяем является ли устройство таким
        /// для которого следующим действием
        /// будет опрос системы динамического изменения
        /// Содержания маскируемых устройств
        /// </summary>
        /// <returns></returns>
        public bool IsMaskedType()
        {
            // Returns true for the listed adapter and table types and for every type that IsAMType
            // accepts.
            if (DevType == DEVICES.MODBUS_ADAPTER_RO ||
                         DevType == DEVICES.MODBUS_ADAPTER_RW ||
                         DevType == DEVICES.MODBUS_ADAPTERMB_RW ||
                         DevType == DEVICES.HOCHIKI_LC ||
                         DevType == DEVICES.REMOTE_TABLE||
                         this.IsAMType())
            {
                return true;
            }

            return false;
        }
        
        /// <summary>
        /// Определяем является ли устройство таким
        /// AVTOMAT
        /// </summary>
        /// <returns></returns>
        public bool IsAMType()
        {
            // Accepts only the three PH input and output types.
            if (DevType == DEVICES.PH_OUTPUT_RELAY ||
                DevType == DEVICES.PH_OUTPUT_VOLTAGE||
                DevType == DEVICES.PH_INPUT)
            {
                return true;
            }

            return false;
        }
        
        /// <summary>
        /// стартовые 4 строчки документа конфигурация
        /// для панелей
        /// </summary>
        public Byte MaxStrBt(Byte maxBT)
        {

           // The incoming maxBT is overwritten, so the result depends only on KolDopBT.
           maxBT = 4;
           // Maps KolDopBT 0..7 to 4, 7, 10, 13, 16, 20, 23 and 26 rows. KolDopBT 3 gives 13, and
           // any value above 7 keeps the default 4.
           switch (KolDopBT)
            {
                case 0x00:
                    maxBT = 4; break;
                case 0x01:
                    maxBT = 7; break;
                case 0x02:
                    maxBT = 10; break;
                case 0x03:
                    maxBT = 13; break;
                case 0x04:
                    maxBT = 16; break;
                case 0x05:
                    maxBT = 20; break;
                case 0x06:
                    maxBT = 23; break;
                case 0x07:
                    maxBT = 26; break;
            }
           return maxBT;
        }
        
        /// <summary> Проверка на то что это устройство у   которого есть вывод конфига
        /// 
        /// </summary>
        /// <returns> статус проверки</returns>
        public bool IsSelfConfOwn()
        {
            // An OFFLINE device counts as free. Otherwise the device counts as free only when
            // statOwn is one of the five init-complete outcomes listed below.
            if (statDev == StateDev.OFFLINE)
            {
                return true;
            }
            // только при свободном состоянии окончания тествой конфигурации
            if (statOwn == ZBUS_NOTICES_OWN.INITCOMPLETE ||
                statOwn == ZBUS_NOTICES_OWN.ERROR_INITCOMPLETE ||
                statOwn == ZBUS_NOTICES_OWN.MASK_DO_INITCOMPLETE ||
                statOwn == ZBUS_NOTICES_OWN.NOT_CAN_INITCOMPLETE ||
                statOwn == ZBUS_NOTICES_OWN.NOT_INITCOMPLETE)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Установить байт IPAdressDown по номеру
        /// </summary>
        /// <returns></returns>
        public void SetOneIPDown(Byte num, Byte val)
        {
            try
            {

                // The array is created on first use, so the four bytes can arrive in any order
                // across calls.
                if (this.IPAdressDown == null)
                {
                    this.IPAdressDown = new Byte[4];
                }

                // An index above 3 is ignored, and the log below is skipped too because it is
                // written only for index 3.
                if (num >= 0 && num < 4)
                {
                    this.IPAdressDown[num] = val;
                }
                // The log is written only when byte 3 is set. It prints bytes 3, 2, 1, 0, the same
                // order as FormIPString, so writing bytes 0..3 in turn produces one line with the
                // whole address.
                if (num == 3)
                {
                    PelreVikMain.AddUserLogEntry(string.Format("SetOneIPDown ->adres 0x{0:x} num {1} val {2} rezult {6}.{5}.{4}.{3}", FullAdress, num, val, IPAdressDown[0], IPAdressDown[1], IPAdressDown[2], IPAdressDown[3]));
                }
            }
            catch (Exception ex)
            {
                PelreVikMain.AddException(ex);
            }
        }

        /// <summary>
        /// Установить байт MaskaDown по номеру
        /// </summary>
        /// <returns></returns>
        public void SetOneMDown(Byte num, Byte val)
        {
            try
            {

                if (this.MaskaDown == null)
                {
                    // Allocated on first use, in the same way as IPAdressDown.
                    this.MaskaDown = new Byte[4];
                }

                if (num >= 0 && num < 4)
                {
                    this.MaskaDown[num] = val;
                }
                if (num == 3)
                {
                    PelreVikMain.AddUserLogEntry(string.Format("SetOneMDown ->adres 0x{0:x} num {1} val {2} rezult {6}.{5}.{4}.{3}", FullAdress, num, val, MaskaDown[0], MaskaDown[1], MaskaDown[2], MaskaDown[3]));
                }
            }
            catch (Exception ex)
            {
                PelreVikMain.AddException(ex);
            }
        }

        /// <summary>
        /// Установить байт ShlusDown по номеру
        /// </summary>
        /// <returns></returns>
        public void SetOneSDown(Byte num, Byte val)
        {
            try
            {
                if (this.ShlusDown == null)
                {
                    // Allocated on first use, in the same way as IPAdressDown.
                    this.ShlusDown = new Byte[4];
                }

                if (num >= 0 && num < 4)
                {
                    this.ShlusDown[num] = val;
                }
                if (num == 3)
                {
                    PelreVikMain.AddUserLogEntry(string.Format("SetOneSDown->adres 0x{0:x} num {1} val {2} rezult {6}.{5}.{4}.{3}", FullAdress, num, val, ShlusDown[0], ShlusDown[1], ShlusDown[2], ShlusDown[3]));
                }
            }
            catch (Exception ex)
            {
                PelreVikMain.AddException(ex);
            }
        }
        
        /// <summary>
        /// Установить байт массива BR 2 уровень по номеру
        /// </summary>
        /// <returns></returns>
        public void SetOneIPBR(int ind, Byte num, Byte val)
        {
            try
            {
                // Nothing is written when BR is null or ind is outside BR, and in that case
                // nothing is logged either.
                if (BR != null && BR.Length > ind && ind >= 0)
                {
                    if (BR[ind] == null)
                    {
                        // Each BR entry is its own 4-byte array, created the first time any of its
                        // bytes is set.
                        BR[ind] = new Byte[4];
                    }

                    if (num >= 0 && num < 4)
                    {
                        BR[ind][num] = val;

                    }
                    if (num == 3)
                    {
                        PelreVikMain.AddUserLogEntry(string.Format("SetOneIPBR ->adres 0x{0:x} ind {1} num {6} val {7} rezult {2}.{3}.{4}.{5}", FullAdress, ind, BR[ind][3], BR[ind][2], BR[ind][1], BR[ind][0], num, val));
                    }
                }
            }
            catch (Exception ex)
            {
                PelreVikMain.AddException(ex);
            }
        }


        /// <summary>
        /// Обработчик таймера ожидания приема информации , если при ожидании произошла ошибка выход по слишком долгому ожиданию
        /// </summary>
        /// <param name="source"></param>
        /// <param name="e"></param>
        private void WaitReceivTimerElapsed(Object source, ElapsedEventArgs e)
        {
            bool canStart = false;

            try
            {
                // The timer is stopped first, so no further Elapsed call can arrive while the wait
                // state is being reset.
                WaitReceivTimer.Stop();
                PelreVikMain.AddUserLogEntry(string.Format("{0}  {1}{2}{3}{4:x}{5}WaitReceivTimerElapsed->_____таймер не был остановлен во-время", "_DRV_WARNING_ ", " _ID:", 0, " _ADR:", FullAdress, " _F:"));

                canStart = false;
                switch (kod_received)
                {
                    // A config-mode notice counts as a normal end of the wait, and StatOwn keeps
                    // its value.
                    case ZBUS_NOTICES.EVT_CONFIG_MODE: break; // здесь нет ошибки бит конфиг слился
                    default:
                        // For any other last notice, StatOwn is put back to UNKNOWN. It is logged
                        // only when it was not UNKNOWN already.
                        if (StatOwn != ZBUS_NOTICES_OWN.UNKNOWN)
                        {
                            PelreVikMain.AddUserLogEntry(string.Format("{0} Статус ожидания неизвестен StatOwn {1} kodR {2}", "_DRV_WARNING_ " , StatOwn, kod_received));

                            StatOwn = ZBUS_NOTICES_OWN.UNKNOWN; 
                        }
                        break;
                }
           
                if (canStart)
                {
                    WaitReceivTimer.Start();

                    PelreVikMain.AddUserLogEntry(string.Format(" WaitReceivTimerElapsed->таймер перезапущен"));
                }
                else
                    PelreVikMain.AddUserLogEntry(string.Format(" WaitReceivTimerElapsed->таймер остановлен"));

            }
            catch (Exception ex)
            {
                StringBuilder rezult = new StringBuilder();

                rezult.AppendFormat("{0}{1}-> WaitReceivedTime Исключение!!!!!!", " _DRV_EXCEPTION_ ", " _F:");
                rezult.AppendFormat(" Дополнительно Метод {0}{3} Сообщение {1}  Источник {2} Стек {4}", ex.TargetSite, ex.Message, ex.Source, ex.TargetSite.DeclaringType, ex.StackTrace);
                PelreVikMain.AddUserLogEntry(rezult.ToString());
            }
        }
    }
}
