using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Net.Sockets;
using System.Windows.Forms;
using System.Windows.Input;
using OLCControls;
using System.Xml.Serialization;

namespace PelreVik
{
	public partial class CentralBlockForm : System.Windows.Forms.Form
	{
		#region Designer generated code

		private void InitializeComponent()
		{
			global::System.ComponentModel.ComponentResourceManager resources = new global::System.ComponentModel.ComponentResourceManager(typeof(PelreVik.CentralBlockForm));
			this.DeviceToolStrip = new global::System.Windows.Forms.ToolStrip();
			this.AdapterKStripButton = new global::System.Windows.Forms.ToolStripButton();
			this.AdapterNStripButton = new global::System.Windows.Forms.ToolStripButton();
			this.AddKloToolStripButton = new global::System.Windows.Forms.ToolStripButton();
			this.AddVtToolStripButton = new global::System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator1 = new global::System.Windows.Forms.ToolStripSeparator();
			this.PHToolStripButton = new global::System.Windows.Forms.ToolStripButton();
			this.ZeusToolStripButton = new global::System.Windows.Forms.ToolStripButton();
			this.MainSplitContainer = new global::System.Windows.Forms.SplitContainer();
			this.HardwareCommonPanel = new global::System.Windows.Forms.Panel();
			this.tab_group = new global::System.Windows.Forms.Button();
			this.tab_zon = new global::System.Windows.Forms.Button();
			this.tab_adres = new global::System.Windows.Forms.Button();
			this.label5 = new global::System.Windows.Forms.Label();
			this.conf_device = new global::System.Windows.Forms.Button();
			this.CBGroupBox = new global::System.Windows.Forms.GroupBox();
			this.AddressNumericUpDown = new global::System.Windows.Forms.NumericUpDown();
			this.ModificationComboBox = new global::System.Windows.Forms.ComboBox();
			this.ModificationLabel = new global::System.Windows.Forms.Label();
			this.AddressLabel = new global::System.Windows.Forms.Label();
			this.WarningLabel = new global::System.Windows.Forms.Label();
			this.Relay2GroupBox = new global::System.Windows.Forms.GroupBox();
			this.Relay2DurationNumericUpDown = new global::System.Windows.Forms.NumericUpDown();
			this.Relay2DelayNumericUpDown = new global::System.Windows.Forms.NumericUpDown();
			this.Relay2DurationLabel = new global::System.Windows.Forms.Label();
			this.Relay2DelayLabel = new global::System.Windows.Forms.Label();
			this.Relay2AlgorithmComboBox = new global::System.Windows.Forms.ComboBox();
			this.Relay2AlgorithmLabel = new global::System.Windows.Forms.Label();
			this.Relay1GroupBox = new global::System.Windows.Forms.GroupBox();
			this.Relay1DurationNumericUpDown = new global::System.Windows.Forms.NumericUpDown();
			this.Relay1DelayNumericUpDown = new global::System.Windows.Forms.NumericUpDown();
			this.Relay1DurationLabel = new global::System.Windows.Forms.Label();
			this.Relay1DelayLabel = new global::System.Windows.Forms.Label();
			this.Relay1AlgorithmComboBox = new global::System.Windows.Forms.ComboBox();
			this.Relay1AlgorithmLabel = new global::System.Windows.Forms.Label();
			this.ZonesGroupsCommonPanel = new global::System.Windows.Forms.Panel();
			this.UserHardwareCommonPanel = new global::System.Windows.Forms.Panel();
			this.label5_user = new global::System.Windows.Forms.Label();
			this.conf_user = new global::System.Windows.Forms.Button();
			this.TaskToolStrip = new global::System.Windows.Forms.ToolStrip();
			this.HWToolStripButton = new global::System.Windows.Forms.ToolStripButton();
			this.UsersToolStripButton = new global::System.Windows.Forms.ToolStripButton();
			this.UnionsToolStripButton = new global::System.Windows.Forms.ToolStripButton();
			this.ZonesToolStripButton = new global::System.Windows.Forms.ToolStripButton();
			this.GroupsToolStripButton = new global::System.Windows.Forms.ToolStripButton();
			this.HardwareTabControl = new global::System.Windows.Forms.TabControl();
			this.SlaveDevTabPage = new global::System.Windows.Forms.TabPage();
			this.NearSysTabPage = new global::System.Windows.Forms.TabPage();
			this.ZonesGroupsListView = new global::System.Windows.Forms.ListView();
			this.UsersPanel = new global::System.Windows.Forms.Panel();
			this.UsersUnionTabControl = new global::System.Windows.Forms.TabControl();
			this.UsersTabPage = new global::System.Windows.Forms.TabPage();
			this.UsersTreeView = new global::System.Windows.Forms.TreeView();
			this.UnionTabPage = new global::System.Windows.Forms.TabPage();
			this.GroupsUnionTreeView = new global::System.Windows.Forms.TreeView();
			this.UsersLabel = new global::System.Windows.Forms.Label();
			this.AddGroupButton = new global::System.Windows.Forms.Button();
			this.RemoveGroupButton = new global::System.Windows.Forms.Button();
			this.AddUserButton = new global::System.Windows.Forms.Button();
			this.EditUserButton = new global::System.Windows.Forms.Button();
			this.GroupsTreeView = new global::System.Windows.Forms.TreeView();
			this.DeleteUserButton = new global::System.Windows.Forms.Button();
			this.panel2 = new global::System.Windows.Forms.Panel();
			this.label4 = new global::System.Windows.Forms.Label();
			this.label3 = new global::System.Windows.Forms.Label();
			this.UnionPanel = new global::System.Windows.Forms.Panel();
			this.UsersUnionTreeView = new global::System.Windows.Forms.TreeView();
			this.UnionLabel = new global::System.Windows.Forms.Label();
			this.AddUserUnionButton = new global::System.Windows.Forms.Button();
			this.RemoveUserUnionButton = new global::System.Windows.Forms.Button();
			this.NewUnionButton = new global::System.Windows.Forms.Button();
			this.EditUnionButton = new global::System.Windows.Forms.Button();
			this.DeleteUnionButton = new global::System.Windows.Forms.Button();
			this.UnionsTreeView = new global::System.Windows.Forms.TreeView();
			this.panel1 = new global::System.Windows.Forms.Panel();
			this.label2 = new global::System.Windows.Forms.Label();
			this.label1 = new global::System.Windows.Forms.Label();
			this.OKBtn = new global::System.Windows.Forms.Button();
			this.CancelBtn = new global::System.Windows.Forms.Button();
			this.DeviceToolStrip.SuspendLayout();
			((global::System.ComponentModel.ISupportInitialize)this.MainSplitContainer).BeginInit();
			this.MainSplitContainer.Panel1.SuspendLayout();
			this.MainSplitContainer.Panel2.SuspendLayout();
			this.MainSplitContainer.SuspendLayout();
			this.HardwareCommonPanel.SuspendLayout();
			this.CBGroupBox.SuspendLayout();
			((global::System.ComponentModel.ISupportInitialize)this.AddressNumericUpDown).BeginInit();
			this.Relay2GroupBox.SuspendLayout();
			((global::System.ComponentModel.ISupportInitialize)this.Relay2DurationNumericUpDown).BeginInit();
			((global::System.ComponentModel.ISupportInitialize)this.Relay2DelayNumericUpDown).BeginInit();
			this.Relay1GroupBox.SuspendLayout();
			((global::System.ComponentModel.ISupportInitialize)this.Relay1DurationNumericUpDown).BeginInit();
			((global::System.ComponentModel.ISupportInitialize)this.Relay1DelayNumericUpDown).BeginInit();
			this.UserHardwareCommonPanel.SuspendLayout();
			this.TaskToolStrip.SuspendLayout();
			this.HardwareTabControl.SuspendLayout();
			this.UsersPanel.SuspendLayout();
			this.UsersUnionTabControl.SuspendLayout();
			this.UsersTabPage.SuspendLayout();
			this.UnionTabPage.SuspendLayout();
			this.panel2.SuspendLayout();
			this.UnionPanel.SuspendLayout();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// DeviceToolStrip
			// 
			this.DeviceToolStrip.GripStyle = global::System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.DeviceToolStrip.ImageScalingSize = new global::System.Drawing.Size(32, 32);
			this.DeviceToolStrip.Items.AddRange(new global::System.Windows.Forms.ToolStripItem[] {
            this.AdapterKStripButton,
            this.AdapterNStripButton,
            this.AddKloToolStripButton,
            this.AddVtToolStripButton,
            this.toolStripSeparator1,
            this.PHToolStripButton,
            this.ZeusToolStripButton});
			this.DeviceToolStrip.Location = new global::System.Drawing.Point(0, 0);
			this.DeviceToolStrip.Name = "DeviceToolStrip";
			this.DeviceToolStrip.Size = new global::System.Drawing.Size(844, 39);
			this.DeviceToolStrip.TabIndex = 4;
			this.DeviceToolStrip.Text = "DeviceToolStrip";
			// 
			// AdapterKStripButton
			// 
			this.AdapterKStripButton.CheckOnClick = true;
			this.AdapterKStripButton.Image = global::PelreVik.Properties.Resources.modbus;
			this.AdapterKStripButton.ImageTransparentColor = global::System.Drawing.Color.Magenta;
			this.AdapterKStripButton.Name = "AdapterKStripButton";
			this.AdapterKStripButton.Size = new global::System.Drawing.Size(74, 36);
			this.AdapterKStripButton.Text = "MA_K";
			this.AdapterKStripButton.ToolTipText = "Адаптер конфигурируемый";
			this.AdapterKStripButton.Click += new global::System.EventHandler(this.AddDeviceToolStripButton_Click);
			// 
			// AdapterNStripButton
			// 
			this.AdapterNStripButton.CheckOnClick = true;
			this.AdapterNStripButton.Image = global::PelreVik.Properties.Resources.modbus_nk;
			this.AdapterNStripButton.ImageTransparentColor = global::System.Drawing.Color.Magenta;
			this.AdapterNStripButton.Name = "AdapterNStripButton";
			this.AdapterNStripButton.Size = new global::System.Drawing.Size(76, 36);
			this.AdapterNStripButton.Text = "MA_N";
			this.AdapterNStripButton.ToolTipText = "Адаптер конфигурируемый";
			this.AdapterNStripButton.Click += new global::System.EventHandler(this.AddDeviceToolStripButton_Click);
			// 
			// AddKloToolStripButton
			// 
			this.AddKloToolStripButton.CheckOnClick = true;
			this.AddKloToolStripButton.Image = ((global::System.Drawing.Image)(resources.GetObject("AddKloToolStripButton.Image")));
			this.AddKloToolStripButton.ImageTransparentColor = global::System.Drawing.Color.White;
			this.AddKloToolStripButton.Name = "AddKloToolStripButton";
			this.AddKloToolStripButton.Size = new global::System.Drawing.Size(67, 36);
			this.AddKloToolStripButton.Text = "КЛО";
			this.AddKloToolStripButton.ToolTipText = "Контроллер линии охранный";
			this.AddKloToolStripButton.Click += new global::System.EventHandler(this.AddDeviceToolStripButton_Click);
			// 
			// AddVtToolStripButton
			// 
			this.AddVtToolStripButton.CheckOnClick = true;
			this.AddVtToolStripButton.Image = ((global::System.Drawing.Image)(resources.GetObject("AddVtToolStripButton.Image")));
			this.AddVtToolStripButton.ImageTransparentColor = global::System.Drawing.Color.White;
			this.AddVtToolStripButton.Name = "AddVtToolStripButton";
			this.AddVtToolStripButton.Size = new global::System.Drawing.Size(57, 36);
			this.AddVtToolStripButton.Text = "ВТ";
			this.AddVtToolStripButton.ToolTipText = "Выносное табло";
			this.AddVtToolStripButton.Click += new global::System.EventHandler(this.AddDeviceToolStripButton_Click);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new global::System.Drawing.Size(6, 39);
			// 
			// PHToolStripButton
			// 
			this.PHToolStripButton.CheckOnClick = true;
			this.PHToolStripButton.Image = ((global::System.Drawing.Image)(resources.GetObject("PHToolStripButton.Image")));
			this.PHToolStripButton.ImageTransparentColor = global::System.Drawing.Color.Magenta;
			this.PHToolStripButton.Name = "PHToolStripButton";
			this.PHToolStripButton.Size = new global::System.Drawing.Size(97, 36);
			this.PHToolStripButton.Text = "СПС(-ПТ)";
			// 
			// ZeusToolStripButton
			// 
			this.ZeusToolStripButton.CheckOnClick = true;
			this.ZeusToolStripButton.Image = ((global::System.Drawing.Image)(resources.GetObject("ZeusToolStripButton.Image")));
			this.ZeusToolStripButton.ImageTransparentColor = global::System.Drawing.Color.Magenta;
			this.ZeusToolStripButton.Name = "ZeusToolStripButton";
			this.ZeusToolStripButton.Size = new global::System.Drawing.Size(75, 36);
			this.ZeusToolStripButton.Text = "СОТС";
			this.ZeusToolStripButton.Click += new global::System.EventHandler(this.AddDeviceToolStripButton_Click);
			// 
			// MainSplitContainer
			// 
			this.MainSplitContainer.BackColor = global::System.Drawing.SystemColors.Control;
			this.MainSplitContainer.BorderStyle = global::System.Windows.Forms.BorderStyle.FixedSingle;
			this.MainSplitContainer.Dock = global::System.Windows.Forms.DockStyle.Left;
			this.MainSplitContainer.IsSplitterFixed = true;
			this.MainSplitContainer.Location = new global::System.Drawing.Point(0, 39);
			this.MainSplitContainer.Name = "MainSplitContainer";
			this.MainSplitContainer.Orientation = global::System.Windows.Forms.Orientation.Horizontal;
			// 
			// MainSplitContainer.Panel1
			// 
			this.MainSplitContainer.Panel1.Controls.Add(this.HardwareCommonPanel);
			this.MainSplitContainer.Panel1.Controls.Add(this.ZonesGroupsCommonPanel);
			this.MainSplitContainer.Panel1.Controls.Add(this.UserHardwareCommonPanel);
			// 
			// MainSplitContainer.Panel2
			// 
			this.MainSplitContainer.Panel2.Controls.Add(this.TaskToolStrip);
			this.MainSplitContainer.Size = new global::System.Drawing.Size(248, 616);
			this.MainSplitContainer.SplitterDistance = 452;
			this.MainSplitContainer.TabIndex = 7;
			// 
			// HardwareCommonPanel
			// 
			this.HardwareCommonPanel.Controls.Add(this.tab_group);
			this.HardwareCommonPanel.Controls.Add(this.tab_zon);
			this.HardwareCommonPanel.Controls.Add(this.tab_adres);
			this.HardwareCommonPanel.Controls.Add(this.label5);
			this.HardwareCommonPanel.Controls.Add(this.conf_device);
			this.HardwareCommonPanel.Controls.Add(this.CBGroupBox);
			this.HardwareCommonPanel.Controls.Add(this.WarningLabel);
			this.HardwareCommonPanel.Controls.Add(this.Relay2GroupBox);
			this.HardwareCommonPanel.Controls.Add(this.Relay1GroupBox);
			this.HardwareCommonPanel.Location = new global::System.Drawing.Point(0, 0);
			this.HardwareCommonPanel.Name = "HardwareCommonPanel";
			this.HardwareCommonPanel.Size = new global::System.Drawing.Size(246, 449);
			this.HardwareCommonPanel.TabIndex = 9;
			// 
			// tab_group
			// 
			this.tab_group.Location = new global::System.Drawing.Point(126, 338);
			this.tab_group.Name = "tab_group";
			this.tab_group.Size = new global::System.Drawing.Size(94, 24);
			this.tab_group.TabIndex = 36;
			this.tab_group.Text = "Группы";
			this.tab_group.UseVisualStyleBackColor = true;
			this.tab_group.Click += new global::System.EventHandler(this.tab_group_Click);
			// 
			// tab_zon
			// 
			this.tab_zon.Location = new global::System.Drawing.Point(126, 308);
			this.tab_zon.Name = "tab_zon";
			this.tab_zon.Size = new global::System.Drawing.Size(94, 24);
			this.tab_zon.TabIndex = 35;
			this.tab_zon.Text = "Зоны";
			this.tab_zon.UseVisualStyleBackColor = true;
			this.tab_zon.Click += new global::System.EventHandler(this.tab_zon_Click);
			// 
			// tab_adres
			// 
			this.tab_adres.Location = new global::System.Drawing.Point(12, 338);
			this.tab_adres.Name = "tab_adres";
			this.tab_adres.Size = new global::System.Drawing.Size(94, 24);
			this.tab_adres.TabIndex = 34;
			this.tab_adres.Text = "Адреса";
			this.tab_adres.UseVisualStyleBackColor = true;
			this.tab_adres.Click += new global::System.EventHandler(this.tab_adres_Click);
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new global::System.Drawing.Point(8, 289);
			this.label5.Name = "label5";
			this.label5.Size = new global::System.Drawing.Size(212, 13);
			this.label5.TabIndex = 33;
			this.label5.Text = "Формирование отчетов о конфигурации";
			// 
			// conf_device
			// 
			this.conf_device.Location = new global::System.Drawing.Point(12, 308);
			this.conf_device.Name = "conf_device";
			this.conf_device.Size = new global::System.Drawing.Size(94, 24);
			this.conf_device.TabIndex = 32;
			this.conf_device.Text = "Конфигурация устройств";
			this.conf_device.UseVisualStyleBackColor = true;
			this.conf_device.Click += new global::System.EventHandler(this.conf_device_Click);
			// 
			// CBGroupBox
			// 
			this.CBGroupBox.Controls.Add(this.AddressNumericUpDown);
			this.CBGroupBox.Controls.Add(this.ModificationComboBox);
			this.CBGroupBox.Controls.Add(this.ModificationLabel);
			this.CBGroupBox.Controls.Add(this.AddressLabel);
			this.CBGroupBox.Location = new global::System.Drawing.Point(3, 3);
			this.CBGroupBox.Name = "CBGroupBox";
			this.CBGroupBox.Size = new global::System.Drawing.Size(240, 72);
			this.CBGroupBox.TabIndex = 22;
			this.CBGroupBox.TabStop = false;
			this.CBGroupBox.Text = "ЦБ";
			// 
			// AddressNumericUpDown
			// 
			this.AddressNumericUpDown.Location = new global::System.Drawing.Point(110, 46);
			this.AddressNumericUpDown.Maximum = new decimal(new int[] {
            MAX_BT_COUNT,
            0,
            0,
            0});
			this.AddressNumericUpDown.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.AddressNumericUpDown.Name = "AddressNumericUpDown";
			this.AddressNumericUpDown.Size = new global::System.Drawing.Size(124, 20);
			this.AddressNumericUpDown.TabIndex = 2;
			this.AddressNumericUpDown.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.AddressNumericUpDown.ValueChanged += new global::System.EventHandler(this.AddressNumericUpDown_ValueChanged);
			// 
			// ModificationComboBox
			// 
			this.ModificationComboBox.DropDownHeight = 176;
			this.ModificationComboBox.DropDownStyle = global::System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ModificationComboBox.FormattingEnabled = true;
			this.ModificationComboBox.IntegralHeight = false;
			this.ModificationComboBox.Location = new global::System.Drawing.Point(110, 19);
			this.ModificationComboBox.Name = "ModificationComboBox";
			this.ModificationComboBox.Size = new global::System.Drawing.Size(124, 21);
			this.ModificationComboBox.TabIndex = 1;
			this.ModificationComboBox.SelectedIndexChanged += new global::System.EventHandler(this.ModificationComboBox_SelectedIndexChanged);
			// 
			// ModificationLabel
			// 
			this.ModificationLabel.AutoSize = true;
			this.ModificationLabel.Location = new global::System.Drawing.Point(6, 22);
			this.ModificationLabel.Name = "ModificationLabel";
			this.ModificationLabel.Size = new global::System.Drawing.Size(81, 13);
			this.ModificationLabel.TabIndex = 9;
			this.ModificationLabel.Text = "Модификация:";
			// 
			// AddressLabel
			// 
			this.AddressLabel.AutoSize = true;
			this.AddressLabel.Location = new global::System.Drawing.Point(6, 48);
			this.AddressLabel.Name = "AddressLabel";
			this.AddressLabel.Size = new global::System.Drawing.Size(41, 13);
			this.AddressLabel.TabIndex = 11;
			this.AddressLabel.Text = "Адрес:";
			// 
			// WarningLabel
			// 
			this.WarningLabel.AutoSize = true;
			this.WarningLabel.Font = new global::System.Drawing.Font("Microsoft Sans Serif", 8.25F, global::System.Drawing.FontStyle.Bold, global::System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.WarningLabel.Location = new global::System.Drawing.Point(3, 399);
			this.WarningLabel.Name = "WarningLabel";
			this.WarningLabel.Size = new global::System.Drawing.Size(187, 39);
			this.WarningLabel.TabIndex = 20;
			this.WarningLabel.Text = "Внимание!\r\nЛиния 1 (адреса 1-15) должна\r\nсодержать хотя бы о" +
	"дин КЛО!";
			// 
			// Relay2GroupBox
			// 
			this.Relay2GroupBox.Controls.Add(this.Relay2DurationNumericUpDown);
			this.Relay2GroupBox.Controls.Add(this.Relay2DelayNumericUpDown);
			this.Relay2GroupBox.Controls.Add(this.Relay2DurationLabel);
			this.Relay2GroupBox.Controls.Add(this.Relay2DelayLabel);
			this.Relay2GroupBox.Controls.Add(this.Relay2AlgorithmComboBox);
			this.Relay2GroupBox.Controls.Add(this.Relay2AlgorithmLabel);
			this.Relay2GroupBox.Location = new global::System.Drawing.Point(3, 183);
			this.Relay2GroupBox.Name = "Relay2GroupBox";
			this.Relay2GroupBox.Size = new global::System.Drawing.Size(240, 98);
			this.Relay2GroupBox.TabIndex = 19;
			this.Relay2GroupBox.TabStop = false;
			this.Relay2GroupBox.Text = "Реле 2";
			// 
			// Relay2DurationNumericUpDown
			// 
			this.Relay2DurationNumericUpDown.Enabled = false;
			this.Relay2DurationNumericUpDown.Location = new global::System.Drawing.Point(110, 72);
			this.Relay2DurationNumericUpDown.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
			this.Relay2DurationNumericUpDown.Name = "Relay2DurationNumericUpDown";
			this.Relay2DurationNumericUpDown.Size = new global::System.Drawing.Size(124, 20);
			this.Relay2DurationNumericUpDown.TabIndex = 8;
			this.Relay2DurationNumericUpDown.ValueChanged += new global::System.EventHandler(this.RelayDurationNumericUpDown_ValueChanged);
			// 
			// Relay2DelayNumericUpDown
			// 
			this.Relay2DelayNumericUpDown.Enabled = false;
			this.Relay2DelayNumericUpDown.Location = new global::System.Drawing.Point(110, 46);
			this.Relay2DelayNumericUpDown.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
			this.Relay2DelayNumericUpDown.Name = "Relay2DelayNumericUpDown";
			this.Relay2DelayNumericUpDown.Size = new global::System.Drawing.Size(124, 20);
			this.Relay2DelayNumericUpDown.TabIndex = 7;
			this.Relay2DelayNumericUpDown.ValueChanged += new global::System.EventHandler(this.RelayDelayNumericUpDown_ValueChanged);
			// 
			// Relay2DurationLabel
			// 
			this.Relay2DurationLabel.AutoSize = true;
			this.Relay2DurationLabel.Location = new global::System.Drawing.Point(6, 74);
			this.Relay2DurationLabel.Name = "Relay2DurationLabel";
			this.Relay2DurationLabel.Size = new global::System.Drawing.Size(98, 13);
			this.Relay2DurationLabel.TabIndex = 9;
			this.Relay2DurationLabel.Text = "Длительность (с):";
			// 
			// Relay2DelayLabel
			// 
			this.Relay2DelayLabel.AutoSize = true;
			this.Relay2DelayLabel.Location = new global::System.Drawing.Point(6, 48);
			this.Relay2DelayLabel.Name = "Relay2DelayLabel";
			this.Relay2DelayLabel.Size = new global::System.Drawing.Size(76, 13);
			this.Relay2DelayLabel.TabIndex = 7;
			this.Relay2DelayLabel.Text = "Задержка (с):";
			// 
			// Relay2AlgorithmComboBox
			// 
			this.Relay2AlgorithmComboBox.DropDownStyle = global::System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.Relay2AlgorithmComboBox.DropDownWidth = 136;
			this.Relay2AlgorithmComboBox.FormattingEnabled = true;
			this.Relay2AlgorithmComboBox.Location = new global::System.Drawing.Point(110, 19);
			this.Relay2AlgorithmComboBox.Name = "Relay2AlgorithmComboBox";
			this.Relay2AlgorithmComboBox.Size = new global::System.Drawing.Size(124, 21);
			this.Relay2AlgorithmComboBox.TabIndex = 6;
			this.Relay2AlgorithmComboBox.SelectedValueChanged += new global::System.EventHandler(this.RelayAlgorithmComboBox_SelectedValueChanged);
			// 
			// Relay2AlgorithmLabel
			// 
			this.Relay2AlgorithmLabel.AutoSize = true;
			this.Relay2AlgorithmLabel.Location = new global::System.Drawing.Point(6, 22);
			this.Relay2AlgorithmLabel.Name = "Relay2AlgorithmLabel";
			this.Relay2AlgorithmLabel.Size = new global::System.Drawing.Size(59, 13);
			this.Relay2AlgorithmLabel.TabIndex = 6;
			this.Relay2AlgorithmLabel.Text = "Алгоритм:";
			// 
			// Relay1GroupBox
			// 
			this.Relay1GroupBox.Controls.Add(this.Relay1DurationNumericUpDown);
			this.Relay1GroupBox.Controls.Add(this.Relay1DelayNumericUpDown);
			this.Relay1GroupBox.Controls.Add(this.Relay1DurationLabel);
			this.Relay1GroupBox.Controls.Add(this.Relay1DelayLabel);
			this.Relay1GroupBox.Controls.Add(this.Relay1AlgorithmComboBox);
			this.Relay1GroupBox.Controls.Add(this.Relay1AlgorithmLabel);
			this.Relay1GroupBox.Location = new global::System.Drawing.Point(3, 79);
			this.Relay1GroupBox.Name = "Relay1GroupBox";
			this.Relay1GroupBox.Size = new global::System.Drawing.Size(240, 98);
			this.Relay1GroupBox.TabIndex = 18;
			this.Relay1GroupBox.TabStop = false;
			this.Relay1GroupBox.Text = "Реле 1";
			// 
			// Relay1DurationNumericUpDown
			// 
			this.Relay1DurationNumericUpDown.Enabled = false;
			this.Relay1DurationNumericUpDown.Location = new global::System.Drawing.Point(110, 72);
			this.Relay1DurationNumericUpDown.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
			this.Relay1DurationNumericUpDown.Name = "Relay1DurationNumericUpDown";
			this.Relay1DurationNumericUpDown.Size = new global::System.Drawing.Size(124, 20);
			this.Relay1DurationNumericUpDown.TabIndex = 5;
			this.Relay1DurationNumericUpDown.ValueChanged += new global::System.EventHandler(this.RelayDurationNumericUpDown_ValueChanged);
			// 
			// Relay1DelayNumericUpDown
			// 
			this.Relay1DelayNumericUpDown.Enabled = false;
			this.Relay1DelayNumericUpDown.Location = new global::System.Drawing.Point(110, 46);
			this.Relay1DelayNumericUpDown.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
			this.Relay1DelayNumericUpDown.Name = "Relay1DelayNumericUpDown";
			this.Relay1DelayNumericUpDown.Size = new global::System.Drawing.Size(124, 20);
			this.Relay1DelayNumericUpDown.TabIndex = 4;
			this.Relay1DelayNumericUpDown.ValueChanged += new global::System.EventHandler(this.RelayDelayNumericUpDown_ValueChanged);
			// 
			// Relay1DurationLabel
			// 
			this.Relay1DurationLabel.AutoSize = true;
			this.Relay1DurationLabel.Location = new global::System.Drawing.Point(6, 74);
			this.Relay1DurationLabel.Name = "Relay1DurationLabel";
			this.Relay1DurationLabel.Size = new global::System.Drawing.Size(98, 13);
			this.Relay1DurationLabel.TabIndex = 4;
			this.Relay1DurationLabel.Text = "Длительность (с):";
			// 
			// Relay1DelayLabel
			// 
			this.Relay1DelayLabel.AutoSize = true;
			this.Relay1DelayLabel.Location = new global::System.Drawing.Point(6, 48);
			this.Relay1DelayLabel.Name = "Relay1DelayLabel";
			this.Relay1DelayLabel.Size = new global::System.Drawing.Size(76, 13);
			this.Relay1DelayLabel.TabIndex = 2;
			this.Relay1DelayLabel.Text = "Задержка (с):";
			// 
			// Relay1AlgorithmComboBox
			// 
			this.Relay1AlgorithmComboBox.DropDownStyle = global::System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.Relay1AlgorithmComboBox.DropDownWidth = 126;
			this.Relay1AlgorithmComboBox.FormattingEnabled = true;
			this.Relay1AlgorithmComboBox.Location = new global::System.Drawing.Point(110, 19);
			this.Relay1AlgorithmComboBox.Name = "Relay1AlgorithmComboBox";
			this.Relay1AlgorithmComboBox.Size = new global::System.Drawing.Size(124, 21);
			this.Relay1AlgorithmComboBox.TabIndex = 3;
			this.Relay1AlgorithmComboBox.SelectedValueChanged += new global::System.EventHandler(this.RelayAlgorithmComboBox_SelectedValueChanged);
			// 
			// Relay1AlgorithmLabel
			// 
			this.Relay1AlgorithmLabel.AutoSize = true;
			this.Relay1AlgorithmLabel.Location = new global::System.Drawing.Point(6, 22);
			this.Relay1AlgorithmLabel.Name = "Relay1AlgorithmLabel";
			this.Relay1AlgorithmLabel.Size = new global::System.Drawing.Size(59, 13);
			this.Relay1AlgorithmLabel.TabIndex = 0;
			this.Relay1AlgorithmLabel.Text = "Алгоритм:";
			// 
			// ZonesGroupsCommonPanel
			// 
			this.ZonesGroupsCommonPanel.Location = new global::System.Drawing.Point(0, 0);
			this.ZonesGroupsCommonPanel.Name = "ZonesGroupsCommonPanel";
			this.ZonesGroupsCommonPanel.Size = new global::System.Drawing.Size(246, 452);
			this.ZonesGroupsCommonPanel.TabIndex = 11;
			this.ZonesGroupsCommonPanel.Visible = false;
			// 
			// UserHardwareCommonPanel
			// 
			this.UserHardwareCommonPanel.Controls.Add(this.label5_user);
			this.UserHardwareCommonPanel.Controls.Add(this.conf_user);
			this.UserHardwareCommonPanel.Location = new global::System.Drawing.Point(0, 0);
			this.UserHardwareCommonPanel.Name = "UserHardwareCommonPanel";
			this.UserHardwareCommonPanel.Size = new global::System.Drawing.Size(246, 449);
			this.UserHardwareCommonPanel.TabIndex = 9;
			// 
			// label5_user
			// 
			this.label5_user.AutoSize = true;
			this.label5_user.Location = new global::System.Drawing.Point(8, 289);
			this.label5_user.Name = "label5_user";
			this.label5_user.Size = new global::System.Drawing.Size(205, 13);
			this.label5_user.TabIndex = 33;
			this.label5_user.Text = "Формирование списка пользователей";
			// 
			// conf_user
			// 
			this.conf_user.Location = new global::System.Drawing.Point(12, 308);
			this.conf_user.Name = "conf_user";
			this.conf_user.Size = new global::System.Drawing.Size(225, 24);
			this.conf_user.TabIndex = 32;
			this.conf_user.Text = "Список пользователей";
			this.conf_user.UseVisualStyleBackColor = true;
			this.conf_user.Click += new global::System.EventHandler(this.conf_user_Click);
			// 
			// TaskToolStrip
			// 
			this.TaskToolStrip.AutoSize = false;
			this.TaskToolStrip.Dock = global::System.Windows.Forms.DockStyle.Bottom;
			this.TaskToolStrip.GripStyle = global::System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.TaskToolStrip.Items.AddRange(new global::System.Windows.Forms.ToolStripItem[] {
            this.HWToolStripButton,
            this.UsersToolStripButton,
            this.UnionsToolStripButton,
            this.ZonesToolStripButton,
            this.GroupsToolStripButton});
			this.TaskToolStrip.LayoutStyle = global::System.Windows.Forms.ToolStripLayoutStyle.VerticalStackWithOverflow;
			this.TaskToolStrip.Location = new global::System.Drawing.Point(0, 33);
			this.TaskToolStrip.Name = "TaskToolStrip";
			this.TaskToolStrip.ShowItemToolTips = false;
			this.TaskToolStrip.Size = new global::System.Drawing.Size(246, 125);
			this.TaskToolStrip.TabIndex = 9;
			this.TaskToolStrip.Text = "TaskToolStrip";
			// 
			// HWToolStripButton
			// 
			this.HWToolStripButton.Checked = true;
			this.HWToolStripButton.CheckState = global::System.Windows.Forms.CheckState.Checked;
			this.HWToolStripButton.Font = new global::System.Drawing.Font("Tahoma", 9.75F, global::System.Drawing.FontStyle.Bold, global::System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.HWToolStripButton.Image = ((global::System.Drawing.Image)(resources.GetObject("HWToolStripButton.Image")));
			this.HWToolStripButton.ImageAlign = global::System.Drawing.ContentAlignment.MiddleLeft;
			this.HWToolStripButton.ImageTransparentColor = global::System.Drawing.Color.White;
			this.HWToolStripButton.Name = "HWToolStripButton";
			this.HWToolStripButton.Size = new global::System.Drawing.Size(244, 20);
			this.HWToolStripButton.Text = "Оборудование";
			this.HWToolStripButton.Click += new global::System.EventHandler(this.TaskToolStripButton_Click);
			// 
			// UsersToolStripButton
			// 
			this.UsersToolStripButton.Font = new global::System.Drawing.Font("Tahoma", 9.75F, global::System.Drawing.FontStyle.Bold, global::System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.UsersToolStripButton.Image = ((global::System.Drawing.Image)(resources.GetObject("UsersToolStripButton.Image")));
			this.UsersToolStripButton.ImageAlign = global::System.Drawing.ContentAlignment.MiddleLeft;
			this.UsersToolStripButton.ImageTransparentColor = global::System.Drawing.Color.White;
			this.UsersToolStripButton.Name = "UsersToolStripButton";
			this.UsersToolStripButton.Size = new global::System.Drawing.Size(244, 20);
			this.UsersToolStripButton.Text = "Пользователи";
			this.UsersToolStripButton.Click += new global::System.EventHandler(this.TaskToolStripButton_Click);
			// 
			// UnionsToolStripButton
			// 
			this.UnionsToolStripButton.Font = new global::System.Drawing.Font("Tahoma", 9.75F, global::System.Drawing.FontStyle.Bold, global::System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.UnionsToolStripButton.Image = ((global::System.Drawing.Image)(resources.GetObject("UnionsToolStripButton.Image")));
			this.UnionsToolStripButton.ImageAlign = global::System.Drawing.ContentAlignment.MiddleLeft;
			this.UnionsToolStripButton.ImageTransparentColor = global::System.Drawing.Color.Magenta;
			this.UnionsToolStripButton.Name = "UnionsToolStripButton";
			this.UnionsToolStripButton.Size = new global::System.Drawing.Size(244, 20);
			this.UnionsToolStripButton.Text = "Объединения";
			this.UnionsToolStripButton.ToolTipText = "Объединения пользователей";
			this.UnionsToolStripButton.Click += new global::System.EventHandler(this.TaskToolStripButton_Click);
			// 
			// ZonesToolStripButton
			// 
			this.ZonesToolStripButton.Font = new global::System.Drawing.Font("Tahoma", 9.75F, global::System.Drawing.FontStyle.Bold, global::System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.ZonesToolStripButton.Image = ((global::System.Drawing.Image)(resources.GetObject("ZonesToolStripButton.Image")));
			this.ZonesToolStripButton.ImageAlign = global::System.Drawing.ContentAlignment.MiddleLeft;
			this.ZonesToolStripButton.ImageTransparentColor = global::System.Drawing.Color.White;
			this.ZonesToolStripButton.Name = "ZonesToolStripButton";
			this.ZonesToolStripButton.Size = new global::System.Drawing.Size(244, 20);
			this.ZonesToolStripButton.Text = "Зоны";
			this.ZonesToolStripButton.Click += new global::System.EventHandler(this.TaskToolStripButton_Click);
			// 
			// GroupsToolStripButton
			// 
			this.GroupsToolStripButton.Font = new global::System.Drawing.Font("Tahoma", 9.75F, global::System.Drawing.FontStyle.Bold, global::System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.GroupsToolStripButton.Image = ((global::System.Drawing.Image)(resources.GetObject("GroupsToolStripButton.Image")));
			this.GroupsToolStripButton.ImageAlign = global::System.Drawing.ContentAlignment.MiddleLeft;
			this.GroupsToolStripButton.ImageTransparentColor = global::System.Drawing.Color.White;
			this.GroupsToolStripButton.Name = "GroupsToolStripButton";
			this.GroupsToolStripButton.Size = new global::System.Drawing.Size(244, 20);
			this.GroupsToolStripButton.Text = "Группы";
			this.GroupsToolStripButton.Click += new global::System.EventHandler(this.TaskToolStripButton_Click);
			// 
			// HardwareTabControl
			// 
			this.HardwareTabControl.Controls.Add(this.SlaveDevTabPage);
			this.HardwareTabControl.Location = new global::System.Drawing.Point(248, 39);
			this.HardwareTabControl.Name = "HardwareTabControl";
			this.HardwareTabControl.SelectedIndex = 0;
			this.HardwareTabControl.Size = new global::System.Drawing.Size(596, 583);
			this.HardwareTabControl.TabIndex = 12;
			// 
			// SlaveDevTabPage
			// 
			this.SlaveDevTabPage.BackColor = global::System.Drawing.SystemColors.Control;
			this.SlaveDevTabPage.Location = new global::System.Drawing.Point(4, 22);
			this.SlaveDevTabPage.Name = "SlaveDevTabPage";
			this.SlaveDevTabPage.Padding = new global::System.Windows.Forms.Padding(3);
			this.SlaveDevTabPage.Size = new global::System.Drawing.Size(588, 557);
			this.SlaveDevTabPage.TabIndex = 0;
			this.SlaveDevTabPage.Text = "Подчиненные устройства";
			// 
			// NearSysTabPage
			// 
			this.NearSysTabPage.Location = new global::System.Drawing.Point(4, 22);
			this.NearSysTabPage.Name = "NearSysTabPage";
			this.NearSysTabPage.Padding = new global::System.Windows.Forms.Padding(3);
			this.NearSysTabPage.Size = new global::System.Drawing.Size(588, 557);
			this.NearSysTabPage.TabIndex = 1;
			this.NearSysTabPage.Text = "Смежные системы";
			this.NearSysTabPage.UseVisualStyleBackColor = true;
			// 
			// ZonesGroupsListView
			// 
			this.ZonesGroupsListView.Activation = global::System.Windows.Forms.ItemActivation.OneClick;
			this.ZonesGroupsListView.Dock = global::System.Windows.Forms.DockStyle.Fill;
			this.ZonesGroupsListView.FullRowSelect = true;
			this.ZonesGroupsListView.GridLines = true;
			this.ZonesGroupsListView.HeaderStyle = global::System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.ZonesGroupsListView.HideSelection = false;
			this.ZonesGroupsListView.LabelWrap = false;
			this.ZonesGroupsListView.Location = new global::System.Drawing.Point(248, 39);
			this.ZonesGroupsListView.MultiSelect = false;
			this.ZonesGroupsListView.Name = "ZonesGroupsListView";
			this.ZonesGroupsListView.ShowGroups = false;
			this.ZonesGroupsListView.ShowItemToolTips = true;
			this.ZonesGroupsListView.Size = new global::System.Drawing.Size(596, 616);
			this.ZonesGroupsListView.TabIndex = 13;
			this.ZonesGroupsListView.UseCompatibleStateImageBehavior = false;
			this.ZonesGroupsListView.View = global::System.Windows.Forms.View.Details;
			this.ZonesGroupsListView.Visible = false;
			// 
			// UsersPanel
			// 
			this.UsersPanel.BorderStyle = global::System.Windows.Forms.BorderStyle.FixedSingle;
			this.UsersPanel.Controls.Add(this.UsersUnionTabControl);
			this.UsersPanel.Controls.Add(this.UsersLabel);
			this.UsersPanel.Controls.Add(this.AddGroupButton);
			this.UsersPanel.Controls.Add(this.RemoveGroupButton);
			this.UsersPanel.Controls.Add(this.AddUserButton);
			this.UsersPanel.Controls.Add(this.EditUserButton);
			this.UsersPanel.Controls.Add(this.GroupsTreeView);
			this.UsersPanel.Controls.Add(this.DeleteUserButton);
			this.UsersPanel.Controls.Add(this.panel2);
			this.UsersPanel.Dock = global::System.Windows.Forms.DockStyle.Fill;
			this.UsersPanel.Location = new global::System.Drawing.Point(248, 39);
			this.UsersPanel.Name = "UsersPanel";
			this.UsersPanel.Size = new global::System.Drawing.Size(596, 616);
			this.UsersPanel.TabIndex = 14;
			this.UsersPanel.Visible = false;
			// 
			// UsersUnionTabControl
			// 
			this.UsersUnionTabControl.Alignment = global::System.Windows.Forms.TabAlignment.Bottom;
			this.UsersUnionTabControl.Controls.Add(this.UsersTabPage);
			this.UsersUnionTabControl.Controls.Add(this.UnionTabPage);
			this.UsersUnionTabControl.Location = new global::System.Drawing.Point(0, 26);
			this.UsersUnionTabControl.Name = "UsersUnionTabControl";
			this.UsersUnionTabControl.SelectedIndex = 0;
			this.UsersUnionTabControl.Size = new global::System.Drawing.Size(244, 555);
			this.UsersUnionTabControl.TabIndex = 13;
			this.UsersUnionTabControl.SelectedIndexChanged += new global::System.EventHandler(this.UsersUnionTabControl_SelectedIndexChanged);
			// 
			// UsersTabPage
			// 
			this.UsersTabPage.AutoScroll = true;
			this.UsersTabPage.Controls.Add(this.UsersTreeView);
			this.UsersTabPage.Location = new global::System.Drawing.Point(4, 4);
			this.UsersTabPage.Name = "UsersTabPage";
			this.UsersTabPage.Padding = new global::System.Windows.Forms.Padding(3);
			this.UsersTabPage.Size = new global::System.Drawing.Size(236, 529);
			this.UsersTabPage.TabIndex = 0;
			this.UsersTabPage.Text = "Пользователи";
			this.UsersTabPage.UseVisualStyleBackColor = true;
			// 
			// UsersTreeView
			// 
			this.UsersTreeView.AllowDrop = true;
			this.UsersTreeView.Dock = global::System.Windows.Forms.DockStyle.Fill;
			this.UsersTreeView.FullRowSelect = true;
			this.UsersTreeView.HideSelection = false;
			this.UsersTreeView.HotTracking = true;
			this.UsersTreeView.Location = new global::System.Drawing.Point(3, 3);
			this.UsersTreeView.Name = "UsersTreeView";
			this.UsersTreeView.Size = new global::System.Drawing.Size(230, 523);
			this.UsersTreeView.TabIndex = 1;
			this.UsersTreeView.NodeMouseClick += new global::System.Windows.Forms.TreeNodeMouseClickEventHandler(this.UsersTreeView_NodeMouseClick);
			this.UsersTreeView.DragDrop += new global::System.Windows.Forms.DragEventHandler(this.UsersTreeView_DragDrop);
			this.UsersTreeView.DragOver += new global::System.Windows.Forms.DragEventHandler(this.UsersTreeView_DragOver);
			this.UsersTreeView.MouseDown += new global::System.Windows.Forms.MouseEventHandler(this.UsersTreeView_MouseDown);
			this.UsersTreeView.MouseMove += new global::System.Windows.Forms.MouseEventHandler(this.UsersTreeView_MouseMove);
			this.UsersTreeView.MouseUp += new global::System.Windows.Forms.MouseEventHandler(this.UsersTreeView_MouseUp);
			// 
			// UnionTabPage
			// 
			this.UnionTabPage.AutoScroll = true;
			this.UnionTabPage.Controls.Add(this.GroupsUnionTreeView);
			this.UnionTabPage.Location = new global::System.Drawing.Point(4, 4);
			this.UnionTabPage.Name = "UnionTabPage";
			this.UnionTabPage.Padding = new global::System.Windows.Forms.Padding(3);
			this.UnionTabPage.Size = new global::System.Drawing.Size(236, 529);
			this.UnionTabPage.TabIndex = 1;
			this.UnionTabPage.Text = "Объединения";
			this.UnionTabPage.UseVisualStyleBackColor = true;
			// 
			// GroupsUnionTreeView
			// 
			this.GroupsUnionTreeView.AllowDrop = true;
			this.GroupsUnionTreeView.FullRowSelect = true;
			this.GroupsUnionTreeView.HideSelection = false;
			this.GroupsUnionTreeView.HotTracking = true;
			this.GroupsUnionTreeView.Location = new global::System.Drawing.Point(3, 3);
			this.GroupsUnionTreeView.Name = "GroupsUnionTreeView";
			this.GroupsUnionTreeView.Size = new global::System.Drawing.Size(230, 523);
			this.GroupsUnionTreeView.TabIndex = 2;
			this.GroupsUnionTreeView.NodeMouseClick += new global::System.Windows.Forms.TreeNodeMouseClickEventHandler(this.GroupsUnionTreeView_NodeMouseClick);
			this.GroupsUnionTreeView.DragDrop += new global::System.Windows.Forms.DragEventHandler(this.GroupsUnionTreeView_DragDrop);
			this.GroupsUnionTreeView.DragOver += new global::System.Windows.Forms.DragEventHandler(this.GroupsUnionTreeView_DragOver);
			this.GroupsUnionTreeView.MouseDown += new global::System.Windows.Forms.MouseEventHandler(this.GroupsUnionTreeView_MouseDown);
			this.GroupsUnionTreeView.MouseMove += new global::System.Windows.Forms.MouseEventHandler(this.GroupsUnionTreeView_MouseMove);
			this.GroupsUnionTreeView.MouseUp += new global::System.Windows.Forms.MouseEventHandler(this.GroupsUnionTreeView_MouseUp);
			// 
			// UsersLabel
			// 
			this.UsersLabel.AutoSize = true;
			this.UsersLabel.Location = new global::System.Drawing.Point(253, 471);
			this.UsersLabel.Name = "UsersLabel";
			this.UsersLabel.Size = new global::System.Drawing.Size(83, 13);
			this.UsersLabel.TabIndex = 7;
			this.UsersLabel.Text = "Пользователи:";
			// 
			// AddGroupButton
			// 
			this.AddGroupButton.Enabled = false;
			this.AddGroupButton.FlatStyle = global::System.Windows.Forms.FlatStyle.Flat;
			this.AddGroupButton.Font = new global::System.Drawing.Font("Microsoft Sans Serif", 8.25F, global::System.Drawing.FontStyle.Bold, global::System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.AddGroupButton.Location = new global::System.Drawing.Point(253, 41);
			this.AddGroupButton.Name = "AddGroupButton";
			this.AddGroupButton.Size = new global::System.Drawing.Size(83, 23);
			this.AddGroupButton.TabIndex = 6;
			this.AddGroupButton.Text = "<--";
			this.AddGroupButton.UseVisualStyleBackColor = true;
			this.AddGroupButton.Click += new global::System.EventHandler(this.AddGroupButton_Click);
			// 
			// RemoveGroupButton
			// 
			this.RemoveGroupButton.Enabled = false;
			this.RemoveGroupButton.FlatStyle = global::System.Windows.Forms.FlatStyle.Flat;
			this.RemoveGroupButton.Font = new global::System.Drawing.Font("Microsoft Sans Serif", 8.25F, global::System.Drawing.FontStyle.Bold, global::System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.RemoveGroupButton.Location = new global::System.Drawing.Point(253, 67);
			this.RemoveGroupButton.Name = "RemoveGroupButton";
			this.RemoveGroupButton.Size = new global::System.Drawing.Size(83, 23);
			this.RemoveGroupButton.TabIndex = 5;
			this.RemoveGroupButton.Text = "-->";
			this.RemoveGroupButton.UseVisualStyleBackColor = true;
			this.RemoveGroupButton.Click += new global::System.EventHandler(this.RemoveGroupButton_Click);
			// 
			// AddUserButton
			// 
			this.AddUserButton.FlatStyle = global::System.Windows.Forms.FlatStyle.Flat;
			this.AddUserButton.Location = new global::System.Drawing.Point(253, 487);
			this.AddUserButton.Name = "AddUserButton";
			this.AddUserButton.Size = new global::System.Drawing.Size(83, 23);
			this.AddUserButton.TabIndex = 4;
			this.AddUserButton.Text = "Создать";
			this.AddUserButton.UseVisualStyleBackColor = true;
			this.AddUserButton.Click += new global::System.EventHandler(this.AddUserButton_Click);
			// 
			// EditUserButton
			// 
			this.EditUserButton.Enabled = false;
			this.EditUserButton.FlatStyle = global::System.Windows.Forms.FlatStyle.Flat;
			this.EditUserButton.Location = new global::System.Drawing.Point(253, 516);
			this.EditUserButton.Name = "EditUserButton";
			this.EditUserButton.Size = new global::System.Drawing.Size(83, 23);
			this.EditUserButton.TabIndex = 3;
			this.EditUserButton.Text = "Изменить";
			this.EditUserButton.UseVisualStyleBackColor = true;
			this.EditUserButton.Click += new global::System.EventHandler(this.EditUserButton_Click);
			// 
			// GroupsTreeView
			// 
			this.GroupsTreeView.AllowDrop = true;
			this.GroupsTreeView.FullRowSelect = true;
			this.GroupsTreeView.HideSelection = false;
			this.GroupsTreeView.HotTracking = true;
			this.GroupsTreeView.Location = new global::System.Drawing.Point(351, 26);
			this.GroupsTreeView.Name = "GroupsTreeView";
			this.GroupsTreeView.Size = new global::System.Drawing.Size(237, 555);
			this.GroupsTreeView.TabIndex = 2;
			this.GroupsTreeView.NodeMouseClick += new global::System.Windows.Forms.TreeNodeMouseClickEventHandler(this.GroupsTreeView_NodeMouseClick);
			this.GroupsTreeView.DragDrop += new global::System.Windows.Forms.DragEventHandler(this.GroupsTreeView_DragDrop);
			this.GroupsTreeView.DragOver += new global::System.Windows.Forms.DragEventHandler(this.GroupsTreeView_DragOver);
			this.GroupsTreeView.MouseDown += new global::System.Windows.Forms.MouseEventHandler(this.GroupsTreeView_MouseDown);
			this.GroupsTreeView.MouseMove += new global::System.Windows.Forms.MouseEventHandler(this.GroupsTreeView_MouseMove);
			this.GroupsTreeView.MouseUp += new global::System.Windows.Forms.MouseEventHandler(this.GroupsTreeView_MouseUp);
			// 
			// DeleteUserButton
			// 
			this.DeleteUserButton.Enabled = false;
			this.DeleteUserButton.FlatStyle = global::System.Windows.Forms.FlatStyle.Flat;
			this.DeleteUserButton.Location = new global::System.Drawing.Point(253, 545);
			this.DeleteUserButton.Name = "DeleteUserButton";
			this.DeleteUserButton.Size = new global::System.Drawing.Size(83, 23);
			this.DeleteUserButton.TabIndex = 1;
			this.DeleteUserButton.Text = "Удалить";
			this.DeleteUserButton.UseVisualStyleBackColor = true;
			this.DeleteUserButton.Click += new global::System.EventHandler(this.DeleteUserButton_Click);
			// 
			// panel2
			// 
			this.panel2.Controls.Add(this.label4);
			this.panel2.Controls.Add(this.label3);
			this.panel2.Dock = global::System.Windows.Forms.DockStyle.Top;
			this.panel2.Location = new global::System.Drawing.Point(0, 0);
			this.panel2.Name = "panel2";
			this.panel2.Size = new global::System.Drawing.Size(594, 26);
			this.panel2.TabIndex = 14;
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new global::System.Drawing.Point(351, 7);
			this.label4.Name = "label4";
			this.label4.Size = new global::System.Drawing.Size(80, 13);
			this.label4.TabIndex = 1;
			this.label4.Text = "Пользователи";
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new global::System.Drawing.Point(4, 7);
			this.label3.Name = "label3";
			this.label3.Size = new global::System.Drawing.Size(76, 13);
			this.label3.TabIndex = 0;
			this.label3.Text = "Объединения";
			// 
			// UnionPanel
			// 
			this.UnionPanel.BorderStyle = global::System.Windows.Forms.BorderStyle.FixedSingle;
			this.UnionPanel.Controls.Add(this.UsersUnionTreeView);
			this.UnionPanel.Controls.Add(this.UnionLabel);
			this.UnionPanel.Controls.Add(this.AddUserUnionButton);
			this.UnionPanel.Controls.Add(this.RemoveUserUnionButton);
			this.UnionPanel.Controls.Add(this.NewUnionButton);
			this.UnionPanel.Controls.Add(this.EditUnionButton);
			this.UnionPanel.Controls.Add(this.DeleteUnionButton);
			this.UnionPanel.Controls.Add(this.UnionsTreeView);
			this.UnionPanel.Controls.Add(this.panel1);
			this.UnionPanel.Dock = global::System.Windows.Forms.DockStyle.Fill;
			this.UnionPanel.Location = new global::System.Drawing.Point(248, 39);
			this.UnionPanel.Name = "UnionPanel";
			this.UnionPanel.Size = new global::System.Drawing.Size(596, 616);
			this.UnionPanel.TabIndex = MAX_KLO_COUNT;
			this.UnionPanel.Visible = false;
			// 
			// UsersUnionTreeView
			// 
			this.UsersUnionTreeView.AllowDrop = true;
			this.UsersUnionTreeView.FullRowSelect = true;
			this.UsersUnionTreeView.HideSelection = false;
			this.UsersUnionTreeView.HotTracking = true;
			this.UsersUnionTreeView.Location = new global::System.Drawing.Point(348, 26);
			this.UsersUnionTreeView.Name = "UsersUnionTreeView";
			this.UsersUnionTreeView.Size = new global::System.Drawing.Size(246, 555);
			this.UsersUnionTreeView.TabIndex = 8;
			this.UsersUnionTreeView.NodeMouseClick += new global::System.Windows.Forms.TreeNodeMouseClickEventHandler(this.UsersUnionTreeView_NodeMouseClick);
			this.UsersUnionTreeView.DragDrop += new global::System.Windows.Forms.DragEventHandler(this.UsersUnionTreeView_DragDrop);
			this.UsersUnionTreeView.DragOver += new global::System.Windows.Forms.DragEventHandler(this.UsersUnionTreeView_DragOver);
			this.UsersUnionTreeView.MouseDown += new global::System.Windows.Forms.MouseEventHandler(this.UsersUnionTreeView_MouseDown);
			this.UsersUnionTreeView.MouseMove += new global::System.Windows.Forms.MouseEventHandler(this.UsersUnionTreeView_MouseMove);
			this.UsersUnionTreeView.MouseUp += new global::System.Windows.Forms.MouseEventHandler(this.UsersUnionTreeView_MouseUp);
			// 
			// UnionLabel
			// 
			this.UnionLabel.AutoSize = true;
			this.UnionLabel.Location = new global::System.Drawing.Point(253, 471);
			this.UnionLabel.Name = "UnionLabel";
			this.UnionLabel.Size = new global::System.Drawing.Size(79, 13);
			this.UnionLabel.TabIndex = 7;
			this.UnionLabel.Text = "Объединения:";
			// 
			// AddUserUnionButton
			// 
			this.AddUserUnionButton.Enabled = false;
			this.AddUserUnionButton.FlatStyle = global::System.Windows.Forms.FlatStyle.Flat;
			this.AddUserUnionButton.Font = new global::System.Drawing.Font("Microsoft Sans Serif", 8.25F, global::System.Drawing.FontStyle.Bold, global::System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.AddUserUnionButton.Location = new global::System.Drawing.Point(253, 67);
			this.AddUserUnionButton.Name = "AddUserUnionButton";
			this.AddUserUnionButton.Size = new global::System.Drawing.Size(83, 23);
			this.AddUserUnionButton.TabIndex = 6;
			this.AddUserUnionButton.Text = "<--";
			this.AddUserUnionButton.UseVisualStyleBackColor = true;
			this.AddUserUnionButton.Click += new global::System.EventHandler(this.AddUserUnionButton_Click);
			// 
			// RemoveUserUnionButton
			// 
			this.RemoveUserUnionButton.Enabled = false;
			this.RemoveUserUnionButton.FlatStyle = global::System.Windows.Forms.FlatStyle.Flat;
			this.RemoveUserUnionButton.Font = new global::System.Drawing.Font("Microsoft Sans Serif", 8.25F, global::System.Drawing.FontStyle.Bold, global::System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.RemoveUserUnionButton.Location = new global::System.Drawing.Point(253, 41);
			this.RemoveUserUnionButton.Name = "RemoveUserUnionButton";
			this.RemoveUserUnionButton.Size = new global::System.Drawing.Size(83, 23);
			this.RemoveUserUnionButton.TabIndex = 5;
			this.RemoveUserUnionButton.Text = "-->";
			this.RemoveUserUnionButton.UseVisualStyleBackColor = true;
			this.RemoveUserUnionButton.Click += new global::System.EventHandler(this.RemoveUserUnionButton_Click);
			// 
			// NewUnionButton
			// 
			this.NewUnionButton.FlatStyle = global::System.Windows.Forms.FlatStyle.Flat;
			this.NewUnionButton.Location = new global::System.Drawing.Point(253, 487);
			this.NewUnionButton.Name = "NewUnionButton";
			this.NewUnionButton.Size = new global::System.Drawing.Size(83, 23);
			this.NewUnionButton.TabIndex = 4;
			this.NewUnionButton.Text = "Создать";
			this.NewUnionButton.UseVisualStyleBackColor = true;
			this.NewUnionButton.Click += new global::System.EventHandler(this.NewUnionButton_Click);
			// 
			// EditUnionButton
			// 
			this.EditUnionButton.Enabled = false;
			this.EditUnionButton.FlatStyle = global::System.Windows.Forms.FlatStyle.Flat;
			this.EditUnionButton.Location = new global::System.Drawing.Point(253, 516);
			this.EditUnionButton.Name = "EditUnionButton";
			this.EditUnionButton.Size = new global::System.Drawing.Size(83, 23);
			this.EditUnionButton.TabIndex = 3;
			this.EditUnionButton.Text = "Изменить";
			this.EditUnionButton.UseVisualStyleBackColor = true;
			this.EditUnionButton.Click += new global::System.EventHandler(this.EditUnionButton_Click);
			// 
			// DeleteUnionButton
			// 
			this.DeleteUnionButton.Enabled = false;
			this.DeleteUnionButton.FlatStyle = global::System.Windows.Forms.FlatStyle.Flat;
			this.DeleteUnionButton.Location = new global::System.Drawing.Point(253, 545);
			this.DeleteUnionButton.Name = "DeleteUnionButton";
			this.DeleteUnionButton.Size = new global::System.Drawing.Size(83, 23);
			this.DeleteUnionButton.TabIndex = 1;
			this.DeleteUnionButton.Text = "Удалить";
			this.DeleteUnionButton.UseVisualStyleBackColor = true;
			this.DeleteUnionButton.Click += new global::System.EventHandler(this.DeleteUnionButton_Click);
			// 
			// UnionsTreeView
			// 
			this.UnionsTreeView.AllowDrop = true;
			this.UnionsTreeView.FullRowSelect = true;
			this.UnionsTreeView.HideSelection = false;
			this.UnionsTreeView.HotTracking = true;
			this.UnionsTreeView.Location = new global::System.Drawing.Point(0, 26);
			this.UnionsTreeView.Name = "UnionsTreeView";
			this.UnionsTreeView.Size = new global::System.Drawing.Size(244, 555);
			this.UnionsTreeView.TabIndex = 0;
			this.UnionsTreeView.NodeMouseClick += new global::System.Windows.Forms.TreeNodeMouseClickEventHandler(this.UnionsTreeView_NodeMouseClick);
			this.UnionsTreeView.DragDrop += new global::System.Windows.Forms.DragEventHandler(this.UnionsTreeView_DragDrop);
			this.UnionsTreeView.DragOver += new global::System.Windows.Forms.DragEventHandler(this.UnionsTreeView_DragOver);
			this.UnionsTreeView.MouseDown += new global::System.Windows.Forms.MouseEventHandler(this.UnionsTreeView_MouseDown);
			this.UnionsTreeView.MouseMove += new global::System.Windows.Forms.MouseEventHandler(this.UnionsTreeView_MouseMove);
			this.UnionsTreeView.MouseUp += new global::System.Windows.Forms.MouseEventHandler(this.UnionsTreeView_MouseUp);
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.label2);
			this.panel1.Controls.Add(this.label1);
			this.panel1.Dock = global::System.Windows.Forms.DockStyle.Top;
			this.panel1.Location = new global::System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new global::System.Drawing.Size(594, 26);
			this.panel1.TabIndex = 9;
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new global::System.Drawing.Point(351, 7);
			this.label2.Name = "label2";
			this.label2.Size = new global::System.Drawing.Size(80, 13);
			this.label2.TabIndex = 1;
			this.label2.Text = "Пользователи";
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new global::System.Drawing.Point(4, 7);
			this.label1.Name = "label1";
			this.label1.Size = new global::System.Drawing.Size(76, 13);
			this.label1.TabIndex = 0;
			this.label1.Text = "Объединения";
			// 
			// OKBtn
			// 
			this.OKBtn.DialogResult = global::System.Windows.Forms.DialogResult.OK;
			this.OKBtn.FlatStyle = global::System.Windows.Forms.FlatStyle.Flat;
			this.OKBtn.Location = new global::System.Drawing.Point(505, 628);
			this.OKBtn.Name = "OKBtn";
			this.OKBtn.Size = new global::System.Drawing.Size(75, 23);
			this.OKBtn.TabIndex = 16;
			this.OKBtn.Text = "ОК";
			this.OKBtn.UseVisualStyleBackColor = true;
			this.OKBtn.Click += new global::System.EventHandler(this.OKBtn_Click);
			// 
			// CancelBtn
			// 
			this.CancelBtn.DialogResult = global::System.Windows.Forms.DialogResult.Cancel;
			this.CancelBtn.FlatStyle = global::System.Windows.Forms.FlatStyle.Flat;
			this.CancelBtn.Location = new global::System.Drawing.Point(600, 628);
			this.CancelBtn.Name = "CancelBtn";
			this.CancelBtn.Size = new global::System.Drawing.Size(75, 23);
			this.CancelBtn.TabIndex = 17;
			this.CancelBtn.Text = "Отмена";
			this.CancelBtn.UseVisualStyleBackColor = true;
			// 
			// CentralBlockForm
			// 
			this.AutoScaleDimensions = new global::System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new global::System.Drawing.Size(844, 655);
			this.Controls.Add(this.CancelBtn);
			this.Controls.Add(this.OKBtn);
			this.Controls.Add(this.UsersPanel);
			this.Controls.Add(this.HardwareTabControl);
			this.Controls.Add(this.UnionPanel);
			this.Controls.Add(this.ZonesGroupsListView);
			this.Controls.Add(this.MainSplitContainer);
			this.Controls.Add(this.DeviceToolStrip);
			this.Icon = ((global::System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimumSize = new global::System.Drawing.Size(852, 649);
			this.Name = "CentralBlockForm";
			this.ShowInTaskbar = false;
			this.SizeGripStyle = global::System.Windows.Forms.SizeGripStyle.Hide;
			this.Text = "Центральный блок СОТС \"Зевс\": *";
			this.Activated += new global::System.EventHandler(this.CentralBlockForm_Activated);
			this.FormClosing += new global::System.Windows.Forms.FormClosingEventHandler(this.CentralBlockForm_FormClosing);
			this.Load += new global::System.EventHandler(this.CentralBlockForm_Load);
			this.Shown += new global::System.EventHandler(this.CentralBlockForm_Shown);
			this.ResizeBegin += new global::System.EventHandler(this.CentralBlockForm_ResizeBegin);
			this.ResizeEnd += new global::System.EventHandler(this.CentralBlockForm_ResizeEnd);
			this.KeyDown += new global::System.Windows.Forms.KeyEventHandler(this.CentralBlockForm_KeyDown);
			this.Resize += new global::System.EventHandler(this.CentralBlockForm_Resize);
			this.DeviceToolStrip.ResumeLayout(false);
			this.DeviceToolStrip.PerformLayout();
			this.MainSplitContainer.Panel1.ResumeLayout(false);
			this.MainSplitContainer.Panel2.ResumeLayout(false);
			((global::System.ComponentModel.ISupportInitialize)this.MainSplitContainer).EndInit();
			this.MainSplitContainer.ResumeLayout(false);
			this.HardwareCommonPanel.ResumeLayout(false);
			this.HardwareCommonPanel.PerformLayout();
			this.CBGroupBox.ResumeLayout(false);
			this.CBGroupBox.PerformLayout();
			((global::System.ComponentModel.ISupportInitialize)this.AddressNumericUpDown).EndInit();
			this.Relay2GroupBox.ResumeLayout(false);
			this.Relay2GroupBox.PerformLayout();
			((global::System.ComponentModel.ISupportInitialize)this.Relay2DurationNumericUpDown).EndInit();
			((global::System.ComponentModel.ISupportInitialize)this.Relay2DelayNumericUpDown).EndInit();
			this.Relay1GroupBox.ResumeLayout(false);
			this.Relay1GroupBox.PerformLayout();
			((global::System.ComponentModel.ISupportInitialize)this.Relay1DurationNumericUpDown).EndInit();
			((global::System.ComponentModel.ISupportInitialize)this.Relay1DelayNumericUpDown).EndInit();
			this.UserHardwareCommonPanel.ResumeLayout(false);
			this.UserHardwareCommonPanel.PerformLayout();
			this.TaskToolStrip.ResumeLayout(false);
			this.TaskToolStrip.PerformLayout();
			this.HardwareTabControl.ResumeLayout(false);
			this.UsersPanel.ResumeLayout(false);
			this.UsersPanel.PerformLayout();
			this.UsersUnionTabControl.ResumeLayout(false);
			this.UsersTabPage.ResumeLayout(false);
			this.UnionTabPage.ResumeLayout(false);
			this.panel2.ResumeLayout(false);
			this.panel2.PerformLayout();
			this.UnionPanel.ResumeLayout(false);
			this.UnionPanel.PerformLayout();
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion
	}
}
