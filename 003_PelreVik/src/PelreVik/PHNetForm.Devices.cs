/*
 * Edits and removes the devices of one panel's configuration, held in the shared phdata data set.
 * UpdateDeviceData picks a modal editor by device type, and for some types by NumPR. It copies
 * phdata into the editor's own data set and, on OK, merges or copies the result back and marks the
 * document changed. For E-panel modifications with network settings it then reruns the IP and
 * broadcast checks that colour SlaveDevicePanel. Router editing is finished by
 * UpdateDeviceData_CU, DeleteDevice and DeleteCommutator remove rows and reset panel cells, and
 * UpdateCommutatorData edits one commutator row with the same dialog pattern.
 */
namespace PelreVik
{
    using OLCControls;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Data;
    using System.Drawing;
    using System.Windows.Forms;
    using ZBUS;

    public partial class PHNetForm : PHEForm
    {
        /// <summary>
        /// Opens the editor for the device at full address fadr and writes confirmed edits back
        /// into phdata. adr is the cell index on SlaveDevicePanel that receives the IP text and
        /// error colour, and item and action are used only for routers. Every path ends with
        /// UpdateZones, except a router whose panel row is missing, which returns early.
        /// </summary>
        private void UpdateDeviceData(DEVICES type, ulong fadr, int adr, uint NumPR, PelreVik.Classes.KchUDataItem item, DevicePanel.DeviceActions action)
        {
            // Becomes true only when the chosen dialog closes with OK. It gates the network
            // consistency checks after the switch, so cancelling an editor leaves the IP error
            // state as it was.
            bool can_do = false;
            // Holds the data set of whichever FEM form was built, so the shared merge and accept
            // code after the inner switch works for either version.
            CfgDataSet dev_data = null;

            // The selected modification, later passed to ZBUSBase.IsEPanel to decide whether the
            // IP checks run.
            PH_CB_TYPE versionPH = (PH_CB_TYPE)ModificationComboBox.SelectedValue;

            switch (type)
            {
                case DEVICES.MODBUS_ADAPTER_RW:
                case DEVICES.MODBUS_ADAPTERMB_RW:
                    // The form receives both fadr and the device type, so both adapter variants
                    // share one editor.
                    ModBusAdapterForm mbanf = new ModBusAdapterForm(fadr, type, false);

                    // IsEForm mirrors whether this form's own DeviceType is one of the two E
                    // panels; every case below repeats the same test for its editor.
                    if (DeviceType == DEVICES.PH_E_PANEL || DeviceType == DEVICES.PHE_E_PANEL)
                    {
                        mbanf.IsEForm = true;
                    }
                    else
                    {
                        mbanf.IsEForm = false;
                    }
                    mbanf.TargetFile = this.filename;
                    try
                    {
                        // Copies the whole current configuration into the editor's data set. A
                        // merge exception is logged through PelreVikMain.AddException, and the
                        // dialog still opens with whatever was merged.
                        mbanf.DeviceData.Merge(phdata);
                    }
                    catch (Exception ex)
                    {
                        PelreVikMain.AddException(ex);
                    }
                    if (mbanf.ShowDialog() == DialogResult.OK)
                    {
                        try
                        {
                            // On OK the edited rows are merged back into phdata. AcceptChanges
                            // then clears row states, and SetChanges marks the document as
                            // modified.
                            phdata.Merge(mbanf.DeviceData);
                        }
                        catch (Exception exc)
                        {
                            PelreVikMain.AddException(exc);
                        }
                        phdata.AcceptChanges();
                        SetChanges();
                        can_do = true;
                    }
                    break;
                case DEVICES.FEM_GAS:
                case DEVICES.FEM_WATER:
                case DEVICES.FEM_FOAM:
                {
                    PelreVik.PRM23.FEMForm femf23 = null;
                    PelreVik.PRM24.FEMForm femf24 = null;
                    FemForm femf = null;
                    // NumPR selects the form generation: 23 uses the PRM23 form, while 24, 25 and
                    // any other value use the PRM24 form, which also receives NumPR. For example,
                    // 25 opens a PRM24 form with NumPr 25.
                    switch (NumPR)
                    {
                        case 23:
                            femf23 = new PelreVik.PRM23.FEMForm(fadr, false, false, type);
                            femf = femf23;
                            if (DeviceType == DEVICES.PH_E_PANEL || DeviceType == DEVICES.PHE_E_PANEL)
                            {
                                femf23.IsEForm = true;
                            }
                            else
                            {
                                femf23.IsEForm = false;
                            }
                            femf23.DenyAddressEdit();
                            femf23.TargetFile = this.filename;
                            dev_data = femf23.DeviceData;
                            break;
                        case 24:
                        case 25:
                        default:
                            femf24 = new PelreVik.PRM24.FEMForm(fadr, false, false, type);
                            femf = femf24;
                            if (DeviceType == DEVICES.PH_E_PANEL || DeviceType == DEVICES.PHE_E_PANEL)
                            {
                                femf24.IsEForm = true;
                            }
                            else
                            {
                                femf24.IsEForm = false;
                            }
                            femf24.DenyAddressEdit();
                            femf24.NumPr = NumPR;
                            femf24.TargetFile = this.filename;
                            dev_data = femf24.DeviceData;
                            break;
                    }
                    
                    
                    try
                    {
                        dev_data.Merge(phdata);
                    }
                    catch (Exception ex)
                    {
                        PelreVikMain.AddException(ex);
                    }

                    // Accepting after the merge marks every copied row unchanged, so only edits
                    // made in the dialog remain pending in dev_data.
                    dev_data.AcceptChanges();
                    // With any result other than OK, phdata and can_do stay untouched and the
                    // method goes on to UpdateZones.
                    if (femf.ShowDialog() == DialogResult.OK)
                    {
                        dev_data.ph_mapt.FindByaddress(fadr);
                        try
                        {
                            phdata.Merge(dev_data);
                        }
                        catch (Exception ex)
                        {
                            PelreVikMain.AddException(ex);
                        }
                        phdata.AcceptChanges();
                        SetChanges();
                        can_do = true;
                    }
                    break;
                }
                case DEVICES.FEM_STORY:
                    // The story form takes only fadr here; its two-address layout matters again
                    // when the device is deleted in DeleteDevice.
                    FEMStoryForm femstf = new FEMStoryForm(fadr, false, false);

                    if (DeviceType == DEVICES.PH_E_PANEL || DeviceType == DEVICES.PHE_E_PANEL)
                    {
                        femstf.IsEForm = true;
                    }
                    else
                    {
                        femstf.IsEForm = false;
                    }
                    femstf.DenyAddressEdit();
                    femstf.TargetFile = this.filename;
                    try
                    {
                        femstf.DeviceData.Merge(phdata);
                    }
                    catch (Exception ex)
                    {
                        PelreVikMain.AddException(ex);
                    }
                    femstf.DeviceData.AcceptChanges();
                    if (femstf.ShowDialog() == DialogResult.OK)
                    {
                        try
                        {
                            phdata.Merge(femstf.DeviceData);
                        }
                        catch (Exception exc)
                        {
                            PelreVikMain.AddException(exc);
                        }
                        phdata.AcceptChanges();
                        SetChanges();
                        can_do = true;
                    }

                    break;
                case DEVICES.HOCHIKI_LC:
                    HOCHIKILCForm hf = new HOCHIKILCForm(fadr, false, false);

                    if (DeviceType == DEVICES.PH_E_PANEL || DeviceType == DEVICES.PHE_E_PANEL)
                    {
                        hf.IsEForm = true;
                    }
                    else
                    {
                        hf.IsEForm = false;
                    }
                    hf.DenyAddressEdit();
                    hf.TargetFile = this.filename;
                    try
                    {
                        hf.DeviceData.Merge(phdata);
                    }
                    catch (Exception ex)
                    {
                        PelreVikMain.AddException(ex);
                    }
                    hf.DeviceData.AcceptChanges();
                    if (hf.ShowDialog() == DialogResult.OK)
                    {
                        // phdata becomes a new object built by Copy from the dialog's data set
                        // instead of a merge, and AcceptChanges then commits the row states of
                        // that copy.
                        phdata = (CfgDataSet)hf.DeviceData.Copy();
                        phdata.AcceptChanges();
                        SetChanges();
                        can_do = true;
                    }
                    break;
                case DEVICES.UNITEST_LC:
                    {

                        UNITESTLCForm utlcf = new UNITESTLCForm(fadr, false, false);
                        if (DeviceType == DEVICES.PH_E_PANEL || DeviceType == DEVICES.PHE_E_PANEL)
                        {
                            utlcf.IsEForm = true;
                        }
                        else
                        {
                            utlcf.IsEForm = false;
                        }
                        utlcf.DenyAddressEdit();
                        utlcf.TargetFile = this.filename;
                        try
                        {
                            utlcf.DeviceData.Merge(phdata);
                        }
                        catch (Exception ex)
                        {
                            PelreVikMain.AddException(ex);
                        }
                        utlcf.DeviceData.AcceptChanges();
                        if (utlcf.ShowDialog() == DialogResult.OK)
                        {
                            phdata = (CfgDataSet)utlcf.DeviceData.Copy();
                            phdata.AcceptChanges();
                            SetChanges();
                            can_do = true;
                        }
                        break;
                    }
                case DEVICES.PH_INPUT:
                    PelreVik.Ver1_0.AMInputForm amif1 = null;
                    PelreVik.Ver2_0.AMInputForm amif2 = null;
                    AMInputForm amif = null;
                    // NumPR 1 opens the Ver1_0 input form, and 2 or any other value opens Ver2_0.
                    // Both typed references are kept because the OK branch merges from the one
                    // matching the same NumPR == 1 test.
                    switch (NumPR)
                    {
                        case 1:
                            amif1 = new PelreVik.Ver1_0.AMInputForm(fadr, false, false);
                            amif = amif1;
                            amif1.DenyAddressEdit();
                            amif1.TargetFile = filename;
                            try
                            {
                                amif1.DeviceData.Merge(phdata);
                            }
                            catch (Exception ex)
                            {
                                PelreVikMain.AddException(ex);
                            }
                            amif1.DeviceData.AcceptChanges();
                            break;
                        case 2:
                        default:
                            amif2 = new PelreVik.Ver2_0.AMInputForm(fadr, false, false);
                            amif = amif2;
                            amif2.DenyAddressEdit();
                            amif2.TargetFile = filename;
                            try
                            {
                                amif2.DeviceData.Merge(phdata);
                            }
                            catch (Exception ex)
                            {
                                PelreVikMain.AddException(ex);
                            }
                            amif2.DeviceData.AcceptChanges();
                            break;
                    }
                    // IsEForm is set through the shared base reference amif, so one test covers
                    // both versions.
                    if (DeviceType == DEVICES.PH_E_PANEL || DeviceType == DEVICES.PHE_E_PANEL)
                    {
                        amif.IsEForm = true;
                    }
                    else
                    {
                        amif.IsEForm = false;
                    }
                    if (amif.ShowDialog() == DialogResult.OK)
                    {
                        try
                        {
                            if (NumPR == 1)
                            {
                                phdata.Merge(amif1.DeviceData);
                            }
                            else
                            {
                                phdata.Merge(amif2.DeviceData);
                            }
                        }
                        catch (Exception ex)
                        {
                            PelreVikMain.AddException(ex);
                        }
                        phdata.AcceptChanges();
                        SetChanges();
                        can_do = true;
                    }
                    break;
                case DEVICES.PH_OUTPUT_VOLTAGE:
                case DEVICES.PH_OUTPUT_RELAY:
                    PelreVik.Ver1_0.AMOutputForm amof1 = null;
                    PelreVik.Ver2_0.AMOutputForm amof2 = null;
                    AMOutputForm amof = null;
                    // As with inputs, 1 selects Ver1_0 and any other value selects Ver2_0. The
                    // Ver2_0 form also gets NumPR as ModifiVer, so NumPR 4 opens Ver2_0 with
                    // ModifiVer 4.
                    switch (NumPR)
                    {
                        case 1:
                            amof1 = new Ver1_0.AMOutputForm(fadr, false, type);
                            amof = amof1;
                            amof1.DenyAddressEdit();
                            amof1.TargetFile = filename;
                            dev_data = amof1.DeviceData;
                            try
                            {
                                amof1.DeviceData.Merge(phdata);
                            }
                            catch (Exception ex)
                            {
                                PelreVikMain.AddException(ex);
                            }
                            amof1.DeviceData.AcceptChanges();
                            break;
                        case 2:
                        case 4:
                        default:
                            amof2 = new Ver2_0.AMOutputForm(fadr, false, type, false);
                            amof = amof2;
                            amof2.ModifiVer = NumPR;
                            amof2.DenyAddressEdit();
                            amof2.TargetFile = filename;
                            dev_data = amof2.DeviceData;
                            try
                            {
                                amof2.DeviceData.Merge(phdata);
                            }
                            catch (Exception ex)
                            {
                                PelreVikMain.AddException(ex);
                            }
                            amof2.DeviceData.AcceptChanges();
                            break;
                    }
                    if (DeviceType == DEVICES.PH_E_PANEL || DeviceType == DEVICES.PHE_E_PANEL)
                    {
                        amof.IsEForm = true;
                    }
                    else
                    {
                        amof.IsEForm = false;
                    }
                    if (amof.ShowDialog() == DialogResult.OK)
                    {
                        try
                        {
                            if (NumPR == 1)
                            {
                                phdata.Merge(amof1.DeviceData);
                            }
                            else
                            {
                                phdata.Merge(amof2.DeviceData);
                            }
                        }
                        catch (Exception ex)
                        {
                            PelreVikMain.AddException(ex);
                        }
                        phdata.AcceptChanges();
                        SetChanges();
                        can_do = true;
                    }
                    break;
                case DEVICES.PH_ROUTER:
                case DEVICES.PH_E_ROUTER:
                    // The router's own type is passed through frf.DeviceType, so both router
                    // variants share this form.
                    FireRouterForm frf = new FireRouterForm(fadr, false);
                    if (DeviceType == DEVICES.PH_E_PANEL || DeviceType == DEVICES.PHE_E_PANEL)
                    {
                        frf.IsEForm = true;
                    }
                    else
                    {
                        frf.IsEForm = false;
                    }
                    frf.DeviceType = type;
                    frf.DenyAddressEdit();
                    frf.TargetFile = this.filename;

                    try
                    {
                        frf.DeviceData.Merge(phdata);

                    }
                    catch (Exception ex)
                    {
                        PelreVikMain.AddException(ex);
                    }
                    // Looks up the panel row by the form's fulladr member, not by fadr. With no
                    // such row the method returns at once, skipping both the network checks and
                    // UpdateZones. Otherwise UpdateDeviceData_CU shows the dialog and returns the
                    // new can_do.
                    CfgDataSet.ph_panelRow php_row = phdata.ph_panel.FindByaddress(fulladr);
                    if (php_row != null)
                    {
                        can_do = UpdateDeviceData_CU(can_do, frf, item, action);
                    }
                    else
                    {
                        return;
                    }
                    break;
                case DEVICES.PUMP_STATION_6:
                case DEVICES.PUMP_STATION_3:
                    // Both pump station sizes share BUNSForm and follow the same merge-back
                    // pattern as the adapter case.
                    BUNSForm bf = new BUNSForm(fadr, false, false);
                    if (DeviceType == DEVICES.PH_E_PANEL || DeviceType == DEVICES.PHE_E_PANEL)
                    {
                        bf.IsEForm = true;
                    }
                    else
                    {
                        bf.IsEForm = false;
                    }
                    bf.DenyAddressEdit();
                    bf.TargetFile = this.filename;
                    try
                    {
                        bf.DeviceData.Merge(phdata);
                    }
                    catch (Exception ex)
                    {
                        PelreVikMain.AddException(ex);
                    }
                    bf.DeviceData.AcceptChanges();
                    if (bf.ShowDialog() == DialogResult.OK)
                    {
                        try
                        {
                            phdata.Merge(bf.DeviceData);
                        }
                        catch (Exception exc)
                        {
                            PelreVikMain.AddException(exc);
                        }
                        phdata.AcceptChanges();
                        SetChanges();
                        can_do = true;
                    }
                    break;
                case DEVICES.REMOTE_TABLE:
                    RemoteTableFormN rtfn = new RemoteTableFormN(fadr, false);

                    if (DeviceType == DEVICES.PH_E_PANEL || DeviceType == DEVICES.PHE_E_PANEL)
                    {
                        rtfn.IsEForm = true;
                    }
                    else
                    {
                        rtfn.IsEForm = false;
                    }
                    // Besides the configuration, the remote table form receives
                    // PH_MASTER_ID_STRING.
                    rtfn.MasterIDString = PH_MASTER_ID_STRING;
                    rtfn.TargetFile = this.filename;
                    try
                    {
                        rtfn.DeviceData.Merge(phdata);
                    }
                    catch (Exception ex)
                    {
                        PelreVikMain.AddException(ex);
                    }
                    rtfn.DeviceData.AcceptChanges();
                    if (rtfn.ShowDialog() == DialogResult.OK)
                    {
                        try
                        {
                            phdata.Merge(rtfn.DeviceData);
                        }
                        catch (Exception exc)
                        {
                            PelreVikMain.AddException(exc);
                        }
                        phdata.AcceptChanges();
                        SetChanges();
                        can_do = true;
                    }
                    // Called after the dialog whatever its result.
                    rtfn.ClearForFormClosing();
                    break;
            }
            if (can_do)
            {
                CfgDataSet.devicesRow man_row = null;
                // devList is rebuilt only when it exists; with a null devList the method goes
                // straight to UpdateZones.
                if (devList != null)
                {
                    devList.Clear();
                    CfgDataSet.tcp_ipRow tcp_row = phdata.tcp_ip.FindByaddress(fadr);
                    // The checks run only for a device that has a tcp_ip row at fadr and while the
                    // selected modification is an E panel.
                    if (tcp_row != null && ZBUSBase.IsEPanel(versionPH))
                    {
                        PelreVikMain.AddUserLogEntry(string.Format("UpdateDeviceData fadr {0}  tcp_r -IPAdres {1} Maska {2} Shlus {3}  IpAdresDown {4} MaskaDown {5} ShlusDown {6}", fadr, tcp_row.IPAdres, tcp_row.Maska, tcp_row.Shlus, tcp_row.IpAdresDown, tcp_row.MaskaDown, tcp_row.ShlusDown));
                        // Rebuilds devList from the device rows at sub-addresses (fulladr << 8) +
                        // 1 through + 64. With fulladr 3 these are 769 to 832, and addresses
                        // without a row are skipped.
                        for (int i = 1; i <= 64; i++)
                        {
                            ulong cfg_adr = ((ulong)fulladr << 8) + (ulong)i;
                            man_row = phdata.devices.FindByaddress(cfg_adr);
                            if (man_row != null)
                            {
                                devList.Add(man_row);
                            }
                        }
                        // Bit flags for the cell at adr: 1 for a duplicate IP, 2 for a failed
                        // isAdrAndShlus, and 4 for a failed isAdrUnicast. 0x10 and 0x20 are the
                        // same two checks on the lower network, 0x40 marks a lower broadcast list
                        // over six, and 0x80 a duplicate lower IP. 8 is added in the branch taken
                        // when tcp_row is null.
                        uint errorOneIP = 0;
                        //проверка на дубликаты IP
                        SortedList<uint, AdrDouble> sl = MainForm.CountIPEqual(phdata);
                        AdrDouble aD = new AdrDouble(0, 0);

                        // errorIP is shared across the panel: bit 0 means an IP is used by two or
                        // more addresses. The parity test keeps it a single flag, so errorIP 2
                        // with a duplicate becomes 3, and a later check without one turns 3 back
                        // into 2.
                        if (tcp_row != null && sl.ContainsKey(tcp_row.IPValue))
                        {
                            sl.TryGetValue(tcp_row.IPValue, out aD);
                            if (aD.AdrF.Count >= 2)
                            {
                                if (errorIP % 2 == 0)
                                {
                                    errorIP++;
                                }
                            }
                            else
                            {
                                if (errorIP % 2 == 1)
                                {
                                    errorIP--;
                                }
                            }
                        }
                        // Recomputes exsistAdress for the form's fulladr from the rebuilt devList;
                        // its count then drives bit 1 of errorIP.
                        MainForm.broadcastListForming(phdata, fulladr, devList, exsistAdress); 

                        if (exsistAdress.Count > 6)
                        {
                            // errorIP / 2 % 2 reads bit 1: with errorIP 1 it is 0, so 2 is added,
                            // giving 3, and the else branch clears it again, turning 3 into 1. The
                            // errorB warning appears whenever the count exceeds six, even if bit 1
                            // was already set.
                            if (errorIP / 2 % 2 == 0)
                            {
                                errorIP += 2;
                            }
                            MessageBox.Show(errorB, "Предупреждение", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                         }
                        else
                        {
                            if (errorIP / 2 % 2 == 1)
                            {
                                errorIP -= 2;
                            }
                        }

                        List<string> strList = new List<string>();
                        //проверка упрваляемой сети на соответствие
                        if (tcp_row != null)
                        {
                            // Filter for device rows strictly inside the block owned by fadr. C#
                            // binds + tighter than <<, so the upper bound is (fadr + 1) << 8, and
                            // fadr 3 gives address > 768 AND address < 1024.
                            string err_cmd = "((address > " + ((ulong)fadr << 8).ToString() + ") AND (address < " + ((ulong)fadr + 1 << 8).ToString() + "))";
                            //Список устройств управляемой сети
                            List<uint> DownUpAdr = new List<uint>();
                            List<CfgDataSet.devicesRow> devListDU = new List<CfgDataSet.devicesRow>();
                            //Список устройств сети ПЧ
                            CfgDataSet.devicesRow[] devlistrow = (CfgDataSet.devicesRow[])phdata.devices.Select(err_cmd);
                            if (devlistrow != null && devlistrow.Length > 0)
                            {
                                devListDU.AddRange(devlistrow);
                            }

                            // strList carries the IP address and mask that SetDopText shows beside
                            // the device at adr.
                            strList.Add(tcp_row.IPAdres);
                            strList.Add(tcp_row.Maska);

                            // Two or more addresses sharing this IP add 1 to errorOneIP. Each
                            // check below runs once per call, so each bit is added at most once.
                            if (sl != null && sl.ContainsKey(tcp_row.IPValue))
                            {
                                sl.TryGetValue(tcp_row.IPValue, out aD);
                                if (aD != null)
                                {
                                    if (aD.AdrF.Count >= 2)
                                    {
                                        errorOneIP++;
                                    }
                                }
                            }
                            bool b;
                            b = MainForm.isAdrAndShlus(tcp_row.IPAdres, tcp_row.Maska, tcp_row.Shlus);
                            if (!b)
                            {
                                errorOneIP += 2;
                            }

                            // DNSIP is filled by AllbroadcastListForming across all of phdata and
                            // handed to both unicast checks.
                            List<uint> DNSIP = new List<uint>();
                            MainForm.AllbroadcastListForming(phdata, DNSIP);
                            bool gate;

                            b = MainForm.isAdrUnicast(tcp_row.IPAdres, tcp_row.Maska, tcp_row.Shlus, DNSIP, out gate);
                            if (!b)
                            {
                                errorOneIP += 4;
                            }

                            // Only the E router has a lower network. Its IpAdresDown, MaskaDown
                            // and ShlusDown go through the same checks, with results in bits 0x10
                            // to 0x80 so they never overlap the upper-network bits.
                            if (type == DEVICES.PH_E_ROUTER)
                            {
                                // devListDU holds the rows selected by err_cmd, and a resulting
                                // DownUpAdr count above six adds 0x40.
                                MainForm.broadcastListForming(phdata, tcp_row.address, devListDU, DownUpAdr);
                                if (DownUpAdr.Count > 6)
                                {
                                    errorOneIP += 0x40;
                                }
                                // The lower IP is converted to the uint form used as keys of sl,
                                // so the duplicate lookup below can find it.
                                uint iploweraddres = MainForm.GetUintIP(tcp_row.IpAdresDown);
                          
                                b = MainForm.isAdrAndShlus(tcp_row.IpAdresDown, tcp_row.MaskaDown, tcp_row.ShlusDown);
                                if (!b)
                                {
                                    errorOneIP += 0x10;
                                }
                                b = MainForm.isAdrUnicast(tcp_row.IpAdresDown, tcp_row.MaskaDown, tcp_row.ShlusDown, DNSIP, out gate);
                                if (!b)
                                {
                                    errorOneIP += 0x20;
                                }
                                if (sl != null && sl.ContainsKey(iploweraddres))
                                {
                                    sl.TryGetValue(iploweraddres, out aD);
                                    if (aD != null)
                                    {
                                        if (aD.AdrF.Count >= 2)
                                        {
                                            errorOneIP += 0x80;
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            if (errorOneIP == 0)
                            {
                                errorOneIP += 8;
                            }
                        }

                        PelreVikMain.AddUserLogEntry(string.Format("UpdateDeviceData End errorOneIP {0} errorIP {1} {2}", errorOneIP, errorIP, strList));
                        // The per-cell colour comes from errorOneIP for adr, while the
                        // one-argument overload receives the panel-wide errorIP. Invalidate(true)
                        // repaints the form and its child controls.
                        SlaveDevicePanel.SetDopText(adr, strList);
                        SlaveDevicePanel.SetErrorColor(adr, errorOneIP);
                        SlaveDevicePanel.SetErrorColor(errorIP);
                        Invalidate(true);
                    }
                }
            }
            // Runs after every case, including cancelled dialogs, so zone data is refreshed even
            // when nothing changed.
            UpdateZones();
        }

        /// <summary>
        /// Finishes router editing for UpdateDeviceData. It restricts the form for some
        /// modifications, applies a pending command-list item, shows the dialog, and returns true
        /// on OK or the incoming can_do otherwise.
        /// </summary>
        private bool UpdateDeviceData_CU(bool can_do, FireRouterForm frf, PelreVik.Classes.KchUDataItem item, DevicePanel.DeviceActions action)
        {
            PHTypeItem phti = (PHTypeItem)ModificationComboBox.SelectedItem;

            // For type 0, PH1 to PH4 and their _C variants, DenyExtinguish is called on the router
            // form; other modifications skip the call.
            if ((phti.Type == 0) || (phti.Type == PH_CB_TYPE.PH1) || (phti.Type == PH_CB_TYPE.PH2) || (phti.Type == PH_CB_TYPE.PH3) || (phti.Type == PH_CB_TYPE.PH4))
            {
                frf.DenyExtinguish();
            }
            if ((phti.Type == PH_CB_TYPE.PH0_C) || (phti.Type == PH_CB_TYPE.PH1_C) || (phti.Type == PH_CB_TYPE.PH2_C) || (phti.Type == PH_CB_TYPE.PH3_C) || (phti.Type == PH_CB_TYPE.PH4_C))
            {
                frf.DenyExtinguish();
            }
            // With an item, DO_COMMAND_LIST makes the form create a new device from it, and
            // DO_COMMAND_LIST_AND_DELETE calls DelForCreateNewUDevice; any other action ignores
            // the item.
            if (item != null)
            {
                if (action == DevicePanel.DeviceActions.DO_COMMAND_LIST)
                {
                    frf.CreateNewUDevice(item);
                }
                if (action == DevicePanel.DeviceActions.DO_COMMAND_LIST_AND_DELETE)
                {
                    frf.DelForCreateNewUDevice(item);
                }
            }

            // Accepting here also commits whatever CreateNewUDevice or DelForCreateNewUDevice
            // changed, so only edits made in the dialog remain pending.
            frf.DeviceData.AcceptChanges();
            if (frf.ShowDialog() == DialogResult.OK)
            {
                // phdata becomes a new object, so SlaveDevicePanel is handed the new reference
                // before AcceptChanges.
                phdata = (CfgDataSet)frf.DeviceData.Copy();
                this.SlaveDevicePanel.DeviceData = phdata;                    
                phdata.AcceptChanges();
                SetChanges();
                can_do = true;
            }

            return can_do;
        }

        /// <summary>
        /// Removes the device shown at cell ownadr of target. When highlevel is false, ownadr is a
        /// sub-address and the full address is (curadr &lt;&lt; 8) + ownadr, so curadr 2 and ownadr
        /// 5 give 517. When highlevel is true, ownadr is used as the full address.
        /// </summary>
        private void DeleteDevice(int ownadr, bool highlevel, DevicePanel target)
        {


            ulong fulladr = (ulong)ownadr;
            if (!highlevel)
            {
                fulladr = fulladr + (ulong)(curadr << 8);
            }
            CfgDataSet.devicesRow targetrow = phdata.devices.FindByaddress(fulladr);        // Выбранный адрес
            CfgDataSet.tcp_ipRow tcp_row = phdata.tcp_ip.FindByaddress(fulladr);            // выбранный адрес в таблице сетевых настроек
            CfgDataSet.modbus_adapterRow mb_row = null;
            bool isErrorIP = false;
            if (targetrow != null)
            {
                DEVICES type_dev = ZBUSBase.GetCodeByTypeString(targetrow.type);
                // Adapter types also own a modbus_adapter row at the same address, which is
                // deleted along with the device.
                if (GetString.isAdapterType(type_dev))
                {
                    mb_row = phdata.modbus_adapter.FindByaddress(fulladr);
                    if (mb_row != null)
                    {
                        mb_row.Delete();
                    }
                }
                // Dropping the row from devList keeps it out of the broadcast recount at the end
                // of this method.
                if (devList != null && devList.Contains(targetrow))
                {
                    devList.Remove(targetrow);
                }
                // Rechecks duplicates for the device's IP. Here bit 0 is set only when more than
                // two addresses share it, and isErrorIP records that the panel colour must be
                // refreshed.
                if (tcp_row != null)
                {
                    SortedList<uint, AdrDouble> sl = MainForm.CountIPEqual(phdata);
                    AdrDouble aD;
                    if (sl.ContainsKey(tcp_row.IPValue))
                    {
                        sl.TryGetValue(tcp_row.IPValue, out aD);
                        if ((aD != null) && (aD.AdrF.Count > 2)
                            )
                        {
                            if (errorIP % 2 == 0)
                            {
                                errorIP++;
                                isErrorIP = true;
                            }
                        }
                        else
                        {
                            if (errorIP % 2 == 1)
                            {
                                errorIP--;
                                isErrorIP = false;
                            }
                        }
                    }
                }
                #region Для устройств на два адреса
                // FEM_STORY occupies two neighbouring addresses, so its partner is deleted too.
                // The partner is found by counting FEM_STORY rows between the block base and
                // fulladr: for fulladr 517 the base is 512. No rows below (even) gives partner
                // 518, and one row at 516 (odd) gives 516. The partner row is used without a null
                // check, so both halves must exist.
                if (targetrow.type == ZBUSBase.GetTypeStringByCode(DEVICES.FEM_STORY))
                {
                    targetrow.Delete();
                    target.SetDevice(ownadr, DEVICES.UNKNOWN);
                    target.SetFontColor(ownadr, Color.Black);
                    string part_select = "(address > " + (fulladr & ~(ulong)255).ToString() + ") AND (address < " + fulladr.ToString() + ") AND (type = '" + ZBUSBase.GetTypeStringByCode(DEVICES.FEM_STORY) + "')";
                    CfgDataSet.devicesRow[] row_list = (CfgDataSet.devicesRow[])phdata.devices.Select(part_select);
                    if ((row_list.Length % 2) == 0)
                    {
                        fulladr += 1;
                        ownadr++;
                    }
                    else
                    {
                        fulladr -= 1;
                        ownadr--;
                    }
                    targetrow = phdata.devices.FindByaddress(fulladr);
                    if (devList != null && devList.Contains(targetrow))
                    {
                        devList.Remove(targetrow);
                    }
                    targetrow.Delete();
                    target.SetDevice(ownadr, DEVICES.UNKNOWN);
                }
                #endregion Для устройств на два адреса
                else
                {
                    // A UNITEST_LC row has its references removed by DeleteRefReservDeviceKchU
                    // before it is deleted.
                    if (targetrow.type == ZBUSBase.GetTypeStringByCode(DEVICES.UNITEST_LC))
                        ZBUS.StaticFunction.DeleteRefReservDeviceKchU(phdata, targetrow);

                    targetrow.Delete();
                    // Also deletes every device row in the sub-address block of fulladr; for 517
                    // that is every address strictly between 132352 and 132608.
                    string part_select = "(address > " + (fulladr << 8).ToString() + ") AND (address < " + (fulladr + 1 << 8).ToString() + ")";
                    System.Data.DataRow[] row_list = phdata.devices.Select(part_select);
                    foreach (System.Data.DataRow dr in row_list)
                    {
                        dr.Delete();
                    }
                    target.SetDevice(ownadr, DEVICES.UNKNOWN);
                    target.SetFontColor(ownadr, Color.Black);
                }

                // The broadcast list is recomputed only when it was over six. If it drops to six
                // or fewer, bit 1 of errorIP is cleared, so 3 becomes 1.
                if (exsistAdress.Count > 6)
                {
                    MainForm.broadcastListForming(phdata, this.fulladr, devList, exsistAdress);
                    if ((exsistAdress.Count <= 6))
                    {
                        if (errorIP / 2 % 2 == 1)
                        {
                            errorIP -= 2;
                            isErrorIP = true;
                        }
                    }
                }
                // The panel colour and repaint happen only when one of the flag updates above set
                // isErrorIP.
                if (isErrorIP)
                {
                    SlaveDevicePanel.SetErrorColor(errorIP);
                    Invalidate(true);
                }
            }
            // Accepting the devices table commits the deletions. This and SetChanges run even when
            // no row was found at the address.
            phdata.devices.AcceptChanges();
            SetChanges();
        }

        /// <summary>
        /// Deletes one commutator row and resets its cell on target. The cell index is
        /// commutator_address minus 64, so address 65 maps to cell 1.
        /// </summary>
        private void DeleteCommutator(CfgDataSet.ph_CommutatorRow targetrow, DevicePanel target)
        {
            bool is_error_ip = false;
            int intadr = targetrow.commutator_address - 64;
            if (targetrow != null)
            {
                targetrow.Delete();
                target.SetDevice(intadr, DEVICES.UNKNOWN);
                target.SetFontColor(intadr, Color.Black);
                if (is_error_ip)
                {
                    CommutatorDevicePanel.SetErrorColor(errorIP);
                    Invalidate(true);
                }
            }
            // Only the ph_Commutator table is accepted, which commits the deletion of targetrow.
            phdata.ph_Commutator.AcceptChanges();
            SetChanges();
        }

        /// <summary>
        /// Opens the commutator editor for targetrow with a copy of phdata and, on OK, replaces
        /// phdata with a copy of the dialog's data set. This Merge has no try/catch, so a merge
        /// exception reaches the caller.
        /// </summary>
        private void UpdateCommutatorData(CfgDataSet.ph_CommutatorRow targetrow)
        {
            bool can_do = false;
            PH_CB_TYPE versionPH = (PH_CB_TYPE)ModificationComboBox.SelectedValue;

            CommutatorForm cf = new CommutatorForm(targetrow);
            if (DeviceType == DEVICES.PH_E_PANEL || DeviceType == DEVICES.PHE_E_PANEL)
            {
                cf.IsEForm = true;
            }
            else
            {
                cf.IsEForm = false;
            }
            cf.DenyAddressEdit();
            cf.TargetFile = filename;
            cf.DeviceData.Merge(phdata);
            cf.DeviceData.AcceptChanges();
            if (cf.ShowDialog() == DialogResult.OK)
            {
                phdata = (CfgDataSet)cf.DeviceData.Copy();
                phdata.AcceptChanges();
                SetChanges();
                can_do = true;
            }
        }
    }
}
