/*
 * Edits one router device held in a shared CfgDataSet: the router's own row, the slave devices
 * placed in a grid panel, optional commutators and, when DeviceType is PH_E_ROUTER, its TCP/IP
 * settings and address-conflict flags. Slave rows are keyed by (fulladr << 8) + cell number, and
 * commutator rows by the router address plus the cell number + 64. Toolbar buttons pick a device
 * type; panel clicks and context-menu entries arrive in DevicePanel_DeviceAction, which creates,
 * loads, saves or deletes rows, or opens a per-type editor dialog that works on a merged copy of
 * the dataset and hands it back on OK. FireRouterForm_Shown must run before most handlers, because
 * it creates the router row that UpdateData and the description handler read. Each edit marks the
 * title with a trailing asterisk through SetChanges.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Windows.Forms;
using PelreVik.Common_forms;
using ZBUS;
using PelreVik.PRM23;
using PelreVik.Ver1_0;
using System.Drawing;
using PelreVik.Ver2_0;
using PelreVik.Classes;

namespace PelreVik
{
  /// <summary>
  /// Works either as a modal dialog with OK/Cancel or, when the constructor's independent flag is
  /// set, as an embedded editor without those buttons that commits each edit directly into its
  /// dataset.
  /// </summary>
  public class FireRouterForm: PHEForm
  {
    /// <summary>
    /// Written into level_id of the router's own row when the form is not independent, and into
    /// each slave row created or loaded through the slave panel, so those rows are tagged as
    /// belonging to this router level.
    /// </summary>
    public const String PH_ROUTER_ID_STRING = "PH_ROUTER_MASTER";

    private System.ComponentModel.IContainer components = null;
    private System.Windows.Forms.TabPage SlaveDevTabPage;
    private System.Windows.Forms.TabControl HardwareTabControl;
    private System.Windows.Forms.TabPage CommSysTabPage;
    /// <summary>
    /// Hidden by the designer; its click handler dumps the whole dataset to the console through
    /// PrintDataSet.
    /// </summary>
    private System.Windows.Forms.Button button1;
    private System.Windows.Forms.SplitContainer TaskSplitContainer;
    private System.Windows.Forms.GroupBox CBGroupBox;
    /// <summary>
    /// Holds only the low byte of fulladr and is limited to 1..60; changing it runs
    /// AddressNumericUpDown_ValueChanged, which re-addresses the router and wipes its slaves.
    /// </summary>
    private System.Windows.Forms.NumericUpDown AddressNumericUpDown;
    private System.Windows.Forms.Label AddressLabel;
    private System.Windows.Forms.ToolStrip TaskToolStrip;
    private System.Windows.Forms.ToolStripButton HWToolStripButton;
    private System.Windows.Forms.SplitContainer MainSplitContainer;
    private System.Windows.Forms.ToolStripButton HermesHSBIToolStripButton;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
    private System.Windows.Forms.ToolStripButton EPHSBToolStripButton;
    private System.Windows.Forms.ToolStripButton FoamHSBIToolStripButton;
    private System.Windows.Forms.ToolStripButton PoseidonHSBIToolStripButton;
    private System.Windows.Forms.ToolStripButton RemoteTableToolStripButton;
    private System.Windows.Forms.ToolStripButton HOCHIKIToolStripButton;
    private System.Windows.Forms.ToolStrip DeviceToolStrip;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
    private System.Windows.Forms.ToolStripButton AMOutVoltageToolStripButton;
    private System.Windows.Forms.ToolStripButton AMOutRelayToolStripButton;
    private System.Windows.Forms.ToolStripButton AMInputToolStripButton;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
    private System.Windows.Forms.ToolStripButton BUNSToolStripButton;
    private System.Windows.Forms.Button CancelBtn;
    private System.Windows.Forms.Button OKBtn;
    private OLCControls.EditTextKodeByte DescriptionTextBox;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.ToolStripButton AdapterNStripButton;
    private System.Windows.Forms.ToolStripButton AdapterKStripButton;
    /// <summary>
    /// Network fields are laid out as two groups: ipAddressControl1, ipMaskrdControl2 and
    /// ipMaskrdControl3 sit beside the upper address, mask and gateway labels, ipAddressControl4,
    /// ipAddressControl3 and ipAddressControl2 beside the lower-interface labels, and this control
    /// and numericUpDown2 beside the receive-port and send-port labels. TcpInterfaceEnabled shows
    /// or hides all of them together.
    /// </summary>
    private System.Windows.Forms.NumericUpDown numericUpDown1;
    private IPAddressControlLib.IPAddressControl ipMaskrdControl3;
    private IPAddressControlLib.IPAddressControl ipMaskrdControl2;
    private System.Windows.Forms.Label e_label6;
    private System.Windows.Forms.Label e_label5;
    private System.Windows.Forms.Label e_label4;
    private System.Windows.Forms.Label e_label3;
    private System.Windows.Forms.Label e_label2;
    private System.Windows.Forms.Label e_label1;
    private IPAddressControlLib.IPAddressControl ipAddressControl1;
    private System.Windows.Forms.NumericUpDown numericUpDown2;
    private System.Windows.Forms.Label label4;
    private IPAddressControlLib.IPAddressControl ipAddressControl4;
    private System.Windows.Forms.Label label3;
    private IPAddressControlLib.IPAddressControl ipAddressControl3;
    private IPAddressControlLib.IPAddressControl ipAddressControl2;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
    /// <summary>
    /// Starts the import in loadLcp_Click, which reads a binary description file and creates a
    /// slave device from it.
    /// </summary>
    private System.Windows.Forms.Button loadLcp;
    private System.Windows.Forms.ToolStripButton AdapterMBStripButton;

    // выбранная кнопка устройства
    private ToolStripButton seldev;
    // имя файла конфигурации
    private String filename;
    /// <summary>
    /// Working dataset for the whole form. Several editor dialogs replace it with a fresh copy on
    /// OK, so code must read it through this field or DeviceData each time and must not keep an
    /// older reference.
    /// </summary>
    private CfgDataSet cdata;
    /// <summary>
    /// Router's full address. Slaves hang one byte below it: with fulladr 0x0203, cell 5 maps to
    /// (0x0203 &lt;&lt; 8) + 5 = 0x020305.
    /// </summary>
    private UInt64 fulladr;
    /// <summary>
    /// Low byte of fulladr as shown in AddressNumericUpDown; it is used to put the old value back
    /// when the user refuses an address change.
    /// </summary>
    private int curadr;
    /// <summary>
    /// Slave grid; a cell index from 1 to RowCount * ColumnCount is also the slave's low address
    /// byte.
    /// </summary>
    private DevicePanel SlaveDevicePanel;
    /// <summary>
    /// Commutator grid; cell i corresponds to commutator_address i + 64 in ph_Commutator.
    /// </summary>
    private DevicePanel CommutatorDevicePanel;
    /// <summary>
    /// Set only by the constructor. When true, SetChanges accepts all pending changes at once and
    /// the router row gets an empty level_id.
    /// </summary>
    private bool isindependent;
    /// <summary>
    /// Slave rows currently under this router. It is built only by UpdateData when DeviceType is
    /// PH_E_ROUTER and stays null otherwise, which also switches off the error recount in
    /// UpdateDeviceData.
    /// </summary>
    private List<CfgDataSet.devicesRow> devList;
    /// <summary>
    /// Two flag bits read with % 2 and / 2 % 2. Bit 0 (value 1) means a duplicate IP was found; bit
    /// 1 (value 2) means more than six broadcast addresses exist. For example, 0 becomes 1 on a
    /// duplicate and 3 once seven broadcast addresses appear; each bit is removed only when its own
    /// condition clears.
    /// </summary>
    private int errorIP;

    /// <summary>
    /// Public so a caller can switch it; only PH_E_ROUTER turns on the TCP/IP fields, the
    /// commutator tab and the IP checks in UpdateData and UpdateDeviceData.
    /// </summary>
    public ZBUS.DEVICES DeviceType = DEVICES.PH_ROUTER;
    /// <summary>
    /// Refilled by MainForm.broadcastListForming; a count above six sets bit 1 of errorIP and, in
    /// UpdateDeviceData, also shows a warning.
    /// </summary>
    List<UInt32> exsistAdress = new List<uint>(); // список адресов ethernet устройств

    /// <summary>
    /// Designer layout. The commutator tab page is created but not added to HardwareTabControl
    /// here; UpdateData adds it only for PH_E_ROUTER. Every device button shares
    /// AddDeviceToolStripButton_Click with CheckOnClick set, and label1.TextChanged is wired to the
    /// description handler as well.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FireRouterForm));
      this.SlaveDevTabPage = new System.Windows.Forms.TabPage();
      this.CommSysTabPage = new System.Windows.Forms.TabPage();
      this.HardwareTabControl = new System.Windows.Forms.TabControl();
      this.button1 = new System.Windows.Forms.Button();
      this.TaskSplitContainer = new System.Windows.Forms.SplitContainer();
      this.loadLcp = new System.Windows.Forms.Button();
      this.e_label5 = new System.Windows.Forms.Label();
      this.CBGroupBox = new System.Windows.Forms.GroupBox();
      this.AddressNumericUpDown = new System.Windows.Forms.NumericUpDown();
      this.DescriptionTextBox = new OLCControls.EditTextKodeByte();
      this.ipAddressControl1 = new IPAddressControlLib.IPAddressControl();
      this.ipMaskrdControl2 = new IPAddressControlLib.IPAddressControl();
      this.ipMaskrdControl3 = new IPAddressControlLib.IPAddressControl();
      this.label4 = new System.Windows.Forms.Label();
      this.ipAddressControl4 = new IPAddressControlLib.IPAddressControl();
      this.label3 = new System.Windows.Forms.Label();
      this.ipAddressControl3 = new IPAddressControlLib.IPAddressControl();
      this.ipAddressControl2 = new IPAddressControlLib.IPAddressControl();
      this.e_label6 = new System.Windows.Forms.Label();
      this.label2 = new System.Windows.Forms.Label();
      this.e_label4 = new System.Windows.Forms.Label();
      this.e_label3 = new System.Windows.Forms.Label();
      this.e_label2 = new System.Windows.Forms.Label();
      this.e_label1 = new System.Windows.Forms.Label();
      this.numericUpDown1 = new System.Windows.Forms.NumericUpDown();
      this.numericUpDown2 = new System.Windows.Forms.NumericUpDown();
      this.label1 = new System.Windows.Forms.Label();
      this.AddressLabel = new System.Windows.Forms.Label();
      this.TaskToolStrip = new System.Windows.Forms.ToolStrip();
      this.HWToolStripButton = new System.Windows.Forms.ToolStripButton();
      this.MainSplitContainer = new System.Windows.Forms.SplitContainer();
      this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
      this.DeviceToolStrip = new System.Windows.Forms.ToolStrip();
      this.AdapterMBStripButton = new System.Windows.Forms.ToolStripButton();
      this.AdapterKStripButton = new System.Windows.Forms.ToolStripButton();
      this.AdapterNStripButton = new System.Windows.Forms.ToolStripButton();
      this.HOCHIKIToolStripButton = new System.Windows.Forms.ToolStripButton();
      this.RemoteTableToolStripButton = new System.Windows.Forms.ToolStripButton();
      this.HermesHSBIToolStripButton = new System.Windows.Forms.ToolStripButton();
      this.PoseidonHSBIToolStripButton = new System.Windows.Forms.ToolStripButton();
      this.FoamHSBIToolStripButton = new System.Windows.Forms.ToolStripButton();
      this.EPHSBToolStripButton = new System.Windows.Forms.ToolStripButton();
      this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
      this.AMOutVoltageToolStripButton = new System.Windows.Forms.ToolStripButton();
      this.AMOutRelayToolStripButton = new System.Windows.Forms.ToolStripButton();
      this.AMInputToolStripButton = new System.Windows.Forms.ToolStripButton();
      this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
      this.BUNSToolStripButton = new System.Windows.Forms.ToolStripButton();
      this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
      this.CancelBtn = new System.Windows.Forms.Button();
      this.OKBtn = new System.Windows.Forms.Button();
      this.HardwareTabControl.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.TaskSplitContainer)).BeginInit();
      this.TaskSplitContainer.Panel1.SuspendLayout();
      this.TaskSplitContainer.Panel2.SuspendLayout();
      this.TaskSplitContainer.SuspendLayout();
      this.CBGroupBox.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.AddressNumericUpDown)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.numericUpDown1)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.numericUpDown2)).BeginInit();
      this.TaskToolStrip.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.MainSplitContainer)).BeginInit();
      this.MainSplitContainer.Panel1.SuspendLayout();
      this.MainSplitContainer.Panel2.SuspendLayout();
      this.MainSplitContainer.SuspendLayout();
      this.DeviceToolStrip.SuspendLayout();
      this.SuspendLayout();
      // 
      // SlaveDevTabPage
      // 
      this.SlaveDevTabPage.BackColor = System.Drawing.SystemColors.Control;
      this.SlaveDevTabPage.Location = new System.Drawing.Point(4, 22);
      this.SlaveDevTabPage.Name = "SlaveDevTabPage";
      this.SlaveDevTabPage.Padding = new System.Windows.Forms.Padding(3);
      this.SlaveDevTabPage.Size = new System.Drawing.Size(770, 328);
      this.SlaveDevTabPage.TabIndex = 0;
      this.SlaveDevTabPage.Text = "Подчиненные устройства";
      // 
      // CommSysTabPage
      // 
      this.CommSysTabPage.Location = new System.Drawing.Point(4, 22);
      this.CommSysTabPage.Name = "CommSysTabPage";
      this.CommSysTabPage.Padding = new System.Windows.Forms.Padding(3);
      this.CommSysTabPage.Size = new System.Drawing.Size(588, 557);
      this.CommSysTabPage.TabIndex = 1;
      this.CommSysTabPage.Text = "Коммутаторы";
      this.CommSysTabPage.UseVisualStyleBackColor = true;
      // 
      // HardwareTabControl
      // 
      this.HardwareTabControl.Controls.Add(this.SlaveDevTabPage);
      this.HardwareTabControl.Dock = System.Windows.Forms.DockStyle.Fill;
      this.HardwareTabControl.Location = new System.Drawing.Point(0, 0);
      this.HardwareTabControl.Name = "HardwareTabControl";
      this.HardwareTabControl.SelectedIndex = 0;
      this.HardwareTabControl.Size = new System.Drawing.Size(778, 354);
      this.HardwareTabControl.TabIndex = 0;
      // 
      // button1
      // 
      this.button1.Anchor = System.Windows.Forms.AnchorStyles.None;
      this.button1.Location = new System.Drawing.Point(2, 291);
      this.button1.Name = "button1";
      this.button1.Size = new System.Drawing.Size(75, 23);
      this.button1.TabIndex = 0;
      this.button1.Text = "button1";
      this.button1.UseVisualStyleBackColor = true;
      this.button1.Visible = false;
      this.button1.Click += new System.EventHandler(this.button1_Click);
      // 
      // TaskSplitContainer
      // 
      this.TaskSplitContainer.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                  | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.TaskSplitContainer.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.TaskSplitContainer.Location = new System.Drawing.Point(0, 0);
      this.TaskSplitContainer.Name = "TaskSplitContainer";
      this.TaskSplitContainer.Orientation = System.Windows.Forms.Orientation.Horizontal;
      // 
      // TaskSplitContainer.Panel1
      // 
      this.TaskSplitContainer.Panel1.Controls.Add(this.CBGroupBox);
      // 
      // TaskSplitContainer.Panel2
      // 
      this.TaskSplitContainer.Panel2.Controls.Add(this.TaskToolStrip);
      this.TaskSplitContainer.Size = new System.Drawing.Size(260, 356);
      this.TaskSplitContainer.SplitterDistance = 316;
      this.TaskSplitContainer.TabIndex = 0;
      // 
      // loadLcp
      // 
      this.loadLcp.Anchor = System.Windows.Forms.AnchorStyles.None;
      this.loadLcp.Location = new System.Drawing.Point(89, 289);
      this.loadLcp.Name = "loadLcp";
      this.loadLcp.Size = new System.Drawing.Size(165, 23);
      this.loadLcp.TabIndex = 21;
      this.loadLcp.Text = "Загрузить файл КШ-Ю";
      this.loadLcp.UseVisualStyleBackColor = true;
      this.loadLcp.Click += new System.EventHandler(this.loadLcp_Click);
      // 
      // e_label5
      // 
      this.e_label5.Anchor = System.Windows.Forms.AnchorStyles.None;
      this.e_label5.AutoSize = true;
      this.e_label5.Location = new System.Drawing.Point(8, 248);
      this.e_label5.Name = "e_label5";
      this.e_label5.Size = new System.Drawing.Size(151, 13);
      this.e_label5.TabIndex = 20;
      this.e_label5.Text = "Принимать события на порт";
      // 
      // CBGroupBox
      // 
      this.CBGroupBox.Controls.Add(this.e_label5);
      this.CBGroupBox.Controls.Add(this.loadLcp);
      this.CBGroupBox.Controls.Add(this.button1);
      this.CBGroupBox.Controls.Add(this.AddressNumericUpDown);
      this.CBGroupBox.Controls.Add(this.DescriptionTextBox);
      this.CBGroupBox.Controls.Add(this.ipAddressControl1);
      this.CBGroupBox.Controls.Add(this.ipMaskrdControl2);
      this.CBGroupBox.Controls.Add(this.ipMaskrdControl3);
      this.CBGroupBox.Controls.Add(this.label4);
      this.CBGroupBox.Controls.Add(this.ipAddressControl4);
      this.CBGroupBox.Controls.Add(this.label3);
      this.CBGroupBox.Controls.Add(this.ipAddressControl3);
      this.CBGroupBox.Controls.Add(this.ipAddressControl2);
      this.CBGroupBox.Controls.Add(this.e_label6);
      this.CBGroupBox.Controls.Add(this.label2);
      this.CBGroupBox.Controls.Add(this.e_label4);
      this.CBGroupBox.Controls.Add(this.e_label3);
      this.CBGroupBox.Controls.Add(this.e_label2);
      this.CBGroupBox.Controls.Add(this.e_label1);
      this.CBGroupBox.Controls.Add(this.numericUpDown1);
      this.CBGroupBox.Controls.Add(this.numericUpDown2);
      this.CBGroupBox.Controls.Add(this.label1);
      this.CBGroupBox.Controls.Add(this.AddressLabel);
      this.CBGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
      this.CBGroupBox.Location = new System.Drawing.Point(0, 0);
      this.CBGroupBox.Name = "CBGroupBox";
      this.CBGroupBox.Size = new System.Drawing.Size(258, 314);
      this.CBGroupBox.TabIndex = 1;
      this.CBGroupBox.TabStop = false;
      this.CBGroupBox.Text = "Концентратор";
      // 
      // AddressNumericUpDown
      // 
      this.AddressNumericUpDown.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.AddressNumericUpDown.Location = new System.Drawing.Point(93, 19);
      this.AddressNumericUpDown.Maximum = new decimal(new int[] { 60, 0, 0, 0 });
      this.AddressNumericUpDown.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
      this.AddressNumericUpDown.Name = "AddressNumericUpDown";
      this.AddressNumericUpDown.Size = new System.Drawing.Size(159, 20);
      this.AddressNumericUpDown.TabIndex = 0;
      this.AddressNumericUpDown.Value = new decimal(new int[] { 1, 0, 0, 0 });
      this.AddressNumericUpDown.ValueChanged += new System.EventHandler(this.AddressNumericUpDown_ValueChanged);
      // 
      // DescriptionTextBox
      // 
      this.DescriptionTextBox.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
      this.DescriptionTextBox.Location = new System.Drawing.Point(93, 45);
      this.DescriptionTextBox.MaxLength = 20;
      this.DescriptionTextBox.Name = "DescriptionTextBox";
      this.DescriptionTextBox.Size = new System.Drawing.Size(135, 23);
      this.DescriptionTextBox.TabIndex = 8;
      this.DescriptionTextBox.TextChanged += new System.EventHandler(this.DescriptionTextBox_TextChanged);
      // 
      // ipAddressControl1
      // 
      this.ipAddressControl1.AllowInternalTab = false;
      this.ipAddressControl1.AutoHeight = true;
      this.ipAddressControl1.BackColor = System.Drawing.SystemColors.Window;
      this.ipAddressControl1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this.ipAddressControl1.Cursor = System.Windows.Forms.Cursors.IBeam;
      this.ipAddressControl1.Enabled = false;
      this.ipAddressControl1.Location = new System.Drawing.Point(93, 72);
      this.ipAddressControl1.MinimumSize = new System.Drawing.Size(87, 20);
      this.ipAddressControl1.Name = "ipAddressControl1";
      this.ipAddressControl1.ReadOnly = false;
      this.ipAddressControl1.Size = new System.Drawing.Size(133, 20);
      this.ipAddressControl1.TabIndex = 15;
      this.ipAddressControl1.Text = "...";
      this.ipAddressControl1.Visible = false;
      this.ipAddressControl1.Leave += new System.EventHandler(this.ipAddressControl1_Leave);
      // 
      // ipMaskrdControl2
      // 
      this.ipMaskrdControl2.AllowInternalTab = false;
      this.ipMaskrdControl2.AutoHeight = true;
      this.ipMaskrdControl2.BackColor = System.Drawing.SystemColors.Window;
      this.ipMaskrdControl2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this.ipMaskrdControl2.Cursor = System.Windows.Forms.Cursors.IBeam;
      this.ipMaskrdControl2.Location = new System.Drawing.Point(93, 97);
      this.ipMaskrdControl2.MinimumSize = new System.Drawing.Size(87, 20);
      this.ipMaskrdControl2.Name = "ipMaskrdControl2";
      this.ipMaskrdControl2.ReadOnly = false;
      this.ipMaskrdControl2.Size = new System.Drawing.Size(133, 20);
      this.ipMaskrdControl2.TabIndex = 22;
      this.ipMaskrdControl2.Text = "...";
      this.ipMaskrdControl2.Leave += new System.EventHandler(this.ipMaskrdControl2_Leave);
      // 
      // ipMaskrdControl3
      // 
      this.ipMaskrdControl3.AllowInternalTab = false;
      this.ipMaskrdControl3.AutoHeight = true;
      this.ipMaskrdControl3.BackColor = System.Drawing.SystemColors.Window;
      this.ipMaskrdControl3.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this.ipMaskrdControl3.Cursor = System.Windows.Forms.Cursors.IBeam;
      this.ipMaskrdControl3.Location = new System.Drawing.Point(93, 123);
      this.ipMaskrdControl3.MinimumSize = new System.Drawing.Size(87, 20);
      this.ipMaskrdControl3.Name = "ipMaskrdControl3";
      this.ipMaskrdControl3.ReadOnly = false;
      this.ipMaskrdControl3.Size = new System.Drawing.Size(133, 20);
      this.ipMaskrdControl3.TabIndex = 23;
      this.ipMaskrdControl3.Text = "...";
      this.ipMaskrdControl3.Enter += new System.EventHandler(this.ipMaskrdControl3_Enter);
      this.ipMaskrdControl3.Leave += new System.EventHandler(this.ipMaskrdControl3_Leave);
      // 
      // label4
      // 
      this.label4.AutoSize = true;
      this.label4.Location = new System.Drawing.Point(5, 75);
      this.label4.Name = "label4";
      this.label4.Size = new System.Drawing.Size(50, 13);
      this.label4.TabIndex = 25;
      this.label4.Text = "IP адрес";
      this.label4.Visible = false;
      // 
      // ipAddressControl4
      // 
      this.ipAddressControl4.AllowInternalTab = false;
      this.ipAddressControl4.AutoHeight = true;
      this.ipAddressControl4.BackColor = System.Drawing.SystemColors.Window;
      this.ipAddressControl4.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this.ipAddressControl4.Cursor = System.Windows.Forms.Cursors.IBeam;
      this.ipAddressControl4.Enabled = false;
      this.ipAddressControl4.Location = new System.Drawing.Point(95, 163);
      this.ipAddressControl4.MinimumSize = new System.Drawing.Size(87, 20);
      this.ipAddressControl4.Name = "ipAddressControl4";
      this.ipAddressControl4.ReadOnly = false;
      this.ipAddressControl4.Size = new System.Drawing.Size(133, 20);
      this.ipAddressControl4.TabIndex = 24;
      this.ipAddressControl4.Text = "...";
      this.ipAddressControl4.Visible = false;
      this.ipAddressControl4.Leave += new System.EventHandler(this.ipAddressControl4_Leave);
      // 
      // label3
      // 
      this.label3.AutoSize = true;
      this.label3.Location = new System.Drawing.Point(6, 100);
      this.label3.Name = "label3";
      this.label3.Size = new System.Drawing.Size(66, 13);
      this.label3.TabIndex = 26;
      this.label3.Text = "Маска сети";
      // 
      // ipAddressControl3
      // 
      this.ipAddressControl3.AllowInternalTab = false;
      this.ipAddressControl3.AutoHeight = true;
      this.ipAddressControl3.BackColor = System.Drawing.SystemColors.Window;
      this.ipAddressControl3.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this.ipAddressControl3.Cursor = System.Windows.Forms.Cursors.IBeam;
      this.ipAddressControl3.Location = new System.Drawing.Point(93, 189);
      this.ipAddressControl3.MinimumSize = new System.Drawing.Size(87, 20);
      this.ipAddressControl3.Name = "ipAddressControl3";
      this.ipAddressControl3.ReadOnly = false;
      this.ipAddressControl3.Size = new System.Drawing.Size(133, 20);
      this.ipAddressControl3.TabIndex = 28;
      this.ipAddressControl3.Text = "...";
      this.ipAddressControl3.Leave += new System.EventHandler(this.ipAddressControl3_Leave);
      // 
      // ipAddressControl2
      // 
      this.ipAddressControl2.AllowInternalTab = false;
      this.ipAddressControl2.AutoHeight = true;
      this.ipAddressControl2.BackColor = System.Drawing.SystemColors.Window;
      this.ipAddressControl2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this.ipAddressControl2.Cursor = System.Windows.Forms.Cursors.IBeam;
      this.ipAddressControl2.Location = new System.Drawing.Point(93, 215);
      this.ipAddressControl2.MinimumSize = new System.Drawing.Size(87, 20);
      this.ipAddressControl2.Name = "ipAddressControl2";
      this.ipAddressControl2.ReadOnly = false;
      this.ipAddressControl2.Size = new System.Drawing.Size(133, 20);
      this.ipAddressControl2.TabIndex = 29;
      this.ipAddressControl2.Text = "...";
      this.ipAddressControl2.Enter += new System.EventHandler(this.ipAddressControl2_Enter);
      this.ipAddressControl2.Leave += new System.EventHandler(this.ipAddressControl2_Leave);
      // 
      // e_label6
      // 
      this.e_label6.AutoSize = true;
      this.e_label6.Location = new System.Drawing.Point(8, 273);
      this.e_label6.Name = "e_label6";
      this.e_label6.Size = new System.Drawing.Size(154, 13);
      this.e_label6.TabIndex = 21;
      this.e_label6.Text = "Отправлять события на порт";
      // 
      // label2
      // 
      this.label2.AutoSize = true;
      this.label2.Location = new System.Drawing.Point(8, 125);
      this.label2.Name = "label2";
      this.label2.Size = new System.Drawing.Size(36, 13);
      this.label2.TabIndex = 27;
      this.label2.Text = "Шлюз";
      // 
      // e_label4
      // 
      this.e_label4.AutoSize = true;
      this.e_label4.Location = new System.Drawing.Point(8, 226);
      this.e_label4.Name = "e_label4";
      this.e_label4.Size = new System.Drawing.Size(36, 13);
      this.e_label4.TabIndex = 19;
      this.e_label4.Text = "Шлюз";
      // 
      // e_label3
      // 
      this.e_label3.AutoSize = true;
      this.e_label3.Location = new System.Drawing.Point(9, 196);
      this.e_label3.Name = "e_label3";
      this.e_label3.Size = new System.Drawing.Size(66, 13);
      this.e_label3.TabIndex = 18;
      this.e_label3.Text = "Маска сети";
      // 
      // e_label2
      // 
      this.e_label2.AutoSize = true;
      this.e_label2.Location = new System.Drawing.Point(8, 163);
      this.e_label2.Name = "e_label2";
      this.e_label2.Size = new System.Drawing.Size(50, 13);
      this.e_label2.TabIndex = 17;
      this.e_label2.Text = "IP адрес";
      this.e_label2.Visible = false;
      // 
      // e_label1
      // 
      this.e_label1.AutoSize = true;
      this.e_label1.Location = new System.Drawing.Point(5, 147);
      this.e_label1.Name = "e_label1";
      this.e_label1.Size = new System.Drawing.Size(179, 13);
      this.e_label1.TabIndex = 16;
      this.e_label1.Text = "Параметры нижнего интерфейса:";
      this.e_label1.Visible = false;
      // 
      // numericUpDown1
      // 
      this.numericUpDown1.Location = new System.Drawing.Point(163, 241);
      this.numericUpDown1.Maximum = new decimal(new int[] { 66000, 0, 0, 0 });
      this.numericUpDown1.Name = "numericUpDown1";
      this.numericUpDown1.Size = new System.Drawing.Size(65, 20);
      this.numericUpDown1.TabIndex = 24;
      this.numericUpDown1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
      this.numericUpDown1.Leave += new System.EventHandler(this.numericUpDown1_Leave);
      // 
      // numericUpDown2
      // 
      this.numericUpDown2.Location = new System.Drawing.Point(163, 267);
      this.numericUpDown2.Maximum = new decimal(new int[] { 66000, 0, 0, 0 });
      this.numericUpDown2.Name = "numericUpDown2";
      this.numericUpDown2.Size = new System.Drawing.Size(65, 20);
      this.numericUpDown2.TabIndex = 16;
      this.numericUpDown2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
      this.numericUpDown2.Leave += new System.EventHandler(this.numericUpDown2_Leave);
      // 
      // label1
      // 
      this.label1.Location = new System.Drawing.Point(-1, 39);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(93, 26);
      this.label1.TabIndex = 7;
      this.label1.Text = "Описание (дополнительно)";
      this.label1.TextChanged += new System.EventHandler(this.DescriptionTextBox_TextChanged);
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
      // TaskToolStrip
      // 
      this.TaskToolStrip.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                  | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.TaskToolStrip.Dock = System.Windows.Forms.DockStyle.None;
      this.TaskToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
      this.TaskToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.HWToolStripButton});
      this.TaskToolStrip.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.VerticalStackWithOverflow;
      this.TaskToolStrip.Location = new System.Drawing.Point(0, 0);
      this.TaskToolStrip.Name = "TaskToolStrip";
      this.TaskToolStrip.Size = new System.Drawing.Size(126, 25);
      this.TaskToolStrip.TabIndex = 0;
      this.TaskToolStrip.Text = "Задачи";
      // 
      // HWToolStripButton
      // 
      this.HWToolStripButton.Checked = true;
      this.HWToolStripButton.CheckState = System.Windows.Forms.CheckState.Checked;
      this.HWToolStripButton.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
      this.HWToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("HWToolStripButton.Image")));
      this.HWToolStripButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
      this.HWToolStripButton.ImageTransparentColor = System.Drawing.Color.White;
      this.HWToolStripButton.Name = "HWToolStripButton";
      this.HWToolStripButton.Size = new System.Drawing.Size(124, 20);
      this.HWToolStripButton.Text = "Оборудование";
      // 
      // MainSplitContainer
      // 
      this.MainSplitContainer.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.MainSplitContainer.Location = new System.Drawing.Point(0, 39);
      this.MainSplitContainer.Name = "MainSplitContainer";
      // 
      // MainSplitContainer.Panel1
      // 
      this.MainSplitContainer.Panel1.Controls.Add(this.TaskSplitContainer);
      // 
      // MainSplitContainer.Panel2
      // 
      this.MainSplitContainer.Panel2.Controls.Add(this.HardwareTabControl);
      this.MainSplitContainer.Size = new System.Drawing.Size(1044, 356);
      this.MainSplitContainer.SplitterDistance = 260;
      this.MainSplitContainer.TabIndex = 1;
      // 
      // toolStripSeparator2
      // 
      this.toolStripSeparator2.Name = "toolStripSeparator2";
      this.toolStripSeparator2.Size = new System.Drawing.Size(6, 39);
      // 
      // DeviceToolStrip
      // 
      this.DeviceToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
      this.DeviceToolStrip.ImageScalingSize = new System.Drawing.Size(32, 32);
      this.DeviceToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.AdapterMBStripButton,
            this.AdapterKStripButton,
            this.AdapterNStripButton,
            this.HOCHIKIToolStripButton,
            this.RemoteTableToolStripButton,
            this.toolStripSeparator2,
            this.HermesHSBIToolStripButton,
            this.PoseidonHSBIToolStripButton,
            this.FoamHSBIToolStripButton,
            this.EPHSBToolStripButton,
            this.toolStripSeparator3,
            this.AMOutVoltageToolStripButton,
            this.AMOutRelayToolStripButton,
            this.AMInputToolStripButton,
            this.toolStripSeparator4,
            this.BUNSToolStripButton,
            this.toolStripSeparator1});
      this.DeviceToolStrip.Location = new System.Drawing.Point(0, 0);
      this.DeviceToolStrip.Name = "DeviceToolStrip";
      this.DeviceToolStrip.Size = new System.Drawing.Size(1044, 39);
      this.DeviceToolStrip.TabIndex = 0;
      this.DeviceToolStrip.Text = "PHVertNetToolStrip";
      // 
      // AdapterMBStripButton
      // 
      this.AdapterMBStripButton.CheckOnClick = true;
      this.AdapterMBStripButton.Image = global::PelreVik.Properties.Resources.Adapter;
      this.AdapterMBStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.AdapterMBStripButton.Name = "AdapterMBStripButton";
      this.AdapterMBStripButton.Size = new System.Drawing.Size(74, 36);
      this.AdapterMBStripButton.Text = "MB-A";
      this.AdapterMBStripButton.ToolTipText = "Посейдон-Н-К-А(з) MB-A";
      this.AdapterMBStripButton.Click += new System.EventHandler(this.AddDeviceToolStripButton_Click);
      // 
      // AdapterKStripButton
      // 
      this.AdapterKStripButton.CheckOnClick = true;
      this.AdapterKStripButton.Image = global::PelreVik.Properties.Resources.modbus;
      this.AdapterKStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.AdapterKStripButton.Name = "AdapterKStripButton";
      this.AdapterKStripButton.Size = new System.Drawing.Size(74, 36);
      this.AdapterKStripButton.Tag = "";
      this.AdapterKStripButton.Text = "MA_K";
      this.AdapterKStripButton.Click += new System.EventHandler(this.AddDeviceToolStripButton_Click);
      // 
      // AdapterNStripButton
      // 
      this.AdapterNStripButton.CheckOnClick = true;
      this.AdapterNStripButton.Image = global::PelreVik.Properties.Resources.modbus_nk;
      this.AdapterNStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.AdapterNStripButton.Name = "AdapterNStripButton";
      this.AdapterNStripButton.Size = new System.Drawing.Size(83, 36);
      this.AdapterNStripButton.Text = "MA_NK";
      this.AdapterNStripButton.ToolTipText = "Адаптер неконфигурируемый";
      this.AdapterNStripButton.Click += new System.EventHandler(this.AddDeviceToolStripButton_Click);
      // 
      // HOCHIKIToolStripButton
      // 
      this.HOCHIKIToolStripButton.CheckOnClick = true;
      this.HOCHIKIToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("HOCHIKIToolStripButton.Image")));
      this.HOCHIKIToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.HOCHIKIToolStripButton.Name = "HOCHIKIToolStripButton";
      this.HOCHIKIToolStripButton.Size = new System.Drawing.Size(64, 36);
      this.HOCHIKIToolStripButton.Text = "КШ ";
      this.HOCHIKIToolStripButton.ToolTipText = "Контроллер шлейфа HOCHIKI";
      this.HOCHIKIToolStripButton.Click += new System.EventHandler(this.AddDeviceToolStripButton_Click);
      // 
      // RemoteTableToolStripButton
      // 
      this.RemoteTableToolStripButton.CheckOnClick = true;
      this.RemoteTableToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("RemoteTableToolStripButton.Image")));
      this.RemoteTableToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.RemoteTableToolStripButton.Name = "RemoteTableToolStripButton";
      this.RemoteTableToolStripButton.Size = new System.Drawing.Size(57, 36);
      this.RemoteTableToolStripButton.Text = "ВТ";
      this.RemoteTableToolStripButton.ToolTipText = "Табло выносное";
      this.RemoteTableToolStripButton.Click += new System.EventHandler(this.AddDeviceToolStripButton_Click);
      // 
      // HermesHSBIToolStripButton
      // 
      this.HermesHSBIToolStripButton.CheckOnClick = true;
      this.HermesHSBIToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("HermesHSBIToolStripButton.Image")));
      this.HermesHSBIToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.HermesHSBIToolStripButton.Name = "HermesHSBIToolStripButton";
      this.HermesHSBIToolStripButton.Size = new System.Drawing.Size(86, 36);
      this.HermesHSBIToolStripButton.Text = "СП(Б)-Г";
      this.HermesHSBIToolStripButton.ToolTipText = "Секционный прибор (блок) газового ПТ";
      this.HermesHSBIToolStripButton.Click += new System.EventHandler(this.AddDeviceToolStripButton_Click);
      // 
      // PoseidonHSBIToolStripButton
      // 
      this.PoseidonHSBIToolStripButton.CheckOnClick = true;
      this.PoseidonHSBIToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("PoseidonHSBIToolStripButton.Image")));
      this.PoseidonHSBIToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.PoseidonHSBIToolStripButton.Name = "PoseidonHSBIToolStripButton";
      this.PoseidonHSBIToolStripButton.Size = new System.Drawing.Size(87, 36);
      this.PoseidonHSBIToolStripButton.Text = "СП(Б)-В";
      this.PoseidonHSBIToolStripButton.ToolTipText = "Секционный прибор (блок) водяного ПТ";
      this.PoseidonHSBIToolStripButton.Click += new System.EventHandler(this.AddDeviceToolStripButton_Click);
      // 
      // FoamHSBIToolStripButton
      // 
      this.FoamHSBIToolStripButton.CheckOnClick = true;
      this.FoamHSBIToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("FoamHSBIToolStripButton.Image")));
      this.FoamHSBIToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.FoamHSBIToolStripButton.Name = "FoamHSBIToolStripButton";
      this.FoamHSBIToolStripButton.Size = new System.Drawing.Size(89, 36);
      this.FoamHSBIToolStripButton.Text = "СП(Б)-П";
      this.FoamHSBIToolStripButton.ToolTipText = "Секционный прибор (блок) пенного ПТ";
      this.FoamHSBIToolStripButton.Click += new System.EventHandler(this.AddDeviceToolStripButton_Click);
      // 
      // EPHSBToolStripButton
      // 
      this.EPHSBToolStripButton.CheckOnClick = true;
      this.EPHSBToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("EPHSBToolStripButton.Image")));
      this.EPHSBToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.EPHSBToolStripButton.Name = "EPHSBToolStripButton";
      this.EPHSBToolStripButton.Size = new System.Drawing.Size(79, 36);
      this.EPHSBToolStripButton.Text = "СБ-ЭП";
      this.EPHSBToolStripButton.ToolTipText = "Секционный блок - этажный прибор";
      this.EPHSBToolStripButton.Click += new System.EventHandler(this.AddDeviceToolStripButton_Click);
      // 
      // toolStripSeparator3
      // 
      this.toolStripSeparator3.Name = "toolStripSeparator3";
      this.toolStripSeparator3.Size = new System.Drawing.Size(6, 39);
      // 
      // AMOutVoltageToolStripButton
      // 
      this.AMOutVoltageToolStripButton.CheckOnClick = true;
      this.AMOutVoltageToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("AMOutVoltageToolStripButton.Image")));
      this.AMOutVoltageToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.AMOutVoltageToolStripButton.Name = "AMOutVoltageToolStripButton";
      this.AMOutVoltageToolStripButton.Size = new System.Drawing.Size(77, 36);
      this.AMOutVoltageToolStripButton.Text = "АМ(п)";
      this.AMOutVoltageToolStripButton.ToolTipText = "Адресуемый модуль с потенциальными выходами";
      this.AMOutVoltageToolStripButton.Click += new System.EventHandler(this.AddDeviceToolStripButton_Click);
      // 
      // AMOutRelayToolStripButton
      // 
      this.AMOutRelayToolStripButton.CheckOnClick = true;
      this.AMOutRelayToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("AMOutRelayToolStripButton.Image")));
      this.AMOutRelayToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.AMOutRelayToolStripButton.Name = "AMOutRelayToolStripButton";
      this.AMOutRelayToolStripButton.Size = new System.Drawing.Size(77, 36);
      this.AMOutRelayToolStripButton.Text = "АМ(р)";
      this.AMOutRelayToolStripButton.ToolTipText = "Адресуемый модуль с релейными выходами";
      this.AMOutRelayToolStripButton.Click += new System.EventHandler(this.AddDeviceToolStripButton_Click);
      // 
      // AMInputToolStripButton
      // 
      this.AMInputToolStripButton.CheckOnClick = true;
      this.AMInputToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("AMInputToolStripButton.Image")));
      this.AMInputToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.AMInputToolStripButton.Name = "AMInputToolStripButton";
      this.AMInputToolStripButton.Size = new System.Drawing.Size(76, 36);
      this.AMInputToolStripButton.Text = "АМ(в)";
      this.AMInputToolStripButton.ToolTipText = "Адресуемый модуль входов";
      this.AMInputToolStripButton.Click += new System.EventHandler(this.AddDeviceToolStripButton_Click);
      // 
      // toolStripSeparator4
      // 
      this.toolStripSeparator4.Name = "toolStripSeparator4";
      this.toolStripSeparator4.Size = new System.Drawing.Size(6, 39);
      // 
      // BUNSToolStripButton
      // 
      this.BUNSToolStripButton.CheckOnClick = true;
      this.BUNSToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("BUNSToolStripButton.Image")));
      this.BUNSToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.BUNSToolStripButton.Name = "BUNSToolStripButton";
      this.BUNSToolStripButton.Size = new System.Drawing.Size(74, 36);
      this.BUNSToolStripButton.Text = "БУНС";
      this.BUNSToolStripButton.ToolTipText = "Блок управления насосной станцией";
      this.BUNSToolStripButton.Click += new System.EventHandler(this.AddDeviceToolStripButton_Click);
      // 
      // toolStripSeparator1
      // 
      this.toolStripSeparator1.Name = "toolStripSeparator1";
      this.toolStripSeparator1.Size = new System.Drawing.Size(6, 39);
      // 
      // CancelBtn
      // 
      this.CancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.CancelBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.CancelBtn.Location = new System.Drawing.Point(740, 401);
      this.CancelBtn.Name = "CancelBtn";
      this.CancelBtn.Size = new System.Drawing.Size(75, 23);
      this.CancelBtn.TabIndex = 3;
      this.CancelBtn.Text = "Отмена";
      this.CancelBtn.UseVisualStyleBackColor = true;
      // 
      // OKBtn
      // 
      this.OKBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.OKBtn.Location = new System.Drawing.Point(659, 401);
      this.OKBtn.Name = "OKBtn";
      this.OKBtn.Size = new System.Drawing.Size(75, 23);
      this.OKBtn.TabIndex = 2;
      this.OKBtn.Text = "ОК";
      this.OKBtn.UseVisualStyleBackColor = true;
      this.OKBtn.Click += new System.EventHandler(this.OKBtn_Click);
      // 
      // FireRouterForm
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(1044, 436);
      this.Controls.Add(this.OKBtn);
      this.Controls.Add(this.CancelBtn);
      this.Controls.Add(this.MainSplitContainer);
      this.Controls.Add(this.DeviceToolStrip);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.MaximizeBox = false;
      this.Name = "FireRouterForm";
      this.ShowInTaskbar = false;
      this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
      this.Text = "Концентратор Посейдон-Н-К: *";
      this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FireRouterForm_FormClosing);
      this.Shown += new System.EventHandler(this.FireRouterForm_Shown);
      this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FireRouterForm_KeyDown);
      this.HardwareTabControl.ResumeLayout(false);
      this.TaskSplitContainer.Panel1.ResumeLayout(false);
      this.TaskSplitContainer.Panel2.ResumeLayout(false);
      this.TaskSplitContainer.Panel2.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.TaskSplitContainer)).EndInit();
      this.TaskSplitContainer.ResumeLayout(false);
      this.CBGroupBox.ResumeLayout(false);
      this.CBGroupBox.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.AddressNumericUpDown)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.numericUpDown1)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.numericUpDown2)).EndInit();
      this.TaskToolStrip.ResumeLayout(false);
      this.TaskToolStrip.PerformLayout();
      this.MainSplitContainer.Panel1.ResumeLayout(false);
      this.MainSplitContainer.Panel2.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.MainSplitContainer)).EndInit();
      this.MainSplitContainer.ResumeLayout(false);
      this.DeviceToolStrip.ResumeLayout(false);
      this.DeviceToolStrip.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    /// <summary>
    /// имя файла конфигурации
    /// </summary>
    public String TargetFile
    {
      get { return filename; }
      set
      {
        filename = value;
        // Rebuilding the title from scratch drops any trailing '*' that SetChanges added, so
        // assigning a file name also makes the form look unmodified.
        this.Text = "Концентратор Посейдон-Н-К: " + value;
      }
    }

    /// <summary>
    /// данные конфигурации
    /// </summary>
    public CfgDataSet DeviceData
    {
      get { return cdata; }
      // Only swaps the field; the panels keep whatever dataset they were given before, unlike the
      // OK paths in UpdateDeviceData that also reassign SlaveDevicePanel.DeviceData.
      set { cdata = value; }
    }

    /// <summary>
    /// адрес устройства
    /// </summary>
    public UInt64 DeviceAddress
    {
      set
      {
        fulladr = value;
        // Assigning Value raises ValueChanged when the number differs, so this runs the
        // re-addressing handler once the router row exists. A value outside 1..60 makes
        // NumericUpDown throw ArgumentOutOfRangeException. curadr is not updated here.
        AddressNumericUpDown.Value = (Decimal)value;
      }
    }

    /// <summary>
    /// Releases the designer container, then logs managed memory twice: once without collecting,
    /// and once with GC.GetTotalMemory(true), which forces a full collection first. That makes the
    /// second figure show what the closed form left behind.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
      PelreVikMain.AddUserLogEntry(String.Format("FireRouterForm: Dispose {0}", GC.GetTotalMemory(false)));
      // Suppresses finalization for this instance after base disposal has run.
      GC.SuppressFinalize(this);
      PelreVikMain.AddUserLogEntry(String.Format("FireRouterForm: Dispose {0}", GC.GetTotalMemory(true)));
    }

    /// <summary>
    /// конструктор
    /// </summary>
    public FireRouterForm(UInt64 fadr, bool independent)
    {
      // Controls must exist before any field below touches them, because the address assignment
      // that follows writes into AddressNumericUpDown.
      InitializeComponent();
      // выделяем память для dataset
      cdata = new CfgDataSet();
      // указываем адрес нового устройства
      fulladr = fadr;
      // Keeps only the lowest byte, for example fadr 0x0203 gives 3. This value is assigned to a
      // control limited to 1..60, so a low byte of 0 or above 60 throws. The row lookup in the
      // ValueChanged handler finds nothing yet, so no prompt appears during construction.
      curadr = (int)(fadr & 0xFF);
      // вводим номер устройства (в адрес)
      AddressNumericUpDown.Value = (Decimal)curadr;
      // имя файла - пустая строка
      filename = "";
      // создаем панель с 30 позициями под слейвы
      SlaveDevicePanel = new DevicePanel(6, 5);
      SlaveDevicePanel.Name = "SlaveDevicePanel";
      SlaveDevicePanel.DeviceAction += new DevicePanel.DeviceEventHandler(DevicePanel_DeviceAction);
      SlaveDevicePanel.ContextMenuOpening += new System.ComponentModel.CancelEventHandler(DevicePanel_ContextMenuOpening);
      SlaveDevTabPage.Controls.Add(SlaveDevicePanel);
      // The slave panel shares this same dataset object; any code that later replaces cdata must
      // reassign this property to keep the panel in step.
      SlaveDevicePanel.DeviceData = cdata;
      
      // создаем панель с 20 позициями под коммутаторы
      CommutatorDevicePanel = new DevicePanel(5, 4);
      CommutatorDevicePanel.Name = "CommutatorDevicePanel";
      CommutatorDevicePanel.DeviceAction += new DevicePanel.DeviceEventHandler(DevicePanel_DeviceAction);
      CommutatorDevicePanel.ContextMenuOpening += new System.ComponentModel.CancelEventHandler(DevicePanel_ContextMenuOpening);
      // Offsets the panel's numbering by 64, matching the +64 added to commutator_address in every
      // commutator lookup and insert in this form.
      CommutatorDevicePanel.first_numberView = 64;
      // The page that receives this panel appears in the tab control only after UpdateData adds it
      // for PH_E_ROUTER.
      CommSysTabPage.Controls.Add(CommutatorDevicePanel);
      // если форма concentrator не зависимая то скорректируем ее размер
      if (independent)
      {
        // Height shrinks by 29 pixels to reclaim the strip that held the now hidden OK and Cancel
        // buttons.
        this.Size = new Size(this.Size.Width, this.Size.Height-29);
        this.OKBtn.Visible = false;
        this.CancelBtn.Visible = false;
        isindependent = true;
      }
      PelreVikMain.AddUserLogEntry("FireRouterForm: создание формы");
    }

    /// <summary>
    /// Runs once the form is visible and makes sure the router exists in both the devices and
    /// ph_concentrator tables before UpdateData reads them. UpdateData dereferences the router row
    /// without a check, so this must happen first.
    /// </summary>
    private void FireRouterForm_Shown(Object sender, System.EventArgs e)
    {
      // получаем значения из базы
      CfgDataSet.devicesRow b_row = cdata.devices.FindByaddress(fulladr);
      // новая запись
      if (b_row == null)
      {
        b_row = cdata.devices.NewdevicesRow();
        b_row.address = fulladr;
        if (isindependent)
        {
          // An independent router is not attached to a parent level, so its level_id stays empty
          // instead of PH_ROUTER_ID_STRING.
          b_row.level_id = "";
        }
        else
        {
          b_row.level_id = PH_ROUTER_ID_STRING;
        }
        b_row.type = ZBUSBase.GetTypeStringByCode(DEVICES.PH_ROUTER);
        cdata.devices.AdddevicesRow(b_row);
        // Accepting only the devices table makes the freshly created router row count as unchanged
        // rather than as an added row.
        cdata.devices.AcceptChanges();
      }
      // проверяем наличие концентратора в БД
      CfgDataSet.ph_concentratorRow ph_row = cdata.ph_concentrator.FindByaddress(fulladr);
      // новая запись
      if (ph_row == null)
      {
        // The concentrator row is added without AcceptChanges, so it remains an added row until
        // something accepts the dataset.
        ph_row = cdata.ph_concentrator.Newph_concentratorRow();
        ph_row.address = fulladr;
        cdata.ph_concentrator.Addph_concentratorRow(ph_row);
      }
      // вводим в панель
      UpdateData();
      // выбор 1-й ячейки
      SlaveDevicePanel.fadr = ((ulong)fulladr << 8) + 1;
      // Selects cell 1 by faking a left click on a new picture box for address 1; fadr was set
      // just above so the panel knows the full address of that cell, for example 0x020301 for
      // router 0x0203.
      SlaveDevicePanel.devpb_MouseClick(new DevicePictureBox(1), new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
      PelreVikMain.AddUserLogEntry("FireRouterForm: показ, адрес " + fulladr.ToString());
    }

    /// <summary>
    /// Escape cancels the current device-type choice from the toolbar.
    /// </summary>
    private void FireRouterForm_KeyDown(Object sender, System.Windows.Forms.KeyEventArgs e)
    {
      if (e.KeyCode == Keys.Escape)
      {
        PelreVikMain.AddUserLogEntry("FireRouterForm: нажата кнопка Escape");
        RemoveToolStripSelection();
      }
    }

    /// <summary>
    /// Decides which context-menu entries are usable for the cell under the mouse. Entries are
    /// addressed by position: 0 delete, 1 add, 2 view, 3 reset selection mode, 5 save as. Each
    /// index is guarded by the item count, so a shorter menu does not throw.
    /// </summary>
    private void DevicePanel_ContextMenuOpening(object sender, System.ComponentModel.CancelEventArgs e)
    {
      // Assumes the sender is a ContextMenuStrip whose source control is a DevicePictureBox placed
      // directly on a DevicePanel; any other arrangement ends in a null dereference.
      ContextMenuStrip ctxmenu = sender as ContextMenuStrip;
      DevicePictureBox picturB = ctxmenu.SourceControl as DevicePictureBox;
      DevicePanel panel = picturB.Parent as DevicePanel;
      int ownadr = picturB.Address;
      ZBUS.DEVICES dtype = picturB.DeviceType; //device type
      // рисуем обводку прямоугольником ячейки
      panel.DrawFonCell(ownadr);
      // Slave cells are looked up in the devices table by full address; commutator cells are
      // looked up in ph_Commutator, handled further down.
      if (panel != CommutatorDevicePanel)
      {
      // полный адрес устройства
      UInt64 localfa = (UInt64)(((int)this.fulladr << 8) + ownadr);

      // The address was built by shifting fulladr through an int cast, so only values that fit in
      // an int keep their high bits here.
      CfgDataSet.devicesRow targetrow = cdata.devices.FindByaddress(localfa);
      // Everything starts disabled, and each branch below re-enables only what fits an occupied or
      // an empty cell.
      for (int i = 0; i < ctxmenu.Items.Count; i++)
      {
        ctxmenu.Items[i].Enabled = false;
      }
      if (targetrow != null)
      {

        // The panel's own action mask allows save, load, delete, view, create and firmware change
        // for an occupied slave cell.
        panel.EnabledActions = DevicePanel.DeviceActions.SAVE | DevicePanel.DeviceActions.LOAD | DevicePanel.DeviceActions.DELETE |
          DevicePanel.DeviceActions.VIEW | DevicePanel.DeviceActions.CREATE | DevicePanel.DeviceActions.CHANGE_PR;
        // проверка на тип устройства - можно ли сохранить его в файл
        if ((ZBUSBase.GetCodeByTypeString(targetrow.type) == DEVICES.FEM_GAS) ||
              (ZBUSBase.GetCodeByTypeString(targetrow.type) == DEVICES.FEM_FOAM) ||
              (ZBUSBase.GetCodeByTypeString(targetrow.type) == DEVICES.FEM_WATER))
        {
          // Only the three fire-module types and, in the next check, the three addressable-module
          // types may be saved to a file.
          if (ctxmenu.Items.Count > 5)  ctxmenu.Items[5].Enabled = true; //"Сохранить прибор как ..."
        }
        if ((ZBUSBase.GetCodeByTypeString(targetrow.type) == DEVICES.PH_OUTPUT_VOLTAGE) || (ZBUSBase.GetCodeByTypeString(targetrow.type) == DEVICES.PH_OUTPUT_RELAY) || (ZBUSBase.GetCodeByTypeString(targetrow.type) == DEVICES.PH_INPUT))
        {
          if (ctxmenu.Items.Count > 5) ctxmenu.Items[5].Enabled = true;//"Сохранить прибор как ..."
        }

        // An occupied cell can be viewed and deleted but not added to, so entry 1 stays off.
        if (ctxmenu.Items.Count > 2)
          ctxmenu.Items[2].Enabled = true;    // Показать устойства... (2)
        if (ctxmenu.Items.Count > 1)
          ctxmenu.Items[1].Enabled = false;   // Добавить устройство (1)
        if (ctxmenu.Items.Count > 0)
          ctxmenu.Items[0].Enabled = true;    // Удалить устройство (0)
      }
      else
      {
        // An empty slave cell only offers adding.
        if (ctxmenu.Items.Count > 1)
          ctxmenu.Items[1].Enabled = true;    // Добавить устройство (1)
      }
      }//panel != CommutatorDevicePanel
      else //панельный коммутатор
      {
        PelreVikMain.AddUserLogEntry(String.Format("DevicePanel_ContextMenuOpening: {0:x} {1:x}  коммутатор", fulladr, AddressNumericUpDown.Value));
        // A commutator row matches on both the router address and the panel cell + 64; for
        // example, cell 3 under router 515 is queried as commutator_address=67.
        CfgDataSet.ph_CommutatorRow[] CommutatorRows = (CfgDataSet.ph_CommutatorRow[])cdata.ph_Commutator.Select(String.Format("address={0} AND commutator_address={1}", fulladr, ownadr + 64));
        for (int i = 0; i < ctxmenu.Items.Count; i++)
        {
          ctxmenu.Items[i].Enabled = false;
        }
        if ((CommutatorRows != null)&&(CommutatorRows.Length>0))
        {
          if (ctxmenu.Items.Count > 2)
            ctxmenu.Items[2].Enabled = true;    // просмотр коммутатора
          if (ctxmenu.Items.Count > 1)
            ctxmenu.Items[1].Enabled = false;   // Добавить устройство (1)
          if (ctxmenu.Items.Count > 0)
            ctxmenu.Items[0].Enabled = true;    // Удалить устройство (0)
        }
        else  //нет коммутатора
        {
          PelreVikMain.AddUserLogEntry(String.Format("DevicePanel_ContextMenuOpening: {0} {1}  нет устройства {2}", ownadr, AddressNumericUpDown.Value, ctxmenu.Items.Count));
          if (ctxmenu.Items.Count > 1)
            ctxmenu.Items[1].Enabled = true;    // Добавить устройство (1)
        }
      }
      // While a device type is armed from the toolbar, entry 3 lets the user leave that mode,
      // whether the cell is occupied or empty.
      if (panel.SelectionMode)
      {
        if (ctxmenu.Items.Count > 3)
          ctxmenu.Items[3].Enabled = true;    // сброс режима добавления
      }
    }

    /// <summary>
    /// обработчик события - панель устройств
    /// </summary>
    /// <param name="target"></param>
    /// <param name="adr"></param>
    /// <param name="action"></param>
    private void DevicePanel_DeviceAction(DevicePanel target, int adr, DevicePanel.DeviceActions action)
    {
      // Single dispatcher for both panels, and also the target of CreateORDeleteHandCUDevice.
      // Every exception inside is caught and logged at the end, so a failed action leaves no
      // dialog on screen.
      try
      {
        CfgDataSet.devicesRow targetrow = null;
        CfgDataSet.devicesRow slaverow = null;
        CfgDataSet.ph_CommutatorRow[] CommutatorRows = null;
        CfgDataSet.ph_CommutatorRow  targetComRow = null;
        // Full address of the cell acted on; for example, router 0x0203 and adr 5 give 0x020305.
        // It is stored in the panel so the panel knows which device the action concerned.
        UInt64 localfa = ((UInt64)this.fulladr << 8) + (UInt64)adr;
        target.fadr = localfa;
        //выбор режима
        if (target != CommutatorDevicePanel)//панель Слэйвов
        {
          // Slave-panel actions keep the last row they touched in targetrow; the block after this
          // switch uses it to redraw the cell.
          switch (action)
          {
            // Loading refuses an occupied address before calling the file loader, so an existing
            // slave is never overwritten from a file.
            case DevicePanel.DeviceActions.LOAD: // загрузка устройства из файла
              {
                // проверяем на наличие такого устройства
                CfgDataSet.devicesRow r_row = cdata.devices.FindByaddress(localfa);
                // если есть, выходим
                if (r_row != null)
                {
                  MessageBox.Show("Устройство на данном адресе уже существует", "Ошибка",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                  return;
                }
                // загружаем
                if (!MainForm.LoadDeviceInfo(cdata, localfa, DeviceType))
                {
                  MessageBox.Show("Ошибка загрузки данных", "Ошибка",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                  break;
                }
                // получаем значение
                targetrow = cdata.devices.FindByaddress(localfa);
                if (targetrow == null)
                  break;
                // A loaded row is re-tagged to this router level, whatever level it carried in the
                // file.
                targetrow.level_id = PH_ROUTER_ID_STRING;
                target.SetDevice(adr, ZBUSBase.GetCodeByTypeString(targetrow.type));
                // A FEM_STORY device uses two consecutive addresses; if the loader also produced
                // the row at localfa + 1, that second cell is tagged and drawn too.
                if (ZBUSBase.GetCodeByTypeString(targetrow.type) == DEVICES.FEM_STORY)
                {
                  CfgDataSet.devicesRow drow = cdata.devices.FindByaddress(localfa + 1);
                  if (drow != null)
                  {
                    drow.level_id = PH_ROUTER_ID_STRING;
                    target.SetDevice(adr + 1, DEVICES.FEM_STORY);
                    // DrawOnly lets the simulated click repaint and select the cell without
                    // starting another panel action.
                    SlaveDevicePanel.DrawOnly = true;
                    DevicePictureBox picturB = new DevicePictureBox((byte)adr);
                    if (targetrow.RowState != DataRowState.Detached && targetrow.RowState != DataRowState.Deleted)
                    {
                      picturB.DeviceType = ZBUSBase.GetCodeByTypeString(targetrow.type);
                    }
                    SlaveDevicePanel.devpb_MouseClick(picturB, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
                    SlaveDevicePanel.DrawOnly = false;
                  }
                  // Returns before the shared redraw at the end of the switch, because the pair
                  // has just been redrawn here.
                  return;
                }
                break;
              }
            case DevicePanel.DeviceActions.SAVE:  // сохранение в файл
              {
                // Saving writes only the slave at localfa; a failure is reported, and either way
                // the case ends.
                if (MainForm.SaveDeviceInfo(cdata, localfa, DeviceType) == false)
                {
                  MessageBox.Show("Данные не сохранены", "Ошибка",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                  break;
                }
                break;
              }
            // Opens the type-specific editor, first making sure the row has a firmware number.
            case DevicePanel.DeviceActions.VIEW: // отображение формы конфигурации
              {
                // получаем значение
                targetrow = cdata.devices.FindByaddress(localfa);
                // нет устройства, выходим
                if (targetrow == null)
                  break;
                DEVICES targettype = ZBUSBase.GetCodeByTypeString(targetrow.type);
                // раскрашиваем
                target.SetFontColor(adr, Color.Red);

                // A row with NumPR 0 takes the first known firmware number for its type, if
                // MainForm reports a nonzero one, and that change is accepted and marked at once.
                if (targetrow.NumPR == 0)
                {
                  UInt32 pr_max = MainForm.GetFirstNumPr(true, targettype);
                  if (pr_max != 0)
                  {
                    targetrow.NumPR = pr_max;
                    PelreVikMain.AddUserLogEntry(String.Format("Произошло изменение версии прошивки {0}  {1:x} с {2} на {3}", targetrow.type, localfa, 0, pr_max));
                    cdata.devices.AcceptChanges();
                    SetChanges();
                  }
                }

                // отображение формы устройства
                if (targetrow.NumPR > 1000)
                  targetrow.NumPR = targetrow.NumPR / 1000;
                // NumPR was scaled down just above when over 1000, for example 24000 becomes 24,
                // so UpdateDeviceData receives the short form it switches on (23 selects the older
                // fire-module editor).
                UpdateDeviceData(targettype, localfa, adr, targetrow.NumPR);
                // Looked up again because the editor may have replaced cdata with a copy, leaving
                // the earlier row reference in the old dataset.
                targetrow = cdata.devices.FindByaddress(localfa);
                PelreVikMain.AddUserLogEntry("FireRouterForm: просмотр настроек устройства " + targetrow.type + " по адресу " + localfa.ToString());
                break;
              }
            // Both delete actions share this code; DELETE_ONE_WARNING skips the Yes/No prompt and
            // is the form used when an import replaces a cell.
            case DevicePanel.DeviceActions.DELETE: // удаление устройства
            case DevicePanel.DeviceActions.DELETE_ONE_WARNING: // удаление устройства без дополнительного подтверждения
              {
                // получаем значение
                targetrow = cdata.devices.FindByaddress(localfa);
                // нет устройства - выходим
                if (targetrow == null)
                  break;
                // спрашиваем удаление
                DialogResult rslt = DialogResult.Yes;
                if (action != DevicePanel.DeviceActions.DELETE_ONE_WARNING)
                {
                  rslt = MessageBox.Show("Удалить устройство?", "Предупреждение",
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                }
                if (rslt == DialogResult.Yes)
                {
                  // удаляем параметры
                  DeleteDevice(adr);
                  PelreVikMain.AddUserLogEntry("FireRouterForm: удалено устройство с адреса " + localfa.ToString());
                  // Clears the cell's error marking after the row and its dependants are gone.
                  SlaveDevicePanel.SetErrorColor(adr, 0);
                }
                this.Invalidate(true);
                break;
              }
            // Creates a row for the device type selected on the toolbar. Only the fire-module
            // types get a firmware number from MainForm.GetLastNumPr; all other types keep NumPR
            // 0, which VIEW later fills in.
            case DevicePanel.DeviceActions.CREATE: // создание устройства
              {
                UInt32 NumPR = 0;
                if (seldev != null)
                {
                  // если выбрано устройство этажный прибор 
                  if (seldev == EPHSBToolStripButton)
                  {
                    // проверка на наличие слейва по адресу
                    slaverow = cdata.devices.FindByaddress(localfa + 1);
                    if (slaverow != null)
                    {
                      MessageBox.Show("Невозможно добавить этажный прибор: адрес занят", "Ошибка",
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                      this.Invalidate(true);
                      PelreVikMain.AddUserLogEntry("FireRouterForm: не удалось создать этажный прибор из-за занятого адреса");
                      return;
                    }
                    // A story device occupies two rows, at localfa and localfa + 1, both typed
                    // FEM_STORY; the check above made sure the second address was free.
                    targetrow = cdata.devices.NewdevicesRow();
                    targetrow.address = localfa;
                    targetrow.level_id = PH_ROUTER_ID_STRING;
                    targetrow.type = ZBUSBase.GetTypeStringByCode(DEVICES.FEM_STORY);
                    cdata.devices.AdddevicesRow(targetrow);
                    target.SetDevice(adr, DEVICES.FEM_STORY);
                    slaverow = cdata.devices.NewdevicesRow();
                    slaverow.address = localfa + 1;
                    slaverow.level_id = PH_ROUTER_ID_STRING;
                    slaverow.type = ZBUSBase.GetTypeStringByCode(DEVICES.FEM_STORY);
                    cdata.devices.AdddevicesRow(slaverow);
                    target.SetDevice(adr + 1, DEVICES.FEM_STORY);
                    // перерисовываем ячейки 
                    if (targetrow != null)
                    {
                      SlaveDevicePanel.DrawOnly = true;
                      DevicePictureBox picturB = new DevicePictureBox((byte)adr);
                      if (targetrow.RowState != DataRowState.Detached && targetrow.RowState != DataRowState.Deleted)
                      {
                        picturB.DeviceType = ZBUSBase.GetCodeByTypeString(targetrow.type);
                      }
                      SlaveDevicePanel.devpb_MouseClick(picturB, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
                      SlaveDevicePanel.DrawOnly = false;
                    }
                    // Returns right after redrawing, so the NumPR assignment, AcceptChanges and
                    // SetChanges at the end of this case do not run for the story pair.
                    return;
                  }
                  else
                  {
                    // Each branch below sets level_id and type on this new row and draws the
                    // matching icon; a toolbar button with no branch throws, and the outer catch
                    // logs it.
                    targetrow = cdata.devices.NewdevicesRow();
                    targetrow.address = localfa;

                    if (seldev == HOCHIKIToolStripButton)
                    {
                      targetrow.level_id = PH_ROUTER_ID_STRING;
                      targetrow.type = ZBUSBase.GetTypeStringByCode(DEVICES.HOCHIKI_LC);
                      target.SetDevice(adr, DEVICES.HOCHIKI_LC);
                    }
                    else
                        if (seldev == RemoteTableToolStripButton)
                        {
                            targetrow.level_id = PH_ROUTER_ID_STRING;
                            targetrow.type = ZBUSBase.GetTypeStringByCode(DEVICES.REMOTE_TABLE);
                            target.SetDevice(adr, DEVICES.REMOTE_TABLE);
                        }
                        else
                    // если выбрано устройство Гермес 
                      if (seldev == HermesHSBIToolStripButton)
                      {
                        targetrow.level_id = PH_ROUTER_ID_STRING;
                        targetrow.type = ZBUSBase.GetTypeStringByCode(DEVICES.FEM_GAS);
                        
                        target.SetDevice(adr, DEVICES.FEM_GAS);
                        // The fire-module types start on the latest firmware number MainForm
                        // reports for that type.
                        NumPR = MainForm.GetLastNumPr(false, DEVICES.FEM_GAS);
                      }
                      else
                        if (seldev == PoseidonHSBIToolStripButton)
                        {
                          targetrow.level_id = PH_ROUTER_ID_STRING;
                          targetrow.type = ZBUSBase.GetTypeStringByCode(DEVICES.FEM_WATER);
                         
                          target.SetDevice(adr, DEVICES.FEM_WATER);
                          NumPR = MainForm.GetLastNumPr(false, DEVICES.FEM_WATER);
                        }
                        else
                          if (seldev == FoamHSBIToolStripButton)
                          {
                            targetrow.level_id = PH_ROUTER_ID_STRING;
                            targetrow.type = ZBUSBase.GetTypeStringByCode(DEVICES.FEM_FOAM);
                           
                            target.SetDevice(adr, DEVICES.FEM_FOAM);
                            NumPR = MainForm.GetLastNumPr(false, DEVICES.FEM_FOAM);
                          }
                          else
                            if (seldev == AMOutVoltageToolStripButton)
                            {
                              targetrow.level_id = PH_ROUTER_ID_STRING;
                              targetrow.type = ZBUSBase.GetTypeStringByCode(DEVICES.PH_OUTPUT_VOLTAGE);
                              target.SetDevice(adr, DEVICES.PH_OUTPUT_VOLTAGE);
                            }
                            else
                              if (seldev == AMOutRelayToolStripButton)
                              {
                                targetrow.level_id = PH_ROUTER_ID_STRING;
                                targetrow.type = ZBUSBase.GetTypeStringByCode(DEVICES.PH_OUTPUT_RELAY);
                                target.SetDevice(adr, DEVICES.PH_OUTPUT_RELAY);
                              }
                              else
                                if (seldev == AMInputToolStripButton)
                                {
                                  targetrow.level_id = PH_ROUTER_ID_STRING;
                                  targetrow.type = ZBUSBase.GetTypeStringByCode(DEVICES.PH_INPUT);
                                  target.SetDevice(adr, DEVICES.PH_INPUT);
                                }
                                else
                                  if (seldev == BUNSToolStripButton)
                                  {
                                    targetrow.level_id = PH_ROUTER_ID_STRING;
                                    targetrow.type = ZBUSBase.GetTypeStringByCode(DEVICES.PUMP_STATION_6);
                                    target.SetDevice(adr, DEVICES.PUMP_STATION_6);
                                  }
                                  else
                                    if (seldev == AdapterNStripButton)
                                    {
                                      
                                      targetrow.level_id = PH_ROUTER_ID_STRING;
                                      targetrow.type = ZBUSBase.GetTypeStringByCode(DEVICES.MODBUS_ADAPTER_RO);
                                      target.SetDevice(adr, DEVICES.MODBUS_ADAPTER_RO);
                                    }
                                    else
                                        if (seldev == AdapterKStripButton)
                                        {
                                            targetrow.level_id = PH_ROUTER_ID_STRING;
                                            targetrow.type = ZBUSBase.GetTypeStringByCode(DEVICES.MODBUS_ADAPTER_RW);
                                            target.SetDevice(adr, DEVICES.MODBUS_ADAPTER_RW);
                                        }
                                        else
                                            if (seldev == AdapterMBStripButton)
                                            {
                                                targetrow.level_id = PH_ROUTER_ID_STRING;
                                                targetrow.type = ZBUSBase.GetTypeStringByCode(DEVICES.MODBUS_ADAPTERMB_RW);
                                                target.SetDevice(adr, DEVICES.MODBUS_ADAPTERMB_RW);
                                            }
                                            else
                                              throw (new Exception());
                  }
                }
                // The row goes into the table only after its type and firmware are set, then is
                // accepted so it counts as unchanged, and the title is marked as modified.
                targetrow.NumPR = NumPR;
                cdata.devices.AdddevicesRow(targetrow);
                cdata.devices.AcceptChanges();
                SetChanges();
                PelreVikMain.AddUserLogEntry("FireRouterForm: создано устройство " + targetrow.type + " по адресу " + targetrow.address.ToString());
                break;
              }
            // Leaves placement mode only on the slave panel, unchecks every plain toolbar button
            // and forgets the chosen type.
            case DevicePanel.DeviceActions.RESET_SELECTION:
              {
                SlaveDevicePanel.SelectionMode = false;
                foreach (Object obj in DeviceToolStrip.Items)
                {
                  // Comparing the exact type name skips separators; a subclass of ToolStripButton
                  // would be skipped as well.
                  if (obj.GetType().Name == "ToolStripButton")
                    ((ToolStripButton)obj).Checked = false;
                }
                seldev = null;
                this.Invalidate(true);
                PelreVikMain.AddUserLogEntry("FireRouterForm: сброс режима выделения устройства");
                break;
              }
            // Asks for a new firmware number and applies it only when the dialog returns OK and
            // the value actually differs, then rebuilds the whole panel through UpdateData.
            case DevicePanel.DeviceActions.CHANGE_PR: // изменить версию прошивки
              {

                // получаем значение
                targetrow = cdata.devices.FindByaddress(localfa);
                if (targetrow != null)
                {
                  DEVICES targettype = ZBUSBase.GetCodeByTypeString(targetrow.type);
                  ChangeViewPrForm changeForm = new ChangeViewPrForm(targettype, targetrow.NumPR);
                  if ((changeForm.ShowDialog() == DialogResult.OK) && (changeForm.oldPr != changeForm.newPr))
                  {
                    targetrow.NumPR = changeForm.newPr;
                    PelreVikMain.AddUserLogEntry(String.Format("Произошло изменение версии прошивки {0}  {1:x} с {2} на {3}", targetrow.type, localfa, changeForm.oldPr, changeForm.newPr));
                    cdata.devices.AcceptChanges();
                    SetChanges();
                    this.Invalidate(true);
                    UpdateData();
                  }
                }
                break;
              }  
            case DevicePanel.DeviceActions.NONE: // в данном порту не оборудование
              {
                break;
              }
          }
          // Redraws the touched cell through a simulated click with DrawOnly set; for a deleted or
          // detached row the picture box keeps its default type, so the cell shows as empty.
          if (targetrow != null)
          {
            SlaveDevicePanel.DrawOnly = true;
            DevicePictureBox picturB = new DevicePictureBox((byte)adr);
            if (targetrow.RowState != DataRowState.Detached && targetrow.RowState != DataRowState.Deleted)
            {
              picturB.DeviceType = ZBUSBase.GetCodeByTypeString(targetrow.type);
            }
            SlaveDevicePanel.devpb_MouseClick(picturB, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
            SlaveDevicePanel.DrawOnly = false;
          }
        }
        else//панель Коммутаторов
        {
          // Commutator cells store rows in ph_Commutator instead of devices, always at
          // commutator_address = adr + 64.
          switch (action)
          {
            case DevicePanel.DeviceActions.CREATE: // создание устройства
              {
                if (seldev != null)
                {
                  targetComRow = cdata.ph_Commutator.Newph_CommutatorRow();
                  targetComRow.address = fulladr;
                  // Cell 3 is stored as commutator_address 67; the byte cast caps what fits.
                  targetComRow.commutator_address =(byte) (adr+64);
                  target.SetDevice(adr, DEVICES.ZEUS_PANEL);
                  cdata.ph_Commutator.Addph_CommutatorRow(targetComRow);
                  cdata.ph_Commutator.AcceptChanges();
                  SetChanges();
                  PelreVikMain.AddUserLogEntry(String.Format("FireRouterForm: создан коммутатор для платы {0}  по адресу {1}", targetComRow.address, targetComRow.commutator_address));
                }
                break;
              }
            case DevicePanel.DeviceActions.DELETE: // удаление устройства
              {
                // Only the first matching row is removed, after a confirmation prompt.
                CommutatorRows = (CfgDataSet.ph_CommutatorRow[])cdata.ph_Commutator.Select(String.Format("address={0} AND commutator_address={1}", fulladr, adr+64));
                if ((CommutatorRows != null) && (CommutatorRows.Length > 0))
                {
                  // спрашиваем удаление
                  DialogResult rslt = MessageBox.Show("Удалить коммутатор?", "Предупреждение",
                     MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                  if (rslt == DialogResult.Yes)
                  {
                    DeleteCommutator(CommutatorRows[0], target);
                    PelreVikMain.AddUserLogEntry("FireRouterForm: удален коммутатор с адреса " + (adr + 64).ToString());
                    CommutatorDevicePanel.SetErrorColor(adr, 0);
                  }
                  this.Invalidate(true);
                }
                break;
              }
            // Unlike the slave-panel reset, this one clears placement mode on both panels.
            case DevicePanel.DeviceActions.RESET_SELECTION:
              {
                SlaveDevicePanel.SelectionMode = false;
                CommutatorDevicePanel.SelectionMode = false;
                foreach (Object obj in DeviceToolStrip.Items)
                {
                  if (obj.GetType().Name == "ToolStripButton")
                    ((ToolStripButton)obj).Checked = false;
                }
                seldev = null;
                this.Invalidate(true);
                PelreVikMain.AddUserLogEntry("FirwRiouterForm: сброс режима выделения устройства");
                break;
              }
            case DevicePanel.DeviceActions.VIEW: // отображение формы конфигурации
              {
                // Viewing marks the cell's number in red and opens the commutator editor on the
                // first matching row.
                CommutatorRows = (CfgDataSet.ph_CommutatorRow[])cdata.ph_Commutator.Select(String.Format("address={0} AND commutator_address={1}", fulladr, adr + 64));
                if ((CommutatorRows != null) && (CommutatorRows.Length > 0))
                {
                  // раскрашиваем
                  target.SetFontColor(adr, Color.Red);
                  UpdateCommutatorData(CommutatorRows[0]);
                  PelreVikMain.AddUserLogEntry("PHNetForm: просмотр настроек коммутатора  по адресу " + (adr + 64).ToString());
                }
                break;
              }
            
            case DevicePanel.DeviceActions.NONE: // в данном порту не оборудование
              {
                break;
              }
          }
          if (targetrow != null)
          {
            CommutatorDevicePanel.DrawOnly = true;
            DevicePictureBox picturB = new DevicePictureBox((byte)adr);
            if (targetrow.RowState != DataRowState.Detached && targetrow.RowState != DataRowState.Deleted)
            {
              picturB.DeviceType = ZBUSBase.GetCodeByTypeString(targetrow.type);
            }
            CommutatorDevicePanel.devpb_MouseClick(picturB, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
            CommutatorDevicePanel.DrawOnly = false;
          }
        }
        //обновляем данные
        this.Invalidate(true);
      }
      catch (Exception ex)
      {
        // Catches everything, including the deliberate throw for an unknown toolbar button and any
        // null dereference, and only logs it.
        PelreVikMain.AddException(ex);
      }
    }

    /// <summary>
    /// обработчик события - выбор устройства из toolstrip  
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void AddDeviceToolStripButton_Click(object sender, EventArgs e)
    {
      // определяем кнопку
      ToolStripButton current_button = (ToolStripButton)sender;
      // With CheckOnClick, the button's Checked state has already toggled when Click fires, so
      // Checked means the user just selected this type.
      if (current_button.Checked)
      // если выбран тип устройства
      {
        // сбрасываем остальные кнопки
        foreach (Object obj in DeviceToolStrip.Items)
        {
          if (obj.GetType().Name == "ToolStripButton")
          {
            ToolStripButton button = (ToolStripButton)obj;
            if (button != current_button)
            {
              button.Checked = false;
            }
          }
        }

        // The chosen button identifies the device type; CREATE compares seldev against each button
        // field.
        seldev = (ToolStripButton)current_button;
        PelreVikMain.AddUserLogEntry(" AddDeviceToolStripButton_Click " + current_button.Text);

      }
      else
      {
        seldev = null;
      }
      // ждем события в слейвах
      int e_index = DeviceToolStrip.Items.IndexOfKey("toolStripSeparator1");
      // Buttons placed before the separator named toolStripSeparator1 arm the slave panel; items
      // after it arm the commutator panel and turn the slave panel's placement mode off.
      if (DeviceToolStrip.Items.IndexOf(current_button) < e_index)
      {
        if(current_button.Checked)
          SlaveDevicePanel.SelectionMode = true;
        else
          SlaveDevicePanel.SelectionMode = false;
      }
      else
      {
        if (current_button.Checked)
          CommutatorDevicePanel.SelectionMode = true;
        else
          CommutatorDevicePanel.SelectionMode = false;
        SlaveDevicePanel.SelectionMode = false;
      }
    }

    /// <summary>
    /// обработчик события изменения значения адреса
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void AddressNumericUpDown_ValueChanged(object sender, System.EventArgs e)
    {
      // получаем запись 
      CfgDataSet.devicesRow row = cdata.devices.FindByaddress(fulladr);
      // нет записи - выходим
      if (row == null)
        return;
      // Reached only after the router row exists; the early return above covers the constructor's
      // own Value assignment.
      PelreVikMain.AddUserLogEntry("FireRouterForm: попытка изменения адреса");
      // новая запись - меняем адрес
      // спрашиваем
      if (MessageBox.Show("ВНИМАНИЕ: при смене адреса будут удалены все устройства, \r\n" +
        "подчиненные панели со старым адресом.\r\nПродолжить?", "Предупреждение", MessageBoxButtons.YesNoCancel,
        MessageBoxIcon.Warning) == DialogResult.Yes)
      {
        // Replaces only the low byte. For example, fulladr 0x0203 with a new value of 7 gives
        // 0x0207; any other device already at that address is deleted below after a notice.
        UInt64 newa = (fulladr & ~(UInt64)0xFF) + (UInt64)AddressNumericUpDown.Value;
        CfgDataSet.devicesRow rowdel = cdata.devices.FindByaddress(newa);
        if (rowdel != null)
        {
          MessageBox.Show("Внимание: удалено устройство \"" + rowdel.type + "\" по адресу " + newa.ToString(),
            "Информация", MessageBoxButtons.OK, MessageBoxIcon.Warning);
          rowdel.Delete();
          this.Invalidate(true);
        }
        // Changing the primary key moves the router row itself; slave rows are not moved and are
        // removed by the loop that follows.
        row.address = newa;
        // чистим виртуальные ячейки 
        for (int i = 1; i < (SlaveDevicePanel.ColumnCount * SlaveDevicePanel.RowCount) + 1; i++)
        {
          SlaveDevicePanel.SetDevice(i, DEVICES.UNKNOWN);
          // DeleteDevice builds addresses from fulladr, which still holds the old router address
          // here, so it removes the slaves of the old address; fulladr is updated only after this
          // loop.
          DeleteDevice(i);
        }
        curadr = (int)(newa & 0xFF);
        fulladr = newa;
        SetChanges();
        PelreVikMain.AddUserLogEntry("FireRouterForm: адрес изменен");
      }
      else
      {
        // Detaching the handler while restoring curadr stops the reset from running this handler
        // again and asking a second time. Both No and Cancel end here.
        AddressNumericUpDown.ValueChanged -= AddressNumericUpDown_ValueChanged;
        AddressNumericUpDown.Value = (Decimal)curadr;
        AddressNumericUpDown.ValueChanged += AddressNumericUpDown_ValueChanged;
        PelreVikMain.AddUserLogEntry("FireRouterForm: отказ от изменения адреса");
      }
    }

    /// <summary>
    /// заполнение компонентов данными - слейвы
    /// </summary>
    private void UpdateData()
    {

      // Requires the router row created in FireRouterForm_Shown; without it the next line throws.
      // Setting the description text raises TextChanged, which writes it back and marks the form
      // modified.
      CfgDataSet.devicesRow newrow = cdata.devices.FindByaddress(fulladr);
      DescriptionTextBox.Text = newrow.Description;

      CfgDataSet.devicesRow targetrow=null;
      CfgDataSet.tcp_ipRow tcp_row=null;
      // The broadcast list is rebuilt from scratch on each refresh.
      exsistAdress.Clear();
      List<UInt32> ipRepeat=null;
      
      // заполнение компонента SlaveDevicePanel значениями из DataTable
      // определяем значения адресов ethernet устройств и проверяем нет ли повторяющихся адресов
      if (DeviceType == DEVICES.PH_E_ROUTER)
      {
        // Error bookkeeping runs only for PH_E_ROUTER: it collects this router's slaves, then
        // updates both errorIP bits.
        devList = new List<CfgDataSet.devicesRow>();
        for (int i = 1; i <= SlaveDevicePanel.RowCount * SlaveDevicePanel.ColumnCount; i++)
        {
          UInt64 slaveadr = ((UInt64)fulladr << 8) + (UInt64)i;
          // получаем профиль по адресу
          targetrow = cdata.devices.FindByaddress(slaveadr);
          if (targetrow != null)
          {
            devList.Add(targetrow);
          }
        }
        // Any duplicate IP in the whole dataset sets bit 0; an empty result clears it.
        ipRepeat = MainForm.CountIPEqualOneAdr(cdata);
        if (ipRepeat.Count > 0)
        {
          if (errorIP % 2 == 0)
          {
            errorIP++;
          }
        }
        else
        {
          if (errorIP % 2 == 1)
          {
            errorIP--;
          }
        }
        // Fills exsistAdress from this router's slaves; more than six entries sets bit 1, six or
        // fewer clears it.
        MainForm.broadcastListForming(cdata, fulladr, devList, exsistAdress);

        if (exsistAdress.Count > 6)
        {
          if (errorIP / 2 % 2 == 0)
          {
            errorIP += 2;
          }
        }
        else
        {
          if (errorIP / 2 % 2 == 1)
          {
            errorIP -= 2;
          }
        }
      }
      // Redraws each cell from the dataset: empty cells become UNKNOWN in black; occupied cells
      // get their type, optional IP and mask text, and a red number when configuration data exists
      // for them.
      for (int i = 1; i <= SlaveDevicePanel.RowCount * SlaveDevicePanel.ColumnCount; i++)
      {
        UInt64 slaveadr = ((UInt64)fulladr << 8) + (UInt64)i;
        // Per-cell error bits: 0x01 duplicate upper IP, 0x02 upper address and gateway fail
        // isAdrAndShlus, 0x04 upper address is not unicast, and 0x08, 0x10 and 0x20 the same three
        // checks for the lower interface of a nested PH_E_ROUTER. For example, a duplicate address
        // with a bad gateway gives 0x03.
        UInt32 ownErrorMask = 0;
        // получаем профиль по адресу
        targetrow = cdata.devices.FindByaddress(slaveadr);
        if (targetrow != null)
        {
          DEVICES ownType = ZBUSBase.GetCodeByTypeString(targetrow.type);

          // Only slaves with their own tcp_ip row take part in the IP checks; the others keep mask
          // 0.
          tcp_row = cdata.tcp_ip.FindByaddress(slaveadr);
          List<String> dopStrings = new List<String>();
          if (tcp_row != null)
          {
            if (DeviceType == DEVICES.PH_E_ROUTER)
            {
              dopStrings.Add(tcp_row.IPAdres);
              dopStrings.Add(tcp_row.Maska);
              if ((ipRepeat != null) && (ipRepeat.Contains(tcp_row.IPValue)))
              {
                ownErrorMask += 0x0001;
              }
              bool flg = MainForm.isAdrAndShlus(tcp_row.IPAdres, tcp_row.Maska, tcp_row.Shlus);
              if (!flg)
              {
                ownErrorMask += 0x0002;
              }
              bool flg1, flg2;
              List<uint> broadList = new List<uint>();
              // The list of broadcast addresses across the whole dataset is rebuilt for each slave
              // that has a tcp_ip row.
              MainForm.AllbroadcastListForming(cdata, broadList);
              flg = MainForm.isAdrUnicast(tcp_row.IPAdres, tcp_row.Maska, tcp_row.Shlus, broadList, out flg1);
              if (!flg)
              {
                ownErrorMask += 0x0004;
              }
              // Only a nested router has the second, lower set of addresses, which is checked the
              // same way under bits 0x08 to 0x20.
              if (ownType == DEVICES.PH_E_ROUTER)
              {
                UInt32 value=MainForm.GetUintIP(tcp_row.IpAdresDown);
                if ((ipRepeat != null) && (ipRepeat.Contains( value)))
                {
                  ownErrorMask += 0x0008;
                }
                flg = MainForm.isAdrAndShlus(tcp_row.IpAdresDown, tcp_row.MaskaDown, tcp_row.ShlusDown);
                if (!flg)
                {
                  ownErrorMask += 0x0010;
                }
                flg=MainForm.isAdrUnicast(tcp_row.IpAdresDown, tcp_row.MaskaDown, tcp_row.ShlusDown, broadList,out flg2);
                if (!flg)
                {
                  ownErrorMask += 0x0020;
                }
              }

            }
          }
          SlaveDevicePanel.SetDevice(i, ownType, dopStrings);
          // если есть в БД архив, ставить красный цвет цифр
          if (IsData(ownType, slaveadr))
          {
            SlaveDevicePanel.SetFontColor(i, Color.Red);
          }
          else
          {
            SlaveDevicePanel.SetFontColor(i, Color.Black);
          }
        }
        else
        {
          SlaveDevicePanel.SetDevice(i, DEVICES.UNKNOWN);
          SlaveDevicePanel.SetFontColor(i, Color.Black);
        }
        // Runs for empty cells too, so a cleared cell also loses any earlier error marking.
        SlaveDevicePanel.SetErrorColor(i, ownErrorMask);
      }

      // Writing the same number back does not raise ValueChanged; a different one would go through
      // the re-addressing prompt.
      this.AddressNumericUpDown.Value = curadr;
      // включаем/выключаем интерфейс TCP/IP
      if (DeviceType == DEVICES.PH_E_ROUTER)
      {
        TcpInterfaceEnabled(true);
        // The Leave handlers reuse this row for the router's own network settings and create one
        // when the lookup finds none.
        b_tcp_row = cdata.tcp_ip.FindByaddress(fulladr);
        SetTcpValueDown(ipAddressControl4, ipAddressControl3, ipAddressControl2, null, null);
        SetTcpValue(ipAddressControl1, ipMaskrdControl2, ipMaskrdControl3, numericUpDown1, numericUpDown2);
        // Publishes the two errorIP bits to the panel after all cells have been drawn.
        SlaveDevicePanel.SetErrorColor(errorIP);
      }
      else
      {
        TcpInterfaceEnabled(false);
      }

      // Заполнение компонента CommutatorDevicePanel значениями из DataTable 

      if(DeviceType == DEVICES.PH_E_ROUTER)
      {
        // The commutator page is added or removed on each refresh, so switching DeviceType and
        // calling UpdateData again changes the visible tabs.
        if (!HardwareTabControl.Controls.ContainsKey("CommSysTabPage"))
        {
          HardwareTabControl.Controls.Add(CommSysTabPage);
        }

        CfgDataSet.ph_CommutatorRow[] CommutatorRows = null;
        CfgDataSet.ph_CommutatorRow CommutatorRow = null;

        for (int i = 1; i <= 20; i++)
        {

          // Scans the 20 commutator cells; cell i is matched on commutator_address i + 64 under
          // this router.
          CommutatorRows = (CfgDataSet.ph_CommutatorRow[])cdata.ph_Commutator.Select(String.Format("commutator_address={0} AND address= {1}", (UInt64)(i + 64), fulladr));
          if ((CommutatorRows != null) && (CommutatorRows.Length > 0))
          {
            CommutatorRow = CommutatorRows[0];
          }
          else
          {
            CommutatorRow=null;
          }
          
          if (CommutatorRow != null)
          {
            DEVICES ownType = DEVICES.ZEUS_PANEL;

            CommutatorDevicePanel.SetDevice(i, ownType);
          }
          else
          {
            CommutatorDevicePanel.SetDevice(i, DEVICES.UNKNOWN);
          }
        }
      }
      else
      {
        if (HardwareTabControl.Controls.ContainsKey("CommSysTabPage"))
        {
          HardwareTabControl.Controls.RemoveByKey("CommSysTabPage");
        }
      }
      this.Invalidate(true);
    }
    /// <summary>
    /// видимость DEVICES интерфейса
    /// </summary>
    /// <param name="enabl"></param>
    public void TcpInterfaceEnabled(bool enabl)
    {
      // Shows and enables, or hides and disables, every network control and its label together;
      // nothing is cleared, so hidden controls keep their values.
      e_label1.Visible = enabl;
      e_label2.Visible = enabl;
      e_label3.Visible = enabl;
      e_label4.Visible = enabl;
      label4.Visible = enabl;
      label3.Visible = enabl;
      label2.Visible = enabl;
      e_label5.Visible = enabl;
      e_label6.Visible = enabl;
      ipAddressControl1.Visible = enabl;
      ipAddressControl2.Visible = enabl;
      ipAddressControl3.Visible = enabl;
      ipAddressControl4.Visible = enabl;
      ipMaskrdControl2.Visible = enabl;
      ipMaskrdControl3.Visible = enabl;
      numericUpDown1.Visible = enabl;
      numericUpDown2.Visible = enabl;
      ipAddressControl1.Enabled = enabl;
      ipAddressControl2.Enabled = enabl;
      ipAddressControl3.Enabled = enabl;
      ipAddressControl4.Enabled = enabl;
      ipMaskrdControl2.Enabled = enabl;
      ipMaskrdControl3.Enabled = enabl;
      numericUpDown1.Enabled = enabl;
      numericUpDown2.Enabled = enabl;
    }

    /// <summary>
    /// редактирование Dataset - события 
    /// </summary>
    public void SetChanges()
    {
      // Trimming before appending keeps exactly one asterisk. For example, a title ending in 'cfg'
      // becomes 'cfg*', and a second call leaves 'cfg*' unchanged.
      this.Text = this.Text.TrimEnd("*".ToCharArray()) + "*";
      // проверяем - работаем локально или как часть другой формы
      if (isindependent)
      {
        // An independent form accepts every pending change at once, so later RowState checks see
        // unchanged rows; an embedded form leaves them to the caller.
        cdata.AcceptChanges();
      }
    }

    /// <summary>
    /// проверка на наличие архива конфигурации слейва в dataset
    /// </summary>
    /// <param name="devtype"></param>
    /// <returns></returns>
    private bool IsData(DEVICES devtype, UInt64 address)
    {
      // Reports whether the type's own detail table holds a row at this address; UpdateData uses
      // the result to paint the cell number red. Types not listed, and the explicitly listed panel
      // and adapter types, always return false.
      switch (devtype)
      {
        case DEVICES.FEM_GAS:
        case DEVICES.FEM_WATER:
        case DEVICES.FEM_FOAM:
        case DEVICES.FEM_STORY:

          if (cdata.ph_mapt.FindByaddress(address) != null)
            return true;
          else
            return false;

        case DEVICES.HOCHIKI_LC:
          if (cdata.ph_lc.FindByaddress(address) != null)
            return true;
          else
            return false;
  
        case DEVICES.PH_INPUT:
          if (cdata.ph_amin.FindByaddress(address) != null)
            return true;
          else
            return false;
    
        case DEVICES.PH_OUTPUT_VOLTAGE:
        case DEVICES.PH_OUTPUT_RELAY:
          if (cdata.ph_amout.FindByaddress(address) != null)
            return true;
          else
            return false;

        case DEVICES.PUMP_STATION_6:
        case DEVICES.PUMP_STATION_3:
          if (cdata.ph_buns.FindByaddress(address) != null)
            return true;
          else
            return false;
        case DEVICES.REMOTE_TABLE:
          // A remote table counts as configured when its first pair entry exists.
          if (cdata.vt_pair.FindByaddresspair_number(address,1) != null)
            return true;
          else
            return false;

        case DEVICES.PH_PANEL:
        case DEVICES.PHE_PANEL:
        case DEVICES.ZEUS_AOB:
        case DEVICES.COMMUTATOR:
        case DEVICES.ZEUS_PANEL:
        case DEVICES.ZEUS_RELAY_BOARD_4:
        case DEVICES.MODBUS_ADAPTER_RO:
        case DEVICES.PH_C_PANEL:
        case DEVICES.PH_E_PANEL:
        default:
          return false;
      }
    }
    /// <summary>
    /// сброс выделения ячейки 
    /// </summary>
    private void RemoveToolStripSelection()
    {
      // Clears only the toolbar state and the slave panel's cursor; placement mode on the panels
      // is left as it is.
      foreach (Object obj in DeviceToolStrip.Items)
      {
        if (obj.GetType().Name == "ToolStripButton")
          ((ToolStripButton)obj).Checked = false;
      }
      seldev = null;
      SlaveDevicePanel.Cursor = Cursors.Default;
    }

    /// <summary>
    /// обновление данных информационных полей выбранного устройства
    /// </summary>
    /// <param name="type"></param>
    /// <param name="fadr"></param>
    /// <param name="adr"></param>
    /// <param name="NumPR"></param>
    private void UpdateDeviceData(DEVICES type, UInt64 fadr, int adr, UInt32 NumPR)
    {
      // Opens the editor that fits the device type and firmware. Each branch merges cdata into the
      // editor's own dataset, accepts it and shows it modally. On OK, some branches replace cdata
      // with a full copy of the editor's data while others merge the editor's data back; flChange
      // then triggers a recount of the cell's IP errors.
      bool flChange = false;

      switch (type)
      {
          
        case DEVICES.MODBUS_ADAPTER_RW:
            {
                // Both adapter types use the same editor; only the type passed to it differs.
                ModBusAdapterForm oadaptform = new ModBusAdapterForm(fadr, type, false);
                if (DeviceType == DEVICES.PH_E_ROUTER) { oadaptform.IsEForm = true; }
                else { oadaptform.IsEForm = false; }
                oadaptform.TargetFile = filename;

                oadaptform.DeviceData.Merge(cdata);
                if (oadaptform.ShowDialog() != DialogResult.OK)
                    break;
                // cdata becomes a new object here, so the slave panel is pointed at it on the next
                // line.
                cdata = (CfgDataSet)oadaptform.DeviceData.Copy();
                SlaveDevicePanel.DeviceData = cdata;
                cdata.AcceptChanges();
                SetChanges();
                flChange = true;
                break;
            }
            case DEVICES.MODBUS_ADAPTERMB_RW:
            {
                ModBusAdapterForm oadaptform = new ModBusAdapterForm(fadr, type, false);
                if (DeviceType == DEVICES.PH_E_ROUTER) { oadaptform.IsEForm = true; }
                else { oadaptform.IsEForm = false; }
                oadaptform.TargetFile = filename;

                oadaptform.DeviceData.Merge(cdata);
                if (oadaptform.ShowDialog() != DialogResult.OK)
                    break;
                cdata = (CfgDataSet)oadaptform.DeviceData.Copy();
                SlaveDevicePanel.DeviceData = cdata;
                cdata.AcceptChanges();
                SetChanges();
                flChange = true;
                break;
            }
        case DEVICES.FEM_GAS:
        case DEVICES.FEM_WATER:
        case DEVICES.FEM_FOAM:
          {
            CfgDataSet oDataSet = null;
            FemForm oFemForm = null;
            // Firmware 23 selects the PRM23 editor; every other number, including 0, uses the
            // PRM24 editor, which also receives the number itself.
            switch (NumPR)
            {
              case 23:
                PRM23.FEMForm oFemForm23 = new PRM23.FEMForm(fadr, false, isindependent, type);
                oFemForm23.DenyAddressEdit();
                oFemForm23.TargetFile = filename;
                oDataSet = oFemForm23.DeviceData;
                oFemForm = oFemForm23;
                break;
              default:
                PRM24.FEMForm oFemForm24 = new PRM24.FEMForm(fadr, false, isindependent, type);
                oFemForm24.DenyAddressEdit();
                oFemForm24.NumPr = NumPR;
                oFemForm24.TargetFile = filename;
                oDataSet = oFemForm24.DeviceData;
                oFemForm = oFemForm24;
                break;

            }

            // Merged and accepted before the editor is shown, so edits inside the dialog are the
            // only pending changes it holds.
            oDataSet.Merge(cdata);
            oDataSet.AcceptChanges();
            
            // проверка - если форма обслуживает PH_E_ROUTER
            if (DeviceType == DEVICES.PH_E_ROUTER) { oFemForm.IsEForm = true; }
            else { oFemForm.IsEForm = false; }

            if (oFemForm.ShowDialog() != DialogResult.OK)
              break;
            // меняем на новый dataset
            cdata = (CfgDataSet)oDataSet.Copy();
            // Replaced by a copy after OK; the slave panel is re-pointed to the new object.
            SlaveDevicePanel.DeviceData = cdata;
            SetChanges();
            flChange = true;
            break;
          }
        case DEVICES.FEM_STORY:
          {
            // The story editor's data is merged back into cdata, so the existing object and the
            // panel's reference both stay valid.
            FEMStoryForm oStoryForm = new FEMStoryForm(fadr, false, isindependent);
            // проверка - если форма обслуживает PH_E_ROUTER
            if (DeviceType == DEVICES.PH_E_ROUTER) { oStoryForm.IsEForm = true; }
            else { oStoryForm.IsEForm = false; }
            oStoryForm.DenyAddressEdit();
            oStoryForm.TargetFile = filename;
            oStoryForm.DeviceData.Merge(cdata);
            oStoryForm.DeviceData.AcceptChanges();
            if (oStoryForm.ShowDialog() != DialogResult.OK)
              break;
            // добавляем в наш dataset
            cdata.Merge(oStoryForm.DeviceData);
            //внутренний dataset не меняем
            SetChanges();
            flChange = true;
            break;
          }
        case DEVICES.HOCHIKI_LC:
          {
            HOCHIKILCForm oHoch = new HOCHIKILCForm(fadr, false, isindependent);

            // проверка - если форма обслуживает PH_E_ROUTER
            if (DeviceType == DEVICES.PH_E_ROUTER) { oHoch.IsEForm = true; }
            else { oHoch.IsEForm = false; }
            
            oHoch.DenyAddressEdit();
            oHoch.TargetFile = filename;
            oHoch.DeviceData.Merge(cdata);
            oHoch.DeviceData.AcceptChanges();
            if (oHoch.ShowDialog() != DialogResult.OK)
              break;
            // меняем на новый dataset
            cdata = (CfgDataSet)oHoch.DeviceData.Copy();
            SlaveDevicePanel.DeviceData = cdata;
            SetChanges();
            flChange = true;
            break;
          }
        case DEVICES.UNITEST_LC:
          {
            // This branch checks DeviceType against the panel types rather than PH_E_ROUTER when
            // setting IsEForm.
            UNITESTLCForm lc = new UNITESTLCForm(fadr, false, false);

            // проверка - если форма обслуживает PH_E_PANEL
            if (DeviceType == DEVICES.PH_E_PANEL || DeviceType == DEVICES.PHE_E_PANEL)
                { lc.IsEForm = true; }
            else { lc.IsEForm = false; }

            lc.DenyAddressEdit();
            lc.TargetFile = filename;
 
           // A merge failure is logged and the dialog still opens with whatever data it holds.
           try
            {
                lc.DeviceData.Merge(cdata); // передача DataSet'a
            }
            catch (Exception ex)
            {
                PelreVikMain.AddException(ex);
            }
            lc.DeviceData.AcceptChanges();
            if (lc.ShowDialog() != DialogResult.OK)
              break;
            // меняем на новый dataset
            cdata = (CfgDataSet)lc.DeviceData.Copy();
            cdata.AcceptChanges();
            SetChanges();
            flChange = true;
            break;
          }
        case DEVICES.PH_INPUT:
          {
            AMInputForm oAMInputForm = null;
            // Firmware 1 uses the Ver1_0 editor; 2 and every other value use Ver2_0. The merge
            // back below casts on the same rule, so the two checks must stay in step.
            switch (NumPR)
            {
              case 1:
                Ver1_0.AMInputForm oInputForm10 = new Ver1_0.AMInputForm(fadr, false, isindependent);
                oInputForm10.DenyAddressEdit();
                oInputForm10.TargetFile = filename;
                oInputForm10.DeviceData.Merge(cdata);
                oInputForm10.DeviceData.AcceptChanges();
                oAMInputForm = oInputForm10;
                break;
              case 2:
              default:
                Ver2_0.AMInputForm oInputForm20 = new Ver2_0.AMInputForm(fadr, false, isindependent);
                oInputForm20.DenyAddressEdit();
                oInputForm20.TargetFile = filename;
                oInputForm20.DeviceData.Merge(cdata);
                oInputForm20.DeviceData.AcceptChanges();
                oAMInputForm = oInputForm20;
                break;
            }
            // проверка - если форма обслуживает PH_E_ROUTER
            if (DeviceType == DEVICES.PH_E_ROUTER) { oAMInputForm.IsEForm = true; }
            else { oAMInputForm.IsEForm = false; }
            if (oAMInputForm.ShowDialog() != DialogResult.OK)
              break;
            // меняем на новый dataset
            if (NumPR == 1)
            {
              cdata.Merge(((Ver1_0.AMInputForm)oAMInputForm).DeviceData);
            }
            else
            {
              cdata.Merge(((Ver2_0.AMInputForm)oAMInputForm).DeviceData);
            }
            SetChanges();
            flChange = true;
            break;
          }
        case DEVICES.PH_OUTPUT_VOLTAGE:
        case DEVICES.PH_OUTPUT_RELAY:
          {
            AMOutputForm oAMOutputForm= null;
            switch (NumPR)
            {
              case 1:
                Ver1_0.AMOutputForm oOutputForm10 = new Ver1_0.AMOutputForm(fadr, false, type);
                oOutputForm10.DenyAddressEdit();
                oOutputForm10.TargetFile = filename;
                oOutputForm10.DeviceData.Merge(cdata);
                oOutputForm10.DeviceData.AcceptChanges();
                oAMOutputForm = oOutputForm10;
                break;
              case 2:
              case 4:
              default:
                Ver2_0.AMOutputForm oOutputForm20 = new Ver2_0.AMOutputForm(fadr, false, type, false);
                // The Ver2_0 output editor receives the exact firmware number, for example 4, so
                // it can adapt to that variant.
                oOutputForm20.ModifiVer = NumPR;
                oOutputForm20.DenyAddressEdit();
                oOutputForm20.TargetFile = filename;
                oOutputForm20.DeviceData.Merge(cdata);
                oOutputForm20.DeviceData.AcceptChanges();
                oAMOutputForm = oOutputForm20;
                break;
            }

            // проверка - если форма обслуживает PH_E_ROUTER
            if (DeviceType == DEVICES.PH_E_ROUTER) { oAMOutputForm.IsEForm = true; }
            else { oAMOutputForm.IsEForm = false; }
            if (oAMOutputForm.ShowDialog() != DialogResult.OK)
              break;

            // меняем на новый dataset
            if (NumPR == 1)
            {
              cdata.Merge(((Ver1_0.AMOutputForm)oAMOutputForm).DeviceData);
            }
            else
            {
              cdata.Merge(((Ver2_0.AMOutputForm)oAMOutputForm).DeviceData);
            }
            SetChanges();
            flChange = true;
            break;
          }
        case DEVICES.PUMP_STATION_6:
        case DEVICES.PUMP_STATION_3:
          {
            BUNSForm oBunsForm = new BUNSForm(fadr, false, isindependent);
            // проверка - если форма обслуживает PH_E_ROUTER
            if (DeviceType == DEVICES.PH_E_ROUTER) { oBunsForm.IsEForm = true; }
            else { oBunsForm.IsEForm = false; }
            oBunsForm.DenyAddressEdit();
            oBunsForm.TargetFile = filename;
            oBunsForm.DeviceData.Merge(cdata);
            oBunsForm.DeviceData.AcceptChanges();
            if (oBunsForm.ShowDialog() != DialogResult.OK)
              break;
            // меняем на новый dataset
            cdata.Merge(oBunsForm.DeviceData);
            //внутренний dataset не меняем
            SetChanges();
            flChange = true;
            break;
          }
        case DEVICES.REMOTE_TABLE:
        {
            RemoteTableFormN remote = new RemoteTableFormN(fadr,  false);

            // проверка - если форма обслуживает PH_E_ROUTER
            if (DeviceType == DEVICES.PH_E_ROUTER) { remote.IsEForm = true; }
            else { remote.IsEForm = false; }
            // The remote-table editor is given a fixed master id string rather than this form's
            // PH_ROUTER_ID_STRING.
            remote.MasterIDString = "PH_PANEL_MASTER";

            remote.TargetFile = filename;
            remote.DeviceData.Merge(cdata);
            remote.DeviceData.AcceptChanges();
            if (remote.ShowDialog() == DialogResult.OK)
            {
              cdata.Merge(remote.DeviceData);
              //внутренний dataset не меняем
              SetChanges();
              flChange = true;
            }
            // Cleanup runs on OK and on cancel alike.
            remote.ClearForFormClosing();
            break;
        }
      }

      // The recount below runs only after OK and only when devList exists, which means DeviceType
      // was PH_E_ROUTER at the last UpdateData.
      if (flChange == true)
      {
          // Looks up the network row of the edited slave itself (fadr), not of this router.
          CfgDataSet.tcp_ipRow tcp_row = cdata.tcp_ip.FindByaddress(fadr);
          CfgDataSet.devicesRow targetrow =null;
          // заполнение компонента SlaveDevicePanel значениями из DataTable
          // определяем значения адресов ethernet устройств и проверяем нет ли повторяющихся адресов
          if (devList != null)
          {
            devList.Clear();
            for (int i = 1; i <= SlaveDevicePanel.RowCount * SlaveDevicePanel.ColumnCount; i++)
            {
              UInt64 slaveadr = ((UInt64)fulladr << 8) + (UInt64)i;
              // получаем профиль по адресу
              targetrow = cdata.devices.FindByaddress(slaveadr);
              if (targetrow != null)
              {
                devList.Add(targetrow);
              }
            }
            UInt32 errorMask = 0;
            // Unlike UpdateData, duplicates are counted per IP with the addresses that use it; two
            // or more users of the same IP set bit 0 of errorIP.
            SortedList<uint, AdrDouble> ipRepeat = MainForm.CountIPEqual(cdata);

            MainForm.broadcastListForming(cdata, fulladr, devList, exsistAdress);

            if (exsistAdress.Count > 6)
            {
              if (errorIP / 2 % 2 == 0)
              {
                errorIP += 2;
              }
              // Besides setting bit 1, this path warns the user right away that more than six
              // broadcast addresses exist.
              MessageBox.Show(errorB, "Предупреждение", MessageBoxButtons.OK, MessageBoxIcon.Warning);

            }
            else
            {
              if (errorIP / 2 % 2 == 1)
              {
                errorIP -= 2;
              }
            }

            List<String> dopStrings = new List<String>();
            if ((tcp_row != null) && (DeviceType == DEVICES.PH_E_ROUTER))
            {
              dopStrings.Add(tcp_row.IPAdres);
              dopStrings.Add(tcp_row.Maska);
              // When the slave's IP is in the duplicate list but fewer than two addresses use it,
              // bit 0 is cleared again.
              if (ipRepeat.ContainsKey(tcp_row.IPValue))
              {
                AdrDouble adrPair;
                ipRepeat.TryGetValue(tcp_row.IPValue, out adrPair);
                if ((adrPair != null) && (adrPair.AdrF.Count >= 2))
                {
                  errorMask++;
                  if (errorIP % 2 == 0)
                  {
                    errorIP++;
                  }
                }
                else
                {
                  if (errorIP % 2 == 1)
                  {
                    errorIP--;
                  }
                }
              }

              bool flg = MainForm.isAdrAndShlus(tcp_row.IPAdres, tcp_row.Maska, tcp_row.Shlus);
              if (!flg)
              {
                errorMask += 0x0002;
              }
              bool flg1;
              List<uint> broadList = new List<uint>();
              MainForm.AllbroadcastListForming(cdata, broadList);
              flg = MainForm.isAdrUnicast(tcp_row.IPAdres, tcp_row.Maska, tcp_row.Shlus, broadList, out flg1);
              if (!flg)
              {
                errorMask += 0x0004;
              }
            }
            else if (errorMask == 0)
            {
              // errorMask is still 0 on this path, so 0x0008 is set whenever the slave has no
              // network row or the form is not PH_E_ROUTER.
              errorMask += 0x0008;
            }
            // Only the edited cell's text and error marking are refreshed here, not the whole
            // grid.
            SlaveDevicePanel.SetDopText(adr, dopStrings);
            SlaveDevicePanel.SetErrorColor(adr, errorMask);
            SlaveDevicePanel.SetErrorColor(errorIP);
            

            this.Invalidate(true);
          }
      }
    }

    /// <summary>
    /// удаление подчиненного устройства - слейвы
    /// </summary>
    /// <param name="ownadr"></param>
    private void DeleteDevice(int ownadr)
    {
      // Removes the slave in cell ownadr together with its dependent rows: a Modbus adapter row, a
      // story device's partner row, or any devices nested one address byte below. It also keeps
      // devList and the errorIP bits current. Nothing happens when the cell is empty, but the form
      // is still marked modified.
      bool flRedraw = false;

      // Same scheme as elsewhere: router 0x0203 and cell 5 give 0x020305.
      UInt64 localfa = ((UInt64)fulladr << 8) + (UInt64)ownadr;
      // получаем строку
      CfgDataSet.devicesRow targetrow = cdata.devices.FindByaddress(localfa);

      CfgDataSet.tcp_ipRow row_tcp = cdata.tcp_ip.FindByaddress(localfa);
      CfgDataSet.modbus_adapterRow row_modBus = null;
      if (targetrow != null)
      {
        // Adapter types also own a row in modbus_adapter at the same address, which must go with
        // the device.
        if (GetString.isAdapterType(ZBUSBase.GetCodeByTypeString(targetrow.type)))
        {
          //modadapter
          row_modBus = cdata.modbus_adapter.FindByaddress(localfa);
          if (row_modBus != null)
            {
                row_modBus.Delete();
            }
        }
        // строка на удаление
        if ((devList != null) &&(devList.Contains( targetrow )))//если порт сейчас актуален
        {
          // Keeps the cached slave list in line with the table, so later broadcast recounts do not
          // include the removed row.
          devList.Remove(targetrow);
        }
        // для панели
        if (row_tcp != null)
        {
          // Recounts duplicate IPs while the row still exists and sets or clears bit 0 of errorIP;
          // flRedraw then pushes the new flags to the panel.
          SortedList<uint, AdrDouble> ipRepeat = MainForm.CountIPEqual(cdata);
          if (ipRepeat.ContainsKey(row_tcp.IPValue))
          {
            AdrDouble adrPair;
            ipRepeat.TryGetValue(row_tcp.IPValue, out adrPair);
            if ((adrPair != null) && (adrPair.AdrF.Count >= 2))
            {
              if (errorIP % 2 == 0)
              {
                errorIP++;
                flRedraw = true;
              }
            }
            else
            {
              if (errorIP % 2 == 1)
              {
                errorIP--;
                flRedraw = true;
              }
            }
          }
        }
        // этаж
        if (targetrow.type == ZBUSBase.GetTypeStringByCode(DEVICES.FEM_STORY))
        {
          // A story device is stored as two adjacent FEM_STORY rows; its partner is found by
          // counting the FEM_STORY rows between the router base address and this one.
          targetrow.Delete();
          SlaveDevicePanel.SetDevice(ownadr, ZBUS.DEVICES.UNKNOWN);
          SlaveDevicePanel.SetFontColor(ownadr, Color.Black);
          // убираем второй слейв
          String filter = "(address > " + String.Format("{0})", localfa & ~(UInt64)0xFF) +
            " AND (address < " + String.Format("{0})", localfa) +
            " AND (type = '" + ZBUSBase.GetTypeStringByCode(DEVICES.FEM_STORY) + "')";
          // With pairs at cells 1-2 and 4-5 under router 0x0203: deleting cell 4 counts 2 rows
          // (even), so the partner is cell 5; deleting cell 5 counts cells 1, 2 and 4 (3, odd), so
          // the partner is cell 4. This relies on each pair occupying two neighbouring cells.
          CfgDataSet.devicesRow[] rowsfind = (CfgDataSet.devicesRow[])cdata.devices.Select(filter);
          // номер слейва -    если четных, то адрес+1 иначе адрес-1
          if (rowsfind.Length % 2 == 0)
          {
            localfa++;
            ownadr++;
          }
          else
          {
            localfa--;
            ownadr--;
          }
          targetrow = cdata.devices.FindByaddress(localfa);
          if ((devList != null) && (devList.Contains(targetrow)))
          {
            devList.Remove(targetrow);
          }
          // The partner row is removed and its cell cleared too, so no half of a pair remains.
          targetrow.Delete();
          this.SlaveDevicePanel.SetDevice(ownadr, ZBUS.DEVICES.UNKNOWN);
        }
        else //не этаж
        {
          if (targetrow.type == ZBUSBase.GetTypeStringByCode(DEVICES.UNITEST_LC))//горизонтальный шлейф
          {
              // This type also needs its reserve references cleared from other rows before
              // removal.
              ZBUS.StaticFunction.DeleteRefReservDeviceKchU(cdata, targetrow);
          }
          targetrow.Delete();
       
          // чистим ячейку
          String filter = "(address > " + String.Format("{0})", localfa << 8) +
            " AND (address < " + String.Format("{0})", (localfa + 1) << 8);
          // Removes every device nested one byte below the slave. For 0x020305 that is any address
          // strictly between 0x02030500 and 0x02030600.
          CfgDataSet.devicesRow[] rowfind = (CfgDataSet.devicesRow[])cdata.devices.Select(filter);
          foreach (CfgDataSet.devicesRow delrow in rowfind)
          {
            delrow.Delete();
          }
          SlaveDevicePanel.SetDevice(ownadr, ZBUS.DEVICES.UNKNOWN);
          SlaveDevicePanel.SetFontColor(ownadr, Color.Black);
        }

        // The broadcast list is rebuilt only when it was over six entries, to see whether the
        // removal cleared bit 1.
        if (exsistAdress.Count > 6)
        {
          MainForm.broadcastListForming(cdata, fulladr, devList, exsistAdress);
          if ((exsistAdress.Count <= 6)&&(errorIP/2%2==1))
          {
            errorIP -= 2;
          }
        }
        // перерисовываем
        if (flRedraw)
        {
          SlaveDevicePanel.SetErrorColor(errorIP);
          this.Invalidate(true);
        }
      }
      SetChanges();
    }

    /// <summary>
    /// удаление коммутаторов на устройстве - 
    /// </summary>
    /// <param name="targetrow"></param>
    /// <param name="target"></param>
    private void DeleteCommutator(CfgDataSet.ph_CommutatorRow targetrow, DevicePanel target)
    {
      // Removes one commutator row and clears its cell; the cell index is commutator_address - 64,
      // so address 67 clears cell 3.
      bool flRedraw = false;

      int owndress = targetrow.commutator_address-64;
      if (targetrow != null)
      {
        targetrow.Delete();
        target.SetDevice(owndress, ZBUS.DEVICES.UNKNOWN);
        target.SetFontColor(owndress, Color.Black);
        // перерисовываем
        if (flRedraw)
        {
          CommutatorDevicePanel.SetErrorColor(errorIP);
          this.Invalidate(true);
        }
      }
      // The commutator table is accepted whether or not the form is independent, then the form is
      // marked modified.
      cdata.ph_Commutator.AcceptChanges();
      SetChanges();
    }

    // просмотр/корректировка коммутаторов панели
    private void UpdateCommutatorData( CfgDataSet.ph_CommutatorRow targetrow )
    {
      // Opens the commutator editor on a merged copy; on OK cdata becomes a fresh copy of its data
      // with every change accepted.
      bool flChange = false;
      
      CommutatorForm commutatorForm = new CommutatorForm(targetrow);

      // проверка - если форма обслуживает PH_E_ROUTER
      if (DeviceType == DEVICES.PH_E_ROUTER) {commutatorForm.IsEForm = true; }
      else { commutatorForm.IsEForm = false; }
      commutatorForm.DenyAddressEdit();
      commutatorForm.TargetFile = filename;
      commutatorForm.DeviceData.Merge(cdata);
      commutatorForm.DeviceData.AcceptChanges();
      if (commutatorForm.ShowDialog() == DialogResult.OK)
      {
          // The slave panel still holds the previous dataset object after this replacement;
          // UpdateDeviceData re-points it on its own copy paths.
          cdata = (CfgDataSet)commutatorForm.DeviceData.Copy();
          cdata.AcceptChanges();
          SetChanges();
          flChange = true;
      }
    }

    /// <summary>
    /// изменение markedVV на false
    /// </summary>
    public void ResetChanges()
    {
      // Strips every trailing asterisk, undoing SetChanges' change mark without touching the
      // dataset.
      this.Text = this.Text.TrimEnd("*".ToCharArray());
    }

    /// <summary>
    /// убирает возможность редактирования адреса
    /// </summary>
    public void DenyAddressEdit()
    {
      // Called by embedding code to keep the router's address fixed.
      this.AddressNumericUpDown.Enabled = false;
    }

    /// <summary>
    /// убирает возможность добавления пожарных модулей
    /// </summary>
    public void DenyExtinguish()
    {
      // Disables the fire-module, story and pump-station buttons, so those types can no longer be
      // placed from the toolbar.
      this.HermesHSBIToolStripButton.Enabled = false;
      this.PoseidonHSBIToolStripButton.Enabled = false;
      this.FoamHSBIToolStripButton.Enabled = false;
      this.EPHSBToolStripButton.Enabled = false;
      this.BUNSToolStripButton.Enabled = false;
    }

    /// <summary>
    /// Handler of the hidden debug button.
    /// </summary>
    private void button1_Click(object sender, EventArgs e)
    {
      PrintDataSet(cdata, "FireRouterForm data");
    }

    /// <summary>
    /// отладка - вывод информации в консоль
    /// </summary>
    /// <param name="ds"></param>
    /// <param name="name"></param>
    private void PrintDataSet(DataSet ds, string name)
    {
      // A null dataset prints a single marker line.
      if (ds == null)
      {
        Console.WriteLine("-------" + name + ": no data---------");
        return;
      }

      Console.WriteLine("-------" + name + "----------------");
      foreach (DataTable tbl in ds.Tables)
      {
        Console.WriteLine("table \"" + tbl.TableName + "\":");
        for (int i = 0; i < tbl.Rows.Count; i++)
        {
          DataRow row = tbl.Rows[i];
          Console.WriteLine("--row " + i.ToString() + ": " + row.RowState);
          foreach (DataColumn col in tbl.Columns)
          {
            // A deleted row's Current version cannot be read and throws, so deleted rows print
            // their Original values.
            if (row.RowState == DataRowState.Deleted)
              Console.WriteLine("----" + col.ColumnName + "=" + row[col.ColumnName, DataRowVersion.Original] + "; ");
            else
              Console.WriteLine("----" + col.ColumnName + "=" + row[col.ColumnName, DataRowVersion.Current] + "; ");
          }
        }
      }
      Console.WriteLine("--------------------------------------------");
    }

    /// <summary>
    /// Also wired to label1.TextChanged. Each change is written straight into the router row's
    /// Description and marks the form modified; a missing router row is caught and logged.
    /// </summary>
    private void DescriptionTextBox_TextChanged(object sender, System.EventArgs e)
    {
      try
      {
        CfgDataSet.devicesRow currrow = cdata.devices.FindByaddress(fulladr);
        currrow.Description = this.DescriptionTextBox.Text;
        //флажок изменения формы
        SetChanges();
        PelreVikMain.AddUserLogEntry("FireRouterForm: изменился текст на " + currrow.Description);
      }
      catch (Exception ex)
      {
          PelreVikMain.AddException(ex);
      }
    }
    /// <summary>
    /// Edits the network settings on a copy of the dataset and swaps it in only after OK; on cancel
    /// the working dataset is left untouched.
    /// </summary>
    void TcpInterface_Click(object sender, EventArgs e)
    {
      InterfaceForm iform = new InterfaceForm(fulladr, DeviceType, 0);
      iform.ds = (CfgDataSet)DeviceData.Copy();
      iform.ds.AcceptChanges();
      if (iform.ShowDialog() == DialogResult.OK)
      {
        DeviceData = (CfgDataSet)iform.ds.Copy();
        SetChanges();
        PelreVikMain.AddUserLogEntry(String.Format("TcpInterface_Click : Изменение настроек сети {0} typ {1}", fulladr, DeviceType) );
      }
      else
      {
        PelreVikMain.AddUserLogEntry(String.Format("InterfaceForm : Отказ от изменение настроек сети "));
      }
    }

    /// <summary>
    /// Each Leave handler hands the whole set of network controls to Work_Leave with its own code:
    /// 1 for this control, 2 and 3 for the two ipMaskrd controls, 4 and 5 for the port spinners,
    /// and 6, 7 and 8 for ipAddressControl4, 3 and 2. When no network row exists yet for the
    /// router, a new one is created, filled by Work_Leave, and only then added to tcp_ip.
    /// </summary>
    private void ipAddressControl1_Leave(System.Object sender, System.EventArgs e)
    {

      if (b_tcp_row != null)
        Work_Leave(1, ipAddressControl1, ipMaskrdControl2, ipMaskrdControl3, ipAddressControl4,
                  ipAddressControl3, ipAddressControl2, numericUpDown1, numericUpDown2, sender, e);
      else
      {
        // The new row gets the router's address before Work_Leave fills it, and is added to the
        // table afterwards.
        b_tcp_row = cdata.tcp_ip.Newtcp_ipRow();
        b_tcp_row.address = fulladr;
        Work_Leave(1, ipAddressControl1, ipMaskrdControl2, ipMaskrdControl3, ipAddressControl4,
                  ipAddressControl3, ipAddressControl2, numericUpDown1, numericUpDown2, sender, e);
        cdata.tcp_ip.Addtcp_ipRow(b_tcp_row);
      }
    }

    private void ipMaskrdControl2_Leave(System.Object sender, System.EventArgs e)
    {

      // Code 2 identifies this mask control to Work_Leave; the create-then-add order is the same
      // as in the handler above.
      if (b_tcp_row != null)
        Work_Leave(2, ipAddressControl1, ipMaskrdControl2, ipMaskrdControl3, ipAddressControl4,
                  ipAddressControl3, ipAddressControl2, numericUpDown1, numericUpDown2, sender, e);
      else
      {
        b_tcp_row = cdata.tcp_ip.Newtcp_ipRow();
        b_tcp_row.address = fulladr;
        Work_Leave(2, ipAddressControl1, ipMaskrdControl2, ipMaskrdControl3, ipAddressControl4,
                  ipAddressControl3, ipAddressControl2, numericUpDown1, numericUpDown2, sender, e);
        cdata.tcp_ip.Addtcp_ipRow(b_tcp_row);
      }
    }

    private void ipMaskrdControl3_Leave(System.Object sender, System.EventArgs e)
    {

      // Code 3, again creating the router's network row on first use.
      if (b_tcp_row != null)
        Work_Leave(3, ipAddressControl1, ipMaskrdControl2, ipMaskrdControl3, ipAddressControl4,
                  ipAddressControl3, ipAddressControl2, numericUpDown1, numericUpDown2, sender, e);
      else
      {
        b_tcp_row = cdata.tcp_ip.Newtcp_ipRow();
        b_tcp_row.address = fulladr;
        Work_Leave(3, ipAddressControl1, ipMaskrdControl2, ipMaskrdControl3, ipAddressControl4,
                  ipAddressControl3, ipAddressControl2, numericUpDown1, numericUpDown2, sender, e);
        cdata.tcp_ip.Addtcp_ipRow(b_tcp_row);
      }
    }

    private void numericUpDown1_Leave(System.Object sender, System.EventArgs e)
    {
      // Code 4 for the first port spinner, with the same first-use row creation.
      if (b_tcp_row != null)
        Work_Leave(4, ipAddressControl1, ipMaskrdControl2, ipMaskrdControl3, ipAddressControl4,
                  ipAddressControl3, ipAddressControl2, numericUpDown1, numericUpDown2, sender, e);
      else
      {
        b_tcp_row = cdata.tcp_ip.Newtcp_ipRow();
        b_tcp_row.address = fulladr;
        Work_Leave(4, ipAddressControl1, ipMaskrdControl2, ipMaskrdControl3, ipAddressControl4,
                  ipAddressControl3, ipAddressControl2, numericUpDown1, numericUpDown2, sender, e);
        cdata.tcp_ip.Addtcp_ipRow(b_tcp_row);
      }

    }

    private void numericUpDown2_Leave(System.Object sender, System.EventArgs e)
    {
      // Code 5 for the second port spinner.
      if (b_tcp_row != null)
        Work_Leave(5, ipAddressControl1, ipMaskrdControl2, ipMaskrdControl3, ipAddressControl4,
                  ipAddressControl3, ipAddressControl2, numericUpDown1, numericUpDown2, sender, e);
      else
      {
        b_tcp_row = cdata.tcp_ip.Newtcp_ipRow();
        b_tcp_row.address = fulladr;
        Work_Leave(5, ipAddressControl1, ipMaskrdControl2, ipMaskrdControl3, ipAddressControl4,
                  ipAddressControl3, ipAddressControl2, numericUpDown1, numericUpDown2, sender, e);
        cdata.tcp_ip.Addtcp_ipRow(b_tcp_row);
      }
    }

    /// <summary>
    /// Builds the broadcast list across the whole dataset and passes it with all network controls
    /// to OKBtnClick; a false result keeps the dialog open. Otherwise DialogResult OK closes the
    /// modal form.
    /// </summary>
    private void OKBtn_Click(object sender, EventArgs e)
    {
      List<uint> broadList = new List<uint>();
      MainForm.AllbroadcastListForming(cdata, broadList);
      
      if (!OKBtnClick(cdata, ipAddressControl1, ipMaskrdControl2, ipMaskrdControl3, ipAddressControl4, ipAddressControl3, ipAddressControl2, numericUpDown1, numericUpDown2,
        broadList, sender, e))
      {
        return;
      }
      this.DialogResult = DialogResult.OK;
    }
    /// <summary>
    /// Entering the third upper field calls Work_Enter with code 3 and the three upper controls.
    /// </summary>
    private void ipMaskrdControl3_Enter(System.Object sender, System.EventArgs e)
    {
      Work_Enter(3, ipAddressControl1, ipMaskrdControl2, ipMaskrdControl3, null, null, sender, e);
    }



    private void ipAddressControl4_Leave(System.Object sender, System.EventArgs e)
    {
      // Code 6 for the lower address control, ipAddressControl4.
      if (b_tcp_row != null)
        Work_Leave(6, ipAddressControl1, ipMaskrdControl2, ipMaskrdControl3, ipAddressControl4,
                  ipAddressControl3, ipAddressControl2, numericUpDown1, numericUpDown2, sender, e);
      else
      {
        b_tcp_row = cdata.tcp_ip.Newtcp_ipRow();
        b_tcp_row.address = fulladr;
        Work_Leave(6, ipAddressControl1, ipMaskrdControl2, ipMaskrdControl3, ipAddressControl4,
                  ipAddressControl3, ipAddressControl2, numericUpDown1, numericUpDown2, sender, e);
        cdata.tcp_ip.Addtcp_ipRow(b_tcp_row);
      }
    }

    private void ipAddressControl3_Leave(System.Object sender, System.EventArgs e)
    {
      // Code 7 for ipAddressControl3.
      if (b_tcp_row != null)
        Work_Leave(7, ipAddressControl1, ipMaskrdControl2, ipMaskrdControl3, ipAddressControl4,
                  ipAddressControl3, ipAddressControl2, numericUpDown1, numericUpDown2, sender, e);
      else
      {
        b_tcp_row = cdata.tcp_ip.Newtcp_ipRow();
        b_tcp_row.address = fulladr;
        Work_Leave(7, ipAddressControl1, ipMaskrdControl2, ipMaskrdControl3, ipAddressControl4,
                  ipAddressControl3, ipAddressControl2, numericUpDown1, numericUpDown2, sender, e);
        cdata.tcp_ip.Addtcp_ipRow(b_tcp_row);
      }
    }

    private void ipAddressControl2_Leave(System.Object sender, System.EventArgs e)
    {
      // Code 8 for ipAddressControl2.
      if (b_tcp_row != null)
        Work_Leave(8, ipAddressControl1, ipMaskrdControl2, ipMaskrdControl3, ipAddressControl4,
                  ipAddressControl3, ipAddressControl2, numericUpDown1, numericUpDown2, sender, e);
      else
      {
        b_tcp_row = cdata.tcp_ip.Newtcp_ipRow();
        b_tcp_row.address = fulladr;
        Work_Leave(8, ipAddressControl1, ipMaskrdControl2, ipMaskrdControl3, ipAddressControl4,
                  ipAddressControl3, ipAddressControl2, numericUpDown1, numericUpDown2, sender, e);
        cdata.tcp_ip.Addtcp_ipRow(b_tcp_row);
      }
    }

    private void ipAddressControl2_Enter(System.Object sender, System.EventArgs e)
    {
      // Code 6 with the three lower controls, in the same order as the upper call passes its
      // three.
      Work_Enter(6, ipAddressControl4, ipAddressControl3, ipAddressControl2, null, null, sender, e);
    }

    #region kchU

    /// <summary>
    /// Imports a slave from a binary file chosen by the user. It parses a header and a list of
    /// records, asks ZBUS.StaticFunction.CanAddDeviceKchU whether the device may be added, and
    /// creates and draws it only when the file belongs to this router and that check returns 0.
    /// </summary>
    private void loadLcp_Click(object sender, EventArgs e)
    {
      string pathName = PelreVik.Properties.Settings.Default.ConfigPathLCD;
      // This local variable hides the filename field, so the form's TargetFile is not changed by
      // the import.
      string filename = ZBUS.StaticFunction.GetKchUFileNameFromUser(pathName);
      if (filename != null)
      {
        bool flag = true;
        KchUDataItem item = null;
        StringBuilder test = new StringBuilder(string.Format("Прочитано для {0:x} из {1}", fulladr, filename));
        try
        {
          item = new KchUDataItem();
          // Layout read with BinaryReader, which is little-endian: a byte for the router's low
          // address, a byte for the cell address, a UInt16 CRC, a byte with the record count, then
          // 8 bytes per record. With two records the file must hold 5 + 2 * 8 = 21 bytes.
          using (var instream = new System.IO.FileStream(filename, System.IO.FileMode.Open, System.IO.FileAccess.Read))
          using (var reader = new System.IO.BinaryReader(instream))
          {
          item.KAddress = reader.ReadByte();
          item.KAUAddress = reader.ReadByte();
          item.CRC = reader.ReadUInt16();
          // The count is a single byte, so at most 255 records are read.
          byte number = reader.ReadByte();
          byte flRes;
          // Each record holds an address byte, a type byte cast to UNITESTDEVICES, a UInt16 id,
          // then reserve, CRC and data bytes; a file shorter than the count says throws
          // EndOfStreamException, which is caught below.
          for (int i = 0; i < number; i++)
          {
            var data = new AUUnicodDataItem();
            data.AU_Address = reader.ReadByte();
            flRes = reader.ReadByte();
            data.AU_Type = (ZBUS.UNITESTDEVICES)flRes;
            data.AU_ID = reader.ReadUInt16();
            data.AU_Reserve = reader.ReadByte();
            data.AU_CRC = reader.ReadByte();
            data.AU_Data = reader.ReadByte();
            item.auLst.Add(data);
            test.AppendFormat("i {0} adr {1} t {2} {3} ID {4} reserv {5} CRC {6} data {7}", i, data.AU_Address, flRes,
              data.AU_Type, data.AU_ID, data.AU_Reserve, data.AU_CRC, data.AU_Data);

          }
          }
          PelreVikMain.AddUserLogEntry(test.ToString());
        }
        catch (Exception ex)
        {
          PelreVikMain.AddException(ex);
          flag = false;
        }
        // A parse failure is reported here, and the code below still runs with the partial item.
        if (flag == false)
        {
          MessageBox.Show(this, "Не удается  получить необходимую  информацию. \nВозможно открыт не тот файл конфигурации."
            , "Внимание"
            , MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
        // Called even when parsing failed; only a result of 0 lets creation go ahead below.
        int result = ZBUS.StaticFunction.CanAddDeviceKchU(this, this.DeviceData, item, this.fulladr, this.DeviceType);

        if (flag && item != null)
        {
          // The file must name this router's own low byte. For example, with fulladr 0x0203 only
          // KAddress 3 is accepted; any other value produces the message about loading it under
          // another device.
          if (item.KAddress == this.fulladr % 256)
          {
            if (result == 0)
            {
              var KchRow = this.CreateNewUDevice(item);
              if (KchRow != null)
              {
                // Draws the new cell by a simulated click at KAUAddress with DrawOnly set, the
                // same way DevicePanel_DeviceAction redraws.
                SlaveDevicePanel.DrawOnly = true;
                DevicePictureBox picturB = new DevicePictureBox((byte)item.KAUAddress);
                if (KchRow.RowState != DataRowState.Detached && KchRow.RowState != DataRowState.Deleted)
                {
                  picturB.DeviceType = ZBUSBase.GetCodeByTypeString(KchRow.type);
                }
                SlaveDevicePanel.devpb_MouseClick(picturB, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
                SlaveDevicePanel.DrawOnly = false;
              }
            }
          }
          else
          {
            MessageBox.Show(this, "Не удается  создать затребованное устройство. \n Оно должно загружаться из-под другого устройства"
             , "Внимание"
             , MessageBoxButtons.OK, MessageBoxIcon.Error);
          }
        }
        else
        {
          MessageBox.Show(this, "Не удается  создать затребованное устройство. \nВозможно открыт не тот файл конфигурации."
            , "Внимание"
            , MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
      }
    }
    /// <summary>
    /// Replaces whatever occupies the cell at KAUAddress: it first deletes it without a
    /// confirmation prompt through the regular delete action, then adds the imported device and
    /// redraws its cell. Failures are logged, and the method returns null in that case.
    /// </summary>
    public CfgDataSet.devicesRow DelForCreateNewUDevice(KchUDataItem item)
    {
      DevicePanel target = SlaveDevicePanel;
      UInt64 localfa = item.KAUAddress;
      localfa = localfa + (this.fulladr << 8);

      CfgDataSet.devicesRow KchRow = null;
      try
      {
        // Runs through DevicePanel_DeviceAction, so the delete also removes the cell's dependent
        // rows and updates the IP error bits.
        this.CreateORDeleteHandCUDevice(item.KAUAddress, DevicePanel.DeviceActions.DELETE_ONE_WARNING);
        KchRow = ZBUS.StaticFunction.AddKchUInDataSet(DeviceData, item, target, localfa);
        if (KchRow != null)
        {
          SlaveDevicePanel.DrawOnly = true;
          DevicePictureBox picturB = new DevicePictureBox((byte)item.KAUAddress);
          if (KchRow.RowState != DataRowState.Detached && KchRow.RowState != DataRowState.Deleted)
          {
            picturB.DeviceType = ZBUSBase.GetCodeByTypeString(KchRow.type);
          }
          SlaveDevicePanel.devpb_MouseClick(picturB, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
          SlaveDevicePanel.DrawOnly = false;
        }
        SetChanges();
        PelreVikMain.AddUserLogEntry("FireRouter: создано устройство " + KchRow.type + " по адресу " + KchRow.address.ToString());
      }
      catch (Exception ex)
      {
        PelreVikMain.AddUserLogEntry("FireRouter: устройство не может быть создано  ");
        PelreVikMain.AddException(ex);
      }
      return KchRow;
    }
    /// <summary>
    /// создает устройство из загруженного файла КММТ
    /// </summary>
    public CfgDataSet.devicesRow CreateNewUDevice(KchUDataItem item)
    {
      // Adds the imported device at (fulladr << 8) + KAUAddress without clearing the cell first
      // and without redrawing; the caller draws it. Exceptions are logged and null is returned.
      DevicePanel target = SlaveDevicePanel;
      UInt64 localfa = item.KAUAddress;
      localfa = localfa + (this.fulladr << 8);

      CfgDataSet.devicesRow KchRow = null;
      try
      {
        KchRow = ZBUS.StaticFunction.AddKchUInDataSet(DeviceData, item, target, localfa);
        SetChanges();
        PelreVikMain.AddUserLogEntry("FireRouter: создано устройство " + KchRow.type + " по адресу " + KchRow.address.ToString());
      }
      catch (Exception ex)
      {
        PelreVikMain.AddUserLogEntry("FireRouter: устройство не может быть создано  ");
        PelreVikMain.AddException(ex);
      }

      return KchRow;
    }
    public void CreateORDeleteHandCUDevice( Byte KAddress,DevicePanel.DeviceActions action)
    {
      // Lets outside code drive the slave panel's create and delete actions by cell address, with
      // the same effects as a panel click.
      DevicePanel_DeviceAction(SlaveDevicePanel, KAddress, action);
    }


    #endregion

    /// <summary>
    /// Clears the form's state through ClearForFormClosing for its DeviceType, then disposes the
    /// form directly from the closing event.
    /// </summary>
    private void FireRouterForm_FormClosing(object sender, FormClosingEventArgs e)
    {
        PelreVikMain.AddUserLogEntry("FireRouterForm: FireRouterForm_FormClosing");
        ClearForFormClosing(DeviceType);
        PelreVikMain.AddUserLogEntry("FireRouterForm: Закрытие формы");
        Dispose(true);

    }

    /// <summary>
    /// Detaches this form's handlers from both panels before emptying them and dropping their
    /// dataset references, so no panel event reaches the form afterwards.
    /// </summary>
    public void ClearDevicePanel()
    {
    PelreVikMain.AddUserLogEntry("FireRouterForm: очистка");
      if (SlaveDevicePanel != null)
      {
        SlaveDevicePanel.DeviceAction -= DevicePanel_DeviceAction;
        SlaveDevicePanel.ContextMenuOpening -= DevicePanel_ContextMenuOpening;
        SlaveDevicePanel.Visible = false;
        SlaveDevicePanel.ClearPanel();
        SlaveDevicePanel.DeviceData = null;
      }
      if (CommutatorDevicePanel != null)
      {
        CommutatorDevicePanel.DeviceAction -= DevicePanel_DeviceAction;
        CommutatorDevicePanel.ContextMenuOpening -= DevicePanel_ContextMenuOpening;
        CommutatorDevicePanel.Visible = false;
        CommutatorDevicePanel.ClearPanel();
        CommutatorDevicePanel.DeviceData = null;
      }
    }
  }

}
