/*
 * Holds the state of the read/write form: the ribbon, tool strip, status strip, tree views,
 * progress area and context-menu controls, together with configuration data sets, adapter and
 * device addresses, port numbers, two DeviceWorker references, task and report lists, flags and a
 * pair of static stream fields. The only behaviour here is the Dispose override, which releases
 * the designer component container before handing off to the base form. Every other member is a
 * field whose values are set and read by other parts of the partial class.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;
using System.Net.Mime;
using System.Security.Cryptography;
using System.Windows.Forms;
using OLCControls;
using PelreVik.Properties;
using ZBUS;

namespace PelreVik
{
    public partial class ReadWriteForm : BaseForm
    {
        /// <summary>
        /// The controls declared from here down are plain instance fields, so each is null until
        /// something assigns it.
        /// </summary>
        private ToolStripContainer MainSplitContainer;
        private SplitContainer splitContainerMain;
        private SplitContainer ValueContainer;
        private ListBox logListBox;
        private StatusStrip statusStrip1;
        private ToolStripStatusLabel toolStripStatusLabelAdres;
        private ToolStripStatusLabel toolStripStatusAdres;
        private ToolStripStatusLabel toolStripStatusLCommand;
        private Label UsersSourceLabel;
        private ComboBox UsersSourceComboBox;
        private Panel Jurnal;
        private EditTextKodeByte FileConfigTextBox;
        private ToolStripLabel toolStripLabelFile;
        private ToolStripButton toolStripButtonFileLoad;
        private ToolStripButton toolStripButtonFileSave;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripLabel toolStripLabelAdres;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripButton toolStripButtonMainInFile;
        private ToolStripButton toolStripButtonSelectInFile;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripSeparator toolStripSeparator4;
        private ToolStripLabel toolStripConnectDisconnect;
        private ToolStripButton toolStripButtonStartStop;
        private ToolStripSeparator toolStripSeparator5;
        private ToolStripLabel toolStripCirrentTask;
        private ToolStripComboBox toolStripSelectCommand;
        private ToolStripButton toolStripDoCommand;
        private ToolStripSeparator toolStripSeparator7;
        private ToolStripSeparator toolStripSeparator8;
        private ToolStripButton toolStripButtonOneFile;
        private Label TargetNetworkUserLabel;
        private ImageList imageForTreeNodeState;
        private ToolStripStatusLabel toolStripStatusCom;
        private Ribbon ribbon1;
        private RibbonTab ribbonTab1;
        private RibbonPanel panelFile;
        private RibbonPanel panelCOMPort;
        private RibbonPanel panelDevice;
        private RibbonPanel panelTask;
        private RibbonPanel panelReports;
        private RibbonPanel panelMode;
        private RibbonButton btnPortDisconnect;
        private RibbonButton btnPortConnect;
        private RibbonButton btnDeviceConnect;
        private RibbonButton btnSelectAddress;
        private RibbonButton btnTaskMake;
        private RibbonButton btnDevices;
        private RibbonButton btnUsers;
        private RibbonButton btnTask1;
        private RibbonButton btnsaveReports;
        private RibbonButton btnsaveReportAs;
        private RibbonPanel panelReserve;
        private RibbonButton btnReserveParams;
        private RibbonButton btnAutorizeParams;
        private SplitContainer splitContainerOpisPlusTree;
        private SplitContainer TreesplitContainer;
        private Label label1;
        private TreeView SelectNodeTree;
        private SplitContainer UsersSplitContainer;
        private TreeView LoadedUsersTreeView;
        private TreeView KLOLoadedUsersTreeView;
        private SplitContainer SaveTreesplitContainer;
        private Label TargetNetworkTreeLabel;
        private TreeView TargetNetworkTree;
        private SplitContainer SaveUsersplitContainer;
        private TreeView RealUsersTreeView;
        private SplitContainer TaskContainer;
        private Label currentDevice;
        private Label allDeviceInTask;
        private Label ProgressLabel;
        private ProgressBar ProgressBar;
        private Button StopButton;
        private Label ElapsedTimeLabel;
        private Label RemainingTimeLabel;
        /// <summary>
        /// btnSave is public, unlike the other controls, so code outside the form can reach this
        /// ribbon button directly.
        /// </summary>
        public RibbonButton btnSave;
        private ToolStripStatusLabel toolStripStatusLabel1;
        private RibbonButton ribbonButton1;
        private RibbonButton btnDeviceDisconnect;
        private RibbonComboBox cmbTasks;
        private RibbonComboBox ribbonComboBox1;
        private RibbonButton btnTaskBreak;
        private RibbonComboBox btnReports;
        private RibbonComboBox ribbonComboBox2;
        private ToolStripStatusLabel toolStripStatusHistory;
        private ImageList imageForSaveTreeNodeState;
        private ContextMenuStrip cMenuStripTreeNode;
        private ToolStripMenuItem tSMenuItemDoConnect;
        private ToolStripMenuItem tSMItemUndoConnect;
        private ToolStripSeparator toolStripSeparator6;
        private ToolStripMenuItem tSMenuItemGetVer;
        private ContextMenuStrip cMStripNodePLat;
        private ToolStripMenuItem подключитьсяКАдресуToolStripMenuItem;
        private ToolStripMenuItem отключитьсяОтАдресаToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator9;
        private ToolStripMenuItem запросВерсииПрошивкиToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator10;
        private ToolStripMenuItem журналНеисправностейToolStripMenuItem;
        private Button button1;
        private RibbonButton ribbonButton2;
        private ToolStripStatusLabel toolStripStatusAutorize;

        /// <summary>
        /// Typed as the base Delegate rather than a concrete delegate type, so its signature is not
        /// fixed by the declaration and calling it needs DynamicInvoke or a cast to a specific
        /// delegate type.
        /// </summary>
        Delegate outerAddEntry;

        #region Закрытые поля

        private RejimQork devUserSelector;

        private string filePathName;
        private string filename;
        private string datetime;
        /// <summary>
        /// srvdataW and srvdataR are two separate CfgDataSet references, so assigning one does not
        /// replace the other.
        /// </summary>
        private CfgDataSet srvdataW;
        private CfgDataSet srvdataR;
        /// <summary>
        /// A 64-bit unsigned field that stays 0 until assigned.
        /// </summary>
        private UInt64 adapterAddress;
        private bool doWriteAdapter;

        // модуль работы с адаптером

        public DeviceWorker osn_pl;
        private bool flag_do_adres;
        private bool flag_do_command;
        private bool flag_do_report;
        public Boolean rezPLExist;
       
        /// <summary>
        /// Int32 port number that defaults to 0; portNumberRes below is a separate port number
        /// declared alongside rez_pl.
        /// </summary>
        Int32 portNumber;
        public Boolean isMainInFile;
        public Boolean oneFileAdres;
        /// <summary>
        /// Also UInt64, so full address values up to 2^64 - 1 fit without overflow.
        /// </summary>
        UInt64 fulladress;
        // Тип устройства, выбранный в ветви ПРиборы (КЗАГ, КНН, УЗЦ, КДЗП, КТС, и т.д.)
        DEVICES TypeDev;
        #endregion

        // корневой узел контролируемого объекта для текущего пользователя
        TreeNode homeNodeSelectTree;
        // корневой узел адаптера
        TreeNode homeNodeTree;
        // корневой узел ПЛ
        TreeNode homeNodeOsnPHTree;

        /// <summary>
        /// Byte keys keep both lists ordered by ascending key and allow at most 256 entries; adding
        /// an existing key to a SortedList throws ArgumentException, while assigning through the
        /// indexer replaces the value.
        /// </summary>
        private SortedList<Byte, SELECTED_ACTION> lstTask;
        private SortedList<Byte, SELECTED_REPORT> lstReport;

        /// <summary>
        /// Holds a single SELECTED_ACTION value, separate from the entries stored in lstTask.
        /// </summary>
        private SELECTED_ACTION currentCommand;
        private FlagDoSaveTRee flag_do_filesave;
        private SELECTED_REPORT currentWorkReport;

        /// <summary>
        /// rezPLTwoPort, homeNodeResPHTree, portNumberRes and rez_pl form a second set of fields of
        /// the same types as rezPLExist, homeNodeOsnPHTree, portNumber and osn_pl.
        /// </summary>
        public Boolean rezPLTwoPort;
        private TreeNode homeNodeResPHTree;
        private Int32 portNumberRes;
        public DeviceWorker rez_pl;
        private TaskForTwoPort taskTwoPort;
        private Boolean saveHistory;
        /// <summary>
        /// Both stream fields are static, so every ReadWriteForm instance shares them, and the
        /// Dispose override below does not release them.
        /// </summary>
        private static StreamWriter swr;
        private static Stream f;

       
        /// <summary>
        /// With disposing true (an explicit Dispose or Close) the designer container is disposed,
        /// which also disposes the components added to it; with disposing false (the finalizer
        /// path) managed objects are not touched. base.Dispose runs in both cases so the form still
        /// releases its handle and child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components is only non-null when a container was created for the form, so the check
            // stops a NullReferenceException for forms that never got one.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
