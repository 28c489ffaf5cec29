using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using System.Threading;
using Calvanex;

namespace PelreVik
{
    public partial class ReadWriteForm : BaseForm
    {
        #region формирует список комманд

        /// <summary>
        /// "Заполнить чексие выполняемоых команд"
        /// </summary>
        public void FillCmdTask(object state)
        {
            this.cmbTasks.Enabled = false;
            byte[] keys = new byte[lstTask.Count];
            lstTask.Keys.CopyTo(keys, 0);
            cmbTasks.DropDownItems.Clear();
            for (byte i = 0; i < keys.Length; i++)
            {
                RibbonItem btn = new RibbonButton();
                
                btn.Tag = lstTask[keys[i]];
                btn.Text = GetString.GetStringBySELECTED_ACTION(lstTask[keys[i]]);                
                cmbTasks.DropDownItems.Add(btn);
                if (i == 0)
                {
                    cmbTasks.SelectedItem=btn;
                }
            }

            this.cmbTasks.Enabled = true;
        }
        /// <summary>
        /// "Заполнить чексие выполняемоых работ"
        /// </summary>
        public void FillCmdReport(object state)
        {
            this.btnReports.Enabled = false;
            byte[] keys = new byte[lstReport.Count];
            lstReport.Keys.CopyTo(keys, 0);
            btnReports.DropDownItems.Clear();
            for (byte i = 0; i < keys.Length; i++)
            {
                RibbonItem btn = new RibbonButton();
                btn.Tag = lstReport[keys[i]];
                btn.Text = GetString.GetStringBySELECTED_REPORT(lstReport[keys[i]]);                
                btnReports.DropDownItems.Add(btn);
                if (i == 0)
                {
                    btnReports.SelectedItem=btn;
                }
            }
            this.btnReports.Enabled = true;
        }
#endregion
        #region обращение к списку под учетом МУТЕКСА
        /// <summary>
        /// "добавим запись в лог из любого потока"
        /// </summary>
        public void SafeAddEntry(string str,int pos)
        {
           

            if (logListBox.InvokeRequired)
            {
                logListBox.Invoke(this.outerAddEntry, new object[] { str, pos });
            }
            else
            {
                AddEntry(str, pos);
            }

            if (saveHistory)
            {
                SaveInHistoryFile(str);
            }
            //если надо сохранить отчет то в сохраняемый список
            if (osn_pl.InLstReport == true)
            {
                string strNow = String.Format("{0:00}.{1:00}.{2:00}  {3:00}:{4:00}:{5:00}", System.DateTime.Now.Day, System.DateTime.Now.Month, System.DateTime.Now.Year, System.DateTime.Now.Hour, System.DateTime.Now.Minute, System.DateTime.Now.Second);

                taskTwoPort.AddlstReport(strNow + "   " + str);
            }
            if (rez_pl != null && rez_pl.InLstReport == true)
            {
                string strNow = String.Format("{0:00}.{1:00}.{2:00}  {3:00}:{4:00}:{5:00}", System.DateTime.Now.Day, System.DateTime.Now.Month, System.DateTime.Now.Year, System.DateTime.Now.Hour, System.DateTime.Now.Minute, System.DateTime.Now.Second);

                taskTwoPort.AddlstReport(strNow + "   " + str);
            }

        }
        /// <summary>
        /// запись в файл истории (при null файл открывается)
        /// </summary>
        /// <param name="entry"></param>
        void SaveInHistoryFile(string entry)
        {
            try
            {
                if (entry==null)
                {
                    f = System.IO.File.Open(fileNameForHistory, System.IO.FileMode.Append, System.IO.FileAccess.Write, System.IO.FileShare.Read);
                    swr = new System.IO.StreamWriter(f, System.Text.Encoding.Unicode);
                    
                }
                else
                {
                   
                    string strNow = String.Format("{0:00}.{1:00}.{2:00}  {3:00}:{4:00}:{5:00}", System.DateTime.Now.Day, System.DateTime.Now.Month, System.DateTime.Now.Year, System.DateTime.Now.Hour, System.DateTime.Now.Minute, System.DateTime.Now.Second);
                    if (swr != null)
                    {
                        lock (swr)
                        {
                            swr.WriteLine(strNow + "   " + entry);
                            swr.Flush();
                        }
                    }
                }
            }
            catch (Exception)
            {
                
                MessageBox.Show(string.Format("При открытии файла {0} произошла ошибка.\r\n {1}", fileNameForHistory, "Либо запускается второй экземпляр приложения, либо отсутствуют права на запись файлов"), "Ошибка", MessageBoxButtons.OK);
                saveHistory = false;
            }
        }


        /// <summary>
        /// "добавим запись в лог"
        /// </summary>
        /// <param name="str"></param>
        private void AddEntry(string str, int pos)
        {
            string strNow = String.Format("{0:00}.{1:00}.{2:00}  {3:00}:{4:00}:{5:00}", System.DateTime.Now.Day, System.DateTime.Now.Month, System.DateTime.Now.Year, System.DateTime.Now.Hour, System.DateTime.Now.Minute, System.DateTime.Now.Second);
            lock (logListBox)
            {
                if (pos == 0)
                {
                    logListBox.Items.Add(strNow + "   " + str);
                }
                else
                {
                    logListBox.Items[logListBox.Items.Count + pos] = strNow + "   " + str;
                }
                logListBox.SetSelected(logListBox.Items.Count - 1, true);
                
            }

        }

        /// <summary>
        /// "проверим совпадают ли списки отмеченных дочерних устройств платы и записываемых"
        /// </summary>
        /// <param name="dev"></param>
        /// <returns></returns>
        public bool ProverkaChildrnListNotEqual(BaseDevice dev, bool fromsizaConf, 
	    	bool sendWarning = true)
        {
            bool bNotEqual = true;
            try
            {
                if (homeNodeOsnPHTree != null && dev != null)
                {
                    BaseDevice poPl = (BaseDevice)homeNodeOsnPHTree.Tag;

                    if (poPl.DevType == ZBUS.DEVICES.PH_C_PANEL ||
                        poPl.DevType == ZBUS.DEVICES.PH_E_PANEL ||
                        poPl.DevType == ZBUS.DEVICES.PHE_C_PANEL ||
                        poPl.DevType == ZBUS.DEVICES.PHE_E_PANEL)
                    {
                        //список адресов были в плате
                        if (poPl.TestPoChildrtCount() != 0)
                        {
                            //адрес выбранного
                            UInt64 selPO = dev.FullAdress;
                            //список из плаы
                            List<ChildrnDeviceFind> lstchPL = poPl.GetOneTestPoChildrt(selPO);
                            //список выбранных
                            List<ChildrnDeviceFind> lstchFromTree;
                            if ((dev.StatProg == StateProg.READED_OK || dev.StatProg == StateProg.READED_NOT_EQUAL)||fromsizaConf)
                            {
                                lstchFromTree = dev.GetChildrnList( true );
                            }
                            else
                            {
                                lstchFromTree = dev.GetChildrnList( false );
                            }
                            if (lstchPL != null && lstchFromTree != null)
                            {
                                //проверим все ли адреса из плаы есть в выбранных
                                System.Text.StringBuilder sb = new System.Text.StringBuilder(string.Format("В плате для концентратора {0} :", ZBUS.StaticFunction.getAddressText(selPO)));
                                foreach (ChildrnDeviceFind one in lstchPL)
                                {
                                    sb.Append(one.AddInLog());
                                    ChildrnDeviceFind findPlInTree = lstchFromTree.Find((x) => { return x.Adress == one.Adress && x.DevType == one.DevType; });
                                    if (findPlInTree == null)
                                    {
                                        bNotEqual = false;
                                    }
                                }
                                PelreVikMain.AddUserLogEntry(sb.ToString());
                                sb = new System.Text.StringBuilder(string.Format("У концентратора {0} :", ZBUS.StaticFunction.getAddressText(selPO)));
                                //проверим все ли адреса из выбранных  есть в плаы
                                foreach (ChildrnDeviceFind one in lstchFromTree)
                                {
                                    sb.Append(one.AddInLog());
                                    ChildrnDeviceFind findTreeInPL = lstchPL.Find((x) => { return x.Adress == one.Adress && x.DevType == one.DevType; });
                                    if (findTreeInPL == null)
                                    {
                                        bNotEqual = false;
                                    }
                                }
                                PelreVikMain.AddUserLogEntry(sb.ToString());
                            }
                            if (sendWarning)
                            {
                                PelreVikMain.AddUserLogEntry("Список дочерних устройств, сформированных для записи в концентратор не совпадает со списком сщхраненном для него в плате");
                            }
                        }
                        else
                        {
                            if (sendWarning)
                            {
                                PelreVikMain.AddUserLogEntry("Отсутствуют сведения о прописанному в плату списку устройств");
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                PelreVikMain.AddException(ex);
            }
            return bNotEqual;
        }
        #endregion
        #region Настройка задач

        private void SetOptionForReserveDevice()
        {
            CfgDataSet.devicesRow[] rows=null;
            string strq="";
            if (AdapterAddress > 0)
            {
                strq = GetString.GetStringByQueryDataSetString(QueryDataSetString.PlAllTypeUndoAdapter);
                rows = (CfgDataSet.devicesRow[])srvdataW.devices.Select(strq);
            }
            else
            {
                strq = GetString.GetStringByQueryDataSetString(QueryDataSetString.PlAllType);
                rows = (CfgDataSet.devicesRow[])srvdataW.devices.Select(strq);
            }
            foreach (CfgDataSet.devicesRow one in rows)
            {
                strq = GetString.GetStringByQueryDataSetString(QueryDataSetString.PlRezFroOffset, one, 0);
                DataRow[] rowoffset = srvdataW.devices.Select(strq);
                if ((rowoffset.Length > 0) && (one.adapter_address==0))
                {
                    if (rez_pl != null)
                    {
                        rez_pl.Clear();
                    }
                    rez_pl = new DeviceWorker(this,0);
                    return;
                }
                
            }
            return;
            
        }
        /// <summary>
        /// "выполнение команды с учетмо введенного пароля"
        /// </summary>
        /// <param name="task"></param>
        /// <returns></returns>
        public bool CanDoSelectedCommand(SELECTED_ACTION task)
        {
            bool ret = true;
            switch (task)
            {
                case SELECTED_ACTION.READ_JURNAL://REPORTS
                case SELECTED_ACTION.READ_JURNAL_FAULT:
                case SELECTED_ACTION.READ_JURNAL_FIRE:
                case SELECTED_ACTION.READ_JURNAL_MASK:
                case SELECTED_ACTION.READ_JURNAL_A:
                    BaseDevice osnPl= FindOsnPHDeviceInTree(true,false);
                    if (osnPl == null)
                    {
                        ret = false;
                    }


                    break;

                default:
                    break;
            }
            if (ret == false)
            {
                MessageBox.Show(this, " Задача не может быть выполнена из-за отсутствия доступа к основной плате", "Предупреждение", MessageBoxButtons.OK, MessageBoxIcon.Warning);

            }
            return ret;
        }

        #endregion
        #region сделать новое подключение
        public void EndComPortConnected()
        {
            ////заканчиваем работу
            bool bWorkTwo = false;
            //если есть резерв но на другом порту ( два резервных)
            //то третий порт подключаем если нетрабботает основной
            if (rezPLExist && rezPLTwoPort && (rez_pl != null))
            {
                bWorkTwo = true;
            }


            if (((osn_pl.PortConnected == true) && (osn_pl.ErrorCreate == false)) && (((bWorkTwo == false)) || ((bWorkTwo == true) && (rez_pl.PortConnected == true) && (rez_pl.ErrorCreate == false))))
            {
                if ((osn_pl.PortConnected == true) && (osn_pl.ErrorCreate == false))
                {
                    PelreVikMain.AddUserLogEntry(string.Format("EndComPortConnected-> и подключились к порту  COM{0} error {1} cстатус {2} флаг {3}  {4}", portNumber, osn_pl.ErrorCreate, osn_pl.PortConnected, osn_pl.StateDriveProg, Flag_do_adres));
                }
                if ((bWorkTwo == true) && (rez_pl != null) && (rez_pl.PortConnected == true) && (rez_pl.ErrorCreate == false))
                {
                    PelreVikMain.AddUserLogEntry(string.Format("EndComPortConnected-> и подключились к порту  COM{0} error {1} cстатус {2} флаг {3}  {4}", portNumberRes, rez_pl.ErrorCreate, rez_pl.PortConnected, rez_pl.StateDriveProg, Flag_do_adres));
                }
                UpdateData();
            }
            else
            {
                if ((osn_pl.PortConnected==false)||(osn_pl.ErrorCreate==true))
                {
                    PelreVikMain.AddUserLogEntry(string.Format("EndComPortConnected-> не смогли подключиться к порту  COM{0} ошибка создания объекта ZBUSServer {1} cстатус {2} флаг {3} ", portNumber, osn_pl.ErrorCreate, osn_pl.PortConnected, osn_pl.StateDriveProg));
                }
                if (bWorkTwo == true && (rez_pl != null))
                {
                    if ((rez_pl.PortConnected == false) || (rez_pl.ErrorCreate == true))
                    {
                        PelreVikMain.AddUserLogEntry(string.Format("EndComPortConnected-> не смогли подключиться к порту  COM{0} ошибка создания объекта ZBUSServer {1} cстатус {2} флаг {3} ", portNumberRes, rez_pl.ErrorCreate, rez_pl.PortConnected, rez_pl.StateDriveProg));
                    }
                }
                osn_pl.DoTask(SELECTED_ACTION.START_ZBUSSERVER, false);
                osn_pl.PortConnected = false;
                currentCommand = SELECTED_ACTION.NOT_SELECTED;
                this.cmbTasks.SelectedValue = GetString.GetStringBySELECTED_ACTION(SELECTED_ACTION.NOT_SELECTED);
                if (bWorkTwo == true && (rez_pl!=null))
                {
                    rez_pl.DoTask(SELECTED_ACTION.START_ZBUSSERVER, false);
                }
                btnDeviceConnect.Enabled = true;
                btnDeviceDisconnect.Enabled = false;
                btnTaskMake.Enabled = false;
                this.cmbTasks.Enabled = false;
                lstTask.Clear();
                lstReport.Clear();
                Flag_do_adres  = false;
                UpdateData();
            }


        }
        #endregion
        #region ramдля выпадающего списка

        /// <summary>
        /// "заполнить список выполняемых заданий"
        /// </summary>
        public void FillCmbTasksList()
        {
            //для всех


            lstTask.Add(1, SELECTED_ACTION.WRITE_CONFIG);
            lstTask.Add(2, SELECTED_ACTION.READ_CONFIG_ALL);
            lstTask.Add(3, SELECTED_ACTION.READ_JURNAL);
            lstTask.Add(4 , SELECTED_ACTION.CLEAR_EVENT);			
            lstTask.Add(12, SELECTED_ACTION.WRITE_CONFIG_AND_VERIFI);
            lstTask.Add(13, SELECTED_ACTION.READ_CONFIG_CHECKED_OBJECT);


            //если нет подчиенных это либо PO PH PHE
            //то добавим адресацию
            if (oneFileAdres == false)
            {
                lstTask.Add( 5, SELECTED_ACTION.ADRESACIA);
                lstTask.Add( 6 , SELECTED_ACTION.SET_ADRESS_FIRST);
            }
            if (homeNodeOsnPHTree != null)
            {
                if ((homeNodeSelectTree == homeNodeTree) || (GetString.isAdapterType(((BaseDevice)homeNodeTree.Tag).DevType)))
                {
                    //загрузка журналаов
                    lstTask.Add(7 , SELECTED_ACTION.READ_JURNAL);
                    lstTask.Add(8 , SELECTED_ACTION.READ_JURNAL_FIRE);
                    lstTask.Add(9 , SELECTED_ACTION.READ_JURNAL_FAULT);
                    lstTask.Add(10 , SELECTED_ACTION.READ_JURNAL_MASK);
                    lstTask.Add(11 , SELECTED_ACTION.READ_JURNAL_A);
                }
            }
            PelreVikMain.AddUserLogEntry( string.Format("FillCmbTasksList->всего {0} oneFileAdres {1}", lstTask.Count ,oneFileAdres));
        }
        /// <summary>
        /// "заполнить список отчетов"
        /// </summary>
        public void FillCmbReportsList()
        {
            //для всех
            
            lstReport.Add(1 , SELECTED_REPORT.WRITE_TreeDevice);
            lstReport.Add(2 , SELECTED_REPORT.READ_TrereDevice);

            if ((oneFileAdres == false) && (homeNodeOsnPHTree != null))
            {
                if ((homeNodeSelectTree == homeNodeTree) || (GetString.isAdapterType(((BaseDevice)homeNodeTree.Tag).DevType)))
                {
                    //загрузка журналаов
                    lstReport.Add(7 , SELECTED_REPORT.READ_JURNAL);
                    lstReport.Add(8 , SELECTED_REPORT.READ_JURNAL_FIRE);
                    lstReport.Add(9 , SELECTED_REPORT.READ_JURNAL_FAULT);
                    lstReport.Add(10 , SELECTED_REPORT.READ_JURNAL_MASK);
                    lstReport.Add(11 , SELECTED_REPORT.READ_JURNAL_A);
                }
            }
            PelreVikMain.AddUserLogEntry(string.Format("FillCmbReportsList->всего {0} oneFileAdres {1}", lstReport.Count, oneFileAdres));
        }
        #endregion
        #region закрываем форму
        private void ReadWriteForm_Shown(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// делаем закрываем форму сохранив все изменения
        /// </summary>
        void ReadWriteForm_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            CloswResdWriteForm();
        }

        private void CloswResdWriteForm()
        {
            PelreVikMain.AddUserLogEntry("ReadWriteForm: форму закрываем");

            if (rez_pl != null)
            {
                rez_pl.Clear();
            }
            if (osn_pl != null)
            {
                osn_pl.Clear();
            }
            //даем подумать корневой системе
            this.Clear();

            int i = 0;
            while ((rez_pl != null)&&((i < 30)&&((rez_pl.StateDriveProg != ZBUS_NOTICES_PROG.OFF)&&(rez_pl.StateDriveProg != ZBUS_NOTICES_PROG.ABSENT))))
            {
                System.Threading.Thread.Sleep(100);
                i++;
            }
            i = 0;
            while (( osn_pl != null ) && (( i < 30 ) && ( osn_pl.StateDriveProg != ZBUS_NOTICES_PROG.OFF && osn_pl.StateDriveProg != ZBUS_NOTICES_PROG.ABSENT )))
            {
                System.Threading.Thread.Sleep(100);
                i++;
            }
            PelreVikMain.AddUserLogEntry("ReadWriteForm: форма закрыта.");
            base.Dispose();
            
        }
        #endregion

        private void TasksToolStrip_ItemClicked(object sender, System.Windows.Forms.ToolStripItemClickedEventArgs e)
        {
            
        }
        #region функции обработки tree
        private void TargetNetworkTree_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            
            if (e.Button==MouseButtons.Left)
                return;
            bool bStrikeout = ChangeDeviceInclude(e.Node);
            if (bStrikeout == true)
            {
                PelreVikMain.AddUserLogEntry("ReadFormForm: запрещено конфигурирование устройства " + e.Node.Text);
            }
            else
            {
                PelreVikMain.AddUserLogEntry("ReadFormForm: запрет конфигурирование устройства отменен " + e.Node.Text);
            }

        }
        /// <summary>
        /// щелчек узел tree
        /// </summary>
        private void TargetNetworkTree_AfterCheck(object sender,TreeViewEventArgs e)
        {
            lock (this)
            {
                Snew snew = (Snew)e.Node.Tag;
                if ((GetString.isPoType(snew.DevType))&&(snew.Fulladdress<256)&&(snew.Fulladdress>30))
                {
                    if (e.Node.Checked == false)
                    {
                        e.Node.Checked = true;
                    }
                }
                else
                {
                    if ((e.Node.GetNodeCount(false) != 0) && (e.Action == TreeViewAction.ByMouse))
                    {
                        if (e.Node.Tag == null)
                        {
                            e.Node.Tag = new Snew();
                            foreach (TreeNode one in e.Node.Nodes)
                            {
                                if ((one.GetNodeCount(false) != 0) && (one.Tag == null))
                                {
                                    one.Tag = new Snew();
                                }
                            }
                        }
                        else
                        {
                            if (e.Node.Checked == false)
                            {
                                if ((GetString.isPoType(snew.DevType)) && (snew.Fulladdress < 256) && (snew.Fulladdress > 30))
                                {
                                    e.Node.Checked = true;
                                }
                                ((Snew)e.Node.Tag).NumCheck++;
                                foreach (TreeNode one in e.Node.Nodes)
                                {
                                    if ((one.GetNodeCount(false) != 0) && (((Snew)one.Tag) != null))
                                    {
                                        ((Snew)one.Tag).NumCheck = 0;
                                    }
                                }
                                //всем детям отметка
                                foreach (TreeNode one in e.Node.Nodes)
                                {
                                    one.Checked = e.Node.Checked;
                                    if (one.GetNodeCount(false) != 0)
                                    {
                                        foreach (TreeNode two in one.Nodes)
                                        {
                                            two.Checked = e.Node.Checked;
                                            if (one.GetNodeCount(false) != 0)
                                            {
                                                foreach (TreeNode three in two.Nodes)
                                                {
                                                    three.Checked = e.Node.Checked;
                                                }
                                            }
                                        }
                                    }

                                }
                            }
                            else
                            {
                                ((Snew)e.Node.Tag).NumCheck++;
                                foreach (TreeNode one in e.Node.Nodes)
                                {
                                    if ((one.GetNodeCount(false) != 0) && (((Snew)one.Tag) != null))
                                    {
                                        ((Snew)one.Tag).NumCheck = 0;
                                    }
                                }
                                if ((((Snew)e.Node.Tag).NumCheck == 4) || (((Snew)e.Node.Tag).NumCheck == 5))
                                {
                                    foreach (TreeNode one in e.Node.Nodes)
                                    {
                                        one.Checked = e.Node.Checked;
                                        if (one.GetNodeCount(false) != 0)
                                        {
                                            foreach (TreeNode two in one.Nodes)
                                            {
                                                two.Checked = e.Node.Checked;
                                                if (one.GetNodeCount(false) != 0)
                                                {
                                                    foreach (TreeNode three in two.Nodes)
                                                    {
                                                        three.Checked = e.Node.Checked;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    ((Snew)e.Node.Tag).NumCheck = 0;
                                }
                            }
                        }

                    }
                    ResetChekDown(e.Node);
                }
            }
        }
        
        /// <summary>
        /// "сбрасываем отметку с потомков указанных в родительском узле запись"
        /// </summary>
        /// <param name="eNode"></param>
        private static void ResetChekDown(TreeNode eNode)
        {
            if (eNode.Parent != null)
            {
                if (eNode.Parent.Parent != null)
                {
                    Snew parent = (Snew)eNode.Parent.Parent.Tag;
                    if (((parent.DevType != ZBUS.DEVICES.MODBUS_ADAPTER_RW && parent.DevType != ZBUS.DEVICES.MODBUS_ADAPTER_RO) && (eNode.Parent.Parent.Checked == false)) || (eNode.Parent.Checked == false))
                    {
                        if (eNode.Checked==true)
                        {
                            eNode.Checked = false;
                            return;
                        }
                    }
                }
                else
                {
                    Snew parent = (Snew)eNode.Parent.Tag;
                    if ((parent.DevType != ZBUS.DEVICES.MODBUS_ADAPTER_RO && parent.DevType != ZBUS.DEVICES.MODBUS_ADAPTER_RW)
                        && (eNode.Parent.Checked == false))
                    {
                        if (eNode.Checked == true)
                        {
                            eNode.Checked = false;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// "проверкам перед отметкой узла"
        /// </summary>
        private void TargetNetworkTree_BeforeCheck(object sender,TreeViewCancelEventArgs e)
        {
            Thread.Sleep(10);
            lock (this)
            {
                if ((e.Node.Checked == false) && (e.Node.Parent != null) && (e.Node.Parent.Checked == false) && (e.Action == TreeViewAction.ByMouse))
                {
                    Snew parent = (Snew)e.Node.Parent.Tag;
                    if ((parent.DevType != ZBUS.DEVICES.MODBUS_ADAPTER_RW && parent.DevType != ZBUS.DEVICES.MODBUS_ADAPTER_RO))
                    {
                        MessageBox.Show(this, "Перед установкой флажка на устройство надо установить флажок на его родителя\r\n", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }

            }

        }

        #endregion
        #region функции обработки tree_1
        private void SelectNodeTree_BeforeCheck_1(object sender, TreeViewCancelEventArgs e)
        {
            

           
        }

        private void SelectNodeTree_AfterCheck_1(object sender, TreeViewEventArgs e)
        {
            if (e.Node.Checked)
            {
                if (rezPLExist && !rezPLTwoPort)
                {
                    if ((osn_pl!=null)&&(osn_pl.DeviceLinkToCom!=null)&&(homeNodeResPHTree!=null)&&(osn_pl.DeviceLinkToCom == (BaseDevice)homeNodeResPHTree.Tag))
                    {
                        if (e.Node != homeNodeResPHTree)
                        {
                            MessageBox.Show(this, @"Невозможно обратиться к данному устройству при текущем подключении по com- порту.", Properties.Resources._str_Warning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            e.Node.Checked = false;
                        }
                    }
                    else if ((osn_pl != null) && (osn_pl.DeviceLinkToCom != null) && (homeNodeResPHTree != null) && (osn_pl.DeviceLinkToCom != (BaseDevice)homeNodeResPHTree.Tag))
                    {
                        if (e.Node == homeNodeResPHTree)
                        {
                            MessageBox.Show(this, @"Невозможно обратиться к данному устройству при текущем подключении по com- порту.", Properties.Resources._str_Warning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            e.Node.Checked = false;
                        }
                    }
                    else if ((osn_pl != null) && (osn_pl.DeviceLinkToCom != null) && ((((BaseDevice)e.Node.Tag)).FullAdress < osn_pl.DeviceLinkToCom.FullAdress))
                    {
                        MessageBox.Show(this, @"Невозможно обратиться к данному устройству при текущем подключении по com- порту.", Properties.Resources._str_Warning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        e.Node.Checked = false;
                    }
                }
            }
        }
        #endregion
        #region функции обработки разделения задач по сетям
        /// <summary>
        /// выключим узел используемый вурой задаче 
        /// </summary>
        private bool ChangeDeviceInclude(TreeNode node)
        {
            bool bStrikeout = false;
            lock (this)
            {
                if (node.NodeFont != null)
                {
                    if (node.NodeFont.Strikeout == true)
                    {
                        if (node.Parent != null)
                        {
                            if ((node.Parent.NodeFont == null) || ((node.Parent.NodeFont != null) && (node.Parent.NodeFont.Strikeout == false)))
                            {
                                node.NodeFont = new System.Drawing.Font(node.NodeFont, System.Drawing.FontStyle.Regular);
                            }
                        }
                        else
                        {
                            node.NodeFont = new System.Drawing.Font(node.NodeFont, System.Drawing.FontStyle.Regular);
                        }
                    }
                    else
                    {
                        node.NodeFont = new System.Drawing.Font(node.NodeFont, System.Drawing.FontStyle.Strikeout);

                        bStrikeout = true;
                    }
                }
                else
                {
                    node.NodeFont = new System.Drawing.Font(this.TargetNetworkTree.Font, System.Drawing.FontStyle.Strikeout);
                }
                foreach (TreeNode n in node.Nodes)
                {
                    n.Checked = node.Checked;
                }
                if (node.Nodes != null)
                {
                    foreach (TreeNode n in node.Nodes)
                    {
                        ChangeDeviceInclude(n);
                    }
                }
            }
            return bStrikeout;

        }
        #endregion



    }
}
