/*
 * Declares the state of the partial ServerForm class. It holds its Windows Forms controls, a set
 * of untyped delegate slots, and two parallel groups of server fields: the plain group (_srv,
 * _srvThread, _svcmre, alert fields) and an rsrv_-prefixed group with matching roles. The file
 * also overrides Dispose so that the designer component container is released along with the form.
 */
namespace PelreVik
{
    public partial class ServerForm : BaseForm
    {
        /// <summary>
        /// Dispose releases this container only when it is non-null, so the form can be disposed
        /// before the container is ever assigned.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button OpenProjectBtn;
        private System.Windows.Forms.Button SaveLogButton;
        private System.Windows.Forms.Panel MainPanel;
        private System.Windows.Forms.SplitContainer MainSplitContainer;
        private System.Windows.Forms.SplitContainer TaskSplitContainer;
        private System.Windows.Forms.ToolStrip TasksToolStrip;
        private System.Windows.Forms.ToolStripButton HWToolStripButton;
        private System.Windows.Forms.ToolStripButton UsersToolStripButton;
        private System.Windows.Forms.SplitContainer ExtentSplitContainer;
        private System.Windows.Forms.CheckBox AutoVerificationCheckBox;
        private System.Windows.Forms.Button UploadProjectBtn;
        private System.Windows.Forms.CheckBox UsePasswordCheckBox;
        private System.Windows.Forms.ContextMenuStrip RealUsersContextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem DeleteUserToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem UpdateListToolStripMenuItem;
        private System.Windows.Forms.Button UserExitButton;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.ListBox logListBox;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Label UsersSourceLabel;
        private System.Windows.Forms.ComboBox UsersSourceComboBox;
        private System.Windows.Forms.Label TargetNetworkTreeLabel;
        private System.Windows.Forms.SplitContainer UsersSplitContainer;
        private System.Windows.Forms.TreeView LoadedUsersTreeView;
        private System.Windows.Forms.TreeView KLOLoadedUsersTreeView;
        private System.Windows.Forms.TreeView RealUsersTreeView;
        private System.Windows.Forms.TreeView TargetNetworkTree;
        private System.Windows.Forms.CheckBox ResDevCheckBox;
        private System.Windows.Forms.ComboBox ResDevComboBox;
        private OLCControls.EditTextKodeByte PwdTextBox;
        private OLCControls.EditTextKodeByte FileConfigTextBox;
        private System.Windows.Forms.Button JurnalReadStart;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Timer WaitTimer;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        /// <summary>
        /// These slots are typed as System.Delegate and start as null. A caller must cast them to a
        /// concrete delegate type or use DynamicInvoke, and must assign them first, or invoking
        /// them throws.
        /// </summary>
        private System.Delegate outerAddEntry = null;
        private System.Delegate outerCloseProgressForm = null;
        private System.Delegate outerGetLogin = null;
        private System.Delegate outerUpdateUserNode = null;
        private System.Delegate outerClearRealUsersTree = null;
        private System.Delegate outerGetRealUsersTreeSelectedNode = null;
        private System.Delegate outerGetRealUsersTreeLength = null;
        private System.Delegate outerGetSelectedUserSourceDevice = null;
        /// <summary>
        /// This is the rsrv_ counterpart of outerCloseProgressForm. It is kept as a separate slot
        /// so that each server group can hold its own ProgressForm (_pf and rsrv_pf).
        /// </summary>
        private System.Delegate rsrv_outerCloseProgressForm = null;
        private System.Delegate outerSetEnabledButton = null;
        /// <summary>
        /// This is an int, whereas rsrv_port is a byte, so the second group's port is limited to
        /// 0–255.
        /// </summary>
        private int _port;
        private CfgDataSet srvdata;
        private ZBUSServer.SrvObjClass _srv;
        private System.Threading.Thread _srvThread;
        private ProgressForm _pf;
        /// <summary>
        /// All three events start as null. They must be created before any Set, Reset or WaitOne
        /// call, or that call throws a NullReferenceException.
        /// </summary>
        private System.Threading.ManualResetEvent _svcmre = null;
        private System.Threading.ManualResetEvent _putdequeemptymre = null;
        private System.Threading.ManualResetEvent _pausemre = null;
        private bool skipmessages = false;
        private string filename;
        private string datetime;
        /// <summary>
        /// Together with the next three fields, this starts in a no-alert state: NO_NOTICES,
        /// address 0, no parameters and status OK.
        /// </summary>
        private ZBUS.NOTICES alertevt = ZBUS.NOTICES.NO_NOTICES;
        private ulong alertadr = 0;
        /// <summary>
        /// This starts as an empty array rather than null, so code reading its Length or iterating
        /// it meets no null before the first alert arrives.
        /// </summary>
        private byte[] alertparams = {};
        private SERVER_STATUS alertstatus = SERVER_STATUS.OK;
        private bool stop_user = false;
        private bool[] devicesConfigModeList;
        private bool a2_reseived = false;
        /// <summary>
        /// This list starts as null and must be constructed before items are added.
        /// </summary>
        private System.Collections.Generic.List<byte[]> getUsersServiceList;
        private System.Threading.Thread getUsersServiceThread;
        private bool getUserDoStop = false;
        private System.Threading.ManualResetEvent getUsermre = null;
        private bool ignore = false;
        private ulong AdapterAddress = 0;
        private bool doWriteAdapter = false;
        private ProgressForm rsrv_pf;
        private bool rsrv_skipmessages = false;
        /// <summary>
        /// These fields mirror the primary alert fields, using the same initial no-alert values for
        /// the rsrv_ group.
        /// </summary>
        private ZBUS.NOTICES rsrv_alertevt = ZBUS.NOTICES.NO_NOTICES;
        private ulong rsrv_alertadr = 0;
        private byte[] rsrv_alertparams = { };
        private SERVER_STATUS rsrv_alertstatus = SERVER_STATUS.OK;
        private bool rsrv_devicesConfigMode = false;
        private int rsrv_mode = 0;
        /// <summary>
        /// This is the only public field in the file, so code outside the form can read or set it
        /// directly.
        /// </summary>
        public bool rsrv_wait_mode_notice = false;
        private byte cross_connection = 0;
        private CfgDataSet rsrv_srvdata;
        private byte rsrv_port;
        private ZBUSServer.SrvObjClass rsrv_srv;
        private System.Threading.Thread rsrv_srvthread;
        private System.Threading.ManualResetEvent rsrv_svcmre = null;
        private System.Threading.ManualResetEvent rsrv_putdequeemptymre = null;
        private bool rsrv_srv_load = false;
        private bool error_interface_param = false;
        private bool rsrv_a2_reseived = false;
        private System.Threading.Thread timer_thread;
        private bool rsrv_load = false;
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // When disposing is false, the call comes from the finalizer, so managed objects such
            // as the container are left alone.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // This always runs, whatever the value of disposing, so the base form releases its own
            // resources in both cases.
            base.Dispose(disposing);
        }
    }
}
