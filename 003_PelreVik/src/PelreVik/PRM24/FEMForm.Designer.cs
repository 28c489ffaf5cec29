using System;

namespace PelreVik.PRM24
{
    partial class FEMForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
            PelreVikMain.AddUserLogEntry(String.Format("FEMForm: Dispose {0}", GC.GetTotalMemory(false)));
            GC.SuppressFinalize(this);
            PelreVikMain.AddUserLogEntry(String.Format("FEMForm: Dispose {0}", GC.GetTotalMemory(true)));
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FEMForm));
            this.NetActivationButton = new System.Windows.Forms.Button();
            this.LoopIgnoreTimeLabel1 = new System.Windows.Forms.Label();
            this.StartLoopsGroupBox = new System.Windows.Forms.GroupBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.numericUpDown2 = new System.Windows.Forms.NumericUpDown();
            this.label5 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.rbPrimaryBallon = new System.Windows.Forms.RadioButton();
            this.rbStartReserve = new System.Windows.Forms.RadioButton();
            this.ActivationOnResetCheckBox = new System.Windows.Forms.CheckBox();
            this.Loop13TextBox = new OLCControls.EditTextKodeByte();
            this.Loop12TextBox = new OLCControls.EditTextKodeByte();
            this.Loop13CheckBox = new System.Windows.Forms.CheckBox();
            this.Loop12CheckBox = new System.Windows.Forms.CheckBox();
            this.LoopIgnoreTimeLabel2 = new System.Windows.Forms.Label();
            this.LoopIgnoreTimeNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.LoopIgnoreTimeLabel = new System.Windows.Forms.Label();
            this.LoopResetTimeLabel1 = new System.Windows.Forms.Label();
            this.LoopResetTimeLabel2 = new System.Windows.Forms.Label();
            this.LoopResetTimeNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.LoopResetTimeLabel = new System.Windows.Forms.Label();
            this.StartConfirmTimeLabel2 = new System.Windows.Forms.Label();
            this.ExtinguishGroupBox = new System.Windows.Forms.GroupBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.cbFireEquipment = new System.Windows.Forms.ComboBox();
            this.rbDefaultPower = new System.Windows.Forms.RadioButton();
            this.rbPNZFire = new System.Windows.Forms.RadioButton();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.checkTO = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.EqDurationNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.EqDurationLabel = new System.Windows.Forms.Label();
            this.cbManegmentTO = new System.Windows.Forms.ComboBox();
            this.StartPulsesIntervalLabel = new System.Windows.Forms.Label();
            this.StartPulsesIntervalNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.StartPulsesDurationLabel = new System.Windows.Forms.Label();
            this.StartPulsesDurationNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.EvTimeNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.EvTimeLabel = new System.Windows.Forms.Label();
            this.FEMExtinguishControl = new OLCControls.FEMExtinguishControl();
            this.StartConfirmTimeNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.ControlZoneLabel = new System.Windows.Forms.Label();
            this.FD2inAnyRadioButton = new System.Windows.Forms.RadioButton();
            this.FD2in3RadioButton = new System.Windows.Forms.RadioButton();
            this.FD2in1RadioButton = new System.Windows.Forms.RadioButton();
            this.FireDecisionLabel = new System.Windows.Forms.Label();
            this.EquipmentConfirmCheckBox = new System.Windows.Forms.CheckBox();
            this.StartConfirmCheckBox = new System.Windows.Forms.CheckBox();
            this.SignalCircuitsGroupBox = new System.Windows.Forms.GroupBox();
            this.label6 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.cbNR8 = new System.Windows.Forms.CheckBox();
            this.cbNZ8 = new System.Windows.Forms.CheckBox();
            this.cbNR7 = new System.Windows.Forms.CheckBox();
            this.cbNZ7 = new System.Windows.Forms.CheckBox();
            this.cbNR4 = new System.Windows.Forms.CheckBox();
            this.cbNZ4 = new System.Windows.Forms.CheckBox();
            this.cbNR3 = new System.Windows.Forms.CheckBox();
            this.cbNZ3 = new System.Windows.Forms.CheckBox();
            this.cbNR2 = new System.Windows.Forms.CheckBox();
            this.cbNZ2 = new System.Windows.Forms.CheckBox();
            this.cbNR1 = new System.Windows.Forms.CheckBox();
            this.cbNZ1 = new System.Windows.Forms.CheckBox();
            this.Loop6ReaskCheckBox = new System.Windows.Forms.CheckBox();
            this.Loop11TextBox = new OLCControls.EditTextKodeByte();
            this.Loop10TextBox = new OLCControls.EditTextKodeByte();
            this.Loop9TextBox = new OLCControls.EditTextKodeByte();
            this.Loop8TextBox = new OLCControls.EditTextKodeByte();
            this.Loop7TextBox = new OLCControls.EditTextKodeByte();
            this.Loop6TextBox = new OLCControls.EditTextKodeByte();
            this.Loop5TextBox = new OLCControls.EditTextKodeByte();
            this.Loop4TextBox = new OLCControls.EditTextKodeByte();
            this.UserLoopSetupButton = new System.Windows.Forms.Button();
            this.Loop11CheckBox = new System.Windows.Forms.CheckBox();
            this.Loop10CheckBox = new System.Windows.Forms.CheckBox();
            this.Loop9CheckBox = new System.Windows.Forms.CheckBox();
            this.Loop8CheckBox = new System.Windows.Forms.CheckBox();
            this.Loop5ReaskCheckBox = new System.Windows.Forms.CheckBox();
            this.Loop4ReaskCheckBox = new System.Windows.Forms.CheckBox();
            this.Loop7CheckBox = new System.Windows.Forms.CheckBox();
            this.Loop6CheckBox = new System.Windows.Forms.CheckBox();
            this.Loop5CheckBox = new System.Windows.Forms.CheckBox();
            this.Loop4CheckBox = new System.Windows.Forms.CheckBox();
            this.lbTO = new System.Windows.Forms.Label();
            this.nudTO = new System.Windows.Forms.NumericUpDown();
            this.cbTO = new System.Windows.Forms.CheckBox();
            this.FEMAdrLabel = new System.Windows.Forms.Label();
            this.NotifyCircuitsGroupBox = new System.Windows.Forms.GroupBox();
            this.Loop3TextBox = new OLCControls.EditTextKodeByte();
            this.Loop3CheckBox = new System.Windows.Forms.CheckBox();
            this.Loop2CheckBox = new System.Windows.Forms.CheckBox();
            this.Loop2TextBox = new OLCControls.EditTextKodeByte();
            this.Loop1CheckBox = new System.Windows.Forms.CheckBox();
            this.Loop0CheckBox = new System.Windows.Forms.CheckBox();
            this.Loop1TextBox = new OLCControls.EditTextKodeByte();
            this.Loop0TextBox = new OLCControls.EditTextKodeByte();
            this.FEMGroupBox = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.e_label5 = new System.Windows.Forms.Label();
            this.numericUpDown1 = new System.Windows.Forms.NumericUpDown();
            this.e_label3 = new System.Windows.Forms.Label();
            this.ipMaskrdControl3 = new IPAddressControlLib.IPAddressControl();
            this.e_label4 = new System.Windows.Forms.Label();
            this.e_label2 = new System.Windows.Forms.Label();
            this.ipMaskrdControl2 = new IPAddressControlLib.IPAddressControl();
            this.AddressNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.ipAddressControl1 = new IPAddressControlLib.IPAddressControl();
            this.ControlZoneComboBox = new System.Windows.Forms.ComboBox();
            this.AddZoneButton = new System.Windows.Forms.Button();
            this.NotificationButton = new System.Windows.Forms.Button();
            this.BlockButton = new System.Windows.Forms.Button();
            this.TextTextBox = new OLCControls.EditTextKodeByte();
            this.TextLabel = new System.Windows.Forms.Label();
            this.StartConfirmTimeLabel1 = new System.Windows.Forms.Label();
            this.CancelBtn = new System.Windows.Forms.Button();
            this.OKBtn = new System.Windows.Forms.Button();
            this.labelTO = new System.Windows.Forms.Label();
            this.StartLoopsGroupBox.SuspendLayout();
            this.groupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.LoopIgnoreTimeNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.LoopResetTimeNumericUpDown)).BeginInit();
            this.ExtinguishGroupBox.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.EqDurationNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.StartPulsesIntervalNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.StartPulsesDurationNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.EvTimeNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.StartConfirmTimeNumericUpDown)).BeginInit();
            this.SignalCircuitsGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudTO)).BeginInit();
            this.NotifyCircuitsGroupBox.SuspendLayout();
            this.FEMGroupBox.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.AddressNumericUpDown)).BeginInit();
            this.SuspendLayout();
            // 
            // NetActivationButton
            // 
            this.NetActivationButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.NetActivationButton.Location = new System.Drawing.Point(226, 111);
            this.NetActivationButton.Name = "NetActivationButton";
            this.NetActivationButton.Size = new System.Drawing.Size(150, 23);
            this.NetActivationButton.TabIndex = 23;
            this.NetActivationButton.Text = "Зоны срабатывания";
            this.NetActivationButton.UseVisualStyleBackColor = true;
            this.NetActivationButton.Click += new System.EventHandler(this.NetActivationButton_Click);
            // 
            // LoopIgnoreTimeLabel1
            // 
            this.LoopIgnoreTimeLabel1.AutoSize = true;
            this.LoopIgnoreTimeLabel1.Location = new System.Drawing.Point(623, 96);
            this.LoopIgnoreTimeLabel1.Name = "LoopIgnoreTimeLabel1";
            this.LoopIgnoreTimeLabel1.Size = new System.Drawing.Size(56, 13);
            this.LoopIgnoreTimeLabel1.TabIndex = 20;
            this.LoopIgnoreTimeLabel1.Text = "в течение";
            // 
            // StartLoopsGroupBox
            // 
            this.StartLoopsGroupBox.Controls.Add(this.groupBox3);
            this.StartLoopsGroupBox.Controls.Add(this.Loop13TextBox);
            this.StartLoopsGroupBox.Controls.Add(this.Loop12TextBox);
            this.StartLoopsGroupBox.Controls.Add(this.Loop13CheckBox);
            this.StartLoopsGroupBox.Controls.Add(this.Loop12CheckBox);
            this.StartLoopsGroupBox.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.StartLoopsGroupBox.Location = new System.Drawing.Point(467, 308);
            this.StartLoopsGroupBox.Name = "StartLoopsGroupBox";
            this.StartLoopsGroupBox.Size = new System.Drawing.Size(313, 124);
            this.StartLoopsGroupBox.TabIndex = 3;
            this.StartLoopsGroupBox.TabStop = false;
            this.StartLoopsGroupBox.Text = "Пусковые цепи";
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.numericUpDown2);
            this.groupBox3.Controls.Add(this.label5);
            this.groupBox3.Controls.Add(this.label2);
            this.groupBox3.Controls.Add(this.rbPrimaryBallon);
            this.groupBox3.Controls.Add(this.rbStartReserve);
            this.groupBox3.Controls.Add(this.ActivationOnResetCheckBox);
            this.groupBox3.Location = new System.Drawing.Point(15, 60);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(298, 64);
            this.groupBox3.TabIndex = 44;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Работа ПT2 при ручном останове";
            // 
            // numericUpDown2
            // 
            this.numericUpDown2.Location = new System.Drawing.Point(229, 36);
            this.numericUpDown2.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
            this.numericUpDown2.Name = "numericUpDown2";
            this.numericUpDown2.Size = new System.Drawing.Size(65, 20);
            this.numericUpDown2.TabIndex = 43;
            this.numericUpDown2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.numericUpDown2.ValueChanged += new System.EventHandler(this.numericUpDown2_ValueChanged);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(7, 38);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(182, 13);
            this.label5.TabIndex = 6;
            this.label5.Text = "Задержка включения цепи ПТ2 , с";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(7, 15);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(141, 13);
            this.label2.TabIndex = 5;
            this.label2.Text = "Логика работы цепи ПТ2 :";
            // 
            // rbPrimaryBallon
            // 
            this.rbPrimaryBallon.AutoSize = true;
            this.rbPrimaryBallon.Checked = true;
            this.rbPrimaryBallon.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rbPrimaryBallon.Location = new System.Drawing.Point(48, 36);
            this.rbPrimaryBallon.Name = "rbPrimaryBallon";
            this.rbPrimaryBallon.Size = new System.Drawing.Size(123, 17);
            this.rbPrimaryBallon.TabIndex = 0;
            this.rbPrimaryBallon.TabStop = true;
            this.rbPrimaryBallon.Text = "Основные баллоны";
            this.rbPrimaryBallon.UseVisualStyleBackColor = true;
            this.rbPrimaryBallon.CheckedChanged += new System.EventHandler(this.rbPrimaryBallon_CheckedChanged);
            // 
            // rbStartReserve
            // 
            this.rbStartReserve.AutoSize = true;
            this.rbStartReserve.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rbStartReserve.Location = new System.Drawing.Point(188, 36);
            this.rbStartReserve.Name = "rbStartReserve";
            this.rbStartReserve.Size = new System.Drawing.Size(97, 17);
            this.rbStartReserve.TabIndex = 1;
            this.rbStartReserve.Text = "Пуск резерва.";
            this.rbStartReserve.UseVisualStyleBackColor = true;
            this.rbStartReserve.CheckedChanged += new System.EventHandler(this.rbStartReserve_CheckedChanged);
            // 
            // ActivationOnResetCheckBox
            // 
            this.ActivationOnResetCheckBox.AutoSize = true;
            this.ActivationOnResetCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.ActivationOnResetCheckBox.Location = new System.Drawing.Point(10, 14);
            this.ActivationOnResetCheckBox.Name = "ActivationOnResetCheckBox";
            this.ActivationOnResetCheckBox.Size = new System.Drawing.Size(252, 17);
            this.ActivationOnResetCheckBox.TabIndex = 4;
            this.ActivationOnResetCheckBox.Text = "Активировать цепь ПТ2 при сбросе пожаров";
            this.ActivationOnResetCheckBox.UseVisualStyleBackColor = true;
            this.ActivationOnResetCheckBox.CheckedChanged += new System.EventHandler(this.ActivationOnResetCheckBox_CheckedChanged);
            // 
            // Loop13TextBox
            // 
            this.Loop13TextBox.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.Loop13TextBox.Location = new System.Drawing.Point(125, 34);
            this.Loop13TextBox.MaxLength = 20;
            this.Loop13TextBox.Name = "Loop13TextBox";
            this.Loop13TextBox.Size = new System.Drawing.Size(175, 23);
            this.Loop13TextBox.TabIndex = 3;
            this.Loop13TextBox.TextChanged += new System.EventHandler(this.LoopsTextBox_TextChanged);
            // 
            // Loop12TextBox
            // 
            this.Loop12TextBox.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.Loop12TextBox.Location = new System.Drawing.Point(125, 12);
            this.Loop12TextBox.MaxLength = 20;
            this.Loop12TextBox.Name = "Loop12TextBox";
            this.Loop12TextBox.Size = new System.Drawing.Size(175, 23);
            this.Loop12TextBox.TabIndex = 1;
            this.Loop12TextBox.TextChanged += new System.EventHandler(this.LoopsTextBox_TextChanged);
            // 
            // Loop13CheckBox
            // 
            this.Loop13CheckBox.AutoSize = true;
            this.Loop13CheckBox.Checked = true;
            this.Loop13CheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.Loop13CheckBox.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.Loop13CheckBox.Location = new System.Drawing.Point(15, 37);
            this.Loop13CheckBox.Name = "Loop13CheckBox";
            this.Loop13CheckBox.Size = new System.Drawing.Size(108, 17);
            this.Loop13CheckBox.TabIndex = 2;
            this.Loop13CheckBox.Text = "ПТ2: Закр. задв.";
            this.Loop13CheckBox.UseVisualStyleBackColor = true;
            this.Loop13CheckBox.CheckedChanged += new System.EventHandler(this.LoopsCheckBox_CheckedChanged);
            // 
            // Loop12CheckBox
            // 
            this.Loop12CheckBox.AutoSize = true;
            this.Loop12CheckBox.Checked = true;
            this.Loop12CheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.Loop12CheckBox.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.Loop12CheckBox.Location = new System.Drawing.Point(15, 16);
            this.Loop12CheckBox.Name = "Loop12CheckBox";
            this.Loop12CheckBox.Size = new System.Drawing.Size(108, 17);
            this.Loop12CheckBox.TabIndex = 0;
            this.Loop12CheckBox.Text = "ПТ1: Откр. задв.";
            this.Loop12CheckBox.UseVisualStyleBackColor = true;
            this.Loop12CheckBox.CheckedChanged += new System.EventHandler(this.LoopsCheckBox_CheckedChanged);
            // 
            // LoopIgnoreTimeLabel2
            // 
            this.LoopIgnoreTimeLabel2.AutoSize = true;
            this.LoopIgnoreTimeLabel2.Location = new System.Drawing.Point(751, 96);
            this.LoopIgnoreTimeLabel2.Name = "LoopIgnoreTimeLabel2";
            this.LoopIgnoreTimeLabel2.Size = new System.Drawing.Size(13, 13);
            this.LoopIgnoreTimeLabel2.TabIndex = 22;
            this.LoopIgnoreTimeLabel2.Text = "c";
            // 
            // LoopIgnoreTimeNumericUpDown
            // 
            this.LoopIgnoreTimeNumericUpDown.Location = new System.Drawing.Point(685, 94);
            this.LoopIgnoreTimeNumericUpDown.Maximum = new decimal(new int[] { 20, 0, 0, 0 });
            this.LoopIgnoreTimeNumericUpDown.Minimum = new decimal(new int[] { 5, 0, 0, 0 });
            this.LoopIgnoreTimeNumericUpDown.Name = "LoopIgnoreTimeNumericUpDown";
            this.LoopIgnoreTimeNumericUpDown.Size = new System.Drawing.Size(60, 20);
            this.LoopIgnoreTimeNumericUpDown.TabIndex = 21;
            this.LoopIgnoreTimeNumericUpDown.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.LoopIgnoreTimeNumericUpDown.Value = new decimal(new int[] { 5, 0, 0, 0 });
            this.LoopIgnoreTimeNumericUpDown.ValueChanged += new System.EventHandler(this.LoopIgnoreTimeNumericUpDown_ValueChanged);
            // 
            // LoopIgnoreTimeLabel
            // 
            this.LoopIgnoreTimeLabel.AutoSize = true;
            this.LoopIgnoreTimeLabel.Location = new System.Drawing.Point(443, 96);
            this.LoopIgnoreTimeLabel.Name = "LoopIgnoreTimeLabel";
            this.LoopIgnoreTimeLabel.Size = new System.Drawing.Size(161, 13);
            this.LoopIgnoreTimeLabel.TabIndex = 19;
            this.LoopIgnoreTimeLabel.Text = "Игнорирование после сброса:";
            // 
            // LoopResetTimeLabel1
            // 
            this.LoopResetTimeLabel1.AutoSize = true;
            this.LoopResetTimeLabel1.Location = new System.Drawing.Point(623, 71);
            this.LoopResetTimeLabel1.Name = "LoopResetTimeLabel1";
            this.LoopResetTimeLabel1.Size = new System.Drawing.Size(56, 13);
            this.LoopResetTimeLabel1.TabIndex = 16;
            this.LoopResetTimeLabel1.Text = "в течение";
            // 
            // LoopResetTimeLabel2
            // 
            this.LoopResetTimeLabel2.AutoSize = true;
            this.LoopResetTimeLabel2.Location = new System.Drawing.Point(751, 70);
            this.LoopResetTimeLabel2.Name = "LoopResetTimeLabel2";
            this.LoopResetTimeLabel2.Size = new System.Drawing.Size(13, 13);
            this.LoopResetTimeLabel2.TabIndex = 18;
            this.LoopResetTimeLabel2.Text = "c";
            // 
            // LoopResetTimeNumericUpDown
            // 
            this.LoopResetTimeNumericUpDown.Location = new System.Drawing.Point(685, 68);
            this.LoopResetTimeNumericUpDown.Maximum = new decimal(new int[] { 20, 0, 0, 0 });
            this.LoopResetTimeNumericUpDown.Minimum = new decimal(new int[] { 5, 0, 0, 0 });
            this.LoopResetTimeNumericUpDown.Name = "LoopResetTimeNumericUpDown";
            this.LoopResetTimeNumericUpDown.Size = new System.Drawing.Size(60, 20);
            this.LoopResetTimeNumericUpDown.TabIndex = 17;
            this.LoopResetTimeNumericUpDown.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.LoopResetTimeNumericUpDown.Value = new decimal(new int[] { 5, 0, 0, 0 });
            this.LoopResetTimeNumericUpDown.ValueChanged += new System.EventHandler(this.LoopResetTimeNumericUpDown_ValueChanged);
            // 
            // LoopResetTimeLabel
            // 
            this.LoopResetTimeLabel.AutoSize = true;
            this.LoopResetTimeLabel.Location = new System.Drawing.Point(443, 70);
            this.LoopResetTimeLabel.Name = "LoopResetTimeLabel";
            this.LoopResetTimeLabel.Size = new System.Drawing.Size(174, 13);
            this.LoopResetTimeLabel.TabIndex = 15;
            this.LoopResetTimeLabel.Text = "Сброс питания на шлейфах АПИ:";
            // 
            // StartConfirmTimeLabel2
            // 
            this.StartConfirmTimeLabel2.AutoSize = true;
            this.StartConfirmTimeLabel2.Location = new System.Drawing.Point(751, 44);
            this.StartConfirmTimeLabel2.Name = "StartConfirmTimeLabel2";
            this.StartConfirmTimeLabel2.Size = new System.Drawing.Size(13, 13);
            this.StartConfirmTimeLabel2.TabIndex = 14;
            this.StartConfirmTimeLabel2.Text = "c";
            // 
            // ExtinguishGroupBox
            // 
            this.ExtinguishGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.ExtinguishGroupBox.Controls.Add(this.groupBox2);
            this.ExtinguishGroupBox.Controls.Add(this.groupBox1);
            this.ExtinguishGroupBox.Controls.Add(this.StartPulsesIntervalLabel);
            this.ExtinguishGroupBox.Controls.Add(this.StartPulsesIntervalNumericUpDown);
            this.ExtinguishGroupBox.Controls.Add(this.StartPulsesDurationLabel);
            this.ExtinguishGroupBox.Controls.Add(this.StartPulsesDurationNumericUpDown);
            this.ExtinguishGroupBox.Controls.Add(this.EvTimeNumericUpDown);
            this.ExtinguishGroupBox.Controls.Add(this.EvTimeLabel);
            this.ExtinguishGroupBox.Controls.Add(this.FEMExtinguishControl);
            this.ExtinguishGroupBox.Location = new System.Drawing.Point(12, 438);
            this.ExtinguishGroupBox.Name = "ExtinguishGroupBox";
            this.ExtinguishGroupBox.Size = new System.Drawing.Size(771, 239);
            this.ExtinguishGroupBox.TabIndex = 4;
            this.ExtinguishGroupBox.TabStop = false;
            this.ExtinguishGroupBox.Text = "Управление тушением";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.cbFireEquipment);
            this.groupBox2.Controls.Add(this.rbDefaultPower);
            this.groupBox2.Controls.Add(this.rbPNZFire);
            this.groupBox2.Location = new System.Drawing.Point(480, 174);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(284, 68);
            this.groupBox2.TabIndex = 13;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Реле \"Пожар/Оборудование1\"";
            // 
            // cbFireEquipment
            // 
            this.cbFireEquipment.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.cbFireEquipment.FormattingEnabled = true;
            this.cbFireEquipment.Location = new System.Drawing.Point(142, 15);
            this.cbFireEquipment.Name = "cbFireEquipment";
            this.cbFireEquipment.Size = new System.Drawing.Size(142, 23);
            this.cbFireEquipment.TabIndex = 2;
            this.cbFireEquipment.SelectedIndexChanged += new System.EventHandler(this.cbFireEquipment_SelectedIndexChanged);
            // 
            // rbDefaultPower
            // 
            this.rbDefaultPower.AutoSize = true;
            this.rbDefaultPower.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rbDefaultPower.Location = new System.Drawing.Point(20, 42);
            this.rbDefaultPower.Name = "rbDefaultPower";
            this.rbDefaultPower.Size = new System.Drawing.Size(170, 17);
            this.rbDefaultPower.TabIndex = 1;
            this.rbDefaultPower.Text = "Сброс питания извещателей";
            this.rbDefaultPower.UseVisualStyleBackColor = true;
            this.rbDefaultPower.CheckedChanged += new System.EventHandler(this.rbDefaultPower_CheckedChanged);
            // 
            // rbPNZFire
            // 
            this.rbPNZFire.AutoSize = true;
            this.rbPNZFire.Checked = true;
            this.rbPNZFire.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rbPNZFire.Location = new System.Drawing.Point(20, 19);
            this.rbPNZFire.Name = "rbPNZFire";
            this.rbPNZFire.Size = new System.Drawing.Size(85, 17);
            this.rbPNZFire.TabIndex = 0;
            this.rbPNZFire.TabStop = true;
            this.rbPNZFire.Text = "ПНЦ-Пожар";
            this.rbPNZFire.UseVisualStyleBackColor = true;
            this.rbPNZFire.CheckedChanged += new System.EventHandler(this.rbPNZFire_CheckedChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.checkTO);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.EqDurationNumericUpDown);
            this.groupBox1.Controls.Add(this.EqDurationLabel);
            this.groupBox1.Controls.Add(this.cbManegmentTO);
            this.groupBox1.Location = new System.Drawing.Point(480, 82);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(291, 86);
            this.groupBox1.TabIndex = 12;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Реле \"Управление ТО\"";
            // 
            // checkTO
            // 
            this.checkTO.Location = new System.Drawing.Point(20, 56);
            this.checkTO.Name = "checkTO";
            this.checkTO.Size = new System.Drawing.Size(264, 34);
            this.checkTO.TabIndex = 13;
            this.checkTO.Text = "*)Не активировать реле «Управление ТО» при утечке воды";
            this.checkTO.UseVisualStyleBackColor = true;
            this.checkTO.CheckedChanged += new System.EventHandler(this.checkTO_CheckedChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(15, 40);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(66, 13);
            this.label1.TabIndex = 12;
            this.label1.Text = "Включение:";
            // 
            // EqDurationNumericUpDown
            // 
            this.EqDurationNumericUpDown.Location = new System.Drawing.Point(215, 9);
            this.EqDurationNumericUpDown.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
            this.EqDurationNumericUpDown.Name = "EqDurationNumericUpDown";
            this.EqDurationNumericUpDown.Size = new System.Drawing.Size(71, 20);
            this.EqDurationNumericUpDown.TabIndex = 8;
            this.EqDurationNumericUpDown.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.EqDurationNumericUpDown.ValueChanged += new System.EventHandler(this.EqDurationNumericUpDown_ValueChanged);
            // 
            // EqDurationLabel
            // 
            this.EqDurationLabel.AutoSize = true;
            this.EqDurationLabel.Location = new System.Drawing.Point(15, 16);
            this.EqDurationLabel.Name = "EqDurationLabel";
            this.EqDurationLabel.Size = new System.Drawing.Size(135, 13);
            this.EqDurationLabel.TabIndex = 7;
            this.EqDurationLabel.Text = "Время управления ТО, с:";
            // 
            // cbManegmentTO
            // 
            this.cbManegmentTO.FormattingEnabled = true;
            this.cbManegmentTO.Location = new System.Drawing.Point(133, 32);
            this.cbManegmentTO.Name = "cbManegmentTO";
            this.cbManegmentTO.Size = new System.Drawing.Size(155, 21);
            this.cbManegmentTO.TabIndex = 11;
            this.cbManegmentTO.SelectedIndexChanged += new System.EventHandler(this.cbManegmentTO_SelectedIndexChanged);
            // 
            // StartPulsesIntervalLabel
            // 
            this.StartPulsesIntervalLabel.AutoSize = true;
            this.StartPulsesIntervalLabel.Location = new System.Drawing.Point(495, 56);
            this.StartPulsesIntervalLabel.Name = "StartPulsesIntervalLabel";
            this.StartPulsesIntervalLabel.Size = new System.Drawing.Size(140, 13);
            this.StartPulsesIntervalLabel.TabIndex = 5;
            this.StartPulsesIntervalLabel.Text = "Длительность тушения, с:";
            // 
            // StartPulsesIntervalNumericUpDown
            // 
            this.StartPulsesIntervalNumericUpDown.Location = new System.Drawing.Point(704, 56);
            this.StartPulsesIntervalNumericUpDown.Maximum = new decimal(new int[] { 65280, 0, 0, 0 });
            this.StartPulsesIntervalNumericUpDown.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.StartPulsesIntervalNumericUpDown.Name = "StartPulsesIntervalNumericUpDown";
            this.StartPulsesIntervalNumericUpDown.Size = new System.Drawing.Size(60, 20);
            this.StartPulsesIntervalNumericUpDown.TabIndex = 6;
            this.StartPulsesIntervalNumericUpDown.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.StartPulsesIntervalNumericUpDown.Value = new decimal(new int[] { 60, 0, 0, 0 });
            this.StartPulsesIntervalNumericUpDown.ValueChanged += new System.EventHandler(this.StartPulsesIntervalNumericUpDown_ValueChanged);
            // 
            // StartPulsesDurationLabel
            // 
            this.StartPulsesDurationLabel.AutoSize = true;
            this.StartPulsesDurationLabel.Location = new System.Drawing.Point(496, 35);
            this.StartPulsesDurationLabel.Name = "StartPulsesDurationLabel";
            this.StartPulsesDurationLabel.Size = new System.Drawing.Size(185, 13);
            this.StartPulsesDurationLabel.TabIndex = 3;
            this.StartPulsesDurationLabel.Text = "Открытие / закрытие задвижки, с:";
            // 
            // StartPulsesDurationNumericUpDown
            // 
            this.StartPulsesDurationNumericUpDown.Location = new System.Drawing.Point(704, 33);
            this.StartPulsesDurationNumericUpDown.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
            this.StartPulsesDurationNumericUpDown.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.StartPulsesDurationNumericUpDown.Name = "StartPulsesDurationNumericUpDown";
            this.StartPulsesDurationNumericUpDown.Size = new System.Drawing.Size(60, 20);
            this.StartPulsesDurationNumericUpDown.TabIndex = 4;
            this.StartPulsesDurationNumericUpDown.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.StartPulsesDurationNumericUpDown.Value = new decimal(new int[] { 5, 0, 0, 0 });
            this.StartPulsesDurationNumericUpDown.ValueChanged += new System.EventHandler(this.StartPulsesDurationNumericUpDown_ValueChanged);
            // 
            // EvTimeNumericUpDown
            // 
            this.EvTimeNumericUpDown.Location = new System.Drawing.Point(704, 9);
            this.EvTimeNumericUpDown.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
            this.EvTimeNumericUpDown.Minimum = new decimal(new int[] { 5, 0, 0, 0 });
            this.EvTimeNumericUpDown.Name = "EvTimeNumericUpDown";
            this.EvTimeNumericUpDown.Size = new System.Drawing.Size(60, 20);
            this.EvTimeNumericUpDown.TabIndex = 2;
            this.EvTimeNumericUpDown.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.EvTimeNumericUpDown.Value = new decimal(new int[] { 10, 0, 0, 0 });
            this.EvTimeNumericUpDown.ValueChanged += new System.EventHandler(this.EvTimeNumericUpDown_ValueChanged);
            // 
            // EvTimeLabel
            // 
            this.EvTimeLabel.AutoSize = true;
            this.EvTimeLabel.Location = new System.Drawing.Point(495, 14);
            this.EvTimeLabel.Name = "EvTimeLabel";
            this.EvTimeLabel.Size = new System.Drawing.Size(146, 13);
            this.EvTimeLabel.TabIndex = 1;
            this.EvTimeLabel.Text = "Задержка на эвакуацию, с:";
            // 
            // FEMExtinguishControl
            // 
            this.FEMExtinguishControl.BackColor = System.Drawing.Color.WhiteSmoke;
            this.FEMExtinguishControl.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.FEMExtinguishControl.EquipmentImpulseDuration = ((byte)(60));
            this.FEMExtinguishControl.EvacuationTime = ((byte)(10));
            this.FEMExtinguishControl.Location = new System.Drawing.Point(6, 19);
            this.FEMExtinguishControl.Name = "FEMExtinguishControl";
            this.FEMExtinguishControl.Size = new System.Drawing.Size(468, 223);
            this.FEMExtinguishControl.StartImpulseDuration = ((byte)(5));
            this.FEMExtinguishControl.StartPulsesInterval = 15;
            this.FEMExtinguishControl.TabIndex = 0;
            // 
            // StartConfirmTimeNumericUpDown
            // 
            this.StartConfirmTimeNumericUpDown.Location = new System.Drawing.Point(685, 42);
            this.StartConfirmTimeNumericUpDown.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
            this.StartConfirmTimeNumericUpDown.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.StartConfirmTimeNumericUpDown.Name = "StartConfirmTimeNumericUpDown";
            this.StartConfirmTimeNumericUpDown.Size = new System.Drawing.Size(60, 20);
            this.StartConfirmTimeNumericUpDown.TabIndex = 13;
            this.StartConfirmTimeNumericUpDown.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.StartConfirmTimeNumericUpDown.Value = new decimal(new int[] { 180, 0, 0, 0 });
            this.StartConfirmTimeNumericUpDown.ValueChanged += new System.EventHandler(this.StartConfirmTimeNumericUpDown_ValueChanged);
            // 
            // ControlZoneLabel
            // 
            this.ControlZoneLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.ControlZoneLabel.AutoSize = true;
            this.ControlZoneLabel.Location = new System.Drawing.Point(3, 31);
            this.ControlZoneLabel.Name = "ControlZoneLabel";
            this.ControlZoneLabel.Size = new System.Drawing.Size(85, 13);
            this.ControlZoneLabel.TabIndex = 2;
            this.ControlZoneLabel.Text = "Зона контроля:";
            // 
            // FD2inAnyRadioButton
            // 
            this.FD2inAnyRadioButton.AutoSize = true;
            this.FD2inAnyRadioButton.Checked = true;
            this.FD2inAnyRadioButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.FD2inAnyRadioButton.Location = new System.Drawing.Point(226, 65);
            this.FD2inAnyRadioButton.Name = "FD2inAnyRadioButton";
            this.FD2inAnyRadioButton.Size = new System.Drawing.Size(178, 17);
            this.FD2inAnyRadioButton.TabIndex = 9;
            this.FD2inAnyRadioButton.TabStop = true;
            this.FD2inAnyRadioButton.Text = "два датчика в любых шлейфах";
            this.FD2inAnyRadioButton.UseVisualStyleBackColor = true;
            this.FD2inAnyRadioButton.CheckedChanged += new System.EventHandler(this.FireDecision_CheckedChanged);
            // 
            // FD2in3RadioButton
            // 
            this.FD2in3RadioButton.AutoSize = true;
            this.FD2in3RadioButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.FD2in3RadioButton.Location = new System.Drawing.Point(226, 42);
            this.FD2in3RadioButton.Name = "FD2in3RadioButton";
            this.FD2in3RadioButton.Size = new System.Drawing.Size(182, 17);
            this.FD2in3RadioButton.TabIndex = 8;
            this.FD2in3RadioButton.Text = "два датчика в разных шлейфах";
            this.FD2in3RadioButton.UseVisualStyleBackColor = true;
            this.FD2in3RadioButton.CheckedChanged += new System.EventHandler(this.FireDecision_CheckedChanged);
            // 
            // FD2in1RadioButton
            // 
            this.FD2in1RadioButton.AutoSize = true;
            this.FD2in1RadioButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.FD2in1RadioButton.Location = new System.Drawing.Point(226, 22);
            this.FD2in1RadioButton.Name = "FD2in1RadioButton";
            this.FD2in1RadioButton.Size = new System.Drawing.Size(172, 17);
            this.FD2in1RadioButton.TabIndex = 7;
            this.FD2in1RadioButton.Text = "два датчика в одном шлейфе";
            this.FD2in1RadioButton.UseVisualStyleBackColor = true;
            this.FD2in1RadioButton.CheckedChanged += new System.EventHandler(this.FireDecision_CheckedChanged);
            // 
            // FireDecisionLabel
            // 
            this.FireDecisionLabel.AutoSize = true;
            this.FireDecisionLabel.Location = new System.Drawing.Point(223, 0);
            this.FireDecisionLabel.Name = "FireDecisionLabel";
            this.FireDecisionLabel.Size = new System.Drawing.Size(105, 13);
            this.FireDecisionLabel.TabIndex = 6;
            this.FireDecisionLabel.Text = "Решение о пожаре:";
            // 
            // EquipmentConfirmCheckBox
            // 
            this.EquipmentConfirmCheckBox.AutoSize = true;
            this.EquipmentConfirmCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.EquipmentConfirmCheckBox.Location = new System.Drawing.Point(446, 19);
            this.EquipmentConfirmCheckBox.Name = "EquipmentConfirmCheckBox";
            this.EquipmentConfirmCheckBox.Size = new System.Drawing.Size(144, 17);
            this.EquipmentConfirmCheckBox.TabIndex = 10;
            this.EquipmentConfirmCheckBox.Text = "Ожидать квитанцию ТО";
            this.EquipmentConfirmCheckBox.UseVisualStyleBackColor = true;
            this.EquipmentConfirmCheckBox.CheckedChanged += new System.EventHandler(this.EquipmentConfirmCheckBox_CheckedChanged);
            // 
            // StartConfirmCheckBox
            // 
            this.StartConfirmCheckBox.AutoSize = true;
            this.StartConfirmCheckBox.Checked = true;
            this.StartConfirmCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.StartConfirmCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.StartConfirmCheckBox.Location = new System.Drawing.Point(446, 42);
            this.StartConfirmCheckBox.Name = "StartConfirmCheckBox";
            this.StartConfirmCheckBox.Size = new System.Drawing.Size(139, 17);
            this.StartConfirmCheckBox.TabIndex = 11;
            this.StartConfirmCheckBox.Text = "Подтверждение пуска:";
            this.StartConfirmCheckBox.UseVisualStyleBackColor = true;
            this.StartConfirmCheckBox.CheckedChanged += new System.EventHandler(this.StartConfirmCheckBox_CheckedChanged);
            // 
            // SignalCircuitsGroupBox
            // 
            this.SignalCircuitsGroupBox.Controls.Add(this.label6);
            this.SignalCircuitsGroupBox.Controls.Add(this.label4);
            this.SignalCircuitsGroupBox.Controls.Add(this.label3);
            this.SignalCircuitsGroupBox.Controls.Add(this.cbNR8);
            this.SignalCircuitsGroupBox.Controls.Add(this.cbNZ8);
            this.SignalCircuitsGroupBox.Controls.Add(this.cbNR7);
            this.SignalCircuitsGroupBox.Controls.Add(this.cbNZ7);
            this.SignalCircuitsGroupBox.Controls.Add(this.cbNR4);
            this.SignalCircuitsGroupBox.Controls.Add(this.cbNZ4);
            this.SignalCircuitsGroupBox.Controls.Add(this.cbNR3);
            this.SignalCircuitsGroupBox.Controls.Add(this.cbNZ3);
            this.SignalCircuitsGroupBox.Controls.Add(this.cbNR2);
            this.SignalCircuitsGroupBox.Controls.Add(this.cbNZ2);
            this.SignalCircuitsGroupBox.Controls.Add(this.cbNR1);
            this.SignalCircuitsGroupBox.Controls.Add(this.cbNZ1);
            this.SignalCircuitsGroupBox.Controls.Add(this.Loop6ReaskCheckBox);
            this.SignalCircuitsGroupBox.Controls.Add(this.Loop11TextBox);
            this.SignalCircuitsGroupBox.Controls.Add(this.Loop10TextBox);
            this.SignalCircuitsGroupBox.Controls.Add(this.Loop9TextBox);
            this.SignalCircuitsGroupBox.Controls.Add(this.Loop8TextBox);
            this.SignalCircuitsGroupBox.Controls.Add(this.Loop7TextBox);
            this.SignalCircuitsGroupBox.Controls.Add(this.Loop6TextBox);
            this.SignalCircuitsGroupBox.Controls.Add(this.Loop5TextBox);
            this.SignalCircuitsGroupBox.Controls.Add(this.Loop4TextBox);
            this.SignalCircuitsGroupBox.Controls.Add(this.UserLoopSetupButton);
            this.SignalCircuitsGroupBox.Controls.Add(this.Loop11CheckBox);
            this.SignalCircuitsGroupBox.Controls.Add(this.Loop10CheckBox);
            this.SignalCircuitsGroupBox.Controls.Add(this.Loop9CheckBox);
            this.SignalCircuitsGroupBox.Controls.Add(this.Loop8CheckBox);
            this.SignalCircuitsGroupBox.Controls.Add(this.Loop5ReaskCheckBox);
            this.SignalCircuitsGroupBox.Controls.Add(this.Loop4ReaskCheckBox);
            this.SignalCircuitsGroupBox.Controls.Add(this.Loop7CheckBox);
            this.SignalCircuitsGroupBox.Controls.Add(this.Loop6CheckBox);
            this.SignalCircuitsGroupBox.Controls.Add(this.Loop5CheckBox);
            this.SignalCircuitsGroupBox.Controls.Add(this.Loop4CheckBox);
            this.SignalCircuitsGroupBox.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.SignalCircuitsGroupBox.Location = new System.Drawing.Point(12, 192);
            this.SignalCircuitsGroupBox.Name = "SignalCircuitsGroupBox";
            this.SignalCircuitsGroupBox.Size = new System.Drawing.Size(447, 240);
            this.SignalCircuitsGroupBox.TabIndex = 1;
            this.SignalCircuitsGroupBox.TabStop = false;
            this.SignalCircuitsGroupBox.Text = "Настройки входов";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(395, 19);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(51, 13);
            this.label6.TabIndex = 43;
            this.label6.Text = "Перезап";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(369, 19);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(22, 13);
            this.label4.TabIndex = 41;
            this.label4.Text = "HP";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(339, 19);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(22, 13);
            this.label3.TabIndex = 40;
            this.label3.Text = "НЗ";
            // 
            // cbNR8
            // 
            this.cbNR8.AutoSize = true;
            this.cbNR8.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbNR8.Location = new System.Drawing.Point(373, 218);
            this.cbNR8.Name = "cbNR8";
            this.cbNR8.Size = new System.Drawing.Size(12, 11);
            this.cbNR8.TabIndex = 31;
            this.cbNR8.UseVisualStyleBackColor = true;
            this.cbNR8.CheckedChanged += new System.EventHandler(this.cbNR8_CheckedChanged);
            // 
            // cbNZ8
            // 
            this.cbNZ8.AutoSize = true;
            this.cbNZ8.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbNZ8.Location = new System.Drawing.Point(342, 218);
            this.cbNZ8.Name = "cbNZ8";
            this.cbNZ8.Size = new System.Drawing.Size(12, 11);
            this.cbNZ8.TabIndex = 30;
            this.cbNZ8.UseVisualStyleBackColor = true;
            this.cbNZ8.CheckedChanged += new System.EventHandler(this.cbNZ8_CheckedChanged);
            // 
            // cbNR7
            // 
            this.cbNR7.AutoSize = true;
            this.cbNR7.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbNR7.Location = new System.Drawing.Point(373, 192);
            this.cbNR7.Name = "cbNR7";
            this.cbNR7.Size = new System.Drawing.Size(12, 11);
            this.cbNR7.TabIndex = 29;
            this.cbNR7.UseVisualStyleBackColor = true;
            this.cbNR7.CheckedChanged += new System.EventHandler(this.cbNR7_CheckedChanged);
            // 
            // cbNZ7
            // 
            this.cbNZ7.AutoSize = true;
            this.cbNZ7.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbNZ7.Location = new System.Drawing.Point(342, 192);
            this.cbNZ7.Name = "cbNZ7";
            this.cbNZ7.Size = new System.Drawing.Size(12, 11);
            this.cbNZ7.TabIndex = 28;
            this.cbNZ7.UseVisualStyleBackColor = true;
            this.cbNZ7.CheckedChanged += new System.EventHandler(this.cbNZ7_CheckedChanged);
            // 
            // cbNR4
            // 
            this.cbNR4.AutoSize = true;
            this.cbNR4.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbNR4.Location = new System.Drawing.Point(373, 115);
            this.cbNR4.Name = "cbNR4";
            this.cbNR4.Size = new System.Drawing.Size(12, 11);
            this.cbNR4.TabIndex = 27;
            this.cbNR4.UseVisualStyleBackColor = true;
            this.cbNR4.CheckedChanged += new System.EventHandler(this.cbNR4_CheckedChanged);
            // 
            // cbNZ4
            // 
            this.cbNZ4.AutoSize = true;
            this.cbNZ4.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbNZ4.Location = new System.Drawing.Point(342, 115);
            this.cbNZ4.Name = "cbNZ4";
            this.cbNZ4.Size = new System.Drawing.Size(12, 11);
            this.cbNZ4.TabIndex = 26;
            this.cbNZ4.UseVisualStyleBackColor = true;
            this.cbNZ4.CheckedChanged += new System.EventHandler(this.cbNZ4_CheckedChanged);
            // 
            // cbNR3
            // 
            this.cbNR3.AutoSize = true;
            this.cbNR3.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbNR3.Location = new System.Drawing.Point(373, 89);
            this.cbNR3.Name = "cbNR3";
            this.cbNR3.Size = new System.Drawing.Size(12, 11);
            this.cbNR3.TabIndex = 25;
            this.cbNR3.UseVisualStyleBackColor = true;
            this.cbNR3.CheckedChanged += new System.EventHandler(this.cbNR3_CheckedChanged);
            // 
            // cbNZ3
            // 
            this.cbNZ3.AutoSize = true;
            this.cbNZ3.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbNZ3.Location = new System.Drawing.Point(342, 89);
            this.cbNZ3.Name = "cbNZ3";
            this.cbNZ3.Size = new System.Drawing.Size(12, 11);
            this.cbNZ3.TabIndex = 24;
            this.cbNZ3.UseVisualStyleBackColor = true;
            this.cbNZ3.CheckedChanged += new System.EventHandler(this.cbNZ3_CheckedChanged);
            // 
            // cbNR2
            // 
            this.cbNR2.AutoSize = true;
            this.cbNR2.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbNR2.Location = new System.Drawing.Point(373, 62);
            this.cbNR2.Name = "cbNR2";
            this.cbNR2.Size = new System.Drawing.Size(12, 11);
            this.cbNR2.TabIndex = 23;
            this.cbNR2.UseVisualStyleBackColor = true;
            this.cbNR2.CheckedChanged += new System.EventHandler(this.cbNR2_CheckedChanged);
            // 
            // cbNZ2
            // 
            this.cbNZ2.AutoSize = true;
            this.cbNZ2.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbNZ2.Location = new System.Drawing.Point(342, 62);
            this.cbNZ2.Name = "cbNZ2";
            this.cbNZ2.Size = new System.Drawing.Size(12, 11);
            this.cbNZ2.TabIndex = 22;
            this.cbNZ2.UseVisualStyleBackColor = true;
            this.cbNZ2.CheckedChanged += new System.EventHandler(this.cbNZ2_CheckedChanged);
            // 
            // cbNR1
            // 
            this.cbNR1.AutoSize = true;
            this.cbNR1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbNR1.Location = new System.Drawing.Point(373, 37);
            this.cbNR1.Name = "cbNR1";
            this.cbNR1.Size = new System.Drawing.Size(12, 11);
            this.cbNR1.TabIndex = 21;
            this.cbNR1.UseVisualStyleBackColor = true;
            this.cbNR1.CheckedChanged += new System.EventHandler(this.cbNR1_CheckedChanged);
            // 
            // cbNZ1
            // 
            this.cbNZ1.AutoSize = true;
            this.cbNZ1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbNZ1.Location = new System.Drawing.Point(342, 37);
            this.cbNZ1.Name = "cbNZ1";
            this.cbNZ1.Size = new System.Drawing.Size(12, 11);
            this.cbNZ1.TabIndex = 20;
            this.cbNZ1.UseVisualStyleBackColor = true;
            this.cbNZ1.CheckedChanged += new System.EventHandler(this.cbNZ1_CheckedChanged);
            // 
            // Loop6ReaskCheckBox
            // 
            this.Loop6ReaskCheckBox.AutoSize = true;
            this.Loop6ReaskCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.Loop6ReaskCheckBox.Location = new System.Drawing.Point(404, 89);
            this.Loop6ReaskCheckBox.Name = "Loop6ReaskCheckBox";
            this.Loop6ReaskCheckBox.Size = new System.Drawing.Size(12, 11);
            this.Loop6ReaskCheckBox.TabIndex = 19;
            this.Loop6ReaskCheckBox.UseVisualStyleBackColor = true;
            this.Loop6ReaskCheckBox.Visible = false;
            this.Loop6ReaskCheckBox.CheckedChanged += new System.EventHandler(this.Loop6ReaskCheckBox_CheckedChanged);
            // 
            // Loop11TextBox
            // 
            this.Loop11TextBox.Enabled = false;
            this.Loop11TextBox.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.Loop11TextBox.Location = new System.Drawing.Point(132, 215);
            this.Loop11TextBox.MaxLength = 20;
            this.Loop11TextBox.Name = "Loop11TextBox";
            this.Loop11TextBox.Size = new System.Drawing.Size(204, 23);
            this.Loop11TextBox.TabIndex = 17;
            this.Loop11TextBox.TextChanged += new System.EventHandler(this.LoopsTextBox_TextChanged);
            // 
            // Loop10TextBox
            // 
            this.Loop10TextBox.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.Loop10TextBox.Location = new System.Drawing.Point(132, 188);
            this.Loop10TextBox.MaxLength = 20;
            this.Loop10TextBox.Name = "Loop10TextBox";
            this.Loop10TextBox.Size = new System.Drawing.Size(204, 23);
            this.Loop10TextBox.TabIndex = 15;
            this.Loop10TextBox.TextChanged += new System.EventHandler(this.LoopsTextBox_TextChanged);
            // 
            // Loop9TextBox
            // 
            this.Loop9TextBox.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.Loop9TextBox.Location = new System.Drawing.Point(132, 163);
            this.Loop9TextBox.MaxLength = 20;
            this.Loop9TextBox.Name = "Loop9TextBox";
            this.Loop9TextBox.Size = new System.Drawing.Size(204, 23);
            this.Loop9TextBox.TabIndex = 13;
            this.Loop9TextBox.TextChanged += new System.EventHandler(this.LoopsTextBox_TextChanged);
            // 
            // Loop8TextBox
            // 
            this.Loop8TextBox.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.Loop8TextBox.Location = new System.Drawing.Point(132, 137);
            this.Loop8TextBox.MaxLength = 20;
            this.Loop8TextBox.Name = "Loop8TextBox";
            this.Loop8TextBox.Size = new System.Drawing.Size(204, 23);
            this.Loop8TextBox.TabIndex = 11;
            this.Loop8TextBox.TextChanged += new System.EventHandler(this.LoopsTextBox_TextChanged);
            // 
            // Loop7TextBox
            // 
            this.Loop7TextBox.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.Loop7TextBox.Location = new System.Drawing.Point(132, 111);
            this.Loop7TextBox.MaxLength = 20;
            this.Loop7TextBox.Name = "Loop7TextBox";
            this.Loop7TextBox.Size = new System.Drawing.Size(204, 23);
            this.Loop7TextBox.TabIndex = 9;
            this.Loop7TextBox.TextChanged += new System.EventHandler(this.LoopsTextBox_TextChanged);
            // 
            // Loop6TextBox
            // 
            this.Loop6TextBox.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.Loop6TextBox.Location = new System.Drawing.Point(132, 85);
            this.Loop6TextBox.MaxLength = 20;
            this.Loop6TextBox.Name = "Loop6TextBox";
            this.Loop6TextBox.Size = new System.Drawing.Size(204, 23);
            this.Loop6TextBox.TabIndex = 7;
            this.Loop6TextBox.TextChanged += new System.EventHandler(this.LoopsTextBox_TextChanged);
            // 
            // Loop5TextBox
            // 
            this.Loop5TextBox.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.Loop5TextBox.Location = new System.Drawing.Point(132, 59);
            this.Loop5TextBox.MaxLength = 20;
            this.Loop5TextBox.Name = "Loop5TextBox";
            this.Loop5TextBox.Size = new System.Drawing.Size(204, 23);
            this.Loop5TextBox.TabIndex = 4;
            this.Loop5TextBox.TextChanged += new System.EventHandler(this.LoopsTextBox_TextChanged);
            // 
            // Loop4TextBox
            // 
            this.Loop4TextBox.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.Loop4TextBox.Location = new System.Drawing.Point(132, 33);
            this.Loop4TextBox.MaxLength = 20;
            this.Loop4TextBox.Name = "Loop4TextBox";
            this.Loop4TextBox.Size = new System.Drawing.Size(204, 23);
            this.Loop4TextBox.TabIndex = 1;
            this.Loop4TextBox.TextChanged += new System.EventHandler(this.Loop4TextBox_TextChanged);
            // 
            // UserLoopSetupButton
            // 
            this.UserLoopSetupButton.Enabled = false;
            this.UserLoopSetupButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.UserLoopSetupButton.Location = new System.Drawing.Point(404, 212);
            this.UserLoopSetupButton.Name = "UserLoopSetupButton";
            this.UserLoopSetupButton.Size = new System.Drawing.Size(26, 23);
            this.UserLoopSetupButton.TabIndex = 18;
            this.UserLoopSetupButton.Text = "...";
            this.UserLoopSetupButton.UseVisualStyleBackColor = true;
            this.UserLoopSetupButton.Click += new System.EventHandler(this.UserLoopSetupButton_Click);
            // 
            // Loop11CheckBox
            // 
            this.Loop11CheckBox.AutoSize = true;
            this.Loop11CheckBox.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.Loop11CheckBox.Location = new System.Drawing.Point(6, 215);
            this.Loop11CheckBox.Name = "Loop11CheckBox";
            this.Loop11CheckBox.Size = new System.Drawing.Size(124, 17);
            this.Loop11CheckBox.TabIndex = 16;
            this.Loop11CheckBox.Text = "ШС8: Пользователя";
            this.Loop11CheckBox.UseVisualStyleBackColor = true;
            this.Loop11CheckBox.CheckedChanged += new System.EventHandler(this.Loop11CheckBox_CheckedChanged);
            // 
            // Loop10CheckBox
            // 
            this.Loop10CheckBox.AutoSize = true;
            this.Loop10CheckBox.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.Loop10CheckBox.Location = new System.Drawing.Point(6, 189);
            this.Loop10CheckBox.Name = "Loop10CheckBox";
            this.Loop10CheckBox.Size = new System.Drawing.Size(123, 17);
            this.Loop10CheckBox.TabIndex = 14;
            this.Loop10CheckBox.Text = "ШС7: Квитанции ТО";
            this.Loop10CheckBox.UseVisualStyleBackColor = true;
            this.Loop10CheckBox.CheckedChanged += new System.EventHandler(this.LoopsCheckBox_CheckedChanged);
            // 
            // Loop9CheckBox
            // 
            this.Loop9CheckBox.AutoSize = true;
            this.Loop9CheckBox.Checked = true;
            this.Loop9CheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.Loop9CheckBox.Enabled = false;
            this.Loop9CheckBox.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.Loop9CheckBox.Location = new System.Drawing.Point(6, 163);
            this.Loop9CheckBox.Name = "Loop9CheckBox";
            this.Loop9CheckBox.Size = new System.Drawing.Size(75, 17);
            this.Loop9CheckBox.TabIndex = 12;
            this.Loop9CheckBox.Text = "ШС6: СДУ";
            this.Loop9CheckBox.UseVisualStyleBackColor = true;
            this.Loop9CheckBox.CheckedChanged += new System.EventHandler(this.LoopsCheckBox_CheckedChanged);
            // 
            // Loop8CheckBox
            // 
            this.Loop8CheckBox.AutoSize = true;
            this.Loop8CheckBox.Checked = true;
            this.Loop8CheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.Loop8CheckBox.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.Loop8CheckBox.Location = new System.Drawing.Point(6, 137);
            this.Loop8CheckBox.Name = "Loop8CheckBox";
            this.Loop8CheckBox.Size = new System.Drawing.Size(112, 17);
            this.Loop8CheckBox.TabIndex = 10;
            this.Loop8CheckBox.Text = "ШС5: Автоматики";
            this.Loop8CheckBox.UseVisualStyleBackColor = true;
            this.Loop8CheckBox.CheckedChanged += new System.EventHandler(this.LoopsCheckBox_CheckedChanged);
            // 
            // Loop5ReaskCheckBox
            // 
            this.Loop5ReaskCheckBox.AutoSize = true;
            this.Loop5ReaskCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.Loop5ReaskCheckBox.Location = new System.Drawing.Point(404, 62);
            this.Loop5ReaskCheckBox.Name = "Loop5ReaskCheckBox";
            this.Loop5ReaskCheckBox.Size = new System.Drawing.Size(12, 11);
            this.Loop5ReaskCheckBox.TabIndex = 5;
            this.Loop5ReaskCheckBox.UseVisualStyleBackColor = true;
            this.Loop5ReaskCheckBox.CheckedChanged += new System.EventHandler(this.Loop5ReaskCheckBox_CheckedChanged);
            // 
            // Loop4ReaskCheckBox
            // 
            this.Loop4ReaskCheckBox.AutoSize = true;
            this.Loop4ReaskCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.Loop4ReaskCheckBox.Location = new System.Drawing.Point(404, 37);
            this.Loop4ReaskCheckBox.Name = "Loop4ReaskCheckBox";
            this.Loop4ReaskCheckBox.Size = new System.Drawing.Size(12, 11);
            this.Loop4ReaskCheckBox.TabIndex = 2;
            this.Loop4ReaskCheckBox.UseVisualStyleBackColor = true;
            this.Loop4ReaskCheckBox.CheckedChanged += new System.EventHandler(this.Loop4ReaskCheckBox_CheckedChanged);
            // 
            // Loop7CheckBox
            // 
            this.Loop7CheckBox.AutoSize = true;
            this.Loop7CheckBox.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.Loop7CheckBox.Location = new System.Drawing.Point(6, 112);
            this.Loop7CheckBox.Name = "Loop7CheckBox";
            this.Loop7CheckBox.Size = new System.Drawing.Size(75, 17);
            this.Loop7CheckBox.TabIndex = 8;
            this.Loop7CheckBox.Text = "ШС4: КДП";
            this.Loop7CheckBox.UseVisualStyleBackColor = true;
            this.Loop7CheckBox.CheckedChanged += new System.EventHandler(this.LoopsCheckBox_CheckedChanged);
            // 
            // Loop6CheckBox
            // 
            this.Loop6CheckBox.AutoSize = true;
            this.Loop6CheckBox.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.Loop6CheckBox.Location = new System.Drawing.Point(6, 86);
            this.Loop6CheckBox.Name = "Loop6CheckBox";
            this.Loop6CheckBox.Size = new System.Drawing.Size(102, 17);
            this.Loop6CheckBox.TabIndex = 6;
            this.Loop6CheckBox.Text = "ШС3: Задвижка";
            this.Loop6CheckBox.UseVisualStyleBackColor = true;
            this.Loop6CheckBox.CheckedChanged += new System.EventHandler(this.Loop6CheckBox_CheckedChanged);
            // 
            // Loop5CheckBox
            // 
            this.Loop5CheckBox.AutoSize = true;
            this.Loop5CheckBox.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.Loop5CheckBox.Location = new System.Drawing.Point(6, 59);
            this.Loop5CheckBox.Name = "Loop5CheckBox";
            this.Loop5CheckBox.Size = new System.Drawing.Size(74, 17);
            this.Loop5CheckBox.TabIndex = 3;
            this.Loop5CheckBox.Text = "ШС2: АПИ";
            this.Loop5CheckBox.UseVisualStyleBackColor = true;
            this.Loop5CheckBox.CheckedChanged += new System.EventHandler(this.Loop5CheckBox_CheckedChanged);
            // 
            // Loop4CheckBox
            // 
            this.Loop4CheckBox.AutoSize = true;
            this.Loop4CheckBox.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.Loop4CheckBox.Location = new System.Drawing.Point(6, 34);
            this.Loop4CheckBox.Name = "Loop4CheckBox";
            this.Loop4CheckBox.Size = new System.Drawing.Size(74, 17);
            this.Loop4CheckBox.TabIndex = 0;
            this.Loop4CheckBox.Text = "ШС1: АПИ";
            this.Loop4CheckBox.UseVisualStyleBackColor = true;
            this.Loop4CheckBox.CheckedChanged += new System.EventHandler(this.Loop4CheckBox_CheckedChanged);
            // 
            // lbTO
            // 
            this.lbTO.AllowDrop = true;
            this.lbTO.AutoSize = true;
            this.lbTO.Location = new System.Drawing.Point(751, 122);
            this.lbTO.Name = "lbTO";
            this.lbTO.Size = new System.Drawing.Size(13, 13);
            this.lbTO.TabIndex = 27;
            this.lbTO.Text = "c";
            // 
            // nudTO
            // 
            this.nudTO.Location = new System.Drawing.Point(685, 120);
            this.nudTO.Maximum = new decimal(new int[] { 254, 0, 0, 0 });
            this.nudTO.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudTO.Name = "nudTO";
            this.nudTO.Size = new System.Drawing.Size(60, 20);
            this.nudTO.TabIndex = 42;
            this.nudTO.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.nudTO.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudTO.ValueChanged += new System.EventHandler(this.nudTO_ValueChanged);
            // 
            // cbTO
            // 
            this.cbTO.AutoSize = true;
            this.cbTO.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbTO.Location = new System.Drawing.Point(446, 120);
            this.cbTO.Name = "cbTO";
            this.cbTO.Size = new System.Drawing.Size(176, 17);
            this.cbTO.TabIndex = 40;
            this.cbTO.Text = "Tаймаут опроса для ШС3,ШС6";
            this.cbTO.UseVisualStyleBackColor = true;
            this.cbTO.CheckedChanged += new System.EventHandler(this.cbTO_CheckedChanged);
            // 
            // FEMAdrLabel
            // 
            this.FEMAdrLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.FEMAdrLabel.AutoSize = true;
            this.FEMAdrLabel.Location = new System.Drawing.Point(3, 6);
            this.FEMAdrLabel.Name = "FEMAdrLabel";
            this.FEMAdrLabel.Size = new System.Drawing.Size(41, 13);
            this.FEMAdrLabel.TabIndex = 0;
            this.FEMAdrLabel.Text = "Адрес:";
            // 
            // NotifyCircuitsGroupBox
            // 
            this.NotifyCircuitsGroupBox.Controls.Add(this.Loop3TextBox);
            this.NotifyCircuitsGroupBox.Controls.Add(this.Loop3CheckBox);
            this.NotifyCircuitsGroupBox.Controls.Add(this.Loop2CheckBox);
            this.NotifyCircuitsGroupBox.Controls.Add(this.Loop2TextBox);
            this.NotifyCircuitsGroupBox.Controls.Add(this.Loop1CheckBox);
            this.NotifyCircuitsGroupBox.Controls.Add(this.Loop0CheckBox);
            this.NotifyCircuitsGroupBox.Controls.Add(this.Loop1TextBox);
            this.NotifyCircuitsGroupBox.Controls.Add(this.Loop0TextBox);
            this.NotifyCircuitsGroupBox.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.NotifyCircuitsGroupBox.Location = new System.Drawing.Point(469, 192);
            this.NotifyCircuitsGroupBox.Name = "NotifyCircuitsGroupBox";
            this.NotifyCircuitsGroupBox.Size = new System.Drawing.Size(311, 131);
            this.NotifyCircuitsGroupBox.TabIndex = 2;
            this.NotifyCircuitsGroupBox.TabStop = false;
            this.NotifyCircuitsGroupBox.Text = "Цепи оповещения";
            // 
            // Loop3TextBox
            // 
            this.Loop3TextBox.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.Loop3TextBox.Location = new System.Drawing.Point(127, 96);
            this.Loop3TextBox.MaxLength = 20;
            this.Loop3TextBox.Name = "Loop3TextBox";
            this.Loop3TextBox.Size = new System.Drawing.Size(175, 23);
            this.Loop3TextBox.TabIndex = 7;
            this.Loop3TextBox.TextChanged += new System.EventHandler(this.LoopsTextBox_TextChanged);
            // 
            // Loop3CheckBox
            // 
            this.Loop3CheckBox.AutoSize = true;
            this.Loop3CheckBox.Checked = true;
            this.Loop3CheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.Loop3CheckBox.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.Loop3CheckBox.Location = new System.Drawing.Point(13, 97);
            this.Loop3CheckBox.Name = "Loop3CheckBox";
            this.Loop3CheckBox.Size = new System.Drawing.Size(95, 17);
            this.Loop3CheckBox.TabIndex = 6;
            this.Loop3CheckBox.Text = "ОП4: \"Пожар\"";
            this.Loop3CheckBox.UseVisualStyleBackColor = true;
            this.Loop3CheckBox.CheckedChanged += new System.EventHandler(this.LoopsCheckBox_CheckedChanged);
            // 
            // Loop2CheckBox
            // 
            this.Loop2CheckBox.AutoSize = true;
            this.Loop2CheckBox.Checked = true;
            this.Loop2CheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.Loop2CheckBox.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.Loop2CheckBox.Location = new System.Drawing.Point(13, 71);
            this.Loop2CheckBox.Name = "Loop2CheckBox";
            this.Loop2CheckBox.Size = new System.Drawing.Size(107, 17);
            this.Loop2CheckBox.TabIndex = 4;
            this.Loop2CheckBox.Text = "ОП3: \"Не входи\"";
            this.Loop2CheckBox.UseVisualStyleBackColor = true;
            this.Loop2CheckBox.CheckedChanged += new System.EventHandler(this.LoopsCheckBox_CheckedChanged);
            // 
            // Loop2TextBox
            // 
            this.Loop2TextBox.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.Loop2TextBox.Location = new System.Drawing.Point(127, 70);
            this.Loop2TextBox.MaxLength = 20;
            this.Loop2TextBox.Name = "Loop2TextBox";
            this.Loop2TextBox.Size = new System.Drawing.Size(175, 23);
            this.Loop2TextBox.TabIndex = 5;
            this.Loop2TextBox.TextChanged += new System.EventHandler(this.LoopsTextBox_TextChanged);
            // 
            // Loop1CheckBox
            // 
            this.Loop1CheckBox.AutoSize = true;
            this.Loop1CheckBox.Checked = true;
            this.Loop1CheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.Loop1CheckBox.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.Loop1CheckBox.Location = new System.Drawing.Point(13, 45);
            this.Loop1CheckBox.Name = "Loop1CheckBox";
            this.Loop1CheckBox.Size = new System.Drawing.Size(92, 17);
            this.Loop1CheckBox.TabIndex = 2;
            this.Loop1CheckBox.Text = "ОП2: \"Уходи\"";
            this.Loop1CheckBox.UseVisualStyleBackColor = true;
            this.Loop1CheckBox.CheckedChanged += new System.EventHandler(this.LoopsCheckBox_CheckedChanged);
            // 
            // Loop0CheckBox
            // 
            this.Loop0CheckBox.AutoSize = true;
            this.Loop0CheckBox.Checked = true;
            this.Loop0CheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.Loop0CheckBox.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.Loop0CheckBox.Location = new System.Drawing.Point(13, 19);
            this.Loop0CheckBox.Name = "Loop0CheckBox";
            this.Loop0CheckBox.Size = new System.Drawing.Size(111, 17);
            this.Loop0CheckBox.TabIndex = 0;
            this.Loop0CheckBox.Text = "ОП1: \"Авт. откл.\"";
            this.Loop0CheckBox.UseVisualStyleBackColor = true;
            this.Loop0CheckBox.CheckedChanged += new System.EventHandler(this.LoopsCheckBox_CheckedChanged);
            // 
            // Loop1TextBox
            // 
            this.Loop1TextBox.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.Loop1TextBox.Location = new System.Drawing.Point(127, 44);
            this.Loop1TextBox.MaxLength = 20;
            this.Loop1TextBox.Name = "Loop1TextBox";
            this.Loop1TextBox.Size = new System.Drawing.Size(175, 23);
            this.Loop1TextBox.TabIndex = 3;
            this.Loop1TextBox.TextChanged += new System.EventHandler(this.LoopsTextBox_TextChanged);
            // 
            // Loop0TextBox
            // 
            this.Loop0TextBox.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.Loop0TextBox.Location = new System.Drawing.Point(127, 18);
            this.Loop0TextBox.MaxLength = 20;
            this.Loop0TextBox.Name = "Loop0TextBox";
            this.Loop0TextBox.Size = new System.Drawing.Size(175, 23);
            this.Loop0TextBox.TabIndex = 1;
            this.Loop0TextBox.TextChanged += new System.EventHandler(this.LoopsTextBox_TextChanged);
            // 
            // FEMGroupBox
            // 
            this.FEMGroupBox.Controls.Add(this.tableLayoutPanel1);
            this.FEMGroupBox.Controls.Add(this.NotificationButton);
            this.FEMGroupBox.Controls.Add(this.lbTO);
            this.FEMGroupBox.Controls.Add(this.BlockButton);
            this.FEMGroupBox.Controls.Add(this.nudTO);
            this.FEMGroupBox.Controls.Add(this.TextTextBox);
            this.FEMGroupBox.Controls.Add(this.TextLabel);
            this.FEMGroupBox.Controls.Add(this.cbTO);
            this.FEMGroupBox.Controls.Add(this.NetActivationButton);
            this.FEMGroupBox.Controls.Add(this.LoopIgnoreTimeLabel1);
            this.FEMGroupBox.Controls.Add(this.LoopIgnoreTimeLabel2);
            this.FEMGroupBox.Controls.Add(this.LoopIgnoreTimeNumericUpDown);
            this.FEMGroupBox.Controls.Add(this.LoopIgnoreTimeLabel);
            this.FEMGroupBox.Controls.Add(this.LoopResetTimeLabel1);
            this.FEMGroupBox.Controls.Add(this.LoopResetTimeLabel2);
            this.FEMGroupBox.Controls.Add(this.LoopResetTimeNumericUpDown);
            this.FEMGroupBox.Controls.Add(this.LoopResetTimeLabel);
            this.FEMGroupBox.Controls.Add(this.StartConfirmTimeLabel1);
            this.FEMGroupBox.Controls.Add(this.StartConfirmTimeLabel2);
            this.FEMGroupBox.Controls.Add(this.StartConfirmTimeNumericUpDown);
            this.FEMGroupBox.Controls.Add(this.FD2inAnyRadioButton);
            this.FEMGroupBox.Controls.Add(this.FD2in3RadioButton);
            this.FEMGroupBox.Controls.Add(this.FD2in1RadioButton);
            this.FEMGroupBox.Controls.Add(this.FireDecisionLabel);
            this.FEMGroupBox.Controls.Add(this.EquipmentConfirmCheckBox);
            this.FEMGroupBox.Controls.Add(this.StartConfirmCheckBox);
            this.FEMGroupBox.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.FEMGroupBox.Location = new System.Drawing.Point(12, 12);
            this.FEMGroupBox.Name = "FEMGroupBox";
            this.FEMGroupBox.Size = new System.Drawing.Size(771, 174);
            this.FEMGroupBox.TabIndex = 0;
            this.FEMGroupBox.TabStop = false;
            this.FEMGroupBox.Text = "Посейдон-Н-СП(Б)-П ( с  V.3.00)";
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 3;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 85F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 28F));
            this.tableLayoutPanel1.Controls.Add(this.FEMAdrLabel, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.e_label5, 0, 5);
            this.tableLayoutPanel1.Controls.Add(this.numericUpDown1, 1, 5);
            this.tableLayoutPanel1.Controls.Add(this.e_label3, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.ipMaskrdControl3, 1, 4);
            this.tableLayoutPanel1.Controls.Add(this.e_label4, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.e_label2, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.ipMaskrdControl2, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.AddressNumericUpDown, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.ControlZoneLabel, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.ipAddressControl1, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.ControlZoneComboBox, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.AddZoneButton, 2, 1);
            this.tableLayoutPanel1.Location = new System.Drawing.Point(9, 19);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 6;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(211, 149);
            this.tableLayoutPanel1.TabIndex = 51;
            // 
            // e_label5
            // 
            this.e_label5.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.e_label5.AutoSize = true;
            this.e_label5.Enabled = false;
            this.e_label5.Location = new System.Drawing.Point(3, 131);
            this.e_label5.Name = "e_label5";
            this.e_label5.Size = new System.Drawing.Size(68, 13);
            this.e_label5.TabIndex = 47;
            this.e_label5.Text = "Локал. порт";
            this.e_label5.Visible = false;
            // 
            // numericUpDown1
            // 
            this.numericUpDown1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.numericUpDown1.Enabled = false;
            this.numericUpDown1.Location = new System.Drawing.Point(101, 128);
            this.numericUpDown1.Maximum = new decimal(new int[] { 66000, 0, 0, 0 });
            this.numericUpDown1.Name = "numericUpDown1";
            this.numericUpDown1.Size = new System.Drawing.Size(79, 20);
            this.numericUpDown1.TabIndex = 50;
            this.numericUpDown1.TabStop = false;
            this.numericUpDown1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.numericUpDown1.Visible = false;
            this.numericUpDown1.Leave += new System.EventHandler(this.numericUpDown1_Leave);
            // 
            // e_label3
            // 
            this.e_label3.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.e_label3.AutoSize = true;
            this.e_label3.Location = new System.Drawing.Point(3, 81);
            this.e_label3.Name = "e_label3";
            this.e_label3.Size = new System.Drawing.Size(66, 13);
            this.e_label3.TabIndex = 45;
            this.e_label3.Text = "Маска сети";
            // 
            // ipMaskrdControl3
            // 
            this.ipMaskrdControl3.AllowInternalTab = false;
            this.ipMaskrdControl3.AutoHeight = true;
            this.ipMaskrdControl3.BackColor = System.Drawing.SystemColors.Window;
            this.ipMaskrdControl3.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.tableLayoutPanel1.SetColumnSpan(this.ipMaskrdControl3, 2);
            this.ipMaskrdControl3.Cursor = System.Windows.Forms.Cursors.IBeam;
            this.ipMaskrdControl3.Location = new System.Drawing.Point(101, 103);
            this.ipMaskrdControl3.MinimumSize = new System.Drawing.Size(87, 20);
            this.ipMaskrdControl3.Name = "ipMaskrdControl3";
            this.ipMaskrdControl3.ReadOnly = false;
            this.ipMaskrdControl3.Size = new System.Drawing.Size(107, 20);
            this.ipMaskrdControl3.TabIndex = 49;
            this.ipMaskrdControl3.Text = "...";
            this.ipMaskrdControl3.Enter += new System.EventHandler(this.ipMaskrdControl3_Enter);
            this.ipMaskrdControl3.Leave += new System.EventHandler(this.ipMaskrdControl3_Leave);
            // 
            // e_label4
            // 
            this.e_label4.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.e_label4.AutoSize = true;
            this.e_label4.Location = new System.Drawing.Point(3, 106);
            this.e_label4.Name = "e_label4";
            this.e_label4.Size = new System.Drawing.Size(36, 13);
            this.e_label4.TabIndex = 46;
            this.e_label4.Text = "Шлюз";
            // 
            // e_label2
            // 
            this.e_label2.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.e_label2.AutoSize = true;
            this.e_label2.Location = new System.Drawing.Point(3, 56);
            this.e_label2.Name = "e_label2";
            this.e_label2.Size = new System.Drawing.Size(50, 13);
            this.e_label2.TabIndex = 44;
            this.e_label2.Text = "IP адрес";
            this.e_label2.Visible = false;
            // 
            // ipMaskrdControl2
            // 
            this.ipMaskrdControl2.AllowInternalTab = false;
            this.ipMaskrdControl2.AutoHeight = true;
            this.ipMaskrdControl2.BackColor = System.Drawing.SystemColors.Window;
            this.ipMaskrdControl2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.tableLayoutPanel1.SetColumnSpan(this.ipMaskrdControl2, 2);
            this.ipMaskrdControl2.Cursor = System.Windows.Forms.Cursors.IBeam;
            this.ipMaskrdControl2.Location = new System.Drawing.Point(101, 78);
            this.ipMaskrdControl2.MinimumSize = new System.Drawing.Size(87, 20);
            this.ipMaskrdControl2.Name = "ipMaskrdControl2";
            this.ipMaskrdControl2.ReadOnly = false;
            this.ipMaskrdControl2.Size = new System.Drawing.Size(107, 20);
            this.ipMaskrdControl2.TabIndex = 48;
            this.ipMaskrdControl2.Text = "...";
            this.ipMaskrdControl2.Leave += new System.EventHandler(this.ipMaskrdControl2_Leave);
            // 
            // AddressNumericUpDown
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.AddressNumericUpDown, 2);
            this.AddressNumericUpDown.Dock = System.Windows.Forms.DockStyle.Fill;
            this.AddressNumericUpDown.Location = new System.Drawing.Point(101, 3);
            this.AddressNumericUpDown.Maximum = new decimal(new int[] { 60, 0, 0, 0 });
            this.AddressNumericUpDown.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.AddressNumericUpDown.Name = "AddressNumericUpDown";
            this.AddressNumericUpDown.Size = new System.Drawing.Size(107, 20);
            this.AddressNumericUpDown.TabIndex = 1;
            this.AddressNumericUpDown.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.AddressNumericUpDown.ValueChanged += new System.EventHandler(this.AddressNumericUpDown_ValueChanged);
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
            this.ipAddressControl1.Location = new System.Drawing.Point(101, 53);
            this.ipAddressControl1.MinimumSize = new System.Drawing.Size(87, 20);
            this.ipAddressControl1.Name = "ipAddressControl1";
            this.ipAddressControl1.ReadOnly = false;
            this.ipAddressControl1.Size = new System.Drawing.Size(107, 20);
            this.ipAddressControl1.TabIndex = 43;
            this.ipAddressControl1.Text = "...";
            this.ipAddressControl1.Visible = false;
            this.ipAddressControl1.Leave += new System.EventHandler(this.ipAddressControl1_Leave);
            // 
            // ControlZoneComboBox
            // 
            this.ControlZoneComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ControlZoneComboBox.FormattingEnabled = true;
            this.ControlZoneComboBox.Location = new System.Drawing.Point(101, 28);
            this.ControlZoneComboBox.Name = "ControlZoneComboBox";
            this.ControlZoneComboBox.Size = new System.Drawing.Size(79, 21);
            this.ControlZoneComboBox.TabIndex = 3;
            this.ControlZoneComboBox.SelectedIndexChanged += new System.EventHandler(this.ControlZoneComboBox_SelectedIndexChanged);
            // 
            // AddZoneButton
            // 
            this.AddZoneButton.BackColor = System.Drawing.SystemColors.Control;
            this.AddZoneButton.FlatAppearance.BorderColor = System.Drawing.Color.Black;
            this.AddZoneButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.AddZoneButton.Image = ((System.Drawing.Image)(resources.GetObject("AddZoneButton.Image")));
            this.AddZoneButton.Location = new System.Drawing.Point(186, 28);
            this.AddZoneButton.Name = "AddZoneButton";
            this.AddZoneButton.Size = new System.Drawing.Size(21, 19);
            this.AddZoneButton.TabIndex = 25;
            this.AddZoneButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.AddZoneButton.UseVisualStyleBackColor = false;
            this.AddZoneButton.Click += new System.EventHandler(this.AddZoneButton_Click);
            // 
            // NotificationButton
            // 
            this.NotificationButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.NotificationButton.Location = new System.Drawing.Point(226, 85);
            this.NotificationButton.Name = "NotificationButton";
            this.NotificationButton.Size = new System.Drawing.Size(150, 23);
            this.NotificationButton.TabIndex = 26;
            this.NotificationButton.Text = "Оповещение \"Пожар\"";
            this.NotificationButton.UseVisualStyleBackColor = true;
            this.NotificationButton.Click += new System.EventHandler(this.NotificationButton_Click);
            // 
            // BlockButton
            // 
            this.BlockButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.BlockButton.Location = new System.Drawing.Point(226, 136);
            this.BlockButton.Name = "BlockButton";
            this.BlockButton.Size = new System.Drawing.Size(150, 23);
            this.BlockButton.TabIndex = 24;
            this.BlockButton.Text = "Зоны блокировки";
            this.BlockButton.UseVisualStyleBackColor = true;
            this.BlockButton.Click += new System.EventHandler(this.BlockButton_Click);
            // 
            // TextTextBox
            // 
            this.TextTextBox.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.TextTextBox.Location = new System.Drawing.Point(574, 146);
            this.TextTextBox.MaxLength = 20;
            this.TextTextBox.Name = "TextTextBox";
            this.TextTextBox.Size = new System.Drawing.Size(181, 23);
            this.TextTextBox.TabIndex = 5;
            this.TextTextBox.TextChanged += new System.EventHandler(this.TextTextBox_TextChanged);
            // 
            // TextLabel
            // 
            this.TextLabel.AutoSize = true;
            this.TextLabel.Location = new System.Drawing.Point(443, 146);
            this.TextLabel.Name = "TextLabel";
            this.TextLabel.Size = new System.Drawing.Size(60, 13);
            this.TextLabel.TabIndex = 4;
            this.TextLabel.Text = "Описание:";
            // 
            // StartConfirmTimeLabel1
            // 
            this.StartConfirmTimeLabel1.AutoSize = true;
            this.StartConfirmTimeLabel1.Location = new System.Drawing.Point(623, 44);
            this.StartConfirmTimeLabel1.Name = "StartConfirmTimeLabel1";
            this.StartConfirmTimeLabel1.Size = new System.Drawing.Size(38, 13);
            this.StartConfirmTimeLabel1.TabIndex = 12;
            this.StartConfirmTimeLabel1.Text = "ждать";
            // 
            // CancelBtn
            // 
            this.CancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CancelBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.CancelBtn.Location = new System.Drawing.Point(708, 683);
            this.CancelBtn.Name = "CancelBtn";
            this.CancelBtn.Size = new System.Drawing.Size(75, 23);
            this.CancelBtn.TabIndex = 6;
            this.CancelBtn.Text = "Отмена";
            this.CancelBtn.UseVisualStyleBackColor = true;
            // 
            // OKBtn
            // 
            this.OKBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.OKBtn.Location = new System.Drawing.Point(627, 683);
            this.OKBtn.Name = "OKBtn";
            this.OKBtn.Size = new System.Drawing.Size(75, 23);
            this.OKBtn.TabIndex = 5;
            this.OKBtn.Text = "ОК";
            this.OKBtn.UseVisualStyleBackColor = true;
            this.OKBtn.Click += new System.EventHandler(this.OKBtn_Click);
            // 
            // labelTO
            // 
            this.labelTO.AutoSize = true;
            this.labelTO.Location = new System.Drawing.Point(18, 680);
            this.labelTO.Name = "labelTO";
            this.labelTO.Size = new System.Drawing.Size(386, 13);
            this.labelTO.TabIndex = 7;
            this.labelTO.Text = "*)Флаг используется для приборов с прошивками начиная с версии V3.04";
            // 
            // FEMForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(790, 715);
            this.Controls.Add(this.labelTO);
            this.Controls.Add(this.OKBtn);
            this.Controls.Add(this.CancelBtn);
            this.Controls.Add(this.StartLoopsGroupBox);
            this.Controls.Add(this.ExtinguishGroupBox);
            this.Controls.Add(this.SignalCircuitsGroupBox);
            this.Controls.Add(this.NotifyCircuitsGroupBox);
            this.Controls.Add(this.FEMGroupBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "FEMForm";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Text = "Посейдон-Н-СП(Б)-П: *";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FEMForm_FormClosing);
            this.Shown += new System.EventHandler(this.FEMForm_Shown);
            this.StartLoopsGroupBox.ResumeLayout(false);
            this.StartLoopsGroupBox.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.LoopIgnoreTimeNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.LoopResetTimeNumericUpDown)).EndInit();
            this.ExtinguishGroupBox.ResumeLayout(false);
            this.ExtinguishGroupBox.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.EqDurationNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.StartPulsesIntervalNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.StartPulsesDurationNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.EvTimeNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.StartConfirmTimeNumericUpDown)).EndInit();
            this.SignalCircuitsGroupBox.ResumeLayout(false);
            this.SignalCircuitsGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudTO)).EndInit();
            this.NotifyCircuitsGroupBox.ResumeLayout(false);
            this.NotifyCircuitsGroupBox.PerformLayout();
            this.FEMGroupBox.ResumeLayout(false);
            this.FEMGroupBox.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.AddressNumericUpDown)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button NetActivationButton;
        private System.Windows.Forms.Label LoopIgnoreTimeLabel1;
        private System.Windows.Forms.GroupBox StartLoopsGroupBox;
        private System.Windows.Forms.CheckBox Loop13CheckBox;
        private System.Windows.Forms.CheckBox Loop12CheckBox;
        private System.Windows.Forms.Label LoopIgnoreTimeLabel2;
        private System.Windows.Forms.NumericUpDown LoopIgnoreTimeNumericUpDown;
        private System.Windows.Forms.Label LoopIgnoreTimeLabel;
        private System.Windows.Forms.Label LoopResetTimeLabel1;
        private System.Windows.Forms.Label LoopResetTimeLabel2;
        private System.Windows.Forms.NumericUpDown LoopResetTimeNumericUpDown;
        private System.Windows.Forms.Label LoopResetTimeLabel;
        private System.Windows.Forms.Label StartConfirmTimeLabel2;
        private System.Windows.Forms.GroupBox ExtinguishGroupBox;
        private System.Windows.Forms.Label EqDurationLabel;
        private System.Windows.Forms.NumericUpDown EqDurationNumericUpDown;
        private System.Windows.Forms.Label StartPulsesIntervalLabel;
        private System.Windows.Forms.NumericUpDown StartPulsesIntervalNumericUpDown;
        private System.Windows.Forms.Label StartPulsesDurationLabel;
        private System.Windows.Forms.NumericUpDown StartPulsesDurationNumericUpDown;
        private System.Windows.Forms.NumericUpDown EvTimeNumericUpDown;
        private System.Windows.Forms.Label EvTimeLabel;
        private OLCControls.FEMExtinguishControl FEMExtinguishControl;
        private System.Windows.Forms.NumericUpDown StartConfirmTimeNumericUpDown;
        private System.Windows.Forms.Label ControlZoneLabel;
        private System.Windows.Forms.RadioButton FD2inAnyRadioButton;
        private System.Windows.Forms.RadioButton FD2in3RadioButton;
        private System.Windows.Forms.RadioButton FD2in1RadioButton;
        private System.Windows.Forms.Label FireDecisionLabel;
        private System.Windows.Forms.CheckBox EquipmentConfirmCheckBox;
        private System.Windows.Forms.CheckBox StartConfirmCheckBox;
        private System.Windows.Forms.GroupBox SignalCircuitsGroupBox;
        private System.Windows.Forms.Button UserLoopSetupButton;
        private System.Windows.Forms.CheckBox Loop11CheckBox;
        private System.Windows.Forms.CheckBox Loop10CheckBox;
        private System.Windows.Forms.CheckBox Loop9CheckBox;
        private System.Windows.Forms.CheckBox Loop8CheckBox;
        private System.Windows.Forms.CheckBox Loop5ReaskCheckBox;
        private System.Windows.Forms.CheckBox Loop4ReaskCheckBox;
        private System.Windows.Forms.CheckBox Loop7CheckBox;
        private System.Windows.Forms.CheckBox Loop6CheckBox;
        private System.Windows.Forms.CheckBox Loop5CheckBox;
        private System.Windows.Forms.CheckBox Loop4CheckBox;
        private System.Windows.Forms.Label FEMAdrLabel;
        private System.Windows.Forms.GroupBox NotifyCircuitsGroupBox;
        private System.Windows.Forms.CheckBox Loop3CheckBox;
        private System.Windows.Forms.CheckBox Loop2CheckBox;
        private System.Windows.Forms.CheckBox Loop1CheckBox;
        private System.Windows.Forms.CheckBox Loop0CheckBox;
        private System.Windows.Forms.GroupBox FEMGroupBox;
        private System.Windows.Forms.NumericUpDown AddressNumericUpDown;
        private System.Windows.Forms.ComboBox ControlZoneComboBox;
        private System.Windows.Forms.Button CancelBtn;
        private System.Windows.Forms.Button OKBtn;
        private OLCControls.EditTextKodeByte TextTextBox;
        private System.Windows.Forms.Label TextLabel;
        private OLCControls.EditTextKodeByte Loop4TextBox;
        private OLCControls.EditTextKodeByte Loop5TextBox;
        private OLCControls.EditTextKodeByte Loop11TextBox;
        private OLCControls.EditTextKodeByte Loop10TextBox;
        private OLCControls.EditTextKodeByte Loop9TextBox;
        private OLCControls.EditTextKodeByte Loop8TextBox;
        private OLCControls.EditTextKodeByte Loop7TextBox;
        private OLCControls.EditTextKodeByte Loop6TextBox;
        private OLCControls.EditTextKodeByte Loop12TextBox;
        private OLCControls.EditTextKodeByte Loop13TextBox;
        private OLCControls.EditTextKodeByte Loop3TextBox;
        private OLCControls.EditTextKodeByte Loop2TextBox;
        private OLCControls.EditTextKodeByte Loop1TextBox;
        private OLCControls.EditTextKodeByte Loop0TextBox;
        private System.Windows.Forms.Label StartConfirmTimeLabel1;
        private System.Windows.Forms.Button BlockButton;
        private System.Windows.Forms.CheckBox Loop6ReaskCheckBox;
        private System.Windows.Forms.CheckBox ActivationOnResetCheckBox;
        private System.Windows.Forms.Button AddZoneButton;
        private System.Windows.Forms.CheckBox cbNR3;
        private System.Windows.Forms.CheckBox cbNZ3;
        private System.Windows.Forms.CheckBox cbNR2;
        private System.Windows.Forms.CheckBox cbNZ2;
        private System.Windows.Forms.CheckBox cbNR1;
        private System.Windows.Forms.CheckBox cbNZ1;
        private System.Windows.Forms.CheckBox cbNR4;
        private System.Windows.Forms.CheckBox cbNZ4;
        private System.Windows.Forms.CheckBox cbNR8;
        private System.Windows.Forms.CheckBox cbNZ8;
        private System.Windows.Forms.CheckBox cbNR7;
        private System.Windows.Forms.CheckBox cbNZ7;
        private System.Windows.Forms.ComboBox cbManegmentTO;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.RadioButton rbStartReserve;
        private System.Windows.Forms.RadioButton rbPrimaryBallon;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.RadioButton rbDefaultPower;
        private System.Windows.Forms.RadioButton rbPNZFire;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.ComboBox cbFireEquipment;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button NotificationButton;
        private System.Windows.Forms.Label lbTO;
        private System.Windows.Forms.NumericUpDown nudTO;
        private System.Windows.Forms.CheckBox cbTO;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.CheckBox checkTO;
        private System.Windows.Forms.Label labelTO;
        private System.Windows.Forms.NumericUpDown numericUpDown1;
        private IPAddressControlLib.IPAddressControl ipMaskrdControl3;
        private IPAddressControlLib.IPAddressControl ipMaskrdControl2;
        private System.Windows.Forms.Label e_label5;
        private System.Windows.Forms.Label e_label4;
        private System.Windows.Forms.Label e_label3;
        private System.Windows.Forms.Label e_label2;
        private IPAddressControlLib.IPAddressControl ipAddressControl1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.NumericUpDown numericUpDown2;
    }
}
