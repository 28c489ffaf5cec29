/*
 * Builds two HTML reports (a group table and a user list) from the CfgDataSet held in _cbdata,
 * redraws the form's device grids, relay fields, tree views and list view from that dataset, and
 * edits it when devices are deleted, moved or edited in child dialogs, or when users are linked to
 * groups and unions. Every edit path follows the same order: change rows, call AcceptChanges, call
 * SetChanges to put the "*" in the title, then call the matching update method. The two report
 * handlers share one pattern: NameFile supplies the path, an existing file is deleted only after
 * the user confirms, and HtmlWrite writes the document from StartDocument to EndDocument. fulladr,
 * curadr and _fileName come from the rest of the form.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using ZBUS;
using System.IO;
using SpReports;

namespace PelreVik
{
    public partial class CentralBlockForm : Form
    {
        /// <summary>
        /// Writes Group_all.htm. For each KLO row, sorted by address, it writes a cell labelled
        /// with the KLO address. It then writes one row for each group of that KLO, holding the
        /// group number, the group text, a comma list of the group's zones and a list of the loops
        /// that belong to those zones.
        /// </summary>
        private void tab_group_Click(object sender, EventArgs e)
        {

            string s_title = " ТАБЛИЦА ГРУПП ";
            string s_caption = " СВОДНАЯ ТАБЛИЦА ГРУПП ОХРАНЫ" +
                               "  <br /> СИСТЕМА  ОХРАННОЙ СИГНАЛИЗАЦИИ «ЗЕВС»";

            string s_filename = "Group_all.htm";
            string s_fullpath = "";

            // NameFile fills s_fullpath. The overwrite question is asked only when NameFile
            // succeeded and the file already exists. Answering No clears ret, so nothing is
            // written and the old file stays.
            bool ret = NameFile(s_filename, ref s_fullpath);
            if (ret && File.Exists(s_fullpath))
            {
                if (MessageBox.Show("Файл отчета уже существовал, он будет перезаписан. Продолжить ?",
                                    "Предупреждение",
                                    MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    PelreVikMain.AddUserLogEntry(string.Format("Старый файл удален {0}", s_fullpath));
                    File.Delete(s_fullpath);
                }
                else
                {
                    ret = false;
                }

            }

            if (ret)
            {
                string[] sTitle = {
					                "Номер группы",
					                "Наименование группы",
                                    "Список зон группы",
                                    "Список ШС группы"
				           };

                HtmlWrite html = new HtmlWrite(s_fullpath);

                // If StartDocument fails, the handler returns before any table is started, so
                // EndTable and EndDocument are never called for this writer.
                if (!html.StartDocument(s_title))
                {
                    MessageBox.Show("Ошибка формирования файла");
                    return;
                }

                html.StartTable(s_caption, "#C0FFCC");

                html.StartRow();
                // The bound of 4 matches the four entries of sTitle; each header cell is centred
                // and passes true as the third argument.
                for (int i = 0; i < 4; i++)
                {
                    html.WriteCell(sTitle[i], HorizontalAlignment.Center, true);
                }
                html.EndRow();


                // An empty filter string makes Select return every row of zeus_klo, in the order
                // given by SortKLO.
                string select = "";

                string query = "";



                string SortKLO = "address";           // сортировка по возрастанию
                string SortGp = "number";              // сортировка по возрастанию
                string SortZones = "zone";              // сортировка по возрастанию
                string SortLoops = "aob_address, loop_number";  // сортировка по возрастанию

                CfgDataSet.zeus_kloRow[] rows_klo = (CfgDataSet.zeus_kloRow[])_cbdata.zeus_klo.Select(select, SortKLO);
                foreach (CfgDataSet.zeus_kloRow krow in rows_klo)
                {
                    query = string.Format("КЛО {0}", ZBUSBase.GetAddressString(krow.address));
                    html.WriteCell(query, HorizontalAlignment.Left, true, 1, 4);


                    // Groups are matched to the current KLO through their klo_address column, then
                    // sorted by group number.
                    query = "klo_address=" + krow.address.ToString();
                    CfgDataSet.groups_gRow[] rows_grp = (CfgDataSet.groups_gRow[])_cbdata.groups_g.Select(query, SortGp);
                    foreach (CfgDataSet.groups_gRow grow in rows_grp)
                    {

                        string Numred = "";
                        string Outputs = "";
                        string q = string.Format("group={0}", grow.number);
                        // Selects the loops whose aob_address has the group's KLO address in its
                        // upper part. For klo_address 3 the filter is 768 < aob_address < 1024, so
                        // the low byte runs from 1 to 255. The strict ">" leaves out low byte 0.
                        string r = string.Format("aob_address >{0} AND aob_address<{1}", grow.klo_address * 256, (grow.klo_address + 1) * 256);
                        // Zone links are chosen by group number alone and sorted by zone. The loop
                        // rows are later kept only if their zone appears in zone_list.
                        CfgDataSet.group_zones_gRow[] rows_zone = (CfgDataSet.group_zones_gRow[])_cbdata.group_zones_g.Select(q, SortZones);
                        CfgDataSet.zeus_loopRow[] rows_loop = (CfgDataSet.zeus_loopRow[])_cbdata.zeus_loop.Select(r, SortLoops);


                        int group_zone_num = 0;

                        List<ushort> zone_list = new List<ushort>();

                        // When a group has no zones, the zone column shows "-". The loop below
                        // then adds nothing, and zone_list stays empty, so no loop can match
                        // either.
                        if (rows_zone == null || rows_zone.Length == 0)
                        {
                            Outputs = "-";
                        }

                        // Joins the zones as "1, 5, 7", with no comma before the first one.
                        // zone_list collects the same numbers for the loop filter below.
                        foreach (CfgDataSet.group_zones_gRow zrow in rows_zone)
                        {
                            if (group_zone_num == 0)
                            {
                                Outputs += string.Format("{0}", zrow.zone);
                            }
                            else
                            {
                                Outputs += string.Format(", {0}", zrow.zone);
                            }
                            group_zone_num++;
                            zone_list.Add(zrow.zone);
                        }

                            // IOnum counts the loops listed so far. IOnumred holds the low byte of
                            // aob_address (the device within the KLO) of the last listed loop and
                            // starts at 0.
                            int IOnum = 0;
                            ulong IOnumred = 0;
                                foreach (CfgDataSet.zeus_loopRow lrow in rows_loop)
                                {
                                    if (zone_list.Contains(lrow.zone))
                                    {
                                        // A loop on the same device gets a line break when the
                                        // running total, counted across all devices, is a non-zero
                                        // multiple of 4. A loop on a new device gets a line break
                                        // before it, unless it is the first. Example: devices
                                        // 5,5,5,5,5,6 with loops 1–5 and 1 give " 5.1, 5.2, 5.3,
                                        // 5.4 <br />, 5.5 <br />, 6.1".
                                        if (IOnumred == (lrow.aob_address & 0xFF))	// этот шлейф на том же кло
                                        {
                                            if (IOnum != 0 && (IOnum % 4) == 0)
                                            {
                                                Numred += " <br />";
                                            }
                                            else if (IOnum == 0)
                                            {
                                                Numred = "";
                                            }

                                        }
                                        else
                                        {
                                            if (IOnum != 0)
                                            {
                                                Numred += " <br />";
                                            }
                                            IOnumred = (lrow.aob_address & 0xFF);
                                        }

                                        // The first entry gets only a leading space; every later
                                        // entry gets ", ". That is why a comma follows each " <br
                                        // />".
                                        if (IOnum == 0)
                                        {
                                            Numred += string.Format(" {0}.{1}", IOnumred, lrow.loop_number);
                                        }
                                        else
                                        {
                                            Numred += string.Format(", {0}.{1}", IOnumred, lrow.loop_number);
                                        }
                                        IOnum++;
                                    }
                                }

                                // A group whose zones have no loops, or which has no zones at all,
                                // shows "-" in the loop column.
                                if (Numred.Length == 0)
                                {
                                    Numred = "-";
                                }

                                // Writes one table row from the four strings: group number, group
                                // text, zone list and loop list.
                                html.WriteRow4gr(grow.number.ToString(),
                                                grow.text,
                                                Outputs,
                                                Numred);
                    }
                }
                html.EndTable();
                html.EndDocument();
            }


        }

        /// <summary>
        /// Writes User_all.htm. It lists the users of this central block (cb_address equal to
        /// fulladr), sorted by ID and numbered from 1 in the first column. Each row shows the
        /// user's password, access level, groups and union names.
        /// </summary>
        private void conf_user_Click(object sender, EventArgs e)
        {

            string s_title = " Список пользователей ";
            string s_caption = " Список пользователей " +
                               " <br /> СИСТЕМА ОХРАННОЙ СИГНАЛИЗАЦИИ  «ЗЕВС»";

            string s_filename = "User_all.htm";
            string s_fullpath = "";

            bool ret = NameFile(s_filename, ref s_fullpath);
            if (ret && File.Exists(s_fullpath))
            {
                if (MessageBox.Show("Файл отчета уже существовал, он будет перезаписан. Продолжить ?",
                                    "Предупреждение",
                                    MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    PelreVikMain.AddUserLogEntry(string.Format("Старый файл удален {0}", s_fullpath));
                    File.Delete(s_fullpath);
                }
                else
                {
                    ret = false;
                }

            }

            if (ret)
            {
                string[] sTitle = {
					                "№",
					                "Ф. И. О.",
                                    "Пароль",
                                    "Уровень доступа",
                                    "Список групп",
                                    "Объединение"
				           };

                HtmlWrite html = new HtmlWrite(s_fullpath);

                if (!html.StartDocument(s_title))
                {
                    MessageBox.Show("Ошибка формирования файла");
                    return;
                }

                html.StartTable(s_caption, "#C0FFCC");

                html.StartRow();
                // Six header cells match the six entries of sTitle. Unlike the group report, these
                // pass explicit 1, 1 as the last two arguments.
                for (int i = 0; i < 6; i++)
                {
                    html.WriteCell(sTitle[i], HorizontalAlignment.Center, true, 1, 1);
                }
                html.EndRow();


                string query = "";
                string Data_g = "";
                string Data_u = "";


                query = string.Format("cb_address ={0}", fulladr);

                string SortUsers = "ID";           // сортировка по возрастанию
                string SortUnion = "name";              // сортировка по возрастанию

                CfgDataSet.usersRow[] rows_users = (CfgDataSet.usersRow[])_cbdata.users.Select(query, SortUsers);

                int user_number = 1;

                foreach (CfgDataSet.usersRow trow in rows_users)
                {

                    // Users are tied to unions through their password string. The password is
                    // placed in quotes inside the filter expression.
                    query = string.Format("user= '{0}'", trow.password);
                    CfgDataSet.unions_usersRow[] rows_unions = (CfgDataSet.unions_usersRow[])_cbdata.unions_users.Select(query);
                    // Data_u and objedin_num are reset for each user, so a user with no union
                    // links gets an empty union cell.
                    Data_u = "";
                    int objedin_num = 0;
                    // Each link row's union ID selects the union rows. Their names are joined as
                    // "A, B", with no comma before the first one.
                    foreach (CfgDataSet.unions_usersRow urow in rows_unions)
                    {

                        query = string.Format("ID={0}", urow.union);
                        CfgDataSet.unionsRow[] rows_union = (CfgDataSet.unionsRow[])_cbdata.unions.Select(query, SortUnion);
                        foreach (CfgDataSet.unionsRow grow in rows_union)
                        {
                            if (objedin_num == 0)
                            {
                                Data_u = string.Format("{0}", grow.name);
                            }
                            else
                            {
                                Data_u += string.Format(", {0}", grow.name);
                            }
                            objedin_num++;
                        }
                    }


                    // A user flagged with all_groups gets the fixed all-groups label and no
                    // lookup. Otherwise the list is built from user_groups rows keyed by the
                    // password in user_pwd.
                    if (trow.all_groups == true)
                    {
                        Data_g = "ВСЕ ГРУППЫ";

                    }
                    else
                    {
                        query = string.Format("user_pwd= '{0}'", trow.password);
                        CfgDataSet.user_groupsRow[] rows_user_groups = (CfgDataSet.user_groupsRow[])_cbdata.user_groups.Select(query);
                        Data_g = "";
                        int group_num = 0;
                        foreach (CfgDataSet.user_groupsRow urow in rows_user_groups)
                        {
                            if (group_num == 0)
                            {
                                Data_g = string.Format("{0}", urow.group);
                            }
                            else
                            {
                                Data_g += string.Format(", {0}", urow.group);
                            }
                            group_num++;
                        }
                    }
                    // The user's ID fills the name column and the password fills the password
                    // column, matching the order of sTitle.
                    html.WriteRow6(user_number.ToString(),
                                    trow.ID,
                                    trow.password,
                                    trow.access,
                                    Data_g,
                                    Data_u);
                    user_number++;
                }


                html.EndTable();
                html.EndDocument();
            }


        }


        private void CentralBlockForm_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Setting DialogResult on a form shown with ShowDialog closes it and returns OK to the
        /// caller.
        /// </summary>
        private void OKBtn_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            PelreVikMain.AddUserLogEntry("PHNETForm: сохранение данных формы");
        }



        /// <summary>
        /// TrimEnd removes every trailing '*' before one is added back. Repeated calls therefore
        /// leave exactly one: "Config" and "Config*" both become "Config*".
        /// </summary>
        public void SetChanges()
        {
            Text = Text.TrimEnd(('*')) + "*";
        }

        /// <summary>
        /// Redraws the form from _cbdata. It does the vertical device grid first, then the
        /// horizontal grid, then the central-block fields and relay settings, and last the
        /// zone/group list and the user/group trees.
        /// </summary>
        private void UpdateData()
        {



            //// Обновление вертикальной сети устройств.
            for (int row = 0; row < VerticalNetTableLayoutPanel.RowCount; row++)
            {
                for (int col = 0; col < VerticalNetTableLayoutPanel.ColumnCount; col++)
                {
                    // Grid cells are numbered row by row from 1. With 4 columns, row 1, column 2
                    // gives 7. With fulladr 3 the full address is (3 << 8) + 7 = 775. The byte
                    // cast wraps any cell number above 255.
                    byte adr = (byte)(row * VerticalNetTableLayoutPanel.ColumnCount + col + 1);
                    ulong fadr = (fulladr << 8) + adr;
                    DevicePictureBox devPic = (DevicePictureBox)VerticalNetTableLayoutPanel.GetControlFromPosition(col, row);
                    CfgDataSet.devicesRow rowdev = _cbdata.devices.FindByaddress(fadr);
                    // When no device row exists, the picture box type is left as it was. The panel
                    // still records UNKNOWN with black text, while occupied addresses get the
                    // device type and red text.
                    if (rowdev != null)
                        devPic.DeviceType = ZBUSBase.GetCodeByTypeString(rowdev.type);

                    if (rowdev != null)
                    {
                        DEVICES dev = ZBUSBase.GetCodeByTypeString(rowdev.type);
                        VerticalNetTableLayoutPanel.SetDevice(adr, dev);
                        VerticalNetTableLayoutPanel.SetFontColor(adr, Color.Red);
                    }
                    else
                    {
                        VerticalNetTableLayoutPanel.SetDevice(adr, DEVICES.UNKNOWN);
                        VerticalNetTableLayoutPanel.SetFontColor(adr, Color.Black);
                    }

                }
            }

            // Обновление горизонтальной сети устройств.
            for (int row = 0; row < HorizontalNetTableLayoutPanel.RowCount; row++)
            {
                for (int col = 0; col < HorizontalNetTableLayoutPanel.ColumnCount; col++)
                {
                    byte adr = (byte)(row * HorizontalNetTableLayoutPanel.ColumnCount + col + 1);
                    DevicePictureBox devPic = (DevicePictureBox)HorizontalNetTableLayoutPanel.GetControlFromPosition(col, row);
                    // This grid looks up the bare one-byte cell number, not shifted by fulladr. A
                    // missing row explicitly sets the picture box to UNKNOWN.
                    CfgDataSet.devicesRow rowdev = _cbdata.devices.FindByaddress(adr);
                    if (rowdev != null)
                    {
                        devPic.DeviceType = ZBUSBase.GetCodeByTypeString(rowdev.type);
                    }
                    else
                        devPic.DeviceType = DEVICES.UNKNOWN;
                }
            }

            // Обновление данных о ЦБ.
            CfgDataSet.zeus_cbRow rowcb = _cbdata.zeus_cb.FindByaddress(fulladr);

            // The duration handlers are detached while the address, modification, algorithm and
            // delay fields are loaded. They are attached again before the durations are assigned,
            // so the final duration assignments can raise RelayDurationNumericUpDown_ValueChanged.
            Relay1DurationNumericUpDown.ValueChanged -= new EventHandler(RelayDurationNumericUpDown_ValueChanged);
            Relay2DurationNumericUpDown.ValueChanged -= new EventHandler(RelayDurationNumericUpDown_ValueChanged);

            AddressNumericUpDown.Value = fulladr;
            ModificationComboBox.SelectedValue = ZBUSBase.GetZeusCBTypeCodeByString(rowcb.modification);
            Relay1AlgorithmComboBox.SelectedValue = ZBUSBase.GetCodeByAlgorithmString(rowcb.algorithm1);
            Relay2AlgorithmComboBox.SelectedValue = ZBUSBase.GetCodeByAlgorithmString(rowcb.algorithm2);
            Relay1DelayNumericUpDown.Value = rowcb.delay1;
            Relay2DelayNumericUpDown.Value = rowcb.delay2;
            Relay1DurationNumericUpDown.ValueChanged += new EventHandler(RelayDurationNumericUpDown_ValueChanged);
            Relay2DurationNumericUpDown.ValueChanged += new EventHandler(RelayDurationNumericUpDown_ValueChanged);

            // NumericUpDown.Value throws when given a value outside Minimum..Maximum. Each stored
            // duration is therefore clamped first, and the clamped value is also written back into
            // the dataset row. Example: with Maximum 255 a stored 300 becomes 255 and the warning
            // is shown once.
            bool bCorrect = false;
            if (rowcb.duration1 > (ushort)Relay1DurationNumericUpDown.Maximum)
            {
                rowcb.duration1 = (ushort)Relay1DurationNumericUpDown.Maximum;
                bCorrect = true;
            }
            if (rowcb.duration1 < (ushort)Relay1DurationNumericUpDown.Minimum)
            {
                rowcb.duration1 = (ushort)Relay1DurationNumericUpDown.Minimum;
                bCorrect = true;
            }
            if (rowcb.duration2 > (ushort)Relay2DurationNumericUpDown.Maximum)
            {
                rowcb.duration2 = (ushort)Relay2DurationNumericUpDown.Maximum;
                bCorrect = true;
            }
            if (rowcb.duration2 < (ushort)Relay2DurationNumericUpDown.Minimum)
            {
                rowcb.duration2 = (ushort)Relay2DurationNumericUpDown.Minimum;
                bCorrect = true;
            }
            if (bCorrect)
                MessageBox.Show("Файл содержал некорректные данные о длительности включения звукового оповещения. \r\nУстановлено граничное значение. Перед записью конфигурации файл следует сохранить");

            Relay1DurationNumericUpDown.Value = rowcb.duration1;
            Relay2DurationNumericUpDown.Value = rowcb.duration2;

            ZonesGroupsUpdate();
            UsersGroupsUpdate();
        }


        /// <summary>
        /// Rebuilds three trees from the dataset: all groups sorted by number, each union with its
        /// groups, and each user with either the all-groups label or the linked groups. Each node's
        /// Name carries its row key: group number, union ID or password.
        /// </summary>
        private void UsersGroupsUpdate()
        {

            GroupsTreeView.Nodes.Clear();
            DataRow[] groups = _cbdata.groups_g.Select(string.Empty, "number ASC");
            foreach (DataRow row in groups)
            {
                CfgDataSet.groups_gRow grpRow = (CfgDataSet.groups_gRow)row;
                TreeNode node = new TreeNode("Группа " + grpRow.number.ToString() + ": " + grpRow.text);
                node.Name = grpRow.number.ToString();
                // BeginUpdate and EndUpdate surround each single Add rather than the whole loop.
                GroupsTreeView.BeginUpdate();
                GroupsTreeView.Nodes.Add(node);
                GroupsTreeView.EndUpdate();
            }
            GroupsTreeView.ExpandAll();

            GroupsUnionTreeView.Nodes.Clear();
            foreach (CfgDataSet.unionsRow unionRow in _cbdata.unions)
            {
                TreeNode node = new TreeNode(unionRow.name);

                string select = "(union = " + unionRow.ID.ToString() + ")";
                node.Name = unionRow.ID.ToString();
                // A union's groups come from union_groups sorted by group. Any group number that
                // has no row in groups_g is skipped without a node.
                CfgDataSet.union_groupsRow[] v = (CfgDataSet.union_groupsRow[])_cbdata.union_groups.Select(select, "groups ASC");
                if (v != null && v.Length > 0)
                {
                    foreach (CfgDataSet.union_groupsRow row in v)
                    {
                        CfgDataSet.groups_gRow grow = _cbdata.groups_g.FindBynumber(row.groups);
                        if (grow != null)
                        {
                            TreeNode n = new TreeNode("Группа " + grow.number.ToString() + ": " + grow.text);
                            n.Name = grow.number.ToString();
                            node.Nodes.Add(n);
                        }
                    }
                }
                GroupsUnionTreeView.Nodes.Add(node);
            }
            GroupsUnionTreeView.ExpandAll();

            UsersTreeView.Nodes.Clear();
            foreach (CfgDataSet.usersRow usRow in _cbdata.users)
            {
                TreeNode node = new TreeNode(usRow.ID + ": " + usRow.access);
                node.Name = usRow.password;
                if (usRow.all_groups)
                {
                    node.Nodes.Add("ВСЕ ГРУППЫ");
                }
                else
                {

                    // User links are selected by password in user_pwd. The group number and text
                    // are read through each link's groups_gRow parent accessor.
                    CfgDataSet.user_groupsRow[] v = (CfgDataSet.user_groupsRow[])_cbdata.user_groups.Select("user_pwd = '" + usRow.password + "'", "group ASC");
                    foreach (CfgDataSet.user_groupsRow row in v)
                    {
                        TreeNode newNode = new TreeNode("Группа " + row.groups_gRow.number.ToString() + ": " + row.groups_gRow.text);
                        newNode.Name = row.groups_gRow.number.ToString();
                        node.Nodes.Add(newNode);
                    }
                }
                UsersTreeView.Nodes.Add(node);

            }


            UsersTreeView.ExpandAll();


        }

        /// <summary>
        /// Rebuilds the union trees. The first lists only users with no unions_users link, and the
        /// second lists each union with its member users. Users are found by password, and links to
        /// a missing user add no node.
        /// </summary>
        private void UsersUnionsUpdate()
        {

            UsersUnionTreeView.Nodes.Clear();

            foreach (CfgDataSet.usersRow usRow in _cbdata.users)
            {
                CfgDataSet.unions_usersRow[] v = (CfgDataSet.unions_usersRow[])_cbdata.unions_users.Select("(user = '" + usRow.password + "')");
                if (v.Length == 0)
                {
                    TreeNode node = new TreeNode(usRow.ID + ": " + usRow.access);
                    node.Name = usRow.password;
                    UsersUnionTreeView.Nodes.Add(node);
                }
            }


            UsersUnionTreeView.ExpandAll();


            UnionsTreeView.Nodes.Clear();
            foreach (CfgDataSet.unionsRow unRow in _cbdata.unions)
            {
                TreeNode node = new TreeNode(unRow.name);
                node.Name = unRow.ID.ToString();
                CfgDataSet.unions_usersRow[] v = (CfgDataSet.unions_usersRow[])_cbdata.unions_users.Select("(union = " + unRow.ID.ToString() + ")");
                foreach (CfgDataSet.unions_usersRow row in v)
                {
                    CfgDataSet.usersRow urow = _cbdata.users.FindBypassword(row.user);
                    if (urow != null)
                    {
                        TreeNode n = new TreeNode(urow.ID + ": " + urow.access);
                        n.Name = urow.password;
                        node.Nodes.Add(n);
                    }
                }
                UnionsTreeView.Nodes.Add(node);
            }
            UnionsTreeView.ExpandAll();
        }

        private void ZonesGroupsUpdate()
        {

            // ListView.Clear removes the columns as well as the items. The column set is therefore
            // rebuilt for whichever mode is active.
            ZonesGroupsListView.Clear();
            // Добавление колонок.
            if (ZonesToolStripButton.Checked)
            {
                ColumnHeader[] clmnHdr = new ColumnHeader[5];
                for (int i = 0; i < clmnHdr.Length; i++)
                {
                    clmnHdr[i] = new ColumnHeader();
                    clmnHdr[i].TextAlign = HorizontalAlignment.Center;
                }
                clmnHdr[0].Text = "Номер";
                clmnHdr[0].Width = 60;
                clmnHdr[1].Text = "Адрес КЛО";
                clmnHdr[1].Width = 80;
                clmnHdr[2].Text = "Тип";
                clmnHdr[2].Width = 110;
                clmnHdr[3].Text = "Совместность";
                clmnHdr[3].Width = 100;
                clmnHdr[4].Text = "Описание";
                clmnHdr[4].Width = 160;

                ZonesGroupsListView.Columns.AddRange(clmnHdr);
                // Заполнение таблицы.
                DataRow[] rows = _cbdata.zones_g.Select(string.Empty, "number ASC");
                foreach (DataRow r in rows)
                {
                    CfgDataSet.zones_gRow row = (CfgDataSet.zones_gRow)r;
                    // Each zone row shows number, KLO address, type, joint or independent wording
                    // from the joint flag, and description, in the same order as the five headers.
                    ListViewItem lvi = new ListViewItem(new string[]{
					row.number.ToString(),
					ZBUSBase.GetAddressString(row.klo_address),
					row.type,
					row.joint ? "Совместная" : "Независимая",
					row.text
				});
                    ZonesGroupsListView.Items.Add(lvi);
                }
                return;
            }
            // Добавление колонок.
            if (GroupsToolStripButton.Checked)
            {
                ColumnHeader[] clmnHdr = new ColumnHeader[3];
                for (int i = 0; i < clmnHdr.Length; i++)
                {
                    clmnHdr[i] = new ColumnHeader();
                    clmnHdr[i].TextAlign = HorizontalAlignment.Center;
                }
                clmnHdr[0].Text = "Номер";
                clmnHdr[0].Width = 60;
                clmnHdr[1].Text = "Адрес КЛО";
                clmnHdr[1].Width = 80;
                clmnHdr[2].Text = "Описание";
                clmnHdr[2].Width = 160;
                ZonesGroupsListView.Columns.AddRange(clmnHdr);
                // Заполнение таблицы.
                DataRow[] rows = _cbdata.groups_g.Select(string.Empty, "number ASC");
                foreach (DataRow r in rows)
                {
                    CfgDataSet.groups_gRow row = (CfgDataSet.groups_gRow)r;
                    ListViewItem lvi = new ListViewItem(new string[]{
					row.number.ToString(),
					ZBUSBase.GetAddressString(row.klo_address),
					row.text
				});
                    ZonesGroupsListView.Items.Add(lvi);
                }
            }


        }

        /// <summary>
        /// Opens the editor dialog that matches the device type and gives it a copy of _cbdata
        /// through Merge. When the dialog returns OK, it takes the edited data back, accepts
        /// changes, marks the form modified and repaints it. Any other device type does nothing.
        /// </summary>
        private void UpdateDeviceData(DEVICES type, ulong fadr, uint NumPR)
        {
            switch (type)
            {
                case DEVICES.ZEUS_LC:
                    ZeusKloForm klodlg = null;
                    CfgDataSet cfhdata = null;
                    // NumPR 19 selects the PR19 KLO editor. Every other value, not only 20, falls
                    // to the PR20 editor.
                    switch (NumPR)
                    {
                        case 19:
                            klodlg = new PelreVik.PR19.ZeusKloForm(fadr, false);
                            ((PelreVik.PR19.ZeusKloForm)klodlg).DenyAddressEdit();
                            ((PelreVik.PR19.ZeusKloForm)klodlg).TargetFile = _fileName;
                            ((PelreVik.PR19.ZeusKloForm)klodlg).DeviceData.Merge(_cbdata);
                            cfhdata = ((PelreVik.PR19.ZeusKloForm)klodlg).DeviceData;
                            break;
                        case 20:
                        default:
                            klodlg = new PelreVik.PR20.ZeusKloForm(fadr, false);
                            ((PelreVik.PR20.ZeusKloForm)klodlg).DenyAddressEdit();
                            ((PelreVik.PR20.ZeusKloForm)klodlg).TargetFile = _fileName;
                            ((PelreVik.PR20.ZeusKloForm)klodlg).DeviceData.Merge(_cbdata);
                            cfhdata = ((PelreVik.PR20.ZeusKloForm)klodlg).DeviceData;
                            break;
                    }

                    // After OK the dialog's DeviceData is read again with the same NumPR rule. For
                    // KLO editing it replaces _cbdata as a whole rather than being merged back.
                    if (klodlg.ShowDialog() == DialogResult.OK)
                    {
                        switch (NumPR)
                        {
                            case 19:
                                cfhdata = ((PelreVik.PR19.ZeusKloForm)klodlg).DeviceData;
                                break;
                            case 20:
                            default:
                                cfhdata = ((PelreVik.PR20.ZeusKloForm)klodlg).DeviceData;
                                break;
                        }

                        if (cfhdata != null)
                        {
                            _cbdata = cfhdata;
                        }
                        // AcceptChanges marks every row unchanged, so RowState does not show
                        // pending edits afterwards; the "*" in the title is the modified flag. The
                        // KLO path also redraws the zone/group list and the user trees, because
                        // the editor can change them.
                        _cbdata.AcceptChanges();
                        SetChanges();
                        this.Invalidate(true);
                        ZonesGroupsUpdate();
                        UsersGroupsUpdate();
                    }
                    break;
                case DEVICES.REMOTE_TABLE:
                    RemoteTableFormN tableFormInput = new RemoteTableFormN(fadr, false);
                    tableFormInput.MasterIDString = CentralBlockForm.ZEUS_MASTER_ID_STRING;
                    tableFormInput.TargetFile = _fileName;
                    tableFormInput.DeviceData.Merge(_cbdata);
                    if (tableFormInput.ShowDialog() == DialogResult.OK)
                    {
                        // For the remote table and Modbus adapters, the dialog's data is merged
                        // back into the existing _cbdata instead of replacing it.
                        _cbdata.Merge(tableFormInput.DeviceData);
                        _cbdata.AcceptChanges();
                        SetChanges();
                        Invalidate(true);
                    }
                    break;
                case DEVICES.MODBUS_ADAPTER_RW:
                case DEVICES.MODBUS_ADAPTERMB_RW:
                    ModBusAdapterForm modBusFormInput = new ModBusAdapterForm(fadr, type, false);
                    modBusFormInput.TargetFile = _fileName;
                    modBusFormInput.DeviceData.Merge(_cbdata);
                    if (modBusFormInput.ShowDialog() == DialogResult.OK)
                    {
                        _cbdata.Merge(modBusFormInput.DeviceData);
                        _cbdata.AcceptChanges();
                        SetChanges();
                        Invalidate(true);
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Clears one cell of the vertical grid and removes the matching device together with every
        /// device addressed under it. The cell comes from the inverse of the UpdateData numbering:
        /// with 4 columns, ownadr 7 gives row 1, column 2. The full address is built from curadr.
        /// </summary>
        private void DeleteDevice(int ownadr)
        {
            int row = (ownadr - 1) / VerticalNetTableLayoutPanel.ColumnCount;
            int col = (ownadr - 1) % VerticalNetTableLayoutPanel.ColumnCount;
            DevicePictureBox devPic = (DevicePictureBox)VerticalNetTableLayoutPanel.GetControlFromPosition(col, row);
            devPic.DeviceType = DEVICES.UNKNOWN;

            ulong fadr = (ulong)((curadr << 8) + ownadr);
            CfgDataSet.devicesRow rowdev = _cbdata.devices.FindByaddress(fadr);

            if (rowdev != null)
                rowdev.Delete();

            // Sub-devices occupy the addresses whose upper part is fadr. For curadr 3 and ownadr
            // 7, fadr is 775 and the filter is 198400 < address < 198656, which covers low bytes 1
            // to 255.
            string sp = "(address > " + (fadr << 8).ToString() +
                        ") AND (address < " + ((fadr + 1) << 8).ToString() + ")";
            DataRow[] rzonesg = _cbdata.devices.Select(sp);
            foreach (DataRow tr in rzonesg)
            {
                tr.Delete();
            }
            // Calling AcceptChanges after Delete removes the deleted rows from the devices table
            // for good.
            _cbdata.devices.AcceptChanges();

            rowdev = _cbdata.devices.FindByaddress(fadr);

            SetChanges();
        }

        /// <summary>
        /// Moves a device from one parent address to another and keeps its own low byte. Its
        /// sub-devices move with it, each keeping its own low byte. Example: ownadr 7 moved from
        /// parent 3 to 4 goes from 775 to 1031, and a sub-device at 198405 (low byte 5) becomes
        /// 1031 * 256 + 5 = 263941.
        /// </summary>
        private void ChangeAdresDevice(int ownadr, int oldParentAdr, int newParentAdr)
        {
            ulong oldFadr = (ulong)((oldParentAdr << 8) + ownadr);
            ulong newFadr = (ulong)((newParentAdr << 8) + ownadr);


            CfgDataSet.devicesRow rowdev = _cbdata.devices.FindByaddress(oldFadr);
            if (rowdev != null)
            {
                rowdev.address = newFadr;
            }

            // The same strict range as in DeleteDevice, built on the old full address, finds the
            // sub-devices before any of them are renumbered.
            string sp = "(address > " + (oldFadr << 8).ToString() +
                        ") AND (address < " + ((oldFadr + 1) << 8).ToString() + ")";
            CfgDataSet.devicesRow[] adrs = (CfgDataSet.devicesRow[])_cbdata.devices.Select(sp);
            foreach (CfgDataSet.devicesRow adr in adrs)
            {
                int nadr = (int)(adr.address & 0xFF);
                ulong newdadr = (newFadr << 8) + (ulong)nadr;
                adr.address = newdadr;
            }

            _cbdata.devices.AcceptChanges();
            SetChanges();
        }

        /// <summary>
        /// Links a user, identified by password, to a group after five checks in order. The group
        /// must exist, the user must exist, the user must not already have all groups, the link
        /// must be new, and the user must have fewer than 20 links. Each failed check logs, shows a
        /// message and returns false.
        /// </summary>
        private bool AddUserGroup(ushort group, string pwd)
        {
            if (_cbdata.groups_g.FindBynumber(group) == null)
            {
                PelreVikMain.AddUserLogEntry("CentralBlockForm: Ошибка! Группа " + group.ToString() + " не существует.");
                MessageBox.Show("Группа " + group.ToString() + " не существует.", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            CfgDataSet.usersRow urows = _cbdata.users.FindBypassword(pwd);

            if (urows == null)
            {
                PelreVikMain.AddUserLogEntry("CentralBlockForm: Ошибка! Пользователь " + pwd + " не существует");
                MessageBox.Show("Пользователь не существует.", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            if (urows.all_groups)
            {
                PelreVikMain.AddUserLogEntry("CentralBlockForm: Ошибка! Пользователь уже управляет всеми группами");
                MessageBox.Show("Пользователь имеет доступ во все группы", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            if (_cbdata.user_groups.FindByuser_pwdgroup(pwd, group) != null)
            {
                PelreVikMain.AddUserLogEntry("CentralBlockForm: Ошибка! Пользователь " + pwd + " уже управляет группой " + group.ToString());
                MessageBox.Show("Привязка уже существует.", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }


            CfgDataSet.user_groupsRow[] rows = (CfgDataSet.user_groupsRow[])_cbdata.user_groups.Select("user_pwd = '" + pwd + "'");

            // The count covers only links already stored. A user with 20 groups is refused the
            // 21st.
            if (rows.Length >= 20)
            {

                PelreVikMain.AddUserLogEntry("CentralBlockForm: Ошибка! Кол-во управляемых групп не может быть более 20");
                MessageBox.Show("Кол-во управляемых групп не может быть более 20.", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }



            // On success the link row is added and committed, the title is marked, and the group
            // trees are redrawn before true is returned.
            CfgDataSet.user_groupsRow nRow = _cbdata.user_groups.Newuser_groupsRow();
            nRow.group = group;
            nRow.user_pwd = pwd;
            _cbdata.user_groups.Adduser_groupsRow(nRow);
            _cbdata.AcceptChanges();
            SetChanges();
            UsersGroupsUpdate();
            return true;
        }

        /// <summary>
        /// Adds a user, identified by password, to a union. It shows a message and stops if the
        /// user or the union is missing, or if the user already belongs to any union, so a user can
        /// be in one union at most.
        /// </summary>
        private void AddUserToUnion(string pwd, int id)
        {
            if (_cbdata.users.FindBypassword(pwd) == null)
            {
                MessageBox.Show("Пользователь с паролем " + pwd + " не существует.", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            CfgDataSet.unionsRow union = _cbdata.unions.FindByID(id);

            if (union == null)
            {
                MessageBox.Show("Объединение не существует", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            CfgDataSet.unions_usersRow[] rows = (CfgDataSet.unions_usersRow[])_cbdata.unions_users.Select("(user = '" + pwd + "')");
            if (rows.Length > 0)
            {
                MessageBox.Show("Пользователь уже добавлен в объединение", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            CfgDataSet.unions_usersRow nRow = _cbdata.unions_users.Newunions_usersRow();
            nRow.user = pwd;
            nRow.union = id;
            _cbdata.unions_users.Addunions_usersRow(nRow);
            // The new link row and the dataset are passed to AddAllUnionGroup before AcceptChanges
            // commits everything. Only the union trees are then redrawn, through
            // UsersUnionsUpdate.
            AddAllUnionGroup(nRow, _cbdata);
            _cbdata.AcceptChanges();
            SetChanges();
            UsersUnionsUpdate();
        }




    }
}
