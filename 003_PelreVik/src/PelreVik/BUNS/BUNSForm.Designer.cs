namespace PelreVik
{
    partial class BUNSForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
            PelreVikMain.AddUserLogEntry(string.Format("BUNSForm: Dispose {0}", System.GC.GetTotalMemory(false)));
            System.GC.SuppressFinalize(this);
            PelreVikMain.AddUserLogEntry(string.Format("BUNSForm: Dispose {0}", System.GC.GetTotalMemory(true)));
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BUNSForm));
            this.CommonGroupBox = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.numericUpDown1 = new System.Windows.Forms.NumericUpDown();
            this.AddressNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.e_label5 = new System.Windows.Forms.Label();
            this.ipMaskrdControl3 = new IPAddressControlLib.IPAddressControl();
            this.ipMaskrdControl2 = new IPAddressControlLib.IPAddressControl();
            this.e_label4 = new System.Windows.Forms.Label();
            this.ControlZoneLabel = new System.Windows.Forms.Label();
            this.ControlZoneComboBox = new System.Windows.Forms.ComboBox();
            this.e_label3 = new System.Windows.Forms.Label();
            this.AddZoneButton = new System.Windows.Forms.Button();
            this.ipAddressControl1 = new IPAddressControlLib.IPAddressControl();
            this.H6RadioButton = new System.Windows.Forms.RadioButton();
            this.e_label2 = new System.Windows.Forms.Label();
            this.ZonesButton = new System.Windows.Forms.Button();
            this.H3RadioButton = new System.Windows.Forms.RadioButton();
            this.AddressLabel = new System.Windows.Forms.Label();
            this.ModificationLabel = new System.Windows.Forms.Label();
            this.TextLabel = new System.Windows.Forms.Label();
            this.TextTextBox = new OLCControls.EditTextKodeByte();
            this.ModificationComboBox = new System.Windows.Forms.ComboBox();
            this.PumpStationStructureGroupBox = new System.Windows.Forms.GroupBox();
            this.Drive6TextBox = new OLCControls.EditTextKodeByte();
            this.Drive5TextBox = new OLCControls.EditTextKodeByte();
            this.Drive4TextBox = new OLCControls.EditTextKodeByte();
            this.Drive3TextBox = new OLCControls.EditTextKodeByte();
            this.Drive2TextBox = new OLCControls.EditTextKodeByte();
            this.Drive1TextBox = new OLCControls.EditTextKodeByte();
            this.BUNSGroupBox = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.Inp37StartDelayNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.rezJOCKEYCheckBox = new System.Windows.Forms.CheckBox();
            this.WaitConfirmTimeUnitLabel = new System.Windows.Forms.Label();
            this.DriveIntervalUnitLabel = new System.Windows.Forms.Label();
            this.ValveDelayUnitLabel = new System.Windows.Forms.Label();
            this.Inp37StartDelayUnitLabel = new System.Windows.Forms.Label();
            this.ValveDelayNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.DriveIntervalNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.WaitConfirmTimeNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.EKMStartDelayUnitLabel = new System.Windows.Forms.Label();
            this.Inp37StartDelayLabel = new System.Windows.Forms.Label();
            this.ValveDelayLabel = new System.Windows.Forms.Label();
            this.EKMStartDelayNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.RSStartDelayLabel = new System.Windows.Forms.Label();
            this.EKMStartDelayLabel = new System.Windows.Forms.Label();
            this.DriveIntervalLabel = new System.Windows.Forms.Label();
            this.RSStartDelayNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.RSStartDelayUnitLabel = new System.Windows.Forms.Label();
            this.ABOnStartCheckBox = new System.Windows.Forms.CheckBox();
            this.WaitConfirmTimeLabel = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.InputsGroupBox = new System.Windows.Forms.GroupBox();
            this.panel14 = new System.Windows.Forms.Panel();
            this.panel13 = new System.Windows.Forms.Panel();
            this.panel12 = new System.Windows.Forms.Panel();
            this.panel11 = new System.Windows.Forms.Panel();
            this.panel10 = new System.Windows.Forms.Panel();
            this.panel9 = new System.Windows.Forms.Panel();
            this.panel8 = new System.Windows.Forms.Panel();
            this.panel7 = new System.Windows.Forms.Panel();
            this.panel6 = new System.Windows.Forms.Panel();
            this.panel5 = new System.Windows.Forms.Panel();
            this.panel4 = new System.Windows.Forms.Panel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.InputsDigitTableControl = new OLCControls.DigitTableControl();
            this.CancelBtn = new System.Windows.Forms.Button();
            this.OKBtn = new System.Windows.Forms.Button();
            this.CommonGroupBox.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.AddressNumericUpDown)).BeginInit();
            this.PumpStationStructureGroupBox.SuspendLayout();
            this.BUNSGroupBox.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Inp37StartDelayNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ValveDelayNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DriveIntervalNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.WaitConfirmTimeNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.EKMStartDelayNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.RSStartDelayNumericUpDown)).BeginInit();
            this.InputsGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // CommonGroupBox
            // 
            this.CommonGroupBox.Controls.Add(this.tableLayoutPanel1);
            this.CommonGroupBox.Location = new System.Drawing.Point(12, 12);
            this.CommonGroupBox.Name = "CommonGroupBox";
            this.CommonGroupBox.Size = new System.Drawing.Size(232, 239);
            this.CommonGroupBox.TabIndex = 0;
            this.CommonGroupBox.TabStop = false;
            this.CommonGroupBox.Text = "Общие настройки";
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 3;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 51.49701F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 48.50299F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 71F));
            this.tableLayoutPanel1.Controls.Add(this.numericUpDown1, 1, 8);
            this.tableLayoutPanel1.Controls.Add(this.AddressNumericUpDown, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.e_label5, 0, 8);
            this.tableLayoutPanel1.Controls.Add(this.ipMaskrdControl3, 1, 7);
            this.tableLayoutPanel1.Controls.Add(this.ipMaskrdControl2, 1, 6);
            this.tableLayoutPanel1.Controls.Add(this.e_label4, 0, 7);
            this.tableLayoutPanel1.Controls.Add(this.ControlZoneLabel, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.ControlZoneComboBox, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.e_label3, 0, 6);
            this.tableLayoutPanel1.Controls.Add(this.AddZoneButton, 2, 1);
            this.tableLayoutPanel1.Controls.Add(this.ipAddressControl1, 1, 5);
            this.tableLayoutPanel1.Controls.Add(this.H6RadioButton, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.e_label2, 0, 5);
            this.tableLayoutPanel1.Controls.Add(this.ZonesButton, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.H3RadioButton, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.AddressLabel, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.ModificationLabel, 0, 2);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(3, 16);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 9;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 22F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 22F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(226, 220);
            this.tableLayoutPanel1.TabIndex = 9;
            // 
            // numericUpDown1
            // 
            this.numericUpDown1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.numericUpDown1.Enabled = false;
            this.numericUpDown1.Location = new System.Drawing.Point(82, 197);
            this.numericUpDown1.Maximum = new decimal(new int[] {
            66000,
            0,
            0,
            0});
            this.numericUpDown1.Name = "numericUpDown1";
            this.numericUpDown1.Size = new System.Drawing.Size(69, 20);
            this.numericUpDown1.TabIndex = 32;
            this.numericUpDown1.TabStop = false;
            this.numericUpDown1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.numericUpDown1.Visible = false;
            this.numericUpDown1.Leave += new System.EventHandler(this.numericUpDown1_Leave);
            // 
            // AddressNumericUpDown
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.AddressNumericUpDown, 2);
            this.AddressNumericUpDown.Location = new System.Drawing.Point(82, 3);
            this.AddressNumericUpDown.Maximum = new decimal(new int[] {
            60,
            0,
            0,
            0});
            this.AddressNumericUpDown.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.AddressNumericUpDown.Name = "AddressNumericUpDown";
            this.AddressNumericUpDown.Size = new System.Drawing.Size(115, 20);
            this.AddressNumericUpDown.TabIndex = 1;
            this.AddressNumericUpDown.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // e_label5
            // 
            this.e_label5.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.e_label5.AutoSize = true;
            this.e_label5.Enabled = false;
            this.e_label5.Location = new System.Drawing.Point(3, 200);
            this.e_label5.Name = "e_label5";
            this.e_label5.Size = new System.Drawing.Size(68, 13);
            this.e_label5.TabIndex = 29;
            this.e_label5.Text = "Локал. порт";
            this.e_label5.Visible = false;
            // 
            // ipMaskrdControl3
            // 
            this.ipMaskrdControl3.AllowInternalTab = false;
            this.ipMaskrdControl3.AutoHeight = true;
            this.ipMaskrdControl3.BackColor = System.Drawing.SystemColors.Window;
            this.ipMaskrdControl3.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.tableLayoutPanel1.SetColumnSpan(this.ipMaskrdControl3, 2);
            this.ipMaskrdControl3.Cursor = System.Windows.Forms.Cursors.IBeam;
            this.ipMaskrdControl3.Location = new System.Drawing.Point(82, 172);
            this.ipMaskrdControl3.MinimumSize = new System.Drawing.Size(87, 20);
            this.ipMaskrdControl3.Name = "ipMaskrdControl3";
            this.ipMaskrdControl3.ReadOnly = false;
            this.ipMaskrdControl3.Size = new System.Drawing.Size(121, 20);
            this.ipMaskrdControl3.TabIndex = 31;
            this.ipMaskrdControl3.Text = "...";
            this.ipMaskrdControl3.Enter += new System.EventHandler(this.ipMaskrdControl3_Enter);
            this.ipMaskrdControl3.Leave += new System.EventHandler(this.ipMaskrdControl3_Leave);
            // 
            // ipMaskrdControl2
            // 
            this.ipMaskrdControl2.AllowInternalTab = false;
            this.ipMaskrdControl2.AutoHeight = true;
            this.ipMaskrdControl2.BackColor = System.Drawing.SystemColors.Window;
            this.ipMaskrdControl2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.tableLayoutPanel1.SetColumnSpan(this.ipMaskrdControl2, 2);
            this.ipMaskrdControl2.Cursor = System.Windows.Forms.Cursors.IBeam;
            this.ipMaskrdControl2.Location = new System.Drawing.Point(82, 147);
            this.ipMaskrdControl2.MinimumSize = new System.Drawing.Size(87, 20);
            this.ipMaskrdControl2.Name = "ipMaskrdControl2";
            this.ipMaskrdControl2.ReadOnly = false;
            this.ipMaskrdControl2.Size = new System.Drawing.Size(121, 20);
            this.ipMaskrdControl2.TabIndex = 30;
            this.ipMaskrdControl2.Text = "...";
            this.ipMaskrdControl2.Leave += new System.EventHandler(this.ipMaskrdControl2_Leave);
            // 
            // e_label4
            // 
            this.e_label4.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.e_label4.AutoSize = true;
            this.e_label4.Location = new System.Drawing.Point(3, 175);
            this.e_label4.Name = "e_label4";
            this.e_label4.Size = new System.Drawing.Size(36, 13);
            this.e_label4.TabIndex = 28;
            this.e_label4.Text = "Шлюз";
            // 
            // ControlZoneLabel
            // 
            this.ControlZoneLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.ControlZoneLabel.AutoSize = true;
            this.ControlZoneLabel.Location = new System.Drawing.Point(3, 25);
            this.ControlZoneLabel.Name = "ControlZoneLabel";
            this.ControlZoneLabel.Size = new System.Drawing.Size(57, 25);
            this.ControlZoneLabel.TabIndex = 2;
            this.ControlZoneLabel.Text = "Зона контроля:";
            // 
            // ControlZoneComboBox
            // 
            this.ControlZoneComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ControlZoneComboBox.FormattingEnabled = true;
            this.ControlZoneComboBox.Location = new System.Drawing.Point(82, 28);
            this.ControlZoneComboBox.Name = "ControlZoneComboBox";
            this.ControlZoneComboBox.Size = new System.Drawing.Size(69, 21);
            this.ControlZoneComboBox.TabIndex = 3;
            this.ControlZoneComboBox.SelectedIndexChanged += new System.EventHandler(this.ControlZoneComboBox_SelectedIndexChanged);
            // 
            // e_label3
            // 
            this.e_label3.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.e_label3.AutoSize = true;
            this.e_label3.Location = new System.Drawing.Point(3, 150);
            this.e_label3.Name = "e_label3";
            this.e_label3.Size = new System.Drawing.Size(66, 13);
            this.e_label3.TabIndex = 27;
            this.e_label3.Text = "Маска сети";
            // 
            // AddZoneButton
            // 
            this.AddZoneButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.AddZoneButton.Image = ((System.Drawing.Image)(resources.GetObject("AddZoneButton.Image")));
            this.AddZoneButton.Location = new System.Drawing.Point(157, 28);
            this.AddZoneButton.Name = "AddZoneButton";
            this.AddZoneButton.Size = new System.Drawing.Size(20, 19);
            this.AddZoneButton.TabIndex = 10;
            this.AddZoneButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.AddZoneButton.UseVisualStyleBackColor = true;
            this.AddZoneButton.Click += new System.EventHandler(this.AddZoneButton_Click);
            // 
            // ipAddressControl1
            // 
            this.ipAddressControl1.AllowInternalTab = false;
            this.ipAddressControl1.AutoHeight = true;
            this.ipAddressControl1.BackColor = System.Drawing.SystemColors.Window;
            this.ipAddressControl1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.tableLayoutPanel1.SetColumnSpan(this.ipAddressControl1, 2);
            this.ipAddressControl1.Cursor = System.Windows.Forms.Cursors.IBeam;
            this.ipAddressControl1.Enabled = false;
            this.ipAddressControl1.Location = new System.Drawing.Point(82, 122);
            this.ipAddressControl1.MinimumSize = new System.Drawing.Size(87, 20);
            this.ipAddressControl1.Name = "ipAddressControl1";
            this.ipAddressControl1.ReadOnly = false;
            this.ipAddressControl1.Size = new System.Drawing.Size(121, 20);
            this.ipAddressControl1.TabIndex = 25;
            this.ipAddressControl1.Text = "...";
            this.ipAddressControl1.Visible = false;
            this.ipAddressControl1.Leave += new System.EventHandler(this.ipAddressControl1_Leave);
            // 
            // H6RadioButton
            // 
            this.H6RadioButton.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.H6RadioButton.AutoSize = true;
            this.H6RadioButton.Checked = true;
            this.H6RadioButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.H6RadioButton.Location = new System.Drawing.Point(3, 78);
            this.H6RadioButton.Name = "H6RadioButton";
            this.H6RadioButton.Size = new System.Drawing.Size(71, 16);
            this.H6RadioButton.TabIndex = 5;
            this.H6RadioButton.TabStop = true;
            this.H6RadioButton.Text = "БУНС-Н6";
            this.H6RadioButton.UseVisualStyleBackColor = true;
            // 
            // e_label2
            // 
            this.e_label2.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.e_label2.AutoSize = true;
            this.e_label2.Location = new System.Drawing.Point(3, 125);
            this.e_label2.Name = "e_label2";
            this.e_label2.Size = new System.Drawing.Size(50, 13);
            this.e_label2.TabIndex = 26;
            this.e_label2.Text = "IP адрес";
            this.e_label2.Visible = false;
            // 
            // ZonesButton
            // 
            this.ZonesButton.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.tableLayoutPanel1.SetColumnSpan(this.ZonesButton, 2);
            this.ZonesButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.ZonesButton.Location = new System.Drawing.Point(82, 85);
            this.ZonesButton.Name = "ZonesButton";
            this.tableLayoutPanel1.SetRowSpan(this.ZonesButton, 2);
            this.ZonesButton.Size = new System.Drawing.Size(121, 23);
            this.ZonesButton.TabIndex = 9;
            this.ZonesButton.Text = "Зоны срабатывания";
            this.ZonesButton.UseVisualStyleBackColor = true;
            // 
            // H3RadioButton
            // 
            this.H3RadioButton.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.H3RadioButton.AutoSize = true;
            this.H3RadioButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.H3RadioButton.Location = new System.Drawing.Point(3, 100);
            this.H3RadioButton.Name = "H3RadioButton";
            this.H3RadioButton.Size = new System.Drawing.Size(71, 16);
            this.H3RadioButton.TabIndex = 6;
            this.H3RadioButton.Text = "БУНС-Н3";
            this.H3RadioButton.UseVisualStyleBackColor = true;
            // 
            // AddressLabel
            // 
            this.AddressLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.AddressLabel.AutoSize = true;
            this.AddressLabel.Location = new System.Drawing.Point(3, 6);
            this.AddressLabel.Name = "AddressLabel";
            this.AddressLabel.Size = new System.Drawing.Size(41, 13);
            this.AddressLabel.TabIndex = 0;
            this.AddressLabel.Text = "Адрес:";
            // 
            // ModificationLabel
            // 
            this.ModificationLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.ModificationLabel.AutoSize = true;
            this.tableLayoutPanel1.SetColumnSpan(this.ModificationLabel, 2);
            this.ModificationLabel.Location = new System.Drawing.Point(3, 57);
            this.ModificationLabel.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.ModificationLabel.Name = "ModificationLabel";
            this.ModificationLabel.Size = new System.Drawing.Size(81, 13);
            this.ModificationLabel.TabIndex = 4;
            this.ModificationLabel.Text = "Модификация:";
            // 
            // TextLabel
            // 
            this.TextLabel.AutoSize = true;
            this.TextLabel.Location = new System.Drawing.Point(15, 391);
            this.TextLabel.Name = "TextLabel";
            this.TextLabel.Size = new System.Drawing.Size(60, 13);
            this.TextLabel.TabIndex = 7;
            this.TextLabel.Text = "Описание:";
            // 
            // TextTextBox
            // 
            this.TextTextBox.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.TextTextBox.Location = new System.Drawing.Point(81, 389);
            this.TextTextBox.Name = "TextTextBox";
            this.TextTextBox.Size = new System.Drawing.Size(366, 23);
            this.TextTextBox.TabIndex = 8;
            // 
            // ModificationComboBox
            // 
            this.ModificationComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ModificationComboBox.FormattingEnabled = true;
            this.ModificationComboBox.Location = new System.Drawing.Point(6, 19);
            this.ModificationComboBox.Name = "ModificationComboBox";
            this.ModificationComboBox.Size = new System.Drawing.Size(220, 21);
            this.ModificationComboBox.TabIndex = 0;
            // 
            // PumpStationStructureGroupBox
            // 
            this.PumpStationStructureGroupBox.Controls.Add(this.Drive6TextBox);
            this.PumpStationStructureGroupBox.Controls.Add(this.Drive5TextBox);
            this.PumpStationStructureGroupBox.Controls.Add(this.Drive4TextBox);
            this.PumpStationStructureGroupBox.Controls.Add(this.Drive3TextBox);
            this.PumpStationStructureGroupBox.Controls.Add(this.Drive2TextBox);
            this.PumpStationStructureGroupBox.Controls.Add(this.Drive1TextBox);
            this.PumpStationStructureGroupBox.Controls.Add(this.ModificationComboBox);
            this.PumpStationStructureGroupBox.Location = new System.Drawing.Point(12, 257);
            this.PumpStationStructureGroupBox.Name = "PumpStationStructureGroupBox";
            this.PumpStationStructureGroupBox.Size = new System.Drawing.Size(232, 123);
            this.PumpStationStructureGroupBox.TabIndex = 1;
            this.PumpStationStructureGroupBox.TabStop = false;
            this.PumpStationStructureGroupBox.Text = "Состав насосной станции";
            // 
            // Drive6TextBox
            // 
            this.Drive6TextBox.Location = new System.Drawing.Point(126, 97);
            this.Drive6TextBox.Name = "Drive6TextBox";
            this.Drive6TextBox.ReadOnly = true;
            this.Drive6TextBox.Size = new System.Drawing.Size(100, 20);
            this.Drive6TextBox.TabIndex = 6;
            this.Drive6TextBox.Text = "Пр. 6:";
            // 
            // Drive5TextBox
            // 
            this.Drive5TextBox.Location = new System.Drawing.Point(126, 71);
            this.Drive5TextBox.Name = "Drive5TextBox";
            this.Drive5TextBox.ReadOnly = true;
            this.Drive5TextBox.Size = new System.Drawing.Size(100, 20);
            this.Drive5TextBox.TabIndex = 5;
            this.Drive5TextBox.Text = "Пр. 5:";
            // 
            // Drive4TextBox
            // 
            this.Drive4TextBox.Location = new System.Drawing.Point(126, 46);
            this.Drive4TextBox.Name = "Drive4TextBox";
            this.Drive4TextBox.ReadOnly = true;
            this.Drive4TextBox.Size = new System.Drawing.Size(100, 20);
            this.Drive4TextBox.TabIndex = 4;
            this.Drive4TextBox.Text = "Пр. 4:";
            // 
            // Drive3TextBox
            // 
            this.Drive3TextBox.Location = new System.Drawing.Point(6, 98);
            this.Drive3TextBox.Name = "Drive3TextBox";
            this.Drive3TextBox.ReadOnly = true;
            this.Drive3TextBox.Size = new System.Drawing.Size(100, 20);
            this.Drive3TextBox.TabIndex = 3;
            this.Drive3TextBox.Text = "Пр. 3:";
            // 
            // Drive2TextBox
            // 
            this.Drive2TextBox.Location = new System.Drawing.Point(6, 72);
            this.Drive2TextBox.Name = "Drive2TextBox";
            this.Drive2TextBox.ReadOnly = true;
            this.Drive2TextBox.Size = new System.Drawing.Size(100, 20);
            this.Drive2TextBox.TabIndex = 2;
            this.Drive2TextBox.Text = "Пр. 2:";
            // 
            // Drive1TextBox
            // 
            this.Drive1TextBox.Location = new System.Drawing.Point(6, 46);
            this.Drive1TextBox.Name = "Drive1TextBox";
            this.Drive1TextBox.ReadOnly = true;
            this.Drive1TextBox.Size = new System.Drawing.Size(100, 20);
            this.Drive1TextBox.TabIndex = 1;
            this.Drive1TextBox.Text = "Пр. 1:";
            // 
            // BUNSGroupBox
            // 
            this.BUNSGroupBox.Controls.Add(this.tableLayoutPanel2);
            this.BUNSGroupBox.Controls.Add(this.label1);
            this.BUNSGroupBox.Location = new System.Drawing.Point(250, 12);
            this.BUNSGroupBox.Name = "BUNSGroupBox";
            this.BUNSGroupBox.Size = new System.Drawing.Size(395, 239);
            this.BUNSGroupBox.TabIndex = 2;
            this.BUNSGroupBox.TabStop = false;
            this.BUNSGroupBox.Text = "БУНС";
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.ColumnCount = 3;
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            this.tableLayoutPanel2.Controls.Add(this.Inp37StartDelayNumericUpDown, 1, 0);
            this.tableLayoutPanel2.Controls.Add(this.rezJOCKEYCheckBox, 0, 7);
            this.tableLayoutPanel2.Controls.Add(this.WaitConfirmTimeUnitLabel, 2, 4);
            this.tableLayoutPanel2.Controls.Add(this.DriveIntervalUnitLabel, 2, 5);
            this.tableLayoutPanel2.Controls.Add(this.ValveDelayUnitLabel, 2, 6);
            this.tableLayoutPanel2.Controls.Add(this.Inp37StartDelayUnitLabel, 2, 0);
            this.tableLayoutPanel2.Controls.Add(this.ValveDelayNumericUpDown, 1, 6);
            this.tableLayoutPanel2.Controls.Add(this.DriveIntervalNumericUpDown, 1, 5);
            this.tableLayoutPanel2.Controls.Add(this.WaitConfirmTimeNumericUpDown, 1, 4);
            this.tableLayoutPanel2.Controls.Add(this.EKMStartDelayUnitLabel, 2, 2);
            this.tableLayoutPanel2.Controls.Add(this.Inp37StartDelayLabel, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.ValveDelayLabel, 0, 6);
            this.tableLayoutPanel2.Controls.Add(this.EKMStartDelayNumericUpDown, 1, 2);
            this.tableLayoutPanel2.Controls.Add(this.RSStartDelayLabel, 0, 1);
            this.tableLayoutPanel2.Controls.Add(this.EKMStartDelayLabel, 0, 2);
            this.tableLayoutPanel2.Controls.Add(this.DriveIntervalLabel, 0, 5);
            this.tableLayoutPanel2.Controls.Add(this.RSStartDelayNumericUpDown, 1, 1);
            this.tableLayoutPanel2.Controls.Add(this.RSStartDelayUnitLabel, 2, 1);
            this.tableLayoutPanel2.Controls.Add(this.ABOnStartCheckBox, 0, 3);
            this.tableLayoutPanel2.Controls.Add(this.WaitConfirmTimeLabel, 0, 4);
            this.tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel2.Location = new System.Drawing.Point(3, 16);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 9;
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tableLayoutPanel2.Size = new System.Drawing.Size(389, 220);
            this.tableLayoutPanel2.TabIndex = 21;
            // 
            // Inp37StartDelayNumericUpDown
            // 
            this.Inp37StartDelayNumericUpDown.Location = new System.Drawing.Point(272, 3);
            this.Inp37StartDelayNumericUpDown.Maximum = new decimal(new int[] {
            150,
            0,
            0,
            0});
            this.Inp37StartDelayNumericUpDown.Name = "Inp37StartDelayNumericUpDown";
            this.Inp37StartDelayNumericUpDown.Size = new System.Drawing.Size(74, 20);
            this.Inp37StartDelayNumericUpDown.TabIndex = 1;
            this.Inp37StartDelayNumericUpDown.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // rezJOCKEYCheckBox
            // 
            this.rezJOCKEYCheckBox.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.rezJOCKEYCheckBox.AutoSize = true;
            this.rezJOCKEYCheckBox.Enabled = false;
            this.rezJOCKEYCheckBox.Location = new System.Drawing.Point(3, 179);
            this.rezJOCKEYCheckBox.Name = "rezJOCKEYCheckBox";
            this.rezJOCKEYCheckBox.Size = new System.Drawing.Size(212, 17);
            this.rezJOCKEYCheckBox.TabIndex = 20;
            this.rezJOCKEYCheckBox.Text = "Резервирование задвижек на вводе";
            this.rezJOCKEYCheckBox.UseVisualStyleBackColor = true;
            this.rezJOCKEYCheckBox.CheckedChanged += new System.EventHandler(this.rezJOCKEYCheckBox_CheckedChanged);
            // 
            // WaitConfirmTimeUnitLabel
            // 
            this.WaitConfirmTimeUnitLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.WaitConfirmTimeUnitLabel.AutoSize = true;
            this.WaitConfirmTimeUnitLabel.Location = new System.Drawing.Point(352, 106);
            this.WaitConfirmTimeUnitLabel.Name = "WaitConfirmTimeUnitLabel";
            this.WaitConfirmTimeUnitLabel.Size = new System.Drawing.Size(28, 13);
            this.WaitConfirmTimeUnitLabel.TabIndex = 12;
            this.WaitConfirmTimeUnitLabel.Text = "сек.";
            // 
            // DriveIntervalUnitLabel
            // 
            this.DriveIntervalUnitLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.DriveIntervalUnitLabel.AutoSize = true;
            this.DriveIntervalUnitLabel.Location = new System.Drawing.Point(352, 131);
            this.DriveIntervalUnitLabel.Name = "DriveIntervalUnitLabel";
            this.DriveIntervalUnitLabel.Size = new System.Drawing.Size(28, 13);
            this.DriveIntervalUnitLabel.TabIndex = 15;
            this.DriveIntervalUnitLabel.Text = "сек.";
            // 
            // ValveDelayUnitLabel
            // 
            this.ValveDelayUnitLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.ValveDelayUnitLabel.AutoSize = true;
            this.ValveDelayUnitLabel.Location = new System.Drawing.Point(352, 156);
            this.ValveDelayUnitLabel.Name = "ValveDelayUnitLabel";
            this.ValveDelayUnitLabel.Size = new System.Drawing.Size(28, 13);
            this.ValveDelayUnitLabel.TabIndex = 18;
            this.ValveDelayUnitLabel.Text = "сек.";
            // 
            // Inp37StartDelayUnitLabel
            // 
            this.Inp37StartDelayUnitLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.Inp37StartDelayUnitLabel.AutoSize = true;
            this.Inp37StartDelayUnitLabel.Location = new System.Drawing.Point(352, 6);
            this.Inp37StartDelayUnitLabel.Name = "Inp37StartDelayUnitLabel";
            this.Inp37StartDelayUnitLabel.Size = new System.Drawing.Size(28, 13);
            this.Inp37StartDelayUnitLabel.TabIndex = 2;
            this.Inp37StartDelayUnitLabel.Text = "сек.";
            // 
            // ValveDelayNumericUpDown
            // 
            this.ValveDelayNumericUpDown.Location = new System.Drawing.Point(272, 153);
            this.ValveDelayNumericUpDown.Maximum = new decimal(new int[] {
            150,
            0,
            0,
            0});
            this.ValveDelayNumericUpDown.Name = "ValveDelayNumericUpDown";
            this.ValveDelayNumericUpDown.Size = new System.Drawing.Size(74, 20);
            this.ValveDelayNumericUpDown.TabIndex = 17;
            this.ValveDelayNumericUpDown.Value = new decimal(new int[] {
            20,
            0,
            0,
            0});
            // 
            // DriveIntervalNumericUpDown
            // 
            this.DriveIntervalNumericUpDown.Location = new System.Drawing.Point(272, 128);
            this.DriveIntervalNumericUpDown.Maximum = new decimal(new int[] {
            40,
            0,
            0,
            0});
            this.DriveIntervalNumericUpDown.Minimum = new decimal(new int[] {
            4,
            0,
            0,
            0});
            this.DriveIntervalNumericUpDown.Name = "DriveIntervalNumericUpDown";
            this.DriveIntervalNumericUpDown.Size = new System.Drawing.Size(74, 20);
            this.DriveIntervalNumericUpDown.TabIndex = 14;
            this.DriveIntervalNumericUpDown.Value = new decimal(new int[] {
            4,
            0,
            0,
            0});
            // 
            // WaitConfirmTimeNumericUpDown
            // 
            this.WaitConfirmTimeNumericUpDown.Location = new System.Drawing.Point(272, 103);
            this.WaitConfirmTimeNumericUpDown.Maximum = new decimal(new int[] {
            150,
            0,
            0,
            0});
            this.WaitConfirmTimeNumericUpDown.Minimum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.WaitConfirmTimeNumericUpDown.Name = "WaitConfirmTimeNumericUpDown";
            this.WaitConfirmTimeNumericUpDown.Size = new System.Drawing.Size(74, 20);
            this.WaitConfirmTimeNumericUpDown.TabIndex = 11;
            this.WaitConfirmTimeNumericUpDown.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
            // 
            // EKMStartDelayUnitLabel
            // 
            this.EKMStartDelayUnitLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.EKMStartDelayUnitLabel.AutoSize = true;
            this.EKMStartDelayUnitLabel.Location = new System.Drawing.Point(352, 56);
            this.EKMStartDelayUnitLabel.Name = "EKMStartDelayUnitLabel";
            this.EKMStartDelayUnitLabel.Size = new System.Drawing.Size(28, 13);
            this.EKMStartDelayUnitLabel.TabIndex = 8;
            this.EKMStartDelayUnitLabel.Text = "сек.";
            // 
            // Inp37StartDelayLabel
            // 
            this.Inp37StartDelayLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.Inp37StartDelayLabel.AutoSize = true;
            this.Inp37StartDelayLabel.Location = new System.Drawing.Point(3, 6);
            this.Inp37StartDelayLabel.Name = "Inp37StartDelayLabel";
            this.Inp37StartDelayLabel.Size = new System.Drawing.Size(154, 13);
            this.Inp37StartDelayLabel.TabIndex = 0;
            this.Inp37StartDelayLabel.Text = "Задержка пуска по входу 37:";
            // 
            // ValveDelayLabel
            // 
            this.ValveDelayLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.ValveDelayLabel.Location = new System.Drawing.Point(3, 156);
            this.ValveDelayLabel.Name = "ValveDelayLabel";
            this.ValveDelayLabel.Size = new System.Drawing.Size(263, 13);
            this.ValveDelayLabel.TabIndex = 16;
            this.ValveDelayLabel.Text = "Задержка пуска после начала открытия задвижки:";
            // 
            // EKMStartDelayNumericUpDown
            // 
            this.EKMStartDelayNumericUpDown.Location = new System.Drawing.Point(272, 53);
            this.EKMStartDelayNumericUpDown.Maximum = new decimal(new int[] {
            150,
            0,
            0,
            0});
            this.EKMStartDelayNumericUpDown.Name = "EKMStartDelayNumericUpDown";
            this.EKMStartDelayNumericUpDown.Size = new System.Drawing.Size(74, 20);
            this.EKMStartDelayNumericUpDown.TabIndex = 7;
            this.EKMStartDelayNumericUpDown.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // RSStartDelayLabel
            // 
            this.RSStartDelayLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.RSStartDelayLabel.AutoSize = true;
            this.RSStartDelayLabel.Location = new System.Drawing.Point(3, 31);
            this.RSStartDelayLabel.Name = "RSStartDelayLabel";
            this.RSStartDelayLabel.Size = new System.Drawing.Size(147, 13);
            this.RSStartDelayLabel.TabIndex = 3;
            this.RSStartDelayLabel.Text = "Задержка пуска по RS-485:";
            // 
            // EKMStartDelayLabel
            // 
            this.EKMStartDelayLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.EKMStartDelayLabel.AutoSize = true;
            this.EKMStartDelayLabel.Location = new System.Drawing.Point(3, 56);
            this.EKMStartDelayLabel.Name = "EKMStartDelayLabel";
            this.EKMStartDelayLabel.Size = new System.Drawing.Size(201, 13);
            this.EKMStartDelayLabel.TabIndex = 6;
            this.EKMStartDelayLabel.Text = "Задержка гидропуска (входы 30 и 31):";
            // 
            // DriveIntervalLabel
            // 
            this.DriveIntervalLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.DriveIntervalLabel.AutoSize = true;
            this.DriveIntervalLabel.Location = new System.Drawing.Point(3, 131);
            this.DriveIntervalLabel.Name = "DriveIntervalLabel";
            this.DriveIntervalLabel.Size = new System.Drawing.Size(142, 13);
            this.DriveIntervalLabel.TabIndex = 13;
            this.DriveIntervalLabel.Text = "Интервал пуска приводов:";
            // 
            // RSStartDelayNumericUpDown
            // 
            this.RSStartDelayNumericUpDown.Location = new System.Drawing.Point(272, 28);
            this.RSStartDelayNumericUpDown.Maximum = new decimal(new int[] {
            150,
            0,
            0,
            0});
            this.RSStartDelayNumericUpDown.Name = "RSStartDelayNumericUpDown";
            this.RSStartDelayNumericUpDown.Size = new System.Drawing.Size(74, 20);
            this.RSStartDelayNumericUpDown.TabIndex = 4;
            this.RSStartDelayNumericUpDown.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // RSStartDelayUnitLabel
            // 
            this.RSStartDelayUnitLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.RSStartDelayUnitLabel.AutoSize = true;
            this.RSStartDelayUnitLabel.Location = new System.Drawing.Point(352, 31);
            this.RSStartDelayUnitLabel.Name = "RSStartDelayUnitLabel";
            this.RSStartDelayUnitLabel.Size = new System.Drawing.Size(28, 13);
            this.RSStartDelayUnitLabel.TabIndex = 5;
            this.RSStartDelayUnitLabel.Text = "сек.";
            // 
            // ABOnStartCheckBox
            // 
            this.ABOnStartCheckBox.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.ABOnStartCheckBox.AutoSize = true;
            this.ABOnStartCheckBox.Checked = true;
            this.ABOnStartCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ABOnStartCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.ABOnStartCheckBox.Location = new System.Drawing.Point(3, 79);
            this.ABOnStartCheckBox.Name = "ABOnStartCheckBox";
            this.ABOnStartCheckBox.Size = new System.Drawing.Size(219, 17);
            this.ABOnStartCheckBox.TabIndex = 9;
            this.ABOnStartCheckBox.Text = "Переходить на аккумулятор при пуске";
            this.ABOnStartCheckBox.UseVisualStyleBackColor = true;
            // 
            // WaitConfirmTimeLabel
            // 
            this.WaitConfirmTimeLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.WaitConfirmTimeLabel.AutoSize = true;
            this.WaitConfirmTimeLabel.Location = new System.Drawing.Point(3, 106);
            this.WaitConfirmTimeLabel.Name = "WaitConfirmTimeLabel";
            this.WaitConfirmTimeLabel.Size = new System.Drawing.Size(158, 13);
            this.WaitConfirmTimeLabel.TabIndex = 10;
            this.WaitConfirmTimeLabel.Text = "Ждать подтверждения пуска:";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Enabled = false;
            this.label1.Location = new System.Drawing.Point(8, 201);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(0, 13);
            this.label1.TabIndex = 19;
            // 
            // InputsGroupBox
            // 
            this.InputsGroupBox.Controls.Add(this.panel14);
            this.InputsGroupBox.Controls.Add(this.panel13);
            this.InputsGroupBox.Controls.Add(this.panel12);
            this.InputsGroupBox.Controls.Add(this.panel11);
            this.InputsGroupBox.Controls.Add(this.panel10);
            this.InputsGroupBox.Controls.Add(this.panel9);
            this.InputsGroupBox.Controls.Add(this.panel8);
            this.InputsGroupBox.Controls.Add(this.panel7);
            this.InputsGroupBox.Controls.Add(this.panel6);
            this.InputsGroupBox.Controls.Add(this.panel5);
            this.InputsGroupBox.Controls.Add(this.panel4);
            this.InputsGroupBox.Controls.Add(this.panel3);
            this.InputsGroupBox.Controls.Add(this.panel2);
            this.InputsGroupBox.Controls.Add(this.panel1);
            this.InputsGroupBox.Controls.Add(this.InputsDigitTableControl);
            this.InputsGroupBox.Location = new System.Drawing.Point(249, 257);
            this.InputsGroupBox.Name = "InputsGroupBox";
            this.InputsGroupBox.Size = new System.Drawing.Size(396, 124);
            this.InputsGroupBox.TabIndex = 3;
            this.InputsGroupBox.TabStop = false;
            this.InputsGroupBox.Text = "Входы (установите выделение для НЗ входов)";
            // 
            // panel14
            // 
            this.panel14.Location = new System.Drawing.Point(318, 71);
            this.panel14.Name = "panel14";
            this.panel14.Size = new System.Drawing.Size(36, 23);
            this.panel14.TabIndex = 14;
            this.panel14.Visible = false;
            // 
            // panel13
            // 
            this.panel13.Location = new System.Drawing.Point(279, 71);
            this.panel13.Name = "panel13";
            this.panel13.Size = new System.Drawing.Size(36, 23);
            this.panel13.TabIndex = 13;
            this.panel13.Visible = false;
            // 
            // panel12
            // 
            this.panel12.Location = new System.Drawing.Point(240, 71);
            this.panel12.Name = "panel12";
            this.panel12.Size = new System.Drawing.Size(36, 23);
            this.panel12.TabIndex = 12;
            this.panel12.Visible = false;
            // 
            // panel11
            // 
            this.panel11.Location = new System.Drawing.Point(201, 71);
            this.panel11.Name = "panel11";
            this.panel11.Size = new System.Drawing.Size(36, 23);
            this.panel11.TabIndex = 11;
            this.panel11.Visible = false;
            // 
            // panel10
            // 
            this.panel10.Location = new System.Drawing.Point(162, 71);
            this.panel10.Name = "panel10";
            this.panel10.Size = new System.Drawing.Size(36, 23);
            this.panel10.TabIndex = 10;
            this.panel10.Visible = false;
            // 
            // panel9
            // 
            this.panel9.Location = new System.Drawing.Point(123, 71);
            this.panel9.Name = "panel9";
            this.panel9.Size = new System.Drawing.Size(36, 23);
            this.panel9.TabIndex = 9;
            this.panel9.Visible = false;
            // 
            // panel8
            // 
            this.panel8.Location = new System.Drawing.Point(84, 71);
            this.panel8.Name = "panel8";
            this.panel8.Size = new System.Drawing.Size(36, 23);
            this.panel8.TabIndex = 8;
            this.panel8.Visible = false;
            // 
            // panel7
            // 
            this.panel7.Location = new System.Drawing.Point(45, 71);
            this.panel7.Name = "panel7";
            this.panel7.Size = new System.Drawing.Size(36, 23);
            this.panel7.TabIndex = 7;
            this.panel7.Visible = false;
            // 
            // panel6
            // 
            this.panel6.Location = new System.Drawing.Point(5, 71);
            this.panel6.Name = "panel6";
            this.panel6.Size = new System.Drawing.Size(37, 23);
            this.panel6.TabIndex = 6;
            this.panel6.Visible = false;
            // 
            // panel5
            // 
            this.panel5.Location = new System.Drawing.Point(357, 45);
            this.panel5.Name = "panel5";
            this.panel5.Size = new System.Drawing.Size(34, 23);
            this.panel5.TabIndex = 5;
            this.panel5.Visible = false;
            // 
            // panel4
            // 
            this.panel4.Location = new System.Drawing.Point(318, 45);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(36, 23);
            this.panel4.TabIndex = 4;
            this.panel4.Visible = false;
            // 
            // panel3
            // 
            this.panel3.Location = new System.Drawing.Point(279, 45);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(36, 23);
            this.panel3.TabIndex = 3;
            this.panel3.Visible = false;
            // 
            // panel2
            // 
            this.panel2.Location = new System.Drawing.Point(201, 45);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(36, 23);
            this.panel2.TabIndex = 2;
            this.panel2.Visible = false;
            // 
            // panel1
            // 
            this.panel1.Location = new System.Drawing.Point(162, 45);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(36, 23);
            this.panel1.TabIndex = 1;
            this.panel1.Visible = false;
            // 
            // InputsDigitTableControl
            // 
            this.InputsDigitTableControl.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.InputsDigitTableControl.CheckedColor = System.Drawing.Color.DarkGray;
            this.InputsDigitTableControl.ColumnCount = 10;
            this.InputsDigitTableControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.InputsDigitTableControl.GridColor = System.Drawing.Color.Black;
            this.InputsDigitTableControl.IncrementDirection = System.Windows.Forms.Orientation.Horizontal;
            this.InputsDigitTableControl.Location = new System.Drawing.Point(3, 16);
            this.InputsDigitTableControl.Name = "InputsDigitTableControl";
            this.InputsDigitTableControl.RowCount = 4;
            this.InputsDigitTableControl.Size = new System.Drawing.Size(390, 104);
            this.InputsDigitTableControl.TabIndex = 0;
            // 
            // CancelBtn
            // 
            this.CancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CancelBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.CancelBtn.Location = new System.Drawing.Point(557, 389);
            this.CancelBtn.Name = "CancelBtn";
            this.CancelBtn.Size = new System.Drawing.Size(75, 23);
            this.CancelBtn.TabIndex = 5;
            this.CancelBtn.Text = "Отмена";
            this.CancelBtn.UseVisualStyleBackColor = true;
            // 
            // OKBtn
            // 
            this.OKBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.OKBtn.Location = new System.Drawing.Point(476, 389);
            this.OKBtn.Name = "OKBtn";
            this.OKBtn.Size = new System.Drawing.Size(75, 23);
            this.OKBtn.TabIndex = 4;
            this.OKBtn.Text = "ОК";
            this.OKBtn.UseVisualStyleBackColor = true;
            this.OKBtn.Click += new System.EventHandler(this.OKBtn_Click);
            // 
            // BUNSForm
            // 
            this.AcceptButton = this.OKBtn;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.CancelBtn;
            this.ClientSize = new System.Drawing.Size(652, 427);
            this.Controls.Add(this.OKBtn);
            this.Controls.Add(this.CancelBtn);
            this.Controls.Add(this.InputsGroupBox);
            this.Controls.Add(this.BUNSGroupBox);
            this.Controls.Add(this.PumpStationStructureGroupBox);
            this.Controls.Add(this.TextLabel);
            this.Controls.Add(this.TextTextBox);
            this.Controls.Add(this.CommonGroupBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "BUNSForm";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "БУНС-Н: *";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.BUNSForm_FormClosing);
            this.Shown += new System.EventHandler(this.BUNSForm_Shown);
            this.CommonGroupBox.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.AddressNumericUpDown)).EndInit();
            this.PumpStationStructureGroupBox.ResumeLayout(false);
            this.PumpStationStructureGroupBox.PerformLayout();
            this.BUNSGroupBox.ResumeLayout(false);
            this.BUNSGroupBox.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Inp37StartDelayNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ValveDelayNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DriveIntervalNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.WaitConfirmTimeNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.EKMStartDelayNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.RSStartDelayNumericUpDown)).EndInit();
            this.InputsGroupBox.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.GroupBox CommonGroupBox;
        private System.Windows.Forms.NumericUpDown AddressNumericUpDown;
        private System.Windows.Forms.Label AddressLabel;
        private System.Windows.Forms.ComboBox ControlZoneComboBox;
        private System.Windows.Forms.Label ControlZoneLabel;
        private System.Windows.Forms.ComboBox ModificationComboBox;
        private System.Windows.Forms.GroupBox PumpStationStructureGroupBox;
        private System.Windows.Forms.RadioButton H3RadioButton;
        private System.Windows.Forms.RadioButton H6RadioButton;
        private System.Windows.Forms.Label ModificationLabel;
        private System.Windows.Forms.GroupBox BUNSGroupBox;
        private System.Windows.Forms.Label Inp37StartDelayLabel;
        private System.Windows.Forms.CheckBox ABOnStartCheckBox;
        private System.Windows.Forms.NumericUpDown Inp37StartDelayNumericUpDown;
        private System.Windows.Forms.NumericUpDown WaitConfirmTimeNumericUpDown;
        private System.Windows.Forms.Label WaitConfirmTimeLabel;
        private System.Windows.Forms.Label Inp37StartDelayUnitLabel;
        private System.Windows.Forms.Label WaitConfirmTimeUnitLabel;
        private System.Windows.Forms.Label DriveIntervalUnitLabel;
        private System.Windows.Forms.Label DriveIntervalLabel;
        private System.Windows.Forms.NumericUpDown DriveIntervalNumericUpDown;
        private System.Windows.Forms.Label ValveDelayUnitLabel;
        private System.Windows.Forms.Label ValveDelayLabel;
        private System.Windows.Forms.NumericUpDown ValveDelayNumericUpDown;
        private System.Windows.Forms.GroupBox InputsGroupBox;
        private OLCControls.DigitTableControl InputsDigitTableControl;
        private System.Windows.Forms.Button CancelBtn;
        private System.Windows.Forms.Button OKBtn;
        private System.Windows.Forms.Button ZonesButton;
        private System.Windows.Forms.Label RSStartDelayUnitLabel;
        private System.Windows.Forms.NumericUpDown RSStartDelayNumericUpDown;
        private System.Windows.Forms.Label RSStartDelayLabel;
        private System.Windows.Forms.Label EKMStartDelayUnitLabel;
        private System.Windows.Forms.NumericUpDown EKMStartDelayNumericUpDown;
        private System.Windows.Forms.Label EKMStartDelayLabel;
        private OLCControls.EditTextKodeByte Drive1TextBox;
        private OLCControls.EditTextKodeByte Drive6TextBox;
        private OLCControls.EditTextKodeByte Drive5TextBox;
        private OLCControls.EditTextKodeByte Drive4TextBox;
        private OLCControls.EditTextKodeByte Drive3TextBox;
        private OLCControls.EditTextKodeByte Drive2TextBox;
        private OLCControls.EditTextKodeByte TextTextBox;
        private System.Windows.Forms.Label TextLabel;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel panel5;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Panel panel7;
        private System.Windows.Forms.Panel panel6;
        private System.Windows.Forms.Panel panel14;
        private System.Windows.Forms.Panel panel13;
        private System.Windows.Forms.Panel panel12;
        private System.Windows.Forms.Panel panel11;
        private System.Windows.Forms.Panel panel10;
        private System.Windows.Forms.Panel panel9;
        private System.Windows.Forms.Panel panel8;
        private System.Windows.Forms.Button AddZoneButton;
        private System.Windows.Forms.NumericUpDown numericUpDown1;
        private IPAddressControlLib.IPAddressControl ipMaskrdControl3;
        private IPAddressControlLib.IPAddressControl ipMaskrdControl2;
        private System.Windows.Forms.Label e_label5;
        private System.Windows.Forms.Label e_label4;
        private System.Windows.Forms.Label e_label3;
        private System.Windows.Forms.Label e_label2;
        private IPAddressControlLib.IPAddressControl ipAddressControl1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.CheckBox rezJOCKEYCheckBox;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
    }
}
