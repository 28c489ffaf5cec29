/*
 * Drives a configuration window for one COM port. It loads a project XML into a typed dataset and
 * keeps a copy of it for an optional reserve device. It then starts worker threads that write
 * either the hardware configuration or the user list. The constructor starts a background server
 * thread and binds its marshalling delegates by method name; the upload button lets only one
 * configuration or users-edit thread run at a time through srvThread_canStart, and can first start
 * a second server for the reserve device. Reserve panels are paired with main panels by an address
 * offset of 30, both when the reserve option is offered and when its configuration is built.
 * Closing the form stops both servers and aborts their threads under lockSrv.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Threading;
using System.IO.Ports;
using System.Windows.Forms;
using System.Collections;
using System.Xml;
using System.IO;
using PelreVik;

namespace PelreVik
{
    public partial class ServerForm : BaseForm
    {

        /// <summary>
        /// Sends one command to the reserve device. When a notice is expected, it blocks until
        /// rsrv_svcmre is signalled and then returns rsrv_alertparams; when alertevent is
        /// NO_NOTICES it returns null at once. The expected notice and address go into shared
        /// fields before sending, and both events are reset and the status set to OK first, so a
        /// signal or status left from an earlier command is not taken for this one's.
        /// </summary>
        private byte[] RsrvSend(ZBUS.ABONENTS ab, ulong adr, ZBUS.COMMANDS cmd, byte[] data, ZBUS.NOTICES alertevent, ulong alertadr)
        {
            rsrv_alertevt = alertevent;
            rsrv_alertadr = alertadr;
            rsrv_svcmre.Reset();
            rsrv_putdequeemptymre.Reset();
            rsrv_alertstatus = SERVER_STATUS.OK;
            rsrv_srv.Send((byte)ab, adr, (byte)cmd, data);
            string msg = "Прошла команда (в резервное) ";
            msg = msg + "\"" + ZBUS.ZBUSBase.GetCommandStringByCode(cmd) + "\"";
            // For zone commands the zone number is in bits 16..23 of adr: 0x00050000 masked and
            // shifted gives 5. Address commands print the whole address instead.
            msg += (ab == ZBUS.ABONENTS.ABONENT_ADDRESS) ? " в адрес " : " в зону ";
            msg += (ab == ZBUS.ABONENTS.ABONENT_ADDRESS) ? ZBUS.ZBUSBase.GetAddressString(adr) : ((int)((adr & 0xFF0000) >> 16)).ToString();
            if (data != null)
            {
                msg += String.Format(" параметры ({0})", ZBUS.StaticFunction.getDataText(data));
            }
            SafeAddEntry(msg, 0);
            PelreVikMain.AddUserLogEntry("RsrvSend->" + msg.ToString());
            if (alertevent != ZBUS.NOTICES.NO_NOTICES)
            {
                // The wait has no timeout, so the caller stays blocked until another part of the
                // class sets this event.
                rsrv_svcmre.WaitOne();
                // Each status bit is tested on its own, so several set bits give several prompts
                // in this order. A No answer throws the matching exception and ends the call; a
                // Yes moves on to the next bit and finally returns the parameters.
                if ((rsrv_alertstatus & SERVER_STATUS.CONNECTION_LOST) != 0)
                {
                    if (MessageBox.Show(this, "Получено сообщение о потере связи с резервным устройством.\r\nПродолжить?",
                        "Подтверждение", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                    {
                        throw new ZBUSConnectionLostException("Потеря связи");
                    }
                }
                if ((rsrv_alertstatus & SERVER_STATUS.BAD_ADDRESS) != 0)
                {
                    if (MessageBox.Show(this, "Получено сообщение \"Неверный адрес\" для резервного устройства.\r\nПродолжить?", "Подтверждение",
                        MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                    {
                        throw new ZBUSBadArgumentException("Неверный адрес");
                    }
                }
                if ((rsrv_alertstatus & SERVER_STATUS.BAD_COMMAND) != 0)
                {
                    if (MessageBox.Show(this, "Получено сообщение \"Неверная команда\" для резервного устройства.\r\nПродолжить?", "Подтверждение",
                        MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                    {
                        throw new ZBUSBadArgumentException("Неверная команда");
                    }
                }
                if ((rsrv_alertstatus & SERVER_STATUS.BAD_LOGIN) != 0)
                {
                    if (MessageBox.Show(this, "Получено сообщение \"Ошибка авторизации\" для резервного устройства.\r\nПродолжить?", "Подтверждение",
                        MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                    {
                        throw new ZBUSBadLoginException("Ошибка авторизации");
                    }
                }
                if ((rsrv_alertstatus & SERVER_STATUS.BAD_MODE) != 0)
                {
                    if (MessageBox.Show(this, "Получено сообщение \"Неверный режим\" для резервного устройства.\r\nПродолжить?", "Подтверждение",
                        MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                    {
                        throw new ZBUSBadModeException("Неверный режим");
                    }
                }
                return rsrv_alertparams;
            }
            return null;
        }

        /// <summary>
        /// Builds the configuration block for a reserve panel at address, whose main counterpart is
        /// at address - 30: reserve 35 pairs with main 5, matching the +30 lookup in
        /// SetOptionForReserveDevice. Only panel types get data, and any other type returns null.
        /// Slot 0 of the result is then overwritten with a header of three fixed 20-byte fields.
        /// </summary>
        private byte[][][] GetConfigDataForRsrv(ulong address)
        {
            ulong real_addr = address - 30;
            byte[] tmp = null;
            byte[][][] cfgData = null;
            CfgDataSet.devicesRow dev = null;
            // With no adapter the row is looked up in the reserve copy of the dataset, otherwise
            // in the main dataset. The address must exist in the chosen table, because a missing
            // row leaves dev null and reading its type throws.
            if (AdapterAddress == 0)
            {
                dev = rsrv_srvdata.devices.FindByaddress(address);
            }
            else
            {
                dev = srvdata.devices.FindByaddress(address);
            }
            ZBUS.DEVICES type = ZBUS.ZBUSBase.GetCodeByTypeString(dev.type);
            switch (type)
            {
                case ZBUS.DEVICES.PH_PANEL:
                case ZBUS.DEVICES.PHE_PANEL:
                case ZBUS.DEVICES.PHE_C_PANEL:
                case ZBUS.DEVICES.PHE_E_PANEL:
                case ZBUS.DEVICES.PH_C_PANEL:
                case ZBUS.DEVICES.PH_E_PANEL:
                    // GetConfigPlat fills cfgData through the ref parameter and receives both the
                    // main and the reserve address.
                    GetConfigPlat(real_addr, address, ref cfgData, type);
                    break;
                default:
                    break;
            }
            // Each header field is a zero-padded 20-byte array, and Array.Copy throws if the text
            // is longer. filename is cut to 20 characters on load, and datetime in the "u" format
            // (yyyy-MM-dd HH:mm:ssZ) is exactly 20.
            if (cfgData != null)
            {
                cfgData[0] = new byte[3][]; // первый элемент это заголовок 
                cfgData[0][0] = new byte[20]; // дата и время в инсталляторе
                tmp = System.Text.Encoding.ASCII.GetBytes(datetime);
                Array.Copy(tmp, 0, cfgData[0][0], 0, tmp.Length);
                cfgData[0][1] = new byte[20]; // файл и время
                tmp = System.Text.Encoding.ASCII.GetBytes(filename);
                Array.Copy(tmp, 0, cfgData[0][1], 0, tmp.Length);
                cfgData[0][2] = new byte[20]; // дата и время в сервере
                // The server field gets the same project-file timestamp as the installer field.
                tmp = System.Text.Encoding.ASCII.GetBytes(datetime);
                Array.Copy(tmp, 0, cfgData[0][2], 0, tmp.Length);
            }
            return cfgData;
        }

        /// <summary>
        /// Shows the wait dialog modally on the UI thread through Invoke, so the calling thread
        /// blocks until the dialog closes. OK selects rsrv_mode 0 and any other result selects 1.
        /// The dialog is given _pausemre, and the event is set again afterwards so that anything
        /// waiting on it is released.
        /// </summary>
        private void TimerConfigThread()
        {
            ConfigWaitForm waitForm = new ConfigWaitForm();
            waitForm.timermre = _pausemre;
            if ((DialogResult)Invoke(new Func<DialogResult>(waitForm.ShowDialog)) == DialogResult.OK)
            {
                rsrv_mode = 0;
            }
            else
            {
                rsrv_mode = 1;
            }
            if (_pausemre != null)
            {
                _pausemre.Set();
            }
        }

        /// <summary>
        /// Held by FormClosing while the servers are stopped and their threads aborted.
        /// </summary>
        private object lockSrv = new object();
        /// <summary>
        /// Lets only one worker run at a time. The upload button clears it when it starts a worker,
        /// and FormClosing sets it back.
        /// </summary>
        private bool srvThread_canStart = true;
        private object lockAlertParam = new object();
        private List<ulong> lost_address = new List<ulong>();
        /// <summary>
        /// A users upload requires both passwords to be 6 characters long. They are cleared on
        /// construction and on every project load.
        /// </summary>
        private string inst_pswd = "";
        private string admin_pswd = "";
        private List<OpisNodeKlo> opisKlo = new List<OpisNodeKlo>();
        private Queue<string> wait_out_message = new Queue<string>();
        private object lockQ = new object();

        public string listAdrForerror_interface_param = "";
        /// <summary>
        /// Port names that are copied into ResDevComboBox when the form is shown. The upload parses
        /// them as COM followed by a number.
        /// </summary>
        public List<string> RsrvPortList = new List<string>();

        /// <summary>
        /// Reachable only through the public constructor's this() chain, which runs
        /// InitializeComponent before the rest of the setup.
        /// </summary>
        private ServerForm()
        {
            InitializeComponent();
            inst_pswd = "";
            admin_pswd = "";
        }
        /// <summary>
        /// Sets up the form for one COM port; port 5 gives the title "COM5: Активное соединение".
        /// The server thread is started at the end of construction, before the form is shown.
        /// </summary>
        public ServerForm(int port)
            : this()
        {
            inst_pswd = "";
            admin_pswd = "";
            // -- исправление ошибки с возможностью прокрутки выбора адреса сервисной команды при работе колесом мыши
            this.UsersSourceComboBox.MouseWheel += DisableAddresMouseWheel;
            this.ResDevComboBox.MouseWheel += DisableAddresMouseWheel;
            ResDevCheckBox.Visible = false;
            ResDevComboBox.Visible = false;
            // These delegates are bound by method name at run time. Renaming one of the named
            // methods or changing its signature fails with an exception when the form is created,
            // not at compile time.
            outerAddEntry = Delegate.CreateDelegate(typeof(stringintparamdelegate), this, "AddEntry");
            outerCloseProgressForm = Delegate.CreateDelegate(typeof(voidparamdelegate), this, "CloseProgressForm");
            outerGetLogin = Delegate.CreateDelegate(typeof(bytearrdelegate), this, "GetLogin");
            outerUpdateUserNode = Delegate.CreateDelegate(typeof(string2ushortarrstringbool), this, "UpdateUserNode");
            outerClearRealUsersTree = Delegate.CreateDelegate(typeof(voidparamdelegate), this, "ClearUsersTree");
            outerGetRealUsersTreeSelectedNode = Delegate.CreateDelegate(typeof(treenodevoiddelegate), this, "GetRealUsersSelectedNode");
            outerGetRealUsersTreeLength = Delegate.CreateDelegate(typeof(intreturndelegate), this, "GetRealUsersCount");
            outerGetSelectedUserSourceDevice = Delegate.CreateDelegate(typeof(stringreturndelegate), this, "GetSelectedUserSourceDevice");
            rsrv_outerCloseProgressForm = Delegate.CreateDelegate(typeof(voidparamdelegate), this, "RsrvCloseProgressForm");
            outerSetEnabledButton = Delegate.CreateDelegate(typeof(intboolparamedelegate), this, "SetEnabledButton");
            _port = port;
            this.Text = "COM" + port.ToString() + ": Активное соединение";
            // Separate datasets for the main and the reserve device. The reserve one is replaced
            // by a copy of the main one on each project load.
            srvdata = new CfgDataSet();
            rsrv_srvdata = new CfgDataSet();
            // All events start non-signalled, so a wait on any of them blocks until something sets
            // it.
            _svcmre = new ManualResetEvent(false);
            _putdequeemptymre = new ManualResetEvent(false);
            _pausemre = new ManualResetEvent(false);
            getUsersServiceList = new List<byte[]>();
            getUserDoStop = false;
            getUsermre = new ManualResetEvent(false);
            devicesConfigModeList = null;
            UsersSplitContainer.Dock = DockStyle.None;
            TargetNetworkTree.Dock = DockStyle.Fill;
            // SrvStartThread runs on its own thread, which FormClosing aborts if it is still
            // alive.
            _srvThread = new Thread(new ThreadStart(SrvStartThread));
            _srvThread.Name = "OLIMPCFG_SERVER_THREAD";
            _srvThread.Start();
            JurnalReadStart.Enabled = false;

            PelreVikMain.AddUserLogEntry("ServerForm: создание основного сервера.");
        }

        /// <summary>
        /// Rebuilds the reserve port list from RsrvPortList and selects the first entry, or none
        /// when the list is empty. It then applies the unchecked reserve state by calling the click
        /// handler directly, because setting Checked in code does not raise Click.
        /// </summary>
        private void ServerForm_Shown(object sender, EventArgs e)
        {
            ResDevComboBox.Items.Clear();
            for (int i = 0; i < RsrvPortList.Count; i++)
            {
                ResDevComboBox.Items.Add(RsrvPortList[i]);
            }
            if (ResDevComboBox.Items.Count > 0)
            {
                ResDevComboBox.SelectedIndex = 0;
            }
            else
            {
                ResDevComboBox.SelectedIndex = -1;
            }
            ResDevCheckBox.Checked = false;
            ResDevCheckBox_Click(sender, e);
        }

        /// <summary>
        /// Stops both servers and aborts both threads inside lockSrv, and resets srvThread_canStart
        /// there. It then pauses before disposing the form.
        /// </summary>
        private void ServerForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            Thread _th;
            lock (lockSrv)
            {
                if (_srv != null)
                {
                    _srv.Stop();
                }
                if (_srvThread != null)
                {
                    _th = _srvThread;
                    srvThread_canStart = true;
                    if (_th.IsAlive)
                        _th.Abort();
                }
                if (rsrv_srv != null)
                {
                    rsrv_srv.Stop();
                }
                if ((rsrv_srvthread != null) && (rsrv_srvthread.IsAlive))
                {
                    rsrv_srvthread.Abort();
                }
            }
            // This fixed 500 ms pause gives the stopped servers and aborted threads time to end
            // before the controls are disposed.
            Thread.Sleep(500);
            this.Dispose();
            PelreVikMain.AddUserLogEntry("ServerForm: форма закрыта.");
        }

        /// <summary>
        /// Enables or disables the task panel, the task toolbar and panel2 together.
        /// </summary>
        public void SetEnabledForConfig(bool en)
        {
            TaskSplitContainer.Panel1.Enabled = en;
            TasksToolStrip.Enabled = en;
            panel2.Enabled = en;
        }

        /// <summary>
        /// Shows the reserve option only when the project has a main panel with a paired panel at
        /// its address plus 30 (main 5, reserve 35) whose level_id is PH_PANEL_MATE. A pair with
        /// adapter_address 0 shows both the checkbox and the port combo; a pair behind an adapter
        /// shows only the checkbox.
        /// </summary>
        private void SetOptionForReserveDevice()
        {
            string filter;
            // With an adapter the main panels must lie in addresses 1..255 and carry one of the
            // two mate level_ids. Without an adapter any panel type below 256 counts.
            if (AdapterAddress > 0)
            {
                filter = String.Format("(address < 256) AND (address > 0) AND  ((level_id = '{0}') OR (level_id = '{1}')) AND ((type = '{2}' OR type = '{3}' OR type = '{4}' OR type = '{5}' OR type = '{6}' OR type = '{7}')) ",
                   "PH_PANEL_MATE",
                   "ZEUS_CB_MATE",
                   ZBUS.ZBUSBase.GetTypeStringByCode(ZBUS.DEVICES.PH_PANEL),
                   ZBUS.ZBUSBase.GetTypeStringByCode(ZBUS.DEVICES.PHE_PANEL),
                   ZBUS.ZBUSBase.GetTypeStringByCode(ZBUS.DEVICES.PH_C_PANEL),
                   ZBUS.ZBUSBase.GetTypeStringByCode(ZBUS.DEVICES.PHE_C_PANEL),
                   ZBUS.ZBUSBase.GetTypeStringByCode(ZBUS.DEVICES.PH_E_PANEL),
                   ZBUS.ZBUSBase.GetTypeStringByCode(ZBUS.DEVICES.PHE_E_PANEL));
            }
            else
            {
                filter = String.Format("(address < 256) AND (type = '{0}' OR type = '{1}'  OR type = '{2}' OR type = '{3}' OR type = '{4}' OR type = '{5}') ",
                   ZBUS.ZBUSBase.GetTypeStringByCode(ZBUS.DEVICES.PH_PANEL),
                   ZBUS.ZBUSBase.GetTypeStringByCode(ZBUS.DEVICES.PHE_PANEL),
                   ZBUS.ZBUSBase.GetTypeStringByCode(ZBUS.DEVICES.PH_C_PANEL),
                   ZBUS.ZBUSBase.GetTypeStringByCode(ZBUS.DEVICES.PHE_C_PANEL),
                   ZBUS.ZBUSBase.GetTypeStringByCode(ZBUS.DEVICES.PH_E_PANEL),
                   ZBUS.ZBUSBase.GetTypeStringByCode(ZBUS.DEVICES.PHE_E_PANEL));
            }
            CfgDataSet.devicesRow[] rows = (CfgDataSet.devicesRow[])srvdata.devices.Select(filter);
            ResDevCheckBox.Visible = false;
            ResDevComboBox.Visible = false;
            // The loop stops at the first directly attached pair but keeps looking after an
            // adapter pair, so a later direct pair can still reveal the combo.
            foreach (CfgDataSet.devicesRow row in rows)
            {
                filter = String.Format("(address = {0}) AND (type = '{1}' OR type = '{2}' OR type = '{3}' OR type = '{4}' OR type = '{5}' OR type = '{6}') AND (level_id = '{7}')",
                    (30 + row.address).ToString(),
                    ZBUS.ZBUSBase.GetTypeStringByCode(ZBUS.DEVICES.PH_PANEL),
                    ZBUS.ZBUSBase.GetTypeStringByCode(ZBUS.DEVICES.PHE_PANEL),
                    ZBUS.ZBUSBase.GetTypeStringByCode(ZBUS.DEVICES.PH_C_PANEL),
                    ZBUS.ZBUSBase.GetTypeStringByCode(ZBUS.DEVICES.PHE_C_PANEL),
                    ZBUS.ZBUSBase.GetTypeStringByCode(ZBUS.DEVICES.PH_E_PANEL),
                    ZBUS.ZBUSBase.GetTypeStringByCode(ZBUS.DEVICES.PHE_E_PANEL),
                    "PH_PANEL_MATE");
                CfgDataSet.devicesRow[] inrows =
                    (CfgDataSet.devicesRow[])srvdata.devices.Select(filter);
                if ((inrows.Length > 0) && (row.adapter_address == 0))
                {
                    ResDevCheckBox.Visible = true;
                    ResDevComboBox.Visible = true;
                    break;
                }
                else if (inrows.Length > 0)
                {
                    ResDevCheckBox.Visible = true; 
                }
            }
            // If the option ends up hidden, or an adapter is in use, a loaded reserve server is
            // stopped.
            if ((ResDevCheckBox.Visible == false)|| (this.AdapterAddress > 0))
            {
                if (rsrv_load && (rsrv_srv != null))
                {
                    rsrv_srv.Stop();
                }
            }
        }

        /// <summary>
        /// Only non-left clicks toggle whether the device is included. Left clicks return early and
        /// change nothing here.
        /// </summary>
        private void TargetNetworkTree_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                return;
            }
            ChangeDeviceInclude(e.Node);
            PelreVikMain.AddUserLogEntry("ServerForm: запрещено конфигурирование устройства " + e.Node.Text);
            
        }

        /// <summary>
        /// Warns when the user checks a node whose parent is unchecked, unless that parent is a
        /// Modbus adapter. It only warns: e.Cancel is not set, so the check goes through and
        /// AfterCheck then clears it. Checks made from code arrive with TreeViewAction.Unknown and
        /// get no warning.
        /// </summary>
        private void TargetNetworkTree_BeforeCheck(object sender, TreeViewCancelEventArgs e)
        {
            if (!e.Node.Checked && e.Node.Parent!=null)
            {
                if (!e.Node.Parent.Checked && e.Action == TreeViewAction.ByMouse)
                {
                    Calvanex.Snew tmpparam = (Calvanex.Snew)e.Node.Parent.Tag;
                    if ((tmpparam.DevType != ZBUS.DEVICES.MODBUS_ADAPTER_RW) && 
                        (tmpparam.DevType != ZBUS.DEVICES.MODBUS_ADAPTER_RO))
                    { 
                        MessageBox.Show(this, "Перед установкой флажка на устройство надо установить флажок на его родителя\r\n",
                            "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
        }       

        /// <summary>
        /// Runs for every check change, including ones made from code, because setting
        /// TreeNode.Checked here raises this event again for that node. For a branch node it either
        /// creates the Snew tags on first use or cascades the state downward. It then clears the
        /// node again if its parents forbid the check.
        /// </summary>
        private void TargetNetworkTree_AfterCheck(object sender, TreeViewEventArgs e)
        {
            Calvanex.Snew sn2;
            if (e.Node.GetNodeCount(false)!=0)
            {
                // The first event on a branch node only creates tags for it and its branch
                // children; nothing is cascaded.
                if (e.Node.Tag==null)
                {
                    e.Node.Tag = new Calvanex.Snew();
                    foreach (TreeNode n1 in e.Node.Nodes)
                    {
                        if (n1.GetNodeCount(false) != 0)
                        {
                            if (n1.Tag == null)
                            {
                                n1.Tag = new Calvanex.Snew();
                            }
                        }
                    }
                }
                else 
                {


                    // Unchecking cascades at once to children, grandchildren and
                    // great-grandchildren, after the children's counters are reset. Each
                    // assignment re-enters this handler for that child.
                    if (e.Node.Checked == false)
                    {
                        ((Calvanex.Snew)e.Node.Tag).NumCheck++;
                        foreach (TreeNode n1 in e.Node.Nodes)
                        {
                            if (n1.GetNodeCount(false) != 0)
                            {
                                if (((Calvanex.Snew)n1.Tag) != null)
                                {
                                    ((Calvanex.Snew)n1.Tag).NumCheck = 0;
                                }
                            }
                        }
                        Calvanex.Snew param = (Calvanex.Snew)e.Node.Tag;
                        foreach (TreeNode n1 in e.Node.Nodes)
                        {
                            n1.Checked = e.Node.Checked;
                            PelreVikMain.AddUserLogEntry(String.Format("ServerForm: из-за запрета конфигурирование устройства {0} сняли с {1}", 
                                e.Node.Text, n1.Text));
                            if (n1.GetNodeCount(false) != 0)
                            {
                                foreach (TreeNode n2 in n1.Nodes)
                                {
                                    n2.Checked = e.Node.Checked;
                                    PelreVikMain.AddUserLogEntry(String.Format("ServerForm: из-за запрета конфигурирование устройства {0} сняли с {1} и с {2}",
                                        e.Node.Text, n1.Text, n2.Text)); 
                                    if (n1.GetNodeCount(false) != 0)
                                    {
                                        foreach (TreeNode n3 in n2.Nodes)
                                        {
                                            n3.Checked = e.Node.Checked;
                                            PelreVikMain.AddUserLogEntry(String.Format("ServerForm: из-за запрета конфигурирование устройства {0} сняли с {1} и с {2}",
                                                e.Node.Text, n2.Text, n3.Text));
                                        }
                                    }
                                }
                               
                            }
                        }
                    }
                    else
                    {
                        ((Calvanex.Snew)e.Node.Tag).NumCheck++;
                        foreach (TreeNode n1 in e.Node.Nodes)
                        {
                            if (n1.GetNodeCount(false) != 0)
                            {
                                if (((Calvanex.Snew)n1.Tag) != null)
                                {
                                    ((Calvanex.Snew)n1.Tag).NumCheck = 0;
                                }
                            }
                        }
                        // The counter grows on every check and uncheck of this node. Checking
                        // cascades only when the counter, after the increment above, equals 4 or
                        // 5: a counter at 3 becomes 4, the children are checked, and the counter
                        // is reset to 0. On any other count the children keep their state.
                        if (((Calvanex.Snew)e.Node.Tag).NumCheck == 4 || ((Calvanex.Snew)e.Node.Tag).NumCheck == 5)
                        {
                            foreach (TreeNode n1 in e.Node.Nodes)
                            {
                                n1.Checked = e.Node.Checked;
                                PelreVikMain.AddUserLogEntry(String.Format("ServerForm: при установке на {0} установили на {1}",
                                                e.Node.Text, n1.Text));

                                if (n1.GetNodeCount(false) != 0)                                
                                {
                                    foreach (TreeNode n2 in n1.Nodes)
                                    {
                                        n2.Checked = e.Node.Checked;
                                        PelreVikMain.AddUserLogEntry(String.Format("ServerForm:  при установке на {0} установили на {1} и на {2}",
                                            e.Node.Text, n1.Text, n2.Text));
                                        if (n1.GetNodeCount(false) != 0)
                                        {
                                            foreach (TreeNode n3 in n2.Nodes)
                                            {
                                                n3.Checked = e.Node.Checked;
                                                PelreVikMain.AddUserLogEntry(String.Format("ServerForm:  при установке на {0} установили на {1} и на {2}",
                                                    e.Node.Text, n2.Text, n3.Text));
                                            }
                                        }
                                    }

                                }
                            }
                            ((Calvanex.Snew)e.Node.Tag).NumCheck = 0;

                        }

                    }
                
                
                }
            }

            // Enforces the parent rule: a checked node is cleared if its parent is unchecked, or
            // if an unchecked grandparent is not a Modbus adapter. A root that is a Modbus adapter
            // lets its direct children stay checked on their own. Since && binds tighter than ||,
            // the grandparent test is grouped first. Clearing the node raises this event again.
            if (e.Node.Parent != null)
            {
                if (e.Node.Parent.Parent != null)
                {
                    sn2 = (Calvanex.Snew)e.Node.Parent.Parent.Tag;
                    if ((((sn2.DevType != ZBUS.DEVICES.MODBUS_ADAPTER_RW) && (sn2.DevType != ZBUS.DEVICES.MODBUS_ADAPTER_RO)) && !e.Node.Parent.Parent.Checked ||
                          !e.Node.Parent.Checked)&& e.Node.Checked)
                    {
                        e.Node.Checked = false;
                    }
                }
                else
                {
                    sn2 = (Calvanex.Snew)e.Node.Parent.Tag;
                    if ((sn2.DevType != ZBUS.DEVICES.MODBUS_ADAPTER_RO) && (sn2.DevType != ZBUS.DEVICES.MODBUS_ADAPTER_RW) && (!e.Node.Parent.Checked) && e.Node.Checked)
                    {
                        e.Node.Checked = false;
                    }
                }
            }

            if (e.Node.Tag != null)
            {
                PelreVikMain.AddUserLogEntry(String.Format("TargetNetworkTree_AfterCheck -> text {0} Checked {1}  NumCheck {2} FirstStart {3} ",
                       e.Node.Text, e.Node.Checked, ((Calvanex.Snew)e.Node.Tag).NumCheck,((Calvanex.Snew)e.Node.Tag).FirstTime));

            }
            else
            {
                PelreVikMain.AddUserLogEntry(String.Format("TargetNetworkTree_AfterCheck -> text {0} Checked {1}",
                       e.Node.Text, e.Node.Checked));
            }
        }

        /// <summary>
        /// Loads a project XML chosen by the user into srvdata, with DTD processing and external
        /// resolution turned off. Whether or not the read succeeds, the finally block copies
        /// srvdata into rsrv_srvdata, refreshes the view, recomputes the reserve option and clears
        /// both passwords, so users must be read from the device again before a users upload.
        /// </summary>
        private void OpenProjectBtn_Click(object sender, EventArgs e)
        {
            string patch = MainForm.GetSourceFileNameFromUser();
            if (patch != null)
            {
                try
                {
                    srvdata.Clear();
                    XmlReaderSettings xmlSettings = new XmlReaderSettings();
                    xmlSettings.DtdProcessing = DtdProcessing.Prohibit;
                    xmlSettings.XmlResolver = null;
                    using (XmlReader xmlReader = XmlReader.Create(patch, xmlSettings))
                    {
                        srvdata.ReadXml(xmlReader);
                    }
                    // The name is taken after the last slash or backslash and cut to 20 characters
                    // to fit the 20-byte header field built in GetConfigDataForRsrv; a
                    // 25-character name keeps its first 20.
                    string[] s = patch.Split("\\/".ToCharArray());

                    filename = s[s.Length - 1];
                    if (filename.Length > 20)
                    {
                        filename = filename.Substring(0, 20);

                    }
                    // The "u" format gives a 20-character stamp, which is exactly the header field
                    // size.
                    datetime = File.GetLastWriteTime(patch).ToString("u");
                    PelreVikMain.AddUserLogEntry("ServerForm: открыт файл " + patch);
                    SafeAddEntry("Открыт файл конфигурации: " + patch, 0);
                    this.FileConfigTextBox.Text = patch;
                }
                catch (Exception ex)
                {
                    // On a failed read both datasets are emptied. filename and datetime keep their
                    // earlier values, because they are set only after a successful read.
                    MessageBox.Show(this, "Не удалось распознать структуру файла.\r\nФайл поврежден или не является файлом \"Олимп-конфигуратор\".", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    srvdata.Clear();
                    rsrv_srvdata.Clear();
                    PelreVikMain.AddUserLogEntry("ServerForm: " + ex.ToString());
                }
                finally
                {
                    // Runs on success and failure alike, leaving rsrv_srvdata a fresh copy of
                    // srvdata either way.
                    this.srvdata.AcceptChanges();
                    rsrv_srvdata = (CfgDataSet)srvdata.Copy();
                    rsrv_srvdata.AcceptChanges();
                    UpdateData();
                    // doWriteAdapter follows whether an adapter address is set.
                    if (this.AdapterAddress > 0)
                    {
                        doWriteAdapter = true;
                        SetOptionForReserveDevice();
                        ResDevCheckBox.Checked = false;
                    }
                    else
                    {
                        SetOptionForReserveDevice();
                        ResDevCheckBox.Checked = false;
                        doWriteAdapter = false;
                    }
                    this.inst_pswd = "";
                    this.admin_pswd = "";
                }
            }
        }

        /// <summary>
        /// Starts the write for the current mode: the hardware configuration when HWToolStripButton
        /// is checked, otherwise the user list. Buttons 1 and 2 are disabled up front and every
        /// early return re-enables them; they stay disabled only when a worker thread was started,
        /// which dowait records.
        /// </summary>
        private void UploadProjectBtn_Click(object sender, EventArgs e)
        {
            bool dowait = false;
            SetEnabledButton(2, false);
            SetEnabledButton(1, false);
            // The main progress form is created every time but shown only when a worker starts.
            _pf = new ProgressForm(this);
            _pf.Text = "Основной прибор - связь через COM" + Convert.ToString(_port) + " ...";
            _pf.Owner = this;
            _pf.StopClicked += new EventHandler(On_StopClicked);

            if (HWToolStripButton.Checked)
            {
                
                if ((TargetNetworkTree.Nodes== null) || (TargetNetworkTree.Nodes.Count == 0))
                {
                    MessageBox.Show(this, "Нет данных для записи", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    PelreVikMain.AddUserLogEntry("ServerForm: Нет  данных для записи.");
                }
                else
                {
                    if ((this.ResDevCheckBox.Visible == true) && (this.ResDevCheckBox.Checked == true))
                    {
                        try
                        {
                            if (AdapterAddress == 0)
                            {

                                // The port number is the combo text with leading C, O and M
                                // characters trimmed, so "COM7" gives 7. A non-number or a value
                                // over 255 throws and stops the upload here. With an adapter the
                                // port is not parsed and rsrv_port keeps its value.
                                rsrv_port = Byte.Parse(ResDevComboBox.Text.TrimStart("COM".ToCharArray()));
                            }
                        }
                        catch
                        {
                            PelreVikMain.AddUserLogEntry("ServerForm: Не загружен сервер для резервного потока. Неверно задан порт подключения.");
                            MessageBox.Show(this, "Не задан порт подключения для резервного потока. Конфигурирование остановлено.");
                            SetEnabledButton(2, true);
                            SetEnabledButton(1, true);
                            return;
                        }
                        // Fresh events are created for the reserve run. Any running reserve server
                        // is stopped and its thread joined before a new one is created; the join
                        // blocks the UI thread until that thread ends.
                        rsrv_svcmre = new ManualResetEvent(false);
                        rsrv_putdequeemptymre = new ManualResetEvent(false);
                        rsrv_devicesConfigMode = false;
                        if (rsrv_srv != null)
                        {
                            rsrv_srv.Stop();
                        }
                        if (rsrv_srvthread != null)
                        {
                            rsrv_srvthread.Join();
                        }
                        // Without an adapter a new reserve server thread is started. With an
                        // adapter no separate reserve server is started and the load flag is set
                        // directly.
                        if (this.AdapterAddress == 0)
                        {
                            rsrv_srvthread = new Thread(new ThreadStart(RsrvSrvStartThread));
                            rsrv_srvthread.Name = "OLIMPCFG_RSRV_SERVER_THREAD";
                            rsrv_srvthread.Start();
                            PelreVikMain.AddUserLogEntry("ServerForm: создание резервного сервера");
                        }
                        else
                        {
                            rsrv_srv_load = true;
                        }
                        if (MessageBox.Show(this, "Внимание! Выбрано конфигурирование резервного устройства.\nПродолжить ?",
                                "Подтверждение", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) != DialogResult.OK)
                        {
                            PelreVikMain.AddUserLogEntry("ServerForm: Отказались от записи конфигурации");
                            SetEnabledButton(2, true);
                            SetEnabledButton(1, true);
                            return;
                        }
                        // The load flag is checked only after the user confirms, and if it is
                        // still false the configuration stops.
                        if (!rsrv_srv_load)
                        {
                            MessageBox.Show(this, "Конфигурирование не может быть продолжено из-за ошибки при запуске резервного сервера", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            PelreVikMain.AddUserLogEntry("ServerForm: Конфигурирование не может быть продолжено из-за ошибки при запуске резервного сервера");
                            SetEnabledButton(2, true);
                            SetEnabledButton(1, true);
                            return;
                        }
                    }
                    // If a worker is already running, nothing starts, and because dowait stays
                    // false the buttons are re-enabled below.
                    if (srvThread_canStart)
                    {
                        _srvThread = new Thread(new ThreadStart(SrvConfigThread));
                        _srvThread.Name = "OLIMPCFG_SERVER_THREAD";
                        dowait = true;
                        srvThread_canStart = false;
                        _pf.Show();
                        if ((ResDevCheckBox.Visible == true) && (ResDevCheckBox.Checked == true) && (AdapterAddress == 0))
                        {
                            // The reserve progress form gets no owner window in its constructor
                            // and has its stop button hidden. It is placed below the main form by
                            // that form's height plus 20 pixels.
                            rsrv_pf = new ProgressForm(null);
                            rsrv_pf.Text = "Резервный прибор - связь через COM" + Convert.ToString(rsrv_port) + " ...";
                            rsrv_pf.Owner = this;
                            rsrv_pf.visible_button = false;
                            rsrv_pf.Show();
                            rsrv_pf.Location = new Point(rsrv_pf.Location.X, rsrv_pf.Location.Y + rsrv_pf.Height + 20);
                        }
                        _srvThread.Start();     // окна прогресса уже показаны: поток пишет в них через их поток
                        PelreVikMain.AddUserLogEntry("ServerForm: запущен поток записи в режиме конфигурирования основного оборудования");
                    }
                }
            }
            else
            {
                if ((LoadedUsersTreeView.Nodes == null) || (LoadedUsersTreeView.Nodes.Count == 0))
                {
                    MessageBox.Show(this, "Нет пользователей для записи", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else if ((inst_pswd.Length != 6) || (admin_pswd.Length != 6))
                {
                    // Both passwords are cleared on every project load, so a user list must be
                    // requested from the device before this upload can run.
                    MessageBox.Show(this, "Для конфигурирования пользователей необходимо запросить список пользователей из прибора.", "Предупреждение", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    PelreVikMain.AddUserLogEntry("ServerForm: не определен пароль инсталлятора или администратора системы для записи пользователей");
                    SetEnabledButton(2, true);
                    SetEnabledButton(1, true);
                    return;
                }
                else if (srvThread_canStart)
                {
                    _srvThread = new Thread(new ThreadStart(SrvUsersEditThread));
                    _srvThread.Name = "OLIMPCFG_USERSEDIT_THREAD";
                    dowait = true;
                    srvThread_canStart = false;
                    _pf.Show();
                    _srvThread.Start();     // окно прогресса уже показано: поток пишет в него через его поток
                    PelreVikMain.AddUserLogEntry("ServerForm: запущен поток записи в режиме конфигурирования пользователей");
                }
            }
            if (!dowait)
            {
                SetEnabledButton(2, true);
                SetEnabledButton(1, true);
            }
        }
    }
}
