/*
 * A dialog that edits one Modbus device's entry in a shared CfgDataSet: two numeric settings, a
 * description, a control zone, and a grid of activation and blocking codes for each zone. The
 * caller sets DeviceData and the DeviceAddress/fulladr/Port key before showing the form. The Shown
 * handler then copies the matching modbus_devices row into the controls, builds the zone list and
 * calls UpdateData, which creates any missing per-zone filter rows and binds the grid to RowInput
 * wrappers. Numeric and zone changes are written to the row as soon as they happen, and OK writes
 * everything again and saves each grid row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using ZBUS;
using System.ComponentModel;
using OLCControls;

namespace PelreVik
{
    /// <summary>
    /// Вспомогательная структура режима ПНС.
    /// </summary>
    public class PumpStationModeItem
    {
        ZBUS.PUMP_STATION_MODE mode;
        public ZBUS.PUMP_STATION_MODE Mode { get { return mode; } }

        /// <summary>
        /// The text is recomputed from the stored mode on every read, so a combo box bound to Text
        /// always shows GetPSModeString's current wording.
        /// </summary>
        public String Text { get { return ZBUS.ZBUSBase.GetPSModeString(mode); } }

        public PumpStationModeItem(ZBUS.PUMP_STATION_MODE mode)
        {            
            this.mode = mode;
        }
    }


    public class ModBusDeviceEPForm : Form
    {
        System.ComponentModel.IContainer components = null;
        SplitContainer splitContainer1;
        Button button2;
        Button button1;
        Label TextLabel;
        EditTextKodeByte DescriptionBox;
        SplitContainer splitContainer2;
        Label ControlZoneLabel;
        ComboBox ControlZoneComboBox;
        Button AddZoneButton;
        Label WaitConfirmTimeLabel;
        NumericUpDown WaitConfirmTimeNumericUpDown;
        Label EKMStartDelayUnitLabel;
        Label DriveIntervalLabel;
        NumericUpDown ValveDelayNumericUpDown;
        Label DriveIntervalUnitLabel;
        Label ValveDelayLabel;
        DataGridView dataGridView1;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ModBusDeviceEPForm));
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.ValveDelayLabel = new System.Windows.Forms.Label();
            this.DriveIntervalUnitLabel = new System.Windows.Forms.Label();
            this.ValveDelayNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.DriveIntervalLabel = new System.Windows.Forms.Label();
            this.EKMStartDelayUnitLabel = new System.Windows.Forms.Label();
            this.WaitConfirmTimeNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.WaitConfirmTimeLabel = new System.Windows.Forms.Label();
            this.AddZoneButton = new System.Windows.Forms.Button();
            this.ControlZoneComboBox = new System.Windows.Forms.ComboBox();
            this.ControlZoneLabel = new System.Windows.Forms.Label();
            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            this.ZoneNumberColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ActivatedColumn = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.BlockedColumn = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.NameZone = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DescriptionBox = new OLCControls.EditTextKodeByte();
            this.TextLabel = new System.Windows.Forms.Label();
            this.button1 = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).BeginInit();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ValveDelayNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.WaitConfirmTimeNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.splitContainer2);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.DescriptionBox);
            this.splitContainer1.Panel2.Controls.Add(this.TextLabel);
            this.splitContainer1.Panel2.Controls.Add(this.button1);
            this.splitContainer1.Panel2.Controls.Add(this.button2);
            this.splitContainer1.Size = new System.Drawing.Size(801, 262);
            this.splitContainer1.SplitterDistance = 220;
            this.splitContainer1.TabIndex = 0;
            // 
            // splitContainer2
            // 
            this.splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer2.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer2.Location = new System.Drawing.Point(0, 0);
            this.splitContainer2.Name = "splitContainer2";
            // 
            // splitContainer2.Panel1
            // 
            this.splitContainer2.Panel1.Controls.Add(this.ValveDelayLabel);
            this.splitContainer2.Panel1.Controls.Add(this.DriveIntervalUnitLabel);
            this.splitContainer2.Panel1.Controls.Add(this.ValveDelayNumericUpDown);
            this.splitContainer2.Panel1.Controls.Add(this.DriveIntervalLabel);
            this.splitContainer2.Panel1.Controls.Add(this.EKMStartDelayUnitLabel);
            this.splitContainer2.Panel1.Controls.Add(this.WaitConfirmTimeNumericUpDown);
            this.splitContainer2.Panel1.Controls.Add(this.WaitConfirmTimeLabel);
            this.splitContainer2.Panel1.Controls.Add(this.AddZoneButton);
            this.splitContainer2.Panel1.Controls.Add(this.ControlZoneComboBox);
            this.splitContainer2.Panel1.Controls.Add(this.ControlZoneLabel);
            // 
            // splitContainer2.Panel2
            // 
            this.splitContainer2.Panel2.Controls.Add(this.dataGridView1);
            this.splitContainer2.Size = new System.Drawing.Size(801, 220);
            this.splitContainer2.SplitterDistance = 284;
            this.splitContainer2.TabIndex = 0;
            // 
            // ValveDelayLabel
            // 
            this.ValveDelayLabel.Location = new System.Drawing.Point(69, 106);
            this.ValveDelayLabel.Name = "ValveDelayLabel";
            this.ValveDelayLabel.Size = new System.Drawing.Size(123, 13);
            this.ValveDelayLabel.TabIndex = 17;
            this.ValveDelayLabel.Text = "Регистры устройства";
            // 
            // DriveIntervalUnitLabel
            // 
            this.DriveIntervalUnitLabel.AutoSize = true;
            this.DriveIntervalUnitLabel.Location = new System.Drawing.Point(252, 72);
            this.DriveIntervalUnitLabel.Name = "DriveIntervalUnitLabel";
            this.DriveIntervalUnitLabel.Size = new System.Drawing.Size(28, 13);
            this.DriveIntervalUnitLabel.TabIndex = 19;
            this.DriveIntervalUnitLabel.Text = "сек.";
            // 
            // ValveDelayNumericUpDown
            // 
            this.ValveDelayNumericUpDown.Location = new System.Drawing.Point(172, 70);
            this.ValveDelayNumericUpDown.Maximum = new decimal(new int[] {
            150,
            0,
            0,
            0});
            this.ValveDelayNumericUpDown.Name = "ValveDelayNumericUpDown";
            this.ValveDelayNumericUpDown.Size = new System.Drawing.Size(74, 20);
            this.ValveDelayNumericUpDown.TabIndex = 18;
            this.ValveDelayNumericUpDown.Value = new decimal(new int[] {
            20,
            0,
            0,
            0});
            this.ValveDelayNumericUpDown.ValueChanged += new System.EventHandler(this.ValveDelayNumericUpDown_ValueChanged);
            // 
            // DriveIntervalLabel
            // 
            this.DriveIntervalLabel.AutoSize = true;
            this.DriveIntervalLabel.Location = new System.Drawing.Point(3, 72);
            this.DriveIntervalLabel.Name = "DriveIntervalLabel";
            this.DriveIntervalLabel.Size = new System.Drawing.Size(128, 13);
            this.DriveIntervalLabel.TabIndex = 15;
            this.DriveIntervalLabel.Text = "Длительность тушения:";
            // 
            // EKMStartDelayUnitLabel
            // 
            this.EKMStartDelayUnitLabel.AutoSize = true;
            this.EKMStartDelayUnitLabel.Location = new System.Drawing.Point(252, 41);
            this.EKMStartDelayUnitLabel.Name = "EKMStartDelayUnitLabel";
            this.EKMStartDelayUnitLabel.Size = new System.Drawing.Size(28, 13);
            this.EKMStartDelayUnitLabel.TabIndex = 14;
            this.EKMStartDelayUnitLabel.Text = "сек.";
            // 
            // WaitConfirmTimeNumericUpDown
            // 
            this.WaitConfirmTimeNumericUpDown.Location = new System.Drawing.Point(172, 39);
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
            this.WaitConfirmTimeNumericUpDown.TabIndex = 13;
            this.WaitConfirmTimeNumericUpDown.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.WaitConfirmTimeNumericUpDown.ValueChanged += new System.EventHandler(this.WaitConfirmTimeNumericUpDown_ValueChanged);
            // 
            // WaitConfirmTimeLabel
            // 
            this.WaitConfirmTimeLabel.AutoSize = true;
            this.WaitConfirmTimeLabel.Location = new System.Drawing.Point(3, 41);
            this.WaitConfirmTimeLabel.Name = "WaitConfirmTimeLabel";
            this.WaitConfirmTimeLabel.Size = new System.Drawing.Size(158, 13);
            this.WaitConfirmTimeLabel.TabIndex = 12;
            this.WaitConfirmTimeLabel.Text = "Ждать подтверждения пуска:";
            // 
            // AddZoneButton
            // 
            this.AddZoneButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.AddZoneButton.Image = ((System.Drawing.Image)(resources.GetObject("AddZoneButton.Image")));
            this.AddZoneButton.Location = new System.Drawing.Point(172, 8);
            this.AddZoneButton.Name = "AddZoneButton";
            this.AddZoneButton.Size = new System.Drawing.Size(20, 19);
            this.AddZoneButton.TabIndex = 11;
            this.AddZoneButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.AddZoneButton.UseVisualStyleBackColor = true;
            this.AddZoneButton.Click += new System.EventHandler(this.AddZoneButton_Click);
            // 
            // ControlZoneComboBox
            // 
            this.ControlZoneComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ControlZoneComboBox.FormattingEnabled = true;
            this.ControlZoneComboBox.Location = new System.Drawing.Point(94, 6);
            this.ControlZoneComboBox.Name = "ControlZoneComboBox";
            this.ControlZoneComboBox.Size = new System.Drawing.Size(72, 21);
            this.ControlZoneComboBox.TabIndex = 4;
            this.ControlZoneComboBox.SelectedIndexChanged += new System.EventHandler(this.ControlZoneComboBox_SelectedIndexChanged);
            // 
            // ControlZoneLabel
            // 
            this.ControlZoneLabel.AutoSize = true;
            this.ControlZoneLabel.Location = new System.Drawing.Point(3, 9);
            this.ControlZoneLabel.Name = "ControlZoneLabel";
            this.ControlZoneLabel.Size = new System.Drawing.Size(85, 13);
            this.ControlZoneLabel.TabIndex = 3;
            this.ControlZoneLabel.Text = "Зона контроля:";
            // 
            // dataGridView1
            // 
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToDeleteRows = false;
            this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ZoneNumberColumn,
            this.ActivatedColumn,
            this.BlockedColumn,
            this.NameZone});
            this.dataGridView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridView1.Location = new System.Drawing.Point(0, 0);
            this.dataGridView1.MultiSelect = false;
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.Size = new System.Drawing.Size(513, 220);
            this.dataGridView1.TabIndex = 0;
            // 
            // DescriptionBox
            // 
            this.DescriptionBox.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.DescriptionBox.Location = new System.Drawing.Point(78, 6);
            this.DescriptionBox.Name = "DescriptionBox";
            this.DescriptionBox.Size = new System.Drawing.Size(366, 23);
            this.DescriptionBox.TabIndex = 16;
            // 
            // TextLabel
            // 
            this.TextLabel.AutoSize = true;
            this.TextLabel.Location = new System.Drawing.Point(12, 16);
            this.TextLabel.Name = "TextLabel";
            this.TextLabel.Size = new System.Drawing.Size(60, 13);
            this.TextLabel.TabIndex = 15;
            this.TextLabel.Text = "Описание:";
            // 
            // button1
            // 
            this.button1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.button1.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.button1.Location = new System.Drawing.Point(642, 8);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 23);
            this.button1.TabIndex = 14;
            this.button1.Text = "ОК";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // button2
            // 
            this.button2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.button2.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button2.Location = new System.Drawing.Point(723, 8);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(75, 23);
            this.button2.TabIndex = 13;
            this.button2.Text = "Отмена";
            this.button2.UseVisualStyleBackColor = true;
            // 
            // ZoneNumberColumn
            // 
            this.ZoneNumberColumn.DataPropertyName = "ZoneNumber";
            this.ZoneNumberColumn.HeaderText = "Номер зоны";
            this.ZoneNumberColumn.MaxInputLength = 1023;
            this.ZoneNumberColumn.Name = "ZoneNumberColumn";
            this.ZoneNumberColumn.ReadOnly = true;
            this.ZoneNumberColumn.Width = 50;
            // 
            // ActivatedColumn
            // 
            this.ActivatedColumn.DataPropertyName = "Activated";
            this.ActivatedColumn.HeaderText = "Коды для зон срабатывания";
            this.ActivatedColumn.MinimumWidth = 50;
            this.ActivatedColumn.Name = "ActivatedColumn";
            this.ActivatedColumn.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.ActivatedColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this.ActivatedColumn.Width = 200;
            // 
            // BlockedColumn
            // 
            this.BlockedColumn.DataPropertyName = "Blocked";
            this.BlockedColumn.HeaderText = "Коды для зон блокировки";
            this.BlockedColumn.MinimumWidth = 50;
            this.BlockedColumn.Name = "BlockedColumn";
            this.BlockedColumn.Width = 200;
            // 
            // NameZone
            // 
            this.NameZone.DataPropertyName = "Name";
            this.NameZone.HeaderText = "Наименование зоны";
            this.NameZone.Name = "NameZone";
            this.NameZone.ReadOnly = true;
            // 
            // ModBusDeviceEPForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(801, 262);
            this.Controls.Add(this.splitContainer1);
            this.Name = "ModBusDeviceEPForm";
            this.Text = "Конфигурация устройства- задвижка ЭП4 ";
            this.Load += new System.EventHandler(this.ModBusDeviceEPForm_Load);
            this.Shown += new System.EventHandler(this.ModBusDeviceEPForm_Shown);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel1.PerformLayout();
            this.splitContainer2.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).EndInit();
            this.splitContainer2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ValveDelayNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.WaitConfirmTimeNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            this.ResumeLayout(false);
        }
        DataGridViewTextBoxColumn ZoneNumberColumn;
        DataGridViewComboBoxColumn ActivatedColumn;
        DataGridViewComboBoxColumn BlockedColumn;
        DataGridViewTextBoxColumn NameZone;
        /// <summary>
        /// Shown, UpdateData and every handler read through this property, so the dataset must be
        /// assigned before the form is shown; otherwise they work on the empty dataset created in
        /// the constructor.
        /// </summary>
        public CfgDataSet DeviceData
        {
            set
            {
                bd_data = value;
            }
            get
            {
                return bd_data;
            }
        }

        /// <summary>
        /// Holds the grid's bound rows after UpdateData has run; button1_Click walks this list to
        /// save each row.
        /// </summary>
        private List<RowInput> Inputs { get; set; }

        MODBUS.MODBUSDEVICES type_dev = MODBUS.MODBUSDEVICES.ASUTP;

        public string BoardType = "";

        /// <summary>
        /// Together with fulladr and Port, this forms the key passed to every FindBy... lookup and
        /// filter in the form.
        /// </summary>
        public byte DeviceAddress = 1;

        public UInt64 BoardAddress;

        public UInt64 AdapterAddress;

        public UInt64 fulladr = 0;

        public string Port = "";

        private CfgDataSet bd_data;

        bool isindependent;

        /// <summary>
        /// Both lists are built once in the constructor and reused as the DataSource of the two
        /// combo box columns each time UpdateData runs.
        /// </summary>
        List<KeyValuePair<int, string>> listCodActevated,
                                        listCodBloked;

        public ModBusDeviceEPForm(MODBUS.MODBUSDEVICES type, bool _isin)
        {
            type_dev = type;
            isindependent = _isin;
            this.InitializeComponent();

            this.bd_data = new CfgDataSet();

            // Flag 0 selects the activation codes and any other value selects the blocking codes;
            // see GetNoticesZone.
            listCodActevated = GetNoticesZone(0);
            listCodBloked = GetNoticesZone(1);
        }



        private void ModBusDeviceEPForm_Shown(object sender, EventArgs e)
        {
            try
            {
                CfgDataSet.modbus_devicesRow row = this.DeviceData.modbus_devices.FindByaddressadapter_addressport(DeviceAddress, fulladr, Port);
                if(row != null)
                {
                    try
                    {
                        // NumericUpDown.Value throws when the stored number is outside
                        // Minimum..Maximum (0..150 here). The catch then writes the control's
                        // Minimum back into the row, so a stored 200 becomes 0.
                        ValveDelayNumericUpDown.Value = row.state_numreg_table;
                    }
                    catch (Exception)
                    {
                        row.state_numreg_table = (ushort)ValveDelayNumericUpDown.Minimum;
                    }

                    try
                    {
                        // Same recovery with a 10..150 range: a stored 5 throws and the row is
                        // reset to 10, the control's Minimum.
                        WaitConfirmTimeNumericUpDown.Value = row.state_address_table;
                    }
                    catch (Exception)
                    {
                        row.state_address_table = (ushort)WaitConfirmTimeNumericUpDown.Minimum;
                    }

                    this.DescriptionBox.Text = row.name;

                    // One slot more than the zone count, because slot 0 is reserved. Slots are
                    // filled only for zones that have no ph_buns row, and the remaining slots stay
                    // null. Example: zones 1, 2 and 3 where zone 2 has a ph_buns row give [0, 1,
                    // 3, null].
                    object[] zones = new object[DeviceData.zones_f.Rows.Count + 1];

                    int c = 0;

                    zones[c++] = (object)0;

                    foreach (System.Data.DataRow item in DeviceData.zones_f.Select("", "number ASC"))
                    {
                        CfgDataSet.zones_fRow buns = (CfgDataSet.zones_fRow)item;

                        CfgDataSet.ph_bunsRow[] ph_buns = (CfgDataSet.ph_bunsRow[])DeviceData.ph_buns.Select("(zone = " + buns.number.ToString() + ")");

                        if (ph_buns.Length <= 0)
                        {
                            zones[c++] = buns.number;
                        }
                    }

                    AddZoneButton.Enabled = true;                   

                    ControlZoneComboBox.Items.Add(PelreVikMain.ZeroZone);

                    // Starts at 1 because slot 0 holds the placeholder 0, which is replaced in the
                    // list by PelreVikMain.ZeroZone. The loop stops at the first null, so with [0,
                    // 1, 3, null] the items are ZeroZone, 1 and 3.
                    c = 1;

                    while (c < zones.Length && zones[c] != null)
                        ControlZoneComboBox.Items.Add(zones[c++]);


                    if (row.zone_address_table == 0)
                    {
                        ControlZoneComboBox.SelectedItem = PelreVikMain.ZeroZone;
                    }
                    else
                    {                        
                        // A stored zone can be missing from the list when it has a ph_buns row or
                        // no zones_f row. It is added to the list anyway. When no zones_f row
                        // exists, one is created with the device's name and fulladr, and
                        // AcceptChanges marks it as unchanged.
                        if (!ControlZoneComboBox.Items.Contains(row.zone_address_table))
                        {
                            ControlZoneComboBox.Items.Add(row.zone_address_table);

                            CfgDataSet.zones_fRow nrow = DeviceData.zones_f.Newzones_fRow();

                            nrow.number = row.zone_address_table;
                            nrow.ph_panel_address = fulladr;
                            nrow.text = row.name;
                            DeviceData.zones_f.Addzones_fRow(nrow);

                            DeviceData.zones_f.AcceptChanges();
                        }                            
                        // Assigning the selection raises SelectedIndexChanged, which writes the
                        // same zone number back to the row.
                        ControlZoneComboBox.SelectedItem = row.zone_address_table;
                    }
                }

                UpdateData();
            }
            catch (Exception ex)
            {
                PelreVikMain.AddException(ex);
            }

        }

        

        private void ModBusDeviceEPForm_Load(object sender, EventArgs e)
        {

        }

        void UpdateData()
        {
            // The columns store the KeyValuePair Key (the notice code) in the bound property and
            // show its Value (the text). Their DataSource is set before the grid is bound so that
            // existing cell values can be resolved.
            ActivatedColumn.ValueMember = "Key";
            ActivatedColumn.DisplayMember = "Value";

            BlockedColumn.ValueMember = "Key";
            BlockedColumn.DisplayMember = "Value";

            ActivatedColumn.DataSource = listCodActevated;
            BlockedColumn.DataSource = listCodBloked;

            // Runs before the Select below so that every zone in zones_f already has a filter row
            // for this device and appears in the grid.
            CreateRows();

            // Port is quoted as a string literal in the DataTable filter expression; address and
            // adapter_address are compared as numbers.
            string filter = String.Format("address={0} AND adapter_address={1} AND port='{2}'",
                                            DeviceAddress, fulladr, Port);

            CfgDataSet.modbus_filter_zoneRow[] rows = (CfgDataSet.modbus_filter_zoneRow[])DeviceData.modbus_filter_zone.Select(filter, "number ASC");
            if(rows != null)
            {
                // Each filter row is wrapped in a RowInput. The grid columns bind to its
                // ZoneNumber, Activated, Blocked and Name properties through DataPropertyName.
                Inputs = rows.Select((row) => new RowInput(DeviceData, row)).ToList();
                dataGridView1.DataSource = Inputs;

                for (int i = 0; i < this.DeviceData.zones_f.Rows.Count; i++)
                {
                    UpdateRow(i);
                }
            }
        }


        void CreateRows()
        {
            CfgDataSet.zones_fRow[] rows = (CfgDataSet.zones_fRow[])this.DeviceData.zones_f.Select("", "number ASC");
            if (rows != null)
            {
                for (int i = 0; i < rows.Length; i++)
                {
                    // The lookup key is device address, adapter address, port and zone number, so
                    // each device gets at most one filter row per zone.
                    CfgDataSet.modbus_filter_zoneRow row = this.DeviceData.modbus_filter_zone.FindByaddressadapter_addressportnumber(DeviceAddress, fulladr, Port, rows[i].number);

                    if (row == null)
                    {
                        row = this.DeviceData.modbus_filter_zone.Newmodbus_filter_zoneRow();

                        row.address = DeviceAddress;
                        row.adapter_address = fulladr;
                        row.port = Port;
                        row.name = rows[i].text;
                        row.number = rows[i].number;

                        // A new row starts with both codes 0 and all Modbus flags false.
                        row.InModBus = false;
                        row.InModCod = 0;
                        row.OutModCod = 0;

                        row.OutModBus = false;
                        row.OutCommandModBus = false;

                        
                        this.DeviceData.modbus_filter_zone.Addmodbus_filter_zoneRow(row);
                    }
                }
                // Commits the new rows so they count as unchanged rather than added in the
                // dataset's change tracking.
                this.DeviceData.modbus_filter_zone.AcceptChanges();
            }
        }

        void UpdateRow(int rowId, int columnId = -1)
        {

        }

        public List<KeyValuePair<int, string>> GetNoticesZone(int flag)
        {
            List<KeyValuePair<int, string>> cbsrc = new List<KeyValuePair<int, string>>();
            // Unboxing each value to int in the loop below needs the enums to have an int
            // underlying type. Each code is then passed to GetNoticeStringByCode through the
            // NOTICES enum.
            Array enumValues = Enum.GetValues(((flag == 0) ? typeof(ZBUS.ADAPTER_NOTICES_ZONE_ACTIVATED) :
                                                             typeof(ZBUS.ADAPTER_NOTICES_ZONE_BLOCKED))); // Retrieves an array of the values of the constants in a specified enumeration.
            for (int i = 0; i < enumValues.Length; i++)
            {
                int val = (int)enumValues.GetValue(i);
                cbsrc.Add(new KeyValuePair<int, string>(val,
                                                        ZBUS.ZBUSBase.GetNoticeStringByCode((ZBUS.NOTICES)val)));
            }
            // Sorted by display text, not by code, so the drop-down lists appear in alphabetical
            // order.
            cbsrc = cbsrc.OrderBy(x=>x.Value).ToList();


            return cbsrc;
        }

        private void ControlZoneComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (DeviceData == null || ControlZoneComboBox.SelectedIndex == -1)
                return;

            CfgDataSet.modbus_devicesRow row = DeviceData.modbus_devices.FindByaddressadapter_addressport(DeviceAddress, fulladr, Port);

            // Index 0 is always the ZeroZone placeholder and is stored as zone 0. Any other item
            // is unboxed as UInt16, which only succeeds when the item was added as a boxed UInt16.
            if (ControlZoneComboBox.SelectedIndex == 0)
            {
                row.zone_address_table = 0;
                return;
            }

            row.zone_address_table = (UInt16)ControlZoneComboBox.SelectedItem;
        }

        private void AddZoneButton_Click(object sender, EventArgs e)
        {
            object selected = this.ControlZoneComboBox.SelectedItem;

            // New zones are created through the main window's PHWindow, so without it nothing can
            // be added.
            if (MainForm.PHWindow == null)
            {
                MessageBox.Show("Ошибка при создании зоны контроля устройства.", "Ошибка",
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            int number = MainForm.PHWindow.CreateNewZone();

            // CreateNewZone adds the zone to PHWindow's own dataset. Merging copies its zones_f
            // rows into this form's dataset so the rebuild below can see the new zone.
            DeviceData.zones_f.Merge(MainForm.PHWindow.DeviceData.zones_f);

            // Rebuilds the zone list the same way as the Shown handler: a placeholder in slot 0,
            // zones without ph_buns rows, and a stop at the first null.
            int c = 0;
            object[] zones = new object[DeviceData.zones_f.Rows.Count + 1];
            zones[c++] = (object)0;
            foreach (var item in DeviceData.zones_f.Select("", "number ASC"))
            {
                CfgDataSet.zones_fRow buns = (CfgDataSet.zones_fRow)item;
                CfgDataSet.ph_bunsRow[] ph_buns = (CfgDataSet.ph_bunsRow[])DeviceData.ph_buns.Select("(zone = " + buns.number.ToString() + ")");
                if (ph_buns.Length <= 0)
                {
                    zones[c++] = buns.number;
                }
            }


            ControlZoneComboBox.Items.Clear();

            ControlZoneComboBox.Items.Add(PelreVikMain.ZeroZone);

            c = 1;

            while (c < zones.Length && zones[c] != null)
                ControlZoneComboBox.Items.Add(zones[c++]);


            if (number != 0)
            {

                // FindString matches items whose text starts with the given string, beginning at
                // index 0. It returns -1 when nothing matches, and that clears the selection.
                int itemId = ControlZoneComboBox.FindString(number.ToString(), 0);

                // Select the found item  
                ControlZoneComboBox.SelectedIndex = itemId;

            }
            ControlZoneComboBox.SelectedItem = selected;

            // Runs again so the new zone gets its filter row and appears in the grid.
            UpdateData();

        }

        private void ValveDelayNumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            CfgDataSet.modbus_devicesRow row = DeviceData.modbus_devices.FindByaddressadapter_addressport(DeviceAddress, fulladr, Port);

            if (row != null)
            {
                // The cast truncates the decimal value; the control's 0..150 range keeps it within
                // ushort.
                row.state_numreg_table = (ushort)ValveDelayNumericUpDown.Value;
            }
        }

        private void WaitConfirmTimeNumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            CfgDataSet.modbus_devicesRow row = DeviceData.modbus_devices.FindByaddressadapter_addressport(DeviceAddress, fulladr, Port);

            if (row != null)
            {
                row.state_address_table = (ushort)WaitConfirmTimeNumericUpDown.Value;
            }
        }

        /// <summary>
        /// The button's DialogResult is OK, so the form closes after this handler runs.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            CfgDataSet.modbus_devicesRow row = DeviceData.modbus_devices.FindByaddressadapter_addressport(DeviceAddress, fulladr, Port);

            if (row != null)
            {
                // These repeat the values that the ValueChanged and SelectedIndexChanged handlers
                // have already written, so the row matches the controls even if no change event
                // fired.
                row.state_numreg_table = (ushort)ValveDelayNumericUpDown.Value;
                row.state_address_table = (ushort)WaitConfirmTimeNumericUpDown.Value;

                row.name = this.DescriptionBox.Text;

                row.zone_address_table = (UInt16)ControlZoneComboBox.SelectedItem;

                for (int i = 0; i < Inputs.Count; i++)
                {
                    // Each RowInput writes its grid edits back into its filter row. AcceptChanges
                    // then commits them in the dataset's change tracking.
                    Inputs[i].SaveRow();
                }

                this.DeviceData.modbus_filter_zone.AcceptChanges();

            }
        }
    }
}
