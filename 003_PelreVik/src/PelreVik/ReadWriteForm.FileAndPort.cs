/*
 * Lets the operator load a configuration XML into the working DataSet srvdataW, choose which
 * device of the loaded tree is the top-level target, save a merged configuration back to XML,
 * start or stop a device task, and open or close the port connection. Loading clears and refills
 * srvdataW, builds the device tree with FormSelectTreeFromFile, and then sets the shared fields
 * homeNodeTree, homeNodeSelectTree, TypeDev and Fulladress, which the later handlers read. Saving
 * rebuilds srvdataR from srvdataW with MergeWRdata, checks two device kinds with
 * MainForm.TestDeviceConfig, and writes a DiffGram to a file the user picks. The handlers that
 * change the target device refuse to act while a task runs (Flag_do_command) or while an address
 * is connected (Flag_do_adres). Most paths end in UpdateData so the form shows the new state.
 */
using System;
using System.IO;
using System.IO.Ports;
using System.Data;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Xml.XPath;

using System.Data.SqlClient;
using PelreVik.Common_forms;

using ZBUS;
using ZBUSServer;

using Fenralin.Logging;
using System.Collections.Concurrent;
using Timer = System.Threading.Timer;


namespace PelreVik
{
    partial class ReadWriteForm
    {
 
       
        /// <summary>
        /// Loads a configuration file picked by the user. The finally block runs even when parsing
        /// fails, so the tree and the shared target fields are always rebuilt, from an empty
        /// srvdataW if the catch cleared it.
        /// </summary>
        private void toolStripButtonFileLoad_Click(object sender, EventArgs e)
        {
             // Changing the file while a task runs or an address is connected would swap the tree
             // under that session, so both cases stop here.
             if (Flag_do_command)
            {
                MessageBox.Show(this, "Перед сменой устройства верхнего уровня следует завершить выполняемую задачу и отключиться от адреса",
                                      "Предупреждение", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

             if (Flag_do_adres)
             {
                 MessageBox.Show(this, "Перед сменой устройства верхнего уровня с отключиться от адреса",
                                       "Предупреждение", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                 return;
             }
               // The authorization state is reset before the file dialog opens, so it is reset
               // even if the user then cancels.
               Flag_do_autorize = FlagDoAutorize.NO;

            // A null result means the dialog was cancelled; the data, tree and target fields then
            // stay as they were.
            filePathName = MainForm.GetSourceFileNameFromUser();
            if (filePathName != null)
            {
                try
                {
                    // Стираем таблицу и читаем файл
                    srvdataW.Clear();
                    // The Clear above runs first so rows from the previously loaded file are not
                    // merged with the new ones.
                    srvdataW.ReadXml(filePathName);


                    // Splitting on both separators keeps only the bare file name, e.g.
                    // "C:\cfg/plant_configuration_main.xml" gives "plant_configuration_main.xml"
                    // (28 chars), which is then cut to its first 20 characters.
                    string[] s = filePathName.Split("\\/".ToCharArray());
                    filename = s[s.Length - 1];
                    if (filename.Length > 20)
                    {
                        filename = filename.Substring(0, 20);
                    }
                    // The "u" format gives a sortable text like "yyyy-MM-dd HH:mm:ssZ"; the local
                    // write time is formatted as is, not converted to UTC.
                    datetime = File.GetLastWriteTime(filePathName).ToString("u");

                    PelreVikMain.AddUserLogEntry("REadWriteForm: открыт файл " + filePathName);

                    SafeAddEntry("Открыт файл конфигурации: " + filePathName, 0);

                    FileConfigTextBox.Text = filePathName;
               }
                catch (Exception ex)
                {
                    MessageBox.Show(this, "Не удалось распознать структуру файла.\r\nФайл поврежден или не является файлом \"Олимп-конфигуратор\".",
                                    "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    // The data is emptied so the finally block builds the tree from nothing rather
                    // than from a partly read file.
                    srvdataW.Clear();

                    PelreVikMain.AddUserLogEntry("REadWrite: " + ex.ToString());
                }
                finally
                {
                    
                    try
                    {
                        // AcceptChanges marks every loaded row as unchanged, so edits made
                        // afterwards show up as row changes.
                        srvdataW.AcceptChanges();

                        isMainInFile = true;
                        oneFileAdres = false;
                        // The built tree's root becomes both the overall root and the selected
                        // target; FormSelectTreeFromFile can return null, which the check below
                        // handles.
                        homeNodeSelectTree = FormSelectTreeFromFile();
                        homeNodeTree = homeNodeSelectTree;
                        if (homeNodeSelectTree != null)
                        {
                            // Each tree node's Tag is expected to hold a BaseDevice; its type and
                            // full address become the form's current target.
                            TypeDev = ((BaseDevice)homeNodeSelectTree.Tag).DevType;
                            Fulladress = ((BaseDevice)homeNodeSelectTree.Tag).FullAdress;
                        }
                        // A positive AdapterAddress switches to writing through the adapter;
                        // otherwise the reserve-board options are set up instead.
                        if (AdapterAddress > 0)
                        {
                            doWriteAdapter = true;
                        }
                        else
                        {
                            SetOptionForReserveDevice();
                            doWriteAdapter = false;
                        }
                        
                        UpdateData();
                        // Passwords are cleared so credentials entered for the previous
                        // configuration are not sent to the new one.
                        inst_pswd = "";
                        admin_pswd = "";
                    }
                    catch (Exception e2)
                    {
                        PelreVikMain.AddException(e2);
                    }
                }
            }
           
        }

 
        /// <summary>
        /// Saves the merged configuration to an XML file. Unlike SaveForm it has no
        /// flag_do_filesave gate and no prompt for result code 3 of the device check. Checks run in
        /// order: no running task, a main board present in the tree, then the device configuration
        /// prompts.
        /// </summary>
        void toolStripButtonFileSave_Click(object sender, EventArgs e)
        {
            PelreVikMain.AddUserLogEntry("MainForm: Выбор команды \"Сохранить прочитанное\"");
            if (Flag_do_command)
            {
                MessageBox.Show(this, "Перед сохранением файла следует завершить выполняемую задачу ",
                          "Предупреждение", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
              
            }
            // FindOsnPHDeviceInTree returning null means the tree has no main board, and saving is
            // refused.
            if (FindOsnPHDeviceInTree(true, true) == null)
            {
                MessageBox.Show(this, "В дереве отсутствует основная плата. Файл не ожет быть сохранен ",
                     "Предупреждение", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // srvdataR is rebuilt from srvdataW on every save, so edits to the previous srvdataR
            // do not carry over.
            srvdataR = MergeWRdata(srvdataW);

            Boolean flag_is_Perviy_Root = false;
            if (homeNodeSelectTree.Name == homeNodeTree.Name)
            {
                     flag_is_Perviy_Root = true;
            }
            else
            {
                  flag_is_Perviy_Root = false;
            }

            string FailTxtPHNet = "";
            string FailTxtBUNS = "";

            //Проверяем Перед сохранением верхнего  уровня отдельно Перед сохранением файла обработаем настройки модбаса
            Type device_tip = typeof(PHNetForm);  // типы устройств
            // TestDeviceConfig returns 0 when the device kind passes, 1 for unconfigured devices
            // and 2 for interface parameter errors, with the failure text in the out string.
            // Example: i = 1 and j = 2 shows both prompts one after the other, and cancelling
            // either aborts the save.
            int i = MainForm.TestDeviceConfig(device_tip, this.srvdataR, out FailTxtPHNet);
            Type device_tip2 = typeof(BUNSForm);  // типы устройств
            int j = MainForm.TestDeviceConfig(device_tip2, this.srvdataR, out FailTxtBUNS);
            if (i != 0 || j != 0)
            {
                if (i == 1 || j == 1)
                {
                   
                    if (MessageBox.Show(this, "В системе присутствуют устройства с ненастроенными параметрами.\nСохранить данные в файл?"
                                        , "Внимание", MessageBoxButtons.OKCancel
                                        , MessageBoxIcon.Exclamation) == DialogResult.Cancel)
                    {
                        // Recording NotCan also makes SaveForm refuse until something sets another
                        // state, such as YES on a file connect or DO on a successful save.
                        flag_do_filesave = FlagDoSaveTRee.NotCan;
                            return;
                    }
                }
                if (i == 2 || j == 2)
                {
               
                    if (MessageBox.Show(this, "Ошибка при задании интерфейсных параметров " + FailTxtPHNet + FailTxtBUNS + "\nСохранить данные в файл?"
                                        , "Внимание", MessageBoxButtons.OKCancel
                                        , MessageBoxIcon.Exclamation) == DialogResult.Cancel)
                    {
                        flag_do_filesave = FlagDoSaveTRee.NotCan;
                            return;
                    }   
                }                               
            }
            try
            {
                // The shared filename field receives the chosen path, or null on cancel; the
                // mode-switch handlers below test this same field for a loaded file.
                filename = MainForm.GetTargetFileNameFromUser("xml");
                if (filename == null)
                {
                    return;
                }
                // The version string, the TCP type correction and AcceptChanges run before
                // CorrectModBusInfo, so any row CorrectModBusInfo edits goes into the DiffGram
                // with both its original and current values.
                MainForm.AddVersionString( this.srvdataR, this.srvdataR);
                MainForm.CorrectTCPOrNOTTCPSelecttedType(this.srvdataR);
                srvdataR.AcceptChanges();
                // Внесем поправки в зависимости от наличия булевых и аналоговых каналов в скорректированном явно srvdataR
                MainForm.CorrectModBusInfo((UInt64)0, this.srvdataR);
                 // DiffGram mode keeps row states and original values, not only the current data.
                 srvdataR.WriteXml(filename, XmlWriteMode.DiffGram);
                 
                FilePath = filename;
                // DO marks a completed save; SaveForm accepts this state for further saves.
                flag_do_filesave = FlagDoSaveTRee.DO;
                PelreVikMain.AddUserLogEntry("ReadWrite: Файл конфигурации \"\" успешно сохранена");
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, "Не удается сохранить данные конфигурации в файл.\nВозможно доступ на запись в указанный каталог запрещен.",
                    "Внимание", MessageBoxButtons.OK, MessageBoxIcon.Error);
                PelreVikMain.AddUserLogEntry(ex.ToString());
            }
        }


        /// <summary>
        /// Makes the root of the loaded file tree the target again, as after loading. It requires a
        /// non-empty filename, so it refuses after single-address mode, which empties that field.
        /// </summary>
        private void toolStripButtonMainInFile_Click(object sender, EventArgs e)
        {
            if (Flag_do_command)
            {
                MessageBox.Show(this, "Перед сменой устройства верхнего уровня следует завершить выполняемую задачу и отключиться от адреса",
                                      "Предупреждение", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            if (Flag_do_adres)
            {
                MessageBox.Show(this, "Перед сменой устройства верхнего уровня с отключиться от адреса",
                                      "Предупреждение", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            if (filename!=null && filename.Length > 0)
            {
                isMainInFile = true;
                oneFileAdres = false;
                // homeNodeTree still holds the root built when the file was loaded.
                homeNodeSelectTree = homeNodeTree;

                if (homeNodeSelectTree != null)
                {
                    TypeDev = ((BaseDevice)homeNodeSelectTree.Tag).DevType;
                    Fulladress = ((BaseDevice)homeNodeSelectTree.Tag).FullAdress;

                    //OsnPH (занос разово)
                    osn_pl.DeviceLinkToCom = (BaseDevice)homeNodeSelectTree.Tag;
                }
             
                // SetOptionForReserveDevice runs in both branches; with an adapter it runs after
                // doWriteAdapter is set to true, otherwise before it is set to false.
                if (AdapterAddress > 0)
                {
                    doWriteAdapter = true;
                    SetOptionForReserveDevice();
                }
                else
                {
                    SetOptionForReserveDevice();
                    doWriteAdapter = false;
                }

                // Refreshes the form for the new target.
                UpdateData();
            }
            else
                MessageBox.Show(this, "Файл не был открыт",
                "Предупреждение", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        /// <summary>
        /// Makes the node selected in the tree the target instead of the file root. Choosing the
        /// root itself or nothing leaves the mode unchanged.
        /// </summary>
        private void toolStripButtonSelectInFile_Click(object sender, EventArgs e)
        {
            if (Flag_do_command)
            {
                MessageBox.Show(this, "Перед сменой устройства верхнего уровня следует завершить выполняемую задачу и отключиться от адреса",
                                      "Предупреждение", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            if (Flag_do_adres)
            {
                MessageBox.Show(this, "Перед сменой устройства верхнего уровня с отключиться от адреса",
                                      "Предупреждение", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            if (filename!=null && filename.Length > 0)
            {
                isMainInFile = false;
                oneFileAdres = false;
                // SelectedNode is null when nothing is selected; both null and the root are
                // treated as no choice.
                homeNodeSelectTree = SelectNodeTree.SelectedNode;
                if (homeNodeSelectTree == homeNodeTree || homeNodeSelectTree == null)
                {
                    MessageBox.Show(this, "Выбор устройства в дереве не был произведен (режим не изменен)",
                       "Предупреждение", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    // The root is restored as target and the main board is linked to it; the
                    // method returns without UpdateData.
                    homeNodeSelectTree = homeNodeTree;
                    //OsnPH (занос разово)
                    osn_pl.DeviceLinkToCom = (BaseDevice)homeNodeSelectTree.Tag;
                    return;
                }
               

                if (homeNodeSelectTree != null)
                {
                    // The selected node's device becomes the target and the main board is linked
                    // to it, so tasks address this device.
                    TypeDev = ((BaseDevice)homeNodeSelectTree.Tag).DevType;
                    Fulladress = ((BaseDevice)homeNodeSelectTree.Tag).FullAdress;
                    //OsnPH (занос разово)
                    osn_pl.DeviceLinkToCom = (BaseDevice)homeNodeSelectTree.Tag;
                }

              

                // Refreshes the form for the chosen device.
                UpdateData();
            }
            else
                MessageBox.Show(this, "Файл не был открыт",
                "Предупреждение", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        /// <summary>
        /// Switches to single-address mode with no file: the user enters one address and a one-node
        /// tree is built for it. Clearing filename means the two file-mode handlers above refuse
        /// until a file is loaded again.
        /// </summary>
        private void toolStripButtonOneFile_Click(object sender, EventArgs e)
        {
            if (Flag_do_command)
            {
                MessageBox.Show(this, "Перед сменой устройства верхнего уровня следует завершить выполняемую задачу и отключиться от адреса",
                                      "Предупреждение", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            if (Flag_do_adres)
            {
                MessageBox.Show(this, "Перед сменой устройства верхнего уровня с отключиться от адреса",
                                      "Предупреждение", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // The address entered in the dialog is read back through frm.adr.
            AddHomeAdress frm = new AddHomeAdress(1);   //Только для контроллеров - имеет  смысл при пустых файлах.
            if (frm.ShowDialog() == DialogResult.OK)
            {
                Fulladress = frm.adr;
                isMainInFile = true;
                oneFileAdres = true;
                filename = "";
                filePathName = "";
                FileConfigTextBox.Text = filePathName;
                // No file describes the device, so its type stays UNKNOWN.
                TypeDev = ZBUS.DEVICES.UNKNOWN;
                homeNodeSelectTree = null;
                SelectNodeTree.Nodes.Clear();

               
                
               
                
                
                BaseDevice bd = new BaseDevice(Fulladress);
                try
                {
                    bd.DevType = TypeDev;
                    // A failure here is only logged, so the tree node below is still created for
                    // the address.
                    bd.InitWriteConfSize((Byte)AdapterAddress, srvdataW, datetime, filename, null);
                }
                catch (Exception wex)
                {
                      Fenralin.Logging.LogEx.AddException(wex);
                }
                // The node's Tag keeps the device so the other handlers can cast it back to
                // BaseDevice.
                homeNodeTree = new TreeNode(bd.FormingTextForNode(0));
                homeNodeTree.Name = (bd.FormingNameForNode(0));
                homeNodeTree.Tag = bd;
                homeNodeSelectTree = homeNodeTree;
                SelectNodeTree.Nodes.Add(homeNodeTree);
                UpdateData();
            }

        }

        /// <summary>
        /// Starts the selected task, or stops the running one when pressed again. The cases are
        /// tried in order: no address, not connected, task running, task selected, else a warning.
        /// </summary>
        private void toolStripDoCommand_Click(object sender, EventArgs e)
        {
            if (Fulladress == 0)
            {
                MessageBox.Show(this, "Не выбран адрес для подключения",
                                    "Предупреждение", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            else if (!flag_do_adres)
            {
                MessageBox.Show(this, "Подключение не было произведено",
                                    "Предупреждение", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            else if (Flag_do_command && CurrentCommand != SELECTED_ACTION.NOT_SELECTED) //Комманда второй раз нажата - хотят прервать
            {
                // On confirm, the main board is told to stop; the reserve board is told only when
                // it exists and has its own open port.
                if (MessageBox.Show(this, "Прервать выполнение текущей задачи ?", "Подтверждение", MessageBoxButtons.OKCancel,
                    MessageBoxIcon.Question) == DialogResult.OK)
                {
                  
                    osn_pl.DoTask(CurrentCommand, false);
                    if (rez_pl != null)
                        if (rezPLExist)
                            if (rezPLTwoPort)
                            { rez_pl.DoTask(CurrentCommand, false); }//на не 382 не нужно

                    // Waits up to 1000 × 100 ms, about 100 seconds, for Flag_do_command to be
                    // cleared elsewhere; the calling thread is blocked meanwhile.
                    for (int i = 0; (Flag_do_command && i < 1000); i++)
                    {
                        Thread.Sleep(100);
                    }
                  
                }
            }
            else
            if (currentCommand != SELECTED_ACTION.NOT_SELECTED)
            {
                // currentCommand holds the user's selection and is copied into CurrentCommand,
                // which the stop paths use.
                CurrentCommand = currentCommand;
                // The running flag is set before DoTask starts the boards.
                Flag_do_command = true;
                Boolean flagOsnDoEvets = osn_pl.DoTask(CurrentCommand, true);
                // Stays true when the reserve board is absent or has no own port, so only the main
                // board's result then decides.
                Boolean flagRezDoEvets = true;
                if (rez_pl != null)
                   
                    if (rezPLExist)
                        if(rezPLTwoPort)
                        { 
                            flagRezDoEvets = rez_pl.DoTask(CurrentCommand, true);
                        } //на не 382 не нужно

                // If either board fails to start, both are told to stop so a task does not run on
                // one board only; the field flag_do_command is then cleared directly, not through
                // the Flag_do_command property.
                if (!flagOsnDoEvets || !flagRezDoEvets)
                {
                    osn_pl.DoTask(CurrentCommand, false);
                    if (rez_pl != null)
                        if (rezPLExist)
                            if (rezPLTwoPort)
                            {
                                rez_pl.DoTask(CurrentCommand, false);
                            } //на не 382 не нужно
                    flag_do_command = false;
                 }
            }
            else
            {
                MessageBox.Show(this, "Задача не выбрана","Предупреждение", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            // Runs after every branch, including the warning-only ones.
            UpdateData();
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            SaveForm();
        }
      

        /// <summary>
        /// Public save routine with the same steps as toolStripButtonFileSave_Click, but only if
        /// flag_do_filesave is neither NO nor NotCan, e.g. YES after a file connect or DO after a
        /// previous save.
        /// </summary>
        public void SaveForm()
        {
            if (flag_do_filesave != FlagDoSaveTRee.NO && flag_do_filesave != FlagDoSaveTRee.NotCan)
            {
                PelreVikMain.AddUserLogEntry("MainForm: Выбор команды \"Сохранить прочитанное\"");
                if (Flag_do_command)
                {
                    MessageBox.Show(this, "Перед сохранением файла следует завершить выполняемую задачу ",
                              "Предупреждение", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;

                }
                // A tree without a main board cannot be saved.
                if (FindOsnPHDeviceInTree(true, true) == null)
                {
                    MessageBox.Show(this, "В дереве отсутствует основная плата. Файл не ожет быть сохранен ",
                         "Предупреждение", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                // srvdataR is rebuilt from the current working data each time.
                srvdataR = MergeWRdata(srvdataW);
                if (homeNodeSelectTree != null)
                {
                    Boolean flag_is_Perviy_Root = false;
                    if (homeNodeSelectTree.Name == homeNodeTree.Name)
                    {
                        flag_is_Perviy_Root = true;
                    }
                    else
                    {
                        flag_is_Perviy_Root = false;
                    }
                }
                
                string FailTxtPHNet = "";
                string FailTxtBUNS = "";
                
                //Проверяем Перед сохранением верхнего  уровня отдельно Перед сохранением файла обработаем настройки модбаса
                Type device_tip = typeof(PHNetForm);  // типы устройств
                // Same result codes as in the toolbar save: 0 pass, 1 unconfigured, 2 interface
                // error; the BUNS check can also return 3.
                int i = MainForm.TestDeviceConfig( device_tip, this.srvdataR, out FailTxtPHNet);
                Type device_tip2 = typeof(BUNSForm);  // типы устройств
                int j = MainForm.TestDeviceConfig( device_tip2, this.srvdataR, out FailTxtBUNS);
                if (i != 0 || j !=0)
                { 
                    if (i == 1  || j == 1) //не сделаны
                    {
                       
                        if (MessageBox.Show(this, "В системе присутствуют устройства с ненастроенными параметрами.\nСохранить данные в файл?"
                                            , "Внимание", MessageBoxButtons.OKCancel
                                            , MessageBoxIcon.Exclamation) == DialogResult.Cancel)
                        {
                            flag_do_filesave = FlagDoSaveTRee.NotCan;
                            return;
                        }
                    }
                    if (i == 2 || j == 2)
                    {
               
                        if (MessageBox.Show(this, "Ошибка при задании интерфейсных параметров " + FailTxtPHNet + FailTxtBUNS + "\nСохранить данные в файл?"
                                            , "Внимание", MessageBoxButtons.OKCancel
                                            , MessageBoxIcon.Exclamation) == DialogResult.Cancel)
                        {
                            flag_do_filesave = FlagDoSaveTRee.NotCan;
                            return;
                        }   
                    }
                    // Code 3 is tested only for the BUNS result. Example: i = 0 and j = 3 skips
                    // the first two prompts and asks only whether to save with the zone reset.
                    if (j == 3)
                    {
                        if ( MessageBox.Show(this, "Ошибка - Зона контроля Бунс  " + FailTxtPHNet + FailTxtBUNS + "\n Зона используется в качестве зоны контроля других приборов.\n При сохранении файла она будет сброшена. Сохранить файл?"
                                            , "Внимание", MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation) == DialogResult.Cancel)
                        {
                            // Cancelling any prompt records NotCan, which blocks this method on
                            // its next call.
                            flag_do_filesave = FlagDoSaveTRee.NotCan;
                            return;
                        }   
                    }                    
                }
                try
                {
                    // filename becomes null when the user cancels, and nothing is written.
                    filename = MainForm.GetTargetFileNameFromUser("xml");
                    if (filename == null)
                    {
                        return;
                    }
                    // Same preparation order as the toolbar save: version string, TCP type
                    // correction, AcceptChanges, then the Modbus correction.
                    MainForm.AddVersionString( this.srvdataR, this.srvdataR);
                    MainForm.CorrectTCPOrNOTTCPSelecttedType(this.srvdataR);
                    srvdataR.AcceptChanges();
                    // Внесем поправки в зависимости от наличия булевых и аналоговых каналов в скорректированном явно srvdataR
                    MainForm.CorrectModBusInfo((UInt64)0, this.srvdataR);
                    srvdataR.WriteXml(filename, XmlWriteMode.DiffGram);
                    
                    FilePath = filename;
                    // DO keeps the gate open for later saves.
                    flag_do_filesave = FlagDoSaveTRee.DO;
                    PelreVikMain.AddUserLogEntry("ReadWrite: Файл конфигурации \"\" успешно сохранена");
                }
                catch (Exception ex)
                {
                    MessageBox.Show(this, "Невозможно сохранить данные конфигурации в файл в данный момент.\nВозможно доступ на запись в указанный каталог запрещен.",
                        "Внимание", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    PelreVikMain.AddUserLogEntry(ex.ToString());
                }
            }
            else
            {
                // Reached when the gate state is NO or NotCan.
                MessageBox.Show(this, "Не  сохранить данные конфигурации в файл.",
                   "Внимание", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
       
        private void btnPortConnect_Click(object sender, EventArgs e)
        {
            DoConnectPort();
        }

        /// <summary>
        /// Opens the connection dialog and, depending on the choices, loads a configuration file or
        /// sets up a single address, then configures the main board's port and, if present, the
        /// reserve board's port. The file branch and the address branch run one after the other, so
        /// if both are chosen the address tree replaces the file tree. Port setup follows in both
        /// cases, and the tree is expanded with its first node selected.
        /// </summary>
        public void DoConnectPort()
        {
            SelectComAndAdressForm pf = new SelectComAndAdressForm();
            if (pf.ShowDialog() == DialogResult.OK)
            {
                // The buttons are switched before any loading, so they stay switched even if a
                // port setup below fails.
                btnPortConnect.Enabled = false;
                btnPortDisconnect.Enabled = true;

                // Cleared first; it becomes true only when the reserve port is set up
                // successfully, and it decides whether tasks are sent to the reserve board.
                rezPLTwoPort = false;

                //сохранение информации о работе в файл-историю
                saveHistory = pf.isSelectFileSave;
                fileNameForHistory = pf.filenameForJurnal;
                // This log line runs before filePathName is replaced, so it records the previous
                // file path.
                PelreVikMain.AddUserLogEntry(string.Format("REadWriteForm:  файл history {0} {1}", saveHistory, filePathName));
                if (saveHistory) { SaveInHistoryFile(null);}
                filePathName = pf.filename;
              
                if (osn_pl.UiContext == null)
                {
                    // Captures the current synchronization context, the UI thread's when called
                    // from a click, only if none is set yet.
                    osn_pl.UiContext = SynchronizationContext.Current;
                }

                if (pf.isSelectFile)
                {
                    if (filePathName != null)
                    {
                        try
                        {
                            // Стираем таблицу и читаем файл
                            srvdataW.Clear();
                            // Same loading steps as toolStripButtonFileLoad_Click: clear, read,
                            // take the short name and the write time, log, show the path.
                            srvdataW.ReadXml(filePathName);


                            string[] s = filePathName.Split("\\/".ToCharArray());
                            filename = s[s.Length - 1];
                            if (filename.Length > 20)
                            {
                                filename = filename.Substring(0, 20);
                            }
                            datetime = File.GetLastWriteTime(filePathName).ToString("u");

                            PelreVikMain.AddUserLogEntry("REadWriteForm: открыт файл " + filePathName);

                            SafeAddEntry("Открыт файл конфигурации: " + filePathName, 0);

                            FileConfigTextBox.Text = filePathName;
                        }
                        catch (Exception ex)
                        {
                            // On a parse failure the data is emptied and the finally block still
                            // rebuilds the tree from it.
                            MessageBox.Show(this, "Не удалось распознать структуру файла.\r\nФайл поврежден или не является файлом \"Олимп-конфигуратор\".",
                                            "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            srvdataW.Clear();

                            PelreVikMain.AddUserLogEntry("REadWrite: " + ex.ToString());
                        }
                        finally
                        {

                            try
                            {
                                srvdataW.AcceptChanges();
                                isMainInFile = true;
                                oneFileAdres = false;
                                if (homeNodeSelectTree != null)
                                {
                                    // The old root's font is reset before the tree is replaced,
                                    // then set on the new root.
                                    SetFontForRootForComInTree(false);
                                }
                                homeNodeSelectTree = FormSelectTreeFromFile();
                                SetFontForRootForComInTree(true);
                                
                                homeNodeTree = homeNodeSelectTree;
                               
                                //OsnPh (занос)
                                osn_pl.DeviceLinkToCom=null ;

                                // The main board's link is cleared first, so it stays null when
                                // the file yields no tree.
                                if (homeNodeSelectTree != null)
                                {
                                    TypeDev = ((BaseDevice)homeNodeSelectTree.Tag).DevType;
                                    Fulladress = ((BaseDevice)homeNodeSelectTree.Tag).FullAdress;
                                    //OsnPh (занос)
                                    osn_pl.DeviceLinkToCom = (BaseDevice)homeNodeSelectTree.Tag ;
                                }
                                  
                                if (homeNodeTree != null)
                                {
                                    // If GetString.isZeusType accepts the root's device type,
                                    // authorization is marked NO_DO.
                                    if (GetString.isZeusType(((
                                        BaseDevice)homeNodeTree.Tag).DevType))
                                    {
                                        flag_do_autorize = FlagDoAutorize.NO_DO;
                                    }
                                }
                                btnAutorizeParams.Enabled = true; 
                                // When homeNodeOsnPHTree is set, the save gate opens with YES, so
                                // SaveForm accepts this configuration.
                                if (homeNodeOsnPHTree != null)
                                              {
                                                  flag_do_filesave = FlagDoSaveTRee.YES;
                                              }
                                  
                                // With an adapter on the top level, two-port configuration is not
                                // supported: a warning is logged and shown, and adapter writing is
                                // turned on.
                                if (AdapterAddress > 0)
                                {
                                    if (pf.IsSelectComRez())
                                    {
                                        PelreVikMain.AddUserLogEntry("REadWriteForm: предупреждение при наличии в файле адаптера на верхнем уровне конфигурирование через 2 порта не поддерживается будем через COM" + pf.port);
                                        SafeAddEntry("предупреждение при наличии в файле адаптера на верхнем уровне конфигурирование через 2 порта не поддерживается, будем работать через COM" + pf.port, 0);
                                    }
                                    doWriteAdapter = true;
                                }
                                else
                                {
                                    if (pf.IsSelectComRez())
                                    {
                                      // Without an adapter, the reserve options are set only when
                                      // the file has a reserve board; otherwise the two-port
                                      // choice is only logged.
                                      if (rezPLExist)
                                        {
                                            //при чтении из файла запись в файл адаптера невозможна, подчинить флаг записи резерва стандартной процедуре
                                            SetOptionForReserveDevice();
                                        }
                                      else
                                      {
                                          PelreVikMain.AddUserLogEntry("REadWriteForm: предупреждение при отсутствии в файле резервной платы конфигурирование через 2 порта не поддерживается будем через COM" + pf.port);
                                      }
                                    }
                                    //иначе резервное устройство хотят одно
                                    doWriteAdapter = false;
                                }

                                //очищаем пароли доступа при смене файла  
                                inst_pswd = "";
                                admin_pswd = "";
                            }
                            catch (Exception e1)
                            {
                                PelreVikMain.AddException(e1);
                            }
                            
                        }
                    }
                                      }
                        // Single-address mode from the dialog: the file fields and AdapterAddress
                        // are emptied and one root node is built for the entered address.
                        if (pf.isSelectAddres)
                        {
                            Fulladress = pf.adres;
                            isMainInFile = true;
                            oneFileAdres = true;
                            filename = "";
                            filePathName = "";
                            FileConfigTextBox.Text = filePathName;
                            // AdapterAddress is zeroed, so InitWriteConfSize and the node text and
                            // name below all get 0.
                            AdapterAddress = 0;
                            TypeDev = ZBUS.DEVICES.UNKNOWN;
                            if (homeNodeSelectTree != null)
                            {
                                SetFontForRootForComInTree(false);
                            }
                            homeNodeSelectTree = null;
                            SelectNodeTree.Nodes.Clear();

                            BaseDevice bd = new BaseDevice(Fulladress);
                            try
                            {
                                bd.ID = 0;

                                bd.DevType = TypeDev;
                                // As in the toolbar single-address handler, a failure is only
                                // logged and the node is still created.
                                bd.InitWriteConfSize((Byte)AdapterAddress, srvdataW, datetime, filename, null);
                            }
                            catch (Exception wex)
                            {
                                LogEx.AddException(wex);
                            }
                            homeNodeTree = new TreeNode(bd.FormingTextForNode(AdapterAddress));
                            homeNodeTree.Name = (bd.FormingNameForNode(AdapterAddress));
                            homeNodeTree.Tag = bd;
                            // The selected target stays null while homeNodeTree holds the new
                            // root; type, address and the main board's link are taken from the
                            // root.
                            homeNodeSelectTree = null;
                            if (homeNodeTree != null)
                            {

                                SetFontForRootForComInTree(true);

                                TypeDev = ((BaseDevice)homeNodeTree.Tag).DevType;
                                Fulladress = ((BaseDevice)homeNodeTree.Tag).FullAdress;
                                //OsnPh (занос)
                                osn_pl.DeviceLinkToCom = (BaseDevice)homeNodeTree.Tag;
                            }
                            SelectNodeTree.Nodes.Add(homeNodeTree);

                    }
                // Captures the UI context again in case it is still unset at this point.
                if (osn_pl.UiContext == null)
                {
                    osn_pl.UiContext = SynchronizationContext.Current;
                }


                //основная плата и адрес
                ZBUSServer.PortPropertie spp = pf.SetProperty(true);
                // SetProperty(true) gives the main board's port settings; portNumber is updated
                // only on success and otherwise keeps its old value, which chooses the warning
                // text.
                bool flagOsnConnect = osn_pl.SetProperty(spp);
                if (flagOsnConnect)
                {
                    portNumber = spp.PortName;
                }
                else
                {
                    if (portNumber != 0)
                    {
                        // A non-zero portNumber means an earlier connection exists, so the user is
                        // asked to disconnect and wait first.
                        MessageBox.Show(this, " Перед заданием нового подключения порту следует произвести и дождаться отключение от прежнего",
                               "Ошибка при работе с портом ", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                    else
                    {
                        MessageBox.Show(this, " Перед заданием нового подключения следует прервать текущую задачу",
                                   "Ошибка при работе с портом ", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }


                //резервная плата
                if (rez_pl != null)
                {

                    if (rez_pl.UiContext == null)
                    {
                        rez_pl.UiContext = SynchronizationContext.Current;
                    }
                 // The reserve board is linked to the reserve node's device before its port is set
                 // up.
                 rez_pl.DeviceLinkToCom = (BaseDevice)homeNodeResPHTree.Tag; 

                    ZBUSServer.PortPropertie spp1 = pf.SetProperty(false);
                    // SetProperty(false) gives the reserve board's port settings.
                    bool flagRezConnect = rez_pl.SetProperty(spp1);


                    if (flagRezConnect)
                    {
                        portNumberRes = spp1.PortName;
                        // rezPLTwoPort is set only here, so reserve tasks run only after its own
                        // port opened.
                        rezPLTwoPort = true;
                    }
                    else
                    {
                        if (portNumberRes != 0)
                        {
                            MessageBox.Show(this, " Перед  заданием нового подключения  следует произвести и дождаться отключения от прежнего",
                                   "Ошибка при работе с портом ", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }
                        else
                        {
                            MessageBox.Show(this, " Перед заданием нового подключения следует прервать текущую задачу",
                                       "Ошибка при работе с портом ", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }
                    }

                    // A COM connection logs only the port number and state; other connection types
                    // also log the IP and both port names.
                    if (spp1.CType == ConnectType.COM)
                    {
                        PelreVikMain.AddUserLogEntry(string.Format("btnPortConnect_Click-> и подключились к порту для конфигурации резервной платы {5} {0} error {1} cтатус {2} флаг {3}  {4}",
                              portNumberRes,
                            rez_pl.ErrorCreate,
                            rez_pl.PortConnected,
                            rez_pl.StateDriveProg, Flag_do_adres, spp1.CType));
                    }
                    else
                    {
                         PelreVikMain.AddUserLogEntry(string.Format("btnPortConnect_Click-> и подключились к порту для конфигурации резервной платы {5} {6} {7} {8} - {0} error {1} cтатус {2} флаг {3}  {4}",
                      portNumberRes,
                    rez_pl.ErrorCreate,
                    rez_pl.PortConnected,
                    rez_pl.StateDriveProg, Flag_do_adres, spp1.CType,spp1.IPName,spp1.PortLocalName,spp1.PortSendName));
                    }
                  
                }

          


                // The next step is connecting to an address, so only the connect button is
                // enabled.
                btnDeviceConnect.Enabled = true;
                btnDeviceDisconnect.Enabled = false;
                PelreVikMain.AddUserLogEntry("btnPortConnect_Click-> и подключились к порту  COM"
                      + portNumber + " ( резервный " + portNumberRes + ") errorCreate " + osn_pl.ErrorCreate +
                     " PortConnected " + osn_pl.PortConnected +
                     " StateDriveProg " + osn_pl.StateDriveProg + " Flag_do_adres   " + Flag_do_adres);
              

                // After expanding, the first root node is selected and scrolled into view;
                // HideSelection false keeps it highlighted when the tree loses focus.
                SelectNodeTree.ExpandAll();
                if (SelectNodeTree.Nodes.Count > 0)
                {
                    SelectNodeTree.SelectedNode = SelectNodeTree.Nodes[0];
                    SelectNodeTree.TopNode = SelectNodeTree.Nodes[0];

                }
                SelectNodeTree.HideSelection = false;

                // The root font is reset and the form is refreshed with the chosen devices.
                SetFontForRootForComInTree(false);
                //отображение выбранных приборов на форму
                UpdateData();
            }


        }


        /// <summary>
        /// Closes the port session: after a confirm when a task runs, it stops the task on both
        /// boards, waits, resets the task state, clears both boards, closes the history output and
        /// clears the form. Declining the confirm leaves everything unchanged.
        /// </summary>
        private void btnPortDisconnect_Click(object sender, EventArgs e)
        {
            Boolean flgClear = true;
            if (Flag_do_command&& CurrentCommand != SELECTED_ACTION.NOT_SELECTED) 
            {
                if (MessageBox.Show(this, "Выполнение  прервет запущенную задачу. Продолжить ?", "Подтверждение", MessageBoxButtons.OKCancel,
                 MessageBoxIcon.Question) != DialogResult.OK)
                {
                    flgClear = false;
                }
            }
            if (flgClear)
            {
                // The stop is sent even when no task is running; the reserve board gets it only
                // with its own port.
                osn_pl.DoTask(CurrentCommand, false);

                if (rez_pl != null)
                    if (rezPLExist)
                        if (rezPLTwoPort)
                        {
                            rez_pl.DoTask(CurrentCommand, false);
                        }
                // Waits up to 100 × 100 ms, about 10 seconds, for the task flag to clear; progress
                // is reset before and after the wait.
                int i = 0;
                ResetProgress(null);
                for (; (Flag_do_command && i < 100); i++)
                {
                    Thread.Sleep(100);
                }
                // The task selection goes back to the first item when the list has any.
                if (cmbTasks.DropDownItems.Count > 0)
                {
                    cmbTasks.SelectedItem = cmbTasks.DropDownItems.ElementAt(0);
                }
                // The flag is forced off even if the wait above timed out.
                Flag_do_command = false;
                ResetProgress(null);

                if (rez_pl != null)
                    rez_pl.Clear();
                if (osn_pl != null)
                    osn_pl.Clear();
                // With history saving on, the writer swr is closed before f.
                if (saveHistory)
                {
                    if (swr != null)
                    {
                        swr.Close();
                    }
                    if (f != null)
                    { f.Close(); }
                }
                // Clear resets the form's connection state last, after both boards have been
                // cleared.
                Clear();
            }
        }

        /// <summary>
        /// Connects to the device address through DoConnectAdress.
        /// </summary>
        private void btnDeviceConnect_Click(object sender, EventArgs e)
        {
            DoConnectAdress();
        }
    }
}
