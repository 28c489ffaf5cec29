/*
 * Drives the settings form for one ModBus adapter, keyed by the full address in fulladr. On load
 * it finds or creates the adapter's row in DeviceData, derives AdapterAddress and BoardAddress,
 * makes sure bd_data has a device row at address 0, and fills the port controls from the adapter
 * row. It also sets the per-port limits kol_max_item1 and kol_max_item2. InitPort2Mode and
 * InitPort3Mode read those limits to size each port's device grid and to decide which cells are
 * enabled, so load must set them first. Port2DevicesNet_MouseClick then highlights, shows, deletes
 * or adds port-2 device rows in bd_data.modbus_devices, depending on the mouse button, whether a
 * row exists and the tool held in seldev.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using MODBUS;
using System.Windows.Forms.Integration;

namespace PelreVik
{
    /// <summary>
    /// Класс, создающий форму для работы с самим ModBusAdapter-ом
    /// </summary>
    public partial class ModBusAdapterForm : PHEForm
    {
        /// <summary>
        /// Steps run in a fixed order: the adapter row, then the addresses, then the controls, then
        /// the port grids. The grids re-read the row and depend on the limits set just before them.
        /// </summary>
        private void ModBusAdapterForm_Load(object sender, EventArgs e)
        {
            // A null result means this adapter has no row yet, and the defaults below are built
            // for it.
            CfgDataSet.modbus_adapterRow md = DeviceData.modbus_adapter.FindByaddress(fulladr);

            if (md == null)
            {
                // New rows start with the default rate and parity on both ports and rejim_0 on
                // both ports. The branches below may replace these values.
                md = DeviceData.modbus_adapter.Newmodbus_adapterRow();
                md.address = fulladr;
                md.port2_rate = default_rate;
                md.port2_parity = default_parity;
                md.port3_rate = default_rate;
                md.port3_parity = default_parity;
                md.port2_rejim = rejim_0;
                md.port3_rejim = rejim_0;

                // Data bits start at 8, and stop bits and line type at 0. For the
                // MODBUS_ADAPTERMB_RW type the last two are used later as combo-box indices.
                md.Description = "";
                md.port2_DataBits = 8;
                md.port2_StopBits = 0;
                md.port2_TypLine = 0;
                // Проверка на предопределенную структуру модуля
                // Сделано для подключения ModBus устройств 
                // должен быть сделан вызов формы настроек
                if (isindependent)
                {
                    // An independent adapter gets default_mode on both ports, and both ports are
                    // enabled.
                    md.port2_mode = default_mode;
                    md.port3_mode = default_mode;

                    md.port2_enable = true;
                    md.port3_enable = true;
                }
                else
                    if (MBdevtype == ZBUS.DEVICES.MODBUS_ADAPTER_RW)
                    {
                        // A MODBUS_ADAPTER_RW adapter gets default_mode with only port 2 enabled.
                        // A full address above 255 spans more than one byte, and such an adapter
                        // gets rejim_1 on both ports. For example, fulladr 773 switches to
                        // rejim_1, while fulladr 12 keeps rejim_0.
                        md.port2_mode = default_mode;
                        md.port3_mode = default_mode;

                        md.port2_enable = true;
                        md.port3_enable = false;
                        if (fulladr > 255)
                        {
                            md.port2_rejim = rejim_1;
                            md.port3_rejim = rejim_1;
                        }
                    }
                    else
                    {
                        // Any other device type gets default_modeN with only port 2 enabled.
                        md.port2_mode = default_modeN;
                        md.port3_mode = default_modeN;

                        md.port2_enable = true;
                        md.port3_enable = false;
                    }
                // The type column stores the string form of MBdevtype. Later code converts that
                // string back to a code.
                md.type = ZBUS.ZBUSBase.GetTypeStringByCode(MBdevtype);

                // After the row is added, AcceptChanges marks it as unchanged, so the dataset does
                // not list it as a pending insertion.
                DeviceData.modbus_adapter.Addmodbus_adapterRow(md);

                DeviceData.modbus_adapter.AcceptChanges();
                // After logging, add_default is set. A later load of an existing row reads this
                // flag to remove the row at address 1.
                PelreVikMain.AddUserLogEntry("ModBusDeviceForm: добавлено устройство ModBus с адресом " + fulladr.ToString());
                add_default = true;
            }
            else
            {
                // Удаляются служебные строки по умолчанию
                if (add_default && md.address != 1)
                {
                    // This runs only while add_default is set and the current adapter is not at
                    // address 1. The row at address 1 is removed and committed, and the flag is
                    // cleared so the removal happens once.
                    CfgDataSet.modbus_adapterRow md_del = DeviceData.modbus_adapter.FindByaddress(1);
                    if (md_del != null)
                    {
                        DeviceData.modbus_adapter.Removemodbus_adapterRow(md_del);
                        // AcceptChanges is called on the whole DeviceData set here, so every
                        // pending change in it is committed, not only the removal.
                        DeviceData.AcceptChanges();
                    }
                    add_default = false;
                }

                // Получение данных
                fulladr = md.address;

                // Корректировка настроек ModBus для подчиненных плат
                if (fulladr < 255)
                {
                    // The correction runs only for single-byte addresses below 255, so address 255
                    // itself is excluded.
                    MainForm.CorrectModBusInfo(fulladr, DeviceData);
                }
            }
            // Сохранение адреса устройства
            AdapterAddress = md.address & 0xFF;

            // Определим адрес платы
            // Выборка из большой базы устройств
            CfgDataSet.devicesRow[] isa = (CfgDataSet.devicesRow[])bd_data.devices.Select("adapter_address = " + fulladr.ToString(), "address ASC");

            // Devices bound to this adapter are sorted by address. When any exist, the lowest
            // address becomes BoardAddress.
            if (isa.Length > 0)
                // есть устройства в Вертикали
                BoardAddress = isa[0].address;
            else
            {
                // With no bound devices, the address is divided by 256 until it is 255 or less,
                // which leaves its most significant byte. sOldAdr keeps the value from before the
                // last division. For example, 773 gives BoardAddress 3, and 66051 gives
                // BoardAddress 1 with sOldAdr 258.
                BoardAddress = fulladr;
                ulong sOldAdr = BoardAddress;
                // взяли нижний байт как адрес устройства 1-го уровня
                while (BoardAddress > 255)
                {
                    sOldAdr = BoardAddress;
                    BoardAddress /= 256;
                }

                // есть в базе устройство с нижним байтом равным адресу платы
                string sq = string.Format("(address = {0}) ", BoardAddress);

                // sOldAdr differs from fulladr only when the loop ran at least twice, that is when
                // fulladr is above 65535. In that case, if a device at the derived address exists
                // and its type is not a Po type, BoardAddress falls back to sOldAdr. For 66051
                // that gives 258. For 773 the loop runs once, sOldAdr equals fulladr, and
                // BoardAddress stays 3.
                CfgDataSet.devicesRow[] raz = (CfgDataSet.devicesRow[])bd_data.devices.Select(sq);

                // (адаптер прямо на ЦБ Зевс: плата - сам ЦБ, а не адаптер)
                if (raz != null && raz.Length > 0 && !GetString.isPoType(ZBUS.ZBUSBase.GetCodeByTypeString(raz[0].type)) && sOldAdr != fulladr)
                    BoardAddress = sOldAdr;
            }
            

            // если адрес меньше 255 и верхний адрес отсутствует в списке адресов устройств второго уровня
            // на него идет ретранслирование

            // служебная строка адреса 0 нужна и адаптеру в сети ПХ или Зевс: на нее ссылаются строки таблицы состояния
            {
                // The row at address 0 is added only if it is missing, with type 0. It is left
                // uncommitted in bd_data.
                string sq = "(address = 0) ";

                CfgDataSet.devicesRow[] raz = (CfgDataSet.devicesRow[])bd_data.devices.Select(sq);

                if (raz == null || raz.Length == 0)
                {
                    CfgDataSet.devicesRow rowZero = (CfgDataSet.devicesRow)bd_data.devices.NewRow();

                    rowZero["address"] = 0;
                    rowZero["type"] = 0;

                    bd_data.devices.AdddevicesRow(rowZero);
                }
            }

            

            // The vertical-net icons are set only for single-byte adapter addresses. Cell (row i,
            // column j) maps to address i*ColumnCount + j + 1. With 10 columns, row 2 and column 3
            // give address 24. The byte cast wraps any value above 255.
            if (fulladr < 255)
            {
                // настройка значков для вертикали
                for (int i = 0; i < VerticalNetTableLayoutPanel.RowCount; i++)
                {
                    for (int j = 0; j < VerticalNetTableLayoutPanel.ColumnCount; j++)
                    {
                        // вычисление адреса текущего элемента
                        byte s_addr = (byte)(i * VerticalNetTableLayoutPanel.ColumnCount + j + 1);
                        // получение соответствующего данным адреса элемента
                        DevicePictureBox pb = (DevicePictureBox)VerticalNetTableLayoutPanel.GetControlFromPosition(j, i);
                        // проверка наличия по адресу устройства
                        CfgDataSet.devicesRow row = bd_data.devices.FindByaddress(s_addr);
                        // A cell with a matching device row shows that device's type code. Any
                        // other cell is reset to UNKNOWN.
                        if (row != null)
                            // установка типа устройства
                            pb.DeviceType = ZBUS.ZBUSBase.GetCodeByTypeString(row.type);
                        else
                            pb.DeviceType = ZBUS.DEVICES.UNKNOWN;
                    }
                }
            }
            // Any exception while filling the controls is written to the user log, and the rest of
            // the step is skipped, including grid initialisation and the checkbox syncing.
            try
            {
                try
                {
                    // A typed DataRow property throws when the column holds DBNull. In that case
                    // the description is reset to an empty string in both the row and the text
                    // box.
                    DescriptionTextBox.Text = md.Description;
                }
                catch (Exception)
                {
                    md.Description = "";
                    DescriptionTextBox.Text = "";
                }
                // AdapterAddress is the low byte of the full address, so 773 shows as 5. The field
                // can be edited only for an independent adapter.
                AddressNumericUpDown.Value = AdapterAddress;
                if (isindependent)
                    AddressNumericUpDown.Enabled = true;
                else
                    AddressNumericUpDown.Enabled = false;


                Port2CheckBox.Checked = md.port2_enable;
                Port2RateComboBox.SelectedItem = md.port2_rate.ToString();
                Port2ModeComboBox.SelectedItem = md.port2_mode;
                // For the MB type, port 2 allows 127 stations by default. This drops to 30 once
                // any EP4 device is recorded on Порт2 of this adapter.
                if (MBdevtype == ZBUS.DEVICES.MODBUS_ADAPTERMB_RW)
                {
                    kol_max_item1 = 127;
                    string filter = "adapter_address=" + fulladr.ToString() + " AND port='" + "Порт2" + "' AND type='" + MODBUSBase.GetTypeStringByCode(MODBUSDEVICES.EP4) + "'";
                    // Проверка наличия в сети устройства
                    CfgDataSet.modbus_devicesRow[] isa2 = (CfgDataSet.modbus_devicesRow[])DeviceData.modbus_devices.Select(filter);


                    if (isa2 != null && isa2.Length > 0)
                        kol_max_item1 = 30;

                    // Количество станций 
                    #region SetPort2TypLine
                    try
                    {
                        // Each of the four port-2 settings below sits in its own try block. An
                        // index that is out of range or unreadable falls back to the first item,
                        // and a bad data-bits value falls back to 8. The exception is logged, and
                        // the remaining settings still load.
                        port2TypLine.SelectedIndex = (int)md.port2_TypLine;
                    }
                    catch (Exception ex)
                    {
                        port2TypLine.SelectedIndex = 0;
                        PelreVikMain.AddException(ex);
                    }
                    #endregion
                    #region SetPort2parity
                    try
                    {
                        // The stored parity string is mapped to its code, and the code is used
                        // directly as the combo-box index.
                        Port2ParityComboBox.SelectedIndex = ((byte)MODBUSBase.GetCodeByParityStringM(md.port2_parity));
                    }
                    catch (Exception ex)
                    {
                        Port2ParityComboBox.SelectedIndex = 0;
                        PelreVikMain.AddException(ex);
                    }
                    #endregion

                    #region SetPort2Kbit
                    try
                    {
                        port2kbit.SelectedItem = md.port2_DataBits.ToString();
                    }
                    catch (Exception ex)
                    {
                        port2kbit.SelectedItem = ((byte)8).ToString();
                        PelreVikMain.AddException(ex);
                    }
                    #endregion

                    #region SetPort2kStopBit
                    try
                    {
                        port2kStopBit.SelectedIndex = (int)md.port2_StopBits;
                    }
                    catch (Exception ex)
                    {
                        port2kStopBit.SelectedIndex = 0;
                        PelreVikMain.AddException(ex);
                    }
                    #endregion
                }

                // Only the MODBUS_ADAPTER_RW type fills the port-3 controls and sets the
                // rejim-based station limits for both ports.
                if (MBdevtype == ZBUS.DEVICES.MODBUS_ADAPTER_RW)
                {
                    Port2ParityComboBox.SelectedItem = md.port2_parity;
                    Port3CheckBox.Checked = md.port3_enable;
                    Port3RateComboBox.SelectedItem = md.port3_rate.ToString();
                    Port3ParityComboBox.SelectedItem = md.port3_parity;
                    Port3ModeComboBox.SelectedItem = md.port3_mode;
                    Rejim2.SelectedItem = md.port2_rejim;
                    // When port 2 is in default_modeN, both ports share that mode and port 2 uses
                    // rejim_0, port 3 is forced to port 2's rejim and its selector is locked. This
                    // change is made to the row in memory.
                    if (md.port2_mode.CompareTo(default_modeN) == 0 && md.port2_mode == md.port3_mode &&
                         md.port2_rejim.CompareTo(rejim_0) == 0)
                    {
                        if (md.port3_rejim != md.port2_rejim)
                            md.port3_rejim = md.port2_rejim;
                        Rejim3.SelectedItem = md.port3_rejim;
                        Rejim3.Enabled = false;
                    }
                    else
                        Rejim3.SelectedItem = md.port3_rejim;
                    // формирование максимального числа устройств для портов
                    if (md.port2_rejim.CompareTo(rejim_0) == 0)
                    {
                        // The limit on each port follows its rejim: rejim_0 allows 247 stations,
                        // rejim_1 allows 28 and rejim_2 allows 32. Any other rejim leaves the
                        // limit unchanged. InitPort2Mode and InitPort3Mode use these values to
                        // pick the grid size.
                        kol_max_item1 = 247;
                    }
                    if (md.port2_rejim.CompareTo(rejim_1) == 0)
                    {
                        kol_max_item1 = 28;
                    }
                    if (md.port2_rejim.CompareTo(rejim_2) == 0)
                    {
                        kol_max_item1 = 32;
                    }
                    if (md.port3_rejim.CompareTo(rejim_0) == 0)
                    {
                        kol_max_item2 = 247;
                    }
                    if (md.port3_rejim.CompareTo(rejim_1) == 0)
                    {
                        kol_max_item2 = 28;
                    }
                    if (md.port3_rejim.CompareTo(rejim_2) == 0)
                    {
                        kol_max_item2 = 32;
                    }
                }

                // Port 2's grid is always built, and port 3's grid only for the RW type. The
                // checkbox handlers are then called directly so that the dependent controls match
                // the loaded enable flags.
                InitPort2Mode();
                if (MBdevtype == ZBUS.DEVICES.MODBUS_ADAPTER_RW)
                    InitPort3Mode();

                Port2CheckBox_CheckedChanged(sender, e);
                if (MBdevtype == ZBUS.DEVICES.MODBUS_ADAPTER_RW)
                    Port3CheckBox_CheckedChanged(sender, e);
            }
            catch (Exception ex)
            {
                PelreVikMain.AddUserLogEntry("ModBusAdapterForm_Load: " + ex.ToString());
            }
        }

        /// <summary>
        /// Настройка панели устройств порта 3
        /// </summary>
        private void InitPort3Mode()
        {
            // The default grid is 25 by 10, which gives 250 cells, enough for addresses 1 to 247.
            int rC = 25;
            int cC = 10;

            try
            {
                CfgDataSet.modbus_adapterRow mad = DeviceData.modbus_adapter.FindByaddress(fulladr);

                // enable_dev_item2 is the first port-3 address open when port 2 acts as master. It
                // starts at 247 and is changed below for the known pairs of limits.
                enable_dev_item2 = 247;

                if (mad != null)
                {
                    // Layout is suspended while the cells are reconfigured, so the panel is not
                    // re-laid out for each change.
                    if (Port3NetTableLayoutPanel != null)
                        Port3NetTableLayoutPanel.SuspendLayout();
                    // определение начального состояния ({247,28,32}) - кол-во станций
                    // кол-во устройств для 1 порта
                    if (kol_max_item2 == 247)
                    {
                        rC = 25;
                        cC = 10;
                        // кол-во разрешенных для добавления устройств порта 3
                        if (kol_max_item1 == 247) enable_dev_item2 = 124;
                        // When port 3 allows 247 stations, port 3 opens from 124, 29 or 33 for a
                        // port-2 limit of 247, 28 or 32. Port 2 takes the lower addresses in each
                        // case.
                        if (kol_max_item1 == 28) enable_dev_item2 = 29;
                        if (kol_max_item1 == 32) enable_dev_item2 = 33;
                    }
                    if (kol_max_item2 == 28)
                    {
                        // A port-3 limit of 28 uses a 6 by 5 grid with 30 cells. A port-2 limit of
                        // 247 together with it only logs a warning and leaves enable_dev_item2 at
                        // 247.
                        rC = 6;
                        cC = 5;
                        if (kol_max_item1 == 247)
                            Fenralin.Logging.Log.Add("WARNING InitPort3Mode- запрещенная комбинация режимов - проверить в программе port2 " +
                                mad.port2_rejim + " port3 " + mad.port3_rejim);
                        if (kol_max_item1 == 28) enable_dev_item2 = 15;
                        if (kol_max_item1 == 32) enable_dev_item2 = 15;
                    }
                    if (kol_max_item2 == 32)
                    {
                        // A port-3 limit of 32 uses a 6 by 6 grid with 36 cells. When both limits
                        // are 32, port 3 opens from 17, and InitPort2Mode keeps port 2 at 16 or
                        // below.
                        rC = 6;
                        cC = 6;
                        if (kol_max_item1 == 247)
                            Fenralin.Logging.Log.Add("WARNING InitPort3Mode- запрещенная комбинация режимов - проверить в программе port2 " +
                                mad.port2_rejim + " port3 " + mad.port3_rejim);

                        if (kol_max_item1 == 28) enable_dev_item2 = 15;
                        if (kol_max_item1 == 32) enable_dev_item2 = 17;
                    }

                    // The panel is rebuilt only when its size must change. The old panel's
                    // handlers are detached and the tab is cleared before the new panel is wired
                    // and added. When the size already matches, the existing cells are reused.
                    if (Port3NetTableLayoutPanel == null ||
                        Port3NetTableLayoutPanel.RowCount != rC ||
                        Port3NetTableLayoutPanel.ColumnCount != cC)
                    {
                        if (Port3NetTableLayoutPanel != null)
                        {
                            Port3NetTableLayoutPanel.DeviceAction -= Port3DevicePanel_DeviceAction;
                            Port3NetTableLayoutPanel.ContextMenuOpening -= Port3DevicePanel_ContextMenuOpening;
                            Port3DevicesTabPage.Controls.Clear();
                        }

                        Port3NetTableLayoutPanel = new DevicePanel(rC, cC);
                        Port3NetTableLayoutPanel.DeviceAction += Port3DevicePanel_DeviceAction;
                        Port3NetTableLayoutPanel.ContextMenuOpening += Port3DevicePanel_ContextMenuOpening;

                        Port3DevicesTabPage.Controls.Add(this.Port3NetTableLayoutPanel);
                    }
                    // For port 3, port 2 counts as master when both ports are in default_modeN and
                    // port 2 is enabled.
                    bool bPort2Master = false;
                    if (mad.port2_mode.CompareTo(default_modeN) == 0 &&
                        mad.port3_mode.CompareTo(default_modeN) == 0 &&
                        mad.port2_enable)
                        bPort2Master = true;
                    
                    // настройка значков устройств

                    
                    for (int i = 0; i < Port3NetTableLayoutPanel.RowCount; i++)
                    {
                        // Each cell is decided as follows. If port 3 is disabled, the cell is
                        // disabled as UNKNOWN. An address above kol_max_item2 is also disabled.
                        // When port 2 is master, only addresses at or above enable_dev_item2 stay
                        // open.
                        for (int j = 0; j < Port3NetTableLayoutPanel.ColumnCount; j++)
                        {
                            // вычисление адреса текущего элемента
                            byte s_addr = (byte)(i * Port3NetTableLayoutPanel.ColumnCount + j + 1);
                            // получение соответствующего данным адреса элемента
                            DevicePictureBox pb = (DevicePictureBox)Port3NetTableLayoutPanel.GetControlFromPosition(j, i);
                            // проверка наличия по адресу устройства
                            // обработка разрешения 3 порта или разрешен режим ПК для 2 порта

                            if (!mad.port3_enable)
                            {
                                // установка типа устройства
                                pb.DeviceType = ZBUS.DEVICES.UNKNOWN;
                                pb.Enabled = false;
                            }
                            else if (s_addr <= kol_max_item2)
                            {
                                // условие добавления станций для режима С-ПК
                                if (!bPort2Master || (bPort2Master && s_addr >= enable_dev_item2))
                                {
                                    // An open cell is enabled. If a Порт3 device row exists for
                                    // this address and adapter, the cell takes the row's ModBus
                                    // type and the adapter's device type.
                                    CfgDataSet.modbus_devicesRow row =
                                        bd_data.modbus_devices.
                                            FindByaddressadapter_addressport(s_addr, fulladr, "Порт3");
                                    pb.Enabled = true;
                                    if (row != null)
                                    {
                                        pb.MBDeviceType = MODBUSBase.GetCodeByTypeStringM(row.type);
                                        pb.DeviceType = MBdevtype;
                                    }
                                }
                                else
                                {
                                    pb.DeviceType = ZBUS.DEVICES.UNKNOWN;
                                    pb.Enabled = false;
                                }
                            }
                            else
                            {
                                pb.DeviceType = ZBUS.DEVICES.UNKNOWN;
                                pb.Enabled = false;
                            }

                           
                        }
                    }
                    // This call is paired with the SuspendLayout above. Any exception in this
                    // method is caught and logged, so the form stays open.
                    Port3NetTableLayoutPanel.ResumeLayout();

                }
            }
            catch (Exception ex)
            {
                PelreVikMain.AddException(ex);
            }
        }

        /// <summary>
        /// Настройка панели устройств порта 2
        /// </summary>
        private void InitPort2Mode()
        {
            // определение числа деталей
            // 250 - 12 детелей в строке
            int rC = (MBdevtype == ZBUS.DEVICES.MODBUS_ADAPTERMB_RW) ? 13 : 25;
            // The MB type starts with a 13 by 10 grid, which gives 130 cells, and 127 open
            // addresses. Other types start with 25 by 10 and 247 open addresses. The limits below
            // may replace these.
            int cC = 10;

            try
            {
                // Without an adapter row, the grid is left as it is.
                CfgDataSet.modbus_adapterRow mad = DeviceData.modbus_adapter.FindByaddress(fulladr);

                enable_dev_item1 = (MBdevtype == ZBUS.DEVICES.MODBUS_ADAPTERMB_RW) ? 127 : 247;

                if (mad != null)
                {
                    // Layout is suspended while the port-2 cells are reconfigured.
                    if (Port2NetTableLayoutPanel != null)
                        Port2NetTableLayoutPanel.SuspendLayout();

                    // определение начального состояния ({247,28,32}) - кол-во станций
                    // кол-во устройств для 1 порта
                    if (kol_max_item1 == 247)
                    {
                        // A port-2 limit of 247 opens addresses 1 to 123 when port 2 is master,
                        // and leaves the rest to port 3, which starts at 124.
                        rC = 25;
                        cC = 10;
                        enable_dev_item1 = 123;
                    }
                    if (kol_max_item1 == 28 || kol_max_item1 == 30)
                    {
                        // A limit of 28 or 30 uses a 6 by 5 grid. The open count stays at the
                        // limit unless port 3's limit is 247, 28 or 32, which give 28, 14 and 14.
                        rC = 6;
                        cC = 5;
                        enable_dev_item1 = kol_max_item1;
                        if (kol_max_item2 == 247) enable_dev_item1 = 28;
                        if (kol_max_item2 == 28) enable_dev_item1 = 14;
                        if (kol_max_item2 == 32) enable_dev_item1 = 14;
                    }
                    if (kol_max_item1 == 32)
                    {
                        // A limit of 32 uses a 6 by 6 grid, and port 3's limit of 247, 28 or 32
                        // gives 32, 14 or 16 open addresses. For the MB type, a limit of 127
                        // matches none of these branches, so the grid stays 13 by 10 with 127 open
                        // addresses.
                        rC = 6;
                        cC = 6;
                        if (kol_max_item2 == 247) enable_dev_item1 = 32;
                        if (kol_max_item2 == 28) enable_dev_item1 = 14;
                        if (kol_max_item2 == 32) enable_dev_item1 = 16;
                    }

                    if (Port2NetTableLayoutPanel == null ||
                        Port2NetTableLayoutPanel.RowCount != rC ||
                        Port2NetTableLayoutPanel.ColumnCount != cC)
                    {
                        if (Port2NetTableLayoutPanel != null)
                        {
                            // The panel stays hidden while it is rebuilt and filled, and is shown
                            // again only after every cell is set.
                            Port2NetTableLayoutPanel.Visible = false;
                            Port2NetTableLayoutPanel.DeviceAction -= Port2DevicePanel_DeviceAction;
                            Port2NetTableLayoutPanel.ContextMenuOpening -= Port2DevicePanel_ContextMenuOpening;
                            Port2DevicesTabPage.Controls.Clear();
                        }

                        Port2NetTableLayoutPanel = new DevicePanel(rC, cC);
                     Port2NetTableLayoutPanel.Visible = false;
                        Port2NetTableLayoutPanel.DeviceAction += Port2DevicePanel_DeviceAction;
                        Port2NetTableLayoutPanel.ContextMenuOpening += Port2DevicePanel_ContextMenuOpening;

                        Port2DevicesTabPage.Controls.Add(this.Port2NetTableLayoutPanel);
                    }
                    // For port 2, the master flag requires port 3 to be enabled and both ports to
                    // be in default_modeN.
                    bool bPort2Master = false;
                    if (mad.port2_mode.CompareTo(default_modeN) == 0 && 
                        mad.port3_mode.CompareTo(default_modeN) == 0 &&
                        mad.port3_enable)
                        bPort2Master = true;
                    
                    // настройка значков устройств
                    for (int i = 0; i < Port2NetTableLayoutPanel.RowCount; i++)
                    {
                        // Port-2 cells follow the port-3 logic in reverse. When port 2 is master,
                        // addresses up to enable_dev_item1 stay open. For example, a limit of 127
                        // on a 130-cell grid disables addresses 128 to 130.
                        for (int j = 0; j < Port2NetTableLayoutPanel.ColumnCount; j++)
                        {
                            // вычисление адреса текущего элемента
                            byte s_addr = (byte)(i * Port2NetTableLayoutPanel.ColumnCount + j + 1);
                            // получение соответствующего данным адреса элемента
                            DevicePictureBox pb = (DevicePictureBox)Port2NetTableLayoutPanel.GetControlFromPosition(j, i);
                            // проверка наличия по адресу устройства
                            if (!mad.port2_enable)
                            {
                                pb.DeviceType = ZBUS.DEVICES.UNKNOWN;
                                pb.Enabled = false;
                            }
                            else if (s_addr <= kol_max_item1)
                            {
                                if (!bPort2Master || (bPort2Master && s_addr <= enable_dev_item1))
                                {
                                    // An open cell is enabled. If a Порт2 device row exists for
                                    // this address and adapter, the cell takes the row's type.
                                    CfgDataSet.modbus_devicesRow row = bd_data.modbus_devices.FindByaddressadapter_addressport(s_addr, fulladr, "Порт2");
                                    pb.Enabled = true;
                                    if (row != null)
                                    {
                                        pb.MBDeviceType = MODBUSBase.GetCodeByTypeStringM(row.type);
                                        pb.DeviceType = MBdevtype;
                                    }
                                }
                                else
                                {
                                    pb.DeviceType = ZBUS.DEVICES.UNKNOWN;
                                    pb.Enabled = false;
                                }
                            }
                             else
                            {
                                pb.DeviceType = ZBUS.DEVICES.UNKNOWN;
                                pb.Enabled = false;
                            }
                        }
                    }
                    // The panel is shown again, and the layout is resumed.
                    Port2NetTableLayoutPanel.Visible = true;
                    Port2NetTableLayoutPanel.ResumeLayout();
                }
            }
            catch (Exception ex)
            {
                PelreVikMain.AddException(ex);
            }
        }

        /// <summary>
        /// This handles a click on a port-2 cell. A right click deletes the device at that cell or,
        /// on an empty cell, cancels the current tool. A left click shows an existing device or
        /// adds one with the selected tool.
        /// </summary>
        private void Port2DevicesNet_MouseClick(object sender, MouseEventArgs e)
        {
            try // обработка ошибок
            {
                // определение адреса устройства
                byte s_addr = ((DevicePictureBox)sender).Address;
                // проверка по адресу устройства
                CfgDataSet.modbus_devicesRow row = bd_data.modbus_devices.FindByaddressadapter_addressport(s_addr, fulladr, "Порт2");
                // Every cell is repainted. Only the clicked address is highlighted in gold, and
                // only when it is below 248, so clicks on cells past 247 clear the highlight.
                int ix, iy;
                for (ix = 0; ix < Port2NetTableLayoutPanel.RowCount; ix++)
                {
                    for (iy = 0; iy < Port2NetTableLayoutPanel.ColumnCount; iy++)
                    {
                        // получение соответствующего данным адреса элемента
                        DevicePictureBox pb = (DevicePictureBox)Port2NetTableLayoutPanel.GetControlFromPosition(iy, ix);
                        if (pb.Address == s_addr && pb.Address < 248)
                            pb.BackColor = Color.Gold;
                        else
                            pb.BackColor = SystemColors.Control;
                    }
                }
                // определение правой кнопки мыши
                if ((e.Button & MouseButtons.Right) == MouseButtons.Right)
                {
                    // Right clicks on addresses above 247 stop after the highlight step.
                    if (s_addr > 247)
                        return;

                    PelreVikMain.AddUserLogEntry("ModBusAdapterForm: щелчок правой кнопкой мыши");
                    // When a device exists, it is removed and the form is marked as changed. On an
                    // empty cell, the cursors on all three panels are reset and every
                    // ToolStripButton is unchecked, with buttons identified by type name, and
                    // seldev is cleared.
                    if (row != null) // там какой-то элемент?
                    {
                        // удаление ModBus-устройств
                        DeleteDeviceFromPort2Net(s_addr);
                        SetChanges();
                        PelreVikMain.AddUserLogEntry("ModBusAdapterForm: удалено ModBus-устройство с адреса " + s_addr.ToString());
                    }
                    else
                    {
                        // сброс текущего выделения
                        Port2NetTableLayoutPanel.Cursor = Cursors.Default;
                        Port3NetTableLayoutPanel.Cursor = Cursors.Default;
                        VerticalNetTableLayoutPanel.Cursor = Cursors.Default;
                        foreach (Object item in DeviceToolStrip.Items)
                        {
                            if (item.GetType().Name == "ToolStripButton")
                            {
                                ((ToolStripButton)item).Checked = false;
                            }
                        }
                        seldev = null;
                        PelreVikMain.AddUserLogEntry("ModBusAdapterForm: сброшен режим выделения устройства");
                    }
                }
                else // нет, это левая кнопка мыши
                {
                    PelreVikMain.AddUserLogEntry("ModBusAdapterForm: щелчок левой кнопкой мыши");
                    // A left click on an existing device parses the stored type string and opens
                    // its settings for Порт2. Addresses above 247 are ignored.
                    if (row != null) // элемент есть?
                    {
                        // заполняем старыми данными
                        if (s_addr > 247)
                            return;
                        MODBUSDEVICES TD = MODBUSBase.GetCodeByTypeStringM(row.type);
                        // обработка
                        UpdateDeviceData(TD, s_addr, "Порт2");
                        PelreVikMain.AddUserLogEntry("ModBusAdapterForm: просмотр настроек ModBus-устройства по адресу " + s_addr.ToString());
                    }
                    else // элемента нет
                        if (((Control)sender).Cursor != Cursors.Default) // какой-то курсор выбран?
                        {
                            // Adding needs a non-default cursor on the clicked cell. An address
                            // above 247 is refused with an error message.
                            if (s_addr > 247)
                            {
                                MessageBox.Show("Невозможно добавление устройства на указанный адрес", "Ошибка",
                                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                                return;
                            }
                            // When port 2 is in default_mode, fire alerts cannot be added, and
                            // only one device may exist on Порт2 of this adapter. Any existing row
                            // blocks the new one.
                            if (Port2ModeComboBox.SelectedItem.ToString() == default_mode)
                            {
                                if (seldev == AddFireAlertButton)
                                {
                                    MessageBox.Show("Невозможно добавление пожарного извещателя для порта в заданном режиме работы", "Ошибка",
                                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    PelreVikMain.AddUserLogEntry("ModBusAdapterForm: попытка создания ModBus-устройства типа пожарный извещатель на адресе " + s_addr.ToString() + " для порта 2 в режиме Slave");
                                    return;
                                }

                                CfgDataSet.modbus_devicesRow[] isa = (CfgDataSet.modbus_devicesRow[])bd_data.modbus_devices.Select("adapter_address = " + fulladr.ToString() + " AND port = 'Порт2'", "address ASC");
                                if (isa.Length > 0)
                                {
                                    MessageBox.Show("Невозможно добавление более одного устройства для порта в заданном режиме работы", "Ошибка",
                                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    PelreVikMain.AddUserLogEntry("ModBusAdapterForm: попытка создания более одного устройства ModBus на адресе " + s_addr.ToString() + " для порта 2 в режиме Slave");
                                    return;
                                }
                            }

                            // добавление данных устройства в набор
                            CfgDataSet.modbus_devicesRow md_dev = bd_data.modbus_devices.Newmodbus_devicesRow();

                            md_dev.adapter_address = fulladr;
                            md_dev.address = s_addr;
                            md_dev.port = "Порт2";
                            // The device's mode is the opposite of the port's mode. A port in
                            // default_modeN creates a device in default_mode, and any other port
                            // mode creates a device in default_modeN.
                            if (Port2ModeComboBox.SelectedItem.ToString() == default_modeN)
                                md_dev.mode = default_mode;
                            else
                                md_dev.mode = default_modeN;
                            md_dev.name = "Устройство " + s_addr.ToString();

                            // seldev picks the type: AddFireAlertButton gives FIRE_ALERT,
                            // ModBusDeviceStripButton gives ADAPTER, AdapterToolStripButton gives
                            // ADAPTER_S and AddAcypButton gives ASUTP. The clicked cell is updated
                            // to match. Any other tool throws, so no row is added.
                            if (seldev == AddFireAlertButton)
                            {
                                PelreVikMain.AddUserLogEntry("ModBusAdapterForm: создание ModBus устройства типа пожарный извещатель на адресе " + s_addr.ToString());
                                md_dev.type = MODBUSBase.GetTypeStringByCode(MODBUSDEVICES.FIRE_ALERT);
                                ((DevicePictureBox)sender).MBDeviceType = MODBUSDEVICES.FIRE_ALERT;
                                ((DevicePictureBox)sender).DeviceType = MBdevtype;
                                PelreVikMain.AddUserLogEntry("ModBusAdapterForm: успешно");
                            }
                            else
                                if (seldev == ModBusDeviceStripButton)
                                {
                                    PelreVikMain.AddUserLogEntry("ModBusAdapterForm: создание ModBus устройства типа пожарный извещатель на адресе " + s_addr.ToString());
                                    md_dev.type = MODBUSBase.GetTypeStringByCode(MODBUSDEVICES.ADAPTER);
                                    ((DevicePictureBox)sender).MBDeviceType = MODBUSDEVICES.ADAPTER;
                                    ((DevicePictureBox)sender).DeviceType = MBdevtype;
                                    PelreVikMain.AddUserLogEntry("ModBusAdapterForm: успешно");
                                }
                                else
                                    if (seldev == AdapterToolStripButton)
                                    {
                                        PelreVikMain.AddUserLogEntry("ModBusAdapterForm: создание ModBus устройства типа адаптер на адресе " + s_addr.ToString());
                                        md_dev.type = MODBUSBase.GetTypeStringByCode(MODBUSDEVICES.ADAPTER_S);
                                        ((DevicePictureBox)sender).MBDeviceType = MODBUSDEVICES.ADAPTER_S;
                                        ((DevicePictureBox)sender).DeviceType = MBdevtype;
                                        PelreVikMain.AddUserLogEntry("ModBusAdapterForm: успешно");
                                    }
                                    else
                                        if (seldev == AddAcypButton)
                                        {
                                            PelreVikMain.AddUserLogEntry("ModBusAdapterForm: создание ModBus устройства типа Acytp " + s_addr.ToString());
                                            md_dev.type = MODBUSBase.GetTypeStringByCode(MODBUSDEVICES.ASUTP);
                                            ((DevicePictureBox)sender).MBDeviceType = MODBUSDEVICES.ASUTP;
                                            ((DevicePictureBox)sender).DeviceType = MBdevtype;
                                            PelreVikMain.AddUserLogEntry("ModBusAdapterForm: успешно");
                                        }
                                        else
                                        {
                                            throw new Exception();
                                        }

                            // The new row is added and committed immediately. The port-2 mode
                            // selector is then locked, because the device's mode was derived from
                            // it, and the form is marked as changed.
                            bd_data.modbus_devices.Addmodbus_devicesRow(md_dev);
                            bd_data.modbus_devices.AcceptChanges();

                            Port2ModeComboBox.Enabled = false;
                            SetChanges();
                        }
                }
            }
            catch (Exception ex)
            {
                // Exceptions from this handler, including the unknown-tool case, are logged.
                PelreVikMain.AddException(ex);
            }
        }
    }
}
