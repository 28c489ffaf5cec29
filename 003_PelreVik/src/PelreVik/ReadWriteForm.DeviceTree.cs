/*
 * Builds, searches and reads a device tree for the read/write form, and turns the tree's checked
 * or selected nodes into the device list of a BaseAction task. CreateSelectSlaveNode fills the
 * tree recursively from rows of the srvdataW devices table. Each node is tagged with a BaseDevice
 * and named with a key that FindNodeDeviceInTree and FindDeviceInTree later rebuild through
 * GetString.FormingNameForNode and match with Nodes.Find. FindDevciceForCommand chooses, per
 * command, between the tree selection on the primary port and the worker's linked device on
 * another port, then usually attaches a parent device found by FindOsnPHDeviceInTree. UpdateData
 * refreshes either the user trees from srvdataR or the buttons and status bar, depending on
 * devUserSelector.
 */
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using Fenralin.Logging;

namespace PelreVik
{
    public partial class ReadWriteForm
    {
        /// <summary>
        /// Adds one node per child row of dev_row under parent, depth first, and takes ids from
        /// freeId, which is passed by ref so numbering runs on through the recursion and back to
        /// the caller. Example: freeId 5, three children, the first with one grandchild, gives ids
        /// 5 (first child), 6 (grandchild), 7 and 8, and the caller sees freeId 9.
        /// </summary>
        private void CreateSelectSlaveNode(System.Windows.Forms.TreeNode parent, CfgDataSet.devicesRow dev_row, ulong adapter_addr, ref uint freeId)
        {
            // The filter string is handed to DataTable.Select on the devices table, so its rows
            // are the children of dev_row.
            string wereS = GetString.GetStringByQueryDataSetString(QueryDataSetString.AdressOneTYpeChildrn, dev_row, 0);
            CfgDataSet.devicesRow[] devRYearr = (CfgDataSet.devicesRow[])srvdataW.devices.Select(wereS);
            System.Windows.Forms.TreeNode tag;

            bool notchild;
            BaseDevice bfd;

            foreach (CfgDataSet.devicesRow devR in devRYearr)
            {

                tag = null;
                notchild = true;

                // A new BaseDevice is created for every row, so each node owns its own device
                // object.
                bfd = new BaseDevice(devR.address);
                // Any failure while setting the id, type or write sizes is only logged. The node
                // is still built with whatever fields were set before the exception.
                try
                {
                    bfd.ID = freeId;
                    // The id is used up here, before the exclusion check below, so an excluded
                    // device still takes a number.
                    freeId++;
                    bfd.DevType = ZBUS.ZBUSBase.GetCodeByTypeString(devR.type);
                    bfd.InitWriteConfSize((byte)AdapterAddress, srvdataW, datetime, filename, null);
                }
                catch (System.Exception dsf1)
                {
                    LogEx.AddException(dsf1);
                    
                }
                
                // Name is the key that Nodes.Find later matches in FindNodeDeviceInTree and
                // FindDeviceInTree. Tag carries the BaseDevice that those methods and the task
                // builders cast back.
                tag = new System.Windows.Forms.TreeNode(bfd.FormingTextForNode(adapter_addr));
                tag.Name = bfd.FormingNameForNode(adapter_addr);
                tag.Tag = bfd;
                tag.ImageIndex = 0;
                tag.SelectedImageIndex = 0;

                // Under an adapter (adapter_addr nonzero), a device whose type passes isPoType and
                // whose address is above 30 is not added and not descended into. Example: address
                // 31 is left out, address 30 is kept.
                if (adapter_addr != 0 && GetString.isPoType(bfd.DevType) && devR.address > 30)
                {
                    notchild = false;
                }

                if (notchild)
                {
                    // The subtree is filled before tag joins parent, so the node is complete by
                    // the time it is attached.
                    CreateSelectSlaveNode(tag, devR, adapter_addr, ref freeId);
                    parent.Nodes.Add(tag);
                }
            }
        }


        /// <summary>
        /// Rebuilds the key from the form's AdapterAddress and searches every level of
        /// SelectNodeTree. Returns the first matching node, or null. Unlike FindDeviceInTree, it
        /// does not check the device type held in the Tag.
        /// </summary>
        public System.Windows.Forms.TreeNode FindNodeDeviceInTree(ulong Fulladress, ZBUS.DEVICES tDev)
        {
            System.Windows.Forms.TreeNode bdv = null;
            string node_key = GetString.FormingNameForNode(AdapterAddress, Fulladress, tDev);
            System.Windows.Forms.TreeNode[] finded = SelectNodeTree.Nodes.Find(node_key, true);
            if ((finded != null) && (finded.Length > 0))
            {
                bdv = finded[0];
            }
            return bdv;
        }

        ////
        public BaseDevice FindDeviceInTree(ulong Fulladress, bool fromDevice, ZBUS.DEVICES tDev)
        {
            // Same search with isNoMain false, so the main-in-file key rule below can still apply.
            return FindDeviceInTree(Fulladress, fromDevice, tDev, false);
        }


        ////
        public BaseDevice FindDeviceInTree(ulong Fulladress, bool fromDevice, ZBUS.DEVICES tDev, bool isNoMain)
        {
            // Works out which key to search for, then returns the first matched device that passes
            // the type test, or null.
            BaseDevice bdv = null;
            BaseDevice bdv1 = null;
            string node_key;

            if (fromDevice)
            {
                // With fromDevice, address 0 stands for the adapter itself. The address becomes
                // AdapterAddress and the type becomes MODBUS_ADAPTER_RW before the key is built.
                if (Fulladress == 0)
                {
                    Fulladress = AdapterAddress; tDev = ZBUS.DEVICES.MODBUS_ADAPTER_RW;
                    node_key = GetString.FormingNameForNode(AdapterAddress, Fulladress, tDev);
                }
                else
                {
                    node_key = GetString.FormingNameForNode(AdapterAddress, Fulladress, tDev);
                }
            }
            else
            {
                // The key is built with adapter prefix 0 in two cases: an untyped lookup (tDev 0)
                // when isMainInFile is set and isNoMain is not, or an adapter type with an address
                // below 0x100. Every other lookup uses AdapterAddress.
                if ((tDev == 0) && isMainInFile && !isNoMain)
                { node_key = GetString.FormingNameForNode(0, Fulladress, tDev); }
                else if (GetString.isAdapterType(tDev) && (Fulladress < 0x100))
                {
                    node_key = GetString.FormingNameForNode(0, Fulladress, tDev);
                }
                else
                {
                    node_key = GetString.FormingNameForNode(AdapterAddress, Fulladress, tDev);
                }
            }
            // The search covers all levels, so a key can match nodes at any depth. The count is
            // logged before the type filter runs.
            System.Windows.Forms.TreeNode[] finded = SelectNodeTree.Nodes.Find(node_key, true);
            PelreVikMain.AddUserLogEntry(string.Format(
                "FindDeviceInTree-> Fulladress  {0}, fromDevice {1}, tDev {2}, keyAdr {3} count {4}",
                Fulladress, fromDevice, tDev, node_key, ((finded != null) ? finded.Length : 0)));
            if ((finded != null) && (finded.Length > 0))
            {
                for (int i = 0; i < finded.Length; i++)
                {
                    // The cast relies on every matched node carrying a BaseDevice Tag, as
                    // CreateSelectSlaveNode sets it.
                    bdv1 = (BaseDevice)finded[i].Tag;
                    PelreVikMain.AddUserLogEntry(string.Format(
                        "i {2} Fulladress  {0} tDev {1} StatProg {3} key {4} {5}",
                        bdv1.FullAdress, bdv1.DevType, i, bdv1.StatProg, finded[i].Name, finded[i].Text));
                    // An exact type match wins. With tDev 0, the first device whose StatProg is
                    // not NOT_EXIST wins. Example: two matches with tDev 0, the first NOT_EXIST
                    // and the second programmed, returns the second. If no match qualifies, the
                    // result is null even though nodes were found.
                    if ((bdv1.DevType == tDev) || ((tDev == 0) && (bdv1.StatProg != StateProg.NOT_EXIST)))
                    {
                        bdv = bdv1;
                        break;
                    }
                }
            }
            return bdv;
        }

        ////
        public void SelectNodeTreeTolog(string str_prefix)
        {
            // Collects the whole SelectNodeTree into one log entry in pre-order. Each node becomes
            // a bracket with its name, hex address, type and state fields. RSelectNodeTreeTolog
            // appends the descendants of each root right after that root.
            System.Text.StringBuilder strb = new StringBuilder(string.Format(" @@@ SelectNodeTree->{0} ", str_prefix));
            BaseDevice bdv;
            foreach (System.Windows.Forms.TreeNode nd in SelectNodeTree.Nodes)
            {
                // The cast assumes each root node has a BaseDevice Tag. A null Tag would throw
                // when its fields are read.
                bdv = (BaseDevice)nd.Tag;
                strb.AppendFormat("  [ name {0} adress {1:x} typ {2} stat {3} prog {4} wProg {5} Own {6}] ",
                    nd.Name, bdv.FullAdress, bdv.DevType, bdv.StatDev, bdv.StatProg, bdv.StatWriteProg, bdv.StatOwn);
                RSelectNodeTreeTolog(strb, nd);
            }
            PelreVikMain.AddUserLogEntry(strb.ToString());
        }
        ////
        public void RSelectNodeTreeTolog(StringBuilder sp, System.Windows.Forms.TreeNode slN)
        {
            // The recursion stops at nodes with no children, so each descendant appears once,
            // after its parent.
            if (((slN.Nodes != null)) && (slN.Nodes.Count > 0))
            {
                BaseDevice bdv;
                foreach (System.Windows.Forms.TreeNode nd in slN.Nodes)
                {
                    bdv = (BaseDevice)nd.Tag;
                    sp.AppendFormat("  [ name {0} adress {1:x} typ {2} stat {3} prog {4} wProg {5} Own {6}] ",
                        nd.Name, bdv.FullAdress, bdv.DevType, bdv.StatDev, bdv.StatProg, bdv.StatWriteProg, bdv.StatOwn);
                    RSelectNodeTreeTolog(sp, nd);
                }
            }
        }

        ///
        public void SetFontForRootForComInTree(bool setOtherFint)
        {
            if (setOtherFint)
            {
                if (homeNodeSelectTree != null)
                {
                };
            }
            else
                if ((homeNodeSelectTree != null) && !homeNodeSelectTree.IsSelected)
                {
                    homeNodeSelectTree.BackColor = Color.White;
                };

            // The repaint happens in both branches, so any colour change shows at once.
            SelectNodeTree.Invalidate();
        }
        //
        public List<ulong> GetAllChildrnAdresNotExistInLst(ulong Adress, List<ulong> NAdr)
        {
            // Same as the three-argument form with ishomeAdp false, so every listed address is
            // excluded.
            return GetAllChildrnAdresNotExistInLst(Adress, NAdr, false);
        }

        //
        public List<ulong> GetAllChildrnAdresNotExistInLst(ulong Adress, List<ulong> NAdr, bool ishomeAdp)
        {
            // Returns the addresses of Adress's child rows in srvdataW, leaving out those in NAdr.
            // With ishomeAdp, a listed address is dropped only when its row's type is not an
            // adapter type. Example: children 0x31 and 0x32 (adapter), NAdr {0x31, 0x32}:
            // ishomeAdp true gives [0x32], false gives an empty list.
            List<ulong> chB = new List<ulong>();
            StringBuilder strbld = new StringBuilder("GetAllChildrnAdresNotExistInLst -> для ");
            try
            {
                strbld.AppendFormat(" Adr {0:x}  исключая : [", Adress);
                // A null or empty NAdr just means nothing is excluded, so every child is returned.
                if ((NAdr != null) && (NAdr.Count > 0))
                {
                    for (int ti = 0; ti < NAdr.Count; ti++)
                    {
                        strbld.AppendFormat(" {0:x}, ", NAdr[ti]);
                    }
                }
                string wereS = GetString.GetStringByQueryDataSetString(QueryDataSetString.AdressOneTYpeChildrn, Adress);
                strbld.AppendFormat("] получили : ", new object[0]);
                CfgDataSet.devicesRow[] devRYearr = (CfgDataSet.devicesRow[])srvdataW.devices.Select(wereS);
                if ((devRYearr != null) && (devRYearr.Length > 0))
                {
                    for (int ti = 0; ti < devRYearr.Length; ti++)
                    {
                        bool chu = true;
                        // проверим на исключение адреса               
                        if ((devRYearr[ti] != null) && (NAdr != null) && (NAdr.Count > 0))
                        {
                            // The loop does not break, and any matching entry clears chu.
                            // Duplicates in NAdr therefore change nothing.
                            for (int ta = 0; ta < NAdr.Count; ta++)
                            {
                                if (ishomeAdp)
                                {
                                    if ((NAdr[ta] == devRYearr[ti].address) &&
                                        !GetString.isAdapterType(ZBUS.ZBUSBase.GetCodeByTypeString(devRYearr[ti].type)))
                                        chu = false;
                                }
                                else
                                {
                                    if (NAdr[ta] == devRYearr[ti].address)
                                        chu = false;
                                }
                            }
                        }
                        if (chu)
                        {
                            chB.Add(devRYearr[ti].address);
                            strbld.AppendFormat("{0:x}, ", devRYearr[ti].address);
                        }
                    }
                }
            }
            catch (System.Exception ex) { PelreVikMain.AddException(ex); }
            // The log line is written whether or not the query failed, so it shows how far the
            // method got.
            PelreVikMain.AddUserLogEntry(strbld.ToString());
            return chB;
        }

        /////////////
        public void GetTagsSelectedInTreeDevices(BaseAction task)
        {
            // For READ_CONFIG_CHECKED_OBJECT, collects every checked node in the subtree of the
            // form's Fulladress/TypeDev device. If nothing is collected, or for other commands, it
            // falls back to the single selected node.
            BaseDevice bdv = null;
            // The task's list is cleared first, so repeated calls do not add to it.
            task.CleadDevList();
            System.Windows.Forms.TreeNode nd = SelectNodeTree.SelectedNode;

            if (task.Command == SELECTED_ACTION.READ_CONFIG_CHECKED_OBJECT)
            {
                bdv = FindDeviceInTree(Fulladress, false, TypeDev);
                // The root device's state is reset even when its own node is not checked.
                bdv.StatDev = StateDev.NOT_DEFINED;
                System.Windows.Forms.TreeNode ndro = FindNodeDeviceInTree(Fulladress, TypeDev);
                RecursijaForNodeTree(task, ndro, bdv);
            }

            if ((nd != null))
            {
                // The fallback to the selected node runs only when the checked-node walk added
                // nothing.
                if (task.GetDevCount() == 0)
                {
                    // нет отмеченных - меняем на чтение выбранного
                    if (task.Command == SELECTED_ACTION.READ_CONFIG_CHECKED_OBJECT)
                    {
                        // The command is changed on the task itself, so later code sees a
                        // single-object read.
                        task.Command = SELECTED_ACTION.READ_CONFIG_SELECTED_OBJECT;
                    }

                    bdv = (BaseDevice)nd.Tag;
                    // проверить - если это ПЧ и нет ПЛ или мы подключены не для дочерних
                    bool isNotDef = NotAddDevInDoTaskList(task, bdv);

                    if (isNotDef)
                    {
                        PelreVikMain.AddUserLogEntry(string.Format(" Не подключаем как резервную для чтения черех основной порт {0:x} {1}",
                            bdv.FullAdress, bdv.DevType));
                    }
                    else
                    {
                        // The state reset and the list insert happen under a lock on the device
                        // object, as at the other places that hand devices to a task.
                        lock (bdv)
                        {
                            bdv.StatDev = StateDev.NOT_DEFINED;
                            task.AddInDevList(bdv);
                        }
                    }
                }
            }
            StringBuilder sb = new StringBuilder("Для Чтения выбраны устройства :");
            sb.AppendFormat(" {0}",task.ListAdrInLog(1));
            PelreVikMain.AddUserLogEntry(sb.ToString());
        }
        // проверку подключения    
        private bool NotAddDevInDoTaskList(BaseAction task, BaseDevice dev)
        {
            // Returns true only for a device with an address from 31 to 0xFF whose type passes
            // isPoType, and only when rezPLExist is set. With one port, the device is rejected
            // unless it is the device linked to osn_pl. With two ports, it is rejected when the
            // task's parent port equals PortNumber. Example: address 0x40, single port, osn_pl
            // linked to another device, gives true.
            bool res = false;
            if (dev.FullAdress < 0x100 && dev.FullAdress > 30 && GetString.isPoType(dev.DevType))
            {
                if ( ( rezPLExist ) && 
                     ( !rezPLTwoPort ) &&
                        ( osn_pl.DeviceLinkToCom != dev) )
                {
                    res = true;
                }
                if ((rezPLExist ) &&
                     (rezPLTwoPort) &&
                        (task.Parent.Port == PortNumber))
                {
                    res = true;
                }
            }
            return res;
        }
        ////////
        private void RecursijaForNodeTree(BaseAction task, System.Windows.Forms.TreeNode nd, BaseDevice dev)
        {
            // Walks the tree in pre-order. Each checked node's device is reset and added, and its
            // StatWriteProg is set to NOT_WRITED. Children are visited even when their parent is
            // unchecked, so a checked grandchild under an unchecked child is still collected. A
            // child with a null Tag is skipped along with its whole subtree.
            BaseDevice bdevRe = null;
            if ((nd != null) && (nd.Checked))
            {
                lock (dev)
                {
                    dev.StatDev = StateDev.NOT_DEFINED;
                    task.AddInDevList(dev);
                    dev.StatWriteProg = StateProg.NOT_WRITED;
                }
            }
            if (nd != null)
            {
                foreach (System.Windows.Forms.TreeNode n in nd.Nodes)
                {
                    bdevRe = (BaseDevice)n.Tag;
                    if (bdevRe != null)
                    {
                        RecursijaForNodeTree(task, n, bdevRe);
                    }
                }
            }
        }

        ////
        public BaseDevice FindOsnPHDeviceInTree(bool isPlatOrAdapterRoot)
        {
            // Same lookup on the selection tree's home node (fileRoot false).
            return FindOsnPHDeviceInTree(isPlatOrAdapterRoot, false);
        }

        ///
        public BaseDevice FindOsnPHDeviceInTree(bool isPlatOrAdapterRoot, bool fileRoot)
        {
            // Starts from homeNodeTree when fileRoot is set, otherwise from homeNodeSelectTree,
            // and returns that node's device. Type filtering applies only when isPlatOrAdapterRoot
            // is set. Without it, the home device is returned unfiltered, or null when there is no
            // home node.
            BaseDevice bdv = null;
            System.Windows.Forms.TreeNode sln = fileRoot ? homeNodeTree : homeNodeSelectTree;
            // With a nonzero AdapterAddress, a filtered lookup keeps an isPoType device as it is.
            // An adapter-type device is swapped for homeNodeOsnPHTree's device, or null if that
            // node is missing. Any other type gives null.
            if (AdapterAddress != 0)
            {
                // родитель - адаптер
                if (isPlatOrAdapterRoot)
                {
                    if (sln != null)
                        bdv = (BaseDevice)sln.Tag;

                    if (bdv != null)
                    {
                        if (!(GetString.isAdapterType(bdv.DevType) || GetString.isPoType(bdv.DevType)))
                        {
                            bdv = null;
                        }
                        else if (!GetString.isPoType(bdv.DevType))
                        {
                            if (homeNodeOsnPHTree != null)
                            {
                                bdv = (BaseDevice)homeNodeOsnPHTree.Tag;
                            }
                            else
                                bdv = null;
                        }
                    }
                }
                // искомый может быть не родитель или не все устройства
                // т.е. надо найти родителя у выбранного
                else if (sln != null)
                {
                    bdv = (BaseDevice)sln.Tag;
                }
            }
            // адреса нет
            else
            {
                // родитель - ПО
                if (isPlatOrAdapterRoot)
                {
                    if (sln != null)
                        bdv = (BaseDevice)sln.Tag;

                    // With AdapterAddress 0, only an isPoType device survives the filter. An
                    // adapter here gives null.
                    if ((bdv != null) && !GetString.isPoType(bdv.DevType))
                    {
                        bdv = null;
                    }
                }
                // искомый может быть не родитель или не все устройства
                // т.е. надо найти родителя у выбранного
                else if (sln != null)
                {
                    bdv = (BaseDevice)sln.Tag;
                }
            }
            return bdv;
        }


        public void UpdateData()
        {
            UpdateData(null);
        }


        /// <summary>
        /// //// обновления вкладки 
        /// </summary>
        public void UpdateData(object obj)
        {
            // In Users mode, rebuilds the KLO descriptions and the loaded-users tree from
            // srvdataR. Otherwise, refreshes the command buttons and the status bar.
            if (devUserSelector == RejimQork.Users)
            {
                RealUsersTreeView.Nodes.Clear();
                LoadedUsersTreeView.Nodes.Clear();
                KLOLoadedUsersTreeView.Nodes.Clear();
                KLOLoadedUsersTreeView.Visible = false;
                opisKlo.Clear();

                // Each panel or KLO row adds a combobox entry. Each panel entry becomes the
                // selected item, so the last panel row wins. A KLO takes its group range from
                // zeus_klo. A KLO with no zeus_klo row, and every panel, gets the range 0 to 0.
                foreach (CfgDataSet.devicesRow dr in srvdataR.devices)
                {
                    CfgDataSet.zeus_kloRow zk = null;
                    int ind = -1;
                    if (dr.type == ZBUS.ZBUSBase.GetTypeStringByCode(ZBUS.DEVICES.ZEUS_PANEL))
                    {
                        ind = UsersSourceComboBox.Items.Add("Зевс-ЦБ " + ZBUS.ZBUSBase.GetAddressString(dr.address));
                        UsersSourceComboBox.SelectedIndex = ind;
                    }
                    else if (dr.type == ZBUS.ZBUSBase.GetTypeStringByCode(ZBUS.DEVICES.ZEUS_LC))
                    {
                        ind = UsersSourceComboBox.Items.Add("Зевс-КЛО " + ZBUS.ZBUSBase.GetAddressString(dr.address));
                        //
                        zk = srvdataR.zeus_klo.FindByaddress(dr.address);
                    }
                    // Rows of other types leave ind at -1 and get no OpisNodeKlo.
                    if (ind != -1)
                    {
                        int mn1 = 0; int mn2 = 0;
                        if (zk != null)
                        {
                            mn1 = zk.group_start; mn2 = zk.group_final;
                        }
                        OpisNodeKlo onk = new OpisNodeKlo(dr.address, mn1, mn2, ind);
                        opisKlo.Add(onk);
                    }
                }
                ////// workers - свяжем с определенным кло через индекс комбобокса - группы от - до
                StringBuilder sbc = new StringBuilder(" Описание разбивки пользователей по кло ");
                // Each user becomes a node whose Tag holds the list of combobox indices for the
                // KLOs that serve it. A user with all_groups gets every KLO index.
                foreach (CfgDataSet.usersRow ur in srvdataR.users)
                {
                    List<int> inex = new List<int>();
                    sbc.AppendFormat(" [{0} - ", ur.ID);
                    System.Windows.Forms.TreeNode worker = new System.Windows.Forms.TreeNode(ur.ID + ": " + ur.access);
                    worker.Name = ur.password;
                    worker.BackColor = System.Drawing.Color.FromArgb(254,180,180);
                    PelreVikMain.AddUserLogEntry(string.Format("UpdateData добавляем в список  ID {0}",ur.ID));
                    if (ur.all_groups)
                    {
                        worker.Nodes.Add("ВСЕ ГРУППЫ");
                        foreach (OpisNodeKlo onk in opisKlo)
                        {
                            inex.Add(onk.indexCombo);
                            sbc.AppendFormat(" {0} klo ({1:x}) , ", onk.indexCombo, onk.AddressKlo);
                        }
                    }
                    else
                    {
                        CfgDataSet.user_groupsRow[] ugr = ur.Getuser_groupsRows();
                        foreach (CfgDataSet.user_groupsRow ug in ugr)
                        {
                            System.Windows.Forms.TreeNode grup = new System.Windows.Forms.TreeNode("Группа " + ug.groups_gRow.number + ": " + ug.groups_gRow.text);
                            grup.Name = ug.groups_gRow.number.ToString();
                            worker.Nodes.Add(grup);
                            foreach (OpisNodeKlo onk in opisKlo)
                            {
                                // A KLO is linked when one of the user's group numbers lies within
                                // its inclusive range. Contains stops duplicates. Example: KLO at
                                // index 2 covering groups 1 to 16, with a user in groups 5 and 9,
                                // adds 2 only once.
                                if (onk.NumFirstGroup <= ug.groups_gRow.number && onk.NumLastGroup >= ug.groups_gRow.number && (!inex.Contains(onk.indexCombo)))
                                {
                                    inex.Add(onk.indexCombo);
                                    sbc.AppendFormat(" {0} ({1:x}) , ", onk.indexCombo, onk.AddressKlo);
                                }
                            }
                        }
                    }
                    worker.Tag = inex;
                    sbc.AppendFormat(" ] ", new object[0]);
                    LoadedUsersTreeView.Nodes.Add(worker);
                }
                PelreVikMain.AddUserLogEntry(sbc.ToString());
                LoadedUsersTreeView.Visible = true;
            }
            else
            {
                // The target tree is cleared except during WRITE_CONFIG and
                // WRITE_CONFIG_AND_VERIFI, so the write tree stays in place during writes.
                if ((currentCommand != SELECTED_ACTION.WRITE_CONFIG) && (currentCommand != SELECTED_ACTION.WRITE_CONFIG_AND_VERIFI))
                {
                    TargetNetworkTree.Nodes.Clear();
                }
                ChangeButtonTextAdr(null);
                ChangeButtonTextCommand(null);
                // Save is enabled only for the YES and DO states.
                if ((flag_do_filesave == FlagDoSaveTRee.YES) || (flag_do_filesave == FlagDoSaveTRee.DO))
                {
                    btnSave.Enabled = true;
                }
                else btnSave.Enabled = false;
                // While a command runs, Break is on and Make is off. Enabling the report button
                // also sets flag_do_report, so the check below keeps the report-save buttons on.
                if (Flag_do_command)
                {
                    btnTaskBreak.Enabled = true;
                    btnTaskMake.Enabled = false;
                    if (!btnReports.Enabled)
                    {
                        btnReports.Enabled = true;
                        flag_do_report = true;
                    }

                    btnsaveReports.Enabled = true;
                    btnsaveReportAs.Enabled = true;
                }
                else
                {
                    btnTaskBreak.Enabled = false;
                    // With no command running, Make depends only on Flag_do_adres.
                    if (Flag_do_adres)
                    {
                        btnTaskMake.Enabled = true;
                    }
                    else
                    {
                        btnTaskMake.Enabled = false;
                    }
                }
                if (flag_do_report)
                {
                    btnsaveReports.Enabled = true;
                    btnsaveReportAs.Enabled = true;
                }
                else
                {
                    btnsaveReports.Enabled = false;
                    btnsaveReportAs.Enabled = false;
                }
                // All six status texts are recomputed on every refresh.
                toolStripStatusCom.Text = GetStringByStatusString(StatusString.StatusCom);
                toolStripStatusLabelAdres.Text = GetStringByStatusString(StatusString.HomeAdresDevice);
                toolStripStatusAdres.Text = GetStringByStatusString(StatusString.StartListAdres);
                toolStripStatusLCommand.Text = GetStringByStatusString(StatusString.StartCommand);
                toolStripStatusHistory.Text = GetStringByStatusString(StatusString.StatusSaveHistory);
                toolStripStatusAutorize.Text = GetStringByStatusString(StatusString.StatusAutorize);
            }
        }

        ////
        public void UpdateDataForWriteConf()
        {
            // Rebuilds the write tree from the file, expands it, and checks nodes four levels
            // deep, from the roots to the great-grandchildren. Deeper nodes are not touched by
            // these loops.
            FormTargetNetworkTreeFromFile();
            TargetNetworkTree.ExpandAll();
            foreach (System.Windows.Forms.TreeNode dvi0 in TargetNetworkTree.Nodes)
            {
                dvi0.Checked = true;
                foreach (System.Windows.Forms.TreeNode dvi1 in dvi0.Nodes)
                {
                    dvi1.Checked = true;
                    foreach (System.Windows.Forms.TreeNode dvi2 in dvi1.Nodes)
                    {
                        dvi2.Checked = true;
                        foreach (System.Windows.Forms.TreeNode dvi3 in dvi2.Nodes)
                        {
                            dvi3.Checked = true;
                        }
                    }
                }
            };

            // Scrolls to the first root only when the rebuild produced nodes, so an empty tree is
            // not indexed.
            if (TargetNetworkTree.Nodes.Count > 0)
            {
                TargetNetworkTree.TopNode = TargetNetworkTree.Nodes[0];
            }
        }

        /// <summary>
        ///// выбраны все значения, проверяем есть ли адрес 
        /// </summary>
        /// <param name="task_current">данные команды</param>
        /// <returns></returns>
        public bool FindDevciceForCommand(SELECTED_ACTION task_current, BaseAction taskOpis, DeviceWorker osn_or_rez)
        {
            // Fills taskOpis's device list for the given command and returns false when a case
            // finds nothing usable. START_ZBUSSERVER and commands not listed leave the list as it
            // is and return true. A null taskOpis also returns true without any change.
            bool resultC = true;
            BaseDevice bdv = null;
            if (taskOpis != null)
            {
                // The cast keeps only the low 8 bits of AdapterAddress.
                taskOpis.Adapteradres = (byte)AdapterAddress;
                switch (task_current)
                {
                    //задача для COM - порта
                    case SELECTED_ACTION.START_ZBUSSERVER:
                        break;
                    //отключение com - порта
                    case SELECTED_ACTION.CHANGE_LISTENERADRES:
                        // Changing the listener address targets only the worker's linked device.
                        // If no device is linked, the method returns false.
                        taskOpis.CleadDevList();
                        bdv = osn_or_rez.DeviceLinkToCom;
                        if (bdv != null)
                        {
                            lock (bdv)
                            {
                                bdv.StatDev = StateDev.NOT_DEFINED;
                                taskOpis.AddInDevList(bdv);
                            }
                        }
                        else resultC = false;
                        break;
                    //чтение - поштучное
                    case SELECTED_ACTION.READ_CONFIG_ALL:
                        // A full read targets the linked device with its owner state reset. The
                        // unfiltered home device is attached as the parent through
                        // SetRefParentPlat.
                        taskOpis.CleadDevList();
                        bdv = osn_or_rez.DeviceLinkToCom;
                        if (bdv != null)
                        {
                            bdv.StatOwn = ZBUS_NOTICES_OWN.UNKNOWN;
                            lock (bdv)
                            {
                                taskOpis.AddInDevList(bdv);
                            }
                            bdv = FindOsnPHDeviceInTree(false);
                            if (bdv != null)
                                lock (bdv)
                                {
                                    taskOpis.SetRefParentPlat(bdv);
                                }
                        }
                        else resultC = false;
                        break;
                    //задача на чтение выбранных узлов
                    case SELECTED_ACTION.READ_CONFIG_CHECKED_OBJECT:
                    case SELECTED_ACTION.READ_CONFIG_SELECTED_OBJECT:
                        taskOpis.CleadDevList();

                        // com -- то берем указанные устройства
                        if (osn_or_rez.Port == portNumber)
                        {
                            GetTagsSelectedInTreeDevices(taskOpis);
                        }
                        // резервный - берем только указанный порт
                        else
                        {
                            bdv = osn_or_rez.DeviceLinkToCom;
                            if (bdv != null)
                            {
                                System.Windows.Forms.TreeNode nnd = FindNodeDeviceInTree(bdv.FullAdress, bdv.DevType);
                                if (nnd != null && nnd.Checked)
                                {
                                    bdv.StatOwn = ZBUS_NOTICES_OWN.UNKNOWN;
                                    lock (bdv)
                                    {
                                        taskOpis.AddInDevList(bdv);
                                    }
                                }
                            }
                        }

                        //  обязательно - подключение через Главное устройство
                        bdv = FindOsnPHDeviceInTree(false);
                        // The parent device is attached even when no device was added. The count
                        // check that follows then returns false.
                        if (bdv != null)
                        {
                            lock (bdv)
                            {
                                bdv.StatDev = StateDev.NOT_DEFINED;
                                taskOpis.SetRefParentPlat(bdv);
                            }
                        }

                        if (taskOpis.GetDevCount() == 0)
                        {
                            resultC = false;
                            PelreVikMain.AddUserLogEntry("ReadWriteForm: Устройство не выбрано");
                        }
                        break;
                    //задача на чтение журнала
                    case SELECTED_ACTION.READ_JURNAL:
                    case SELECTED_ACTION.READ_JURNAL_FAULT:
                    case SELECTED_ACTION.READ_JURNAL_FIRE:
                    case SELECTED_ACTION.READ_JURNAL_MASK:
                    case SELECTED_ACTION.READ_JURNAL_A:
                        taskOpis.CleadDevList();

                        bool isNotDef = false;
                        // Journal reads target the selected node's device. On the own port, a
                        // selection whose type fails isPoType is replaced by the filtered home
                        // device. The break at 700 leaves the case early with false.
                        System.Windows.Forms.TreeNode nds = SelectNodeTree.SelectedNode;
                        if (nds != null)
                        {
                            bdv = (BaseDevice)nds.Tag;
                        }
                        if (bdv != null)
                        {
                            // com -- то берем указанные устройства
                            if (osn_or_rez.Port == portNumber)
                            {
                                // если выбирается не ПЛ - обязательно через основной
                                if (!GetString.isPoType(bdv.DevType))
                                {
                                    bdv = FindOsnPHDeviceInTree(true);
                                    if (bdv == null)
                                    {
                                        PelreVikMain.AddUserLogEntry("ReadWriteForm: Устройство не выбрано");
                                        resultC = false;
                                        break;
                                    }
                                }
                                isNotDef = NotAddDevInDoTaskList(taskOpis, bdv);
                            }
                            // резервный - берем только указанный порт
                            else
                            {
                                // On another port, the selection is accepted only when its address
                                // equals the linked device's address. Example: selected 0x41 with
                                // linked 0x40 is rejected.
                                if ((osn_or_rez.DeviceLinkToCom == null) || (bdv.FullAdress != osn_or_rez.DeviceLinkToCom.FullAdress))
                                {
                                    isNotDef = true;
                                }
                            }
                            // проверить - если это ПЧ и нет ПЛ или мы подключены не для дочерних
                            if (isNotDef)
                            {
                                PelreVikMain.AddUserLogEntry(string.Format(" Не подключаем как резервную для чтения черех основной порт {0:x} {1}",
                                    bdv.FullAdress, bdv.DevType));
                                resultC = false;
                            }
                            else
                            {
                                lock (bdv)
                                {
                                    bdv.StatDev = StateDev.NOT_DEFINED;
                                    taskOpis.AddInDevList(bdv);
                                }
                            };

                            // The device just considered also becomes the parent platform, even
                            // when it was rejected above.
                            if (bdv != null)
                                lock (bdv)
                                {
                                    taskOpis.SetRefParentPlat(bdv);
                                };
                        }
                        else
                        {
                            PelreVikMain.AddUserLogEntry("ReadWriteForm: Устройство не выбрано");
                            resultC = false;
                        }
                        break;
                    //задача на чтение версия
                    case SELECTED_ACTION.READ_VERSION:
                        taskOpis.CleadDevList();

                        // com -- то берем указанные устройства
                        if (osn_or_rez.Port == portNumber)
                        {
                            // Version reads do not attach a parent device, unlike the
                            // configuration reads.
                            GetTagsSelectedInTreeDevices(taskOpis);
                        }
                        // резервный - берем только указанный порт
                        else
                        {
                            bdv = osn_or_rez.DeviceLinkToCom;
                            if (bdv != null)
                            {
                                lock (bdv)
                                {
                                    System.Windows.Forms.TreeNode nnd = FindNodeDeviceInTree(bdv.FullAdress, bdv.DevType);
                                    if (nnd != null && nnd.Checked)
                                    {
                                        bdv.StatDev = StateDev.NOT_DEFINED;
                                        taskOpis.AddInDevList(bdv);
                                    }
                                }


                            }
                        }

                        if (taskOpis.GetDevCount() == 0)
                        {
                            resultC = false;
                            PelreVikMain.AddUserLogEntry("ReadWriteForm: Устройство не выбрано");
                        }
                        break;
                    //задача на запись или тестовую запись конфигурации
                    case SELECTED_ACTION.WRITE_CONFIG:
                    case SELECTED_ACTION.WRITE_CONFIG_AND_VERIFI:
                        taskOpis.CleadDevList(); ;
                        // The verify flag is set from the command: plain write gives false,
                        // write-and-verify gives true.
                        if (task_current == SELECTED_ACTION.WRITE_CONFIG)
                        {
                            taskOpis.DoVerifi = false;
                        }
                        else
                        {
                            taskOpis.DoVerifi = true;
                        };

                        // com -- то берем указанные устройства
                        if (osn_or_rez.Port == portNumber)
                        {
                            GetTagsInWriteTreeDevices(taskOpis);
                        }
                        // резервный - берем только указанный порт
                        else
                        {
                            bdv = osn_or_rez.DeviceLinkToCom;
                            if (bdv != null)
                            {
                                lock (bdv)
                                {
                                    bdv.StatDev = StateDev.NOT_DEFINED;
                                    bdv.StatWriteProg = StateProg.NOT_WRITED;
                                    taskOpis.AddInDevList(bdv);
                                }
                                // On another port, the write sizes are computed here for the
                                // single linked device, using the task's strickedList.
                                taskOpis.FormAllWriteSizeConf(srvdataW, datetime, filename, taskOpis.strickedList);

                            }
                        }

                        //  обязательно - подключение через Главное устройство, т.к. возможно кэширование
                        bdv = FindOsnPHDeviceInTree(true);
                        // The parent is the filtered home device. It can be null when the home
                        // node is neither an adapter nor an isPoType device, and then no parent is
                        // set.
                        if (bdv != null)
                        {
                            lock (bdv)
                            {
                                taskOpis.SetRefParentPlat(bdv);
                            }
                        }

                        // An empty list after a write selection makes the method return false and
                        // log that no device was chosen.
                        if (taskOpis.GetDevCount() == 0)
                        {
                            resultC = false;
                            PelreVikMain.AddUserLogEntry("ReadWriteForm: Устройство не выбрано");
                        }

                        break;
                }
            }
            return resultC;
        }

    }
}
