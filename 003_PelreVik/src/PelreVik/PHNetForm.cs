/*
 * Holds the fields, construction and top-level behaviour of the panel configuration form. The
 * constructor builds three DevicePanel grids on the SlaveDevTabPage, NearSysTabPage and
 * CommSysTabPage tabs and binds the modification list. The Shown handler then makes sure the
 * panel's own devices and ph_panel rows exist, checks TCP/IP settings once through CountIPValue
 * and refreshes data, zones and notification. DevicePanel_ContextMenuOpening enables context-menu
 * items for the clicked cell from the devices and ph_Commutator tables, and
 * TaskToolStripButton_Click switches between hardware, zone and notification modes. All of these
 * read and write the single CfgDataSet in phdata, which DeviceData exposes and replaces.
 */
namespace PelreVik
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.Text;
    using System.Windows.Forms;
    using OLCControls;
    using PelreVik.Classes;
    using ZBUS;

    public partial class PHNetForm : PHEForm
    {
        /// <summary>
        /// Written into a devices row's level_id is PH_MATE_ID_STRING, which the reserve device row
        /// in the zones part uses; PH_MASTER_ID_STRING is its counterpart.
        /// </summary>
        public const string PH_MASTER_ID_STRING = "PH_PANEL_MASTER";
        public const string PH_MATE_ID_STRING = "PH_PANEL_MATE";
        public const NOTICES DEFAULT_CONDITION = NOTICES.FIRE_2;
        public const NOTICES DEFAULT_VOLTAGE_CONDITION = NOTICES.NO_NOTICES;
        private ToolStripButton seldev;
        private string filename;
        private CfgDataSet phdata;
        private ZBUS.DEVICES deviceType = ZBUS.DEVICES.PHE_PANEL;
        /// <summary>
        /// Address of the panel being edited; it keys the panel's rows in devices, ph_panel and
        /// tcp_ip and is the base for packed slave addresses (fulladr &lt;&lt; 8).
        /// </summary>
        private ulong fulladr;
        /// <summary>
        /// Integer copy of the panel address, set to match fulladr in the constructor.
        /// </summary>
        private int curadr;
        /// <summary>
        /// True when the form is opened on its own rather than for a given address; the address
        /// then comes from AddressNumericUpDown and OK/Cancel are hidden.
        /// </summary>
        private bool isindependent;
        private DevicePanel SlaveDevicePanel;
        private DevicePanel MateDevicePanel;
        private DevicePanel CommutatorDevicePanel;
        /// <summary>
        /// Selects which bindings UpdateZones lists: activations, blocks or control zones.
        /// </summary>
        private ZONE_VIEWS ZoneView;
        private ListViewItem dropZoneItem;
        /// <summary>
        /// Copied into the adapter_address of devices rows created by this form, both for the panel
        /// and for its reserve.
        /// </summary>
        public ulong modbus_adapter_address;
        public ModBusAdapterForm AdapterForm;
        private bool initForm;
        /// <summary>
        /// True while a reserve panel exists; OKBtn_Click uses it to pick the OKBtnClick overload.
        /// </summary>
        private bool rezPlatExist;
        private List<uint> exsistAdress = new List<uint>();
        private List<CfgDataSet.devicesRow> devList;
        /// <summary>
        /// Set after the first CountIPValue so later Shown events do not check IP settings again.
        /// </summary>
        private bool calcIP;
        /// <summary>
        /// Set to 1 by CountIPValue on a duplicate IP or a subnet mismatch. CountIPValue never sets
        /// it back to 0.
        /// </summary>
        private int errorIP;
        private IContainer components;
        private Label WarningLabel;
        private ToolStrip DeviceToolStrip;
        private ToolStripButton HOCHIKIToolStripButton;
        private ToolStripButton RemoteTableToolStripButton;
        private ToolStripButton BUToolStripButton;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripButton HermesHSBIToolStripButton;
        private ToolStripButton PoseidonHSBIToolStripButton;
        private ToolStripButton FoamHSBIToolStripButton;
        private ToolStripButton EPHSBToolStripButton;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripButton AMOutVoltageToolStripButton;
        private ToolStripButton AMOutRelayToolStripButton;
        private ToolStripButton AMInputToolStripButton;
        private ToolStripSeparator toolStripSeparator4;
        private ToolStripButton BUNSToolStripButton;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripButton PHToolStripButton;
        private ToolStripButton ZeusToolStripButton;
        private GroupBox CBGroupBox;
        private NumericUpDown AddressNumericUpDown;
        private ComboBox ModificationComboBox;
        private Label ModificationLabel;
        private Label AddressLabel;
        private SplitContainer TaskSplitContainer;
        private ToolStrip TaskToolStrip;
        private ToolStripButton HWToolStripButton;
        private ToolStripButton ZonesToolStripButton;
        private TabPage NearSysTabPage;
        private TabPage CommSysTabPage;
        private SplitContainer MainSplitContainer;
        private Button button1;
        private ToolStripButton NotificationToolStripButton;
        private GroupBox AriadnaGroupBox;
        private NumericUpDown AriadnaAddressNumericUpDown;
        private Label AriadnaAddressLabel;
        private NumericUpDown PostNumericUpDown;
        private Label PostLabel;
        private CheckBox UseAriadnaCheckBox;
        private ListView AriadnaListView;
        private System.Windows.Forms.ColumnHeader FireZonesColumn;
        private System.Windows.Forms.ColumnHeader FireDescriptionColumn;
        private System.Windows.Forms.ColumnHeader NotificationZonesColumn;
        private ListView ZonesListView;
        private ImageList ZonesLargeImageList;
        private Panel ZonesPanel;
        private EditTextKodeByte TotalZonesTextBox;
        private Label TotalZonesLabel;
        private System.Windows.Forms.ColumnHeader DeviceListColumn;
        private System.Windows.Forms.ColumnHeader DeviceDescriptionColumn;
        private ContextMenuStrip ZonesContextMenuStrip;
        private ToolStripMenuItem ViewToolStripMenuItem;
        private ToolStripMenuItem ZonesDevicesToolStripMenuItem;
        private ToolStripMenuItem DevicesLayoutToolStripMenuItem;
        private ToolStripMenuItem DeviceListToolStripMenuItem;
        private ToolStripMenuItem ModeToolStripMenuItem;
        private ToolStripMenuItem ControlZonesToolStripMenuItem;
        private ToolStripMenuItem ActivationsZonesToolStripMenuItem;
        private ToolStripMenuItem EditZoneToolStripMenuItem;
        private Label EmptyControlZonesLabel;
        private CheckBox SelectAllEmptyZonesCheckBox;
        private Button DeleteEmptyZonesButton;
        private ToolStripMenuItem CreateZoneToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator5;
        private ToolStripSeparator toolStripSeparator6;
        private ToolStripMenuItem DeleteZoneBindingToolStripMenuItem;
        private ToolStripMenuItem BlockZonesToolStripMenuItem;
        private ComboBox AlarmZonesComboBox;
        private ContextMenuStrip FreeZonesContextMenuStrip;
        private ToolStripMenuItem EditFreeZoneToolStripMenuItem;
        private ListView EmptyZonesListView;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private EditTextKodeByte ResDevTextBox;
        private CheckBox ResDevCheckBox;
        private Label ResDevLabel;
        private ToolStripButton AdapterKStripButton;
        private Button OKBtn;
        private Button CancelBtn;
        private ToolStripButton AdapterNStripButton;
        private ToolStripButton AdapterMBStripButton;
        private Label e_label6;
        private Label e_label5;
        private Label e_label4;
        private Label e_label3;
        private Label e_label2;
        private Label e_label1;
        private IPAddressControlLib.IPAddressControl ipAddressControl1;
        private IPAddressControlLib.IPAddressControl ipMaskrdControl2;
        private IPAddressControlLib.IPAddressControl ipMaskrdControl3;
        private NumericUpDown numericUpDown1;
        private NumericUpDown numericUpDown2;
        private ToolStripSeparator toolStripSeparator7;
        private TabControl HardwareTabControl;
        private TabPage SlaveDevTabPage;
        private Button button2;
        private Button button3;
        private Button loadLcp;
        private Label label1;
        private TextBox DescriptionTextBox;
        private GroupBox groupBox1;
        private Label label3;
        private IPAddressControlLib.IPAddressControl ipAddressControl3;
        private Label label2;
        private IPAddressControlLib.IPAddressControl ipAddressControl2;
        private GroupBox groupBox2;
        private Label label4;
        private IPAddressControlLib.IPAddressControl ipAddressControl4;

        /// <summary>
        /// Builds the form for the panel at fadr, or, when independent, for the address currently
        /// in AddressNumericUpDown. The DevicePanels are created and wired in code after
        /// InitializeComponent, so the designer-made tab pages already exist when the grids are
        /// added to them.
        /// </summary>
        public PHNetForm(ulong fadr, bool independent)
        {
            this.curadr = (int) fadr;
            this.isindependent = independent;
            this.InitializeComponent();
            if (independent)
            {
                // In independent mode fadr is not used as the address; the numeric control's
                // initial value is.
                this.fulladr = (ulong) this.AddressNumericUpDown.Value;
            }
            else
            {
                this.fulladr = fadr;
            }
            // curadr is set again so it matches fulladr in both modes.
            this.curadr = (int) this.fulladr;
            this.filename = "";
            if (independent)
            {
                // The standalone form is shortened by 0x1d (29) pixels and loses its OK and Cancel
                // buttons.
                base.Size = new Size(base.Size.Width, base.Size.Height - 0x1d);
                this.OKBtn.Visible = false;
                this.CancelBtn.Visible = false;
                this.isindependent = true;
            }
            else
            {
                this.initForm = true;
            }
            // Each of the three grids reports cell actions through DevicePanel_DeviceAction and
            // context menus through DevicePanel_ContextMenuOpening, which tells them apart by
            // comparing the sender's parent with these fields.
            this.SlaveDevicePanel = new DevicePanel(8, 8);
            this.SlaveDevicePanel.Name = "SlaveDevicePanel";
            this.SlaveDevicePanel.DeviceAction += new DevicePanel.DeviceEventHandler(this.DevicePanel_DeviceAction);
            this.SlaveDevicePanel.ContextMenuOpening += new CancelEventHandler(this.DevicePanel_ContextMenuOpening);
            this.SlaveDevTabPage.Controls.Add(this.SlaveDevicePanel);
            this.MateDevicePanel = new DevicePanel(10, 6);
            this.MateDevicePanel.Name = "MateDevicePanel";
            this.MateDevicePanel.DeviceAction += new DevicePanel.DeviceEventHandler(this.DevicePanel_DeviceAction);
            this.MateDevicePanel.ContextMenuOpening += new CancelEventHandler(this.DevicePanel_ContextMenuOpening);
            this.NearSysTabPage.Controls.Add(this.MateDevicePanel);
            // The neighbour grid starts with this panel shown as a PHE_PANEL at its own address.
            this.MateDevicePanel.SetDevice((int) this.fulladr, ZBUS.DEVICES.PHE_PANEL);
            this.CommutatorDevicePanel = new DevicePanel(5, 4);
            this.CommutatorDevicePanel.Name = "CommutatorDevicePanel";
            this.CommutatorDevicePanel.DeviceAction += new DevicePanel.DeviceEventHandler(this.DevicePanel_DeviceAction);
            this.CommutatorDevicePanel.ContextMenuOpening += new CancelEventHandler(this.DevicePanel_ContextMenuOpening);
            // Commutator cells start at 0x40 (64); DevicePanel_ContextMenuOpening adds the same 64
            // to the cell address when it queries ph_Commutator.
            this.CommutatorDevicePanel.first_numberView = 0x40;
            this.CommSysTabPage.Controls.Add(this.CommutatorDevicePanel);
            // MainForm.DisableAddresMouseWheel is attached to the mouse wheel of the address, post
            // and modification controls.
            this.AddressNumericUpDown.MouseWheel += new MouseEventHandler(MainForm.DisableAddresMouseWheel);
            this.PostNumericUpDown.MouseWheel += new MouseEventHandler(MainForm.DisableAddresMouseWheel);
            this.ModificationComboBox.MouseWheel += new MouseEventHandler(MainForm.DisableAddresMouseWheel);
            // The address can be edited only in independent mode.
            if (this.isindependent)
            {
                this.AddressNumericUpDown.Enabled = true;
            }
            else
            {
                this.AddressNumericUpDown.Enabled = false;
            }
            // A fresh empty dataset; a caller can swap it through DeviceData, whose setter does
            // not update SlaveDevicePanel.DeviceData set just below.
            this.phdata = new CfgDataSet();
            if (this.SlaveDevicePanel != null)
            {
                this.SlaveDevicePanel.DeviceData = this.phdata;
            }
            // One combo entry per PH_CB_TYPE value, in enum order, showing Text and returning Type
            // as SelectedValue.
            Array values = Enum.GetValues(typeof(ZBUS.PH_CB_TYPE));
            List<PHTypeItem> list2 = new List<PHTypeItem>();
            for (int i = 0; i < values.Length; i++)
            {
                list2.Add(new PHTypeItem((PH_CB_TYPE) values.GetValue(i)));
            }
            this.ModificationComboBox.DataSource = list2;
            this.ModificationComboBox.DisplayMember = "Text";
            this.ModificationComboBox.ValueMember = "Type";
            this.ModificationComboBox.SelectedValue = ZBUS.PH_CB_TYPE.PHE0;
            // Starts with no reserve panel. The checkbox is set before the reserve label and box
            // are hidden, and the constructor does not attach ResDevCheckBox_CheckedChanged in
            // this code.
            this.ResDevCheckBox.Checked = false;
            this.ResDevLabel.Visible = false;
            ((Control)this.ResDevTextBox).Visible = false;
            PelreVikMain.AddUserLogEntry("PHNetForm: создание");
            if (!independent)
            {
                this.initForm = true;
            }
        }

        /// <summary>
        /// Disposes designer components and logs managed memory twice: GetTotalMemory(false) reads
        /// the current figure, GetTotalMemory(true) forces a collection first, so the two log lines
        /// show memory before and after collection.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
            PelreVikMain.AddUserLogEntry(string.Format("PHNETForm: Dispose {0}", GC.GetTotalMemory(false)));
            GC.SuppressFinalize(this);
            PelreVikMain.AddUserLogEntry(string.Format("PHNETForm: Dispose {0}", GC.GetTotalMemory(true)));
        }

        /// <summary>
        /// Detaches this form's handlers from each grid, hides and clears it and drops its dataset
        /// link, so the grids no longer reach phdata. MainForm.PHWindow, which Activated sets to
        /// this form, is reset to null.
        /// </summary>
        public void ClearDevicePanel()
        {
            PelreVikMain.AddUserLogEntry("PHNetForm: очистка");
            if (this.SlaveDevicePanel != null)
            {
                this.SlaveDevicePanel.DeviceAction -= new DevicePanel.DeviceEventHandler(this.DevicePanel_DeviceAction);
                this.SlaveDevicePanel.ContextMenuOpening -= new CancelEventHandler(this.DevicePanel_ContextMenuOpening);
                this.SlaveDevicePanel.Visible = false;
                this.SlaveDevicePanel.ClearPanel();
                this.SlaveDevicePanel.DeviceData = null;
                this.SlaveDevicePanel = null;
            }
            if (this.MateDevicePanel != null)
            {
                this.MateDevicePanel.DeviceAction -= new DevicePanel.DeviceEventHandler(this.DevicePanel_DeviceAction);
                this.MateDevicePanel.ContextMenuOpening -= new CancelEventHandler(this.DevicePanel_ContextMenuOpening);
                this.MateDevicePanel.Visible = false;
                this.MateDevicePanel.ClearPanel();
                this.MateDevicePanel.DeviceData = null;
                this.MateDevicePanel = null;
            }
            if (this.CommutatorDevicePanel != null)
            {
                this.CommutatorDevicePanel.DeviceAction -= new DevicePanel.DeviceEventHandler(this.DevicePanel_DeviceAction);
                this.CommutatorDevicePanel.ContextMenuOpening -= new CancelEventHandler(this.DevicePanel_ContextMenuOpening);
                this.CommutatorDevicePanel.Visible = false;
                this.CommutatorDevicePanel.ClearPanel();
                this.CommutatorDevicePanel.DeviceData = null;
            }
            MainForm.PHWindow = null;
        }

        /// <summary>
        /// Checks every tcp_ip row with address &gt; 0 for duplicate IP values and logs the result.
        /// Rows below 0x100 (256) belong to the panel level and are split into the main row and,
        /// when the reserve box is checked, the reserve row above address 30. The main row's IP,
        /// mask and gateway are then copied to the reserve row. Any duplicate or failed subnet
        /// check sets errorIP to 1.
        /// </summary>
        private void CountIPValue()
        {
            string select = "address >0 ";
            CfgDataSet.tcp_ipRow[] rowArray = (CfgDataSet.tcp_ipRow[]) this.phdata.tcp_ip.Select(select);
            StringBuilder builder = new StringBuilder("PHNetForm: показ, адрес " + this.fulladr.ToString());
            // Every IP value seen so far, main, reserve service and slave alike, goes into one
            // list, so a repeat anywhere counts as a duplicate.
            List<uint> list = new List<uint>();
            CfgDataSet.tcp_ipRow row = null;
            CfgDataSet.tcp_ipRow rezRow = null;
            foreach (CfgDataSet.tcp_ipRow row2 in rowArray)
            {
                CfgDataSet.tcp_ipRow row3 = row2;
                bool flag = false;
                bool flag2 = false;
                // IPValue is recomputed from the text form of each row before any comparison.
                row3.IPValue = MainForm.GetUintIP(row3.IPAdres);
                if (row3.address < 0x100L)
                {
                    // The reserve box decides whether the service IP is checked. The same box also
                    // sets rezPlatExist, once per panel-level row.
                    if (this.ResDevCheckBox.Checked)
                    {
                        uint num;
                        this.rezPlatExist = true;
                        try
                        {
                            num = MainForm.GetUintIP(row3.IPServiseAdres);
                        }
                        catch (Exception)
                        {
                            row3.IPServiseAdres = "0.0.0.0";
                            num = MainForm.GetUintIP(row3.IPServiseAdres);
                        }
                        if (list.Contains(num))
                        {
                            this.errorIP = 1;
                            flag2 = true;
                        }
                        else
                        {
                            list.Add(num);
                            flag2 = false;
                        }
                        builder.AppendFormat(" [{0} IPService {1} {2}  err {3}] ", new object[] { row3.address, row3.IPServiseAdres, num, flag2 });
                    }
                    else
                    {
                        this.rezPlatExist = false;
                    }
                    // Without a reserve every panel-level row counts as main. With a reserve, rows
                    // up to 30 are main and rows 31 to 255 become the reserve row. For panel 2
                    // with reserve 32, row 2 is main and row 32 is the reserve.
                    if (!this.ResDevCheckBox.Checked || (row3.address <= 30L))
                    {
                        row = row3;
                        if (list.Contains(row3.IPValue))
                        {
                            this.errorIP = 1;
                            flag = true;
                        }
                        else
                        {
                            list.Add(row3.IPValue);
                            flag = false;
                        }
                        builder.AppendFormat(" [ {0} {1} {2} err {3}] ", new object[] { row3.address, row3.IPAdres, row3.IPValue, flag });
                    }
                    else
                    {
                        // The reserve row's own IP is not added to the duplicate list, because it
                        // is overwritten from the main row below.
                        rezRow = row3;
                    }
                }
                else
                {
                    // Rows at 256 and above, the packed slave addresses, are only checked for
                    // duplicates.
                    if (list.Contains(row3.IPValue))
                    {
                        this.errorIP = 1;
                        flag = true;
                    }
                    else
                    {
                        list.Add(row3.IPValue);
                        flag = false;
                    }
                    builder.AppendFormat(" [ {0} {1} {2} err {3}] ", new object[] { row3.address, row3.IPAdres, row3.IPValue, flag });
                }
            }
            // Runs only when both a main and a reserve row were found; if several qualify, the
            // last one of each kind is used.
            if ((row != null) && (rezRow != null))
            {
                rezRow.IPAdres = row.IPAdres;
                rezRow.Maska = row.Maska;
                rezRow.Shlus = row.Shlus;
                // The reserve's adjacent IP is the main row's service IP.
                rezRow.AdjacentIP = row.IPServiseAdres;
                // The service IP must be in the same subnet as the lower interface address under
                // the lower mask, and also in the same subnet as the adjacent IP.
                if (!MainForm.isAdrAndShlus(row.IPServiseAdres, row.MaskaDown, row.IpAdresDown))
                {
                    this.errorIP = 1;
                    builder.AppendFormat(" не в одной подсети  сервисный Ip{0} и Ip {1}", row.IPServiseAdres, row.IpAdresDown);
                }
                if (!MainForm.isAdrAndShlus(row.IPServiseAdres, row.MaskaDown, row.AdjacentIP))
                {
                    this.errorIP = 1;
                    builder.AppendFormat(" не в одной подсети  сервисныe Ip у смежный плат {0} и Ip {1}", row.IPServiseAdres, row.AdjacentIP);
                }
            }
            builder.AppendFormat(" errorkod={0}", this.errorIP);
            PelreVikMain.AddUserLogEntry(builder.ToString());
        }
        /// <summary>
        /// Создание или удаление БУ.
        /// </summary>
        /// <param name="action">Создание или удаление БУ.</param>
        public void CreateORDeleteHandCUDevice(byte KAddress,DevicePanel.DeviceActions action)
        {
            this.seldev = this.BUToolStripButton;

            this.DevicePanel_DeviceAction(SlaveDevicePanel, KAddress, action);
        }
        /// <summary>
        /// Forwards to the slave grid with whatever tool button seldev currently holds.
        /// </summary>
        public  void CreateORDeleteHandKUDevice(byte KAddress, DevicePanel.DeviceActions action)
        {
            this.DevicePanel_DeviceAction(SlaveDevicePanel, KAddress, action);
        }

        /// <summary>
        /// Sets the Enabled state of the cell context menu before it opens. The sender is the
        /// ContextMenuStrip, and its source picture box gives the cell address, the device type and
        /// the grid it sits in. Every item is disabled first and then individual items are enabled
        /// by index. Each index is checked against the item count, so a shorter menu does not
        /// throw.
        /// </summary>
        private void DevicePanel_ContextMenuOpening(object sender, CancelEventArgs e)
        {
            ulong num;
            ContextMenuStrip strip = sender as ContextMenuStrip;
            DevicePictureBox sourceControl = strip.SourceControl as DevicePictureBox;
            DevicePanel parent = sourceControl.Parent as DevicePanel;
            int address = sourceControl.Address;
            ZBUS.DEVICES deviceType = sourceControl.DeviceType;
            // The clicked cell is drawn with a background before the menu opens.
            parent.DrawFonCell(address);
            if (parent != this.CommutatorDevicePanel)
            {
                bool flag = false;
                    // High-level devices are stored under their cell address alone; others are
                    // packed under the panel address. Panel 3, cell 5 gives (3 << 8) + 5 = 773.
                    flag=ZBUS.ZBUSBase.IsHighLevelDevice(deviceType);
                if (flag)
                {
                    num = (ulong) address;
                }
                else
                {
                    num = ((ulong) (((int) this.AddressNumericUpDown.Value) << 8)) + ((ulong) address);
                }
                CfgDataSet.devicesRow row = this.phdata.devices.FindByaddress(num);
                for (int j = 0; j < strip.Items.Count; j++)
                {
                    strip.Items[j].Enabled = false;
                }
                if (row != null)
                {
                    if (flag)
                    {
                        PelreVikMain.AddUserLogEntry(string.Format("DevicePanel_ContextMenuOpening: {0} {1}  верхний уровань{2}", address, this.AddressNumericUpDown.Value, flag));
                        // Neighbour-level devices above 30: the configured reserve device enables
                        // item 5, any other enables item 2. On the neighbour grid itself nothing
                        // is enabled for an existing device.
                        if (row.address > 30L)
                        {
                            if (this.ResDevCheckBox.Checked && (Convert.ToUInt64(this.ResDevTextBox.Text) == row.address))
                            {
                                if (((this.MateDevicePanel != parent) && strip.Items.Count > 5))
                                {
                                    strip.Items[5].Enabled = true;
                                }
                            }
                            else if (((this.MateDevicePanel != parent) && strip.Items.Count > 2))
                            {
                                strip.Items[2].Enabled = true;
                            }
                        }
                        else if (((this.MateDevicePanel != parent) && strip.Items.Count > 2))
                        {
                            strip.Items[2].Enabled = true;
                        }
                    }
                    else
                    {
                        PelreVikMain.AddUserLogEntry(string.Format("DevicePanel_ContextMenuOpening: {0} {1}  подчиненное {2}", address, this.AddressNumericUpDown.Value, strip.Items.Count));
                        // An Ariadna panel turns off every action on the whole grid, not only this
                        // menu.
                        if (ZBUSBase.GetCodeByTypeString(row.type) == ZBUS.DEVICES.ARIADNA_PANEL)
                        {
                            parent.EnabledActions = DevicePanel.DeviceActions.NONE;
                             
                        }
                        else
                        {
                            // FEM gas, foam and water devices and the three address-module types
                            // enable item 5; every other slave device still reaches the items
                            // below.
                            if ((ZBUSBase.GetCodeByTypeString(row.type) == ZBUS.DEVICES.FEM_GAS) || (ZBUSBase.GetCodeByTypeString(row.type) == ZBUS.DEVICES.FEM_FOAM) ||(ZBUSBase.GetCodeByTypeString(row.type) == ZBUS.DEVICES.FEM_WATER))
                            {
                                if (strip.Items.Count > 5)
                                {
                                    strip.Items[5].Enabled = true;
                                }
                            }

                            if ((ZBUSBase.GetCodeByTypeString(row.type) == ZBUS.DEVICES.PH_INPUT) || (ZBUSBase.GetCodeByTypeString(row.type) == ZBUS.DEVICES.PH_OUTPUT_RELAY)||(ZBUSBase.GetCodeByTypeString(row.type) == ZBUS.DEVICES.PH_OUTPUT_VOLTAGE))
                            {
                                if (strip.Items.Count > 5)
                                {
                                    strip.Items[5].Enabled = true;
                                }
                            }

                            // Items 0 and 2 are enabled for an existing device on any grid but the
                            // neighbour grid; item 1 stays off because the cell is occupied.
                            if (this.MateDevicePanel != parent)
                            {
                                if (strip.Items.Count > 2)
                                {
                                    strip.Items[2].Enabled = true;
                                }
                                if (strip.Items.Count > 0)
                                {
                                    strip.Items[0].Enabled = true;
                                }
                            }
                            if (strip.Items.Count > 1)
                            {
                                strip.Items[1].Enabled = false;
                            }
                        }
                    }
                }
                else
                {
                    PelreVikMain.AddUserLogEntry(string.Format("DevicePanel_ContextMenuOpening: {0} {1}  нет устройства {2}", address, this.AddressNumericUpDown.Value, strip.Items.Count));
                    // An empty cell enables only item 1, except on the neighbour grid, where
                    // nothing is enabled.
                    if (parent != this.MateDevicePanel)
                    {
                        if (strip.Items.Count > 1)
                        {
                            strip.Items[1].Enabled = true;
                        }
                    }
                }
            }
            else

            {
                PelreVikMain.AddUserLogEntry(string.Format("DevicePanel_ContextMenuOpening: {0} {1}  коммутатор", address, this.AddressNumericUpDown.Value));
                // Commutator rows are found by panel address and cell address + 64, matching
                // first_numberView set in the constructor. A cell with 0 gives commutator_address
                // 64.
                CfgDataSet.ph_CommutatorRow[] rowArray = (CfgDataSet.ph_CommutatorRow[])phdata.ph_Commutator.Select(string.Format("address={0} AND commutator_address={1}", AddressNumericUpDown.Value, address + 64));
                for (int j = 0; j < strip.Items.Count; j++)
                {
                    strip.Items[j].Enabled = false;
                }
                if (rowArray != null && rowArray.Length > 0)
                {
                    if (strip.Items.Count > 2)
                    {
                        strip.Items[2].Enabled = true;
                    }
                    if (strip.Items.Count > 1)
                    {
                        strip.Items[1].Enabled = false;
                    }
                    if (strip.Items.Count > 0)
                    {
                        strip.Items[0].Enabled = true;
                    }
                }
                else
                {
                    PelreVikMain.AddUserLogEntry(string.Format("DevicePanel_ContextMenuOpening: {0} {1}  нет устройства {2}", address, this.AddressNumericUpDown.Value, strip.Items.Count));
                    if (strip.Items.Count > 1)
                    {
                        strip.Items[1].Enabled = true;
                    }
                }
            }
            // In selection mode item 3 is enabled on top of whatever was decided above, on any
            // grid.
            if (parent.SelectionMode)
            {
                PelreVikMain.AddUserLogEntry(string.Format("DevicePanel_ContextMenuOpening: {0} {1} eсть режим выделения {2}", address, this.AddressNumericUpDown.Value, strip.Items.Count));
                if (strip.Items.Count > 3)
                {
                    strip.Items[3].Enabled = true;
                }
            }
        }

        /// <summary>
        /// Shorter overload for the DevicePanel event; it passes null as the fourth argument.
        /// </summary>
        private void DevicePanel_DeviceAction(DevicePanel target, int adr, DevicePanel.DeviceActions action)
        {
            this.DevicePanel_DeviceAction(target, adr, action, null);
        }

        /// <summary>
        /// Prepares the data before the user sees it. A missing devices row for the panel is added
        /// as PHE_PANEL and committed, and the IP fields are reset to defaults. A missing ph_panel
        /// row is added with modification PHE4, which then drives the modification combo. After
        /// that come the one-time IP check and the data, zone and notification refreshes, and cell
        /// 1 of the slave grid is selected.
        /// </summary>
        private void PHNetForm_Shown(object sender, EventArgs e)
        {
            CfgDataSet.devicesRow row = this.phdata.devices.FindByaddress(this.fulladr);
            if (row == null)
            {
                row = this.phdata.devices.NewdevicesRow();
                row.address = this.fulladr;
                row.level_id = "";
                row.type = ZBUSBase.GetTypeStringByCode(ZBUS.DEVICES.PHE_PANEL);
                row.adapter_address = this.modbus_adapter_address;
                this.phdata.devices.AdddevicesRow(row);
                this.phdata.devices.AcceptChanges();
                // Only a newly created panel gets the main TCP fields enabled, the extra ones
                // disabled and default IP values.
                this.TcpInterfaceEnabled(true);
                this.TcpInterfaceDopEnabled(false);
                this.SetIPDefaultValue(this.ipAddressControl1, this.ipMaskrdControl2, this.ipMaskrdControl3, this.numericUpDown1, this.numericUpDown2);
            }
            CfgDataSet.ph_panelRow row2 = this.phdata.ph_panel.FindByaddress(this.fulladr);
            if (row2 == null)
            {
                row2 = this.phdata.ph_panel.Newph_panelRow();
                row2.address = this.fulladr;
                row2.modification = ZBUSBase.GetPHCBStringByTypeCode(ZBUS.PH_CB_TYPE.PHE4);
                // This row is not committed with AcceptChanges, unlike the devices row above, so
                // it stays in the Added state.
                this.phdata.ph_panel.Addph_panelRow(row2);
            }
            this.ModificationComboBox.SelectedValue = ZBUSBase.GetPHCBTypeCodeByString(row2.modification);
            // calcIP keeps CountIPValue, and the errorIP flag it sets, to the first Shown event.
            if (!this.calcIP)
            {
                this.CountIPValue();
                this.calcIP = true;
            }
            // UpdateZones and UpdateAlarmZones run after UpdateData.
            this.UpdateData();
            this.UpdateZones();
            this.UpdateAlarmZones();
            if (this.SlaveDevicePanel != null)
            {
                // The slave grid's base is the first packed slave address: panel 3 gives (3 << 8)
                // + 1 = 769.
                this.SlaveDevicePanel.fadr = ((ulong) (this.fulladr << 8)) + 1L;
                // A synthetic left click on a new picture box for cell 1 runs the grid's own click
                // handler, so the form opens with the first slave cell selected.
                this.SlaveDevicePanel.devpb_MouseClick(new DevicePictureBox(1), new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
            }
            PelreVikMain.AddUserLogEntry("PHNetForm: показ, адрес " + this.fulladr.ToString());
        }

        /// <summary>
        /// Makes the task buttons behave like radio buttons and shows the matching view. Clicking
        /// the button already checked does nothing. Every item of TaskToolStrip is cast to
        /// ToolStripButton, so the strip can hold only buttons.
        /// </summary>
        private void TaskToolStripButton_Click(object sender, EventArgs e)
        {
            ToolStripButton button = (ToolStripButton)sender;
            if (!button.Checked)
            {
                foreach (ToolStripButton button2 in this.TaskToolStrip.Items)
                {
                    if (button2 == button)
                    {
                        button2.Checked = true;
                    }
                    else
                    {
                        button2.Checked = false;
                    }
                }
                // Layout is suspended while several panels change visibility and resumed once at
                // the end.
                this.TaskSplitContainer.SuspendLayout();
                string str;
                if (((str = button.Name) != null) && (str == "HWToolStripButton"))
                {
                    // Hardware mode shows the device grids and the panel settings and enables the
                    // device tool strip.
                    this.HardwareTabControl.Visible = true;
                    this.CBGroupBox.Visible = true;
                    this.DeviceToolStrip.Enabled = true;
                    this.WarningLabel.Visible = true;
                    this.ZonesListView.Visible = false;
                    this.ZonesPanel.Visible = false;
                    this.AriadnaGroupBox.Visible = false;
                    this.AriadnaListView.Visible = false;
                    PelreVikMain.AddUserLogEntry("PHNetForm: переход в режим оборудования");
                }
                else if (((str = button.Name) != null) && (str == "ZonesToolStripButton"))
                {
                    this.HardwareTabControl.Visible = false;
                    this.CBGroupBox.Visible = false;
                    this.DeviceToolStrip.Enabled = false;
                    this.WarningLabel.Visible = false;
                    this.ZonesListView.View = View.Details;
                    this.ZonesListView.Visible = true;
                    this.ZonesPanel.Visible = true;
                    this.AriadnaGroupBox.Visible = false;
                    this.AriadnaListView.Visible = false;
                    // Zone mode rebuilds the zone list each time it is entered, so changes made in
                    // hardware mode show up.
                    this.UpdateZones();
                    PelreVikMain.AddUserLogEntry("PHNetForm: переход в режим зон");
                }
                else if (((str = button.Name) != null) && (str == "NotificationToolStripButton"))
                {
                    this.HardwareTabControl.Visible = false;
                    this.CBGroupBox.Visible = false;
                    this.DeviceToolStrip.Enabled = false;
                    this.WarningLabel.Visible = false;
                    this.ZonesListView.Visible = false;
                    this.ZonesPanel.Visible = false;
                    this.AriadnaGroupBox.Visible = true;
                    this.AriadnaListView.Visible = true;
                    PelreVikMain.AddUserLogEntry("PHNetForm: переход в режим оповещения");
                }
                this.TaskSplitContainer.ResumeLayout();
            }
        }

        /// <summary>
        /// Escape clears the current tool strip selection through RemoveToolStripSelection.
        /// </summary>
        private void PHNetForm_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                PelreVikMain.AddUserLogEntry("PHNetForm: нажата кнопка Escape");
                this.RemoveToolStripSelection();
            }
        }

        private void PHNetForm_Activated(object sender, EventArgs e)
        {
            // Registers this form as MainForm.PHWindow whenever it gets focus; ClearDevicePanel
            // sets that reference back to null.
            MainForm.PHWindow = this;
        }

        public string TargetFile
        {
            get
            {
                return this.filename;
            }
            // Setting the file name also rewrites the window title, which drops any trailing
            // asterisk that ResetChanges would remove.
            set
            {
                this.filename = value;
                this.Text = "СПС(-ПТ) Посейдон-Н: " + value;
            }
        }

        public CfgDataSet DeviceData
        {
            get
            {
                return this.phdata;
            }
            // The old dataset's data is cleared before the reference is replaced, so anyone else
            // still holding that dataset sees it empty afterwards.
            set
            {
                if (this.phdata != null)
                {
                    this.phdata.Clear();
                }
                this.phdata = value;
            }
        }

        public ZBUS.DEVICES DeviceType
        {
            get
            {
                return this.deviceType;
            }
            set
            {
                this.deviceType = value;
            }
        }

        public ulong DeviceAddress
        {
            get
            {
                return this.fulladr;
            }
            // Also moves AddressNumericUpDown; a value outside that control's Minimum and Maximum
            // makes the setter throw ArgumentOutOfRangeException after fulladr has already
            // changed.
            set
            {
                this.fulladr = value;
                this.AddressNumericUpDown.Value = (decimal) value;
            }
        }
    }
}
