/*
 * Configuration form for a ModBus adapter that shows the adapter's devices on a grid panel and
 * edits them in an in-memory CfgDataSet. The constructor first fits the controls to one of the
 * adapter types and to standalone or embedded use. It then connects the grid panel's DeviceAction
 * and ContextMenuOpening events to the handlers here. Opening a context menu enables items
 * depending on whether a row exists for the clicked cell, and choosing an action runs
 * DevicePanel_DeviceAction. That handler creates, loads, deletes, saves, views or readdresses rows
 * in bd_data and then repaints the clicked cell. The constructor puts an empty dataset in bd_data,
 * so DeviceData must be assigned after construction, and ClearDevicePanel removes the event
 * subscriptions the constructor made.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using ZBUS;
using PelreVik.Common_forms;

using MODBUS;

namespace PelreVik
{
    public partial class ModBusAdapterForm : PHEForm
    {
        /// <summary>
        /// Low byte of the adapter address. The constructor overwrites this default with fulladr
        /// &amp; 255, and the value is written into adapter_address of every devices row this form
        /// creates or loads.
        /// </summary>
        public UInt64 AdapterAddress = 1;

        #region Интерфейсные свойства

        /// <summary>
        /// Блок данных БД
        /// </summary>
        public CfgDataSet DeviceData
        {
            // Returns the same dataset object the action handlers edit, so a caller reading it
            // sees every change made through the form.
            get
            {
                return bd_data;
            }
            // Assign this after construction. The constructor itself puts a fresh empty CfgDataSet
            // into bd_data, and every lookup in the handlers below reads whatever object is stored
            // here.
            set
            {
                bd_data = value ;
            }
        }

        /// <summary>
        /// Назначенный файл для загрузки/сохранения данных
        /// </summary>
        public string TargetFile
        {
            get
            {
                return filename;
            }
            // Besides storing the path, the setter rewrites the window caption, so the title
            // always shows the last assigned name, even an empty one.
            set
            {
                filename = value;
                Text = "Адаптер ModBus: " + value;
            }
        }

        #endregion

        public int kol_max_item1 = 247;
        public int kol_max_item2 = 247;
        public int enable_dev_item1 = 123;
        public int enable_dev_item2 = 124;
        #region Свои методы

        // конструктор передается базовый адрес основного устройства
        public ModBusAdapterForm(UInt64 fadr, ZBUS.DEVICES _devtype, Boolean independent)
        {
            // Any exception while building the form is logged and swallowed. A failure part-way
            // therefore still yields a form, but the controls after the failing step were never
            // set up or wired.
            try
            {
                this.isindependent = independent;
                this.MBdevtype = _devtype;
                // Обязательный вызов для поддержки конструктора - не удалять
                InitializeComponent();

                // Runs before the type branches below, so controls hidden here stay hidden. For
                // MODBUS_ADAPTERMB_RW it also rebinds the port 2 parity list.
                ModifiFormForDevType(MBdevtype);

                // Standalone mode has no dialog buttons. The height shrinks by 29 pixels to drop
                // the strip that holds OK and Cancel.
                if (independent)
                {
                    this.Size = new Size(this.Size.Width, this.Size.Height - 29);
                    OKBtn.Visible = false;
                    CancelBtn.Visible = false;
                    this.isindependent = true;
                    AdapterAddress = fadr & 255;
                }

                // Worked example with fadr 0x1234. Standalone: AdapterAddress becomes 0x34 and
                // fulladr is copied from it, so fulladr is 0x34 too. Embedded: fulladr keeps
                // 0x1234. In both cases the assignment after this branch sets AdapterAddress to
                // 0x34.
                if (independent)
                {
                    this.fulladr = this.AdapterAddress;
                }
                else
                {
                    this.fulladr = fadr;
                }

                AdapterAddress = fulladr & 255 ;


                // Until DeviceData replaces this empty dataset, every FindByaddress in the
                // handlers finds nothing.
                bd_data = new CfgDataSet();
                filename = "";

               
                // The device grid is built in every mode, but only the standalone branch below
                // adds the tab page that holds it to the tab control.
                this.VerticalNetTableLayoutPanel = new DevicePanel(10, 6);
             

                // Only the RW type fills both Rejim lists with the three mode strings. When it
                // runs standalone, its port mode boxes stay disabled.
                if (MBdevtype == DEVICES.MODBUS_ADAPTER_RW)
                {
                    String[] rejims = new String[] { rejim_0, rejim_1, rejim_2 };
                    this.Rejim3.Items.AddRange(rejims);
                    this.Rejim2.Items.AddRange(rejims);
                    if (independent)
                    {
                        Port2ModeComboBox.Enabled = false;
                        Port3ModeComboBox.Enabled = false;
                    }
                    else
                    {
                        Port2ModeComboBox.Enabled = true;
                        Port3ModeComboBox.Enabled = true;
                    }
                }
                else if (MBdevtype == DEVICES.MODBUS_ADAPTERMB_RW)
                {
                    Port2ModeComboBox.Enabled = true;
                }
                else
                {
                    Port2CheckBox.Checked = false;
                    Port2CheckBox.Enabled = false;
                    Port2CheckBox.Visible = false;
                    Port2RateLabel.Visible = false;
                    Port2ParityLabel.Visible = false;
                    Port2ModeLabel.Visible = false;
                    this.label1.Visible = false;
                    Port2RateComboBox.Enabled = false;
                    Port2RateComboBox.Visible = false;
                    Port2ParityComboBox.Enabled = false;
                    Port2ParityComboBox.Visible = false;
                    Port2ModeComboBox.Enabled = false;
                    Port2ModeComboBox.Visible = false;
                    this.Rejim2.Enabled = false;
                    this.Rejim2.Visible = false;


                    Port3CheckBox.Checked = false;
                    Port3CheckBox.Enabled = false;
                    Port3CheckBox.Visible = false;
                    Port3RateLabel.Visible = false;
                    Port3ParityLabel.Visible = false;
                    Port3ModeLabel.Visible = false;
                    this.label2.Visible = false;
                    Port3RateComboBox.Enabled = false;
                    Port3RateComboBox.Visible = false;
                    Port3ParityComboBox.Enabled = false;
                    Port3ParityComboBox.Visible = false;
                    Port3ModeComboBox.Enabled = false;
                    Port3ModeComboBox.Visible = false;
                    this.Rejim3.Enabled = false;
                    this.Rejim3.Visible = false;
                }
                // Each of these ten controls gets DisableAddresMouseWheel. ClearDevicePanel
                // removes exactly these ten, so a control added here must be added there too.
                this.AddressNumericUpDown.MouseWheel += new MouseEventHandler(MainForm.DisableAddresMouseWheel);
                Port2ModeComboBox.MouseWheel += new MouseEventHandler(MainForm.DisableAddresMouseWheel);
                port2TypLine.MouseWheel += new MouseEventHandler(MainForm.DisableAddresMouseWheel);
                Port2RateComboBox.MouseWheel += new MouseEventHandler(MainForm.DisableAddresMouseWheel);
                Port2ParityComboBox.MouseWheel += new MouseEventHandler(MainForm.DisableAddresMouseWheel);
                port2kbit.MouseWheel += new MouseEventHandler(MainForm.DisableAddresMouseWheel);
                port2kStopBit.MouseWheel += new MouseEventHandler(MainForm.DisableAddresMouseWheel);
                Port3ModeComboBox.MouseWheel += new MouseEventHandler(MainForm.DisableAddresMouseWheel);
                Port3RateComboBox.MouseWheel += new MouseEventHandler(MainForm.DisableAddresMouseWheel);
                Port3ParityComboBox.MouseWheel += new MouseEventHandler(MainForm.DisableAddresMouseWheel);


                // These two subscriptions route every grid menu and grid action to the handlers
                // below. ClearDevicePanel detaches both.
                VerticalNetTableLayoutPanel.DeviceAction += new DevicePanel.DeviceEventHandler(DevicePanel_DeviceAction);
                VerticalNetTableLayoutPanel.ContextMenuOpening += new CancelEventHandler(DevicePanel_ContextMenuOpening);

                this.VerticalNetTabPage.Controls.Add(VerticalNetTableLayoutPanel);
                // Suspending and immediately resuming with true forces a layout pass after the
                // panel is inserted into its tab page.
                VerticalNetTableLayoutPanel.SuspendLayout();
                VerticalNetTableLayoutPanel.ResumeLayout(true);
                // A simulated left click on cell 1 selects and draws that cell at start-up. The
                // redraw at the end of DevicePanel_DeviceAction uses the same mechanism.
                VerticalNetTableLayoutPanel.devpb_MouseClick(new DevicePictureBox(1), new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));


                // Standalone: the vertical network tab is shown, plus port tabs for the RW types,
                // and the fire panel button is the only device button.
                if (isindependent)
                {
                    AdapterDevicesTabControl.Controls.Add(VerticalNetTabPage);
                    if (MBdevtype == DEVICES.MODBUS_ADAPTER_RW)
                    {
                        AdapterDevicesTabControl.Controls.Add(Port2DevicesTabPage);
                        AdapterDevicesTabControl.Controls.Add(Port3DevicesTabPage);
                    }
                    if (MBdevtype == DEVICES.MODBUS_ADAPTERMB_RW)
                    {
                        AdapterDevicesTabControl.Controls.Add(Port2DevicesTabPage);
                    }
                    DeviceToolStrip.Items.AddRange(new ToolStripItem[] { FireToolStripButton });
                }
                else
                {
                    // Embedded: the port 2 tab is always shown. The toolbar button added next
                    // depends on the adapter type.
                    AdapterDevicesTabControl.Controls.Add(Port2DevicesTabPage);
                    if (MBdevtype == DEVICES.MODBUS_ADAPTER_RW)
                    {
                        AdapterDevicesTabControl.Controls.Add(Port3DevicesTabPage);
                        DeviceToolStrip.Items.AddRange(new ToolStripItem[] { AddAcypButton });
                    }
                    else if (MBdevtype == DEVICES.MODBUS_ADAPTERMB_RW)
                    {
                        DeviceToolStrip.Items.AddRange(new ToolStripItem[] { AddEPButton });

                    }
                    else
                    {
                        AdapterDevicesTabControl.Controls.Add(Port3DevicesTabPage);
                        DeviceToolStrip.Items.AddRange(new ToolStripItem[] { ModBusDeviceStripButton, AddFireAlertButton });

                    }
                }
                //для продолжения работы с устройствами по порту 3 на RET при закрытии и открытии формы в текущем сеансе
                Port3NetTableLayoutPanel = null;
                Port2NetTableLayoutPanel = null;
                
             }
            catch (Exception ex)
            {
                PelreVikMain.AddException(ex);
            }
        }

        // метод модификации формы под вид устройства
        private void ModifiFormForDevType(DEVICES _devtype)
        {
            // RO hides the port 2 line type, data bit and stop bit controls, their labels and the
            // description box.
            if (_devtype == DEVICES.MODBUS_ADAPTER_RO)
            {
                this.label3.Visible = false;
                this.label4.Visible = false;
                this.label5.Visible = false;
                this.label6.Visible = false;
                this.port2kbit.Enabled = false;
                this.port2kbit.Visible = false;
                this.port2kStopBit.Enabled = false;
                this.port2kStopBit.Visible = false;
                this.port2TypLine.Enabled = false;
                this.port2TypLine.Visible = false;
                this.DescriptionTextBox.Visible = false;
                this.DescriptionTextBox.Enabled = false;
            }
            // RW hides the same port 2 line controls but keeps label3 and the description box
            // visible.
            if (_devtype == DEVICES.MODBUS_ADAPTER_RW)
            {
                this.label4.Visible = false;
                this.label5.Visible = false;
                this.label6.Visible = false;
                this.port2kbit.Enabled = false;
                this.port2kbit.Visible = false;
                this.port2kStopBit.Enabled = false;
                this.port2kStopBit.Visible = false;
                this.port2TypLine.Enabled = false;
                this.port2TypLine.Visible = false;
            }
            // MB_RW has no third port, so its controls are disabled and its group box hidden. Port
            // 2 keeps rate and parity but loses its mode label and Rejim list.
            if (_devtype == DEVICES.MODBUS_ADAPTERMB_RW)
            {
                this.Port3RateComboBox.Enabled = false;
                this.Port3ParityComboBox.Enabled = false;
                this.Port3ModeComboBox.Enabled = false;
                this.Rejim3.Enabled = false;
                this.Rejim3.Visible = false;
                Port3GroupBox.Visible = false;
                this.Port2ModeLabel.Visible = false;
                this.Rejim2.Enabled = false;
                this.Rejim2.Visible = false;
                // The parity list is rebuilt from the ParityInd enum. Each entry pairs the value
                // as a byte with its display text, so SelectedValue yields the byte code.
                Port2ParityComboBox.Items.Clear();
                Array a = System.Enum.GetValues(typeof (ParityInd));
                List<KeyValuePair<Byte, String>> parities = new List<KeyValuePair<Byte, String>>();
                for (Int32 i = 0; i < a.Length; i++)
                {
                    // A value whose cast or text lookup throws is logged and left out, so the list
                    // can end up shorter than the enum.
                    try
                    {
                        parities.Add(new KeyValuePair<byte, String>((Byte) a.GetValue(i),
                                                                      MODBUSBase.GetParityStringByCode(
                                                                          (MODBUS.ParityInd) a.GetValue(i))));
                    }
                    catch (Exception ex)
                    {
                        PelreVikMain.AddException(ex); 
                    }
                }
                // DisplayMember and ValueMember refer to the Value and Key properties of
                // KeyValuePair.
                this.Port2ParityComboBox.DataSource = parities;
                this.Port2ParityComboBox.DisplayMember = "Value";
                this.Port2ParityComboBox.ValueMember = "Key";
                // Port 2 starts checked for this type. The constructor's branch that unchecks it
                // does not run for MB_RW.
                this.Port2CheckBox.Checked = true ;
            }
        }
      

        /// <summary>
        /// Очистка формы
        /// </summary>
        public void ClearDevicePanel()
        {
            PelreVikMain.AddUserLogEntry("ModBusAdapterForm: очистка");
            // The null check covers a constructor that failed before the grid panel was created.
            if (VerticalNetTableLayoutPanel != null)
            {
                // Detaching first stops the handlers from reaching into the dataset once the
                // panel's DeviceData is set to null below.
                VerticalNetTableLayoutPanel.DeviceAction -= new DevicePanel.DeviceEventHandler(DevicePanel_DeviceAction);
                VerticalNetTableLayoutPanel.ContextMenuOpening -=
                    new CancelEventHandler(DevicePanel_ContextMenuOpening);         
                VerticalNetTableLayoutPanel.Visible = false;
                VerticalNetTableLayoutPanel.ClearPanel();
                // Only the panel drops its reference to the dataset. The form's own bd_data is
                // left as it is.
                VerticalNetTableLayoutPanel.DeviceData = null;
            }

            // Removal with a new delegate instance works because delegates compare equal by target
            // and method, and this is the same method that was added in the constructor.
            this.AddressNumericUpDown.MouseWheel -= new MouseEventHandler(MainForm.DisableAddresMouseWheel);
            Port2ModeComboBox.MouseWheel -= new MouseEventHandler(MainForm.DisableAddresMouseWheel);
            port2TypLine.MouseWheel -= new MouseEventHandler(MainForm.DisableAddresMouseWheel);
            Port2RateComboBox.MouseWheel -= new MouseEventHandler(MainForm.DisableAddresMouseWheel);
            Port2ParityComboBox.MouseWheel -= new MouseEventHandler(MainForm.DisableAddresMouseWheel);
            port2kbit.MouseWheel -= new MouseEventHandler(MainForm.DisableAddresMouseWheel);
            port2kStopBit.MouseWheel -= new MouseEventHandler(MainForm.DisableAddresMouseWheel);
            Port3ModeComboBox.MouseWheel -= new MouseEventHandler(MainForm.DisableAddresMouseWheel);
            Port3RateComboBox.MouseWheel -= new MouseEventHandler(MainForm.DisableAddresMouseWheel);
            Port3ParityComboBox.MouseWheel -= new MouseEventHandler(MainForm.DisableAddresMouseWheel);
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
            // The managed heap size is logged twice. The first entry is taken without collecting.
            // The second is taken after GetTotalMemory(true) forces a collection, so the two
            // entries can be compared.
            PelreVikMain.AddUserLogEntry(String.Format("ModBusAdapterForm: Dispose {0}", GC.GetTotalMemory(false)));
            GC.SuppressFinalize(this);
            PelreVikMain.AddUserLogEntry(String.Format("ModBusAdapterForm: Dispose {0}", GC.GetTotalMemory(true)));
        }

        #region Methods Акупил делает
            /// <summary>
            /// Контекстное меню устройства для панели дочернего порта
            /// </summary>
            /// <param name="sender"></param>
            /// <param name="e"></param>
            private void Port3DevicePanel_ContextMenuOpening(object sender, CancelEventArgs e)
            {
                // A null sender, source control or parent panel throws here and is logged, which
                // ends the handler.
                try
                {
                    ContextMenuStrip cm = sender as ContextMenuStrip;
                    DevicePictureBox dev = cm.SourceControl as DevicePictureBox;
                    DevicePanel dp = dev.Parent as DevicePanel ;
                    int adr = dev.Address;
                    ZBUS.DEVICES devtype = dev.DeviceType;
                  

                    Boolean fFlagHigh = ZBUSBase.IsHighLevelDevice(devtype);
                    Byte tadr = 0;
                    // Every item starts disabled. Only the indices enabled below become usable,
                    // and each is guarded against a menu with fewer items.
                    for (int i = 0; i < cm.Items.Count; i++)
                    {
                        cm.Items[i].Enabled = false;
                    }

                    // The cell address is narrowed to a byte for the lookup key; an unchecked cast
                    // turns 300 into 44.
                    tadr = (Byte)adr;

                   // The key combines the device byte, the adapter's full address and the port
                   // name, so only a device on port 3 of this adapter is found.
                   CfgDataSet.modbus_devicesRow dr = bd_data.modbus_devices.FindByaddressadapter_addressport(tadr ,fulladr,"Порт3");
                   if (dr != null)
                    {
                        // A defined device allows delete, clear, view and address change, and menu
                        // items 2 to 4 are enabled. An empty cell gets no actions.
                        dp.EnabledActions = DevicePanel.DeviceActions.DELETE | DevicePanel.DeviceActions.CLEAR |
                                         DevicePanel.DeviceActions.VIEW | DevicePanel.DeviceActions.CHANGE_ADRES;
                        if (cm.Items.Count > 2) cm.Items[2].Enabled = true;
                        if (cm.Items.Count > 3) cm.Items[3].Enabled = true;
                        if (cm.Items.Count > 4) cm.Items[4].Enabled = true;
                       
                    }
                   else
                   {
                       dp.EnabledActions = DevicePanel.DeviceActions.NONE ;
                   } 
                    
                    // Selection mode adds reset on top of the actions chosen above and enables
                    // item 3, even on an empty cell.
                    if (dp.SelectionMode)
                    {
                        dp.EnabledActions = dp.EnabledActions | DevicePanel.DeviceActions.RESET_SELECTION;
                        if (cm.Items.Count > 3) cm.Items[3].Enabled = true;
                    }
                }
                catch (Exception ex)
                {
                    PelreVikMain.AddException(ex);
                }
            }

        /// <summary>
        /// Контекстное меню устройства для панели основного порта
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DevicePanel_ContextMenuOpening(object sender, CancelEventArgs e)
        {
            try
            {
                // Same menu chain as the port 3 handler, so a null anywhere in it is logged and
                // ends the handler.
                ContextMenuStrip cm = sender as ContextMenuStrip;
                DevicePictureBox dev = cm.SourceControl as DevicePictureBox;
                DevicePanel dp = dev.Parent as DevicePanel;
                int adr = dev.Address;
                ZBUS.DEVICES devtype = dev.DeviceType;

                

                Boolean fFlagHigh = ZBUSBase.IsHighLevelDevice(devtype);
                UInt64 labadr = 0;
                for (int i = 0; i < cm.Items.Count; i++)
                {
                    cm.Items[i].Enabled = false;
                }
                // High-level devices are keyed by the cell address alone. Other devices are keyed
                // under the adapter: fulladr 5 and cell 3 give (5 << 8) + 3 = 1283.
                if (fFlagHigh)
                {
                    labadr = (UInt64)adr;
                }
                else
                {
                    labadr = (UInt64)(((int)this.fulladr << 8) + adr);
                }
                // Whether a row exists splits the menu. Items that act on an existing row are
                // enabled when it is found; the single item that fills an empty cell is enabled
                // otherwise.
                CfgDataSet.devicesRow dr = bd_data.devices.FindByaddress(labadr);
                if (dr != null)
                {
                    // определен
                    if (cm.Items.Count > 0) cm.Items[0].Enabled = true; // обновить з БД
                    if (cm.Items.Count > 2) cm.Items[2].Enabled = true; // сохранить в БД
                    if (cm.Items.Count > 4) cm.Items[4].Enabled = true; // просмотреть

                    // анализ типа устройства
                    if (ZBUSBase.GetCodeByTypeString(dr.type) == DEVICES.ZEUS_LC)
                    {
                        // устройство является АКУПом
                        if (cm.Items.Count > 5) cm.Items[5].Enabled = true; // определить
                    }
                    else
                    {
                        if (cm.Items.Count > 5) cm.Items[5].Enabled = false; // не определять
                    }
                }
                else
                {
                    if (cm.Items.Count > 1) cm.Items[1].Enabled = true; // загрузить из БД
                }
                // The selection reset item is enabled whether or not a row exists.
                if (dp.SelectionMode)
                {
                    if (cm.Items.Count > 3) cm.Items[3].Enabled = true; // сбросить выделение
                }
            }
            catch (Exception ex)
            {
                PelreVikMain.AddException(ex);
            }
        }

        /// <summary>
        /// Обработка действий с устройствами для панели основного порта
        /// </summary>
        /// <param name="target"></param>
        /// <param name="adr"></param>
        /// <param name="action"></param>
        private void DevicePanel_DeviceAction(DevicePanel target, int adr,
                                                 DevicePanel.DeviceActions action)
        {
            try
            {
                DevicePictureBox devpb = null;
                CfgDataSet.devicesRow dev = null;
                // fadr is the plain cell address on every target. The panel receives it through
                // target.fadr before any action runs.
                UInt64 fadr = (UInt64)adr ;
                if (target == VerticalNetTableLayoutPanel )
                {
                    fadr = (UInt64)adr; 
                }




                target.fadr = fadr;
                switch (action)
                {
                    case DevicePanel.DeviceActions.CREATE:
                        // режим создания нового устройства
                        {
                            // Creation needs a toolbar device chosen first. With none chosen, the
                            // action ends without adding a row or repainting the cell.
                            if (seldev == null) break;

                            // The filter matches seven panel type strings. If the dataset already
                            // holds even one such row, creation is refused, so this path can add
                            // at most one panel of these types.
                            string IncludedDevicesString = string.Format("type = '{0}' OR type='{1}' OR type= '{2}' OR type='{3}' OR type='{4}' OR type='{5}' OR type='{6}' ",
                                ZBUSBase.GetTypeStringByCode(DEVICES.PHE_PANEL),
                                ZBUSBase.GetTypeStringByCode(DEVICES.PH_PANEL),
                                ZBUSBase.GetTypeStringByCode(DEVICES.ZEUS_PANEL),
                                ZBUSBase.GetTypeStringByCode(DEVICES.PHE_C_PANEL),
                                ZBUSBase.GetTypeStringByCode(DEVICES.PH_C_PANEL),
                                ZBUSBase.GetTypeStringByCode(DEVICES.PHE_E_PANEL),
                                ZBUSBase.GetTypeStringByCode(DEVICES.PH_E_PANEL));
                            ;
                            if (bd_data.devices.Select(IncludedDevicesString).Length > 0)
                            {
                                MessageBox.Show("Достигнут лимит устройств .\r\nНевозможно добавить новое устройство",
                                                "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                PelreVikMain.AddUserLogEntry("ModBusAdapterForm: ошибка - исчерпан лимит устройств в системе");
                                // Returning here skips the cell redraw and the final Invalidate
                                // after the switch.
                                return;
                            }

                            dev = bd_data.devices.NewdevicesRow();
                            dev.address = fadr;
                            
                            // The pressed toolbar button picks type and level: the fire button
                            // gives PHE_PANEL and the Zeus button ZEUS_PANEL. Any other button
                            // throws; the exception is logged and no row is added.
                            if (seldev == FireToolStripButton)
                            {
                                dev.level_id = "PH_PANEL_MATE";
                                dev.type = ZBUSBase.GetTypeStringByCode(DEVICES.PHE_PANEL);

                                target.SetDevice(adr, DEVICES.PHE_PANEL);
                            }
                            else if (seldev == ZeusToolStripButton)
                            {
                                dev.level_id = "ZEUS_CB_MATE";
                                dev.type = ZBUSBase.GetTypeStringByCode(DEVICES.ZEUS_PANEL);

                                target.SetDevice(adr, DEVICES.ZEUS_PANEL);
                            }
                            else
                            {
                                throw new Exception();
                            }
                            dev.adapter_address =AdapterAddress ;
                            // AcceptChanges right after adding leaves the new row Unchanged rather
                            // than Added, so the dataset's change tracking does not list it as
                            // new.
                            BoardAddress = fadr; // запоминаем, устройство которое создали для проверки резервированности
                            bd_data.devices.AdddevicesRow(dev);
                            bd_data.devices.AcceptChanges();
                            SetChanges();
                            PelreVikMain.AddUserLogEntry("ModBusAdapterForm: создано устройство " +
                                                         dev.type +
                                                         " по адресу " + dev.address.ToString());
                        }
                        break;

                    // A missing row ends the action with nothing to repaint.
                    case DevicePanel.DeviceActions.DELETE:
                        //удаление устройства
                        dev = bd_data.devices.FindByaddress(fadr);
                        if (dev == null) break;
                        // Deletion works only from the vertical panel and only after confirmation.
                        // Except for ZEUS_PANEL, the partner cell 30 places higher is deleted
                        // first: cell 2 removes 32, then 2.
                        if (target == VerticalNetTableLayoutPanel)
                        {
                            if (MessageBox.Show("Удалить устройство? . Все подчиненные устройства будут удалены.",
                                                "Предупреждение", MessageBoxButtons.YesNo,
                                                MessageBoxIcon.Question) == DialogResult.Yes)
                            {
                                if (ZBUSBase.GetCodeByTypeString(dev.type) != DEVICES.ZEUS_PANEL)
                                {
                                    DeleteDevice((adr + 30));
                                }
                                DeleteDevice(adr);

                                PelreVikMain.AddUserLogEntry("ModBusAdapterForm: удалено устройство с адреса " +
                                                             fadr.ToString());
                            }
                        }
                        // Invalidate runs even when the user declines, so the form repaints either
                        // way.
                        this.Invalidate(true);
                        break;

                    // Same seven-type limit as creation, so loading is refused while any such
                    // panel exists in the dataset.
                    case DevicePanel.DeviceActions.LOAD:
                        //загрузка из БД
                        string IncludedDevicesString1 = string.Format("type = '{0}' OR type='{1}' OR type= '{2}' OR type='{3}' OR type='{4}' OR type='{5}' OR type='{6}' ",
                                ZBUSBase.GetTypeStringByCode(DEVICES.PHE_PANEL),
                                ZBUSBase.GetTypeStringByCode(DEVICES.PH_PANEL),
                                ZBUSBase.GetTypeStringByCode(DEVICES.ZEUS_PANEL),
                                ZBUSBase.GetTypeStringByCode(DEVICES.PHE_C_PANEL),
                                ZBUSBase.GetTypeStringByCode(DEVICES.PH_C_PANEL),
                                ZBUSBase.GetTypeStringByCode(DEVICES.PHE_E_PANEL),
                                ZBUSBase.GetTypeStringByCode(DEVICES.PH_E_PANEL));
                            ;
                        if (bd_data.devices.Select(IncludedDevicesString1).Length > 0)
                        {
                            MessageBox.Show("Достигнут лимит устройств .\r\nНевозможно добавить новое устройство",
                                            "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            PelreVikMain.AddUserLogEntry("ModBusAdapterForm: ошибка - исчерпан лимит устройств в системе");
                            return;
                        }

                        // A row already at this address can only be a non-panel type, since panels
                        // were refused above. It stops the load.
                        dev = bd_data.devices.FindByaddress(fadr);
                        if (dev != null)
                        {
                            MessageBox.Show("Устройство на данном адресе уже существует",
                                            "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return;
                        }

                        // LoadDeviceInfo fills bd_data. On failure dev is still null, so the cell
                        // redraw after the switch is skipped.
                        if (!MainForm.LoadDeviceInfo(bd_data, fadr, MBdevtype))
                        {
                            MessageBox.Show("Ошибка загрузки данных", "Ошибка", MessageBoxButtons.OK,
                                            MessageBoxIcon.Error);
                            break;
                        }
                        else
                        {
                            // The row is fetched again because LoadDeviceInfo has now added it,
                            // and it is tied to this adapter.
                            dev = bd_data.devices.FindByaddress(fadr);
                            dev.adapter_address = AdapterAddress;

                            BoardAddress = dev.address; // запоминаем загруженное устройство для проверки резервированности

                            // ZEUS_PANEL gets only its level here and is drawn by the redraw after
                            // the switch. Other panels are drawn now. A partner row at address +
                            // 30, if loaded, gets the same level and adapter and is drawn at cell
                            // + 30 (cell 4 pairs with 34) before DrawRezervP is called.
                            if (dev.type == ZBUSBase.GetTypeStringByCode(DEVICES.ZEUS_PANEL))
                            {
                                dev.level_id = "ZEUS_CB_MATE";
                            }
                            else
                            {
                                dev.level_id = "PH_PANEL_MATE";
                                target.SetDevice(adr, ZBUSBase.GetCodeByTypeString(dev.type));
                                UInt64 fadr1 = fadr + 30;
                                CfgDataSet.devicesRow dev2 = bd_data.devices.FindByaddress(fadr1);
                                if (dev2 != null)
                                {
                                    dev2.level_id = "PH_PANEL_MATE";
                                    dev2.adapter_address = AdapterAddress;
                                    target.SetDevice(adr + 30, ZBUSBase.GetCodeByTypeString(dev2.type));
                                }
                                DrawRezervP(ZBUSBase.GetCodeByTypeString(dev.type), fadr,
                                            bd_data, bd_data);
                            }

                        }

                        // Only the devices table is accepted. Rows changed in other tables keep
                        // their row states.
                        bd_data.devices.AcceptChanges();

                        break;

                    // Only the vertical panel leaves selection mode. Toolbar items whose runtime
                    // type name is exactly ToolStripButton are unchecked; derived button types
                    // fail the name test. Clearing seldev makes a later CREATE do nothing until a
                    // button is pressed again.
                    case DevicePanel.DeviceActions.RESET_SELECTION:
                        if (target == VerticalNetTableLayoutPanel)
                        {
                            VerticalNetTableLayoutPanel.SelectionMode = false;
                        }
                        foreach (object item in this.DeviceToolStrip.Items)
                        {
                            if (item.GetType().Name == "ToolStripButton")
                            {
                                ((ToolStripButton)item).Checked = false;
                            }
                        }
                        this.seldev = null;
                        this.Invalidate(true);
                        PelreVikMain.AddUserLogEntry("FireRouterForm: сброс режима выделения устройства");
                        break;

                    // The edits go to a deep copy made by DataSet.Copy, so bd_data and the grid
                    // keep the adapter link. If the cell has no row, dev is null and the exception
                    // is logged, so nothing is saved.
                    case DevicePanel.DeviceActions.SAVE:
                        // использую CfgDataSet bd_data2 только для удаления из dev, bd_data не затрагиваю
                        CfgDataSet bd_data2 = new CfgDataSet();// создаю новый datasert, чтобы БД был не разруженный, а собранный	
                        bd_data2 = (CfgDataSet)bd_data.Copy();	
                        dev = bd_data2.devices.FindByaddress(fadr);	
                        dev.adapter_address = 0;	
                        dev.level_id = ""; // чтоб понять, что устройство не на пульте

                        // The filter keeps addresses strictly between 0 and 256, that is 1 to 255.
                        // Those modbus_adapter rows are deleted in the copy before it is handed to
                        // SaveDeviceInfo.
                        string filtr = "(address < 256) AND (address > 0) ";
                        CfgDataSet.modbus_adapterRow[] upsi = (CfgDataSet.modbus_adapterRow[])bd_data2.modbus_adapter.Select(filtr);
                        if (upsi != null)
                        {
                            foreach (CfgDataSet.modbus_adapterRow upsrb in upsi)
                            {
                                {
                                    upsrb.Delete();
                                }
                            }
                        }

                        bd_data2.devices.AcceptChanges();
                        // A failed save only shows a message, and bd_data is untouched either way.
                        // Because dev points into the copy, the redraw after the switch reads its
                        // type from there.
                        if (!MainForm.SaveDeviceInfo(bd_data2, fadr, MBdevtype))
                        {
                            MessageBox.Show("Данные не сохранены", "Ошибка", MessageBoxButtons.OK,
                                            MessageBoxIcon.Error);

                        }
                        break;

                    // A missing row ends the action without repainting the cell.
                    case DevicePanel.DeviceActions.VIEW:
                        dev = bd_data.devices.FindByaddress(fadr);
                        if (dev == null) break;
                        {
                            // The cell text turns red before UpdateDeviceData is called with the
                            // type, the address and the row's NumPR. The row is looked up again
                            // afterwards, so the log and the redraw use whatever row is at fadr
                            // then.
                            DEVICES devtype = ZBUSBase.GetCodeByTypeString(dev.type);
                            target.SetFontColor(adr, Color.Red);
                            UpdateDeviceData(devtype, fadr, dev.NumPR);
                            dev = bd_data.devices.FindByaddress(fadr);
                            PelreVikMain.AddUserLogEntry("ModBusAdapterForm: просмотр настроек устройства " +
                                                         dev.type + " по адресу " + fadr.ToString());
                        }
                        break;

                    case DevicePanel.DeviceActions.CHANGE_ADRES:
                        // Only the vertical panel's existing rows at address 30 or below can be
                        // readdressed. Higher addresses hold the partner cells placed at main
                        // address + 30, for example 31 for 1.
                        if (target == VerticalNetTableLayoutPanel)
                        {
                            dev = bd_data.devices.FindByaddress(fadr);
                            if (dev != null)
                            {
                                if (fadr > 30)
                                {
                                    MessageBox.Show("Изменение адреса возможно только для основного устройства",
                                                    "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    break;
                                }
                                DEVICES devtype = ZBUSBase.GetCodeByTypeString(dev.type);
                                CfgDataSet.devicesRow dev1 = null;
                                if (devtype != DEVICES.ZEUS_PANEL)
                                {
                                    // если горелка 2, то ищем снова горелку 1, чтобы их связывать
                                    UInt64 fadr1 = fadr + 30;
                                    dev1 = bd_data.devices.FindByaddress(fadr1);
                                }

                                const int selectedAddres = 30;
                                Control cntr = VerticalNetTableLayoutPanel.GetControlFromPosition(1,4);
                                NewNumerForm tempForm = new NewNumerForm(adr, dev.type, 1, selectedAddres);

                                // The address from the dialog is applied only on OK and only when
                                // it differs from the current one.
                                if (tempForm.ShowDialog() == DialogResult.OK)
                                {
                                    bool isOk = true;
                                    if (tempForm.NewAdres != adr) // новый адрес отличается от старого, значит сели в ОК, иначе в Cancel
                                    {
                                        if (isOk)
                                        {
                                            // An occupied target address aborts with a message.
                                            // The break leaves the switch, so the redraw below
                                            // still repaints the old cell.
                                            int uadr = tempForm.NewAdres;
                                            UInt64 newdadr = (UInt64) uadr;
                                            CfgDataSet.devicesRow dr = bd_data.devices.FindByaddress(newdadr);
                                            if (dr != null)
                                            {
                                                MessageBox.Show("Адрес занят", "Ошибка",
                                                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                                                break;
                                            }
                                            // MainForm.ChangeAdressDevice gets the old and new
                                            // addresses and bd_data. The table is then accepted,
                                            // the form flagged as changed, and UpdateDataDownDev
                                            // runs.
                                            MainForm.ChangeAdressDevice(fadr, newdadr, bd_data);
                                            bd_data.devices.AcceptChanges();
                                            SetChanges();
                                            this.Invalidate(true);
                                            UpdateDataDownDev();
                                        }
                                    }
                                }
                            }
                        }
                        break;

                    // CHANGE_PR and unknown actions change nothing. Only the redraw and Invalidate
                    // below run, and only if dev was set.
                    case DevicePanel.DeviceActions.CHANGE_PR:
                        break;
                    default:
                        break;
                }
                // Runs whenever an action left dev set, including after a break from nested
                // checks. The cell is repainted through the same simulated left click used at
                // start-up, with DrawOnly true for its duration.
                if (dev != null)
                {

                    VerticalNetTableLayoutPanel.DrawOnly = true;
                    // перерисовка текущей вкладки с учетом полученных изменений
                    devpb = new DevicePictureBox((Byte)adr);

                    // Reading the fields of a Deleted row throws, so the type is copied only from
                    // a live row. After DELETE the picture box keeps its default type.
                    if ((dev.RowState != DataRowState.Detached) && (dev.RowState != DataRowState.Deleted))
                    {
                        devpb.DeviceType = ZBUSBase.GetCodeByTypeString(dev.type);
                    }
                    VerticalNetTableLayoutPanel.devpb_MouseClick(devpb, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));

                    VerticalNetTableLayoutPanel.DrawOnly = false;
                }
                // This whole-form repaint runs on every path that does not return early.
                this.Invalidate(true);
            }
            catch (Exception ex)
            {
                // Errors from any action, including the throw for an unknown toolbar button, are
                // logged here and end the action.
                PelreVikMain.AddException(ex);
            }

        }


        #endregion
    }
}
