namespace PelreVik.PR19
{
    partial class ZeusKloForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ZeusKloForm));
            this.DeviceToolStrip = new System.Windows.Forms.ToolStrip();
            this.AOBToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.ARBToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.ALPUToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.MainSplitContainer = new System.Windows.Forms.SplitContainer();
            this.GroupsCommonPanel = new System.Windows.Forms.Panel();
            this.GroupsGroupBox = new System.Windows.Forms.GroupBox();
            this.FinalGroupTextBox = new OLCControls.EditTextKodeByte();
            this.StartGroupTextBox = new OLCControls.EditTextKodeByte();
            this.StartGroupLabel = new System.Windows.Forms.Label();
            this.FinalGroupLabel = new System.Windows.Forms.Label();
            this.ZonesCommonPanel = new System.Windows.Forms.Panel();
            this.ZonesGroupBox = new System.Windows.Forms.GroupBox();
            this.FinalZoneTextBox = new OLCControls.EditTextKodeByte();
            this.StartZoneTextBox = new OLCControls.EditTextKodeByte();
            this.StartZoneLabel = new System.Windows.Forms.Label();
            this.FinalZoneLabel = new System.Windows.Forms.Label();
            this.HardwareCommonPanel = new System.Windows.Forms.Panel();
            this.KLOGroupBox = new System.Windows.Forms.GroupBox();
            this.AddressNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.ModificationComboBox = new System.Windows.Forms.ComboBox();
            this.ModificationLabel = new System.Windows.Forms.Label();
            this.AddressLabel = new System.Windows.Forms.Label();
            this.TaskToolStrip = new System.Windows.Forms.ToolStrip();
            this.HWToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.ZonesToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.GroupsToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.HardwareTabControl = new System.Windows.Forms.TabControl();
            this.SlaveDevTabPage = new System.Windows.Forms.TabPage();
            this.CancelBtn = new System.Windows.Forms.Button();
            this.OKBtn = new System.Windows.Forms.Button();
            this.ZonesPanel = new System.Windows.Forms.Panel();
            this.ZonesLabel = new System.Windows.Forms.Label();
            this.LoopsTreeView = new System.Windows.Forms.TreeView();
            this.AddZoneButton = new System.Windows.Forms.Button();
            this.EditZoneButton = new System.Windows.Forms.Button();
            this.RemoveZoneButton = new System.Windows.Forms.Button();
            this.AddLoopButton = new System.Windows.Forms.Button();
            this.RemoveLoopButton = new System.Windows.Forms.Button();
            this.ZonesTreeView = new System.Windows.Forms.TreeView();
            this.GroupsPanel = new System.Windows.Forms.Panel();
            this.GroupsLabel = new System.Windows.Forms.Label();
            this.ZoneGroupsTreeView = new System.Windows.Forms.TreeView();
            this.AddGroupButton = new System.Windows.Forms.Button();
            this.EditGroupButton = new System.Windows.Forms.Button();
            this.RemoveGroupButton = new System.Windows.Forms.Button();
            this.RemoveZoneFromGroupButton = new System.Windows.Forms.Button();
            this.AddZoneToGroupButton = new System.Windows.Forms.Button();
            this.GroupsTreeView = new System.Windows.Forms.TreeView();
            this.DeviceToolStrip.SuspendLayout();
            this.MainSplitContainer.Panel1.SuspendLayout();
            this.MainSplitContainer.Panel2.SuspendLayout();
            this.MainSplitContainer.SuspendLayout();
            this.GroupsCommonPanel.SuspendLayout();
            this.GroupsGroupBox.SuspendLayout();
            this.ZonesCommonPanel.SuspendLayout();
            this.ZonesGroupBox.SuspendLayout();
            this.HardwareCommonPanel.SuspendLayout();
            this.KLOGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.AddressNumericUpDown)).BeginInit();
            this.TaskToolStrip.SuspendLayout();
            this.HardwareTabControl.SuspendLayout();
            this.SlaveDevTabPage.SuspendLayout();
            this.ZonesPanel.SuspendLayout();
            this.GroupsPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // DeviceToolStrip
            // 
            this.DeviceToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.DeviceToolStrip.ImageScalingSize = new System.Drawing.Size(32, 32);
            this.DeviceToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.AOBToolStripButton,
            this.ARBToolStripButton,
            this.ALPUToolStripButton});
            this.DeviceToolStrip.Location = new System.Drawing.Point(0, 0);
            this.DeviceToolStrip.Name = "DeviceToolStrip";
            this.DeviceToolStrip.Size = new System.Drawing.Size(844, 39);
            this.DeviceToolStrip.TabIndex = 5;
            this.DeviceToolStrip.Text = "DeviceToolStrip";
            // 
            // AOBToolStripButton
            // 
            this.AOBToolStripButton.CheckOnClick = true;
            this.AOBToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("AOBToolStripButton.Image")));
            this.AOBToolStripButton.ImageTransparentColor = System.Drawing.Color.White;
            this.AOBToolStripButton.Name = "AOBToolStripButton";
            this.AOBToolStripButton.Size = new System.Drawing.Size(64, 36);
            this.AOBToolStripButton.Text = "АОБ";
            this.AOBToolStripButton.ToolTipText = "Адресный охранный блок";
            this.AOBToolStripButton.Click += new System.EventHandler(this.AddDeviceToolStripButton_Click);
            // 
            // ARBToolStripButton
            // 
            this.ARBToolStripButton.CheckOnClick = true;
            this.ARBToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("ARBToolStripButton.Image")));
            this.ARBToolStripButton.ImageTransparentColor = System.Drawing.Color.White;
            this.ARBToolStripButton.Name = "ARBToolStripButton";
            this.ARBToolStripButton.Size = new System.Drawing.Size(62, 36);
            this.ARBToolStripButton.Text = "АРБ";
            this.ARBToolStripButton.ToolTipText = "Адресный релейный блок";
            this.ARBToolStripButton.Click += new System.EventHandler(this.AddDeviceToolStripButton_Click);
            // 
            // ALPUToolStripButton
            // 
            this.ALPUToolStripButton.CheckOnClick = true;
            this.ALPUToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("ALPUToolStripButton.Image")));
            this.ALPUToolStripButton.ImageTransparentColor = System.Drawing.Color.White;
            this.ALPUToolStripButton.Name = "ALPUToolStripButton";
            this.ALPUToolStripButton.Size = new System.Drawing.Size(71, 36);
            this.ALPUToolStripButton.Text = "АЛПУ";
            this.ALPUToolStripButton.ToolTipText = "Адресный локальный пульт управления";
            this.ALPUToolStripButton.Click += new System.EventHandler(this.AddDeviceToolStripButton_Click);
            // 
            // MainSplitContainer
            // 
            this.MainSplitContainer.BackColor = System.Drawing.SystemColors.Control;
            this.MainSplitContainer.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.MainSplitContainer.Dock = System.Windows.Forms.DockStyle.Left;
            this.MainSplitContainer.IsSplitterFixed = true;
            this.MainSplitContainer.Location = new System.Drawing.Point(0, 39);
            this.MainSplitContainer.Name = "MainSplitContainer";
            this.MainSplitContainer.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // MainSplitContainer.Panel1
            // 
            this.MainSplitContainer.Panel1.Controls.Add(this.GroupsCommonPanel);
            this.MainSplitContainer.Panel1.Controls.Add(this.ZonesCommonPanel);
            this.MainSplitContainer.Panel1.Controls.Add(this.HardwareCommonPanel);
            // 
            // MainSplitContainer.Panel2
            // 
            this.MainSplitContainer.Panel2.Controls.Add(this.TaskToolStrip);
            this.MainSplitContainer.Size = new System.Drawing.Size(248, 453);
            this.MainSplitContainer.SplitterDistance = 372;
            this.MainSplitContainer.TabIndex = 8;
            // 
            // GroupsCommonPanel
            // 
            this.GroupsCommonPanel.Controls.Add(this.GroupsGroupBox);
            this.GroupsCommonPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.GroupsCommonPanel.Location = new System.Drawing.Point(0, 0);
            this.GroupsCommonPanel.Name = "GroupsCommonPanel";
            this.GroupsCommonPanel.Size = new System.Drawing.Size(246, 370);
            this.GroupsCommonPanel.TabIndex = 11;
            this.GroupsCommonPanel.Visible = false;
            // 
            // GroupsGroupBox
            // 
            this.GroupsGroupBox.Controls.Add(this.FinalGroupTextBox);
            this.GroupsGroupBox.Controls.Add(this.StartGroupTextBox);
            this.GroupsGroupBox.Controls.Add(this.StartGroupLabel);
            this.GroupsGroupBox.Controls.Add(this.FinalGroupLabel);
            this.GroupsGroupBox.Location = new System.Drawing.Point(3, 3);
            this.GroupsGroupBox.Name = "GroupsGroupBox";
            this.GroupsGroupBox.Size = new System.Drawing.Size(240, 71);
            this.GroupsGroupBox.TabIndex = 23;
            this.GroupsGroupBox.TabStop = false;
            this.GroupsGroupBox.Text = "Группы";
            // 
            // FinalGroupTextBox
            // 
            this.FinalGroupTextBox.Enabled = false;
            this.FinalGroupTextBox.Location = new System.Drawing.Point(114, 45);
            this.FinalGroupTextBox.Name = "FinalGroupTextBox";
            this.FinalGroupTextBox.Size = new System.Drawing.Size(120, 20);
            this.FinalGroupTextBox.TabIndex = 13;
            // 
            // StartGroupTextBox
            // 
            this.StartGroupTextBox.Enabled = false;
            this.StartGroupTextBox.Location = new System.Drawing.Point(114, 19);
            this.StartGroupTextBox.Name = "StartGroupTextBox";
            this.StartGroupTextBox.Size = new System.Drawing.Size(120, 20);
            this.StartGroupTextBox.TabIndex = 12;
            // 
            // StartGroupLabel
            // 
            this.StartGroupLabel.AutoSize = true;
            this.StartGroupLabel.Location = new System.Drawing.Point(6, 22);
            this.StartGroupLabel.Name = "StartGroupLabel";
            this.StartGroupLabel.Size = new System.Drawing.Size(102, 13);
            this.StartGroupLabel.TabIndex = 9;
            this.StartGroupLabel.Text = "Начальная группа:";
            // 
            // FinalGroupLabel
            // 
            this.FinalGroupLabel.AutoSize = true;
            this.FinalGroupLabel.Location = new System.Drawing.Point(6, 48);
            this.FinalGroupLabel.Name = "FinalGroupLabel";
            this.FinalGroupLabel.Size = new System.Drawing.Size(95, 13);
            this.FinalGroupLabel.TabIndex = 11;
            this.FinalGroupLabel.Text = "Конечная группа:";
            // 
            // ZonesCommonPanel
            // 
            this.ZonesCommonPanel.Controls.Add(this.ZonesGroupBox);
            this.ZonesCommonPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ZonesCommonPanel.Location = new System.Drawing.Point(0, 0);
            this.ZonesCommonPanel.Name = "ZonesCommonPanel";
            this.ZonesCommonPanel.Size = new System.Drawing.Size(246, 370);
            this.ZonesCommonPanel.TabIndex = 10;
            this.ZonesCommonPanel.Visible = false;
            // 
            // ZonesGroupBox
            // 
            this.ZonesGroupBox.Controls.Add(this.FinalZoneTextBox);
            this.ZonesGroupBox.Controls.Add(this.StartZoneTextBox);
            this.ZonesGroupBox.Controls.Add(this.StartZoneLabel);
            this.ZonesGroupBox.Controls.Add(this.FinalZoneLabel);
            this.ZonesGroupBox.Location = new System.Drawing.Point(3, 3);
            this.ZonesGroupBox.Name = "ZonesGroupBox";
            this.ZonesGroupBox.Size = new System.Drawing.Size(240, 71);
            this.ZonesGroupBox.TabIndex = 23;
            this.ZonesGroupBox.TabStop = false;
            this.ZonesGroupBox.Text = "Зоны";
            // 
            // FinalZoneTextBox
            // 
            this.FinalZoneTextBox.Enabled = false;
            this.FinalZoneTextBox.Location = new System.Drawing.Point(104, 45);
            this.FinalZoneTextBox.Name = "FinalZoneTextBox";
            this.FinalZoneTextBox.Size = new System.Drawing.Size(130, 20);
            this.FinalZoneTextBox.TabIndex = 13;
            // 
            // StartZoneTextBox
            // 
            this.StartZoneTextBox.Enabled = false;
            this.StartZoneTextBox.Location = new System.Drawing.Point(104, 19);
            this.StartZoneTextBox.Name = "StartZoneTextBox";
            this.StartZoneTextBox.Size = new System.Drawing.Size(130, 20);
            this.StartZoneTextBox.TabIndex = 12;
            // 
            // StartZoneLabel
            // 
            this.StartZoneLabel.AutoSize = true;
            this.StartZoneLabel.Location = new System.Drawing.Point(6, 22);
            this.StartZoneLabel.Name = "StartZoneLabel";
            this.StartZoneLabel.Size = new System.Drawing.Size(92, 13);
            this.StartZoneLabel.TabIndex = 9;
            this.StartZoneLabel.Text = "Начальная зона:";
            // 
            // FinalZoneLabel
            // 
            this.FinalZoneLabel.AutoSize = true;
            this.FinalZoneLabel.Location = new System.Drawing.Point(6, 48);
            this.FinalZoneLabel.Name = "FinalZoneLabel";
            this.FinalZoneLabel.Size = new System.Drawing.Size(85, 13);
            this.FinalZoneLabel.TabIndex = 11;
            this.FinalZoneLabel.Text = "Конечная зона:";
            // 
            // HardwareCommonPanel
            // 
            this.HardwareCommonPanel.Controls.Add(this.KLOGroupBox);
            this.HardwareCommonPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.HardwareCommonPanel.Location = new System.Drawing.Point(0, 0);
            this.HardwareCommonPanel.Name = "HardwareCommonPanel";
            this.HardwareCommonPanel.Size = new System.Drawing.Size(246, 370);
            this.HardwareCommonPanel.TabIndex = 9;
            // 
            // KLOGroupBox
            // 
            this.KLOGroupBox.Controls.Add(this.AddressNumericUpDown);
            this.KLOGroupBox.Controls.Add(this.ModificationComboBox);
            this.KLOGroupBox.Controls.Add(this.ModificationLabel);
            this.KLOGroupBox.Controls.Add(this.AddressLabel);
            this.KLOGroupBox.Location = new System.Drawing.Point(3, 3);
            this.KLOGroupBox.Name = "KLOGroupBox";
            this.KLOGroupBox.Size = new System.Drawing.Size(240, 72);
            this.KLOGroupBox.TabIndex = 22;
            this.KLOGroupBox.TabStop = false;
            this.KLOGroupBox.Text = "КЛО";
            // 
            // AddressNumericUpDown
            // 
            this.AddressNumericUpDown.Location = new System.Drawing.Point(110, 46);
            this.AddressNumericUpDown.Maximum = new decimal(new int[] {
            45,
            0,
            0,
            0});
            this.AddressNumericUpDown.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.AddressNumericUpDown.Name = "AddressNumericUpDown";
            this.AddressNumericUpDown.Size = new System.Drawing.Size(124, 20);
            this.AddressNumericUpDown.TabIndex = 2;
            this.AddressNumericUpDown.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // ModificationComboBox
            // 
            this.ModificationComboBox.DropDownHeight = 176;
            this.ModificationComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ModificationComboBox.FormattingEnabled = true;
            this.ModificationComboBox.IntegralHeight = false;
            this.ModificationComboBox.Location = new System.Drawing.Point(110, 19);
            this.ModificationComboBox.Name = "ModificationComboBox";
            this.ModificationComboBox.Size = new System.Drawing.Size(124, 21);
            this.ModificationComboBox.TabIndex = 1;
            this.ModificationComboBox.SelectedIndexChanged += new System.EventHandler(this.ModificationComboBox_SelectedIndexChanged);
            // 
            // ModificationLabel
            // 
            this.ModificationLabel.AutoSize = true;
            this.ModificationLabel.Location = new System.Drawing.Point(6, 22);
            this.ModificationLabel.Name = "ModificationLabel";
            this.ModificationLabel.Size = new System.Drawing.Size(81, 13);
            this.ModificationLabel.TabIndex = 9;
            this.ModificationLabel.Text = "Модификация:";
            // 
            // AddressLabel
            // 
            this.AddressLabel.AutoSize = true;
            this.AddressLabel.Location = new System.Drawing.Point(6, 48);
            this.AddressLabel.Name = "AddressLabel";
            this.AddressLabel.Size = new System.Drawing.Size(41, 13);
            this.AddressLabel.TabIndex = 11;
            this.AddressLabel.Text = "Адрес:";
            // 
            // TaskToolStrip
            // 
            this.TaskToolStrip.AutoSize = false;
            this.TaskToolStrip.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.TaskToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.TaskToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.HWToolStripButton,
            this.ZonesToolStripButton,
            this.GroupsToolStripButton});
            this.TaskToolStrip.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.VerticalStackWithOverflow;
            this.TaskToolStrip.Location = new System.Drawing.Point(0, 0);
            this.TaskToolStrip.Name = "TaskToolStrip";
            this.TaskToolStrip.ShowItemToolTips = false;
            this.TaskToolStrip.Size = new System.Drawing.Size(246, 75);
            this.TaskToolStrip.TabIndex = 3;
            this.TaskToolStrip.Text = "TaskToolStrip";
            // 
            // HWToolStripButton
            // 
            this.HWToolStripButton.Checked = true;
            this.HWToolStripButton.CheckState = System.Windows.Forms.CheckState.Checked;
            this.HWToolStripButton.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.HWToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("HWToolStripButton.Image")));
            this.HWToolStripButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.HWToolStripButton.ImageTransparentColor = System.Drawing.Color.White;
            this.HWToolStripButton.Name = "HWToolStripButton";
            this.HWToolStripButton.Size = new System.Drawing.Size(244, 20);
            this.HWToolStripButton.Text = "Оборудование";
            this.HWToolStripButton.Click += new System.EventHandler(this.TaskToolStripButton_Click);
            // 
            // ZonesToolStripButton
            // 
            this.ZonesToolStripButton.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.ZonesToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("ZonesToolStripButton.Image")));
            this.ZonesToolStripButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.ZonesToolStripButton.ImageTransparentColor = System.Drawing.Color.White;
            this.ZonesToolStripButton.Name = "ZonesToolStripButton";
            this.ZonesToolStripButton.Size = new System.Drawing.Size(244, 20);
            this.ZonesToolStripButton.Text = "Зоны";
            this.ZonesToolStripButton.Click += new System.EventHandler(this.TaskToolStripButton_Click);
            // 
            // GroupsToolStripButton
            // 
            this.GroupsToolStripButton.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.GroupsToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("GroupsToolStripButton.Image")));
            this.GroupsToolStripButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.GroupsToolStripButton.ImageTransparentColor = System.Drawing.Color.White;
            this.GroupsToolStripButton.Name = "GroupsToolStripButton";
            this.GroupsToolStripButton.Size = new System.Drawing.Size(244, 20);
            this.GroupsToolStripButton.Text = "Группы";
            this.GroupsToolStripButton.Click += new System.EventHandler(this.TaskToolStripButton_Click);
            // 
            // HardwareTabControl
            // 
            this.HardwareTabControl.Controls.Add(this.SlaveDevTabPage);
            this.HardwareTabControl.Location = new System.Drawing.Point(250, 40);
            this.HardwareTabControl.Name = "HardwareTabControl";
            this.HardwareTabControl.SelectedIndex = 0;
            this.HardwareTabControl.Size = new System.Drawing.Size(590, 412);
            this.HardwareTabControl.TabIndex = 4;
            // 
            // SlaveDevTabPage
            // 
            this.SlaveDevTabPage.BackColor = System.Drawing.SystemColors.Control;
            this.SlaveDevTabPage.Location = new System.Drawing.Point(4, 22);
            this.SlaveDevTabPage.Name = "SlaveDevTabPage";
            this.SlaveDevTabPage.Padding = new System.Windows.Forms.Padding(3);
            this.SlaveDevTabPage.Size = new System.Drawing.Size(582, 386);
            this.SlaveDevTabPage.TabIndex = 0;
            this.SlaveDevTabPage.Text = "Подчиненные устройства";
            // 
            // CancelBtn
            // 
            this.CancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CancelBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.CancelBtn.Location = new System.Drawing.Point(757, 457);
            this.CancelBtn.Name = "CancelBtn";
            this.CancelBtn.Size = new System.Drawing.Size(75, 23);
            this.CancelBtn.TabIndex = 6;
            this.CancelBtn.Text = "Отмена";
            this.CancelBtn.UseVisualStyleBackColor = true;
            // 
            // OKBtn
            // 
            this.OKBtn.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.OKBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.OKBtn.Location = new System.Drawing.Point(676, 457);
            this.OKBtn.Name = "OKBtn";
            this.OKBtn.Size = new System.Drawing.Size(75, 23);
            this.OKBtn.TabIndex = 5;
            this.OKBtn.Text = "ОК";
            this.OKBtn.UseVisualStyleBackColor = true;
            // 
            // ZonesPanel
            // 
            this.ZonesPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.ZonesPanel.Controls.Add(this.ZonesLabel);
            this.ZonesPanel.Controls.Add(this.LoopsTreeView);
            this.ZonesPanel.Controls.Add(this.AddZoneButton);
            this.ZonesPanel.Controls.Add(this.EditZoneButton);
            this.ZonesPanel.Controls.Add(this.RemoveZoneButton);
            this.ZonesPanel.Controls.Add(this.AddLoopButton);
            this.ZonesPanel.Controls.Add(this.RemoveLoopButton);
            this.ZonesPanel.Controls.Add(this.ZonesTreeView);
            this.ZonesPanel.Location = new System.Drawing.Point(253, 40);
            this.ZonesPanel.Name = "ZonesPanel";
            this.ZonesPanel.Size = new System.Drawing.Size(590, 411);
            this.ZonesPanel.TabIndex = 9;
            this.ZonesPanel.Visible = false;
            // 
            // ZonesLabel
            // 
            this.ZonesLabel.AutoSize = true;
            this.ZonesLabel.Location = new System.Drawing.Point(260, 309);
            this.ZonesLabel.Name = "ZonesLabel";
            this.ZonesLabel.Size = new System.Drawing.Size(37, 13);
            this.ZonesLabel.TabIndex = 16;
            this.ZonesLabel.Text = "Зоны:";
            // 
            // LoopsTreeView
            // 
            this.LoopsTreeView.AllowDrop = true;
            this.LoopsTreeView.Dock = System.Windows.Forms.DockStyle.Right;
            this.LoopsTreeView.FullRowSelect = true;
            this.LoopsTreeView.HideSelection = false;
            this.LoopsTreeView.HotTracking = true;
            this.LoopsTreeView.Location = new System.Drawing.Point(337, 0);
            this.LoopsTreeView.Name = "LoopsTreeView";
            this.LoopsTreeView.Size = new System.Drawing.Size(251, 409);
            this.LoopsTreeView.TabIndex = 15;
            this.LoopsTreeView.QueryContinueDrag += new System.Windows.Forms.QueryContinueDragEventHandler(this.TreeView_QueryContinueDrag);
            this.LoopsTreeView.MouseUp += new System.Windows.Forms.MouseEventHandler(this.LoopsTreeView_MouseUp);
            this.LoopsTreeView.DragDrop += new System.Windows.Forms.DragEventHandler(this.LoopsTreeView_DragDrop);
            this.LoopsTreeView.MouseMove += new System.Windows.Forms.MouseEventHandler(this.LoopsTreeView_MouseMove);
            this.LoopsTreeView.MouseDown += new System.Windows.Forms.MouseEventHandler(this.LoopsTreeView_MouseDown);
            this.LoopsTreeView.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.LoopsTreeView_NodeMouseClick);
            this.LoopsTreeView.BeforeSelect += new System.Windows.Forms.TreeViewCancelEventHandler(this.LoopsTreeView_BeforeSelect);
            this.LoopsTreeView.DragOver += new System.Windows.Forms.DragEventHandler(this.LoopsTreeView_DragOver);
            // 
            // AddZoneButton
            // 
            this.AddZoneButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.AddZoneButton.Location = new System.Drawing.Point(260, 325);
            this.AddZoneButton.Name = "AddZoneButton";
            this.AddZoneButton.Size = new System.Drawing.Size(68, 23);
            this.AddZoneButton.TabIndex = 12;
            this.AddZoneButton.Text = "Добавить";
            this.AddZoneButton.UseVisualStyleBackColor = true;
            this.AddZoneButton.Click += new System.EventHandler(this.AddZoneButton_Click);
            // 
            // EditZoneButton
            // 
            this.EditZoneButton.Enabled = false;
            this.EditZoneButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.EditZoneButton.Location = new System.Drawing.Point(260, 354);
            this.EditZoneButton.Name = "EditZoneButton";
            this.EditZoneButton.Size = new System.Drawing.Size(68, 23);
            this.EditZoneButton.TabIndex = 13;
            this.EditZoneButton.Text = "Изменить";
            this.EditZoneButton.UseVisualStyleBackColor = true;
            this.EditZoneButton.Click += new System.EventHandler(this.EditZoneButton_Click);
            // 
            // RemoveZoneButton
            // 
            this.RemoveZoneButton.Enabled = false;
            this.RemoveZoneButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.RemoveZoneButton.Location = new System.Drawing.Point(260, 383);
            this.RemoveZoneButton.Name = "RemoveZoneButton";
            this.RemoveZoneButton.Size = new System.Drawing.Size(68, 23);
            this.RemoveZoneButton.TabIndex = 14;
            this.RemoveZoneButton.Text = "Удалить";
            this.RemoveZoneButton.UseVisualStyleBackColor = true;
            this.RemoveZoneButton.Click += new System.EventHandler(this.RemoveZoneButton_Click);
            // 
            // AddLoopButton
            // 
            this.AddLoopButton.Enabled = false;
            this.AddLoopButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.AddLoopButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.AddLoopButton.Location = new System.Drawing.Point(260, 31);
            this.AddLoopButton.Name = "AddLoopButton";
            this.AddLoopButton.Size = new System.Drawing.Size(68, 23);
            this.AddLoopButton.TabIndex = 11;
            this.AddLoopButton.Text = "<--";
            this.AddLoopButton.UseVisualStyleBackColor = true;
            this.AddLoopButton.Click += new System.EventHandler(this.AddLoopButton_Click);
            // 
            // RemoveLoopButton
            // 
            this.RemoveLoopButton.Enabled = false;
            this.RemoveLoopButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.RemoveLoopButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.RemoveLoopButton.Location = new System.Drawing.Point(260, 2);
            this.RemoveLoopButton.Name = "RemoveLoopButton";
            this.RemoveLoopButton.Size = new System.Drawing.Size(68, 23);
            this.RemoveLoopButton.TabIndex = 10;
            this.RemoveLoopButton.Text = "-->";
            this.RemoveLoopButton.UseVisualStyleBackColor = true;
            this.RemoveLoopButton.Click += new System.EventHandler(this.RemoveLoopButton_Click);
            // 
            // ZonesTreeView
            // 
            this.ZonesTreeView.AllowDrop = true;
            this.ZonesTreeView.Dock = System.Windows.Forms.DockStyle.Left;
            this.ZonesTreeView.FullRowSelect = true;
            this.ZonesTreeView.HideSelection = false;
            this.ZonesTreeView.HotTracking = true;
            this.ZonesTreeView.Location = new System.Drawing.Point(0, 0);
            this.ZonesTreeView.Name = "ZonesTreeView";
            this.ZonesTreeView.Size = new System.Drawing.Size(251, 409);
            this.ZonesTreeView.TabIndex = 9;
            this.ZonesTreeView.QueryContinueDrag += new System.Windows.Forms.QueryContinueDragEventHandler(this.TreeView_QueryContinueDrag);
            this.ZonesTreeView.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ZonesTreeView_MouseUp);
            this.ZonesTreeView.DragDrop += new System.Windows.Forms.DragEventHandler(this.ZonesTreeView_DragDrop);
            this.ZonesTreeView.MouseMove += new System.Windows.Forms.MouseEventHandler(this.ZonesTreeView_MouseMove);
            this.ZonesTreeView.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ZonesTreeView_MouseDown);
            this.ZonesTreeView.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.ZonesTreeView_NodeMouseClick);
            this.ZonesTreeView.BeforeSelect += new System.Windows.Forms.TreeViewCancelEventHandler(this.ZonesTreeView_BeforeSelect);
            this.ZonesTreeView.DragOver += new System.Windows.Forms.DragEventHandler(this.ZonesTreeView_DragOver);
            // 
            // GroupsPanel
            // 
            this.GroupsPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.GroupsPanel.Controls.Add(this.GroupsLabel);
            this.GroupsPanel.Controls.Add(this.ZoneGroupsTreeView);
            this.GroupsPanel.Controls.Add(this.AddGroupButton);
            this.GroupsPanel.Controls.Add(this.EditGroupButton);
            this.GroupsPanel.Controls.Add(this.RemoveGroupButton);
            this.GroupsPanel.Controls.Add(this.RemoveZoneFromGroupButton);
            this.GroupsPanel.Controls.Add(this.AddZoneToGroupButton);
            this.GroupsPanel.Controls.Add(this.GroupsTreeView);
            this.GroupsPanel.Location = new System.Drawing.Point(253, 39);
            this.GroupsPanel.Name = "GroupsPanel";
            this.GroupsPanel.Size = new System.Drawing.Size(590, 412);
            this.GroupsPanel.TabIndex = 10;
            this.GroupsPanel.Visible = false;
            // 
            // GroupsLabel
            // 
            this.GroupsLabel.AutoSize = true;
            this.GroupsLabel.Location = new System.Drawing.Point(260, 310);
            this.GroupsLabel.Name = "GroupsLabel";
            this.GroupsLabel.Size = new System.Drawing.Size(47, 13);
            this.GroupsLabel.TabIndex = 16;
            this.GroupsLabel.Text = "Группы:";
            // 
            // ZoneGroupsTreeView
            // 
            this.ZoneGroupsTreeView.AllowDrop = true;
            this.ZoneGroupsTreeView.Dock = System.Windows.Forms.DockStyle.Right;
            this.ZoneGroupsTreeView.FullRowSelect = true;
            this.ZoneGroupsTreeView.HideSelection = false;
            this.ZoneGroupsTreeView.HotTracking = true;
            this.ZoneGroupsTreeView.Location = new System.Drawing.Point(337, 0);
            this.ZoneGroupsTreeView.Name = "ZoneGroupsTreeView";
            this.ZoneGroupsTreeView.Size = new System.Drawing.Size(251, 410);
            this.ZoneGroupsTreeView.TabIndex = 15;
            this.ZoneGroupsTreeView.QueryContinueDrag += new System.Windows.Forms.QueryContinueDragEventHandler(this.TreeView_QueryContinueDrag);
            this.ZoneGroupsTreeView.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ZoneGroupsTreeView_MouseUp);
            this.ZoneGroupsTreeView.DragDrop += new System.Windows.Forms.DragEventHandler(this.ZoneGroupsTreeView_DragDrop);
            this.ZoneGroupsTreeView.MouseMove += new System.Windows.Forms.MouseEventHandler(this.ZoneGroupsTreeView_MouseMove);
            this.ZoneGroupsTreeView.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ZoneGroupsTreeView_MouseDown);
            this.ZoneGroupsTreeView.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.ZoneGroupsTreeView_NodeMouseClick);
            this.ZoneGroupsTreeView.BeforeSelect += new System.Windows.Forms.TreeViewCancelEventHandler(this.ZoneGroupsTreeView_BeforeSelect);
            this.ZoneGroupsTreeView.DragOver += new System.Windows.Forms.DragEventHandler(this.ZoneGroupsTreeView_DragOver);
            // 
            // AddGroupButton
            // 
            this.AddGroupButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.AddGroupButton.Location = new System.Drawing.Point(260, 326);
            this.AddGroupButton.Name = "AddGroupButton";
            this.AddGroupButton.Size = new System.Drawing.Size(68, 23);
            this.AddGroupButton.TabIndex = 12;
            this.AddGroupButton.Text = "Добавить";
            this.AddGroupButton.UseVisualStyleBackColor = true;
            this.AddGroupButton.Click += new System.EventHandler(this.AddGroupButton_Click);
            // 
            // EditGroupButton
            // 
            this.EditGroupButton.Enabled = false;
            this.EditGroupButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.EditGroupButton.Location = new System.Drawing.Point(260, 355);
            this.EditGroupButton.Name = "EditGroupButton";
            this.EditGroupButton.Size = new System.Drawing.Size(68, 23);
            this.EditGroupButton.TabIndex = 13;
            this.EditGroupButton.Text = "Изменить";
            this.EditGroupButton.UseVisualStyleBackColor = true;
            this.EditGroupButton.Click += new System.EventHandler(this.EditGroupButton_Click);
            // 
            // RemoveGroupButton
            // 
            this.RemoveGroupButton.Enabled = false;
            this.RemoveGroupButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.RemoveGroupButton.Location = new System.Drawing.Point(260, 384);
            this.RemoveGroupButton.Name = "RemoveGroupButton";
            this.RemoveGroupButton.Size = new System.Drawing.Size(68, 23);
            this.RemoveGroupButton.TabIndex = 14;
            this.RemoveGroupButton.Text = "Удалить";
            this.RemoveGroupButton.UseVisualStyleBackColor = true;
            this.RemoveGroupButton.Click += new System.EventHandler(this.RemoveGroupButton_Click);
            // 
            // RemoveZoneFromGroupButton
            // 
            this.RemoveZoneFromGroupButton.Enabled = false;
            this.RemoveZoneFromGroupButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.RemoveZoneFromGroupButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.RemoveZoneFromGroupButton.Location = new System.Drawing.Point(260, 3);
            this.RemoveZoneFromGroupButton.Name = "RemoveZoneFromGroupButton";
            this.RemoveZoneFromGroupButton.Size = new System.Drawing.Size(68, 23);
            this.RemoveZoneFromGroupButton.TabIndex = 11;
            this.RemoveZoneFromGroupButton.Text = "-->";
            this.RemoveZoneFromGroupButton.UseVisualStyleBackColor = true;
            this.RemoveZoneFromGroupButton.Click += new System.EventHandler(this.RemoveZoneFromGroupButton_Click);
            // 
            // AddZoneToGroupButton
            // 
            this.AddZoneToGroupButton.Enabled = false;
            this.AddZoneToGroupButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.AddZoneToGroupButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.AddZoneToGroupButton.Location = new System.Drawing.Point(260, 32);
            this.AddZoneToGroupButton.Name = "AddZoneToGroupButton";
            this.AddZoneToGroupButton.Size = new System.Drawing.Size(68, 23);
            this.AddZoneToGroupButton.TabIndex = 10;
            this.AddZoneToGroupButton.Text = "<--";
            this.AddZoneToGroupButton.UseVisualStyleBackColor = true;
            this.AddZoneToGroupButton.Click += new System.EventHandler(this.AddZoneToGroupButton_Click);
            // 
            // GroupsTreeView
            // 
            this.GroupsTreeView.AllowDrop = true;
            this.GroupsTreeView.Dock = System.Windows.Forms.DockStyle.Left;
            this.GroupsTreeView.FullRowSelect = true;
            this.GroupsTreeView.HideSelection = false;
            this.GroupsTreeView.HotTracking = true;
            this.GroupsTreeView.Location = new System.Drawing.Point(0, 0);
            this.GroupsTreeView.Name = "GroupsTreeView";
            this.GroupsTreeView.Size = new System.Drawing.Size(251, 410);
            this.GroupsTreeView.TabIndex = 9;
            this.GroupsTreeView.QueryContinueDrag += new System.Windows.Forms.QueryContinueDragEventHandler(this.TreeView_QueryContinueDrag);
            this.GroupsTreeView.MouseUp += new System.Windows.Forms.MouseEventHandler(this.GroupsTreeView_MouseUp);
            this.GroupsTreeView.DragDrop += new System.Windows.Forms.DragEventHandler(this.GroupsTreeView_DragDrop);
            this.GroupsTreeView.MouseMove += new System.Windows.Forms.MouseEventHandler(this.GroupsTreeView_MouseMove);
            this.GroupsTreeView.MouseDown += new System.Windows.Forms.MouseEventHandler(this.GroupsTreeView_MouseDown);
            this.GroupsTreeView.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.GroupsTreeView_NodeMouseClick);
            this.GroupsTreeView.BeforeSelect += new System.Windows.Forms.TreeViewCancelEventHandler(this.GroupsTreeView_BeforeSelect);
            this.GroupsTreeView.DragOver += new System.Windows.Forms.DragEventHandler(this.GroupsTreeView_DragOver);
            // 
            // ZeusKloForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(844, 492);
            this.Controls.Add(this.HardwareTabControl);
            this.Controls.Add(this.ZonesPanel);
            this.Controls.Add(this.GroupsPanel);
            this.Controls.Add(this.OKBtn);
            this.Controls.Add(this.CancelBtn);
            this.Controls.Add(this.MainSplitContainer);
            this.Controls.Add(this.DeviceToolStrip);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MinimumSize = new System.Drawing.Size(852, 526);
            this.Name = "ZeusKLOForm";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Контроллер линии охранный СОТС \"Зевс\": *";
            this.ResizeBegin += new System.EventHandler(this.ZeusKLOForm_ResizeBegin);
            this.Shown += new System.EventHandler(this.ZeusKLOForm_Shown);
            this.Activated += new System.EventHandler(this.ZeusKLOForm_Activated);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.ZeusKLOForm_KeyUp);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ZeusKLOForm_FormClosing);
            this.Resize += new System.EventHandler(this.ZeusKLOForm_Resize);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ZeusKLOForm_KeyDown);
            this.ResizeEnd += new System.EventHandler(this.ZeusKLOForm_ResizeEnd);
            this.DeviceToolStrip.ResumeLayout(false);
            this.DeviceToolStrip.PerformLayout();
            this.MainSplitContainer.Panel1.ResumeLayout(false);
            this.MainSplitContainer.Panel2.ResumeLayout(false);
            this.MainSplitContainer.ResumeLayout(false);
            this.GroupsCommonPanel.ResumeLayout(false);
            this.GroupsGroupBox.ResumeLayout(false);
            this.GroupsGroupBox.PerformLayout();
            this.ZonesCommonPanel.ResumeLayout(false);
            this.ZonesGroupBox.ResumeLayout(false);
            this.ZonesGroupBox.PerformLayout();
            this.HardwareCommonPanel.ResumeLayout(false);
            this.KLOGroupBox.ResumeLayout(false);
            this.KLOGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.AddressNumericUpDown)).EndInit();
            this.TaskToolStrip.ResumeLayout(false);
            this.TaskToolStrip.PerformLayout();
            this.HardwareTabControl.ResumeLayout(false);
            this.SlaveDevTabPage.ResumeLayout(false);
            this.ZonesPanel.ResumeLayout(false);
            this.ZonesPanel.PerformLayout();
            this.GroupsPanel.ResumeLayout(false);
            this.GroupsPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.ToolStrip DeviceToolStrip;
        private System.Windows.Forms.ToolStripButton AOBToolStripButton;
        private System.Windows.Forms.ToolStripButton ARBToolStripButton;
        private System.Windows.Forms.ToolStripButton ALPUToolStripButton;
        private System.Windows.Forms.SplitContainer MainSplitContainer;
        private System.Windows.Forms.Panel HardwareCommonPanel;
        private System.Windows.Forms.GroupBox KLOGroupBox;
        private System.Windows.Forms.NumericUpDown AddressNumericUpDown;
        private System.Windows.Forms.ComboBox ModificationComboBox;
        private System.Windows.Forms.Label ModificationLabel;
        private System.Windows.Forms.Label AddressLabel;
        private System.Windows.Forms.ToolStrip TaskToolStrip;
        private System.Windows.Forms.ToolStripButton HWToolStripButton;
        private System.Windows.Forms.ToolStripButton ZonesToolStripButton;
        private System.Windows.Forms.ToolStripButton GroupsToolStripButton;
        private System.Windows.Forms.TabControl HardwareTabControl;
        private System.Windows.Forms.TabPage SlaveDevTabPage;
        private DevicePanel VerticalNetTableLayoutPanel;
        private System.Windows.Forms.Button CancelBtn;
        private System.Windows.Forms.Button OKBtn;
        private System.Windows.Forms.Panel ZonesCommonPanel;
        private System.Windows.Forms.GroupBox ZonesGroupBox;
        private System.Windows.Forms.Label StartZoneLabel;
        private System.Windows.Forms.Label FinalZoneLabel;
        private System.Windows.Forms.Panel ZonesPanel;
        private System.Windows.Forms.Button RemoveZoneButton;
        private System.Windows.Forms.Button AddLoopButton;
        private System.Windows.Forms.Button RemoveLoopButton;
        private System.Windows.Forms.TreeView ZonesTreeView;
        private System.Windows.Forms.Button AddZoneButton;
        private System.Windows.Forms.Button EditZoneButton;
        private System.Windows.Forms.TreeView LoopsTreeView;
        private OLCControls.EditTextKodeByte FinalZoneTextBox;
        private OLCControls.EditTextKodeByte StartZoneTextBox;
        private System.Windows.Forms.Label ZonesLabel;
        private System.Windows.Forms.Panel GroupsCommonPanel;
        private System.Windows.Forms.GroupBox GroupsGroupBox;
        private OLCControls.EditTextKodeByte FinalGroupTextBox;
        private OLCControls.EditTextKodeByte StartGroupTextBox;
        private System.Windows.Forms.Label StartGroupLabel;
        private System.Windows.Forms.Label FinalGroupLabel;
        private System.Windows.Forms.Panel GroupsPanel;
        private System.Windows.Forms.Label GroupsLabel;
        private System.Windows.Forms.TreeView ZoneGroupsTreeView;
        private System.Windows.Forms.Button AddGroupButton;
        private System.Windows.Forms.Button EditGroupButton;
        private System.Windows.Forms.Button RemoveGroupButton;
        private System.Windows.Forms.Button RemoveZoneFromGroupButton;
        private System.Windows.Forms.Button AddZoneToGroupButton;
        private System.Windows.Forms.TreeView GroupsTreeView;
    }
}
