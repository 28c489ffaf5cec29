/*
 * Hosts the device read/write window. It builds two tree views from a configuration data set: a
 * selection tree of BaseDevice nodes (FormSelectTreeFromFile) and a write-target tree of Snew
 * nodes (FormTargetNetworkTreeFromFile). It then walks the checked, non-struck-through target
 * nodes to load devices and per-parent lists of excluded addresses into a BaseAction, and only
 * after that sizes the write configuration. Connection flags, the current command and the
 * addresses are read and written through properties that lock on the form instance, so protocol
 * threads and the UI can both touch them. InitFieldsClass and Clear return the form to its
 * unconnected state, and the status-bar and ribbon helpers redraw it from that state. The
 * selection tree must be built first, because the write tree, its node keys and its lookups all
 * start from homeNodeSelectTree.
 */
namespace PelreVik 
{
    using System;
    using System.Collections.Generic;
    using System.Collections;
    using System.Data;
    using System.Drawing;
    using System.Linq;
    using System.Text;
    using System.Windows.Controls;
    using System.Windows.Forms;
    using System.Windows.Forms.DataVisualization.Charting;
    
    using ZBUS;
    using Calvanex;
    
    public partial class ReadWriteForm : BaseForm
    {
		/// <summary>
		/// Имя файла конфигурации для записи устройства.
		/// </summary>
		private string FilePath = "";
		/// <summary>
		/// Список портов из файла для резервного порта (RT-232<->RS-485).
		/// </summary>
		public List<string> RsrvPortList = new List<string>();
		public List<string> OsnPortList = new List<string>();
		/// <summary>
		/// Лист действий.
		/// </summary>
		SortedList<SELECTED_ACTION, BaseAction> actionLst = new SortedList<SELECTED_ACTION, BaseAction>();
		
		string inst_pswd = "";
		string admin_pswd = "";
		private List<OpisNodeKlo> opisKlo = new List<OpisNodeKlo>();
		
		/// <summary>
		/// Starts at NO; the status bar shows NO as blank, NO_DO as authorization required, DO as
		/// in progress and YES as done. Clear writes this field directly rather than through the
		/// locking property.
		/// </summary>
		private FlagDoAutorize flag_do_autorize = FlagDoAutorize.NO;
		public FlagDoAutorize Flag_do_autorize
		{
			get
			{
				FlagDoAutorize result = FlagDoAutorize.NO_DO;
				// The same monitor (the form itself) guards every flag property in this class, so
				// a reader never sees a value torn by a concurrent writer from the protocol
				// thread.
				lock(this)
				{
					result = flag_do_autorize;
				}
				return result;
			}
			set
			{
				lock(this)
				{
					flag_do_autorize = value;
				}

			}
		}
		
		/// <summary>
		/// Флаг запуска выполнения выбранной задачи. 
		/// Позволяет избежать обращение потоков работы над протоколом и из интерфейса. 
		/// </summary>
		public bool Flag_do_command
		{
			get 
			{  
				bool result = false;
				lock(this)
				{
					result = flag_do_command;
				}
				return result; 
			}
			set 
			{ 
				lock(this)
				{
					flag_do_command = value;	
				}
			}
		}
		
		/// <summary>
		/// Глобальный адрес описанный  в файле конфигурации - это свойства основной платы 
		/// для вычисления устройства для записи в него файла с платы.
		/// </summary>
		public ulong Fulladress 
		{ 
			get 
			{  
				ulong result = 0;
				lock(this)
				{
					result = fulladress;
				}
				return result; 
			}
			set 
			{ 
				lock(this)
				{
					fulladress = value;	
				}
			}
		}

		
		/// <summary>
		/// Глобальный адрес описанный  в файле конфигурации - это свойства основной платы 
		/// для вычисления устройства для записи в него файла с платы.
		/// </summary>
		public ulong AdapterAddress 
		{ 
			get 
			{  
				ulong result = 0;
				lock(this)
				{
					result = adapterAddress;
				}
				return result; 
			}
			set 
			{ 
				lock(this)
				{
					adapterAddress = value;	
				}
			}
		}
		
		/// <summary>
		/// Флаг производства адреса - true когда произведено подключение.
		/// </summary>
		public bool Flag_do_adres 
		{ 
			get 
			{  
				bool result = false;
				lock(this)
				{
					result = flag_do_adres;
				}
				return result; 
			}
			set 
			{ 
				lock(this)
				{
					flag_do_adres = value;	
				}
			}
		}
		
		/// <summary>
		/// Номер порта  для резервного соединения (RS-232-RS-485).
		/// </summary>
		public int PortNumberRes 
		{ 
			get 
			{  
				int result = 0;
				lock(this)
				{
					result = portNumberRes;
				}
				return result; 
			}
		}  
		
		/// <summary>
		/// Номер порта  для текущего соединения.
		/// </summary>
		public int PortNumber 
		{ 
			get 
			{  
				int result = 0;
				lock(this)
				{
					result = portNumber;
				}
				return result; 
			}
		}  
		
		/// <summary>
		/// Текущий выбранный пункт задача.
		/// </summary>
		public SELECTED_ACTION CurrentCommand
		{
			get 
			{  
				SELECTED_ACTION result = SELECTED_ACTION.NOT_SELECTED;
				lock(this)
				{
					result = currentCommand;
				}
				return result; 
			}
			set 
			{ 
				lock(this)
				{
					currentCommand = value;	
				}
			}
		} 
		
		/// <summary>
		/// Установка типа устройства и заполнение списков задач и отчетов.
		/// </summary>
		public void SetTypeDev(DEVICES tD)
		{
			// The main-board node is looked up only on the switch from a non-PO type to a PO type,
			// and only if it has not been found yet. The lookup runs before TypeDev changes and
			// uses DEVICES.UNKNOWN as the type.
			if(GetString.isPoType(tD) && !GetString.isPoType(TypeDev) && homeNodeOsnPHTree == null)
			{
				homeNodeOsnPHTree = FindNodeDeviceInTree(Fulladress, DEVICES.UNKNOWN);
			}
			TypeDev = tD;
			// The task and report lists are rebuilt under the form lock so that a protocol thread
			// cannot read them half-filled.
			lock(this)
			{
				lstTask.Clear();
				lstReport.Clear();
				FillCmbTasksList();
				FillCmbReportsList();
			}
		}
		
		/// <summary>
		/// имя файла без пути и расширения для генерации резервного имени.
		/// </summary>
		private string fileNameForHistory = "";
		
		
		
		/// <summary>
		/// Puts every connection, file, tree and command field back to its empty default. Both
		/// constructors and Clear call it, so a field added to the form should be reset here too.
		/// </summary>
		private void InitFieldsClass()
		{
			rezPLTwoPort = false;
			inst_pswd = "";
			admin_pswd = ""; 

			devUserSelector = RejimQork.Devices;
			AdapterAddress = 0;
			doWriteAdapter = false;                       //флаг записи приемо-передатчика 
			
			rezPLExist = false;	//резервная плата существует
			oneFileAdres = true;	//адрес один в файле конфигурации 
			// fulladress is written directly here, bypassing the locking property, because the
			// form is either still being built or being reset.
			fulladress = 0;	//Глобальный адрес описанный  в файле конфигурации - это свойства основной платы 
			
			rezPLExist = false;
			portNumber = 0;	//Номер порта  для текущего соединения;
			
			isMainInFile = true;	//основная плата в файле конфигурации.
			oneFileAdres = false;	//адрес один в файле конфигурации 
			fulladress = 0;	//Глобальный адрес описанный  в файле конфигурации - это свойства основной платы 
			filePathName = "";	//путь и имя файла открываемого .
			filename = "";	//имя файла конфигурации
			datetime = "";	//дата в файле конфигурации.
			FilePath = "";	//Имя файла конфигурации для записи устройства.
			

			TypeDev = DEVICES.UNKNOWN;   //открытый тип устройства при открытии файла 
			RsrvPortList.Clear();
			
			
			TypeDev = DEVICES.UNKNOWN;								//тип протокола для выбранного устройства.
			currentCommand = SELECTED_ACTION.NOT_SELECTED;			//Выбранная команда.
			currentWorkReport = SELECTED_REPORT.NOT_SELECTED;		//Выбранный вид отчета.
			
			flag_do_filesave = FlagDoSaveTRee.NO;	//флаг производства записи файла 
			
			// These two flags go through their properties, so the reset takes the form lock.
			Flag_do_adres = false;                				//флаг производства адреса .
			Flag_do_command = false;               				//флаг производства команды .
			flag_do_report = true;               				//флаг генерации отчета .
			
			homeNodeSelectTree = null; //свойство выбранного дерева - фиктивная машина для определения возможной записи .
			homeNodeTree = null;		//свойство рабочего дерева - фиктивная машина для определения возможной записи .
			homeNodeOsnPHTree = null; //дерево ПЛ если выбрано одно устройство на дереве в состава РЭП .
			
			// New instances replace the lists rather than clearing them, so any reference held
			// elsewhere to the old lists no longer tracks the form.
			lstTask = new SortedList<byte, SELECTED_ACTION>(); //Список задач для верхнего интерфейса - для заполнения верхнего интерфейса .
			lstReport = new SortedList<byte, SELECTED_REPORT>();	//Список команд для верхнего интерфейса - для заполнения верхнего интерфейса .
		}

		/// <summary>
		/// Конструктор формы.
		/// </summary>
		private ReadWriteForm():base()
		{
			// Runs before InitializeComponent in the public constructor, so it must touch only
			// fields, not designer controls.
			InitFieldsClass();
		}
	
		/// <summary>
		/// Конструктор формы.
		/// </summary>
		/// <param name="port">Номер порта.</param>
		public ReadWriteForm(int port) : this()
        {
			PelreVikMain.AddUserLogEntry("ReadWriteForm: Инициализация формы ");
			InitializeComponent();
			// Any exception thrown while resetting the UI or creating the DeviceWorker is
			// discarded, so osn_pl can stay unset. The status code tests osn_pl for null before
			// using it.
			try
			{
				ResetProgress(null);
				ClearRibbonButtonEnabled();
				CleadStatusString();
				osn_pl =  new DeviceWorker(this, port);
				FillCmdReport(null); 
			}
			catch(Exception)
			{
			}

			// Binds the instance method named "AddEntry" by string. Renaming that method or
			// changing its signature makes CreateDelegate throw at run time rather than fail at
			// compile time.
			outerAddEntry = (stringintparamdelegate)Delegate.CreateDelegate(typeof(stringintparamdelegate), this, "AddEntry");
				
			this.Text = " Работа с устройствами";
			homeNodeSelectTree = null;
			homeNodeTree = null;
			// Two separate data sets are used: srvdataW feeds both trees built below, and srvdataR
			// is held alongside it.
			srvdataW = new CfgDataSet();
			srvdataR = new CfgDataSet();
			CurrentCommand = SELECTED_ACTION.NOT_SELECTED;
			
			PelreVikMain.AddUserLogEntry(string.Format("ReadWriteForm: создание соединения c COM{0} выполнено", port));
		}
		
		private void Clear()
		{
			ResetProgress(null);
			if(lstTask!=null)
				lstTask.Clear();
			
			if(lstReport!= null)
				lstReport.Clear();
			
			if(actionLst != null)
				actionLst.Clear();
			// saveHistory is cleared before CleadStatusString runs, so the history label always
			// reads "not saving" after a Clear.
			saveHistory = false;
			flag_do_autorize = FlagDoAutorize.NO;
			
			rezPLTwoPort = false;
			rezPLExist = false;

			// InitFieldsClass runs after the lists are emptied and replaces lstTask and lstReport
			// with new empty instances.
			InitFieldsClass();
			TargetNetworkTree.Nodes.Clear();
			SelectNodeTree.Nodes.Clear();

			
			
			CleadStatusString();
			
			ClearRibbonButtonEnabled();
		}
		/// <summary>
		/// Очистка  доступности  Ribbon.
		/// </summary>
		private void ClearRibbonButtonEnabled()
		{
			// Only port connection and the device list stay enabled, which leaves the form in its
			// "no port chosen" state. Every other action waits until a connection re-enables it.
			btnSave.Enabled	 = false;
			btnPortConnect.Enabled	 = true;
			btnPortDisconnect.Enabled	 = false;
			btnDeviceConnect.Enabled	 = false;
			btnDeviceDisconnect.Enabled	 = false; 
			btnSelectAddress.Enabled  = false;
			cmbTasks.Enabled = false;
			btnTaskBreak.Enabled = false;
			btnTaskMake.Enabled	= false; 
			btnAutorizeParams.Enabled	= false; 
			btnsaveReports.Enabled = false;
			btnsaveReportAs.Enabled = false;
			btnReserveParams.Enabled	= false; 
			btnDevices.Enabled	= true;
			btnUsers.Enabled  = false;
			
			cmbTasks.DropDownItems.Clear();
			// Reselects the first report entry, when there is one, so the report menu returns to
			// its default choice even though it is disabled.
			if(btnReports.DropDownItems.Count > 0)
			{
				btnReports.SelectedItem = btnReports.DropDownItems[0];
			}
			btnReports.Enabled = false;
		}
		/// <summary>
		/// Очистка  строки состояния.
		/// </summary>
		private void CleadStatusString()
		{
			toolStripStatusCom.Text =string.Format("Сom порт не выбран", "");
			toolStripStatusLabelAdres.Text =string.Format("Устройство подключения не выбрано", "");
			toolStripStatusAdres.Text =string.Format("Подключение не произведено", "");
			
			toolStripStatusLCommand.Text = string.Format("Задача не выполняется", "");
			// The history label is the only text here that depends on state; the other labels are
			// fixed "nothing selected" texts.
			if(saveHistory == false)
				toolStripStatusHistory.Text = string.Format("Сохранение истории не производится", "");
			else
				toolStripStatusHistory.Text = string.Format("Производится сохранение истории ", "");
			
			toolStripStatusAutorize.Text = string.Format("   ", "");
			
		}
		/// <summary>
		/// Очистка  статуса устройства в дереве .
		/// </summary>
		public void ClearStatusDevInTree()
		{
			// Both lookups use the current Fulladress and TypeDev, so the subtree that is cleared
			// belongs to the device the form is working with at the moment.
			BaseDevice bd = FindDeviceInTree(this.Fulladress, false, TypeDev);
			TreeNode rootDev = FindNodeDeviceInTree(this.Fulladress,  TypeDev);
			RecursijaClearStatusDev(rootDev, bd);
		}
		
		
		
		/// <summary>
		/// Sets StatDev to NOT_DEFINED on dev and then recurses into each child node whose Tag is a
		/// BaseDevice. A child with a null Tag is skipped together with its whole subtree, and a
		/// null node stops the walk.
		/// </summary>
		private void RecursijaClearStatusDev( TreeNode nd, BaseDevice dev)
		{
			BaseDevice d = null;
			if(nd != null)
			{
				if(dev != null)
				{
					dev.StatDev = StateDev.NOT_DEFINED;
				}
				foreach(TreeNode node in nd.Nodes)
				{
					d = (BaseDevice) node.Tag;
					if(d != null)
					{
						RecursijaClearStatusDev(node,  d);
					}
				}
			}
		}
		
		
		/// <summary>
		/// Печать информации о входящей строке.
		/// Дата-время-адрес-модбус-требование-статус-устройство.
		/// </summary>
		public string GetStringByStatusString(StatusString code)
		{
			string result = "";
			
			switch(code)
			{
				case StatusString.HomeAdresDevice:
					result = string.Format(" {0} {1}", GetString.FormingNameForNode(AdapterAddress, Fulladress, TypeDev),  ZBUS.ZBUSBase.GetTypeStringByCode(TypeDev));
					break;
				case StatusString.StartListAdres:
					// Reports "connected" only when all four hold: the address step succeeded, a
					// port number is set, the worker exists and its port is open.
					if((Flag_do_adres == true) && (portNumber != 0) && osn_pl != null && osn_pl.PortConnected)
						result = string.Format("Подключение произведено", "");
					else
						result = string.Format("Подключение не произведено", "");
					break;
				case StatusString.StartCommand:
					if(Flag_do_command == true)
						result = string.Format("Задача {0} выполняется", GetString.GetStringBySELECTED_ACTION(CurrentCommand));
					else
						result = string.Format("Задача  не выполняется", "");
					break;
				case StatusString.StatusCom:
					// A port number of 0 means no connection method was chosen. A nonzero port
					// whose worker is missing or failed to create is shown as "cannot connect to
					// COMn".
					if((osn_pl != null) && (osn_pl.ErrorCreate == false) && (portNumber != 0))
					{
						if((rez_pl != null) && (rez_pl.ErrorCreate == false) && (portNumberRes != 0))
						{
							// When both boards have workers, each side is described by its
							// connection properties if they exist, and otherwise by its bare COM
							// numbers.
							if(rez_pl.propAll != null) //если нулевой - соединение по RT-232 без выбора COM-порта
								result = string.Format("Выбрано  {0} ( {1}) ", osn_pl.propAll.GetOPisConnect(), rez_pl.propAll.GetOPisConnect());
							else
								result = string.Format("Выбрано  COM{0} ( COM{1}) ", portNumber, portNumberRes);
						}
						else
						{
							if(osn_pl.propAll != null)	//если нулевой - соединение по RT-232 без выбора COM-порта
								result = string.Format("Выбрано {0} ", osn_pl.propAll.GetOPisConnect());
							else
								result = string.Format("Выбрано  COM{0} ", portNumber);
						}
					}
					else if(portNumber == 0)
						result = string.Format("Способ соединения не выбран", "");
					else
						result = string.Format("Подключение к Сom{0} не возможно ", portNumber);
					break;
				case StatusString.StatusSaveHistory:
					if(saveHistory == false)
						result = "Сохранение истории не производится";
					else
						result = "Производится сохранение истории ";
					break;
				case StatusString.StatusAutorize:
					// The four checks are independent ifs over one enum value, so at most one of
					// them matches. A value outside the four leaves the result empty.
					if(Flag_do_autorize == FlagDoAutorize.NO)
						result = " ";
					if(Flag_do_autorize == FlagDoAutorize.NO_DO)
						result = "Требуется авторизация ";
					if(Flag_do_autorize == FlagDoAutorize.DO)
						result = " Производится авторизация ";
					if(Flag_do_autorize == FlagDoAutorize.YES)
						result = " Авторизация произведена ";
					break;
			}
			
			// Any code not handled in the switch returns an empty string.
			return result;
		}

		
		/// <summary>
		/// Формирование дерева целей записи из файла.
		/// </summary>
		public TreeNode FormTargetNetworkTreeFromFile()
		{
			// Holds the last root created. With two roots, the reserve-board root is the one
			// returned.
			TreeNode firstParentRoot = null;
			
			int k = 1;
			StringBuilder sp = new StringBuilder(" Описание дерева - адрес: (ключ)(текст),   ");
			
			TargetNetworkTree.Nodes.Clear();
			if(homeNodeSelectTree != null)
			{
				BaseDevice bd = (BaseDevice)homeNodeSelectTree.Tag;
				// The adapter address is the low byte of the full address, and it is kept only
				// when the full address fits in that byte. For example 0x0025 gives 0x25, which is
				// kept, while 0x1225 also gives 0x25 but differs from the full address and so
				// becomes 0.
				byte adapter_addr = ((GetString.isAdapterType(bd.DevType))) ?  (byte) (bd.FullAdress % 0x100) : (byte)0;
				if(adapter_addr != bd.FullAdress)
					adapter_addr = 0;

				// A second root is added only when there is no adapter, a reserve board exists on
				// its own port, its node is known, and the selected home node is the main board.
				if(adapter_addr == 0 && rezPLExist == true && rezPLTwoPort == true  && homeNodeResPHTree != null && homeNodeSelectTree == homeNodeOsnPHTree)
				{
					k = 2;
				}
				
				for(int i = 0; i < k; i++)
				{
					if(i == 1)
					{
						// On the second pass the root and its children come from the reserve
						// board's node instead of the selected home node.
						bd = (BaseDevice)homeNodeResPHTree.Tag;
					}

					// Nodes in this tree are tagged with Snew (address and type), not BaseDevice.
					// RecursijaForWriteNodeTree relies on that when it casts Tag.
					Snew sn = new Snew();
					sn.Fulladdress = bd.FullAdress;
					sn.DevType = bd.DevType;
			
					firstParentRoot = new TreeNode(GetString.FormingTextForWriteNode(bd.DevType, bd.FullAdress, sn.Fulladdress, sn.DevType, sp));
					// The node Name is the lookup key. FindNodeDeviceInWriteTree rebuilds it with
					// FormingNameForWriteNode, so both sides must use the same arguments or the
					// node will not be found.
					firstParentRoot.Name = GetString.FormingNameForWriteNode(bd.DevType, bd.FullAdress, sn.Fulladdress, sn.DevType, sp);
					firstParentRoot.Tag = sn;
					firstParentRoot.ImageIndex = 0;
					firstParentRoot.SelectedImageIndex = 0;
					firstParentRoot.ToolTipText = "";
					firstParentRoot.ContextMenuStrip = cMenuStripTreeNode;
					firstParentRoot.NodeFont = new Font(TargetNetworkTree.Font, FontStyle.Regular);
		            TargetNetworkTree.Nodes.Add(firstParentRoot);
			
		            //далее заполяемый список устройств
					CfgDataSet.devicesRow[] devrows = null;
		            // With an adapter, every device row is listed under the root. Otherwise only
		            // the rows the query treats as children of the root address are listed.
		            if(adapter_addr != 0)
		            {
						devrows = (CfgDataSet.devicesRow[])srvdataW.devices.Select(GetString.GetStringByQueryDataSetString(QueryDataSetString.AdressOneTYpeSmall));
		            }
		            else 
		            {
		           		string qry = GetString.GetStringByQueryDataSetString(QueryDataSetString.AdressOneTYpeChildrn, bd.FullAdress);
						devrows = (CfgDataSet.devicesRow[])srvdataW.devices.Select(qry);
		            }
		            CreateTargetNetworkNode(firstParentRoot, devrows, adapter_addr, sp);
		            
				}
				// sp has collected the key and text of every node created along the way, and the
				// whole description is logged at once.
				PelreVikMain.AddUserLogEntry(sp.ToString());
			}
			else
			{
				PelreVikMain.AddUserLogEntry(string.Format("FormTargetNetworkTreeFromFile-> НЕ установлено устройство подключенное к COM", ""));
			}
			
			return firstParentRoot;
		}
		
		
		
		private void CreateTargetNetworkNode( TreeNode parent, CfgDataSet.devicesRow[] slaverows, ulong adapter_addr, StringBuilder sp) 
		{
			// Every node key in this subtree is formed against the selected home device, even when
			// parent is the reserve-board root.
			BaseDevice bd = (BaseDevice)homeNodeSelectTree.Tag;
			foreach (CfgDataSet.devicesRow row in slaverows) 
			{
				TreeNode curNode = null;
				
				bool flag_podkl = true;
				Snew sn = new Snew();
				sn.Fulladdress = row.address;
				sn.DevType = ZBUS.ZBUSBase.GetCodeByTypeString(row.type);
	           	curNode = new TreeNode(GetString.FormingTextForWriteNode(bd.DevType, bd.FullAdress, sn.Fulladdress, sn.DevType, sp));
				curNode.Name = GetString.FormingNameForWriteNode(bd.DevType, bd.FullAdress, sn.Fulladdress, sn.DevType, sp);
				curNode.Tag = sn;
				curNode.ImageIndex = 0;
				curNode.SelectedImageIndex = 0;
				curNode.ToolTipText = "";
				curNode.NodeFont = new Font(TargetNetworkTree.Font, FontStyle.Regular);
				//запрет вида ....
				if(GetString.isPoType(sn.DevType) && row.address > 30 )
				{
					flag_podkl = false;
				}
				if(flag_podkl == true)
				{
					// Children are found by querying the data set for rows under this row, and the
					// method then recurses. The child node is attached to parent only after its
					// own subtree is complete.
					string tqry = GetString.GetStringByQueryDataSetString(QueryDataSetString.AdressOneTYpeChildrn, row, 0);
		            CfgDataSet.devicesRow[] rows_child = (CfgDataSet.devicesRow[])srvdataW.devices.Select(tqry);
		            CreateTargetNetworkNode(curNode, rows_child, adapter_addr, sp);
		            
		            parent.Nodes.Add(curNode);
				}
			}
		}
		
		/// <summary>
		/// Найти элемент по значению Tag.
		/// Так как адресация на дереве по полному адресу- а это улица до линии.
		/// Требуется для Tag задавать полный адрес устройства.
		/// </summary>
		public TreeNode FindNodeDeviceInWriteTree(ulong adress,  DEVICES tDev)
		{
			TreeNode result = null;
			string key = "";
			BaseDevice dev = null;
			
			// The root device comes from the selection tree when there is one, and otherwise from
			// the working tree. It supplies the first two parts of the search key.
			if(homeNodeSelectTree != null)
			{
				dev = (BaseDevice)homeNodeSelectTree.Tag;
			}
			else if(homeNodeTree != null)
			{
				dev = (BaseDevice)homeNodeTree.Tag;
			}
			
			key = GetString.FormingNameForWriteNode(dev.DevType, dev.FullAdress, adress , tDev, null);
			// Nodes.Find with true searches the whole tree, and the first match wins. When no node
			// has the key, the method returns null.
			var results = TargetNetworkTree.Nodes.Find(key, true);
			if (results != null && results.Length > 0)
			{
				result = (TreeNode)results[0];
			}
			
			return result;
		}
		
		 /// <summary>
		 /// признак того что число установленно .
		 /// </summary>
		public bool isCheck( BaseDevice dev)
		{
			bool result = false;
			TreeNode nd = this.FindNodeDeviceInWriteTree(dev.FullAdress,  dev.DevType);
			if(nd != null  && nd.Checked)
			{
				result = true;
			}
			
			return result;
		}
		
		 /// <summary>
		/// признак  вычеркнутого устройства .
		/// </summary>
		public bool isStricked( BaseDevice dev)
		{
			//вет изначально вычеркнут
			bool result = true;
			
			TreeNode nd = this.FindNodeDeviceInWriteTree(dev.FullAdress,  dev.DevType);

			if(nd != null)
			{
				if(nd.NodeFont == null || (nd.NodeFont != null && nd.NodeFont.Strikeout != true))
				{
					result = false;
				}
			}
			return result;
		}
		
		/// <summary>
		/// признак того что число установленно  и не вычеркнуто.
		/// </summary>
		public bool isCheketAndNotStricked( BaseDevice dev)
		{
			bool result = false;
			TreeNode nd = this.FindNodeDeviceInWriteTree(dev.FullAdress,  dev.DevType);
			result = ProverkaCheckInTree(nd);
			return result;
		}
		
		/// <summary>
		/// признак того что число установленно  и не вычеркнуто.
		/// </summary>
		private static  bool ProverkaCheckInTree(TreeNode node)
		{
			bool result = false;
			// A node is writable only when it exists, is checked, and its font is either unset or
			// not struck through.
			if(node != null && node.Checked == true)
			{
				if(node.NodeFont == null || (node.NodeFont != null && node.NodeFont.Strikeout != true))
				{
					result = true;
				}
			}
			return result;
		}
		/// <summary>
		///  заполнение таги задач в обединительном дереве.
		/// </summary>
		public void GetTagsInWriteTreeDevices(BaseAction task)
		{
        	try
			{
				StringBuilder sp = new StringBuilder("  Установили для записи :");
				
				if(homeNodeSelectTree != null)
				{
					BaseDevice   rootDev = (BaseDevice)homeNodeSelectTree.Tag;

					// Looks up the main board of the selected tree. It is used below both to
					// decide whether an unchecked adapter root may still be processed and as the
					// parent board passed to the task.
					BaseDevice bd = FindOsnPHDeviceInTree(true);
					
					// Processing goes on if the root is checked and not struck, or if the root is
					// an adapter and a main board exists. In the second case the root is not added
					// to the task; it is only marked as verified-not-written and not initialized.
					if(isCheketAndNotStricked(rootDev) ||((GetString.isAdapterType(rootDev.DevType)) && (bd != null)))
					{
						if(isCheketAndNotStricked(rootDev))
						{
							lock (rootDev)
							{
								rootDev.StatWriteProg = StateProg.NOT_WRITED;
								rootDev.StatDev = StateDev.NOT_DEFINED;
								task.AddInDevList(rootDev);
							}
						}
						else
						{
							rootDev.StatWriteProg  = StateProg.WRITED_VERIFI_NO;
							rootDev.StatDev  = StateDev.NOT_DEFINED;
							rootDev.StatOwn= ZBUS_NOTICES_OWN.NOT_INITCOMPLETE;
						}
					
						
						sp.AppendFormat(" Корневое {0:x} {1}  ",  rootDev.FullAdress , rootDev.DevType  )  ;
						//ищем устройство плата-передатчик лишь для первой страницы
						bool testPlataRTN = false;
						// The main board is passed to the task only when it has a node in the
						// write tree that is checked and not struck. Otherwise the task gets a
						// null parent board and a warning is logged.
						if(bd != null && (FindNodeDeviceInWriteTree(bd.FullAdress, bd.DevType) != null))
						{
							if(isCheketAndNotStricked(bd))
							{
								lock (bd)
								{
									task.SetRefParentPlat(bd);
								}
								testPlataRTN = true;
								sp.AppendFormat(" ЦП {0:x} {1}  ",  bd.FullAdress , bd.DevType);
							}
						}
						if(testPlataRTN == false)
						{
							PelreVikMain.AddUserLogEntry(string.Format("{0} GetTagsInWriteTreeDevices->конфигурацию основной платы не пишем", "_DRV_WARNING_ ", rootDev.DevType));
							task.SetRefParentPlat(null);
						}
						//обнуляем лист для вычеркнутых
						lock (task.lockStrickedList)
						{
							// The excluded-address lists are emptied before the walk so that
							// entries from an earlier run cannot reach FormAllWriteSizeConf.
							task.strickedList.Clear();
						}
						try
						{
							//главная плата идентифицированная и не вычеркнутая 
							TreeNode firstParentRoot = null;
							firstParentRoot = FindNodeDeviceInWriteTree(rootDev.FullAdress, rootDev.DevType);
							// The root pass gets a null parent and a null list. An unchecked node
							// with no parent never adds to the list, so the null list is never
							// used there.
							RecursijaForWriteNodeTree(task, null, firstParentRoot, sp, null);
							if(firstParentRoot != null && firstParentRoot.Nodes != null && firstParentRoot.Nodes.Count > 0)
							{
								foreach(TreeNode mncontrol in firstParentRoot.Nodes)
								{
									// Each top-level child starts with its own empty list, which
									// collects the low bytes of its struck, unchecked siblings
									// under the root.
									RecursijaForWriteNodeTree(task, firstParentRoot, mncontrol, sp, new List<byte>());
									
									Snew sdevAdress = (Snew)mncontrol.Tag;
								}
							}
							
							
						}
						catch( Exception ex)
						{
							PelreVikMain.AddException(ex);
						}
						// The configuration sizes are computed only after the walk, because
						// FormAllWriteSizeConf reads the device list and the excluded lists that
						// the walk filled.
						sp.AppendFormat("Для записи включены {0} ", task.ListAdrInLog(1));
						PelreVikMain.AddUserLogEntry(sp.ToString());
						
						//выполняем состояние конфигурации устройств перед записью в файл конфигурации.
						task.FormAllWriteSizeConf(this.srvdataW, datetime, filename, task.strickedList);
					}
					else
					{
						PelreVikMain.AddUserLogEntry(string.Format("{0} GetTagsInWriteTreeDevices->не выбрано (check) головное устройство",  "_DRV_WARNING_ "));
					} 
				}
				else
				{
					// Without a selected home device nothing is added to the task; the user is
					// warned and the log records why.
					PelreVikMain.AddUserLogEntry(string.Format("{0} GetTagsInWriteTreeDevices->не выбрано головное устройство", "_DRV_WARNING_ "));
					MessageBox.Show(this, "Не выбрано головное устройство (устройство подключенное к Com порту)",
					                "Внимание", MessageBoxButtons.OK, MessageBoxIcon.Hand);
					                                		
										
					PelreVikMain.AddUserLogEntry(sp.ToString());
				}
				
			}
			catch(Exception ex)
			{
				PelreVikMain.AddException(ex);
			}
		}
		
		 /// <summary>
		 /// рекурсия для выбранных
		 /// </summary>
		 private void RecursijaForWriteNodeTree(BaseAction task, TreeNode ndParent, TreeNode nd,  StringBuilder sp, List<byte> AdrStrickedDevice)
		 {
			// The node's Snew tag is used to find the matching BaseDevice in the selection tree.
			// Nodes whose device cannot be found are skipped together with their subtrees.
			Snew sdevAdress = (Snew)nd.Tag;
			//не возможно чтобы нет был
			BaseDevice dr_mc = FindDeviceInTree(sdevAdress.Fulladdress, false, sdevAdress.DevType);
			if(dr_mc != null && task != null)
			{
				// Write and device status are reset for every node that is visited, whether or not
				// it ends up in the task.
				dr_mc.StatWriteProg = StateProg.NOT_WRITED;
				dr_mc.StatDev = StateDev.NOT_DEFINED;
				
				if(ProverkaCheckInTree(nd) == true)
				{
					// Each checked node collects its own excluded children in a fresh list, which
					// is filled by the recursive calls below.
					var adrStrickedDevice = new List<byte>(); 
					adrStrickedDevice.Clear();
					lock(dr_mc)
					{
						task.AddInDevList(dr_mc);
					}
					foreach(TreeNode node in nd.Nodes)
					{
						RecursijaForWriteNodeTree(task, nd, node,  sp, adrStrickedDevice);
					}
					// Struck children are stored per parent under the parent's full address. If
					// that address is already in the table, the first list stays and the new one
					// is dropped.
					if(adrStrickedDevice.Count > 0)
					{
						sp.AppendFormat(" Список вычеркнутых для {0:x} {1} ",  dr_mc.FullAdress , dr_mc.DevType);
						for(int i = 0; i < adrStrickedDevice.Count; i++)
						{
							sp.AppendFormat(" {0}, ",  adrStrickedDevice[i]);
						}
						lock (task.lockStrickedList)
						{
							if(!task.strickedList.Keys.Contains(dr_mc.FullAdress))
								task.strickedList.Add(dr_mc.FullAdress, adrStrickedDevice);
						}
				
					}
				}
				else
				{
					if(ndParent != null)
					{
						Snew sdevAdress_parent = (Snew)ndParent.Tag;
						BaseDevice dr_mc_parent = FindDeviceInTree(sdevAdress_parent.Fulladdress, false, sdevAdress_parent.DevType);
						if(dr_mc_parent != null)
						{
							//нашли вычеркнутый адрес
							if(isStricked(dr_mc) == true)
							{
								// Only the low byte of the device address is stored. For example a
								// device at 0x1A05 adds 0x05 to its parent's list.
								AdrStrickedDevice.Add((byte)(dr_mc.FullAdress % 0x100));
							}
						}
				
					}
				}
			}
		 }
		
		/// <summary>
		/// Сброс  флагов осуществления операции записи операции записи в дереве.
		/// </summary>
        public void ResetCheckSelectNodeTree(TreeNode parent)
        {
        	// Unchecks this node and then every descendant, depth first.
        	if(parent.Checked == true)
        	{
	            parent.Checked = false;
	        }
            if (parent != null && parent.Nodes != null && parent.Nodes.Count > 0)
            {
                foreach (TreeNode curNode in parent.Nodes)
                {
                    ResetCheckSelectNodeTree(curNode);
                }
            }
        }
        
		/// <summary>
		/// Формирование  дерев целей чтения из файла.
		/// </summary>
		public TreeNode FormSelectTreeFromFile()
		{
			TreeNode result = null;
			// Every reference into the old selection tree, along with the reserve-board flag, is
			// dropped before the tree is rebuilt, so nothing points at removed nodes.
			homeNodeOsnPHTree = null;
			homeNodeResPHTree = null;
			
			rezPLExist = false;
			
			SelectNodeTree.Nodes.Clear();
			AdapterAddress = 0;  
			TreeNode curNode = null;
			TreeNode firstParentRoot = null;
			result = null;
			homeNodeSelectTree = null;
			// IDs are handed out in creation order starting at 1, the adapter first, so curid - 1
			// is the number of devices created.
			uint curid = 1;//вычисление идентификатора
			
			
			#region - записные устройства 
            // With adapter rows sorted by address, the lowest address becomes AdapterAddress and
            // the root of the tree.
            CfgDataSet.modbus_adapterRow[] rowsde16 = (CfgDataSet.modbus_adapterRow[])srvdataW.modbus_adapter.Select(GetString.GetStringByQueryDataSetString(QueryDataSetString.AdressOneTYpeSmall), "address ASC");
			
			if (rowsde16.Length > 0) 
			{
				AdapterAddress = rowsde16[0].address;
				BaseDevice  bd16 = new BaseDevice(AdapterAddress);
				try
				{
					bd16.ID = curid; curid++;
					
					bd16.DevType = ZBUS.ZBUSBase.GetCodeByTypeString(rowsde16[0].type);
					
					// Initialization errors are logged and the node is still created, so a device
					// that failed to initialize still shows in the tree.
					bd16.InitWriteConfSize((byte)AdapterAddress, this.srvdataW, datetime , filename, null);
				}
				catch( Exception ex)
				{
					Fenralin.Logging.LogEx.AddException(ex);
				}
				
				// The adapter node's text is formed with address 0, while its name key uses the
				// adapter address.
				curNode  = new TreeNode(bd16.FormingTextForNode((ulong)0));
		        curNode.Name = bd16.FormingNameForNode((ulong)AdapterAddress);
				curNode.Tag =  bd16;
				curNode.ImageIndex = 0;
				curNode.SelectedImageIndex = 0;


				SelectNodeTree.Nodes.Add(curNode);
				
				firstParentRoot = curNode;
				result = curNode;
			}
			#endregion
			
			CfgDataSet.devicesRow[] rows = null;
			rows =  (CfgDataSet.devicesRow[])srvdataW.devices.Select(GetString.GetStringByQueryDataSetString(QueryDataSetString.AdressOneTYpeSmall));
			//строим дерево
			
            foreach(CfgDataSet.devicesRow row in rows)
			{
            	BaseDevice  bdm = new BaseDevice(row.address);
				try
				{
					bdm.ID = curid; curid++;
					
					bdm.DevType = ZBUS.ZBUSBase.GetCodeByTypeString(row.type);
					
					// A program number of 1000 or more is split into a major and a minor part. For
					// example 2015 gives VersijaPR(2, 15); values below 1000 leave ver unset.
					if(row.NumPR >= 1000)
						bdm.ver = new VersijaPR((int)(row.NumPR/1000), (byte)(row.NumPR%1000));
				
					bdm.InitWriteConfSize((byte)AdapterAddress, this.srvdataW, datetime , filename, null);
				}
				catch( Exception ex)
				{
					Fenralin.Logging.LogEx.AddException(ex);
				}
				
				curNode  = new TreeNode(bdm.FormingTextForNode(AdapterAddress));
		        curNode.Name = bdm.FormingNameForNode(AdapterAddress);
				curNode.Tag =  bdm;
				curNode.ImageIndex = 0;
				curNode.SelectedImageIndex = 0;
				
				bool flag_podkl = true;
				
				// Whenever an adapter exists, firstParentRoot is set, because both are assigned in
				// the same branch above.
				if(AdapterAddress > 0)
				{
					// Any row other than the adapter itself is placed under the adapter node.
					// There, a PO board at an address of 30 or less becomes the main board, and
					// one above 30 becomes the reserve board without children.
					if( AdapterAddress != row.address || !GetString.isAdapterType(ZBUS.ZBUSBase.GetCodeByTypeString(row.type))  )
					{
						if(GetString.isPoType(bdm.DevType))
						{
							if(row.address > 30)
							{
								flag_podkl = false;
								homeNodeResPHTree = curNode;
								rezPLExist = true;
							}
							else
							{
								homeNodeOsnPHTree = curNode;
							}
						}
						if(flag_podkl)
							CreateSelectSlaveNode(curNode, row, AdapterAddress, ref curid);

						firstParentRoot.Nodes.Add(curNode);
						// Each row placed under the adapter clears the reserve port number and the
						// reserve worker.
						portNumberRes = 0; 
						rez_pl = null;
						continue;
					}
				}

				if(GetString.isPoType(bdm.DevType))
				{
					if(row.address <=30)
					{
						homeNodeOsnPHTree = curNode;
					}

				}
				// Without an adapter, the same split applies at the top level: an address of 30 or
				// less marks the main board, and one above 30 marks the reserve board and skips
				// its children.
				if(GetString.isPoType(bdm.DevType) && row.address > 30)
				{
					flag_podkl = false;
					homeNodeResPHTree = curNode;
					rezPLExist = true;
				}
				
				if(flag_podkl)
					CreateSelectSlaveNode(curNode, row, AdapterAddress, ref curid);
				
				SelectNodeTree.Nodes.Add(curNode);
				// The returned node is the top-level node with the lowest full address. If the
				// adapter root was set first, it is replaced only by a node with a lower address.
				if(result == null ||  ((BaseDevice)result.Tag).FullAdress > ((BaseDevice)curNode.Tag).FullAdress)
					result = curNode;
			}
			
			PelreVikMain.AddUserLogEntry(string.Format("FormSelectTreeFromFile->Число устройств (идентификаторов) в дереве устройсв {0}", curid-1));
			return result;
		}
		
    }
}
