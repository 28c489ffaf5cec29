namespace PelreVik
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using OLCControls;

    public partial class PHNetForm : PHEForm
    {
        private void InitializeComponent()
        {
            components = new Container();

            MainSplitContainer = new SplitContainer();
            TaskSplitContainer = new SplitContainer();
            CBGroupBox = new GroupBox();
            AddressLabel = new Label();
            AddressNumericUpDown = new NumericUpDown();
            ModificationLabel = new Label();
            ModificationComboBox = new ComboBox();
            label1 = new Label();
            DescriptionTextBox = new TextBox();
            ResDevCheckBox = new CheckBox();
            ResDevLabel = new Label();
            ResDevTextBox = new EditTextKodeByte();
            groupBox1 = new GroupBox();
            e_label1 = new Label();
            e_label2 = new Label();
            ipAddressControl1 = new IPAddressControlLib.IPAddressControl();
            e_label3 = new Label();
            ipMaskrdControl2 = new IPAddressControlLib.IPAddressControl();
            e_label4 = new Label();
            ipMaskrdControl3 = new IPAddressControlLib.IPAddressControl();
            e_label5 = new Label();
            numericUpDown1 = new NumericUpDown();
            e_label6 = new Label();
            numericUpDown2 = new NumericUpDown();
            groupBox2 = new GroupBox();
            label4 = new Label();
            ipAddressControl4 = new IPAddressControlLib.IPAddressControl();
            label3 = new Label();
            ipAddressControl3 = new IPAddressControlLib.IPAddressControl();
            label2 = new Label();
            ipAddressControl2 = new IPAddressControlLib.IPAddressControl();
            loadLcp = new Button();
            button1 = new Button();
            button2 = new Button();
            button3 = new Button();
            TaskToolStrip = new ToolStrip();
            HWToolStripButton = new ToolStripButton();
            ZonesToolStripButton = new ToolStripButton();
            NotificationToolStripButton = new ToolStripButton();
            DeviceToolStrip = new ToolStrip();
            HOCHIKIToolStripButton = new ToolStripButton();
            RemoteTableToolStripButton = new ToolStripButton();
            BUToolStripButton = new ToolStripButton();
            toolStripSeparator2 = new ToolStripSeparator();
            HermesHSBIToolStripButton = new ToolStripButton();
            PoseidonHSBIToolStripButton = new ToolStripButton();
            FoamHSBIToolStripButton = new ToolStripButton();
            EPHSBToolStripButton = new ToolStripButton();
            toolStripSeparator3 = new ToolStripSeparator();
            AMOutVoltageToolStripButton = new ToolStripButton();
            AMOutRelayToolStripButton = new ToolStripButton();
            AMInputToolStripButton = new ToolStripButton();
            toolStripSeparator4 = new ToolStripSeparator();
            BUNSToolStripButton = new ToolStripButton();
            toolStripSeparator1 = new ToolStripSeparator();
            PHToolStripButton = new ToolStripButton();
            ZeusToolStripButton = new ToolStripButton();
            AdapterKStripButton = new ToolStripButton();
            AdapterNStripButton = new ToolStripButton();
            AdapterMBStripButton = new ToolStripButton();
            toolStripSeparator7 = new ToolStripSeparator();
            HardwareTabControl = new TabControl();
            SlaveDevTabPage = new TabPage();
            NearSysTabPage = new TabPage();
            CommSysTabPage = new TabPage();
            WarningLabel = new Label();
            ZonesListView = new ListView();
            DeviceListColumn = new ColumnHeader();
            DeviceDescriptionColumn = new ColumnHeader();
            ZonesContextMenuStrip = new ContextMenuStrip(components);
            ViewToolStripMenuItem = new ToolStripMenuItem();
            ZonesDevicesToolStripMenuItem = new ToolStripMenuItem();
            DevicesLayoutToolStripMenuItem = new ToolStripMenuItem();
            DeviceListToolStripMenuItem = new ToolStripMenuItem();
            ModeToolStripMenuItem = new ToolStripMenuItem();
            ControlZonesToolStripMenuItem = new ToolStripMenuItem();
            ActivationsZonesToolStripMenuItem = new ToolStripMenuItem();
            BlockZonesToolStripMenuItem = new ToolStripMenuItem();
            toolStripSeparator5 = new ToolStripSeparator();
            EditZoneToolStripMenuItem = new ToolStripMenuItem();
            CreateZoneToolStripMenuItem = new ToolStripMenuItem();
            toolStripSeparator6 = new ToolStripSeparator();
            DeleteZoneBindingToolStripMenuItem = new ToolStripMenuItem();
            ZonesLargeImageList = new ImageList(components);
            ZonesPanel = new Panel();
            TotalZonesLabel = new Label();
            TotalZonesTextBox = new EditTextKodeByte();
            EmptyControlZonesLabel = new Label();
            EmptyZonesListView = new ListView();
            columnHeader1 = new ColumnHeader();
            FreeZonesContextMenuStrip = new ContextMenuStrip(components);
            EditFreeZoneToolStripMenuItem = new ToolStripMenuItem();
            SelectAllEmptyZonesCheckBox = new CheckBox();
            DeleteEmptyZonesButton = new Button();
            AriadnaGroupBox = new GroupBox();
            UseAriadnaCheckBox = new CheckBox();
            AriadnaAddressLabel = new Label();
            AriadnaAddressNumericUpDown = new NumericUpDown();
            PostLabel = new Label();
            PostNumericUpDown = new NumericUpDown();
            AriadnaListView = new ListView();
            FireZonesColumn = new ColumnHeader();
            FireDescriptionColumn = new ColumnHeader();
            NotificationZonesColumn = new ColumnHeader();
            AlarmZonesComboBox = new ComboBox();
            OKBtn = new Button();
            CancelBtn = new Button();
            ((ISupportInitialize)MainSplitContainer).BeginInit();
            MainSplitContainer.Panel1.SuspendLayout();
            MainSplitContainer.Panel2.SuspendLayout();
            MainSplitContainer.SuspendLayout();
            ((ISupportInitialize)TaskSplitContainer).BeginInit();
            TaskSplitContainer.Panel1.SuspendLayout();
            TaskSplitContainer.Panel2.SuspendLayout();
            TaskSplitContainer.SuspendLayout();
            CBGroupBox.SuspendLayout();
            ((ISupportInitialize)AddressNumericUpDown).BeginInit();
            groupBox1.SuspendLayout();
            ((ISupportInitialize)numericUpDown1).BeginInit();
            ((ISupportInitialize)numericUpDown2).BeginInit();
            groupBox2.SuspendLayout();
            TaskToolStrip.SuspendLayout();
            DeviceToolStrip.SuspendLayout();
            HardwareTabControl.SuspendLayout();
            ZonesContextMenuStrip.SuspendLayout();
            ZonesPanel.SuspendLayout();
            FreeZonesContextMenuStrip.SuspendLayout();
            AriadnaGroupBox.SuspendLayout();
            ((ISupportInitialize)AriadnaAddressNumericUpDown).BeginInit();
            ((ISupportInitialize)PostNumericUpDown).BeginInit();
            SuspendLayout();
            //
            // MainSplitContainer
            //
            MainSplitContainer.Dock = DockStyle.Fill;
            MainSplitContainer.FixedPanel = FixedPanel.Panel1;
            MainSplitContainer.Location = new Point(0, 0);
            MainSplitContainer.Name = "MainSplitContainer";
            MainSplitContainer.Panel1.Controls.Add(TaskSplitContainer);
            MainSplitContainer.Panel2.Controls.Add(HardwareTabControl);
            MainSplitContainer.Panel2.Controls.Add(ZonesListView);
            MainSplitContainer.Panel2.Controls.Add(AriadnaListView);
            MainSplitContainer.Panel2.Controls.Add(ZonesPanel);
            MainSplitContainer.Panel2.Controls.Add(AriadnaGroupBox);
            MainSplitContainer.Panel2.Controls.Add(WarningLabel);
            MainSplitContainer.Panel2.Controls.Add(DeviceToolStrip);
            MainSplitContainer.Panel2.Controls.Add(AlarmZonesComboBox);
            MainSplitContainer.Size = new Size(984, 604);
            MainSplitContainer.SplitterDistance = 300;
            MainSplitContainer.TabIndex = 0;
            //
            // TaskSplitContainer
            //
            TaskSplitContainer.Dock = DockStyle.Fill;
            TaskSplitContainer.FixedPanel = FixedPanel.Panel2;
            TaskSplitContainer.Location = new Point(0, 0);
            TaskSplitContainer.Name = "TaskSplitContainer";
            TaskSplitContainer.Orientation = Orientation.Horizontal;
            TaskSplitContainer.Panel1.AutoScroll = true;
            TaskSplitContainer.Panel1.Controls.Add(CBGroupBox);
            TaskSplitContainer.Panel2.Controls.Add(TaskToolStrip);
            TaskSplitContainer.Size = new Size(300, 604);
            TaskSplitContainer.SplitterDistance = 520;
            TaskSplitContainer.TabIndex = 0;
            //
            // CBGroupBox
            //
            CBGroupBox.Controls.Add(AddressLabel);
            CBGroupBox.Controls.Add(AddressNumericUpDown);
            CBGroupBox.Controls.Add(ModificationLabel);
            CBGroupBox.Controls.Add(ModificationComboBox);
            CBGroupBox.Controls.Add(label1);
            CBGroupBox.Controls.Add(DescriptionTextBox);
            CBGroupBox.Controls.Add(ResDevCheckBox);
            CBGroupBox.Controls.Add(ResDevLabel);
            CBGroupBox.Controls.Add(ResDevTextBox);
            CBGroupBox.Controls.Add(groupBox1);
            CBGroupBox.Controls.Add(groupBox2);
            CBGroupBox.Controls.Add(loadLcp);
            CBGroupBox.Controls.Add(button2);
            CBGroupBox.Controls.Add(button3);
            CBGroupBox.Controls.Add(button1);
            CBGroupBox.Location = new Point(3, 3);
            CBGroupBox.Name = "CBGroupBox";
            CBGroupBox.Size = new Size(290, 512);
            CBGroupBox.TabIndex = 0;
            CBGroupBox.TabStop = false;
            CBGroupBox.Text = "Центральный блок";
            //
            // AddressLabel
            //
            AddressLabel.AutoSize = true;
            AddressLabel.Location = new Point(6, 22);
            AddressLabel.Name = "AddressLabel";
            AddressLabel.Text = "Адрес:";
            //
            // AddressNumericUpDown
            //
            AddressNumericUpDown.Location = new Point(110, 20);
            AddressNumericUpDown.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
            AddressNumericUpDown.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            AddressNumericUpDown.Name = "AddressNumericUpDown";
            AddressNumericUpDown.Size = new Size(60, 20);
            AddressNumericUpDown.TabIndex = 1;
            AddressNumericUpDown.Value = new decimal(new int[] { 1, 0, 0, 0 });
            AddressNumericUpDown.ValueChanged += AddressNumericUpDown_ValueChanged;
            //
            // ModificationLabel
            //
            ModificationLabel.AutoSize = true;
            ModificationLabel.Location = new Point(6, 49);
            ModificationLabel.Name = "ModificationLabel";
            ModificationLabel.Text = "Модификация:";
            //
            // ModificationComboBox
            //
            ModificationComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            ModificationComboBox.Location = new Point(110, 46);
            ModificationComboBox.Name = "ModificationComboBox";
            ModificationComboBox.Size = new Size(170, 21);
            ModificationComboBox.TabIndex = 2;
            ModificationComboBox.SelectedIndexChanged += ModificationComboBox_SelectedIndexChanged;
            ModificationComboBox.SelectedValueChanged += ModificationComboBox_SelectedValueChanged;
            //
            // label1
            //
            label1.AutoSize = true;
            label1.Location = new Point(6, 76);
            label1.Name = "label1";
            label1.Text = "Описание:";
            label1.Click += label1_Click;
            //
            // DescriptionTextBox
            //
            DescriptionTextBox.Location = new Point(110, 73);
            DescriptionTextBox.MaxLength = 40;
            DescriptionTextBox.Name = "DescriptionTextBox";
            DescriptionTextBox.Size = new Size(170, 20);
            DescriptionTextBox.TabIndex = 3;
            DescriptionTextBox.TextChanged += DescriptionTextBox_TextChanged;
            //
            // ResDevCheckBox
            //
            ResDevCheckBox.AutoSize = true;
            ResDevCheckBox.Location = new Point(9, 100);
            ResDevCheckBox.Name = "ResDevCheckBox";
            ResDevCheckBox.TabIndex = 4;
            ResDevCheckBox.Text = "Резервирование";
            ResDevCheckBox.CheckedChanged += ResDevCheckBox_CheckedChanged;
            //
            // ResDevLabel
            //
            ResDevLabel.AutoSize = true;
            ResDevLabel.Location = new Point(6, 126);
            ResDevLabel.Name = "ResDevLabel";
            ResDevLabel.Text = "Адрес резерва:";
            //
            // ResDevTextBox
            //
            ResDevTextBox.Location = new Point(110, 123);
            ResDevTextBox.Name = "ResDevTextBox";
            ResDevTextBox.ReadOnly = true;
            ResDevTextBox.Size = new Size(60, 20);
            ResDevTextBox.TabIndex = 5;
            ResDevTextBox.TabStop = false;
            //
            // groupBox1
            //
            groupBox1.Controls.Add(e_label1);
            groupBox1.Controls.Add(e_label2);
            groupBox1.Controls.Add(ipAddressControl1);
            groupBox1.Controls.Add(e_label3);
            groupBox1.Controls.Add(ipMaskrdControl2);
            groupBox1.Controls.Add(e_label4);
            groupBox1.Controls.Add(ipMaskrdControl3);
            groupBox1.Controls.Add(e_label5);
            groupBox1.Controls.Add(numericUpDown1);
            groupBox1.Controls.Add(e_label6);
            groupBox1.Controls.Add(numericUpDown2);
            groupBox1.Location = new Point(6, 150);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new Size(278, 160);
            groupBox1.TabIndex = 6;
            groupBox1.TabStop = false;
            groupBox1.Text = "TCP/IP";
            //
            // e_label1
            //
            e_label1.AutoSize = true;
            e_label1.Location = new Point(6, 18);
            e_label1.Name = "e_label1";
            e_label1.Text = "Параметры нижнего интерфейса:";
            //
            // e_label2
            //
            e_label2.AutoSize = true;
            e_label2.Location = new Point(6, 41);
            e_label2.Name = "e_label2";
            e_label2.Text = "IP адрес";
            //
            // ipAddressControl1
            //
            ipAddressControl1.AllowInternalTab = false;
            ipAddressControl1.AutoHeight = true;
            ipAddressControl1.BackColor = SystemColors.Window;
            ipAddressControl1.BorderStyle = BorderStyle.Fixed3D;
            ipAddressControl1.Cursor = Cursors.IBeam;
            ipAddressControl1.Location = new Point(140, 38);
            ipAddressControl1.MinimumSize = new Size(87, 20);
            ipAddressControl1.Name = "ipAddressControl1";
            ipAddressControl1.ReadOnly = false;
            ipAddressControl1.Size = new Size(130, 20);
            ipAddressControl1.TabIndex = 0;
            ipAddressControl1.Text = "...";
            ipAddressControl1.Leave += ipAddressControl1_Leave;
            //
            // e_label3
            //
            e_label3.AutoSize = true;
            e_label3.Location = new Point(6, 67);
            e_label3.Name = "e_label3";
            e_label3.Text = "Маска сети";
            //
            // ipMaskrdControl2
            //
            ipMaskrdControl2.AllowInternalTab = false;
            ipMaskrdControl2.AutoHeight = true;
            ipMaskrdControl2.BackColor = SystemColors.Window;
            ipMaskrdControl2.BorderStyle = BorderStyle.Fixed3D;
            ipMaskrdControl2.Cursor = Cursors.IBeam;
            ipMaskrdControl2.Location = new Point(140, 64);
            ipMaskrdControl2.MinimumSize = new Size(87, 20);
            ipMaskrdControl2.Name = "ipMaskrdControl2";
            ipMaskrdControl2.ReadOnly = false;
            ipMaskrdControl2.Size = new Size(130, 20);
            ipMaskrdControl2.TabIndex = 1;
            ipMaskrdControl2.Text = "...";
            ipMaskrdControl2.Leave += ipMaskrdControl2_Leave;
            //
            // e_label4
            //
            e_label4.AutoSize = true;
            e_label4.Location = new Point(6, 93);
            e_label4.Name = "e_label4";
            e_label4.Text = "Шлюз";
            //
            // ipMaskrdControl3
            //
            ipMaskrdControl3.AllowInternalTab = false;
            ipMaskrdControl3.AutoHeight = true;
            ipMaskrdControl3.BackColor = SystemColors.Window;
            ipMaskrdControl3.BorderStyle = BorderStyle.Fixed3D;
            ipMaskrdControl3.Cursor = Cursors.IBeam;
            ipMaskrdControl3.Location = new Point(140, 90);
            ipMaskrdControl3.MinimumSize = new Size(87, 20);
            ipMaskrdControl3.Name = "ipMaskrdControl3";
            ipMaskrdControl3.ReadOnly = false;
            ipMaskrdControl3.Size = new Size(130, 20);
            ipMaskrdControl3.TabIndex = 2;
            ipMaskrdControl3.Text = "...";
            ipMaskrdControl3.Enter += ipMaskrdControl3_Enter;
            ipMaskrdControl3.Leave += ipMaskrdControl3_Leave;
            //
            // e_label5
            //
            e_label5.AutoSize = true;
            e_label5.Location = new Point(6, 118);
            e_label5.Name = "e_label5";
            e_label5.Text = "Принимать события на порт";
            //
            // numericUpDown1
            //
            numericUpDown1.Location = new Point(190, 116);
            numericUpDown1.Maximum = new decimal(new int[] { 66000, 0, 0, 0 });
            numericUpDown1.Name = "numericUpDown1";
            numericUpDown1.Size = new Size(80, 20);
            numericUpDown1.TabIndex = 3;
            numericUpDown1.Leave += numericUpDown1_Leave;
            //
            // e_label6
            //
            e_label6.AutoSize = true;
            e_label6.Location = new Point(6, 138);
            e_label6.Name = "e_label6";
            e_label6.Text = "Отправлять события на порт";
            //
            // numericUpDown2
            //
            numericUpDown2.Location = new Point(190, 136);
            numericUpDown2.Maximum = new decimal(new int[] { 66000, 0, 0, 0 });
            numericUpDown2.Name = "numericUpDown2";
            numericUpDown2.Size = new Size(80, 20);
            numericUpDown2.TabIndex = 4;
            numericUpDown2.Leave += numericUpDown2_Leave;
            //
            // groupBox2
            //
            groupBox2.Controls.Add(label4);
            groupBox2.Controls.Add(ipAddressControl4);
            groupBox2.Controls.Add(label3);
            groupBox2.Controls.Add(ipAddressControl3);
            groupBox2.Controls.Add(label2);
            groupBox2.Controls.Add(ipAddressControl2);
            groupBox2.Location = new Point(6, 314);
            groupBox2.Name = "groupBox2";
            groupBox2.Size = new Size(278, 98);
            groupBox2.TabIndex = 7;
            groupBox2.TabStop = false;
            groupBox2.Text = "Параметры верхнего интерфейса";
            //
            // label4
            //
            label4.AutoSize = true;
            label4.Location = new Point(6, 22);
            label4.Name = "label4";
            label4.Text = "IP адрес";
            //
            // ipAddressControl4
            //
            ipAddressControl4.AllowInternalTab = false;
            ipAddressControl4.AutoHeight = true;
            ipAddressControl4.BackColor = SystemColors.Window;
            ipAddressControl4.BorderStyle = BorderStyle.Fixed3D;
            ipAddressControl4.Cursor = Cursors.IBeam;
            ipAddressControl4.Location = new Point(140, 19);
            ipAddressControl4.MinimumSize = new Size(87, 20);
            ipAddressControl4.Name = "ipAddressControl4";
            ipAddressControl4.ReadOnly = false;
            ipAddressControl4.Size = new Size(130, 20);
            ipAddressControl4.TabIndex = 0;
            ipAddressControl4.Text = "...";
            ipAddressControl4.Leave += ipAddressControl4_Leave;
            //
            // label3
            //
            label3.AutoSize = true;
            label3.Location = new Point(6, 48);
            label3.Name = "label3";
            label3.Text = "Маска сети";
            //
            // ipAddressControl3
            //
            ipAddressControl3.AllowInternalTab = false;
            ipAddressControl3.AutoHeight = true;
            ipAddressControl3.BackColor = SystemColors.Window;
            ipAddressControl3.BorderStyle = BorderStyle.Fixed3D;
            ipAddressControl3.Cursor = Cursors.IBeam;
            ipAddressControl3.Enabled = false;
            ipAddressControl3.Location = new Point(140, 45);
            ipAddressControl3.MinimumSize = new Size(87, 20);
            ipAddressControl3.Name = "ipAddressControl3";
            ipAddressControl3.ReadOnly = false;
            ipAddressControl3.Size = new Size(130, 20);
            ipAddressControl3.TabIndex = 1;
            ipAddressControl3.Text = "...";
            ipAddressControl3.Leave += ipAddressControl3_Leave;
            //
            // label2
            //
            label2.AutoSize = true;
            label2.Location = new Point(6, 74);
            label2.Name = "label2";
            label2.Text = "Шлюз";
            //
            // ipAddressControl2
            //
            ipAddressControl2.AllowInternalTab = false;
            ipAddressControl2.AutoHeight = true;
            ipAddressControl2.BackColor = SystemColors.Window;
            ipAddressControl2.BorderStyle = BorderStyle.Fixed3D;
            ipAddressControl2.Cursor = Cursors.IBeam;
            ipAddressControl2.Location = new Point(140, 71);
            ipAddressControl2.MinimumSize = new Size(87, 20);
            ipAddressControl2.Name = "ipAddressControl2";
            ipAddressControl2.ReadOnly = false;
            ipAddressControl2.Size = new Size(130, 20);
            ipAddressControl2.TabIndex = 2;
            ipAddressControl2.Text = "...";
            ipAddressControl2.Leave += ipAddressControl2_Leave;
            //
            // loadLcp
            //
            loadLcp.Location = new Point(6, 418);
            loadLcp.Name = "loadLcp";
            loadLcp.Size = new Size(278, 24);
            loadLcp.TabIndex = 8;
            loadLcp.Text = "Загрузить файл КШ-Ю";
            loadLcp.Click += loadLcp_Click;
            //
            // button2
            //
            button2.Location = new Point(6, 446);
            button2.Name = "button2";
            button2.Size = new Size(136, 24);
            button2.TabIndex = 9;
            button2.Text = "Таблица зон";
            button2.Click += button2_Click;
            //
            // button3
            //
            button3.Location = new Point(148, 446);
            button3.Name = "button3";
            button3.Size = new Size(136, 24);
            button3.TabIndex = 10;
            button3.Text = "Таблица устройств";
            button3.Click += button3_Click;
            //
            // button1
            //
            button1.Location = new Point(6, 474);
            button1.Name = "button1";
            button1.Size = new Size(136, 24);
            button1.TabIndex = 11;
            button1.Text = "Данные";
            button1.Visible = false;
            button1.Click += button1_Click;
            //
            // TaskToolStrip
            //
            TaskToolStrip.Dock = DockStyle.Fill;
            TaskToolStrip.GripStyle = ToolStripGripStyle.Hidden;
            TaskToolStrip.Items.AddRange(new ToolStripItem[] { HWToolStripButton, ZonesToolStripButton, NotificationToolStripButton });
            TaskToolStrip.LayoutStyle = ToolStripLayoutStyle.VerticalStackWithOverflow;
            TaskToolStrip.Location = new Point(0, 0);
            TaskToolStrip.Name = "TaskToolStrip";
            TaskToolStrip.Size = new Size(300, 80);
            TaskToolStrip.TabIndex = 0;
            TaskToolStrip.Text = "Задачи";
            //
            // HWToolStripButton
            //
            HWToolStripButton.Checked = true;
            HWToolStripButton.CheckState = CheckState.Checked;
            HWToolStripButton.DisplayStyle = ToolStripItemDisplayStyle.Text;
            HWToolStripButton.Font = new Font("Tahoma", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(204)));
            HWToolStripButton.Name = "HWToolStripButton";
            HWToolStripButton.Text = "Оборудование";
            HWToolStripButton.Click += TaskToolStripButton_Click;
            //
            // ZonesToolStripButton
            //
            ZonesToolStripButton.DisplayStyle = ToolStripItemDisplayStyle.Text;
            ZonesToolStripButton.Font = new Font("Tahoma", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(204)));
            ZonesToolStripButton.Name = "ZonesToolStripButton";
            ZonesToolStripButton.Text = "Зоны";
            ZonesToolStripButton.Click += TaskToolStripButton_Click;
            //
            // NotificationToolStripButton
            //
            NotificationToolStripButton.DisplayStyle = ToolStripItemDisplayStyle.Text;
            NotificationToolStripButton.Font = new Font("Tahoma", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(204)));
            NotificationToolStripButton.Name = "NotificationToolStripButton";
            NotificationToolStripButton.Text = "Оповещение";
            NotificationToolStripButton.Click += TaskToolStripButton_Click;
            //
            // DeviceToolStrip
            //
            DeviceToolStrip.GripStyle = ToolStripGripStyle.Hidden;
            DeviceToolStrip.Items.AddRange(new ToolStripItem[] {
                HOCHIKIToolStripButton, RemoteTableToolStripButton, BUToolStripButton, toolStripSeparator2,
                HermesHSBIToolStripButton, PoseidonHSBIToolStripButton, FoamHSBIToolStripButton, EPHSBToolStripButton, toolStripSeparator3,
                AMOutVoltageToolStripButton, AMOutRelayToolStripButton, AMInputToolStripButton, toolStripSeparator4,
                BUNSToolStripButton, AdapterKStripButton, AdapterNStripButton, AdapterMBStripButton, toolStripSeparator1,
                PHToolStripButton, ZeusToolStripButton, toolStripSeparator7 });
            DeviceToolStrip.Location = new Point(0, 0);
            DeviceToolStrip.Name = "DeviceToolStrip";
            DeviceToolStrip.Size = new Size(680, 25);
            DeviceToolStrip.TabIndex = 0;
            DeviceToolStrip.Text = "Устройства";
            HOCHIKIToolStripButton.Name = "HOCHIKIToolStripButton";
            HOCHIKIToolStripButton.Text = "HOCHIKI";
            RemoteTableToolStripButton.Name = "RemoteTableToolStripButton";
            RemoteTableToolStripButton.Text = "Табло";
            BUToolStripButton.Name = "BUToolStripButton";
            BUToolStripButton.Text = "Маршрутизатор";
            toolStripSeparator2.Name = "toolStripSeparator2";
            HermesHSBIToolStripButton.Name = "HermesHSBIToolStripButton";
            HermesHSBIToolStripButton.Text = "Гермес";
            PoseidonHSBIToolStripButton.Name = "PoseidonHSBIToolStripButton";
            PoseidonHSBIToolStripButton.Text = "Посейдон";
            FoamHSBIToolStripButton.Name = "FoamHSBIToolStripButton";
            FoamHSBIToolStripButton.Text = "Пена";
            EPHSBToolStripButton.Name = "EPHSBToolStripButton";
            EPHSBToolStripButton.Text = "СБ-ЭП";
            toolStripSeparator3.Name = "toolStripSeparator3";
            AMOutVoltageToolStripButton.Name = "AMOutVoltageToolStripButton";
            AMOutVoltageToolStripButton.Text = "АМ выход U";
            AMOutRelayToolStripButton.Name = "AMOutRelayToolStripButton";
            AMOutRelayToolStripButton.Text = "АМ выход реле";
            AMInputToolStripButton.Name = "AMInputToolStripButton";
            AMInputToolStripButton.Text = "АМ вход";
            toolStripSeparator4.Name = "toolStripSeparator4";
            BUNSToolStripButton.Name = "BUNSToolStripButton";
            BUNSToolStripButton.Text = "БУНС";
            toolStripSeparator1.Name = "toolStripSeparator1";
            PHToolStripButton.Name = "PHToolStripButton";
            PHToolStripButton.Text = "ПХ";
            ZeusToolStripButton.Name = "ZeusToolStripButton";
            ZeusToolStripButton.Text = "Зевс";
            AdapterKStripButton.Name = "AdapterKStripButton";
            AdapterKStripButton.Text = "Адаптер RW";
            AdapterNStripButton.Name = "AdapterNStripButton";
            AdapterNStripButton.Text = "Адаптер RO";
            AdapterMBStripButton.Name = "AdapterMBStripButton";
            AdapterMBStripButton.Text = "Адаптер MB";
            toolStripSeparator7.Name = "toolStripSeparator7";
            foreach (ToolStripItem item in DeviceToolStrip.Items)
            {
                ToolStripButton b = item as ToolStripButton;
                if (b != null)
                {
                    b.CheckOnClick = true;
                    b.DisplayStyle = ToolStripItemDisplayStyle.Text;
                    b.Click += AddDeviceToolStripButton_Click;
                }
            }
            //
            // HardwareTabControl
            //
            HardwareTabControl.Controls.Add(SlaveDevTabPage);
            HardwareTabControl.Controls.Add(NearSysTabPage);
            HardwareTabControl.Controls.Add(CommSysTabPage);
            HardwareTabControl.Dock = DockStyle.Fill;
            HardwareTabControl.Location = new Point(0, 25);
            HardwareTabControl.Name = "HardwareTabControl";
            HardwareTabControl.SelectedIndex = 0;
            HardwareTabControl.Size = new Size(680, 559);
            HardwareTabControl.TabIndex = 1;
            SlaveDevTabPage.AutoScroll = true;
            SlaveDevTabPage.Name = "SlaveDevTabPage";
            SlaveDevTabPage.TabIndex = 0;
            SlaveDevTabPage.Text = "Подчинённые устройства";
            SlaveDevTabPage.UseVisualStyleBackColor = true;
            SlaveDevTabPage.Click += SlaveDevTabPage_Click;
            NearSysTabPage.AutoScroll = true;
            NearSysTabPage.Name = "NearSysTabPage";
            NearSysTabPage.TabIndex = 1;
            NearSysTabPage.Text = "Сеть ПХ";
            NearSysTabPage.UseVisualStyleBackColor = true;
            CommSysTabPage.AutoScroll = true;
            CommSysTabPage.Name = "CommSysTabPage";
            CommSysTabPage.TabIndex = 2;
            CommSysTabPage.Text = "Коммутаторы";
            CommSysTabPage.UseVisualStyleBackColor = true;
            //
            // WarningLabel
            //
            WarningLabel.Dock = DockStyle.Bottom;
            WarningLabel.ForeColor = Color.Red;
            WarningLabel.Name = "WarningLabel";
            WarningLabel.Size = new Size(680, 20);
            WarningLabel.Text = "";
            WarningLabel.TextAlign = ContentAlignment.MiddleLeft;
            //
            // ZonesListView
            //
            ZonesListView.AllowDrop = true;
            ZonesListView.Columns.AddRange(new ColumnHeader[] { DeviceListColumn, DeviceDescriptionColumn });
            ZonesListView.ContextMenuStrip = ZonesContextMenuStrip;
            ZonesListView.Dock = DockStyle.Fill;
            ZonesListView.FullRowSelect = true;
            ZonesListView.HideSelection = false;
            ZonesListView.LargeImageList = ZonesLargeImageList;
            ZonesListView.Name = "ZonesListView";
            ZonesListView.SmallImageList = ZonesLargeImageList;
            ZonesListView.TabIndex = 2;
            ZonesListView.UseCompatibleStateImageBehavior = false;
            ZonesListView.View = View.Details;
            ZonesListView.Visible = false;
            ZonesListView.DragDrop += ZonesListView_DragDrop;
            ZonesListView.DragOver += ZonesListView_DragOver;
            ZonesListView.ItemDrag += ZonesListView_ItemDrag;
            DeviceListColumn.Text = "Устройство";
            DeviceListColumn.Width = 200;
            DeviceDescriptionColumn.Text = "Описание";
            DeviceDescriptionColumn.Width = 300;
            //
            // ZonesContextMenuStrip
            //
            ZonesContextMenuStrip.Items.AddRange(new ToolStripItem[] {
                ViewToolStripMenuItem, ModeToolStripMenuItem, toolStripSeparator5,
                EditZoneToolStripMenuItem, CreateZoneToolStripMenuItem, toolStripSeparator6, DeleteZoneBindingToolStripMenuItem });
            ZonesContextMenuStrip.Name = "ZonesContextMenuStrip";
            ZonesContextMenuStrip.Opening += ZonesContextMenuStrip_Opening;
            ViewToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] { ZonesDevicesToolStripMenuItem, DevicesLayoutToolStripMenuItem, DeviceListToolStripMenuItem });
            ViewToolStripMenuItem.Name = "ViewToolStripMenuItem";
            ViewToolStripMenuItem.Text = "Вид";
            ZonesDevicesToolStripMenuItem.Checked = true;
            ZonesDevicesToolStripMenuItem.CheckState = CheckState.Checked;
            ZonesDevicesToolStripMenuItem.Name = "ZonesDevicesToolStripMenuItem";
            ZonesDevicesToolStripMenuItem.Text = "Зоны и устройства";
            ZonesDevicesToolStripMenuItem.Click += ViewsToolStripMenuItem_Click;
            DevicesLayoutToolStripMenuItem.Name = "DevicesLayoutToolStripMenuItem";
            DevicesLayoutToolStripMenuItem.Text = "Размещение устройств";
            DevicesLayoutToolStripMenuItem.Click += ViewsToolStripMenuItem_Click;
            DeviceListToolStripMenuItem.Name = "DeviceListToolStripMenuItem";
            DeviceListToolStripMenuItem.Text = "Список устройств";
            DeviceListToolStripMenuItem.Click += ViewsToolStripMenuItem_Click;
            ModeToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] { ControlZonesToolStripMenuItem, ActivationsZonesToolStripMenuItem, BlockZonesToolStripMenuItem });
            ModeToolStripMenuItem.Name = "ModeToolStripMenuItem";
            ModeToolStripMenuItem.Text = "Режим";
            ControlZonesToolStripMenuItem.Checked = true;
            ControlZonesToolStripMenuItem.CheckState = CheckState.Checked;
            ControlZonesToolStripMenuItem.Name = "ControlZonesToolStripMenuItem";
            ControlZonesToolStripMenuItem.Text = "Зоны контроля";
            ControlZonesToolStripMenuItem.Click += ViewModeZonesToolStripMenuItem_Click;
            ActivationsZonesToolStripMenuItem.Name = "ActivationsZonesToolStripMenuItem";
            ActivationsZonesToolStripMenuItem.Text = "Зоны активации";
            ActivationsZonesToolStripMenuItem.Click += ViewModeZonesToolStripMenuItem_Click;
            BlockZonesToolStripMenuItem.Name = "BlockZonesToolStripMenuItem";
            BlockZonesToolStripMenuItem.Text = "Зоны блокировки";
            BlockZonesToolStripMenuItem.Click += ViewModeZonesToolStripMenuItem_Click;
            toolStripSeparator5.Name = "toolStripSeparator5";
            EditZoneToolStripMenuItem.Name = "EditZoneToolStripMenuItem";
            EditZoneToolStripMenuItem.Text = "Редактировать зону";
            EditZoneToolStripMenuItem.Click += EditZoneToolStripMenuItem_Click;
            CreateZoneToolStripMenuItem.Name = "CreateZoneToolStripMenuItem";
            CreateZoneToolStripMenuItem.Text = "Создать зону";
            CreateZoneToolStripMenuItem.Click += CreateZoneToolStripMenuItem_Click;
            toolStripSeparator6.Name = "toolStripSeparator6";
            DeleteZoneBindingToolStripMenuItem.Name = "DeleteZoneBindingToolStripMenuItem";
            DeleteZoneBindingToolStripMenuItem.Text = "Удалить привязку к зоне";
            DeleteZoneBindingToolStripMenuItem.Click += DeleteZoneBindingToolStripMenuItem_Click;
            //
            // ZonesLargeImageList
            //
            ZonesLargeImageList.ColorDepth = ColorDepth.Depth32Bit;
            ZonesLargeImageList.ImageSize = new Size(32, 32);
            ZonesLargeImageList.TransparentColor = Color.Transparent;
            //
            // ZonesPanel
            //
            ZonesPanel.Controls.Add(TotalZonesLabel);
            ZonesPanel.Controls.Add(TotalZonesTextBox);
            ZonesPanel.Controls.Add(EmptyControlZonesLabel);
            ZonesPanel.Controls.Add(EmptyZonesListView);
            ZonesPanel.Controls.Add(SelectAllEmptyZonesCheckBox);
            ZonesPanel.Controls.Add(DeleteEmptyZonesButton);
            ZonesPanel.Dock = DockStyle.Right;
            ZonesPanel.Name = "ZonesPanel";
            ZonesPanel.Size = new Size(230, 559);
            ZonesPanel.TabIndex = 3;
            ZonesPanel.Visible = false;
            TotalZonesLabel.AutoSize = true;
            TotalZonesLabel.Location = new Point(6, 9);
            TotalZonesLabel.Name = "TotalZonesLabel";
            TotalZonesLabel.Text = "Всего зон:";
            TotalZonesTextBox.Location = new Point(150, 6);
            TotalZonesTextBox.Name = "TotalZonesTextBox";
            TotalZonesTextBox.ReadOnly = true;
            TotalZonesTextBox.Size = new Size(70, 20);
            TotalZonesTextBox.TabIndex = 0;
            TotalZonesTextBox.TabStop = false;
            EmptyControlZonesLabel.AutoSize = true;
            EmptyControlZonesLabel.Location = new Point(6, 36);
            EmptyControlZonesLabel.Name = "EmptyControlZonesLabel";
            EmptyControlZonesLabel.Text = "Зоны без устройств:";
            EmptyZonesListView.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            EmptyZonesListView.CheckBoxes = true;
            EmptyZonesListView.Columns.AddRange(new ColumnHeader[] { columnHeader1 });
            EmptyZonesListView.ContextMenuStrip = FreeZonesContextMenuStrip;
            EmptyZonesListView.FullRowSelect = true;
            EmptyZonesListView.HeaderStyle = ColumnHeaderStyle.None;
            EmptyZonesListView.HideSelection = false;
            EmptyZonesListView.Location = new Point(6, 54);
            EmptyZonesListView.MultiSelect = false;
            EmptyZonesListView.Name = "EmptyZonesListView";
            EmptyZonesListView.Size = new Size(218, 440);
            EmptyZonesListView.TabIndex = 1;
            EmptyZonesListView.UseCompatibleStateImageBehavior = false;
            EmptyZonesListView.View = View.Details;
            EmptyZonesListView.ItemChecked += EmptyZonesListView_ItemChecked;
            columnHeader1.Width = 195;
            FreeZonesContextMenuStrip.Items.AddRange(new ToolStripItem[] { EditFreeZoneToolStripMenuItem });
            FreeZonesContextMenuStrip.Name = "FreeZonesContextMenuStrip";
            FreeZonesContextMenuStrip.Opening += FreeZonesContextMenuStrip_Opening;
            EditFreeZoneToolStripMenuItem.Name = "EditFreeZoneToolStripMenuItem";
            EditFreeZoneToolStripMenuItem.Text = "Редактировать зону";
            EditFreeZoneToolStripMenuItem.Click += EditFreeZoneToolStripMenuItem_Click;
            SelectAllEmptyZonesCheckBox.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            SelectAllEmptyZonesCheckBox.AutoSize = true;
            SelectAllEmptyZonesCheckBox.Location = new Point(6, 502);
            SelectAllEmptyZonesCheckBox.Name = "SelectAllEmptyZonesCheckBox";
            SelectAllEmptyZonesCheckBox.TabIndex = 2;
            SelectAllEmptyZonesCheckBox.Text = "Выбрать все";
            SelectAllEmptyZonesCheckBox.CheckedChanged += SelectAllEmptyZonesCheckBox_CheckedChanged;
            DeleteEmptyZonesButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            DeleteEmptyZonesButton.Enabled = false;
            DeleteEmptyZonesButton.Location = new Point(134, 526);
            DeleteEmptyZonesButton.Name = "DeleteEmptyZonesButton";
            DeleteEmptyZonesButton.Size = new Size(90, 25);
            DeleteEmptyZonesButton.TabIndex = 3;
            DeleteEmptyZonesButton.Text = "Удалить";
            DeleteEmptyZonesButton.Click += DeleteEmptyZonesButton_Click;
            //
            // AriadnaGroupBox
            //
            AriadnaGroupBox.Controls.Add(UseAriadnaCheckBox);
            AriadnaGroupBox.Controls.Add(AriadnaAddressLabel);
            AriadnaGroupBox.Controls.Add(AriadnaAddressNumericUpDown);
            AriadnaGroupBox.Controls.Add(PostLabel);
            AriadnaGroupBox.Controls.Add(PostNumericUpDown);
            AriadnaGroupBox.Dock = DockStyle.Top;
            AriadnaGroupBox.Name = "AriadnaGroupBox";
            AriadnaGroupBox.Size = new Size(680, 76);
            AriadnaGroupBox.TabIndex = 4;
            AriadnaGroupBox.TabStop = false;
            AriadnaGroupBox.Text = "Оповещение \"Ариадна\"";
            AriadnaGroupBox.Visible = false;
            UseAriadnaCheckBox.AutoSize = true;
            UseAriadnaCheckBox.Location = new Point(9, 20);
            UseAriadnaCheckBox.Name = "UseAriadnaCheckBox";
            UseAriadnaCheckBox.TabIndex = 0;
            UseAriadnaCheckBox.Text = "Использовать систему оповещения";
            UseAriadnaCheckBox.CheckedChanged += UseAriadnaCheckBox_CheckedChanged;
            AriadnaAddressLabel.AutoSize = true;
            AriadnaAddressLabel.Location = new Point(6, 48);
            AriadnaAddressLabel.Name = "AriadnaAddressLabel";
            AriadnaAddressLabel.Text = "Адрес:";
            AriadnaAddressNumericUpDown.Location = new Point(60, 46);
            AriadnaAddressNumericUpDown.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
            AriadnaAddressNumericUpDown.Name = "AriadnaAddressNumericUpDown";
            AriadnaAddressNumericUpDown.Size = new Size(60, 20);
            AriadnaAddressNumericUpDown.TabIndex = 1;
            PostLabel.AutoSize = true;
            PostLabel.Location = new Point(140, 48);
            PostLabel.Name = "PostLabel";
            PostLabel.Text = "Количество постов:";
            PostNumericUpDown.Location = new Point(260, 46);
            PostNumericUpDown.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
            PostNumericUpDown.Name = "PostNumericUpDown";
            PostNumericUpDown.Size = new Size(60, 20);
            PostNumericUpDown.TabIndex = 2;
            PostNumericUpDown.ValueChanged += PostNumericUpDown_ValueChanged;
            //
            // AriadnaListView
            //
            AriadnaListView.Columns.AddRange(new ColumnHeader[] { FireZonesColumn, FireDescriptionColumn, NotificationZonesColumn });
            AriadnaListView.Dock = DockStyle.Fill;
            AriadnaListView.FullRowSelect = true;
            AriadnaListView.GridLines = true;
            AriadnaListView.HideSelection = false;
            AriadnaListView.MultiSelect = false;
            AriadnaListView.Name = "AriadnaListView";
            AriadnaListView.TabIndex = 5;
            AriadnaListView.UseCompatibleStateImageBehavior = false;
            AriadnaListView.View = View.Details;
            AriadnaListView.Visible = false;
            AriadnaListView.ColumnWidthChanged += AriadnaListView_ColumnWidthChanged;
            AriadnaListView.MouseClick += AriadnaListView_MouseClick;
            FireZonesColumn.Text = "Зона";
            FireZonesColumn.Width = 80;
            FireDescriptionColumn.Text = "Описание";
            FireDescriptionColumn.Width = 250;
            NotificationZonesColumn.Text = "Зона оповещения";
            NotificationZonesColumn.Width = 120;
            //
            // AlarmZonesComboBox
            //
            AlarmZonesComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            AlarmZonesComboBox.Name = "AlarmZonesComboBox";
            AlarmZonesComboBox.Size = new Size(120, 21);
            AlarmZonesComboBox.TabIndex = 6;
            AlarmZonesComboBox.Visible = false;
            AlarmZonesComboBox.KeyPress += AlarmZonesComboBox_KeyPress;
            AlarmZonesComboBox.Leave += AlarmZonesComboBox_Leave;
            //
            // OKBtn
            //
            OKBtn.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            OKBtn.Location = new Point(808, 607);
            OKBtn.Name = "OKBtn";
            OKBtn.Size = new Size(85, 23);
            OKBtn.TabIndex = 1;
            OKBtn.Text = "ОК";
            OKBtn.Click += OKBtn_Click;
            //
            // CancelBtn
            //
            CancelBtn.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            CancelBtn.Location = new Point(896, 607);
            CancelBtn.Name = "CancelBtn";
            CancelBtn.Size = new Size(85, 23);
            CancelBtn.TabIndex = 2;
            CancelBtn.Text = "Отмена";
            CancelBtn.Click += CancelBtn_Click;
            //
            // PHNetForm
            //
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(984, 633);
            Controls.Add(MainSplitContainer);
            Controls.Add(OKBtn);
            Controls.Add(CancelBtn);
            KeyPreview = true;
            Name = "PHNetForm";
            Padding = new Padding(0, 0, 0, 29);
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Пожарный ПХ";
            Activated += PHNetForm_Activated;
            FormClosing += PHNetForm_FormClosing;
            KeyDown += PHNetForm_KeyDown;
            Shown += PHNetForm_Shown;
            MainSplitContainer.Panel1.ResumeLayout(false);
            MainSplitContainer.Panel2.ResumeLayout(false);
            MainSplitContainer.Panel2.PerformLayout();
            ((ISupportInitialize)MainSplitContainer).EndInit();
            MainSplitContainer.ResumeLayout(false);
            TaskSplitContainer.Panel1.ResumeLayout(false);
            TaskSplitContainer.Panel2.ResumeLayout(false);
            TaskSplitContainer.Panel2.PerformLayout();
            ((ISupportInitialize)TaskSplitContainer).EndInit();
            TaskSplitContainer.ResumeLayout(false);
            CBGroupBox.ResumeLayout(false);
            CBGroupBox.PerformLayout();
            ((ISupportInitialize)AddressNumericUpDown).EndInit();
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            ((ISupportInitialize)numericUpDown1).EndInit();
            ((ISupportInitialize)numericUpDown2).EndInit();
            groupBox2.ResumeLayout(false);
            groupBox2.PerformLayout();
            TaskToolStrip.ResumeLayout(false);
            TaskToolStrip.PerformLayout();
            DeviceToolStrip.ResumeLayout(false);
            DeviceToolStrip.PerformLayout();
            HardwareTabControl.ResumeLayout(false);
            ZonesContextMenuStrip.ResumeLayout(false);
            ZonesPanel.ResumeLayout(false);
            ZonesPanel.PerformLayout();
            FreeZonesContextMenuStrip.ResumeLayout(false);
            AriadnaGroupBox.ResumeLayout(false);
            AriadnaGroupBox.PerformLayout();
            ((ISupportInitialize)AriadnaAddressNumericUpDown).EndInit();
            ((ISupportInitialize)PostNumericUpDown).EndInit();
            ResumeLayout(false);
        }
    }
}
