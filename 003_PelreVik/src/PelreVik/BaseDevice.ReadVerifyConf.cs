/*
 * Keeps a device's configuration pages in keyed maps, where a key is the table number times 0x100
 * plus the page number, so key 0x403 means table 4, page 3. FormAllEmptySizeConf_Adp, FormUartSize
 * and FormAllEmptySizeConf_Plat fill SizeOpisKonf with empty page descriptors sized per device
 * type. FormAllWriteSizeConf instead refills it from the data that GetInitConfigData produces.
 * ReadSizeConfChangeAll copies pages whose descriptor reached S_SUCCESS into readConfSize, and
 * errorVerifiConfSize collects pages that failed verification; both maps share lockReadList, while
 * SizeOpisKonf is guarded by lockList. CompareSizeConfData, AddInLogSizeConf and GetChildrnList
 * read either the descriptors or readConfSize, chosen by a fromSizeConf flag, to check data, log
 * differences and list child devices found in table 4.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace PelreVik
{
    public partial class BaseDevice
    {
        /// <summary>
        /// Registers two empty table-2 descriptors under keys 0x201 and 0x202, each in the S_WAIT
        /// state and expecting 32 bytes. Any device type other than MODBUS_ADAPTER_RO leaves
        /// SizeOpisKonf untouched. Existing entries under those keys are replaced, so calling it
        /// again resets both pages to waiting.
        /// </summary>
        public void FormAllEmptySizeConf_Adp ()
        {
            // Base key per table; only the first entry is used here, giving keys 0x200 + page.
            uint[] adrs = {
                              // Координаты паспорта устройства       
                              0x200,0x300,0x400,0x500
                          };
            uint kluch;
            // Number of pages to prepare; it stays 0 for other device types, so both loops are
            // skipped.
            byte KolPage = 0;

            // Sized far above need; only the first KolPage slots are filled.
            SizeConf[] DevicesSize = new SizeConf[254];


            try
            {
                if ((DevType == ZBUS.DEVICES.MODBUS_ADAPTER_RO))
                {
                    // Page ii gets table 2, page number ii + 1 and an expected length of 32 bytes.
                    KolPage = 2;
                    for (int ii = 0; ii < KolPage; ii++)
                    {
                        DevicesSize[ii] = new SizeConf(PH_DRV_STATE_CONF_SIZE.S_WAIT
                                                   , 0x2
                                                   , (byte)(ii + 1)
                                                   , 32
                                                   , 0);
                    }

                    // Здесь формируется набор пустых страниц паспорта и установок
                    for (int ii = 0; ii < KolPage; ii++)
                    {
                        // Нулевые Паспорт 
                        kluch = (uint)(adrs[0] + ii + 1);
                        // lockList guards SizeOpisKonf; the remove-then-add pair runs under one
                        // lock, so another holder of lockList never sees the key absent in
                        // between.
                        lock (lockList)
                        {
                            if (SizeOpisKonf.ContainsKey(kluch))
                            {
                                SizeOpisKonf.Remove(kluch);
                            }
                            SizeOpisKonf.Add(kluch, DevicesSize[ii]);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures are logged, not rethrown, so pages added before the exception stay in
                // SizeOpisKonf.
                StringBuilder sb = new StringBuilder();

                sb.AppendFormat("{0}{1}FormEmptySizeConf(ADP)->  Исключение!!!!!!", " _DRV_EXCEPTION_ ", " _F:");
                sb.AppendFormat(" Дополнительно Метод {0}{3} Сообщение {1}  Источник {2} Стек {4}", ex.TargetSite, ex.Message, ex.Source, ex.TargetSite.DeclaringType, ex.StackTrace);
                PelreVikMain.AddUserLogEntry(sb.ToString());

            }

        }

        /// <summary>
        /// Registers five empty 32-byte table-2 descriptors under keys 0x201 to 0x205, whatever the
        /// device type. Unlike FormAllEmptySizeConf_Adp it only adds missing keys, so a descriptor
        /// already present, for example one that has collected data, is kept as it is.
        /// </summary>
        public void FormUartSize ()
        {
            uint kluch;
            uint[] adrs ={
                          // Координаты паспорта устройства       
                          0x200         
                         };
            byte KolPage = 0;
            SizeConf[] DevicesSize = new SizeConf[5];




            // Fixed at five pages, so page numbers 1 to 5 and keys 0x201 to 0x205.
            KolPage = 5;
            for (int ii = 0; ii < KolPage; ii++)
            {
                DevicesSize[ii] = new SizeConf(PH_DRV_STATE_CONF_SIZE.S_WAIT
                                           , 0x2
                                           , (byte)(ii + 1)
                                           , 32
                                           , 0);
            }


               // Здесь формируется набор пустых страниц паспорта и установок
               for (int ii = 0; ii < KolPage; ii++)
               {
                    // Нулевые Паспорт 
                    kluch = (uint)(adrs[0] + ii + 1);

                    lock (lockList)
                    {
                        // Existing keys are left alone; only absent pages are added.
                        if (!SizeOpisKonf.ContainsKey(kluch))
                        {
                            SizeOpisKonf.Add(kluch, DevicesSize[ii]);
                        }
                    }
               }
        }

        // Для Панелей и роутеров
        public void FormAllEmptySizeConf_Plat()
        {

            // Builds empty descriptors for panels and routers in several tables, each key being
            // table base + page, so table 4 page 1 is 0x401. Table 4 is filled for the types named
            // in the first switch, table 5 for four panel types, and tables 7, 8 and 11 to 30 only
            // for the E router and the two E panels. Each block replaces any entry already under
            // its keys, and the total descriptor count is logged at the end.
            try
            {
                // Base key of each table; the index picks the table, for example adrs[4] = 0x700
                // for table 7 and adrs[6] = 0xB00 for table 11.
                uint[] adrs ={
                                  // Координаты паспорта устройства       
                                  0x200, 0x300, 0x400, 0x500, 0x700, 0x800, 0xB00
                              };
                byte KolTypLength = 0;
                byte KolPage = 0;
                // 34 slots cover the largest page count used below, 34 for the E panels. The array
                // is reused by every block, but each slot receives a new SizeConf each time, so
                // descriptors already put in the map are not changed.
                SizeConf[] DevicesSize = new SizeConf[34];

                KolPage = 0;
                KolTypLength = 0;

                // Table 4 holds the connection pages that GetChildrnList reads later: plain panels
                // and routers get 3 pages of 32 bytes when isPoType is true and 1 page otherwise,
                // the C and E panels get 30 pages of 30 bytes.
                if ((GetString.isPoType(DevType) || GetString.isCuType(DevType)))
                {
                    KolPage = 0;
                    // A type that passes the check but is not listed keeps KolPage 0, so no
                    // table-4 pages are made for it.
                    switch (DevType)
                    {
                        case ZBUS.DEVICES.PH_PANEL:
                        case ZBUS.DEVICES.PHE_PANEL:
                        case ZBUS.DEVICES.PH_ROUTER:
                        case ZBUS.DEVICES.PH_E_ROUTER:
                            {
                                if (GetString.isPoType(DevType))
                                {
                                    KolPage = 3;
                                }
                                else
                                {
                                    KolPage = 1;
                                }
                                KolTypLength = 32;
                            }
                            break;
                        case ZBUS.DEVICES.PHE_C_PANEL:
                        case ZBUS.DEVICES.PH_C_PANEL:
                        case ZBUS.DEVICES.PHE_E_PANEL:
                        case ZBUS.DEVICES.PH_E_PANEL:
                            {
                                // 30 pages of 30 bytes give keys 0x401 to 0x41E.
                                KolPage = 30;
                                KolTypLength = 30;
                            }
                            break;
                    }

                    // Здесь формируется набор пустых страниц паспорта и установок
                    for (int ii = 0; ii < KolPage; ii++)
                    {
                        // Table byte 4 matches the 0x400 base used for the keys below.
                        DevicesSize[ii] = new SizeConf(PH_DRV_STATE_CONF_SIZE.S_WAIT,
                                                   0x4,
                                                   (byte)(ii + 1),
                                                   KolTypLength,
                                                   0);
                    }

                    for (int ii = 0; ii < KolPage; ii++)
                    {
                        // Нулевые Паспорт 
                        uint kluch = (uint)(adrs[2] + ii + 1);

                        lock (lockList)
                        {
                            if (SizeOpisKonf.ContainsKey(kluch))
                            {
                                SizeOpisKonf.Remove(kluch);
                            }
                            SizeOpisKonf.Add(kluch, DevicesSize[ii]);
                        }
                    }

                }


                // Table 5 gets one 32-byte page, key 0x501, for the four panel types listed; every
                // other type skips it because KolPage is reset to 0 first.
                if ((GetString.isPoType(DevType)))
                {
                    KolPage = 0;
                    switch (DevType)
                    {
                        case ZBUS.DEVICES.PH_PANEL:
                        case ZBUS.DEVICES.PHE_PANEL:
                        case ZBUS.DEVICES.PHE_C_PANEL:
                        case ZBUS.DEVICES.PH_C_PANEL:
                            {
                                KolPage = 1;
                            }
                            break;
                    }

                    for (byte ii = 0; ii < KolPage; ii++)
                    {
                        // Table byte 5 matches the 0x500 base of the key.
                        DevicesSize[ii] = new SizeConf(PH_DRV_STATE_CONF_SIZE.S_WAIT,
                                          0x5,
                                          (byte)(ii+1),
                                          32,
                                          0);
                    }

                      for (byte TP = 0; TP < KolPage; TP++)
                      {
                        // Здесь формирование страниц инициализации 
                           uint kluch = adrs[3] + (byte)(TP + 1);

                           lock (lockList)
                           {
                               if (SizeOpisKonf.ContainsKey(kluch))
                               {
                                   SizeOpisKonf.Remove(kluch);
                               }
                               SizeOpisKonf.Add(kluch, DevicesSize[TP]);
                           }
                       }

                }



                // Tables 7 and 8 and the parameter tables 11 to 30 exist only for these three
                // types.
                if (DevType == ZBUS.DEVICES.PH_E_ROUTER || DevType== ZBUS.DEVICES.PH_E_PANEL || DevType== ZBUS.DEVICES.PHE_E_PANEL)
                {
                    // Every table-7 page is 30 bytes except the first, which is built with 16
                    // below.
                    KolTypLength = 30; // кроме роутера W канала 
                    switch (DevType)
                    {
                        case ZBUS.DEVICES.PH_E_ROUTER:
                            // The router gets 16 pages, keys 0x701 to 0x710; the E panels get 34
                            // pages, keys 0x701 to 0x722.
                            KolPage = 16;   // У роутера на один блок типов больше
                            break;
                        case ZBUS.DEVICES.PHE_E_PANEL:
                        case ZBUS.DEVICES.PH_E_PANEL:
                            KolPage = 34;
                            break;
                    }

                    for (int ii = 0; ii < KolPage; ii++)
                    {
                        // Page 1 of table 7 (ii = 0) is 16 bytes long; every later page uses
                        // KolTypLength.
                        if (ii != 0)
                        {
                            DevicesSize[ii] = new SizeConf(PH_DRV_STATE_CONF_SIZE.S_WAIT,
                                                 0x7,
                                                 (byte) (ii+1),
                                                 KolTypLength,
                                                 0);

                        }
                        else
                        {
                            DevicesSize[ii] = new SizeConf(PH_DRV_STATE_CONF_SIZE.S_WAIT,
                                                   0x7,
                                                   (byte)(ii + 1),
                                                    16,
                                                   0);
                        }
                    }

                    for (int ii = 0; ii < KolPage; ii++)
                    {
                        // adrs[4] is 0x700, so ii = 0 gives key 0x701.
                        uint kluch = (uint)(adrs[4] + ii + 1);
                        lock (lockList)
                        {
                            if (SizeOpisKonf.ContainsKey(kluch))
                            {
                                SizeOpisKonf.Remove(kluch);
                            }
                            SizeOpisKonf.Add(kluch, DevicesSize[ii]);
                        }
                    }


                   

                    // All three types that reach here get one 24-byte page in table 8.
                    switch (DevType)
                    {
                        case ZBUS.DEVICES.PHE_E_PANEL:
                        case ZBUS.DEVICES.PH_E_ROUTER:
                        case ZBUS.DEVICES.PH_E_PANEL:
                            KolPage = 1;
                            KolTypLength = 24;
                            break;
                    }

                    for (int ii = 0; ii < KolPage; ii++)
                    {
                        DevicesSize[ii] = new SizeConf(PH_DRV_STATE_CONF_SIZE.S_WAIT,
                                               0x8,
                                               (byte)(ii + 1),
                                                KolTypLength,
                                               0);
                    }

                    for (int ii = 0; ii < KolPage; ii++)
                    {
                        // adrs[5] is 0x800, so the single page lands under 0x801.
                        uint kluch = (uint)(adrs[5] + ii + 1);
                        lock (lockList)
                        {
                            if (SizeOpisKonf.ContainsKey(kluch))
                            {
                                SizeOpisKonf.Remove(kluch);
                            }
                            SizeOpisKonf.Add(kluch, DevicesSize[ii]);
                        }
                    }

                   // Здесь формируется набор пустых страниц параметров 
                   for (int k = 11; k < 11+20; k++)
                   {
                       // Twenty parameter tables, 11 to 30, get 17 pages each. Lengths follow the
                       // page index: ii = 0 (page 1) is 15 bytes, even ii above 0 (pages 3, 5, up
                       // to 17) are 26 bytes, odd ii (pages 2, 4, up to 16) are 32 bytes.
                       KolPage = 17;   
                       for (int ii = 0; ii < KolPage; ii++)
                       {
                           // Default length, overridden just below for page 1 and for even
                           // indexes.
                           KolTypLength = 32;
                           if (ii == 0)
                           {
                               KolTypLength = 15;
                           }
                           else if (ii % 2 == 0)
                           {
                               KolTypLength = 26;
                           }

                           // The table byte is k itself, which equals the high byte of the key
                           // built below.
                           DevicesSize[ii] = new SizeConf(PH_DRV_STATE_CONF_SIZE.S_WAIT,
                                                         (byte)k,
                                                         (byte)(ii + 1),
                                                         KolTypLength,
                                                         0);
                       }

                       for (int ii = 0; ii < KolPage; ii++)
                       {
                            // Здесь формирование страниц параметров
                              uint kluch = (uint)(adrs[6] + (k-11)*0x100+ ii + 1);
                              // The key is 0xB00 + (k - 11) * 0x100 + page, so table 11 spans
                              // 0xB01 to 0xB11 and table 30 spans 0x1E01 to 0x1E11; its high byte
                              // always equals k.
                              lock (lockList)
                              {
                                  if (SizeOpisKonf.ContainsKey(kluch))
                                  {
                                      SizeOpisKonf.Remove(kluch);
                                  }
                                  SizeOpisKonf.Add(kluch, DevicesSize[ii]);
                              }
                        }
                    }
                }
                // Logs the total descriptor count, which also includes entries other methods put
                // in SizeOpisKonf.
                PelreVikMain.AddUserLogEntry(string.Format("Сформировано страиц {0}", SizeConfSizeCount()));
            }
            catch (Exception ex)
            {
                // An exception stops the remaining blocks; tables already registered stay in
                // place.
                StringBuilder sb = new StringBuilder();

                sb.AppendFormat("{0}{1}FormAllEmptySizeConf(PU)->  Исключение!!!!!!", " _DRV_EXCEPTION_ ", " _F:");
                sb.AppendFormat(" Дополнительно Метод {0}{3} Сообщение {1}  Источник {2} Стек {4}", ex.TargetSite, ex.Message, ex.Source, ex.TargetSite.DeclaringType, ex.StackTrace);
                PelreVikMain.AddUserLogEntry(sb.ToString());
            }
        }

        /// <summary>
        /// Replaces all descriptors with ones built from the configuration to be written.
        /// GetInitConfigData returns a table-by-page jagged array of bytes; each non-empty page
        /// becomes a descriptor in the S_UNKNOWN state that carries its data, keyed (table + 1) *
        /// 0x100 + (page + 1). Null tables, null pages and zero-length pages get no key. When
        /// initConfSize is null or empty, the user sees an error dialog and SizeOpisKonf stays
        /// empty.
        /// </summary>
        public void FormAllWriteSizeConf(CfgDataSet srvdata
                                        , string datetime
                                        , string filename
                                         , SortedList<ulong, List<byte>>  AdrStrickedDevice)

        {
            // Clearing first means Add below never meets a duplicate key, since each table and
            // page pair yields a distinct key.
            SizeOpisKonfClear();

            if ((initConfSize != null) && (initConfSize.Count > 0))
            {
                                                                   // Второй метод формирует список инициализации 
                byte[][][] DataFlash = GetInitConfigData(srvdata, datetime, filename, AdrStrickedDevice);
                // A null result leaves SizeOpisKonf empty and shows no message.
                if (DataFlash != null)
                {
                    UInt32 kluch;
                    SizeConf One_SizeConf;
                    
                    for (int TP = 0; TP < DataFlash.Length; TP++)
                    {
                        if (DataFlash[TP] != null)
                        {
                            for (int TK = 0; TK < DataFlash[TP].Length; TK++)
                            {
                                if (DataFlash[TP][TK] != null)
                                {
                                    if (DataFlash[TP][TK].Length > 0)
                                    {
                                        // Здесь формирование страниц инициализации 
                                        kluch = (UInt32)((TP + 1) * 0X100 + (TK + 1));
                                        // For TP = 3 and TK = 0 the key is 0x401, table 4 page 1,
                                        // the same layout the empty-page methods use. The page
                                        // length is stored as a byte.
                                        One_SizeConf = new SizeConf(
                                                               PH_DRV_STATE_CONF_SIZE.S_UNKNOWN
                                                               , (byte)(TP + 1)
                                                               , (byte)(TK + 1)
                                                               , (byte)DataFlash[TP][TK].Length
                                                               , 0);
                                        // Stores the page bytes in the descriptor, so later
                                        // comparisons with fromSizeConf set check device data
                                        // against them.
                                        One_SizeConf.SetDataSize(DataFlash[TP][TK]);

                                        // Data pages are added without the remove step used
                                        // elsewhere, relying on the clear at the start.
                                        SizeOpisKonf.Add(kluch, One_SizeConf);
                                    }
                                }
                            }
                        }
                    }
                } 
            }
            else
            {
                // FullAdress is turned into display text for the message.
                string Errormsg = String.Format("Для устройства {0} не получены страницы конфигурации", ZBUS.StaticFunction.getAddressText(FullAdress));
                MessageBox.Show(Errormsg, "Внимание", MessageBoxButtons.OK, MessageBoxIcon.Error);
                PelreVikMain.AddMessage(Errormsg);
            }
        }

        #region  Проверка с существованием родительского устройства и со списком адресов 
        /// <summary>
        /// Returns the number of entries in testPoChildrt, read under lockTestPoChildrt.
        /// Monitor.Enter with the lockWasTaken flag lets the finally block release the lock only
        /// when it was actually acquired.
        /// </summary>
        public int TestPoChildrtCount()
        {
            int ret = 0;

            bool lockWasTaken = false;

            try
            {
                Monitor.Enter(lockTestPoChildrt, ref lockWasTaken);
                ret = testPoChildrt.Count();
            }
            finally
            {
                if (lockWasTaken)
                {
                    Monitor.Exit(lockTestPoChildrt);
                }
            }

            return ret;
        }

        /// <summary>
        /// Returns the child list stored under key, or null when the key is absent. The list handed
        /// back is the stored instance, not a copy.
        /// </summary>
        public List<ChildrnDeviceFind> GetOneTestPoChildrt(ulong key)
        {
            List<ChildrnDeviceFind> ret = null;

            bool lockWasTaken = false;

            try
            {
                Monitor.Enter(lockTestPoChildrt, ref lockWasTaken);
                // When the key is absent ret keeps its initial null.
                if (testPoChildrt.ContainsKey(key))
                {
                    testPoChildrt.TryGetValue(key, out ret);
                }
            }
            finally
            {
                if (lockWasTaken)
                {
                    Monitor.Exit(lockTestPoChildrt);
                }
            }

            return ret;
        }
        #endregion

        #region Считывание конфигурации устройства

        /// <summary>
        /// Empties the read-back map under lockReadList; ReadSizeConfChangeAll calls it before
        /// rebuilding.
        /// </summary>
        public void ReadSizeConfClear()
        {
            bool lockWasTaken = false;

            try
            {
                Monitor.Enter(lockReadList, ref lockWasTaken);
                readConfSize.Clear();
            }
            finally
            {
                if (lockWasTaken)
                {
                    Monitor.Exit(lockReadList);
                }
            }
        }

        /// <summary>
        /// Number of read-back pages, taken under lockReadList.
        /// </summary>
        public int ReadSizeConfCount()
        {
            int ret = 0;

            bool lockWasTaken = false;

            try
            {
                Monitor.Enter(lockReadList, ref lockWasTaken);
                ret = readConfSize.Count();
            }
            finally
            {
                if (lockWasTaken)
                {
                    Monitor.Exit(lockReadList);
                }
            }

            return ret;
        }

        // Метод для обновления считанных данных
        public void ReadSizeConfChange(uint key, byte[] data)
        {
            bool lockWasTaken = false;

            try
            {
                Monitor.Enter(lockReadList, ref lockWasTaken);
                // Removing before adding keeps one entry per key, so a repeated read of the same
                // page overwrites the earlier bytes instead of throwing on a duplicate key.
                if (readConfSize.ContainsKey(key))
                {
                    readConfSize.Remove(key);
                }

                // The array is stored as given; the caller's reference is what readConfSize holds.
                readConfSize.Add(key, data);
            }
            finally
            {
                if (lockWasTaken)
                {
                    Monitor.Exit(lockReadList);
                }
            }
        }

        // Обновление всего списка прочитанных данных
        public void ReadSizeConfChangeAll()
        {
            // Rebuilds readConfSize from the descriptors: only those in the S_SUCCESS state with
            // non-empty Data are copied, so pages still waiting or failed are absent afterwards.
            // The clear and each insert take lockReadList separately.
            ReadSizeConfClear();

            uint[] ListAdr = GetKeyAll();

            // A null key list leaves readConfSize empty after the clear above.
            if (ListAdr != null)
            {
                SizeConf OneSizeConf;

                for (int index = 0; index < ListAdr.Length; index++)
                {
                    // The descriptor is fetched per key; a key removed in the meantime yields null
                    // and is skipped by the check below.
                    OneSizeConf = GetOneSizeConf(ListAdr[index]);

                    if ((OneSizeConf != null)
                        && (OneSizeConf.State == PH_DRV_STATE_CONF_SIZE.S_SUCCESS)
                        && (OneSizeConf.Data != null)
                        && (OneSizeConf.Data.Length > 0))
                    {
                        ReadSizeConfChange(ListAdr[index], OneSizeConf.Data);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the read-back bytes for key, or null when that page is not in readConfSize.
        /// </summary>
        public byte[] GetOneReadConfSize(uint key)
        {
            byte[] ret = null;

            bool lockWasTaken = false;

            try
            {
                Monitor.Enter(lockReadList, ref lockWasTaken);
                if (readConfSize.ContainsKey(key))
                {
                    readConfSize.TryGetValue(key, out ret);
                }
            }
            finally
            {
                if (lockWasTaken)
                {
                    Monitor.Exit(lockReadList);
                }
            }
            return ret;
        }

        /// <summary>
        /// Copies the keys of readConfSize into a new array under lockReadList, giving a snapshot
        /// callers can loop over without holding the lock; an empty map gives an empty array, not
        /// null.
        /// </summary>
        public uint[] GetReadConfKeyAll()
        {
            uint[] ret = null;
            uint cntRecord;
            bool lockWasTaken = false;

            try
            {
                Monitor.Enter(lockReadList, ref lockWasTaken);
                cntRecord = (uint)readConfSize.Count;
                ret = new uint[cntRecord];
                readConfSize.Keys.CopyTo(ret, 0);
            }
            finally
            {
                if (lockWasTaken)
                {
                    Monitor.Exit(lockReadList);
                }
            }
            return ret;

        }
        #endregion

        #region Верификация записанной конфигурации устройства 
        /// <summary>
        /// The verification-error map shares lockReadList with readConfSize, so changes to either
        /// through these methods never overlap.
        /// </summary>
        public void ErrorVerifiSizeConfClear()
        {
            bool lockWasTaken = false;

            try
            {
                Monitor.Enter(lockReadList, ref lockWasTaken);
                errorVerifiConfSize.Clear();
            }
            finally
            {
                if (lockWasTaken)
                {
                    Monitor.Exit(lockReadList);
                }
            }
        }

        /// <summary>
        /// Number of pages that failed verification.
        /// </summary>
        public int ErrorVerifiSizeConfCount()
        {
            int ret = 0;
            bool lockWasTaken = false;

            try
            {
                Monitor.Enter(lockReadList, ref lockWasTaken);
                ret = errorVerifiConfSize.Count();
            }
            finally
            {
                if (lockWasTaken)
                {
                    Monitor.Exit(lockReadList);
                }
            }
            return ret;
        }

        /// <summary>
        /// Records the bytes read back for a page that failed verification, one entry per key.
        /// FormErrorWriteCDonfMessage reads the entry under key 0 as the reply to a type check,
        /// with the received type in its first byte.
        /// </summary>
        public void ErrorVerifiSizeConfChange(uint key, byte[] data)
        {
            bool lockWasTaken = false;

            try
            {
                Monitor.Enter(lockReadList, ref lockWasTaken);
                // Уникально по адресу 
                if (errorVerifiConfSize.ContainsKey(key))
                {
                    errorVerifiConfSize.Remove(key);
                }

                errorVerifiConfSize.Add(key, data);

            }
            finally
            {
                if (lockWasTaken)
                {
                    Monitor.Exit(lockReadList);
                }
            }
        }

        /// <summary>
        /// Snapshot of the failed page keys, built the same way as GetReadConfKeyAll.
        /// </summary>
        public uint[] GetErrorVerifiConfSizeKeyAll()
        {
            uint[] ret = null;
            uint cntRecord;
            bool lockWasTaken = false;

            try
            {
                Monitor.Enter(lockReadList, ref lockWasTaken);
                cntRecord = (uint)errorVerifiConfSize.Count;
                ret = new uint[cntRecord];
                errorVerifiConfSize.Keys.CopyTo(ret, 0);
            }
            finally
            {
                if (lockWasTaken)
                {
                    Monitor.Exit(lockReadList);
                }
            }
            return ret;
        }

        /// <summary>
        /// Формирует строку со значениями страниц сбойных верификации 
        /// </summary>
        public string FormErrorWriteCDonfMessage(ulong AdapterAddress)
        {

            // The header names the node through FormingTextForWriteNode; the body depends on
            // StatWriteProg. Only one of the four checks below can match, and any other state
            // returns the header alone.
            StringBuilder SB = new StringBuilder(String.Format("Возникли ошибки при записи конфигурации устройства {0} \n", FormingTextForWriteNode(AdapterAddress)));
            try
            {
                // The header and the current state also go to the message log.
                PelreVikMain.AddMessage(string.Format("{0} StatWriteProg {1} ", SB, StatWriteProg));

                byte[] rdat = null, wdat = null;
                                
                if (StatWriteProg == StateProg.NOT_WRITED)
                {
                     SB.AppendFormat(" Запись не производилась");
                }
                if (StatWriteProg == StateProg.WRITED_ERROR)
                {
                    SB.AppendFormat(" Устройство не ответило на команды записи конфигурации");
                }
                if (StatWriteProg == StateProg.Type_Error)
                {
                    // For a type mismatch the entry under key 0 holds the reply; its first byte is
                    // the type received and is shown beside typDev, the type expected. Without
                    // that entry a generic text is used.
                    if (errorVerifiConfSize.ContainsKey(0))
                    {
                        errorVerifiConfSize.TryGetValue(0, out rdat);
                    }

                    if (rdat != null && rdat.Length > 0)
                    {
                        SB.AppendFormat(" Устройство не того типа, который прописан в рлдительском устройстве  ожидали {0}  получили {1}",
                                            typDev, rdat[0]);
                        PelreVikMain.AddMessage(string.Format(" Устройство не того типа {0} {1}",
                                            typDev, rdat[0]));

                    }
                    else
                    {
                        SB.AppendFormat(" Устройство не того типа, который прописан в родительском устройстве  }");
                    }
                }
                if (StatWriteProg == StateProg.WRITED_VERIFI_NO)
                {
                    // The count printed is the number of failed pages recorded.
                    SB.AppendFormat(" Ошибка верификации. Число сбойных страниц {0} \n", errorVerifiConfSize.Count);
                    
                    // For each failed page the bytes read back (->) are printed beside the bytes
                    // meant to be written (<-) from initConfSize. TryGetValue resets its out value
                    // to null on a miss, so a page missing from either map is skipped rather than
                    // printed with the previous page's data.
                    uint[] ErrorVerifiKeys = GetErrorVerifiConfSizeKeyAll();
                    if (ErrorVerifiKeys != null)
                    {
                        for (int ii = 0; ii < ErrorVerifiKeys.Length; ii++)
                        {
                            errorVerifiConfSize.TryGetValue(ErrorVerifiKeys[ii], out rdat);
                            initConfSize.TryGetValue(ErrorVerifiKeys[ii], out wdat);
                            if (rdat != null && wdat != null)
                            {
                                SB.AppendFormat(" -> {0}  <- {1} \n",ZBUS.StaticFunction.getDataText(rdat), ZBUS.StaticFunction.getDataText(wdat));
                            }
                        }
                    }   
                    PelreVikMain.AddMessage(string.Format(" ret {0} ", SB));
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged and the text built so far is still returned.
                PelreVikMain.AddException(ex);
            }
            return SB.ToString();
        }

        /// <summary>
        /// Returns the stored bytes of one failed page, or null when the key is absent.
        /// </summary>
        public byte[] GetOneErrorVerifiConfSize(uint key)
        {
            byte[] ret = null;
            bool lockWasTaken = false;

            try
            {
                Monitor.Enter(lockReadList, ref lockWasTaken);
                if (errorVerifiConfSize.ContainsKey(key))
                {
                    errorVerifiConfSize.TryGetValue(key, out ret);
                }
            }
            finally
            {
                if (lockWasTaken)
                {
                    Monitor.Exit(lockReadList);
                }
            }
            return ret;
        }

        #endregion // Верификации

        /// <summary>
        /// Builds a diagnostic line comparing stored bytes for key with the bytes just received.
        /// With fromSizeConf false it reads readConfSize under lockReadList, otherwise the
        /// descriptor in SizeOpisKonf under lockList. Stored bytes are written as [0x..] and
        /// received ones as -0x.., so stored 1F 02 against received 1F 03 shows [0x1f][0x2] and
        /// later -0x1f-0x3.
        /// </summary>
        public string AddInLogSizeConf(bool fromSizeConf, uint key, byte[] data)
        {
            StringBuilder Sb = new StringBuilder("");
            SizeConf sizeConf;
            byte[] rdata;
            bool lockWasTaken;

            if (!fromSizeConf)
            {
                lockWasTaken = false;
                try
                {
                    Monitor.Enter(lockReadList, ref lockWasTaken);
                    if (readConfSize.TryGetValue(key, out rdata))
                    {
                        // The header gives the expected length from the descriptor in
                        // SizeOpisKonf, while the bytes listed come from readConfSize.
                        Sb.AppendFormat("{0} ,в памяти(readConf)- {1}{2} ", "_DRV_WARNING_ ", " _L_PARAM:", SizeOpisKonf[key].KolByte);
                        for (int ii = 0; ii < rdata.Length; ii++)
                        {
                            Sb.AppendFormat("[0x{0:x}]", rdata[ii]);
                        }
                    }
                    // Received bytes are appended even when no stored page exists for key.
                    Sb.AppendFormat("от устройства- {0}{1} ", " _L_PARAM:", data.Length);
                    for (int ii = 0; ii < data.Length; ii++)
                    {
                        Sb.AppendFormat("-0x{0:x}", data[ii]);
                    }

                }
                finally
                {
                    if (lockWasTaken)
                    {
                        Monitor.Exit(lockReadList);
                    }
                }
            }
            else
            {
                lockWasTaken = false;
                try
                {
                    Monitor.Enter(lockList, ref lockWasTaken);
                    // Only a descriptor present under key adds the stored part; the received part
                    // follows either way.
                    if (SizeOpisKonf.TryGetValue(key, out sizeConf))
                    {
                        Sb.AppendFormat("{0} ,в памяти(SizeConf)- {1}{2} ", "_DRV_WARNING_ ", " _L_PARAM:", SizeOpisKonf[key].KolByte);
                        for (int ii = 0; ii < sizeConf.Data.Length; ii++)
                        {
                            Sb.AppendFormat("[0x{0:x}]", sizeConf.Data[ii]);
                        }
                    }
                    // In this branch the received data also appear once as text from getDataText
                    // before the per-byte list.
                    Sb.AppendFormat(ZBUS.StaticFunction.getDataText(data, data.Length));
                    Sb.AppendFormat("от устройства- {0}{1} ", " _L_PARAM:", data.Length);
                    for (int ii = 0; ii < data.Length; ii++)
                    {
                        Sb.AppendFormat("-0x{0:x}", data[ii]);
                    }
                }
                finally
                {
                    if (lockWasTaken)
                    {
                        Monitor.Exit(lockList);
                    }
                }
            }
            return Sb.ToString();
        }

        /// <summary>
        /// Checks received data for key against either the read-back copy (fromSizeConf false) or
        /// the descriptor's own data (fromSizeConf true). The key splits into table and page: 0x403
        /// gives table 4, index 3, both passed to the descriptor's Compare. indBeg 0 uses the plain
        /// Compare, any other value the overload taking a start offset. A missing key gives false.
        /// </summary>
        public bool CompareSizeConfData(uint key, byte[] data, int indBeg, bool fromSizeConf)
        {
            bool ret = false;
            // Integer division takes the high byte as table, the remainder the page; for key 0xB11
            // that is table 11, index 17.
            byte table = (byte)(key / 0x100);
            byte index = (byte)(key % 0x100);
            bool lockWasTaken;

            try
            {
                if (!fromSizeConf)
                {
                    lockWasTaken = false;
                    try
                    {
                        Monitor.Enter(lockReadList, ref lockWasTaken);
                        if (!readConfSize.ContainsKey(key))
                        {
                            ret = false;
                        }
                        else
                        {
                            byte[] rdata;
                            readConfSize.TryGetValue(key, out rdata);
                            // CompareBytearrays is called with offset 0 here; indBeg only matters
                            // on the descriptor path.
                            if (ZBUS.StaticFunction.CompareBytearrays(rdata, data, 0))
                            {
                                ret = true;
                            }
                            else
                            {
                                ret = false;
                            }
                        }

                    }
                    finally
                    {
                        if (lockWasTaken)
                        {
                            Monitor.Exit(lockReadList);
                        }
                    }
                }
                else
                {
                    lockWasTaken = false;
                    try
                    {
                        Monitor.Enter(lockList, ref lockWasTaken);
                        if (!SizeOpisKonf.ContainsKey(key))
                        {
                            // Returning inside try still runs finally, so lockList is released on
                            // every return.
                            return false;
                        }
                        // indBeg selects which Compare overload is used; the table and index are
                        // passed in both cases.
                        if (indBeg == 0)
                        {
                            if (SizeOpisKonf[key].Compare(table, index, data))
                            {
                                return true;
                            }
                        }
                        else
                        {
                            if (SizeOpisKonf[key].Compare(table, index, data, indBeg))
                            {
                                return true;
                            }
                        }

                        return false;

                    }
                    finally
                    {
                        if (lockWasTaken)
                        {
                            Monitor.Exit(lockList);
                        }
                    }
                }
            }
            catch (Exception)
            {
            }

            // On the descriptor path ret is never assigned, so an exception there yields false; on
            // the read-back path ret holds whatever was set before the exception.
            return ret;
        }

        /// <summary>
        /// Lists the child devices recorded in the table-4 connection pages, keys 0x401 onward,
        /// using the same page counts as FormAllEmptySizeConf_Plat. Bytes come from the descriptors
        /// when fromSizeConf is true, else from readConfSize. Plain panels and routers store one
        /// type byte per child address; C and E panels store three-byte records. Errors are logged
        /// and the children found so far are returned.
        /// </summary>
        public List<ChildrnDeviceFind> GetChildrnList(bool fromSizeConf)
        {
            uint[] adrs = {
                          0x200,0x300,0x400,0x500,0x700,0x800
                          };
            byte KolPage = 0;
            uint TableCount = 0;
            byte I;
            uint Adr_id;
            // Each connection page of a plain panel or router covers 32 child addresses.
            byte TableSize = 32;
            SizeConf pp = null;
            byte[] rdata = null;
            ChildrnDeviceFind ond;
            ZBUS.DEVICES t;
            List<ChildrnDeviceFind> ret = new List<ChildrnDeviceFind>();

            try
            {
                // Other device types leave the list empty.
                if ((GetString.isPoType(DevType) || GetString.isCuType(DevType)))
                {
                    switch (DevType)
                    {
                        case ZBUS.DEVICES.PH_PANEL:
                        case ZBUS.DEVICES.PHE_PANEL:
                        case ZBUS.DEVICES.PH_ROUTER:
                        case ZBUS.DEVICES.PH_E_ROUTER:
                            {
                                if (GetString.isPoType(DevType))
                                {
                                    KolPage = 3;
                                }
                                else
                                {
                                    KolPage = 1;
                                }
                            }
                            break;
                        case ZBUS.DEVICES.PHE_C_PANEL:
                        case ZBUS.DEVICES.PH_C_PANEL:
                        case ZBUS.DEVICES.PHE_E_PANEL:
                        case ZBUS.DEVICES.PH_E_PANEL:
                            {
                                KolPage = 30;
                            }
                            break;
                    }

                    for (int ii = 0; ii < KolPage; ii++)
                    {
                        // Page ii is read from key 0x400 + ii + 1, for example ii = 0 gives 0x401.
                        Adr_id = (uint)(adrs[2] + ii + 1);

                        #region // определяем переменную, содержащую дескриптор списка конфигурации устройства
                        // Only the lookup runs under the lock; the bytes are read from pp or rdata
                        // after the lock is released.
                        if (fromSizeConf)
                        {
                            bool lockWasTaken = false;
                            try
                            {
                                Monitor.Enter(lockList, ref lockWasTaken);
                                if (SizeOpisKonf.ContainsKey(Adr_id))
                                {
                                    SizeOpisKonf.TryGetValue(Adr_id, out pp);
                                }
                                else
                                {
                                    pp = null;
                                }
                            }
                            finally
                            {
                                if (lockWasTaken)
                                {
                                    Monitor.Exit(lockList);
                                }
                            }
                        }
                        else
                        {
                            bool lockWasTaken = false;
                            try
                            {
                                Monitor.Enter(lockReadList, ref lockWasTaken);
                                if (!readConfSize.ContainsKey(Adr_id))
                                {
                                    rdata = null;
                                }
                                else
                                {
                                    readConfSize.TryGetValue(Adr_id, out rdata);
                                }
                            }
                            finally
                            {
                                if (lockWasTaken)
                                {
                                    Monitor.Exit(lockReadList);
                                }
                            }
                        }

                        #endregion
                        // A page that is missing or empty in the chosen source is skipped.
                        if (((fromSizeConf) && (pp != null) && (pp.GetDataLenght() > 0))
                            || (!fromSizeConf) && (rdata != null) && (rdata.Length > 0))
                        {
                           
                            // t1 is the page length in bytes from whichever source is in use.
                            byte t1 = fromSizeConf ? pp.GetDataLenght() : (byte)(rdata == null ? 0 : rdata.Length);
                            switch (DevType)
                            {
                                case ZBUS.DEVICES.PH_PANEL:
                                case ZBUS.DEVICES.PHE_PANEL:
                                case ZBUS.DEVICES.PH_ROUTER:
                                case ZBUS.DEVICES.PH_E_ROUTER:
                                    {
                                        byte Adr;
                                         for (int j = 0; j < t1; j++)
                                        {
                                            // The child address is page * 32 + byte position, so
                                            // byte 5 of page 1 is address 37.
                                            Adr = (byte)(ii * TableSize + j);

                                            // Each byte of a page is the device type of the child
                                            // at that address.
                                            I   = fromSizeConf ? pp.GetDataByte(j) : rdata[j];
                                            t = ZBUS.DEVICES.UNKNOWN;
                                            try
                                            {
                                                t = (ZBUS.DEVICES)I;
                                            }
                                            catch (Exception)
                                            {
                                                PelreVikMain.AddUserLogEntry(string.Format("{0} В странице {4:x} подклюяения прочитан неизвестный имп j {1} type {2} adress {3}", "_DRV_WARNING_ ", j, I, Adr, Adr_id));
                                            }
                                            // A byte counts as a child only when both the raw
                                            // value and the converted type are non-zero; slots
                                            // holding 0 are empty addresses.
                                            if ((I != 0) && ((int)t != 0))
                                            {
                                                PelreVikMain.AddUserLogEntry(string.Format("******** j {0} type {1} {3} adress {2} ", j, I, Adr, t));
                                                ond = new ChildrnDeviceFind(Adr, t);
                                                ret.Add(ond);
                                            }
                                        }
                                          
                                    }
                                    break;
                                case ZBUS.DEVICES.PH_C_PANEL:
                                case ZBUS.DEVICES.PHE_C_PANEL:
                                case ZBUS.DEVICES.PHE_E_PANEL:
                                case ZBUS.DEVICES.PH_E_PANEL:
                                    {
                                        byte Adr, Subadr;
                                        if (t1 > 0)
                                        {
                                            // Records are three bytes: sub-address, type, address.
                                            // t1 / 3 rounds down, so a 10-byte page gives 3
                                            // records and its last byte is ignored.
                                            for (int len0 = 0; len0 < t1 / 3; len0++)
                                            {
                                                Subadr = fromSizeConf ? pp.GetDataByte(len0 * 3) : rdata[len0 * 3];
                                                I      = fromSizeConf ? pp.GetDataByte(len0 * 3 + 1) : rdata[len0 * 3 + 1];
                                                Adr    = fromSizeConf ? pp.GetDataByte(len0 * 3 + 2) : rdata[len0 * 3 + 2];

                                                // A sub-address of 255 marks an unused record.
                                                if (Subadr != 255)
                                                {
                                                    t = ZBUS.DEVICES.UNKNOWN;
                                                    try
                                                    {
                                                        t = (ZBUS.DEVICES)I;
                                                    }
                                                    catch (Exception)
                                                    {
                                                        PelreVikMain.AddUserLogEntry(string.Format("{0} В странице {4:x} подклюяения прочитан неизвестный имп j {1} type {2} adress {3}", "_DRV_WARNING_ ", len0, I, Adr, Adr_id));
                                                    }
                                                    // Types 0 and 0xFF are not devices; any other type
                                                    // is added only when the sub-address is 0, so
                                                    // records with a non-zero sub-address are passed
                                                    // over.
                                                    switch (I)  // Данные 
                                                    {
                                                        case (byte)0:   break;
                                                        case 0xff:      break;
                                                        default:
                                                            if (Subadr == 0 && (int)t != 0)
                                                            {
                                                                PelreVikMain.AddUserLogEntry(string.Format("******** j {0} type {1} {3} adress {2} ", len0, I, Adr, t));
                                                                ond = new ChildrnDeviceFind(Adr, t);
                                                                ret.Add(ond);
                                                                break;
                                                            }
                                                            break;
                                                           
                                                    }
                                                }
                                            }
                                            
                                        }

                                    }
                                    break;
                            }
                        }
                    }

                }
            }
            catch (Exception q)
            {
                // The exception is logged and the list gathered up to that point is still
                // returned.
                PelreVikMain.AddException(q);
            }

            
            return ret;
        }
    }
}
