/*
 * Edits the configuration of one pump-station controller ("БУНС-Н") stored in a CfgDataSet. Every
 * row is keyed by a 64-bit full address whose low byte is the address on the line. The constructor
 * prepares the controls. The Shown handler then builds the zone list, creates the devices row and,
 * together with the ph_buns row, 40 buns_inputs rows when they are missing, loads them into the
 * controls through UpdateData, and only afterwards attaches the change handlers. Each handler
 * looks up the row by the current full address, writes one field back and marks the title with an
 * asterisk through SetChanges. The OK button checks the network fields and the control zone,
 * clears indicator bindings when the zone changed, and closes the dialog; independent mode hides
 * OK and Cancel and accepts every edit at once.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using OLCControls;
using ZBUS;
using IPAddressControlLib;

namespace PelreVik
{
    /// <summary>
    /// Класс формы конфигурирования насосной станции
    /// </summary>
    public partial class BUNSForm : PHEForm
    {
        /// <summary>
        /// Таблица насосных станций
        /// </summary>
        CfgDataSet bunsdata;
        /// <summary>
        /// Полный адрес устройства
        /// </summary>
        ulong fulladr;
        /// <summary>
        /// Адрес устройства в линии
        /// </summary>
        int curadr;
        /// <summary>
        /// Текущая зона контроля
        /// </summary>
        ushort curzone;

        /// <summary>
        /// Returns the same instance the handlers edit, so data merged into it before the form is
        /// shown is what the Shown handler finds and loads, and the edited rows can be read from it
        /// afterwards.
        /// </summary>
        public CfgDataSet DeviceData
        {
            get
            {
                return bunsdata;
            }
        }

        public ulong DeviceAddress
        {
            set
            {
                // Only the low byte goes into the address box, e.g. 0x0A0B0C gives 0x0C, i.e. 12.
                // The ValueChanged handler is attached in the Shown handler, so setting this
                // before the form is shown changes neither fulladr nor the devices row.
                AddressNumericUpDown.Value = value & 0xFF;
            }
        }

        /// <summary>
        /// Конструктор формы для работы с устройством
        /// </summary>
        /// <param name="fadr">Полный адрес устройства</param>
        public BUNSForm(ulong fadr, bool independent, bool conc_dev)
        {
            // Sets up the controls and an empty data set; the device rows are found or created
            // later in the Shown handler, not here.
            InitializeComponent();

            //запоминаем переданные параметры работы с устройством
            fulladr = fadr;
            // The low byte of the full address is the address on the line: fadr 0x1234 gives 0x34,
            // i.e. 52, which also seeds the address box.
            curadr = (int)(fadr & 0xFF);
            AddressNumericUpDown.Value = curadr;
            filename = "";
            
            // The fourteen panels are collected so that the modification handler can hide them all
            // for Н6 and show them all for Н3 in one loop.
            PanelList.Add(panel1);
            PanelList.Add(panel2);
            PanelList.Add(panel3);
            PanelList.Add(panel4);
            PanelList.Add(panel5);
            PanelList.Add(panel6);
            PanelList.Add(panel7);
            PanelList.Add(panel8);
            PanelList.Add(panel9);
            PanelList.Add(panel10);
            PanelList.Add(panel11);
            PanelList.Add(panel12);
            PanelList.Add(panel13);
            PanelList.Add(panel14);
            
            // All eight controls get the same MainForm.DisableAddresMouseWheel handler on their
            // wheel event.
            ModificationComboBox.MouseWheel +=new MouseEventHandler(MainForm.DisableAddresMouseWheel);
            ControlZoneComboBox.MouseWheel += new MouseEventHandler(MainForm.DisableAddresMouseWheel);
            Inp37StartDelayNumericUpDown.MouseWheel += new MouseEventHandler(MainForm.DisableAddresMouseWheel);
            RSStartDelayNumericUpDown.MouseWheel += new MouseEventHandler(MainForm.DisableAddresMouseWheel);
            EKMStartDelayNumericUpDown.MouseWheel += new MouseEventHandler(MainForm.DisableAddresMouseWheel);
            WaitConfirmTimeNumericUpDown.MouseWheel += new MouseEventHandler(MainForm.DisableAddresMouseWheel);
            DriveIntervalNumericUpDown.MouseWheel += new MouseEventHandler(MainForm.DisableAddresMouseWheel);
            ValveDelayNumericUpDown.MouseWheel += new MouseEventHandler(MainForm.DisableAddresMouseWheel);
            //создаем таблицу устройств
            bunsdata = new CfgDataSet();

            // The starting list matches the Н6 variant: every PUMP_STATION_MODE value except the
            // two half modes, which are the ones offered for the three-drive Н3.
            Array arr = Enum.GetValues(typeof(PUMP_STATION_MODE));

            List<PumpStationModeItem> li = new List<PumpStationModeItem>();
            
            for (int i = 0;i < arr.Length;i++)
            {
                if ((PUMP_STATION_MODE)arr.GetValue(i) == PUMP_STATION_MODE.PSMODE_HALF_BASE
                    || (PUMP_STATION_MODE)arr.GetValue(i) == PUMP_STATION_MODE.PSMODE_HALF_VALVE_ON_INPUT)
                    continue;

                li.Add(new PumpStationModeItem((PUMP_STATION_MODE)arr.GetValue(i)));
            }

            // The combo shows each item's Text and returns its Mode as SelectedValue, so it can be
            // selected by enum value; PSMODE_BASE is only a starting choice that UpdateData
            // replaces with the stored configuration.
            ModificationComboBox.DataSource = li;
            ModificationComboBox.DisplayMember = "Text";
            ModificationComboBox.ValueMember = "Mode";
            ModificationComboBox.SelectedValue = PUMP_STATION_MODE.PSMODE_BASE;

            conc_device = conc_dev;
            // Independent mode trims the form height by 29 pixels, hides OK and Cancel and sets
            // isindependent, which later offers the full 0..255 zone range and makes SetChanges
            // accept every edit into the data set immediately.
            if (independent)
            {
                //если окно запущено как независимое, то запрещаем создание/закрытие окна по кнопке ОК
                this.Size = new Size(this.Size.Width, this.Size.Height - 29);
                OKBtn.Visible = false;
                CancelBtn.Visible = false;
                isindependent = true;
            }

            PelreVikMain.AddUserLogEntry("BUNSForm: создание формы");
        }


        /// <summary>
        /// Целевой файл для сохраниения данных при отделении окна
        /// </summary>
        private string filename;
        /// <summary>
        /// Set only in the constructor; besides the zone list and SetChanges, it gives a newly
        /// created devices row an empty level_id instead of "PH_PANEL_MASTER".
        /// </summary>
        private bool isindependent;
        /// <summary>
        /// Set from the constructor argument; like independent mode, it makes the zone list a plain
        /// 0..255 range and disables AddZoneButton.
        /// </summary>
        private bool conc_device;
        /// <summary>
        /// Целевой файл для сохраниения данных при отделении окна
        /// </summary>
        public string TargetFile
        {
            get
            {
                return filename;
            }
            set
            {
                filename = value;
                // The title is replaced with the prefix and the file name, which also drops any
                // asterisk SetChanges had added.
                this.Text = "БУНС-Н: " + value;
            }
        }

        /// <summary>
        /// Builds the zone list, makes sure this address has a devices row, a ph_buns row and input
        /// rows, checks that the stored zone is still offered, and loads the controls. The change
        /// handlers are attached only after UpdateData, so filling the controls does not write back
        /// into the rows; the two handlers called at the end then push the current combo selections
        /// into the row.
        /// </summary>
        private void BUNSForm_Shown(object sender, EventArgs e)
        {
            //заполняем список возможных зон контроля
            //первым добавляем "0"
            int i = 0;
            object[] zones;
            // определяем список зон контроля

            if (isindependent || conc_device)
            {
                // Independent or concentrator mode offers every zone number 0..255 without
                // filtering, and zone creation from this form is turned off.
                zones = new object[256];

                for (i = 0; i < 256; i++)
                {
                    zones[i] = (ushort)i;
                }

                AddZoneButton.Enabled = false;
            }
            else
            {
                // определяем список зон контроля

                zones = GetString.ZoneOtherDevice(bunsdata, fulladr, true);

                // Otherwise the list comes from GetString.ZoneOtherDevice for this address, and
                // the button for creating a new zone is enabled.
                AddZoneButton.Enabled = true;
            }

            // Index 0 of the combo is always PelreVikMain.ZeroZone, so element 0 of the zone array
            // is skipped; copying stops at the first null entry or at the array end. For the
            // 256-element array this adds 1..255 after ZeroZone.
            ControlZoneComboBox.Items.Add(PelreVikMain.ZeroZone);
            i = 1;
            while (i < zones.Length && zones[i] != null)
            {
                ControlZoneComboBox.Items.Add(zones[i]);
                i++;
            }

            //ищем данные по настраиваемому устройству в базе устройств
            CfgDataSet.devicesRow drow = bunsdata.devices.FindByaddress(fulladr);

            //если база пуста, заводим запись в таблице устройств
            if (drow == null)
            {
                // A missing devices row is created with the full address, the Н6 type string and a
                // level_id that depends on independent mode, and SetChanges marks the form as
                // modified.
                drow = bunsdata.devices.NewdevicesRow();

                drow.address = fulladr;

                if (isindependent)
                    drow.level_id = "";
                else
                    drow.level_id = "PH_PANEL_MASTER";
                drow.type = ZBUSBase.GetTypeStringByCode(DEVICES.PUMP_STATION_6);
                bunsdata.devices.AdddevicesRow(drow);
                SetChanges();
            }

            //ищем данные по настраиваемому устройству в базе насосных станций
            CfgDataSet.ph_bunsRow brow = bunsdata.ph_buns.FindByaddress(fulladr);

            //если записи в таблице насосных станций нет - создаем
            if (brow == null)
            {
                // Defaults for a new station: Н6 with the base configuration, delay after valve
                // 20, drive start interval 4, the three start delays 1, confirmation wait 10,
                // gotoab and stop_jockey set, rezJOCKEY cleared.
                brow = bunsdata.ph_buns.Newph_bunsRow();

                brow.address = fulladr;
                brow.delay_after_valve = 20;
                brow.drive_start_interval = 4;
                brow.ekmdelay = 1;
                brow.gotoab = true;
                brow.rezJOCKEY = false;
                brow.inp37delay = 1;
                brow.modification = ZBUSBase.GetTypeStringByCode(DEVICES.PUMP_STATION_6);
                brow.pumpconfig = ZBUSBase.GetPSModeString(PUMP_STATION_MODE.PSMODE_BASE);
                brow.rsdelay = 1;
                brow.stop_jockey = true;
                brow.text = "Насосная станция";
                brow.wait_start_confirm_time = 10;
                bunsdata.ph_buns.Addph_bunsRow(brow);
                // формируем список входов
                for (i = 1; i <= 40; i++)
                {
                    // Inputs 1..40 get one row each. Inputs 34 and 35 start as "НЗ" and all the
                    // others as "НР"; these are the two values the input grid maps to selected and
                    // cleared cells.
                    CfgDataSet.buns_inputsRow irow = bunsdata.buns_inputs.Newbuns_inputsRow();

                    irow.buns_address = fulladr;
                    irow.input = (byte)i;
                    if (i != 34 && i != 35)
                        irow.scheme = "НР";
                    else
                        irow.scheme = "НЗ";
                    bunsdata.buns_inputs.Addbuns_inputsRow(irow);
                }
                SetChanges();
                // A new station has no zone, so curzone 0 keeps the OK handler from asking about
                // removing the bindings of an old zone.
                curzone = 0;
            }
            else
            {
                //если установлена некорректная зона - обнуляем
                if (brow.zone != 0)
                {
                    // Searches from the last item down to index 1, comparing each item's text as a
                    // ushort; ending at 0 means the stored zone is not offered, because index 0 is
                    // ZeroZone. For example, zone 7 with items [ZeroZone, 3, 5] ends at 0 and the
                    // zone is cleared.
                    i = ControlZoneComboBox.Items.Count - 1;
                    while (i > 0)
                    {
                        if (brow.zone == Convert.ToUInt16(ControlZoneComboBox.Items[i].ToString()))
                            break;
                        i--;
                    }
                    if (i == 0)
                        brow.zone = 0;
                }
                //запоминаем текущую зону контроля насосной станции для дальнейших проверок
                curzone = brow.zone;
            }

            //заполняем поля формы данными из базы
            UpdateData();

            //подключаем обработчик кнопки установки зон срабатывания
            ZonesButton.Click += new EventHandler(ZonesButton_Click);
            //подключаем обработчики выбора модификации и зоны
            H3RadioButton.CheckedChanged += new EventHandler(ModificationRadioButton_CheckedChanged);
            H6RadioButton.CheckedChanged += new EventHandler(ModificationRadioButton_CheckedChanged);
            ControlZoneComboBox.SelectedIndexChanged += new EventHandler(ControlZoneComboBox_SelectedIndexChanged);
            //подключаем обработчики изменения данных
            AddressNumericUpDown.ValueChanged += new EventHandler(AddressNumericUpDown_ValueChanged);
            ModificationComboBox.SelectedValueChanged += new EventHandler(ModificationComboBox_SelectedValueChanged);
            TextTextBox.TextChanged += new EventHandler(TextTextBox_TextChanged);
            EKMStartDelayNumericUpDown.ValueChanged += new EventHandler(TimeParamsNumericUpDown_ValueChanged);
            RSStartDelayNumericUpDown.ValueChanged += new EventHandler(TimeParamsNumericUpDown_ValueChanged);
            ValveDelayNumericUpDown.ValueChanged += new EventHandler(TimeParamsNumericUpDown_ValueChanged);
            DriveIntervalNumericUpDown.ValueChanged += new EventHandler(TimeParamsNumericUpDown_ValueChanged);
            WaitConfirmTimeNumericUpDown.ValueChanged += new EventHandler(TimeParamsNumericUpDown_ValueChanged);
            Inp37StartDelayNumericUpDown.ValueChanged += new EventHandler(TimeParamsNumericUpDown_ValueChanged);
            ABOnStartCheckBox.CheckedChanged += new EventHandler(ABOnStartCheckBox_CheckedChanged);
            rezJOCKEYCheckBox.CheckedChanged += new EventHandler(ABOnStartCheckBox_CheckedChanged);
            // Both grid events go to handlers that rewrite every input row's scheme from
            // CellStates, not just the clicked cell.
            InputsDigitTableControl.CellCleared += new CellEventHandler(InputsDigitTableControl_CellCleared);
            InputsDigitTableControl.CellSelected += new CellEventHandler(InputsDigitTableControl_CellSelected);

            // Calling the two handlers directly makes the row hold exactly what the combos show
            // after UpdateData. Both also run SetChanges, so the title gains an asterisk every
            // time the form opens.
            ModificationComboBox_SelectedValueChanged(ModificationComboBox, new EventArgs());
            ControlZoneComboBox_SelectedIndexChanged(ControlZoneComboBox, new EventArgs());

            //информация в лог о показе формы
            PelreVikMain.AddUserLogEntry("BUNSForm: показ, адрес " + fulladr.ToString());
        }




        /// <summary>
        /// Declared with an initializer, which runs before the constructor body, so the Add calls
        /// in the constructor find the list already created.
        /// </summary>
        List<Panel> PanelList = new List<Panel>();

        /// <summary>
        /// Обработчик кнопки установки зон срабатывания
        /// </summary>
        private void ZonesButton_Click(object sender, EventArgs e)
        {
            // The binding form gets the Н6 or Н3 bind mode from the radio buttons, this address
            // and a merged copy of bunsdata. AcceptChanges there marks the copied rows as
            // unchanged; only on OK are its rows merged back into bunsdata and the form marked as
            // changed.
            PelreVikMain.AddUserLogEntry("BUNSForm: изменение привязок к зонам");
            ZoneBindingForm zform = new ZoneBindingForm();
            if (H6RadioButton.Checked)
            {
                zform.BindMode = DEVICES.PUMP_STATION_6;
            }
            else
            {
                zform.BindMode = DEVICES.PUMP_STATION_3;
            }
            zform.DescriptionText = "Укажите зоны и условия срабатывания\"БУНС-Н\" по адресу " + ZBUSBase.GetAddressString(fulladr);
            zform.A2Address = fulladr;
            // Merge copies the rows into the binding form's own data set, so a cancelled dialog
            // leaves bunsdata as it was.
            zform.DeviceData.Merge(bunsdata);
            zform.DeviceData.AcceptChanges();

            // открываем форму
            if (zform.ShowDialog() == DialogResult.OK)
            {
                bunsdata.Merge(zform.DeviceData);
                SetChanges();
                PelreVikMain.AddUserLogEntry("BUNSForm: подтверждение изменения привязок к зонам");
            }
        }

        
        /// <summary>
        /// Обработчик изменений адреса
        /// </summary>
        private void AddressNumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            //получаем данные устройства 
            CfgDataSet.devicesRow drow = bunsdata.devices.FindByaddress(fulladr);
            // The devices row for the current address must exist; if it does not, the handler
            // throws before anything changes.
            if (drow == null)
                throw new Exception();

            //меняем адреса в таблицах базы данных
            fulladr = (fulladr & 0xFFFFFFFFFFFFFF00) + (byte)AddressNumericUpDown.Value;
            // The new full address keeps the upper seven bytes and replaces the low byte:
            // 0x0102030405060708 with value 9 becomes 0x0102030405060709. Every later lookup in
            // this form uses the new value.
            drow.address = fulladr;

            SetChanges();
        }

        /// <summary>
        /// Обработчик события "изменилась контрольная зона"
        /// </summary>
        private void ControlZoneComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            //получаем данные устройства
            CfgDataSet.ph_bunsRow brow = bunsdata.ph_buns.FindByaddress(fulladr);
            // Needs the ph_buns row for the current address; if it is missing, the handler throws.
            if (brow == null)
                throw new Exception();

            //если выбрано "0" - то записываем 0 в зону контроля
            if (ControlZoneComboBox.SelectedIndex == 0 || ControlZoneComboBox.SelectedIndex == -1)
                brow.zone = 0;
            else
                brow.zone = (ushort)ControlZoneComboBox.SelectedItem;
            SetChanges();
        }

        /// <summary>
        /// Обработчик выбора модификации БУНС-Н (Н6 или Н3)
        /// </summary>
        private void ModificationRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            // Switches between the six-drive Н6 and the three-drive Н3. It stores the type string,
            // shows or hides drive labels 4..6, rebuilds the configuration list, and toggles the
            // drive interval and the fourteen panels. Once the combo handler is attached, setting
            // SelectedValue here also rewrites pumpconfig, which is why UpdateData applies the
            // stored configuration after calling this method.
            CfgDataSet.ph_bunsRow brow = bunsdata.ph_buns.FindByaddress(fulladr);
            if (brow == null)
                throw new Exception();

            if (H6RadioButton.Checked)
            {
                brow.modification = ZBUSBase.GetTypeStringByCode(DEVICES.PUMP_STATION_6);
                Drive4TextBox.Visible = true;
                Drive5TextBox.Visible = true;
                Drive6TextBox.Visible = true;

                //в список конфигураций попадают все, кроме конфигураций на 3 привода
                Array arr = Enum.GetValues(typeof(PUMP_STATION_MODE));
                List<PumpStationModeItem> li = new List<PumpStationModeItem>();
                for (int i = 0; i < arr.Length; i++)
                {
                    if ((PUMP_STATION_MODE)arr.GetValue(i) == PUMP_STATION_MODE.PSMODE_HALF_BASE
                        || (PUMP_STATION_MODE)arr.GetValue(i) == PUMP_STATION_MODE.PSMODE_HALF_VALVE_ON_INPUT)
                        continue;

                    li.Add(new PumpStationModeItem((PUMP_STATION_MODE)arr.GetValue(i)));
                }
                // Rebinding replaces the whole list, so the earlier selection is lost and the
                // default below is chosen again.
                ModificationComboBox.DataSource = li;
                ModificationComboBox.DisplayMember = "Text";
                ModificationComboBox.ValueMember = "Mode";
                ModificationComboBox.SelectedValue = PUMP_STATION_MODE.PSMODE_BASE;

                // The drive start interval is editable only for Н6.
                DriveIntervalLabel.Enabled = true;
                DriveIntervalNumericUpDown.Enabled = true;
                foreach (Panel panel in PanelList)
                {
                    panel.Visible = false;
                }
            }
            else
            {
                // Н3 hides drive labels 4..6, offers only the half modes and disables the drive
                // interval.
                brow.modification = ZBUSBase.GetTypeStringByCode(DEVICES.PUMP_STATION_3);
                Drive4TextBox.Visible = false;
                Drive5TextBox.Visible = false;
                Drive6TextBox.Visible = false;

                //в список конфигураций попадают только конфигурации на 3 привода
                Array arr = Enum.GetValues(typeof(PUMP_STATION_MODE));
                List<PumpStationModeItem> li = new List<PumpStationModeItem>();
                for (int i = 0; i < arr.Length; i++)
                {
                    if ((PUMP_STATION_MODE)arr.GetValue(i) == PUMP_STATION_MODE.PSMODE_HALF_BASE
                        || (PUMP_STATION_MODE)arr.GetValue(i) == PUMP_STATION_MODE.PSMODE_HALF_VALVE_ON_INPUT)
                        li.Add(new PumpStationModeItem((PUMP_STATION_MODE)arr.GetValue(i)));
                }
                // The Н3 list holds only PSMODE_HALF_BASE and PSMODE_HALF_VALVE_ON_INPUT, with the
                // first one preselected.
                ModificationComboBox.DataSource = li;
                ModificationComboBox.DisplayMember = "Text";
                ModificationComboBox.ValueMember = "Mode";
                ModificationComboBox.SelectedValue = PUMP_STATION_MODE.PSMODE_HALF_BASE;

                DriveIntervalLabel.Enabled = false;
                DriveIntervalNumericUpDown.Enabled = false;

                //сбрасываем входы, отсутствующие в БУНС-Н3
                InputsDigitTableControl.CellStates[14] = false;
                InputsDigitTableControl.CellStates[15] = false;
                for (int i = 17; i < 29; i++)
                {
                    InputsDigitTableControl.CellStates[i] = false;
                }
                foreach (Panel panel in PanelList)
                {
                    panel.Visible = true;
                }
            }
            SetChanges();
        }

        #region Загрузка и сохранения данных

        /// <summary>
        /// Обработчик кнопки ОК
        /// </summary>
        private void OKBtn_Click(object sender, EventArgs e)
        {
            // Создание списка всех broadcast адресов
            List<uint> laddressBroadcastList = new List<uint>();
            // Collects every broadcast address in bunsdata for OKBtnClick, which checks the
            // network fields against them; nothing below runs unless it returns true.
            MainForm.AllbroadcastListForming(bunsdata, laddressBroadcastList);
            // Проверка всей введенной информации
            if (OKBtnClick(bunsdata, ipAddressControl1, ipMaskrdControl2, ipMaskrdControl3, numericUpDown1,
                null, laddressBroadcastList, sender, e))
            {
                //получаем данные устройства
                CfgDataSet.ph_bunsRow brow = bunsdata.ph_buns.FindByaddress(fulladr);
                //если зона не задана - выдаем сообщение об ошибке
                if (brow.zone == 0)
                {
                    // Zone 0 means no control zone, so the dialog stays open and nothing is
                    // accepted.
                    MessageBox.Show("Не указана зона контроля БУНСа.\r\nНевозможно сохранить данные.", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                //если зона контроля изменилась - запрашиваем подтверждение
                if (curzone != brow.zone && curzone > 0)
                {
                    // Asks only when the zone moves away from a non-zero original. For example,
                    // changing from 5 to 7 clears pair_base and pair_type on every vt_pair row
                    // bound to 5, and on rows bound to 7 unless their type is 'НС' or 'Режим не
                    // задан'. Cancel leaves the form open with nothing changed.
                    if (MessageBox.Show("Зона контроля БУНСа изменена. Все привязки старой зоны и новой зоны к индикаторам ВТ будут удалены.\nПродолжить ?", "Внимание", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) != DialogResult.OK)
                        return;

                    //стираем все привязки к старой зоне
                    CfgDataSet.vt_pairRow[] pvrows = (CfgDataSet.vt_pairRow[])bunsdata.vt_pair.Select("(pair_base = " + curzone.ToString() + ")");
                    foreach (CfgDataSet.vt_pairRow pvrow in pvrows)
                    {
                        pvrow.pair_base = 0;
                        pvrow.pair_type = "";
                    }
                    //стираем все привязки к новой зоне
                    pvrows = (CfgDataSet.vt_pairRow[])bunsdata.vt_pair.Select("(pair_base = " + brow.zone.ToString() + ") AND (pair_type <> 'НС' AND pair_type <> 'Режим не задан')");
                    foreach (CfgDataSet.vt_pairRow pvrow in pvrows)
                    {
                        pvrow.pair_base = 0;
                        pvrow.pair_type = "";
                    }
                }
                //записываем значение модификации насосной станции в строку базы
                if (H6RadioButton.Checked)
                {
                    // The device type follows the radio buttons, matching the modification string
                    // already stored in the ph_buns row.
                    brow.devicesRow.type = ZBUSBase.GetTypeStringByCode(DEVICES.PUMP_STATION_6);
                }
                else
                {
                    brow.devicesRow.type = ZBUSBase.GetTypeStringByCode(DEVICES.PUMP_STATION_3);
                }
                //записываем данные в базу и выходим
                brow.AcceptChanges();
                // Only this ph_buns row is accepted; setting DialogResult closes the modal dialog
                // with OK.
                this.DialogResult = DialogResult.OK;
            }
        }
        #endregion

        /// <summary>
        /// Создание новой зоны
        /// </summary>
        private void AddZoneButton_Click(object sender, EventArgs e)
        {
            // запоминаем текущую зону контроля
            object zone = ControlZoneComboBox.SelectedItem;

            // создаем новую зону
            if (MainForm.PHWindow == null)
            {
                // New zones are created by the main PH window; without it an error is shown and
                // the zone list stays as it was.
                MessageBox.Show("Ошибка при создании зоны контроля устройства.", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;

            }

            // CreateNewZone returns the new zone number, with 0 treated below as no new zone.
            // Merging the window's zones_f table brings the new zone into bunsdata so the filter
            // below can see it.
            int nzone = MainForm.PHWindow.CreateNewZone();
            bunsdata.zones_f.Merge(MainForm.PHWindow.DeviceData.zones_f);

            // определяем список зон контроля
            int i = 0;
            object[] zones;
            // определяем список зон контроля

            if (isindependent || conc_device)
            {
                // Same as in the Shown handler: the full 0..255 range without filtering.
                zones = new object[256];

                for (i = 0; i < 256; i++)
                {
                    zones[i] = (ushort)i;
                }
            }
            else
            {
                // One slot for 0 plus one per zone. Zones are taken by ascending number, and any
                // zone already used by another pump station, by any ph_mapt or ph_amin_io row, or
                // by an input hochiki_io row is skipped. This station's own zone stays available,
                // and unused slots remain null, which ends the copy loop below.
                zones = new object[bunsdata.zones_f.Rows.Count + 1];
                zones[i++] = 0;
                //выбираем все зоны и потом смотрим, не занимает ли какое ус-во входящую в зону линию
                DataRow[] rows = bunsdata.zones_f.Select("", "number ASC");

                foreach (DataRow row in rows)
                {
                    CfgDataSet.zones_fRow zrow = (CfgDataSet.zones_fRow)row;
                    //ищем привязки к зоне
                    CfgDataSet.ph_bunsRow[] brows = (CfgDataSet.ph_bunsRow[])bunsdata.ph_buns.Select("(zone = " + zrow.number.ToString() + ") AND (address <> " + fulladr.ToString() + ")");
                    // Rows for this station's own address are excluded, so its current zone is not
                    // counted as taken.
                    if (brows.Length > 0) continue;
                    CfgDataSet.ph_maptRow[] mrows = (CfgDataSet.ph_maptRow[])bunsdata.ph_mapt.Select("(zone = " + zrow.number.ToString() + ")");
                    if (mrows.Length > 0) continue;
                    CfgDataSet.ph_amin_ioRow[] arows = (CfgDataSet.ph_amin_ioRow[])bunsdata.ph_amin_io.Select("(zone = " + zrow.number.ToString() + ") ");
                    if (arows.Length > 0) continue;
                    CfgDataSet.hochiki_ioRow[] hrows = (CfgDataSet.hochiki_ioRow[])bunsdata.hochiki_io.Select("(zone = " + zrow.number.ToString() + ")  AND (isinput = true )");
                    if (hrows.Length > 0) continue;

                    zones[i++] = zrow.number;
                }
            }

            // The list is rebuilt from scratch with ZeroZone at index 0, in the same way as in the
            // Shown handler.
            ControlZoneComboBox.Items.Clear();
            ControlZoneComboBox.Items.Add(PelreVikMain.ZeroZone);
            i = 1;
            while (i < zones.Length && zones[i] != null)
            {
                ControlZoneComboBox.Items.Add(zones[i]);
                i++;
            }
            // выбираем только что созданную зону
            if (nzone != 0)
            {
                // FindString looks for an item whose text starts with the new number. Setting
                // SelectedIndex raises the zone handler, which stores that zone in the ph_buns
                // row.
                int index = ControlZoneComboBox.FindString(nzone.ToString(), 0);
                ControlZoneComboBox.SelectedIndex = index;
            }
            else
            {
                // When no zone was created, the selection made before the rebuild is put back.
                ControlZoneComboBox.SelectedItem = zone;
            }
        }

        /// <summary>
        /// Обработчик запрета изменения адреса
        /// </summary>
        public void DenyAddressEdit()
        {
            // Disabling the box stops the user from changing the low byte of the full address.
            AddressNumericUpDown.Enabled = false;
        }

        /// <summary>
        /// Перезагружает данные из устройства
        /// </summary>
        public void UpdateData()
        {
            //ищем данные по настраиваемому устройству в базе насосных станций
            CfgDataSet.ph_bunsRow brow = bunsdata.ph_buns.FindByaddress(fulladr);
            // проверяем, задано ли значение столбца резервирования
            try
            {
                // Reading a typed DataSet column that holds DBNull throws, so an unset rezJOCKEY
                // is turned into false before the check box reads it.
                if (brow.rezJOCKEY == true)
                { }
            }
            catch (Exception)
            {
                brow.rezJOCKEY = false;
            }
            //читаем данные в поля формы
            ValveDelayNumericUpDown.Value = brow.delay_after_valve;
            DriveIntervalNumericUpDown.Value = (Decimal)brow.drive_start_interval;
            EKMStartDelayNumericUpDown.Value = (Decimal)brow.ekmdelay;
            ABOnStartCheckBox.Checked = brow.gotoab;
            rezJOCKEYCheckBox.Checked = brow.rezJOCKEY;
            Inp37StartDelayNumericUpDown.Value = (Decimal)brow.inp37delay;
            // Only the exact string "БУНС-Н6" selects Н6; any other modification text selects Н3.
            if (brow.modification == "БУНС-Н6")
            {
                H6RadioButton.Checked = true;
            }
            else
            {
                H3RadioButton.Checked = true;
            }
            // Called directly because setting Checked to its current value raises no event. It
            // rebuilds the configuration list and picks a default, so the stored pumpconfig text
            // must be applied afterwards, mapped back to a mode with ZBUSBase.GetPSModeCode.
            ModificationRadioButton_CheckedChanged(this, new EventArgs());
            ModificationComboBox.SelectedValue = ZBUSBase.GetPSModeCode(brow.pumpconfig);
            RSStartDelayNumericUpDown.Value = (Decimal)brow.rsdelay;
            TextTextBox.Text = brow.text;
            WaitConfirmTimeNumericUpDown.Value = (Decimal)brow.wait_start_confirm_time;
            // Zone 0 selects ZeroZone. Any other zone is selected by value, which works only when
            // an item equal to the stored ushort is in the list.
            if (brow.zone == 0)
            {
                ControlZoneComboBox.SelectedItem = PelreVikMain.ZeroZone;
            }
            else
            {
                ControlZoneComboBox.SelectedItem = brow.zone;
            }

            // The grid cell for input n has index n - 1, e.g. input 34 is cell 33. "НЗ" rows are
            // selected and every other scheme is cleared.
            CfgDataSet.buns_inputsRow[] brows = brow.Getbuns_inputsRows();
            foreach (CfgDataSet.buns_inputsRow row in brows)
            {
                if (row.scheme == "НЗ")
                    InputsDigitTableControl.CellSelect(row.input - 1);
                else
                    InputsDigitTableControl.CellClear(row.input - 1);
            }

            // When IsEForm is set, the TCP fields are shown and filled from this address's tcp_ip
            // row. b_tcp_row is null when no such row exists, and the Leave handlers create it on
            // first use.
            if (IsEForm)
            {
                TcpInterfaceEnabled(true);
                // Ищем данные по настраиваемому устройству в базе насосных станций
                b_tcp_row = bunsdata.tcp_ip.FindByaddress(fulladr);

                SetTcpValue(ipAddressControl1, ipMaskrdControl2, ipMaskrdControl3, numericUpDown1, null);
            }
            else
            {
                TcpInterfaceEnabled(false);
            }
        }

        /// <summary>
        /// Shows and enables the IP address, mask and gateway fields with their labels, or hides
        /// and disables them; numericUpDown1 is not changed here.
        /// </summary>
        public void TcpInterfaceEnabled(bool enabl)
        {
            // Панель ПО
            e_label2.Visible = enabl;    // IP адрес
            e_label3.Visible = enabl;    // Маска сети
            e_label4.Visible = enabl;    // Шлюз
            ipAddressControl1.Visible = enabl;
            ipMaskrdControl2.Visible = enabl;
            ipMaskrdControl3.Visible = enabl;

            ipAddressControl1.Enabled = enabl;
            ipMaskrdControl2.Enabled = enabl;
            ipMaskrdControl3.Enabled = enabl;

        }
        /// <summary>
        /// Убирает признак несохраненных изменений с заголовка формы
        /// </summary>
        public void ResetChanges()
        {
            // TrimEnd removes every trailing asterisk, e.g. "БУНС-Н: a.cfg*" becomes "БУНС-Н:
            // a.cfg".
            Text = Text.TrimEnd("*".ToCharArray());
        }

        /// <summary>
        /// Добавляет пришнак несохраненных изменений в заголовок формы
        /// </summary>
        public void SetChanges()
        {
            // Trimming first keeps exactly one asterisk however often this runs. In independent
            // mode every change is accepted at once, so the data set there holds no pending row
            // states.
            Text = Text.TrimEnd("*".ToCharArray()) + "*";
            if (isindependent)
            {
                bunsdata.AcceptChanges();
            }
        }

        /// <summary>
        /// The text goes into the devices Description when that row exists, and into the ph_buns
        /// text, which must exist or the handler throws.
        /// </summary>
        private void TextTextBox_TextChanged(object sender, EventArgs e)
        {
            CfgDataSet.devicesRow drow = bunsdata.devices.FindByaddress(fulladr);
            if (drow != null)
                drow.Description = TextTextBox.Text;

            SetChanges();

            CfgDataSet.ph_bunsRow brow = bunsdata.ph_buns.FindByaddress(fulladr);
            if (brow == null)
                throw new Exception();
            brow.text = TextTextBox.Text;
            SetChanges();
        }

        /// <summary>
        /// Обработчик выбора конфигурации насосной станции
        /// </summary>
        private void ModificationComboBox_SelectedValueChanged(object sender, EventArgs e)
        {
            // Needs the ph_buns row for the current address and reads the selected
            // PumpStationModeItem of the combo that raised the event.
            CfgDataSet.ph_bunsRow brow = bunsdata.ph_buns.FindByaddress(fulladr);
            if (brow == null)
                throw new Exception();

            if (true)
            {
                // pumpconfig stores the item's display Text, not the enum value; UpdateData
                // converts it back with ZBUSBase.GetPSModeCode.
                brow.pumpconfig = ((sender as ComboBox).SelectedItem as PumpStationModeItem).Text;
                PUMP_STATION_MODE pumpmode = ((sender as ComboBox).SelectedItem as PumpStationModeItem).Mode;

                // Relabels the six drive boxes for the chosen mode; a mode not listed here leaves
                // the labels as they were.
                switch (pumpmode)
                {
                    case PUMP_STATION_MODE.PSMODE_2MFP_RPN_3VALVES:
                        //назначаем подписи приводов
                        Drive1TextBox.Text = "Пр.1: ОПН";
                        Drive2TextBox.Text = "Пр.2: РПН";
                        Drive3TextBox.Text = "Пр.3: Задвижка";
                        Drive4TextBox.Text = "Пр.4: Задвижка";
                        Drive5TextBox.Text = "Пр.5: ОПН";
                        Drive6TextBox.Text = "Пр.6: Задвижка";
                        break;
                    case PUMP_STATION_MODE.PSMODE_3MFP_RFP_JOCKEY_DRENAGE:
                        //назначаем подписи приводов
                        Drive1TextBox.Text = "Пр.1: ОПН";
                        Drive2TextBox.Text = "Пр.2: РПН";
                        Drive3TextBox.Text = "Пр.3: Жокей";
                        Drive4TextBox.Text = "Пр.4: Дренаж";
                        Drive5TextBox.Text = "Пр.5: ОПН";
                        Drive6TextBox.Text = "Пр.6: ОПН";
                        break;
                    case PUMP_STATION_MODE.PSMODE_4MFP_RFP_DRENAGE:
                        //назначаем подписи приводов
                        Drive1TextBox.Text = "Пр.1: ОПН";
                        Drive2TextBox.Text = "Пр.2: РПН";
                        Drive3TextBox.Text = "Пр.3: ОПН";
                        Drive4TextBox.Text = "Пр.4: Дренаж";
                        Drive5TextBox.Text = "Пр.5: ОПН";
                        Drive6TextBox.Text = "Пр.6: ОПН";
                        break;
                    case PUMP_STATION_MODE.PSMODE_4MFP_RFP_JOCKEY:
                        //назначаем подписи приводов
                        Drive1TextBox.Text = "Пр.1: ОПН";
                        Drive2TextBox.Text = "Пр.2: РПН";
                        Drive3TextBox.Text = "Пр.3: Жокей";
                        Drive4TextBox.Text = "Пр.4: ОПН";
                        Drive5TextBox.Text = "Пр.5: ОПН";
                        Drive6TextBox.Text = "Пр.6: ОПН";
                        break;
                    case PUMP_STATION_MODE.PSMODE_5MFP_RFP:
                        //назначаем подписи приводов
                        Drive1TextBox.Text = "Пр.1: ОПН";
                        Drive2TextBox.Text = "Пр.2: РПН";
                        Drive3TextBox.Text = "Пр.3: ОПН";
                        Drive4TextBox.Text = "Пр.4: ОПН";
                        Drive5TextBox.Text = "Пр.5: ОПН";
                        Drive6TextBox.Text = "Пр.6: ОПН";
                        break;
                    case PUMP_STATION_MODE.PSMODE_ACCUMULATOR_TANK:
                        //назначаем подписи приводов
                        Drive1TextBox.Text = "Пр.1: ОПН";
                        Drive2TextBox.Text = "Пр.2: РПН";
                        Drive3TextBox.Text = "Пр.3: Жокей";
                        Drive4TextBox.Text = "Пр.4: Задвижка";
                        Drive5TextBox.Text = "Пр.5: ОПН";
                        Drive6TextBox.Text = "Пр.6: Компрессор";
                        break;
                    case PUMP_STATION_MODE.PSMODE_2OPN_RPN_JOCKEY:
                        //назначаем подписи приводов
                        Drive1TextBox.Text = "Пр.1: ОПН";
                        Drive2TextBox.Text = "Пр.2: РПН";
                        Drive3TextBox.Text = "Пр.3: Жокей";
                        Drive4TextBox.Text = "Пр.4: ОПН";
                        Drive5TextBox.Text = "Пр.5: Задвижка";
                        Drive6TextBox.Text = "Пр.6: Задвижка";
                        break;
                    case PUMP_STATION_MODE.PSMODE_OPN_RPN_2JOCKEY:
                        //назначаем подписи приводов
                        Drive1TextBox.Text = "Пр.1: ОПН";
                        Drive2TextBox.Text = "Пр.2: РПН";
                        Drive3TextBox.Text = "Пр.3: Жокей";
                        Drive4TextBox.Text = "Пр.4: Жокей";
                        Drive5TextBox.Text = "Пр.5: Задвижка";
                        Drive6TextBox.Text = "Пр.6: Задвижка";
                        break;
                    case PUMP_STATION_MODE.PSMODE_AIR_DIRECTION:
                        //назначаем подписи приводов
                        Drive1TextBox.Text = "Пр.1: ОПН";
                        Drive2TextBox.Text = "Пр.2: РПН";
                        Drive3TextBox.Text = "Пр.3: Жокей";
                        Drive4TextBox.Text = "Пр.4: Дренаж";
                        Drive5TextBox.Text = "Пр.5: ОПН";
                        Drive6TextBox.Text = "Пр.6: Компрессор";
                        break;
                    case PUMP_STATION_MODE.PSMODE_BASE:
                        //назначаем подписи приводов
                        Drive1TextBox.Text = "Пр.1: ОПН";
                        Drive2TextBox.Text = "Пр.2: РПН";
                        Drive3TextBox.Text = "Пр.3: Жокей";
                        Drive4TextBox.Text = "Пр.4: Дренаж";
                        Drive5TextBox.Text = "Пр.5: ОПН";
                        Drive6TextBox.Text = "Пр.6: Компрессор";
                        break;
                    case PUMP_STATION_MODE.PSMODE_BUTCHER_PUMP_1:
                        //назначаем подписи приводов
                        Drive1TextBox.Text = "Пр.1: ОПН";
                        Drive2TextBox.Text = "Пр.2: РПН";
                        Drive3TextBox.Text = "Пр.3: ОНД";
                        Drive4TextBox.Text = "Пр.4: Задвижка";
                        Drive5TextBox.Text = "Пр.5: Задвижка";
                        Drive6TextBox.Text = "Пр.6: РНД";
                        break;
                    case PUMP_STATION_MODE.PSMODE_BUTCHER_PUMP_2:
                        //назначаем подписи приводов
                        Drive1TextBox.Text = "Пр.1: ОПН";
                        Drive2TextBox.Text = "Пр.2: РПН";
                        Drive3TextBox.Text = "Пр.3: ОНД";
                        Drive4TextBox.Text = "Пр.4: Дренаж";
                        Drive5TextBox.Text = "Пр.5: ОПН";
                        Drive6TextBox.Text = "Пр.6: РНД";
                        break;
                    case PUMP_STATION_MODE.PSMODE_CIRCULATION_PUMP_1:
                        //назначаем подписи приводов
                        Drive1TextBox.Text = "Пр.1: ОПН";
                        Drive2TextBox.Text = "Пр.2: РПН";
                        Drive3TextBox.Text = "Пр.3: ЦН";
                        Drive4TextBox.Text = "Пр.4: Задвижка";
                        Drive5TextBox.Text = "Пр.5: Задвижка";
                        Drive6TextBox.Text = "Пр.6: ЦН";
                        break;
                    case PUMP_STATION_MODE.PSMODE_CIRCULATION_PUMP_2:
                        //назначаем подписи приводов
                        Drive1TextBox.Text = "Пр.1: ОПН";
                        Drive2TextBox.Text = "Пр.2: РПН";
                        Drive3TextBox.Text = "Пр.3: ЦН";
                        Drive4TextBox.Text = "Пр.4: Дренаж";
                        Drive5TextBox.Text = "Пр.5: ОПН";
                        Drive6TextBox.Text = "Пр.6: ЦН";
                        break;
                    case PUMP_STATION_MODE.PSMODE_CIRCULATION_PUMP_3:
                        //назначаем подписи приводов
                        Drive1TextBox.Text = "Пр.1: ОПН";
                        Drive2TextBox.Text = "Пр.2: РПН";
                        Drive3TextBox.Text = "Пр.3: ЦН";
                        Drive4TextBox.Text = "Пр.4: Дренаж";
                        Drive5TextBox.Text = "Пр.5: ЦН";
                        Drive6TextBox.Text = "Пр.6: ЦН";
                        break;
                    case PUMP_STATION_MODE.PSMODE_DRENAGE_TANK_VALVE:
                        //назначаем подписи приводов
                        Drive1TextBox.Text = "Пр.1: ОПН";
                        Drive2TextBox.Text = "Пр.2: РПН";
                        Drive3TextBox.Text = "Пр.3: Задвижка";
                        Drive4TextBox.Text = "Пр.4: Дренаж";
                        Drive5TextBox.Text = "Пр.5: ОПН";
                        Drive6TextBox.Text = "Пр.6: ОПН";
                        break;
                    case PUMP_STATION_MODE.PSMODE_UNKNOWN:
                        //назначаем подписи приводов
                        Drive1TextBox.Text = "Пр.1: Не задан";
                        Drive2TextBox.Text = "Пр.2: Не задан";
                        Drive3TextBox.Text = "Пр.3: Не задан";
                        Drive4TextBox.Text = "Пр.4: Не задан";
                        Drive5TextBox.Text = "Пр.5: Не задан";
                        Drive6TextBox.Text = "Пр.6: Не задан";
                        break;
                    case PUMP_STATION_MODE.PSMODE_VALVE_ON_INPUT:
                        //назначаем подписи приводов
                        Drive1TextBox.Text = "Пр.1: ОПН";
                        Drive2TextBox.Text = "Пр.2: РПН";
                        Drive3TextBox.Text = "Пр.3: Жокей";
                        Drive4TextBox.Text = "Пр.4: Дренаж";
                        Drive5TextBox.Text = "Пр.5: Задвижка";
                        Drive6TextBox.Text = "Пр.6: Компрессор";
                        break;
                    case PUMP_STATION_MODE.PSMODE_HALF_BASE:
                        //назначаем подписи приводов
                        Drive1TextBox.Text = "Пр.1: ОПН";
                        Drive2TextBox.Text = "Пр.2: РПН";
                        Drive3TextBox.Text = "Пр.3: Жокей";
                        // Half modes drive only three outputs, so boxes 4..6 are blanked; the Н3
                        // switch also hides them.
                        Drive4TextBox.Text = "";
                        Drive5TextBox.Text = "";
                        Drive6TextBox.Text = "";
                        break;
                    case PUMP_STATION_MODE.PSMODE_HALF_VALVE_ON_INPUT:
                        //назначаем подписи приводов
                        Drive1TextBox.Text = "Пр.1: ОПН";
                        Drive2TextBox.Text = "Пр.2: РПН";
                        Drive3TextBox.Text = "Пр.3: Задвижка";
                        Drive4TextBox.Text = "";
                        Drive5TextBox.Text = "";
                        Drive6TextBox.Text = "";
                        break;
                    case PUMP_STATION_MODE.PSMODE_JOCKEY:
                        //назначаем подписи приводов
                        Drive1TextBox.Text = "Пр.1: Не задан";
                        Drive2TextBox.Text = "Пр.2: Не задан";
                        Drive3TextBox.Text = "Пр.3: Задвижка";
                        Drive4TextBox.Text = "Пр.4: Не задан";
                        Drive5TextBox.Text = "Пр.5: Не задан";
                        Drive6TextBox.Text = "Пр.6: Не задан";
                        break;
                    default:
                        break;
                }
                // Modes with a valve on the input enable the delay after the valve and disable the
                // three start delays; all other modes do the reverse. Only the enabled state
                // changes, and the stored values remain in the row.
                switch (pumpmode)
                {
                    //если конфигурации с задвижкой на вводе
                    case PUMP_STATION_MODE.PSMODE_VALVE_ON_INPUT:
                    case PUMP_STATION_MODE.PSMODE_2OPN_RPN_JOCKEY:
                    case PUMP_STATION_MODE.PSMODE_OPN_RPN_2JOCKEY:
                    case PUMP_STATION_MODE.PSMODE_HALF_VALVE_ON_INPUT:
                        {
                            //включаем задержку после задвижки, выключаем задержки пуска
                            ValveDelayNumericUpDown.Enabled = ValveDelayLabel.Enabled = true;
                            Inp37StartDelayNumericUpDown.Enabled = Inp37StartDelayLabel.Enabled = false;
                            RSStartDelayNumericUpDown.Enabled = RSStartDelayLabel.Enabled = false;
                            EKMStartDelayNumericUpDown.Enabled = EKMStartDelayLabel.Enabled = false;
                            break;
                        }
                    default:
                        {
                            // включает нужные таймеры
                            ValveDelayNumericUpDown.Enabled = ValveDelayLabel.Enabled = false;
                            Inp37StartDelayNumericUpDown.Enabled = Inp37StartDelayLabel.Enabled = true;
                            RSStartDelayNumericUpDown.Enabled = RSStartDelayLabel.Enabled = true;
                            EKMStartDelayNumericUpDown.Enabled = EKMStartDelayLabel.Enabled = true;
                            break;
                        }
                }
                // The reserve check box appears only for PSMODE_2OPN_RPN_JOCKEY and
                // PSMODE_OPN_RPN_2JOCKEY; hiding it leaves brow.rezJOCKEY unchanged.
                if (pumpmode == PUMP_STATION_MODE.PSMODE_2OPN_RPN_JOCKEY || pumpmode == PUMP_STATION_MODE.PSMODE_OPN_RPN_2JOCKEY)
                {
                    rezJOCKEYCheckBox.Enabled = true;
                    rezJOCKEYCheckBox.Visible = true;
                }
                else
                {
                    rezJOCKEYCheckBox.Enabled = false;
                    rezJOCKEYCheckBox.Visible = false;
                }

                SetChanges();
                PelreVikMain.AddUserLogEntry("BUNSForm: модификация изменена на " + ZBUSBase.GetPSModeString(pumpmode));
            }
        }

        /// <summary>
        /// One handler serves all six time controls and picks the column by the sender's control
        /// name. A name not listed writes nothing but still marks the form as changed. Converting
        /// the decimal to byte drops any fraction, e.g. 4.0 stores 4.
        /// </summary>
        private void TimeParamsNumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            //ищем данные по настраиваемому устройству в базе насосных станций
            CfgDataSet.ph_bunsRow brow = bunsdata.ph_buns.FindByaddress(fulladr);
            if (brow == null)
                throw new Exception();

            NumericUpDown numericUpDown = sender as NumericUpDown;
            switch (numericUpDown.Name)
            {
                case "Inp37StartDelayNumericUpDown":
                    brow.inp37delay = (byte)Inp37StartDelayNumericUpDown.Value;
                    break;
                case "RSStartDelayNumericUpDown":
                    brow.rsdelay = (byte)RSStartDelayNumericUpDown.Value;
                    break;
                case "EKMStartDelayNumericUpDown":
                    brow.ekmdelay = (byte)EKMStartDelayNumericUpDown.Value;
                    break;
                case "WaitConfirmTimeNumericUpDown":
                    brow.wait_start_confirm_time = (byte)WaitConfirmTimeNumericUpDown.Value;
                    break;
                case "DriveIntervalNumericUpDown":
                    brow.drive_start_interval = (byte)DriveIntervalNumericUpDown.Value;
                    break;
                case "ValveDelayNumericUpDown":
                    brow.delay_after_valve = (byte)ValveDelayNumericUpDown.Value;
                    break;
                default:
                    break;
            }

            SetChanges();
        }

        /// <summary>
        /// Обработка переключателей перехода на аккумулятор и резервирования задвижек
        /// </summary>
        private void ABOnStartCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            //ищем данные по настраиваемому устройству в базе насосных станций
            CfgDataSet.ph_bunsRow brow = bunsdata.ph_buns.FindByaddress(fulladr);
            // Shared by the two check boxes and dispatched by control name, in the same way as the
            // time handler.
            if (brow == null)
                throw new Exception();
            
            CheckBox checkbox = sender as CheckBox;
            switch (checkbox.Name)
            {
                case "ABOnStartCheckBox":
                    brow.gotoab = ABOnStartCheckBox.Checked;
                    break;
                case "rezJOCKEYCheckBox":
                    brow.rezJOCKEY = rezJOCKEYCheckBox.Checked;
                    break;
                default:
                    break;
            }
            
            SetChanges();
        }

        #region Методы режима входов

        /// <summary>
        /// Обработка сброса входа
        /// </summary>
        private void InputsDigitTableControl_CellCleared(int row, int column, int value)
        {
            //ищем данные по настраиваемому устройству в базе насосных станций
            CfgDataSet.ph_bunsRow brow = bunsdata.ph_buns.FindByaddress(fulladr);
            // The row, column and value arguments are not used. Every input row of this station is
            // rewritten from the grid, with a set cell giving "НЗ" and a cleared one "НР"; input
            // 34, for example, reads CellStates[33].
            if (brow == null)
                throw new Exception();

            //получаем данные по этому устройству в таблице входов
            CfgDataSet.buns_inputsRow[] inprow = brow.Getbuns_inputsRows();
            
            //модифицируем конфигурацию входа
            foreach (CfgDataSet.buns_inputsRow iinprow in inprow)
            {
                iinprow.scheme = (InputsDigitTableControl.CellStates[iinprow.input - 1]) ? "НЗ" : "НР";
            }

            SetChanges();
        }

        /// <summary>
        /// Обработка установки входа
        /// </summary>
        private void InputsDigitTableControl_CellSelected(int row, int column, int value)
        {
            // For Н3 the inputs missing on that variant are cleared before anything else. The
            // early returns below cover values 15, 16 and 18 to 29, one above the indices cleared
            // here; for those values no input row is rewritten.
            if (H3RadioButton.Checked)
            {
                //сбрасываем входы, отсутствующие в БУНС-Н3
                InputsDigitTableControl.CellStates[14] = false;
                InputsDigitTableControl.CellStates[15] = false;
                for (int i = 17; i < 29; i++)
                {
                    InputsDigitTableControl.CellStates[i] = false;
                }
                if (value == 15 || value == 16)
                {
                    return;
                }
                if (value > 17 && value < 30)
                {
                    return;
                }
            }
            //ищем данные по настраиваемому устройству в базе насосных станций
            CfgDataSet.ph_bunsRow brow = bunsdata.ph_buns.FindByaddress(fulladr);
            // Past the Н3 checks it does the same as the clear handler: every input row's scheme
            // is taken from the current grid state.
            if (brow == null)
                throw new Exception();

            //получаем данные по этому устройству в таблице входов
            CfgDataSet.buns_inputsRow[] inprow = brow.Getbuns_inputsRows();

            //модифицируем конфигурацию входа
            foreach (CfgDataSet.buns_inputsRow iinprow in inprow)
            {
                iinprow.scheme = (InputsDigitTableControl.CellStates[iinprow.input - 1]) ? "НЗ" : "НР";
            }
            SetChanges();
        }

        #endregion

        /// <summary>
        /// Each Leave handler passes its field number to Work_Leave: 1 for ipAddressControl1, 2 and
        /// 3 for the mask controls, 4 for numericUpDown1. When no tcp_ip row exists yet, one is
        /// created with fulladr as its key and added to the table only after Work_Leave has run.
        /// </summary>
        private void ipAddressControl1_Leave(object sender, EventArgs e)
        {
            if (b_tcp_row != null)
            {
                Work_Leave(1, ipAddressControl1, ipMaskrdControl2, ipMaskrdControl3, numericUpDown1,
                null, sender, e);
            }
            else
            {
                
                b_tcp_row = bunsdata.tcp_ip.Newtcp_ipRow();

                b_tcp_row.address = fulladr;


                Work_Leave(1, ipAddressControl1, ipMaskrdControl2, ipMaskrdControl3, numericUpDown1,
                null, sender, e);
                bunsdata.tcp_ip.Addtcp_ipRow(b_tcp_row);
            }
        }

        /// <summary>
        /// Same as the IP address handler, with field number 2.
        /// </summary>
        private void ipMaskrdControl2_Leave(object sender, EventArgs e)
        {
            if (b_tcp_row != null)
            {
                Work_Leave(2, ipAddressControl1, ipMaskrdControl2, ipMaskrdControl3, numericUpDown1,
                null, sender, e);
            }
            else
            {
                b_tcp_row = bunsdata.tcp_ip.Newtcp_ipRow();

                b_tcp_row.address = fulladr;


                Work_Leave(2, ipAddressControl1, ipMaskrdControl2, ipMaskrdControl3, numericUpDown1,
                null, sender, e);
                bunsdata.tcp_ip.Addtcp_ipRow(b_tcp_row);
            }
        }

        /// <summary>
        /// Same as the IP address handler, with field number 3.
        /// </summary>
        private void ipMaskrdControl3_Leave(object sender, EventArgs e)
        {
            if (b_tcp_row != null)
            {
                Work_Leave(3, ipAddressControl1, ipMaskrdControl2, ipMaskrdControl3, numericUpDown1,
                null, sender, e);
            }
            else
            {
                b_tcp_row = bunsdata.tcp_ip.Newtcp_ipRow();

                b_tcp_row.address = fulladr;


                Work_Leave(3, ipAddressControl1, ipMaskrdControl2, ipMaskrdControl3, numericUpDown1,
                null, sender, e);
                bunsdata.tcp_ip.Addtcp_ipRow(b_tcp_row);
            }
        }

        /// <summary>
        /// Same as the IP address handler, with field number 4 for numericUpDown1.
        /// </summary>
        private void numericUpDown1_Leave(object sender, EventArgs e)
        {
            if (b_tcp_row != null)
            {
                Work_Leave(4, ipAddressControl1, ipMaskrdControl2, ipMaskrdControl3, numericUpDown1,
                null, sender, e);
            }
            else
            {
                b_tcp_row = bunsdata.tcp_ip.Newtcp_ipRow();

                b_tcp_row.address = fulladr;


                Work_Leave(4, ipAddressControl1, ipMaskrdControl2, ipMaskrdControl3, numericUpDown1,
                null, sender, e);
                bunsdata.tcp_ip.Addtcp_ipRow(b_tcp_row);
            }
        }

        /// <summary>
        /// Entering the third field calls Work_Enter with field number 3; it is the only Enter
        /// handler here.
        /// </summary>
        private void ipMaskrdControl3_Enter(object sender, EventArgs e)
        {
            Work_Enter(3, ipAddressControl1, ipMaskrdControl2, ipMaskrdControl3, numericUpDown1,
                null, sender, e);
        }

        private void rezJOCKEYCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            
        }

        /// <summary>
        /// Logs the close, then disposes the form from within its own closing event.
        /// </summary>
        private void BUNSForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            PelreVikMain.AddUserLogEntry("BUNSForm: Закрытие формы");
            Dispose(true);
        }

    }
}
