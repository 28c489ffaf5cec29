/*
 * Maintains a device's table of configuration-size entries (SizeOpisKonf, keyed by high part *
 * 0x100 + row and guarded by lockList), checks configuration arrays in readConfSize against those
 * in initConfSize, and answers journal-based state queries. The FormAllEmptySizeConf builders seed
 * the table with S_WAIT entries whose layout depends on DevType, replacing any entry already at
 * the same key. The other accessors then read, replace or update single entries, each under the
 * same lock. CompareReadWriteSizeConf walks both dictionaries in two passes and applies
 * per-device-type tolerances before logging a mismatch. The isFireState, isMaskState and
 * isOfflineState checks look at a journal only when GetKolReadRowJur reports it readable and
 * non-empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using ZBUS;

namespace PelreVik
{
    public partial class BaseDevice
    {
        /// <summary>
        /// Returns true when each readConfSize array with a key above 0x200 either matches its
        /// initConfSize counterpart or is accepted by a device-type rule, and each initConfSize key
        /// missing from readConfSize is likewise accepted. It stops at the first failure and logs
        /// it with the device address, the type, and the key split into quotient and remainder of
        /// 0x100.
        /// </summary>
        public bool CompareReadWriteSizeConf()
        {
            // Starts true, so two empty dictionaries yield a pass. Each key overwrites the flag,
            // and a false result breaks the loop, so the result is false as soon as any key fails.
            bool flag_success = true;

            try
            {
                // Snapshots the keys into an array so the loop indexes a fixed list. kol and summ
                // are reused later for the second pass over initConfSize.
                int kol = readConfSize.Count();
                uint[] summ = new uint[kol];
                readConfSize.Keys.CopyTo(summ, 0);
                // buff1 receives the readConfSize array and buff the initConfSize one. The log
                // lines print them as read and file respectively.
                byte[] buff1;
                byte[] buff;
                for (int n = 0; n < kol; n++)
                {
                    // Only keys strictly above 0x200 are compared. Lower keys, including 0x200
                    // itself, are skipped in this pass, while the second pass has no such filter.
                    if (summ[n] > 0x200)
                    {


                        // ntom is the quotient by 0x100 and nstr the remainder; e.g. key 0x21B
                        // gives ntom 2 and nstr 27. Both feed the log messages and the per-type
                        // rules below.
                        UInt32 ntom = summ[n] / 0x100; UInt32 nstr = summ[n] % 0x100;


                        // The key comes from readConfSize's own key list, so this lookup finds the
                        // array to compare.
                        if (readConfSize.TryGetValue(summ[n], out buff1))
                        {
                            if (initConfSize.TryGetValue(summ[n], out buff))
                            {

                                // A full comparison comes first. The length rules below can
                                // overturn a false result only when the two arrays differ in
                                // length.
                                flag_success = StaticFunction.CompareBytearrays(buff1, buff, 0); 

                                if (flag_success == false)
                                {
                                    // For types matched by isMaptType, a length mismatch is
                                    // decided by IsUneChar called on the longer array with 0 and
                                    // the shorter length. For example, a read array of 20 bytes
                                    // against a file array of 28 bytes calls IsUneChar(buff, 0,
                                    // 20).
                                    if ((GetString.isMaptType(DevType)) && (buff.Length != buff1.Length))
                                    {
                                        if (buff1.Length < buff.Length)
                                        {
                                            flag_success = StaticFunction.IsUneChar(buff, 0, buff1.Length);
                                        }
                                        else
                                        {
                                            flag_success = StaticFunction.IsUneChar(buff1, 0, buff.Length);
                                        }
                                    }

                                    // Same rule for isAmType. When the read array is the longer
                                    // one, a second IsUneChar call with 255 is tried if the call
                                    // with 0 fails.
                                    if ((GetString.isAmType(DevType)) && (buff.Length != buff1.Length))
                                    {
                                        if (buff1.Length < buff.Length)
                                        {
                                            flag_success = StaticFunction.IsUneChar(buff, 0, buff1.Length);
                                        }
                                        else
                                        {
                                            flag_success = StaticFunction.IsUneChar(buff1, 0, buff.Length);
                                            if (!flag_success)
                                            {
                                                flag_success = StaticFunction.IsUneChar(buff1, 255, buff.Length);
                                            }
                                        }
                                    }

                                    // Logged only when neither the full comparison nor a length
                                    // rule accepted the pair; the message carries both arrays as
                                    // text.
                                    if (flag_success == false)
                                    {
                                        PelreVikMain.AddUserLogEntry(String.Format("{0} CompareReadWriteSizeConf(была в file )-> dev- {1:x} {2} tom {3} str {4} read {5} file {6}", "_DRV_WARNING_ ", FullAdress, DevType, ntom, nstr, StaticFunction.getDataText(buff1), StaticFunction.getDataText(buff)));


                                    }
                                }
                            } 
                            else
                            {
                                // Key present in readConfSize but absent from initConfSize. It
                                // fails by default unless a rule for the device type accepts it;
                                // buff is not set here.
                                flag_success = false;

                                // For isPoType or isCuType devices, high part 5 is accepted
                                // outright. High parts 4, 7 and 11–30 pass if IsUneChar accepts
                                // the read array with 0 or with 255 (third argument 0), and every
                                // other high part stays failed.
                                if (GetString.isPoType(DevType) || GetString.isCuType(DevType))
                                {
                                    if (ntom == 5)
                                    {
                                        flag_success = true;
                                    }

                                    if (ntom == 4 || (ntom == 7) || (ntom >= 11 && ntom <= 30))
                                    {
                                        flag_success = StaticFunction.IsUneChar(buff1, 0, 0);
                                        // The || evaluates the 255 check only when the 0 check has
                                        // already failed.
                                        flag_success = flag_success || StaticFunction.IsUneChar(buff1, 255, 0);
                                    }

                                }
                                else
                                {
                                    // For the types listed first, the cases fall straight to break
                                    // with no rule, so any extra key fails for them, as it does
                                    // for types with no case at all. The remaining cases accept
                                    // extra keys only for the listed high parts, through IsUneChar
                                    // on the read array.
                                    switch (DevType)
                                    {

                                        case ZBUS.DEVICES.REMOTE_TABLE:
                                        case ZBUS.DEVICES.PHE_C_PANEL:
                                        case ZBUS.DEVICES.PHE_E_PANEL:
                                        case ZBUS.DEVICES.ARIADNA_PANEL:
                                        case ZBUS.DEVICES.PUMP_STATION_6:
                                        case ZBUS.DEVICES.ZEUS_RELAY_BOARD_8:
                                        case ZBUS.DEVICES.ZEUS_LC:
                                        case ZBUS.DEVICES.ZEUS_LOCAL_PANEL:
                                        case ZBUS.DEVICES.PDP8_PANEL:
                                        case ZBUS.DEVICES.FEM_AUTONOMOUS:
                                        case ZBUS.DEVICES.PUMP_STATION_3:
                                            break;
                                        // For both Modbus adapter types, high parts of 4 or more
                                        // are judged by IsUneChar(buff1, 0, 0). Because keys here
                                        // exceed 0x200, the only other high parts possible are 2
                                        // and 3, and those keep the failure.
                                        case ZBUS.DEVICES.MODBUS_ADAPTER_RW:
                                            {
                                                if (ntom >= 4)
                                                {
                                                    flag_success = StaticFunction.IsUneChar(buff1, 0, 0);  
                                                }
                                            }
                                            break;
                                        case ZBUS.DEVICES.MODBUS_ADAPTERMB_RW:
                                            {
                                                if (ntom >= 4)
                                                {
                                                    flag_success = StaticFunction.IsUneChar(buff1, 0, 0);
                                                }
                                            }
                                            break;

                                        // Both router types judge only extra keys with high part
                                        // 4.
                                        case DEVICES.PH_ROUTER:
                                        case DEVICES.PH_E_ROUTER:
                                            {
                                                if (ntom == 4)
                                                {
                                                    flag_success = StaticFunction.IsUneChar(buff1, 0, 0);
                                                }
                                            }
                                            break;

                                        // Hochiki
                                        case DEVICES.HOCHIKI_LC:
                                            {
                                                // For high parts 2–4, an extra key passes when its
                                                // first read byte is 0xFF, the value
                                                // FormAllEmptySizeConf_LC presets into byte 0 of
                                                // those entries. An empty read array would throw
                                                // here, and the outer handler would then return
                                                // false.
                                                if (ntom == 2 || ntom == 3 || ntom == 4)
                                                {
                                                    if (buff1[0] == 0xFF)
                                                    {
                                                        flag_success = true;
                                                    }
                                                }

                                                if ((ntom == 6) || (ntom == 5))
                                                {
                                                    flag_success = StaticFunction.IsUneChar(buff1, 0, 0);
                                                }
                                            }
                                            break;
                                        //UNICOD
                                        case DEVICES.UNITEST_LC:
                                            {
                                                // High part 2 with a first byte of 0xFF passes
                                                // except for row 27 (key 0x21B), the two-byte entry
                                                // that FormAllEmptySizeConf_UNICOD_LC creates. High
                                                // parts 7 and 8 go through IsUneChar.
                                                if (ntom == 2)
                                                {
                                                    if (buff1[0] == 0xFF)
                                                    {
                                                        if (nstr != 27)
                                                            flag_success = true;
                                                    }
                                                }

                                                if ((ntom == 7) || (ntom == 8))
                                                {
                                                    flag_success = StaticFunction.IsUneChar(buff1, 0, 0);
                                                }
                                            }
                                            break;

                                        // PH_OUTPUT_VOLTAGE and PH_OUTPUT_RELAY judge high parts 2
                                        // and 3, while PH_INPUT in the next case judges only high
                                        // part 2.
                                        case DEVICES.PH_OUTPUT_VOLTAGE:
                                        case DEVICES.PH_OUTPUT_RELAY:
                                            {
                                                if ((ntom == 3) || (ntom == 2))
                                                {
                                                    flag_success = StaticFunction.IsUneChar(buff1, 0, 0);
                                                }

                                            }
                                            break;

                                        case DEVICES.PH_INPUT:
                                            {
                                                if ((ntom == 2))
                                                {
                                                    flag_success = StaticFunction.IsUneChar(buff1, 0, 0);
                                                }
                                            }
                                            break;

                                        // For the three FEM types, high part 2 is judged only for
                                        // rows 3–17 and other rows keep failing. High parts 3–5
                                        // are judged for every row.
                                        case DEVICES.FEM_GAS:
                                        case DEVICES.FEM_WATER:
                                        case DEVICES.FEM_FOAM:
                                            {
                                                if (ntom == 2)
                                                {
                                                    if (nstr >= 3 && nstr <= 17)
                                                    {
                                                        flag_success = StaticFunction.IsUneChar(buff1, 0, 0);
                                                    }
                                                }
                                                if (ntom == 3 || ntom == 4 || ntom == 5)
                                                {
                                                    flag_success = StaticFunction.IsUneChar(buff1, 0, 0);
                                                }
                                            }
                                            break;

                                        // FEM_STORY judges only high parts 4 and 5.
                                        case DEVICES.FEM_STORY:
                                            {
                                                if (ntom == 4 || ntom == 5)
                                                {
                                                    flag_success = StaticFunction.IsUneChar(buff1, 0, 0);
                                                }
                                            }
                                            break;


                                    }
                                }

                                // One log line per unaccepted extra key. Unlike the earlier
                                // message it shows no file array, because none exists for this
                                // key.
                                if (flag_success == false)
                                {
                                    PelreVikMain.AddUserLogEntry(String.Format("{0} CompareReadWriteSizeConf-> dev- {1:x} {2} tom {3} str {4} read {5}", "_DRV_WARNING_ ", FullAdress, DevType, ntom, nstr, StaticFunction.getDataText(buff1)));
                                }
                            }
                            // Ends the first pass at the first failure, which also skips the
                            // second pass and returns false.
                            if (flag_success == false)
                            {
                                break;
                            }
                        }
                    }
                }
                // Second pass over keys that initConfSize has but readConfSize lacks. Unlike the
                // first pass, it does not skip keys at or below 0x200.
                if (flag_success == true)
                {
                    // kol and summ are reused for the key snapshot of initConfSize.
                    kol = initConfSize.Count();
                    summ = new uint[kol];
                    initConfSize.Keys.CopyTo(summ, 0);
                    for (int i = 0; i < kol; i++)
                    {
                        if (readConfSize.ContainsKey(summ[i]) == false)
                        {
                            UInt32 n1 = summ[i] / 0x100; UInt32 n2 = summ[i] % 0x100;
                            // The key came from initConfSize's own key list, so buff receives the
                            // expected array used by the adapter check and the log.
                            initConfSize.TryGetValue(summ[i], out buff);

                            // Only isPoType devices tolerate a missing key, and only for high part
                            // 5. All other cases start failed, and only the two Modbus adapter
                            // types get a second chance through IsUneChar on the initConfSize
                            // array.
                            if (GetString.isPoType(DevType))
                            {
                                flag_success = false;
                                if (n1 == 5)
                                {
                                    flag_success = true;
                                }
                            }
                            else
                            {
                                flag_success = false;
                            }

                            if (flag_success == false)
                            {
                                if (DevType == ZBUS.DEVICES.MODBUS_ADAPTER_RW)
                                {
                                    flag_success = ZBUS.StaticFunction.IsUneChar(buff, 0, 0);
                                }

                                if (DevType == ZBUS.DEVICES.MODBUS_ADAPTERMB_RW)
                                {
                                    flag_success = ZBUS.StaticFunction.IsUneChar(buff, 0, 0);
                                }

                                // Logs the key and the expected array, then stops at the first
                                // missing key that was not accepted.
                                if (flag_success == false)
                                {
                                    PelreVikMain.AddUserLogEntry(String.Format("{0} CompareReadWriteSizeConf-> dev- {1:x} {2} tom {3} str {4} file {5}", "_DRV_WARNING_ ", FullAdress, DevType, n1, n2, StaticFunction.getDataText(buff)));
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception is logged, and the method returns whatever flag_success held when
                // it was thrown.
                PelreVikMain.AddException(ex);
            }

            return (flag_success);
        }

        /// <summary>
        /// Получить количество строк в журнале 
        /// </summary>
        /// <param name="t"></param>
        /// <returns></returns>
        public int GetKolReadRowJur(Type_Active_Jurnal t)
        {
            // Stays -1 when t matches none of the four cases or an exception is thrown before
            // assignment. Callers in this file treat only a positive count as usable.
            int kol = -1;

            try
            {
                switch (t)
                {
                    case Type_Active_Jurnal.Avtomatic:
                        {
                            // A journal whose Can_read is NotCanRead or Unknown reports -1 instead
                            // of its KolRow. Its row count becomes visible only after Can_read is
                            // set to another value, for example through SetTypeReadJur.
                            kol = abJur.Can_read == TypeReadJur.NotCanRead || abJur.Can_read == TypeReadJur.Unknown ? -1 : abJur.KolRow;
                        }
                        break;

                    case Type_Active_Jurnal.Fire:
                        {
                            kol = fJur.Can_read == TypeReadJur.NotCanRead || fJur.Can_read == TypeReadJur.Unknown ? -1 : fJur.KolRow;
                        }
                        break;

                    case Type_Active_Jurnal.Mask:
                        {
                            kol = maskJur.Can_read == TypeReadJur.NotCanRead || maskJur.Can_read == TypeReadJur.Unknown ? -1 : maskJur.KolRow;
                        }
                        break;

                    case Type_Active_Jurnal.Moult:
                        {
                            kol = mJur.Can_read == TypeReadJur.NotCanRead || mJur.Can_read == TypeReadJur.Unknown ? -1 : mJur.KolRow;
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                PelreVikMain.AddException(ex);
            }

            return (kol);
        }

        /// <summary>
        /// Установить состояние чтения журнала 
        /// </summary>
        /// <param name="t">журнал</param>
        /// <param name="flag">локальный 1 или пультовый 0 </param>
        public void SetTypeReadJur(Type_Active_Jurnal t, TypeReadJur flag)
        {
            // The value set here gates GetKolReadRowJur and, through it, the isFireState,
            // isMaskState and isOfflineState checks. An unmatched t changes nothing.
            switch (t)
            {
                case Type_Active_Jurnal.Avtomatic:
                    {
                        abJur.Can_read = flag;
                    }
                    break;

                case Type_Active_Jurnal.Fire:
                    {
                        fJur.Can_read = flag;
                    }
                    break;

                case Type_Active_Jurnal.Mask:
                    {
                        maskJur.Can_read = flag;
                    }
                    break;

                case Type_Active_Jurnal.Moult:
                    {
                        mJur.Can_read = flag;
                    }
                    break;
            }
        }

        /// <summary>
        /// Устройство в состоянии ==== ОТКЛ пит датчиков или ==== ОТКЛ пит ИС
        /// </summary>
        /// <param name="bu"></param>
        /// <param name="A2"></param>
        /// <param name="A1"></param>
        /// <param name="A0"></param>
        /// <returns></returns>
        public bool isOfflineState(byte bu, byte A2, byte A1, byte A0)
        {
            bool flag = false;

            // The null check avoids dereferencing a missing journal. GetKolReadRowJur must then
            // report a readable journal with at least one row before FindAdrKod is asked about the
            // address with code 18.
            if (mJur != null)
            {
                if (GetKolReadRowJur(Type_Active_Jurnal.Moult) > 0)
                {
                    if (mJur.FindAdrKod(bu, A2, A1, A0, 18) == true)
                    {
                        flag = true;
                    }
                }
            }
            return (flag);
        }

        /// <summary>
        /// Устройство в режиме отключения 
        /// </summary>
        /// <param name="bu"></param>
        /// <param name="A2"></param>
        /// <param name="A1"></param>
        /// <param name="A0"></param>
        /// <returns></returns>
        public bool isMaskState(byte bu, byte A2, byte A1, byte A0)
        {
            bool flag = false;

            // Same gating as isOfflineState, but asks maskJur.Find about the four address bytes
            // with no extra code.
            if (maskJur != null)
            {
                if (GetKolReadRowJur(Type_Active_Jurnal.Mask) > 0)
                {
                    if (maskJur.Find(bu, A2, A1, A0) == true)
                    {
                        flag = true;
                    }
                }
            }
            return (flag);
        }

        /// <summary>
        /// Устройство в состоянии пожар 
        /// </summary>
        /// <param name="bu"></param>
        /// <param name="A2"></param>
        /// <param name="A1"></param>
        /// <param name="A0"></param>
        /// <returns></returns>
        public bool isFireState(byte bu, byte A2, byte A1, byte A0)
        {
            bool flag = false;

            // Same gating with the fire journal: false whenever the journal is absent, unreadable
            // or empty.
            if (fJur != null)
            {
                if (GetKolReadRowJur(Type_Active_Jurnal.Fire) > 0)
                {
                    if (fJur.Find(bu, A2, A1, A0) == true)
                    {
                        flag = true;
                    }
                }
            }

            return (flag);
        }

        /// <summary>
        /// Создание пустого размера конфигурации очистка 
        /// </summary>
        public void SizeOpisKonfClear()
        {
            // success tells the finally block whether Monitor.Enter actually took lockList, so
            // Exit runs only for an acquired lock. Every accessor below repeats this pattern.
            bool success = false;
            try
            {
                Monitor.Enter(lockList, ref success);
                 

                // Removes all entries, including ones a FormAllEmptySizeConf builder would
                // otherwise leave in place.
                SizeOpisKonf.Clear();

            }
            finally
            {
                if (success == true)
                {

                    Monitor.Exit(lockList);

                }
            }
        }

        /// <summary>
        /// Получить количество элементов в SizeConf в списке SizeOpisKonf
        /// </summary>
        /// <returns></returns>
        public int SizeConfSizeCount()
        {
            int kol = 0;
            bool success = false;
            try
            {
                Monitor.Enter(lockList, ref success);
               
                // Read under lockList so the count is not taken in the middle of an add or remove
                // made by the other accessors holding the same lock.
                kol = SizeOpisKonf.Count();

            }
            finally
            {
                if (success == true)
                {

                    Monitor.Exit(lockList);

                }
            }

            return (kol);
        }

        public void RemoveSizeOpisConf(uint key)
        {
            bool success = false;
            try
            {
                Monitor.Enter(lockList, ref success);
                // A missing key is ignored.
                if (SizeOpisKonf.ContainsKey(key))
                {
                    SizeOpisKonf.Remove(key);
                }
            }
            finally
            {
                if (success == true)
                {
                    Monitor.Exit(lockList);
                }
            }
        }
      
        public void ChangeSizeConf(uint key, SizeConf temp_size)
        {
            bool success = false;
            try
            {
                Monitor.Enter(lockList, ref success);
                // Removing first makes this an insert-or-replace, since Dictionary.Add throws
                // ArgumentException for an existing key.
                if (SizeOpisKonf.ContainsKey(key))
                {
                    SizeOpisKonf.Remove(key);
                }
                SizeOpisKonf.Add(key, temp_size);
            }
            finally
            {
                if (success == true)
                {
                    Monitor.Exit(lockList);
                }
            }
        }

        /// <summary>
        /// Изменить данные в SizeConf
        /// </summary>
        /// <param name="key"></param>
        public void ChangeSizeConfData(uint key, byte[] data)
        {
            SizeConf res_sizeconf;

            bool success = false;
            try
            {
                Monitor.Enter(lockList, ref success);
                // Sets Data on the stored SizeConf object itself, so a reference obtained from
                // GetOneSizeConf sees the change. A missing key is ignored.
                if (SizeOpisKonf.TryGetValue(key, out res_sizeconf))
                {
                    res_sizeconf.Data = data;
                }

            }
            finally
            {
                if (success == true)
                {
                    Monitor.Exit(lockList);
                }
            }

        }

        /// <summary>
        /// установить состояние
        /// </summary>
        /// <param name="key_one"></param>
        /// <param name="stat"></param>
        public void SetStateSizeConf(UInt32 key_one, PH_DRV_STATE_CONF_SIZE stat)
        {
            bool success = false;
            try
            {
                Monitor.Enter(lockList, ref success);
                // Unknown keys are ignored. The state is set on the shared SizeConf instance.
                if (SizeOpisKonf.ContainsKey(key_one))
                {

                    SizeOpisKonf[key_one].State = stat;


                }

            }
            finally
            {
                if (success == true)
                {

                    Monitor.Exit(lockList);

                }
            }
        }

        public PH_DRV_STATE_CONF_SIZE GetStateSizeConf(uint key_one)
        {
            // S_UNKNOWN is what a key absent from the table reports.
            PH_DRV_STATE_CONF_SIZE temp_stat = PH_DRV_STATE_CONF_SIZE.S_UNKNOWN;
            bool success = false;
            try
            {
                Monitor.Enter(lockList, ref success);
                if (SizeOpisKonf.ContainsKey(key_one))
                {

                    temp_stat = SizeOpisKonf[key_one].State;

                }

            }
            finally
            {
                if (success == true)
                {

                    Monitor.Exit(lockList);

                }
            }
            return (temp_stat);
        }

        /// <summary>
        /// Получить массив ключей всех размеров конфигурации
        /// </summary>
        /// <returns></returns>
        public UInt32[] GetKeyAll()
        {
            UInt32[] temp_list = null;
            UInt32 size;
            bool success = false;
            try
            {
                Monitor.Enter(lockList, ref success);

                // The keys are copied while the lock is held, so callers can iterate the returned
                // array without it. An empty table yields an empty array.
                size = (UInt32)SizeOpisKonf.Count;
                temp_list = new UInt32[size];
                SizeOpisKonf.Keys.CopyTo(temp_list, 0);

            }
            finally
            {
                if (success == true)
                {

                    Monitor.Exit(lockList);

                }
            }

            return (temp_list);

        }

        /// <summary>
        /// Получить конкретный размер конфигурации
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public SizeConf GetOneSizeConf(UInt32 key)
        {
            SizeConf temp_size = null;
            bool success = false;
            try
            {
                Monitor.Enter(lockList, ref success);
                // Returns the stored object itself, or null when the key is absent. It is the same
                // instance that SetStateSizeConf and ChangeSizeConfData modify.
                if (SizeOpisKonf.ContainsKey(key))
                {
                    SizeOpisKonf.TryGetValue(key, out temp_size);
                }

            }
            finally
            {
                if (success == true)
                {

                    Monitor.Exit(lockList);

                }
            }
            return (temp_size);
        } 
        /// <summary>
        /// формирование полной пустой конфигурации
        /// </summary>       
        public void FormAllEmptySizeConf()
        {
            // Logs the request, then picks the builder for DevType. Each builder adds S_WAIT
            // entries keyed by high part * 0x100 + row and overwrites existing entries at those
            // keys. Entries at other keys stay in place unless SizeOpisKonfClear removed them
            // earlier.
            PelreVikMain.AddUserLogEntry(String.Format("FormAllEmptySizeConf->DevType {0} FullAdress {1:x}", DevType, FullAdress));
            switch (DevType)
            {
                case ZBUS.DEVICES.MODBUS_ADAPTER_RW:
                case ZBUS.DEVICES.MODBUS_ADAPTER_RO:
                case ZBUS.DEVICES.MODBUS_ADAPTERMB_RW:
                    FormAllEmptySizeConf_Adp();
                    break;
                case ZBUS.DEVICES.PH_PANEL: 
                case ZBUS.DEVICES.PHE_PANEL:
                case ZBUS.DEVICES.PHE_C_PANEL:
                case ZBUS.DEVICES.PHE_E_PANEL:
                case ZBUS.DEVICES.PH_C_PANEL:
                case ZBUS.DEVICES.PH_E_PANEL:
                case ZBUS.DEVICES.PH_ROUTER:
                case ZBUS.DEVICES.PH_E_ROUTER:
                    FormAllEmptySizeConf_Plat();
                    break;
                case ZBUS.DEVICES.REMOTE_TABLE:
                    FormAllEmptySizeConf_BT();
                    break;
                case ZBUS.DEVICES.PUMP_STATION_6:
                case ZBUS.DEVICES.PUMP_STATION_3:
                    FormAllEmptySizeConf_Bunc();
                    break;
                case ZBUS.DEVICES.PH_OUTPUT_VOLTAGE:
                case ZBUS.DEVICES.PH_OUTPUT_RELAY:
                case ZBUS.DEVICES.PH_INPUT:
                    FormAllEmptySizeConf_AM();
                    break;
                case ZBUS.DEVICES.HOCHIKI_LC:
                    FormAllEmptySizeConf_LC();
                    break;
                case ZBUS.DEVICES.UNITEST_LC:
                    FormAllEmptySizeConf_UNICOD_LC();
                    break;
                case ZBUS.DEVICES.FEM_GAS:
                case ZBUS.DEVICES.FEM_WATER:
                case ZBUS.DEVICES.FEM_FOAM:
                case ZBUS.DEVICES.FEM_STORY:
                    FormAllEmptySizeConf_MAPT();
                    break;



                // Any other device type gets no entries, only a log line.
                default:
                    PelreVikMain.AddUserLogEntry("Конфигурацию данного типа  не читаем");  
                    break;
            }
        }
      

       

        /// <summary>
        /// For every type but PH_INPUT, adds keys 0x301–0x308. If ver.VersijaPrefix is 2 or more,
        /// it adds one entry at 0x401, or at 0x301 for PH_INPUT. For all three types it adds keys
        /// 0x201–0x208. All entries have length argument 32.
        /// </summary>
        public void FormAllEmptySizeConf_AM()
        {
            UInt32[] table1 = new UInt32[] { 0x200, 0x300 };

            try
            {


                UInt32 cas;

                // The slots are reused. The dictionary keeps the objects already added, so
                // overwriting temp_size[0] and later all eight slots does not touch stored
                // entries.
                SizeConf[] temp_size = new SizeConf[8];

                byte len1 = 32;
                if (DevType != ZBUS.DEVICES.PH_INPUT)
                {
                    for (byte i = 0; i < 8; ++i)
                    {
                        temp_size[i] = new SizeConf(PH_DRV_STATE_CONF_SIZE.S_WAIT, 3, (byte)(i + 1), 32);
                    }

                    // Выходное напряжение
                    for (byte i = 0; i < 8; ++i)
                    {
                        bool success = false;
                        try
                        {

                            // Each entry takes and releases lockList on its own, so other threads
                            // may see the table partly built between iterations.
                            Monitor.Enter(lockList, ref success);
                            // For example, i = 0 gives key 0x300 + 1 = 0x301, matching the 3 and
                            // row 1 passed to the SizeConf constructor above.
                            cas = table1[1] + (byte)(i + 1);
                            if (SizeOpisKonf.ContainsKey(cas))
                            {
                                SizeOpisKonf.Remove(cas);
                            }
                            SizeOpisKonf.Add(cas, temp_size[i]);

                        }

                        finally
                        {
                            if (success == true)
                            {

                                Monitor.Exit(lockList);

                            }
                        }

                    }
                }

                // When ver is null, only the 0x3xx and 0x2xx entries are built. For PH_INPUT with
                // prefix 2 or more, this adds 0x301, the only 0x3xx entry that type gets.
                if ((ver != null) && (ver.VersijaPrefix >= 2))
                {
                    byte seg = (byte)((DevType != ZBUS.DEVICES.PH_INPUT) ? 4 : 3);
                    temp_size[0] = new SizeConf(PH_DRV_STATE_CONF_SIZE.S_WAIT, seg, 1, 32);
                    
                    bool success = false;
                    try
                    {
                        Monitor.Enter(lockList, ref success);
                        // seg 4 gives 4 * 256 + 1 = 0x401, and seg 3 gives 0x301.
                        cas = seg * 256u + 1;
                        if (SizeOpisKonf.ContainsKey(cas))
                        {
                            SizeOpisKonf.Remove(cas);
                        }
                        SizeOpisKonf.Add(cas, temp_size[0]);

                    }
                    finally
                    {
                        if (success == true)
                        {

                            Monitor.Exit(lockList);

                        }
                    }

                }

                // len1 is still 32, so these high part 2 entries match the others in length.
                for (byte i = 0; i < 8; ++i)
                {
                    temp_size[i] = new SizeConf(PH_DRV_STATE_CONF_SIZE.S_WAIT, 2, (byte)(i + 1), len1);
                }
                // Входное напряжение
                for (byte i = 0; i < 8; ++i)
                {
                    bool success = false;
                    try
                    {

                        Monitor.Enter(lockList, ref success);
                        cas = table1[0] + (byte)(i + 1);
                        if (SizeOpisKonf.ContainsKey(cas))
                        {
                            SizeOpisKonf.Remove(cas);
                        }
                        SizeOpisKonf.Add(cas, temp_size[i]);

                    }

                    finally
                    {
                        if (success == true)
                        {

                            Monitor.Exit(lockList);

                        }
                    }

                }

            }
            catch (Exception ex)
            {
                PelreVikMain.AddException(ex);
            }


        }

        /// <summary>
        /// Adds high part 2 rows 1..n from key 0x201 on, all with length argument 30, where n is
        /// MaxStrBt applied to 4. An n of 0 adds nothing.
        /// </summary>
        public void FormAllEmptySizeConf_BT()
        {
            UInt32[] table1 = new UInt32[] { 0x200 };

            try
            {
                UInt32 cas;

                SizeConf temp_size;

                byte len1 = 4;
                // len1 is a byte, so at most 255 rows can be built, reaching up to key 0x2FF.
                len1 = MaxStrBt(len1);

                for (byte i = 0; i < len1; ++i)
                {
                    temp_size = new SizeConf(PH_DRV_STATE_CONF_SIZE.S_WAIT, 2, (byte)(i + 1), 30);

                    bool success = false;
                    try
                    {

                        Monitor.Enter(lockList, ref success);
                        cas = table1[0] + (uint)(i + 1);
                        if (SizeOpisKonf.ContainsKey(cas))
                        {
                            SizeOpisKonf.Remove(cas);
                        }
                        SizeOpisKonf.Add(cas, temp_size);

                    }

                    finally
                    {
                        if (success == true)
                        {

                            Monitor.Exit(lockList);

                        }
                    }

                }
            }
            catch (Exception ex)
            {
                PelreVikMain.AddException(ex);
            }
        }

        /// <summary>
        /// Adds high part 2 only: row 1 with length argument 10 (0x201), row 2 with 5 (0x202), and
        /// rows 3–26 with 32 (0x203–0x21A), 26 entries in all.
        /// </summary>
        public void FormAllEmptySizeConf_Bunc()
        {
           UInt32[] table1 = new UInt32[] { 0x200, 0x400 };

            try
            {


                UInt32 cas;

                SizeConf temp_size = new SizeConf(PH_DRV_STATE_CONF_SIZE.S_WAIT, 2, 1, 10);


                cas = table1[0] + 1;
                bool success = false;
                try
                {

                    Monitor.Enter(lockList, ref success);

                    if (SizeOpisKonf.ContainsKey(cas))
                    {
                        SizeOpisKonf.Remove(cas);
                    }
                    SizeOpisKonf.Add(cas, temp_size);

                }
                finally
                {
                    if (success == true)
                    {

                        Monitor.Exit(lockList);

                    }
                }


                // temp_size and success are reassigned so each key gets its own SizeConf and its
                // own lock flag.
                temp_size = new SizeConf(PH_DRV_STATE_CONF_SIZE.S_WAIT, 2, 2, 5);
                cas = table1[0] + 2;
                success = false;
                 try
                {

                    Monitor.Enter(lockList, ref success);

                    if (SizeOpisKonf.ContainsKey(cas))
                    {
                        SizeOpisKonf.Remove(cas);
                    }
                    SizeOpisKonf.Add(cas, temp_size);

                }
                finally
                {
                    if (success == true)
                    {

                        Monitor.Exit(lockList);

                    }
                }


                byte segment = 2;

                // i runs from 3 through 26 inclusive, so the last key is 0x200 + 26 = 0x21A.
                for (byte i = 3; i <= 26; ++i)
                {
                    temp_size = new SizeConf(PH_DRV_STATE_CONF_SIZE.S_WAIT, segment, i, 32);

                    cas = table1[0] + i;
                    success = false;
                    try
                    {

                        Monitor.Enter(lockList, ref success);
                        if (SizeOpisKonf.ContainsKey(cas))
                        {
                            SizeOpisKonf.Remove(cas);
                        }
                        SizeOpisKonf.Add(cas, temp_size);

                    }
                    finally
                    {
                        if (success == true)
                        {

                            Monitor.Exit(lockList);

                        }
                    }


                }
            }
            catch (Exception ex)
            {
                // This builder writes the exception details as a user log entry, whereas the other
                // builders in this file call AddException.
                StringBuilder mt = new StringBuilder();
                mt.AppendFormat("{0}{1}", " _DRV_EXCEPTION_ ", " _F:");
                mt.AppendFormat("FormAllEmptySizeConf (BUNC)->  Исключение!!!!!!");
                mt.AppendFormat(" Дополнительно Метод {0}{3} Сообщение {1}  Источник {2} Стек {4}", ex.TargetSite, ex.Message, ex.Source, ex.TargetSite.DeclaringType, ex.StackTrace);
                PelreVikMain.AddUserLogEntry(mt.ToString());
            }
        }

        /// <summary>
        /// Adds 5 * 127 = 635 entries, all with length argument 32. High parts 2, 3 and 4 get rows
        /// 1..127 with byte 0 preset to 255. High parts 5 and 6 get rows 1..127 with no preset.
        /// </summary>
        public void FormAllEmptySizeConf_LC()
        {
            UInt32[] table1 = new UInt32[] { 0x200, 0x300, 0x400, 0x500, 0x600 };

            try
            {

                List<UInt32> _list_key_adr_konf = new List<uint>();
              
                List<ushort> len_konfigs = new List<ushort>();

                UInt32 cas;
                SizeConf temp_size;

                // НЕ И Прочитать циклограммы
                for (byte j = 0; j < 3; j++)
                {
                    for (int i = 0; i < 127; ++i)
                    {
                        // j selects both table1[j] and high part j + 2; e.g. j = 1, i = 0 gives
                        // row 1 and key 0x301. The 255 preset matches the 0xFF first byte that
                        // CompareReadWriteSizeConf accepts for HOCHIKI_LC keys in high parts 2–4.
                        temp_size = new SizeConf(PH_DRV_STATE_CONF_SIZE.S_WAIT, (byte)(j + 2), (byte)(i + 1), 32);
                        temp_size.SetDataByte(0, 255);

                        bool success = false;
                        try
                        {

                            Monitor.Enter(lockList, ref success);
                            cas = (uint)(table1[j] + i + 1);
                            if (SizeOpisKonf.ContainsKey(cas))
                            {
                                SizeOpisKonf.Remove(cas);
                            }
                            SizeOpisKonf.Add(cas, temp_size);

                        }

                        finally
                        {
                            if (success == true)
                            {

                                Monitor.Exit(lockList);

                            }
                        }

                    }
                }

                // Первый и Второй шлейф
                for (byte k = 0; k < 2; k++)
                {
                    // Here i starts at 1 and is used directly as the row, and table1[k + 3] is
                    // 0x500 or 0x600. That gives keys 0x501–0x57F and 0x601–0x67F.
                    for (int i = 1; i <= 127; ++i)
                    {
                        temp_size = new SizeConf(PH_DRV_STATE_CONF_SIZE.S_WAIT, (byte)(k + 5), (byte)i, 32);

                        bool success = false;
                        try
                        {

                            Monitor.Enter(lockList, ref success);
                            cas = (uint)(table1[k + 3] + i);
                            if (SizeOpisKonf.ContainsKey(cas))
                            {
                                SizeOpisKonf.Remove(cas);
                            }
                            SizeOpisKonf.Add(cas, temp_size);

                        }

                        finally
                        {
                            if (success == true)
                            {

                                Monitor.Exit(lockList);

                            }
                        }

                    }
                }

            }
            catch (Exception ex)
            {
                PelreVikMain.AddException(ex);
            }
        }

        /// <summary>
        /// Adds 28 entries: high part 2 rows 1..27 (keys 0x201–0x21B) and one entry at 0x301 with
        /// length argument 4.
        /// </summary>
        public void FormAllEmptySizeConf_UNICOD_LC()
        {
            UInt32[] table1 = new UInt32[] { 0x200, 0x300, 0x400, 0x500, 0x600, 0x700, 0x800 };

            try
            {

                List<UInt32> _list_key_adr_konf = new List<uint>();
              

                List<ushort> len_konfigs = new List<ushort>();

                UInt32 cas;
                SizeConf temp_size;

                // ИП Адреса циклограмм ИП Прочитать циклограммы его нельзя
                for (int i = 0; i < 27; ++i)
                {
                    // Row 27 (i = 26) gets length argument 2 and the other 26 rows get 30.
                    // CompareReadWriteSizeConf leaves this same row 27 out of its first-byte 0xFF
                    // rule for UNITEST_LC.
                    byte len = (byte)((i != 26) ? 30 : 2);

                    temp_size = new SizeConf(PH_DRV_STATE_CONF_SIZE.S_WAIT, 2, (byte)(i + 1), len);

                    bool success = false;
                    try
                    {

                        Monitor.Enter(lockList, ref success);
                        cas = (uint)(table1[0] + i + 1);
                        if (SizeOpisKonf.ContainsKey(cas))
                        {
                            SizeOpisKonf.Remove(cas);
                        }
                        SizeOpisKonf.Add(cas, temp_size);
                    }

                    finally
                    {
                        if (success == true)
                        {

                            Monitor.Exit(lockList);

                        }
                    }
                }


                temp_size = new SizeConf(PH_DRV_STATE_CONF_SIZE.S_WAIT, 3, (byte)(1), 4);
                cas = (uint)(table1[1] + 1);
                bool success1 = false;
                try
                {

                    Monitor.Enter(lockList, ref success1);
                    if (SizeOpisKonf.ContainsKey(cas))
                    {
                        SizeOpisKonf.Remove(cas);
                    }
                    SizeOpisKonf.Add(cas, temp_size);

                }

                finally
                {
                    if (success1 == true)
                    {

                        Monitor.Exit(lockList);

                    }
                }
            }
            catch (Exception ex)
            {
                PelreVikMain.AddException(ex);
            }
        }

        /// <summary>
        /// Every FEM type gets key 0x201 with length argument 28, or 18 for FEM_STORY. Only
        /// FEM_STORY also gets 0x202–0x209 with length 20, and 0x401–0x408 and 0x501–0x508 with
        /// length 32.
        /// </summary>
        public void FormAllEmptySizeConf_MAPT()
        {
            UInt32[] table1 = new UInt32[] { 0x200, 0x400, 0x500, 0x300 };

            try
            {

                List<UInt32> _list_key_adr_konf = new List<uint>();
                List<ushort> len_konfigs = new List<ushort>();

                UInt32 cas;
                SizeConf temp_size;


                byte len1 = (DevType!=ZBUS.DEVICES.FEM_STORY)?(byte)28:(byte)18;

                temp_size = new SizeConf(PH_DRV_STATE_CONF_SIZE.S_WAIT, 2, 1, len1);
                cas = table1[0] + 1;
                bool success1 = false;
                try
                {

                    Monitor.Enter(lockList, ref success1);
                    if (SizeOpisKonf.ContainsKey(cas))
                    {
                        SizeOpisKonf.Remove(cas);
                    }
                    SizeOpisKonf.Add(cas, temp_size);

                }

                finally
                {
                    if (success1 == true)
                    {

                        Monitor.Exit(lockList);

                    }
                }
                // alen is 7 only for FEM_STORY. The loop runs i = 0 through alen inclusive, giving
                // eight rows, 2..9.
                byte alen = (DevType != ZBUS.DEVICES.FEM_STORY)?(byte)0:(byte)7;
                if (DevType == ZBUS.DEVICES.FEM_STORY)
                {
                    for (int i = 0; i <= alen; ++i)
                    {
                        temp_size = new SizeConf(PH_DRV_STATE_CONF_SIZE.S_WAIT, 2, (byte)(2 + i), 20);
                        // For example, i = 7 gives row 9 and key 0x209.
                        cas = table1[0] + (byte)(2+i);
                        bool success = false;
                        try
                        {

                            Monitor.Enter(lockList, ref success);
                            if (SizeOpisKonf.ContainsKey(cas))
                            {
                                SizeOpisKonf.Remove(cas);
                            }
                            SizeOpisKonf.Add(cas, temp_size);

                        }

                        finally
                        {
                            if (success == true)
                            {

                                Monitor.Exit(lockList);

                            }
                        }
                    }
                }

                if (DevType == ZBUS.DEVICES.FEM_STORY) 
                {
                    // Inside this branch DevType is FEM_STORY, so len1 becomes 8 and the loop
                    // builds rows 1–8 at keys 0x401–0x408.
                    len1 = (DevType != ZBUS.DEVICES.FEM_STORY)?(byte)24:(byte)8;

                    for (int i = 0; i < len1; ++i)
                    {
                        temp_size = new SizeConf(PH_DRV_STATE_CONF_SIZE.S_WAIT, 4, (byte)(i + 1), 32);

                        bool success = false;
                        try
                        {

                            Monitor.Enter(lockList, ref success);
                            cas = (uint)(table1[1] + i + 1);
                            if (SizeOpisKonf.ContainsKey(cas))
                            {
                                SizeOpisKonf.Remove(cas);
                            }
                            SizeOpisKonf.Add(cas, temp_size);

                        }

                        finally
                        {
                            if (success == true)
                            {

                                Monitor.Exit(lockList);

                            }
                        }

                    }

                    // The high part 5 block also has eight rows, keys 0x501–0x508.
                    len1 = 8;

                    for (int i = 0; i < len1; ++i)
                    {
                        temp_size = new SizeConf(PH_DRV_STATE_CONF_SIZE.S_WAIT, 5, (byte)(i + 1), 32);

                        bool success = false;
                        try
                        {

                            Monitor.Enter(lockList, ref success);
                            cas = (uint)(table1[2] + i + 1);
                            if (SizeOpisKonf.ContainsKey(cas))
                            {
                                SizeOpisKonf.Remove(cas);
                            }
                            SizeOpisKonf.Add(cas, temp_size);

                        }

                        finally
                        {
                            if (success == true)
                            {

                                Monitor.Exit(lockList);

                            }
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                // Entries are added one at a time, so a failure part-way leaves the entries
                // already added in the table.
                PelreVikMain.AddException(ex);
            }
        }


    }
}
