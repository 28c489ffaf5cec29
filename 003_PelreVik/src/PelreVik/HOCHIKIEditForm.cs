/*
 * Edits one HOCHIKI device: its address and type at the top, and one tab page per input or output
 * channel, in channel order. The constructor builds the type list and the pages for the type it is
 * given, and creates an empty CfgDataSet. The device and channel rows must be put into that set
 * through DeviceData before the form is shown, because the Shown handler fills the control-zone
 * lists and then UpdateData copies the rows into the pages. OK writes the page values back into
 * the same rows. The zone buttons merge data from ZoneBindingForm or the window in
 * MainForm.PHWindow into that set.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Linq;
using System.Data;
using OLCControls;
using ZBUS;

namespace PelreVik
{
    /// <summary>
    /// Форма редактирования устройства HOCHIKI
    /// </summary>
    public class HOCHIKIEditForm : Form
    {
        /// <summary>
        /// Designer container; Dispose releases it only when called with disposing set to true.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.SplitContainer MainSplitContainer;
        private System.Windows.Forms.GroupBox HOCHIKIDeviceGroupBox;
        private System.Windows.Forms.NumericUpDown AddressNumericUpDown;
        private System.Windows.Forms.Label AddressLabel;
        private System.Windows.Forms.ComboBox TypeComboBox;
        private System.Windows.Forms.Label TypeLabel;
        private OLCControls.EditTextKodeByte DescriptionTextBox;
        private System.Windows.Forms.TabControl IOTabControl;
        private System.Windows.Forms.Button CancelBtn;
        private System.Windows.Forms.Button OKBtn;

        /// <summary>
        /// Type currently picked in TypeComboBox. It feeds only the description text and the
        /// zone-form captions; the pages always follow the type passed to the constructor.
        /// </summary>
        private HOCHIKIDEVICES htype;
        /// <summary>
        /// First key part, together with fadr, for the hochiki_devices and hochiki_io lookups; it
        /// is also handed to ZoneBindingForm as A2Address.
        /// </summary>
        private ulong lcadr;
        /// <summary>
        /// Device address from the constructor. It goes into the title, AddressNumericUpDown, every
        /// row lookup and A1Address. OK uses this value, not the one in the up-down.
        /// </summary>
        private int fadr;
        /// <summary>
        /// With conc_device, this picks the fixed zone list 0..255 and disables the add-zone button
        /// instead of listing only the configured zones.
        /// </summary>
        private bool independent;
        /// <summary>
        /// Same effect on the zone lists as independent; either flag being true is enough.
        /// </summary>
        private bool conc_device;
        /// <summary>
        /// Holds the last "AddZoneButton" found on the pages; it is reassigned for each page that
        /// has one.
        /// </summary>
        private Button AddZoneButton;
        /// <summary>
        /// Working copy of the configuration. It is created empty in the constructor, exposed
        /// through DeviceData, read by UpdateData, written by OKBtn_Click and merged into by both
        /// zone buttons.
        /// </summary>
        private CfgDataSet iodata;

        /// <summary>
        /// Designer layout. The address up-down is limited to 0..127. Cancel closes the dialog
        /// through its DialogResult. OK has no DialogResult of its own, so only OKBtn_Click can
        /// close the form with OK. SelectedValueChanged, OK Click and Shown are wired here.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HOCHIKIEditForm));
            this.MainSplitContainer = new System.Windows.Forms.SplitContainer();
            this.HOCHIKIDeviceGroupBox = new System.Windows.Forms.GroupBox();
            this.DescriptionTextBox = new OLCControls.EditTextKodeByte();
            this.TypeComboBox = new System.Windows.Forms.ComboBox();
            this.TypeLabel = new System.Windows.Forms.Label();
            this.AddressNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.AddressLabel = new System.Windows.Forms.Label();
            this.IOTabControl = new System.Windows.Forms.TabControl();
            this.CancelBtn = new System.Windows.Forms.Button();
            this.OKBtn = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.MainSplitContainer)).BeginInit();
            this.MainSplitContainer.Panel1.SuspendLayout();
            this.MainSplitContainer.Panel2.SuspendLayout();
            this.MainSplitContainer.SuspendLayout();
            this.HOCHIKIDeviceGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.AddressNumericUpDown)).BeginInit();
            this.SuspendLayout();
            // 
            // MainSplitContainer
            // 
            this.MainSplitContainer.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.MainSplitContainer.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.MainSplitContainer.IsSplitterFixed = true;
            this.MainSplitContainer.Location = new System.Drawing.Point(0, 0);
            this.MainSplitContainer.Name = "MainSplitContainer";
            // 
            // MainSplitContainer.Panel1
            // 
            this.MainSplitContainer.Panel1.Controls.Add(this.HOCHIKIDeviceGroupBox);
            this.MainSplitContainer.Panel1MinSize = 136;
            // 
            // MainSplitContainer.Panel2
            // 
            this.MainSplitContainer.Panel2.Controls.Add(this.IOTabControl);
            this.MainSplitContainer.Size = new System.Drawing.Size(621, 197);
            this.MainSplitContainer.SplitterDistance = 200;
            this.MainSplitContainer.TabIndex = 0;
            // 
            // HOCHIKIDeviceGroupBox
            // 
            this.HOCHIKIDeviceGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.HOCHIKIDeviceGroupBox.Controls.Add(this.DescriptionTextBox);
            this.HOCHIKIDeviceGroupBox.Controls.Add(this.TypeComboBox);
            this.HOCHIKIDeviceGroupBox.Controls.Add(this.TypeLabel);
            this.HOCHIKIDeviceGroupBox.Controls.Add(this.AddressNumericUpDown);
            this.HOCHIKIDeviceGroupBox.Controls.Add(this.AddressLabel);
            this.HOCHIKIDeviceGroupBox.Location = new System.Drawing.Point(3, 3);
            this.HOCHIKIDeviceGroupBox.Name = "HOCHIKIDeviceGroupBox";
            this.HOCHIKIDeviceGroupBox.Size = new System.Drawing.Size(192, 189);
            this.HOCHIKIDeviceGroupBox.TabIndex = 0;
            this.HOCHIKIDeviceGroupBox.TabStop = false;
            this.HOCHIKIDeviceGroupBox.Text = "Устройство HOCHIKI";
            // 
            // DescriptionTextBox
            // 
            this.DescriptionTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.DescriptionTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.DescriptionTextBox.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.DescriptionTextBox.Location = new System.Drawing.Point(8, 72);
            this.DescriptionTextBox.Multiline = true;
            this.DescriptionTextBox.Name = "DescriptionTextBox";
            this.DescriptionTextBox.ReadOnly = true;
            this.DescriptionTextBox.Size = new System.Drawing.Size(180, 111);
            this.DescriptionTextBox.TabIndex = 4;
            this.DescriptionTextBox.Text = "Описание не задано";
            // 
            // TypeComboBox
            // 
            this.TypeComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.TypeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.TypeComboBox.FormattingEnabled = true;
            this.TypeComboBox.Location = new System.Drawing.Point(53, 45);
            this.TypeComboBox.Name = "TypeComboBox";
            this.TypeComboBox.Size = new System.Drawing.Size(133, 21);
            this.TypeComboBox.TabIndex = 3;
            this.TypeComboBox.SelectedValueChanged += new System.EventHandler(this.TypeComboBox_SelectedValueChanged);
            // 
            // TypeLabel
            // 
            this.TypeLabel.AutoSize = true;
            this.TypeLabel.Location = new System.Drawing.Point(8, 48);
            this.TypeLabel.Name = "TypeLabel";
            this.TypeLabel.Size = new System.Drawing.Size(29, 13);
            this.TypeLabel.TabIndex = 2;
            this.TypeLabel.Text = "Тип:";
            // 
            // AddressNumericUpDown
            // 
            this.AddressNumericUpDown.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.AddressNumericUpDown.Location = new System.Drawing.Point(53, 19);
            this.AddressNumericUpDown.Maximum = new decimal(new int[] {
            127,
            0,
            0,
            0});
            this.AddressNumericUpDown.Name = "AddressNumericUpDown";
            this.AddressNumericUpDown.Size = new System.Drawing.Size(133, 20);
            this.AddressNumericUpDown.TabIndex = 1;
            // 
            // AddressLabel
            // 
            this.AddressLabel.AutoSize = true;
            this.AddressLabel.Location = new System.Drawing.Point(6, 21);
            this.AddressLabel.Name = "AddressLabel";
            this.AddressLabel.Size = new System.Drawing.Size(41, 13);
            this.AddressLabel.TabIndex = 0;
            this.AddressLabel.Text = "Адрес:";
            // 
            // IOTabControl
            // 
            this.IOTabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.IOTabControl.Location = new System.Drawing.Point(0, 0);
            this.IOTabControl.Multiline = true;
            this.IOTabControl.Name = "IOTabControl";
            this.IOTabControl.SelectedIndex = 0;
            this.IOTabControl.Size = new System.Drawing.Size(415, 195);
            this.IOTabControl.TabIndex = 0;
            // 
            // CancelBtn
            // 
            this.CancelBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.CancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CancelBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.CancelBtn.Location = new System.Drawing.Point(534, 203);
            this.CancelBtn.Name = "CancelBtn";
            this.CancelBtn.Size = new System.Drawing.Size(75, 23);
            this.CancelBtn.TabIndex = 1;
            this.CancelBtn.Text = "Отмена";
            this.CancelBtn.UseVisualStyleBackColor = true;
            // 
            // OKBtn
            // 
            this.OKBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.OKBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.OKBtn.Location = new System.Drawing.Point(453, 203);
            this.OKBtn.Name = "OKBtn";
            this.OKBtn.Size = new System.Drawing.Size(75, 23);
            this.OKBtn.TabIndex = 2;
            this.OKBtn.Text = "ОК";
            this.OKBtn.UseVisualStyleBackColor = true;
            this.OKBtn.Click += new System.EventHandler(this.OKBtn_Click);
            // 
            // HOCHIKIEditForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(621, 238);
            this.Controls.Add(this.OKBtn);
            this.Controls.Add(this.CancelBtn);
            this.Controls.Add(this.MainSplitContainer);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "HOCHIKIEditForm";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Редактирование устройства HOCHIKI";
            this.Shown += new System.EventHandler(this.HOCHIKIEditForm_Shown);
            this.MainSplitContainer.Panel1.ResumeLayout(false);
            this.MainSplitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.MainSplitContainer)).EndInit();
            this.MainSplitContainer.ResumeLayout(false);
            this.HOCHIKIDeviceGroupBox.ResumeLayout(false);
            this.HOCHIKIDeviceGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.AddressNumericUpDown)).EndInit();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Returns the form's own dataset object, so rows the caller adds before showing, and edits
        /// OK makes, are seen through the same reference.
        /// </summary>
        public CfgDataSet DeviceData
        {
            get { return iodata; }
        }

        /// <summary>
        /// Дополнительная явная очистка при закрытии
        /// </summary>
        public void ClearForFormClosing()
        {
            // Passes false, so the components container is not disposed, while the base call, the
            // memory logging and SuppressFinalize still run.
            this.Dispose(false);
        }

        /// <summary>
        /// Освобождение используемых ресурсов и памяти
        /// </summary>
        /// <param name="disposing">флаг удаления</param>
        protected override void Dispose(bool disposing)
        {
            // The designer container is released only on the explicit-dispose path.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
            // Logs the heap size twice: before and after GC.GetTotalMemory(true), which collects
            // before it measures, so the two numbers show what the collection freed.
            PelreVikMain.AddUserLogEntry(string.Format("HOCHIKIEditForm: Dispose {0}", System.GC.GetTotalMemory(false)));
            System.GC.SuppressFinalize(this);
            PelreVikMain.AddUserLogEntry(string.Format("HOCHIKIEditForm: Dispose {0}", System.GC.GetTotalMemory(true)));
        }

        /// <summary>
        /// type selects which pages are built. lcadr and fadr are the row keys. independent and
        /// conc_dev choose the zone-list mode used in Shown and AddZoneButton_Click.
        /// </summary>
        public HOCHIKIEditForm(HOCHIKIDEVICES type, ulong lcadr, int fadr, bool independent, bool conc_dev)
        {
            InitializeComponent();
            TypeComboBox.MouseWheel += new MouseEventHandler(MainForm.DisableAddresMouseWheel);

            // One HOCHIKITypeItem per HOCHIKIDEVICES value, shown by its Text and selected by its
            // Type.
            Array s = Enum.GetValues(typeof(HOCHIKIDEVICES));
            List<HOCHIKITypeItem> hochiki_type_list = new List<HOCHIKITypeItem>();
            for (int i = 0; i < s.Length; i++)
            {
                hochiki_type_list.Add(new HOCHIKITypeItem((HOCHIKIDEVICES)s.GetValue(i)));
            }
            TypeComboBox.DataSource = hochiki_type_list;
            TypeComboBox.DisplayMember = "Text";
            TypeComboBox.ValueMember = "Type";
            // Selecting the value may raise SelectedValueChanged, which also sets htype and the
            // description.
            TypeComboBox.SelectedValue = type;
            // Set explicitly so htype holds the passed type whether or not the change event ran.
            htype = type;
            this.lcadr = lcadr;
            this.fadr = fadr;
            this.independent = independent;
            this.conc_device = conc_dev;
            Text = "Редактирование устройства HOCHIKI " + fadr.ToString();
            // NumericUpDown throws ArgumentOutOfRangeException for values outside 0..127, so fadr
            // must be in that range.
            AddressNumericUpDown.Value = fadr;
            DescriptionTextBox.Text = ZBUS.HOCHIKIBase.GetExtendedStringByTypeCode(type);
            // The channel 1 input page is built before the switch. Types whose channel 1 is an
            // output never add it.
            InputPage in1pg = new InputPage(1, type);
            in1pg.ShowDbUnits = false;
            OutputPage outpg;

            // Pages are added in channel order, and OKBtn_Click and UpdateData index TabPages by
            // the same positions. For example, CHQ_B gives [output 1, output 2, input 3], so
            // TabPages[2] maps to io_number 3. A type not listed here gets no pages.
            switch (type)
            {
                case HOCHIKIDEVICES.CHQ_CP_HCP_E:
                case HOCHIKIDEVICES.CHQ_MZ:
                    in1pg.TresholdLabelVisible = false;
                    in1pg.TresholdVisible = false;
                    in1pg.TresholdUnitVisible = false;
                    in1pg.GradientVisible = false;
                    in1pg.GradientUnitVisible = false;
                    in1pg.DeactivationLabelVisible = false;
                    in1pg.DeactivationVisible = false;
                    IOTabControl.TabPages.Add(in1pg);
                    break;
                case HOCHIKIDEVICES.CHQ_AB:
                case HOCHIKIDEVICES.CHQ_BS_WS:
                    outpg = new OutputPage(1);
                    outpg.ZonesButtonClick += new EventHandler(Output_ZonesButtonClick);
                    IOTabControl.TabPages.Add(outpg);
                    break;
                // Two inputs with the threshold and gradient fields hidden. Unlike CHQ_Z_IS, the
                // deactivation fields stay visible.
                case HOCHIKIDEVICES.CHQ_S:
                    in1pg.TresholdLabelVisible = false;
                    in1pg.TresholdVisible = false;
                    in1pg.TresholdUnitVisible = false;
                    in1pg.GradientVisible = false;
                    in1pg.GradientUnitVisible = false;
                    IOTabControl.TabPages.Add(in1pg);
                    in1pg = new InputPage(2, type);
                    in1pg.TresholdLabelVisible = false;
                    in1pg.TresholdVisible = false;
                    in1pg.TresholdUnitVisible = false;
                    in1pg.GradientVisible = false;
                    in1pg.GradientUnitVisible = false;
                    in1pg.ShowDbUnits = false;
                    IOTabControl.TabPages.Add(in1pg);
                    break;
                case HOCHIKIDEVICES.CHQ_Z_IS:
                    in1pg.TresholdLabelVisible = false;
                    in1pg.TresholdVisible = false;
                    in1pg.TresholdUnitVisible = false;
                    in1pg.GradientVisible = false;
                    in1pg.GradientUnitVisible = false;
                    in1pg.DeactivationLabelVisible = false;
                    in1pg.DeactivationVisible = false;
                    IOTabControl.TabPages.Add(in1pg);
                    in1pg = new InputPage(2, type);
                    in1pg.TresholdLabelVisible = false;
                    in1pg.TresholdVisible = false;
                    in1pg.TresholdUnitVisible = false;
                    in1pg.GradientVisible = false;
                    in1pg.GradientUnitVisible = false;
                    in1pg.DeactivationLabelVisible = false;
                    in1pg.DeactivationVisible = false;
                    in1pg.ShowDbUnits = false;
                    IOTabControl.TabPages.Add(in1pg);
                    break;
                // Two output pages, each wired to the zone-binding dialog, then the input page as
                // channel 3.
                case HOCHIKIDEVICES.CHQ_B:
                case HOCHIKIDEVICES.CHQ_R:
                    outpg = new OutputPage(1);
                    outpg.ZonesButtonClick += new EventHandler(Output_ZonesButtonClick);
                    IOTabControl.TabPages.Add(outpg);
                    outpg = new OutputPage(2);
                    outpg.ZonesButtonClick += new EventHandler(Output_ZonesButtonClick);
                    IOTabControl.TabPages.Add(outpg);
                    in1pg = new InputPage(3, type);
                    in1pg.TresholdLabelVisible = false;
                    in1pg.TresholdVisible = false;
                    in1pg.TresholdUnitVisible = false;
                    in1pg.GradientVisible = false;
                    in1pg.GradientUnitVisible = false;
                    in1pg.ShowDbUnits = false;
                    IOTabControl.TabPages.Add(in1pg);
                    break;
                // Input on channel 1 and output on channel 2, so TabPages[0] is the input and
                // TabPages[1] is the output.
                case HOCHIKIDEVICES.CHQ_SIO:
                    in1pg.TresholdLabelVisible = false;
                    in1pg.TresholdVisible = false;
                    in1pg.TresholdUnitVisible = false;
                    in1pg.GradientVisible = false;
                    in1pg.GradientUnitVisible = false;
                    IOTabControl.TabPages.Add(in1pg);
                    outpg = new OutputPage(2);
                    outpg.ZonesButtonClick += new EventHandler(Output_ZonesButtonClick);
                    IOTabControl.TabPages.Add(outpg);
                    break;
                // These types turn ShowDbUnits on and get a threshold range of 1.16 to 4.5 in
                // steps of 0.02, starting at 2.0. Gradient and deactivation are hidden.
                case HOCHIKIDEVICES.ACA_E:
                case HOCHIKIDEVICES.ALG_E:
                    in1pg.ShowDbUnits = true;
                    in1pg.MinimumThreshold = (decimal)1.16;
                    in1pg.MaximumThreshold = (decimal)4.5;
                    in1pg.StepThreshold = (decimal)0.02;
                    in1pg.ThresholdValue = (decimal)2.0;
                    in1pg.ThresholdUnit = "%/м";
                    in1pg.GradientVisible = false;
                    in1pg.GradientUnitVisible = false;
                    in1pg.DeactivationLabelVisible = false;
                    in1pg.DeactivationVisible = false;
                    IOTabControl.TabPages.Add(in1pg);
                    break;
                // ShowDbUnits stays false from the earlier setting. The threshold range is 0.1 to
                // 0.45 in steps of 0.01, starting at 0.28.
                case HOCHIKIDEVICES.AIE_E:
                    in1pg.MinimumThreshold = (decimal)0.1;
                    in1pg.MaximumThreshold = (decimal)0.45;
                    in1pg.StepThreshold = (decimal)0.01;
                    in1pg.ThresholdValue = (decimal)0.28;
                    in1pg.ThresholdUnit = "X";
                    in1pg.GradientVisible = false;
                    in1pg.GradientUnitVisible = false;
                    in1pg.DeactivationLabelVisible = false;
                    in1pg.DeactivationVisible = false;
                    IOTabControl.TabPages.Add(in1pg);
                    break;
                // The only type with a gradient: 0 to 25 °C/min in steps of 1, starting at 0. Its
                // threshold range is 20 to 100 °C, starting at 58.
                case HOCHIKIDEVICES.ACB_E_ATG_E:
                    in1pg.MinimumThreshold = (decimal)20;
                    in1pg.MaximumThreshold = (decimal)100;
                    in1pg.StepThreshold = (decimal)1;
                    in1pg.ThresholdValue = (decimal)58;
                    in1pg.ThresholdUnit = "°C";
                    in1pg.MinimumGradient = (decimal)0.0;
                    in1pg.MaximumGradient = (decimal)25.0;
                    in1pg.StepGradient = (decimal)1.0;
                    in1pg.GradientValue = (decimal)0.0;
                    in1pg.GradientUnit = "°C/мин";
                    in1pg.DeactivationLabelVisible = false;
                    in1pg.DeactivationVisible = false;
                    IOTabControl.TabPages.Add(in1pg);
                    break;
            }

            foreach (TabPage page in IOTabControl.TabPages) page.BindingContext = BindingContext; //страницы добавлены после привязки списка типов: их списки заполняются и под Mono
            // Starts empty; UpdateData in the Shown handler throws unless the device rows were
            // added through DeviceData before then.
            iodata = new CfgDataSet();
            PelreVikMain.AddUserLogEntry(@"HOCHIKIEditForm: создание в режиме " + ZBUS.HOCHIKIBase.GetTypeStringByCode(type));
        }

        /// <summary>
        /// Builds the zone candidates, puts them into every page's ControlZoneComboBox, and only
        /// then calls UpdateData, so stored zones are assigned after the lists are filled.
        /// </summary>
        private void HOCHIKIEditForm_Shown(object sender, EventArgs e)
        {
            PelreVikMain.AddUserLogEntry("HOCHIKIEditForm: HOCHIKIEditForm_Shown адрес " + fadr);
            //нужно заполнить выпадающие списки ПБУ
            object[] val_arr;
            // Also serves as the fill position while the configured-zone list is built.
            int arr_ctr = 0;
            // In fixed mode the candidates are every number 0..255 and zones cannot be added from
            // here.
            if (independent || conc_device)
            {//список зон ниезависимо от привязанности или список для устройства вошедшего в ConC
                val_arr = new object[256];
                for (arr_ctr = 0; arr_ctr < 256; arr_ctr++)
                    val_arr[arr_ctr] = (ushort)arr_ctr;

                foreach (TabPage page in IOTabControl.TabPages)
                {
                    // Searches the page recursively, because the button may sit inside nested
                    // containers.
                    Control[] ctrls = page.Controls.Find("AddZoneButton", true);
                    if (ctrls != null && ctrls.Length > 0)
                    {
                        AddZoneButton = ctrls[0] as Button;
                        AddZoneButton.Enabled = false;
                    }
                }

            }
            else
            {
                // In configured-zone mode each page's add-zone button opens the zone-creation path
                // in AddZoneButton_Click.
                foreach (TabPage page in IOTabControl.TabPages)
                {
                    Control[] ctrls = page.Controls.Find("AddZoneButton", true);
                    if (ctrls != null && ctrls.Length > 0)
                    {
                        AddZoneButton = ctrls[0] as Button;
                        AddZoneButton.Click += new EventHandler(AddZoneButton_Click);
                    }
                }

                //заполняем массив активных зон
                val_arr = new object[iodata.zones_f.Rows.Count + 1];
                // Slot 0 is a placeholder; the fill loop below starts at 1 and uses the ZeroZone
                // entry instead.
                val_arr[arr_ctr++] = 0;
                // An empty filter with a sort returns every zone row in ascending number order.
                DataRow[] drs = iodata.zones_f.Select("", "number ASC");
                foreach (DataRow dr in drs)
                {
                    CfgDataSet.zones_fRow zonesrow = (CfgDataSet.zones_fRow)dr;
                    CfgDataSet.ph_bunsRow[] bunsrows =
                        (CfgDataSet.ph_bunsRow[])iodata.ph_buns.Select("(zone = " + zonesrow.number + ")");
                    // Zones that have any ph_buns row are skipped, so trailing slots stay null.
                    // For example, zones 1, 2 and 3 with 2 in ph_buns give [0, 1, 3, null].
                    if (bunsrows.Length <= 0)
                        val_arr[arr_ctr++] = zonesrow.number;
                }

            }
            // проходим по всем страницам и цепляем списки
            foreach (TabPage page in IOTabControl.TabPages)
            {
                // Pages without a ControlZoneComboBox are left alone.
                Control[] ctrls = page.Controls.Find("ControlZoneComboBox", true);
                if (ctrls != null && ctrls.Length > 0)
                {
                    ComboBox combo = ctrls[0] as ComboBox;
                    if (combo != null)
                    {
                        combo.Items.Add(PelreVikMain.ZeroZone);
                        // Stops at the first null. The example [0, 1, 3, null] yields ZeroZone, 1,
                        // 3, and fixed mode yields ZeroZone and 1..255.
                        for (arr_ctr = 1; arr_ctr < val_arr.Length && val_arr[arr_ctr] != null; )
                            combo.Items.Add(val_arr[arr_ctr++]);
                    }
                }
            }
            // Throws if the device or channel rows are missing from iodata.
            UpdateData();
            PelreVikMain.AddUserLogEntry("HOCHIKIEditForm: показ, адрес " + fadr);
        }

        /// <summary>
        /// Only the description, htype and the log change; the tab pages stay as built for the
        /// constructor's type.
        /// </summary>
        private void TypeComboBox_SelectedValueChanged(object sender, EventArgs e)
        {//при изменении типа изменяем описание с выводом здесь расширенного описания (с именем)
            // SelectedItem is a HOCHIKITypeItem because the DataSource is the list built in the
            // constructor.
            htype = (TypeComboBox.SelectedItem as HOCHIKITypeItem).Type;
            DescriptionTextBox.Text = ZBUS.HOCHIKIBase.GetExtendedStringByTypeCode(htype);
            PelreVikMain.AddUserLogEntry(@"HOCHIKIEditForm: тип устройства изменен на " + ZBUS.HOCHIKIBase.GetTypeStringByCode(htype));
        }

        /// <summary>
        /// Copies every page into its hochiki_io row. Any missing row throws, the catch logs it,
        /// and DialogResult stays unset so the form remains open. Rows already written before the
        /// throw keep their new values.
        /// </summary>
        private void OKBtn_Click(object sender, EventArgs e)
        {
            try
            {
                // The key comes from the constructor's lcadr and fadr, not from the address
                // control.
                CfgDataSet.hochiki_devicesRow devrow = iodata.hochiki_devices.FindBylc_addresshdev_adr(lcadr, (ulong)fadr);
                if (devrow == null) throw new Exception();

                // The channel layout is taken from the stored type string. It must match the type
                // the constructor built pages for, or the page casts below yield null.
                HOCHIKIDEVICES nmht = HOCHIKIBase.GetCodeByTypeString(devrow.type);

                CfgDataSet.hochiki_ioRow iorow = null;
                InputPage inpg = null;
                OutputPage outpg = null;

                switch (nmht)
                {
                    case HOCHIKIDEVICES.CHQ_MZ:
                    case HOCHIKIDEVICES.CHQ_CP_HCP_E:
                        {//одеин вход
                            iorow = iodata.hochiki_io.FindBylc_addresshdev_adrio_number(lcadr, (ulong)fadr, 1);
                            if (iorow == null) throw new Exception();
                            inpg = IOTabControl.TabPages[0] as InputPage;
                            iorow.act_condition = inpg.ActivationCondition;
                            iorow.deact_condition = inpg.DeactivationCondition;
                            // Inputs store no delay or duration; outputs below store zero gradient
                            // and threshold and no reask instead.
                            iorow.delay = 0;
                            iorow.duration = 0;
                            // Page values are decimal; the row stores double.
                            iorow.gradient = (double)inpg.GradientValue;
                            iorow.treshold = (double)inpg.ThresholdValue;
                            iorow.isinput = true;
                            iorow.reask = inpg.DoReask;
                            iorow.text = inpg.InputText;
                            iorow.zone = inpg.ControlZone;
                        }
                        break;
                    case HOCHIKIDEVICES.CHQ_AB:
                    case HOCHIKIDEVICES.CHQ_BS_WS:
                        {//один выход
                            iorow = iodata.hochiki_io.FindBylc_addresshdev_adrio_number(lcadr, (ulong)fadr, 1);
                            if (iorow == null) throw new Exception();
                            outpg = IOTabControl.TabPages[0] as OutputPage;
                            iorow.act_condition = outpg.ActivationCondition;
                            iorow.deact_condition = outpg.DeactivationCondition;
                            iorow.delay = outpg.Delay;
                            iorow.duration = outpg.Duration;
                            iorow.gradient = 0.0;
                            iorow.isinput = false;
                            iorow.reask = false;
                            iorow.text = outpg.OutputText;
                            iorow.treshold = 0.0;
                            iorow.zone = outpg.ControlZone;
                        }
                        break;
                    case HOCHIKIDEVICES.CHQ_B:
                    case HOCHIKIDEVICES.CHQ_R:
                        {//два выхода и вход
                            // i = 0 and 1 map to io_number 1 and 2 and to TabPages[0] and [1].
                            for (int i = 0; i < 2; i++)
                            {
                                iorow = iodata.hochiki_io.FindBylc_addresshdev_adrio_number(lcadr, (ulong)fadr,
                                    (byte)(i + 1));
                                if (iorow == null) throw new Exception();
                                outpg = IOTabControl.TabPages[i] as OutputPage;
                                iorow.act_condition = outpg.ActivationCondition;
                                iorow.deact_condition = outpg.DeactivationCondition;
                                iorow.delay = outpg.Delay;
                                iorow.duration = outpg.Duration;
                                iorow.gradient = 0.0;
                                iorow.isinput = false;
                                iorow.reask = false;
                                iorow.text = outpg.OutputText;
                                iorow.treshold = 0.0;
                                iorow.zone = outpg.ControlZone;
                            }

                            // The input of these types is channel 3, on the third page.
                            iorow = iodata.hochiki_io.FindBylc_addresshdev_adrio_number(lcadr, (ulong)fadr, 3);
                            if (iorow == null) throw new Exception();
                            inpg = IOTabControl.TabPages[2] as InputPage;
                            iorow.act_condition = inpg.ActivationCondition;
                            iorow.deact_condition = inpg.DeactivationCondition;
                            iorow.delay = 0;
                            iorow.duration = 0;
                            iorow.gradient = (double)inpg.GradientValue;
                            iorow.treshold = (double)inpg.ThresholdValue;
                            iorow.isinput = true;
                            iorow.reask = inpg.DoReask;
                            iorow.text = inpg.InputText;
                            iorow.zone = inpg.ControlZone;
                        }
                        break;
                    case HOCHIKIDEVICES.CHQ_Z_IS:
                    case HOCHIKIDEVICES.CHQ_S:
                        {//два входа
                            for (int i = 0; i < 2; i++)
                            {
                                iorow = iodata.hochiki_io.FindBylc_addresshdev_adrio_number(lcadr, (ulong)fadr,
                                    (byte)(i + 1));
                                if (iorow == null) throw new Exception();
                                inpg = IOTabControl.TabPages[i] as InputPage;
                                iorow.act_condition = inpg.ActivationCondition;
                                iorow.deact_condition = inpg.DeactivationCondition;
                                iorow.delay = 0;
                                iorow.duration = 0;
                                iorow.gradient = (double)inpg.GradientValue;
                                iorow.treshold = (double)inpg.ThresholdValue;
                                iorow.isinput = true;
                                iorow.reask = inpg.DoReask;
                                iorow.text = inpg.InputText;
                                iorow.zone = inpg.ControlZone;
                            }
                        }
                        break;
                    case HOCHIKIDEVICES.CHQ_SIO:
                        {//первый вход и второй выход
                            iorow = iodata.hochiki_io.FindBylc_addresshdev_adrio_number(lcadr, (ulong)fadr, 1);
                            if (iorow == null) throw new Exception();
                            inpg = IOTabControl.TabPages[0] as InputPage;
                            iorow.act_condition = inpg.ActivationCondition;
                            iorow.deact_condition = inpg.DeactivationCondition;
                            iorow.delay = 0;
                            iorow.duration = 0;
                            iorow.gradient = (double)inpg.GradientValue;
                            iorow.treshold = (double)inpg.ThresholdValue;
                            iorow.isinput = true;
                            iorow.reask = inpg.DoReask;
                            iorow.text = inpg.InputText;
                            iorow.zone = inpg.ControlZone;

                            iorow = iodata.hochiki_io.FindBylc_addresshdev_adrio_number(lcadr, (ulong)fadr, 2);
                            if (iorow == null) throw new Exception();
                            outpg = IOTabControl.TabPages[1] as OutputPage;
                            iorow.act_condition = outpg.ActivationCondition;
                            iorow.deact_condition = outpg.DeactivationCondition;
                            iorow.delay = outpg.Delay;
                            iorow.duration = outpg.Duration;
                            iorow.gradient = 0.0;
                            iorow.isinput = false;
                            iorow.reask = false;
                            iorow.text = outpg.OutputText;
                            iorow.treshold = 0.0;
                            iorow.zone = outpg.ControlZone;

                        }
                        break;
                    case HOCHIKIDEVICES.ACA_E:
                    case HOCHIKIDEVICES.ALG_E:
                    case HOCHIKIDEVICES.AIE_E:
                    case HOCHIKIDEVICES.ACB_E_ATG_E:
                        {//один вход
                            iorow = iodata.hochiki_io.FindBylc_addresshdev_adrio_number(lcadr, (ulong)fadr, 1);
                            if (iorow == null) throw new Exception();
                            inpg = IOTabControl.TabPages[0] as InputPage;
                            iorow.act_condition = inpg.ActivationCondition;
                            iorow.deact_condition = inpg.DeactivationCondition;
                            iorow.delay = 0;
                            iorow.duration = 0;
                            iorow.gradient = (double)inpg.GradientValue;
                            iorow.treshold = (double)inpg.ThresholdValue;
                            iorow.isinput = true;
                            iorow.reask = inpg.DoReask;
                            iorow.text = inpg.InputText;
                            iorow.zone = inpg.ControlZone;
                        }
                        break;
                }

                // Also reached for a stored type with no case here, in which case no row is
                // written.
                DialogResult = DialogResult.OK;
                PelreVikMain.AddUserLogEntry("HOCHIKIEditForm: подтверждение внесенных изменений");
            }
            catch (Exception ex)
            {
                // Every lookup failure ends here, including the bare exceptions thrown for missing
                // rows.
                PelreVikMain.AddException(ex);
            }
        }

        /// <summary>
        /// Обработчик нажатия кнопки редактирования зон в выходе
        /// </summary>
        void Output_ZonesButtonClick(object sender, EventArgs e)
        {
            // Opens ZoneBindingForm for one output channel, working on a copy of iodata, and
            // merges the result back only when the dialog returns OK.
            ZoneBindingForm zneform = new ZoneBindingForm();
            zneform.BindMode = DEVICES.HOCHIKI_LC;
            // The channel number is the second space-separated word of the button's parent text; a
            // parent text whose second word is "2" gives 2. A missing or non-numeric second word
            // throws.
            byte ioindex = byte.Parse((sender as Button).Parent.Text.Split(" ".ToCharArray())[1]);
            zneform.DescriptionText = "Укажите зоны срабатывания выхода " + ioindex
                + " (" + ZBUS.HOCHIKIBase.GetTypeStringByCode(htype)
                + ") по адресу " + ZBUSBase.GetAddressString(lcadr) + "." + fadr;
            zneform.A2Address = lcadr;
            zneform.A1Address = (ulong)fadr;
            zneform.A0Address = ioindex;
            // Loads the current configuration, including unsaved edits, into the zone form's own
            // set.
            zneform.DeviceData.Merge(iodata);
            // Marks the merged rows unchanged, so edits in the zone form are measured from this
            // state.
            zneform.DeviceData.AcceptChanges();
            PelreVikMain.AddUserLogEntry("HOCHIKIEditForm: редактирование зон срабатывания");
            if (zneform.ShowDialog() == DialogResult.OK)
            {
                // Merge matches rows by primary key and overwrites them with the zone form's
                // values; on Cancel iodata is untouched.
                iodata.Merge(zneform.DeviceData);
                PelreVikMain.AddUserLogEntry("HOCHIKIEditForm: подтверждение изменений зон срабатывания");
            }
        }

        /// <summary>
        /// Creates a zone through MainForm.PHWindow, pulls its zones_f into iodata, rebuilds the
        /// zone lists the same way Shown does, and restores each page's previous selection.
        /// </summary>
        private void AddZoneButton_Click(object sender, EventArgs e)
        {
            //обновляем данные по контрольным зонам в ручном режиме - сохраняем текущие значения
            object[] tempvalsarr = new object[3];
            int arr_ctr = 0;
            // The three slots match the most pages any type gets (CHQ_B and CHQ_R).
            foreach (TabPage page in IOTabControl.TabPages)
            {
                Control[] ctrls = page.Controls.Find("ControlZoneComboBox", true);
                if (ctrls != null && ctrls.Length > 0)
                {
                    ComboBox combo = ctrls[0] as ComboBox;
                    tempvalsarr[arr_ctr] = combo.SelectedItem;
                    arr_ctr++;
                }
            }

            //вызываем создание новой зоны
            if (MainForm.PHWindow == null)
            {
                // Without the window no zone can be created, so the lists stay as they were.
                MessageBox.Show("Ошибка при создании зоны контроля устройства.", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // Merging zones_f after this call brings the new zone into iodata.zones_f.
            MainForm.PHWindow.CreateNewZone();
            //сливаем данные
            iodata.zones_f.Merge(MainForm.PHWindow.DeviceData.zones_f);
            //обновляем данные в списках
            object[] val_arr;
            // Reset because the saving loop above used this counter as the page index.
            arr_ctr = 0;
            // Same candidate building as in the Shown handler, so both must change together.
            if (independent || conc_device)
            {
                val_arr = new object[256];
                for (arr_ctr = 0; arr_ctr < 256; arr_ctr++)
                    val_arr[arr_ctr] = (ushort)arr_ctr;
            }
            else
            {
                // Rows.Count now includes the zone just merged, so the array grows by one slot.
                val_arr = new object[iodata.zones_f.Rows.Count + 1];
                val_arr[arr_ctr++] = 0;
                DataRow[] drs = iodata.zones_f.Select("", "number ASC");
                foreach (DataRow dr in drs)
                {
                    CfgDataSet.zones_fRow zonesrow = (CfgDataSet.zones_fRow)dr;
                    CfgDataSet.ph_bunsRow[] bunsrows =
                        (CfgDataSet.ph_bunsRow[])iodata.ph_buns.Select("(zone = " + zonesrow.number + ")");
                    if (bunsrows.Length <= 0)
                        val_arr[arr_ctr++] = zonesrow.number;
                }
            }
            // проходим по всем страницам и цепляем списки
            int temp_arr_ctr = 0;
            // temp_arr_ctr walks pages in the same order as the saving loop, so each combo gets
            // back the item it had before.
            foreach (TabPage page in IOTabControl.TabPages)
            {
                Control[] ctrls = page.Controls.Find("ControlZoneComboBox", true);
                if (ctrls != null && ctrls.Length > 0)
                {
                    ComboBox combo = ctrls[0] as ComboBox;
                    if (combo != null)
                    {
                        // Cleared first; otherwise the zones added by the Shown handler would
                        // appear twice.
                        combo.Items.Clear();
                        combo.Items.Add(PelreVikMain.ZeroZone);
                        for (arr_ctr = 1; arr_ctr < val_arr.Length && val_arr[arr_ctr] != null; )
                            combo.Items.Add(val_arr[arr_ctr++]);
                        // Restores by object equality against the newly added items.
                        combo.SelectedItem = tempvalsarr[temp_arr_ctr++];
                    }
                }
            }
            return;
        }

        /// <summary>
        /// Обновление базовых данных на форме
        /// </summary>
        void UpdateData()
        {
            // Reverse of OKBtn_Click: copies each stored hochiki_io row into its page by the same
            // channel-to-page mapping, and throws on a missing device or channel row.
            CfgDataSet.hochiki_devicesRow devrow = iodata.hochiki_devices.FindBylc_addresshdev_adr(lcadr, (ulong)fadr);
            if (devrow == null) throw new Exception();

            // As in OK, the layout comes from the stored type string, so the pages built in the
            // constructor must have the same layout.
            HOCHIKIDEVICES nmht = HOCHIKIBase.GetCodeByTypeString(devrow.type);

            CfgDataSet.hochiki_ioRow iorow = null;
            InputPage inpg = null;
            OutputPage outpg = null;

            switch (nmht)
            {
                case HOCHIKIDEVICES.CHQ_CP_HCP_E:
                case HOCHIKIDEVICES.CHQ_MZ:
                    {//одеин вход
                        iorow = iodata.hochiki_io.FindBylc_addresshdev_adrio_number(lcadr, (ulong)fadr, 1);
                        if (iorow == null) throw new Exception();
                        inpg = IOTabControl.TabPages[0] as InputPage;
                        inpg.ActivationCondition = iorow.act_condition;
                        inpg.DeactivationCondition = iorow.deact_condition;
                        // If assigning throws, the page keeps the value set in the constructor,
                        // such as the 58 °C threshold for ACB_E_ATG_E.
                        try { inpg.GradientValue = (decimal)iorow.gradient; }
                        catch { }
                        try { inpg.ThresholdValue = (decimal)iorow.treshold; }
                        catch { }
                        inpg.DoReask = iorow.reask;
                        inpg.InputText = iorow.text;
                        // A zone the page will not accept falls back to 0.
                        try { inpg.ControlZone = iorow.zone; }
                        catch { inpg.ControlZone = 0; }
                    }
                    break;
                case HOCHIKIDEVICES.CHQ_AB:
                case HOCHIKIDEVICES.CHQ_BS_WS:
                    {//один выход
                        iorow = iodata.hochiki_io.FindBylc_addresshdev_adrio_number(lcadr, (ulong)fadr, 1);
                        if (iorow == null) throw new Exception();
                        outpg = IOTabControl.TabPages[0] as OutputPage;
                        outpg.ActivationCondition = iorow.act_condition;
                        outpg.DeactivationCondition = iorow.deact_condition;
                        outpg.Delay = iorow.delay;
                        outpg.Duration = iorow.duration;
                        outpg.OutputText = iorow.text;
                        try { outpg.ControlZone = iorow.zone; }
                        catch { outpg.ControlZone = 0; }
                    }
                    break;
                case HOCHIKIDEVICES.CHQ_B:
                case HOCHIKIDEVICES.CHQ_R:
                    {//два выхода и вход
                        // Outputs 1 and 2 on pages 0 and 1; the input, channel 3, follows on page
                        // 2.
                        for (int i = 0; i < 2; i++)
                        {
                            iorow = iodata.hochiki_io.FindBylc_addresshdev_adrio_number(lcadr, (ulong)fadr,
                                (byte)(i + 1));
                            if (iorow == null) throw new Exception();
                            outpg = IOTabControl.TabPages[i] as OutputPage;
                            outpg.ActivationCondition = iorow.act_condition;
                            outpg.DeactivationCondition = iorow.deact_condition;
                            outpg.Delay = iorow.delay;
                            outpg.Duration = iorow.duration;
                            outpg.OutputText = iorow.text;
                            try { outpg.ControlZone = iorow.zone; }
                            catch { outpg.ControlZone = 0; }
                        }
                        iorow = iodata.hochiki_io.FindBylc_addresshdev_adrio_number(lcadr, (ulong)fadr, 3);
                        if (iorow == null) throw new Exception();
                        inpg = IOTabControl.TabPages[2] as InputPage;
                        inpg.ActivationCondition = iorow.act_condition;
                        inpg.DeactivationCondition = iorow.deact_condition;
                        try { inpg.GradientValue = (decimal)iorow.gradient; }
                        catch { }
                        try { inpg.ThresholdValue = (decimal)iorow.treshold; }
                        catch { }
                        inpg.DoReask = iorow.reask;
                        inpg.InputText = iorow.text;
                        try { inpg.ControlZone = iorow.zone; }
                        catch { inpg.ControlZone = 0; }
                    }
                    break;
                case HOCHIKIDEVICES.CHQ_Z_IS:
                case HOCHIKIDEVICES.CHQ_S:
                    {//два входа
                        for (int i = 0; i < 2; i++)
                        {
                            iorow = iodata.hochiki_io.FindBylc_addresshdev_adrio_number(lcadr, (ulong)fadr,
                                (byte)(i + 1));
                            if (iorow == null) throw new Exception();
                            inpg = IOTabControl.TabPages[i] as InputPage;
                            inpg.ActivationCondition = iorow.act_condition;
                            inpg.DeactivationCondition = iorow.deact_condition;
                            try { inpg.GradientValue = (decimal)iorow.gradient; }
                            catch { }
                            try { inpg.ThresholdValue = (decimal)iorow.treshold; }
                            catch { }
                            inpg.DoReask = iorow.reask;
                            inpg.InputText = iorow.text;
                            try { inpg.ControlZone = iorow.zone; }
                            catch { inpg.ControlZone = 0; }
                        }
                    }
                    break;
                case HOCHIKIDEVICES.CHQ_SIO:
                    {//первый вход и второй выход
                        // Channel 1 input on page 0, then channel 2 output on page 1.
                        iorow = iodata.hochiki_io.FindBylc_addresshdev_adrio_number(lcadr, (ulong)fadr, 1);
                        if (iorow == null) throw new Exception();
                        inpg = IOTabControl.TabPages[0] as InputPage;
                        inpg.ActivationCondition = iorow.act_condition;
                        inpg.DeactivationCondition = iorow.deact_condition;
                        try { inpg.GradientValue = (decimal)iorow.gradient; }
                        catch { }
                        try { inpg.ThresholdValue = (decimal)iorow.treshold; }
                        catch { }
                        inpg.DoReask = iorow.reask;
                        inpg.InputText = iorow.text;
                        try { inpg.ControlZone = iorow.zone; }
                        catch { inpg.ControlZone = 0; }

                        iorow = iodata.hochiki_io.FindBylc_addresshdev_adrio_number(lcadr, (ulong)fadr, 2);
                        if (iorow == null) throw new Exception();
                        outpg = IOTabControl.TabPages[1] as OutputPage;
                        outpg.ActivationCondition = iorow.act_condition;
                        outpg.DeactivationCondition = iorow.deact_condition;
                        outpg.Delay = iorow.delay;
                        outpg.Duration = iorow.duration;
                        outpg.OutputText = iorow.text;
                        try { outpg.ControlZone = iorow.zone; }
                        catch { outpg.ControlZone = 0; }
                    }
                    break;
                // Single-input analog types; the threshold and gradient loaded here are bounded by
                // the ranges the constructor gave each type.
                case HOCHIKIDEVICES.ACA_E:
                case HOCHIKIDEVICES.ALG_E:
                case HOCHIKIDEVICES.AIE_E:
                case HOCHIKIDEVICES.ACB_E_ATG_E:
                    {//один вход
                        iorow = iodata.hochiki_io.FindBylc_addresshdev_adrio_number(lcadr, (ulong)fadr, 1);
                        if (iorow == null) throw new Exception();
                        inpg = IOTabControl.TabPages[0] as InputPage;
                        inpg.ActivationCondition = iorow.act_condition;
                        inpg.DeactivationCondition = iorow.deact_condition;
                        try { inpg.GradientValue = (decimal)iorow.gradient; }
                        catch { }
                        try { inpg.ThresholdValue = (decimal)iorow.treshold; }
                        catch { }
                        inpg.DoReask = iorow.reask;
                        inpg.InputText = iorow.text;
                        try { inpg.ControlZone = iorow.zone; }
                        catch { inpg.ControlZone = 0; }
                    }
                    break;
            }

        }

        /// <summary>
        /// заблокировать возможность изменения адреса и типа устройства
        /// </summary>
        public void DenyAddressTypeEdit()
        {
            // Only disables the two controls; OK never reads them, and the row keys stay lcadr and
            // fadr.
            AddressNumericUpDown.Enabled = false;
            TypeComboBox.Enabled = false;
        }
    }
}
