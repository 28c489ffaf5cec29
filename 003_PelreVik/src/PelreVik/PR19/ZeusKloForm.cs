/*
 * Edits the configuration of one line controller and the devices, zones and groups beneath it, all
 * held in the CfgDataSet klodata. The constructor builds the device grid and the modification
 * list. ZeusKLOForm_Shown makes sure a devices row and a zeus_klo row exist for fulladr, asking
 * for zone and group ranges if needed, and then UpdateData fills the controls. Three modes, chosen
 * on TaskToolStrip, show the hardware grid, the zone/loop trees or the group/zone trees. Button,
 * drag-and-drop and Shift-multi-select handlers change klodata rows, rebuild the affected trees
 * from the data and mark the title with an asterisk through SetChanges. These handlers share state
 * through the drag fields, the AddNodesList and DelNodesList selections and shift_press.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using ZBUS;
using PelreVik;
using PelreVik.Common_forms;
using PelreVik.PR19;

namespace PelreVik.PR19
{
    public partial class ZeusKloForm : PelreVik.ZeusKloForm
    {
        const int MAX_GROUP_COUNT = 240;
        const int MAX_ZONES_COUNT = 240;
        /// <summary>
        /// Largest number of zones one group may hold. CheckForZoneCount enforces it before every
        /// add or move into a group, and the error messages quote it.
        /// </summary>
        const int MAX_ZONES_FOR_GROUP = 30;



        /// <summary>
        /// The DeviceToolStrip button that is currently pressed, or null when none is.
        /// VDevice_MouseClick and the CREATE action compare it with the three device buttons to
        /// decide which device type to place in an empty grid cell.
        /// </summary>
        private ToolStripButton seldev;



        /// <summary>
        /// Working dataset for this controller and everything below it. Child device dialogs get a
        /// merged copy of it, and their DeviceData is merged back only when they return OK.
        /// </summary>
        private CfgDataSet klodata;

        /// <summary>
        /// While true, VDevice_MouseClick and DevicePanel_DeviceAction make no data changes and
        /// only repaint. Callers set it around synthetic clicks that should just move the
        /// highlight, then reset it to false.
        /// </summary>
        private bool DrawOnly;

        /// <summary>
        /// Whether Shift is held. KeyPreview is on, so the form's key handlers see keys first. The
        /// BeforeSelect handlers use this flag for multi-selection, and the MouseUp handlers keep
        /// the selection lists only while it is set.
        /// </summary>
        private bool shift_press;
        /// <summary>
        /// Full address of this controller. Devices under it have the address fulladr &lt;&lt; 8
        /// plus a local byte. For example, with fulladr 0x0203, the child in cell 5 is 0x020305.
        /// </summary>
        private ulong fulladr;
        /// <summary>
        /// Only the low byte of fulladr, which is the value shown in AddressNumericUpDown.
        /// </summary>
        private int curadr;
        /// <summary>
        /// Start and end zone numbers copied from the zeus_klo row in UpdateData. They bound the
        /// numbers that AddZoneForm offers and that GetNextZoneNumber hands out.
        /// </summary>
        private ushort start_zone;
        private ushort final_zone;
        /// <summary>
        /// Start and end group numbers copied from the zeus_klo row in UpdateData. They bound
        /// AddGroupForm and GetNextGroupNumber.
        /// </summary>
        private ushort start_group;
        private ushort final_group;

        /// <summary>
        /// Standalone mode, set by the constructor. In this mode SetChanges commits rows at once,
        /// ZeusKLOForm_Shown gives the controller's devices row an empty level_id, and the form
        /// starts 35 pixels shorter.
        /// </summary>
        private bool isindependent;
        private string filename;


        /// <summary>
        /// Returns the live dataset, not a copy. A caller can therefore merge data into it before
        /// showing the form and read the edited rows back afterwards.
        /// </summary>
        public CfgDataSet DeviceData
        {
            get { return klodata; }
        }

        public ulong DeviceAddress
        {
            set
            {
                // Only the low byte is shown; fulladr itself is not changed. For example, a value
                // of 0x0312 shows as 18.
                this.AddressNumericUpDown.Value = value & 0xFF;
            }
        }

        public string TargetFile
        {
            get
            {
                return filename;
            }
            set
            {
                filename = value;
                // Rewrites the whole title, so any trailing change asterisk added by SetChanges is
                // dropped as well.
                this.Text = "Контроллер линии охранный СОТС \"Зевс\": " + value;
            }
        }

        /// <summary>
        /// Loop node taken from LoopsTreeView (level 1) when a drag into the zone tree begins.
        /// ZonesTreeView_DragDrop reads it to know which free loop to assign.
        /// </summary>
        private TreeNode dragIntoZoneTreeSourceNode;
        /// <summary>
        /// Zone node under the cursor in ZonesTreeView during a drag, always raised to its level-0
        /// zone by ZonesTreeView_DragOver.
        /// </summary>
        private TreeNode dragIntoZoneTreeTargetNode;

        /// <summary>
        /// Loop node taken from ZonesTreeView when a drag begins. LoopsTreeView_DragDrop uses it to
        /// free the loop, and ZonesTreeView_DragDrop uses it to move the loop to another zone.
        /// </summary>
        private TreeNode dragIntoLoopTreeSourceNode;
        /// <summary>
        /// Zone node picked in ZoneGroupsTreeView or GroupsTreeView as the source of a group drag.
        /// </summary>
        private TreeNode dragZoneSourceNode;
        /// <summary>
        /// Group node under the cursor in GroupsTreeView, raised to level 0 by
        /// GroupsTreeView_DragOver.
        /// </summary>
        private TreeNode dragIntoGroupsTreeTargetNode;

        /// <summary>
        /// Group the dragged zone came from. It is 0 when the drag started in the free-zone list,
        /// or after Ctrl was pressed during a drag out of a group, which turns the move into a
        /// copy.
        /// </summary>
        private ushort sourcegroup;
        /// <summary>
        /// Extra nodes marked with Shift+click in LoopsTreeView or ZoneGroupsTreeView, added
        /// together with the main node. It is cleared after each applied operation, on MouseUp
        /// without Shift, and on a mode switch.
        /// </summary>
        private System.Collections.Generic.List<TreeNode> AddNodesList = new System.Collections.Generic.List<TreeNode>();
        /// <summary>
        /// Extra nodes marked with Shift+click in ZonesTreeView or GroupsTreeView, removed or moved
        /// together with the main node. It is cleared on the same occasions as AddNodesList.
        /// </summary>
        private System.Collections.Generic.List<TreeNode> DelNodesList = new System.Collections.Generic.List<TreeNode>();


        /// <summary>
        /// Area around the mouse-down point that the pointer must leave before a drag starts.
        /// Rectangle.Empty means no drag is armed.
        /// </summary>
        Rectangle dragRect;

        public ZeusKloForm(ulong fadr, bool independent)
        {
            // The designer controls must exist before any of the code below touches them.
            InitializeComponent();
            fulladr = fadr;
            curadr = (int)(fadr & 0xFF);
            // Only the low byte shows in the address box; the full value stays in fulladr.
            AddressNumericUpDown.Value = curadr;
            filename = "";
            // The device grid is created in code rather than by the designer. It is hooked to the
            // action and context-menu handlers of this form, then placed on the slave-devices tab.
            VerticalNetTableLayoutPanel = new DevicePanel(6, 5);
            VerticalNetTableLayoutPanel.DeviceAction += new DevicePanel.DeviceEventHandler(DevicePanel_DeviceAction);
            VerticalNetTableLayoutPanel.ContextMenuOpening += new CancelEventHandler(DevicePanel_ContextMenuOpening);
            SlaveDevTabPage.Controls.Add((System.Windows.Forms.Control)VerticalNetTableLayoutPanel);
            ModificationComboBox.MouseWheel += new MouseEventHandler(MainForm.DisableAddresMouseWheel);
            VerticalNetTableLayoutPanel.SuspendLayout();
            VerticalNetTableLayoutPanel.ResumeLayout(true);
            // Starts empty. The rows for this controller are created in ZeusKLOForm_Shown or
            // merged in by the caller through DeviceData.
            klodata = new CfgDataSet();
            // Lists every ZEUS_KLO_TYPE value as a KLOTypeItem, whose Text and Type become the
            // display and value members. Binding the list raises SelectedIndexChanged, but the
            // handler returns at once because zeus_klo is still empty.
            var array = Enum.GetValues(typeof(ZBUS.ZEUS_KLO_TYPE));
            System.Collections.Generic.List<KLOTypeItem> typearr = new System.Collections.Generic.List<KLOTypeItem>();
            for (int i = 0; i < array.Length; i++)
            {
                typearr.Add(new KLOTypeItem((ZBUS.ZEUS_KLO_TYPE)array.GetValue(i)));
            }
            ModificationComboBox.DataSource = typearr;
            ModificationComboBox.DisplayMember = "Text";
            ModificationComboBox.ValueMember = "Type";
            ModificationComboBox.SelectedValue = ZBUS.ZEUS_KLO_TYPE.KLO_333;

            if (independent == true)
            {
                // In standalone mode the form is made 35 pixels shorter and the splitter is moved
                // up 5 pixels.
                this.Size = new Size(this.Size.Width, this.Size.Height - 35);
                MainSplitContainer.SplitterDistance = MainSplitContainer.SplitterDistance - 5;
                isindependent = true;
            }

            PelreVikMain.AddUserLogEntry("ZeusKLOForm: создание");
        }





        public void DenyAddressEdit()
        {
            // Locks the address box so a caller can open the form for a fixed address.
            this.AddressNumericUpDown.Enabled = false;
        }

        /// <summary>
        /// Loads controls from klodata. It walks the grid and gives each cell the type of the
        /// devices row at fulladr &lt;&lt; 8 plus its index. Then it copies the zeus_klo ranges
        /// into fields and text boxes, and rebuilds all four trees. It relies on a zeus_klo row
        /// existing for fulladr.
        /// </summary>
        public void UpdateData()
        {
            int i, j;
            byte k;
            ulong adr;
            DevicePictureBox devpb;
            CfgDataSet.devicesRow devrow;

            for (i = 0; i < this.VerticalNetTableLayoutPanel.RowCount; i++)
            {
                for (j = 0; j < this.VerticalNetTableLayoutPanel.ColumnCount; j++)
                {
                    // Local addresses count row by row from 1. For example, with 5 columns, row 1
                    // column 2 is address 1*5+2+1 = 8.
                    k = (byte)((i * this.VerticalNetTableLayoutPanel.ColumnCount + j) + 1);
                    adr = (this.fulladr << 8) + k;
                    devpb = (DevicePictureBox)this.VerticalNetTableLayoutPanel.GetControlFromPosition(j, i);
                    devrow = klodata.devices.FindByaddress(adr);
                    if (devrow != null)
                    {
                        devpb.DeviceType = ZBUSBase.GetCodeByTypeString(devrow.type);
                    }
                }
            }
            CfgDataSet.zeus_kloRow zkrow = klodata.zeus_klo.FindByaddress(fulladr);
            // Changing SelectedValue can raise ModificationComboBox_SelectedIndexChanged. That
            // handler writes the modification back, enables or disables grid rows and calls
            // SetChanges.
            this.ModificationComboBox.SelectedValue = ZBUSBase.GetZeusKLOTypeCodeByString(zkrow.modification);
            this.final_zone = zkrow.zone_final;
            this.start_zone = zkrow.zone_start;
            this.FinalZoneTextBox.Text = final_zone.ToString();
            this.StartZoneTextBox.Text = start_zone.ToString();
            this.final_group = zkrow.group_final;
            this.start_group = zkrow.group_start;
            this.FinalGroupTextBox.Text = final_group.ToString();
            this.StartGroupTextBox.Text = start_group.ToString();
            // The trees are rebuilt after the zone and group ranges are loaded, since they read
            // from klodata only.
            this.ZonesTreeView_Update();
            this.LoopsTreeView_Update();
            this.GroupZonesTreeView_Update();
            this.GroupsTreeView_Update();
        }


        public void AddKloZone()
        {
            // Lets outside code open the add-zone dialog exactly as the Add button would.
            this.AddZoneButton_Click(this, new EventArgs());
        }

        public void ResetChanges()
        {
            // Clears only the asterisk in the title; klodata is not touched.
            this.Text = this.Text.TrimEnd("*".ToCharArray());
        }

        /// <summary>
        /// Opens the settings dialog for one child device. First a synthetic left click with
        /// DrawOnly set moves the grid highlight to the device, using the low byte of fadr. Then
        /// the dialog for the device type is shown, and its data is merged back only on OK.
        /// </summary>
        private void UpdateDeviceData(DEVICES type, ulong fadr)
        {
            this.DrawOnly = true;
            VDevice_MouseClick(new DevicePictureBox((byte)fadr), new MouseEventArgs(System.Windows.Forms.MouseButtons.Left, 1, 0, 0, 0));
            this.DrawOnly = false;

            switch (type)
            {
                case (DEVICES.ZEUS_AOB):
                    {
                        ZeusAOBForm AOBForm = new ZeusAOBForm(fadr, false);
                        AOBForm.DenyAddressEdit();
                        // The child dialog is seeded with the whole configuration, so it can see
                        // zones, loops and other devices. Merging it back on OK brings its added
                        // and changed rows into klodata.
                        AOBForm.DeviceData.Merge(klodata);
                        if (AOBForm.ShowDialog() == DialogResult.OK)
                        {
                            this.klodata.Merge(AOBForm.DeviceData);
                            // AOB edits can change loop types and zones, so the loop, zone and
                            // group-zone trees are rebuilt.
                            this.LoopsTreeView_Update();
                            this.ZonesTreeView_Update();
                            this.GroupZonesTreeView_Update();
                            this.SetChanges();
                        }
                        break;
                    }
                case (DEVICES.ZEUS_RELAY_BOARD_8):
                case (DEVICES.ZEUS_RELAY_BOARD_4):
                    {
                        ZeusARBForm ARBForm = new ZeusARBForm(fadr, false);
                        ARBForm.DenyAddressEdit();
                        ARBForm.DeviceData.Merge(klodata);
                        if (ARBForm.ShowDialog() == DialogResult.OK)
                        {
                            // Keeps devices.type in step with the modification chosen in the relay
                            // dialog. The grid icon and the 4-relay/8-relay cases of this switch
                            // then match the board.
                            CfgDataSet.zeus_arbRow zarow = ARBForm.DeviceData.zeus_arb.FindByaddress(fadr);
                            if (zarow.modification.CompareTo(ZBUSBase.GetTypeStringByCode(DEVICES.ZEUS_RELAY_BOARD_4)) == 0)
                            {
                                zarow.devicesRow.type = ZBUSBase.GetTypeStringByCode(DEVICES.ZEUS_RELAY_BOARD_4);
                            }
                            else
                            {
                                zarow.devicesRow.type = ZBUSBase.GetTypeStringByCode(DEVICES.ZEUS_RELAY_BOARD_8);
                            }
                            this.klodata.Merge(ARBForm.DeviceData);
                            this.SetChanges();
                        }
                        break;
                    }
                case (DEVICES.ZEUS_LOCAL_PANEL):
                    {
                        ZeusALPUForm ALPUForm = new ZeusALPUForm(fadr, false);
                        ALPUForm.DenyAddressEdit();
                        ALPUForm.DeviceData.Merge(klodata);
                        if (ALPUForm.ShowDialog() == DialogResult.OK)
                        {
                            this.klodata.Merge(ALPUForm.DeviceData);
                            this.SetChanges();
                        }
                        break;
                    }
            }
        }

        public void SetChanges()
        {
            // Trimming before appending leaves exactly one asterisk, however many times this runs.
            this.Text = this.Text.TrimEnd("*".ToCharArray()) + "*";
            if (isindependent)
            {
                // In standalone mode every change is committed at once. AcceptChanges removes
                // deleted rows and marks the others Unchanged.
                klodata.AcceptChanges();
            }
        }


        private void ZeusKLOForm_Activated(object sender, EventArgs e)
        {
            // Registers this window in MainForm.KloWindow whenever the form becomes active.
            MainForm.KloWindow = this;
        }

        private void ZeusKLOForm_Shown(object sender, EventArgs e)
        {
            // Lays out the controls for the current size before any data is shown.
            ZeusKLOForm_Resize(sender, e);
            CfgDataSet.devicesRow devrow = klodata.devices.FindByaddress(this.fulladr);

            // Creates the controller's own devices row if the caller did not supply one. Its
            // level_id is empty in standalone mode and ZEUS_CB_MASTER otherwise.
            if (devrow == null)
            {
                devrow = klodata.devices.NewdevicesRow();
                devrow.address = this.fulladr;
                if (isindependent)
                {
                    devrow.level_id = "";
                }
                else
                {
                    devrow.level_id = "ZEUS_CB_MASTER";
                }
                devrow.type = ZBUSBase.GetTypeStringByCode(DEVICES.ZEUS_LC);
                klodata.devices.AdddevicesRow(devrow);
            }
            CfgDataSet.zeus_kloRow zk = klodata.zeus_klo.FindByaddress(this.fulladr);
            // Without a zeus_klo row, the user must pick zone and group ranges. The dialog repeats
            // until the ranges overlap no other controller's ranges or the user cancels.
            if (zk == null)
            {
                string select;
                string info = null;
                // The info text lists every existing controller with its zone and group ranges, or
                // a single word when there are none.
                if (klodata.zeus_klo.Rows.Count > 0)
                {
                    info = "";
                }
                else
                {
                    info = "Отсутствуют";
                }
                foreach (CfgDataSet.zeus_kloRow line in klodata.zeus_klo.Rows)
                {
                    info += "КЛО " + ZBUSBase.GetAddressString(line.address) + ": зоны " +
                        line.zone_start.ToString() + ".." + line.zone_final.ToString() + "; группы " +
                        line.group_start.ToString() + ".." + line.group_final.ToString() + "\r\n";
                }
                ZeusKLOInitForm dlg = new ZeusKLOInitForm(info);
                DialogResult dr;
                while ((dr = dlg.ShowDialog()) == DialogResult.OK)
                {
                    // There are three overlap tests. An existing range holds the new start, an
                    // existing range holds the new end, or the new range holds an existing range.
                    // For example, with 1..10 taken, 5..20 fails the first test, while 11..20
                    // passes all three.
                    select =
                        "((zone_start <= " + dlg.StartZone.ToString() + ") AND (zone_final >= " + dlg.StartZone.ToString() + ")) OR" +
                        " ((zone_start <= " + dlg.FinalZone.ToString() + ") AND (zone_final >= " + dlg.FinalZone.ToString() + ")) OR" +
                        " ((zone_start >= " + dlg.StartZone.ToString() + ") AND (zone_final <= " + dlg.FinalZone.ToString() + "))";
                    if (klodata.zeus_klo.Select(select).Length > 0)
                    {
                        MessageBox.Show("Указанный диапазон зон пересекается с одним из ранее заданных",
                                "Ошибка",
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Error);
                        continue;
                    }
                    select =
                        "((group_start <= " + dlg.StartGroup.ToString() + ") AND (group_final >= " + dlg.StartGroup.ToString() + ")) OR" +
                        " ((group_start <= " + dlg.FinalGroup.ToString() + ") AND (group_final >= " + dlg.FinalGroup.ToString() + ")) OR" +
                        " ((group_start >= " + dlg.StartGroup.ToString() + ") AND (group_final <= " + dlg.FinalGroup.ToString() + "))";
                    if (klodata.zeus_klo.Select(select).Length > 0)
                    {
                        MessageBox.Show("Указанный диапазон групп пересекается с одним из ранее заданных",
                                "Ошибка",
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Error);
                        continue;
                    }
                    // New controllers start as KLO_333 with the chosen ranges. UpdateData later
                    // copies these ranges into the fields.
                    zk = klodata.zeus_klo.Newzeus_kloRow();
                    zk.address = this.fulladr;
                    zk.modification = ZBUSBase.GetZeusKLOStringByTypeCode(ZEUS_KLO_TYPE.KLO_333);
                    zk.group_start = dlg.StartGroup;
                    zk.group_final = dlg.FinalGroup;
                    zk.zone_start = dlg.StartZone;
                    zk.zone_final = dlg.FinalZone;
                    klodata.zeus_klo.Addzeus_kloRow(zk);
                    break;
                }
                if (dr != DialogResult.OK)
                {
                    // Cancelling the range dialog disposes the form, so it closes without creating
                    // a zeus_klo row.
                    this.Dispose();
                    return;
                }
            }
            this.DrawOnly = true;
            // A synthetic click on cell 1 with DrawOnly set paints the grid colours and highlights
            // cell 1 without changing data.
            VDevice_MouseClick(new DevicePictureBox(1), new MouseEventArgs(System.Windows.Forms.MouseButtons.Left, 1, 0, 0, 0));
            this.DrawOnly = false;
            UpdateData();
            PelreVikMain.AddUserLogEntry("ZeusKLOForm: показ, адрес " + fulladr.ToString());
        }

        private void ZeusKLOForm_Resize(object sender, EventArgs e)
        {
            // A minimized form reports tiny sizes, so layout is skipped.
            if (this.WindowState == FormWindowState.Minimized) return;
            int dif;
            // dif is the width left beside the left column. For example, a form 852 wide with a
            // 246-wide panel gives dif 606.
            dif = this.Width - HardwareCommonPanel.Width;
            this.HardwareTabControl.Width = dif - 10;
            this.HardwareTabControl.Height = this.ClientSize.Height - 75;

            //Панель зон
            this.ZonesPanel.Width = dif - 10;
            this.ZonesPanel.Height = this.ClientSize.Height - 75;

            //Деревья зон управления уст-вами
            this.ZonesTreeView.Width = (dif - (this.RemoveLoopButton.Width + 8 + 8)) / 2;
            this.LoopsTreeView.Width = (dif - (this.RemoveLoopButton.Width + 8 + 8)) / 2;

            //Кнопки управления списком устройств в зоне
            this.AddLoopButton.Location = new Point(this.ZonesTreeView.Width + 2, this.AddLoopButton.Location.Y);
            this.RemoveLoopButton.Location = new Point(this.ZonesTreeView.Width + 2, this.RemoveLoopButton.Location.Y);

            //Кнопки управления списком зон КЛО
            this.AddZoneButton.Location = new Point(this.ZonesTreeView.Width + 2, this.ZonesPanel.Height - AddZoneButton.Height - EditZoneButton.Height - RemoveZoneButton.Height - 18);
            this.EditZoneButton.Location = new Point(this.ZonesTreeView.Width + 2, this.ZonesPanel.Height - EditZoneButton.Height - RemoveZoneButton.Height - 12);
            this.RemoveZoneButton.Location = new Point(this.ZonesTreeView.Width + 2, this.ZonesPanel.Height - RemoveZoneButton.Height - 6);
            this.ZonesLabel.Location = new Point(this.ZonesTreeView.Width + 16, this.ZonesPanel.Height - ZonesLabel.Height - AddZoneButton.Height - EditZoneButton.Height - RemoveZoneButton.Height - 24);

            //Панель групп
            this.GroupsPanel.Width = dif - 10;
            this.GroupsPanel.Height = this.ClientSize.Height - 75;

            //Деревья зон групп
            this.GroupsTreeView.Width = (dif - (this.RemoveZoneFromGroupButton.Width + 8 + 8)) / 2;
            this.ZoneGroupsTreeView.Width = (dif - (this.RemoveZoneFromGroupButton.Width + 8 + 8)) / 2;

            //Кнопки управления списком зон в группе
            this.AddZoneToGroupButton.Location = new Point(this.GroupsTreeView.Width + 2, this.AddZoneToGroupButton.Location.Y);
            this.RemoveZoneFromGroupButton.Location = new Point(this.GroupsTreeView.Width + 2, this.RemoveZoneFromGroupButton.Location.Y);

            //Кнопки управления списком групп
            this.AddGroupButton.Location = new Point(this.GroupsTreeView.Width + 2, this.GroupsPanel.Height - AddGroupButton.Height - EditGroupButton.Height - RemoveGroupButton.Height - 18);
            this.EditGroupButton.Location = new Point(this.GroupsTreeView.Width + 2, this.GroupsPanel.Height - EditGroupButton.Height - RemoveGroupButton.Height - 12);
            this.RemoveGroupButton.Location = new Point(this.GroupsTreeView.Width + 2, this.GroupsPanel.Height - RemoveGroupButton.Height - 6);
            this.GroupsLabel.Location = new Point(this.GroupsTreeView.Width + 12, this.GroupsPanel.Height - GroupsLabel.Height - AddGroupButton.Height - EditGroupButton.Height - RemoveGroupButton.Height - 24);
            // Keeps the splitter just above TaskToolStrip, so the mode buttons stay visible at the
            // bottom of the left column.
            MainSplitContainer.SplitterDistance = MainSplitContainer.Height - TaskToolStrip.Height - 10;
            // OK and Cancel are placed by hand against the bottom-right corner, 170 and 90 pixels
            // in from the right edge.
            OKBtn.Location = new Point(this.Width - 170, this.ClientSize.Height - 30);
            CancelBtn.Location = new Point(this.Width - 90, this.ClientSize.Height - 30);
        }



        private void ZeusKLOForm_ResizeBegin(object sender, EventArgs e)
        {
            // The device grid is hidden while the user drags the window edge, and
            // ZeusKLOForm_ResizeEnd shows it again.
            this.VerticalNetTableLayoutPanel.Visible = false;
        }

        private void ZeusKLOForm_ResizeEnd(object sender, EventArgs e)
        {
            this.VerticalNetTableLayoutPanel.Visible = true;
        }

        private void TaskToolStripButton_Click(object sender, EventArgs e)
        {
            ToolStripButton sendbtn = (ToolStripButton)sender;
            // The mode buttons have no CheckOnClick, so Checked still shows the current mode.
            // Clicking the active mode therefore does nothing.
            if (sendbtn.Checked) return;
            foreach (ToolStripButton btn in TaskToolStrip.Items)
            {
                if (btn == sendbtn)
                {
                    btn.Checked = true;
                }
                else
                {
                    btn.Checked = false;
                }
            }

            MainSplitContainer.SuspendLayout();
            // The cases match the designer control Names; renaming a button in the designer would
            // skip its case.
            switch (sendbtn.Name)
            {
                case "HWToolStripButton":
                    GroupsCommonPanel.Visible = false;
                    GroupsPanel.Visible = false;
                    ZonesCommonPanel.Visible = false;
                    ZonesPanel.Visible = false;

                    HardwareCommonPanel.Visible = true;
                    HardwareTabControl.Visible = true;
                    // Device placement is only possible in hardware mode, so DeviceToolStrip is
                    // disabled in the other two modes.
                    DeviceToolStrip.Enabled = true;
                    PelreVikMain.AddUserLogEntry("ZeusKLOForm: переход в режим оборудования");
                    break;
                case "ZonesToolStripButton":
                    GroupsCommonPanel.Visible = false;
                    GroupsPanel.Visible = false;
                    HardwareCommonPanel.Visible = false;
                    HardwareTabControl.Visible = false;

                    ZonesCommonPanel.Visible = true;
                    ZonesPanel.Visible = true;
                    DeviceToolStrip.Enabled = false;
                    PelreVikMain.AddUserLogEntry("ZeusKLOForm: переход в режим зон");
                    break;
                case "GroupsToolStripButton":
                    ZonesCommonPanel.Visible = false;
                    ZonesPanel.Visible = false;
                    HardwareCommonPanel.Visible = false;
                    HardwareTabControl.Visible = false;

                    GroupsCommonPanel.Visible = true;
                    GroupsPanel.Visible = true;
                    DeviceToolStrip.Enabled = false;
                    PelreVikMain.AddUserLogEntry("ZeusKLOForm: переход в режим групп");
                    break;
            }
            MainSplitContainer.ResumeLayout();
            // Lays out the panels that just became visible.
            ZeusKLOForm_Resize(sender, e);
            // The selection lists hold nodes from the trees of the previous mode, so they are
            // dropped.
            AddNodesList.Clear();
            DelNodesList.Clear();
        }

        private void ZeusKLOForm_FormClosing(Object sender, FormClosingEventArgs e)
        {
        }

        /// <summary>
        /// Handles a click on a grid cell. A right click deletes the device there or cancels
        /// placement mode. A left click opens the existing device or places the chosen device type.
        /// Afterwards every cell is recoloured. With DrawOnly set, only the recolouring runs.
        /// </summary>
        private void VDevice_MouseClick(object sender, MouseEventArgs e)
        {
            Int32 adr = ((DevicePictureBox)sender).Address;
            // The cell's local address is joined to the controller address. For example, fulladr 3
            // and cell 7 give 775.
            ulong devadr = (this.fulladr << 8) + (ulong)adr;

            CfgDataSet.devicesRow devrow = this.klodata.devices.FindByaddress(devadr);
            if ((e.Button & MouseButtons.Right) == MouseButtons.Right)
            {
                if (!DrawOnly)
                {
                    PelreVikMain.AddUserLogEntry("ZeusKLOForm: щелчок правой кнопкой мыши");
                    if (devrow != null)
                    {
                        ((DevicePictureBox)sender).DeviceType = DEVICES.UNKNOWN;
                        devrow.Delete();
                        LoopsTreeView_Update();
                        SetChanges();
                        PelreVikMain.AddUserLogEntry("ZeusKLOForm: удалено устройство с адреса " + adr.ToString());
                    }
                    else
                    {
                        // Right-clicking an empty cell leaves placement mode. All device buttons
                        // are released and seldev is cleared.
                        VerticalNetTableLayoutPanel.Cursor = Cursors.Default;
                        foreach (Object item in DeviceToolStrip.Items)
                        {
                            if (item.GetType().Name == "ToolStripButton")
                            {
                                ((ToolStripButton)item).Checked = false;
                            }
                        }
                        seldev = null;
                        PelreVikMain.AddUserLogEntry("ZeusKLOForm: сброшен режим выделения устройства");
                    }
                }
            }
            else
            {
                if (!DrawOnly)
                {
                    PelreVikMain.AddUserLogEntry("ZeusKLOForm: щелчок левой кнопкой мыши");
                    if (devrow != null)
                    {
                        //Устройство существует - отображаем его параметры
                        DEVICES type = ZBUSBase.GetCodeByTypeString(devrow.type);
                        UpdateDeviceData(type, devadr);
                        PelreVikMain.AddUserLogEntry("ZeusKLOForm: просмотр настроек устройства по адресу " + adr.ToString());
                    }
                    else
                    {
                        //Устройство не существует - создаем его 
                        if (((Control)sender).Cursor != Cursors.Default)
                        {
                            CfgDataSet.devicesRow dr = this.klodata.devices.NewdevicesRow();
                            dr.address = devadr;
                            if (seldev == AOBToolStripButton)
                            {
                                dr.type = ZBUSBase.GetTypeStringByCode(ZBUS.DEVICES.ZEUS_AOB);
                                ((DevicePictureBox)sender).DeviceType = DEVICES.ZEUS_AOB;
                            }
                            else if (seldev == ARBToolStripButton)
                            {
                                dr.type = ZBUSBase.GetTypeStringByCode(ZBUS.DEVICES.ZEUS_RELAY_BOARD_8);
                                ((DevicePictureBox)sender).DeviceType = DEVICES.ZEUS_RELAY_BOARD_8;
                            }
                            else if (seldev == ALPUToolStripButton)
                            {
                                dr.type = ZBUSBase.GetTypeStringByCode(ZBUS.DEVICES.ZEUS_LOCAL_PANEL);
                                ((DevicePictureBox)sender).DeviceType = DEVICES.ZEUS_LOCAL_PANEL;
                            }
                            else throw new Exception();
                            // Devices placed in this grid are tagged as children of the line
                            // controller.
                            dr.level_id = "ZEUS_KLO_MASTER";
                            this.klodata.devices.AdddevicesRow(dr);
                            SetChanges();
                            PelreVikMain.AddUserLogEntry("ZeusKLOForm: создано устройство " + dr.type +
                                " по адресу " + dr.address.ToString());
                        }
                    }
                }
            }
            // Recolour pass. The clicked address turns gold and the other cells turn normal. AOB
            // cells are drawn dark when their loops cannot take part in zones.
            int i, j;
            DevicePictureBox devpb;
            for (i = 0; i < VerticalNetTableLayoutPanel.RowCount; i++)
            {
                for (j = 0; j < VerticalNetTableLayoutPanel.ColumnCount; j++)
                {
                    devpb = (DevicePictureBox)VerticalNetTableLayoutPanel.GetControlFromPosition(j, i);
                    CfgDataSet.devicesRow dr = DeviceData.devices.FindByaddress(((ulong)fulladr << 8) + devpb.Address);
                    if (dr != null)
                    {
                        if (ZBUSBase.GetCodeByTypeString(dr.type) == ZBUS.DEVICES.ZEUS_AOB)
                        {
                            // Only loop numbers 1 to 8 count, sorted ascending.
                            CfgDataSet.zeus_loopRow[] zlaob = (CfgDataSet.zeus_loopRow[])DeviceData.zeus_loop.Select(
                                "aob_address = " + (((ulong)fulladr << 8) + devpb.Address).ToString() + " AND loop_number > 0 AND loop_number < 9", "loop_number ASC");
                            // An AOB without exactly eight such loop rows is drawn dark.
                            if (zlaob.Length != 8)
                            {
                                devpb.BackColor = SystemColors.ControlDark;
                            }
                            else
                            {
                                int count = 0;
                                for (int x = 0; x < zlaob.Length; x++)
                                {
                                    if (zlaob[x].zone == 0)
                                    {
                                        count++;
                                    }
                                }
                                // An AOB whose eight loops all have zone 0 is also dark. For
                                // example, if 3 of the 8 loops are in zones, the cell is coloured
                                // normally, or gold if it was the one clicked.
                                if (count == 8)
                                {
                                    devpb.BackColor = SystemColors.ControlDark;
                                }
                                else
                                {
                                    if (devpb.Address == adr) devpb.BackColor = Color.Gold; else devpb.BackColor = SystemColors.Control;
                                }
                            }
                            // AOB cells are fully handled above, so the shared colouring below is
                            // skipped for them.
                            continue;
                        }
                        if (devpb.Address == adr) devpb.BackColor = Color.Gold; else devpb.BackColor = SystemColors.Control;
                    }
                    else
                    {
                        if (devpb.Address == adr) devpb.BackColor = Color.Gold; else devpb.BackColor = SystemColors.Control;
                    }
                }
            }
        }

        private void AddDeviceToolStripButton_Click(object sender, EventArgs e)
        {
            ToolStripButton sendbtn = (ToolStripButton)sender;
            // These buttons have CheckOnClick, so Checked already holds the new state when Click
            // fires. Pressing one releases the others, which makes them act like a radio group
            // that can also be switched off.
            if (sendbtn.Checked)
            {
                foreach (Object item in DeviceToolStrip.Items)
                {
                    if (item.GetType().Name == "ToolStripButton")
                    {
                        ToolStripButton tsb = (ToolStripButton)item;
                        if (tsb != sendbtn)
                        {
                            tsb.Checked = false;
                        }
                    }
                }
                seldev = sendbtn;
                PelreVikMain.AddUserLogEntry("ZeusKLOForm: выбрана кнопка " + sendbtn.Text);
            }
            else
            {
                seldev = null;
            }
            // The grid's SelectionMode follows the button's pressed state.
            if (sendbtn.Checked)
            {
                VerticalNetTableLayoutPanel.SelectionMode = true;
            }
            else
            {
                VerticalNetTableLayoutPanel.SelectionMode = false;
            }
        }

        private void ModificationComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The handler fires during construction when the list is bound, before any zeus_klo
            // row exists, and must do nothing then.
            if (klodata.zeus_klo.Rows.Count == 0)
            {
                return;
            }
            KLOTypeItem item = (KLOTypeItem)((ComboBox)sender).SelectedItem;
            CfgDataSet.zeus_kloRow kloRow = klodata.zeus_klo.FindByaddress(fulladr);
            // The display text of the chosen item is stored as the modification string.
            kloRow.modification = item.Text;
            PelreVikMain.AddUserLogEntry("ZeusKLOForm: модификация КЛО изменена на " + item.Text);
            // Grid rows from index 3 downward depend on the modification; rows 0 to 2 are never
            // changed here.
            for (int i = 3; i < VerticalNetTableLayoutPanel.RowCount; i++)
            {
                for (int j = 0; j < VerticalNetTableLayoutPanel.ColumnCount; j++)
                {
                    Control devctrl = VerticalNetTableLayoutPanel.GetControlFromPosition(j, i);
                    // A Type of zero, KLO_202, KLO_302 or KLO_303 disables these cells. Any device
                    // in them is deleted and the cell icon cleared. For example, with 5 columns,
                    // row 3 column 0 is local address 16. Other modifications re-enable the cells
                    // but do not restore deleted devices.
                    if (item.Type == 0 ||
                        item.Type == ZEUS_KLO_TYPE.KLO_202 ||
                        item.Type == ZEUS_KLO_TYPE.KLO_302 ||
                        item.Type == ZEUS_KLO_TYPE.KLO_303)
                    {
                        devctrl.Enabled = false;
                        ulong devadr = (ulong)(i * VerticalNetTableLayoutPanel.ColumnCount + j + 1);
                        devadr += fulladr << 8;
                        CfgDataSet.devicesRow devrow = klodata.devices.FindByaddress(devadr);
                        if (devrow != null)
                        {
                            devrow.Delete();
                            ((DevicePictureBox)devctrl).DeviceType = DEVICES.UNKNOWN;
                        }
                    }
                    else
                    {
                        devctrl.Enabled = true;
                    }
                }
            }
            SetChanges();
        }

        private void ZonesTreeView_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            // A zone node (level 0) allows Edit and Remove. A loop node (level 1) allows taking
            // the loop out of its zone.
            if (e.Node.Level == 0)
            {
                this.EditZoneButton.Enabled = true;
                this.RemoveZoneButton.Enabled = true;
                this.RemoveLoopButton.Enabled = false;
            }
            else if (e.Node.Level == 1)
            {
                this.EditZoneButton.Enabled = false;
                this.RemoveZoneButton.Enabled = false;
                this.RemoveLoopButton.Enabled = true;
            }
            PelreVikMain.AddUserLogEntry("ZeusKLOForm: выбрана ветка " + e.Node.Text);
        }

        private void LoopsTreeView_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            // Only loop nodes (level 1) can be added to a zone; AOB nodes cannot.
            if (e.Node.Level == 1)
            {
                this.AddLoopButton.Enabled = true;
            }
            else
            {
                this.AddLoopButton.Enabled = false;
            }
            PelreVikMain.AddUserLogEntry("ZeusKLOForm: выбрана ветка " + e.Node.Text);
        }

        private void AddZoneButton_Click(object sender, EventArgs e)
        {
            AddZoneForm addZoneForm = new AddZoneForm();
            addZoneForm.ZoneMin = start_zone;
            addZoneForm.ZoneMax = final_zone;
            // Proposes the lowest free number in the controller's range. A result of 0 means the
            // range is full.
            ushort znum = this.GetNextZoneNumber();
            PelreVikMain.AddUserLogEntry("ZeusKLOForm: создание новой зоны с номером " + znum.ToString());
            if (znum == 0)
            {
                MessageBox.Show("Невозможно создать новую зону: исчерпан диапазон номеров",
                                "Ошибка",
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Error);
                PelreVikMain.AddUserLogEntry("ZeusKLOForm: ошибка - исчерпан диапазон номеров зон");
                return;
            }
            addZoneForm.SelectedZone = znum;
            if (addZoneForm.ShowDialog() == DialogResult.OK)
            {
                znum = addZoneForm.SelectedZone;
                // The user may type another number, so duplicates are checked. FindBynumber
                // searches the whole zones_g table, so a number used by another controller is
                // refused too.
                if (klodata.zones_g.FindBynumber(znum) != null)
                {
                    MessageBox.Show("Зона с таким номером уже существует",
                                    "Ошибка",
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Error);
                    PelreVikMain.AddUserLogEntry("ZeusKLOForm: ошибка - зона с указанным номером уже существует");
                    return;
                }

                CfgDataSet.zones_gRow zonesrow = klodata.zones_g.Newzones_gRow();
                zonesrow.joint = addZoneForm.IsJointZone;
                zonesrow.klo_address = fulladr;
                zonesrow.number = znum;
                zonesrow.text = addZoneForm.ZoneText;
                // The zone type is stored as its string form, as elsewhere in zones_g.
                zonesrow.type = ZBUSBase.GetZeusZoneTypeStringByCode(addZoneForm.SelectedType);
                zonesrow.common = addZoneForm.IsCommonZone;
                klodata.zones_g.Addzones_gRow(zonesrow);
                // The group-zone list shows only guard zones that are free, so it is rebuilt
                // together with the zone tree.
                this.ZonesTreeView_Update();
                this.GroupZonesTreeView_Update();
                SetChanges();
                PelreVikMain.AddUserLogEntry("ZeusKLOForm: успешно");
            }
        }

        private void EditZoneButton_Click(object sender, EventArgs e)
        {
            AddZoneForm addZoneForm = new AddZoneForm();
            addZoneForm.ZoneMin = start_zone;
            addZoneForm.ZoneMax = final_zone;
            // The button is enabled only for level-0 nodes, whose Name is the zone number set in
            // ZonesTreeView_Update.
            ushort chosen = System.UInt16.Parse(ZonesTreeView.SelectedNode.Name);
            addZoneForm.SelectedZone = chosen;
            // Number and type are locked, so editing changes only text, the joint flag and the
            // common flag.
            addZoneForm.DenyZoneNumberEdit();
            addZoneForm.DenyZoneTypeEdit();
            CfgDataSet.zones_gRow zrow = klodata.zones_g.FindBynumber(addZoneForm.SelectedZone);
            addZoneForm.SelectedType = ZBUSBase.GetZeusZoneTypeCodeByString(zrow.type);
            addZoneForm.IsJointZone = zrow.joint;
            // The common flag matters only for guard zones; the dialog shows false for every other
            // type.
            if (addZoneForm.SelectedType == ZEUS_ZONE_TYPE.ZEUSZONE_GUARD)
            {
                addZoneForm.IsCommonZone = zrow.common;
            }
            else
            {
                addZoneForm.IsCommonZone = false;
            }
            addZoneForm.ZoneText = zrow.text;

            PelreVikMain.AddUserLogEntry("ZeusKLOForm: изменение настроек зоны " + addZoneForm.SelectedZone.ToString());

            if (addZoneForm.ShowDialog() == DialogResult.OK)
            {
                // Counts this zone's memberships. DataTable.Select returns current rows only, so
                // deleted memberships do not count.
                DataRow[] rows = klodata.group_zones_g.Select("(zone = " + zrow.number.ToString() +
                    ")");
                // A zone that is not common may belong to only one group. If the edit leaves it
                // non-common while it is in several groups, every membership is deleted after
                // confirmation. Cancel leaves the zone unchanged.
                if (rows.Length > 1 && !addZoneForm.IsCommonZone)
                {
                    DialogResult dr = MessageBox.Show("Редактируемая зона в составе нескольких групп.\n" +
                        "Все включения будут удалены.\n" +
                        "Продолжить ?",
                        "Подтверждение",
                        MessageBoxButtons.OKCancel,
                        MessageBoxIcon.Question);
                    if (dr == DialogResult.Cancel)
                    {
                        return;
                    }
                    foreach (DataRow dr2 in rows)
                    {
                        dr2.Delete();
                    }
                }
                zrow.joint = addZoneForm.IsJointZone;
                zrow.common = addZoneForm.IsCommonZone;
                zrow.text = addZoneForm.ZoneText;
                zrow.type = ZBUSBase.GetZeusZoneTypeStringByCode(addZoneForm.SelectedType);
                PelreVikMain.AddUserLogEntry("ZeusKLOForm: изменения настроек подтверждены");
                this.ZonesTreeView_Update();
                this.GroupZonesTreeView_Update();
                this.GroupsTreeView_Update();
                SetChanges();
            }
        }

        private void RemoveZoneButton_Click(object sender, EventArgs e)
        {
            PelreVikMain.AddUserLogEntry("ZeusKLOForm: удаление зоны");
            // Before doing anything, the user must confirm removing the zone named by the selected
            // node.
            DialogResult dr = MessageBox.Show("Зона " + ZonesTreeView.SelectedNode.Name + " будет удалена!\r\nПродолжить?",
                            "Подтверждение",
                            MessageBoxButtons.YesNo,
                            MessageBoxIcon.Question);
            if (dr == DialogResult.Yes)
            {
                ushort chosen = System.UInt16.Parse(ZonesTreeView.SelectedNode.Name);
                CfgDataSet.zones_gRow zrow = klodata.zones_g.FindBynumber(chosen);
                // The zone's loops are given zone 0, so they show up again in LoopsTreeView as
                // free.
                zrow.Delete();
                string select = "zone = " + chosen.ToString();
                CfgDataSet.zeus_loopRow[] zlrows = (CfgDataSet.zeus_loopRow[])klodata.zeus_loop.Select(select);
                foreach (CfgDataSet.zeus_loopRow row in zlrows)
                {
                    row.zone = 0;
                }
                this.LoopsTreeView_Update();
                this.ZonesTreeView_Update();
                this.GroupZonesTreeView_Update();
                this.GroupsTreeView_Update();
                SetChanges();
                PelreVikMain.AddUserLogEntry("ZeusKLOForm: зона " + chosen.ToString() + " удалена");
            }
            else
            {
                PelreVikMain.AddUserLogEntry("ZeusKLOForm: отказ от удаления зоны");
            }

        }

        private void AddLoopButton_Click(object sender, EventArgs e)
        {
            PelreVikMain.AddUserLogEntry("ZeusKLOForm: добавление шлейфа в зону");
            // The target must be a zone node (level 0) in the zone tree.
            if (ZonesTreeView.SelectedNode == null ||
                ZonesTreeView.SelectedNode.Level > 0)
            {
                MessageBox.Show("Выберите зону",
                                "Ошибка",
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Warning);
                PelreVikMain.AddUserLogEntry("ZeusKLOForm: ошибка - не выбрана зона");
                return;
            }
            ushort znumber = System.UInt16.Parse(ZonesTreeView.SelectedNode.Name);
            if (LoopsTreeView.SelectedNode == null ||
                LoopsTreeView.SelectedNode.Level != 1)
            {
                MessageBox.Show("Выберите шлейф",
                                "Ошибка",
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Warning);
                PelreVikMain.AddUserLogEntry("ZeusKLOForm: ошибка - не выбран шлейф");
                return;
            }
            // In LoopsTreeView the parent node's Name is the AOB address and the loop node's Name
            // is the loop number, as set in LoopsTreeView_Update.
            ulong aobadr = System.UInt64.Parse(LoopsTreeView.SelectedNode.Parent.Name);
            byte loopnum = System.Byte.Parse(LoopsTreeView.SelectedNode.Name);
            AddLoopToZone(znumber, aobadr, loopnum);
            PelreVikMain.AddUserLogEntry("ZeusKLOForm: шлейф " + loopnum.ToString() + " добавлен в зону " + znumber.ToString());
            // Loops marked with Shift in LoopsTreeView are added to the same zone.
            foreach (TreeNode node in AddNodesList)
            {
                if (dragIntoLoopTreeSourceNode != node)
                {
                    aobadr = System.UInt64.Parse(node.Parent.Name);
                    loopnum = System.Byte.Parse(node.Name);
                    AddLoopToZone(znumber, aobadr, loopnum);
                    PelreVikMain.AddUserLogEntry("ZeusKLOForm: шлейф " + loopnum.ToString() + " добавлен в зону " + znumber.ToString());
                }
            }

            // Rebuilding replaces every node object. The lists are therefore cleared, and the zone
            // and the AOB are reselected by Name.
            LoopsTreeView_Update();
            ZonesTreeView_Update();
            AddNodesList.Clear();
            DelNodesList.Clear();
            TreeNode[] nodes;
            nodes = this.ZonesTreeView.Nodes.Find(znumber.ToString(), false);
            if (nodes != null && nodes.Length > 0)
            {
                this.ZonesTreeView.SelectedNode = nodes[0];
                nodes[0].EnsureVisible();
            }
            nodes = this.LoopsTreeView.Nodes.Find(aobadr.ToString(), false);
            if (nodes != null && nodes.Length > 0)
            {
                this.LoopsTreeView.SelectedNode = nodes[0];
                nodes[0].EnsureVisible();
            }
            SetChanges();
        }

        private void RemoveLoopButton_Click(object sender, EventArgs e)
        {
            PelreVikMain.AddUserLogEntry("ZeusKLOForm: удаление шлейфа из зоны");
            if (ZonesTreeView.SelectedNode == null ||
                ZonesTreeView.SelectedNode.Level != 1)
            {
                MessageBox.Show("Выберите шлейф",
                                "Ошибка",
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Warning);
                PelreVikMain.AddUserLogEntry("ZeusKLOForm: ошибка - не выбран шлейф");
                return;
            }
            // The parent Name (the zone number) is kept so the zone can be reselected after the
            // rebuild.
            string aobadrs = ZonesTreeView.SelectedNode.Parent.Name;
            // In the zone tree a loop node's Name is "aob.loop". For example, "770.3" means AOB
            // 770, loop 3.
            string[] names = ZonesTreeView.SelectedNode.Name.Split(".".ToCharArray());
            ulong aobadr = System.UInt64.Parse(names[0]);
            byte loopnum = System.Byte.Parse(names[1]);
            RemoveLoopFromZone(aobadr, loopnum);
            PelreVikMain.AddUserLogEntry("ZeusKLOForm: шлейф " + loopnum.ToString() + " удален из своей зоны");
            // Loops marked with Shift in ZonesTreeView are freed as well.
            foreach (TreeNode node in DelNodesList)
            {
                names = node.Name.Split(".".ToCharArray());
                aobadr = System.UInt64.Parse(names[0]);
                loopnum = System.Byte.Parse(names[1]);
                RemoveLoopFromZone(aobadr, loopnum);
                PelreVikMain.AddUserLogEntry("ZeusKLOForm: шлейф " + loopnum.ToString() + " удален из своей зоны");
            }
            LoopsTreeView_Update();
            ZonesTreeView_Update();
            AddNodesList.Clear();
            DelNodesList.Clear();
            TreeNode[] nodes;
            nodes = this.ZonesTreeView.Nodes.Find(aobadrs, false);
            if (nodes != null && nodes.Length > 0)
            {
                this.ZonesTreeView.SelectedNode = nodes[0];
                nodes[0].EnsureVisible();
            }
            nodes = this.LoopsTreeView.Nodes.Find(aobadr.ToString(), false);
            if (nodes != null && nodes.Length > 0)
            {
                this.LoopsTreeView.SelectedNode = nodes[0];
                nodes[0].EnsureVisible();
            }
            SetChanges();
        }


        private void LoopsTreeView_MouseDown(object sender, MouseEventArgs e)
        {
            // Only a loop node arms a drag. The rectangle is the system drag size centred on the
            // press point; for example, a 4x4 size at (100,50) gives (98,48,4,4).
            dragIntoZoneTreeSourceNode = this.LoopsTreeView.GetNodeAt(e.X, e.Y);
            if (dragIntoZoneTreeSourceNode != null)
            {
                if (dragIntoZoneTreeSourceNode.Level == 1)
                {
                    Size dragSize = SystemInformation.DragSize;
                    dragRect = new Rectangle(new Point(e.X - (dragSize.Width / 2),
                                                        e.Y - (dragSize.Height / 2)),
                                        dragSize);
                }
                else
                {
                    dragRect = Rectangle.Empty;
                    dragIntoZoneTreeSourceNode = null;
                    dragIntoZoneTreeTargetNode = null;
                }
            }

        }

        private void LoopsTreeView_MouseUp(object sender, MouseEventArgs e)
        {
            // Ends any armed drag. Without Shift, the multi-selection is also cleared and its
            // highlight removed.
            dragRect = Rectangle.Empty;
            dragIntoZoneTreeSourceNode = null;
            dragIntoZoneTreeTargetNode = null;
            if (!shift_press)
            {
                foreach (TreeNode treenode in AddNodesList)
                {
                    treenode.BackColor = this.LoopsTreeView.BackColor;
                }
                AddNodesList.Clear();
            }
        }

        private void LoopsTreeView_BeforeSelect(object sender, TreeViewCancelEventArgs e)
        {
            // With Shift held, the node being left is highlighted and kept in AddNodesList before
            // the selection moves. Shift-clicking a node that is already highlighted removes it
            // from the list and cancels the selection change.
            if (shift_press &&
                LoopsTreeView.SelectedNode != null &&
                LoopsTreeView.SelectedNode.Level == 1)
            {
                if (LoopsTreeView.SelectedNode.BackColor != SystemColors.Highlight)
                {
                    LoopsTreeView.SelectedNode.BackColor = SystemColors.Highlight;
                    AddNodesList.Add(LoopsTreeView.SelectedNode);
                }
                if (e.Node != null &&
                    e.Node.BackColor == SystemColors.Highlight)
                {
                    AddNodesList.Remove(e.Node);
                    e.Node.BackColor = this.LoopsTreeView.BackColor;
                    e.Cancel = true;
                }
            }
        }

        private void LoopsTreeView_MouseMove(object sender, MouseEventArgs e)
        {
            // A drag starts once the left button moves outside dragRect. The "1" payload is never
            // read; the drop handlers use the stored node fields.
            if (e.Button == MouseButtons.Left &&
                                dragRect != Rectangle.Empty &&
                                !dragRect.Contains(e.X, e.Y))
            {
                this.LoopsTreeView.DoDragDrop("1", DragDropEffects.Move);
            }
        }

        private void ZonesTreeView_DragOver(object sender, DragEventArgs e)
        {
            // Any drag over the zone tree is shown as a move. The node under the cursor is raised
            // to its zone and selected as visual feedback.
            e.Effect = DragDropEffects.Move;
            dragIntoZoneTreeTargetNode =
                    this.ZonesTreeView.GetNodeAt(this.ZonesTreeView.PointToClient(new Point(e.X, e.Y)));
            if (dragIntoZoneTreeTargetNode != null && dragIntoZoneTreeTargetNode.Level > 0)
            {
                dragIntoZoneTreeTargetNode = dragIntoZoneTreeTargetNode.Parent;
            }
            ZonesTreeView.SelectedNode = dragIntoZoneTreeTargetNode;
        }

        private void ZonesTreeView_DragDrop(object sender, DragEventArgs e)
        {
            PelreVikMain.AddUserLogEntry("ZeusKLOForm: брошен объект в дерево зон");
            // A free loop dragged from LoopsTreeView is added to the target zone, together with
            // the loops in AddNodesList.
            if (dragIntoZoneTreeSourceNode != null && dragIntoZoneTreeTargetNode != null)
            {
                if (e.Effect == DragDropEffects.Move)
                {
                    ushort znumber = System.UInt16.Parse(dragIntoZoneTreeTargetNode.Name);
                    ulong aobadr = System.UInt64.Parse(dragIntoZoneTreeSourceNode.Parent.Name);
                    byte loopnum = System.Byte.Parse(dragIntoZoneTreeSourceNode.Name);
                    AddLoopToZone(znumber, aobadr, loopnum);
                    PelreVikMain.AddUserLogEntry("ZeusKLOForm: шлейф " + loopnum.ToString() + " добавлен в зону " + znumber.ToString());
                    foreach (TreeNode node in this.AddNodesList)
                    {
                        if (dragIntoLoopTreeSourceNode != node)
                        {
                            aobadr = System.UInt64.Parse(node.Parent.Name);
                            loopnum = System.Byte.Parse(node.Name);
                            AddLoopToZone(znumber, aobadr, loopnum);
                            PelreVikMain.AddUserLogEntry("ZeusKLOForm: шлейф " + loopnum.ToString() + " добавлен в зону " + znumber.ToString());
                        }
                    }
                    this.LoopsTreeView_Update();
                    this.ZonesTreeView_Update();
                    this.AddNodesList.Clear();
                    this.DelNodesList.Clear();
                    TreeNode[] nodes;
                    nodes = this.ZonesTreeView.Nodes.Find(znumber.ToString(), false);
                    if (nodes != null && nodes.Length > 0)
                    {
                        this.ZonesTreeView.SelectedNode = nodes[0];
                        nodes[0].EnsureVisible();
                    }
                    nodes = this.LoopsTreeView.Nodes.Find(aobadr.ToString(), false);
                    if (nodes != null && nodes.Length > 0)
                    {
                        this.LoopsTreeView.SelectedNode = nodes[0];
                        nodes[0].EnsureVisible();
                    }
                    SetChanges();
                }
            }
            else if (dragIntoLoopTreeSourceNode != null && dragIntoZoneTreeTargetNode != null)
            {
                if (e.Effect == DragDropEffects.Move)
                {
                    ushort znumber = System.UInt16.Parse(dragIntoZoneTreeTargetNode.Name);
                    string[] names = dragIntoLoopTreeSourceNode.Name.Split(".".ToCharArray());
                    ulong aobadr = System.UInt64.Parse(names[0]);
                    byte loopnum = System.Byte.Parse(names[1]);
                    AddLoopToZone(znumber, aobadr, loopnum);
                    PelreVikMain.AddUserLogEntry("ZeusKLOForm: шлейф " + loopnum.ToString() + " добавлен в зону " + znumber.ToString());
                    foreach (TreeNode node in this.DelNodesList)
                    {
                        if (dragIntoLoopTreeSourceNode != node)
                        {
                            names = node.Name.Split(".".ToCharArray());
                            aobadr = System.UInt64.Parse(names[0]);
                            loopnum = System.Byte.Parse(names[1]);
                            AddLoopToZone(znumber, aobadr, loopnum);
                            PelreVikMain.AddUserLogEntry("ZeusKLOForm: шлейф " + loopnum.ToString() + " добавлен в зону " + znumber.ToString());
                        }
                    }
                    this.LoopsTreeView_Update();
                    this.ZonesTreeView_Update();
                    this.AddNodesList.Clear();
                    this.DelNodesList.Clear();
                    TreeNode[] nodes;
                    nodes = this.ZonesTreeView.Nodes.Find(znumber.ToString(), false);
                    if (nodes != null && nodes.Length > 0)
                    {
                        this.ZonesTreeView.SelectedNode = nodes[0];
                        nodes[0].EnsureVisible();
                    }
                    nodes = this.LoopsTreeView.Nodes.Find(aobadr.ToString(), false);
                    if (nodes != null && nodes.Length > 0)
                    {
                        this.LoopsTreeView.SelectedNode = nodes[0];
                        nodes[0].EnsureVisible();
                    }
                    SetChanges();
                }
            }
            // Every drag field is reset, whether or not anything was applied.
            dragIntoLoopTreeSourceNode = null;
            dragIntoZoneTreeSourceNode = null;
            dragIntoZoneTreeTargetNode = null;
            dragRect = Rectangle.Empty;
        }

        private void TreeView_QueryContinueDrag(Object sender, QueryContinueDragEventArgs e)
        {
            // A drag is cancelled once the cursor leaves the form's bounds.
            Point pt = PointToClient(Control.MousePosition);
            if (pt.X < 0 || pt.X > this.Width || pt.Y < 0 || pt.Y > this.Height)
            {
                e.Action = DragAction.Cancel;
            }
        }

        private void ZonesTreeView_MouseDown(object sender, MouseEventArgs e)
        {
            // Only loop nodes (level 1) in the zone tree arm a drag; clicking a zone node disarms
            // it.
            dragIntoLoopTreeSourceNode = this.ZonesTreeView.GetNodeAt(e.X, e.Y);
            if (dragIntoLoopTreeSourceNode != null)
            {
                if (dragIntoLoopTreeSourceNode.Level == 1)
                {
                    Size dragSize = SystemInformation.DragSize;
                    dragRect = new Rectangle(new Point(e.X - (dragSize.Width / 2),
                                                        e.Y - (dragSize.Height / 2)),
                                        dragSize);
                }
                else
                {
                    dragRect = Rectangle.Empty;
                    dragIntoLoopTreeSourceNode = null;
                }
            }
        }

        private void ZeusKLOForm_KeyDown(Object sender, KeyEventArgs e)
        {
            // KeyPreview sends key events here first, so Shift is tracked whichever control has
            // focus.
            shift_press = e.Shift;
        }

        private void ZeusKLOForm_KeyUp(Object sender, KeyEventArgs e)
        {
            // KeyData equals ShiftKey only when Shift is released with no other modifier held.
            if (e.KeyData == Keys.ShiftKey)
            {
                shift_press = false;
            }
        }

        private void ZonesTreeView_BeforeSelect(object sender, TreeViewCancelEventArgs e)
        {
            // Same Shift multi-selection as in LoopsTreeView, but for loops already in zones; the
            // marked nodes go to DelNodesList.
            if (shift_press &&
                ZonesTreeView.SelectedNode != null &&
                ZonesTreeView.SelectedNode.Level == 1)
            {
                if (ZonesTreeView.SelectedNode.BackColor != SystemColors.Highlight)
                {
                    ZonesTreeView.SelectedNode.BackColor = System.Drawing.SystemColors.Highlight;
                    DelNodesList.Add(ZonesTreeView.SelectedNode);
                }

                if (e.Node != null &&
                    e.Node.BackColor == SystemColors.Highlight)
                {
                    DelNodesList.Remove(e.Node);
                    e.Node.BackColor = this.LoopsTreeView.BackColor;
                    e.Cancel = true;
                }
            }
        }

        private void ZonesTreeView_MouseUp(object sender, MouseEventArgs e)
        {
            // Ends any armed drag. Without Shift, the DelNodesList selection is cleared and its
            // highlight removed.
            dragRect = Rectangle.Empty;
            dragIntoLoopTreeSourceNode = null;
            if (!shift_press)
            {
                foreach (TreeNode treenode in DelNodesList)
                {
                    treenode.BackColor = this.ZonesTreeView.BackColor;
                }
                DelNodesList.Clear();
            }
        }

        private void ZonesTreeView_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left &&
                                dragRect != Rectangle.Empty &&
                                !dragRect.Contains(e.X, e.Y))
            {
                this.ZonesTreeView.DoDragDrop("1", DragDropEffects.Move);
            }
        }

        private void LoopsTreeView_DragOver(object sender, DragEventArgs e)
        {
            // Every drag over the loop tree is accepted as a move. The drop handler decides
            // whether anything happens.
            e.Effect = DragDropEffects.Move;
        }

        private void LoopsTreeView_DragDrop(object sender, DragEventArgs e)
        {
            PelreVikMain.AddUserLogEntry("ZeusKLOForm: в дерево шлейфов брошен объект");
            // Only a loop dragged out of ZonesTreeView is handled; it and the DelNodesList loops
            // go back to zone 0.
            if (dragIntoLoopTreeSourceNode != null)
            {
                if (e.Effect == DragDropEffects.Move)
                {
                    string aobadrs = dragIntoLoopTreeSourceNode.Parent.Name;
                    string[] names = dragIntoLoopTreeSourceNode.Name.Split(".".ToCharArray());
                    ulong aobadr = System.UInt64.Parse(names[0]);
                    byte loopnum = System.Byte.Parse(names[1]);
                    RemoveLoopFromZone(aobadr, loopnum);
                    PelreVikMain.AddUserLogEntry("ZeusKLOForm: шлейф " + loopnum.ToString() + " удален из своей зоны");
                    foreach (TreeNode node in this.DelNodesList)
                    {
                        names = node.Name.Split(".".ToCharArray());
                        aobadr = System.UInt64.Parse(names[0]);
                        loopnum = System.Byte.Parse(names[1]);
                        RemoveLoopFromZone(aobadr, loopnum);
                        PelreVikMain.AddUserLogEntry("ZeusKLOForm: шлейф " + loopnum.ToString() + " удален из своей зоны");
                    }
                    LoopsTreeView_Update();
                    ZonesTreeView_Update();
                    AddNodesList.Clear();
                    DelNodesList.Clear();
                    TreeNode[] nodes;
                    nodes = this.ZonesTreeView.Nodes.Find(aobadrs, false);
                    if (nodes != null && nodes.Length > 0)
                    {
                        this.ZonesTreeView.SelectedNode = nodes[0];
                        nodes[0].EnsureVisible();
                    }
                    nodes = this.LoopsTreeView.Nodes.Find(aobadr.ToString(), false);
                    if (nodes != null && nodes.Length > 0)
                    {
                        this.LoopsTreeView.SelectedNode = nodes[0];
                        nodes[0].EnsureVisible();
                    }
                    SetChanges();
                }
            }
            // The target node is not used for this tree, so only the source field and dragRect are
            // reset.
            dragIntoZoneTreeSourceNode = null;
            dragRect = Rectangle.Empty;
        }

        private void GroupsTreeView_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            // A group node allows Edit and Remove. A zone node inside a group allows removing it
            // from the group.
            if (e.Node.Level == 0)
            {
                this.EditGroupButton.Enabled = true;
                this.RemoveGroupButton.Enabled = true;
                this.RemoveZoneFromGroupButton.Enabled = false;
            }
            else if (e.Node.Level == 1)
            {
                this.EditGroupButton.Enabled = false;
                this.RemoveGroupButton.Enabled = false;
                this.RemoveZoneFromGroupButton.Enabled = true;
            }
            PelreVikMain.AddUserLogEntry("ZeusKLOForm: выбрана ветка " + e.Node.Text);
        }

        private void ZoneGroupsTreeView_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            // Every node in the free-zone list is a zone, so any click enables adding it to a
            // group.
            this.AddZoneToGroupButton.Enabled = true;
            PelreVikMain.AddUserLogEntry("ZeusKLOForm: выбрана ветка " + e.Node.Text);
        }

        private void AddGroupButton_Click(object sender, EventArgs e)
        {
            AddGroupForm addGroupForm = new AddGroupForm();
            addGroupForm.GroupMin = start_group;
            addGroupForm.GroupMax = final_group;

            PelreVikMain.AddUserLogEntry("ZeusKLOForm: создание новой группы");

            // Proposes the lowest free group number in the controller's range. A result of 0 means
            // the range is full.
            ushort gnum = this.GetNextGroupNumber();
            if (gnum == 0)
            {
                MessageBox.Show("Невозможно создать новую группу: исчерпан диапазон номеров",
                                "Ошибка",
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Error);
                PelreVikMain.AddUserLogEntry("ZeusKLOForm: ошибка - исчерпан диапазон номеров групп");
                return;
            }
            addGroupForm.SelectedGroup = gnum;
            if (addGroupForm.ShowDialog() == DialogResult.OK)
            {
                gnum = addGroupForm.SelectedGroup;
                // FindBynumber searches the whole groups_g table, so a number used by any
                // controller is refused.
                if (klodata.groups_g.FindBynumber(gnum) != null)
                {
                    MessageBox.Show("Группа с таким номером уже существует",
                                    "Ошибка",
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Error);
                    PelreVikMain.AddUserLogEntry("ZeusKLOForm: ошибка - группа с указанным номером уже существует");
                    return;
                }
                CfgDataSet.groups_gRow gr = klodata.groups_g.Newgroups_gRow();
                gr.klo_address = fulladr;
                gr.number = gnum;
                gr.text = addGroupForm.GroupText;
                klodata.groups_g.Addgroups_gRow(gr);
                this.GroupsTreeView_Update();
                SetChanges();
                PelreVikMain.AddUserLogEntry("ZeusKLOForm: успешно создана группа " + gnum.ToString());
            }
        }

        private void EditGroupButton_Click(object sender, EventArgs e)
        {
            PelreVikMain.AddUserLogEntry("ZeusKLOForm: редактирование группы");
            if (GroupsTreeView.SelectedNode == null)
            {
                MessageBox.Show("Выберите группу",
                                "Ошибка",
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Error);
                PelreVikMain.AddUserLogEntry("ZeusKLOForm: ошибка - группа не выбрана");
                return;
            }

            AddGroupForm addGroupForm = new AddGroupForm();
            addGroupForm.GroupMin = start_group;
            addGroupForm.GroupMax = final_group;
            // The selected node's Name is read as a group number. The button is enabled only after
            // a click on a group node.
            addGroupForm.SelectedGroup = System.UInt16.Parse(GroupsTreeView.SelectedNode.Name);
            addGroupForm.DenyGroupNumberEdit();
            CfgDataSet.groups_gRow zrow = klodata.groups_g.FindBynumber(addGroupForm.SelectedGroup);
            addGroupForm.GroupText = zrow.text;
            if (addGroupForm.ShowDialog() == DialogResult.OK)
            {
                zrow.text = addGroupForm.GroupText;
                this.GroupsTreeView_Update();
                this.GroupZonesTreeView_Update();
                SetChanges();
                PelreVikMain.AddUserLogEntry("ZeusKLOForm: изменения настроек группы подтверждены");
            }
            else
            {
                PelreVikMain.AddUserLogEntry("ZeusKLOForm: отказ от изменений настроек группы");
            }
        }

        private void RemoveGroupButton_Click(object sender, EventArgs e)
        {
            PelreVikMain.AddUserLogEntry("ZeusKLOForm: удаление группы");
            // Before doing anything, the user must confirm removing the group named by the
            // selected node.
            DialogResult dr = MessageBox.Show("Группа " + GroupsTreeView.SelectedNode.Name + " будет удалена!\r\nПродолжить?",
                            "Подтверждение",
                            MessageBoxButtons.YesNo,
                            MessageBoxIcon.Question);
            if (dr == DialogResult.Yes)
            {
                ushort chosen = System.UInt16.Parse(GroupsTreeView.SelectedNode.Name);
                CfgDataSet.groups_gRow grow = klodata.groups_g.FindBynumber(chosen);
                grow.Delete();
                this.LoopsTreeView_Update();
                this.ZonesTreeView_Update();
                this.GroupZonesTreeView_Update();
                this.GroupsTreeView_Update();
                SetChanges();
                PelreVikMain.AddUserLogEntry("ZeusKLOForm: группа " + chosen.ToString() + " удалена");
            }
            else
            {
                PelreVikMain.AddUserLogEntry("ZeusKLOForm: отказ от удаления группы");
            }

        }

        private void AddZoneToGroupButton_Click(object sender, EventArgs e)
        {
            PelreVikMain.AddUserLogEntry("ZeusKLOForm: добавление зоны в группу");
            // The target must be a group node (level 0).
            if (GroupsTreeView.SelectedNode == null ||
                GroupsTreeView.SelectedNode.Level > 0)
            {
                MessageBox.Show("Выберите группу",
                                "Ошибка",
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Warning);
                PelreVikMain.AddUserLogEntry("ZeusKLOForm: ошибка - группа не выбрана");
                return;
            }
            ushort gnumber = System.UInt16.Parse(GroupsTreeView.SelectedNode.Name);

            if (ZoneGroupsTreeView.SelectedNode == null)
            {
                MessageBox.Show("Выберите зону",
                                "Ошибка",
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Warning);
                PelreVikMain.AddUserLogEntry("ZeusKLOForm: ошибка - зона не выбрана");
                return;
            }
            // The selected zone and the Shift-marked zones are counted against MAX_ZONES_FOR_GROUP
            // before anything is added.
            if (!CheckForZoneCount(
                    gnumber,
                    System.UInt16.Parse(ZoneGroupsTreeView.SelectedNode.Name), AddNodesList))
            {
                MessageBox.Show("Превышение допустимого кол-ва зон в группе.\n" +
                    "Кол-во зон ограничено значением " + MAX_ZONES_FOR_GROUP.ToString() + ".",
                    "Внимание",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                return;
            }
            ushort znumber = System.UInt16.Parse(ZoneGroupsTreeView.SelectedNode.Name);
            AddZoneToGroup(znumber, gnumber);
            PelreVikMain.AddUserLogEntry("ZeusKLOForm: зона " + znumber.ToString() + " добавлена в группу " + gnumber.ToString());
            // Shift-marked zones from the free-zone list join the same group. A zone already in
            // the group only triggers a message from AddZoneToGroup.
            foreach (TreeNode node in AddNodesList)
            {
                znumber = System.UInt16.Parse(node.Name);
                AddZoneToGroup(znumber, gnumber);
                PelreVikMain.AddUserLogEntry("ZeusKLOForm: зона " + znumber.ToString() + " добавлена в группу " + gnumber.ToString());
            }

            GroupZonesTreeView_Update();
            GroupsTreeView_Update();
            AddNodesList.Clear();
            DelNodesList.Clear();
            TreeNode[] nodes;
            nodes = this.GroupsTreeView.Nodes.Find(gnumber.ToString(), false);
            if (nodes != null && nodes.Length > 0)
            {
                this.GroupsTreeView.SelectedNode = nodes[0];
                nodes[0].EnsureVisible();
            }
            nodes = this.ZoneGroupsTreeView.Nodes.Find(znumber.ToString(), false);
            if (nodes != null && nodes.Length > 0)
            {
                this.ZoneGroupsTreeView.SelectedNode = nodes[0];
                nodes[0].EnsureVisible();
            }
            SetChanges();
        }

        /*! Проверка кол-ва зон в группе. true - нет превышения допустимого кол-ва зон в группе, false - превышение.
         * 
         */
        private bool CheckForZoneCount(UInt16 gnumber, UInt16 znumber, System.Collections.Generic.List<TreeNode> ArrayList)
        {
            // Counts the group's current members, then adds the new zone plus every listed node,
            // minus those already in the group. For example, with 29 members, adding zone 5 with
            // two listed zones of which one is already a member gives 29 + (3 - 1) = 31, which is
            // over 30, so the result is false.
            CfgDataSet.group_zones_gRow[] gzr =
                (CfgDataSet.group_zones_gRow[])DeviceData.group_zones_g.Select("group = " + gnumber.ToString());
            int count = gzr.Length;
            // Without a list only the one zone is counted, and no check for an existing membership
            // is made.
            int draganddrop = 1;
            if (ArrayList != null)
            {
                draganddrop = ArrayList.Count + 1;
                //вычисляем к-во повторяющих узлов, которые уже включены в группу
                for (int i = 0; i < gzr.Length; i++)
                {
                    for (int j = 0; j < ArrayList.Count; j++)
                    {
                        if (gzr[i].zone == System.UInt16.Parse(ArrayList[j].Name))
                        {
                            draganddrop--;
                        }
                    }
                    if (znumber == gzr[i].zone)
                    {
                        draganddrop--;
                    }
                }
            }
            if (count + draganddrop > MAX_ZONES_FOR_GROUP) return false;
            else return true;
        }

        private void RemoveZoneFromGroupButton_Click(object sender, EventArgs e)
        {
            PelreVikMain.AddUserLogEntry("ZeusKLOForm: удаление зоны из группы");
            // The selection must be a zone node (level 1) inside a group.
            if (GroupsTreeView.SelectedNode == null ||
                GroupsTreeView.SelectedNode.Level != 1)
            {
                MessageBox.Show("Выберите зону",
                                "Ошибка",
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Warning);
                PelreVikMain.AddUserLogEntry("ZeusKLOForm: ошибка - зона не выбрана");
                return;
            }
            // The parent Name gives the group; the Shift-marked zones in DelNodesList leave that
            // same group.
            ushort gnumber = System.UInt16.Parse(GroupsTreeView.SelectedNode.Parent.Name);
            ushort znumber = System.UInt16.Parse(GroupsTreeView.SelectedNode.Name);
            RemoveZoneFromGroup(znumber, gnumber);
            PelreVikMain.AddUserLogEntry("ZeusKLOForm: зона " + znumber.ToString() + " удалена из группы " + gnumber.ToString());
            foreach (TreeNode node in DelNodesList)
            {
                znumber = System.UInt16.Parse(node.Name);
                RemoveZoneFromGroup(znumber, gnumber);
                PelreVikMain.AddUserLogEntry("ZeusKLOForm: зона " + znumber.ToString() + " удалена из группы " + gnumber.ToString());
            }
            GroupZonesTreeView_Update();
            GroupsTreeView_Update();
            AddNodesList.Clear();
            DelNodesList.Clear();
            TreeNode[] nodes;
            nodes = this.GroupsTreeView.Nodes.Find(gnumber.ToString(), false);
            if (nodes != null && nodes.Length > 0)
            {
                this.GroupsTreeView.SelectedNode = nodes[0];
                nodes[0].EnsureVisible();
            }
            nodes = this.ZoneGroupsTreeView.Nodes.Find(znumber.ToString(), false);
            if (nodes != null && nodes.Length > 0)
            {
                this.ZoneGroupsTreeView.SelectedNode = nodes[0];
                nodes[0].EnsureVisible();
            }
            SetChanges();
        }

        private void ZoneGroupsTreeView_BeforeSelect(object sender, TreeViewCancelEventArgs e)
        {
            // The free-zone list is flat, so any node can be Shift-marked into AddNodesList
            // without a level check.
            if (shift_press &&
                ZoneGroupsTreeView.SelectedNode != null)
            {
                if (ZoneGroupsTreeView.SelectedNode.BackColor != SystemColors.Highlight)
                {
                    ZoneGroupsTreeView.SelectedNode.BackColor = System.Drawing.SystemColors.Highlight;
                    AddNodesList.Add(ZoneGroupsTreeView.SelectedNode);
                }
                if (e.Node != null &&
                    e.Node.BackColor == SystemColors.Highlight)
                {
                    AddNodesList.Remove(e.Node);
                    e.Node.BackColor = this.ZoneGroupsTreeView.BackColor;
                    e.Cancel = true;
                }
            }
        }

        private void GroupsTreeView_BeforeSelect(object sender, TreeViewCancelEventArgs e)
        {
            if (shift_press &&
                GroupsTreeView.SelectedNode != null &&
                GroupsTreeView.SelectedNode.Level == 1)
            {
                if (GroupsTreeView.SelectedNode.BackColor != SystemColors.Highlight)
                {
                    GroupsTreeView.SelectedNode.BackColor = System.Drawing.SystemColors.Highlight;
                    DelNodesList.Add(GroupsTreeView.SelectedNode);
                }

                if (e.Node != null &&
                    e.Node.BackColor == SystemColors.Highlight)
                {
                    DelNodesList.Remove(e.Node);
                    e.Node.BackColor = this.GroupsTreeView.BackColor;
                    e.Cancel = true;
                }
            }
        }


        private void ZoneGroupsTreeView_MouseDown(object sender, MouseEventArgs e)
        {
            // Any zone in the free list can start a drag. sourcegroup 0 marks the drag as coming
            // from outside any group.
            dragZoneSourceNode = this.ZoneGroupsTreeView.GetNodeAt(e.X, e.Y);
            if (dragZoneSourceNode != null)
            {
                Size dragSize = SystemInformation.DragSize;
                dragRect = new Rectangle(new Point(e.X - (dragSize.Width / 2),
                                                    e.Y - (dragSize.Height / 2)),
                                    dragSize);
                sourcegroup = 0;
            }
            else
            {
                dragRect = Rectangle.Empty;
                dragZoneSourceNode = null;
                dragIntoGroupsTreeTargetNode = null;
                sourcegroup = 0;
            }

        }

        private void ZoneGroupsTreeView_MouseUp(object sender, MouseEventArgs e)
        {
            // Ends any armed drag. Without Shift, the AddNodesList selection is cleared and its
            // highlight removed.
            dragRect = Rectangle.Empty;
            dragZoneSourceNode = null;
            dragIntoGroupsTreeTargetNode = null;
            sourcegroup = 0;
            if (!shift_press)
            {
                foreach (TreeNode treenode in AddNodesList)
                {
                    treenode.BackColor = this.ZoneGroupsTreeView.BackColor;
                }
                AddNodesList.Clear();
            }
        }

        private void ZoneGroupsTreeView_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left &&
                                dragRect != Rectangle.Empty &&
                                !dragRect.Contains(e.X, e.Y))
            {
                // Both copy and move are allowed. GroupsTreeView_DragOver chooses the effect.
                this.ZoneGroupsTreeView.DoDragDrop("1", DragDropEffects.Copy | DragDropEffects.Move);
            }
        }

        private void GroupsTreeView_DragOver(object sender, DragEventArgs e)
        {
            ushort znumber = System.UInt16.Parse(dragZoneSourceNode.Name);
            CfgDataSet.zones_gRow zonesrow = klodata.zones_g.FindBynumber(znumber);
            // A drag from the free list always copies. A drag from a group moves, until Ctrl
            // (KeyState bit 8) is pressed. Ctrl sets sourcegroup to 0, so later DragOver calls and
            // the drop treat the drag as a copy.
            if (sourcegroup == 0)
            {
                e.Effect = DragDropEffects.Copy;
            }
            else
            {
                e.Effect = DragDropEffects.Move;
                if ((e.KeyState & 8) == 8)
                {
                    sourcegroup = 0;
                }
            }
            // The target is raised to its group node and selected, as feedback on which group will
            // receive the zone.
            dragIntoGroupsTreeTargetNode =
                    this.GroupsTreeView.GetNodeAt(this.GroupsTreeView.PointToClient(new Point(e.X, e.Y)));
            if (dragIntoGroupsTreeTargetNode != null && dragIntoGroupsTreeTargetNode.Level > 0)
            {
                dragIntoGroupsTreeTargetNode = dragIntoGroupsTreeTargetNode.Parent;
            }
            GroupsTreeView.SelectedNode = dragIntoGroupsTreeTargetNode;
        }

        private void GroupsTreeView_DragDrop(object sender, DragEventArgs e)
        {
            PelreVikMain.AddUserLogEntry("ZeusKLOForm: брошен объект в дерево групп");
            if (dragZoneSourceNode != null && dragIntoGroupsTreeTargetNode != null)
            {
                ushort znumber = System.UInt16.Parse(dragZoneSourceNode.Name);
                ushort gnumber = System.UInt16.Parse(dragIntoGroupsTreeTargetNode.Name);

                // A copy dropped with no keys held comes from the free list. It adds the zone and
                // the AddNodesList zones after the count check.
                if (e.Effect == DragDropEffects.Copy && e.KeyState == 0)
                {
                    //проверка кол-ва зон для группы
                    if (!CheckForZoneCount(gnumber, znumber, AddNodesList))
                    {
                        MessageBox.Show("Превышение допустимого кол-ва зон в группе.\n" +
                            "Кол-во зон ограничено значением " + MAX_ZONES_FOR_GROUP.ToString() + ".",
                            "Внимание",
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Error);
                        return;
                    }


                    AddZoneToGroup(znumber, gnumber);
                    PelreVikMain.AddUserLogEntry("ZeusKLOForm: зона " + znumber.ToString() + " добавлена в группу " + gnumber.ToString());
                    foreach (TreeNode node in AddNodesList)
                    {
                        znumber = System.UInt16.Parse(node.Name);
                        AddZoneToGroup(znumber, gnumber);
                        PelreVikMain.AddUserLogEntry("ZeusKLOForm: зона " + znumber.ToString() + " добавлена в группу " + gnumber.ToString());
                    }
                    this.GroupZonesTreeView_Update();
                    this.GroupsTreeView_Update();
                    this.AddNodesList.Clear();
                    this.DelNodesList.Clear();
                    TreeNode[] nodes;
                    nodes = this.GroupsTreeView.Nodes.Find(gnumber.ToString(), false);
                    if (nodes != null && nodes.Length > 0)
                    {
                        this.GroupsTreeView.SelectedNode = nodes[0];
                        nodes[0].EnsureVisible();
                    }
                    nodes = this.ZoneGroupsTreeView.Nodes.Find(znumber.ToString(), false);
                    if (nodes != null && nodes.Length > 0)
                    {
                        this.ZoneGroupsTreeView.SelectedNode = nodes[0];
                        nodes[0].EnsureVisible();
                    }
                    SetChanges();
                }
                else
                {
                    CfgDataSet.group_zones_gRow gzrow1 = klodata.group_zones_g.FindBygroupzone(gnumber, znumber);
                    // A move from another group. Each zone leaves sourcegroup and joins the
                    // target, unless it is already a member there.
                    if (sourcegroup != 0)
                    {
                        //проверка кол-ва зон для группы
                        if (!CheckForZoneCount(gnumber, znumber, DelNodesList))
                        {
                            MessageBox.Show("Превышение допустимого кол-ва зон в группе.\n" +
                                "Кол-во зон ограничено значением " + MAX_ZONES_FOR_GROUP.ToString() + ".",
                                "Внимание",
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Error);
                            return;
                        }
                        // When the zone is already in the target group it stays in its source
                        // group and only a message is shown.
                        if (gzrow1 == null)
                        {

                            RemoveZoneFromGroup(znumber, sourcegroup);
                            PelreVikMain.AddUserLogEntry("ZeusKLOForm: зона " + znumber.ToString() + " удалена из группы " + sourcegroup.ToString());
                            AddZoneToGroup(znumber, gnumber);
                            PelreVikMain.AddUserLogEntry("ZeusKLOForm: зона " + znumber.ToString() + " добавлена в группу " + gnumber.ToString());
                        }
                        else
                        {
                            MessageBox.Show("Зона " + znumber.ToString() + " уже включена в группу " + gnumber.ToString(),
                                "Ошибка",
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Error);
                        }
                        foreach (TreeNode node in DelNodesList)
                        {
                            znumber = System.UInt16.Parse(node.Name);
                            gzrow1 = klodata.group_zones_g.FindBygroupzone(gnumber, znumber);
                            if (gzrow1 != null)
                            {
                                MessageBox.Show("Зона " + znumber.ToString() + " уже включена в группу " + gnumber.ToString(),
                                    "Ошибка",
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Error);
                            }
                            else
                            {
                                RemoveZoneFromGroup(znumber, sourcegroup);
                                PelreVikMain.AddUserLogEntry("ZeusKLOForm: зона " + znumber.ToString() + " удалена из группы " + sourcegroup.ToString());
                                AddZoneToGroup(znumber, gnumber);
                                PelreVikMain.AddUserLogEntry("ZeusKLOForm: зона " + znumber.ToString() + " добавлена в группу " + gnumber.ToString());
                            }
                        }
                    }
                    else 
                    {
                        //проверка кол-ва зон для группы
                        if (!CheckForZoneCount(gnumber, znumber, DelNodesList))
                        {
                            MessageBox.Show("Превышение допустимого кол-ва зон в группе.\n" +
                                "Кол-во зон ограничено значением " + MAX_ZONES_FOR_GROUP.ToString() + ".",
                                "Внимание",
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Error);
                            return;
                        }
                        CfgDataSet.zones_gRow zonesrow = klodata.zones_g.FindBynumber(znumber);
                        //Можем только добавлять, т.к. передвинуть не можем
                        if (zonesrow != null && zonesrow.common)
                        {
                            AddZoneToGroup(znumber, gnumber);
                            PelreVikMain.AddUserLogEntry("ZeusKLOForm: зона " + znumber.ToString() + " добавлена в группу " + gnumber.ToString());
                        }
                        foreach (TreeNode node in DelNodesList)
                        {
                            znumber = System.UInt16.Parse(node.Name);
                            zonesrow = klodata.zones_g.FindBynumber(znumber);
                            if (zonesrow != null && zonesrow.common)
                            {
                                AddZoneToGroup(znumber, gnumber);
                                PelreVikMain.AddUserLogEntry("ZeusKLOForm: зона " + znumber.ToString() + " добавлена в группу " + gnumber.ToString());
                            }
                        }
                    }
                    // The selected group name is remembered before the trees are rebuilt and used
                    // to restore a selection afterwards.
                    TreeNode[] selnode;
                    string selvalue = "";
                    if (GroupsTreeView.SelectedNode != null)
                    {
                        selvalue = GroupsTreeView.SelectedNode.Name;
                    }
                    this.GroupZonesTreeView_Update();
                    this.GroupsTreeView_Update();
                    AddNodesList.Clear();
                    DelNodesList.Clear();
                    selnode = GroupsTreeView.Nodes.Find(gnumber.ToString(), false);
                    if (selnode != null && selnode.Length > 0)
                    {
                        this.GroupsTreeView.SelectedNode = selnode[0];
                        selnode[0].EnsureVisible();
                    }
                    selnode = ZoneGroupsTreeView.Nodes.Find(selvalue, false);
                    if (selnode != null && selnode.Length > 0)
                    {
                        ZoneGroupsTreeView.SelectedNode = selnode[0];
                        selnode[0].EnsureVisible();
                    }
                    SetChanges();
                }
            }
            dragZoneSourceNode = null;
            dragIntoGroupsTreeTargetNode = null;
            dragRect = Rectangle.Empty;
            sourcegroup = 0;
        }

        private void GroupsTreeView_MouseDown(object sender, MouseEventArgs e)
        {
            dragZoneSourceNode = this.GroupsTreeView.GetNodeAt(e.X, e.Y);
            // Only zone nodes (level 1) inside a group start a drag. sourcegroup records the
            // parent group, which makes the drag a move.
            if (dragZoneSourceNode != null && dragZoneSourceNode.Level == 1)
            {
                Size dragSize = SystemInformation.DragSize;
                dragRect = new Rectangle(new Point(e.X - (dragSize.Width / 2),
                                                    e.Y - (dragSize.Height / 2)),
                                    dragSize);
                sourcegroup = System.UInt16.Parse(dragZoneSourceNode.Parent.Name);
            }
            else
            {
                dragRect = Rectangle.Empty;
                dragZoneSourceNode = null;
                dragIntoGroupsTreeTargetNode = null;
                sourcegroup = 0;
            }
        }

        private void GroupsTreeView_MouseUp(object sender, MouseEventArgs e)
        {
            // Ends any armed drag. Without Shift, the DelNodesList selection is cleared and its
            // highlight removed.
            dragRect = Rectangle.Empty;
            dragZoneSourceNode = null;
            dragIntoGroupsTreeTargetNode = null;
            sourcegroup = 0;
            if (!shift_press)
            {
                foreach (TreeNode treenode in DelNodesList)
                {
                    treenode.BackColor = this.GroupsTreeView.BackColor;
                }
                DelNodesList.Clear();
            }
        }

        private void GroupsTreeView_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left &&
                                dragRect != Rectangle.Empty &&
                                !dragRect.Contains(e.X, e.Y))
            {
                this.GroupsTreeView.DoDragDrop("1", DragDropEffects.Copy | DragDropEffects.Move);
            }
        }

        private void ZoneGroupsTreeView_DragOver(object sender, DragEventArgs e)
        {
            // Any drag over the free-zone list is shown as a move. The drop handler acts only for
            // zones that came from a group.
            e.Effect = DragDropEffects.Move;
        }

        private void ZoneGroupsTreeView_DragDrop(object sender, DragEventArgs e)
        {
            PelreVikMain.AddUserLogEntry("ZeusKLOForm: брошен объект в дерево групп-зон");
            if (dragZoneSourceNode != null)
            {
                ushort znumber = System.UInt16.Parse(dragZoneSourceNode.Name);
                if (e.Effect == DragDropEffects.Move)
                {
                    // A zone dragged out of a group, and the zones in DelNodesList, leave
                    // sourcegroup and show up again in the free list.
                    if (sourcegroup != 0)
                    {
                        RemoveZoneFromGroup(znumber, sourcegroup);
                        PelreVikMain.AddUserLogEntry("ZeusKLOForm: удалена зона " + znumber.ToString() + " из группы " + sourcegroup.ToString());
                        foreach (TreeNode node in DelNodesList)
                        {
                            znumber = System.UInt16.Parse(node.Name);
                            RemoveZoneFromGroup(znumber, sourcegroup);
                            PelreVikMain.AddUserLogEntry("ZeusKLOForm: зона " + znumber.ToString() + " удалена из группы " + sourcegroup.ToString());
                        }
                        GroupZonesTreeView_Update();
                        GroupsTreeView_Update();
                        AddNodesList.Clear();
                        DelNodesList.Clear();
                        TreeNode[] nodes;
                        nodes = this.GroupsTreeView.Nodes.Find(sourcegroup.ToString(), false);
                        if (nodes != null && nodes.Length > 0)
                        {
                            this.GroupsTreeView.SelectedNode = nodes[0];
                            nodes[0].EnsureVisible();
                        }
                        nodes = this.ZoneGroupsTreeView.Nodes.Find(znumber.ToString(), false);
                        if (nodes != null && nodes.Length > 0)
                        {
                            this.ZoneGroupsTreeView.SelectedNode = nodes[0];
                            nodes[0].EnsureVisible();
                        }
                        SetChanges();
                    }
                }
            }
            dragZoneSourceNode = null;
            dragIntoGroupsTreeTargetNode = null;
            dragRect = Rectangle.Empty;
            sourcegroup = 0;
        }

        /// <summary>
        /// Returns the lowest unused number from start_zone upward among this controller's zones,
        /// sorted ascending. With start 10 and zones 10, 11, 13, index 2 holds 13 rather than 12,
        /// so the result is 12. With 10, 11, 12 and final 12, the next number 13 is past the end,
        /// so the result is 0.
        /// </summary>
        private ushort GetNextZoneNumber()
        {
            string sel = "klo_address = " + fulladr.ToString();
            DataRow[] rows = klodata.zones_g.Select(sel, "number ASC");

            if (rows.Length == 0)
            {
                return start_zone;
            }
            int i = 0;
            for (; i < rows.Length; i++)
            {
                if (((ushort)rows[i]["number"]) != start_zone + i)
                {
                    return (ushort)(start_zone + i);
                }
            }
            if (((ushort)(start_zone + i)) > final_zone) return 0;
            return (ushort)(start_zone + i);
        }

        private void LoopsTreeView_Update()
        {
            LoopsTreeView.Nodes.Clear();
            TreeNode trnode;
            // Selects the AOBs whose addresses lie strictly between fulladr << 8 and (fulladr + 1)
            // << 8, which are the children of this controller. For fulladr 3 that is 768 < address
            // < 1024.
            string sel = "(address > " + ((ulong)fulladr << 8).ToString() + ") AND (address < " + (((ulong)fulladr + 1) << 8).ToString() + ")";
            CfgDataSet.zeus_aobRow[] aobrows = (CfgDataSet.zeus_aobRow[])klodata.zeus_aob.Select(sel);
            string nodename;
            foreach (CfgDataSet.zeus_aobRow aobrow in aobrows)
            {
                if (aobrow.RowState != DataRowState.Deleted)
                {
                    nodename = "АОБ " + ZBUSBase.GetAddressString(aobrow.address);
                    trnode = new TreeNode(nodename);
                    trnode.Name = aobrow.address.ToString();
                    // Only free loops appear: those with zone 0 and a type other than "not used".
                    // Parent Names are AOB addresses and child Names are loop numbers, which the
                    // add handlers parse.
                    sel = "(aob_address = " + aobrow.address.ToString() + ") AND (type <> '" +
                                ZBUSBase.GetZeusLoopTypeStringByCode(ZBUS.ZEUS_LOOP_TYPE.ZEUSLOOP_NOT_USED) + "') AND (zone = 0)";
                    DataRow[] looprows = klodata.zeus_loop.Select(sel);
                    foreach (DataRow looprow in looprows)
                    {
                        nodename = "Шлейф " + looprow["loop_number"] + " " + looprow["type"] + ": " + looprow["text"];
                        trnode.Nodes.Add(looprow["loop_number"].ToString(), nodename);
                    }
                    this.LoopsTreeView.Nodes.Add(trnode);
                }
            }
            this.LoopsTreeView.ExpandAll();
        }

        private void ZonesTreeView_Update()
        {
            ZonesTreeView.Nodes.Clear();
            // Zones are listed by number. Each zone node is named with its number, and each loop
            // node under it with "aob.loop", which RemoveLoopButton_Click and the drop handlers
            // split.
            string sel = "klo_address = " + fulladr.ToString();
            CfgDataSet.zones_gRow[] zrows = (CfgDataSet.zones_gRow[])klodata.zones_g.Select(sel,
                                                                                            "number ASC");
            TreeNode trnode;
            string nodename;
            foreach (CfgDataSet.zones_gRow zrow in zrows)
            {
                if (zrow.RowState != DataRowState.Deleted)
                {
                    nodename = zrow.type + " зона " + zrow.number.ToString() + ": " + zrow.text;
                    // Guard zones marked common get an extra prefix in their label.
                    if (zrow.common &&
                        ZBUSBase.GetZeusZoneTypeCodeByString(zrow.type) == ZEUS_ZONE_TYPE.ZEUSZONE_GUARD)
                    {
                        nodename = "Общая " + nodename;
                    }
                    trnode = new TreeNode(nodename);
                    trnode.Name = zrow.number.ToString();
                    // Loops are matched by zone number across the whole zeus_loop table.
                    sel = "zone = " + zrow.number.ToString();
                    DataRow[] looprows = klodata.zeus_loop.Select(sel);
                    foreach (DataRow looprow in looprows)
                    {
                        nodename = "Шлейф " + ZBUSBase.GetAddressString((ulong)looprow["aob_address"]) + "." +
                            looprow["loop_number"] + " " +
                                            looprow["type"] +
                                            ": " +
                                            looprow["text"];
                        trnode.Nodes.Add(looprow["aob_address"].ToString() + "." + looprow["loop_number"].ToString(), nodename);
                    }
                    ZonesTreeView.Nodes.Add(trnode);
                }
            }
            ZonesTreeView.ExpandAll();
        }

        private void AddLoopToZone(ushort znumber, ulong aobadr, byte loopnum)
        {
            CfgDataSet.zones_gRow zrow = klodata.zones_g.FindBynumber(znumber);
            CfgDataSet.zeus_loopRow lrow = klodata.zeus_loop.FindByaob_addressloop_number(aobadr, loopnum);
            ZEUS_ZONE_TYPE zzt = ZBUSBase.GetZeusZoneTypeCodeByString(zrow.type);
            ZEUS_LOOP_TYPE zlt = ZBUSBase.GetZeusLoopTypeCodeByString(lrow.type);
            // The loop joins the zone only when the base class reports the zone type and loop type
            // as compatible. Otherwise the loop keeps its current zone and no message is shown.
            if (PelreVik.ZeusKloForm.CheckLoopZoneCompatibility(zzt, zlt) == true)
            {
                lrow.zone = znumber;
            }
        }

        private void RemoveLoopFromZone(ulong aobadr, byte lnum)
        {
            CfgDataSet.zeus_loopRow lrow = klodata.zeus_loop.FindByaob_addressloop_number(aobadr, lnum);
            // Zone 0 marks the loop as free, so LoopsTreeView_Update lists it again.
            lrow.zone = 0;
        }

        /// <summary>
        /// Same gap search as GetNextZoneNumber, over this controller's groups from start_group to
        /// final_group. It returns 0 when the range is full.
        /// </summary>
        private ushort GetNextGroupNumber()
        {
            string sel = "klo_address = " + fulladr.ToString();
            DataRow[] rows = klodata.groups_g.Select(sel, "number ASC");

            if (rows.Length == 0)
            {
                return start_group;
            }
            int i = 0;
            for (; i < rows.Length; i++)
            {
                if (((ushort)rows[i]["number"]) != start_group + i)
                {
                    return (ushort)(start_group + i);
                }
            }
            if (((ushort)(start_group + i)) > final_group) return 0;
            return (ushort)(start_group + i);
        }

        private void GroupZonesTreeView_Update()
        {
            ZoneGroupsTreeView.Nodes.Clear();
            string sel = "klo_address = " + fulladr.ToString();
            CfgDataSet.zones_gRow[] zrows = (CfgDataSet.zones_gRow[])klodata.zones_g.Select(sel,
                                                                                            "number ASC");
            string nodename;
            foreach (CfgDataSet.zones_gRow zrow in zrows)
            {
                // Only guard zones can join groups. A non-common zone that already has a
                // membership is hidden, so the list shows just the zones that can still be added.
                if (zrow.RowState != DataRowState.Deleted &&
                    zrow.type == ZBUSBase.GetZeusZoneTypeStringByCode(ZEUS_ZONE_TYPE.ZEUSZONE_GUARD))
                {
                    if (!zrow.common)
                    {
                        sel = "zone = " + zrow.number.ToString();
                        if (klodata.group_zones_g.Select(sel).Length > 0)
                        {
                            continue;
                        }
                    }
                    nodename = (zrow.common &&
                            ZBUSBase.GetZeusZoneTypeCodeByString(zrow.type) == ZEUS_ZONE_TYPE.ZEUSZONE_GUARD ?
                                "Общая зона " :
                                "Зона ") +
                            zrow.number.ToString() +
                            ": " +
                            zrow.text;
                    ZoneGroupsTreeView.Nodes.Add(zrow.number.ToString(), nodename);
                }
            }
            ZoneGroupsTreeView.ExpandAll();
        }

        private void GroupsTreeView_Update()
        {
            GroupsTreeView.Nodes.Clear();
            string sel = "klo_address = " + fulladr.ToString();
            CfgDataSet.groups_gRow[] grows = (CfgDataSet.groups_gRow[])klodata.groups_g.Select(sel,
                                                                                            "number ASC");
            TreeNode trnode;
            DataRow[] gzrows;
            ushort znumber;
            CfgDataSet.zones_gRow zrow;
            string nodename;
            foreach (CfgDataSet.groups_gRow grow in grows)
            {
                // Each group node is named with its group number. Its children are the member
                // zones, each named with its zone number.
                trnode = new TreeNode("Группа " + grow.number + ": " + grow.text);
                trnode.Name = grow.number.ToString();
                sel = "group = " + grow.number.ToString();
                gzrows = (DataRow[])klodata.group_zones_g.Select(sel);
                foreach (DataRow gzrow in gzrows)
                {
                    znumber = (ushort)gzrow["zone"];
                    zrow = klodata.zones_g.FindBynumber(znumber);
                    nodename = (zrow.common &&
                            ZBUSBase.GetZeusZoneTypeCodeByString(zrow.type) == ZEUS_ZONE_TYPE.ZEUSZONE_GUARD ?
                                "Общая зона " :
                                "Зона ") +
                            zrow.number.ToString() +
                            ": " +
                            zrow.text;
                    trnode.Nodes.Add(zrow.number.ToString(), nodename);
                }
                GroupsTreeView.Nodes.Add(trnode);
            }
            GroupsTreeView.ExpandAll();
        }

        private void AddZoneToGroup(ushort znumber, ushort gnumber)
        {
            // A zone is added to a group only once. A repeat shows a message and adds no row.
            string sel = "(group = " + gnumber.ToString() + ") AND (zone = " + znumber.ToString() + ")";
            DataRow[] rows = klodata.group_zones_g.Select(sel);
            if (rows.Length == 0)
            {
                CfgDataSet.group_zones_gRow gzrow = klodata.group_zones_g.Newgroup_zones_gRow();
                gzrow.group = gnumber;
                gzrow.zone = znumber;
                klodata.group_zones_g.Addgroup_zones_gRow(gzrow);
            }
            else
            {
                MessageBox.Show("Зона " + znumber.ToString() + " уже включена в группу " + gnumber.ToString(),
                        "Ошибка",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
            }
        }

        private void RemoveZoneFromGroup(ushort znumber, ushort gnumber)
        {
            string sel = "(group = " + gnumber.ToString() + ") AND (zone = " + znumber.ToString() + ")";
            DataRow[] rows = klodata.group_zones_g.Select(sel);
            if (rows.Length > 0)
            {
                // Deletes the first matching membership; a zone that is not in the group is
                // ignored silently.
                rows[0].Delete();
            }
        }
        private void button1_Click(object sender, EventArgs e)
        {
            // Writes the whole dataset to the console for inspection.
            PrintDataSet(klodata, "ZEUSKloForm data");
        }

        /// <summary>
        /// Prints every table, row state and column value to the console, or a short line when the
        /// dataset is null.
        /// </summary>
        private void PrintDataSet(System.Data.DataSet ds, string name)
        {
            if (ds == null)
            {
                Console.WriteLine("-------" + name + ": no data---------");
                return;
            }
            Console.WriteLine("-------" + name + "----------------");
            foreach (System.Data.DataTable dt in ds.Tables)
            {
                Console.WriteLine("table \"" + dt.TableName + "\":");
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    DataRow dr = dt.Rows[i];
                    Console.WriteLine("--row " + i.ToString() + ": " + dr.RowState.ToString());
                    foreach (DataColumn dc in dt.Columns)
                    {
                        // A deleted row has no current version, so its Original values are printed
                        // instead.
                        if (dr.RowState == DataRowState.Deleted)
                        {
                            Console.WriteLine("----" + dc.ColumnName + "=" + dr[dc.ColumnName, DataRowVersion.Original] + "; ");
                        }
                        else
                        {
                            Console.WriteLine("----" + dc.ColumnName + "=" + dr[dc.ColumnName, DataRowVersion.Current] + "; ");
                        }
                    }
                }
            }
            Console.WriteLine("--------------------------------------------");
        }

        private void DevicePanel_ContextMenuOpening(Object sender, CancelEventArgs e)
        {
            // Assumes the menu's SourceControl is a DevicePictureBox inside a DevicePanel.
            ContextMenuStrip cmenu = sender as ContextMenuStrip;
            DevicePictureBox devpb = cmenu.SourceControl as DevicePictureBox;
            DevicePanel devpan = devpb.Parent as DevicePanel;
            int adr = devpb.Address;
            ZBUS.DEVICES type = devpb.DeviceType;
            ulong fadr = (ulong)(((int)this.fulladr << 8) + adr);
            CfgDataSet.devicesRow devrow = klodata.devices.FindByaddress(fadr);

            // All items start disabled. Items 2 and 4 and the DELETE, VIEW, CREATE and
            // CHANGE_ADRES actions are enabled only for an occupied cell. Item 3 and
            // RESET_SELECTION are added while the panel is in selection mode.
            for (int i = 0; i < cmenu.Items.Count; i++)
            {
                cmenu.Items[i].Enabled = false;
            }

            if (devrow != null)
            {
                devpan.EnabledActions = DevicePanel.DeviceActions.DELETE |
                                        DevicePanel.DeviceActions.VIEW |
                                        DevicePanel.DeviceActions.CREATE |
                                        DevicePanel.DeviceActions.CHANGE_ADRES;
                if (cmenu.Items.Count > 2) cmenu.Items[2].Enabled = true;
                if (cmenu.Items.Count > 4) cmenu.Items[4].Enabled = true;
            }
            else
            {
                devpan.EnabledActions = DevicePanel.DeviceActions.NONE;
            }
            if (devpan.SelectionMode)
            {
                devpan.EnabledActions |= DevicePanel.DeviceActions.RESET_SELECTION;
                if (cmenu.Items.Count > 3) cmenu.Items[3].Enabled = true;
            }
        }

        /// <summary>
        /// Carries out actions from the device grid's menu for the cell at local address adr.
        /// Nothing runs while DrawOnly is set. Afterwards, if a device row was involved, the grid
        /// highlight is redrawn for that cell. Exceptions are logged, not rethrown.
        /// </summary>
        private void DevicePanel_DeviceAction(DevicePanel target, int adr, DevicePanel.DeviceActions action)
        {
            CfgDataSet.devicesRow dr = null;
            try
            {

                ulong adrl = ((ulong)this.fulladr << 8) + (ulong)adr;
                target.fadr = adrl;
                if (DrawOnly == false)
                {
                    switch (action)
                    {
                        case (DevicePanel.DeviceActions.NONE):
                            {
                                break;
                            }
                        case (DevicePanel.DeviceActions.LOAD):
                        case (DevicePanel.DeviceActions.RESET_SELECTION):
                            {
                                // Leaves placement mode: the grid's SelectionMode is cleared, all
                                // device buttons are released and seldev is emptied.
                                VerticalNetTableLayoutPanel.SelectionMode = false;
                                foreach (Object item in DeviceToolStrip.Items)
                                {
                                    if (item.GetType().Name == "ToolStripButton")
                                    {
                                        ((ToolStripButton)item).Checked = false;
                                    }
                                }
                                seldev = null;
                                this.Invalidate(true);
                                PelreVikMain.AddUserLogEntry("ZeusKLoForm: сброс режима выделения устройства");
                                break;
                            }
                        case (DevicePanel.DeviceActions.SAVE):
                        case (DevicePanel.DeviceActions.VIEW):
                            {
                                dr = this.klodata.devices.FindByaddress(adrl);
                                if (dr != null)
                                {
                                    //Устройство существует - отображаем его параметры
                                    ZBUS.DEVICES type = ZBUSBase.GetCodeByTypeString(dr.type);
                                    // Marks the cell's label red, then opens the device's own
                                    // dialog through UpdateDeviceData.
                                    target.SetFontColor(adr, System.Drawing.Color.Red);
                                    this.UpdateDeviceData(type, adrl);
                                    PelreVikMain.AddUserLogEntry("ZeusKloForm: просмотр настроек устройства " + dr.type + " по адресу " + adrl.ToString());
                                }
                                break;
                            }
                        case (DevicePanel.DeviceActions.DELETE):
                            {
                                // Asks for confirmation before deleting (one is false).
                                this.DeleteKloDevice(adr, adrl, false);
                                break;
                            }
                        case (DevicePanel.DeviceActions.CREATE):
                            {
                                if (this.seldev != null)
                                {

                                    // The device type comes from the pressed toolbar button,
                                    // exactly as in VDevice_MouseClick.
                                    dr = klodata.devices.NewdevicesRow();
                                    dr.address = adrl;
                                    if (this.seldev == AOBToolStripButton)
                                    {
                                        dr.level_id = "ZEUS_KLO_MASTER";
                                        dr.type = ZBUSBase.GetTypeStringByCode(ZBUS.DEVICES.ZEUS_AOB);
                                        target.SetDevice(adr, ZBUS.DEVICES.ZEUS_AOB);
                                    }
                                    else if (this.seldev == ARBToolStripButton)
                                    {
                                        dr.level_id = "ZEUS_KLO_MASTER";
                                        dr.type = ZBUSBase.GetTypeStringByCode(ZBUS.DEVICES.ZEUS_RELAY_BOARD_8);
                                        target.SetDevice(adr, ZBUS.DEVICES.ZEUS_RELAY_BOARD_8);
                                    }
                                    else if (this.seldev == ALPUToolStripButton)
                                    {
                                        dr.level_id = "ZEUS_KLO_MASTER";
                                        dr.type = ZBUSBase.GetTypeStringByCode(ZBUS.DEVICES.ZEUS_LOCAL_PANEL);
                                        target.SetDevice(adr, ZBUS.DEVICES.ZEUS_LOCAL_PANEL);
                                    }
                                    else throw new Exception();
                                }
                                this.klodata.devices.AdddevicesRow(dr);
                                // The new row is committed at once, so its state is Unchanged.
                                klodata.devices.AcceptChanges();
                                SetChanges();
                                PelreVikMain.AddUserLogEntry("ZeusKloForm: создано устройство " + dr.type +
                                    " по адресу " + dr.address.ToString());
                                break;
                            }
                        case (DevicePanel.DeviceActions.CHANGE_ADRES):
                            {
                                // Moves a device to a new local address. It copies the device row
                                // and its type-specific rows (panel settings and groups, AOB
                                // settings, groups, loops and loop links, relay board settings,
                                // relays and links) to the new address. Children are re-addressed,
                                // and the old device is then deleted without a prompt.
                                if (target == VerticalNetTableLayoutPanel)
                                {
                                    dr = this.klodata.devices.FindByaddress(adrl);
                                    if (dr != null)
                                    {
                                        DEVICES type = ZBUSBase.GetCodeByTypeString(dr.type);
                                        NewNumerForm nnf = new NewNumerForm(adr, dr.type, 1, 30);
                                        if (nnf.ShowDialog() == DialogResult.OK && nnf.NewAdres != adr)
                                        {
                                            int newadr = nnf.NewAdres;
                                            ulong newadrl = ((ulong)this.fulladr << 8) + (ulong)newadr;
                                            // An occupied target address is refused and nothing is
                                            // copied.
                                            CfgDataSet.devicesRow dr2 = klodata.devices.FindByaddress(newadrl);
                                            if (dr2 != null)
                                            {
                                                MessageBox.Show("Адрес занят",
                                                                "Ошибка",
                                                                MessageBoxButtons.OK,
                                                                MessageBoxIcon.Error);
                                            }
                                            else
                                            {
                                                // The zone tree is cleared before loop rows are
                                                // duplicated. UpdateData rebuilds it at the end.
                                                this.ZonesTreeView.Nodes.Clear();
                                                CfgDataSet.devicesRow dr3 = klodata.devices.NewdevicesRow();
                                                dr3.address = newadrl;
                                                dr3.adapter_address= dr.adapter_address;
                                                dr3.level_id= dr.level_id;
                                                dr3.type= dr.type;
                                                dr3.Description= dr.Description;
                                                klodata.devices.AdddevicesRow(dr3);
                                                if (type == DEVICES.ZEUS_LOCAL_PANEL)
                                                {
                                                    /*новая строка в таблице зевсового пульта*/
                                                    CfgDataSet.zeus_alpuRow dr1 = klodata.zeus_alpu.FindByaddress(adrl);
                                                    if (dr1 != null)
                                                    {
                                                        CfgDataSet.zeus_alpuRow dr4 = klodata.zeus_alpu.Newzeus_alpuRow();
                                                        dr4.address = dr3.address;
                                                        dr4.sound_off = dr1.sound_off;
                                                        klodata.zeus_alpu.Addzeus_alpuRow(dr4);
                                                    }
                                                    string sel = "alpu_address=" + adrl.ToString();
                                                    CfgDataSet.alpu_groupsRow[] adrarr = (CfgDataSet.alpu_groupsRow[])klodata.alpu_groups.Select(sel);
                                                    /*новая строка в таблице групп зевсового пульта*/
                                                    foreach (CfgDataSet.alpu_groupsRow agrow in adrarr)
                                                    {
                                                        CfgDataSet.alpu_groupsRow dr4 = klodata.alpu_groups.Newalpu_groupsRow();
                                                        dr4.alpu_address = newadrl;
                                                        dr4.group = agrow.group;
                                                        klodata.alpu_groups.Addalpu_groupsRow(dr4);
                                                    }
                                                }
                                                if (type == DEVICES.ZEUS_AOB)
                                                {
                                                    /*новая строка в таблице АОБ*/
                                                    CfgDataSet.zeus_aobRow dr1 = klodata.zeus_aob.FindByaddress(adrl);
                                                    if (dr1 != null)
                                                    {
                                                        CfgDataSet.zeus_aobRow dr5 = klodata.zeus_aob.Newzeus_aobRow();
                                                        dr5.address = dr3.address;
                                                        dr5.has_bvi = dr1.has_bvi;
                                                        dr5.has_lpu = dr1.has_lpu;
                                                        klodata.zeus_aob.Addzeus_aobRow(dr5);
                                                    }
                                                    string sel = "aob_address=" + adrl.ToString();
                                                    CfgDataSet.lpu_groupsRow[] adrarr = (CfgDataSet.lpu_groupsRow[])klodata.lpu_groups.Select(sel);
                                                    /*новая строка в таблице групп АОБ*/
                                                    foreach (CfgDataSet.lpu_groupsRow lgrow in adrarr)
                                                    {
                                                        CfgDataSet.lpu_groupsRow dr6 = klodata.lpu_groups.Newlpu_groupsRow();
                                                        dr6.aob_address = newadrl;
                                                        dr6.group = lgrow.group;
                                                        klodata.lpu_groups.Addlpu_groupsRow(dr6);
                                                    }
                                                    CfgDataSet.zeus_loopRow[] adrarr1 = (CfgDataSet.zeus_loopRow[])klodata.zeus_loop.Select(sel);
                                                    /*новая строка в таблице шлейфов*/
                                                    foreach (CfgDataSet.zeus_loopRow looprow in adrarr1)
                                                    {
                                                        CfgDataSet.zeus_loopRow dr7 = klodata.zeus_loop.Newzeus_loopRow();
                                                        dr7.aob_address = newadrl;
                                                        dr7.loop_number = looprow.loop_number;
                                                        dr7.type = looprow.type;
                                                        dr7.scheme = looprow.scheme;
                                                        dr7.double_violation = looprow.double_violation;
                                                        dr7.auto_reset = looprow.auto_reset;
                                                        dr7.no_off = looprow.no_off;
                                                        dr7.delay = looprow.delay;
                                                        dr7.text = looprow.text;
                                                        dr7.zone = looprow.zone;
                                                        klodata.zeus_loop.Addzeus_loopRow(dr7);
                                                        string zone = "aob_address=" + adrl.ToString() + " AND loop_number=" + looprow.loop_number.ToString();
                                                        CfgDataSet.arb_loopsRow[] znarr = (CfgDataSet.arb_loopsRow[])klodata.arb_loops.Select(zone);
                                                        /*новая строка в таблице конфигурации шлейфов*/
                                                        foreach (CfgDataSet.arb_loopsRow alrow in znarr)
                                                        {
                                                            CfgDataSet.arb_loopsRow dr8 = klodata.arb_loops.Newarb_loopsRow();
                                                            dr8.aob_address = newadrl;
                                                            dr8.loop_number = dr7.loop_number;
                                                            dr8.arb_address = alrow.arb_address;
                                                            dr8.relay_number = alrow.relay_number;
                                                            klodata.arb_loops.Addarb_loopsRow(dr8);
                                                        }
                                                    }
                                                }
                                                if (type == DEVICES.ZEUS_RELAY_BOARD_4 || type == DEVICES.ZEUS_RELAY_BOARD_8)
                                                {
                                                    /*новая строка в таблице АРБ*/
                                                    CfgDataSet.zeus_arbRow dr1 = klodata.zeus_arb.FindByaddress(adrl);
                                                    if (dr1 != null)
                                                    {
                                                        CfgDataSet.zeus_arbRow dr9 = klodata.zeus_arb.Newzeus_arbRow();
                                                        dr9.address = dr3.address;
                                                        dr9.modification = dr1.modification;
                                                        klodata.zeus_arb.Addzeus_arbRow(dr9);
                                                    }
                                                    string sel = "address=" + adrl.ToString();
                                                    CfgDataSet.zeus_relaysRow[] adrarr = (CfgDataSet.zeus_relaysRow[])klodata.zeus_relays.Select(sel);
                                                    /*новая строка в таблице реле*/
                                                    foreach (CfgDataSet.zeus_relaysRow relrow in adrarr)
                                                    {
                                                        CfgDataSet.zeus_relaysRow dr6 = klodata.zeus_relays.Newzeus_relaysRow();
                                                        dr6.address = newadrl;
                                                        dr6.number = relrow.number;
                                                        dr6.algorithm = relrow.algorithm;
                                                        dr6.delay = relrow.delay;
                                                        dr6.duration = relrow.duration;
                                                        dr6.manual_control = relrow.manual_control;
                                                        klodata.zeus_relays.Addzeus_relaysRow(dr6);
                                                        string zone = "arb_address=" + adrl.ToString() + " AND relay_number=" + relrow.number.ToString();
                                                        CfgDataSet.arb_loopsRow[] znarr = (CfgDataSet.arb_loopsRow[])klodata.arb_loops.Select(zone);
                                                        /*новая строка в таблице конфигурации шлейфов*/
                                                        foreach (CfgDataSet.arb_loopsRow alrow in znarr)
                                                        {
                                                            CfgDataSet.arb_loopsRow dr7 = klodata.arb_loops.Newarb_loopsRow();
                                                            dr7.arb_address = newadrl;
                                                            dr7.relay_number = dr6.number;
                                                            dr7.aob_address = alrow.aob_address;
                                                            dr7.loop_number = alrow.loop_number;
                                                            klodata.arb_loops.Addarb_loopsRow(dr7);
                                                        }
                                                    }
                                                }

                                                // Children of the moved device keep their low byte
                                                // under the new parent. For example, moving 0x0305
                                                // to 0x0307 turns child 0x030501 into 0x030701.
                                                string adrselect = "(address > " + ((ulong)dr.address << 8).ToString() + ") AND (address < " + (((ulong)dr.address + 1) << 8).ToString() + ")";
                                                CfgDataSet.devicesRow[] adrrows = (CfgDataSet.devicesRow[])klodata.devices.Select(adrselect);
                                                foreach (CfgDataSet.devicesRow drchild in adrrows)
                                                {
                                                    int childadr = (int)(drchild.address & 255);
                                                    ulong newchildadrl = (newadrl << 8) + (ulong)childadr;
                                                    drchild.address = newchildadrl;
                                                }
                                                PelreVikMain.AddUserLogEntry(String.Format("Произошло изменение адреса устройства {0} с {1:x} на {2:x}", dr.type, adrl, newadrl));
                                                // The copied devices and panel rows are committed.
                                                // Then the old address is removed with one set to
                                                // true, so no prompt appears, and the form is
                                                // reloaded.
                                                klodata.devices.AcceptChanges();
                                                this.klodata.zeus_alpu.AcceptChanges();
                                                klodata.alpu_groups.AcceptChanges();
                                                SetChanges();
                                                this.DeleteKloDevice(adr, adrl, true);
                                                this.Invalidate(true);
                                                this.UpdateData();
                                            }
                                        }
                                    }
                                }
                                break;
                            }
                    }
                }
                if (dr != null)
                {
                    // Repaints the grid highlight for the affected cell through a synthetic click
                    // with the panel's DrawOnly set. The device type is shown only when the row is
                    // still live.
                    this.VerticalNetTableLayoutPanel.DrawOnly = true;
                    DevicePictureBox vdevt = new DevicePictureBox((byte)adr);
                    if (dr.RowState != DataRowState.Detached && dr.RowState != DataRowState.Deleted)
                        vdevt.DeviceType = ZBUSBase.GetCodeByTypeString(dr.type);
                    VerticalNetTableLayoutPanel.devpb_MouseClick(vdevt, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
                    this.VerticalNetTableLayoutPanel.DrawOnly = false;
                }
                this.Invalidate(true);
            }
            catch (Exception Ex)
            {
                // Any failure in an action is sent to the application's exception log and not
                // rethrown.
                PelreVikMain.AddException(Ex);
            }
        }
        /// <summary>
        /// Deletes the device row at fadr, asking first unless one is true, and clears its grid
        /// cell. It returns the row (now deleted), or null when there was none. UpdateData runs
        /// whenever a row was found, even if the user declined.
        /// </summary>
        private CfgDataSet.devicesRow DeleteKloDevice(int adr, ulong fadr, bool one)
        {
            CfgDataSet.devicesRow dr = null;
            dr = klodata.devices.FindByaddress(fadr);
            if (dr != null)
            {
                bool flag = true;
                if (one == false)
                {
                    if (MessageBox.Show("Удалить устройство?", "Предупреждение", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        flag = true;
                    }
                    else
                    {
                        flag = false;
                    }
                }
                if (flag)
                {
                    dr.Delete();
                    int line = (adr - 1) / VerticalNetTableLayoutPanel.ColumnCount;
                    int row = (adr - 1) % VerticalNetTableLayoutPanel.ColumnCount;
                    DevicePictureBox devpb = (DevicePictureBox)VerticalNetTableLayoutPanel.GetControlFromPosition(row, line);
                    devpb.DeviceType = ZBUS.DEVICES.UNKNOWN;
                    PelreVikMain.AddUserLogEntry("ZeusKloForm: удалено устройство с адреса " + fadr.ToString());
                }
                this.Invalidate(true);
                UpdateData();
            }
            return dr;
        }
    }
}
