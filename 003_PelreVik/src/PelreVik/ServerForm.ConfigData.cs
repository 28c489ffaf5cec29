/*
 * Builds the configuration image for one device as a jagged array indexed [block][row][byte],
 * using the srvdata tables and the device's address. The device type comes from the devices table,
 * or is forced to the Modbus read/write adapter type when isadapter is set. One switch branch then
 * fills the blocks for that type, either inline or by handing the work to a ZBUSBase builder. If
 * an array was produced, block 0 is then overwritten with a header: file name, timestamp and
 * device description. Along the way the method reads AdapterAddress, TargetNetworkTree and
 * filename. It records network-setting problems in error_interface_param and
 * listAdrForerror_interface_param, and reports failures in a message box before returning whatever
 * data holds.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Net.Sockets;
using System.Data;
using ZBUS;

namespace PelreVik
{
    public partial class ServerForm : BaseForm
    {
        /// <summary>
        /// Returns null when no branch produces an array: an unknown type, a type no case handles,
        /// a controller without its settings row, or a remote table without pairs. Otherwise it
        /// returns an outer array whose length is fixed by the branch. Blocks the branch never
        /// touches stay null. Rows inside a block are allocated only when something is written to
        /// them, so callers must expect null rows.
        /// </summary>
        private byte[][][] GetConfigData(ulong address, bool isadapter)
        {
            // Scratch indices shared by every branch. Their meaning changes from use to use: row
            // within a block, byte offset within a row, block number, or loop counter. Each use
            // assigns them before reading, so no value carries from one branch into another.
            ulong address1, address2, amod;
            byte address3;
            // Holds the code-page bytes of the latest name that was converted. The header code
            // below reuses it, so its last value can end up in header row 2 when the device has no
            // description.
            byte[] temptxt = null;
            // Stays UNKNOWN when no devices row matches the address, which routes the call to the
            // UNKNOWN case and its error message.
            DEVICES devtype = DEVICES.UNKNOWN;
            byte[][][] data = null;
            // Copied from the device row and passed to several ZBUSBase builders. For ZEUS_LC it
            // picks between the two layouts. It stays 0 for adapters and for addresses without a
            // row.
            uint NumPR = 0;
            // Stays null for adapters. It is passed to the delegated builders and later supplies
            // the header description.
            CfgDataSet.devicesRow devRow = null;
            // Filled in the PH_E_ROUTER address-table step and read again by the following
            // broadcast-list step. That second step checks it for null, so it must keep the value
            // from the first step.
            List<CfgDataSet.devicesRow> sortlist = null;
            try
            {
                // The adapter path skips the devices lookup entirely, so devRow stays null and
                // NumPR stays 0.
                if (isadapter)
                {
                    devtype = DEVICES.MODBUS_ADAPTER_RW;
                }
                else
                {
                    // Typed DataSet primary-key lookup. It returns null when no row has this
                    // address, in which case devtype stays UNKNOWN.
                    devRow = srvdata.devices.FindByaddress(address);
                    if (devRow != null)
                    {
                        // Maps the row's type text to a DEVICES code. That code alone picks the
                        // switch branch below.
                        devtype = ZBUS.ZBUSBase.GetCodeByTypeString(devRow.type);
                    }
                    if (devRow != null)
                    {
                        NumPR = (uint)devRow.NumPR;
                    }

                }
                // Each branch either leaves data null or allocates the outer array and fills some
                // of its blocks. Any type without a case falls to default and leaves data null, so
                // no header is written and the method returns null.
                switch (devtype)
                {
                    case DEVICES.PH_PANEL:
                    case DEVICES.PHE_PANEL:
                    case DEVICES.PHE_C_PANEL:
                    case DEVICES.PHE_E_PANEL:
                    case DEVICES.PH_C_PANEL:
                    case DEVICES.PH_E_PANEL:
                        // The panel builder fills data through the ref argument, so it both
                        // allocates the outer array and fills it. The same address is passed as
                        // its first two arguments.
                        GetConfigPlat(address, address, ref data, devtype);
                        break;
                    case DEVICES.HOCHIKI_LC:
                        // The whole array comes from the ZBUSBase builder, which receives the
                        // dataset and the device row. Whatever it returns, including null, becomes
                        // the result before the header step.
                        data = ZBUSBase.GetConfigHochiki_LC(srvdata, devRow);
                        break;
                    case DEVICES.UNITEST_LC:
                        // Handled the same way as the previous case, with a different ZBUSBase
                        // builder.
                        data = ZBUSBase.GetConfigUnitest_LC(srvdata, devRow);
                        break;
                    case DEVICES.PH_ROUTER:
                    case DEVICES.PH_E_ROUTER:
                        // Both router types share the child-type map in block 3. Only PH_E_ROUTER
                        // gets 30 blocks, because the steps below write blocks 6 and 7 and hand
                        // the array to AddCommutatirToms.
                        if (devtype == DEVICES.PH_ROUTER)
                        {
                            data = new byte[4][][];
                        }
                        else
                        {
                            data = new byte[30][][];
                        }
                        // Eight rows of 32 bytes give 256 slots, one for each possible low byte of
                        // a child address. Each slot receives that child's type code.
                        data[3] = new byte[8][];
                        // Declared inside this case section, but the whole switch body is one
                        // scope, so later cases reuse databaseselect and devices. Each case
                        // assigns them before reading.
                        string  databaseselect;
                        // Child devices carry the parent address in the bits above their low byte.
                        // For router 0x12 the lower bound is 0x1200, which excludes the router
                        // itself, and a child such as 0x1245 passes the filter.
                        databaseselect = "((address > " + (address << 8) + ") AND (address < " + ((address + 0x100) << 8) + "))";
                        // DataTable.Select returns an empty array rather than null when nothing
                        // matches, so the loop then simply does nothing.
                        CfgDataSet.devicesRow[] devices= (CfgDataSet.devicesRow[])srvdata.devices.Select(databaseselect);
                        if (devices != null)
                        {
                            foreach (CfgDataSet.devicesRow device_row in devices)
                            {
                                // The tree node key is the device address in decimal. When
                                // AdapterAddress is nonzero, its decimal text is put in front. For
                                // example, adapter 3 and device 4677 give the key "34677".
                                string tn_key = "";
                                if (AdapterAddress == 0)
                                {
                                    tn_key = device_row.address.ToString();
                                }
                                else
                                {
                                    tn_key = AdapterAddress.ToString() + device_row.address.ToString();
                                }
                                // Searches the whole tree, including nested nodes, for nodes with
                                // that key. The first match decides whether the device is
                                // included.
                                TreeNode[] cur_node = TargetNetworkTree.Nodes.Find(tn_key, true);
                                // A child whose tree node is drawn with strikeout gets no entry in
                                // the map, so its slot keeps the value 0.
                                if ((cur_node[0].NodeFont == null) || (!cur_node[0].NodeFont.Strikeout))
                                {
                                    // Splits the child's low byte into a row and a column. For
                                    // example, 0x45 (69) gives row 69 / 32 = 2 and column 69 % 32
                                    // = 5, so the type lands in data[3][2][5].
                                    address1 = device_row.address & 0xFF;
                                    address1 = address1 / 0x20;
                                    address2 = device_row.address & 0xFF;
                                    address2 = address2 % 0x20;
                                    // Rows are created only when a child falls into them. A new
                                    // row is zeroed first, so unused slots read as 0.
                                    if (data[3][address1] == null)
                                    {
                                        data[3][address1] = new byte[0x20];
                                        for (amod = 0; amod < (ulong)data[3][address1].Length; amod++)
                                        {
                                            data[3][address1][amod] = 0;
                                        }
                                    }
                                    // The DEVICES code is narrowed to one byte. Only its low 8
                                    // bits reach the image.
                                    data[3][address1][address2] = (byte)ZBUSBase.GetCodeByTypeString(device_row.type);
                                }
                            }
                        }
                        // The rest of this case runs only for PH_E_ROUTER. It builds block 6
                        // (network parameters), then block 7 (broadcast list), then calls
                        // AddCommutatirToms.
                        if (devtype == DEVICES.PH_E_ROUTER)
                        {
                            databaseselect = "((address > " + (address << 8) + ") AND (address < " + ((address + 0x100) << 8) + "))";
                            // Same children as above, but sorted by ascending address. That order
                            // decides the sequence of entries in block 6.
                            devices = (CfgDataSet.devicesRow[])srvdata.devices.Select(databaseselect, "address ASC");
                            sortlist = null;
                            if (devices != null)
                            {

                                // A fresh list is created for each call. AddSeviceInSortList fills
                                // it from the selected rows, and the resulting order and count
                                // drive the row layout below.
                                sortlist = new List<CfgDataSet.devicesRow>();
                                AddSeviceInSortList(devices, sortlist,false);
                                // Row 0 holds the router's own settings, and each following row
                                // holds two children. For example, 3 children give (3-1)/2+2 = 3
                                // rows and 4 children give 3/2+2 = 3 rows. With no children only
                                // row 0 exists.
                                int dataCount = (sortlist.Count > 0 ? (sortlist.Count - 1) / 2 + 2 : 1);
                                // Number of children in the last row. For 3 children, (3-1)%2+1 =
                                // 1, so the last row's second half becomes filler. For 4 children
                                // it is 2.
                                int int1249 = (sortlist.Count > 0 ? (sortlist.Count - 1) % 2 + 1 : 0);
                                int endcycle = 0;
                                // Block 6 gets exactly dataCount rows: row 0 plus one row per pair
                                // of children.
                                data[6] = new byte[dataCount][];

                                int clc = 0;
                                CfgDataSet.tcp_ipRow tirow = null;
                                // The router's own network row. Its "Down" fields go into row 0.
                                tirow = srvdata.tcp_ip.FindByaddress(address);
                                // Row 0 layout: IP at bytes 0-3, mask at 4-7, gateway at 8-11,
                                // incoming port at 12-13 and outgoing port at 14-15.
                                data[6][0] = new byte[16];
                                if (tirow != null)
                                {
                                    // Writes each address as four bytes into block 6, row 0, at
                                    // byte offsets 0, 4 and 8.
                                    ZBUSBase.SetIPAdress(data, 6, 0, 0, tirow.IpAdresDown);
                                    ZBUSBase.SetIPAdress(data, 6, 0, 4, tirow.MaskaDown);
                                    ZBUSBase.SetIPAdress(data, 6, 0, 8, tirow.ShlusDown);
                                    // Ports are stored low byte first. For example, port 5020
                                    // (0x139C) becomes 0x9C, 0x13.
                                    data[6][0][12] = (byte)(tirow.PortIn % 0x100);
                                    data[6][0][13] = (byte)(tirow.PortIn / 0x100);
                                    data[6][0][14] = (byte)(tirow.PortOut % 0x100);
                                    data[6][0][15] = (byte)(tirow.PortOut / 0x100);
                                    if ((data[6][0][0] == 0x00 && data[6][0][1] == 0x00 && data[6][0][2] == 0x00 && data[6][0][3] == 0x00) || (data[6][0][0] == 0xFF && data[6][0][1] == 0xFF && data[6][0][2] == 0xFF && data[6][0][3] == 0xFF))
                                    {
                                        // The flag and the address list are shared form state that
                                        // collects every address with bad network settings. Each
                                        // address is appended followed by a comma.
                                        error_interface_param = true;
                                        PelreVikMain.AddUserLogEntry(string.Format("для {0:x} не заданы настройки сети {1}", address,
                                            data[6][0][0]));
                                        listAdrForerror_interface_param += string.Format(" {0:x},", ZBUSBase.GetAddressString(address));
                                    }
                                }
                                else
                                {
                                    // Without a network row for the router, row 0 is filled with
                                    // 0xFF and the router is reported as having no settings.
                                    for (int int12 = 0; int12 < data[6][0].Length; int12++)
                                        data[6][0][int12] = 0xff;
                                    PelreVikMain.AddUserLogEntry(string.Format("для {0} не заданы настройки сети", address, address));
                                    error_interface_param = true;
                                     listAdrForerror_interface_param += string.Format(" {0:x},", ZBUSBase.GetAddressString(address));

                                }
                                // Each child row is 30 bytes holding two 15-byte entries, at
                                // offsets 0 and 15.
                                for (int int071 = 1; int071 < dataCount; int071++)
                                {
                                    data[6][int071] = new byte[0x1E];
                                    // Every row except the last takes two children. The last row
                                    // takes int1249, so the children left over after the full rows
                                    // fill it exactly.
                                    endcycle = (int071 != dataCount - 1) ? 2 : int1249;
                                    for (int int072 = 0; int072 < 2; int072++)
                                    {
                                        CfgDataSet.tcp_ipRow tirow1 = null;
                                        // Slots past the end of the children are padded with 0xFF
                                        // instead of being filled from sortlist.
                                        if (int072 < endcycle)
                                        {
                                            // clc is the running position in sortlist. It advances
                                            // only when a slot consumes a child, at the bottom of
                                            // the inner loop.
                                            tirow1 = srvdata.tcp_ip.FindByaddress((sortlist[clc]).address);
                                            if (tirow1 != null)
                                            {
                                                // Entry layout: child low byte at offset 0, IP at
                                                // 1-4, mask at 5-8, gateway at 9-12, incoming port
                                                // at 13-14 low byte first. Children have no outgoing
                                                // port in this layout.
                                                data[6][int071][int072 * 15] = (byte)(tirow1.address % 0x100);
                                                ZBUSBase.SetIPAdress(data, 6, int071, int072 * 15 + 1, tirow1.IPAdres);
                                                ZBUSBase.SetIPAdress(data, 6, int071, int072 * 15 + 5, tirow1.Maska);
                                                ZBUSBase.SetIPAdress(data, 6, int071, int072 * 15 + 9, tirow1.Shlus);
                                                data[6][int071][int072 * 15 + 13] = (byte)(tirow1.PortIn % 0x100);
                                                data[6][int071][int072 * 15 + 14] = (byte)(tirow1.PortIn / 0x100);
                                                // Applies the same unset-IP rule as row 0, to the
                                                // child's IP bytes at offsets 1 to 4 of its entry.
                                                if (
                                                    (data[6][int071][int072 * 15 + 1] == 0 && data[6][int071][int072 * 15 + 2] == 0 &&
                                                     data[6][int071][int072 * 15 + 3] == 0 &&
                                                     data[6][int071][int072 * 15 + 4] == 0) ||
                                                    (data[6][int071][int072 * 15 + 1] == 0xFF &&
                                                     data[6][int071][int072 * 15 + 2] == 0xFF &&
                                                     data[6][int071][int072 * 15 + 3] == 0xFF &&
                                                     data[6][int071][int072 * 15 + 4] == 0xFF))
                                                {
                                                    error_interface_param = true;
                                                    PelreVikMain.AddUserLogEntry(string.Format("для {0:x} не заданы настройки сети {1}",
                                                        sortlist[clc].address, data[6][int071][int072 * 15 + 1]));
                                                    listAdrForerror_interface_param += string.Format(" {0:x},", ZBUSBase.GetAddressString(sortlist[clc].address));
                                                }
                                            }
                                            else
                                            {
                                                // Fills from the start of this slot to the end of
                                                // the row. For slot 0 this also overwrites slot 1,
                                                // which the next pass rewrites if another child
                                                // follows.
                                                for (int int12 = 15 * int072; int12 < 30; int12++)
                                                    data[6][int071][int12] = 0xff;
                                                PelreVikMain.AddUserLogEntry(string.Format("для {0:x} не заданы настройки сети", ZBUSBase.GetAddressString(sortlist[clc].address)));
                                                error_interface_param = true;
                                                listAdrForerror_interface_param += string.Format(" {0:x},", sortlist[clc].address);
                                            }
                                        }
                                        else
                                        {
                                            // Filler for the unused second slot of the last row.
                                            for (int int12 = 15 * int072; int12 < 30; int12++)
                                                data[6][int071][int12] = 0xff;
                                        }
                                        // Advancing clc only for slots that were used keeps entry
                                        // s of row r mapped to child 2*(r-1)+s.
                                        if (int072 < endcycle)
                                        {
                                            clc++;
                                        }
                                    }
                                }
                            }
                        }
                        // Builds block 7 for the extended router from the broadcast address list.
                        if (devtype == DEVICES.PH_E_ROUTER)
                        {
                            StringBuilder sb =new StringBuilder( string.Format(" Формирование тома 8 для {0} ", address));
                            CfgDataSet.tcp_ipRow tirow2 = null;
                            tirow2 = srvdata.tcp_ip.FindByaddress(address);
                            // Needs both the router's own network row and the sorted child list.
                            // Otherwise the reason is only logged and block 7 stays null.
                            if ((tirow2 != null) && (sortlist != null))
                            {
                                List<uint> addresses = new List<uint>();
                                // broadcastListForming receives the router, its sorted children
                                // and an empty list, and appends addresses to that list. The loop
                                // below reads them back in order.
                                MainForm.broadcastListForming(srvdata, address, sortlist, addresses);
                                PelreVikMain.AddUserLogEntry(sb.ToString());
                                if ((addresses != null) && (addresses.Count > 0))
                                {
                                    int incount = 1;
                                    // At most 6 addresses fit. More than 6 is reported as an error
                                    // and only the first six are written.
                                    int endcount = (addresses.Count > 6 ? 6 : addresses.Count);
                                    if (addresses.Count > 6)
                                    {
                                        PelreVikMain.AddUserLogEntry(string.Format("для {0:x} число подсетей >6", address));
                                        error_interface_param = true;
                                        listAdrForerror_interface_param += string.Format(" {0:x} число подсетей >6,", ZBUSBase.GetAddressString(address));
                                    }
                                    // One 24-byte row, holding 6 addresses of 4 bytes each.
                                    // Positions that receive no address stay zero.
                                    data[7] = new byte[incount][];
                                    data[7][0] = new byte[24];
                                    for (int i1 = 0; i1 < 24; i1++)
                                    { data[7][0][i1] = 0; }
                                    for (int ta = 0; ta < endcount; ta++)
                                    {
                                        // Address ta goes to bytes ta*4 to ta*4+3, written by the
                                        // reversing helper.
                                        ZBUSBase.SetIPAdressReverse(data, 7, 0, ta * 4, addresses[ta]);
                                    }

                                }
                            }
                            else
                            {
                                sb.Append(" нет подчиненных или не заданы интерфейсеык параметры");
                                PelreVikMain.AddUserLogEntry(sb.ToString());
                            }
                        }
                        if (devtype == DEVICES.PH_E_ROUTER)
                        {
                            // Hands the 30-block array to ZBUSBase for the extended router's
                            // remaining blocks. This runs after blocks 3, 6 and 7 are already
                            // filled.
                            ZBUSBase.AddCommutatirToms(srvdata, address, data);
                        }
                       
                        break;
                    case DEVICES.FEM_GAS:
                    case DEVICES.FEM_WATER:
                    case DEVICES.FEM_FOAM:
                        // The three FEM types share one builder. It gets the type, the row and
                        // NumPR, and the returned array becomes data.
                        data = ZBUSBase.GetConfigMapt(srvdata, devtype, devRow, NumPR);
                        break;
                    case DEVICES.FEM_STORY:
                        // Delegated with only the dataset and the device row.
                        data = ZBUSBase.GetConfigMaptCB(srvdata, devRow);
                        break;
                    case DEVICES.PH_OUTPUT_VOLTAGE:
                    case DEVICES.PH_OUTPUT_RELAY:
                        // Both output types share one builder, which receives devtype to tell them
                        // apart.
                        data = ZBUSBase.GetConfigAmOutput(srvdata, devtype, devRow, NumPR);
                        break;
                    case DEVICES.PH_INPUT:
                        // Delegated with the row and NumPR.
                        data = ZBUSBase.GetConfigAmInput(srvdata, devRow, NumPR);
                        break;
                    case DEVICES.PUMP_STATION_3:
                    case DEVICES.PUMP_STATION_6:
                        // Both pump station types share one builder. Unlike the output builder, it
                        // is not passed devtype.
                        data = ZBUSBase.GetConfigBuns(srvdata, devRow, NumPR);
                        break;
                    case DEVICES.ZEUS_PANEL:
                        // ZEUS_PANEL uses 14 blocks: block 3 is the child-type map, block 4 the
                        // top-level mate devices, block 5 the two output settings, and blocks 6 to
                        // 13 the group names.
                        data = new byte[14][][];
                        data[3] = new byte[8][];
                        // Same child selection as in the router case, filling block 3 with the
                        // same 8 rows of 32 slots.
                        databaseselect = "((address > " + (address << 8) + ") AND (address < " + ((address + 0x100) << 8) + "))";
                        devices = (CfgDataSet.devicesRow[])srvdata.devices.Select(databaseselect);
                        if (devices != null)
                        {
                            foreach (CfgDataSet.devicesRow device_row in devices)
                            {
                                string tn_key = "";
                                if (AdapterAddress == 0)
                                {
                                    tn_key = device_row.address.ToString();
                                }
                                else
                                {
                                    tn_key = AdapterAddress.ToString() + device_row.address.ToString();
                                }
                                TreeNode[] cur_node = TargetNetworkTree.Nodes.Find(tn_key, true);
                                // Here an address with no tree node is skipped as well as a
                                // struck-out one, so only children shown in the tree enter the
                                // map.
                                if ((cur_node.Length > 0) && ((cur_node[0].NodeFont == null) || (!cur_node[0].NodeFont.Strikeout)))
                                {
                                    address1 = device_row.address & 0xFF;
                                    address1 = address1 / 0x20;
                                    address2 = device_row.address & 0xFF;
                                    address2 = address2 % 0x20;
                                    if (data[3][address1] == null)
                                    {
                                        data[3][address1] = new byte[0x20];
                                        for (amod = 0; amod < (ulong)data[3][address1].Length; amod++)
                                        {
                                            data[3][address1][amod] = 0;
                                        }
                                    }
                                    data[3][address1][address2] = (byte)ZBUSBase.GetCodeByTypeString(device_row.type);
                                }
                            }
                        }
                        // Block 4 maps top-level devices marked as mates, using their full address
                        // instead of a low byte.
                        data[4] = new byte[8][];
                        // Only addresses 1 to 255 are selected, so address / 32 is always a row
                        // from 0 to 7.
                        databaseselect = "(address < 256) AND (address > 0) AND (level_id = 'ZEUS_CB_MATE')";
                        devices = (CfgDataSet.devicesRow[])srvdata.devices.Select(databaseselect);
                        if (devices != null)
                        {
                            foreach (CfgDataSet.devicesRow device_row in devices)
                            {
                                // For example, mate address 70 gives row 2 and column 6. Mates are
                                // not checked against the tree.
                                address1 = device_row.address / 0x20;
                                address2 = device_row.address % 0x20;
                                if (data[4][address1] == null)
                                {
                                    data[4][address1] = new byte[0x20];
                                    for (amod = 0; amod < (ulong)data[4][address1].Length; amod++)
                                    {
                                        data[4][address1][amod] = 0;
                                    }
                                }
                                data[4][address1][address2] = (byte)ZBUSBase.GetCodeByTypeString(device_row.type);
                            }
                        }
                        // One 8-byte row. Output 1 uses bytes 0 to 3 and output 2 bytes 4 to 7,
                        // each as algorithm code, delay, then a 16-bit duration with the low byte
                        // first.
                        data[5] = new byte[1][];
                        data[5][0] = new byte[8];
                        // If the panel has no zeus_cb row, the field reads below throw. The outer
                        // catch then shows the error and returns the blocks built so far, without
                        // a header.
                        CfgDataSet.zeus_cbRow zeus_cb_row = srvdata.zeus_cb.FindByaddress(address);
                        data[5][0][0] = (byte)ZBUSBase.GetCodeByAlgorithmString(zeus_cb_row.algorithm1);
                        data[5][0][4] = (byte)ZBUSBase.GetCodeByAlgorithmString(zeus_cb_row.algorithm2);

                        data[5][0][1] = zeus_cb_row.delay1;
                        data[5][0][5] = zeus_cb_row.delay2;

                        // For example, duration 300 (0x012C) is stored as 0x2C then 0x01.
                        data[5][0][2] = (byte)(zeus_cb_row.duration1 & 0x00ff);
                        data[5][0][3] = (byte)(zeus_cb_row.duration1 >> 8);
                        data[5][0][6] = (byte)(zeus_cb_row.duration2 & 0x00ff);
                        data[5][0][7] = (byte)(zeus_cb_row.duration2 >> 8);
                        // address1 is reused as a block counter here. Blocks 6 to 13 each get 240
                        // empty rows.
                        for (address1 = 6; address1 < 14; address1++)
                        {
                            data[(int)address1] = new byte[240][];
                        }
                        // Walks every row of groups_g, not only the groups of this panel, so all
                        // group names go into the image.
                        foreach (CfgDataSet.groups_gRow gg_r in srvdata.groups_g)
                        {
                            // Each block holds 480 names, two 14-byte names per 28-byte row. For
                            // example, group 481 gives block 7, row 0, offset 0, and group 2 gives
                            // block 6, row 0, offset 14.
                            address1 = (uint)(6 + (gg_r.number - 1) / 480);
                            address2 = (uint)(((gg_r.number - 1) % 480) / 2);
                            amod = (uint)(14 * ((gg_r.number - 1) % 2));
                            if (data[(int)address1][address2] == null)
                            {
                                data[(int)address1][address2] = new byte[28];
                            }
                            // Converts the UTF-16 text to code page 1251, a single-byte encoding,
                            // so the byte count equals the character count.
                            temptxt = Encoding.Convert(Encoding.Unicode, Encoding.GetEncoding(1251), Encoding.Unicode.GetBytes(gg_r.text));
                            // Copies text.Length bytes into the name slot starting at offset amod.
                            Array.Copy(temptxt, 0, data[(int)address1][(int)address2], (int)amod, gg_r.text.Length);
                        }
                        break;
                    case DEVICES.ZEUS_LC:
                        {
                            // Controller settings: group and zone ranges, plus the timing fields
                            // used by layout 20. Both layouts check this row for null and leave
                            // data null when it is absent, so the method returns null.
                            CfgDataSet.zeus_kloRow zeus_klo = srvdata.zeus_klo.FindByaddress(address);
                            databaseselect = "klo_address = " + address.ToString();
                            // Zones of this controller, selected before the layout choice. They
                            // are used only for the zone-name block near the end of each layout.
                            CfgDataSet.zones_gRow[] zones_gd = (CfgDataSet.zones_gRow[])srvdata.zones_g.Select(databaseselect);
                            // NumPR 20 chooses the command-relay layout. Any other value, 19
                            // included, builds the standard layout.
                            switch (NumPR)
                            {
                                case 19: // Обычный КЛО
                                default:
                                    {
                                        if (zeus_klo != null)
                                        {
                                            // 38 blocks. Block 1 holds the header and per-device
                                            // rows, 2 maps groups to loops, 3 holds zone types, 4
                                            // holds loop and relay settings, 5 to 34 hold
                                            // relay-board loop maps, and 35 to 37 hold loop, zone
                                            // and group names.
                                            data = new byte[38][][];
                                            // том 1!!!!
                                            data[1] = new byte[32][];
                                            // Six header bytes: group count, first group number
                                            // (two bytes, low first), zone count, first zone
                                            // number (two bytes, low first).
                                            data[1][0] = new byte[6];

                                            // Counts are inclusive. For example, groups 10 to 25
                                            // give 25 - 10 + 1 = 16, and the start number 10 is
                                            // written as 10, 0.
                                            data[1][0][0] = (byte)(zeus_klo.group_final - zeus_klo.group_start + 1);
                                            data[1][0][1] = (byte)(zeus_klo.group_start & 255);
                                            data[1][0][2] = (byte)(zeus_klo.group_start >> 8);
                                            data[1][0][3] = (byte)(zeus_klo.zone_final - zeus_klo.zone_start + 1);
                                            data[1][0][4] = (byte)(zeus_klo.zone_start & 255);
                                            data[1][0][5] = (byte)(zeus_klo.zone_start >> 8);
                                            // Same child selection as the other panel cases.
                                            databaseselect = "((address > " + (address << 8) + ") AND (address < " + ((address + 0x100) << 8) + "))";
                                            devices = (CfgDataSet.devicesRow[])srvdata.devices.Select(databaseselect);
                                            if (devices != null)
                                            {
                                                // Row 1 is a 31-byte type map indexed directly by
                                                // each child's low byte.
                                                data[1][1] = new byte[31];
                                                for (amod = 0; amod < (ulong)data[1][1].Length; amod++)
                                                {
                                                    data[1][1][amod] = 0;
                                                }
                                                foreach (CfgDataSet.devicesRow device_row in devices)
                                                {
                                                    // Builds the tree key the same way as the router
                                                    // case, only inline: adapter prefix when nonzero,
                                                    // then the decimal address.
                                                    TreeNode[] cur_node = TargetNetworkTree.Nodes.Find((AdapterAddress == 0 ? "" : AdapterAddress.ToString()) + device_row.address.ToString(), true);
                                                    if ((cur_node[0].NodeFont == null) || (!cur_node[0].NodeFont.Strikeout))
                                                    {
                                                        data[1][1][device_row.address & 255] =
                                                            (byte)ZBUSBase.GetCodeByTypeString(device_row.type);
                                                    }
                                                }
                                            }
                                            // A second pass over the same children. This one
                                            // builds one 32-byte row per device, at data[1][low
                                            // byte + 1], because row 1 already holds the type map.
                                            // Relay boards get no row here.
                                            foreach (CfgDataSet.devicesRow device_row in devices)
                                            {
                                                TreeNode[] cur_node = TargetNetworkTree.Nodes.Find((AdapterAddress == 0 ? "" : AdapterAddress.ToString()) + device_row.address.ToString(), true);
                                                if ((cur_node[0].NodeFont == null) || (!cur_node[0].NodeFont.Strikeout))
                                                {
                                                    DEVICES devt = ZBUSBase.GetCodeByTypeString(device_row.type);
                                                    switch (devt)
                                                    {
                                                        case DEVICES.ZEUS_RELAY_BOARD_8:
                                                        case DEVICES.ZEUS_RELAY_BOARD_4:
                                                            break;
                                                        case DEVICES.ZEUS_AOB:
                                                            {
                                                                CfgDataSet.zeus_aobRow aob = srvdata.zeus_aob.FindByaddress(device_row.address);
                                                                if (aob != null)
                                                                {
                                                                    byte index1 = (byte)(device_row.address & 255);
                                                                    // Byte 0 holds flags, and bytes 2 onward form a bit
                                                                    // mask of the groups this device serves.
                                                                    data[1][index1 + 1] = new byte[32];
                                                                    if (aob.has_bvi)
                                                                    {
                                                                        // Bit value 2 of byte 0 marks an AOB that has a BVI.
                                                                        data[1][index1 + 1][0] += 2;
                                                                    }
                                                                    databaseselect = "aob_address = " + device_row.address.ToString();
                                                                    CfgDataSet.lpu_groupsRow[] lpu_groups = (CfgDataSet.lpu_groupsRow[])srvdata.lpu_groups.Select(databaseselect);
                                                                    foreach (CfgDataSet.lpu_groupsRow li in lpu_groups)
                                                                    {
                                                                        // Group positions are counted from group_start,
                                                                        // eight to a byte, starting at byte 2. For example,
                                                                        // start 10 and group 21 give offset 11, which is
                                                                        // byte 3, bit 3 (0x08).
                                                                        byte index2 = (byte)((li.group - zeus_klo.group_start) / 8 + 2);
                                                                        byte index3 = (byte)((li.group - zeus_klo.group_start) % 8);
                                                                        // Adding a bit works like setting it only while each
                                                                        // group appears once in lpu_groups for this device.
                                                                        data[1][index1 + 1][index2] += (byte)(1 << index3);
                                                                    }
                                                                }
                                                                else
                                                                {
                                                                    // An AOB with no zeus_aob row still gets an all-zero
                                                                    // row, so the row exists with no flags or groups.
                                                                    address3 = (byte)(device_row.address & 255);
                                                                    data[1][address3 + 1] = new byte[32];
                                                                    for (int inttemp = 0; inttemp < 32; inttemp++)
                                                                    {
                                                                        data[1][address3 + 1][inttemp] = 0;
                                                                    }
                                                                }
                                                                break;
                                                            }
                                                        case DEVICES.ZEUS_LOCAL_PANEL:
                                                            {
                                                                CfgDataSet.zeus_alpuRow alpu = srvdata.zeus_alpu.FindByaddress(device_row.address);
                                                                // A local panel with no alpu row gets no row at all,
                                                                // unlike an AOB.
                                                                if (alpu != null)
                                                                {
                                                                    address3 = (byte)(device_row.address & 255);
                                                                    data[1][address3 + 1] = new byte[32];
                                                                    // Bit value 1 of byte 0 is set when sound_off is
                                                                    // false.
                                                                    if (!alpu.sound_off)
                                                                    {
                                                                        data[1][address3 + 1][0]++;
                                                                    }

                                                                    databaseselect = "alpu_address = " + device_row.address.ToString();
                                                                    CfgDataSet.alpu_groupsRow[] alpu_groups = (CfgDataSet.alpu_groupsRow[])srvdata.alpu_groups.Select(databaseselect);
                                                                    foreach (CfgDataSet.alpu_groupsRow agi in alpu_groups)
                                                                    {
                                                                        // Same group bit mask as for AOB rows, built from
                                                                        // the panel's alpu_groups rows.
                                                                        byte index2 = (byte)((agi.group - zeus_klo.group_start) / 8 + 2);
                                                                        byte index3 = (byte)((agi.group - zeus_klo.group_start) % 8);
                                                                        data[1][address3 + 1][index2] += (byte)(1 << index3);
                                                                    }
                                                                }
                                                                break;
                                                            }
                                                        default:
                                                            break;
                                                    }
                                                }
                                            }
                                            // Block 2 has one 30-byte row per group, counted from
                                            // group_start. Byte k is a bit mask of the loops on
                                            // the AOB whose low byte is k + 1.
                                            data[2] = new byte[240][];
                                            databaseselect = "klo_address = " + address.ToString();
                                            // Only groups that belong to this controller are
                                            // mapped.
                                            CfgDataSet.groups_gRow[] groups_g = (CfgDataSet.groups_gRow[])srvdata.groups_g.Select(databaseselect);
                                            foreach (CfgDataSet.groups_gRow gg_r in groups_g)
                                            {
                                                ushort group =gg_r.number;
                                                // Follows each group to its zones, then each zone to
                                                // the loops assigned to it.
                                                databaseselect = "group = " + group.ToString();
                                                CfgDataSet.group_zones_gRow[] group_zones_gg =
                                                    (CfgDataSet.group_zones_gRow[])srvdata.group_zones_g.Select(databaseselect);
                                                foreach (CfgDataSet.group_zones_gRow gzg_r in group_zones_gg)
                                                {
                                                    ushort zone = gzg_r.zone;
                                                    databaseselect = "zone = " + zone.ToString();
                                                    CfgDataSet.zeus_loopRow[] zeus_loopr = (CfgDataSet.zeus_loopRow[])srvdata.zeus_loop.Select(databaseselect);
                                                    foreach (CfgDataSet.zeus_loopRow zl_r in zeus_loopr)
                                                    {
                                                        // For example, group_start 10, group 12 and loop 3
                                                        // on AOB low byte 5 give row 2, byte 4, bit value
                                                        // 0x04.
                                                        address1 = (uint)(gg_r.number - zeus_klo.group_start);
                                                        address2 = (uint)((zl_r.aob_address & 255) - 1);
                                                        if (data[2][address1] == null)
                                                        {
                                                            data[2][address1] = new byte[30];
                                                        }
                                                        // OR keeps the bit set once even when the same loop
                                                        // is reached through several zones.
                                                        data[2][address1][address2] |= (byte)(1 << (zl_r.loop_number - 1));
                                                    }
                                                }
                                            }
                                            // Block 3 holds one byte per zone, counted from
                                            // zone_start, 32 zones to a row.
                                            data[3] = new byte[8][];
                                            databaseselect = "klo_address = " + address.ToString();
                                            CfgDataSet.zones_gRow[] zones_g = (CfgDataSet.zones_gRow[])srvdata.zones_g.Select(databaseselect);
                                            foreach (CfgDataSet.zones_gRow zon_r in zones_g)
                                            {
                                                // For example, zone_start 1 and zone 40 give offset
                                                // 39, which is row 1, byte 7.
                                                address1 = (uint)((zon_r.number - zeus_klo.zone_start) / 32);
                                                address2 = (uint)((zon_r.number - zeus_klo.zone_start) % 32);
                                                if (data[3][address1] == null)
                                                {
                                                    data[3][address1] = new byte[0x20];
                                                }
                                                if (!zon_r.joint)
                                                {
                                                    // 0x80 marks a zone that is not joint. The zone type
                                                    // code is added into the lower bits.
                                                    data[3][address1][address2] += (byte)0x80;
                                                }
                                                data[3][address1][address2] += (byte)ZBUSBase.GetZeusZoneTypeCodeByString(zon_r.type);
                                            }
                                            // Block 4 has 30 rows, one for each AOB or relay
                                            // board, indexed by the device's low byte minus 1.
                                            // Each row holds eight 4-byte entries.
                                            data[4] = new byte[30][];
                                            databaseselect = "((address > " + (address << 8) + ") AND (address < " + ((address + 0x100) << 8) + "))";
                                            devices = (CfgDataSet.devicesRow[])srvdata.devices.Select(databaseselect);
                                            // The switch has no default, so other device types add
                                            // nothing to block 4.
                                            foreach (CfgDataSet.devicesRow device_row in devices)
                                            {
                                                DEVICES key = ZBUSBase.GetCodeByTypeString(device_row.type);
                                                switch (key)
                                                {
                                                    case DEVICES.ZEUS_AOB:
                                                        {
                                                            CfgDataSet.zeus_aobRow aob = srvdata.zeus_aob.FindByaddress(device_row.address);
                                                            if (aob != null)
                                                            {
                                                                // For example, AOB low byte 1 uses row 0.
                                                                address1 = (uint)((aob.address & 0x000000ff) - 1);
                                                                if (data[4][address1] == null)
                                                                {
                                                                    data[4][address1] = new byte[32];
                                                                }
                                                                databaseselect = "aob_address = " + aob.address.ToString();
                                                                CfgDataSet.zeus_loopRow[] loops = (CfgDataSet.zeus_loopRow[])srvdata.zeus_loop.Select(databaseselect);
                                                                foreach (CfgDataSet.zeus_loopRow aobLoop in loops)
                                                                {
                                                                    // Loop n starts at byte 4*(n-1), so loop 1 starts at
                                                                    // byte 0 and loop 8 at byte 28.
                                                                    address2 = (uint)(4 * (aobLoop.loop_number - 1));
                                                                    // Flag bits in the loop's first byte: 0x80 no_off,
                                                                    // 0x40 scheme 2, 0x20 double_violation, 0x10
                                                                    // auto_reset. The loop type code is added below
                                                                    // them.
                                                                    if (aobLoop.no_off)
                                                                    {
                                                                        data[4][address1][address2] += 0x80;
                                                                    }
                                                                    if (aobLoop.scheme == 2)
                                                                    {
                                                                        data[4][address1][address2] += 0x40;
                                                                    }
                                                                    if (aobLoop.double_violation)
                                                                    {
                                                                        data[4][address1][address2] += 0x20;
                                                                    }
                                                                    if (aobLoop.auto_reset)
                                                                    {
                                                                        data[4][address1][address2] += 0x10;
                                                                    }
                                                                    data[4][address1][address2] += (byte)ZBUSBase.GetZeusLoopTypeCodeByString(aobLoop.type);
                                                                    data[4][address1][address2 + 1] = aobLoop.delay;
                                                                    // Zone number counted from zone_start.
                                                                    data[4][address1][address2 + 2] = (byte)(aobLoop.zone - zeus_klo.zone_start);
                                                                    try
                                                                    {
                                                                        // The interval must be between 1 and 30. Zero,
                                                                        // negative or larger values are stored as 30.
                                                                        if (aobLoop.doubleViolationInterval <= 0 ||
                                                                            aobLoop.doubleViolationInterval > 30)
                                                                        {
                                                                            data[4][address1][address2 + 3] = 30;
                                                                        }
                                                                        else
                                                                        {
                                                                            data[4][address1][address2 + 3] =
                                                                                aobLoop.doubleViolationInterval;
                                                                        }
                                                                    }
                                                                    catch (Exception)
                                                                    {
                                                                        // Any exception while reading the interval also
                                                                        // stores 30, so a bad value does not stop the build.
                                                                        data[4][address1][address2 + 3] = 30;
                                                                    }
                                                                }
                                                            }
                                                            else
                                                            {
                                                                // An AOB without a zeus_aob row gets a zeroed
                                                                // settings row.
                                                                address3 = (byte)((device_row.address & 255) - 1);
                                                                data[4][address3] = new byte[32];
                                                                for (int inttemp = 0; inttemp < 32; inttemp++)
                                                                {
                                                                    data[4][address3][inttemp] = 0;
                                                                }
                                                            }
                                                            break;
                                                        }
                                                    case DEVICES.ZEUS_RELAY_BOARD_8:
                                                    case DEVICES.ZEUS_RELAY_BOARD_4:
                                                        {
                                                            // Relay boards share block 4 with AOBs. Because both
                                                            // are indexed by low byte, each device gets its own
                                                            // row.
                                                            CfgDataSet.zeus_arbRow arb = srvdata.zeus_arb.FindByaddress(device_row.address);
                                                            if (arb != null)
                                                            {
                                                                address1 = (uint)((arb.address & 0x000000ff) - 1);
                                                                if (data[4][address1] == null)
                                                                {
                                                                    data[4][address1] = new byte[32];
                                                                }
                                                                databaseselect = "address = " + arb.address.ToString();
                                                                CfgDataSet.zeus_relaysRow[] relays =
                                                                    (CfgDataSet.zeus_relaysRow[])
                                                                        srvdata.zeus_relays.Select(databaseselect);
                                                                foreach (CfgDataSet.zeus_relaysRow arbRelay in relays)
                                                                {
                                                                    // Relay n uses bytes 4*(n-1) to 4*(n-1)+3: flag and
                                                                    // algorithm byte, delay, then duration with the low
                                                                    // byte first.
                                                                    address2 = (uint)(4 * (arbRelay.number - 1));
                                                                    if (arbRelay.manual_control)
                                                                    {
                                                                        // 0x80 marks manual control. The algorithm code is
                                                                        // added below it.
                                                                        data[4][address1][address2] += 0x80;
                                                                    }
                                                                    data[4][address1][address2] +=
                                                                        (byte)ZBUSBase.GetCodeByAlgorithmString(arbRelay.algorithm);
                                                                    data[4][address1][address2 + 1] = arbRelay.delay;
                                                                    data[4][address1][address2 + 2] =
                                                                        (byte)(arbRelay.duration & 0x000000ff);
                                                                    data[4][address1][address2 + 3] =
                                                                        (byte)(arbRelay.duration >> 8);
                                                                }
                                                            }
                                                            else
                                                            {
                                                                // A relay board without a zeus_arb row gets 15 in
                                                                // the first byte of each relay entry and zero
                                                                // elsewhere.
                                                                address3 = (byte)((device_row.address & 255) - 1);
                                                                data[4][address3] = new byte[32];
                                                                for (int inttemp = 0; inttemp < 32; inttemp++)
                                                                {
                                                                    if (inttemp % 4 == 0)
                                                                    {
                                                                        data[4][address3][inttemp] = 15;
                                                                    }
                                                                    else
                                                                    {
                                                                        data[4][address3][inttemp] = 0;
                                                                    }

                                                                }
                                                            }


                                                            break;
                                                        }
                                                }
                                            }
                                            // Blocks 5 to 34 each belong to one relay board. They
                                            // are built from the zeus_arb rows of this
                                            // controller's children.
                                            databaseselect = "((address > " + (address << 8) + ") AND (address < " + ((address + 0x100) << 8) + "))";
                                            CfgDataSet.zeus_arbRow[] zeus_arb = (CfgDataSet.zeus_arbRow[])srvdata.zeus_arb.Select(databaseselect);
                                            foreach (CfgDataSet.zeus_arbRow zeusArb_row in zeus_arb)
                                            {
                                                // For example, relay board low byte 3 owns block 7.
                                                // Low bytes 1 to 30 cover blocks 5 to 34, just below
                                                // the name blocks.
                                                address1 = 4 + (zeusArb_row.address & 255);
                                                DEVICES modification = ZBUSBase.GetCodeByTypeString(zeusArb_row.modification);
                                                switch (modification)
                                                {
                                                    case DEVICES.ZEUS_RELAY_BOARD_4:
                                                        {
                                                            // The block has one row per relay, 4 or 8 depending
                                                            // on the board modification.
                                                            data[address1] = new byte[4][];
                                                            break;
                                                        }
                                                    case DEVICES.ZEUS_RELAY_BOARD_8:
                                                        {
                                                            data[address1] = new byte[8][];
                                                            break;
                                                        }
                                                    default:
                                                        // A board with any other modification gets no block,
                                                        // and its arb_loops rows are skipped.
                                                        continue;
                                                }
                                                databaseselect = "arb_address = " + zeusArb_row.address.ToString();
                                                CfgDataSet.arb_loopsRow[] arbLoops =
                                                    (CfgDataSet.arb_loopsRow[])srvdata.arb_loops.Select(databaseselect);
                                                foreach (CfgDataSet.arb_loopsRow arbl_row in arbLoops)
                                                {
                                                    // Row = relay number minus 1, byte = AOB low byte
                                                    // minus 1, bit = loop number minus 1. Each 30-byte
                                                    // row lists, per AOB, the loops that drive that
                                                    // relay.
                                                    address2 = (uint)(arbl_row.relay_number - 1);
                                                    address3 = (byte)((arbl_row.aob_address & 255) - 1);
                                                    amod = (uint)(arbl_row.loop_number - 1);
                                                    if (data[(int)address1][address2] == null)
                                                    {
                                                        data[(int)address1][address2] = new byte[30];
                                                    }
                                                    // For example, relay 2, AOB low byte 5 and loop 4
                                                    // add 0x08 to data[7][1][4] for board 3.
                                                    data[(int)address1][address2][address3] += (byte)(1 << ((int)amod));
                                                }
                                            }
                                            // Block 35 holds loop names, two 14-byte names per
                                            // 28-byte row. Its 120 rows cover 30 AOBs with 8 loops
                                            // each.
                                            data[35] = new byte[120][];
                                            databaseselect = "((aob_address > " + (address << 8) + ") AND (aob_address < " + ((address + 0x100) << 8) + "))";
                                            CfgDataSet.zeus_loopRow[] zeusLoop = (CfgDataSet.zeus_loopRow[])srvdata.zeus_loop.Select(databaseselect);
                                            foreach (CfgDataSet.zeus_loopRow zeusLoop_row in zeusLoop)
                                            {
                                                // Gives the loop's overall position. For example,
                                                // AOB low byte 2 and loop 3 give (2-1)*8 + 3 - 1 =
                                                // 10, which is row 5, offset 0.
                                                address1 = (uint)(((zeusLoop_row.aob_address & 0x000000FF) - 1) * 8 + zeusLoop_row.loop_number - 1);
                                                address2 = (byte)((address1 % 2) * 14);
                                                address1 /= 2;
                                                if (data[35][address1] == null)
                                                {
                                                    data[35][address1] = new byte[28];
                                                }
                                                // Loop names are converted to code page 1251 and
                                                // copied just like the group names.
                                                temptxt = Encoding.Convert(Encoding.Unicode, Encoding.GetEncoding(1251),
                                                                           Encoding.Unicode.GetBytes(zeusLoop_row.text));
                                                Array.Copy(temptxt, 0, data[35][address1], (int)address2, zeusLoop_row.text.Length);
                                            }
                                            // Block 36 holds zone names, two per row, counted from
                                            // zone_start. It uses the zones selected before the
                                            // layout choice.
                                            data[36] = new byte[120][];
                                            foreach (CfgDataSet.zones_gRow zon_r in zones_gd)
                                            {
                                                // For example, zone_start 1 and zone 4 give offset
                                                // 3, which is row 1, offset 14.
                                                address1 = (uint)((zon_r.number - zeus_klo.zone_start) / 2);
                                                address2 = (byte)(((zon_r.number - zeus_klo.zone_start) % 2) * 14);
                                                if (data[36][address1] == null)
                                                {
                                                    data[36][address1] = new byte[28];
                                                }
                                                temptxt = Encoding.Convert(Encoding.Unicode, Encoding.GetEncoding(1251), Encoding.Unicode.GetBytes(zon_r.text));
                                                Array.Copy(temptxt, 0, data[36][address1], (int)address2, zon_r.text.Length);
                                            }
                                            // Block 37 holds group names of this controller, two
                                            // per row, counted from group_start.
                                            data[37] = new byte[120][];
                                            databaseselect = "klo_address = " + address.ToString();
                                            CfgDataSet.groups_gRow[] groups_g37 = (CfgDataSet.groups_gRow[])srvdata.groups_g.Select(databaseselect);
                                            foreach (CfgDataSet.groups_gRow group_r in groups_g37)
                                            {
                                                // For example, group_start 10 and group 15 give
                                                // offset 5, which is row 2, offset 14.
                                                address1 = (uint)((group_r.number - zeus_klo.group_start) / 2);
                                                address2 = (byte)(((group_r.number - zeus_klo.group_start) % 2) * 14);
                                                if (data[37][address1] == null)
                                                {
                                                    data[37][address1] = new byte[28];
                                                }
                                                temptxt = Encoding.Convert(Encoding.Unicode, Encoding.GetEncoding(1251), Encoding.Unicode.GetBytes(group_r.text));
                                                Array.Copy(temptxt, 0, data[37][address1], (int)address2, group_r.text.Length);
                                            }
                                        }
                                       
                                    }
                                    break;
                                // Same blocks and layout as the standard branch, except that the
                                // block 1 header is 8 bytes long and adds two timing bytes.
                                case 20://------ КЛО с командным реле
                                    {
                                        if (zeus_klo != null)
                                        {
                                            data = new byte[38][][];
                                            // том 1!!!!
                                            data[1] = new byte[32][];

                                            // The header grows to 8 bytes. Bytes 0 to 5 match the
                                            // standard layout.
                                            data[1][0] = new byte[8];//36  поставили 8 байт в Томе 1 для хранения в том 1 настроек КЛО

                                            data[1][0][0] = (byte)(zeus_klo.group_final - zeus_klo.group_start + 1);
                                            data[1][0][1] = (byte)(zeus_klo.group_start & 255);
                                            data[1][0][2] = (byte)(zeus_klo.group_start >> 8);
                                            data[1][0][3] = (byte)(zeus_klo.zone_final - zeus_klo.zone_start + 1);
                                            data[1][0][4] = (byte)(zeus_klo.zone_start & 255);
                                            data[1][0][5] = (byte)(zeus_klo.zone_start >> 8);
                                            // Byte 6 holds answer_timeout and byte 7 holds
                                            // check_per_day, each cut to one byte.
                                            data[1][0][6] = (byte)(zeus_klo.answer_timeout);
                                            data[1][0][7] = (byte)(zeus_klo.check_per_day);

                                            // Children are selected by the same range filter as
                                            // the standard layout.
                                            databaseselect = "((address > " + (address << 8) + ") AND (address < " + ((address + 0x100) << 8) + "))";
                                            devices = (CfgDataSet.devicesRow[])srvdata.devices.Select(databaseselect);
                                            if (devices != null)
                                            {
                                                // Child-type map indexed by low byte, filled as in
                                                // the standard layout.
                                                data[1][1] = new byte[31];
                                                for (amod = 0; amod < (ulong)data[1][1].Length; amod++)
                                                {
                                                    data[1][1][amod] = 0;
                                                }
                                                foreach (CfgDataSet.devicesRow device_row in devices)
                                                {
                                                    TreeNode[] cur_node = TargetNetworkTree.Nodes.Find((AdapterAddress == 0 ? "" : AdapterAddress.ToString()) + device_row.address.ToString(), true);
                                                    if ((cur_node[0].NodeFont == null) || (!cur_node[0].NodeFont.Strikeout))
                                                    {
                                                        data[1][1][device_row.address & 255] =
                                                            (byte)ZBUSBase.GetCodeByTypeString(device_row.type);
                                                    }
                                                }
                                            }
                                            // Per-device rows at data[1][low byte + 1]: AOB flags
                                            // and group masks, and local-panel sound flag and
                                            // group masks.
                                            foreach (CfgDataSet.devicesRow device_row in devices)
                                            {
                                                TreeNode[] cur_node = TargetNetworkTree.Nodes.Find((AdapterAddress == 0 ? "" : AdapterAddress.ToString()) + device_row.address.ToString(), true);
                                                if ((cur_node[0].NodeFont == null) || (!cur_node[0].NodeFont.Strikeout))
                                                {
                                                    DEVICES devt = ZBUSBase.GetCodeByTypeString(device_row.type);
                                                    switch (devt)
                                                    {
                                                        case DEVICES.ZEUS_RELAY_BOARD_8:
                                                        case DEVICES.ZEUS_RELAY_BOARD_4:
                                                            break;
                                                        case DEVICES.ZEUS_AOB:
                                                            {
                                                                CfgDataSet.zeus_aobRow aob = srvdata.zeus_aob.FindByaddress(device_row.address);
                                                                if (aob != null)
                                                                {
                                                                    byte index1 = (byte)(device_row.address & 255);
                                                                    data[1][index1 + 1] = new byte[32];
                                                                    if (aob.has_bvi)
                                                                    {
                                                                        data[1][index1 + 1][0] += 2;
                                                                    }
                                                                    databaseselect = "aob_address = " + device_row.address.ToString();
                                                                    CfgDataSet.lpu_groupsRow[] lpu_groups = (CfgDataSet.lpu_groupsRow[])srvdata.lpu_groups.Select(databaseselect);
                                                                    foreach (CfgDataSet.lpu_groupsRow li in lpu_groups)
                                                                    {
                                                                        // Group bit mask counted from group_start, eight
                                                                        // groups per byte from byte 2, as in the standard
                                                                        // layout.
                                                                        byte index2 = (byte)((li.group - zeus_klo.group_start) / 8 + 2);
                                                                        byte index3 = (byte)((li.group - zeus_klo.group_start) % 8);
                                                                        data[1][index1 + 1][index2] += (byte)(1 << index3);
                                                                    }
                                                                }
                                                                else
                                                                {
                                                                    address3 = (byte)(device_row.address & 255);
                                                                    data[1][address3 + 1] = new byte[32];
                                                                    for (int inttemp = 0; inttemp < 32; inttemp++)
                                                                    {
                                                                        data[1][address3 + 1][inttemp] = 0;
                                                                    }
                                                                }
                                                                break;
                                                            }
                                                        case DEVICES.ZEUS_LOCAL_PANEL:
                                                            {
                                                                CfgDataSet.zeus_alpuRow alpu = srvdata.zeus_alpu.FindByaddress(device_row.address);
                                                                if (alpu != null)
                                                                {
                                                                    address3 = (byte)(device_row.address & 255);
                                                                    data[1][address3 + 1] = new byte[32];
                                                                    if (!alpu.sound_off)
                                                                    {
                                                                        data[1][address3 + 1][0]++;
                                                                    }

                                                                    databaseselect = "alpu_address = " + device_row.address.ToString();
                                                                    CfgDataSet.alpu_groupsRow[] alpu_groups = (CfgDataSet.alpu_groupsRow[])srvdata.alpu_groups.Select(databaseselect);
                                                                    foreach (CfgDataSet.alpu_groupsRow agi in alpu_groups)
                                                                    {
                                                                        byte index2 = (byte)((agi.group - zeus_klo.group_start) / 8 + 2);
                                                                        byte index3 = (byte)((agi.group - zeus_klo.group_start) % 8);
                                                                        data[1][address3 + 1][index2] += (byte)(1 << index3);
                                                                    }
                                                                }
                                                                break;
                                                            }
                                                        default:
                                                            break;
                                                    }
                                                }
                                            }
                                            // Group-to-loop map with one 30-byte row per group,
                                            // where each bit marks one AOB loop.
                                            data[2] = new byte[240][];
                                            databaseselect = "klo_address = " + address.ToString();
                                            CfgDataSet.groups_gRow[] groups_g = (CfgDataSet.groups_gRow[])srvdata.groups_g.Select(databaseselect);
                                            foreach (CfgDataSet.groups_gRow gg_r in groups_g)
                                            {
                                                ushort group = gg_r.number;
                                                databaseselect = "group = " + group.ToString();
                                                CfgDataSet.group_zones_gRow[] group_zones_gg =
                                                    (CfgDataSet.group_zones_gRow[])srvdata.group_zones_g.Select(databaseselect);
                                                foreach (CfgDataSet.group_zones_gRow gzg_r in group_zones_gg)
                                                {
                                                    ushort zone = gzg_r.zone;
                                                    databaseselect = "zone = " + zone.ToString();
                                                    CfgDataSet.zeus_loopRow[] zeus_loopr = (CfgDataSet.zeus_loopRow[])srvdata.zeus_loop.Select(databaseselect);
                                                    foreach (CfgDataSet.zeus_loopRow zl_r in zeus_loopr)
                                                    {
                                                        // Row is group minus group_start; byte is AOB low
                                                        // byte minus 1; bit is loop minus 1.
                                                        address1 = (uint)(gg_r.number - zeus_klo.group_start);
                                                        address2 = (uint)((zl_r.aob_address & 255) - 1);
                                                        if (data[2][address1] == null)
                                                        {
                                                            data[2][address1] = new byte[30];
                                                        }
                                                        data[2][address1][address2] |= (byte)(1 << (zl_r.loop_number - 1));
                                                    }
                                                }
                                            }
                                            // Zone type bytes, 32 per row, with 0x80 for non-joint
                                            // zones.
                                            data[3] = new byte[8][];
                                            databaseselect = "klo_address = " + address.ToString();
                                            CfgDataSet.zones_gRow[] zones_g = (CfgDataSet.zones_gRow[])srvdata.zones_g.Select(databaseselect);
                                            foreach (CfgDataSet.zones_gRow zon_r in zones_g)
                                            {
                                                address1 = (uint)((zon_r.number - zeus_klo.zone_start) / 32);
                                                address2 = (uint)((zon_r.number - zeus_klo.zone_start) % 32);
                                                if (data[3][address1] == null)
                                                {
                                                    data[3][address1] = new byte[0x20];
                                                }
                                                if (!zon_r.joint)
                                                {
                                                    data[3][address1][address2] += (byte)0x80;
                                                }
                                                data[3][address1][address2] += (byte)ZBUSBase.GetZeusZoneTypeCodeByString(zon_r.type);
                                            }
                                            // Loop and relay settings, one 32-byte row per device
                                            // low byte minus 1.
                                            data[4] = new byte[30][];
                                            databaseselect = "((address > " + (address << 8) + ") AND (address < " + ((address + 0x100) << 8) + "))";
                                            devices = (CfgDataSet.devicesRow[])srvdata.devices.Select(databaseselect);
                                            foreach (CfgDataSet.devicesRow device_row in devices)
                                            {
                                                DEVICES key = ZBUSBase.GetCodeByTypeString(device_row.type);
                                                switch (key)
                                                {
                                                    case DEVICES.ZEUS_AOB:
                                                        {
                                                            CfgDataSet.zeus_aobRow aob = srvdata.zeus_aob.FindByaddress(device_row.address);
                                                            if (aob != null)
                                                            {
                                                                address1 = (uint)((aob.address & 0x000000ff) - 1);
                                                                if (data[4][address1] == null)
                                                                {
                                                                    data[4][address1] = new byte[32];
                                                                }
                                                                databaseselect = "aob_address = " + aob.address.ToString();
                                                                CfgDataSet.zeus_loopRow[] loops = (CfgDataSet.zeus_loopRow[])srvdata.zeus_loop.Select(databaseselect);
                                                                foreach (CfgDataSet.zeus_loopRow aobLoop in loops)
                                                                {
                                                                    // Four bytes per loop: flags with type, delay,
                                                                    // relative zone, and the clamped double-violation
                                                                    // interval.
                                                                    address2 = (uint)(4 * (aobLoop.loop_number - 1));
                                                                    if (aobLoop.no_off)
                                                                    {
                                                                        data[4][address1][address2] += 0x80;
                                                                    }
                                                                    if (aobLoop.scheme == 2)
                                                                    {
                                                                        data[4][address1][address2] += 0x40;
                                                                    }
                                                                    if (aobLoop.double_violation)
                                                                    {
                                                                        data[4][address1][address2] += 0x20;
                                                                    }
                                                                    if (aobLoop.auto_reset)
                                                                    {
                                                                        data[4][address1][address2] += 0x10;
                                                                    }
                                                                    data[4][address1][address2] += (byte)ZBUSBase.GetZeusLoopTypeCodeByString(aobLoop.type);
                                                                    data[4][address1][address2 + 1] = aobLoop.delay;
                                                                    data[4][address1][address2 + 2] = (byte)(aobLoop.zone - zeus_klo.zone_start);
                                                                    try
                                                                    {
                                                                        // Intervals outside 1 to 30, and exceptions while
                                                                        // reading the interval, both store 30.
                                                                        if (aobLoop.doubleViolationInterval <= 0 || aobLoop.doubleViolationInterval > 30)
                                                                        {
                                                                            data[4][address1][address2 + 3] = 30;
                                                                        }
                                                                        else
                                                                        {
                                                                            data[4][address1][address2 + 3] = aobLoop.doubleViolationInterval;
                                                                        }
                                                                    }
                                                                    catch (Exception)
                                                                    {
                                                                        data[4][address1][address2 + 3] = 30;
                                                                    }
                                                                }
                                                            }
                                                            else
                                                            {
                                                                address3 = (byte)((device_row.address & 255) - 1);
                                                                data[4][address3] = new byte[32];
                                                                for (int inttemp = 0; inttemp < 32; inttemp++)
                                                                {
                                                                    data[4][address3][inttemp] = 0;
                                                                }
                                                            }
                                                            break;
                                                        }
                                                    case DEVICES.ZEUS_RELAY_BOARD_8:
                                                    case DEVICES.ZEUS_RELAY_BOARD_4:
                                                        {
                                                            CfgDataSet.zeus_arbRow arb = srvdata.zeus_arb.FindByaddress(device_row.address);
                                                            if (arb != null)
                                                            {
                                                                address1 = (uint)((arb.address & 0x000000ff) - 1);
                                                                if (data[4][address1] == null)
                                                                {
                                                                    data[4][address1] = new byte[32];
                                                                }
                                                                databaseselect = "address = " + arb.address.ToString();
                                                                CfgDataSet.zeus_relaysRow[] relays = (CfgDataSet.zeus_relaysRow[])srvdata.zeus_relays.Select(databaseselect);
                                                                foreach (CfgDataSet.zeus_relaysRow arbRelay in relays)
                                                                {
                                                                    // Four bytes per relay: manual flag with algorithm,
                                                                    // delay, then duration low byte first.
                                                                    address2 = (uint)(4 * (arbRelay.number - 1));
                                                                    if (arbRelay.manual_control)
                                                                    {
                                                                        data[4][address1][address2] += 0x80;
                                                                    }
                                                                    data[4][address1][address2] +=
                                                                        (byte)ZBUSBase.GetCodeByAlgorithmString(arbRelay.algorithm);
                                                                    data[4][address1][address2 + 1] = arbRelay.delay;
                                                                    data[4][address1][address2 + 2] =
                                                                        (byte)(arbRelay.duration & 0x000000ff);
                                                                    data[4][address1][address2 + 3] =
                                                                        (byte)(arbRelay.duration >> 8);
                                                                }
                                                            }
                                                            else
                                                            {
                                                                // Default relay rows: 15 in each relay's first byte.
                                                                address3 = (byte)((device_row.address & 255) - 1);
                                                                data[4][address3] = new byte[32];
                                                                for (int inttemp = 0; inttemp < 32; inttemp++)
                                                                {
                                                                    if (inttemp % 4 == 0)
                                                                    {
                                                                        data[4][address3][inttemp] = 15;
                                                                    }
                                                                    else
                                                                    {
                                                                        data[4][address3][inttemp] = 0;
                                                                    }

                                                                }
                                                            }


                                                            break;
                                                        }
                                                }
                                            }
                                            // One block per relay board from block 5 on, with 4 or
                                            // 8 rows depending on the modification.
                                            databaseselect = "((address > " + (address << 8) + ") AND (address < " + ((address + 0x100) << 8) + "))";
                                            CfgDataSet.zeus_arbRow[] zeus_arb = (CfgDataSet.zeus_arbRow[])srvdata.zeus_arb.Select(databaseselect);
                                            foreach (CfgDataSet.zeus_arbRow zeusArb_row in zeus_arb)
                                            {
                                                address1 = 4 + (zeusArb_row.address & 255);
                                                DEVICES modification = ZBUSBase.GetCodeByTypeString(zeusArb_row.modification);
                                                switch (modification)
                                                {
                                                    case DEVICES.ZEUS_RELAY_BOARD_4:
                                                        {
                                                            data[address1] = new byte[4][];
                                                            break;
                                                        }
                                                    case DEVICES.ZEUS_RELAY_BOARD_8:
                                                        {
                                                            data[address1] = new byte[8][];
                                                            break;
                                                        }
                                                    default:
                                                        continue;
                                                }
                                                databaseselect = "arb_address = " + zeusArb_row.address.ToString();
                                                CfgDataSet.arb_loopsRow[] arbLoops =
                                                    (CfgDataSet.arb_loopsRow[])srvdata.arb_loops.Select(databaseselect);
                                                foreach (CfgDataSet.arb_loopsRow arbl_row in arbLoops)
                                                {
                                                    // Marks the AOB loops that drive each relay, one bit
                                                    // per loop.
                                                    address2 = (uint)(arbl_row.relay_number - 1);
                                                    address3 = (byte)((arbl_row.aob_address & 255) - 1);
                                                    amod = (uint)(arbl_row.loop_number - 1);
                                                    if (data[(int)address1][address2] == null)
                                                    {
                                                        data[(int)address1][address2] = new byte[30];
                                                    }
                                                    data[(int)address1][address2][address3] += (byte)(1 << ((int)amod));
                                                }
                                            }
                                            // Loop names, zone names and group names follow in
                                            // blocks 35, 36 and 37, two 14-byte names per row.
                                            data[35] = new byte[120][];
                                            databaseselect = "((aob_address > " + (address << 8) + ") AND (aob_address < " + ((address + 0x100) << 8) + "))";
                                            CfgDataSet.zeus_loopRow[] zeusLoop = (CfgDataSet.zeus_loopRow[])srvdata.zeus_loop.Select(databaseselect);
                                            foreach (CfgDataSet.zeus_loopRow zeusLoop_row in zeusLoop)
                                            {
                                                // Position (AOB low byte - 1) * 8 + loop - 1, then
                                                // split into a row and a half-row offset.
                                                address1 = (uint)(((zeusLoop_row.aob_address & 0x000000FF) - 1) * 8 + zeusLoop_row.loop_number - 1);
                                                address2 = (byte)((address1 % 2) * 14);
                                                address1 /= 2;
                                                if (data[35][address1] == null)
                                                {
                                                    data[35][address1] = new byte[28];
                                                }
                                                temptxt = Encoding.Convert(Encoding.Unicode, Encoding.GetEncoding(1251),
                                                                           Encoding.Unicode.GetBytes(zeusLoop_row.text));
                                                Array.Copy(temptxt, 0, data[35][address1], (int)address2, zeusLoop_row.text.Length);
                                            }
                                            data[36] = new byte[120][];
                                            foreach (CfgDataSet.zones_gRow zon_r in zones_gd)
                                            {
                                                address1 = (uint)((zon_r.number - zeus_klo.zone_start) / 2);
                                                address2 = (byte)(((zon_r.number - zeus_klo.zone_start) % 2) * 14);
                                                if (data[36][address1] == null)
                                                {
                                                    data[36][address1] = new byte[28];
                                                }
                                                temptxt = Encoding.Convert(Encoding.Unicode, Encoding.GetEncoding(1251), Encoding.Unicode.GetBytes(zon_r.text));
                                                Array.Copy(temptxt, 0, data[36][address1], (int)address2, zon_r.text.Length);
                                            }
                                            data[37] = new byte[120][];
                                            databaseselect = "klo_address = " + address.ToString();
                                            CfgDataSet.groups_gRow[] groups_g37 = (CfgDataSet.groups_gRow[])srvdata.groups_g.Select(databaseselect);
                                            foreach (CfgDataSet.groups_gRow group_r in groups_g37)
                                            {
                                                address1 = (uint)((group_r.number - zeus_klo.group_start) / 2);
                                                address2 = (byte)(((group_r.number - zeus_klo.group_start) % 2) * 14);
                                                if (data[37][address1] == null)
                                                {
                                                    data[37][address1] = new byte[28];
                                                }
                                                temptxt = Encoding.Convert(Encoding.Unicode, Encoding.GetEncoding(1251), Encoding.Unicode.GetBytes(group_r.text));
                                                Array.Copy(temptxt, 0, data[37][address1], (int)address2, group_r.text.Length);
                                            }
                                        }
                                        break;
                                    }
                            }
                        }
                        break;
                    // Remote tables use two blocks. Block 1 holds the pair table, and block 0 gets
                    // the header.
                    case DEVICES.REMOTE_TABLE:
                        databaseselect = "address = " + address.ToString();
                        CfgDataSet.vt_pairRow[] vt_pair = (CfgDataSet.vt_pairRow[])srvdata.vt_pair.Select(databaseselect);
                        // With no pairs the method returns null at once, without building the
                        // header.
                        if (vt_pair.Length > 0)
                        {
                            data = new byte[2][][];
                            // 26 rows of 10 pairs each, so pair numbers 0 to 259 fit.
                            data[1] = new byte[26][];
                            foreach (CfgDataSet.vt_pairRow vt_pair_row in vt_pair)
                            {
                                // Three bytes per pair. For example, pair 23 uses row 2, bytes 9
                                // to 11.
                                address1 = (uint)(vt_pair_row.pair_number / 10);
                                address2 = (byte)((vt_pair_row.pair_number % 10) * 3);
                                if (data[1][address1] == null)
                                {
                                    data[1][address1] = new byte[30];
                                }
                                // Bytes: mode code, then pair_base as two bytes, low first.
                                data[1][address1][address2] = (byte)ZBUSBase.GetRTModeCodeByString(vt_pair_row.pair_type);
                                data[1][address1][address2 + 1] = (byte)(vt_pair_row.pair_base & 0x0FF);
                                data[1][address1][address2 + 2] = (byte)(vt_pair_row.pair_base >> 8);
                            }
                        }
                        else
                        {
                            return null;
                        }
                        break;
                    case DEVICES.MODBUS_ADAPTER_RW:
                        // The adapter builder works from the address alone, since no device row
                        // was looked up.
                        data = ZBUSBase.GetConfigAdapterRW(srvdata, address);
                        break;
                    case DEVICES.UNKNOWN:
                        // Shown when the address has no devices row or its type text maps to
                        // UNKNOWN. data stays null, so the method returns null.
                        MessageBox.Show(this,
                                        "Не удается  получить необходимую для записи информацию. (Тип устройства неизвестен)\n" +
                                        "Возможно открыт не тот файл конфигурации.",
                                        "Внимание", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        PelreVikMain.AddUserLogEntry(string.Format("Тип устройства неизвестен для {0:x}",address));
                        break;
                    default:
                        break;
                }
                // The header is written only when a branch produced an array. It replaces block 0
                // even if a delegated builder had already set it.
                if (data != null)
                {
                    // Three 20-byte rows: file name (row 0), timestamp (row 1), device description
                    // (row 2). Text longer than 20 bytes is cut off.
                    data[0] = new byte[3][];
                    data[0][0] = new byte[20];
                    data[0][1] = new byte[20];
                    data[0][2] = new byte[20];
                    for (int int091 = 0; int091 < 3; int091++)
                        for (int int092 = 0; int092 < 20; int092++)
                            data[0][int091][int092] = 0;
                    DateTime dt = DateTime.Now;
                    // The order is day.month.year hour:minute:second. The day is not padded, and
                    // every other field is at least two digits, so the text is at most 19
                    // characters.
                    string st = string.Format("{2}.{1,2:d2}.{0,2:d2} {3,2:d2}:{4,2:d2}:{5,2:d2}", 
                        dt.Year,dt.Month,dt.Day, dt.Hour, dt.Minute, dt.Second);
                    byte[] fg = Encoding.ASCII.GetBytes(st);
                    try
                    {
                        // A copy failure is only logged. The header row keeps its zeros and the
                        // method carries on.
                        Array.Copy(fg, 0, data[0][1], 0, fg.Length > 20 ? 20 : fg.Length);
                    }
                    catch (Exception e)
                    {
                        PelreVikMain.AddException(e);
                    }
                    temptxt = null;
                    // Keeps only the text after the last colon or backslash, so a full path is
                    // reduced to its file name.
                    char[] charSeparators = new char[] { ':','\\' };
                    string[] tt= filename.Split(charSeparators);
                    // The file name is converted to code page 1251 like the other names before it
                    // goes into row 0.
                    temptxt = Encoding.Convert(Encoding.Unicode, Encoding.GetEncoding(1251), Encoding.Unicode.GetBytes(tt[tt.Length - 1]));
                    // Logs the datetime field together with the file-name bytes as text.
                    PelreVikMain.AddUserLogEntry(string.Format("GetConfigData: {0} {1}", datetime, temptxt == null ? "null" : ZBUS.StaticFunction.getDataText(temptxt)));
                    try
                    {
                        Array.Copy(temptxt, 0, data[0][0], 0, temptxt.Length > 20 ? 20 : temptxt.Length);
                    }
                    catch (Exception e)
                    {
                        PelreVikMain.AddException(e);
                    }
                    // Adapters have no device row, so their header row 2 stays zero.
                    if (devRow != null)
                    {
                        string str = devRow.Description;
                        if ((str != null) && (str.Length > 0))
                        {
                            // When the description is empty, temptxt still holds the file-name
                            // bytes, so row 2 repeats the file name.
                            temptxt = Encoding.Convert(Encoding.Unicode, Encoding.GetEncoding(1251), Encoding.Unicode.GetBytes(str));
                        }
                        try
                        {
                            Array.Copy(temptxt, 0, data[0][2], 0, temptxt.Length > 20 ? 20 : temptxt.Length);
                        }
                        catch (Exception e)
                        {
                            PelreVikMain.AddException(e);
                            
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception in the build lands here. The user sees one message and the
                // exception text is logged. The method then returns whatever data held at that
                // moment, possibly partly built and without a header.
                MessageBox.Show(this,
                                "Не удается  получить необходимую для записи информацию.\n" +
                                "Возможно открыт не тот файл конфигурации.",
                                "Внимание", MessageBoxButtons.OK, MessageBoxIcon.Error);
                PelreVikMain.AddUserLogEntry(e.ToString());
            }
            // The array is handed back as built. Blocks and rows that were never filled stay null.
            return data;
        }
    }
}
