/*
 * Edits one addressable device in a modal dialog: its type, its temperature class when it is an
 * Ip101, and the settings of each of its inputs and outputs. The constructor builds a tab page for
 * each input or output of the given type. The Shown handler fills the zone lists and then calls
 * UpdateData, which copies the device row and its I/O rows from iodata into those pages.
 * OKBtn_Click writes the pages back into the same rows and only then sets DialogResult. The data
 * set is reached through DeviceData: the caller must fill it with the rows for lcadr and fadr
 * before Shown fires and read it back after OK, while the zone dialogs merge their edits into it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using ZBUS;
using System.Data;

namespace PelreVik
{
    public partial class UNITESTEditForm : Form
    {
        #region Fields

        /// <summary>
        /// Current device type. TypeComboBox changes it, but it only feeds the description text and
        /// the title of the zone dialog; the tab pages follow the constructor argument, and loading
        /// and saving follow the type stored in the device row.
        /// </summary>
        UNITESTDEVICES htype;
        /// <summary>
        /// Line (upper) address; it is the first key part of every device and I/O row lookup.
        /// </summary>
        ulong lcadr;
        /// <summary>
        /// Device address on the line; it is the second key part of every row lookup and is cast to
        /// ulong for the lookups.
        /// </summary>
        int fadr;
        /// <summary>
        /// When this or conc_device is set, the zone lists are a fixed range from 0 to 255 and
        /// creating zones is blocked. Otherwise the lists are built from the zone table.
        /// </summary>
        bool independent;
        bool conc_device;
        /// <summary>
        /// Holds the last "AddZoneButton" found while Shown walks the tab pages; every button found
        /// gets the click handler, not only this one.
        /// </summary>
        Button AddZoneButton;

        #endregion
        
        /// <summary>
        /// Builds the fixed part of the dialog and the I/O tab pages. The page order chosen here is
        /// the tab index that UpdateData and OKBtn_Click rely on: tab 0 is the single input or
        /// output, A16_Tk_3 has inputs 1 to 3 at tabs 0 to 2, and Makc_U has its input at tab 0 and
        /// its output at tab 1. Types without a case get no pages.
        /// </summary>
        public UNITESTEditForm(UNITESTDEVICES type, 
                            ulong lcadr,                                          
                            int fadr,                            
                            bool independent, 
                            bool conc_dev)
        {
            InitializeComponent();
            TypeComboBox.MouseWheel += MainForm.DisableAddresMouseWheel;
            // One list item per enum value, so every device type can be chosen. DisplayMember and
            // ValueMember make SelectedValue = type select the item whose Type equals the
            // argument.
            Array values = Enum.GetValues(typeof(UNITESTDEVICES));
            List<UNITESTTypeItem> types = new List<UNITESTTypeItem>();
            for (int i = 0; i < values.Length; i++)
            {
                types.Add(new UNITESTTypeItem((UNITESTDEVICES)values.GetValue(i)));
            }
            TypeComboBox.DataSource = types;
            TypeComboBox.DisplayMember = "Text";
            TypeComboBox.ValueMember = "Type";
            TypeComboBox.SelectedValue = type;

            // Items are (int value, display text) pairs. The int key is what UpdateData selects
            // and what OKBtn_Click writes into the device row as a byte.
            paraIP101V.DataSource = GetTClassName();
            paraIP101V.DisplayMember = "Value";
            paraIP101V.ValueMember = "Key";

            // This is assigned after the type list is bound, so the argument replaces any value
            // the change handler set during binding.
            this.htype = type;
            this.lcadr = lcadr;
            this.fadr = fadr;
            this.independent = independent;
            this.conc_device = conc_dev;
            this.Text = "Редактирование AУ № " + fadr;

            // The designer sets the maximum to 127 and leaves the minimum at its default of 0, so
            // a fadr outside 0 to 127 makes this setter throw ArgumentOutOfRangeException out of
            // the constructor.
            AddressNumericUpDown.Value = fadr;
            DescriptionTextBox.Text = UNITESTBase.GetExtendedFenralinStringByTypeCode(type);
            // Default single input page numbered 1, with deactivation hidden. A16_Tk and Makc_U
            // switch deactivation back on. For the output-only types the page is never added, and
            // A16_Tk_3 replaces it with three new pages.
            InputPage p = new InputPage(1, type);
            p.ShowDbUnits = false;
            p.ShowRecalcUnits = false;
            p.DeactivationLabelVisible = false;
            p.DeactivationVisible = false;

            switch (type)
            {
                // Single input whose "activation 0" field is hidden and disabled. UpdateData also
                // forces that condition to "no notices" for A16_Ipr.
                case UNITESTDEVICES.A16_Ipr:
                case UNITESTDEVICES.Ip101:
                    IOTabControl.TabPages.Add(p);
                    p.Activation0Enabled = false;
                    p.Activation0Visible = false;
                    p.ActivationLabel0Visible = false;
                    break;
                case UNITESTDEVICES.A16_Uop:
                case UNITESTDEVICES.A16_UOP_B:          
                    // Output-only types get one output page. Its zones button opens the zone
                    // binding dialog for this output.
                    OutputUPage pu = new OutputUPage(1, type);
                    pu.ZonesButtonClick += Output_ZonesButtonClick;
                    IOTabControl.TabPages.Add(pu);
                    break;
                case UNITESTDEVICES.A16_Tk_3:
                    // Three input pages numbered 1 to 3. They map to I/O numbers 1 to 3 and to
                    // tabs 0 to 2.
                    for (int i = 0; i < 3; i++)
                    {
                        p = new InputPage(i + 1, type);
                        p.ShowDbUnits = false;
                        p.ShowRecalcUnits = false;
                        IOTabControl.TabPages.Add(p);
                    }
                    break;
                // Single input that shows the "activation 0" field.
                case UNITESTDEVICES.Ip212:
                case UNITESTDEVICES.Ip435:
                    IOTabControl.TabPages.Add(p);
                    p.Activation0Visible = true;
                    p.ActivationLabel0Visible = true;
                    break;
                case UNITESTDEVICES.A16_Tk:                  
                    p.DeactivationLabelVisible = true;
                    p.DeactivationVisible = true;
                    IOTabControl.TabPages.Add(p);
                    break;
                // Input page at tab 0 (I/O 1) and output page at tab 1 (I/O 2). Both UpdateData
                // and OKBtn_Click depend on this order.
                case UNITESTDEVICES.Makc_U:
                    p.DeactivationLabelVisible = true;
                    p.DeactivationVisible = true;
                    IOTabControl.TabPages.Add(p);
                    OutputUPage pu_ = new OutputUPage(1, type);
                    pu_.ZonesButtonClick += Output_ZonesButtonClick;
                    IOTabControl.TabPages.Add(pu_);
                    break;
            }
            foreach (TabPage page in IOTabControl.TabPages) page.BindingContext = BindingContext; //страницы добавлены после привязки списка типов: их списки заполняются и под Mono
            // The data set starts empty. If the caller has not filled it through DeviceData by the
            // time Shown fires, UpdateData finds no device row and only logs a message.
            iodata = new CfgDataSet();
            PelreVikMain.AddUserLogEntry("UNITESTEditForm: создание в режиме " + UNITESTBase.GetTypeStringByCode(type));
        }     

        /// <summary>
        /// Runs once the form is visible. It picks the zone source, wires or disables the
        /// zone-creation buttons, fills every "ControlZoneComboBox" on the pages, and only then
        /// loads the row values into the pages through UpdateData.
        /// </summary>
        private void UNITESTEditForm_Shown(object sender, EventArgs e)
        {            
            PelreVikMain.AddUserLogEntry("UNITESTEditForm: UNITESTEditForm_Shown адрес " + fadr);

            object[] zones;
            int i = 0;
                     
            if (independent || conc_device)
            {
                // Fixed list of zones 0 to 255 as ushort. Index 0 is later replaced by ZeroZone,
                // so each combo gets ZeroZone followed by 1 to 255, which is 256 items.
                zones = new object[256];
                for (i = 0; i < 256; i++)
                {
                    zones[i] = (ushort)i;
                }
                foreach (TabPage p in IOTabControl.TabPages)
                {
                    Control[] ps = p.Controls.Find("AddZoneButton", true);
                    if (ps != null && ps.Length > 0)
                    {
                        // Zones cannot be created in this mode, so each add button found is
                        // disabled instead of wired.
                        AddZoneButton = ps[0] as Button;
                        AddZoneButton.Enabled = false;
                    }
                }
            }
                       
            else
            {
                // Copies the main window's current zone table into iodata so that GetAllNumberZone
                // sees all zones. The main window's DeviceData must already exist at this point.
                iodata.zones_f.Merge(MainForm.PHWindow.DeviceData.zones_f);  
                foreach (TabPage p in IOTabControl.TabPages)
                {
                    Control[] ps = p.Controls.Find("AddZoneButton", true);
                    if (ps != null && ps.Length > 0)
                    {
                        AddZoneButton = ps[0] as Button;
                        AddZoneButton.Click += AddZoneButton_Click;
                    }
                }
                // Gives the placeholder 0 first, then the sorted free zone numbers, then null
                // slots at the end.
                zones = GetAllNumberZone();                                
            }

            foreach (TabPage p in IOTabControl.TabPages)
            {
                Control[] ps = p.Controls.Find("ControlZoneComboBox", true);
                if (ps != null && ps.Length > 0)
                {
                    ComboBox cb = ps[0] as ComboBox;
                    if (cb != null)
                    {
                        // Index 0 of the zone array is a placeholder and is never added. ZeroZone
                        // is the first item instead.
                        cb.Items.Add(PelreVikMain.ZeroZone);
                        i = 1;
                        // The array can end in unused null slots (see GetAllNumberZone), so
                        // filling stops at the first null or at the end of the array.
                        while (i < zones.Length && zones[i] != null)
                        {
                            cb.Items.Add(zones[i++]);
                        }
                    }
                }
            }            
            // Values are loaded after the lists are filled, so a page's ControlZone is set against
            // a list that already holds the zones.
            UpdateData();
            PelreVikMain.AddUserLogEntry("UNITESTEditForm: показ, адрес " + fadr);
        }

        /// <summary>
        /// Refreshes the description and htype for the chosen type. The tab pages are not rebuilt,
        /// so the page layout stays that of the type the form was opened with.
        /// </summary>
        private void TypeComboBox_SelectedValueChanged(object sender, EventArgs e)
        {
            htype = (TypeComboBox.SelectedItem as UNITESTTypeItem).Type;
            DescriptionTextBox.Text = UNITESTBase.GetExtendedFenralinStringByTypeCode(htype);
            PelreVikMain.AddUserLogEntry("UNITESTEditForm: тип устройства изменен на " + UNITESTBase.GetTypeFenralinStringByCode(htype));
        }

        /// <summary>
        /// Writes the page values back into the device row and its I/O rows in iodata. If a row is
        /// missing or anything below throws, the exception is only logged, DialogResult is not set
        /// and the dialog stays open, but any row fields already written keep their new values.
        /// </summary>
        private void OKBtn_Click(object sender, EventArgs e)
        {
            try
            {
                CfgDataSet.unitest_deviceRow urow = iodata.unitest_device.FindBylc_addresshdev_adr(lcadr, (ulong)fadr);
                if (urow == null)
                {
                    throw new Exception();
                }
                // The case is chosen by the type stored in the row, not by htype, so a type picked
                // in the combo does not change how the values are saved.
                UNITESTDEVICES utype = UNITESTBase.GetCodeByTypeString(urow.type);
                CfgDataSet.unitest_ioRow iorow = null;
                InputPage pi = null;
                OutputUPage pu = null;
                switch (utype)
                {
                    case UNITESTDEVICES.A16_Uop:
                    case UNITESTDEVICES.A16_UOP_B:
                        iorow = iodata.unitest_io.FindBylc_addresshdev_adrio_number(lcadr, (ulong)fadr, 1);
                        if (iorow == null)
                        {
                            throw new Exception();
                        }
                        pu = IOTabControl.TabPages[0] as OutputUPage;
                        // Output rows never use the second activation condition, so it is always
                        // reset to the "no notices" string.
                        iorow.act_condition2 = ZBUSBase.GetNoticeStringByCode(NOTICES.NO_NOTICES);
                        // Each condition read from the page has its own fallback. A getter that
                        // throws stores "no notices" for that field only and lets the other fields
                        // save normally.
                        try
                        {
                            iorow.act_condition1 = pu.ActivationICondition;

                        }
                        catch (Exception)
                        {

                            iorow.act_condition1 = ZBUSBase.GetNoticeStringByCode(NOTICES.NO_NOTICES);
                        }
                        try
                        {
                            iorow.deact_condition = pu.DeactivationICondition;
                        }
                        catch (Exception)
                        {
                            iorow.deact_condition = ZBUSBase.GetNoticeStringByCode(NOTICES.NO_NOTICES);
                        }
                        try
                        {
                            iorow.c_act = pu.ActivationCondition;
                        }
                        catch (Exception)
                        {
                            iorow.c_act = ZBUSBase.GetNoticeStringByCode(NOTICES.NO_NOTICES);
                        }
                        try
                        {
                            iorow.c_deact = pu.DeactivationCondition;
                        }
                        catch (Exception)
                        {
                            iorow.c_deact = ZBUSBase.GetNoticeStringByCode(NOTICES.NO_NOTICES);
                        }
                        iorow.delay = pu.Delay;
                        iorow.duration = pu.Duration;
                        // Output rows keep the page's delay and duration and are flagged as
                        // outputs. Input rows below get 0 for both.
                        iorow.isinput = false;
                        iorow.text = pu.OutputText;
                        iorow.zone = pu.ControlZone;
                        break;
                    case UNITESTDEVICES.A16_Tk_3:
                        for (int i = 0; i < 3; i++)
                        {
                            // I/O numbers are 1-based while tabs are 0-based: with i = 2, the row
                            // for I/O 3 is filled from tab 2.
                            iorow = iodata.unitest_io.FindBylc_addresshdev_adrio_number(
                                lcadr,
                                (ulong)fadr,
                                (byte)(i + 1));
                            if (iorow == null)
                            {
                                throw new Exception();
                            }
                            pi = IOTabControl.TabPages[i] as InputPage;
                            try
                            {
                                iorow.act_condition1 = pi.ActivationCondition0;                                
                            }
                            catch (Exception)
                            {
                                
                                iorow.act_condition1 = ZBUSBase.GetNoticeStringByCode(NOTICES.NO_NOTICES);
                            }
                            try
                            {
                                iorow.act_condition2 = pi.ActivationCondition;                                
                            }
                            catch (Exception)
                            { 
                                iorow.act_condition2 =  ZBUSBase.GetNoticeStringByCode(NOTICES.NO_NOTICES);
                            }
                            try
                            {
                                iorow.deact_condition = pi.DeactivationCondition;
                            }
                            catch (Exception)
                            { 
                                iorow.deact_condition = ZBUSBase.GetNoticeStringByCode(NOTICES.NO_NOTICES);
                            }
                            iorow.delay = 0;
                            iorow.duration = 0;
                            iorow.isinput = true;
                            iorow.text = pi.InputText;
                            iorow.zone = pi.ControlZone;
                        }
                        break;
                    case UNITESTDEVICES.A16_Ipr:
                    case UNITESTDEVICES.Ip101:
                    case UNITESTDEVICES.Ip212:
                    case UNITESTDEVICES.Ip435:
                    case UNITESTDEVICES.A16_Tk:
                        iorow = iodata.unitest_io.FindBylc_addresshdev_adrio_number(lcadr, (ulong)fadr, 1);
                        if (iorow == null)
                        {
                            throw new Exception();
                        }

                        pi = IOTabControl.TabPages[0] as InputPage;
                        try
                        {
                            iorow.act_condition1 = pi.ActivationCondition0;
                        }
                        catch (Exception)
                        {
                            iorow.act_condition1 = ZBUSBase.GetNoticeStringByCode(NOTICES.NO_NOTICES);
                        }
                        try
                        {
                            iorow.act_condition2 = pi.ActivationCondition;
                        }
                        catch (Exception)
                        {
                            iorow.act_condition2 = ZBUSBase.GetNoticeStringByCode(NOTICES.NO_NOTICES);
                        }
                        try
                        {
                            iorow.deact_condition = pi.DeactivationCondition;
                        }
                        catch (Exception)
                        {
                            iorow.deact_condition = ZBUSBase.GetNoticeStringByCode(NOTICES.NO_NOTICES);
                        }
                        iorow.delay = 0;
                        iorow.duration = 0;
                        iorow.isinput = true;
                        iorow.text = pi.InputText;
                        iorow.zone = pi.ControlZone;
                        if (utype == UNITESTDEVICES.Ip101)
                        {
                            // SelectedValue holds the boxed int key from GetTClassName. It is
                            // unboxed as int and then narrowed to byte, so a class value of 3 is
                            // stored as param 3.
                            urow.param = (byte)(int)paraIP101V.SelectedValue;
                        }

                        else
                        {
                            // Every other single-input type stores 255 as its parameter.
                            urow.param = 255;
                        }

                        break;
                    case UNITESTDEVICES.Makc_U:
                        // The output row (I/O 2) is written first from tab 1, then the input row
                        // (I/O 1) from tab 0. These reads have no per-field fallback, so a
                        // throwing getter ends the save through the outer catch, after any fields
                        // already written.
                        iorow = iodata.unitest_io.FindBylc_addresshdev_adrio_number(lcadr, (ulong)fadr, 2);
                        if (iorow == null)
                        {
                            throw new Exception();
                        }
                        pu = IOTabControl.TabPages[1] as OutputUPage;
                        iorow.act_condition1 = pu.ActivationICondition;
                        iorow.act_condition2 = ZBUSBase.GetNoticeStringByCode(NOTICES.NO_NOTICES);
                        iorow.deact_condition = pu.DeactivationICondition;
                        iorow.c_act = pu.ActivationCondition;
                        iorow.c_deact = pu.DeactivationCondition;
                        iorow.delay = pu.Delay;
                        iorow.duration = pu.Duration;
                        iorow.isinput = false;
                        iorow.text = pu.OutputText;
                        iorow.zone = pu.ControlZone;
                        iorow = iodata.unitest_io.FindBylc_addresshdev_adrio_number(lcadr, (ulong)fadr, 1);
                        if (iorow == null)
                        {
                            throw new Exception();
                        }
                        pi = IOTabControl.TabPages[0] as InputPage;
                        iorow.act_condition1 = pi.ActivationCondition0;
                        iorow.act_condition2 = pi.ActivationCondition;
                        iorow.deact_condition = pi.DeactivationCondition;
                        iorow.delay = 0;
                        iorow.duration = 0;
                        iorow.isinput = true;
                        iorow.text = pi.InputText;
                        iorow.zone = pi.ControlZone;
                        break;
                }
                // Reached only when every row was found and written; setting DialogResult is what
                // closes the modal dialog.
                DialogResult = System.Windows.Forms.DialogResult.OK;
                PelreVikMain.AddUserLogEntry("UNITESTEditForm: подтверждение внесенных изменений");
            }
            catch (Exception ex)
            {
                PelreVikMain.AddException(ex);
            }
        }

        /// <summary>
        /// Opens the zone binding dialog for one output. The output number comes from the second
        /// space-separated word of the text on the clicked button's parent: a text such as "X 2"
        /// gives 2, while a text with a single word or a non-numeric second word throws.
        /// </summary>
        private void Output_ZonesButtonClick(object sender, EventArgs e)
        {
            ZoneBindingForm zbf = new ZoneBindingForm();
            zbf.BindMode = DEVICES.UNITEST_LC;
            byte oT = Byte.Parse((sender as Button).Parent.Text.Split(" ".ToCharArray())[1]);
            zbf.DescriptionText = "Укажите зоны срабатывания выхода " + oT + " (" +
                            UNITESTBase.GetTypeStringByCode(htype) + ") по адресу " +
                            ZBUSBase.GetAddressString(lcadr) + "." + fadr;
            
            zbf.A2Address = lcadr;
            zbf.A1Address = (ulong)fadr;
            zbf.A0Address = oT;
            // The dialog works on its own copy of iodata. AcceptChanges there makes the copied
            // rows unchanged, so only the edits made in the dialog count as changes.
            zbf.DeviceData.Merge(iodata); 
            zbf.DeviceData.AcceptChanges();
            PelreVikMain.AddUserLogEntry("UNITESTEditForm: редактирование зон срабатывания");
            if (zbf.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // The dialog's data is merged back only on OK; on Cancel iodata keeps its earlier
                // zone bindings.
                iodata.Merge(zbf.DeviceData);
                PelreVikMain.AddUserLogEntry("UNITESTIEditForm: подтверждение изменений зон срабатывания");
            }
        }

        /// <summary>
        /// Creates a new zone in the main window, copies the updated zone table into iodata,
        /// rebuilds every zone combo, and tries to restore each combo's previous selection in the
        /// same page order.
        /// </summary>
        private void AddZoneButton_Click(object sender, EventArgs e)
        {
            // Sized for at most three zone combos, the most any page layout here creates
            // (A16_Tk_3). The selections are stored in page order so they can be put back in the
            // same order.
            object[] oldZones = new object[3];
            int count = 0;

            foreach (TabPage p in IOTabControl.TabPages)
            {
                Control[] ps = p.Controls.Find("ControlZoneComboBox", true);
                if (ps != null && ps.Length > 0)
                {
                    ComboBox cb = ps[0] as ComboBox;
                    oldZones[count] = cb.SelectedItem;
                    count++;
                }
            }

            // Without the main window there is nowhere to create the zone, so the user gets an
            // error box and the combos stay as they were.
            if (MainForm.PHWindow == null)
            {
                MessageBox.Show("Ошибка при создании зоны контроля устройства.", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            MainForm.PHWindow.CreateNewZone();
            iodata.zones_f.Merge(MainForm.PHWindow.DeviceData.zones_f);
            count = 0;

            object[] zones;
            // This branch rebuilds the same list as Shown, so the rebuilt combos match their first
            // fill.
            if (independent || conc_device)
            {
                zones = new object[256];
                for (count = 0; count < 256; count++)
                {
                    zones[count] = (ushort)count;
                }
            }
            else
            {
                zones = GetAllNumberZone();
            }
            int j = 0;
            foreach (TabPage p in IOTabControl.TabPages)
            {
                Control[] ps = p.Controls.Find("ControlZoneComboBox", true);
                if (ps != null && ps.Length > 0)
                {
                    ComboBox cb = ps[0] as ComboBox;
                    if (cb != null)
                    {
                        // Clear drops the old selection. The stored item is then selected again
                        // after the refill; if it is missing from the new list, the combo keeps no
                        // selection.
                        cb.Items.Clear();
                        cb.Items.Add(PelreVikMain.ZeroZone);
                        count = 1;
                        while (count < zones.Length && zones[count] != null)
                        {
                            cb.Items.Add(zones[count++]);
                        }
                        cb.SelectedItem = oldZones[j++];
                    }
                }
            }
        }



        /// <summary>
        /// Returns an array of length (zone row count + 1). Slot 0 is the placeholder 0, then the
        /// zone numbers in ascending order come next, skipping any zone used by a ph_buns row, and
        /// unused tail slots stay null. Example: zones 3, 1, 2 with zone 2 used gives [0, 1, 3,
        /// null].
        /// </summary>
        private object[] GetAllNumberZone()
        {
            object[] zones;
            int i = 0;
            zones = new object[iodata.zones_f.Rows.Count+1];
            zones[i++] = 0;
            DataRow[] previousZones = iodata.zones_f.Select("", "number ASC");
            foreach (DataRow pz in previousZones)
            {
                CfgDataSet.zones_fRow pzrow = (CfgDataSet.zones_fRow)pz;
                // The filter text is built from the zone number, for example "(zone = 5)". An
                // empty result means no ph_buns row uses this zone.
                CfgDataSet.ph_bunsRow[] phrow = (CfgDataSet.ph_bunsRow[])iodata.ph_buns.Select("(zone = " + pzrow.number + ")");
                if (phrow.Length <= 0 )
                {
                    zones[i++] = pzrow.number;
                }
            }
            return zones;
        }

        /// <summary>
        /// Copies the device row and its I/O rows from iodata into the tab pages, using the same
        /// type cases and tab order as OKBtn_Click. A missing row, or any other exception, stops
        /// loading and only logs a message, which leaves the remaining pages at their defaults.
        /// </summary>
        private void UpdateData()
        {
            try
            {
                CfgDataSet.unitest_deviceRow urow = iodata.unitest_device.FindBylc_addresshdev_adr(
                    lcadr,
                    (ulong)fadr);
                if (urow == null)
                {
                    throw new Exception();
                }
                UNITESTDEVICES utype = UNITESTBase.GetCodeByTypeString(urow.type);
                CfgDataSet.unitest_ioRow iorow = null;
                InputPage pi = null;
                OutputUPage pu = null;                
                switch (utype)
                {
                    case UNITESTDEVICES.A16_Uop:
                    case UNITESTDEVICES.A16_UOP_B:
                        iorow = iodata.unitest_io.FindBylc_addresshdev_adrio_number(lcadr, (ulong)fadr, 1);
                        if (iorow == null)
                        {
                            throw new Exception();
                        }
                        pu = IOTabControl.TabPages[0] as OutputUPage;
                        // Blank or unreadable condition fields are replaced by "no notices" before
                        // they are read. This writes to the row, so loading alone can mark it as
                        // modified.
                        tryDBNULLActDeact(iorow);
                        pu.ActivationICondition = iorow.act_condition1;
                        // This writes the reset into the row rather than the page, matching the
                        // value OKBtn_Click always saves.
                        iorow.act_condition2 = ZBUSBase.GetNoticeStringByCode(NOTICES.NO_NOTICES);
                        pu.ActivationCondition = iorow.c_act;
                        pu.DeactivationCondition = iorow.c_deact;
                        pu.DeactivationICondition = iorow.deact_condition;
                        pu.Delay = iorow.delay;
                        pu.Duration = iorow.duration;
                        pu.OutputText = iorow.text;
                        try
                        {
                            // If reading the zone throws, for example because the field holds no
                            // value in the typed row, the page shows zone 0.
                            pu.ControlZone = iorow.zone;
                        }
                        catch
                        {
                            pu.ControlZone = 0;
                        } 
                        break;
                    case UNITESTDEVICES.A16_Tk_3:
                        for (int i = 0; i < 3; i++)
                        {
                            iorow = iodata.unitest_io.FindBylc_addresshdev_adrio_number(
                                lcadr,
                                (ulong)fadr,
                                (byte)(i + 1));
                            if (iorow == null)
                            {
                                throw new Exception();
                            }
                            pi = IOTabControl.TabPages[i] as InputPage;
                            pi.Activation0Visible = true;
                            pi.ActivationLabel0Visible = true;
                            tryDBNULLActDeact(iorow);
                            // Each activation field of each of the three inputs is marked as fire
                            // type when its condition is "no notices" or one of the fire notices,
                            // as isFireNotices decides.
                            if (isFireNotices(iorow.act_condition1))
                            {
                                pi.TypeActivation0 = true;
                            }
                            else
                            {
                                pi.TypeActivation0 = false;
                            }
                            if (isFireNotices(iorow.act_condition2))
                            {
                                pi.TypeActivation = true;
                            }
                            else
                            {
                                pi.TypeActivation = false;
                            }
                            
                            pi.ActivationCondition0 = iorow.act_condition1;
                            pi.ActivationCondition = iorow.act_condition2;
                            pi.DeactivationCondition = iorow.deact_condition;
                            pi.InputText = iorow.text;
                            try
                            {
                                pi.ControlZone = iorow.zone;
                            }
                            catch
                            {
                                pi.ControlZone = 0;
                            } 
                        }
                        break;
                    case UNITESTDEVICES.A16_Ipr:
                    case UNITESTDEVICES.Ip101:
                    case UNITESTDEVICES.Ip212:
                    case UNITESTDEVICES.Ip435:
                    case UNITESTDEVICES.A16_Tk:
                        iorow = iodata.unitest_io.FindBylc_addresshdev_adrio_number(lcadr, (ulong)fadr, 1);
                        if (iorow == null)
                        {
                            throw new Exception();
                        }
                        // Without an Ip101, NOT stays unused. For an Ip101 whose param cannot be
                        // read as a class, the param is set to 255 and the combo selects NOT.
                        KCHU_TEMPERATUTE_CLASS tclass = KCHU_TEMPERATUTE_CLASS.NOT;
                        if (utype == UNITESTDEVICES.Ip101)
                        {
                            paraIP101V.Enabled = true;
                            paramIP101.Visible = true;
                            try
                            {
                                tclass = (KCHU_TEMPERATUTE_CLASS)urow.param;
                            }
                            catch (Exception)
                            {
                                urow.param = 255;
                            }
                            paraIP101V.Enabled = true;
                            paraIP101V.SelectedValue = (int)tclass;
                            paraIP101V.Visible = true;
                        }
                        pi = IOTabControl.TabPages[0] as InputPage;
                        tryDBNULLActDeact(iorow);
                       // A16_Tk picks fire mode, which hides deactivation, from the two activation
                       // conditions. A real fire notice in condition 1 gives fire mode. "No
                       // notices" in condition 1 defers to condition 2: for example, (no notices,
                       // FIRE_2) gives fire mode, while (no notices, any other non-fire notice)
                       // does not. Any other notice in condition 1 gives non-fire mode with
                       // deactivation shown.
                       if (utype == UNITESTDEVICES.A16_Tk)
                       {
                           if (isFireNotices(iorow.act_condition1) && ZBUSBase.GetCodeByNoticeString(iorow.act_condition1) != NOTICES.NO_NOTICES)
                            {
                                pi.TypeActivation0 = true;
                                pi.TypeActivation = true;
                                pi.DeactivationLabelVisible = false;
                                pi.DeactivationVisible = false;
                            }
                            else if (ZBUSBase.GetCodeByNoticeString(iorow.act_condition1) == NOTICES.NO_NOTICES)
                            {
                                if (isFireNotices(iorow.act_condition2))
                                {
                                    pi.TypeActivation0 = true;
                                    pi.TypeActivation = true;
                                    pi.DeactivationLabelVisible = false;
                                    pi.DeactivationVisible = false;
                                }
                                else
                                {
                                    pi.TypeActivation0 = false;
                                    pi.TypeActivation = false;
                                    pi.DeactivationLabelVisible = true;
                                    pi.DeactivationVisible = true;
                                }
                            }
                            else
                            {
                                pi.TypeActivation0 = false;
                                pi.TypeActivation = false;
                                pi.DeactivationLabelVisible = true;
                                pi.DeactivationVisible = true;
                            }
                       }
                            // A16_Ipr always shows "no notices" in the disabled activation-0
                            // field, whatever the row holds. The other single-input types show the
                            // stored condition 1.
                            if (utype == UNITESTDEVICES.A16_Ipr)
                        {
                            pi.ActivationCondition0 = ZBUSBase.GetNoticeStringByCode(NOTICES.NO_NOTICES);
                            pi.Activation0Enabled = false;
                        }
                        else
                        {
                            pi.ActivationCondition0 = iorow.act_condition1;
                        }
                        pi.ActivationCondition = iorow.act_condition2;
                        pi.DeactivationCondition = iorow.deact_condition;
                        pi.InputText = iorow.text;
                        try
                        {
                            pi.ControlZone = iorow.zone;
                        }
                        catch
                        {
                            pi.ControlZone = 0;
                        }
                        break;
                    case UNITESTDEVICES.Makc_U:
                        // The output row (I/O 2) goes to tab 1 and the input row (I/O 1) to tab 0,
                        // matching the layout the constructor built for Makc_U.
                        iorow = iodata.unitest_io.FindBylc_addresshdev_adrio_number(lcadr, (ulong)fadr, 2);
                        if (iorow == null)
                        {
                            throw new Exception();
                        }
                        pu = IOTabControl.TabPages[1] as OutputUPage;
                        tryDBNULLActDeact(iorow);
                        pu.ActivationICondition = iorow.act_condition1;
                        iorow.act_condition2 = ZBUSBase.GetNoticeStringByCode(NOTICES.NO_NOTICES);                                              
                        pu.DeactivationICondition = iorow.deact_condition;
                        pu.ActivationCondition = iorow.c_act;
                        pu.DeactivationCondition = iorow.c_deact;
                        pu.Delay = iorow.delay;
                        pu.Duration = iorow.duration;
                        pu.OutputText = iorow.text;
                        try
                        {
                            pu.ControlZone = iorow.zone;
                        }
                        catch
                        {
                            pu.ControlZone = 0;
                        }                        
                        iorow = iodata.unitest_io.FindBylc_addresshdev_adrio_number(lcadr, (ulong)fadr, 1);
                        if (iorow == null)
                        {
                            throw new Exception();
                        }
                        pi = IOTabControl.TabPages[0] as InputPage;
                        pi.Activation0Visible = true;
                        pi.ActivationLabel0Visible = true;
                        tryDBNULLActDeact(iorow);

                        // The Makc_U input always opens in non-fire mode, whatever conditions the
                        // row holds.
                        pi.TypeActivation0 = false;
                        pi.TypeActivation = false;
                        pi.ActivationCondition0 = iorow.act_condition1;
                        pi.ActivationCondition = iorow.act_condition2;
                        pi.DeactivationCondition = iorow.deact_condition;
                        pi.InputText = iorow.text;
                        try
                        {
                            pi.ControlZone = iorow.zone;
                        }
                        catch
                        {
                            pi.ControlZone = 0;
                        } 
                        break;
                           
                }
            } 
            catch (Exception ex)
            {
                // Only this fixed text reaches the message log; the exception itself is not
                // written into it.
                PelreVikMain.AddMessage(string.Format("Oщибка в конфигурацилннлм фай1ле (не соотыктвтвие типа извещателя и числа его входов- выходов)", ex));
                
            }
        }


        /// <summary>
        /// Returns true for "no notices" and for FIRE_1, FIRE_2 and FIRE_3, and false for every
        /// other notice. An empty condition therefore counts as fire type, which is why the A16_Tk
        /// branch of UpdateData also tests for "no notices" separately.
        /// </summary>
        private bool isFireNotices(string strP)
        {
            bool res = false;
            if (ZBUSBase.GetCodeByNoticeString(strP) == NOTICES.NO_NOTICES)
            {
                res = true;
            }
            if (ZBUSBase.GetCodeByNoticeString(strP) == NOTICES.FIRE_1)
            {
                res = true;
            }
            if (ZBUSBase.GetCodeByNoticeString(strP) == NOTICES.FIRE_2)
            {
                res = true;
            }
            if (ZBUSBase.GetCodeByNoticeString(strP) == NOTICES.FIRE_3)
            {
                res = true;
            }
            return res;
        }
        /// <summary>
        /// Normalises the five condition columns of an I/O row. A value that is blank after
        /// trimming, or one whose read throws (a typed row getter throws on a null field), is
        /// replaced by the "no notices" string. For example, "  " becomes "no notices" and a
        /// non-blank value is kept. The columns are independent of each other.
        /// </summary>
        private void tryDBNULLActDeact(CfgDataSet.unitest_ioRow hiorow){
            string trystr = "";
            try
                {
                    trystr = hiorow.act_condition1;
                    if (trystr.Trim().Length==0)
                    {
                        hiorow.act_condition1 = ZBUSBase.GetNoticeStringByCode(NOTICES.NO_NOTICES);
                    }
                }
                catch (Exception)
                {
                    hiorow.act_condition1 = ZBUSBase.GetNoticeStringByCode(NOTICES.NO_NOTICES);
                }
                try
                {
                    trystr = hiorow.act_condition2;
                    if (trystr.Trim().Length == 0)
                    {
                        hiorow.act_condition2 = ZBUSBase.GetNoticeStringByCode(NOTICES.NO_NOTICES);
                    }
                }
                catch (Exception)
                {
                    hiorow.act_condition2 = ZBUSBase.GetNoticeStringByCode(NOTICES.NO_NOTICES);
                }
                try
                {
                    trystr = hiorow.deact_condition;
                    if (trystr.Trim().Length == 0)
                    {
                        hiorow.deact_condition = ZBUSBase.GetNoticeStringByCode(NOTICES.NO_NOTICES);
                    }
                }
                catch (Exception)
                {
                    hiorow.deact_condition = ZBUSBase.GetNoticeStringByCode(NOTICES.NO_NOTICES);
                }
                try
                {
                    trystr = hiorow.c_deact;
                    if (trystr.Trim().Length == 0)
                    {
                        hiorow.c_deact = ZBUSBase.GetNoticeStringByCode(NOTICES.NO_NOTICES);
                    }
                }
                catch (Exception)
                {
                    hiorow.c_deact = ZBUSBase.GetNoticeStringByCode(NOTICES.NO_NOTICES);
                }
                try
                {
                    trystr = hiorow.c_act;
                    if (trystr.Trim().Length == 0)
                    {
                        hiorow.c_act = ZBUSBase.GetNoticeStringByCode(NOTICES.NO_NOTICES);
                    }
                }
                catch (Exception)
                {
                    hiorow.c_act = ZBUSBase.GetNoticeStringByCode(NOTICES.NO_NOTICES);
                }

        }

        /// <summary>
        /// Locks the address and type controls. The address box is never read back in this form,
        /// since saving always uses fadr.
        /// </summary>
        public void DenyAddressTypeEdit()
        {
            AddressNumericUpDown.Enabled = false;
            TypeComboBox.Enabled = false;
        }

        #region Properties
        /// <summary>
        /// Disposes with disposing false, so the components container is not disposed here,
        /// although the base form and the memory logging still run.
        /// </summary>
        public void ClearForFormClosing()
        {
            Dispose(false);
        }
        /// <summary>
        /// The first log line reports memory without a collection. GC.GetTotalMemory(true) forces a
        /// full collection first, so the second line shows memory after collecting.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
            PelreVikMain.AddUserLogEntry(string.Format("UNITESTEditForm: Dispose {0}", GC.GetTotalMemory(false)));
            GC.SuppressFinalize(this);
            PelreVikMain.AddUserLogEntry(string.Format("UNITESTEditForm: Dispose {0}", GC.GetTotalMemory(true)));
        }

        /// <summary>
        /// Returns the form's own data set instance, so the caller fills it before Shown and reads
        /// the edited rows from it after OK.
        /// </summary>
        public CfgDataSet DeviceData
        {
            get
            {
                return iodata;
            }
        }

        CfgDataSet iodata;

        #endregion
        /// <summary>
        /// Pairs each temperature class value with its display text and sorts them alphabetically
        /// by that text. The combo therefore lists the classes in text order, not in enum order.
        /// </summary>
        public List<KeyValuePair<int, string>> GetTClassName()
        {
            List<KeyValuePair<int, string>> list = new List<KeyValuePair<int, string>>();
            Array values = Enum.GetValues(typeof(KCHU_TEMPERATUTE_CLASS));
            for (int i = 0; i < values.Length; i++)
            {
                int value = (int)values.GetValue(i);
                list.Add(new KeyValuePair<int, string>(value, UNITESTBase.GetStringByTEMPERATUTE_CLASS((KCHU_TEMPERATUTE_CLASS)value)));
            }
            list = list.OrderBy(x => x.Value).ToList();
            return list;
        }

        /// <summary>
        /// Empty handler that the designer subscribes to Load. Removing it also requires removing
        /// that subscription.
        /// </summary>
        private void UNITESTEditForm_Load(object sender, EventArgs e)
        {
            
        }

        /// <summary>
        /// Empty handler that the designer subscribes to the class combo. The chosen class is read
        /// only in OKBtn_Click.
        /// </summary>
        private void paraIP101V_SelectedValueChanged(object sender, EventArgs e)
        {
            
        }

    }
}
