namespace PelreVik
{
    partial class ReadWriteForm
    { 
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PelreVik.ReadWriteForm));
            this.ribbon1 = new System.Windows.Forms.Ribbon();
            this.ribbonTab1 = new System.Windows.Forms.RibbonTab();
            this.panelFile = new System.Windows.Forms.RibbonPanel();
            this.btnSave = new System.Windows.Forms.RibbonButton();
            this.panelCOMPort = new System.Windows.Forms.RibbonPanel();
            this.btnPortConnect = new System.Windows.Forms.RibbonButton();
            this.ribbonButton2 = new System.Windows.Forms.RibbonButton();
            this.btnPortDisconnect = new System.Windows.Forms.RibbonButton();
            this.panelDevice = new System.Windows.Forms.RibbonPanel();
            this.btnDeviceConnect = new System.Windows.Forms.RibbonButton();
            this.ribbonButton1 = new System.Windows.Forms.RibbonButton();
            this.btnDeviceDisconnect = new System.Windows.Forms.RibbonButton();
            this.btnSelectAddress = new System.Windows.Forms.RibbonButton();
            this.panelTask = new System.Windows.Forms.RibbonPanel();
            this.cmbTasks = new System.Windows.Forms.RibbonComboBox();
            this.btnTaskMake = new System.Windows.Forms.RibbonButton();
            this.btnTaskBreak = new System.Windows.Forms.RibbonButton();
            this.panelReports = new System.Windows.Forms.RibbonPanel();
            this.btnReports = new System.Windows.Forms.RibbonComboBox();
            this.btnsaveReports = new System.Windows.Forms.RibbonButton();
            this.btnsaveReportAs = new System.Windows.Forms.RibbonButton();
            this.panelReserve = new System.Windows.Forms.RibbonPanel();
            this.btnReserveParams = new System.Windows.Forms.RibbonButton();
            this.btnAutorizeParams = new System.Windows.Forms.RibbonButton();
            this.panelMode = new System.Windows.Forms.RibbonPanel();
            this.btnDevices = new System.Windows.Forms.RibbonButton();
            this.btnUsers = new System.Windows.Forms.RibbonButton();
            this.btnTask1 = new System.Windows.Forms.RibbonButton();
            this.MainSplitContainer = new System.Windows.Forms.ToolStripContainer();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusCom = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabelAdres = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusAdres = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLCommand = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusHistory = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusAutorize = new System.Windows.Forms.ToolStripStatusLabel();
            this.splitContainerMain = new System.Windows.Forms.SplitContainer();
            this.ValueContainer = new System.Windows.Forms.SplitContainer();
            this.splitContainerOpisPlusTree = new System.Windows.Forms.SplitContainer();
            this.TreesplitContainer = new System.Windows.Forms.SplitContainer();
            this.button1 = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.SelectNodeTree = new System.Windows.Forms.TreeView();
            this.imageForTreeNodeState = new System.Windows.Forms.ImageList(this.components);
            this.UsersSplitContainer = new System.Windows.Forms.SplitContainer();
            this.TargetNetworkUserLabel = new System.Windows.Forms.Label();
            this.UsersSourceComboBox = new System.Windows.Forms.ComboBox();
            this.LoadedUsersTreeView = new System.Windows.Forms.TreeView();
            this.KLOLoadedUsersTreeView = new System.Windows.Forms.TreeView();
            this.SaveTreesplitContainer = new System.Windows.Forms.SplitContainer();
            this.TargetNetworkTreeLabel = new System.Windows.Forms.Label();
            this.TargetNetworkTree = new System.Windows.Forms.TreeView();
            this.imageForSaveTreeNodeState = new System.Windows.Forms.ImageList(this.components);
            this.SaveUsersplitContainer = new System.Windows.Forms.SplitContainer();
            this.UsersSourceLabel = new System.Windows.Forms.Label();
            this.RealUsersTreeView = new System.Windows.Forms.TreeView();
            this.Jurnal = new System.Windows.Forms.Panel();
            this.logListBox = new System.Windows.Forms.ListBox();
            this.FileConfigTextBox = new OLCControls.EditTextKodeByte();
            this.TaskContainer = new System.Windows.Forms.SplitContainer();
            this.currentDevice = new System.Windows.Forms.Label();
            this.allDeviceInTask = new System.Windows.Forms.Label();
            this.ProgressLabel = new System.Windows.Forms.Label();
            this.ProgressBar = new System.Windows.Forms.ProgressBar();
            this.StopButton = new System.Windows.Forms.Button();
            this.ElapsedTimeLabel = new System.Windows.Forms.Label();
            this.RemainingTimeLabel = new System.Windows.Forms.Label();
            this.cMenuStripTreeNode = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tSMenuItemDoConnect = new System.Windows.Forms.ToolStripMenuItem();
            this.tSMItemUndoConnect = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.tSMenuItemGetVer = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripLabelFile = new System.Windows.Forms.ToolStripLabel();
            this.toolStripButtonFileLoad = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonFileSave = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripLabelAdres = new System.Windows.Forms.ToolStripLabel();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonMainInFile = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonSelectInFile = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonOneFile = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripConnectDisconnect = new System.Windows.Forms.ToolStripLabel();
            this.toolStripButtonStartStop = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripCirrentTask = new System.Windows.Forms.ToolStripLabel();
            this.toolStripSelectCommand = new System.Windows.Forms.ToolStripComboBox();
            this.toolStripDoCommand = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.ribbonComboBox1 = new System.Windows.Forms.RibbonComboBox();
            this.ribbonComboBox2 = new System.Windows.Forms.RibbonComboBox();
            this.cMStripNodePLat = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.подключитьсяКАдресуToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.отключитьсяОтАдресаToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator9 = new System.Windows.Forms.ToolStripSeparator();
            this.запросВерсииПрошивкиToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator10 = new System.Windows.Forms.ToolStripSeparator();
            this.журналНеисправностейToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.MainSplitContainer.BottomToolStripPanel.SuspendLayout();
            this.MainSplitContainer.ContentPanel.SuspendLayout();
            this.MainSplitContainer.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerMain)).BeginInit();
            this.splitContainerMain.Panel1.SuspendLayout();
            this.splitContainerMain.Panel2.SuspendLayout();
            this.splitContainerMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ValueContainer)).BeginInit();
            this.ValueContainer.Panel1.SuspendLayout();
            this.ValueContainer.Panel2.SuspendLayout();
            this.ValueContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerOpisPlusTree)).BeginInit();
            this.splitContainerOpisPlusTree.Panel1.SuspendLayout();
            this.splitContainerOpisPlusTree.Panel2.SuspendLayout();
            this.splitContainerOpisPlusTree.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.TreesplitContainer)).BeginInit();
            this.TreesplitContainer.Panel1.SuspendLayout();
            this.TreesplitContainer.Panel2.SuspendLayout();
            this.TreesplitContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.UsersSplitContainer)).BeginInit();
            this.UsersSplitContainer.Panel1.SuspendLayout();
            this.UsersSplitContainer.Panel2.SuspendLayout();
            this.UsersSplitContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.SaveTreesplitContainer)).BeginInit();
            this.SaveTreesplitContainer.Panel1.SuspendLayout();
            this.SaveTreesplitContainer.Panel2.SuspendLayout();
            this.SaveTreesplitContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.SaveUsersplitContainer)).BeginInit();
            this.SaveUsersplitContainer.Panel1.SuspendLayout();
            this.SaveUsersplitContainer.Panel2.SuspendLayout();
            this.SaveUsersplitContainer.SuspendLayout();
            this.Jurnal.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.TaskContainer)).BeginInit();
            this.TaskContainer.Panel1.SuspendLayout();
            this.TaskContainer.Panel2.SuspendLayout();
            this.TaskContainer.SuspendLayout();
            this.cMenuStripTreeNode.SuspendLayout();
            this.cMStripNodePLat.SuspendLayout();
            this.SuspendLayout();
            // 
            // ribbon1
            // 
            this.ribbon1.CaptionBarVisible = false;
            this.ribbon1.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.ribbon1.Location = new System.Drawing.Point(0, 0);
            this.ribbon1.Minimized = false;
            this.ribbon1.Name = "ribbon1";
            // 
            // 
            // 
            this.ribbon1.OrbDropDown.BorderRoundness = 8;
            this.ribbon1.OrbDropDown.Location = new System.Drawing.Point(0, 0);
            this.ribbon1.OrbDropDown.Name = "";
            this.ribbon1.OrbDropDown.Size = new System.Drawing.Size(527, 447);
            this.ribbon1.OrbDropDown.TabIndex = 0;
            this.ribbon1.OrbImage = null;
            this.ribbon1.OrbStyle = System.Windows.Forms.RibbonOrbStyle.Office_2013;
            this.ribbon1.OrbVisible = false;
            this.ribbon1.RibbonTabFont = new System.Drawing.Font("Trebuchet MS", 9F);
            this.ribbon1.Size = new System.Drawing.Size(1153, 130);
            this.ribbon1.TabIndex = 0;
            this.ribbon1.Tabs.Add(this.ribbonTab1);
            this.ribbon1.TabsMargin = new System.Windows.Forms.Padding(12, 2, 20, 0);
            this.ribbon1.Text = "ribbon1";
            this.ribbon1.ThemeColor = System.Windows.Forms.RibbonTheme.Blue;
            // 
            // ribbonTab1
            // 
            this.ribbonTab1.Panels.Add(this.panelFile);
            this.ribbonTab1.Panels.Add(this.panelCOMPort);
            this.ribbonTab1.Panels.Add(this.panelDevice);
            this.ribbonTab1.Panels.Add(this.panelTask);
            this.ribbonTab1.Panels.Add(this.panelReports);
            this.ribbonTab1.Panels.Add(this.panelReserve);
            this.ribbonTab1.Panels.Add(this.panelMode);
            this.ribbonTab1.Text = "МЕНЮ";
            // 
            // panelFile
            // 
            this.panelFile.ButtonMoreEnabled = false;
            this.panelFile.ButtonMoreVisible = false;
            this.panelFile.Items.Add(this.btnSave);
            this.panelFile.Text = "Файл";
            // 
            // btnSave
            // 
            this.btnSave.Image = ((System.Drawing.Image)(resources.GetObject("btnSave.Image")));
            this.btnSave.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Medium;
            this.btnSave.SmallImage = ((System.Drawing.Image)(resources.GetObject("btnSave.SmallImage")));
            this.btnSave.Text = "Сохранить";
            this.btnSave.ToolTip = "Сохранить";
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // panelCOMPort
            // 
            this.panelCOMPort.ButtonMoreEnabled = false;
            this.panelCOMPort.ButtonMoreVisible = false;
            this.panelCOMPort.Items.Add(this.btnPortConnect);
            this.panelCOMPort.Items.Add(this.btnPortDisconnect);
            this.panelCOMPort.Text = "Соединение";
            // 
            // btnPortConnect
            // 
            this.btnPortConnect.CheckedGroup = "";
            this.btnPortConnect.DropDownItems.Add(this.ribbonButton2);
            this.btnPortConnect.Image = ((System.Drawing.Image)(resources.GetObject("btnPortConnect.Image")));
            this.btnPortConnect.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Medium;
            this.btnPortConnect.SmallImage = ((System.Drawing.Image)(resources.GetObject("btnPortConnect.SmallImage")));
            this.btnPortConnect.Text = "Настроить";
            this.btnPortConnect.ToolTip = "Открыть окно настройки";
            this.btnPortConnect.ToolTipTitle = "Настроить тип соединения, проект, ведение \"истории\"";
            this.btnPortConnect.Click += new System.EventHandler(this.btnPortConnect_Click);
            // 
            // ribbonButton2
            // 
            this.ribbonButton2.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButton2.Image")));
            this.ribbonButton2.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton2.SmallImage")));
            this.ribbonButton2.Text = "ribbonButton2";
            // 
            // btnPortDisconnect
            // 
            this.btnPortDisconnect.CheckedGroup = "";
            this.btnPortDisconnect.Enabled = false;
            this.btnPortDisconnect.Image = ((System.Drawing.Image)(resources.GetObject("btnPortDisconnect.Image")));
            this.btnPortDisconnect.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Medium;
            this.btnPortDisconnect.SmallImage = ((System.Drawing.Image)(resources.GetObject("btnPortDisconnect.SmallImage")));
            this.btnPortDisconnect.Text = "Закрыть";
            this.btnPortDisconnect.ToolTip = "Отключиться  от Com порта";
            this.btnPortDisconnect.ToolTipTitle = "Закрыть файл дерева устройств, освободить порт";
            this.btnPortDisconnect.Click += new System.EventHandler(this.btnPortDisconnect_Click);
            // 
            // panelDevice
            // 
            this.panelDevice.ButtonMoreEnabled = false;
            this.panelDevice.ButtonMoreVisible = false;
            this.panelDevice.Items.Add(this.btnDeviceConnect);
            this.panelDevice.Items.Add(this.btnDeviceDisconnect);
            this.panelDevice.Items.Add(this.btnSelectAddress);
            this.panelDevice.Text = "Устройство";
            // 
            // btnDeviceConnect
            // 
            this.btnDeviceConnect.DropDownItems.Add(this.ribbonButton1);
            this.btnDeviceConnect.Image = ((System.Drawing.Image)(resources.GetObject("btnDeviceConnect.Image")));
            this.btnDeviceConnect.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Medium;
            this.btnDeviceConnect.SmallImage = ((System.Drawing.Image)(resources.GetObject("btnDeviceConnect.SmallImage")));
            this.btnDeviceConnect.Text = "Подключиться";
            this.btnDeviceConnect.ToolTip = "Подключиться";
            this.btnDeviceConnect.ToolTipTitle = "Открыть порт и начать  сеанс связи с выбранным адресом";
            this.btnDeviceConnect.Click += new System.EventHandler(this.btnDeviceConnect_Click);
            // 
            // ribbonButton1
            // 
            this.ribbonButton1.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButton1.Image")));
            this.ribbonButton1.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton1.SmallImage")));
            this.ribbonButton1.Text = "ribbonButton1";
            // 
            // btnDeviceDisconnect
            // 
            this.btnDeviceDisconnect.Image = ((System.Drawing.Image)(resources.GetObject("btnDeviceDisconnect.Image")));
            this.btnDeviceDisconnect.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Medium;
            this.btnDeviceDisconnect.SmallImage = ((System.Drawing.Image)(resources.GetObject("btnDeviceDisconnect.SmallImage")));
            this.btnDeviceDisconnect.Text = "Отключиться";
            this.btnDeviceDisconnect.ToolTip = "Прекратить обмен с адресом";
            this.btnDeviceDisconnect.ToolTipTitle = "Завершить сеанс связи с выбранным адресои, закрыть порт";
            this.btnDeviceDisconnect.Click += new System.EventHandler(this.btnDeviceDisconnect_Click);
            // 
            // btnSelectAddress
            // 
            this.btnSelectAddress.Image = ((System.Drawing.Image)(resources.GetObject("btnSelectAddress.Image")));
            this.btnSelectAddress.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Medium;
            this.btnSelectAddress.SmallImage = ((System.Drawing.Image)(resources.GetObject("btnSelectAddress.SmallImage")));
            this.btnSelectAddress.Text = "Выбрать адрес";
            this.btnSelectAddress.ToolTip = "Выбрать адрес";
            this.btnSelectAddress.ToolTipTitle = "Выбрать адрес устройства для подключения к нему";
            this.btnSelectAddress.Click += new System.EventHandler(this.btnSelectAddress_Click);
            // 
            // panelTask
            // 
            this.panelTask.ButtonMoreEnabled = false;
            this.panelTask.ButtonMoreVisible = false;
            this.panelTask.Items.Add(this.cmbTasks);
            this.panelTask.Items.Add(this.btnTaskMake);
            this.panelTask.Items.Add(this.btnTaskBreak);
            this.panelTask.Text = "Задача";
            // 
            // cmbTasks
            // 
            this.cmbTasks.AllowTextEdit = false;
            this.cmbTasks.Image = ((System.Drawing.Image)(resources.GetObject("cmbTasks.Image")));
            this.cmbTasks.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Medium;
            this.cmbTasks.TextBoxText = "";
            this.cmbTasks.TextBoxWidth = 200;
            this.cmbTasks.DropDownItemClicked += new System.Windows.Forms.RibbonComboBox.RibbonItemEventHandler(this.cmbTasks_DropDownItemClicked);
            // 
            // btnTaskMake
            // 
            this.btnTaskMake.Image = ((System.Drawing.Image)(resources.GetObject("btnTaskMake.Image")));
            this.btnTaskMake.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Medium;
            this.btnTaskMake.MinSizeMode = System.Windows.Forms.RibbonElementSizeMode.Medium;
            this.btnTaskMake.SmallImage = ((System.Drawing.Image)(resources.GetObject("btnTaskMake.SmallImage")));
            this.btnTaskMake.Text = "Выполнить";
            this.btnTaskMake.TextAlignment = System.Windows.Forms.RibbonItem.RibbonItemTextAlignment.Right;
            this.btnTaskMake.ToolTip = "Выполнить";
            this.btnTaskMake.Click += new System.EventHandler(this.btnTaskMake_Click);
            // 
            // btnTaskBreak
            // 
            this.btnTaskBreak.Image = ((System.Drawing.Image)(resources.GetObject("btnTaskBreak.Image")));
            this.btnTaskBreak.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Medium;
            this.btnTaskBreak.MinSizeMode = System.Windows.Forms.RibbonElementSizeMode.Medium;
            this.btnTaskBreak.SmallImage = ((System.Drawing.Image)(resources.GetObject("btnTaskBreak.SmallImage")));
            this.btnTaskBreak.Text = "Прервать";
            this.btnTaskBreak.TextAlignment = System.Windows.Forms.RibbonItem.RibbonItemTextAlignment.Right;
            this.btnTaskBreak.Click += new System.EventHandler(this.btnTaskBreak_Click);
            // 
            // panelReports
            // 
            this.panelReports.ButtonMoreEnabled = false;
            this.panelReports.ButtonMoreVisible = false;
            this.panelReports.Items.Add(this.btnReports);
            this.panelReports.Items.Add(this.btnsaveReports);
            this.panelReports.Items.Add(this.btnsaveReportAs);
            this.panelReports.Text = "Отчеты";
            // 
            // btnReports
            // 
            this.btnReports.AllowTextEdit = false;
            this.btnReports.Image = ((System.Drawing.Image)(resources.GetObject("btnReports.Image")));
            this.btnReports.Text = "Отчет";
            this.btnReports.TextBoxText = "";
            this.btnReports.TextBoxWidth = 200;
            this.btnReports.DropDownItemClicked += new System.Windows.Forms.RibbonComboBox.RibbonItemEventHandler(this.btnReports_Click);
            // 
            // btnsaveReports
            // 
            this.btnsaveReports.Image = ((System.Drawing.Image)(resources.GetObject("btnsaveReports.Image")));
            this.btnsaveReports.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Medium;
            this.btnsaveReports.SmallImage = ((System.Drawing.Image)(resources.GetObject("btnsaveReports.SmallImage")));
            this.btnsaveReports.Text = "Сохранить";
            this.btnsaveReports.ToolTip = "Отчет";
            this.btnsaveReports.Click += new System.EventHandler(this.btnsaveReports_Click);
            // 
            // btnsaveReportAs
            // 
            this.btnsaveReportAs.Image = ((System.Drawing.Image)(resources.GetObject("btnsaveReportAs.Image")));
            this.btnsaveReportAs.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Medium;
            this.btnsaveReportAs.SmallImage = ((System.Drawing.Image)(resources.GetObject("btnsaveReportAs.SmallImage")));
            this.btnsaveReportAs.Text = "Сохранить как";
            this.btnsaveReportAs.ToolTip = "Выполнить";
            this.btnsaveReportAs.Click += new System.EventHandler(this.btnsaveReportAs_Click);
            // 
            // panelReserve
            // 
            this.panelReserve.ButtonMoreEnabled = false;
            this.panelReserve.ButtonMoreVisible = false;
            this.panelReserve.Items.Add(this.btnReserveParams);
            this.panelReserve.Items.Add(this.btnAutorizeParams);
            this.panelReserve.Text = "Параметры";
            // 
            // btnReserveParams
            // 
            this.btnReserveParams.Enabled = false;
            this.btnReserveParams.Image = ((System.Drawing.Image)(resources.GetObject("btnReserveParams.Image")));
            this.btnReserveParams.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Medium;
            this.btnReserveParams.MinSizeMode = System.Windows.Forms.RibbonElementSizeMode.Medium;
            this.btnReserveParams.SmallImage = ((System.Drawing.Image)(resources.GetObject("btnReserveParams.SmallImage")));
            this.btnReserveParams.Text = "Резерв";
            // 
            // btnAutorizeParams
            // 
            this.btnAutorizeParams.Enabled = false;
            this.btnAutorizeParams.Image = ((System.Drawing.Image)(resources.GetObject("btnAutorizeParams.Image")));
            this.btnAutorizeParams.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Medium;
            this.btnAutorizeParams.MinSizeMode = System.Windows.Forms.RibbonElementSizeMode.Medium;
            this.btnAutorizeParams.SmallImage = ((System.Drawing.Image)(resources.GetObject("btnAutorizeParams.SmallImage")));
            this.btnAutorizeParams.Text = "Авторизация";
            this.btnAutorizeParams.ToolTip = "Задать пароль инсталлятора";
            this.btnAutorizeParams.Click += new System.EventHandler(this.btnAutorizeParams_Click);
            // 
            // panelMode
            // 
            this.panelMode.ButtonMoreEnabled = false;
            this.panelMode.ButtonMoreVisible = false;
            this.panelMode.Items.Add(this.btnDevices);
            this.panelMode.Items.Add(this.btnUsers);
            this.panelMode.Text = "Режим";
            // 
            // btnDevices
            // 
            this.btnDevices.Checked = true;
            this.btnDevices.CheckedGroup = "chGroup2";
            this.btnDevices.CheckOnClick = true;
            this.btnDevices.Image = ((System.Drawing.Image)(resources.GetObject("btnDevices.Image")));
            this.btnDevices.IsRadio = true;
            this.btnDevices.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Medium;
            this.btnDevices.SmallImage = ((System.Drawing.Image)(resources.GetObject("btnDevices.SmallImage")));
            this.btnDevices.Text = "Оборудование";
            this.btnDevices.ToolTip = "Оборудование";
            // 
            // btnUsers
            // 
            this.btnUsers.CheckedGroup = "chGroup2";
            this.btnUsers.CheckOnClick = true;
            this.btnUsers.Enabled = false;
            this.btnUsers.Image = ((System.Drawing.Image)(resources.GetObject("btnUsers.Image")));
            this.btnUsers.IsRadio = true;
            this.btnUsers.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Medium;
            this.btnUsers.SmallImage = ((System.Drawing.Image)(resources.GetObject("btnUsers.SmallImage")));
            this.btnUsers.Text = "Пользователи";
            this.btnUsers.ToolTip = "Пользователи";
            // 
            // btnTask1
            // 
            this.btnTask1.Image = ((System.Drawing.Image)(resources.GetObject("btnTask1.Image")));
            this.btnTask1.SmallImage = ((System.Drawing.Image)(resources.GetObject("btnTask1.SmallImage")));
            // 
            // MainSplitContainer
            // 
            // 
            // MainSplitContainer.BottomToolStripPanel
            // 
            this.MainSplitContainer.BottomToolStripPanel.Controls.Add(this.statusStrip1);
            // 
            // MainSplitContainer.ContentPanel
            // 
            this.MainSplitContainer.ContentPanel.Controls.Add(this.splitContainerMain);
            this.MainSplitContainer.ContentPanel.Size = new System.Drawing.Size(1153, 481);
            this.MainSplitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            // 
            // MainSplitContainer.LeftToolStripPanel
            // 
            this.MainSplitContainer.LeftToolStripPanel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.MainSplitContainer.Location = new System.Drawing.Point(0, 130);
            this.MainSplitContainer.Name = "MainSplitContainer";
            this.MainSplitContainer.Size = new System.Drawing.Size(1153, 528);
            this.MainSplitContainer.TabIndex = 1;
            this.MainSplitContainer.Text = "toolStripContainer2";
            // 
            // statusStrip1
            // 
            this.statusStrip1.Dock = System.Windows.Forms.DockStyle.None;
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusCom,
            this.toolStripStatusLabelAdres,
            this.toolStripStatusAdres,
            this.toolStripStatusLCommand,
            this.toolStripStatusHistory,
            this.toolStripStatusAutorize});
            this.statusStrip1.Location = new System.Drawing.Point(0, 0);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(1153, 22);
            this.statusStrip1.SizingGrip = false;
            this.statusStrip1.TabIndex = 0;
            // 
            // toolStripStatusCom
            // 
            this.toolStripStatusCom.Name = "toolStripStatusCom";
            this.toolStripStatusCom.Size = new System.Drawing.Size(123, 17);
            this.toolStripStatusCom.Text = "Сom порт не выбран";
            // 
            // toolStripStatusLabelAdres
            // 
            this.toolStripStatusLabelAdres.Name = "toolStripStatusLabelAdres";
            this.toolStripStatusLabelAdres.Size = new System.Drawing.Size(217, 17);
            this.toolStripStatusLabelAdres.Text = "Устройство подключения не выбрано";
            // 
            // toolStripStatusAdres
            // 
            this.toolStripStatusAdres.Name = "toolStripStatusAdres";
            this.toolStripStatusAdres.Size = new System.Drawing.Size(175, 17);
            this.toolStripStatusAdres.Text = "Подключение не произведено";
            // 
            // toolStripStatusLCommand
            // 
            this.toolStripStatusLCommand.Name = "toolStripStatusLCommand";
            this.toolStripStatusLCommand.Size = new System.Drawing.Size(136, 17);
            this.toolStripStatusLCommand.Text = "Задача не выполняется";
            // 
            // toolStripStatusHistory
            // 
            this.toolStripStatusHistory.Name = "toolStripStatusHistory";
            this.toolStripStatusHistory.Size = new System.Drawing.Size(217, 17);
            this.toolStripStatusHistory.Text = "Сохранение истории не производится";
            // 
            // toolStripStatusAutorize
            // 
            this.toolStripStatusAutorize.Name = "toolStripStatusAutorize";
            this.toolStripStatusAutorize.Size = new System.Drawing.Size(19, 17);
            this.toolStripStatusAutorize.Text = "    ";
            // 
            // splitContainerMain
            // 
            this.splitContainerMain.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.splitContainerMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerMain.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.splitContainerMain.Location = new System.Drawing.Point(0, 0);
            this.splitContainerMain.Name = "splitContainerMain";
            this.splitContainerMain.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainerMain.Panel1
            // 
            this.splitContainerMain.Panel1.Controls.Add(this.ValueContainer);
            // 
            // splitContainerMain.Panel2
            // 
            this.splitContainerMain.Panel2.Controls.Add(this.TaskContainer);
            this.splitContainerMain.Panel2MinSize = 20;
            this.splitContainerMain.Size = new System.Drawing.Size(1153, 481);
            this.splitContainerMain.SplitterDistance = 457;
            this.splitContainerMain.TabIndex = 0;
            // 
            // ValueContainer
            // 
            this.ValueContainer.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.ValueContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ValueContainer.Location = new System.Drawing.Point(0, 0);
            this.ValueContainer.Name = "ValueContainer";
            this.ValueContainer.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // ValueContainer.Panel1
            // 
            this.ValueContainer.Panel1.Controls.Add(this.splitContainerOpisPlusTree);
            // 
            // ValueContainer.Panel2
            // 
            this.ValueContainer.Panel2.Controls.Add(this.Jurnal);
            this.ValueContainer.Panel2.Controls.Add(this.FileConfigTextBox);
            this.ValueContainer.Size = new System.Drawing.Size(1153, 457);
            this.ValueContainer.SplitterDistance = 242;
            this.ValueContainer.TabIndex = 0;
            // 
            // splitContainerOpisPlusTree
            // 
            this.splitContainerOpisPlusTree.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerOpisPlusTree.Location = new System.Drawing.Point(0, 0);
            this.splitContainerOpisPlusTree.Name = "splitContainerOpisPlusTree";
            // 
            // splitContainerOpisPlusTree.Panel1
            // 
            this.splitContainerOpisPlusTree.Panel1.Controls.Add(this.TreesplitContainer);
            this.splitContainerOpisPlusTree.Panel1.Controls.Add(this.UsersSplitContainer);
            // 
            // splitContainerOpisPlusTree.Panel2
            // 
            this.splitContainerOpisPlusTree.Panel2.Controls.Add(this.SaveTreesplitContainer);
            this.splitContainerOpisPlusTree.Panel2.Controls.Add(this.SaveUsersplitContainer);
            this.splitContainerOpisPlusTree.Size = new System.Drawing.Size(1151, 240);
            this.splitContainerOpisPlusTree.SplitterDistance = 539;
            this.splitContainerOpisPlusTree.TabIndex = 1;
            // 
            // TreesplitContainer
            // 
            this.TreesplitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.TreesplitContainer.IsSplitterFixed = true;
            this.TreesplitContainer.Location = new System.Drawing.Point(0, 0);
            this.TreesplitContainer.Name = "TreesplitContainer";
            this.TreesplitContainer.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // TreesplitContainer.Panel1
            // 
            this.TreesplitContainer.Panel1.Controls.Add(this.button1);
            this.TreesplitContainer.Panel1.Controls.Add(this.label1);
            // 
            // TreesplitContainer.Panel2
            // 
            this.TreesplitContainer.Panel2.Controls.Add(this.SelectNodeTree);
            this.TreesplitContainer.Size = new System.Drawing.Size(539, 240);
            this.TreesplitContainer.SplitterDistance = 40;
            this.TreesplitContainer.TabIndex = 21;
            // 
            // button1
            // 
            this.button1.Enabled = false;
            this.button1.Location = new System.Drawing.Point(436, 4);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 23);
            this.button1.TabIndex = 17;
            this.button1.Text = "button1";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Visible = false;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(4, 3);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(307, 13);
            this.label1.TabIndex = 16;
            this.label1.Text = "Отметьте галочкой   устройства для чтения конфигурации.\r\n";
            // 
            // SelectNodeTree
            // 
            this.SelectNodeTree.CheckBoxes = true;
            this.SelectNodeTree.Dock = System.Windows.Forms.DockStyle.Fill;
            this.SelectNodeTree.DrawMode = System.Windows.Forms.TreeViewDrawMode.OwnerDrawText;
            this.SelectNodeTree.ImageIndex = 0;
            this.SelectNodeTree.ImageList = this.imageForTreeNodeState;
            this.SelectNodeTree.Location = new System.Drawing.Point(0, 0);
            this.SelectNodeTree.Name = "SelectNodeTree";
            this.SelectNodeTree.SelectedImageIndex = 0;
            this.SelectNodeTree.Size = new System.Drawing.Size(539, 196);
            this.SelectNodeTree.TabIndex = 21;
            this.SelectNodeTree.BeforeCheck += new System.Windows.Forms.TreeViewCancelEventHandler(this.SelectNodeTree_BeforeCheck_1);
            this.SelectNodeTree.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.SelectNodeTree_AfterCheck_1);
            this.SelectNodeTree.DrawNode += new System.Windows.Forms.DrawTreeNodeEventHandler(this.SelectNodeTree_DrawNode);
            this.SelectNodeTree.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.SelectNodeTree_AfterSelect);
            this.SelectNodeTree.MouseDown += new System.Windows.Forms.MouseEventHandler(this.SelectNodeTree_MouseDown);
            this.SelectNodeTree.MouseUp += new System.Windows.Forms.MouseEventHandler(this.SelectNodeTree_MouseUp);
            // 
            // imageForTreeNodeState
            // 
            this.imageForTreeNodeState.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageForTreeNodeState.ImageStream")));
            this.imageForTreeNodeState.TransparentColor = System.Drawing.Color.Transparent;
            this.imageForTreeNodeState.Images.SetKeyName(0, "not-read.png");
            this.imageForTreeNodeState.Images.SetKeyName(1, "read-error.png");
            this.imageForTreeNodeState.Images.SetKeyName(2, "read-different.png");
            this.imageForTreeNodeState.Images.SetKeyName(3, "read.png");
            this.imageForTreeNodeState.Images.SetKeyName(4, "deleted.png");
            this.imageForTreeNodeState.Images.SetKeyName(5, "TypeError.png");
            this.imageForTreeNodeState.Images.SetKeyName(6, "new-notread.png");
            this.imageForTreeNodeState.Images.SetKeyName(7, "new-read-error.png");
            this.imageForTreeNodeState.Images.SetKeyName(8, "new-read-ok.png");
            // 
            // UsersSplitContainer
            // 
            this.UsersSplitContainer.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.UsersSplitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.UsersSplitContainer.Location = new System.Drawing.Point(0, 0);
            this.UsersSplitContainer.Name = "UsersSplitContainer";
            this.UsersSplitContainer.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // UsersSplitContainer.Panel1
            // 
            this.UsersSplitContainer.Panel1.Controls.Add(this.TargetNetworkUserLabel);
            this.UsersSplitContainer.Panel1.Controls.Add(this.UsersSourceComboBox);
            // 
            // UsersSplitContainer.Panel2
            // 
            this.UsersSplitContainer.Panel2.Controls.Add(this.LoadedUsersTreeView);
            this.UsersSplitContainer.Panel2.Controls.Add(this.KLOLoadedUsersTreeView);
            this.UsersSplitContainer.Size = new System.Drawing.Size(539, 240);
            this.UsersSplitContainer.SplitterDistance = 198;
            this.UsersSplitContainer.TabIndex = 20;
            this.UsersSplitContainer.Visible = false;
            // 
            // TargetNetworkUserLabel
            // 
            this.TargetNetworkUserLabel.AutoSize = true;
            this.TargetNetworkUserLabel.Location = new System.Drawing.Point(3, 16);
            this.TargetNetworkUserLabel.Name = "TargetNetworkUserLabel";
            this.TargetNetworkUserLabel.Size = new System.Drawing.Size(124, 13);
            this.TargetNetworkUserLabel.TabIndex = 22;
            this.TargetNetworkUserLabel.Text = "Список пользователей";
            // 
            // UsersSourceComboBox
            // 
            this.UsersSourceComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.UsersSourceComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.UsersSourceComboBox.FormattingEnabled = true;
            this.UsersSourceComboBox.Location = new System.Drawing.Point(283, 29);
            this.UsersSourceComboBox.Name = "UsersSourceComboBox";
            this.UsersSourceComboBox.Size = new System.Drawing.Size(791, 21);
            this.UsersSourceComboBox.TabIndex = 21;
            // 
            // LoadedUsersTreeView
            // 
            this.LoadedUsersTreeView.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.LoadedUsersTreeView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.LoadedUsersTreeView.FullRowSelect = true;
            this.LoadedUsersTreeView.HotTracking = true;
            this.LoadedUsersTreeView.Location = new System.Drawing.Point(0, 0);
            this.LoadedUsersTreeView.Name = "LoadedUsersTreeView";
            this.LoadedUsersTreeView.Size = new System.Drawing.Size(537, 36);
            this.LoadedUsersTreeView.TabIndex = 0;
            // 
            // KLOLoadedUsersTreeView
            // 
            this.KLOLoadedUsersTreeView.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.KLOLoadedUsersTreeView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.KLOLoadedUsersTreeView.FullRowSelect = true;
            this.KLOLoadedUsersTreeView.HotTracking = true;
            this.KLOLoadedUsersTreeView.Location = new System.Drawing.Point(0, 0);
            this.KLOLoadedUsersTreeView.Name = "KLOLoadedUsersTreeView";
            this.KLOLoadedUsersTreeView.Size = new System.Drawing.Size(537, 36);
            this.KLOLoadedUsersTreeView.TabIndex = 0;
            this.KLOLoadedUsersTreeView.Visible = false;
            // 
            // SaveTreesplitContainer
            // 
            this.SaveTreesplitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.SaveTreesplitContainer.IsSplitterFixed = true;
            this.SaveTreesplitContainer.Location = new System.Drawing.Point(0, 0);
            this.SaveTreesplitContainer.Name = "SaveTreesplitContainer";
            this.SaveTreesplitContainer.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // SaveTreesplitContainer.Panel1
            // 
            this.SaveTreesplitContainer.Panel1.Controls.Add(this.TargetNetworkTreeLabel);
            // 
            // SaveTreesplitContainer.Panel2
            // 
            this.SaveTreesplitContainer.Panel2.Controls.Add(this.TargetNetworkTree);
            this.SaveTreesplitContainer.Size = new System.Drawing.Size(608, 240);
            this.SaveTreesplitContainer.SplitterDistance = 40;
            this.SaveTreesplitContainer.TabIndex = 1;
            
            // 
            // TargetNetworkTreeLabel
            // 
            this.TargetNetworkTreeLabel.AutoSize = true;
            this.TargetNetworkTreeLabel.Location = new System.Drawing.Point(2, 3);
            this.TargetNetworkTreeLabel.Name = "TargetNetworkTreeLabel";
            this.TargetNetworkTreeLabel.Size = new System.Drawing.Size(458, 26);
            this.TargetNetworkTreeLabel.TabIndex = 15;
            this.TargetNetworkTreeLabel.Text = "Отметьте галочкой устройства для перезаписи конфигурации.\r\nЗачеркните устройства " +
                "для удаления из конфигурации системы  (правая кнопка мыши).";
            
            // 
            // TargetNetworkTree
            // 
            this.TargetNetworkTree.CheckBoxes = true;
            this.TargetNetworkTree.Dock = System.Windows.Forms.DockStyle.Fill;
            this.TargetNetworkTree.ImageIndex = 0;
            this.TargetNetworkTree.ImageList = this.imageForSaveTreeNodeState;
            this.TargetNetworkTree.Location = new System.Drawing.Point(0, 0);
            this.TargetNetworkTree.Name = "TargetNetworkTree";
            this.TargetNetworkTree.SelectedImageIndex = 0;
            this.TargetNetworkTree.Size = new System.Drawing.Size(608, 196);
            this.TargetNetworkTree.TabIndex = 19;
            this.TargetNetworkTree.BeforeCheck += new System.Windows.Forms.TreeViewCancelEventHandler(this.TargetNetworkTree_BeforeCheck);
            this.TargetNetworkTree.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.TargetNetworkTree_AfterCheck);
            this.TargetNetworkTree.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.TargetNetworkTree_NodeMouseClick);
            // 
            // imageForSaveTreeNodeState
            // 
            this.imageForSaveTreeNodeState.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageForSaveTreeNodeState.ImageStream")));
            this.imageForSaveTreeNodeState.TransparentColor = System.Drawing.Color.Transparent;
            this.imageForSaveTreeNodeState.Images.SetKeyName(0, "deleted.png");
            this.imageForSaveTreeNodeState.Images.SetKeyName(1, "ErrorReader.png");
            this.imageForSaveTreeNodeState.Images.SetKeyName(2, "TypeError.png");
            this.imageForSaveTreeNodeState.Images.SetKeyName(3, "read-different.png");
            this.imageForSaveTreeNodeState.Images.SetKeyName(4, "read-error.png");
            this.imageForSaveTreeNodeState.Images.SetKeyName(5, "read.png");
            // 
            // SaveUsersplitContainer
            // 
            this.SaveUsersplitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.SaveUsersplitContainer.Location = new System.Drawing.Point(0, 0);
            this.SaveUsersplitContainer.Name = "SaveUsersplitContainer";
            this.SaveUsersplitContainer.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // SaveUsersplitContainer.Panel1
            // 
            this.SaveUsersplitContainer.Panel1.Controls.Add(this.UsersSourceLabel);
            // 
            // SaveUsersplitContainer.Panel2
            // 
            this.SaveUsersplitContainer.Panel2.Controls.Add(this.RealUsersTreeView);
            this.SaveUsersplitContainer.Size = new System.Drawing.Size(608, 240);
            this.SaveUsersplitContainer.SplitterDistance = 206;
            this.SaveUsersplitContainer.TabIndex = 0;
            // 
            // UsersSourceLabel
            // 
            this.UsersSourceLabel.AutoSize = true;
            this.UsersSourceLabel.Location = new System.Drawing.Point(0, 0);
            this.UsersSourceLabel.Name = "UsersSourceLabel";
            this.UsersSourceLabel.Size = new System.Drawing.Size(279, 13);
            this.UsersSourceLabel.TabIndex = 20;
            this.UsersSourceLabel.Text = "Укажите устройство для считывания пользователей:";
            // 
            // RealUsersTreeView
            // 
            this.RealUsersTreeView.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.RealUsersTreeView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.RealUsersTreeView.FullRowSelect = true;
            this.RealUsersTreeView.HotTracking = true;
            this.RealUsersTreeView.Location = new System.Drawing.Point(0, 0);
            this.RealUsersTreeView.Name = "RealUsersTreeView";
            this.RealUsersTreeView.Size = new System.Drawing.Size(608, 30);
            this.RealUsersTreeView.TabIndex = 0;
            // 
            // Jurnal
            // 
            this.Jurnal.Controls.Add(this.logListBox);
            this.Jurnal.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Jurnal.Location = new System.Drawing.Point(0, 0);
            this.Jurnal.Name = "Jurnal";
            this.Jurnal.Size = new System.Drawing.Size(1151, 189);
            this.Jurnal.TabIndex = 3;
            // 
            // logListBox
            // 
            this.logListBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.logListBox.FormattingEnabled = true;
            this.logListBox.HorizontalScrollbar = true;
            this.logListBox.Location = new System.Drawing.Point(0, 0);
            this.logListBox.Name = "logListBox";
            this.logListBox.Size = new System.Drawing.Size(1151, 189);
            this.logListBox.TabIndex = 4;
            // 
            // FileConfigTextBox
            // 
            this.FileConfigTextBox.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.FileConfigTextBox.Location = new System.Drawing.Point(0, 189);
            this.FileConfigTextBox.Name = "FileConfigTextBox";
            this.FileConfigTextBox.ReadOnly = true;
            this.FileConfigTextBox.Size = new System.Drawing.Size(1151, 20);
            this.FileConfigTextBox.TabIndex = 1;
            // 
            // TaskContainer
            // 
            this.TaskContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.TaskContainer.Location = new System.Drawing.Point(0, 0);
            this.TaskContainer.Name = "TaskContainer";
            // 
            // TaskContainer.Panel1
            // 
            this.TaskContainer.Panel1.AutoScroll = true;
            this.TaskContainer.Panel1.Controls.Add(this.currentDevice);
            this.TaskContainer.Panel1.Controls.Add(this.allDeviceInTask);
            this.TaskContainer.Panel1.Controls.Add(this.ProgressLabel);
            // 
            // TaskContainer.Panel2
            // 
            this.TaskContainer.Panel2.Controls.Add(this.ProgressBar);
            this.TaskContainer.Panel2.Controls.Add(this.StopButton);
            this.TaskContainer.Panel2.Controls.Add(this.ElapsedTimeLabel);
            this.TaskContainer.Panel2.Controls.Add(this.RemainingTimeLabel);
            this.TaskContainer.Size = new System.Drawing.Size(1151, 18);
            this.TaskContainer.SplitterDistance = 683;
            this.TaskContainer.TabIndex = 1;
            // 
            // currentDevice
            // 
            this.currentDevice.AutoSize = true;
            this.currentDevice.Location = new System.Drawing.Point(3, 33);
            this.currentDevice.Name = "currentDevice";
            this.currentDevice.Size = new System.Drawing.Size(112, 13);
            this.currentDevice.TabIndex = 11;
            this.currentDevice.Text = "Текущее устройство";
            // 
            // allDeviceInTask
            // 
            this.allDeviceInTask.AutoSize = true;
            this.allDeviceInTask.Location = new System.Drawing.Point(316, 38);
            this.allDeviceInTask.Name = "allDeviceInTask";
            this.allDeviceInTask.Size = new System.Drawing.Size(129, 13);
            this.allDeviceInTask.TabIndex = 10;
            this.allDeviceInTask.Text = "Обрабатывается  0 из 0";
            // 
            // ProgressLabel
            // 
            this.ProgressLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ProgressLabel.AutoSize = true;
            this.ProgressLabel.Location = new System.Drawing.Point(3, 9);
            this.ProgressLabel.Name = "ProgressLabel";
            this.ProgressLabel.Size = new System.Drawing.Size(130, 13);
            this.ProgressLabel.TabIndex = 6;
            this.ProgressLabel.Text = "Выполнение операции...";
            // 
            // ProgressBar
            // 
            this.ProgressBar.Dock = System.Windows.Forms.DockStyle.Top;
            this.ProgressBar.Location = new System.Drawing.Point(0, 0);
            this.ProgressBar.Name = "ProgressBar";
            this.ProgressBar.Size = new System.Drawing.Size(464, 23);
            this.ProgressBar.TabIndex = 5;
            // 
            // StopButton
            // 
            this.StopButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.StopButton.Location = new System.Drawing.Point(3, 38);
            this.StopButton.Name = "StopButton";
            this.StopButton.Size = new System.Drawing.Size(75, 23);
            this.StopButton.TabIndex = 7;
            this.StopButton.Text = "Прервать";
            this.StopButton.UseVisualStyleBackColor = true;
            this.StopButton.Click += new System.EventHandler(this.StopButton_Click);
            // 
            // ElapsedTimeLabel
            // 
            this.ElapsedTimeLabel.AutoSize = true;
            this.ElapsedTimeLabel.Location = new System.Drawing.Point(97, 43);
            this.ElapsedTimeLabel.Name = "ElapsedTimeLabel";
            this.ElapsedTimeLabel.Size = new System.Drawing.Size(97, 13);
            this.ElapsedTimeLabel.TabIndex = 8;
            this.ElapsedTimeLabel.Text = "Прошло времени:";
            // 
            // RemainingTimeLabel
            // 
            this.RemainingTimeLabel.AutoSize = true;
            this.RemainingTimeLabel.Location = new System.Drawing.Point(243, 43);
            this.RemainingTimeLabel.Name = "RemainingTimeLabel";
            this.RemainingTimeLabel.Size = new System.Drawing.Size(87, 13);
            this.RemainingTimeLabel.TabIndex = 9;
            this.RemainingTimeLabel.Text = "Всего времени:";
            // 
            // cMenuStripTreeNode
            // 
            this.cMenuStripTreeNode.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tSMenuItemDoConnect,
            this.tSMItemUndoConnect,
            this.toolStripSeparator6,
            this.tSMenuItemGetVer});
            this.cMenuStripTreeNode.Name = "cMenuStripTreeNode";
            this.cMenuStripTreeNode.Size = new System.Drawing.Size(218, 76);
            this.cMenuStripTreeNode.Text = "Подключиться к адресу";
            this.cMenuStripTreeNode.Click += new System.EventHandler(this.cMenuStripTreeNode_Click);
            // 
            // tSMenuItemDoConnect
            // 
            this.tSMenuItemDoConnect.Name = "tSMenuItemDoConnect";
            this.tSMenuItemDoConnect.Size = new System.Drawing.Size(217, 22);
            this.tSMenuItemDoConnect.Text = "Подключиться к адресу";
            this.tSMenuItemDoConnect.Click += new System.EventHandler(this.tSMenuItemDoConnect_Click);
            // 
            // tSMItemUndoConnect
            // 
            this.tSMItemUndoConnect.Name = "tSMItemUndoConnect";
            this.tSMItemUndoConnect.Size = new System.Drawing.Size(217, 22);
            this.tSMItemUndoConnect.Text = "Отключиться от адреса";
            this.tSMItemUndoConnect.Click += new System.EventHandler(this.tSMItemUndoConnect_Click);
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            this.toolStripSeparator6.Size = new System.Drawing.Size(214, 6);
            // 
            // tSMenuItemGetVer
            // 
            this.tSMenuItemGetVer.Name = "tSMenuItemGetVer";
            this.tSMenuItemGetVer.Size = new System.Drawing.Size(217, 22);
            this.tSMenuItemGetVer.Text = "Запрос версии прошивки";
            this.tSMenuItemGetVer.Click += new System.EventHandler(this.tSMenuItemGetVer_Click);
            // 
            // toolStripLabelFile
            // 
            this.toolStripLabelFile.Font = new System.Drawing.Font("Segoe UI", 8.25F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline))), System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.toolStripLabelFile.Name = "toolStripLabelFile";
            this.toolStripLabelFile.Size = new System.Drawing.Size(181, 13);
            this.toolStripLabelFile.Text = "Файл конфигурации";
            // 
            // toolStripButtonFileLoad
            // 
            this.toolStripButtonFileLoad.BackColor = System.Drawing.SystemColors.Control;
            this.toolStripButtonFileLoad.Checked = true;
            this.toolStripButtonFileLoad.CheckState = System.Windows.Forms.CheckState.Checked;
            this.toolStripButtonFileLoad.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButtonFileLoad.ForeColor = System.Drawing.SystemColors.ControlText;
            this.toolStripButtonFileLoad.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonFileLoad.Image")));
            this.toolStripButtonFileLoad.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonFileLoad.Name = "toolStripButtonFileLoad";
            this.toolStripButtonFileLoad.Size = new System.Drawing.Size(181, 19);
            this.toolStripButtonFileLoad.Tag = "1";
            this.toolStripButtonFileLoad.Text = "Открыть";
            this.toolStripButtonFileLoad.Click += new System.EventHandler(this.toolStripButtonFileLoad_Click);
            // 
            // toolStripButtonFileSave
            // 
            this.toolStripButtonFileSave.Checked = true;
            this.toolStripButtonFileSave.CheckState = System.Windows.Forms.CheckState.Checked;
            this.toolStripButtonFileSave.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButtonFileSave.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonFileSave.Image")));
            this.toolStripButtonFileSave.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonFileSave.Name = "toolStripButtonFileSave";
            this.toolStripButtonFileSave.Size = new System.Drawing.Size(181, 19);
            this.toolStripButtonFileSave.Tag = "2";
            this.toolStripButtonFileSave.Text = "Сoхранить";
            this.toolStripButtonFileSave.Click += new System.EventHandler(this.toolStripButtonFileSave_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(181, 6);
            // 
            // toolStripLabelAdres
            // 
            this.toolStripLabelAdres.Font = new System.Drawing.Font("Segoe UI", 8.25F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline))), System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.toolStripLabelAdres.Name = "toolStripLabelAdres";
            this.toolStripLabelAdres.Size = new System.Drawing.Size(181, 13);
            this.toolStripLabelAdres.Text = "Адрес головного устройства";
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(181, 6);
            // 
            // toolStripButtonMainInFile
            // 
            this.toolStripButtonMainInFile.Checked = true;
            this.toolStripButtonMainInFile.CheckState = System.Windows.Forms.CheckState.Checked;
            this.toolStripButtonMainInFile.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButtonMainInFile.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonMainInFile.Image")));
            this.toolStripButtonMainInFile.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolStripButtonMainInFile.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonMainInFile.Name = "toolStripButtonMainInFile";
            this.toolStripButtonMainInFile.Size = new System.Drawing.Size(181, 19);
            this.toolStripButtonMainInFile.Tag = "3";
            this.toolStripButtonMainInFile.Text = "1. Головное в файле";
            this.toolStripButtonMainInFile.Click += new System.EventHandler(this.toolStripButtonMainInFile_Click);
            // 
            // toolStripButtonSelectInFile
            // 
            this.toolStripButtonSelectInFile.Checked = true;
            this.toolStripButtonSelectInFile.CheckState = System.Windows.Forms.CheckState.Checked;
            this.toolStripButtonSelectInFile.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButtonSelectInFile.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonSelectInFile.Image")));
            this.toolStripButtonSelectInFile.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonSelectInFile.Name = "toolStripButtonSelectInFile";
            this.toolStripButtonSelectInFile.Size = new System.Drawing.Size(181, 19);
            this.toolStripButtonSelectInFile.Tag = "4";
            this.toolStripButtonSelectInFile.Text = "2. Выбрать в  файлe";
            this.toolStripButtonSelectInFile.Click += new System.EventHandler(this.toolStripButtonSelectInFile_Click);
            // 
            // toolStripButtonOneFile
            // 
            this.toolStripButtonOneFile.Checked = true;
            this.toolStripButtonOneFile.CheckState = System.Windows.Forms.CheckState.Checked;
            this.toolStripButtonOneFile.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButtonOneFile.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonOneFile.Image")));
            this.toolStripButtonOneFile.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonOneFile.Name = "toolStripButtonOneFile";
            this.toolStripButtonOneFile.Size = new System.Drawing.Size(181, 19);
            this.toolStripButtonOneFile.Text = "3. Без привязки к файлу";
            this.toolStripButtonOneFile.Click += new System.EventHandler(this.toolStripButtonOneFile_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(181, 6);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(181, 6);
            // 
            // toolStripConnectDisconnect
            // 
            this.toolStripConnectDisconnect.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripConnectDisconnect.Font = new System.Drawing.Font("Segoe UI", 8.25F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline))), System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.toolStripConnectDisconnect.Name = "toolStripConnectDisconnect";
            this.toolStripConnectDisconnect.Size = new System.Drawing.Size(181, 13);
            this.toolStripConnectDisconnect.Text = "Подключение к адресу";
            // 
            // toolStripButtonStartStop
            // 
            this.toolStripButtonStartStop.Checked = true;
            this.toolStripButtonStartStop.CheckState = System.Windows.Forms.CheckState.Checked;
            this.toolStripButtonStartStop.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButtonStartStop.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonStartStop.Image")));
            this.toolStripButtonStartStop.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonStartStop.Name = "toolStripButtonStartStop";
            this.toolStripButtonStartStop.Size = new System.Drawing.Size(181, 19);
            this.toolStripButtonStartStop.Tag = "5";
            this.toolStripButtonStartStop.Text = "Подключиться";
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(181, 6);
            // 
            // toolStripCirrentTask
            // 
            this.toolStripCirrentTask.Font = new System.Drawing.Font("Segoe UI", 8.25F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline))), System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.toolStripCirrentTask.Name = "toolStripCirrentTask";
            this.toolStripCirrentTask.Size = new System.Drawing.Size(181, 13);
            this.toolStripCirrentTask.Text = "Задача";
            // 
            // toolStripSelectCommand
            // 
            this.toolStripSelectCommand.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.toolStripSelectCommand.DropDownWidth = 160;
            this.toolStripSelectCommand.Name = "toolStripSelectCommand";
            this.toolStripSelectCommand.Size = new System.Drawing.Size(179, 23);
            // 
            // toolStripDoCommand
            // 
            this.toolStripDoCommand.Checked = true;
            this.toolStripDoCommand.CheckState = System.Windows.Forms.CheckState.Checked;
            this.toolStripDoCommand.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripDoCommand.Image = ((System.Drawing.Image)(resources.GetObject("toolStripDoCommand.Image")));
            this.toolStripDoCommand.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripDoCommand.Name = "toolStripDoCommand";
            this.toolStripDoCommand.Size = new System.Drawing.Size(181, 19);
            this.toolStripDoCommand.Tag = "6";
            this.toolStripDoCommand.Text = "Выполнить";
            this.toolStripDoCommand.Click += new System.EventHandler(this.toolStripDoCommand_Click);
            // 
            // toolStripSeparator7
            // 
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            this.toolStripSeparator7.Size = new System.Drawing.Size(181, 6);
            // 
            // toolStripSeparator8
            // 
            this.toolStripSeparator8.Name = "toolStripSeparator8";
            this.toolStripSeparator8.Size = new System.Drawing.Size(181, 6);
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.Size = new System.Drawing.Size(118, 17);
            this.toolStripStatusLabel1.Text = "toolStripStatusLabel1";
            // 
            // ribbonComboBox1
            // 
            this.ribbonComboBox1.TextBoxText = "";
            // 
            // ribbonComboBox2
            // 
            this.ribbonComboBox2.TextBoxText = "";
            // 
            // cMStripNodePLat
            // 
            this.cMStripNodePLat.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.подключитьсяКАдресуToolStripMenuItem,
            this.отключитьсяОтАдресаToolStripMenuItem,
            this.toolStripSeparator9,
            this.запросВерсииПрошивкиToolStripMenuItem,
            this.toolStripSeparator10,
            this.журналНеисправностейToolStripMenuItem});
            this.cMStripNodePLat.Name = "cMStripNodePLat";
            this.cMStripNodePLat.Size = new System.Drawing.Size(218, 104);
            // 
            // подключитьсяКАдресуToolStripMenuItem
            // 
            this.подключитьсяКАдресуToolStripMenuItem.Name = "подключитьсяКАдресуToolStripMenuItem";
            this.подключитьсяКАдресуToolStripMenuItem.Size = new System.Drawing.Size(217, 22);
            this.подключитьсяКАдресуToolStripMenuItem.Text = "Подключиться к адресу";
            this.подключитьсяКАдресуToolStripMenuItem.Click += new System.EventHandler(this.tSMenuItemDoConnect_Click);
            // 
            // отключитьсяОтАдресаToolStripMenuItem
            // 
            this.отключитьсяОтАдресаToolStripMenuItem.Name = "отключитьсяОтАдресаToolStripMenuItem";
            this.отключитьсяОтАдресаToolStripMenuItem.Size = new System.Drawing.Size(217, 22);
            this.отключитьсяОтАдресаToolStripMenuItem.Text = "Отключиться от адреса";
            this.отключитьсяОтАдресаToolStripMenuItem.Click += new System.EventHandler(this.tSMItemUndoConnect_Click);
            // 
            // toolStripSeparator9
            // 
            this.toolStripSeparator9.Name = "toolStripSeparator9";
            this.toolStripSeparator9.Size = new System.Drawing.Size(214, 6);
            // 
            // запросВерсииПрошивкиToolStripMenuItem
            // 
            this.запросВерсииПрошивкиToolStripMenuItem.Name = "запросВерсииПрошивкиToolStripMenuItem";
            this.запросВерсииПрошивкиToolStripMenuItem.Size = new System.Drawing.Size(217, 22);
            this.запросВерсииПрошивкиToolStripMenuItem.Text = "Запрос версии прошивки";
            this.запросВерсииПрошивкиToolStripMenuItem.Click += new System.EventHandler(this.tSMenuItemGetVer_Click);
            // 
            // toolStripSeparator10
            // 
            this.toolStripSeparator10.Name = "toolStripSeparator10";
            this.toolStripSeparator10.Size = new System.Drawing.Size(214, 6);
            // 
            // журналНеисправностейToolStripMenuItem
            // 
            this.журналНеисправностейToolStripMenuItem.Name = "журналНеисправностейToolStripMenuItem";
            this.журналНеисправностейToolStripMenuItem.Size = new System.Drawing.Size(217, 22);
            this.журналНеисправностейToolStripMenuItem.Text = "Журнал неисправностей";
            this.журналНеисправностейToolStripMenuItem.Click += new System.EventHandler(this.DoReadJurFToolStripMenuItem_Click);
            // 
            // ReadWriteForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1153, 658);
            this.Controls.Add(this.MainSplitContainer);
            this.Controls.Add(this.ribbon1);
            this.MaximizeBox = false;
            this.Name = "ReadWriteForm";
            this.Text = "Работа с устройствамт";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ReadWriteForm_FormClosing);
            this.Load += new System.EventHandler(this.ReadWriteForm_Load);
            this.Shown += new System.EventHandler(this.ReadWriteForm_Shown);
            this.MainSplitContainer.BottomToolStripPanel.ResumeLayout(false);
            this.MainSplitContainer.BottomToolStripPanel.PerformLayout();
            this.MainSplitContainer.ContentPanel.ResumeLayout(false);
            this.MainSplitContainer.ResumeLayout(false);
            this.MainSplitContainer.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.splitContainerMain.Panel1.ResumeLayout(false);
            this.splitContainerMain.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerMain)).EndInit();
            this.splitContainerMain.ResumeLayout(false);
            this.ValueContainer.Panel1.ResumeLayout(false);
            this.ValueContainer.Panel2.ResumeLayout(false);
            this.ValueContainer.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ValueContainer)).EndInit();
            this.ValueContainer.ResumeLayout(false);
            this.splitContainerOpisPlusTree.Panel1.ResumeLayout(false);
            this.splitContainerOpisPlusTree.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerOpisPlusTree)).EndInit();
            this.splitContainerOpisPlusTree.ResumeLayout(false);
            this.TreesplitContainer.Panel1.ResumeLayout(false);
            this.TreesplitContainer.Panel1.PerformLayout();
            this.TreesplitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.TreesplitContainer)).EndInit();
            this.TreesplitContainer.ResumeLayout(false);
            this.UsersSplitContainer.Panel1.ResumeLayout(false);
            this.UsersSplitContainer.Panel1.PerformLayout();
            this.UsersSplitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.UsersSplitContainer)).EndInit();
            this.UsersSplitContainer.ResumeLayout(false);
            this.SaveTreesplitContainer.Panel1.ResumeLayout(false);
            this.SaveTreesplitContainer.Panel1.PerformLayout();
            this.SaveTreesplitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.SaveTreesplitContainer)).EndInit();
            this.SaveTreesplitContainer.ResumeLayout(false);
            this.SaveUsersplitContainer.Panel1.ResumeLayout(false);
            this.SaveUsersplitContainer.Panel1.PerformLayout();
            this.SaveUsersplitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.SaveUsersplitContainer)).EndInit();
            this.SaveUsersplitContainer.ResumeLayout(false);
            this.Jurnal.ResumeLayout(false);
            this.TaskContainer.Panel1.ResumeLayout(false);
            this.TaskContainer.Panel1.PerformLayout();
            this.TaskContainer.Panel2.ResumeLayout(false);
            this.TaskContainer.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.TaskContainer)).EndInit();
            this.TaskContainer.ResumeLayout(false);
            this.cMenuStripTreeNode.ResumeLayout(false);
            this.cMStripNodePLat.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
