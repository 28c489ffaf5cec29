namespace PelreVik
{
    partial class ModBusDeviceSForm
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
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ModBusDeviceSForm));
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.PortToolStripLabel = new System.Windows.Forms.ToolStripLabel();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.AddressToolStripLabel = new System.Windows.Forms.ToolStripLabel();
            this.CommonPanel = new System.Windows.Forms.Panel();
            this.TablesPanel = new System.Windows.Forms.Panel();
            this.AdapterPanel = new System.Windows.Forms.Panel();
            this.PropTabControl = new System.Windows.Forms.TabControl();
            this.StateTableTabPage = new System.Windows.Forms.TabPage();
            this.panel6 = new System.Windows.Forms.Panel();
            this.StateEventsDataGridView = new System.Windows.Forms.DataGridView();
            this.N = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Offset = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Reg = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Off = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.AddressChange = new System.Windows.Forms.DataGridViewButtonColumn();
            this.tDeviceColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DevDeviceColumn = new System.Windows.Forms.DataGridViewButtonColumn();
            this.ZoneEventDeviceColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.StateEventsColumn = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.StateEventParamColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.EditStateEventsContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.AddStateEventStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.DeleteStateEventStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.ClearEventStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.panel3 = new System.Windows.Forms.Panel();
            this.StateTableGroupBox = new System.Windows.Forms.GroupBox();
            this.panel8 = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.StateAddressTextBox = new OLCControls.EditTextKodeByte();
            this.label3 = new System.Windows.Forms.Label();
            this.AddAllEventAdr = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.StateNumRegTextBox = new OLCControls.EditTextKodeByte();
            this.panel4 = new System.Windows.Forms.Panel();
            this.panel5 = new System.Windows.Forms.Panel();
            this.panel7 = new System.Windows.Forms.Panel();
            this.OkButton = new System.Windows.Forms.Button();
            this.CloseButton = new System.Windows.Forms.Button();
            this.dop_text = new System.Windows.Forms.Label();
            this.SystemImageList = new System.Windows.Forms.ImageList(this.components);
            this.DeviceColumn = new System.Windows.Forms.DataGridViewButtonColumn();
            this.toolStrip1.SuspendLayout();
            this.CommonPanel.SuspendLayout();
            this.TablesPanel.SuspendLayout();
            this.AdapterPanel.SuspendLayout();
            this.PropTabControl.SuspendLayout();
            this.StateTableTabPage.SuspendLayout();
            this.panel6.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.StateEventsDataGridView)).BeginInit();
            this.EditStateEventsContextMenuStrip.SuspendLayout();
            this.panel3.SuspendLayout();
            this.StateTableGroupBox.SuspendLayout();
            this.panel8.SuspendLayout();
            this.panel5.SuspendLayout();
            this.panel7.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.PortToolStripLabel,
            this.toolStripSeparator1,
            this.AddressToolStripLabel});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(937, 25);
            this.toolStrip1.TabIndex = 7;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // PortToolStripLabel
            // 
            this.PortToolStripLabel.Name = "PortToolStripLabel";
            this.PortToolStripLabel.Size = new System.Drawing.Size(125, 22);
            this.PortToolStripLabel.Text = "Подключение: Порт2";
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // AddressToolStripLabel
            // 
            this.AddressToolStripLabel.Name = "AddressToolStripLabel";
            this.AddressToolStripLabel.Size = new System.Drawing.Size(116, 22);
            this.AddressToolStripLabel.Text = "Адрес устройства: 1";
            // 
            // CommonPanel
            // 
            this.CommonPanel.Controls.Add(this.TablesPanel);
            this.CommonPanel.Controls.Add(this.panel5);
            this.CommonPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.CommonPanel.Location = new System.Drawing.Point(0, 25);
            this.CommonPanel.Name = "CommonPanel";
            this.CommonPanel.Size = new System.Drawing.Size(937, 634);
            this.CommonPanel.TabIndex = 9;
            // 
            // TablesPanel
            // 
            this.TablesPanel.Controls.Add(this.AdapterPanel);
            this.TablesPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.TablesPanel.Location = new System.Drawing.Point(0, 0);
            this.TablesPanel.Name = "TablesPanel";
            this.TablesPanel.Size = new System.Drawing.Size(937, 601);
            this.TablesPanel.TabIndex = 11;
            // 
            // AdapterPanel
            // 
            this.AdapterPanel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.AdapterPanel.Controls.Add(this.PropTabControl);
            this.AdapterPanel.Controls.Add(this.panel3);
            this.AdapterPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.AdapterPanel.Location = new System.Drawing.Point(0, 0);
            this.AdapterPanel.Name = "AdapterPanel";
            this.AdapterPanel.Size = new System.Drawing.Size(937, 601);
            this.AdapterPanel.TabIndex = 8;
            // 
            // PropTabControl
            // 
            this.PropTabControl.Controls.Add(this.StateTableTabPage);
            this.PropTabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.PropTabControl.ItemSize = new System.Drawing.Size(111, 1);
            this.PropTabControl.Location = new System.Drawing.Point(0, 64);
            this.PropTabControl.Name = "PropTabControl";
            this.PropTabControl.SelectedIndex = 0;
            this.PropTabControl.Size = new System.Drawing.Size(933, 533);
            this.PropTabControl.TabIndex = 12;
            this.PropTabControl.SelectedIndexChanged += new System.EventHandler(this.PropTabControl_SelectedIndexChanged);
            // 
            // StateTableTabPage
            // 
            this.StateTableTabPage.BackColor = System.Drawing.SystemColors.Control;
            this.StateTableTabPage.Controls.Add(this.panel6);
            this.StateTableTabPage.Location = new System.Drawing.Point(4, 5);
            this.StateTableTabPage.Name = "StateTableTabPage";
            this.StateTableTabPage.Padding = new System.Windows.Forms.Padding(3);
            this.StateTableTabPage.Size = new System.Drawing.Size(925, 524);
            this.StateTableTabPage.TabIndex = 1;
            this.StateTableTabPage.Text = "Т";
            // 
            // panel6
            // 
            this.panel6.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel6.Controls.Add(this.StateEventsDataGridView);
            this.panel6.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel6.Location = new System.Drawing.Point(3, 3);
            this.panel6.Name = "panel6";
            this.panel6.Size = new System.Drawing.Size(919, 518);
            this.panel6.TabIndex = 1;
            // 
            // StateEventsDataGridView
            // 
            this.StateEventsDataGridView.AllowUserToAddRows = false;
            this.StateEventsDataGridView.AllowUserToDeleteRows = false;
            this.StateEventsDataGridView.AllowUserToResizeRows = false;
            dataGridViewCellStyle1.ForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.Color.Black;
            this.StateEventsDataGridView.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.StateEventsDataGridView.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.Raised;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.StateEventsDataGridView.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this.StateEventsDataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.StateEventsDataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.N,
            this.Offset,
            this.Reg,
            this.Off,
            this.AddressChange,
            this.tDeviceColumn,
            this.DevDeviceColumn,
            this.ZoneEventDeviceColumn,
            this.StateEventsColumn,
            this.StateEventParamColumn});
            this.StateEventsDataGridView.ContextMenuStrip = this.EditStateEventsContextMenuStrip;
            this.StateEventsDataGridView.Cursor = System.Windows.Forms.Cursors.Default;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.StateEventsDataGridView.DefaultCellStyle = dataGridViewCellStyle3;
            this.StateEventsDataGridView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.StateEventsDataGridView.EnableHeadersVisualStyles = false;
            this.StateEventsDataGridView.GridColor = System.Drawing.SystemColors.MenuText;
            this.StateEventsDataGridView.Location = new System.Drawing.Point(0, 0);
            this.StateEventsDataGridView.Name = "StateEventsDataGridView";
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle4.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            dataGridViewCellStyle4.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle4.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle4.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle4.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.StateEventsDataGridView.RowHeadersDefaultCellStyle = dataGridViewCellStyle4;
            this.StateEventsDataGridView.RowHeadersVisible = false;
            dataGridViewCellStyle5.ForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle5.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            dataGridViewCellStyle5.SelectionForeColor = System.Drawing.Color.Black;
            this.StateEventsDataGridView.RowsDefaultCellStyle = dataGridViewCellStyle5;
            this.StateEventsDataGridView.RowTemplate.Height = 20;
            this.StateEventsDataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.StateEventsDataGridView.Size = new System.Drawing.Size(915, 514);
            this.StateEventsDataGridView.TabIndex = 2;
            this.StateEventsDataGridView.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.StateEventsDataGridView_CellClick);
            this.StateEventsDataGridView.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.StateEventsDataGridView_CellValueChanged);
            this.StateEventsDataGridView.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.StateEventsDataGridView_CellEndEdit);
            this.StateEventsDataGridView.CellEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.StateEventsDataGridView_CellEnter);
            this.StateEventsDataGridView.CellLeave += new System.Windows.Forms.DataGridViewCellEventHandler(this.StateEventsDataGridView_CellLeave);
            this.StateEventsDataGridView.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.StateEventsDataGridView_CellValueChanged);
            this.StateEventsDataGridView.SortCompare += new System.Windows.Forms.DataGridViewSortCompareEventHandler(this.StateEventsDataGridView_SortCompare);
            // 
            // N
            // 
            this.N.HeaderText = "Номер";
            this.N.Name = "N";
            this.N.ReadOnly = true;
            this.N.Width = 50;
            // 
            // Offset
            // 
            this.Offset.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.Offset.FillWeight = 120.603F;
            this.Offset.HeaderText = "Смещение ";
            this.Offset.Name = "Offset";
            this.Offset.Width = 65;
            // 
            // Reg
            // 
            this.Reg.HeaderText = "Рег";
            this.Reg.MaxInputLength = 2;
            this.Reg.Name = "Reg";
            this.Reg.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.Reg.Width = 35;
            // 
            // Off
            // 
            this.Off.HeaderText = "Бит";
            this.Off.MaxInputLength = 2;
            this.Off.Name = "Off";
            this.Off.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.Off.Width = 35;
            // 
            // AddressChange
            // 
            this.AddressChange.HeaderText = "...";
            this.AddressChange.Name = "AddressChange";
            this.AddressChange.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.AddressChange.Width = 20;
            // 
            // tDeviceColumn
            // 
            this.tDeviceColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.tDeviceColumn.FillWeight = 120.603F;
            this.tDeviceColumn.HeaderText = "Устройство ";
            this.tDeviceColumn.Name = "tDeviceColumn";
            this.tDeviceColumn.ReadOnly = true;
            this.tDeviceColumn.Width = 200;
            // 
            // DevDeviceColumn
            // 
            this.DevDeviceColumn.HeaderText = "";
            this.DevDeviceColumn.Name = "DevDeviceColumn";
            this.DevDeviceColumn.Text = "...";
            this.DevDeviceColumn.Width = 20;
            // 
            // ZoneEventDeviceColumn
            // 
            dataGridViewCellStyle6.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.ZoneEventDeviceColumn.DefaultCellStyle = dataGridViewCellStyle6;
            this.ZoneEventDeviceColumn.HeaderText = "Зона";
            this.ZoneEventDeviceColumn.Name = "ZoneEventDeviceColumn";
            this.ZoneEventDeviceColumn.ReadOnly = true;
            this.ZoneEventDeviceColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.ZoneEventDeviceColumn.Width = 60;
            // 
            // StateEventsColumn
            // 
            this.StateEventsColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.StateEventsColumn.FillWeight = 135.3787F;
            this.StateEventsColumn.HeaderText = "Событие";
            this.StateEventsColumn.Name = "StateEventsColumn";
            this.StateEventsColumn.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.StateEventsColumn.Sorted = true;
            this.StateEventsColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            // 
            // StateEventParamColumn
            // 
            this.StateEventParamColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.StateEventParamColumn.FillWeight = 120.603F;
            this.StateEventParamColumn.HeaderText = "Примечание";
            this.StateEventParamColumn.Name = "StateEventParamColumn";
            this.StateEventParamColumn.ReadOnly = true;
            this.StateEventParamColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // EditStateEventsContextMenuStrip
            // 
            this.EditStateEventsContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.AddStateEventStripMenuItem,
            this.DeleteStateEventStripMenuItem,
            this.toolStripSeparator5,
            this.ClearEventStripMenuItem});
            this.EditStateEventsContextMenuStrip.Name = "EditItemsContextMenuStrip";
            this.EditStateEventsContextMenuStrip.Size = new System.Drawing.Size(177, 76);
            this.EditStateEventsContextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.EditStateEventsContextMenuStrip_Opening);
            // 
            // AddStateEventStripMenuItem
            // 
            this.AddStateEventStripMenuItem.Name = "AddStateEventStripMenuItem";
            this.AddStateEventStripMenuItem.Size = new System.Drawing.Size(176, 22);
            this.AddStateEventStripMenuItem.Text = "Добавить событие";
            this.AddStateEventStripMenuItem.Click += new System.EventHandler(this.AddStateEventStripMenuItem_Click);
            // 
            // DeleteStateEventStripMenuItem
            // 
            this.DeleteStateEventStripMenuItem.Name = "DeleteStateEventStripMenuItem";
            this.DeleteStateEventStripMenuItem.Size = new System.Drawing.Size(176, 22);
            this.DeleteStateEventStripMenuItem.Text = "Удалить событие";
            this.DeleteStateEventStripMenuItem.Click += new System.EventHandler(this.DeleteStateEventStripMenuItem_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(173, 6);
            // 
            // ClearEventStripMenuItem
            // 
            this.ClearEventStripMenuItem.Name = "ClearEventStripMenuItem";
            this.ClearEventStripMenuItem.Size = new System.Drawing.Size(176, 22);
            this.ClearEventStripMenuItem.Text = "Очистить событие";
            this.ClearEventStripMenuItem.Click += new System.EventHandler(this.ClearEventStripMenuItem_Click);
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.StateTableGroupBox);
            this.panel3.Controls.Add(this.panel4);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel3.Location = new System.Drawing.Point(0, 0);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(933, 64);
            this.panel3.TabIndex = 11;
            // 
            // StateTableGroupBox
            // 
            this.StateTableGroupBox.Controls.Add(this.panel8);
            this.StateTableGroupBox.Location = new System.Drawing.Point(0, 0);
            this.StateTableGroupBox.Name = "StateTableGroupBox";
            this.StateTableGroupBox.Size = new System.Drawing.Size(809, 63);
            this.StateTableGroupBox.TabIndex = 9;
            this.StateTableGroupBox.TabStop = false;
            this.StateTableGroupBox.Text = "Таблица состояния";
            // 
            // panel8
            // 
            this.panel8.Controls.Add(this.label1);
            this.panel8.Controls.Add(this.StateAddressTextBox);
            this.panel8.Controls.Add(this.label3);
            this.panel8.Controls.Add(this.AddAllEventAdr);
            this.panel8.Controls.Add(this.label2);
            this.panel8.Controls.Add(this.StateNumRegTextBox);
            this.panel8.Location = new System.Drawing.Point(10, 16);
            this.panel8.Name = "panel8";
            this.panel8.Size = new System.Drawing.Size(803, 31);
            this.panel8.TabIndex = 0;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(3, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(41, 13);
            this.label1.TabIndex = 5;
            this.label1.Text = "Адрес:";
            // 
            // StateAddressTextBox
            // 
            this.StateAddressTextBox.Location = new System.Drawing.Point(64, 6);
            this.StateAddressTextBox.Name = "StateAddressTextBox";
            this.StateAddressTextBox.ReadOnly = true;
            this.StateAddressTextBox.Size = new System.Drawing.Size(74, 20);
            this.StateAddressTextBox.TabIndex = 4;
            this.StateAddressTextBox.TabStop = false;
            this.StateAddressTextBox.TextChanged += new System.EventHandler(this.StateAddressTextBox_TextChanged);
            this.StateAddressTextBox.Enter += new System.EventHandler(this.StateAddressTextBox_Enter);
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(405, 3);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(264, 28);
            this.label3.TabIndex = 8;
            this.label3.Text = "* округлено в большую сторону(+16, если задан хоть 1 бит регистра)";
            // 
            // AddAllEventAdr
            // 
            this.AddAllEventAdr.Location = new System.Drawing.Point(675, 3);
            this.AddAllEventAdr.Name = "AddAllEventAdr";
            this.AddAllEventAdr.Size = new System.Drawing.Size(124, 25);
            this.AddAllEventAdr.TabIndex = 8;
            this.AddAllEventAdr.Text = "Обобщенные сигналы";
            this.AddAllEventAdr.UseVisualStyleBackColor = true;
            this.AddAllEventAdr.Click += new System.EventHandler(this.AddAllEventAdr_Click);
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(175, 1);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(138, 28);
            this.label2.TabIndex = 7;
            this.label2.Text = "Количество сконфигури- рованных  регистров:";
            // 
            // StateNumRegTextBox
            // 
            this.StateNumRegTextBox.Location = new System.Drawing.Point(319, 3);
            this.StateNumRegTextBox.Name = "StateNumRegTextBox";
            this.StateNumRegTextBox.Size = new System.Drawing.Size(80, 20);
            this.StateNumRegTextBox.TabIndex = 6;
            this.StateNumRegTextBox.TextChanged += new System.EventHandler(this.StateNumRegTextBox_TextChanged);
            this.StateNumRegTextBox.Enter += new System.EventHandler(this.StateNumRegTextBox_Enter);
            // 
            // panel4
            // 
            this.panel4.Location = new System.Drawing.Point(0, 79);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(816, 18);
            this.panel4.TabIndex = 0;
            // 
            // panel5
            // 
            this.panel5.Controls.Add(this.panel7);
            this.panel5.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel5.Location = new System.Drawing.Point(0, 601);
            this.panel5.Name = "panel5";
            this.panel5.Size = new System.Drawing.Size(937, 33);
            this.panel5.TabIndex = 10;
            // 
            // panel7
            // 
            this.panel7.Controls.Add(this.OkButton);
            this.panel7.Controls.Add(this.CloseButton);
            this.panel7.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel7.Location = new System.Drawing.Point(759, 0);
            this.panel7.Name = "panel7";
            this.panel7.Size = new System.Drawing.Size(178, 33);
            this.panel7.TabIndex = 11;
            // 
            // OkButton
            // 
            this.OkButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.OkButton.Location = new System.Drawing.Point(19, 4);
            this.OkButton.Name = "OkButton";
            this.OkButton.Size = new System.Drawing.Size(75, 23);
            this.OkButton.TabIndex = 11;
            this.OkButton.Text = "ОК";
            this.OkButton.UseVisualStyleBackColor = true;
            this.OkButton.Click += new System.EventHandler(this.OkButton_Click);
            // 
            // CloseButton
            // 
            this.CloseButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CloseButton.Location = new System.Drawing.Point(100, 4);
            this.CloseButton.Name = "CloseButton";
            this.CloseButton.Size = new System.Drawing.Size(75, 23);
            this.CloseButton.TabIndex = 10;
            this.CloseButton.Text = "Отмена";
            this.CloseButton.UseVisualStyleBackColor = true;
            this.CloseButton.Click += new System.EventHandler(this.CloseButton_Click);
            // 
            // dop_text
            // 
            this.dop_text.AutoSize = true;
            this.dop_text.ForeColor = System.Drawing.Color.Black;
            this.dop_text.Location = new System.Drawing.Point(28, 17);
            this.dop_text.Name = "dop_text";
            this.dop_text.Size = new System.Drawing.Size(789, 13);
            this.dop_text.TabIndex = 2;
            this.dop_text.Text = "Определите соотношение: бит (смещение)  состояния устройства сети ModBus, по которому будет сформировано выбранное событие в выбранной зоне";
            this.dop_text.Visible = false;
            // 
            // SystemImageList
            // 
            this.SystemImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("SystemImageList.ImageStream")));
            this.SystemImageList.TransparentColor = System.Drawing.Color.Transparent;
            this.SystemImageList.Images.SetKeyName(0, "APPKP.png");
            this.SystemImageList.Images.SetKeyName(1, "ZeusCB.png");
            // 
            // DeviceColumn
            // 
            this.DeviceColumn.HeaderText = "";
            this.DeviceColumn.Name = "DeviceColumn";
            this.DeviceColumn.Text = "...";
            this.DeviceColumn.Width = 20;
            // 
            // ModBusDeviceSForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(937, 659);
            this.Controls.Add(this.CommonPanel);
            this.Controls.Add(this.dop_text);
            this.Controls.Add(this.toolStrip1);
            this.Name = "ModBusDeviceSForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Параметры таблиц устройства ModBus";
            this.Load += new System.EventHandler(this.ModBusDeviceForm_Load);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.CommonPanel.ResumeLayout(false);
            this.TablesPanel.ResumeLayout(false);
            this.AdapterPanel.ResumeLayout(false);
            this.PropTabControl.ResumeLayout(false);
            this.StateTableTabPage.ResumeLayout(false);
            this.panel6.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.StateEventsDataGridView)).EndInit();
            this.EditStateEventsContextMenuStrip.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.StateTableGroupBox.ResumeLayout(false);
            this.panel8.ResumeLayout(false);
            this.panel8.PerformLayout();
            this.panel5.ResumeLayout(false);
            this.panel7.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.Panel CommonPanel;
        private System.Windows.Forms.ImageList SystemImageList;
        private System.Windows.Forms.ContextMenuStrip EditStateEventsContextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem AddStateEventStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem DeleteStateEventStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.ToolStripMenuItem ClearEventStripMenuItem;
        private System.Windows.Forms.Panel TablesPanel;
        private System.Windows.Forms.Panel AdapterPanel;
        private System.Windows.Forms.Panel panel5;
        private System.Windows.Forms.Panel panel7;
        private System.Windows.Forms.Button CloseButton;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.GroupBox StateTableGroupBox;
        private System.Windows.Forms.Panel panel8;
        private System.Windows.Forms.Label label2;
        private OLCControls.EditTextKodeByte StateNumRegTextBox;
        private System.Windows.Forms.Label label1;
        private OLCControls.EditTextKodeByte StateAddressTextBox;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.ToolStripLabel AddressToolStripLabel;
        private System.Windows.Forms.ToolStripLabel PortToolStripLabel;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.Button OkButton;
        private System.Windows.Forms.TabControl PropTabControl;
        private System.Windows.Forms.TabPage StateTableTabPage;
        private System.Windows.Forms.Panel panel6;
        private System.Windows.Forms.DataGridView StateEventsDataGridView;
        private System.Windows.Forms.DataGridViewButtonColumn DeviceColumn;
        private System.Windows.Forms.Label dop_text;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Button AddAllEventAdr;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
        private System.Windows.Forms.DataGridViewTextBoxColumn StateEventDeviceColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn N;
        private System.Windows.Forms.DataGridViewTextBoxColumn Offset;
        private System.Windows.Forms.DataGridViewTextBoxColumn Reg;
        private System.Windows.Forms.DataGridViewTextBoxColumn Off;
        private System.Windows.Forms.DataGridViewButtonColumn AddressChange;
        private System.Windows.Forms.DataGridViewTextBoxColumn tDeviceColumn;
        private System.Windows.Forms.DataGridViewButtonColumn DevDeviceColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn ZoneEventDeviceColumn;
        private System.Windows.Forms.DataGridViewComboBoxColumn StateEventsColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn StateEventParamColumn;
    }
}
