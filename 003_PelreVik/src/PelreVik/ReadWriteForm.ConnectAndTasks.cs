/*
 * Drives the form's connection and task workflow against a primary board object, osn_pl, and an
 * optional reserve board object, rez_pl, which is used only when rezPLExist and rezPLTwoPort are
 * both set. The usual order is to pick a device in the tree with ChangeConnectAdress, which sets
 * Fulladress, then connect with DoConnectAdress and DoConnect, pick a task from cmbTasks, and run
 * it with DoSelectedCommand, which wraps the board actions in a TaskForTwoPort. Running tasks are
 * stopped by CancelCurrentTask or StopButton_Click, and UnDoConnect stops the servers and clears
 * the selection state. Every entry point checks the shared flags Fulladress, Flag_do_adres and
 * Flag_do_command plus currentCommand before it acts, and most finish with UpdateData so the
 * controls match the new state.
 */
using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using ZBUS;
using PelreVik.Common_forms;
#region
#endregion

namespace PelreVik
{
    /// <summary>
    /// Форма конфигурирования оборудования и базы данных, подключение к прибору
    /// </summary>
    public partial class ReadWriteForm : BaseForm
    {
        /// <summary>
        /// Выполнение подключения к устройству по выбранному порту.
        /// </summary>
        bool DoConnectAdress()
        {
            // Starts as success and is set to false by each failed guard; a call that reaches
            // DoConnect still returns true, because DoConnect reports nothing back.
            bool rez = true;

            // A Fulladress of zero means ChangeConnectAdress has not yet taken an address from a
            // tree node.
            if (Fulladress == 0)
            {
                rez = false;
                MessageBox.Show(this, "Не выбран адрес для подключения", "Предупреждение", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            else
            {
                // Refuses to connect while the primary board reports that an earlier abort has not
                // finished.
                if (osn_pl.AbortThread_canStart == false)
                {
                    rez = false;
                    MessageBox.Show(this, "Отключение не было завершено. Повторите запрос после его завершения", "Предупреждение", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                else
                {
                    // A true Flag_do_adres means a connection is already active, so reconnecting
                    // is refused and the refusal is logged with the warning tag.
                    if (Flag_do_adres == false)
                    {
                        // The synchronization context is captured only once, on the first connect,
                        // so later connects keep whichever context was current the first time.
                        if (osn_pl.UiContext == null)
                        {
                            osn_pl.UiContext = SynchronizationContext.Current;
                        }
                        // Both port checks must pass before anything starts: the primary port has
                        // to exist, and the reserve port has to exist whenever rez_pl is present.
                        if (osn_pl.isPortExist())
                        {
                            // With no reserve object the connect goes ahead on the primary board
                            // alone; with a reserve object whose port is missing it fails with the
                            // reserve warning.
                            if (rez_pl == null || rez_pl.isPortExist())
                            {
                                DoConnect();
                            }
                            else if (rez_pl != null)
                            {
                                rez = false;
                                MessageBox.Show(this, "Сервер не запущен. Cоединение  c резервной платой не доступно.", "Предупреждение", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            }
                        }
                        else
                        {
                            rez = false;
                            MessageBox.Show(this, "Сервер не запущен. Основное соединение не доступно.", "Предупреждение", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }
                    }
                    else
                    {
                        rez = false;
                        MessageBox.Show(this, "Не произведено отключение", "Предупреждение", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        PelreVikMain.AddUserLogEntry(String.Format("{0} btnDeviceConnect_Click->не подключаемся, поскольку отключение не произведено ", "_DRV_WARNING_ "));
                    }
                }
            }
            // Runs on every path, including failed guards, so the log always records the port,
            // error, connection state and history-saving settings at the moment of the attempt.
            PelreVikMain.AddUserLogEntry(String.Format("btnDeviceConnect_Click->подключились к адресу  COM{0} error {1} cстатус {2} флаг {3} Flag_do_adres {4} сохранение журнала производится {5} {6}", portNumber, osn_pl.ErrorCreate, osn_pl.PortConnected, osn_pl.StateDriveProg, Flag_do_adres, saveHistory, fileNameForHistory));
            UpdateData();
            return rez;
        }

        /// <summary>
        /// Starts or re-targets the board servers and then unlocks the task and report controls;
        /// callers are expected to have passed the checks in DoConnectAdress first.
        /// </summary>
        public void DoConnect()
        {
            // A port that is not yet connected first needs its number and a server start, and only
            // then the listener address change; an already connected port only gets the address
            // change, so switching devices does not restart the server.
            if (osn_pl.PortConnected == false)
            {
                osn_pl.Port = portNumber;
                osn_pl.DoTask(SELECTED_ACTION.START_ZBUSSERVER, true);
                osn_pl.DoTask(SELECTED_ACTION.CHANGE_LISTENERADRES, true);
            }
            else
            {
                osn_pl.DoTask(SELECTED_ACTION.CHANGE_LISTENERADRES, true);
            }
            //резервная плата
            if ((rezPLExist == true) && (rezPLTwoPort == true) && (rez_pl != null))
            {
                // The reserve board captures its own context the same way as the primary one, but
                // only when the two-port reserve mode is active.
                if (rez_pl.UiContext == null)
                {
                    rez_pl.UiContext = SynchronizationContext.Current;
                }
                if (rez_pl.PortConnected == false)
                {
                    // The reserve board uses its own port number, portNumberRes, which is separate
                    // from the primary portNumber.
                    rez_pl.Port = portNumberRes;
                    rez_pl.DoTask(SELECTED_ACTION.START_ZBUSSERVER, true);
                    rez_pl.DoTask(SELECTED_ACTION.CHANGE_LISTENERADRES, true);
                }
                else
                {
                    rez_pl.DoTask(SELECTED_ACTION.CHANGE_LISTENERADRES, true);
                }
            }
            // Swaps the button states so that disconnect is the only connection action available
            // while connected, and address selection is locked.
            btnDeviceDisconnect.Enabled = true;
            btnDeviceConnect.Enabled = false;
            btnSelectAddress.Enabled = false;
            // Rebuilds the task and report lists for the connected device, then clears both
            // selections by passing null.
            FillCmbTasksList();
            FillCmbReportsList();
            FillCmdTask(null);
            FillCmdReport(null);
        }

        /// <summary>
        /// Отключение от устройства по кнопке разъединения
        /// </summary>
        private void btnDeviceDisconnect_Click(object sender, System.EventArgs e)
        {
            UnDoConnect();
        }

        /// <summary>
        /// Отключение от выбранного адреса
        /// </summary>
        public void UnDoConnect()
        {
            // The log entry is written before any check, so every disconnect request is recorded
            // even when it is refused.
            PelreVikMain.AddUserLogEntry(String.Format("MainForm: Выбор команды \"прекращении опроса данного адреса\""));
            if (Fulladress == 0)
            {
                MessageBox.Show(this, "Не выбран адрес для подключения", "Предупреждение", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            else
            {
                // Stays true unless the user turns down interrupting a running task; only a
                // confirmed request goes on to stop the servers.
                bool flag_confirm = true;
                if (Flag_do_command == true)
                {
                    DialogResult dr = MessageBox.Show(this, "Задача не завершена, отключение прервет ее выполнение.  Продолжить (да/нет)", "Предупреждение", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    if (dr == DialogResult.No)
                    {
                        flag_confirm = false;
                    }
                }
                if (flag_confirm == true)
                {
                    // Passing false to START_ZBUSSERVER stops the server; the reserve board is
                    // stopped under the same two-port condition that started it.
                    osn_pl.DoTask(SELECTED_ACTION.START_ZBUSSERVER, false);
                    //резервная плата
                    if ((rezPLExist == true) && (rezPLTwoPort == true) && (rez_pl != null))
                    {
                        rez_pl.DoTask(SELECTED_ACTION.START_ZBUSSERVER, false);
                    }

                    btnDeviceConnect.Enabled = true;
                    btnDeviceDisconnect.Enabled = false;
                    // When oneFileAdres is set the device cannot be changed, so the address button
                    // stays disabled after disconnecting.
                    if (oneFileAdres == false)//для файла - на прежнее место
                    {
                        btnSelectAddress.Enabled = true;
                    }
                    btnTaskMake.Enabled = false;
                    cmbTasks.Enabled = false;
                    // Clears the task list and resets both task and report selections to
                    // NOT_SELECTED, so DoSelectedCommand cannot run a stale command after a
                    // reconnect.
                    cmbTasks.DropDownItems.Clear();
                    currentCommand = SELECTED_ACTION.NOT_SELECTED;
                    cmbTasks.SelectedValue = GetString.GetStringBySELECTED_ACTION(SELECTED_ACTION.NOT_SELECTED);
                    btnReports.SelectedValue = GetString.GetStringBySELECTED_REPORT(SELECTED_REPORT.NOT_SELECTED);
                    // flag_do_report is set back to true so a new report can be requested after
                    // reconnecting.
                    flag_do_report = true;
                    lstTask.Clear();
                    lstReport.Clear();
                    // Clearing both flags here is what lets DoConnectAdress and
                    // ChangeConnectAdress accept new requests.
                    Flag_do_adres = false;
                    Flag_do_command = false;
                    // The reserve state is reset whenever rez_pl exists, even outside two-port
                    // mode, so both boards start the next connection from UNKNOWN.
                    osn_pl.StateDriveProg = ZBUS_NOTICES_PROG.UNKNOWN;
                    if (rez_pl != null)
                    {
                        rez_pl.StateDriveProg = ZBUS_NOTICES_PROG.UNKNOWN;
                    }
                }
            }
            PelreVikMain.AddUserLogEntry(String.Format("btnDeviceDisconnect_Click-> и подключились к порту  COM{0} error {1} cстатус {2} флаг {3}  {4}", portNumber, osn_pl.ErrorCreate, osn_pl.PortConnected, osn_pl.StateDriveProg, Flag_do_adres));
            UpdateData();
        }

        /// <summary>
        /// Выбор другого устройства подключения для файла
        /// </summary>
        private void btnSelectAddress_Click(object sender, System.EventArgs e)
        {
            ChangeConnectAdress();
        }

        /// <summary>
        /// Проверки на смену отображения устройств и собственно смена
        /// </summary>
        /// <returns></returns>
        bool ChangeConnectAdress()
        {
            // Returns false when any guard refuses the change or no tree node is selected, and
            // true once a device has been applied.
            bool rez = true;
            // The guards run in order, checking single-file mode, then a running task, then an
            // active connection; each one warns and returns early.
            if (oneFileAdres == true)
            {
                MessageBox.Show(this, "Для режима работы без исходного файла конфигурации смена устройства подключения не производится", "Предупреждение", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            if (Flag_do_command == true)
            {
                MessageBox.Show(this, "Перед сменой устройства верхнего уровня следует завершить выполняемую задачу и отключиться от адреса", "Предупреждение", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            if (Flag_do_adres == true)//Flag_do_command==false
            {
                MessageBox.Show(this, "Перед сменой устройства верхнего уровня с отключиться от адреса", "Предупреждение", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

            // A device can only be chosen after a configuration file has been opened, which is
            // tested here as a non-null, non-empty filename.
            if (filename != null && filename.Length > 0)
            {
                // Clears the check marks under the reserve node and the single-file flags before
                // the new choice is applied.
                if (homeNodeResPHTree != null)
                {
                    ResetCheckSelectNodeTree(homeNodeResPHTree);
                }

                isMainInFile = false;
                oneFileAdres = false;
                // Takes the highlight off the previously selected root before homeNodeSelectTree
                // is replaced.
                if (homeNodeSelectTree != null)
                {
                    SetFontForRootForComInTree(false);
                }
                homeNodeSelectTree = SelectNodeTree.SelectedNode;
                // With nothing selected the form falls back to the tree's root node, gives its
                // device to the primary board, restores the highlight and returns false.
                if (homeNodeSelectTree == null)
                {
                    MessageBox.Show(this, "Выбор устройства в дереве не был произведен (режим не изменен)", "Предупреждение", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    homeNodeSelectTree = homeNodeTree;

                    osn_pl.DeviceLinkToCom = (BaseDevice)homeNodeSelectTree.Tag;

                    if (homeNodeSelectTree != null)
                    {
                        SetFontForRootForComInTree(true);
                    }
                    rez = false;
                }
                else
                {
                    {
                        //проверка на подключение резервной платы - после всех условий выбора режима работы
                        if ((rezPLTwoPort == true) && (rezPLExist == true))
                        {
                            // In two-port mode, picking the reserve node gives that device to
                            // rez_pl and then moves the selection to the primary node, or to the
                            // tree root when there is no primary node, so osn_pl always gets a
                            // primary-side device.
                            if ((homeNodeSelectTree == homeNodeResPHTree) && (rez_pl != null))
                            {
                                rez_pl.DeviceLinkToCom = (BaseDevice)homeNodeSelectTree.Tag;

                                homeNodeSelectTree = homeNodeOsnPHTree != null ? homeNodeOsnPHTree : homeNodeTree;

                                osn_pl.DeviceLinkToCom = (BaseDevice)homeNodeSelectTree.Tag;
                            }
                            else
                            {
                                osn_pl.DeviceLinkToCom = (BaseDevice)homeNodeSelectTree.Tag;
                            }
                        }
                        else
                        {
                            osn_pl.DeviceLinkToCom = (BaseDevice)homeNodeSelectTree.Tag;
                        }
                        // Re-highlights the root that is now selected.
                        if (homeNodeSelectTree != null)
                        {
                            SetFontForRootForComInTree(true);
                        }
                        // TypeDev and Fulladress are read from the final selection, so after a
                        // reserve pick they describe the primary-side device and not the reserve
                        // one.
                        TypeDev = ((BaseDevice)homeNodeSelectTree.Tag).DevType;
                        Fulladress = ((BaseDevice)homeNodeSelectTree.Tag).FullAdress;

                        // Check marks are cleared in both trees so that leftover marks from
                        // earlier tasks do not carry over to the new device.
                        if (homeNodeTree != null)
                        {
                            ResetCheckSelectNodeTree(homeNodeTree);
                        }
                        if (homeNodeResPHTree != null)
                        {
                            ResetCheckSelectNodeTree(homeNodeResPHTree);
                        }

                    }

                    PelreVikMain.AddUserLogEntry(String.Format("btnSelectAddress_Click-> и подключились к порту  COM{0} error {1} cстатус {2} флаг {3}  {4}", portNumber, osn_pl.ErrorCreate, osn_pl.PortConnected, osn_pl.StateDriveProg, Flag_do_adres));
                    UpdateData();
                    // Address selection stays locked until UnDoConnect enables it again.
                    btnSelectAddress.Enabled = false;
                }
            }
            else
            {
                rez = false;
                MessageBox.Show(this, "Файл не был открыт", "Предупреждение", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            return rez;
        }

        /// <summary>
        /// Выбор команды из списка задач
        /// </summary>
        private void cmbTasks_DropDownItemClicked(object sender, RibbonItemEventArgs e)
        {
            // The selected item's Tag holds the SELECTED_ACTION for the task.
            currentCommand = (SELECTED_ACTION)cmbTasks.SelectedItem.Tag;
            if (currentCommand == SELECTED_ACTION.WRITE_CONFIG || currentCommand == SELECTED_ACTION.WRITE_CONFIG_AND_VERIFI)
            {
                // Writing a configuration while a reserve board exists on a single port gets a
                // warning to power off the other unit: if the reserve node is the current
                // selection the primary is named, otherwise the reserve.
                if (rezPLExist == true && rezPLTwoPort == false)
                {
                    if (homeNodeSelectTree != null && homeNodeResPHTree != null && homeNodeSelectTree == homeNodeResPHTree)
                    {
                        MessageBox.Show(this, "Внимание!\n Требуется выключить основной прибор и после этого продолжить конфигурирование", "Предупреждение", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                    else
                    {
                        MessageBox.Show(this, "Внимание!\n Требуется выключить резервный прибор и после этого продолжить конфигурирование", "Предупреждение", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }
                // Only the two write-configuration commands go through UpdateDataForWriteConf;
                // every selection then refreshes the form with UpdateData.
                UpdateDataForWriteConf();

            }
            UpdateData();
        }

        /// <summary>
        /// Запуск выбранной задачи
        /// </summary>
        private void btnTaskMake_Click(object sender, System.EventArgs e)
        {
            DoSelectedCommand();
        }

        /// <summary>
        /// Выполнение выбранного пользователем режима работы (ассоциированной с ним команды)
        /// </summary>
        private void DoSelectedCommand()
        {
            // Checks run in order, testing the address, then the connection, then whether another
            // task is running; a task is started only when all three pass.
            if (Fulladress == 0)
            {
                MessageBox.Show(this, "Не выбран адрес для подключения", "Предупреждение", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            else
            {
                if (flag_do_adres == false)
                {
                    MessageBox.Show(this, "Подключение не было произведено", "Предупреждение", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                else
                {
                    // A new task is refused only while one is running and a command is set; after
                    // a cancel resets the selection to NOT_SELECTED it goes ahead.
                    if (Flag_do_command == true && CurrentCommand != SELECTED_ACTION.NOT_SELECTED)
                    {
                        MessageBox.Show(this, "Для Выполнение новой задачи следует прервать зашущенную или дождаться ее завершения.", "Предупреждение", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                    else
                    {
                        #region выбор действий при переполнении журнала событий и очистка журнала

                        //проверка ситуации переполнения журнала событий на экране
                        if (logListBox.Items.Count > 10000 && CurrentCommand != SELECTED_ACTION.NOT_SELECTED)
                        {
                            // Yes clears the whole on-screen log, No removes roughly the first
                            // half, and Cancel leaves it unchanged until the next task.
                            DialogResult dr2 = MessageBox.Show(this, "Журнал событий на экране переполнен Выберите один из предложенных вариантов. \n\r  Да - Очистить полностью. \n\r Нет - Очистить на половину. \n\r Отмена - Отложить очистку до выбора новой задачи. ", "Переполнение журнала событий", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning);
                            PelreVikMain.AddUserLogEntry(String.Format("Журнал событий на экране переполнен Выбор  {0}", dr2));
                            if (dr2 != System.Windows.Forms.DialogResult.Cancel)
                            {
                                if (dr2 == System.Windows.Forms.DialogResult.Yes)
                                {
                                    // The clear and the trim run under a lock on logListBox, so
                                    // they cannot interleave with other code that locks the same
                                    // list box.
                                    lock (logListBox)
                                    {
                                        logListBox.Items.Clear();
                                    }
                                }
                                if (dr2 == System.Windows.Forms.DialogResult.No)
                                {
                                    lock (logListBox)
                                    {
                                        // The loop runs from index number down to zero and removes
                                        // number+1 of the oldest items; for example, 10001 entries
                                        // give number 5000, 5001 are removed and 5000 remain.
                                        int number = logListBox.Items.Count / 2;
                                        for (int i = number; i >= 0; i--)
                                        {
                                            logListBox.Items.RemoveAt(i);
                                        }
                                    }
                                }
                            }
                        }
                        #endregion

                        // When no command has been chosen through the dropdown event, the current
                        // dropdown item is used.
                        if (currentCommand == SELECTED_ACTION.NOT_SELECTED)
                        {
                            currentCommand = (SELECTED_ACTION)cmbTasks.SelectedItem.Tag;
                        }

                        if (currentCommand != SELECTED_ACTION.NOT_SELECTED)
                        {
                            // The running flag is raised before the device lookup, so the failure
                            // branches below have to clear flag_do_command themselves.
                            Flag_do_command = true;

                            // Each board gets its own BaseAction whose Parent is that board;
                            // FindDevciceForCommand reports whether a matching device was found
                            // for the command.
                            BaseAction action = new BaseAction(CurrentCommand);
                            action.Parent = osn_pl;
                            BaseAction action_rez = null;


                            bool flag_osn_ok = FindDevciceForCommand(CurrentCommand, action, osn_pl);
                            bool flag_res_ok = false;

                            // flag_osn_pl and flag_rez_pl start true and become false only when a
                            // TaskForTwoPort.DoTask call fails, and each such call follows an
                            // assignment to taskTwoPort, so the cancel at the end never sees an
                            // unassigned task from this call.
                            bool flag_osn_pl = true;
                            bool flag_rez_pl = true;
                            bool flag_rez_ok = true;
                            bool flag_result_osn = flag_osn_ok;


                            if (flag_osn_pl == true)
                            {
                                // The reserve board takes part only in two-port mode, because a
                                // reserve on the same port cannot be addressed separately here.
                                if ((rez_pl != null) && (rezPLExist == true) && (rezPLTwoPort == true))//случаи настройки резервной платы - без двух портов не обрабатывается
                                {
                                    action_rez = new BaseAction(CurrentCommand);
                                    action_rez.Parent = rez_pl;
                                    flag_res_ok = FindDevciceForCommand(CurrentCommand, action_rez, rez_pl);
                                    flag_rez_ok = flag_res_ok;

                                    if (homeNodeOsnPHTree != null && homeNodeResPHTree != null)
                                    {
                                        // For writes, each board's readiness is taken from the
                                        // check mark of its node in the write tree, not from the
                                        // device lookup.
                                        if (currentCommand == SELECTED_ACTION.WRITE_CONFIG || currentCommand == SELECTED_ACTION.WRITE_CONFIG_AND_VERIFI)
                                        {
                                            flag_result_osn = ProverkaCheckInTree(FindNodeDeviceInWriteTree(((BaseDevice)homeNodeOsnPHTree.Tag).FullAdress, ((BaseDevice)homeNodeOsnPHTree.Tag).DevType));
                                            flag_rez_ok = ProverkaCheckInTree(FindNodeDeviceInWriteTree(((BaseDevice)homeNodeResPHTree.Tag).FullAdress, ((BaseDevice)homeNodeResPHTree.Tag).DevType));
                                            //проверка выбора главной и резервной платы в дереве - вдруг выбрали одну главную плату и нет резервной
                                            if (flag_result_osn != true && flag_rez_ok == true || flag_result_osn == true && flag_rez_ok != true)
                                            {
                                                // When exactly one of the two nodes is checked, the
                                                // user is told to power off the unchecked unit and
                                                // no task is started, since a write needs both or
                                                // neither.
                                                if (flag_result_osn != true)
                                                {
                                                    MessageBox.Show(this, "Внимание!\n Рекомендуем выключить основной прибор и после этого продолжить конфигурирование", "Предупреждение", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                                }

                                                else
                                                {
                                                    MessageBox.Show(this, "Внимание!\n Рекомендуем выключить резервный прибор и после этого продолжить конфигурирование", "Предупреждение", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                                }
                                                flag_do_command = false;
                                            }
                                            else
                                            {
                                                // Both boards are checked, so a single task drives
                                                // both actions; if starting it fails, calling DoTask
                                                // with false stops whatever part did start.
                                                taskTwoPort = new TaskForTwoPort(CurrentCommand, action, action_rez, this);

                                                flag_osn_pl = flag_rez_pl = true;
                                                if (!taskTwoPort.DoTask(CurrentCommand, true))
                                                {
                                                    taskTwoPort.DoTask(CurrentCommand, false);
                                                    MessageBox.Show(this, "Задача не будет выполнена из-за проблем с устройством", "Предупреждение", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                                    flag_do_command = false;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // For commands other than writes, the task gets only
                                            // the actions whose device was found: reserve only,
                                            // primary only, or both. The result goes into
                                            // flag_rez_pl in all three cases.
                                            if (flag_rez_ok == true && flag_result_osn != true)
                                            {
                                                taskTwoPort = new TaskForTwoPort(CurrentCommand, null, action_rez, this);
                                                flag_rez_pl = taskTwoPort.DoTask(CurrentCommand, true);
                                            }

                                            if (flag_result_osn == true && flag_rez_ok != true)
                                            {
                                                taskTwoPort = new TaskForTwoPort(CurrentCommand, action, null, this);
                                                flag_rez_pl = taskTwoPort.DoTask(CurrentCommand, true);
                                            }
                                            if (flag_rez_ok == true && flag_result_osn == true)
                                            {
                                                taskTwoPort = new TaskForTwoPort(CurrentCommand, action, action_rez, this);
                                                flag_rez_pl = taskTwoPort.DoTask(CurrentCommand, true);//к обоим устройствам
                                            }
                                        }
                                    }
                                }
                                // Without two-port mode only the primary board's action runs, and
                                // its start result goes into flag_osn_pl.
                                if (flag_result_osn == true)
                                {
                                    if (rezPLExist == false || rezPLTwoPort == false)
                                    {
                                        taskTwoPort = new TaskForTwoPort(CurrentCommand, action, null, this);
                                        flag_osn_pl = taskTwoPort.DoTask(CurrentCommand, true);
                                    }
                                }
                            }

                            // A failed start on either board stops the whole task with
                            // DoTask(false), warns the user and clears the running flag.
                            if ((flag_osn_pl == false) || (flag_rez_pl == false))
                            {
                                taskTwoPort.DoTask(CurrentCommand, false);
                                MessageBox.Show(this, "Задача не будет выполнена из-за проблем с устройством", "Предупреждение", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                flag_do_command = false;
                            }

                            // When neither board found a device for the command, the user gets
                            // this warning in addition to any earlier ones.
                            if (flag_osn_ok == false && flag_res_ok == false)
                            {
                                MessageBox.Show(this, "Задача не будет выполнена - не выбрано устройство", "Предупреждение", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                flag_do_command = false;
                            }
                        }
                        else
                        {
                            MessageBox.Show(this, "Задача не выбрана", "Предупреждение", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }
                    }
                }
            }
            UpdateData();
        }

        /// <summary>
        /// Прерывание выполняемой задачи
        /// </summary>
        private void btnTaskBreak_Click(object sender, System.EventArgs e)
        {
            // Shows the confirmation only while a task is running; the form is refreshed in either
            // case.
            if (Flag_do_command == true && CurrentCommand != SELECTED_ACTION.NOT_SELECTED)
            {
                if (MessageBox.Show(this, "Выполнение  прервет запущенную задачу. Продолжить ?", "Подтверждение", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
                {
                    CancelCurrentTask(true);
                }
                UpdateData();
            }
            else
            {
                UpdateData();
            }
        }

        /// <summary>
        /// With allDo true the reserve board is told to stop before the primary one; with false no
        /// board is called, and only the progress is reset and the waiting done.
        /// </summary>
        public void CancelCurrentTask(bool allDo)
        {
            if (allDo == true)
            {
                if (rez_pl != null && rezPLExist == true && rezPLTwoPort == true)
                {
                    rez_pl.DoTask(CurrentCommand, false);
                }
                osn_pl.DoTask(CurrentCommand, false);
            }

            // Waits for Flag_do_command to drop by polling at most 100 times at 100 ms, about ten
            // seconds in all, and blocks the calling thread while it waits.
            int count = 0;
            ResetProgress(null);
            while (Flag_do_command == true && count < 100)
            { Thread.Sleep(100); count++; }

            // Selects the first task item and forces Flag_do_command false whether or not the wait
            // ran out, then resets the progress again.
            cmbTasks.SelectedItem = cmbTasks.DropDownItems.ElementAt(0);
            Flag_do_command = false;
            ResetProgress(null);

        }
        /// <summary>
        /// Выбор отчета
        /// </summary>
        private void btnReports_Click(object sender, System.EventArgs e)
        {
            // The report type is taken from the Tag of the chosen item and stays in
            // currentWorkReport until another report is picked.
            currentWorkReport = (SELECTED_REPORT)btnReports.SelectedItem.Tag;
            UpdateData();
            PelreVikMain.AddUserLogEntry(String.Format("В качестве отчета выбран {0}", currentWorkReport));
        }

        /// <summary>
        /// Кнопка сохранения отчета для выбранной задачи
        /// </summary>
        private void btnsaveReports_Click(object sender, System.EventArgs e)
        {
            // A report is produced only when one is selected and flag_do_report permits it;
            // otherwise the user is asked to wait.
            if (currentWorkReport != SELECTED_REPORT.NOT_SELECTED)
            {
                if (flag_do_report == true)
                {
                    // The save button passes 1 to DoReport and the save-as button passes 2; the
                    // two handlers differ only in this value.
                    DoReport(currentWorkReport, 1);
                    flag_do_report = true;
                    UpdateData();
                }
                else
                {
                    MessageBox.Show(this, "Подождите завершения предыдущего формирующегося отчета. ", "Предупреждение", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
        }

        /// <summary>
        /// Сохранение текущего отчета как
        /// </summary>
        private void btnsaveReportAs_Click(object sender, System.EventArgs e)
        {
            if (currentWorkReport != SELECTED_REPORT.NOT_SELECTED)
            {
                if (flag_do_report == true)
                {
                    DoReport(currentWorkReport, 2);
                    flag_do_report = true;
                    UpdateData();
                }
                else
                {
                    MessageBox.Show(this, "Подождите завершения предыдущего формирующегося отчета. ", "Предупреждение", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
        }

        /// <summary>
        /// Авторизация - открытие формы выбора авторизации
        /// </summary>
        private void btnAutorizeParams_Click(object sender, System.EventArgs e)
        {
            DoAutorize();
        }

        /// <summary>
        /// Opens the authorization dialog only after the same checks as DoSelectedCommand, with an
        /// extra check that the primary port is connected.
        /// </summary>
        public void DoAutorize()
        {
            // Each refusing check warns and returns, so the dialog opens only after all of them
            // have passed.
            if (!osn_pl.PortConnected)
            {
                MessageBox.Show(this, "Подключение не произведено", "Предупреждение", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            if (Fulladress == 0)
            {
                MessageBox.Show(this, "Не выбран адрес для подключения", "Предупреждение", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            else if (flag_do_adres == false)
            {
                MessageBox.Show(this, "Подключение не было произведено", "Предупреждение", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            else if (Flag_do_command == true && CurrentCommand != SELECTED_ACTION.NOT_SELECTED)
            {
                MessageBox.Show(this, "Для Выполнение новой задачи следует прервать зашущенную или дождаться ее завершения.", "Предупреждение", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            //проверка ситуации переполнения журнала событий на экране
            else if (logListBox.Items.Count > 10000 && CurrentCommand != SELECTED_ACTION.NOT_SELECTED)
            {
                // Unlike the checks above, the log-overflow branch has no return, so after the
                // user picks a clearing option the dialog still opens.
                DialogResult dr2 = MessageBox.Show(this, "Журнал событий на экране переполнен Выберите один из предложенных вариантов. \n\r  Да - Очистить полностью. \n\r Нет - Очистить на половину. \n\r Отмена - Отложить очистку до выбора новой задачи. ", "Переполнение журнала событий", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning);
                PelreVikMain.AddUserLogEntry(String.Format("Журнал событий на экране переполнен Выбор  {0}", dr2));
                if (dr2 != System.Windows.Forms.DialogResult.Cancel)
                {
                    if (dr2 == System.Windows.Forms.DialogResult.Yes)
                    {
                        lock (logListBox)
                        {
                            logListBox.Items.Clear();
                        }
                    }
                    if (dr2 == System.Windows.Forms.DialogResult.No)
                    {
                        lock (logListBox)
                        {
                            int number = logListBox.Items.Count / 2;
                            for (int i = number; i >= 0; i--)
                            {
                                logListBox.Items.RemoveAt(i);
                            }
                        }
                    }
                }
            }

            // The dialog is modal, so this method returns only when it is closed.
            SelectAutorize AutorizeForm = new SelectAutorize();
            AutorizeForm.ShowDialog();
        }        

        /// <summary>
        /// Переключение между конфигурированием оборудования и пользователей
        /// </summary>
        private void TaskToolStripButton_Click(object sender, System.EventArgs e)
        {
            // The view is chosen from the name of the button that raised the event; the named
            // panel is docked to fill the area and the other is undocked.
            ToolStripButton b = (ToolStripButton)sender;
            if (b.Name == "HWToolStripButton")
            {
                UsersSplitContainer.Dock = DockStyle.None;
                TargetNetworkTree.Dock = DockStyle.Fill;
                PelreVikMain.AddUserLogEntry(String.Format("ReadWrite: переход в режим конфигурирования оборудования"));
            }
            else if (b.Name == "UsersToolStripButton")
            {
                TargetNetworkTree.Dock = DockStyle.None;
                UsersSplitContainer.Dock = DockStyle.Fill;
                // With no users source available the switch still changes the docking but returns
                // before writing the log entry.
                if (UsersSourceComboBox.Items.Count == 0)
                {
                    return;
                }

                string str = (string)UsersSourceComboBox.Items[UsersSourceComboBox.SelectedIndex];
                str.Split(" ".ToCharArray());
                PelreVikMain.AddUserLogEntry(String.Format("ReadWrite: переход в режим конфигурирования пользователей"));
            }
        }
        private void SelectNodeTree_BeforeCheck(object sender, TreeViewCancelEventArgs e)
        {
            // Clicking a device check box in the tree only shows an error; the click is then
            // undone in SelectNodeTree_AfterCheck.
            if (e.Action == System.Windows.Forms.TreeViewAction.ByMouse)
            {
                MessageBox.Show(this, "Флаг прочтения устройства вручную установить или сбросить нельзя\r\n",
                    "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }
        /// <summary>
        /// Reverses a check change made with the mouse. Setting Checked in code raises the event
        /// again with TreeViewAction.Unknown, so the reversal is not reversed in turn.
        /// </summary>
        private void SelectNodeTree_AfterCheck(object sender, TreeViewEventArgs e)
        {
            if (e.Action == System.Windows.Forms.TreeViewAction.ByMouse)
            {
                e.Node.Checked = !e.Node.Checked;
            }
        }

        /// <summary>
        /// Does the same work as CancelCurrentTask(true) but asks with its own prompt and shows an
        /// error when no task is running.
        /// </summary>
        private void StopButton_Click(object sender, EventArgs e)
        {
            if (Flag_do_command == true && CurrentCommand != SELECTED_ACTION.NOT_SELECTED)
            {
                if (MessageBox.Show(this, "Прервать выполнение текущей задачи ?", "Подтверждение", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
                {
                    if (rez_pl != null && rezPLExist == true && rezPLTwoPort == true)
                    {
                        rez_pl.DoTask(CurrentCommand, false);
                    }
                    osn_pl.DoTask(CurrentCommand, false);
                    // Uses the same bounded wait of at most 100 polls at 100 ms before the state
                    // is forced back to no running task.
                    int count = 0;
                    ResetProgress(null);
                    while (Flag_do_command == true && count < 100)
                    { Thread.Sleep(100); count++; }

                    cmbTasks.SelectedItem = cmbTasks.DropDownItems.ElementAt(0);
                    Flag_do_command = false;
                    ResetProgress(null);
                }
                UpdateData();
            }
            else
            {
                // Shown when no task is running or no command is set, in which case nothing is
                // stopped.
                MessageBox.Show(this, "Нет выполняемых задач", "Ошибка");
            }
        }
    }
}
