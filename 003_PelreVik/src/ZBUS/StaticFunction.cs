/*
 * Static helpers over the CfgDataSet configuration tables. The main path loads a KchU controller:
 * CanAddDeviceKchU resolves the target address and asks the user how to handle a clash.
 * AddKchUInDataSet writes the devices and pu_lc rows, plus one unitest_device row with its
 * unitest_io rows per AU item via AddUnitestDevice. ChangeKchUConfig instead merges a reloaded
 * description through AddChangeDeleteInAuUnicodeDataItemList and writes an HTML change report via
 * Common_WriteFileBeg and ChangeAu_WriteFile. The class keeps no state; all data comes from the
 * dataset, form or buffers passed in. The remaining methods are standalone text, address, dump,
 * comparison, bit and lookup utilities.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Collections.Generic;

using PelreVik.Classes;
using PelreVik.Properties;
using PelreVik;
using SpReports;
using ZBUS;

namespace ZBUS
{
    /// <summary>
    /// Every member is static or a constant, so no instance of this class carries any data of its
    /// own.
    /// </summary>
    public class StaticFunction
    {
        /// <summary>
        /// Display names for the codes in Param_cod; GetParamStringByCode and GetParamCodeByString
        /// translate between the two one to one. GetParamCodeByString switches on these constants,
        /// so each must stay distinct (duplicate case labels do not compile). Editing a text
        /// changes what both directions accept and produce.
        /// </summary>
        public const string NAME_UNKNOWN = "";
        public const string NAME_MODIFICATION = "Модификация"; 
        public const string NAME_ALGORITM = "Алгоритм" ;
        public const string NAME_DELAY = "Задержка, c" ;
        public const string NAME_DURATION = "Длительность, с";
        public const string NAME_MANUAL_CONTROL = "Ручное управление";
        public const string NAME_GROUP_START = "Диапазон групп";
        public const string NAME_GROUP_FINAL = "Время ожидания ответа ДК, с" ;
        public const string NAME_ZONE_START = "Диапазон зон" ;
        public const string NAME_ZONE_FINAL = "Количество проверок в сутки ДК" ;
        public const string NAME_TYPE_SH = "Тип шлейфа";
        public const string NAME_SCHEME = "Схема включения" ;
        public const string NAME_DOUBLE_VIOLATION = "Двойного нарушения";
        public const string NAME_AUTO_RESET = "Автоперевзятие" ;
        public const string NAME_NO_OFF = "Неотключаемый" ;
        public const string NAME_ZONE = "Зона" ;
        public const string NAME_TEXT = "Текст" ;
        public const string NAME_TYPE_Z = "Тип зоны" ;
        public const string NAME_JOINT = "Независимая/Совместная";
        public const string NAME_COMMON = "Общая зона";
        public const string NAME_PAR_BTP = "Количество ВТР";
        public const string NAME_PAR_TYPE = "Тип"; 
        public const string NAME_PAR_BASE = "ПРивязка";
        public const string NAME_EXIST = "Наличие";
        public const string NAME_GROUP_ALL = "Группы управления";
        public const string NAME_SH_ALL = "Список шлейфов";
        public const string NAME_DESCRIPTION = "Описание";
        public const string NAME_SOUND_OFF = "Отключение звука";

        /// <summary>
        /// Members take implicit values in declaration order starting at zero, so COD_UNKNOWN is
        /// also the default value of the type, and inserting or moving a member renumbers every
        /// member after it. The PAR_ members run TYPE, BASE, BTP here, unlike the constants above.
        /// The two maps match by member, not by position, so the difference does not affect them.
        /// </summary>
        public enum Param_cod
        {
            COD_UNKNOWN, 
            COD_MODIFICATION, 
            COD_ALGORITM ,
            COD_DELAY   ,
            COD_DURATION,
            COD_MANUAL_CONTROL,
            COD_GROUP_START,
            COD_GROUP_FINAL   ,
            COD_ZONE_START ,
            COD_ZONE_FINAL ,
            COD_TYPE_SH,
            COD_SCHEME ,
            COD_DOUBLE_VIOLATION,
            COD_AUTO_RESET  ,
            COD_NO_OFF  ,
            COD_ZONE  ,
            COD_TEXT  ,
            COD_TYPE_Z  ,
            COD_JOINT,
            COD_COMMON,
            COD_PAR_TYPE,
            COD_PAR_BASE,
            COD_PAR_BTP ,
            COD_EXIST ,
            COD_GROUP_ALL,
            COD_SH_ALL,
            COD_DESCRIPTION,
            COD_SOUND_OFF
        }
        
        
        /// <summary>
        /// Breaks the reserve pairing of the pu_lc row at targetrow's address. The partner row
        /// named by its reservAddress has its own reservAddress cleared only if it points back at
        /// the target, and that change is committed with AcceptChanges. The target's reservAddress
        /// is then set to zero. A target with no pu_lc row, or with reservAddress zero, is left as
        /// it is.
        /// </summary>
        public static void DeleteRefReservDeviceKchU(CfgDataSet phdata, CfgDataSet.devicesRow targetrow)
        {
            CfgDataSet.pu_lcRow find = phdata.pu_lc.FindByaddress(targetrow.address);
            try
            {
                if (find != null && find.reservAddress != 0)
                {
                            CfgDataSet.pu_lcRow ds = phdata.pu_lc.FindByaddress(find.reservAddress);
                            if (ds != null )
                            {
                                // A partner whose reservAddress names some other device keeps it;
                                // only a link back to the target is cleared.
                                if ( ds.reservAddress == targetrow.address)
                                {
                                    ds.reservAddress = 0;
                                    phdata.pu_lc.AcceptChanges();
                                }
                            }                            

                        // No AcceptChanges follows this assignment, so the target row is left in
                        // the Modified state, unlike the partner row above.
                        find.reservAddress = 0;

                }
            }
            catch (Exception)
            {
                find.reservAddress = 0;
            }
        }
        
        /// <summary>
        /// Adds a freshly loaded KchU controller at address fadr. It creates a devices row of type
        /// UNITEST_LC, then a matching pu_lc row with the controller CRC and no reserve partner.
        /// Then, through AddUnitestDevice, it adds one unitest_device row and its I/O rows for each
        /// entry of item.auLst, in list order. Each table is committed with AcceptChanges right
        /// after its row is added. Rows in both tables are looked up by address through
        /// FindByaddress, so fadr must not already be present there. Returns the new devices row.
        /// </summary>
        public static CfgDataSet.devicesRow AddKchUInDataSet(CfgDataSet phdata, KchUDataItem item,DevicePanel target, ulong fadr)
        {
            CfgDataSet.devicesRow topnew = null;

            topnew = phdata.devices.NewdevicesRow();            
            topnew.address = fadr;
            UInt32 NumPr = 0;
            topnew.level_id = "PH_PANEL_MASTER";
            topnew.type = ZBUSBase.GetTypeStringByCode(DEVICES.UNITEST_LC);
            // The panel is told about the controller by item.KAUAddress, not by the full dataset
            // address fadr.
            target.SetDevice((int)item.KAUAddress, DEVICES.UNITEST_LC);
            topnew.NumPR = NumPr;
            phdata.devices.AdddevicesRow(topnew);
            phdata.devices.AcceptChanges();

            // The pu_lc row shares the devices row's address; ChangeKchUConfig and
            // DeleteRefReservDeviceKchU find it by that address.
            CfgDataSet.pu_lcRow pnew = phdata.pu_lc.Newpu_lcRow();
            pnew.address = fadr;
            pnew.CRC = item.CRC;
            pnew.reservAddress = 0;
            pnew.typAddressLine = 1;
            phdata.pu_lc.Addpu_lcRow(pnew);
            phdata.pu_lc.AcceptChanges();

            // Child rows refer back to the controller only through lc_address = fadr.
            for (int i = 0; i < item.auLst.Count; i++)
            {
                AddUnitestDevice(phdata, item.auLst[i], fadr);
            }
            
            return topnew;
        }
        
        /// <summary>
        /// Adds one AU device row under controller fadr, plus the I/O rows its type needs. The
        /// device row copies address, type string, CRC, reserve and AU_ID from the item. The loop
        /// then runs i = 0..2 and, for each slot the type uses, adds a default input or output row
        /// numbered io_number = i + 1. Worked example: Makc_U gets input 1 and output 2; A16_Tk_3
        /// gets inputs 1, 2 and 3; A16_Uop gets output 1; a type not listed gets no I/O rows.
        /// </summary>
        private static void AddUnitestDevice(CfgDataSet phdata, AUUnicodDataItem item, ulong fadr)
        {
            CfgDataSet.unitest_deviceRow NotifRow = phdata.unitest_device.Newunitest_deviceRow();
            NotifRow.lc_address = fadr;
            NotifRow.hdev_adr = item.AU_Address;
            NotifRow.type = UNITESTBase.GetTypeStringByCode(item.AU_Type);
            NotifRow.CRC = item.AU_CRC;
            // Only Ip101 keeps its AU_Data in param; should AU_Data be wider than a byte, the
            // explicit cast keeps its low 8 bits in the default unchecked context.
            if (item.AU_Type == UNITESTDEVICES.Ip101)
            {
               NotifRow.param = (byte) item.AU_Data;
            }
            else
            {
                // Every other type stores 255 here regardless of its AU_Data.
                NotifRow.param = (byte)255;
            }
            NotifRow.reserv = item.AU_Reserve;

            NotifRow.sn_num = item.AU_ID;

            phdata.unitest_device.Addunitest_deviceRow(NotifRow);
            phdata.unitest_device.AcceptChanges();

            // Each switch branch assigns both flags, which the compiler requires before they are
            // read below; a type added to the switch must do the same.
            bool inp , outp;
            for (int i = 0; i < 3; i++)
            {
                // создаем необходимые входа и выхода
                switch (item.AU_Type)
                {
                    
                    // Single-input types: slot 0 becomes input 1, slots 1 and 2 get nothing.
                    case (UNITESTDEVICES.A16_Ipr):     
                    case (UNITESTDEVICES.A16_Tk): 
                    case (UNITESTDEVICES.Ip101):
                    case (UNITESTDEVICES.Ip212):
                    case (UNITESTDEVICES.Ip435):
                        {
                            if (i == 0)
                            {
                                inp = true; outp = false;
                            }
                            else
                            {
                                outp = false; inp = false;
                            }
                        }
                        break;
                    // Single-output types: only slot 0, as output 1.
                    case (UNITESTDEVICES.A16_Uop):    
                    case (UNITESTDEVICES.A16_UOP_B): 
                        {
                            if (i == 0)
                            {
                                inp = false; outp = true;
                            }
                            else
                            {
                                outp = false; inp = false;
                            }
                        }
                        break;
                    // Every slot is an input, so this type gets inputs 1, 2 and 3.
                    case (UNITESTDEVICES.A16_Tk_3):
                        {
                            inp = true; outp = false;
                        }
                        break;
                    // Mixed type: slot 0 is input 1, slot 1 is output 2, slot 2 gets nothing.
                    case (UNITESTDEVICES.Makc_U): 
                        {
                            if (i == 0)
                            {
                                inp = true; outp = false;
                            }
                            else if (i == 1)
                            {
                                inp = false; outp = true;
                            }
                            else
                            {
                                outp = false; inp = false;
                            }
                        }
                        break;
                        // Unlisted types create no I/O rows at all.
                        default:
                        {
                            inp = false; outp = false;
                        }
                        break;
                }

                // The input test comes first, so an input would win if both flags were set; no
                // case above sets both.
                if (inp || outp)
                {
                    CfgDataSet.unitest_ioRow newrd = null;
                    if (inp )
                    {
                        newrd = UNITESTBase.CreateDefaultUInput(phdata);
                    }
                    else
                    {
                        newrd = UNITESTBase.CreateDefaultUOutput(phdata);
                    }
                    // The default row from UNITESTBase is rebound to this device and controller
                    // before being added; io_number is 1-based, so slot 0 becomes I/O 1.
                    newrd.hdev_adr = item.AU_Address;
                    newrd.io_number = (byte)(1 + i);
                    newrd.lc_address = fadr ;
                    phdata.unitest_io.Addunitest_ioRow(newrd);
                    phdata.unitest_io.AcceptChanges();
                }
            }
        }
        
        #region ПРОВЕРКА КШ-Ю и ПУ-ЛЦ
        /// <summary>
        /// Decides where a KchU controller item can go relative to the selected device (fulladr,
        /// devType) and returns a status code. When an address clash needs a choice, it asks the
        /// user through dialogs owned by frm. First it resolves the parent concentrator from
        /// kItem.KAddress, possibly asking the form to create it. Then it checks the controller's
        /// own address, parent * 256 + KAUAddress. Besides the codes listed below it can return 7.
        /// With code 0 an earlier device may have been deleted on the way; with code 5 the existing
        /// configuration has already been merged by ChangeKchUConfig.
        /// </summary>
        public static int CanAddDeviceKchU(System.Windows.Forms.Form frm, CfgDataSet phdata, KchUDataItem kItem, ulong fulladr, DEVICES devType)
        {
            // 0 - можно добавлять КШ-Ю под того кого выбрали
            // 1 - нажал купт  отмена, уневерсальный варинат ошибки 
            // 2 - адрес занят выбранный, под концентратор нельзя создать КШ
            // 3 - адрес занят выбранный
            // 4 - адрес занят - нажали отмена
            // 5 - У адреса нажал нет
            // 6 - Нельзя создавсть концентратор под концентратором
            // -1 - ошибка
            int canAdd = 0;
            // parrentR is reused: first for the parent concentrator row, later for the row at the
            // controller's own address.
            CfgDataSet.devicesRow parrentR = null;
            ulong padr;
            // oreadr keeps the address as passed in, for the log entries, because fulladr is
            // replaced by the resolved parent address.
            ulong oreadr = fulladr;
            // проверить на каком адресее можно установить 
            if (kItem.KAddress != 0)
            {
                ulong kadr = 0;

                // kadr is the upper part of the address the parent lives under. A PO-type
                // selection is that part itself; for a CU type the low byte is dropped. Example:
                // CU address 0x0305 gives kadr 0x03; PO address 0x03 also gives kadr 0x03.
                if (GetString.isPoType(devType))
                {
                    kadr = fulladr;
                }
                else if (GetString.isCuType(devType))
                {
                    kadr = fulladr/ 256;
                }
                else
                {
                    // Any other device type is rejected with -1 before either log entry is
                    // written.
                    PelreVikMain.AddMessage(String.Format("Не правильные параметры адрес {0:x} тип {1}", fulladr, devType));
                    return -1;
                }

                // The parent address appends KAddress as a new low byte. Example: kadr 0x03 and
                // KAddress 0x05 give padr 0x0305.
                padr = kadr * 256 + kItem.KAddress;
                parrentR = phdata.devices.FindByaddress(padr);
                // With a CU selection, KAddress must name the selected concentrator itself, that
                // is, equal its low byte; otherwise the result is 6. Example: selected 0x0305 with
                // KAddress 5 passes, with KAddress 6 it gives 6.
                if (GetString.isCuType(devType) && kItem.KAddress !=  fulladr % 256 )
                {
                    canAdd = 6;
                }
                else
                {
                    if (parrentR == null)
                    {// нет такого концентратора
                        
                        // A missing parent cannot be created from a CU selection; the user is told
                        // and the result is 1.
                        if (GetString.isCuType(devType))
                        {
                            MessageBox.Show(frm, String.Format("Концентратор {0} не существует в конфигурации, невозможно создать концентратор под концентратором.\n Возможно выбран не тот файл. Либо выберите другой файл либо  открыт для редактирования не тот  концентратор, откройте нужный и повторите   загрузку КШ-Ю",
                                                                              ZBUSBase.GetAddressString(padr)), Resources._str_Message, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            canAdd = 1;
                        }
                        else
                        {
                            // From a PO selection the user may create the missing concentrator. No
                            // gives 1; Yes asks the form to create it at KAddress and continues
                            // with padr as the parent. frm must then be a PHNetForm, or the cast
                            // throws.
                            DialogResult dishU  = MessageBox.Show(frm, String.Format("Концентратор {0} не существует в конфигурации ,Создать концентратор на данном адресе ?",
                                                                              ZBUSBase.GetAddressString(padr)), Resources._str_Warning, MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                            if (dishU == DialogResult.No)
                            {
                                canAdd = 1;
                            }
                            else
                            {
                                ((PHNetForm)frm).CreateORDeleteHandCUDevice(kItem.KAddress , DevicePanel.DeviceActions.CREATE ) ;
                                canAdd = 0;
                                fulladr = padr;
                            }
                        }
                    }
                    else if (!GetString.isCuType(ZBUSBase.GetCodeByTypeString(parrentR.type)))
                    {
                        MessageBox.Show(frm, String.Format("Адрес {0} занят, но тип его не концентратор. Возможно выбран не тот файл. Дибо выберите другой файл либо  перениситк устройство на другой адрес, и на данном создайте концкнтратор и повторите загрузку КШ-Ю",
                                                           ZBUSBase.GetAddressString(padr)), Resources._str_Message, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        canAdd = 2;
                    }
                    else
                    {
                        // The existing concentrator becomes the parent for the address check
                        // below.
                        fulladr = padr;
                    }
                }
            }
            else if (GetString.isCuType(devType))
            {
                canAdd = 6;
            }

            // Logs the passed address, the resolved parent and the status after parent resolution;
            // the End entry below records the final status after the clash check.
            PelreVikMain.AddUserLogEntry(String.Format ("CanAddDaviceKchU-> добавляем param {0} {1} parent {2} adr {3} (reseiv adr_cu {4}) canAdd {5}",
                ZBUSBase.GetAddressString(oreadr), devType, ZBUSBase.GetAddressString(fulladr),  kItem.KAUAddress, kItem.KAddress, canAdd));

            if (canAdd == 0)
            {
                // The controller's own address appends KAUAddress as a new low byte under the
                // resolved parent. Example: parent 0x0305 and KAUAddress 2 give 0x030502. With no
                // row at that address the result stays 0.
                padr = fulladr * 256 + kItem.KAUAddress;
                string sqlquery = GetString.GetStringByQueryDataSetString(QueryDataSetString.AdressOneTYpeChildrn,
                                                                          fulladr);
                CfgDataSet.devicesRow[] rrs =
                    (CfgDataSet.devicesRow[])
                    phdata.devices.Select(sqlquery);

                parrentR = phdata.devices.FindByaddress(padr);
                if (parrentR != null)
                {

                    // A device of another type already at this address blocks the load with code
                    // 3.
                    if (ZBUSBase.GetCodeByTypeString(parrentR.type) != DEVICES.UNITEST_LC)
                    {
                        MessageBox.Show(frm, String.Format("Адрес {0} занят ,Возможно выбран не тот файл. Дибо выберите другой файл либо  перениситк устройство на другой и повторите загрузку КШ-Ю",
                                                          ZBUSBase.GetAddressString(padr)), Resources._str_Message, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        canAdd = 3;
                    }
                    else
                    {
                        // A UNITEST_LC devices row without its pu_lc row is removed through the
                        // form, skipping the Yes/No/Cancel question below, and the result stays 0.
                        // The form cast depends on devType: FireRouterForm for a CU selection,
                        // PHNetForm otherwise.
                        CfgDataSet.pu_lcRow Fpu = phdata.pu_lc.FindByaddress(padr);
                        if (Fpu == null)
                        {
                              if (GetString.isCuType(devType))
                             {
                                ((FireRouterForm)frm).CreateORDeleteHandCUDevice(kItem.KAUAddress, DevicePanel.DeviceActions.DELETE_ONE_WARNING);
                             }
                             else
                             {                               
                                 ((PHNetForm)frm).CreateORDeleteHandKUDevice(kItem.KAUAddress , DevicePanel.DeviceActions.DELETE_ONE_WARNING) ;
                               
                             }
                             
                            canAdd = 0;
                        }
                        else
                        {
                            // Both rows exist, so this controller is already in the configuration;
                            // the three buttons choose delete-and-recreate, merge, or keep.
                            DialogResult dishU = MessageBox.Show(frm, String.Format("Адрес {0} занят , КШ-Ю  устройство было загружено ранее.\n  Выберите: \n - Да. Для удаления его конфигурации и  создании ее заново \n - Нет. Для изменения его конфигурации, \n - Отмена.  Чтобы оставить ранее загруженную конфигурацию без изменений",
                                                                           ZBUSBase.GetAddressString(padr)), Resources._str_Warning, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning);
                            // Cancel gives 4 and changes nothing.
                            if (dishU == DialogResult.Cancel)
                            {
                                canAdd = 4;
                            }
                            else if (dishU == DialogResult.Yes)
                            {
                                // On Yes, a CU selection deletes through FireRouterForm and keeps
                                // code 0. A PO selection deletes through PHNetForm only when
                                // KAddress is 0; otherwise it returns 7 without deleting.
                                if (GetString.isCuType(devType))
                                {
                                    ((FireRouterForm)frm).CreateORDeleteHandCUDevice(kItem.KAUAddress, DevicePanel.DeviceActions.DELETE_ONE_WARNING);
                                }
                                else if (kItem.KAddress == 0)
                                {                           
                                    ((PHNetForm)frm).CreateORDeleteHandKUDevice(kItem.KAUAddress , DevicePanel.DeviceActions.DELETE_ONE_WARNING) ;
                                    canAdd = 0;
                                }
                                else
                                {
                                    canAdd = 7;
                                }
                            }
                            else
                            {                              
                                // No merges the new item into the existing rows right away through
                                // ChangeKchUConfig, so the caller receives 5 after the dataset has
                                // already been changed and any report written.
                                canAdd = 5;
                                ChangeKchUConfig(frm,phdata, kItem, padr);                               
                            }
                        }
                    }
                }
            }

            PelreVikMain.AddUserLogEntry(String.Format("CanAddDaviceKchU->End добавляем param {0} {1} parent {2} adr {3} (reseiv adr_cu {4}) canAdd {5}",
                  ZBUSBase.GetAddressString(oreadr), devType, ZBUSBase.GetAddressString(fulladr), kItem.KAUAddress, kItem.KAddress, canAdd));
            return canAdd;
        }
        
        /// <summary>
        /// Merges a reloaded KchU item into the controller already configured at cadress. It needs
        /// both the devices row and the pu_lc row there: with the pu_lc row missing it only logs a
        /// warning, and with the devices row missing it does nothing. It drops the reserve pairing
        /// on both sides, takes over the new CRC, diffs the AU devices and, when anything changed
        /// or was noted, writes the load_kchu report. Exceptions are logged rather than thrown, so
        /// a failure can leave the merge partly applied.
        /// </summary>
        public static void ChangeKchUConfig(System.Windows.Forms.Form frm,CfgDataSet phdata, KchUDataItem kItem, ulong cadress)
        {
            try
            {
                // lstR gathers the readable notes that the report prints around its table.
                List<string> lstR = new List<string>();
                CfgDataSet.devicesRow drow = phdata.devices.FindByaddress(cadress);
                if (drow != null)
                {
                    CfgDataSet.pu_lcRow parent = phdata.pu_lc.FindByaddress(cadress);

                    // Existing AU rows of this controller, ordered by hdev_adr; that order sets
                    // the order of change and removal entries in the result list.
                    CfgDataSet.unitest_deviceRow[] rr =
                           (CfgDataSet.unitest_deviceRow[])phdata.unitest_device.Select(String.Format("lc_address={0}", cadress), "hdev_adr ASC");

                    if (parent != null)
                    {
                        

                        // The partner's reservAddress is cleared whatever it points at. With
                        // reservAddress zero, the lookup finds something only if a pu_lc row has
                        // address 0.
                        CfgDataSet.pu_lcRow fchild = phdata.pu_lc.FindByaddress(parent.reservAddress); ;
                        if (fchild != null)
                        {
                            lstR.Add(String.Format(" У устройства {1} было смежное по адресу {0} связь с которым была сброшена",
                                                              getAddressText(fchild.reservAddress), getAddressText(cadress)));
                            
                            fchild.reservAddress = 0;

                            // The warning is shown after the link has already been cleared, so it
                            // only informs the user.
                            MessageBox.Show("Внимание, связь со смежным устройством будет сброшена", Resources._str_Warning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }

                        // A changed CRC is noted in hex and copied onto the pu_lc row; equal CRCs
                        // add no note.
                        if (parent.CRC != kItem.CRC)
                        {
                            lstR.Add(String.Format("Произошло изменение контрольной суммы с {0:x} на {1:x} для {2} ", parent.CRC,
                                                      kItem.CRC, getAddressText(cadress)));
                            parent.CRC = kItem.CRC;
                        }


                        // The controller's own link is cleared whether or not a partner row was
                        // found.
                        parent.reservAddress = 0;
                        
                        // сравним устройства если есть  числом адресов 
                        List<ChangeAuInocode> acdr = AddChangeDeleteInAuUnicodeDataItemList(phdata,cadress, rr, kItem.auLst, lstR);

                        // The report is written only when there is a note or an AU change. With AU
                        // changes but no notes, a single heading line naming the device is added,
                        // so the report says which controller it covers.
                        if (lstR.Count > 0 || acdr.Count > 0 )
                        {
                            if (lstR.Count == 0)
                            {
                                lstR.Add(String.Format("Для устройства {0}", getAddressText(cadress)));
                            }

                            FormingLoadChangeKChUReport(lstR, acdr);
                        }
                    }
                    else
                    {
                        // Reached when the devices row exists but its pu_lc row does not; the AU
                        // rows are not compared in that case.
                        PelreVikMain.AddUserLogEntry(String.Format("{1}ChangeKchUConfig->Устройство {0}, которое хотим измениять не существовало", ZBUSBase.GetAddressString(cadress), "_DRV_WARNING_ "));
                    }
                }
            }
            catch (Exception ex)
            {
                PelreVikMain.AddException(ex);
            }
        }
        
        /// <summary>
        /// Diffs the stored AU rows itemProv of controller cadress against the newly loaded list
        /// AdresTwo and applies the result to the dataset. Rows are paired by AU address plus type.
        /// A pair whose serial, reserve, CRC or param differ yields an entry with both old and new
        /// data, and the stored row takes the new values. An unpaired stored row is removed and
        /// yields an entry with newAU null. An unpaired new item is added through AddUnitestDevice
        /// and yields an entry with oldAU null. The list holds changes, then removals, then
        /// additions.
        /// </summary>
        public static List<ChangeAuInocode> 
            AddChangeDeleteInAuUnicodeDataItemList(CfgDataSet phdata, ulong cadress, CfgDataSet.unitest_deviceRow[] itemProv, List<AUUnicodDataItem> AdresTwo, List<string> lstR)
        {
            List<ChangeAuInocode> retchl  = new List<ChangeAuInocode>();
                    
            try
            {
                List<CfgDataSet.unitest_deviceRow> lastDelete = new List<CfgDataSet.unitest_deviceRow>();

                ChangeAuInocode changeDevice = null;

                // Working copy of the new list. Matched items are taken out of it, so whatever
                // remains after the first loop is an addition; AdresTwo itself is not changed.
                List<AUUnicodDataItem> DevWORKING = new List<AUUnicodDataItem>();
                
                PelreVikMain.AddUserLogEntry(String.Format("{1} AddChangeDeleteInAuUnicodeDataItemList->изменение конфигурации - из файла для {0}", ZBUSBase.GetAddressString(cadress), " _DRV_INF_ "));
                
                for (int i = 0; i < AdresTwo.Count; i++)
                {
                    DevWORKING.Add(AdresTwo[i]);
                }

                // Example: stored {1: Ip101, 2: A16_Tk} against loaded {1: Ip101 with a new CRC,
                // 3: Makc_U} gives a change for 1, a removal for 2 and an addition for 3. Find
                // returns the first match, so if two loaded items share address and type, the
                // second stays in the working list and is handled as an addition.
                for (int i = 0; i < itemProv.Length ; i++)
                {
                     AUUnicodDataItem finded = DevWORKING.Find(x => {
                                                                 return x.AU_Address == itemProv[i].hdev_adr &&
                                                                        x.AU_Type == UNITESTBase.GetCodeByTypeString(itemProv[i].type);
                                                             });

                     if (finded != null)
                     {
                         if ( itemProv[i].sn_num != finded.AU_ID ||
                            itemProv[i].reserv != finded.AU_Reserve ||
                            itemProv[i].CRC != finded.AU_CRC ||
                            itemProv[i].param != finded.AU_Data )
                          {
                                 changeDevice = new ChangeAuInocode();
                                  changeDevice.newAU = finded;
                                    // The old state is rebuilt from the stored row, taking address
                                    // and type from the matched item, since those are equal by
                                    // construction of the match.
                                    changeDevice.oldAU =
                                        new AUUnicodDataItem(finded.AU_Address,
                                                                 finded.AU_Type,
                                                                  itemProv[i].sn_num,
                                                                  itemProv[i].reserv,
                                                                  itemProv[i].CRC,
                                                                  itemProv[i].param);

                                retchl.Add(changeDevice);
                            }
                            // The values are copied whether or not any of them differed.
                            itemProv[i].sn_num = finded.AU_ID ;
                            itemProv[i].reserv = finded.AU_Reserve;
                            itemProv[i].CRC = finded.AU_CRC;
                            itemProv[i].param = finded.AU_Data ;

                        
                            // Removing the matched item keeps it out of the additions handled
                            // after the loop.
                            DevWORKING.Remove(finded);
                    }
                    else
                    {
                            // Unmatched stored rows are collected here and removed from the table
                            // after the pairing loop.
                            lastDelete.Add(itemProv[i]);
                    }
                }

                for (int j = 0; j < lastDelete.Count; j++)
                {
                     changeDevice = new ChangeAuInocode();                    
                        changeDevice.newAU = null;
                        // The removal entry is built from the stored row's values before the row
                        // is removed from the table below.
                        changeDevice.oldAU = new AUUnicodDataItem((byte)lastDelete[j].hdev_adr, UNITESTBase.GetCodeByTypeString(lastDelete[j].type),
                                    lastDelete[j].sn_num,
                                     lastDelete[j].reserv,
                                      lastDelete[j].CRC,
                                       lastDelete[j].param);
                    // АУ была удалена из прошивки
                    retchl.Add(changeDevice);
                    // Only the unitest_device row is removed; this method does not touch
                    // unitest_io rows.
                    phdata.unitest_device.Removeunitest_deviceRow(lastDelete[j]);
                }

                for (int j = 0; j < DevWORKING.Count; j++)
                {
                    changeDevice = new ChangeAuInocode();
                    changeDevice.newAU = DevWORKING[j];
                    changeDevice.oldAU = null;
                    // АУ была добавлена в прошивке.
                    retchl.Add(changeDevice);
                    // New devices also get their default I/O rows, since AddUnitestDevice creates
                    // them.
                    AddUnitestDevice(phdata, DevWORKING[j], cadress);
                }

                
            }
            catch (Exception ex)
            {
                // On an exception, the entries collected so far are returned and the dataset keeps
                // the edits made up to that point.
                PelreVikMain.AddException(ex);
            }

            return retchl;
        }


        /// <summary>
        /// Writes the KchU load report. The file name comes from GetString.NameFile for
        /// load_kchu.htm. Common_WriteFileBeg, with report type 1, writes the header, the opening
        /// notes and the column headings. ChangeAu_WriteFile writes one row per AU change, the
        /// notes in lstReport follow after the table, and the document is saved. Nothing is written
        /// when the name is null or empty, or when hr stays null, as it does if the user declines
        /// to overwrite an existing file. The log entry is written whenever the name is non-empty.
        /// </summary>
        public static void FormingLoadChangeKChUReport(List<string> lstReport, List<ChangeAuInocode> lstAU)
        {
            string filename = "";
            GetString.NameFile("load_kchu.htm", ref filename);
            if (filename != null && filename.Length > 0 )
            {
               HtmlWrite hr ;
                // Only hr decides whether writing continues; the bool result is not checked here.
                Common_WriteFileBeg(1, filename, lstReport, out hr);
                if (hr != null)
                {
                    ChangeAu_WriteFile(hr, lstAU);
                        hr.EndTable(); 
                        // запишем в конце информацию об ошибках
                        for (int x = 0; x < lstReport.Count; x++)
                        {
                            hr.WriteText(lstReport[x]);
                        }

                        hr.EndDocument();

                    hr.OutDocument(filename);

                    hr = null;
                }

                string msgret = String.Format(" Отчет {0} сформирован в файле {1}",
                                                       "Изменения при загрузке КШ-Ю", filename);
                PelreVikMain.AddUserLogEntry(msgret);
            }
            
            
        }
        #endregion
        
        #region Работа с KCHU Файлами
        /// <summary>
        /// Opens an HtmlWrite for fileNameForSave and writes the document start, the notes in
        /// lstReport and the table heading for report type currentWorkReport. It hands the writer
        /// back through hr for the caller to fill and close. An existing file is deleted only after
        /// the user agrees; declining returns false with hr null. If StartDocument fails, the user
        /// is told and false is returned with hr already set. Exceptions are logged and the current
        /// value of ret is returned.
        /// </summary>
        public static bool Common_WriteFileBeg(byte currentWorkReport, String fileNameForSave,  List<string>  lstReport, out HtmlWrite hr)
        {
            String HeadTable = "";
            string title1 = "";
            // открыть info для записи html файла
             hr = null;
            
            bool ret = true ;
             try
             {
                 // Both titles come from GetString; title1 is requested with
                 // SELECTED_REPORT.NOT_SELECTED whatever currentWorkReport is.
                 HeadTable = GetString.GetTitleForReport(currentWorkReport);
#region Заполнение шапки
                  title1 =  GetString.GetTitle1ForReport(SELECTED_REPORT.NOT_SELECTED);

#endregion

#region Проверка файла куда будем записывать - на перезапись

                 if (fileNameForSave != null && System.IO.File.Exists(fileNameForSave))
                {
                    // The question has no owner window; Yes deletes the old file first, No stops
                    // here with hr still null.
                    if (MessageBox.Show(string.Format("Файл отчета {0} уже существовал, он будет перезаписан. Продолжить ?", fileNameForSave), "Предупреждение",
                                    MessageBoxButtons.YesNo) == DialogResult.Yes)
                    {
                        PelreVikMain.AddUserLogEntry(String.Format("Старый файл удален {0}", fileNameForSave));
                        System.IO.File.Delete(fileNameForSave);
                    }
                    else
                    {                        
                        ret = false;
                    }                 
                }  
                #endregion

                 if (ret)
                 {
                     List<string> Groups =null;
                     List<string> Vars =null ;

                     byte[] GroupsMergerCell = null;
                     byte[] GroupsMergerRows = null;
                     byte[] VarsMergerCell = null;
                     byte[] VarsMergerRows = null;

                     // Report type 1 defines two group headings and five column headings, matching
                     // the five cells ChangeAu_WriteFile writes per row. Any other type leaves
                     // Groups and Vars null, so its table gets no heading rows and its merge
                     // arrays go unused.
                     switch (currentWorkReport )
                     {
                         case 1:
                         {
                                  Groups = new List<string>() { "Устройство", "Параметры" };
                                  Vars = new List<string>() { "Операция", "Адрес (А1), Тип устройства", "Серийный номер", "Контрольная сумма", "Класс" };
                                  // Each merge array runs parallel to its heading list and is read
                                  // with the same index, so it must be at least as long as that
                                  // list.
                                  GroupsMergerCell = new byte[] { 1, 1 };
                                    GroupsMergerRows = new byte[] { 3, 2 };
                                    VarsMergerCell = new byte[] { 1,1,1,1,1 };
                                    VarsMergerRows = new byte[] { 1, 1, 1, 1,1 };

                                    break;
                             }
                         default:
                         {
                                  GroupsMergerCell = new byte[] { 1, 1 };
                                    GroupsMergerRows = new byte[] { 3, 2 };
                                    VarsMergerCell = new byte[] { 1,1,1,1,1 };
                                    VarsMergerRows = new byte[] { 1, 1, 1, 1,1 };

                                    break;
                             }

                           
                     }

                    
                     // hr is assigned before StartDocument is tried, so on failure the caller
                     // still receives a writer object.
                     hr = new HtmlWrite(fileNameForSave);
                    if (!hr.StartDocument(HeadTable))
                        {
                    
                        MessageBox.Show(string.Format("При открытии файла {0} произошла ошибка.\r\n {1}", fileNameForSave,
                                                      "Либо запускается второй экземпляр приложения, либо отсутствуют права на запись файлов"),
                                        "Ошибка", MessageBoxButtons.OK);
                        ret = false ;
                        return ret;
                    }

                    // The notes are written above the table here; FormingLoadChangeKChUReport
                    // writes them once more below it.
                    if (lstReport != null && lstReport.Count > 0)
                    {
                        for (int i = 0; i < lstReport.Count; i++)
                        {
                            hr.WriteText(lstReport[i]);
                        }
                    }

                    // прорисуем шапку таблицы
                    hr.StartTable(title1, "#FFFFFF");

                    #region Запись в шапку заголовков колонок и подколонок

                    // Group headings form the first heading row and column headings the second;
                    // each cell is centred and gets its two merge values from the parallel arrays.
                    if (Groups != null)
                    {
                        hr.StartRow();
                        for (int i = 0; i < Groups.Count; i++)
                        {
                            hr.WriteCell((String)Groups[i], System.Windows.Forms.HorizontalAlignment.Center,
                                              true, GroupsMergerCell[i], GroupsMergerRows[i]);
                        }
                        hr.EndRow();
                    }
                  
                    if (Vars != null)
                    {
                        hr.StartRow();
                        for (int i = 0; i < Vars.Count; i++)
                        {
                            hr.WriteCell((String)Vars[i], System.Windows.Forms.HorizontalAlignment.Center,
                                              true, VarsMergerCell[i], VarsMergerRows[i]);
                        }
                        hr.EndRow();
                    }
#endregion
                                
                }
             }
             catch (Exception ex)
            {
                PelreVikMain.AddException(ex);
            }

            return ret;
        }
        
        /// <summary>
        /// Writes the body of the change table. First comes a summary line with the current date
        /// and time and the total, removed and added counts. Then each entry gets one row with
        /// operation, address and type, serial, CRC and class. An entry with only oldAU is a
        /// removal, one with only newAU an addition, and one with both a change shown as old -&gt;
        /// new. Entries with neither side are skipped. A null or empty list writes nothing;
        /// exceptions are logged.
        /// </summary>
        public static void ChangeAu_WriteFile(HtmlWrite hr,  List<ChangeAuInocode> lstAU)
        {
           
            try
            {
           
                if (lstAU != null && lstAU.Count > 0)
                {

               
                    int removed = 0;
                    int added = 0;

                    // Removals are entries without newAU and additions are entries without oldAU;
                    // changes are the rest. Example: a change, a removal and an addition give
                    // total 3, removed 1, added 1.
                    removed = lstAU.FindAll(x => {
                                                    return x.newAU == null;
                                                }).Count;

                    added = lstAU.FindAll(x => {
                                                    return x.oldAU == null;
                                               }).Count;
                    // The format arguments put date {3} and time {4} first, then the three counts.
                    hr.WriteText(String.Format("{3} {4} Всего устройств измененных при загрузки: {0}  Из них удалено:  {1}  добавлено {2}", lstAU.Count, removed, added, DateTime.Now.ToShortDateString(), DateTime.Now.ToShortTimeString()), System.Windows.Forms.HorizontalAlignment.Left);

               
                
                    ChangeAuInocode ad = null;
                    for (int i = 0; i < lstAU.Count; i++)
                    {
                        ad = lstAU[i];
                        if (ad.newAU != null || ad.oldAU != null)
                        {
                            // Address and type come from whichever side is present, the new one
                            // preferred.
                            String addrStr = (ad.newAU != null ? ad.newAU.AU_Address : ad.oldAU.AU_Address).ToString();
                            String typestr = UNITESTBase.GetTypeStringByCode(ad.newAU != null ? ad.newAU.AU_Type : ad.oldAU.AU_Type);
                            String idnumtr = "";
                            String crcStr = "";
                            String paramStr = "";
                            String operations = "";

                            // A change shows both values: a CRC going from 10 to 12 prints 10 ->
                            // 12.
                            if (ad.newAU != null && ad.oldAU != null)
                            {
                                operations = "Изменение";
                                crcStr = String.Format("{0} -> {1}", ad.oldAU.AU_CRC, ad.newAU.AU_CRC);
                                idnumtr = String.Format("{0} -> {1}", ad.oldAU.AU_ID, ad.newAU.AU_ID);
                                // AU_Data is cast to KCHU_TEMPERATUTE_CLASS and named by
                                // UNITESTBase; if that throws, the class cell stays empty and the
                                // row is still written.
                                try
                                {
                                    paramStr = String.Format("{0} -> {1}",
                               UNITESTBase.GetStringByTEMPERATUTE_CLASS((KCHU_TEMPERATUTE_CLASS)ad.oldAU.AU_Data),
                                UNITESTBase.GetStringByTEMPERATUTE_CLASS((KCHU_TEMPERATUTE_CLASS)ad.newAU.AU_Data));

                                }
                                catch (Exception)
                                {
                                    
                                }
                            }

                            // The three tests do not overlap, because the guard above excludes
                            // entries with both sides null.
                            if (ad.newAU == null)
                            {
                            operations = "Удаление" ;
                            crcStr = String.Format("{0}", ad.oldAU.AU_CRC);
                            idnumtr = String.Format("{0}", ad.oldAU.AU_ID);
                            try
                            {
                                paramStr = String.Format("{0}",                   
                            UNITESTBase.GetStringByTEMPERATUTE_CLASS((KCHU_TEMPERATUTE_CLASS)ad.oldAU.AU_Data));
                            }
                            catch (Exception)
                            {
                                
                            }
                            }

                            if (ad.oldAU == null)
                            {
                                operations = "Добавление" ;
                                    crcStr = String.Format("{0}", ad.newAU.AU_CRC);
                                    idnumtr = String.Format("{0}", ad.newAU.AU_ID); ;
                                    try
                                    {
                                        paramStr = String.Format("{0}",
                                   UNITESTBase.GetStringByTEMPERATUTE_CLASS((KCHU_TEMPERATUTE_CLASS)ad.newAU.AU_Data));

                                    }
                                    catch (Exception)
                                    {
                                        
                                    }
                            }

                            // Five cells, in the order of the report type 1 column headings.
                            hr.WriteRow(new string[] { operations, addrStr + ", " + typestr, idnumtr, crcStr , paramStr});
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                PelreVikMain.AddException(ex);
            }
        }

        public static string GetKchUFileNameFromUser(string dirName)
        {
            // Asks the user for an existing KchU configuration file (*.bin), starting in dirName.
            // Returns its full path, or null if the dialog is not confirmed with OK; both outcomes
            // are logged.
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.AddExtension = true;
            openFileDialog.CheckFileExists = true;
            openFileDialog.CheckPathExists = true;
            openFileDialog.DefaultExt = "xml";
            openFileDialog.Filter = "Файлы конфигурации контроллеров КШ-Ю (*.bin)|*.bin";
            openFileDialog.InitialDirectory = dirName;
            openFileDialog.Multiselect = false;
            openFileDialog.ShowReadOnly = false;
            openFileDialog.Title = "Открыть";
            openFileDialog.ValidateNames = true;
            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                PelreVikMain.AddUserLogEntry("KchUFileNameFromUser: Выбран файл " + openFileDialog.FileName);
                return openFileDialog.FileName;
            }
            else
            {
                PelreVikMain.AddUserLogEntry("KchUFileNameFromUser: Отказ от выбора файла");
                return null;
            }
        }
        #endregion

        #region Работа с текстом

        public static string SetTextString(byte[] t)
        {
            // Decodes a whole code page 1251 byte array to text; a null array gives an empty
            // string without logging.
            if (t != null)
            {
                return SetTextString(t, 0, t.Length);
            }
            return "";
        }
             
        public static string SetTextString(byte[] t, int indexBeg, int len)
        {
            // Decodes len bytes from indexBeg, read as Windows code page 1251, into a .NET string.
            // A sub-range is first copied out; the whole array is used as is. The bytes are
            // converted to UTF-16 with Encoding.Convert and decoded. One log entry records the
            // source bytes in hex, the converted bytes and the text. Example: indexBeg 2 and len 3
            // on a 10-byte array decode bytes 2 to 4. A range outside the array throws from
            // Array.Copy; a null t yields an empty string after logging.
            System.Text.StringBuilder dstring = new System.Text.StringBuilder();
            // The log entry shows the whole input array, not only the decoded range.
            System.Text.StringBuilder debugstring = new System.Text.StringBuilder(String.Format("SetTextString {0}  ", getDataText(t)));

            if (t != null)
            {
                byte[] tmp = t;
                if (indexBeg != 0 || len != t.Length)
                {
                    tmp = new byte[len];
                    System.Array.Copy(t, indexBeg, tmp, 0, len);
                }
                
                // Code page 1251 is single-byte, so each input byte becomes one character and the
                // UTF-16 result has two bytes per input byte.
                byte[] converData = System.Text.Encoding.Convert(System.Text.Encoding.GetEncoding(1251), System.Text.Encoding.Unicode, tmp);
                debugstring.AppendFormat( "{0} ", getDataText(converData));

                if (converData != null)
                {
                    dstring.AppendFormat(System.Text.Encoding.Unicode.GetString(converData));
                }
                debugstring.AppendFormat("{0}", dstring.ToString());
            }
            PelreVikMain.AddUserLogEntry(debugstring.ToString());
            return dstring.ToString();
        }

        public static byte[] GetTextString(string text)
        {
            // Encodes text to Windows code page 1251 bytes, the inverse of SetTextString for
            // characters the code page contains; others are replaced by the encoding's default
            // fallback character. The text, its UTF-16 bytes and the result are logged in hex. A
            // null text throws from Encoding.Unicode.GetBytes.
            System.Text.StringBuilder debugstring = new System.Text.StringBuilder(String.Format("GetTextString {0}  ", text));
            debugstring.AppendFormat("{0} ", getDataText(System.Text.Encoding.Unicode.GetBytes(text)));
            byte[] converData = System.Text.Encoding.Convert(System.Text.Encoding.Unicode, System.Text.Encoding.GetEncoding(1251), System.Text.Encoding.Unicode.GetBytes(text));
            debugstring.AppendFormat("{0} ", getDataText(converData));
            PelreVikMain.AddUserLogEntry(debugstring.ToString());
            return converData;
        }
        #endregion

        public static bool IsUneChar(byte[] a, byte prob, int start_index)
        {
            // Returns true when every byte of a, from start_index to the end, equals prob. A
            // start_index at or past the end gives true, since nothing is checked.
            // CompareBytearrays uses it with prob 0 to accept zero padding.
            for (int i = start_index; i < a.Length; i++)
            {
                if (a[i] != prob)
                {
                    return false;
                }
            }
            return true;
        }

        public static bool isCorrectAddressIOBunc(CfgDataSet.ph_bunsRow bunc, CfgDataSet.modbus_state_eventRow er)
        {
            // Accepts a modbus_state_event address pair (A1, A0) for a pump-station unit. A pair
            // with either part zero is accepted outright. Otherwise it must match one of the pairs
            // formed by AD1 and AD0 at the same index. For every mode except the two half modes,
            // the first A1 entry is replaced by the A1 that GetA1PRIVODBunc gives for drive index
            // 3. Example: in PSMODE_BASE index 3 gives 84, so the first pair becomes (84, 17).
            bool ok = false;
            if (er.address_A0 != 0 && er.address_A1 != 0)
            {
                // для насосных не может быть 
                PUMP_STATION_MODE RTMode = ZBUSBase.GetPSModeCode(bunc.pumpconfig);
                String txt_pr = " ";
                byte A1 = 4;
                // The tables are created per call, so writing AD1[0] below does not carry over to
                // later calls; both must keep the same length, as the loop indexes them together.
                byte[] AD1 = new byte[] { 4, 7, 240, 7, 7, 7, 7, 7, 7, 240, 7  , 240, 7 };
                byte[] AD0 = new byte[] { 17, 30, 30, 31, 32, 33, 34, 35 , 36, 36, 37 , 37, 53 };
                // The two half modes keep the initial A1 of 4. A mode not handled by
                // GetA1PRIVODBunc also keeps 4, because A1 is passed in with that value.
                if (RTMode != PUMP_STATION_MODE.PSMODE_HALF_VALVE_ON_INPUT && RTMode != PUMP_STATION_MODE.PSMODE_HALF_BASE)
                {
                    StaticFunction.GetA1PRIVODBunc(RTMode, ref txt_pr, ref A1, 3);
                    AD1[0] = A1;
                }
                // Linear search; the first matching pair accepts.
                for (int cou = 0; cou < AD1.Length; cou++)
                {
                    if (AD1[cou] == er.address_A1 && AD0[cou] == er.address_A0)
                    {
                        ok = true;
                        break;
                    }
                }                
            }
            else
            {
                ok = true;
            }
            return ok;
        }

        public static String GetStringByCode(Zone_Type_in_ModBus notice)
        {
            // Only the two zone types listed have text; any other value gives an empty string. The
            // spaces around each word are part of the result.
            String ret = "";

            switch (notice)
            {
                case Zone_Type_in_ModBus.Zone_Kontrol:
                    ret = " Контроля ";
                    break;
                case Zone_Type_in_ModBus.Zone_Work:
                    ret = " Срабатывания ";
                    break;
            }
            return ret;
        }

        public static string FormStringAddressM(ulong address)
        {
            // Formats an address as its quotient and remainder by 16, plus the full value.
            // Example: 37 gives " 002.05 [0037]" (37 / 16 = 2, 37 % 16 = 5). Widths are minimums:
            // 4000 prints 250 in the first field and 4000 in brackets.
            string fS = string.Format(" {0:d3}.{1:d2} [{2:d4}]", address / 16, (address % 16 == 0 ? 0 : address % 16), address);

            return fS;
        }

        public static string FormStringAddressMOne(ulong address)
        {
            // Full address only, with two leading spaces: 37 gives "  [0037]".
            string fS = string.Format("  [{0:d4}]", address);

            return fS;
        }

        public static string FormStringAddressMOneReg(ulong address)
        {
            // Quotient by 16 alone, without padding: 37 gives "2".
            string fS = string.Format("{0:d}", address / 16);

            return fS;
        }

        public static string FormStringAddressMOneOff(ulong address)
        {
            // Remainder by 16 alone: 37 gives "5", 32 gives "0".
            string fS = string.Format("{0:d}", (address % 16 == 0 ? 0 : address % 16));

            return fS;
        }

        public static void GetA1PRIVODBunc(PUMP_STATION_MODE mode, ref String txt_pr, ref byte A1,  int i)
        {
            // Looks up a label "Пр.N: ..." (N = i + 1) and an A1 address byte for pump-station
            // mode and drive index i (0 to 5), writing both through ref. For a mode not listed, or
            // an i outside the range a mode defines, both refs keep the caller's values. The
            // exception is PSMODE_UNKNOWN and PSMODE_JOCKEY, which set A1 to 240 for any i. Every
            // other mode maps i = 0 and i = 1 to A1 17 and 34; the modes differ from i = 2 on.
            switch (mode)
            {
                        // i = 2 to 5 give 99, 100, 21 and 102. Example: i = 2 yields "Пр.3:
                        // Задвижка" and 99.
                        case  PUMP_STATION_MODE.PSMODE_2MFP_RPN_3VALVES :
                        {
                             if (i == 0)
                             {
                            // 16+1
                                 txt_pr = "Пр.1: ОПН";
                                 A1 = 17;
                             }

                             if (i == 1)
                             {
                                 txt_pr = "Пр.2: РПН";
                                 A1 = 34;
                             }

                             if (i == 2)
                             {
                                 txt_pr = "Пр.3: Задвижка";
                                 A1 = 99;
                             }
                             if (i == 3)
                             {
                                 txt_pr = "Пр.4: Задвижка";
                                 A1 = 100;
                             }

                             if (i == 4)
                             {
                                 txt_pr = "Пр.5: ОПН";
                                 A1 = 21;
                             }

                             if (i == 5)
                             {
                                 txt_pr = "Пр.6: Задвижка";
                                 A1 = 102;
                             }
                        }
                            break;
                        // i = 2 to 5 give 51, 84, 21 and 22.
                        case  PUMP_STATION_MODE.PSMODE_3MFP_RFP_JOCKEY_DRENAGE :
                        {
                            if (i == 0)
                            {
                                   // 16+1
                                txt_pr = "Пр.1: ОПН";
                                A1 = 17;
                            }

                            if (i == 1)
                            {
                                txt_pr = "Пр.2: РПН";
                                A1 = 34;
                            }

                            if (i == 2)
                            {
                                txt_pr = "Пр.3: Жокей";
                                A1 = 51;
                            }
                            if (i == 3)
                            {
                                txt_pr = "Пр.4: Дренаж";
                                A1 = 84;
                            }

                            if (i == 4)
                            {
                                txt_pr = "Пр.5: ОПН";
                                A1 = 21;
                            }

                            if (i == 5)
                            {
                                txt_pr = "Пр.6: ОПН";
                                A1 = 22;
                            }
                        }

                            break;

                        // Differs from the previous mode only at i = 2, which gives 19 instead of
                        // 51.
                        case PUMP_STATION_MODE.PSMODE_4MFP_RFP_DRENAGE: 
                        {
                            if (i == 0)
                            {
                                // 16+1
                                txt_pr = "Пр.1: ОПН";
                                A1 = 17;
                            }

                            if (i == 1)
                            {
                                txt_pr = "Пр.2: РПН";
                                A1 = 34;
                            }

                            if (i == 2)
                            {
                                txt_pr = "Пр.3: ОПН";
                                A1 = 19;
                            }
                            if (i == 3)
                            {
                                txt_pr = "Пр.4: Дренаж";
                                A1 = 84;
                            }

                            if (i == 4)
                            {
                                txt_pr = "Пр.5: ОПН";
                                A1 = 21;
                            }

                            if (i == 5)
                            {
                                txt_pr = "Пр.6: ОПН";
                                A1 = 22;
                            }
                        }

                            break;

                        // i = 2 to 5 give 51, 20, 21 and 22.
                        case PUMP_STATION_MODE.PSMODE_4MFP_RFP_JOCKEY: 
                        {
                            if (i == 0)
                            {
                                // 16+1
                                txt_pr = "Пр.1: ОПН";
                                A1 = 17;
                            }

                            if (i == 1)
                            {
                                txt_pr = "Пр.2: РПН";
                                A1 = 34;
                            }

                            if (i == 2)
                            {
                                txt_pr = "Пр.3: Жокей";
                                A1 = 51;
                            }
                            if (i == 3)
                            {
                                txt_pr = "Пр.4: ОПН";
                                A1 = 20;
                            }

                            if (i == 4)
                            {
                                txt_pr = "Пр.5: ОПН";
                                A1 = 21;
                            }

                            if (i == 5)
                            {
                                txt_pr = "Пр.6: ОПН";
                                A1 = 22;
                            }
                        }

                            break;

                        // i = 2 to 5 give 19, 20, 21 and 22, each with the same label text as i =
                        // 0.
                        case PUMP_STATION_MODE.PSMODE_5MFP_RFP :
                        {
                            if (i == 0)
                            {
                                // 16+1
                                txt_pr = "Пр.1: ОПН";
                                A1 = 17;
                            }

                            if (i == 1)
                            {
                                txt_pr = "Пр.2: РПН";
                                A1 = 34;
                            }

                            if (i == 2)
                            {
                                txt_pr = "Пр.3: ОПН";
                                A1 = 19;
                            }
                            if (i == 3)
                            {
                                txt_pr = "Пр.4: ОПН";
                                A1 = 20;
                            }

                            if (i == 4)
                            {
                                txt_pr = "Пр.5: ОПН";
                                A1 = 21;
                            }

                            if (i == 5)
                            {
                                txt_pr = "Пр.6: ОПН";
                                A1 = 22;
                            }

                        }
                            break;

                        // i = 2 to 5 give 51, 100, 21 and 70.
                        case PUMP_STATION_MODE.PSMODE_ACCUMULATOR_TANK :
                        {
                            if (i == 0)
                            {
                                // 16+1
                                txt_pr = "Пр.1: ОПН";
                                A1 = 17;
                            }

                            if (i == 1)
                            {
                                txt_pr = "Пр.2: РПН";
                                A1 = 34;
                            }

                            if (i == 2)
                            {
                                txt_pr = "Пр.3: Жокей";
                                A1 = 51;
                            }
                            if (i == 3)
                            {
                                txt_pr = "Пр.4: Задвижка";
                                A1 = 100;
                            }

                            if (i == 4)
                            {
                                txt_pr = "Пр.5: ОПН";
                                A1 = 21;
                            }

                            if (i == 5)
                            {
                                txt_pr = "Пр.6: Компрессор";
                                A1 = 70;
                            }

                        }
                            break;

                        // i = 2 to 5 give 51, 52, 101 and 102.
                        case PUMP_STATION_MODE.PSMODE_2OPN_RPN_JOCKEY : 
                        {
                            if (i == 0)
                            {
                                // 16+1
                                txt_pr = "Пр.1: ОПН";
                                A1 = 17;
                            }

                            if (i == 1)
                            {
                                txt_pr = "Пр.2: РПН";
                                A1 = 34;
                            }

                            if (i == 2)
                            {
                                txt_pr = "Пр.3: Жокей";
                                A1 = 51;
                            }
                            if (i == 3)
                            {
                                txt_pr = "Пр.4: Жокей";
                                A1 = 52;
                            }

                            if (i == 4)
                            {
                                txt_pr = "Пр.5: Задвижка";
                                A1 = 101;
                            }

                            if (i == 5)
                            {
                                txt_pr = "Пр.6: Задвижка";
                                A1 = 102;
                            }

                        }
                            break;

                        // Same as the previous mode except i = 3, which gives 20.
                        case PUMP_STATION_MODE.PSMODE_OPN_RPN_2JOCKEY : 
                        {
                            if (i == 0)
                            {
                                // 16+1
                                txt_pr = "Пр.1: ОПН";
                                A1 = 17;
                            }

                            if (i == 1)
                            {
                                txt_pr = "Пр.2: РПН";
                                A1 = 34;
                            }

                            if (i == 2)
                            {
                                txt_pr = "Пр.3: Жокей";
                                A1 = 51;
                            }
                            if (i == 3)
                            {
                                txt_pr = "Пр.4: ОПН";
                                A1 = 20;
                            }

                            if (i == 4)
                            {
                                txt_pr = "Пр.5: Задвижка";
                                A1 = 101;
                            }

                            if (i == 5)
                            {
                                txt_pr = "Пр.6: Задвижка";
                                A1 = 102;
                            }
                        }

                            break;

                        // i = 2 to 5 give 51, 84, 21 and 70; PSMODE_BASE below has the same table.
                        case PUMP_STATION_MODE.PSMODE_AIR_DIRECTION:
                        {
                            if (i == 0)
                            {
                                // 16+1
                                txt_pr = "Пр.1: ОПН";
                                A1 = 17;
                            }

                            if (i == 1)
                            {
                                txt_pr = "Пр.2: РПН";
                                A1 = 34;
                            }

                            if (i == 2)
                            {
                                txt_pr = "Пр.3: Жокей";
                                A1 = 51;
                            }
                            if (i == 3)
                            {
                                txt_pr = "Пр.4: Дренаж";
                                A1 = 84;
                            }

                            if (i == 4)
                            {
                                txt_pr = "Пр.5: ОПН";
                                A1 = 21;
                            }

                            if (i == 5)
                            {
                                txt_pr = "Пр.6: Компрессор";
                                A1 = 70;
                            }
                        }

                            break;
                        case PUMP_STATION_MODE.PSMODE_BASE :
                        {
                            if (i == 0)
                            {
                                // 16+1
                                txt_pr = "Пр.1: ОПН";
                                A1 = 17;
                            }

                            if (i == 1)
                            {
                                txt_pr = "Пр.2: РПН";
                                A1 = 34;
                            }

                            if (i == 2)
                            {
                                txt_pr = "Пр.3: Жокей";
                                A1 = 51;
                            }
                            if (i == 3)
                            {
                                txt_pr = "Пр.4: Дренаж";
                                A1 = 84;
                            }

                            if (i == 4)
                            {
                                txt_pr = "Пр.5: ОПН";
                                A1 = 21;
                            }

                            if (i == 5)
                            {
                                txt_pr = "Пр.6: Компрессор";
                                A1 = 70;
                            }
                        }

                            break;

                        // i = 2 to 5 give 131, 100, 101 and 150.
                        case PUMP_STATION_MODE.PSMODE_BUTCHER_PUMP_1 : 
                        {
                            if (i == 0)
                            {
                                // 16+1
                                txt_pr = "Пр.1: ОПН";
                                A1 = 17;
                            }

                            if (i == 1)
                            {
                                txt_pr = "Пр.2: РПН";
                                A1 = 34;
                            }

                            if (i == 2)
                            {
                                txt_pr = "Пр.3: ОНД";
                                A1 = 131;
                            }                          

                            if (i == 3)
                            {
                                txt_pr = "Пр.4: Задвижка";
                                A1 = 100;
                            }

                            if (i == 4)
                            {
                                txt_pr = "Пр.5: Задвижка";
                                A1 = 101;
                            }

                            if (i == 5)
                            {
                                txt_pr = "Пр.6: РНД";
                                A1 = 150;
                            }

                        }

                            break;
                        // Differs from PSMODE_BUTCHER_PUMP_1 at i = 3 and 4, which give 84 and 21.
                        case PUMP_STATION_MODE.PSMODE_BUTCHER_PUMP_2:
                            {
                                if (i == 0)
                                {
                                    // 16+1
                                    txt_pr = "Пр.1: ОПН";
                                    A1 = 17;
                                }

                                if (i == 1)
                                {
                                    txt_pr = "Пр.2: РПН";
                                    A1 = 34;
                                }

                                if (i == 2)
                                {
                                    txt_pr = "Пр.3: ОНД";
                                    A1 = 131;
                                }

                                if (i == 3)
                                {
                                    txt_pr = "Пр.4: Дренаж";
                                    A1 = 84;
                                }

                                if (i == 4)
                                {
                                    txt_pr = "Пр.5: ОПН";
                                    A1 = 21;
                                }

                                if (i == 5)
                                {
                                    txt_pr = "Пр.6: РНД";
                                    A1 = 150;
                                }
                            }
                                break;
                        // i = 2 to 5 give 115, 100, 101 and 118.
                        case PUMP_STATION_MODE.PSMODE_CIRCULATION_PUMP_1 : 
                        {
                            if (i == 0)
                            {
                                // 16+1
                                txt_pr = "Пр.1: ОПН";
                                A1 = 17;
                            }

                            if (i == 1)
                            {
                                txt_pr = "Пр.2: РПН";
                                A1 = 34;
                            }

                            if (i == 2)
                            {
                                txt_pr = "Пр.3: ЦН";
                                A1 = 115;
                            }                           


                            if (i == 3)
                            {
                                txt_pr = "Пр.4: Задвижка";
                                A1 = 100;
                            }

                            if (i == 4)
                            {
                                txt_pr = "Пр.5: Задвижка";
                                A1 = 101;
                            }

                            if (i == 5)
                            {
                                txt_pr = "Пр.6: ЦН";
                                A1 = 118;
                            }
                        }

                            break;
                        // Differs from PSMODE_CIRCULATION_PUMP_1 at i = 3 and 4, which give 84 and
                        // 21.
                        case PUMP_STATION_MODE.PSMODE_CIRCULATION_PUMP_2 : 
                        {
                            if (i == 0)
                            {
                                // 16+1
                                txt_pr = "Пр.1: ОПН";
                                A1 = 17;
                            }

                            if (i == 1)
                            {
                                txt_pr = "Пр.2: РПН";
                                A1 = 34;
                            }

                            if (i == 2)
                            {
                                txt_pr = "Пр.3: ЦН";
                                A1 = 115;
                            }                           

                            if (i == 3)
                            {
                                txt_pr = "Пр.4: Дренаж";
                                A1 = 84;
                            }

                            if (i == 4)
                            {
                                txt_pr = "Пр.5: ОПН";
                                A1 = 21;
                            }

                            if (i == 5)
                            {
                                txt_pr = "Пр.6: ЦН";
                                A1 = 118;
                            }
                        }

                            break;

                        // Differs from PSMODE_CIRCULATION_PUMP_2 only at i = 4, which gives 117.
                        case PUMP_STATION_MODE.PSMODE_CIRCULATION_PUMP_3:
                            {
                                if (i == 0)
                                {
                                    // 16+1
                                    txt_pr = "Пр.1: ОПН";
                                    A1 = 17;
                                }

                                if (i == 1)
                                {
                                    txt_pr = "Пр.2: РПН";
                                    A1 = 34;
                                }

                                if (i == 2)
                                {
                                    txt_pr = "Пр.3: ЦН";
                                    A1 = 115;
                                }

                                if (i == 3)
                                {
                                    txt_pr = "Пр.4: Дренаж";
                                    A1 = 84;
                                }

                                if (i == 4)
                                    // нет на узде 23
                                {
                                    txt_pr = "Пр.5: ЦН";
                                    A1 = 117;
                                }

                                if (i == 5)
                                {
                                    txt_pr = "Пр.6: ЦН";
                                    A1 = 118;
                                }
                            }

                            break;

                        // i = 2 to 5 give 99, 84, 21 and 22.
                        case PUMP_STATION_MODE.PSMODE_DRENAGE_TANK_VALVE :
                        {
                            if (i == 0)
                            {
                                // 16+1
                                txt_pr = "Пр.1: ОПН";
                                A1 = 17;
                            }

                            if (i == 1)
                            {
                                txt_pr = "Пр.2: РПН";
                                A1 = 34;
                            }

                            if (i == 2)
                            {
                                txt_pr = "Пр.3: Задвижка";
                                A1 = 99;
                            }                           


                            if (i == 3)
                            {
                                txt_pr = "Пр.4: Дренаж";
                                A1 = 84;
                            }

                            if (i == 4)
                            {
                                txt_pr = "Пр.5: ОПН";
                                A1 = 21;
                            }

                            if (i == 5)
                            {
                                txt_pr = "Пр.6: ОПН";
                                A1 = 22;
                            }
                        }

                            break;

                        // A1 is set before the index tests, so every i, even one outside 0 to 5,
                        // gets 240; only the label depends on i.
                        case PUMP_STATION_MODE.PSMODE_UNKNOWN :
                        {
                            A1 = 240;

                            if (i == 0)
                            {           

                                txt_pr = "Пр.1: Не задан";
                            }

                            if (i == 1)
                            {              

                                txt_pr = "Пр.2: Не задан";
                            }

                            if (i == 2)
                            {               

                                txt_pr = "Пр.3: Не задан";
                            }                          

                            if (i == 3)
                            {
                                txt_pr = "Пр.4: Не задан";
                            }

                            if (i == 4)
                            {                
                                txt_pr = "Пр.5: Не задан";
                            }

                            if (i == 5)
                            {              
                                txt_pr = "Пр.6: Не задан";
                            }
                        }

                            break;
                        // i = 2 to 5 give 51, 84, 101 and 70.
                        case PUMP_STATION_MODE.PSMODE_VALVE_ON_INPUT:
                        {
                            if (i == 0)
                            {
                                // 16+1
                                txt_pr = "Пр.1: ОПН";
                                A1 = 17;
                            }

                            if (i == 1)
                            {
                                txt_pr = "Пр.2: РПН";
                                A1 = 34;
                            }

                            if (i == 2)
                            {
                                txt_pr = "Пр.3: Жокей";
                                A1 = 51;
                            }

                            if (i == 3)
                            {
                                txt_pr = "Пр.4: Дренаж";
                                A1 = 84;
                            }

                            if (i == 4)
                            {
                                txt_pr = "Пр.5: Задвижка";
                                A1 = 101;
                            }

                            if (i == 5)
                            {
                                txt_pr = "Пр.6: Компрессор";
                                A1 = 70;
                            }
                        }

                            break;
                        // As PSMODE_UNKNOWN, except i = 2, which overrides the 240 with 99.
                        case PUMP_STATION_MODE.PSMODE_JOCKEY :
                        {
                            A1 = 240;

                            if (i == 0)
                            {                      

                                txt_pr = "Пр.1: Не задан";
                            }

                            if (i == 1)
                            {
                                txt_pr = "Пр.2: Не задан";
                            }

                            if (i == 2)
                            {
                                txt_pr = "Пр.3: Задвижка";
                                A1 = 99;
                            }                           

                            if (i == 3)
                            {               
                                txt_pr = "Пр.4: Не задан";
                            }

                            if (i == 4)
                            {             
                                txt_pr = "Пр.5: Не задан";
                            }

                            if (i == 5)
                            {              
                                txt_pr = "Пр.6: Не задан";
                            }
                        }

                            break;
                        // Only i = 0 to 2 are defined; other indexes leave both refs unchanged.
                        case PUMP_STATION_MODE.PSMODE_HALF_BASE :
                        {
                            if (i == 0)
                            {
                                // 16+1
                                txt_pr = "Пр.1: ОПН";
                                A1 = 17;
                            }

                            if (i == 1)
                            {
                                txt_pr = "Пр.2: РПН";
                                A1 = 34;
                            }

                            if (i == 2)
                            {
                                txt_pr = "Пр.3: Жокей";
                                A1 = 51;
                            }                          
                        }

                            break;
                        // Like PSMODE_HALF_BASE, except that i = 2 gives 99.
                        case PUMP_STATION_MODE.PSMODE_HALF_VALVE_ON_INPUT :
                        {
                            if (i == 0)
                            {
                                // 16+1
                                txt_pr = "Пр.1: ОПН";
                                A1 = 17;
                            }

                            if (i == 1)
                            {
                                txt_pr = "Пр.2: РПН";
                                A1 = 34;
                            }

                            if (i == 2)
                            {
                                txt_pr = "Пр.3: Задвижка";
                                A1 = 99;
                            }                           
                        }

                            break;
            }
        }
        #region Работа с адресом

        public static ulong setAddressFields(byte[] adrfields)
        {
            // Assembles a little-endian 8-byte field into an address, byte 0 lowest. Example:
            // {0x05, 0x03, 0, 0, 0, 0, 0, 0} gives 0x0305. The array needs at least 8 elements or
            // indexing throws; extra elements are ignored. getAddressFields is the inverse.
            ulong adr = 0;
            adr += adrfields[0];
            adr += ((ulong)adrfields[1] << 8);
            adr += ((ulong)adrfields[2] << 16);
            adr += ((ulong)adrfields[3] << 24);
            adr += ((ulong)adrfields[4] << 32);
            adr += ((ulong)adrfields[5] << 40);
            adr += ((ulong)adrfields[6] << 48);
            adr += ((ulong)adrfields[7] << 56);

            return adr;
        }

        public static byte[] getAddressFields(ulong adr)
        {
            // Splits an address into 8 bytes, lowest first, each masked and shifted down. Example:
            // 0x0305 gives {0x05, 0x03, 0, 0, 0, 0, 0, 0}.
            byte[] adrfields = new byte[]{ (byte)(adr & 0xFF),
                                                ((byte)((adr & 0xFF00) >> 8)),
                                                ((byte)((adr & 0xFF0000) >> 16)),
                                                ((byte)((adr & 0xFF000000) >> 24)),
                                                ((byte)((adr & 0xFF00000000) >> 32)),
                                                ((byte)((adr & 0xFF0000000000) >> 40)),
                                                ((byte)((adr & 0xFF000000000000) >> 48)),
                                                ((byte)((adr & 0xFF00000000000000) >> 56)) };
            return adrfields;
        }

        public static string getAddressText(ulong adr)
        {
            // Prints all 8 bytes in hex, highest first, each in brackets, with a trailing space.
            // Example: 0x0305 gives "[00][00][00][00][00][00][03][05] ".
            byte[] adrfields = getAddressFields(adr);
            System.Text.StringBuilder strAdr = new System.Text.StringBuilder();
            strAdr.AppendFormat("[{0}][{1}][{2}][{3}][{4}][{5}][{6}][{7}] ",
                adrfields[7].ToString("X2"),
                adrfields[6].ToString("X2"),
                adrfields[5].ToString("X2"),
                adrfields[4].ToString("X2"),
                adrfields[3].ToString("X2"),
                adrfields[2].ToString("X2"),
                adrfields[1].ToString("X2"),
                adrfields[0].ToString("X2"));


            return strAdr.ToString();
        }
        #endregion
        // печатает массив 
        public static string getDataText(uint[] data)
        {
            // Dumps each uint as its BitConverter bytes in hex; a null array gives a single space.
            if (data != null)
            {
                return getDataText(data, data.Length);
            }
            return " ";
        }

        public static string getDataText(System.Collections.Generic.List<int> dataL)
        {
            // Each int is converted to uint with an unchecked cast before dumping, so -1 appears
            // as FF-FF-FF-FF.
            int[] data =  dataL.ToArray() ;
            if (data != null)
            {
                return getDataText(System.Array.ConvertAll(data, x => (uint)x));
            }
            return " ";
        }

        public static string  getDataText(uint[] data, int Len)
        {
            // Dumps the first Len values, clamped to the array length; zero or negative Len dumps
            // nothing. Bytes of one value are joined by '-', values by '--'. BitConverter uses
            // machine byte order, so on a little-endian machine {0x0305, 1} gives
            // 05-03-00-00--01-00-00-00.
            System.Text.StringBuilder strData = new System.Text.StringBuilder();
            if (data != null)
            {
                int _lend = (Len <= data.Length) ? Len : data.Length;
                for (int i = 0; i < _lend; i++)
                {
                    if (i == 0)
                    {
                        strData.AppendFormat("{0}",
                            StaticFunction.getDataText(System.BitConverter.GetBytes(
                                data[i])));
                    }
                    else
                    {
                        strData.AppendFormat("--{0}",
                            StaticFunction.getDataText(System.BitConverter.GetBytes(
                                data[i])));
                    }
                }
            }

            return strData.ToString();
        }

        // печатает массив 
        public static string getDataText(byte[] data)
        {
            // Null gives a single space, while the two-argument form gives an empty string for
            // null.
            if (data != null)
            {
                return getDataText(data, data.Length);
            }
            return " ";
        }

        // печатает массив  десятичных 
        public static string getDataTextD(byte[] data)
        {
            // Decimal counterpart of getDataText(byte[]); null gives a single space.
            if (data != null)
            {
                return getDataTextD(data, data.Length);
            }
            return " ";
        }

        // печатает массив 
        public static string getDataTextObj(object[] data)
        {
            // Null gives a single space; the element rules are those of the two-argument form.
            if (data != null)
            {
                return getDataTextObj(data, data.Length);
            }
            return " ";
        }

        public static string getDataText(byte[] data, int Len)
        {
            // Hex dump of the first Len bytes, clamped to the array length, two upper-case digits
            // each, joined by '-'. Example: {0x0A, 0xFF} gives "0A-FF".
            System.Text.StringBuilder strData = new System.Text.StringBuilder();
            if (data != null)
            {
                int _lend = (Len <= data.Length) ? Len : data.Length;
                for (int i = 0; i < _lend; i++)
                {
                    if (i == 0)
                    {
                        strData.AppendFormat("{0}", data[i].ToString("X2"));
                    }
                    else
                    {
                        strData.AppendFormat("-{0}", data[i].ToString("X2"));
                    }
                }
            }

            return strData.ToString();
        }

        public static string getDataTextD(byte[] data, int Len)
        {
            // Same as the hex dump but with three-digit decimals: {5, 200} gives "005-200".
            System.Text.StringBuilder strData = new System.Text.StringBuilder();
            if (data != null)
            {
                int _lend = (Len <= data.Length) ? Len : data.Length;
                for (int i = 0; i < _lend; i++)
                {
                    if (i == 0)
                    {
                        strData.AppendFormat("{0}", data[i].ToString("d3"));
                    }
                    else
                    {
                        strData.AppendFormat("-{0}", data[i].ToString("d3"));
                    }
                }
            }

            return strData.ToString();
        }      

        public static string getDataTextObj(object[] data, int Len)
        {
            // Each non-null element must be a boxed UInt16, since unboxing to any other type
            // throws; null elements are skipped. The separator depends only on the index, so
            // {null, (ushort)7} gives "-007".
            System.Text.StringBuilder strData = new System.Text.StringBuilder();
            if (data != null)
            {
                int _lend = (Len <= data.Length) ? Len : data.Length;
                for (int i = 0; i < _lend; i++)
                {
                    if (data[i] != null)
                    {
                        if (i == 0)
                        {
                            strData.AppendFormat("{0}", ((UInt16)data[i]).ToString("d3"));
                        }
                        else
                        {
                            strData.AppendFormat("-{0}", ((UInt16)data[i]).ToString("d3"));
                        }
                    }
                }
            }

            return strData.ToString();
        }

        public static string getDataText(System.Array data)
        {
            // Hex dump of a whole untyped Array; every element must be a boxed byte or the cast
            // throws. A byte[] argument binds to the byte[] overload instead.
            System.Text.StringBuilder strData = new System.Text.StringBuilder();
            if (data != null)
            {
                for (int i = 0; i < data.Length; i++)
                {
                    if (i == 0)
                    {
                        strData.AppendFormat("{0}", ((byte)data.GetValue(i)).ToString("X2"));
                    }
                    else
                    {
                        strData.AppendFormat("-{0}", ((byte)data.GetValue(i)).ToString("X2"));
                    }
                }
            }

            return strData.ToString();
        }
        // сравнивание массивов - старты в конце
        public static bool CompareBytearrays(byte[] a1, byte[] a2, int start_index)
        {
            // Compares two byte arrays that may differ in length. The longer one's extra bytes
            // must all be zero, then positions start_index up to the shorter length must match.
            // The same reference or two nulls compare equal; a single null compares unequal.
            // Example: {1,2} and {1,2,0,0} are equal, {1,2} and {1,2,0,5} are not. Bytes before
            // start_index are ignored, but the zero-tail check covers the whole extra part.
            if (a1 == a2 || (a1 == null && a2 == null)  )
            {
                return true;
            }
            if ( (a1 == null || a2 == null ) )
            {
                return false; 
            }

            int lenEnd = a1.Length ; 
            if (a1.Length != a2.Length)
            {
                
                // IsUneChar checks the longer array from the shorter length to its end.
                if (a1.Length < a2.Length)
                {
                    if ( !IsUneChar(a2, 0, a1.Length))
                    {
                        return false;
                    }
                    else
                    {
                        lenEnd = a1.Length ;
                    }                    
                }
                else
                {
                    if (!IsUneChar(a1, 0, a2.Length))
                    {

                        return false;
                    }
                    else
                    {
                        lenEnd = a2.Length  ; 
                    }
                }
            }

            for (int j = start_index; j < lenEnd; j++)
            {
                if (a1[j] != a2[j])
                {                    
                    return false;
                }
            }
           
            return true;
        }

        public static bool CompareByteArraysLen(byte[] a1, byte[] a2, int start_index, int len)
        {
            // Compares len bytes at the same offset start_index in both arrays.
            return CompareByteArraysLen(a1, start_index, a2, start_index, len);
        }

        public static bool CompareByteArraysLen(byte[] a1, int start_index1, byte[] a2, int start_index2, int len)
        {
            // Compares a1 from start_index1 with a2 from start_index2 over len bytes. The same
            // reference is equal without further checks, a range running past either end returns
            // false, and len 0 within bounds returns true. Example: a1 {9,9,1,2,3} at offset 2
            // against a2 {1,2,3} at offset 0 with len 3 gives true.
            if (a1 == a2)
            {
                return true;
            }

            if (a1.Length < start_index1 + len || a2.Length < start_index2 + len)
            {
                return false ;
            }

            for (int j = 0; j < len; j++)
            {
                if (a1[j + start_index1] != a2[j+ start_index2])
                {
                    return false;
                }
            }

            return true;
        }

        #region Работа с битами
        public static void SETBIT(ref byte Byte, byte Bit)
        {
            // Sets bit Bit of a byte: SETBIT(ref 0x01, 3) gives 0x09. The shift is done on int, so
            // Bit 8 to 31 gives a mask of 0 after the byte cast and changes nothing. Int shift
            // counts use only their low 5 bits, so Bit 32 acts as bit 0.
            Byte = (byte)((Byte) | ((byte)(1 << Bit)));
        }
        
        public static void SETBIT(ref int Val, byte Bit)
        {
            // Int shift counts use only their low 5 bits, so Bit 32 behaves as bit 0, and Bit 31
            // sets the sign bit.
            Val = Val | (1 << Bit);
        }

        public static void CLEARBIT(ref byte Byte, byte Bit)
        {
            // Clears bit Bit: CLEARBIT(ref 0x09, 3) gives 0x01. For Bit 8 to 31 the byte mask is
            // 0, its complement has every bit set, and the value is unchanged.
            Byte = (byte)((Byte) & (~((byte)(1 << Bit))));
        }

        public static void CLEARBIT(ref int Val, byte Bit)
        {
            // Example: CLEARBIT(ref 0x0F, 0) gives 0x0E.
            Val = Val & ~(1 << Bit);
        }

        public static bool TESTBIT(byte Byte, byte Bit)
        {
            // True when bit Bit is set: TESTBIT(0x09, 3) is true, TESTBIT(0x09, 2) is false, and
            // Bit 8 to 31 gives false.
            if (((Byte) & ((byte)(1 << Bit))) != 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        #endregion
        
        
        #region Перевод параметров в название и наоборот
        /// <summary>
        /// Содержание параметра запроса
        /// </summary>
        public static string GetParamStringByCode(Param_cod rtmode)
        {
            // Maps each Param_cod member to its NAME_ constant. A value outside the enum, possible
            // through a cast, falls to default and gives NAME_UNKNOWN, as COD_UNKNOWN does.
            string ret = "";
            switch (rtmode)
            {
                case Param_cod.COD_UNKNOWN:
                    ret = NAME_UNKNOWN;
                    break;
                case Param_cod.COD_MODIFICATION:
                    ret = NAME_MODIFICATION;
                    break;
                case Param_cod.COD_ALGORITM:
                    ret = NAME_ALGORITM;
                    break;
                case Param_cod.COD_DELAY:
                    ret = NAME_DELAY;
                    break;
                case Param_cod.COD_DURATION:
                    ret = NAME_DURATION;
                    break;
                case Param_cod.COD_MANUAL_CONTROL:
                    ret = NAME_MANUAL_CONTROL;
                    break;
                case Param_cod.COD_GROUP_START:
                    ret = NAME_GROUP_START;
                    break;
                case Param_cod.COD_GROUP_FINAL:
                    ret = NAME_GROUP_FINAL;
                    break;
                case Param_cod.COD_ZONE_START:
                    ret = NAME_ZONE_START;
                    break;
                case Param_cod.COD_ZONE_FINAL:
                    ret = NAME_ZONE_FINAL;
                    break;
                case Param_cod.COD_TYPE_SH:
                    ret = NAME_TYPE_SH;
                    break;
                case Param_cod.COD_SCHEME:
                    ret = NAME_SCHEME;
                    break;
                case Param_cod.COD_DOUBLE_VIOLATION:
                    ret = NAME_DOUBLE_VIOLATION;
                    break;
                case Param_cod.COD_AUTO_RESET:
                    ret = NAME_AUTO_RESET;
                    break;
                case Param_cod.COD_NO_OFF:
                    ret = NAME_NO_OFF;
                    break;
                case Param_cod.COD_ZONE:
                    ret = NAME_ZONE;
                    break;
                case Param_cod.COD_TEXT:
                    ret = NAME_TEXT;
                    break;
                case Param_cod.COD_TYPE_Z:
                    ret = NAME_TYPE_Z;
                    break;
                case Param_cod.COD_JOINT:
                    ret = NAME_JOINT;
                    break;
                case Param_cod.COD_COMMON:
                    ret = NAME_COMMON;
                    break;
                case Param_cod.COD_PAR_TYPE:
                    ret = NAME_PAR_TYPE;
                    break;
                case Param_cod.COD_PAR_BASE:
                    ret = NAME_PAR_BASE;
                    break;
                case Param_cod.COD_PAR_BTP:
                    ret = NAME_PAR_BTP;
                    break;
                case Param_cod.COD_EXIST:
                    ret = NAME_EXIST;
                    break;
                case Param_cod.COD_GROUP_ALL:
                    ret = NAME_GROUP_ALL;
                    break;
                case Param_cod.COD_SH_ALL:
                    ret = NAME_SH_ALL;
                    break;
                case Param_cod.COD_DESCRIPTION:
                    ret = NAME_DESCRIPTION;
                    break;
                case Param_cod.COD_SOUND_OFF:
                    ret = NAME_SOUND_OFF;
                    break;
                default:
                    ret = NAME_UNKNOWN;
                    break;
            }

            return ret;
        }

        public static Param_cod GetParamCodeByString(string rtmode)
        {
            // Reverse of GetParamStringByCode. The string must equal a NAME_ constant exactly
            // (ordinal, case-sensitive); anything else, including null, leaves COD_UNKNOWN.
            // Example: "Зона" gives COD_ZONE, "зона" gives COD_UNKNOWN.
            Param_cod ret = Param_cod.COD_UNKNOWN;
            switch (rtmode)
            {
                case NAME_UNKNOWN:
                    ret = Param_cod.COD_UNKNOWN;
                    break;
                case NAME_MODIFICATION:
                    ret = Param_cod.COD_MODIFICATION;
                    break;
                case NAME_ALGORITM:
                    ret = Param_cod.COD_ALGORITM;
                    break;
                case NAME_DELAY:
                    ret = Param_cod.COD_DELAY;
                    break;
                case NAME_DURATION:
                    ret = Param_cod.COD_DURATION;
                    break;
                case NAME_MANUAL_CONTROL:
                    ret = Param_cod.COD_MANUAL_CONTROL;
                    break;
                case NAME_GROUP_START:
                    ret = Param_cod.COD_GROUP_START;
                    break;
                case NAME_GROUP_FINAL:
                    ret = Param_cod.COD_GROUP_FINAL;
                    break;
                case NAME_ZONE_START:
                    ret = Param_cod.COD_ZONE_START;
                    break;
                case NAME_ZONE_FINAL:
                    ret = Param_cod.COD_ZONE_FINAL;
                    break;
                case NAME_TYPE_SH:
                    ret = Param_cod.COD_TYPE_SH;
                    break;
                case NAME_SCHEME:
                    ret = Param_cod.COD_SCHEME;
                    break;
                case NAME_DOUBLE_VIOLATION:
                    ret = Param_cod.COD_DOUBLE_VIOLATION;
                    break;
                case NAME_AUTO_RESET:
                    ret = Param_cod.COD_AUTO_RESET;
                    break;
                case NAME_NO_OFF:
                    ret = Param_cod.COD_NO_OFF;
                    break;
                case NAME_ZONE:
                    ret = Param_cod.COD_ZONE;
                    break;
                case NAME_TEXT:
                    ret = Param_cod.COD_TEXT;
                    break;
                case NAME_TYPE_Z:
                    ret = Param_cod.COD_TYPE_Z;
                    break;
                case NAME_JOINT:
                    ret = Param_cod.COD_JOINT;
                    break;
                case NAME_COMMON:
                    ret = Param_cod.COD_COMMON;
                    break;
                case NAME_PAR_TYPE:
                    ret = Param_cod.COD_PAR_TYPE;
                    break;
                case NAME_PAR_BASE:
                    ret = Param_cod.COD_PAR_BASE;
                    break;
                case NAME_PAR_BTP:
                    ret = Param_cod.COD_PAR_BTP;
                    break;
                case NAME_EXIST:
                    ret = Param_cod.COD_EXIST;
                    break;
                case NAME_GROUP_ALL:
                    ret = Param_cod.COD_GROUP_ALL;
                    break;
                case NAME_SH_ALL:
                    ret = Param_cod.COD_SH_ALL;
                    break;
                case NAME_DESCRIPTION:
                    ret = Param_cod.COD_DESCRIPTION;
                    break;
                case NAME_SOUND_OFF:
                    ret = Param_cod.COD_SOUND_OFF;
                    break;
            }

            return ret;
        }
        #endregion
    }
}
