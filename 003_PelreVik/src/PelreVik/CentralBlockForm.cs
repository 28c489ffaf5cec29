/*
 * Configures one central block of the system. It holds the configuration dataset, the target file
 * name shown in the caption and the block's base address. The constructor builds two DevicePanel
 * instances, puts them on the hardware tabs, sends their DeviceAction and ContextMenuOpening
 * events to shared handlers, and fills the modification and relay-algorithm combo boxes from ZBUS
 * enums. In independent mode the address comes from the address control and stays editable, OK and
 * Cancel are hidden, and the near-system tab is added. The context-menu handler works out the
 * clicked device's full address, looks it up in the devices table, and sets which panel actions
 * and menu items are enabled.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace PelreVik
{
    public partial class CentralBlockForm : Form
    {
        /// <summary>
        /// Представление данных
        /// </summary>
        public CfgDataSet DeviceData
        {
            get
            {
                // Returns the form's own dataset instance, the same one the context-menu handler
                // searches for devices.
                return _cbdata;
            }
            set
            {
                // The context-menu handler calls devices.FindByaddress on this object, so it must
                // not be null when a device menu opens.
                _cbdata = value;
            }
        }
        private CfgDataSet _cbdata;
        /// <summary>
        /// Файл конфигурации
        /// </summary>
        public string TargetFile
        {
            get
            {
                return _fileName;
            }
            set
            {
                // The caption is a fixed prefix plus the file name; a null value leaves only the
                // prefix, because string concatenation treats null as empty.
                Text = "Центральный блок СОТС \"Зевс\": " + value;
                _fileName = value;
            }
        }
        private string _fileName;
        /// <summary>
        /// Базовый адрес устройства в сети RS
        /// </summary>
        ///
        public ulong DeviceAddress
        {
            // Write-only: updates the stored base address and the address control together, but
            // not curadr or _previousAddress.
            set
            {
                this.fulladr = value;
                // The ulong converts implicitly to decimal; a value outside the control's
                // Minimum..Maximum makes NumericUpDown throw ArgumentOutOfRangeException.
                this.AddressNumericUpDown.Value = value;
            }
        }

        // Идентификторы устройств.
        public const string ZEUS_MASTER_ID_STRING = "ZEUS_CB_MASTER";
        public const string ZEUS_KLO_ID_STRING = "ZEUS_KLO_MASTER";
        public const string ZEUS_MATE_ID_STRING = "ZEUS_CB_MATE";

        /// <summary>
        /// Константы использования устройств
        /// </summary>
        private const int MAX_KLO_COUNT = 15;
        private const int MAX_BT_COUNT = 30;

        /// <summary>
        /// Set from the address control at the end of the constructor, in both modes.
        /// </summary>
        private int _previousAddress;
        private System.Windows.Forms.ToolStripButton _seldev;

        #region ADDRESS
        /**
         * 4 байта адреса = 2^32-1 = 4 294 967 295
         */
        private ulong fulladr;
        /// <summary>
        /// Holds (int)fulladr, an unchecked cast that keeps only the low 32 bits, so 0xF0000000
        /// becomes -268435456.
        /// </summary>
        private int curadr;
        /**
         * Для централизованного приборостроения используются базовые адреса вида
         * 0xF0XXYYZZ
         * 0xF0000000 + 256*IPADDR_A + 256*IPADDR_B + 1*IPADDR_C
         * которые складываются с 8-битным адресом конкретного устройства
         * 0xF1XXYYZZ 
         * 
         * 16 384 пар адреса - (2^32)/(2^(8+8))
         *
         * В режиме независимой работы в значении fulladr добавляется 
         * 8-битный адрес центра
         */
        private bool isindependent = false;

        /// <summary>
        /// Zero until other code assigns an adapter address; AdapterForm likewise starts as null.
        /// </summary>
        public ulong modbus_adapter_address = 0L;
        public ModBusAdapterForm AdapterForm = null;
        #endregion

        private Rectangle dragRect;
        private TreeNode dragGroupNode;
        private TreeNode dropUserNode;
        private TreeNode dragUserNode;
        private TreeNode dropUnionNode;
        private TreeNode currGroupNode;
        private TreeNode currUserNode;
        private TreeNode currUnionNode;

        private IContainer components;
        private ToolStrip DeviceToolStrip;
        private ToolStripButton AddKloToolStripButton;
        private ToolStripButton AddVtToolStripButton;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripButton PHToolStripButton;
        private ToolStripButton ZeusToolStripButton;
        private SplitContainer MainSplitContainer;
        private ToolStrip TaskToolStrip;
        private ToolStripButton HWToolStripButton;
        private ToolStripButton UsersToolStripButton;
        private ToolStripButton ZonesToolStripButton;
        private ToolStripButton GroupsToolStripButton;
        private Panel HardwareCommonPanel;
        private Panel UserHardwareCommonPanel;
        private Panel ZonesGroupsCommonPanel;
        private TabControl HardwareTabControl;
        private TabPage SlaveDevTabPage;
        private DevicePanel VerticalNetTableLayoutPanel;
        private TabPage NearSysTabPage;
        private DevicePanel HorizontalNetTableLayoutPanel;
        private Label WarningLabel;
        private GroupBox Relay2GroupBox;
        private NumericUpDown Relay2DurationNumericUpDown;
        private NumericUpDown Relay2DelayNumericUpDown;
        private Label Relay2DurationLabel;
        private Label Relay2DelayLabel;
        private ComboBox Relay2AlgorithmComboBox;
        private Label Relay2AlgorithmLabel;
        private GroupBox Relay1GroupBox;
        private NumericUpDown Relay1DurationNumericUpDown;
        private NumericUpDown Relay1DelayNumericUpDown;
        private Label Relay1DurationLabel;
        private Label Relay1DelayLabel;
        private ComboBox Relay1AlgorithmComboBox;
        private Label Relay1AlgorithmLabel;
        private GroupBox CBGroupBox;
        private NumericUpDown AddressNumericUpDown;
        private ComboBox ModificationComboBox;
        private Label ModificationLabel;
        private Label AddressLabel;
        private ListView ZonesGroupsListView;
        private Panel UsersPanel;
        private Button AddGroupButton;
        private Button RemoveGroupButton;
        private Button AddUserButton;
        private Button EditUserButton;
        private TreeView GroupsTreeView;
        private Button DeleteUserButton;
        private Label UsersLabel;
        private ToolStripButton UnionsToolStripButton;
        private Panel UnionPanel;
        private Label UnionLabel;
        private Button AddUserUnionButton;
        private Button RemoveUserUnionButton;
        private Button NewUnionButton;
        private Button EditUnionButton;
        private Button DeleteUnionButton;
        private TreeView UnionsTreeView;
        private TreeView UsersUnionTreeView;
        private TabControl UsersUnionTabControl;
        private TabPage UsersTabPage;
        private TreeView UsersTreeView;
        private TabPage UnionTabPage;
        private TreeView GroupsUnionTreeView;
        private Panel panel1;
        private Label label2;
        private Label label1;
        private Panel panel2;
        private Label label4;
        private Label label3;
        private Button tab_group;
        private Button tab_zon;
        private Button tab_adres;
        private Label label5;
        private Label label5_user;
        private Button conf_device;
        private Button conf_user;
        private ToolStripButton AdapterKStripButton;
        private Button OKBtn;
        private Button CancelBtn;
        private ToolStripButton AdapterNStripButton;

        /// <summary>
        /// In independent mode fadr is ignored and the base address comes from the address
        /// control's designer value; otherwise fadr is used and the control is locked.
        /// </summary>
        public CentralBlockForm(ulong fadr, bool independent)
        {
            this.isindependent = independent;
            /* Инициализация компонентов */
            this.InitializeComponent();

            if (independent)
            {
                // Reads the control after InitializeComponent, so this is the value set in the
                // designer.
                fulladr = (ulong)this.AddressNumericUpDown.Value;
            }
            else
            {
                fulladr = fadr;
            }
            curadr = (int)fulladr;
            _fileName = "";

            if (independent)
            {
                // Shrinks the form by 29 pixels while the OK and Cancel buttons are hidden.
                this.Size = new System.Drawing.Size(this.Size.Width, this.Size.Height - 29);
                this.OKBtn.Visible = false;
                this.CancelBtn.Visible = false;
                this.isindependent = true;
                // The near-system tab is added only here, so the horizontal panel can be reached
                // only in independent mode.
                this.HardwareTabControl.Controls.Add(NearSysTabPage);
            }

            // Both panels are created in code after InitializeComponent, so these fields refer to
            // these new instances.
            this.VerticalNetTableLayoutPanel = new DevicePanel(9, 5);
            this.HorizontalNetTableLayoutPanel = new DevicePanel(6, 5);

            this.SlaveDevTabPage.Controls.Add(this.VerticalNetTableLayoutPanel);
            this.NearSysTabPage.Controls.Add(this.HorizontalNetTableLayoutPanel);
            // Every address, modification and relay input sends its MouseWheel events to
            // MainForm.DisableAddresMouseWheel.
            this.AddressNumericUpDown.MouseWheel += new System.Windows.Forms.MouseEventHandler(MainForm.DisableAddresMouseWheel);
            this.ModificationComboBox.MouseWheel += new System.Windows.Forms.MouseEventHandler(MainForm.DisableAddresMouseWheel);
            this.Relay1AlgorithmComboBox.MouseWheel += new System.Windows.Forms.MouseEventHandler(MainForm.DisableAddresMouseWheel);

            this.Relay1DelayNumericUpDown.MouseWheel += new System.Windows.Forms.MouseEventHandler(MainForm.DisableAddresMouseWheel);
            this.Relay1DurationNumericUpDown.MouseWheel += new System.Windows.Forms.MouseEventHandler(MainForm.DisableAddresMouseWheel);

            this.Relay2AlgorithmComboBox.MouseWheel += new System.Windows.Forms.MouseEventHandler(MainForm.DisableAddresMouseWheel);
            this.Relay2DelayNumericUpDown.MouseWheel += new System.Windows.Forms.MouseEventHandler(MainForm.DisableAddresMouseWheel);
            this.Relay2DurationNumericUpDown.MouseWheel += new System.Windows.Forms.MouseEventHandler(MainForm.DisableAddresMouseWheel);

            // The base address can be edited by hand only in independent mode.
            if (isindependent == true)
            {
                this.AddressNumericUpDown.Enabled = true;
            }
            else
            {
                this.AddressNumericUpDown.Enabled = false;
            }

            // Both panels share the same two handlers, so the handlers find the panel through the
            // sender rather than through these fields.
            this.VerticalNetTableLayoutPanel.DeviceAction += new DevicePanel.DeviceEventHandler(DevicePanel_DeviceAction);
            this.VerticalNetTableLayoutPanel.ContextMenuOpening += new CancelEventHandler(DevicePanel_ContextMenuOpening);
            this.SlaveDevTabPage.Controls.Add(this.VerticalNetTableLayoutPanel);
            this.VerticalNetTableLayoutPanel.SuspendLayout();
            // ResumeLayout(true) forces a layout pass right after the panel is added.
            this.VerticalNetTableLayoutPanel.ResumeLayout(true);
            // Sends the vertical panel a simulated single left click, passing a new
            // DevicePictureBox(1) as the sender.
            this.VerticalNetTableLayoutPanel.devpb_MouseClick(new DevicePictureBox(1), new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));


            this.HorizontalNetTableLayoutPanel.DeviceAction += new DevicePanel.DeviceEventHandler(DevicePanel_DeviceAction);
            this.HorizontalNetTableLayoutPanel.ContextMenuOpening += new CancelEventHandler(DevicePanel_ContextMenuOpening);
            this.NearSysTabPage.Controls.Add(this.HorizontalNetTableLayoutPanel);
            this.HorizontalNetTableLayoutPanel.SuspendLayout();
            this.HorizontalNetTableLayoutPanel.ResumeLayout(true);

            // Starts with an empty dataset; DeviceData can replace it later.
            this._cbdata = new CfgDataSet();



            // Enum.GetValues returns the values sorted by their underlying numbers, so the list
            // follows that order.
            Array cbtypes = Enum.GetValues(typeof(ZBUS.ZEUS_CB_TYPE));
            List<CBTypeItem> types = new List<CBTypeItem>();
            for (int i = 0; i < cbtypes.Length; i++)
            {
                types.Add(new CBTypeItem((ZBUS.ZEUS_CB_TYPE)cbtypes.GetValue(i)));
            }
            // DataSource is bound first; the SelectedValue assignment below matches CB_331 against
            // each item's Type property through ValueMember.
            this.ModificationComboBox.DataSource = types;
            this.ModificationComboBox.DisplayMember = "Text";
            this.ModificationComboBox.ValueMember = "Type";
            this.ModificationComboBox.SelectedValue = ZBUS.ZEUS_CB_TYPE.CB_331;
            
            

            Array relalgs = Enum.GetValues(typeof(ZBUS.ZEUS_RELAY_ALGORITHMS));
            List<ZeusRelayAlgorithmItem> algsRelay1 = new List<ZeusRelayAlgorithmItem>();
            List<ZeusRelayAlgorithmItem> algsRelay2 = new List<ZeusRelayAlgorithmItem>();
            
            // Every algorithm except INFORMATION_FAULT and REMOTE_CONTROL is offered for both
            // relays.
            for (int i = 0; i < relalgs.Length; i++)
            {
                ZeusRelayAlgorithmItem item = new ZeusRelayAlgorithmItem((ZBUS.ZEUS_RELAY_ALGORITHMS)relalgs.GetValue(i));
                if (item.Algorithm != ZBUS.ZEUS_RELAY_ALGORITHMS.INFORMATION_FAULT &&
                    item.Algorithm != ZBUS.ZEUS_RELAY_ALGORITHMS.REMOTE_CONTROL)
                {
                    // Separate lists are needed because two combo boxes bound to the same list
                    // share one CurrencyManager, and choosing in one would change the other.
                    algsRelay1.Add(item);
                    algsRelay2.Add(item);
                }
            }
            
            this.Relay1AlgorithmComboBox.DataSource = algsRelay1;
            this.Relay2AlgorithmComboBox.DataSource = algsRelay2;

            this.Relay1AlgorithmComboBox.DisplayMember = "Text";
            this.Relay2AlgorithmComboBox.DisplayMember = "Text";

            this.Relay1AlgorithmComboBox.ValueMember = "Algorithm";
            this.Relay2AlgorithmComboBox.ValueMember = "Algorithm";

            // Both relays start on NO_USE.
            this.Relay1AlgorithmComboBox.SelectedValue = ZBUS.ZEUS_RELAY_ALGORITHMS.NO_USE;
            this.Relay2AlgorithmComboBox.SelectedValue = ZBUS.ZEUS_RELAY_ALGORITHMS.NO_USE;
            


            // In dependent mode this is still the control's designer value, not fadr, because the
            // DeviceAddress setter was not used.
            this._previousAddress = (int)this.AddressNumericUpDown.Value;

            PelreVikMain.AddUserLogEntry("CentralBlockForm: создание");
        }
        
        /// <summary>
        /// Expects sender to be a ContextMenuStrip whose SourceControl is a DevicePictureBox inside
        /// a DevicePanel; any other sender causes a NullReferenceException in the next lines.
        /// </summary>
        void DevicePanel_ContextMenuOpening(object sender, CancelEventArgs e)
        {
            ContextMenuStrip cms = sender as ContextMenuStrip;
            DevicePictureBox dpb = cms.SourceControl as DevicePictureBox;
            DevicePanel dp = dpb.Parent as DevicePanel;

            int devaddress = dpb.Address;
            ZBUS.DEVICES devtype = dpb.DeviceType;

            bool isHAC = ZBUS.ZBUSBase.IsHighLevelDevice(devtype);
            ulong fadr = 0;

            // Every menu item starts disabled, and only the cases below enable items again.
            for (int i = 0; i < cms.Items.Count; i++)
            {
                cms.Items[i].Enabled = false;
            }
            
            // High-level devices use their own address as the full address, with no base prefix.
            if (isHAC)
            {
                fadr = (ulong)devaddress;
            }
            else
            {
                // Other devices get the base address shifted left 8 bits plus the device address:
                // fulladr 0x12 and device 3 give 0x1203.
                fadr = (ulong)(((int)this.fulladr << 8) + devaddress);
            }

            // FindByaddress returns null when no row has this address, which leads to the NONE
            // branch.
            CfgDataSet.devicesRow drDevice = this._cbdata.devices.FindByaddress(fadr);
            
            if (drDevice != null)
            {
                if (isHAC)
                {
                    // A configured high-level device allows only copy and delete, and no menu
                    // items are enabled for it here.
                    dp.EnabledActions = DevicePanel.DeviceActions.COPY |
                                        DevicePanel.DeviceActions.DELETE;
                }
                else
                {
                    // Other configured devices allow all five actions; items 2 and 4 are enabled,
                    // and item 5 only when the row's type string maps to ZEUS_LC.
                    dp.EnabledActions = DevicePanel.DeviceActions.CONFIG | 
                                        DevicePanel.DeviceActions.FIRST | 
                                        DevicePanel.DeviceActions.CONFLOAD | 
                                        DevicePanel.DeviceActions.COPY | 
                                        DevicePanel.DeviceActions.DELETE;
                    // The count checks let shorter menus through without an index error.
                    if (cms.Items.Count > 2)
                    {
                        cms.Items[2].Enabled = true;
                    }
                    if (cms.Items.Count > 4)
                    {
                        cms.Items[4].Enabled = true;
                    }
                    if (ZBUS.ZBUSBase.GetCodeByTypeString(drDevice.type) == ZBUS.DEVICES.ZEUS_LC)
                    {
                        if (cms.Items.Count > 5)
                        {
                            cms.Items[5].Enabled = true;
                        }
                    }
                    else
                    {
                        if (cms.Items.Count > 5)
                        {
                            cms.Items[5].Enabled = false;
                        }
                    }
                }
            }
            else
            {
                // A device with no row gets no actions, and all of its menu items stay disabled.
                dp.EnabledActions = DevicePanel.DeviceActions.NONE;
            }


            // Selection mode adds RESET_SELECTION with OR and enables item 3, whether or not the
            // device has a row.
            if (dp.SelectionMode)
            {
                dp.EnabledActions |= DevicePanel.DeviceActions.RESET_SELECTION;
                if (cms.Items.Count > 3)
                {
                    cms.Items[3].Enabled = true;
                }
            }
        }
    }
}
