/*
 * Builds the initialization configuration image for one device as a jagged byte array indexed by
 * volume, then page, then byte. GetInitConfigData chooses a layout from the device's own type.
 * Panels, routers, ZEUS controllers and remote tables are assembled here from rows of the
 * configuration DataSet, and the other known types are handed to ZBUSBase builders. Every non-null
 * result then gets a common volume 0 with the file name, a timestamp and the device description,
 * and some types also have their bytes dumped to the user log. Problems with network settings are
 * reported through error_interface_param and listAdrForerror_interface_param, fields this method
 * shares with the rest of BaseDevice.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing.Drawing2D;
using System.Drawing.Design;
using System.Linq;
using System.Text;
using System.Timers;
using System.Windows.Forms;

using ZBUS;

namespace PelreVik
{
    public partial class BaseDevice
    {
        /// <summary>
        /// Returns the volumes for this device, or null when its type has no builder here or a
        /// required row is missing. srvdata supplies every row read. filename is cut to its last
        /// path segment for the header. datetime only appears in a log entry. strickedDev is passed
        /// to GetString.isDeviceStrickOut to drop devices from the child maps. An exception shows a
        /// message box and is logged, and whatever Arr held at that point is returned.
        /// </summary>
        private byte[][][] GetInitConfigData(CfgDataSet srvdata, string datetime, string filename, SortedList<ulong, List<byte>> strickedDev)
        {
            ulong address;
            ulong number, iword, ibit;
            byte[] arr = null;
            // Arr is indexed as volume, then page, then byte. Volumes and pages left null carry
            // nothing for that slot.
            byte[][][] Arr = null;
            List<CfgDataSet.devicesRow> arr2 = null;
            CfgDataSet.devicesRow[] devRows = null;
            CfgDataSet.zeus_loopRow[] loopRows;
            string strSel = "";
            // kod starts as this device's type. The ZEUS_LC branch later reuses it for child
            // types, so the dump check at the end sees the value last assigned.
            DEVICES kod = DEVICES.UNKNOWN, eKod;
            CfgDataSet.devicesRow devUstRow = null;
            // numpr stays 0 unless the device row is found. The builders use it, and for ZEUS_LC
            // it chooses between the two layouts.
            uint numpr = 0;
            // A child of device D carries D in the bits above its own low byte, so its address
            // lies between D<<8 and (D+1)<<8. Every child query below relies on this.
            ulong devaddr = this.FullAdress;
            // loopaddr is the parent used for the child range of panels. It equals devaddr except
            // for the shifted types handled just below.
            ulong loopaddr = devaddr;
            try
            {
                kod = this.DevType;
                // Adapter types skip the row lookup. For them devUstRow stays null, numpr stays 0,
                // and the header description is never written.
                if (!GetString.isAdapterType(this.DevType))
                {
                    devUstRow = srvdata.devices.FindByaddress(devaddr);
                    // NumPR is copied here because it is used twice: it is passed to several
                    // builders, and it picks the ZEUS_LC layout.
                    if (devUstRow != null) numpr = devUstRow.NumPR;
                }
                if(GetString.isPoType(this.DevType))
                {
                    // For these types a low byte above 30 is moved down by 30 before it serves as
                    // the parent of the child range. A low byte of 33 looks up children under low
                    // byte 3. A low byte of 30 or below is used as it is.
                    if ((devaddr % 256) > 30) 
                        loopaddr = devaddr - 30;
                    else 
                        loopaddr = devaddr; 
                }

                // Each case fills Arr with its own volumes. A case that leaves Arr null gets no
                // header and makes the method return null.
                switch (kod)
                {
                    case DEVICES.PH_C_PANEL:
                    case DEVICES.PHE_C_PANEL:
                    case DEVICES.PH_PANEL:
                    case DEVICES.PHE_PANEL:
                    case DEVICES.PHE_E_PANEL:
                        case DEVICES.PH_E_PANEL:
                        // The C panels and the two plain panels get 6 volumes. The E panels get
                        // 30, which leaves room for the network, broadcast and switch volumes
                        // added further down.
                        if ((kod == DEVICES.PH_C_PANEL) ||  (kod == DEVICES.PHE_C_PANEL) || (kod == DEVICES.PH_PANEL) || (kod == DEVICES.PHE_PANEL))
                            Arr = new byte[6][][];
                        else
                            Arr = new byte[30][][];

                        // Only the two plain panels use the fixed 8-page type map. The C and E
                        // panels build volume 3 as a record list in the next block instead.
                        if((kod == DEVICES.PH_PANEL) || (kod == DEVICES.PHE_PANEL))
                        {
                            Arr[3] = new byte[8][];
                            // The filter takes rows strictly between loopaddr<<8 and
                            // (loopaddr+1)<<8, so the parent's own low byte 0 is excluded. With
                            // loopaddr 0x0102 the rows found run from 0x010201 to 0x0102FF.
                            strSel = "((address > " + (loopaddr << 8).ToString() + ") AND (address < " + ((loopaddr + 1) << 8).ToString() + "))";
                            devRows = (CfgDataSet.devicesRow[])(srvdata.devices.Select(strSel));
                            if (devRows != null)
                                foreach (CfgDataSet.devicesRow dr1 in devRows)
                                    if (GetString.isDeviceStrickOut(devaddr, dr1.address, strickedDev) == false)
                                    {
                                        // Volume 3 is a 256-slot type map: 8 pages of 32 bytes,
                                        // indexed by the child's low byte. A low byte of 69 lands
                                        // on page 2, byte 5.
                                        number = dr1.address & (ulong)0xFF;
                                        address = (number) / (ulong)32;
                                        iword = number % (ulong)32;
                                        // A page is created only when a child falls in it, so
                                        // pages with no children stay null and are not sent.
                                        if (Arr[3][address] == null)
                                        {
                                            Arr[3][address] = new byte[32];
                                            for (ibit = 0; ibit < (ulong)Arr[3][address].Length; ibit++) Arr[3][address][ibit] = 0x00;
                                        }
                                        // The MODBUS_ADAPTERMB_RW type is written as code 18
                                        // instead of its enum value. Every other type writes its
                                        // enum value cast to a byte.
                                        if (ZBUSBase.GetCodeByTypeString(dr1.type) == DEVICES.MODBUS_ADAPTERMB_RW)
                                            Arr[3][address][iword] = 18;
                                        else
                                            Arr[3][address][iword] = (byte)ZBUSBase.GetCodeByTypeString(dr1.type);
                                    }
                        }
                        if ((kod == DEVICES.PH_C_PANEL) || (kod == DEVICES.PHE_C_PANEL) || (kod == DEVICES.PH_E_PANEL) || (kod == DEVICES.PHE_E_PANEL))
                        {
                            strSel = "((address > " + (loopaddr << 8).ToString() + ") AND (address < " + ((loopaddr + 1) << 8).ToString() + "))";
                            // Rows are sorted by ascending address, so the records written below
                            // follow address order.
                            devRows = (CfgDataSet.devicesRow[])(srvdata.devices.Select(strSel, "address ASC"));
                            if (devRows != null)
                            {
                                arr2 = new List<CfgDataSet.devicesRow>();
                                // AddSeviceInSortList fills arr2 from devRows, using devaddr and
                                // strickedDev. From here on the page layout follows arr2, not
                                // devRows.
                                this.AddSeviceInSortList(srvdata, devRows, arr2, true, devaddr, strickedDev);
                                // n1 is the page count at 10 records per page, and n2 is the
                                // number of records on the last page. For 23 devices n1 = 22/10+1
                                // = 3 and n2 = 22%10+1 = 3. For an empty list both are 0, so
                                // volume 3 gets no pages.
                                int n1 = arr2.Count > 0 ? (arr2.Count - 1) / 10 + 1 : 0;
                                int n2 = arr2.Count > 0 ? (arr2.Count - 1) % 10 + 1 : 0;
                                int curnum = 0;
                                // Volume 3 is replaced here by a page array sized to the list.
                                Arr[3] = new byte[n1][];
                                int c = 0;
                                for (int i1 = 0; i1 < n1; i1++)
                                {
                                    Arr[3][i1] = new byte[30];
                                    // Every page but the last holds 10 records. Only the last page
                                    // uses n2.
                                    curnum = (i1 != (n1 - 1)) ? 10 : n2;
                                    for (int j1 = 0; j1 < 10; j1++)
                                    {
                                        if (j1 < curnum)
                                        {
                                            // Each 3-byte record holds the high byte, the type
                                            // code and the low byte. addr2 takes the second
                                            // address byte only when address/256 exceeds 256,
                                            // which is from 0x10100 up. Below that it stays 0.
                                            byte addr1 = (byte)(arr2[c].address % 0x100);
                                            byte addr2 = 0;
                                            if ((arr2[c].address / 0x100) > 0x100)
                                                addr2 = (byte)((arr2[c].address / (ulong)0x100) % 0x100);
                                            // Record j1 starts at byte j1*3, so 10 records fill
                                            // the 30-byte page exactly.
                                            Arr[3][i1][j1 * 3] = addr2;
                                            if (ZBUSBase.GetCodeByTypeString(arr2[c].type) == DEVICES.MODBUS_ADAPTERMB_RW)
                                                Arr[3][i1][j1 * 3 + 1] = 18;
                                            else
                                                Arr[3][i1][j1 * 3 + 1] = (byte)ZBUSBase.GetCodeByTypeString(arr2[c].type);
                                            Arr[3][i1][j1 * 3 + 2] = addr1;
                                        }
                                        else
                                        {
                                            // Unused record slots on the last page are padded with
                                            // 0xFF.
                                            Arr[3][i1][j1 * 3] = 0xFF;
                                            Arr[3][i1][j1 * 3 + 1] = 0xFF;
                                            Arr[3][i1][j1 * 3 + 2] = 0xFF;
                                        }
                                        // c advances only on real records, so it indexes arr2
                                        // continuously across pages.
                                        if (j1 < curnum) c++;
                                    }
                                }
                            }
                        }
                        //Формирование доп тома для ФЭМов работающих в сетях
                        ZBUSBase.AddDopDeviceTom(srvdata, devaddr, Arr);
                        //Добавление сообщений для предварительного оповещения. Тома 4
                        ZBUSBase.AddForMessageTom(srvdata, devaddr, Arr);

                        // arr2 is cleared so the E-panel block does not reuse the list from above.
                        // It also means AddBroadCastTom receives null when that block selects no
                        // rows.
                        arr2 = null;

                        if ((kod == DEVICES.PH_E_PANEL) || (kod == DEVICES.PHE_E_PANEL))
                        {
                            strSel = "((address > " + (loopaddr << 8).ToString() + ") AND (address < " + ((loopaddr + 1) << 8).ToString() + "))";
                            devRows = (CfgDataSet.devicesRow[])(srvdata.devices.Select(strSel, "address ASC"));
                            if (devRows != null)
                            {
                                arr2 = new List<CfgDataSet.devicesRow>();
                                // A different helper, AddSeviceInInitSortList, builds the list
                                // used for the interface description volume.
                                this.AddSeviceInInitSortList(devRows, arr2, false, srvdata);
                                // The return value of AddIPOpisTom replaces error_interface_param.
                                // The broadcast step that follows can only set the flag and never
                                // clear it, so this call has to come first.
                                this.error_interface_param = ZBUSBase.AddIPOpisTom(srvdata, devaddr, Arr, arr2, ref this.listAdrForerror_interface_param);
                            }
                            //Формирование тома броадкастов
                           bool res = ZBUSBase.AddBroadCastTom(srvdata, devaddr, Arr, arr2, ref this.listAdrForerror_interface_param);
                            // Both volume helpers also append addresses to
                            // listAdrForerror_interface_param through the ref argument.
                            if (res) this.error_interface_param = true;
                        }

                        if ((kod == DEVICES.PH_E_PANEL) || (kod == DEVICES.PHE_E_PANEL))
                        {
                            // For the E panels the switch volumes are added last, after the
                            // description and broadcast volumes.
                            ZBUSBase.AddCommutatirToms(srvdata, devaddr, Arr);
                        }
                        break;
                    case DEVICES.HOCHIKI_LC:
                        // Both the HOCHIKI_LC and UNITEST_LC builders get the device's own row,
                        // which is null if it was not found.
                        Arr = ZBUSBase.GetConfigHochiki_LC(srvdata, devUstRow);
                        break;
                        case DEVICES.UNITEST_LC:
                        Arr = ZBUSBase.GetConfigUnitest_LC(srvdata, devUstRow);
                        break;
                    case DEVICES.PH_ROUTER:
                    case DEVICES.PH_E_ROUTER:
                        // The plain router needs volumes 0 to 3 only. The E router gets 30 for its
                        // network, broadcast and switch volumes.
                        if (kod == DEVICES.PH_ROUTER) 
                            Arr = new byte[4][][];
                        else
                            Arr = new byte[30][][];

                        Arr[3] = new byte[8][];
                        // Routers use their own address for the child range, without the low-byte
                        // shift applied to panels.
                        strSel = "((address > " + (devaddr << 8).ToString() + ") AND (address < " + ((devaddr + 1) << 8).ToString() + "))";
                        devRows = (CfgDataSet.devicesRow[])(srvdata.devices.Select(strSel));
                        if (devRows != null)
                            foreach (CfgDataSet.devicesRow dr1 in devRows)
                                if (GetString.isDeviceStrickOut(devaddr, dr1.address, strickedDev) == false)
                                {
                                    // This is the same 8 by 32 type map as the panels use,
                                    // including the code 18 substitution.
                                    number = dr1.address & (ulong)0xFF;
                                    address = (number) / (ulong)32;
                                    iword = number % (ulong)32;
                                    if (Arr[3][address] == null)
                                    {
                                        Arr[3][address] = new byte[32];
                                        for (ibit = 0; ibit < (ulong)Arr[3][address].Length; ibit++) Arr[3][address][ibit] = 0x00;
                                    }
                                    if (ZBUSBase.GetCodeByTypeString(dr1.type) == DEVICES.MODBUS_ADAPTERMB_RW)
                                        Arr[3][address][iword] = 18;
                                    else
                                        Arr[3][address][iword] = (byte)ZBUSBase.GetCodeByTypeString(dr1.type);
                                }
                        if (kod == DEVICES.PH_E_ROUTER)
                        {
                            // The rows are read again in address order so the network records
                            // follow ascending address.
                            strSel = "((address > " + (devaddr << 8).ToString() + ") AND (address < " + ((devaddr + 1) << 8).ToString() + "))";
                            devRows = (CfgDataSet.devicesRow[])(srvdata.devices.Select(strSel, "address ASC"));
                            arr2 = null;
                            if (devRows != null)
                            {
                                arr2 = new List<CfgDataSet.devicesRow>();
                                this.AddSeviceInInitSortList(devRows, arr2, false, srvdata);
                                // Volume index 6 gets one header page for the router plus 2
                                // subordinate records per page. For 5 subordinates n1 = 4/2+2 = 4
                                // pages, with n2 = 4%2+1 = 1 record on the last one. With no
                                // subordinates there is just the header page.
                                int n1 = arr2.Count > 0 ? (arr2.Count - 1) / 2 + 2 : 1;
                                int n2 = arr2.Count > 0 ? (arr2.Count - 1) % 2 + 1 : 0;
                                int curnum = 0;
                                Arr[6] = new byte[n1][];
                                int c = 0;
                                CfgDataSet.tcp_ipRow tcp_ipString = null;
                                tcp_ipString = srvdata.tcp_ip.FindByaddress(devaddr);
                                // In the header page, bytes 0, 4 and 8 hold the downlink IP, mask
                                // and gateway. PortIn and PortOut follow as 16-bit values, low
                                // byte first.
                                Arr[6][0] = new byte[16];
                                if (tcp_ipString != null)
                                {
                                    this.SetIPAdress(Arr, 6, 0, 0, tcp_ipString.IpAdresDown);
                                    this.SetIPAdress(Arr, 6, 0, 4, tcp_ipString.MaskaDown);
                                    this.SetIPAdress(Arr, 6, 0, 8, tcp_ipString.ShlusDown);
                                    // The low byte comes first: a port of 502 becomes 0xF6, 0x01.
                                    Arr[6][0][12] =(byte) (tcp_ipString.PortIn % 256);
                                    Arr[6][0][13] =(byte)(tcp_ipString.PortIn / 256);
                                    Arr[6][0][14] =(byte)(tcp_ipString.PortOut % 256);
                                    Arr[6][0][15] =(byte)(tcp_ipString.PortOut / 256);
                                    // An IP of all zeros or all 0xFF counts as not set. The error
                                    // flag is raised, and the address is logged and appended to
                                    // listAdrForerror_interface_param.
                                    if ((Arr[6][0][0] == 0x00 && Arr[6][0][1] == 0x00 && Arr[6][0][2] == 0x00 && Arr[6][0][3] == 0x00) ||
                                        (Arr[6][0][0] == 0xFF && Arr[6][0][1] == 0xFF && Arr[6][0][2] == 0xFF && Arr[6][0][3] == 0xFF))
                                    {
                                        this.error_interface_param = true;
                                        PelreVikMain.AddUserLogEntry(string.Format("для {0:x} не заданы настройки сети {1}", devaddr, Arr[6][0][0]));
                                        this.listAdrForerror_interface_param += string.Format(" {0:x},", ZBUSBase.GetAddressString(devaddr));
                                    }
                                }
                                else
                                {
                                    // Without a tcp_ip row the whole header page is filled with
                                    // 0xFF, and the same error is reported.
                                    for (int ii = 0; ii < Arr[6][0].Length; ii++)
                                        Arr[6][0][ii] = 0xFF;
                                    PelreVikMain.AddUserLogEntry(string.Format("для {0} не заданы настройки сети", devaddr));
                                    this.error_interface_param = true;
                                    this.listAdrForerror_interface_param += string.Format(" {0:x},", ZBUSBase.GetAddressString(devaddr));
                                }
                                // Record pages start at 1 because page 0 is the router's own
                                // header.
                                for (int i1 = 1; i1 < n1; i1++)
                                {
                                    Arr[6][i1] = new byte[30];
                                    curnum = (i1 != (n1 - 1)) ? 2 : n2;
                                    for (int j1 = 0; j1 < 2; j1++)
                                    {
                                        tcp_ipString = null;
                                        if (j1 < curnum)
                                        {
                                            tcp_ipString = srvdata.tcp_ip.FindByaddress(arr2[c].address);
                                            if (tcp_ipString != null)
                                            {
                                                // Each 15-byte record holds the subordinate's low
                                                // address byte. IP, mask and gateway follow at +1,
                                                // +5 and +9, then PortIn at +13, low byte first.
                                                Arr[6][i1][j1 * 15] = (byte)(tcp_ipString.address % 256);
                                                this.SetIPAdress(Arr, 6, i1, j1 * 15 + 1, tcp_ipString.IPAdres);
                                                this.SetIPAdress(Arr, 6, i1, j1 * 15 + 5, tcp_ipString.Maska);
                                                this.SetIPAdress(Arr, 6, i1, j1 * 15 + 9, tcp_ipString.Shlus);
                                                Arr[6][i1][j1 * 15 + 13] = (byte)(tcp_ipString.PortIn % 256);
                                                Arr[6][i1][j1 * 15 + 14] = (byte)(tcp_ipString.PortIn / 256);
                                                // The same all-zero or all-0xFF test as for the
                                                // router marks this subordinate's settings as
                                                // missing.
                                                if ((Arr[6][i1][j1 * 15 + 1] == 0x00 && Arr[6][i1][j1 * 15 + 2] == 0x00 && Arr[6][i1][j1 * 15 + 3] == 0x00 && Arr[6][i1][j1 * 15 + 4] == 0x00) ||
                                                    (Arr[6][i1][j1 * 15 + 1] == 0xFF && Arr[6][i1][j1 * 15 + 2] == 0xFF && Arr[6][i1][j1 * 15 + 3] == 0xFF && Arr[6][i1][j1 * 15 + 4] == 0xFF))
                                                {
                                                    this.error_interface_param = true;
                                                    PelreVikMain.AddUserLogEntry(string.Format("для {0:x} не заданы настройки сети {1}", arr2[c].address, Arr[6][i1][j1 * 15 + 1]));
                                                    this.listAdrForerror_interface_param += string.Format(" {0:x},", ZBUSBase.GetAddressString(arr2[c].address));
                                                }
                                            }
                                            else
                                            {
                                                // The 0xFF fill runs from this record to the end of
                                                // the page. For the first record it also covers the
                                                // second, which the next pass overwrites if a second
                                                // subordinate exists.
                                                for (int ii = 15 * j1; ii < 30; ii++)
                                                    Arr[6][i1][ii] = 0xFF;
                                                PelreVikMain.AddUserLogEntry(string.Format("для {0:x} не заданы настройки сети", ZBUSBase.GetAddressString(arr2[c].address)));
                                                this.error_interface_param = true;
                                                this.listAdrForerror_interface_param += string.Format(" {0:x},", arr2[c].address);
                                            }
                                        }
                                        else
                                        {
                                            // An unused slot on the last page is filled with 0xFF
                                            // from its offset to the end.
                                            for (int ii = 15 * j1; ii < 30; ii++)
                                                Arr[6][i1][ii] = 0xFF;
                                        }
                                        // c advances only on real records, so it indexes arr2
                                        // across pages.
                                        if (j1 < curnum) c++;
                                    }
                                }
                            }
                        }
                        if (kod == DEVICES.PH_E_ROUTER)
                        {
                            // Index 7 is volume 8, because volume numbers count from 1 as in the
                            // dump at the end.
                            StringBuilder sb = new StringBuilder(string.Format(" Формирование тома 8 для {0} ", devaddr));
                            CfgDataSet.tcp_ipRow tcp_ipString = null;
                            int ncount1 = 1;
                            Arr[7] = new byte[ncount1][];
                            // One 24-byte page holds up to six 4-byte addresses. Slots left unused
                            // stay zero.
                            Arr[7][0] = new byte[24];
                            for (int iii = 0; iii < 24; iii++)
                                Arr[7][0][iii] = 0x00;
                            tcp_ipString = srvdata.tcp_ip.FindByaddress(devaddr);
                            // arr2 is the subordinate list built above. If it or the router's
                            // tcp_ip row is missing, the page stays all zeros and only a log entry
                            // is written.
                            if (tcp_ipString != null &&  arr2 != null)
                            {
                                List<uint> ar3 = new List<uint>();
                                // broadcastListForming collects into ar3 the addresses written
                                // below, one uint per address.
                                MainForm.broadcastListForming(srvdata, devaddr, arr2, ar3);
                                PelreVikMain.AddUserLogEntry(sb.ToString());
                                // ограничим шесть ip. приведем к порятку бит в байте 
                                if(ar3 != null && ar3.Count > 0)
                                {
                                    // Only the first six addresses fit. More than six also raises
                                    // the error flag and records the address with a note.
                                    int nlimit = ar3.Count > 6 ? 6 : ar3.Count;
                                    if(ar3.Count > 6)
                                    {
                                        PelreVikMain.AddUserLogEntry(string.Format("для {0:x} число подсетей >6", devaddr));
                                        this.error_interface_param = true;
                                        this.listAdrForerror_interface_param += string.Format(" {0:x} число подсетей >6,", ZBUSBase.GetAddressString(devaddr));
                                    }
                                    for(int j1 = 0; j1 < nlimit; j1++)
                                        this.SetIPAdressReverse(Arr, 7, 0, j1 * 4, ar3[j1]);
                                    }
                            }
                            else
                            {
                                sb.Append(" нет подчиненных или не заданы интерфейсеык параметры");
                                PelreVikMain.AddUserLogEntry(sb.ToString());
                            }
                        }
                        if (kod == DEVICES.PH_E_ROUTER)
                        {
                            // Switch volumes are added last for the E router, just as for the E
                            // panels.
                            ZBUSBase.AddCommutatirToms(srvdata, devaddr, Arr);
                        }
                        break;
                    case DEVICES.FEM_GAS:
                    case DEVICES.FEM_WATER:
                    case DEVICES.FEM_FOAM:
                        // The three FEM types share one builder, which is told the exact type
                        // along with the device row and numpr.
                        Arr = ZBUSBase.GetConfigMapt(srvdata, kod, devUstRow, numpr);
                        break;
                    case DEVICES.FEM_STORY:
                        // FEM_STORY has its own builder and does not take numpr.
                        Arr = ZBUSBase.GetConfigMaptCB(srvdata, devUstRow);
                        break;
                    case DEVICES.PH_OUTPUT_VOLTAGE:
                    case DEVICES.PH_OUTPUT_RELAY:
                        // Both output module types share one builder, which gets the type code to
                        // tell them apart.
                        Arr = ZBUSBase.GetConfigAmOutput(srvdata, kod, devUstRow, numpr);
                        break;
                    case DEVICES.PH_INPUT:
                        Arr = ZBUSBase.GetConfigAmInput(srvdata, devUstRow, numpr);
                        break;
                    case DEVICES.PUMP_STATION_6:
                    case DEVICES.PUMP_STATION_3:
                        // Both pump station sizes use the same builder. The row and numpr carry
                        // the differences.
                        Arr = ZBUSBase.GetConfigBuns(srvdata, devUstRow, numpr);
                        break;
                    case DEVICES.ZEUS_PANEL:
                        // ZEUS_PANEL uses 14 volumes: the header, the child map at 3, the
                        // ZEUS_CB_MATE map at 4, the output settings at 5, and group names at 6 to
                        // 13.
                        Arr = new byte[14][][];
                        Arr[3] = new byte[8][];
                        strSel = "((address > " + (devaddr << 8).ToString() + ") AND (address < " + ((devaddr + 1) << 8).ToString() + "))";
                        devRows = (CfgDataSet.devicesRow[])(srvdata.devices.Select(strSel));
                        if (devRows != null)
                            foreach (CfgDataSet.devicesRow dr1 in devRows)
                                if (GetString.isDeviceStrickOut(devaddr, dr1.address, strickedDev) == false)
                                {
                                    number = dr1.address & (ulong)0xFF;
                                    address = (number) / (ulong)32;
                                    iword = number % (ulong)32;
                                    if (Arr[3][address] == null)
                                    {
                                        Arr[3][address] = new byte[32];
                                        for (ibit = 0; ibit < (ulong)Arr[3][address].Length; ibit++) Arr[3][address][ibit] = 0x00;
                                    }
                                    // Unlike the panel and router maps, this one writes the enum
                                    // value directly, without the code 18 substitution.
                                    Arr[3][address][iword] = (byte)ZBUSBase.GetCodeByTypeString(dr1.type);
                                }
                        Arr[4] = new byte[8][];
                        // This selects top-level devices, addresses 1 to 255, whose level is
                        // ZEUS_CB_MATE. They are indexed by their full address, so address 70
                        // lands on page 2, byte 6.
                        strSel = "(address < 256) AND (address > 0) AND (level_id = 'ZEUS_CB_MATE')";
                        devRows = (CfgDataSet.devicesRow[])(srvdata.devices.Select(strSel));
                        if (devRows != null)
                            foreach (CfgDataSet.devicesRow dr1 in devRows)
                            {
                                number = dr1.address;
                                address = (number) / (ulong)32;
                                iword = number % (ulong)32;
                                if (Arr[4][address] == null)
                                {
                                    Arr[4][address] = new byte[32];
                                    for (ibit = 0; ibit < (ulong)Arr[4][address].Length; ibit++) Arr[4][address][ibit] = 0x00;
                                }
                                Arr[4][address][iword] = (byte)ZBUSBase.GetCodeByTypeString(dr1.type);
                            }
                        Arr[5] = new byte[1][];
                        Arr[5][0] = new byte[8];
                        // Volume 5 holds two 4-byte output settings, each an algorithm code, a
                        // delay, and a 16-bit duration stored low byte first. Channel 1 uses bytes
                        // 0 to 3 and channel 2 uses bytes 4 to 7. A duration of 1000 is written as
                        // 0xE8, 0x03.
                        CfgDataSet.zeus_cbRow cb_row = srvdata.zeus_cb.FindByaddress(devaddr);
                        Arr[5][0][0] = (byte)ZBUSBase.GetCodeByAlgorithmString(cb_row.algorithm1);
                        Arr[5][0][4] = (byte)ZBUSBase.GetCodeByAlgorithmString(cb_row.algorithm2);
                        Arr[5][0][1] = cb_row.delay1;
                        Arr[5][0][5] = cb_row.delay2;
                        Arr[5][0][2] = (byte)(cb_row.duration1 & 0xFF);
                        Arr[5][0][3] = (byte)(cb_row.duration1 >> 0x8);
                        Arr[5][0][6] = (byte)(cb_row.duration2 & 0xFF);
                        Arr[5][0][7] = (byte)(cb_row.duration2 >> 0x8);
                        // Eight volumes of 240 pages give 3840 group-name slots, two per page.
                        for (address = 6; address < 14; address++)
                            Arr[address] = new byte[240][];
                        // Every group in groups_g is taken here, not only the groups tied to this
                        // panel.
                        foreach (CfgDataSet.groups_gRow gr1 in srvdata.groups_g)
                        {
                            // Group n goes to volume 6 + (n-1)/480, page ((n-1)%480)/2, at byte 0
                            // or 14. Group 4 lands on volume 6, page 1, byte 14. Group 481 lands
                            // on volume 7, page 0, byte 0.
                            address = (byte)(6 + (gr1.number - 1) / 480);
                            iword = (byte)(((gr1.number - 1) % 480) / 2);
                            ibit = (byte)(14 * ((gr1.number - 1) % 2));
                            if (Arr[address][iword] == null)
                                Arr[address][iword] = new byte[28];
                            // Names are converted to Windows-1251, which uses one byte per
                            // character, so text.Length is also the number of bytes copied.
                            arr = Encoding.Convert(Encoding.Unicode, Encoding.GetEncoding(1251), Encoding.Unicode.GetBytes(gr1.text));
                            try
                            {
                                // A copy that would run past the 28-byte page throws. The catch
                                // logs it and the loop moves on to the next group.
                                Array.Copy(arr, 0x0, Arr[address][iword], (int)ibit, gr1.text.Length);
                            }
                            catch (Exception ex1)
                            {
                                PelreVikMain.AddException(ex1);
                            }
                        }
                        break;
                    case DEVICES.ZEUS_LC:
                        // The controller's zeus_klo row holds the group and zone ranges from which
                        // every relative index below is taken.
                        CfgDataSet.zeus_kloRow klo_row = srvdata.zeus_klo.FindByaddress(devaddr);
                        strSel = "klo_address = " + devaddr.ToString();
                        // The zones of this controller are selected once and reused for both the
                        // zone map and the zone names.
                        CfgDataSet.zones_gRow[] zonerows = (CfgDataSet.zones_gRow[])srvdata.zones_g.Select(strSel);
                        // numpr 20 selects the layout with two extra header bytes and a 3-byte
                        // loop record. A value of 19, or any other value, uses the first layout.
                        switch (numpr)
                        {
                            case 19:
                            default:
                                if (klo_row != null)
                                {
                                    // There are 38 volumes. Volume 1 holds settings, 2 the
                                    // group-loop map, 3 the zone map and 4 the child settings.
                                    // Volumes 5 to 34 hold relay-board maps and 35 to 37 hold
                                    // names.
                                    Arr = new byte[38][][];
                                    Arr[1] = new byte[32][];
                                    Arr[1][0] = new byte[6];

                                    // The header page holds the group count, then group_start as
                                    // 16 bits low byte first, then the same two values for zones.
                                    // With group_start 300 and group_final 359 the count is 60,
                                    // followed by 0x2C, 0x01.
                                    Arr[1][0][0] = (byte)(klo_row.group_final - klo_row.group_start + 1);
                                    Arr[1][0][1] = (byte)(klo_row.group_start & 0xFF);
                                    Arr[1][0][2] = (byte)(klo_row.group_start >> 0x8);
                                    Arr[1][0][3] = (byte)(klo_row.zone_final - klo_row.zone_start + 1);
                                    Arr[1][0][4] = (byte)(klo_row.zone_start & 0xFF);
                                    Arr[1][0][5] = (byte)(klo_row.zone_start >> 0x8);
                                    strSel = "((address > " + (devaddr << 8).ToString() + ") AND (address < " + ((devaddr + 1) << 8).ToString() + "))";
                                    devRows = (CfgDataSet.devicesRow[])(srvdata.devices.Select(strSel));
                                    if (devRows != null)
                                    {
                                        // Page 1 holds one type code per child, indexed by the
                                        // child's low byte.
                                        Arr[1][1] = new byte[31];
                                        for (address = 0; address < (ulong)Arr[1][1].Length; address++)
                                            Arr[1][1][address] = 0x00;
                                        foreach (CfgDataSet.devicesRow dr1 in devRows)
                                            if (GetString.isDeviceStrickOut(devaddr, dr1.address, strickedDev) == false)
                                                Arr[1][1][dr1.address & 0xFF] = (byte)ZBUSBase.GetCodeByTypeString(dr1.type);
                                    }
                                    // From page 2 on, the child with low byte n is described on
                                    // page n+1.
                                    foreach (CfgDataSet.devicesRow dr1 in devRows)
                                        if (GetString.isDeviceStrickOut(devaddr, dr1.address, strickedDev) == false)
                                        {
                                            eKod = ZBUSBase.GetCodeByTypeString(dr1.type);
                                            switch (eKod)
                                            {
                                                case DEVICES.ZEUS_RELAY_BOARD_8:
                                                case DEVICES.ZEUS_RELAY_BOARD_4:
                                                    break;
                                                case DEVICES.ZEUS_AOB:
                                                    CfgDataSet.zeus_aobRow aob_row = srvdata.zeus_aob.FindByaddress(dr1.address);
                                                    if (aob_row != null)
                                                    {
                                                        byte aobnumber = (byte)(dr1.address & 0xFF);
                                                        // An AOB page is 32 bytes. Byte 0 holds flags, and
                                                        // the evening-group bitmap starts at byte 2.
                                                        Arr[1][aobnumber + 1] = new byte[32];
                                                        // A value of 2 in byte 0 marks has_bvi.
                                                        if (aob_row.has_bvi)
                                                            Arr[1][aobnumber + 1][0] += 2;
                                                        strSel = "aob_address = " + dr1.address.ToString();
                                                        CfgDataSet.lpu_groupsRow[] eveningGrouprows = (CfgDataSet.lpu_groupsRow[])srvdata.lpu_groups.Select(strSel);
                                                        foreach (CfgDataSet.lpu_groupsRow grr1 in eveningGrouprows)
                                                        {
                                                            // The evening groups form a bitmap from byte 2,
                                                            // relative to group_start. With group_start 300,
                                                            // group 317 gives offset 17, which is byte 17/8+2 =
                                                            // 4, bit 1.
                                                            iword = (byte)(((grr1.group - klo_row.group_start) / 8) + 2);//2 т.к. первый байт и второй число байт вечерних групп
                                                            ibit = (byte)((grr1.group - klo_row.group_start) % 8);
                                                            Arr[1][aobnumber + 1][iword] += (byte)(1 << (int)ibit);
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // An AOB without its own zeus_aob row still gets a
                                                        // zeroed page.
                                                        byte aobnumber = (byte)(dr1.address & 0xFF);
                                                        Arr[1][aobnumber + 1] = new byte[32];
                                                        for (int k1 = 0; k1 < 32; k1++)
                                                            Arr[1][aobnumber + 1][k1] = 0x00;
                                                    }
                                                    break;
                                                case DEVICES.ZEUS_LOCAL_PANEL:
                                                    CfgDataSet.zeus_alpuRow alpu_row = srvdata.zeus_alpu.FindByaddress(dr1.address);
                                                    if (alpu_row != null)
                                                    {
                                                        byte alpunumber = (byte)(dr1.address & 0xFF);
                                                        Arr[1][alpunumber + 1] = new byte[32];
                                                        // For local panels, a value of 1 in byte 0 is set
                                                        // when sound is on.
                                                        if (alpu_row.sound_off == false)
                                                            Arr[1][alpunumber + 1][0]++;
                                                        strSel = "alpu_address = " + dr1.address.ToString();
                                                        CfgDataSet.alpu_groupsRow[] eveningGrouprows = (CfgDataSet.alpu_groupsRow[])srvdata.alpu_groups.Select(strSel);
                                                        foreach (CfgDataSet.alpu_groupsRow grr1 in eveningGrouprows)
                                                        {
                                                            iword = (byte)(((grr1.group - klo_row.group_start) / 8) + 2);//2 т.к. первый байт и второй число байт вечерних групп 
                                                            ibit = (byte)((grr1.group - klo_row.group_start) % 8);
                                                            // This uses the same bitmap rule as the AOB evening
                                                            // groups, read from alpu_groups.
                                                            Arr[1][alpunumber + 1][iword] += (byte)(1 << (int)ibit);
                                                        }
                                                    }
                                                    break;
                                                default:
                                                    // Here continue only moves on to the next device,
                                                    // the same effect as break at the end of this loop
                                                    // body.
                                                    continue;
                                            }
                                        }
                                    // Volume 2 has one page per group offset from group_start, up
                                    // to 240. Each page has one byte per AOB and one bit per loop
                                    // that lies in a zone of that group. The chain runs group,
                                    // then group_zones_g, then zeus_loop, and loops are matched by
                                    // zone number alone.
                                    Arr[2] = new byte[240][];
                                    strSel = "klo_address = " + devaddr.ToString();
                                    CfgDataSet.groups_gRow[] groups_grows = (CfgDataSet.groups_gRow[])srvdata.groups_g.Select(strSel);
                                    foreach (CfgDataSet.groups_gRow gr1 in groups_grows)
                                    {
                                        strSel = "group = " + gr1.number;
                                        CfgDataSet.group_zones_gRow[] groupzonerows = (CfgDataSet.group_zones_gRow[])srvdata.group_zones_g.Select(strSel);
                                        foreach (CfgDataSet.group_zones_gRow grr1 in groupzonerows)
                                        {
                                            strSel = "zone = " + grr1.zone;
                                            loopRows = (CfgDataSet.zeus_loopRow[])srvdata.zeus_loop.Select(strSel);
                                            foreach (CfgDataSet.zeus_loopRow lr1 in loopRows)
                                            {
                                                iword = (byte)(gr1.number - klo_row.group_start);
                                                // AOB low byte 3 with loop 2 sets bit 1 of byte 2.
                                                ibit = (byte)((lr1.aob_address & 0xFF) - 1);
                                                if (Arr[2][iword] == null)
                                                    Arr[2][iword] = new byte[30];
                                                Arr[2][iword][ibit] |= (byte)(1 << (lr1.loop_number - 1));
                                            }
                                        }
                                    }
                                    // Volume 3 is a zone map of 8 pages by 32 bytes, indexed by
                                    // the zone's offset from zone_start. Offset 39 lands on page
                                    // 1, byte 7.
                                    Arr[3] = new byte[8][];
                                    strSel = "klo_address = " + devaddr.ToString();
                                    foreach (CfgDataSet.zones_gRow zr1 in zonerows)
                                    {
                                        iword = (byte)((zr1.number - klo_row.zone_start) / 32);
                                        ibit = (byte)((zr1.number - klo_row.zone_start) % 32);
                                        if (Arr[3][iword] == null)
                                            Arr[3][iword] = new byte[32];
                                        // The byte is 128 when the zone is not joint, plus the
                                        // zone type code.
                                        if (zr1.joint == false)
                                            Arr[3][iword][ibit] += 128;

                                        Arr[3][iword][ibit] += (byte)ZBUSBase.GetZeusZoneTypeCodeByString(zr1.type);
                                    }
                                    // Volume 4 has one 32-byte page per child, indexed by low byte
                                    // minus 1, for up to 30 children.
                                    Arr[4] = new byte[30][];
                                    strSel = "((address > " + (devaddr << 8).ToString() + ") AND (address < " + ((devaddr + 1) << 8).ToString() + "))";
                                    devRows = (CfgDataSet.devicesRow[])(srvdata.devices.Select(strSel));
                                    foreach (CfgDataSet.devicesRow dr1 in devRows)
                                    {
                                        kod = ZBUSBase.GetCodeByTypeString(dr1.type);
                                        switch (kod)
                                        {
                                            case DEVICES.ZEUS_AOB:
                                                CfgDataSet.zeus_aobRow aob_row = srvdata.zeus_aob.FindByaddress(dr1.address);
                                                if (aob_row != null)
                                                {
                                                    iword = (byte)((aob_row.address & 0xFF) - 1);
                                                    if (Arr[4][iword] == null)
                                                        Arr[4][iword] = new byte[32];
                                                    strSel = "aob_address = " + aob_row.address.ToString();
                                                    loopRows = (CfgDataSet.zeus_loopRow[])srvdata.zeus_loop.Select(strSel);
                                                    foreach (CfgDataSet.zeus_loopRow lr1 in loopRows)
                                                    {
                                                        // Each AOB loop takes 4 bytes starting at
                                                        // 4*(loop-1), so 8 loops fill the page. The first
                                                        // byte adds flag 128 for no_off, 64 for scheme 2, 32
                                                        // for double_violation and 16 for auto_reset to the
                                                        // loop type code.
                                                        ibit = (byte)(4 * (lr1.loop_number - 1));
                                                        if (lr1.no_off == true)
                                                            Arr[4][iword][ibit] += 128;
                                                        if (lr1.scheme == 2)
                                                            Arr[4][iword][ibit] += 64;
                                                        if (lr1.double_violation == true)
                                                            Arr[4][iword][ibit] += 32;
                                                        if (lr1.auto_reset == true)
                                                            Arr[4][iword][ibit] += 16;
                                                        Arr[4][iword][ibit] += (byte)(int)ZBUSBase.GetZeusLoopTypeCodeByString(lr1.type);
                                                        // The delay and the zone offset from zone_start
                                                        // follow the flag byte.
                                                        Arr[4][iword][ibit + 1] = lr1.delay;
                                                        Arr[4][iword][ibit + 2] = (byte)(lr1.zone - klo_row.zone_start);
                                                        // The double-violation interval is kept within 1 to
                                                        // 30. Zero, negative or larger values become 30.
                                                        if (lr1.doubleViolationInterval <= 0 || lr1.doubleViolationInterval > 30)
                                                            Arr[4][iword][ibit + 3] = 30;
                                                        else
                                                            Arr[4][iword][ibit + 3] = lr1.doubleViolationInterval;
                                                    }
                                                }
                                                else
                                                {
                                                    // An AOB without its zeus_aob row gets a zeroed
                                                    // page.
                                                    iword = (byte)((dr1.address & 0xFF) - 1);
                                                    Arr[4][iword] = new byte[32];
                                                    for (int k1 = 0; k1 < 32; k1++)
                                                        Arr[4][iword][k1] = 0x00;
                                                }
                                                break;
                                            case DEVICES.ZEUS_RELAY_BOARD_8:
                                            case DEVICES.ZEUS_RELAY_BOARD_4:
                                                CfgDataSet.zeus_arbRow arb_row = srvdata.zeus_arb.FindByaddress(dr1.address);
                                                if (arb_row != null)
                                                {
                                                    iword = (byte)((arb_row.address & 0xFF) - 1);
                                                    if (Arr[4][iword] == null)
                                                        Arr[4][iword] = new byte[32];
                                                    strSel = "address = " + arb_row.address.ToString();
                                                    CfgDataSet.zeus_relaysRow[] relaysrows = (CfgDataSet.zeus_relaysRow[])srvdata.zeus_relays.Select(strSel);
                                                    foreach (CfgDataSet.zeus_relaysRow lr1 in relaysrows)
                                                    {
                                                        // Each relay takes 4 bytes: 128 for manual control
                                                        // plus the algorithm code, then the delay, then the
                                                        // duration low byte first.
                                                        ibit = (byte)(4 * (lr1.number - 1));
                                                        if (lr1.manual_control == true)
                                                            Arr[4][iword][ibit] += 128;
                                                        Arr[4][iword][ibit] += (byte)ZBUSBase.GetCodeByAlgorithmString(lr1.algorithm);
                                                        Arr[4][iword][ibit + 1] = lr1.delay;
                                                        Arr[4][iword][ibit + 2] = (byte)(lr1.duration & 0xFF);
                                                        Arr[4][iword][ibit + 3] = (byte)(lr1.duration >> 0x8);
                                                    }
                                                }
                                                else
                                                {
                                                    // A relay board without its zeus_arb row gets 15 in
                                                    // the first byte of each 4-byte relay slot and zeros
                                                    // elsewhere.
                                                    iword = (byte)((dr1.address & 0xFF) - 1);
                                                    Arr[4][iword] = new byte[32];
                                                    for (int k1 = 0; k1 < 32; k1++)
                                                        if (k1 % 4 == 0)
                                                            Arr[4][iword][k1] = 15;
                                                        else
                                                            Arr[4][iword][k1] = 0x00;
                                                }
                                                break;
                                        }
                                    }
                                    strSel = "((address > " + (devaddr << 8).ToString() + ") AND (address < " + ((devaddr + 1) << 8).ToString() + "))";
                                    CfgDataSet.zeus_arbRow[] arbrows = (CfgDataSet.zeus_arbRow[])srvdata.zeus_arb.Select(strSel);
                                    foreach (CfgDataSet.zeus_arbRow ar1 in arbrows)
                                    {
                                        // The relay board with low byte n goes to volume 4 + n.
                                        // Low bytes 1 to 30 map to volumes 5 to 34, just below the
                                        // name volumes at 35.
                                        iword = (byte)(0x4 + (ar1.address & 0xFF));
                                        eKod = ZBUSBase.GetCodeByTypeString(ar1.modification);
                                        // The modification sets 4 or 8 pages, one per relay. Any
                                        // other value skips the board entirely.
                                        switch (eKod)
                                        {
                                            case DEVICES.ZEUS_RELAY_BOARD_4:
                                                Arr[iword] = new byte[4][];
                                                break;
                                            case DEVICES.ZEUS_RELAY_BOARD_8:
                                                Arr[iword] = new byte[8][];
                                                break;
                                            default:
                                                continue;
                                        }
                                        strSel = "arb_address = " + (ar1.address).ToString();
                                        CfgDataSet.arb_loopsRow[] looprows = (CfgDataSet.arb_loopsRow[])srvdata.arb_loops.Select(strSel);
                                        foreach (CfgDataSet.arb_loopsRow lr1 in looprows)
                                        {
                                            // Each relay page has one byte per AOB line and one
                                            // bit per loop that drives the relay. Relay 2 fed by
                                            // loop 3 of AOB 1 sets bit 2 of byte 0 on page 1.
                                            ibit = (byte)(lr1.relay_number - 1);
                                            byte lineNumber = (byte)((lr1.aob_address & 0xFF) - 1);
                                            byte nbit = (byte)(lr1.loop_number - 1);
                                            if (Arr[iword][ibit] == null)
                                                Arr[iword][ibit] = new byte[30];
                                            Arr[iword][ibit][lineNumber] += (byte)(1 << nbit);
                                        }
                                    }
                                    // Volume 35 holds loop names, two 14-byte names per 28-byte
                                    // page. Its 120 pages cover 30 AOBs with 8 loops each.
                                    Arr[35] = new byte[120][];
                                    strSel = "((aob_address > " + (devaddr << 8).ToString() + ") AND (aob_address < " + ((devaddr + 1) << 8).ToString() + "))";
                                    loopRows = (CfgDataSet.zeus_loopRow[])srvdata.zeus_loop.Select(strSel);
                                    foreach (CfgDataSet.zeus_loopRow lr1 in loopRows)
                                    {
                                        // The slot is (AOB low byte - 1) * 8 + loop - 1. AOB 3
                                        // loop 2 gives slot 17, which is page 8, byte 14.
                                        ibit = (byte)(((lr1.aob_address & 0xFF) - ((ulong)1)) * 8 + lr1.loop_number - ((ulong)1));
                                        byte side = (byte)((ibit % 2) * 14);
                                        ibit /= 2;
                                        if (Arr[35][ibit] == null)
                                            Arr[35][ibit] = new byte[28];
                                        arr = Encoding.Convert(Encoding.Unicode, Encoding.GetEncoding(1251), Encoding.Unicode.GetBytes(lr1.text));
                                        try
                                        {
                                            // Names are encoded in Windows-1251 as for the panel
                                            // groups. A failed copy is logged and that name is
                                            // skipped.
                                            Array.Copy(arr, 0x0, Arr[35][ibit], side, lr1.text.Length);
                                        }
                                        catch (Exception ex1)
                                        {
                                            PelreVikMain.AddException(ex1);
                                        }
                                    }
                                    // Volume 36 holds zone names, two per page, by offset from
                                    // zone_start.
                                    Arr[36] = new byte[120][];
                                    strSel = "klo_address = " + devaddr.ToString();
                                    foreach (CfgDataSet.zones_gRow zr1 in zonerows)
                                    {
                                        // A zone offset of 5 lands on page 2 at byte 14.
                                        ibit = (byte)((zr1.number - klo_row.zone_start) / 2);
                                        byte side = (byte)(((zr1.number - klo_row.zone_start) % 2) * 14);
                                        if (Arr[36][ibit] == null)
                                            Arr[36][ibit] = new byte[28];
                                        arr = Encoding.Convert(Encoding.Unicode, Encoding.GetEncoding(1251), Encoding.Unicode.GetBytes(zr1.text));
                                        try
                                        {
                                            Array.Copy(arr, 0x0, Arr[36][ibit], side, zr1.text.Length);
                                        }
                                        catch (Exception ex1)
                                        {
                                            PelreVikMain.AddException(ex1);
                                        }
                                    }
                                    // Volume 37 holds group names, two per page, by offset from
                                    // group_start.
                                    Arr[37] = new byte[120][];
                                    strSel = "klo_address = " + devaddr.ToString();
                                    CfgDataSet.groups_gRow[] gr2rows = (CfgDataSet.groups_gRow[])srvdata.groups_g.Select(strSel);
                                    foreach (CfgDataSet.groups_gRow gr3 in gr2rows)
                                    {
                                        // A group offset of 4 lands on page 2 at byte 0.
                                        ibit = (byte)((gr3.number - klo_row.group_start) / 2);
                                        byte side = (byte)(((gr3.number - klo_row.group_start) % 2) * 14);
                                        if (Arr[37][ibit] == null)
                                            Arr[37][ibit] = new byte[28];
                                        arr = Encoding.Convert(Encoding.Unicode, Encoding.GetEncoding(1251), Encoding.Unicode.GetBytes(gr3.text));
                                        try
                                        {
                                            Array.Copy(arr, 0x0, Arr[37][ibit], side, gr3.text.Length);
                                        }
                                        catch (Exception ex1)
                                        {
                                            PelreVikMain.AddException(ex1);
                                        }
                                    }
                                }
                                else Arr = null;
                                break;
                            // The numpr 20 layout repeats the steps above with an 8-byte header
                            // page and a shorter loop record.
                            case 20:
                                if (klo_row != null)
                                {
                                    Arr = new byte[38][][];
                                    Arr[1] = new byte[32][];
                                    Arr[1][0] = new byte[8];

                                    Arr[1][0][0] = (byte)(klo_row.group_final - klo_row.group_start + 1);
                                    Arr[1][0][1] = (byte)(klo_row.group_start & 0xFF);
                                    Arr[1][0][2] = (byte)(klo_row.group_start >> 0x8);
                                    Arr[1][0][3] = (byte)(klo_row.zone_final - klo_row.zone_start + 1);
                                    Arr[1][0][4] = (byte)(klo_row.zone_start & 0xFF);
                                    Arr[1][0][5] = (byte)(klo_row.zone_start >> 0x8);
                                    // Bytes 6 and 7 add answer_timeout and check_per_day, each cut
                                    // to one byte.
                                    Arr[1][0][6] = (byte)klo_row.answer_timeout;
                                    Arr[1][0][7] = (byte)klo_row.check_per_day;

                                    strSel = "((address > " + (devaddr << 8).ToString() + ") AND (address < " + ((devaddr + 1) << 8).ToString() + "))";
                                    devRows = (CfgDataSet.devicesRow[])(srvdata.devices.Select(strSel));
                                    if (devRows != null)
                                    {
                                        Arr[1][1] = new byte[31];
                                        for (address = 0; address < (ulong)Arr[1][1].Length; address++)
                                            Arr[1][1][address] = 0x00;
                                        foreach (CfgDataSet.devicesRow dr1 in devRows)
                                            if (GetString.isDeviceStrickOut(devaddr, dr1.address, strickedDev) == false)
                                                Arr[1][1][dr1.address & 0xFF] = (byte)ZBUSBase.GetCodeByTypeString(dr1.type);
                                    }
                                    // This pass fills the AOB and local panel pages from 2 on, as
                                    // in the first layout.
                                    foreach (CfgDataSet.devicesRow dr1 in devRows)
                                    {
                                        eKod = ZBUSBase.GetCodeByTypeString(dr1.type);
                                        switch (eKod)
                                        {
                                            case DEVICES.ZEUS_RELAY_BOARD_8:
                                            case DEVICES.ZEUS_RELAY_BOARD_4:
                                                break;
                                            case DEVICES.ZEUS_AOB:
                                                CfgDataSet.zeus_aobRow aob_row = srvdata.zeus_aob.FindByaddress(dr1.address);
                                                if (aob_row != null)
                                                {
                                                    byte aobnumber = (byte)(dr1.address & 0xFF);
                                                    Arr[1][aobnumber + 1] = new byte[32];
                                                    if (aob_row.has_bvi)
                                                        Arr[1][aobnumber + 1][0] += 2;
                                                    strSel = "aob_address = " + dr1.address.ToString();
                                                    CfgDataSet.lpu_groupsRow[] eveningGrouprows = (CfgDataSet.lpu_groupsRow[])srvdata.lpu_groups.Select(strSel);
                                                    foreach (CfgDataSet.lpu_groupsRow grr1 in eveningGrouprows)
                                                    {
                                                        iword = (byte)(((grr1.group - klo_row.group_start) / 8) + 2);//2 т.к. первый байт и второй число байт вечерних групп
                                                        ibit = (byte)((grr1.group - klo_row.group_start) % 8);
                                                        Arr[1][aobnumber + 1][iword] += (byte)(1 << (int)ibit);
                                                    }
                                                }
                                                else
                                                {
                                                    byte aobnumber = (byte)(dr1.address & 0xFF);
                                                    Arr[1][aobnumber + 1] = new byte[32];
                                                    for (int k1 = 0; k1 < 32; k1++)
                                                        Arr[1][aobnumber + 1][k1] = 0x00;
                                                }
                                                break;
                                            case DEVICES.ZEUS_LOCAL_PANEL:
                                                CfgDataSet.zeus_alpuRow alpu_row = srvdata.zeus_alpu.FindByaddress(dr1.address);
                                                if (alpu_row != null)
                                                {
                                                    byte alpunumber = (byte)(dr1.address & 0xFF);
                                                    Arr[1][alpunumber + 1] = new byte[32];
                                                    if (alpu_row.sound_off == false)
                                                        Arr[1][alpunumber + 1][0]++;
                                                    strSel = "alpu_address = " + dr1.address.ToString();
                                                    CfgDataSet.alpu_groupsRow[] eveningGrouprows = (CfgDataSet.alpu_groupsRow[])srvdata.alpu_groups.Select(strSel);
                                                    foreach (CfgDataSet.alpu_groupsRow grr1 in eveningGrouprows)
                                                    {
                                                        iword = (byte)(((grr1.group - klo_row.group_start) / 8) + 2);//2 т.к. первый байт и второй число байт вечерних групп
                                                        ibit = (byte)((grr1.group - klo_row.group_start) % 8);
                                                        Arr[1][alpunumber + 1][iword] += (byte)(1 << (int)ibit);
                                                    }
                                                }
                                                break;
                                            default:
                                                continue;
                                        }
                                    }
                                    // This builds the same group-loop map as volume 2 of the first
                                    // layout.
                                    Arr[2] = new byte[240][];
                                    strSel = "klo_address = " + devaddr.ToString();
                                    CfgDataSet.groups_gRow[] groups_grows = (CfgDataSet.groups_gRow[])srvdata.groups_g.Select(strSel);
                                    foreach (CfgDataSet.groups_gRow gr1 in groups_grows)
                                    {
                                        strSel = "group = " + gr1.number;
                                        CfgDataSet.group_zones_gRow[] groupzonerows = (CfgDataSet.group_zones_gRow[])srvdata.group_zones_g.Select(strSel);
                                        foreach (CfgDataSet.group_zones_gRow grr1 in groupzonerows)
                                        {
                                            strSel = "zone = " + grr1.zone;
                                            loopRows = (CfgDataSet.zeus_loopRow[])srvdata.zeus_loop.Select(strSel);
                                            foreach (CfgDataSet.zeus_loopRow lr1 in loopRows)
                                            {
                                                iword = (byte)(gr1.number - klo_row.group_start);
                                                ibit = (byte)((lr1.aob_address & 0xFF) - 1);
                                                if (Arr[2][iword] == null)
                                                    Arr[2][iword] = new byte[30];
                                                Arr[2][iword][ibit] |= (byte)(1 << (lr1.loop_number - 1));
                                            }
                                        }
                                    }
                                    // This builds the same zone map as the first layout: 128 for
                                    // zones that are not joint, plus the type code.
                                    Arr[3] = new byte[8][];
                                    strSel = "klo_address = " + devaddr.ToString();
                                    foreach (CfgDataSet.zones_gRow zr1 in zonerows)
                                    {
                                        iword = (byte)((zr1.number - klo_row.zone_start) / 32);
                                        ibit = (byte)((zr1.number - klo_row.zone_start) % 32);
                                        if (Arr[3][iword] == null)
                                            Arr[3][iword] = new byte[32];
                                        if (zr1.joint == false)
                                            Arr[3][iword][ibit] += 128;

                                        Arr[3][iword][ibit] += (byte)ZBUSBase.GetZeusZoneTypeCodeByString(zr1.type);
                                    }
                                    // In this layout each loop record fills only 3 of its 4 bytes,
                                    // and the fourth stays zero because no double-violation
                                    // interval is written.
                                    Arr[4] = new byte[30][];
                                    strSel = "((address > " + (devaddr << 8).ToString() + ") AND (address < " + ((devaddr + 1) << 8).ToString() + "))";
                                    devRows = (CfgDataSet.devicesRow[])(srvdata.devices.Select(strSel));
                                    foreach (CfgDataSet.devicesRow dr1 in devRows)
                                    {
                                        kod = ZBUSBase.GetCodeByTypeString(dr1.type);
                                        switch (kod)
                                        {
                                            case DEVICES.ZEUS_AOB:
                                                CfgDataSet.zeus_aobRow aob_row = srvdata.zeus_aob.FindByaddress(dr1.address);
                                                if (aob_row != null)
                                                {
                                                    iword = (byte)((aob_row.address & 0xFF) - 1);
                                                    if (Arr[4][iword] == null)
                                                        Arr[4][iword] = new byte[32];
                                                    strSel = "aob_address = " + aob_row.address.ToString();
                                                    loopRows = (CfgDataSet.zeus_loopRow[])srvdata.zeus_loop.Select(strSel);
                                                    foreach (CfgDataSet.zeus_loopRow lr1 in loopRows)
                                                    {
                                                        ibit = (byte)(4 * (lr1.loop_number - 1));
                                                        if (lr1.no_off == true)
                                                            Arr[4][iword][ibit] += 128;
                                                        if (lr1.scheme == 2)
                                                            Arr[4][iword][ibit] += 64;
                                                        if (lr1.double_violation == true)
                                                            Arr[4][iword][ibit] += 32;
                                                        if (lr1.auto_reset == true)
                                                            Arr[4][iword][ibit] += 16;
                                                        Arr[4][iword][ibit] += (byte)(int)ZBUSBase.GetZeusLoopTypeCodeByString(lr1.type);
                                                        Arr[4][iword][ibit + 1] = lr1.delay;
                                                        Arr[4][iword][ibit + 2] = (byte)(lr1.zone - klo_row.zone_start);
                                                    }
                                                }
                                                else
                                                {
                                                    iword = (byte)((dr1.address & 0xFF) - 1);
                                                    Arr[4][iword] = new byte[32];
                                                    for (int k1 = 0; k1 < 32; k1++)
                                                        Arr[4][iword][k1] = 0x00;
                                                }
                                                break;
                                            case DEVICES.ZEUS_RELAY_BOARD_8:
                                            case DEVICES.ZEUS_RELAY_BOARD_4:
                                                CfgDataSet.zeus_arbRow arb_row = srvdata.zeus_arb.FindByaddress(dr1.address);
                                                if (arb_row != null)
                                                {
                                                    iword = (byte)((arb_row.address & 0xFF) - 1);
                                                    if (Arr[4][iword] == null)
                                                        Arr[4][iword] = new byte[32];
                                                    strSel = "address = " + arb_row.address.ToString();
                                                    CfgDataSet.zeus_relaysRow[] relaysrows = (CfgDataSet.zeus_relaysRow[])srvdata.zeus_relays.Select(strSel);
                                                    foreach (CfgDataSet.zeus_relaysRow lr1 in relaysrows)
                                                    {
                                                        ibit = (byte)(4 * (lr1.number - 1));
                                                        if (lr1.manual_control == true)
                                                            Arr[4][iword][ibit] += 128;
                                                        Arr[4][iword][ibit] += (byte)ZBUSBase.GetCodeByAlgorithmString(lr1.algorithm);
                                                        Arr[4][iword][ibit + 1] = lr1.delay;
                                                        Arr[4][iword][ibit + 2] = (byte)(lr1.duration & 0xFF);
                                                        Arr[4][iword][ibit + 3] = (byte)(lr1.duration >> 0x8);
                                                    }
                                                }
                                                else
                                                {
                                                    iword = (byte)((dr1.address & 0xFF) - 1);
                                                    Arr[4][iword] = new byte[32];
                                                    for (int k1 = 0; k1 < 32; k1++)
                                                        if (k1 % 4 == 0)
                                                            Arr[4][iword][k1] = 15;
                                                        else
                                                            Arr[4][iword][k1] = 0x00;
                                                }
                                                break;
                                        }
                                    }
                                    // The relay-board maps at volumes 5 to 34 are built exactly as
                                    // in the first layout.
                                    strSel = "((address > " + (devaddr << 8).ToString() + ") AND (address < " + ((devaddr + 1) << 8).ToString() + "))";
                                    CfgDataSet.zeus_arbRow[] arbrows = (CfgDataSet.zeus_arbRow[])srvdata.zeus_arb.Select(strSel);
                                    foreach (CfgDataSet.zeus_arbRow ar1 in arbrows)
                                    {
                                        iword = (byte)(0x4 + (ar1.address & 0xFF));
                                        eKod = ZBUSBase.GetCodeByTypeString(ar1.modification);
                                        switch (eKod)
                                        {
                                            case DEVICES.ZEUS_RELAY_BOARD_4:
                                                Arr[iword] = new byte[4][];
                                                break;
                                            case DEVICES.ZEUS_RELAY_BOARD_8:
                                                Arr[iword] = new byte[8][];
                                                break;
                                            default:
                                                continue;
                                        }
                                        strSel = "arb_address = " + (ar1.address).ToString();
                                        CfgDataSet.arb_loopsRow[] looprows = (CfgDataSet.arb_loopsRow[])srvdata.arb_loops.Select(strSel);
                                        foreach (CfgDataSet.arb_loopsRow lr1 in looprows)
                                        {
                                            ibit = (byte)(lr1.relay_number - 1);
                                            byte lineNumber = (byte)((lr1.aob_address & 0xFF) - 1);
                                            byte nbit = (byte)(lr1.loop_number - 1);
                                            if (Arr[iword][ibit] == null)
                                                Arr[iword][ibit] = new byte[30];
                                            Arr[iword][ibit][lineNumber] += (byte)(1 << nbit);
                                        }
                                    }
                                    // The loop, zone and group names follow the same two-per-page
                                    // scheme as the first layout.
                                    Arr[35] = new byte[120][];
                                    strSel = "((aob_address > " + (devaddr << 8).ToString() + ") AND (aob_address < " + ((devaddr + 1) << 8).ToString() + "))";
                                    loopRows = (CfgDataSet.zeus_loopRow[])srvdata.zeus_loop.Select(strSel);
                                    foreach (CfgDataSet.zeus_loopRow lr1 in loopRows)
                                    {
                                        ibit = (byte)(((lr1.aob_address & 0xFF) - ((ulong)1)) * 8 + lr1.loop_number - ((ulong)1));
                                        byte side = (byte)((ibit % 2) * 14);
                                        ibit /= 2;
                                        if (Arr[35][ibit] == null)
                                            Arr[35][ibit] = new byte[28];
                                        arr = Encoding.Convert(Encoding.Unicode, Encoding.GetEncoding(1251), Encoding.Unicode.GetBytes(lr1.text));
                                        try
                                        {
                                            Array.Copy(arr, 0x0, Arr[35][ibit], side, lr1.text.Length);
                                        }
                                        catch (Exception ex1)
                                        {
                                            PelreVikMain.AddException(ex1);
                                        }
                                    }
                                    Arr[36] = new byte[120][];
                                    foreach (CfgDataSet.zones_gRow zr1 in zonerows)
                                    {
                                        ibit = (byte)((zr1.number - klo_row.zone_start) / 2);
                                        byte side = (byte)(((zr1.number - klo_row.zone_start) % 2) * 14);
                                        if (Arr[36][ibit] == null)
                                            Arr[36][ibit] = new byte[28];
                                        arr = Encoding.Convert(Encoding.Unicode, Encoding.GetEncoding(1251), Encoding.Unicode.GetBytes(zr1.text));
                                        try
                                        {
                                            Array.Copy(arr, 0x0, Arr[36][ibit], side, zr1.text.Length);
                                        }
                                        catch (Exception ex1)
                                        {
                                            PelreVikMain.AddException(ex1);
                                        }
                                    }
                                    Arr[37] = new byte[120][];
                                    strSel = "klo_address = " + devaddr.ToString();
                                    CfgDataSet.groups_gRow[] gr2rows = (CfgDataSet.groups_gRow[])srvdata.groups_g.Select(strSel);
                                    foreach (CfgDataSet.groups_gRow gr3 in gr2rows)
                                    {
                                        ibit = (byte)((gr3.number - klo_row.group_start) / 2);
                                        byte side = (byte)(((gr3.number - klo_row.group_start) % 2) * 14);
                                        if (Arr[37][ibit] == null)
                                            Arr[37][ibit] = new byte[28];
                                        arr = Encoding.Convert(Encoding.Unicode, Encoding.GetEncoding(1251), Encoding.Unicode.GetBytes(gr3.text));
                                        try
                                        {
                                            Array.Copy(arr, 0x0, Arr[37][ibit], side, gr3.text.Length);
                                        }
                                        catch (Exception ex1)
                                        {
                                            PelreVikMain.AddException(ex1);
                                        }
                                    }
                                }
                                else Arr = null;
                                break;
                        }
                        break;
                    case DEVICES.REMOTE_TABLE:
                        // The remote table is configured from its vt_pair rows. Without any rows,
                        // Arr stays null and no header is written.
                        strSel = "address = " + devaddr.ToString();
                        CfgDataSet.vt_pairRow[] pairRows = (CfgDataSet.vt_pairRow[])srvdata.vt_pair.Select(strSel);
                        if (pairRows.Length > 0)
                        {
                            Arr = new byte[2][][];

                            // Volume 1 has 26 pages of 10 three-byte pair records: a mode code,
                            // then pair_base low byte first. Pair 23 lands on page 2, byte 9.
                            Arr[1] = new byte[26][];
                            foreach (CfgDataSet.vt_pairRow pr1 in pairRows)
                            {
                                iword = (byte)(pr1.pair_number / 10);
                                ibit = (byte)((pr1.pair_number % 10) * 3);
                                if (Arr[1][iword] == null)
                                    Arr[1][iword] = new byte[30];
                                Arr[1][iword][ibit] = (byte)ZBUSBase.GetRTModeCodeByString(pr1.pair_type);
                                Arr[1][iword][ibit + 1] = (byte)(pr1.pair_base & 0xFF);
                                Arr[1][iword][ibit + 2] = (byte)(pr1.pair_base >> 0x8);
                            }
                        }
                        else
                            Arr = null;
                        break;
                    case DEVICES.MODBUS_ADAPTER_RW:
                        // Both Modbus adapter types build from the address alone, because no
                        // device row is read for adapter types.
                        Arr = ZBUSBase.GetConfigAdapterRW(srvdata, devaddr);
                        break;
                    case DEVICES.MODBUS_ADAPTERMB_RW:
                        Arr = ZBUSBase.GetConfigAdapterMBRW(srvdata, devaddr);
                        break;
                    case DEVICES.UNKNOWN:
                        // Nothing is built for an unknown type. Arr stays null and only this log
                        // entry remains.
                        PelreVikMain.AddUserLogEntry(string.Format("Тип устройства неизвестен для {0:x}", devaddr));
                        break;
                }
                // Volume 0 is rebuilt for every non-null result and replaces anything a builder
                // put there. Page 0 holds the file name, page 1 the timestamp and page 2 the
                // description, each 20 bytes and zero-padded.
                if (Arr != null)
                {
                    Arr[0] = new byte[3][];
                    Arr[0][0] = new byte[20];
                    Arr[0][1] = new byte[20];
                    Arr[0][2] = new byte[20];
                    for (int i1 = 0; i1 < 3; i1++)
                        for (int j1 = 0; j1 < 20; j1++)
                            Arr[0][i1][j1] = 0x00;
                    DateTime dt1 =DateTime.Now;
                    // The timestamp is written as day.month.year hour:minute:second from the local
                    // clock. The day is not padded and the other parts are padded to two digits.
                    string str1 = String.Format("{2}.{1,2:d2}.{0,2:d2} {3,2:d2}:{4,2:d2}:{5,2:d2}" ,
                        dt1.Year, dt1.Month, dt1.Day, dt1.Hour, dt1.Minute, dt1.Second);
                    arr = Encoding.ASCII.GetBytes(str1);
                    try
                    {
                        // The copy is capped at 20 bytes to fit the page.
                        Array.Copy(arr, 0x0, Arr[0][1], 0x0, arr.Length > 20 ? 20 : arr.Length);
                    }
                    catch (Exception ex1)
                    {
                        PelreVikMain.AddException(ex1);
                    }
                    // Splitting on ':' and '\\' keeps only the last path segment, the bare file
                    // name.
                    string[] fName = filename.Split(new char[] { ':', '\\' });
                    arr = Encoding.Convert(Encoding.Unicode, Encoding.GetEncoding(1251), Encoding.Unicode.GetBytes(fName[fName.Length - 1]));
                    try
                    {
                        // The file name is encoded in Windows-1251 and cut to 20 bytes, like the
                        // other header strings.
                        Array.Copy(arr, 0x0, Arr[0][0], 0x0, arr.Length > 20 ? 20 : arr.Length);
                    }
                    catch (Exception ex1)
                    {
                        PelreVikMain.AddException(ex1);
                    }
                    // The description page is written only when the device row was found, so it
                    // stays zeroed for adapters.
                    if (devUstRow != null)
                    {
                        string description = devUstRow.Description;
                        if (description != null && description.Length > 0)
                            arr = Encoding.Convert(Encoding.Unicode, Encoding.GetEncoding(1251), Encoding.Unicode.GetBytes(description));
                        try
                        {
                            Array.Copy(arr, 0x0, Arr[0][2], 0x0, arr.Length > 20 ? 20 : arr.Length);
                        }
                        catch (Exception ex1)
                        {
                            PelreVikMain.AddException(ex1);
                        }
                    }
                    // This entry logs the datetime argument and the encoded file name.
                    PelreVikMain.AddUserLogEntry(string.Format("GetInitConfigData: {0} {1}",
                        datetime, Arr[0][0] != null ? StaticFunction.getDataText(Arr[0][0]) : "null",
                                  Arr[0][2] != null ? StaticFunction.getDataText(Arr[0][2]) : "null"));
                }
                if(Arr != null)
                {
                   
                    // A full dump is logged only for the E panels and the two Modbus adapter
                    // types.
                    if ((kod == DEVICES.PH_E_PANEL) || (kod == DEVICES.PHE_E_PANEL)||(kod == DEVICES.MODBUS_ADAPTERMB_RW)||  (kod == DEVICES.MODBUS_ADAPTER_RW) )
                    {
                        PelreVikMain.AddUserLogEntry(string.Format("Устройство адрес {0} число томов {1}", devaddr, Arr.Length));
                        for (int i1 = 0; i1 < Arr.Length; i1++)
                        {
                            if (Arr[i1] != null)
                            {
                                // Volumes and pages are numbered from 1 in these entries, so
                                // Arr[i1] is reported as volume i1+1.
                                PelreVikMain.AddUserLogEntry(string.Format("Устройство адрес {0} том {1} число страниц {2}", devaddr, i1 + 1, Arr[i1].Length));
                                for (int j1 = 0; j1 < Arr[i1].Length; j1++)
                                    if (Arr[i1][j1] != null)
                                    {
                                        PelreVikMain.AddUserLogEntry(string.Format("Устройство адрес {0} том {1}  страницa {2} число байт {3}", devaddr, i1 + 1, j1 + 1, Arr[i1][j1].Length));
                                        PelreVikMain.AddUserLogEntry(string.Format(" адрес {0} том {1}  страницa {2} - {3}", devaddr, i1 + 1, j1 + 1, StaticFunction.getDataText(Arr[i1][j1])));
                                    }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure while reading rows or filling volumes ends up here: the user is
                // warned and the exception is logged.
                MessageBox.Show("Не удается  получить необходимую для записи информацию.\n" +
                    "Возможно открыт поврежденный  файл  конфигурации. Или созданный в более ранней версии программы"
                    , "Внимание", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                PelreVikMain.AddException(ex);
            }
            // After an exception this may be a partly filled array rather than null.
            return Arr;
        }
    }
}
