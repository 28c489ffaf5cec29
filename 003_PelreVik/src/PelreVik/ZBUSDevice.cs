/*
 * Maps a ZBUS device type, plus a firmware number for some types, to a configuration form class,
 * builds that form and later forwards change calls to it. CreateDevice constructs the form, gives
 * it the device address, hands back its DeviceData dataset through an out parameter and attaches
 * it to the MDI parent through SetMdiParent. SetChange repeats the same type and firmware-number
 * dispatch to cast an existing form back to its class and call its SetChanges, so the two switches
 * must stay in step. Exceptions inside either method's dispatch are caught and logged through
 * PelreVikMain instead of reaching the caller.
 */
using System;
using System.Windows.Forms;
using ZBUS;

namespace PelreVik
{
    /// <summary>
    /// Contains only static members and no fields, so its methods share no state between calls.
    /// </summary>
    public sealed class ZBUSDevice
    {
        /// <summary>
        /// Создание устройств ZBUS
        /// </summary>
        /// <param name="isRoot"> Root-устройство</param>
        /// <param name="devtype">Тип устройства</param>
        /// <param name="parent">Родительское окно, парент</param>
        /// <param name="adr">Адрес устройства</param>
        /// <param name="NumPR">Номерь эткущей прошивки устройства</param>
        /// <returns>Форму с созданным устройством.</returns>
        public static Form CreateDevice(bool isRoot, DEVICES devtype,Form parent, ulong adr, uint NumPR)
        {
            // Overload for callers that need only the form: it calls the full overload and
            // discards the dataset it returns.
            CfgDataSet datset = null;
            Form frm = CreateDevice(isRoot, devtype, parent, adr, NumPR, out datset);
            datset = null;
            return frm;
        }

        /// <summary>
        /// Returns null for unsupported types. On an exception the result is whatever frm held when
        /// it was thrown, so a caller can get null, or a constructed form whose datSetFRM was never
        /// filled.
        /// </summary>
        public static Form CreateDevice(bool isRoot, DEVICES devtype, Form parent, ulong adr, uint NumPR, out CfgDataSet datSetFRM)
        {

            Form frm = null;
            // Every call is logged with its address and type before any form is built.
            PelreVikMain.AddUserLogEntry(String.Format(" CreateDevice adr {0} {1}", adr, devtype));
            // Assigned before the try so the out parameter has a value on every path, including
            // the unsupported-type return and the catch.
            datSetFRM = null;
            try
            {
                // Each case builds the form class for its type, usually assigns the address again
                // after construction, and reads DeviceData from it; isRoot only matters for the
                // adapter, PH panel and ZEUS_PANEL cases, while the other cases pass fixed flags.
                switch (devtype)
                {
                    case DEVICES.MODBUS_ADAPTER_RO:
                    case DEVICES.MODBUS_ADAPTER_RW:
                        // Конфигурации дискретных адаптеров доступа к сети GS
                    case DEVICES.MODBUS_ADAPTERMB_RW:
                        // Конфигурации адаптеров Дискрет-50
                        if (isRoot)
                        {
                            // Root and non-root adapters differ only in the last constructor flag;
                            // AdapterAddress is set to adr either way.
                            frm = new ModBusAdapterForm(adr, devtype, true);
                        }
                        else
                            frm = new ModBusAdapterForm(adr, devtype, false);
                        ((ModBusAdapterForm)frm).AdapterAddress = adr;
                        datSetFRM = ((ModBusAdapterForm)frm).DeviceData;
                        break;

                    // Устройства управления верхнего уровня
                    case DEVICES.PH_PANEL:
                    case DEVICES.PH_C_PANEL:
                    case DEVICES.PH_E_PANEL:
                    case DEVICES.PHE_PANEL:
                    case DEVICES.PHE_C_PANEL:
                    case DEVICES.PHE_E_PANEL:
                        if (isRoot)
                        {
                            frm = new PHNetForm(adr, true);
                        }
                        else
                            frm = new PHNetForm(adr, false);
                        ((PHNetForm)frm).DeviceAddress = adr;
                        datSetFRM = ((PHNetForm)frm).DeviceData;
                        break;
                    case DEVICES.HOCHIKI_LC:
                        //Hochiki 
                        frm = new HOCHIKILCForm(adr, true, false);
                        ((HOCHIKILCForm)frm).DeviceAddress = adr;
                        datSetFRM = ((HOCHIKILCForm)frm).DeviceData;
                        break;
                    // Устройства управления (плата выходов напряжения) PROTON-1
                    case DEVICES.PH_OUTPUT_VOLTAGE:
                        // The firmware number picks the form version: 1 uses the Ver1_0 form, and
                        // every other value, including 2, 4 and 0, uses Ver2_0 and stores the
                        // number in ModifiVer. For example NumPR 4 gives a Ver2_0 form with
                        // ModifiVer 4.
                        switch(NumPR)
                        {
                            case 1:  //PRM-1
                                frm = new PelreVik.Ver1_0.AMOutputForm(adr, true, devtype);
                                ((PelreVik.Ver1_0.AMOutputForm)frm).DeviceAddress = adr;
                                datSetFRM = ((PelreVik.Ver1_0.AMOutputForm)frm).DeviceData;
                                break;
                            case 2: // PRM-2
                            case 4: // PRM-4
                            default:
                                frm = new PelreVik.Ver2_0.AMOutputForm(adr, true, devtype, true);
                                ((PelreVik.Ver2_0.AMOutputForm)frm).DeviceAddress = adr;
                                ((PelreVik.Ver2_0.AMOutputForm)frm).ModifiVer = NumPR;
                                datSetFRM = ((PelreVik.Ver2_0.AMOutputForm)frm).DeviceData;
                                break;
                        }
                        break;
                    // Устройства управления (плата выходов реле) PROTON-1
                    case DEVICES.PH_OUTPUT_RELAY:
                        // Same split as the voltage board: NumPR 1 goes to Ver1_0, anything else
                        // to Ver2_0 with ModifiVer set to the number.
                        switch (NumPR)
                        {
                            case 1:
                                frm = new PelreVik.Ver1_0.AMOutputForm(adr, true, devtype);
                                ((PelreVik.Ver1_0.AMOutputForm)frm).DeviceAddress = adr;
                                datSetFRM = ((PelreVik.Ver1_0.AMOutputForm)frm).DeviceData;
                                break;
                            case 2:
                            case 4:
                            default:
                                frm = new PelreVik.Ver2_0.AMOutputForm(adr, true, devtype, true);
                                ((PelreVik.Ver2_0.AMOutputForm)frm).DeviceAddress = adr;
                                ((PelreVik.Ver2_0.AMOutputForm)frm).ModifiVer = NumPR;
                                datSetFRM = ((PelreVik.Ver2_0.AMOutputForm)frm).DeviceData;
                                break;
                        }
                        break;
                    // Устройства управления Bсовместимые с  PROTON-1
                    case DEVICES.PH_INPUT:
                        // NumPR 1 selects Ver1_0 and any other value selects Ver2_0; unlike the
                        // output boards, no version number is stored on the form.
                        switch (NumPR)
                        {
                            case 1:// PRM-1
                                frm = new PelreVik.Ver1_0.AMInputForm(adr, true, false);
                                ((PelreVik.Ver1_0.AMInputForm)frm).DeviceAddress = adr;
                                datSetFRM = ((PelreVik.Ver1_0.AMInputForm)frm).DeviceData;
                                break;
                            case 2:// PRM-2
                            default:
                                frm = new PelreVik.Ver2_0.AMInputForm(adr, true, false);
                                ((PelreVik.Ver2_0.AMInputForm)frm).DeviceAddress = adr;
                                datSetFRM = ((PelreVik.Ver2_0.AMInputForm)frm).DeviceData;
                                break;
                        }
                        break;
                    // Устройства управления Удалённого оператора
                    case DEVICES.REMOTE_TABLE:
                        // This form gets the address only through its constructor; DeviceAddress
                        // is not assigned afterwards.
                        frm = new RemoteTableFormN(adr, true);
                        datSetFRM = ((RemoteTableFormN)frm).DeviceData;
                        break;
                    // Тушение
                    case DEVICES.FEM_WATER:
                    case DEVICES.FEM_GAS:
                    case DEVICES.FEM_FOAM:
                        // Firmware 23 uses the PRM23 form; every other number, whether 24, 25 or
                        // an unlisted one, uses PRM24 and records it in NumPr, so NumPR 25 yields
                        // a PRM24 form with NumPr 25.
                        switch (NumPR)
                        {
                            case 23:
                                frm = new PelreVik.PRM23.FEMForm(adr, true, false, devtype);
                                ((PelreVik.PRM23.FEMForm)frm).DeviceAddress = adr;
                                datSetFRM = ((PelreVik.PRM23.FEMForm)frm).DeviceData;
                                break;
                            case 24:
                            case 25:
                            default:
                                frm= new PelreVik.PRM24.FEMForm(adr, true, false, devtype);
                                ((PelreVik.PRM24.FEMForm)frm).DeviceAddress = adr;
                                ((PelreVik.PRM24.FEMForm)frm).NumPr = NumPR;
                                datSetFRM = ((PelreVik.PRM24.FEMForm)frm).DeviceData;
                                break;
                        }
                        break;
                    // Устройства управления двухшахтного склада ДК - 85
                    case DEVICES.FEM_STORY:
                        frm = new FEMStoryForm(adr, true, false);
                        ((FEMStoryForm)frm).DeviceAddress = adr;
                        datSetFRM = ((FEMStoryForm)frm).DeviceData;
                        break;
                    // Блок управления насоснами (БУНС)
                    case DEVICES.PUMP_STATION_3: 
                    case DEVICES.PUMP_STATION_6:                                    
                        frm = new BUNSForm(adr, true, false);
                        ((BUNSForm)frm).DeviceAddress = adr;
                        datSetFRM = ((BUNSForm)frm).DeviceData;
                        break;
                    case DEVICES.PH_ROUTER:
                    case DEVICES.PH_E_ROUTER:
                        // Both router types share one form class, so the type is stored in
                        // DeviceType to tell them apart.
                        frm = new FireRouterForm(adr, true);
                        ((FireRouterForm)frm).DeviceAddress = adr;
                        ((FireRouterForm)frm).DeviceType = devtype;
                        datSetFRM = ((FireRouterForm)frm).DeviceData;
                        break;
                    case DEVICES.ZEUS_PANEL:
                        if (isRoot)
                        {
                            // A root central block is constructed with address 0, but
                            // DeviceAddress is then set to adr just as in the non-root case.
                            frm = new CentralBlockForm(0, true);
                        }
                        else
                            frm = new CentralBlockForm(adr, false);
                        ((CentralBlockForm)frm).DeviceAddress = adr;
                        datSetFRM = ((CentralBlockForm)frm).DeviceData;
                        break;
                    case DEVICES.ZEUS_LC:
                        // Firmware 19 selects the PR19 form; any other number falls back to PR20.
                        switch (NumPR)
                        {
                            case 19: //  "176.1.300.2020_19-С3000"  
                                frm = new PelreVik.PR19.ZeusKloForm(adr, true);
                                ((PelreVik.PR19.ZeusKloForm)frm).DeviceAddress = adr;
                                datSetFRM = ((PelreVik.PR19.ZeusKloForm)frm).DeviceData;
                                break;
                            default: //  "176.1.300.2020_20-С3000", - 
                                frm = new PelreVik.PR20.ZeusKloForm(adr, true);
                                ((PelreVik.PR20.ZeusKloForm)frm).DeviceAddress = adr;
                                datSetFRM = ((PelreVik.PR20.ZeusKloForm)frm).DeviceData;
                                break;
                        }
                        break;
                    case DEVICES.ZEUS_LOCAL_PANEL:
                        frm = new ZeusALPUForm(adr, true);
                        ((ZeusALPUForm)frm).DeviceAddress = adr;
                        datSetFRM = ((ZeusALPUForm)frm).DeviceData;
                        break;
                    case DEVICES.ZEUS_RELAY_BOARD_4:
                    case DEVICES.ZEUS_RELAY_BOARD_8:
                        frm = new ZeusARBForm(adr, true);
                        ((ZeusARBForm)frm).DeviceAddress = adr;
                        datSetFRM = ((ZeusARBForm)frm).DeviceData;
                        break;
                    case DEVICES.ZEUS_AOB:
                        frm = new ZeusAOBForm(adr, true);
                        ((ZeusAOBForm)frm).DeviceAddress = adr;
                        datSetFRM = ((ZeusAOBForm)frm).DeviceData;
                        break;
                    default:
                        // Unsupported types show a message and return null before SetMdiParent
                        // runs, leaving datSetFRM null.
                        MessageBox.Show("Устройство \"" + ZBUS.ZBUSBase.GetTypeStringByCode(devtype) + "\" не поддерживается");
                        return null;
                }
                // Runs only for supported types; its own failures are logged inside it and do not
                // reach the catch below.
                SetMdiParent(parent, adr, frm);
            }
            catch (Exception exp)
            {
                // Exceptions from any form constructor or property assignment end here; they are
                // logged and not rethrown.
                PelreVikMain.AddException(exp);
            }
            return frm;
        }

        /// <summary>
        /// Makes frm an MDI child of parent and routes its FormClosing to the main window's
        /// handler. The handler needs parent to be a MainForm; if that cast fails, a MdiParent
        /// already assigned on the line before stays in place without the closing handler, and only
        /// a log entry records it.
        /// </summary>
        public static void SetMdiParent(Form parent, ulong adr, Form frm)
        {
            try
            {
                frm.MdiParent = parent;
                frm.FormClosing += new FormClosingEventHandler(((MainForm)parent).MainForm_ChildFormClosing);
            }
            catch (Exception)
            {
                PelreVikMain.AddUserLogEntry(String.Format("Устройство не будет иметь родительского окна adr {0}", adr));
            }
        }

        /// <summary>
        /// Forwards to SetChanges on a form made by CreateDevice. devtype and NumPR must be the
        /// values used to create it, because each cast repeats CreateDevice's class choice; a
        /// mismatched form class raises an InvalidCastException that is caught and logged below.
        /// </summary>
        public static void SetChange(Form frm, DEVICES devtype, uint NumPR)
        {
            try
            {
                switch (devtype)
                {
                    case DEVICES.MODBUS_ADAPTER_RW:
                    case DEVICES.MODBUS_ADAPTER_RO:
                    case DEVICES.MODBUS_ADAPTERMB_RW:
                        ((ModBusAdapterForm)frm).SetChanges();
                        break;
                    // Устройства управления верхнего уровня
                    case DEVICES.PH_PANEL:
                    case DEVICES.PH_C_PANEL:
                    case DEVICES.PH_E_PANEL:
                    case DEVICES.PHE_PANEL:
                    case DEVICES.PHE_C_PANEL:
                    case DEVICES.PHE_E_PANEL:
                        if (frm == null)
                        {
                            frm = new PHNetForm(0, true);
                        }
                        else
                        ((PHNetForm)frm).SetChanges();
                        break;
                    case DEVICES.HOCHIKI_LC:
                        ((HOCHIKILCForm)frm).SetChanges();
                        break;
                    case DEVICES.PH_OUTPUT_VOLTAGE:
                    case DEVICES.PH_OUTPUT_RELAY:
                        // NumPR 1 maps to Ver1_0 and every other value to Ver2_0, the same choice
                        // CreateDevice makes for both output boards.
                        switch (NumPR)
                        {
                            case 1: // PRM-1
                                ((PelreVik.Ver1_0.AMOutputForm)frm).SetChanges();
                                break;
                            case 2: //PRM-2
                            case 4:  // PRM-4
                                ((PelreVik.Ver2_0.AMOutputForm)frm).SetChanges();
                                break;
                            default: // PRM-0
                                ((PelreVik.Ver2_0.AMOutputForm)frm).SetChanges();
                                break;
                        }
                        break;
                    case DEVICES.PH_INPUT:
                        // As in CreateDevice, NumPR 1 casts to the Ver1_0 input form and every
                        // other value to Ver2_0.
                        switch (NumPR)
                        {
                            case 1: // PRM-1
                                ((PelreVik.Ver1_0.AMInputForm)frm).SetChanges();
                                break;
                            case 2: // PRM-2
                                ((PelreVik.Ver2_0.AMInputForm)frm).SetChanges();
                                break;                                
                            default: //PRM-0
                                ((PelreVik.Ver2_0.AMInputForm)frm).SetChanges();
                                break;
                        }
                        break;
                    case DEVICES.REMOTE_TABLE:
                        ((RemoteTableFormN)frm).SetChanges();
                        break;
                    case DEVICES.FEM_WATER:
                    case DEVICES.FEM_GAS:
                    case DEVICES.FEM_FOAM:
                        // 23 casts to PRM23 and all other numbers to PRM24, matching the forms
                        // CreateDevice builds.
                        switch (NumPR)
                        {
                            case 23:
                                ((PelreVik.PRM23.FEMForm)frm).SetChanges();
                                break;
                            case 24:
                            case 25:
                            default:
                                ((PelreVik.PRM24.FEMForm)frm).SetChanges();
                                break;
                        }
                         break;
                    case DEVICES.FEM_STORY:
                         ((FEMStoryForm)frm).SetChanges();
                         break;
                    case DEVICES.PUMP_STATION_3:
                    case DEVICES.PUMP_STATION_6:
                         ((BUNSForm)frm).SetChanges();
                         break;
                    case DEVICES.PH_ROUTER:
                    case DEVICES.PH_E_ROUTER:
                         ((FireRouterForm)frm).SetChanges();
                         break;
                    case DEVICES.ZEUS_PANEL:
                        if (frm == null)
                        {
                            frm = new CentralBlockForm(0, true);
                        }
                        else
                            ((CentralBlockForm)frm).SetChanges();
                        break;
                    case DEVICES.ZEUS_LC:
                        // 19 casts to PR19 and all other numbers to PR20, as in CreateDevice.
                        switch (NumPR)
                        {
                            case 19: //  "176.1.300.2020_19-С3000"  
                                ((PelreVik.PR19.ZeusKloForm)frm).SetChanges();
                            break;
                            default: //  "176.1.300.2020_20-С3000", - Прошивка с 20
                                ((PelreVik.PR20.ZeusKloForm)frm).SetChanges();
                            break;
                        }
                        break;
                    // These ZEUS types are supported but have no change step here; listing them
                    // keeps them out of the unsupported-device message below.
                    case DEVICES.ZEUS_AOB:
                        break;
                    case DEVICES.ZEUS_RELAY_BOARD_8:
                    case DEVICES.ZEUS_LOCAL_PANEL:
                    case DEVICES.ZEUS_RELAY_BOARD_4:
                        break;
                    default:
                        // The case list matches the types CreateDevice builds, so only types it
                        // rejects reach this message.
                        MessageBox.Show(String.Format("Устройство \" {0} \" не поддерживается", ZBUSBase.GetTypeStringByCode(devtype)));
                        break;
                }
            }
            catch (Exception exp)
            {
                // The method returns normally after logging, so the caller gets no exception when
                // SetChanges fails.
                PelreVikMain.AddException(exp);
            }
        }
    }
}
