/*
 * Builds the configuration tables for the devices in the device tree by filling CfgDataSet
 * instances. MergeWRdata drives the process. It takes the devices from the tree, lets
 * SaveZoneFInStruct load the zones, and then visits the devices in three passes. For each device
 * it chooses, from the device state and the user's answers in message boxes, between two sources.
 * It either rebuilds the rows from what was read from the device (FormTableDown) or copies them
 * from the source data set (CopyOneDeviceData). The main board, adapters and control boards are
 * only recorded during the passes and are completed afterwards, in that order. Both helpers choose
 * a type-specific BaseDevice method from the device type.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Windows.Forms;
using System.Xml.Serialization;

using Fenralin.Logging;

using ZBUS;

namespace PelreVik
{
    public partial class ReadWriteForm : BaseForm
    {
        /// <summary>
        /// Rebuilds the rows of one device in srvdata from the data read from it. It first collects
        /// every FEM_STORY device in the tree, because a floor device is only saved as half of an
        /// address pair. It then removes the device's old row, lets the type-specific builder write
        /// new rows, and finally stores the product description read from the device.
        /// </summary>
        public void FormTableDown(BaseDevice dev, CfgDataSet srvdata , bool fromSizeConf)
        {
            try
            {
                //поиск элементов ФАП 
                
                SortedList<ulong, BaseDevice> sortStory = new SortedList<ulong, BaseDevice>();

                BaseDevice elem = null;
                StringBuilder sbuStory = new StringBuilder("Устройства, этажные приборы");
                // Only the root nodes and three levels below them are walked; FEM_STORY devices
                // nested deeper are not collected. Nodes whose Tag is null or whose state is
                // NOT_EXIST are skipped, together with their own check, but their children are
                // still visited.
                foreach (TreeNode tn in SelectNodeTree.Nodes)
                {
                    elem = (BaseDevice)tn.Tag;
                    if ((elem != null) && (elem.StatProg != StateProg.NOT_EXIST))
                    {
                        if (elem.DevType == DEVICES.FEM_STORY)
                        { 
                          // SortedList.Add throws on a duplicate key. The catch at the end then
                          // logs the exception, and nothing more is done for this device.
                          sortStory.Add(elem.FullAdress,elem);
                          sbuStory.AppendFormat(", [ {0:x} {1} ]",elem.FullAdress, elem.DevType);
                        }


                        foreach (TreeNode tnl in tn.Nodes)
                        {
                            elem = (BaseDevice)tnl.Tag;
                            if ((elem != null) && (elem.StatProg != StateProg.NOT_EXIST))
                            {
                                //если у устройства ID этаж. прибора то запомнить
                                if (elem.DevType == DEVICES.FEM_STORY)
                                {
                                   sortStory.Add(elem.FullAdress, elem);
                                   sbuStory.AppendFormat(", [ {0:x} {1} ]", elem.FullAdress, elem.DevType);                                
                                }
                                foreach (TreeNode tnll in tnl.Nodes)
                                {
                                    elem = (BaseDevice)tnll.Tag;
                                    if ((elem != null) && (elem.StatProg != StateProg.NOT_EXIST))
                                    {
                                     //если у устройства ID этаж. прибора то запомнить   
                                        if (elem.DevType == DEVICES.FEM_STORY)
                                        {
                                            sortStory.Add(elem.FullAdress, elem);
                                            sbuStory.AppendFormat(", [ {0:x} {1} ]", elem.FullAdress, elem.DevType);
                                        }                               
                                        foreach (TreeNode tnlll in tnll.Nodes)
                                        {
                                            elem = (BaseDevice)tnlll.Tag;
                                            if ((elem != null) && (elem.StatProg != StateProg.NOT_EXIST))
                                            {
                                             //если у устройства ID этаж. прибора то запомнить   
                                                if (elem.DevType == DEVICES.FEM_STORY)
                                                {
                                                    sortStory.Add(elem.FullAdress, elem);
                                                    sbuStory.AppendFormat(", [ {0:x} {1} ]", elem.FullAdress, elem.DevType);
                                                }                               

                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // The log entry is written only when at least one floor device was found.
                if (sortStory.Count > 0) PelreVikMain.AddUserLogEntry(sbuStory.ToString());


                // проверка, надо ли добавить устройсто в БД+++++++++++++++++
                bool framed = false; // это фрэйм? или устройство
                // Adapter types keep their row in modbus_adapter and all other types keep it in
                // devices. The old row is removed so that the builder below starts from an empty
                // slot at this address. AcceptChanges commits every pending change in the whole
                // data set, not only this removal.
                if (!GetString.isAdapterType(dev.DevType)) // если это адаптер , то его может не быть в БД
                {
                    CfgDataSet.devicesRow row = srvdata.devices.FindByaddress(dev.FullAdress);
                    if (row != null)
                    {
                        srvdata.devices.RemovedevicesRow(row);
                        srvdata.AcceptChanges();
                    }
                }
                else
                {                                 
                    CfgDataSet.modbus_adapterRow rowAdapter = srvdata.modbus_adapter.FindByaddress(dev.FullAdress);
                    if (rowAdapter != null)
                    {
                        srvdata.modbus_adapter.Removemodbus_adapterRow(rowAdapter);
                        srvdata.AcceptChanges();
                    }

                }
               //--конец проверки необходимости добавить устройсто в БД++++++++++++++++++++++                   

                    if (GetString.isAdapterType(dev.DevType))
                    {
                        dev.FormTableDown_Adp(srvdata, fromSizeConf);
                        framed = true;
                    }

                    else if (GetString.isPoType(dev.DevType))
                    {
                        dev.FormTableDown_Plat(srvdata, (byte)AdapterAddress, fromSizeConf);
                        framed = true;
                    }
                    else if (GetString.isCuType(dev.DevType))
                    {
                        dev.FormTableDown_Cu(srvdata, (byte)AdapterAddress, fromSizeConf);                        
                        framed = true;
                    }
                    else
                        switch (dev.DevType)
                        {
                            case DEVICES.FEM_GAS:
                            case DEVICES.FEM_WATER:
                            case DEVICES.FEM_FOAM:
                                dev.FormTableDown_Mapt(srvdata, (byte)AdapterAddress, fromSizeConf);
                                break;
                            // A floor device needs a neighbour at address ±1. defNom tells the
                            // builder which half of the pair this device is: 0 for the lower half
                            // and 1 for the upper half.
                            case DEVICES.FEM_STORY:
                                byte defNom = 0;
                                // With no neighbour on either side, only a log entry is written,
                                // and FormTableDown_MaptE is not called for this device.
                                if ((!sortStory.ContainsKey(dev.FullAdress - 1)) && (!sortStory.ContainsKey(dev.FullAdress + 1)))
                                {
                                    PelreVikMain.AddUserLogEntry(string.Format("Невозможно сохранить этажный прибор {0} из за отсутствия 2 половины ", this.Fulladress));
                                    break; // нет пары- выход
                                }
                                // With neighbours on both sides, the half is taken from the
                                // device's position in the sorted list. Example: collected
                                // addresses 0x10, 0x11, 0x12 and 0x13 with dev at 0x11 gives
                                // position 1, so defNom is 1. With dev at 0x12, position 2 gives
                                // defNom 0.
                                if ((sortStory.ContainsKey(dev.FullAdress - 1)) && (sortStory.ContainsKey(dev.FullAdress + 1)))
                                {
                                    ulong[] adrs = null;
                                    uint iCount = (uint)sortStory.Count;
                                    adrs = new ulong[iCount];                                 
                                    sortStory.Keys.CopyTo(adrs, 0);
                                    for (int ii = 0; ii < adrs.Length; ii++)
                                    {
                                        // defNom is updated before the comparison, so when the
                                        // loop breaks it holds the parity of the position where
                                        // the address matched.
                                        defNom = (byte) (ii % 2);
                                        if (adrs[ii] == dev.FullAdress)
                                            break;
                                    }
                                }
                                else
                                {
                                    // With a neighbour on one side only, the neighbour's side
                                    // decides the half. Example: dev 0x10 with 0x11 present gives
                                    // 0, and dev 0x13 with 0x12 present gives 1.
                                    if (sortStory.ContainsKey(dev.FullAdress - 1))
                                        defNom = 1;
                                    if (sortStory.ContainsKey(dev.FullAdress + 1))
                                        defNom = 0;
                                }                                
                                dev.FormTableDown_MaptE(srvdata, (byte)AdapterAddress, fromSizeConf,defNom);
                                break;
                            case DEVICES.HOCHIKI_LC:
                                dev.FormTableDown_HOCHIKI_LC(srvdata, (byte)AdapterAddress, fromSizeConf);
                                break;
                            case DEVICES.UNITEST_LC:
                                dev.FormTableDown_UNITEST_LC(srvdata, (byte)AdapterAddress, fromSizeConf);
                                break;
                            case DEVICES.PH_INPUT:
                                dev.FormTableDown_AMI(srvdata, (byte)AdapterAddress, fromSizeConf);
                                break;
                            case DEVICES.PH_OUTPUT_RELAY:
                            case DEVICES.PH_OUTPUT_VOLTAGE:
                                dev.FormTableDown_AMO(srvdata, (byte)AdapterAddress, fromSizeConf);
                                break;
                            case DEVICES.PUMP_STATION_3:
                            case DEVICES.PUMP_STATION_6:
                                dev.FormTableDown_PUMP_STATION(srvdata, (byte)AdapterAddress, fromSizeConf);
                                break;
                            case DEVICES.REMOTE_TABLE:
                                dev.FormTableDown_REMOTE_TABLE(srvdata, (byte)AdapterAddress, fromSizeConf);
                                break;
                        }



                    // обновим описание Изделия в БД
                    byte[] bytes = null;

                    // Configuration register 259 holds the product description.
                    uint baseInt = 259; // регистр с описанием

                    // The devices row is expected to exist at this address after the builder has
                    // run; if FindByaddress returns null, the exception on the next line ends in
                    // the catch below.
                    bytes = dev.GetOneReadConfSize(baseInt);
                    CfgDataSet.devicesRow row1 = srvdata.devices.FindByaddress(dev.FullAdress);                   
                       // Text is taken from the first 20 bytes of the register block.
                       row1.Description = ZBUS.StaticFunction.SetTextString(bytes, 0, 20); 
                    row1.AcceptChanges();
                
            }
            catch (Exception ex)
            {
                // Every failure is only logged here and is not rethrown. srvdata may therefore be
                // left with the old row removed but no new rows written, and the caller goes on
                // with the next device.
                PelreVikMain.AddException(ex);
            }
        }

        /// <summary>
        /// Copies the stored rows of one device from source to target without any data read from
        /// the device. It uses the same type dispatch as FormTableDown, and it logs a warning
        /// instead of copying when source has no row for the device.
        /// </summary>
        public void CopyOneDeviceData(BaseDevice dev, CfgDataSet source, CfgDataSet target)
        {

            CfgDataSet.devicesRow row = null;
            CfgDataSet.modbus_adapterRow rowa = null;
            // An adapter may be stored either in modbus_adapter or in devices. Both tables are
            // checked, and either match copies through CopyOneDeviceData_Adp.
            bool adapter = GetString.isAdapterType(dev.DevType);
            if (adapter)
            {
                rowa = source.modbus_adapter.FindByaddress(dev.FullAdress);
                if (rowa != null)
                {
                    dev.CopyOneDeviceData_Adp(source, target);            
                    return;
                }
                row = source.devices.FindByaddress(dev.FullAdress);
                if (row != null)
                {
                    dev.CopyOneDeviceData_Adp(source, target);            
                    return;
                }
                // Neither table holds the adapter, so only the warning is logged.
                PelreVikMain.AddUserLogEntry(string.Format("{0} CopyOneDeviceData->Неожиданная ошибка . Устройство {1:x} {2} отсутствует в файле", "_DRV_WARNING_ ", dev.FullAdress, dev.DevType));
                return;
           }
            row = source.devices.FindByaddress(dev.FullAdress);
            if (row != null)
            {
                // Platform and control unit types are tested before the switch, in the same order
                // as in FormTableDown.
                if (GetString.isPoType(dev.DevType))
                {
                    dev.CopyOneDeviceData_Plat(source,  target);

                }
                else if (GetString.isCuType(dev.DevType))
                {
                    dev.CopyOneDeviceData_Cu(source, target);
                }
                else
                switch (dev.DevType)
                {
                    // For these panel, router and board types nothing is copied here. Types that
                    // match no case are skipped in the same way.
                    case DEVICES.PHE_C_PANEL:
                    case DEVICES.PHE_E_PANEL:
                    case DEVICES.ARIADNA_PANEL:
                    case DEVICES.PH_ROUTER:
                    case DEVICES.ZEUS_RELAY_BOARD_8:
                    case DEVICES.PH_E_ROUTER:
                    case DEVICES.ZEUS_LC:
                    case DEVICES.MODBUS_ADAPTER_RW:
                    case DEVICES.ZEUS_LOCAL_PANEL:
                    case DEVICES.PDP8_PANEL:
                    case DEVICES.FEM_AUTONOMOUS:
                        break;
                    case DEVICES.FEM_GAS:
                    case DEVICES.FEM_WATER:
                    case DEVICES.FEM_FOAM:
                        dev.CopyOneDeviceData_Mapt(source, target);
                        break;
                    // Floor devices are copied with the same method as the other FEM types; no
                    // pairing check is made on this path.
                    case DEVICES.FEM_STORY:
                        dev.CopyOneDeviceData_Mapt(source, target);
                        break;
                    case DEVICES.HOCHIKI_LC:
                        dev.CopyOneDeviceData_HOCHIKI_LC(source, target);
                        break;
                    case DEVICES.UNITEST_LC:
                        dev.CopyOneDeviceData_UNITEST_LC(source, target);
                        break;
                    case DEVICES.PH_INPUT:
                        dev.CopyOneDeviceData_AMI(source, target);
                        break;
                    case DEVICES.PH_OUTPUT_RELAY:
                    case DEVICES.PH_OUTPUT_VOLTAGE:
                        dev.CopyOneDeviceData_AMO(source, target);
                        break;
                    case DEVICES.PUMP_STATION_3:
                    case DEVICES.PUMP_STATION_6:
                        dev.CopyOneDeviceData_PUMP_STATION(source, target);
                        break;
                    case DEVICES.REMOTE_TABLE:
                        dev.CopyOneDeviceData_REMOTE_TABLE(source, target);
                        break;

                }
             }
                                else
                {
                    // A non-adapter device that has no devices row in source is only logged.
                    PelreVikMain.AddUserLogEntry(string.Format("{0} CopyOneDeviceData->Неожиданная ошибка . Устройство {1:x} {2} отсутствует в файле", "_DRV_WARNING_ ", dev.FullAdress, dev.DevType));                
                }
        }


        /// <summary>
        /// Loads the zones of every zoned device in lstDev into target. For each device, the read
        /// state decides whether the zones come from the data read from the device, from the source
        /// data set, or from both. Every call is given the full address of the main board, and the
        /// steps for each device are logged.
        /// </summary>
        public void SaveZoneFInStruct(List<BaseDevice> lstDev, CfgDataSet source, CfgDataSet target)
        {

            StringBuilder sb = new StringBuilder(String.Format("SaveZoneFInStruct-> устройтсв {0} ", lstDev.Count));
            // The zone count of source is only used for the log text; the sort order has no other
            // effect.
            if (lstDev.Count > 0)
            {
                DataRow[] rws = source.zones_f.Select("", "number Asc");
                if (rws != null) sb.AppendFormat(" Зон в исходной {0} ", rws.Length);

            }
            BaseDevice fElem = null;

             // When no main board node is known, a warning is logged and the board is searched for
             // in the tree. This method has no try block, so if fElem is still null, the first
             // zoned device raises an exception that reaches the caller.
             if (this.homeNodeOsnPHTree==null)
             {
                 PelreVikMain.AddUserLogEntry(String.Format("{0} SaveZoneFInStruct>Неожиданная ошибка .Основная плата отсутствует в файле", "_DRV_WARNING_ "));
                 fElem = FindOsnPHDeviceInTree(false, true);
             }
             else
             {
                 fElem = (BaseDevice)this.homeNodeOsnPHTree.Tag;
             }

             PelreVikMain.AddUserLogEntry(sb.ToString());

             for (int i = 0; i < lstDev.Count; i++)
             {
                 // Devices without zones are skipped entirely, and no log entry is written for
                 // them.
                 if (GetString.isHasZone(lstDev[i]))
                 {
                     // sb is cleared and reused, so each device gets its own log line.
                     sb.Remove(0, sb.Length);
                     sb.AppendFormat("Для {0:x} StatProg {1}", lstDev[i].FullAdress, lstDev[i].StatProg);

                         // Reading finished and matched, so the zones are taken from the data read
                         // from the device only.
                         if (GetString.isReady(lstDev[i].StatProg,true))
                         {//обработка зон здесь
                             lstDev[i].SaveZoneFInStructFromReadSize(sb, fElem.FullAdress, source,target);
                         }
                         else if (lstDev[i].StatProg == StateProg.READED_NOT_EQUAL)
                         {
                             lstDev[i].SaveZoneFInStructFromCfgDataSet(sb, fElem.FullAdress, source, target);
                             lstDev[i].SaveZoneFInStructFromReadSize(sb, fElem.FullAdress, source, target);
                         }
                         else if (GetString.isReady(lstDev[i].StatProg, false))
                         {
                             lstDev[i].SaveZoneFInStructFromCfgDataSet(sb, fElem.FullAdress, source, target);
                         }
                         else
                         {
                             lstDev[i].SaveZoneFInStructFromCfgDataSet(sb, fElem.FullAdress, source,target);        
                         }
                     PelreVikMain.AddUserLogEntry(sb.ToString());
                 }
             }
        }


        /// <summary>
        /// Merges the read configuration with srwdataW into a new CfgDataSet and returns it. The
        /// result is never null, and it may be only partly filled if an exception was caught. Each
        /// device is routed by its state, and the user is asked when the data read from a device
        /// and the file disagree.
        /// </summary>
        public CfgDataSet MergeWRdata(CfgDataSet srwdataW)
        {
            List<BaseDevice> lstDev = null;
            // Each VersijaPR recorded below is read back after the passes. VersijaPrefix serves as
            // an index into lstDev, and Versija chooses the source: 1 means rebuild from read data
            // and 2 means copy from srwdataW.
            List<VersijaPR> lstAdapt = new List<VersijaPR>();
            List<VersijaPR> lstCu = new List<VersijaPR>();
            VersijaPR vPlat=null;
            // All output goes into this new data set; srwdataW is only read from here, apart from
            // the rows that CreateNewDevice adds to srvdataW.
            CfgDataSet data = new CfgDataSet();
            try
            {
                // 1. сначала загрузка зон из исходного дата сета


                // выбор из дерева всех устройств
                StringBuilder sb = new StringBuilder("Устройства, зоны которых надо добавлять :");
                // The true argument and sb are passed on to AllDeviceInTree. The list order fixes
                // the indexes that the VersijaPR records refer to.
                lstDev = AllDeviceInTree(true,sb);

                // этот метод так и так, правильный или нет,
                 // загружает в data зоны из source
                // зоны из дерева добавлятся позже если для устройства return==true
                SaveZoneFInStruct(lstDev, srwdataW, data);
               
                    
                
                 CfgDataSet.devicesRow row = null;
                 CfgDataSet.modbus_adapterRow rowa = null;

                
                // Three passes over the same list. Pass 0 handles non-adapter devices that are not
                // Buns types, pass 1 handles non-adapter Buns types, and pass 2 handles adapters.
                // Each device is processed in exactly one pass.
                for (int invIstocnik=0 ; invIstocnik < 3; invIstocnik++)
                {
                    for (int i = 0; i < lstDev.Count; i++)
                    {
            
                        bool adapter =  GetString.isAdapterType(lstDev[i].DevType);

                        if (((adapter) && (invIstocnik==2))
                            || ((!adapter) && ((invIstocnik==0 && !GetString.isBunsType(lstDev[i].DevType))
                            || (invIstocnik == 1 && GetString.isBunsType(lstDev[i].DevType)))))
                        {

                            if (adapter)
                            {
                                
                                    // Adapters below address 256 are looked up in modbus_adapter,
                                    // and higher addresses in devices. Only one of row and rowa is
                                    // left set.
                                    if (lstDev[i].FullAdress < 256)
                                  {
                                       rowa = srvdataW.modbus_adapter.FindByaddress(lstDev[i].FullAdress);
                                       row = null;
                                 }
                                    else
                                    { row = srvdataW.devices.FindByaddress(lstDev[i].FullAdress); rowa = null; }
                                

                            }
                            else
                            {

                                // Lookups use srvdataW, while copies below read from the parameter
                                // srwdataW.
                                row = srvdataW.devices.FindByaddress(lstDev[i].FullAdress);
                                if (row == null)
                                {
                                    // A new device with no stored row gets one created in
                                    // srvdataW. The returned row then counts as present in the
                                    // checks below.
                                    if ((lstDev[i].StatProg == StateProg.NEW_DEVICE_NOT_READER)
                                        || (lstDev[i].StatProg == StateProg.NEW_DEVICE_READER_ERROR))
                                    {
                                             row= lstDev[i].CreateNewDevice(srvdataW, (byte)AdapterAddress, new VersijaPR(), row);
                                    }
                                }
                                
     
                            }
                            
                             // Trace entry with the pass number, the list index and the address of
                             // whichever row was found, or 0 when none was found.
                             Log.Add(String.Format(" проход j {0} устойство в списке i {1} a {2:x} d {3:x}", invIstocnik, i, (ulong)(rowa == null ? 0 : rowa.address), (ulong)(row == null ? 0 : row.address)));


                           


                            // This branch handles two cases. Either reading succeeded, or the
                            // values differed on a FEM device whose firmware version prefix is
                            // known; in both cases the data read from the device is preferred.
                            if (GetString.isReady(lstDev[i].StatProg, true) //если на чтение все получилось
                                || ((lstDev[i].StatProg == StateProg.READED_NOT_EQUAL) && (GetString.isMaptType(lstDev[i].DevType))
                                     && (lstDev[i].ver!=null) && (lstDev[i].ver.VersijaPrefix!=0))
                                     
                                     )
                            {
                                //то либо не вина дрова вина прошивки
                                // либо прочитано и сравнено не так как в дрове
                                if ((!GetString.isMaptType(lstDev[i].DevType)) ||
                                    (GetString.isMaptType(lstDev[i].DevType) && lstDev[i].ver!=null 
                                    && lstDev[i].ver.VersijaPrefix!=0))
                                {
                                    PelreVikMain.AddUserLogEntry(String.Format("по прочтенному для {0}", ZBUS.StaticFunction.getAddressText(lstDev[i].FullAdress)));
                                    // FormTableDown catches its own exceptions, so a failed device
                                    // does not stop the merge.
                                    FormTableDown(lstDev[i], data, false);
                                    if (adapter)
                                    {
                                        // These records mark the device for completion from read
                                        // data after the passes.
                                        VersijaPR v = new VersijaPR(i, 1); //сохранить прочитанное
                                        lstAdapt.Add(v);
                                    }
                                    if (GetString.isCuType(lstDev[i].DevType))
                                    {
                                        VersijaPR v = new VersijaPR(i, 1); //сохранить прочитанное
                                        lstCu.Add(v);
                                    }

                                    if (GetString.isPoType(lstDev[i].DevType))
                                    {

                                        vPlat = new VersijaPR(i, 1);
                                    }
                                    // continue skips the pass 0 bookkeeping below, so this device
                                    // is not recorded a second time.
                                    continue;
                                }
                                else
                                {
                                    // The version is unknown, so the user is only warned and the
                                    // file data is used. There is no continue here, so in pass 0
                                    // the bookkeeping below still runs.
                                    System.Windows.Forms.MessageBox.Show(String.Format("Для устройства {0:x} {1} не определена версия прошивки . Сохранять будем полученное из файла ", lstDev[i].FullAdress, lstDev[i].DevType), "Предупреждение", System.Windows.Forms.MessageBoxButtons.OK,System.Windows.Forms.MessageBoxIcon.Warning);
                                    PelreVikMain.AddUserLogEntry(string.Format(" будет сохранен из исходного файла для {0}", ZBUS.StaticFunction.getAddressText(lstDev[i].FullAdress)));                                    
                                     CopyOneDeviceData(lstDev[i], srwdataW, data);
                                }
                            }
                            else if ((adapter)&&((rowa!=null)||(row!=null)) || ((!adapter ) && (row!=null)) )
                            {
                                // Values differ: Yes keeps the data read from the device (versija
                                // 1), and No copies from the file (versija 2).
                                if (lstDev[i].StatProg == StateProg.READED_NOT_EQUAL)
                                {
                                    byte versija=1;
                                    if (System.Windows.Forms.MessageBox.Show(String.Format("Параметры конфигурации полученные от устройства {0:x} {1} не совпали с введенными в файле. Сохранять прочитанные от устройства ? (Нет- сохранить полученное из файла)", ZBUS.ZBUSBase.GetAddressString(lstDev[i].FullAdress), lstDev[i].DevType), "Предупреждение", System.Windows.Forms.MessageBoxButtons.YesNo,System.Windows.Forms.MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes)
                                    {
                                        PelreVikMain.AddUserLogEntry(string.Format("по прочтенному для {0}", ZBUS.StaticFunction.getAddressText(lstDev[i].FullAdress)));
                                        FormTableDown(lstDev[i], data, false);
                                    }
                                    else
                                    {
                                        PelreVikMain.AddUserLogEntry(string.Format(" сохранен из исходного файла для {0}", ZBUS.StaticFunction.getAddressText(lstDev[i].FullAdress)));
                                        CopyOneDeviceData(lstDev[i], srwdataW, data);
                                        versija = 2;
                                    }

                                    // The chosen source is recorded, so that the adapter, platform
                                    // or control board is completed the same way after the passes.
                                    if (adapter)
                                    {
                                        VersijaPR v = new VersijaPR(i,versija);
                                        lstAdapt.Add(v);
                                    }
                                    if (GetString.isPoType(lstDev[i].DevType))                                    
                                    {
                                        vPlat = new VersijaPR(i, versija);
                                    }

                                    if (GetString.isCuType(lstDev[i].DevType))
                                    {
                                        VersijaPR v = new VersijaPR(i, versija);
                                        lstCu.Add(v);
                                    }
                                    continue;
                                }
                                else
                                    if (GetString.isReady(lstDev[i].StatProg, false))//если чтение обрывалось ( в add)
                                    { //тогда и только тогда, когда в файле было что-то про это устройство- иначе сохрани новое устройство с теми параметрами, что есть!!!
                                        // For an adapter, only a modbus_adapter row counts here.
                                        // An adapter stored in devices goes to the else branch and
                                        // gets a new device created instead.
                                        if ((adapter && rowa != null) || (!adapter && row != null))
                                        {
                                            // Yes copies the file data and records versija 2. No
                                            // leaves the device out of data and records nothing.
                                            if (System.Windows.Forms.MessageBox.Show(String.Format("Чтение конфигурации  устройства {0:x} {1} было прервано . Сохранять полученное из файла или не включать  ? (Нет - не сохранять , оставить с ненастроенными параметрами)", lstDev[i].FullAdress, lstDev[i].DevType), "Предупреждение", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes)
                                            {//сохранить полученное из файла
                                                PelreVikMain.AddUserLogEntry(string.Format(" сохраненеи из исходного файла для {0}", ZBUS.StaticFunction.getAddressText(lstDev[i].FullAdress)));                                                
                                                CopyOneDeviceData(lstDev[i], srwdataW, data);
                                                CopyOneDeviceData(lstDev[i], srwdataW, data);
                                                if (adapter)
                                                {
                                                    VersijaPR v = new VersijaPR(i, 2); //прочитанное не сохранять 
                                                    lstAdapt.Add(v);
                                                }
                                                if (GetString.isPoType(lstDev[i].DevType))                                                 
                                                {
                                                    
                                                        vPlat = new VersijaPR(i, 2);
                                                    
                                                }
                                                if (GetString.isCuType(lstDev[i].DevType))
                                                   
                                                {
                                                    VersijaPR v = new VersijaPR(i, 2);
                                                    lstCu.Add(v);
                                                }
                                            }
                                        }
                                        else
                                        {
                                         // Nothing in the file to fall back on, so a new device is
                                         // created in data. Its version is the device's own ver
                                         // when set, and an empty VersijaPR otherwise.
                                         System.Windows.Forms.MessageBox.Show(String.Format("Чтение конфигурации  устройства {0:x} {1} было прервано . Сохранять   невозможно поскольку в файле информация об устройстве отсутствовала. Устройство останется с ненастроенными параметрами)", lstDev[i].FullAdress, lstDev[i].DevType), "Предупреждение", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                                         VersijaPR vv = new VersijaPR();
                                         if (lstDev[i].ver != null) vv = lstDev[i].ver;
                                         row = lstDev[i].CreateNewDevice(data, (byte)adapterAddress, vv, row);

                                        }
                                        // continue skips the pass 0 bookkeeping for interrupted
                                        // readings, whatever the user answered.
                                        continue;
                                    }
                                else 
                                    if 
                                        (lstDev[i].StatProg != StateProg.NOT_EXIST )
                                    {
                                        // Any remaining state, except NOT_EXIST, is copied from
                                        // the file. The one exception is a new device that was
                                        // never read but has a stored row; it gets a new device
                                        // created in data instead.
                                        if (((adapter && rowa != null) || (!adapter && row != null))
                                            && (lstDev[i].StatProg == StateProg.NEW_DEVICE_NOT_READER))
                                        {
                                                System.Windows.Forms.MessageBox.Show(String.Format("Чтение конфигурации  устройства {0:x} {1} было прервано . Сохранять   невозможно поскольку в файле информация об устройстве отсутствовала. Устройство останется с ненастроенными параметрами)", lstDev[i].FullAdress, lstDev[i].DevType), "Предупреждение", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                                                VersijaPR vv = new VersijaPR();
                                                if (lstDev[i].ver != null) vv = lstDev[i].ver;
                                                row = lstDev[i].CreateNewDevice(data, (byte)adapterAddress, vv, row);
                                        }
                                        else
                                        {
                                        PelreVikMain.AddUserLogEntry(string.Format(" сохранен из исходного файла для {0}", ZBUS.StaticFunction.getAddressText(lstDev[i].FullAdress)));
                                        CopyOneDeviceData(lstDev[i], srwdataW, data);
                                        }
                                    }
                            }

                           

                             // Pass 0 only, reached by devices that did not hit a continue above.
                             // adapter is false in this pass, so only the control board and
                             // platform records can be added here.
                             if (invIstocnik == 0)
                             {
                                 
                            
                            // A stored row or a fully successful reading is enough to mark the
                            // control board or platform for completion from the file (versija 2).
                            if (
                                ((adapter && rowa != null) || (!adapter && row!=null)) // просто есть в таблице с компьютера технолога !!!
                                || (GetString.isReady(lstDev[i].StatProg, true))
                                )
                            {
                                
                                if (adapter)
                                {
                                    VersijaPR v = new VersijaPR(i, 2);
                                    lstAdapt.Add(v);
                                }

                                 if (GetString.isCuType(lstDev[i].DevType))
                                    
                                {
                                    VersijaPR v = new VersijaPR(i, 2);
                                    lstCu.Add(v);
                                }

                                 if (GetString.isPoType(lstDev[i].DevType))                                     
                                    {
                                        vPlat = new VersijaPR(i, 2);
                                    }

                            }
                            else
                            {
                                // No stored row and no successful reading: the user is warned and
                                // nothing is recorded.
                                System.Windows.Forms.MessageBox.Show(String.Format("Чтение конфигурации  устройства {0:x} {1} не производилось . Сохранять   невозможно поскольку в файле информация об устройстве отсутствовала. Устройство останется с ненастроенными параметрами)", lstDev[i].FullAdress, lstDev[i].DevType), "Предупреждение", System.Windows.Forms.MessageBoxButtons.OK,System.Windows.Forms.MessageBoxIcon.Warning);
                            }
                        }
                        }
                    }
                }
                //сначала сохранить параметры платы а потом адаптеров так как надо для абонентов задать зону-адаптер- адрес- номер пина 

                if (this.homeNodeOsnPHTree!=null)
                {
                    // Only the last platform recorded during the passes is completed, and only
                    // when the main board is of type PH_E_PANEL or PHE_E_PANEL.
                    BaseDevice fElem = (BaseDevice)this.homeNodeOsnPHTree.Tag;              
                    if ((vPlat != null) && ((fElem.DevType == DEVICES.PH_E_PANEL)|| (fElem.DevType == DEVICES.PHE_E_PANEL)))
                    {
                        // The full device list is passed in so that the platform tables can refer
                        // to the other devices.
                        if (vPlat.Versija == 1)
                        {
                            lstDev[vPlat.VersijaPrefix].FormTableDownPlat(data, (byte)AdapterAddress, false, lstDev);
                       }
                        else                            
                        {
                            lstDev[vPlat.VersijaPrefix].CopyOneDeviceDataPlat(srwdataW, data);
                        }

                    }
                }
                //адаптеры 
                for (int i = 0; i < lstAdapt.Count; i++)
                {
                        // Adapters are completed after the platform, each from the source recorded
                        // for it during the passes.
                        if (lstAdapt[i].Versija == 1)
                        {                                                       
                          lstDev[lstAdapt[i].VersijaPrefix].FormTableDownAdp(data, false);
                          
                       }
                        else
                        {
                            lstDev[lstAdapt[i].VersijaPrefix].CopyOneDeviceDataAdp(srwdataW, data);
                        }
                }
                //платы СУ
                for (int i = 0; i < lstCu.Count; i++)
                {
                    // Control boards are completed last; they also receive the full device list.
                    if (lstCu[i].Versija == 1)
                    {
                                             
                        lstDev[lstCu[i].VersijaPrefix].FormTableDownCu(data, false, lstDev);
                    }
                    else
                    {
                        lstDev[lstCu[i].VersijaPrefix].CopyOneDeviceDataCu(srwdataW, data);
                    }
                }
                
            }
            catch (Exception ex)
            {
                // The exception is logged and not rethrown, so the partly filled data set is still
                // returned below.
                PelreVikMain.AddException(ex);

            }
            // Always a new CfgDataSet, returned even after a caught exception.
            return data;
        }
    }
}
