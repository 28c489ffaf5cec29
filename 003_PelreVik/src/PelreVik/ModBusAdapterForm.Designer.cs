namespace PelreVik
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    public partial class ModBusAdapterForm : PHEForm
    {
        private void InitializeComponent()
        {
            components = new Container();

            TaskPanel = new Panel();
            TaskToolStrip = new ToolStrip();
            HWToolStripButton = new ToolStripButton();
            toolStripButton1 = new ToolStripButton();
            splitter1 = new Splitter();
            CommonPanel = new Panel();
            AdapterDevicesPanel = new Panel();
            AdapterDevicesTabControl = new TabControl();
            VerticalNetTabPage = new TabPage();
            Port2DevicesTabPage = new TabPage();
            Port3DevicesTabPage = new TabPage();
            DeviceToolStrip = new ToolStrip();
            FireToolStripButton = new ToolStripButton();
            ZeusToolStripButton = new ToolStripButton();
            toolStripSeparator1 = new ToolStripSeparator();
            ModBusDeviceStripButton = new ToolStripButton();
            ModBusDeviceMBStripButton = new ToolStripButton();
            AddFireAlertButton = new ToolStripButton();
            AdapterToolStripButton = new ToolStripButton();
            AddAcypButton = new ToolStripButton();
            AddEPButton = new ToolStripButton();
            AdapterPropPanel = new Panel();
            AdapterPortsPanel = new Panel();
            Port2GroupBox = new GroupBox();
            Port2CheckBox = new CheckBox();
            Port2RateLabel = new Label();
            Port2RateComboBox = new ComboBox();
            Port2ParityLabel = new Label();
            Port2ParityComboBox = new ComboBox();
            Port2ModeLabel = new Label();
            Port2ModeComboBox = new ComboBox();
            label1 = new Label();
            Rejim2 = new ComboBox();
            label4 = new Label();
            port2kbit = new ComboBox();
            label5 = new Label();
            port2kStopBit = new ComboBox();
            label6 = new Label();
            port2TypLine = new ComboBox();
            Port3GroupBox = new GroupBox();
            Port3CheckBox = new CheckBox();
            Port3RateLabel = new Label();
            Port3RateComboBox = new ComboBox();
            Port3ParityLabel = new Label();
            Port3ParityComboBox = new ComboBox();
            Port3ModeLabel = new Label();
            Port3ModeComboBox = new ComboBox();
            label2 = new Label();
            Rejim3 = new ComboBox();
            AdapterAddressGroupBox = new GroupBox();
            AdapterAddressLabel = new Label();
            AddressNumericUpDown = new NumericUpDown();
            label3 = new Label();
            DescriptionTextBox = new TextBox();
            OKBtn = new Button();
            CancelBtn = new Button();
            TaskPanel.SuspendLayout();
            TaskToolStrip.SuspendLayout();
            CommonPanel.SuspendLayout();
            AdapterDevicesPanel.SuspendLayout();
            AdapterDevicesTabControl.SuspendLayout();
            DeviceToolStrip.SuspendLayout();
            AdapterPropPanel.SuspendLayout();
            AdapterPortsPanel.SuspendLayout();
            Port2GroupBox.SuspendLayout();
            Port3GroupBox.SuspendLayout();
            AdapterAddressGroupBox.SuspendLayout();
            ((ISupportInitialize)AddressNumericUpDown).BeginInit();
            SuspendLayout();
            //
            // TaskPanel
            //
            TaskPanel.Controls.Add(TaskToolStrip);
            TaskPanel.Dock = DockStyle.Left;
            TaskPanel.Name = "TaskPanel";
            TaskPanel.Size = new Size(150, 571);
            TaskPanel.TabIndex = 0;
            TaskToolStrip.Dock = DockStyle.Fill;
            TaskToolStrip.GripStyle = ToolStripGripStyle.Hidden;
            TaskToolStrip.Items.AddRange(new ToolStripItem[] { HWToolStripButton, toolStripButton1 });
            TaskToolStrip.LayoutStyle = ToolStripLayoutStyle.VerticalStackWithOverflow;
            TaskToolStrip.Name = "TaskToolStrip";
            TaskToolStrip.TabIndex = 0;
            TaskToolStrip.Text = "Задачи";
            HWToolStripButton.Checked = true;
            HWToolStripButton.CheckState = CheckState.Checked;
            HWToolStripButton.DisplayStyle = ToolStripItemDisplayStyle.Text;
            HWToolStripButton.Font = new Font("Tahoma", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(204)));
            HWToolStripButton.Name = "HWToolStripButton";
            HWToolStripButton.Text = "Оборудование";
            toolStripButton1.DisplayStyle = ToolStripItemDisplayStyle.Text;
            toolStripButton1.Name = "toolStripButton1";
            toolStripButton1.Visible = false;
            //
            // splitter1
            //
            splitter1.Location = new Point(150, 0);
            splitter1.Name = "splitter1";
            splitter1.Size = new Size(3, 571);
            splitter1.TabStop = false;
            //
            // CommonPanel
            //
            CommonPanel.Controls.Add(AdapterDevicesPanel);
            CommonPanel.Controls.Add(AdapterPropPanel);
            CommonPanel.Dock = DockStyle.Fill;
            CommonPanel.Name = "CommonPanel";
            CommonPanel.TabIndex = 1;
            //
            // AdapterDevicesPanel
            //
            AdapterDevicesPanel.Controls.Add(AdapterDevicesTabControl);
            AdapterDevicesPanel.Controls.Add(DeviceToolStrip);
            AdapterDevicesPanel.Dock = DockStyle.Fill;
            AdapterDevicesPanel.Name = "AdapterDevicesPanel";
            AdapterDevicesPanel.TabIndex = 1;
            AdapterDevicesTabControl.Dock = DockStyle.Fill;
            AdapterDevicesTabControl.Name = "AdapterDevicesTabControl";
            AdapterDevicesTabControl.SelectedIndex = 0;
            AdapterDevicesTabControl.TabIndex = 1;
            VerticalNetTabPage.AutoScroll = true;
            VerticalNetTabPage.Name = "VerticalNetTabPage";
            VerticalNetTabPage.Text = "Приборы";
            VerticalNetTabPage.UseVisualStyleBackColor = true;
            Port2DevicesTabPage.AutoScroll = true;
            Port2DevicesTabPage.Name = "Port2DevicesTabPage";
            Port2DevicesTabPage.Text = "Порт 2";
            Port2DevicesTabPage.UseVisualStyleBackColor = true;
            Port3DevicesTabPage.AutoScroll = true;
            Port3DevicesTabPage.Name = "Port3DevicesTabPage";
            Port3DevicesTabPage.Text = "Порт 3";
            Port3DevicesTabPage.UseVisualStyleBackColor = true;
            //
            // DeviceToolStrip (кнопки по типу адаптера добавляет конструктор)
            //
            DeviceToolStrip.GripStyle = ToolStripGripStyle.Hidden;
            DeviceToolStrip.Name = "DeviceToolStrip";
            DeviceToolStrip.TabIndex = 0;
            DeviceToolStrip.Text = "Устройства";
            FireToolStripButton.Name = "FireToolStripButton";
            FireToolStripButton.Text = "ПХ";
            FireToolStripButton.Click += AddModBusDeviceButton_Click;
            ZeusToolStripButton.Name = "ZeusToolStripButton";
            ZeusToolStripButton.Text = "Зевс";
            ZeusToolStripButton.Click += AddModBusDeviceButton_Click;
            toolStripSeparator1.Name = "toolStripSeparator1";
            ModBusDeviceStripButton.Name = "ModBusDeviceStripButton";
            ModBusDeviceStripButton.Text = "Устройство ModBus";
            ModBusDeviceStripButton.Click += AddModBusDeviceButton_Click;
            ModBusDeviceMBStripButton.Name = "ModBusDeviceMBStripButton";
            ModBusDeviceMBStripButton.Text = "Устройство ModBus";
            ModBusDeviceMBStripButton.Click += AddModBusDeviceMBButton_Click;
            AddFireAlertButton.Name = "AddFireAlertButton";
            AddFireAlertButton.Text = "Пожарный извещатель";
            AddFireAlertButton.Click += AddModBusDeviceButton_Click;
            AdapterToolStripButton.Name = "AdapterToolStripButton";
            AdapterToolStripButton.Text = "Адаптер ModBus";
            AdapterToolStripButton.Click += AddModBusDeviceButton_Click;
            AddAcypButton.Name = "AddAcypButton";
            AddAcypButton.Text = "Система АСУТП";
            AddAcypButton.Click += AddAcypButton_Click;
            AddEPButton.Name = "AddEPButton";
            AddEPButton.Text = "Электропривод ЭП4";
            AddEPButton.Click += AddEPButton_Click;
            foreach (ToolStripButton b in new ToolStripButton[] { FireToolStripButton, ZeusToolStripButton, ModBusDeviceStripButton,
                ModBusDeviceMBStripButton, AddFireAlertButton, AdapterToolStripButton, AddAcypButton, AddEPButton })
            {
                b.CheckOnClick = true;
                b.DisplayStyle = ToolStripItemDisplayStyle.Text;
            }
            //
            // AdapterPropPanel
            //
            AdapterPropPanel.Controls.Add(AdapterPortsPanel);
            AdapterPropPanel.Controls.Add(AdapterAddressGroupBox);
            AdapterPropPanel.Dock = DockStyle.Top;
            AdapterPropPanel.Name = "AdapterPropPanel";
            AdapterPropPanel.Size = new Size(731, 236);
            AdapterPropPanel.TabIndex = 0;
            AdapterPortsPanel.AutoScroll = true;
            AdapterPortsPanel.Controls.Add(Port3GroupBox);
            AdapterPortsPanel.Controls.Add(Port2GroupBox);
            AdapterPortsPanel.Dock = DockStyle.Fill;
            AdapterPortsPanel.Name = "AdapterPortsPanel";
            AdapterPortsPanel.TabIndex = 1;
            //
            // Port2GroupBox
            //
            Port2GroupBox.Controls.Add(Port2CheckBox);
            Port2GroupBox.Controls.Add(Port2RateLabel);
            Port2GroupBox.Controls.Add(Port2RateComboBox);
            Port2GroupBox.Controls.Add(Port2ParityLabel);
            Port2GroupBox.Controls.Add(Port2ParityComboBox);
            Port2GroupBox.Controls.Add(Port2ModeLabel);
            Port2GroupBox.Controls.Add(Port2ModeComboBox);
            Port2GroupBox.Controls.Add(label1);
            Port2GroupBox.Controls.Add(Rejim2);
            Port2GroupBox.Controls.Add(label4);
            Port2GroupBox.Controls.Add(port2kbit);
            Port2GroupBox.Controls.Add(label5);
            Port2GroupBox.Controls.Add(port2kStopBit);
            Port2GroupBox.Controls.Add(label6);
            Port2GroupBox.Controls.Add(port2TypLine);
            Port2GroupBox.Dock = DockStyle.Left;
            Port2GroupBox.Name = "Port2GroupBox";
            Port2GroupBox.Size = new Size(270, 236);
            Port2GroupBox.TabIndex = 0;
            Port2GroupBox.TabStop = false;
            Port2GroupBox.Text = "Порт 2";
            Port2CheckBox.AutoSize = true;
            Port2CheckBox.Location = new Point(8, 18);
            Port2CheckBox.Name = "Port2CheckBox";
            Port2CheckBox.TabIndex = 0;
            Port2CheckBox.Text = "Включен";
            Port2RateLabel.AutoSize = true;
            Port2RateLabel.Location = new Point(6, 46);
            Port2RateLabel.Name = "Port2RateLabel";
            Port2RateLabel.Text = "Скорость:";
            Port2RateComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            Port2RateComboBox.Items.AddRange(new object[] { "4800", "9600", "19200" });
            Port2RateComboBox.Location = new Point(120, 43);
            Port2RateComboBox.Name = "Port2RateComboBox";
            Port2RateComboBox.Size = new Size(140, 21);
            Port2RateComboBox.TabIndex = 1;
            Port2RateComboBox.SelectedIndexChanged += Port2RateComboBox_SelectedIndexChanged;
            Port2ParityLabel.AutoSize = true;
            Port2ParityLabel.Location = new Point(6, 72);
            Port2ParityLabel.Name = "Port2ParityLabel";
            Port2ParityLabel.Text = "Чётность:";
            Port2ParityComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            Port2ParityComboBox.Items.AddRange(new object[] { "Чет", "Нечет", "Отключен" });
            Port2ParityComboBox.Location = new Point(120, 69);
            Port2ParityComboBox.Name = "Port2ParityComboBox";
            Port2ParityComboBox.Size = new Size(140, 21);
            Port2ParityComboBox.TabIndex = 2;
            Port2ParityComboBox.SelectedIndexChanged += Port2ParityComboBox_SelectedIndexChanged;
            Port2ModeLabel.AutoSize = true;
            Port2ModeLabel.Location = new Point(6, 98);
            Port2ModeLabel.Name = "Port2ModeLabel";
            Port2ModeLabel.Text = "Режим работы:";
            Port2ModeComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            Port2ModeComboBox.Items.AddRange(new object[] { "Slave", "Master" });
            Port2ModeComboBox.Location = new Point(120, 95);
            Port2ModeComboBox.Name = "Port2ModeComboBox";
            Port2ModeComboBox.Size = new Size(140, 21);
            Port2ModeComboBox.TabIndex = 3;
            Port2ModeComboBox.SelectedIndexChanged += Port2ModeComboBox_SelectedIndexChanged;
            label1.AutoSize = true;
            label1.Location = new Point(6, 124);
            label1.Name = "label1";
            label1.Text = "Подключение:";
            Rejim2.DropDownStyle = ComboBoxStyle.DropDownList;
            Rejim2.Location = new Point(120, 121);
            Rejim2.Name = "Rejim2";
            Rejim2.Size = new Size(140, 21);
            Rejim2.TabIndex = 4;
            Rejim2.SelectedIndexChanged += Rejim2_SelectedIndexChanged;
            label4.AutoSize = true;
            label4.Location = new Point(6, 150);
            label4.Name = "label4";
            label4.Text = "Бит данных:";
            port2kbit.DropDownStyle = ComboBoxStyle.DropDownList;
            port2kbit.Items.AddRange(new object[] { "7", "8" });
            port2kbit.Location = new Point(120, 147);
            port2kbit.Name = "port2kbit";
            port2kbit.Size = new Size(140, 21);
            port2kbit.TabIndex = 5;
            port2kbit.SelectedIndexChanged += port2kbit_SelectedIndexChanged;
            label5.AutoSize = true;
            label5.Location = new Point(6, 176);
            label5.Name = "label5";
            label5.Text = "Стоп-бит:";
            port2kStopBit.DropDownStyle = ComboBoxStyle.DropDownList;
            port2kStopBit.Items.AddRange(new object[] { "1", "1,5", "2" });
            port2kStopBit.Location = new Point(120, 173);
            port2kStopBit.Name = "port2kStopBit";
            port2kStopBit.Size = new Size(140, 21);
            port2kStopBit.TabIndex = 6;
            port2kStopBit.SelectedIndexChanged += port2kStopBit_SelectedIndexChanged;
            label6.AutoSize = true;
            label6.Location = new Point(6, 202);
            label6.Name = "label6";
            label6.Text = "Тип линии:";
            port2TypLine.DropDownStyle = ComboBoxStyle.DropDownList;
            port2TypLine.Items.AddRange(new object[] { "RS-485", "RS-422", "RS-232" });
            port2TypLine.Location = new Point(120, 199);
            port2TypLine.Name = "port2TypLine";
            port2TypLine.Size = new Size(140, 21);
            port2TypLine.TabIndex = 7;
            port2TypLine.SelectedIndexChanged += port2TypLine_SelectedIndexChanged;
            //
            // Port3GroupBox
            //
            Port3GroupBox.Controls.Add(Port3CheckBox);
            Port3GroupBox.Controls.Add(Port3RateLabel);
            Port3GroupBox.Controls.Add(Port3RateComboBox);
            Port3GroupBox.Controls.Add(Port3ParityLabel);
            Port3GroupBox.Controls.Add(Port3ParityComboBox);
            Port3GroupBox.Controls.Add(Port3ModeLabel);
            Port3GroupBox.Controls.Add(Port3ModeComboBox);
            Port3GroupBox.Controls.Add(label2);
            Port3GroupBox.Controls.Add(Rejim3);
            Port3GroupBox.Dock = DockStyle.Left;
            Port3GroupBox.Name = "Port3GroupBox";
            Port3GroupBox.Size = new Size(270, 236);
            Port3GroupBox.TabIndex = 1;
            Port3GroupBox.TabStop = false;
            Port3GroupBox.Text = "Порт 3";
            Port3CheckBox.AutoSize = true;
            Port3CheckBox.Location = new Point(8, 18);
            Port3CheckBox.Name = "Port3CheckBox";
            Port3CheckBox.TabIndex = 0;
            Port3CheckBox.Text = "Включен";
            Port3CheckBox.CheckedChanged += Port3CheckBox_CheckedChanged;
            Port3RateLabel.AutoSize = true;
            Port3RateLabel.Location = new Point(6, 46);
            Port3RateLabel.Name = "Port3RateLabel";
            Port3RateLabel.Text = "Скорость:";
            Port3RateComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            Port3RateComboBox.Items.AddRange(new object[] { "4800", "9600", "19200" });
            Port3RateComboBox.Location = new Point(120, 43);
            Port3RateComboBox.Name = "Port3RateComboBox";
            Port3RateComboBox.Size = new Size(140, 21);
            Port3RateComboBox.TabIndex = 1;
            Port3RateComboBox.SelectedIndexChanged += Port3RateComboBox_SelectedIndexChanged;
            Port3ParityLabel.AutoSize = true;
            Port3ParityLabel.Location = new Point(6, 72);
            Port3ParityLabel.Name = "Port3ParityLabel";
            Port3ParityLabel.Text = "Чётность:";
            Port3ParityComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            Port3ParityComboBox.Items.AddRange(new object[] { "Чет", "Нечет", "Отключен" });
            Port3ParityComboBox.Location = new Point(120, 69);
            Port3ParityComboBox.Name = "Port3ParityComboBox";
            Port3ParityComboBox.Size = new Size(140, 21);
            Port3ParityComboBox.TabIndex = 2;
            Port3ParityComboBox.SelectedIndexChanged += Port3ParityComboBox_SelectedIndexChanged;
            Port3ModeLabel.AutoSize = true;
            Port3ModeLabel.Location = new Point(6, 98);
            Port3ModeLabel.Name = "Port3ModeLabel";
            Port3ModeLabel.Text = "Режим работы:";
            Port3ModeComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            Port3ModeComboBox.Items.AddRange(new object[] { "Slave", "Master" });
            Port3ModeComboBox.Location = new Point(120, 95);
            Port3ModeComboBox.Name = "Port3ModeComboBox";
            Port3ModeComboBox.Size = new Size(140, 21);
            Port3ModeComboBox.TabIndex = 3;
            Port3ModeComboBox.SelectedIndexChanged += Port3ModeComboBox_SelectedIndexChanged;
            label2.AutoSize = true;
            label2.Location = new Point(6, 124);
            label2.Name = "label2";
            label2.Text = "Подключение:";
            Rejim3.DropDownStyle = ComboBoxStyle.DropDownList;
            Rejim3.Location = new Point(120, 121);
            Rejim3.Name = "Rejim3";
            Rejim3.Size = new Size(140, 21);
            Rejim3.TabIndex = 4;
            Rejim3.SelectedIndexChanged += Rejim3_SelectedIndexChanged;
            //
            // AdapterAddressGroupBox
            //
            AdapterAddressGroupBox.Controls.Add(AdapterAddressLabel);
            AdapterAddressGroupBox.Controls.Add(AddressNumericUpDown);
            AdapterAddressGroupBox.Controls.Add(label3);
            AdapterAddressGroupBox.Controls.Add(DescriptionTextBox);
            AdapterAddressGroupBox.Dock = DockStyle.Left;
            AdapterAddressGroupBox.Name = "AdapterAddressGroupBox";
            AdapterAddressGroupBox.Size = new Size(190, 236);
            AdapterAddressGroupBox.TabIndex = 0;
            AdapterAddressGroupBox.TabStop = false;
            AdapterAddressGroupBox.Text = "Адаптер";
            AdapterAddressLabel.AutoSize = true;
            AdapterAddressLabel.Location = new Point(6, 22);
            AdapterAddressLabel.Name = "AdapterAddressLabel";
            AdapterAddressLabel.Text = "Адрес:";
            AddressNumericUpDown.Location = new Point(110, 20);
            AddressNumericUpDown.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
            AddressNumericUpDown.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            AddressNumericUpDown.Name = "AddressNumericUpDown";
            AddressNumericUpDown.Size = new Size(70, 20);
            AddressNumericUpDown.TabIndex = 0;
            AddressNumericUpDown.Value = new decimal(new int[] { 1, 0, 0, 0 });
            AddressNumericUpDown.ValueChanged += AddressNumericUpDown_ValueChanged;
            label3.AutoSize = true;
            label3.Location = new Point(6, 50);
            label3.Name = "label3";
            label3.Text = "Описание:";
            DescriptionTextBox.Location = new Point(9, 68);
            DescriptionTextBox.MaxLength = 40;
            DescriptionTextBox.Name = "DescriptionTextBox";
            DescriptionTextBox.Size = new Size(171, 20);
            DescriptionTextBox.TabIndex = 1;
            DescriptionTextBox.TextChanged += DescriptionTextBox_TextChanged;
            //
            // OKBtn
            //
            OKBtn.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            OKBtn.DialogResult = DialogResult.OK;
            OKBtn.Location = new Point(704, 574);
            OKBtn.Name = "OKBtn";
            OKBtn.Size = new Size(85, 23);
            OKBtn.TabIndex = 2;
            OKBtn.Text = "ОК";
            //
            // CancelBtn
            //
            CancelBtn.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            CancelBtn.DialogResult = DialogResult.Cancel;
            CancelBtn.Location = new Point(795, 574);
            CancelBtn.Name = "CancelBtn";
            CancelBtn.Size = new Size(85, 23);
            CancelBtn.TabIndex = 3;
            CancelBtn.Text = "Отмена";
            //
            // ModBusAdapterForm
            //
            AcceptButton = OKBtn;
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = CancelBtn;
            ClientSize = new Size(884, 600);
            Controls.Add(CommonPanel);
            Controls.Add(splitter1);
            Controls.Add(TaskPanel);
            Controls.Add(OKBtn);
            Controls.Add(CancelBtn);
            Name = "ModBusAdapterForm";
            Padding = new Padding(0, 0, 0, 29);
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Адаптер ModBus";
            Load += ModBusAdapterForm_Load;
            // флажок порта 2 меняет и конструктор (до данных формы): обработчик - после загрузки данных
            Load += delegate { Port2CheckBox.CheckedChanged += Port2CheckBox_CheckedChanged; };
            ResizeBegin += ModBusAdapterForm_ResizeBegin;
            ResizeEnd += ModBusAdapterForm_ResizeEnd;
            TaskPanel.ResumeLayout(false);
            TaskPanel.PerformLayout();
            TaskToolStrip.ResumeLayout(false);
            TaskToolStrip.PerformLayout();
            CommonPanel.ResumeLayout(false);
            AdapterDevicesPanel.ResumeLayout(false);
            AdapterDevicesPanel.PerformLayout();
            AdapterDevicesTabControl.ResumeLayout(false);
            DeviceToolStrip.ResumeLayout(false);
            DeviceToolStrip.PerformLayout();
            AdapterPropPanel.ResumeLayout(false);
            AdapterPortsPanel.ResumeLayout(false);
            Port2GroupBox.ResumeLayout(false);
            Port2GroupBox.PerformLayout();
            Port3GroupBox.ResumeLayout(false);
            Port3GroupBox.PerformLayout();
            AdapterAddressGroupBox.ResumeLayout(false);
            AdapterAddressGroupBox.PerformLayout();
            ((ISupportInitialize)AddressNumericUpDown).EndInit();
            ResumeLayout(false);
        }
    }
}
