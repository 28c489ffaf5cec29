/*
 * Edits which zones one device is bound to, and with what condition, extinguishing duration and
 * start variant, working directly on the rows of the CfgDataSet exposed as DeviceData. The caller
 * sets BlockMode, then BindMode (which trims the list columns to the mode), the address values and
 * the dataset contents before showing the form. The Shown handler lists the zones and calls
 * UpdateData to tick those that already have a binding row. Ticking or unticking a zone adds or
 * deletes a binding row, while a right-click on a ticked row floats a hidden combo box or numeric
 * editor over the clicked cell; leaving it or pressing Enter writes the value back through
 * SaveCondition, which ends in UpdateData redrawing the list from the dataset.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ZBUS;

namespace PelreVik
{
    public partial class ZoneBindingForm : Form
    {
        /// <summary>
        /// Kind of binding edited in the FEM_* modes (BLOCKING, ACTUATING or NOTIFICATION); it
        /// picks which of three tables UpdateData, SaveCondition and ZonesListView_ItemChecked read
        /// and write.
        /// </summary>
        private ZoneType blockmode;

        /// <summary>
        /// Must be assigned before BindMode, because the BindMode setter reads it to decide whether
        /// the condition column is dropped.
        /// </summary>
        public ZoneType BlockMode
        {
            get { return blockmode; }
            set { blockmode = value; }
        }

        /// <summary>
        /// Device kind chosen through BindMode; every handler below switches on it to pick the
        /// binding table and the editable columns.
        /// </summary>
        private DEVICES mode;

        /// <summary>
        /// Besides storing the mode, the setter reshapes the form by narrowing it and deleting list
        /// columns the mode does not edit. Columns are deleted on every assignment, so a second
        /// assignment in a trimming mode removes further columns or throws once index 4 no longer
        /// exists.
        /// </summary>
        public DEVICES BindMode
        {
            get { return mode; }
            set
            {
                mode = value;

                switch (mode)
                {
                    case DEVICES.FEM_GAS:
                    case DEVICES.FEM_WATER:
                    case DEVICES.FEM_FOAM:
                    case DEVICES.FEM_STORY:

                        Size = new Size(Width - 160, Height);

                        // Columns go from the highest index down: after RemoveAt(4) indices 0 to 3
                        // stay put, whereas removing 3 first would leave four columns and make
                        // RemoveAt(4) throw.
                        ZonesListView.Columns.RemoveAt(4);
                        ZonesListView.Columns.RemoveAt(3);
                        // For notification bindings the condition column goes too, leaving zone
                        // and description; the subitem at index 2 still exists on each row and
                        // UpdateData still writes it.
                        if (blockmode == ZoneType.NOTIFICATION)
                            ZonesListView.Columns.RemoveAt(2);

                        break;

                    case DEVICES.HOCHIKI_LC:
                    case DEVICES.UNITEST_LC:
                    case DEVICES.PH_OUTPUT_VOLTAGE:
                    case DEVICES.PH_OUTPUT_RELAY:

                        // These modes store only zone membership, so all three editable columns
                        // are removed and the list shows zone number and description.
                        Size = new Size(Width - 160, Height);

                        ZonesListView.Columns.RemoveAt(4);
                        ZonesListView.Columns.RemoveAt(3);
                        ZonesListView.Columns.RemoveAt(2);

                        break;

                    // Pump station 3 keeps condition and duration but not the start variant, so
                    // the form narrows by 80 px instead of 160.
                    case DEVICES.PUMP_STATION_3:
                        Size = new Size(Width - 80, Height);
                        ZonesListView.Columns.RemoveAt(4);

                        break;

                    // These modes keep all five columns and the designer size.
                    case DEVICES.PUMP_STATION_6:
                    case DEVICES.ZEUS_RELAY_BOARD_8:
                    case DEVICES.PH_E_ROUTER:
                    case DEVICES.ZEUS_LC:
                    case DEVICES.MODBUS_ADAPTER_RW:
                    case DEVICES.ZEUS_LOCAL_PANEL:
                    case DEVICES.PDP8_PANEL:
                    case DEVICES.FEM_AUTONOMOUS:
                        break;
                }
            }
        }

        /// <summary>
        /// Created empty in the constructor and never replaced; the Shown handler reads zones_f
        /// from it, so the caller must load it through DeviceData before showing the form, and all
        /// edits land in its rows.
        /// </summary>
        private readonly CfgDataSet binddata;
        public CfgDataSet DeviceData { get { return binddata; } }

        /// <summary>
        /// a2adr is part of the key in every binding table this form touches (mapt_address,
        /// lc_address, lc_adress, address or buns_address) and also picks the ph_buns row in the
        /// Shown handler.
        /// </summary>
        private ulong a2adr;

        public ulong A2Address
        {
            get { return a2adr; }
            set { a2adr = value; }
        }

        /// <summary>
        /// a1adr is read only by the HOCHIKI_LC, UNITEST_LC and output modes: as hdev_adr in the
        /// first two and, cast to byte, as io_num in the output modes, where values above 255 lose
        /// their high bits.
        /// </summary>
        private ulong a1adr;

        public ulong A1Address
        {
            get { return a1adr; }
            set { a1adr = value; }
        }

        /// <summary>
        /// a0adr is the output field of the HOCHIKI_LC and UNITEST_LC binding rows and no other
        /// mode reads it.
        /// </summary>
        private byte a0adr;

        public byte A0Address
        {
            get { return a0adr; }
            set { a0adr = value; }
        }

        /// <summary>
        /// Reads and writes the text of the prompt label above the list.
        /// </summary>
        public string DescriptionText
        {
            get { return DescriptionLabel.Text; }
            set { DescriptionLabel.Text = value; }
        }


        public ZoneBindingForm()
        {
            InitializeComponent();
            PumpStationConditionsComboBox.MouseWheel += MainForm.DisableAddresMouseWheel;
            ConditionsComboBox.MouseWheel += MainForm.DisableAddresMouseWheel;
            ExtDurationNumericUpDown.MouseWheel += MainForm.DisableAddresMouseWheel;
            StartVariantComboBox.MouseWheel += MainForm.DisableAddresMouseWheel;
            
            binddata = new CfgDataSet();

            // One PumpStationEventableNoticeItem per PUMP_STATION_NOTICES value, sorted by Text so
            // the drop-down lists entries alphabetically by display text rather than by enum
            // value.
            var pso = System.Linq.Enumerable.ToList(System.Linq.Enumerable.Cast<PUMP_STATION_NOTICES>(Enum.GetValues(typeof(PUMP_STATION_NOTICES))));
            List<PumpStationEventableNoticeItem> pslist = new List<PumpStationEventableNoticeItem>();
            for (int i = 0; i < pso.Count; i++)
                pslist.Add(new PumpStationEventableNoticeItem(pso[i]));
            pslist = pslist.OrderBy(c => c.Text).ToList();
                
            // Binding with ValueMember Notice is what lets the click handler set SelectedValue as
            // a PUMP_STATION_NOTICES value; the Text of the chosen item is the string
            // SaveCondition later stores.
            PumpStationConditionsComboBox.DataSource = pslist;
            PumpStationConditionsComboBox.DisplayMember = "Text";
            PumpStationConditionsComboBox.ValueMember = "Notice";
            // Starts on NO_NOTICES, the same value the click handler falls back to when a cell
            // cannot be turned into a code.
            PumpStationConditionsComboBox.SelectedValue = PUMP_STATION_NOTICES.NO_NOTICES;

            // Same construction for the FEM_* condition list, using FIRE_EVENTABLE_NOTICES_OUT and
            // FireEventableNoticeItemOut.
            var data = System.Linq.Enumerable.ToList(System.Linq.Enumerable.Cast<FIRE_EVENTABLE_NOTICES_OUT>(Enum.GetValues(typeof(FIRE_EVENTABLE_NOTICES_OUT))));

            List<FireEventableNoticeItemOut> list = new List<FireEventableNoticeItemOut>();
            for (int i = 0; i < data.Count; i++)
                list.Add(new FireEventableNoticeItemOut(data[i]));
            list = list.OrderBy(c => c.Text).ToList();

            ConditionsComboBox.DataSource = list;
            ConditionsComboBox.DisplayMember = "Text";
            ConditionsComboBox.ValueMember = "Notice";
            ConditionsComboBox.SelectedValue = FIRE_EVENTABLE_NOTICES_OUT.NO_NOTICES;
        }

        /// <summary>
        /// Fills the list when the form appears, so BindMode, BlockMode, the addresses and
        /// DeviceData must already be set by then. Rows are added unticked and ItemChecked is
        /// attached only afterwards, so adding them creates no binding rows; UpdateData then ticks
        /// the bound zones.
        /// </summary>
        private void ZoneBindingForm_Shown(object sender, EventArgs e)
        {
            // All zones_f rows ordered by number; each becomes one list row whose first subitem is
            // the zone number, which every other handler parses back with ushort.Parse.
            DataRow[] zones = binddata.zones_f.Select("", "number ASC");

            bool addentry;

            foreach (DataRow row in zones)
            {
                var zone = (CfgDataSet.zones_fRow)row;

                addentry = true;

                // For pump stations the zone recorded on the ph_buns row found by A2Address is
                // left out. Example: if that row has zone 7, every zone except 7 is listed; with
                // no such row all zones are listed.
                if ((BindMode == DEVICES.PUMP_STATION_3) || (BindMode == DEVICES.PUMP_STATION_6))
                {
                    var thf = binddata.ph_buns.FindByaddress(A2Address);
                    if (thf != null)
                    if (thf.zone == zone.number)
                        addentry = false;
                }

                if (addentry)
                {
                    // Five subitems are created whatever the mode, so indices 2 to 4 exist even
                    // where BindMode removed the matching columns, and UpdateData can write
                    // SubItems[2] in every mode.
                    var item = new ListViewItem(new string[]{zone.number.ToString(), zone.text, "", "", ""}) {Checked = false, Name = zone.number.ToString()};
                    var z = item;
                    ZonesListView.Items.Add(z);
                }
            }

            ZonesListView.ItemChecked += ZonesListView_ItemChecked;

            UpdateData();
        }

        /// <summary>
        /// Keeps each floating editor 5 px narrower than the column it covers, e.g. a condition
        /// column dragged to 190 px gives 185 px combo boxes. BindMode removes columns only from
        /// the end, so indices 2 to 4 still mean the designer's columns.
        /// </summary>
        private void ZonesListView_ColumnWidthChanged(object sender, ColumnWidthChangedEventArgs e)
        {
            if (e.ColumnIndex == 2)
            {
                ConditionsComboBox.Width = ConditionColumn.Width - 5;
                PumpStationConditionsComboBox.Width = ConditionColumn.Width - 5;
            }

            if (e.ColumnIndex == 3)
                ExtDurationNumericUpDown.Width = ExtDurationColumnHeader.Width - 5;

            if (e.ColumnIndex == 4)
                StartVariantComboBox.Width = StartColumnHeader.Width - 5;
        }

        /// <summary>
        /// Right-click editing opens an editor only on a ticked row, since an unticked zone has no
        /// binding row and SaveCondition would throw when it looks one up.
        /// </summary>
        private void ZonesListView_MouseClick(object sender, MouseEventArgs e)
        {
            if(e.Button != MouseButtons.Right) return;
            
            var item = ZonesListView.GetItemAt(e.X, e.Y);
            var rect = Rectangle.Empty;

            if (item == null || !item.Checked) return;

            var subItem = item.GetSubItemAt(e.X, e.Y);
            // The subitem's position in the row serves as the column index, which matches because
            // columns are removed only from the end; a click on no subitem yields -1, which
            // matches no case.
            int columnIndex = item.SubItems.IndexOf(subItem);

            switch(columnIndex)
            {
                case 2:
                    switch (mode)
                    {

                        case DEVICES.FEM_GAS:
                        case DEVICES.FEM_WATER:
                        case DEVICES.FEM_FOAM:
                        case DEVICES.FEM_STORY:

                            // The row rectangle is in list coordinates; adding the list's Location
                            // converts it to form coordinates, because the editors are children of
                            // the form, not of the list.
                            rect = ZonesListView.GetItemRect(item.Index);
                            ZonesListView.EnsureVisible(item.Index);

                            // Left edge is 4 px plus the row's X, the list's X and the zone and
                            // description widths: with designer widths 65 and 135, rect.X 0 and
                            // the list at (12, 25), x = 4 + 0 + 12 + 65 + 135 = 216, and y is the
                            // row's Y plus 25.
                            ConditionsComboBox.Location = new Point(4 + rect.X +  ZonesListView.Location.X + ZonesColumn.Width + ZoneDescriptionColumn.Width,
                                                               rect.Y +  ZonesListView.Location.Y);
                            try
                            {
                                // The cell holds display text; GetCodeByNoticeString turns it back
                                // into a code that is cast to the list's enum, and any exception
                                // from that lookup falls back to NO_NOTICES.
                                ConditionsComboBox.SelectedValue = (FIRE_EVENTABLE_NOTICES_OUT)ZBUSBase.GetCodeByNoticeString(item.SubItems[2].Text);
                            }
                            catch
                            {
                                ConditionsComboBox.SelectedValue = FIRE_EVENTABLE_NOTICES_OUT.NO_NOTICES;
                            }

                            // A code that matches none of the list's Notice values leaves
                            // SelectedValue null, so it is reset to NO_NOTICES as well.
                            if (ConditionsComboBox.SelectedValue == null)
                                ConditionsComboBox.SelectedValue = FIRE_EVENTABLE_NOTICES_OUT.NO_NOTICES;

                            // Made visible and focused so that its Leave event, which saves and
                            // hides it, fires when the user clicks elsewhere.
                            ConditionsComboBox.Visible = true;
                            ConditionsComboBox.Focus();

                            break;

                        // Same placement for pump stations using the pump-station list; column 2
                        // here shows conditionDopText, which SaveCondition fills from this list's
                        // display Text.
                        case DEVICES.PUMP_STATION_6:
                        case DEVICES.PUMP_STATION_3:

                            rect = ZonesListView.GetItemRect(item.Index);
                            ZonesListView.EnsureVisible(item.Index);

                            PumpStationConditionsComboBox.Location = new Point(4 + rect.X +  ZonesListView.Location.X + ZonesColumn.Width + ZoneDescriptionColumn.Width,
                                                               rect.Y +  ZonesListView.Location.Y);
                            try
                            {
                                PumpStationConditionsComboBox.SelectedValue = (PUMP_STATION_NOTICES)ZBUSBase.GetCodeByNoticeString(item.SubItems[2].Text);
                            }
                            catch
                            {
                                PumpStationConditionsComboBox.SelectedValue = PUMP_STATION_NOTICES.NO_NOTICES;
                            }

                            if (PumpStationConditionsComboBox.SelectedValue == null)
                                PumpStationConditionsComboBox.SelectedValue = PUMP_STATION_NOTICES.NO_NOTICES;

                            PumpStationConditionsComboBox.Visible = true;
                            PumpStationConditionsComboBox.Focus();

                            break;

                        case DEVICES.ZEUS_RELAY_BOARD_8:
                        case DEVICES.PH_E_ROUTER:
                        case DEVICES.ZEUS_LC:
                        case DEVICES.MODBUS_ADAPTER_RW:
                        case DEVICES.ZEUS_LOCAL_PANEL:
                        case DEVICES.PDP8_PANEL:
                        case DEVICES.FEM_AUTONOMOUS:

                            break;
                        case DEVICES.HOCHIKI_LC:
                        case DEVICES.UNITEST_LC:
                        case DEVICES.PH_OUTPUT_VOLTAGE:
                        case DEVICES.PH_OUTPUT_RELAY:

                            break;
                    }
                    break;

                case 3:
                    switch (mode)
                    {

                        case DEVICES.ZEUS_RELAY_BOARD_8:
                        case DEVICES.PH_E_ROUTER:
                        case DEVICES.ZEUS_LC:
                        case DEVICES.MODBUS_ADAPTER_RW:
                        case DEVICES.ZEUS_LOCAL_PANEL:
                        case DEVICES.PDP8_PANEL:
                        case DEVICES.FEM_AUTONOMOUS:

                            break;

                        case DEVICES.FEM_GAS:
                        case DEVICES.FEM_WATER:
                        case DEVICES.FEM_FOAM:
                        case DEVICES.FEM_STORY:

                            // The FEM_* modes here and the four membership-only modes below had
                            // column 3 removed by BindMode; a click resolving to it throws a bare
                            // Exception.
                            throw new Exception();

                        case DEVICES.HOCHIKI_LC:
                        case DEVICES.UNITEST_LC:
                        case DEVICES.PH_OUTPUT_VOLTAGE:
                        case DEVICES.PH_OUTPUT_RELAY:

                            throw new Exception();

                        // Duration editor goes after the zone, description and condition columns:
                        // 4 + 0 + 12 + 65 + 135 + 190 = 406 px with designer widths and rect.X 0.
                        case DEVICES.PUMP_STATION_6:
                        case DEVICES.PUMP_STATION_3:
                            ushort zone1 = ushort.Parse(item.SubItems[0].Text);
                            var buz1 = binddata.buns_zones.FindBybuns_addresszone(a2adr, zone1);

                            var start_ext_allowed1 = true;

                            if (start_ext_allowed1)
                            {
                                rect = ZonesListView.GetItemRect(item.Index);
                                ZonesListView.EnsureVisible(item.Index);

                                ExtDurationNumericUpDown.Location = new Point(4 + rect.X + ZonesListView.Location.X +
                                                                            ZonesColumn.Width +
                                                                            ZoneDescriptionColumn.Width +
                                                                            ConditionColumn.Width,
                                                                            rect.Y + ZonesListView.Location.Y);
                                // The cell was filled from ext_duration by UpdateData; the editor
                                // accepts only 1 to 255, so a stored duration of 0 would make this
                                // assignment throw.
                                ExtDurationNumericUpDown.Value = decimal.Parse(item.SubItems[3].Text);
                                ExtDurationNumericUpDown.Visible = true;
                                ExtDurationNumericUpDown.Focus();
                            }

                            break;
                    }
                    break;

                case 4:

                    switch (mode)
                    {

                        case DEVICES.ZEUS_RELAY_BOARD_8:
                        case DEVICES.PH_E_ROUTER:
                        case DEVICES.ZEUS_LC:
                        case DEVICES.MODBUS_ADAPTER_RW:
                        case DEVICES.ZEUS_LOCAL_PANEL:
                        case DEVICES.FEM_AUTONOMOUS:
                        case DEVICES.PDP8_PANEL:

                            break;

                        case DEVICES.FEM_GAS:
                        case DEVICES.FEM_WATER:
                        case DEVICES.FEM_FOAM:
                        case DEVICES.FEM_STORY:

                            throw new Exception();

                        case DEVICES.HOCHIKI_LC:
                        case DEVICES.UNITEST_LC:
                        case DEVICES.PH_OUTPUT_VOLTAGE:
                        case DEVICES.PH_OUTPUT_RELAY:

                            throw new Exception();

                        case DEVICES.PUMP_STATION_6:
                        case DEVICES.PUMP_STATION_3:
                            // The start variant can be edited only when the zone's binding row is
                            // absent or has a condition other than EVENT_INPUT_ACTIVE; otherwise
                            // the right-click does nothing.
                            ushort zone = ushort.Parse(item.SubItems[0].Text);
                            var buz = binddata.buns_zones.FindBybuns_addresszone(a2adr, zone);

                            var start_ext_allowed = true;

                            if (buz != null)
                                if (ZBUSBase.GetCodeByNoticeString(buz.condition) ==  NOTICES.EVENT_INPUT_ACTIVE)
                                    start_ext_allowed = false;

                            if (start_ext_allowed)
                            {
                                rect = ZonesListView.GetItemRect(item.Index);
                                ZonesListView.EnsureVisible(item.Index);

                                // Placed after four columns: 4 + 0 + 12 + 65 + 135 + 190 + 90 =
                                // 496 px with designer widths and rect.X 0.
                                StartVariantComboBox.Location = new Point(4 + rect.X + ZonesListView.Location.X + ZonesColumn.Width +
                                                                ZoneDescriptionColumn.Width + ConditionColumn.Width + ExtDurationColumnHeader.Width,
                                                                rect.Y + ZonesListView.Location.Y);
                                // Cell text "Все" selects index 0 and any other text selects index
                                // 1.
                                StartVariantComboBox.SelectedIndex = item.SubItems[4].Text == "Все" ? 0 : 1;
                                StartVariantComboBox.Visible = true;
                                StartVariantComboBox.Focus();
                            }

                            break;
                    }
                    break;
            }
        }

        /// <summary>
        /// Shared Leave handler of the three combo boxes: the start-variant combo saves column 4,
        /// the two condition combos save column 2, and SaveCondition's mode switch decides which
        /// condition combo is read. All three are hidden, whichever lost focus.
        /// </summary>
        private void UsersComboBox_Leave(object sender, EventArgs e)
        {
            if((sender as ComboBox).Name == "StartVariantComboBox")
                SaveCondition(4);
            else
               SaveCondition(2);

            StartVariantComboBox.Visible = false;

            ConditionsComboBox.Visible = false;
            PumpStationConditionsComboBox.Visible = false;
        }

        /// <summary>
        /// Saves the duration through index 3 and hides the editor when focus moves away.
        /// </summary>
        private void ExtDurationNumericUpDown_Leave(object sender, EventArgs e)
        {
            SaveCondition(3);

            ExtDurationNumericUpDown.Visible = false;
        }

        /// <summary>
        /// Escape hides all three combo boxes without calling SaveCondition; Enter saves the same
        /// way as Leave and then hides them.
        /// </summary>
        private void UsersComboBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            switch(e.KeyChar)
            {
                case (char)Keys.Escape:
                    ConditionsComboBox.Visible = false;
                    PumpStationConditionsComboBox.Visible = false;
                    StartVariantComboBox.Visible = false;
                    break;

                case (char)Keys.Enter:
                    if ((sender as ComboBox).Name == "StartVariantComboBox")
                        SaveCondition(4);
                    else 
                        SaveCondition(2);

                    ConditionsComboBox.Visible = false;
                    PumpStationConditionsComboBox.Visible = false;
                    StartVariantComboBox.Visible = false;
                    break;
            }
        }

        /// <summary>
        /// Same Escape and Enter handling for the duration editor, saving through index 3.
        /// </summary>
        private void ExtDurationNumericUpDown_KeyPress(object sender, KeyPressEventArgs e)
        {
            switch(e.KeyChar)
            {
                case (char)Keys.Escape:
                    ExtDurationNumericUpDown.Visible = false;
                    break;

                case (char)Keys.Enter:
                    SaveCondition(3);

                    ExtDurationNumericUpDown.Visible = false;
                    break;
            }
        }

        #region Misc

        /// <summary>
        /// Writes the value of the editor for column index (2 condition, 3 duration, 4 start
        /// variant) into the binding row of the list row under that editor, then redraws with
        /// UpdateData. Only FEM_* and pump-station modes write anything, FEM_* only for index 2,
        /// and a missing binding row throws a bare Exception.
        /// </summary>
        private void SaveCondition(int index)
        {
            int x = 0;
            int y = 0;
            ListViewItem item = null;
            ushort zone = 0;

            switch (mode)
            {
                case DEVICES.FEM_GAS:
                case DEVICES.FEM_WATER:
                case DEVICES.FEM_FOAM:
                case DEVICES.FEM_STORY:

                    if (index == 2)
                    {
                        // The editor does not remember its row, so the row is found by hit-testing
                        // its centre in list coordinates. Example: a 121 x 21 combo at (216, 60)
                        // has centre (276, 70), which is (264, 45) in a list at (12, 25). The
                        // editor must still lie over the row it was opened on, or HitTest returns
                        // no item.
                        x = ConditionsComboBox.Location.X + ConditionsComboBox.Width / 2;
                        y = ConditionsComboBox.Location.Y + ConditionsComboBox.Height / 2;

                        item = ZonesListView.HitTest(x - ZonesListView.Location.X, y - ZonesListView.Location.Y).Item;
                        zone = ushort.Parse(item.SubItems[0].Text);

                        switch(blockmode)
                        {
                            case ZoneType.BLOCKING:

                                var bz = binddata.mapt_blocks.FindBymapt_addresszone_number(a2adr, zone);
                                if (bz == null) throw new Exception();

                                // The display Text of the chosen entry is stored as condition;
                                // UpdateData shows it in column 2 and the click handler parses it
                                // back with GetCodeByNoticeString.
                                bz.condition = (ConditionsComboBox.SelectedItem as FireEventableNoticeItemOut).Text;

                                break;

                            case ZoneType.ACTUATING:

                                var az = binddata.mapt_zones.FindBymapt_addresszone_number(a2adr, zone);
                                if (az == null) throw new Exception();

                                az.condition = (ConditionsComboBox.SelectedItem as FireEventableNoticeItemOut).Text;

                                break;

                            case ZoneType.NOTIFICATION:

                                var nz = binddata.mapt_notification.FindBymapt_addresszone_number(a2adr, zone);
                                if (nz == null) throw new Exception();

                                nz.condition = (ConditionsComboBox.SelectedItem as FireEventableNoticeItemOut).Text;

                                break;
                        }
                    }
                    break;

                case DEVICES.ZEUS_RELAY_BOARD_8:
                case DEVICES.PH_E_ROUTER:
                case DEVICES.ZEUS_LC:
                case DEVICES.MODBUS_ADAPTER_RW:
                case DEVICES.ZEUS_LOCAL_PANEL:
                case DEVICES.PDP8_PANEL:
                case DEVICES.FEM_AUTONOMOUS:

                    break;

                case DEVICES.PUMP_STATION_6:
                case DEVICES.PUMP_STATION_3:

                    if (index == 2)
                    {
                        x = PumpStationConditionsComboBox.Location.X + PumpStationConditionsComboBox.Width / 2;
                        y = PumpStationConditionsComboBox.Location.Y + PumpStationConditionsComboBox.Height / 2;

                        item = ZonesListView.HitTest(x - ZonesListView.Location.X, y - ZonesListView.Location.Y).Item;
                        zone = ushort.Parse(item.SubItems[0].Text);

                        var bz = binddata.buns_zones.FindBybuns_addresszone(a2adr, zone);
                        if (bz == null) throw new Exception();
                        // Pump rows keep two strings: conditionDopText gets the display Text shown
                        // in column 2, and condition gets TextOne, the string the start-variant
                        // check compares with EVENT_INPUT_ACTIVE.
                        bz.conditionDopText = (PumpStationConditionsComboBox.SelectedItem as PumpStationEventableNoticeItem).Text;
                        bz.condition = (PumpStationConditionsComboBox.SelectedItem as PumpStationEventableNoticeItem).TextOne;
                    }
                    else if (index == 3)
                    {
                        x = ExtDurationNumericUpDown.Location.X + ExtDurationNumericUpDown.Width / 2;
                        y = ExtDurationNumericUpDown.Location.Y + ExtDurationNumericUpDown.Height / 2;

                        item = ZonesListView.HitTest(x - ZonesListView.Location.X, y - ZonesListView.Location.Y).Item;
                        zone = ushort.Parse(item.SubItems[0].Text);

                        var bz = binddata.buns_zones.FindBybuns_addresszone(a2adr, zone);
                        if (bz == null) throw new Exception();

                        // The byte cast keeps the value because the editor is limited to 1..255.
                        bz.ext_duration = (byte)ExtDurationNumericUpDown.Value;

                    }
                    else if (index == 4)
                    {
                        x = StartVariantComboBox.Location.X + StartVariantComboBox.Width / 2;
                        y = StartVariantComboBox.Location.Y + StartVariantComboBox.Height / 2;

                        item = ZonesListView.HitTest(x - ZonesListView.Location.X, y - ZonesListView.Location.Y).Item;
                        zone = ushort.Parse(item.SubItems[0].Text);

                        var bz = binddata.buns_zones.FindBybuns_addresszone(a2adr, zone);
                        if (bz == null) throw new Exception();

                        // start_all is true only for index 0, the "Все" entry; UpdateData shows it
                        // back as "Все" or "ОПН1".
                        bz.start_all = StartVariantComboBox.SelectedIndex == 0 ? true : false;
                    }

                    break;

                case DEVICES.HOCHIKI_LC:
                case DEVICES.UNITEST_LC:
                case DEVICES.PH_OUTPUT_VOLTAGE:
                case DEVICES.PH_OUTPUT_RELAY:

                    break;
            }

            // Runs even when no branch above wrote anything, so the edited cell always shows the
            // stored value again.
            UpdateData();
        }

        /// <summary>
        /// Rebuilds the tick state and cell texts of every listed zone from the dataset, so the
        /// list reflects the tables rather than what the editors last showed.
        /// </summary>
        private void UpdateData()
        {
            // Detached while ticks are set here; otherwise each item.Checked change would re-enter
            // ZonesListView_ItemChecked, adding or deleting rows and calling UpdateData again.
            ZonesListView.ItemChecked -= ZonesListView_ItemChecked;

            foreach (ListViewItem item in ZonesListView.Items)
            {
                ushort zone = ushort.Parse(item.SubItems[0].Text);

                switch (mode)
                {
                    #region

                    case DEVICES.FEM_GAS:
                    case DEVICES.FEM_WATER:
                    case DEVICES.FEM_FOAM:
                    case DEVICES.FEM_STORY:

                        var mz = binddata.mapt_zones.FindBymapt_addresszone_number(a2adr, zone);
                        var mb = binddata.mapt_blocks.FindBymapt_addresszone_number(a2adr, zone);
                        var mn = binddata.mapt_notification.FindBymapt_addresszone_number(a2adr, zone);

                        switch (blockmode)
                        {
                            // A zone with an actuating row cannot stay a blocking zone: if mz
                            // exists, any blocking row for it is deleted and the zone leaves the
                            // list; otherwise the tick follows mb.
                            case ZoneType.BLOCKING:
                                if (mz == null)
                                    if (mb != null)
                                    {
                                        item.Checked = true;
                                        item.SubItems[2].Text = mb.condition;
                                    }
                                    else
                                    {
                                        item.Checked = false;
                                        item.SubItems[2].Text = "";
                                    }
                                else
                                {
                                    if (mb != null)
                                        mb.Delete();
                                    ZonesListView.Items.Remove(item);
                                }
                                break;

                            // Mirror rule: a zone with a blocking row loses its actuating row, if
                            // any, and leaves the list; otherwise the tick follows mz.
                            case ZoneType.ACTUATING:

                                if (mb == null)
                                    if (mz != null)
                                    {
                                        item.Checked = true;
                                        item.SubItems[2].Text = mz.condition;
                                    }
                                    else
                                    {
                                        item.Checked = false;
                                        item.SubItems[2].Text = "";
                                    }
                                else
                                {
                                    if (mz != null)
                                        mz.Delete();
                                    ZonesListView.Items.Remove(item);
                                }
                                break;

                            case ZoneType.NOTIFICATION:

                                // Notification rows are independent of the blocking and actuating
                                // tables, so no zone is removed here.
                                if (mn != null)
                                {
                                    item.Checked = true;
                                    item.SubItems[2].Text = mn.condition;
                                }
                                else
                                {
                                    item.Checked = false;
                                    item.SubItems[2].Text = "";
                                }

                                break;
                        }
                        break;

                    #endregion

                    #region

                    case DEVICES.HOCHIKI_LC:

                        // Rows here are keyed by a2adr, a1adr, a0adr and zone; a row only marks
                        // the zone as bound, so the condition cell is cleared.
                        var rhz = binddata.hochiki_zones.FindBylc_addresshdev_adroutputzone_number(a2adr, a1adr, a0adr, zone);
                        if (rhz == null)
                            item.Checked = false;
                        else
                            item.Checked = true;

                        item.SubItems[2].Text = "";

                        break;

                    #endregion

                    #region

                    case DEVICES.UNITEST_LC:

                        var ruz = binddata.unitest_zones.FindBylc_adresshdev_adroutputzone_number(a2adr, a1adr, a0adr, zone);
                        if (ruz == null)
                            item.Checked = false;
                        else
                            item.Checked = true;

                        item.SubItems[2].Text = "";

                        break;

                    #endregion

                    #region

                    case DEVICES.PH_OUTPUT_VOLTAGE:
                    case DEVICES.PH_OUTPUT_RELAY:

                        // Keyed by a2adr, a1adr cast to byte, and zone; e.g. an a1adr of 258 is
                        // looked up as io_num 2.
                        var rez = binddata.modules_zones.FindByaddressio_numzone_number(a2adr, (byte)a1adr, zone);
                        if (rez == null)
                            item.Checked = false;
                        else
                            item.Checked = true;

                        item.SubItems[2].Text = "";

                        break;

                    #endregion

                    #region

                    case DEVICES.PUMP_STATION_3:
                        var bz3 = binddata.buns_zones.FindBybuns_addresszone(a2adr, zone);
                        if (bz3 == null)
                        {
                            item.Checked = false;
                            item.SubItems[2].Text = "";
                            item.SubItems[3].Text = "";
                        }
                        else
                        {
                            item.Checked = true;
                            // A null conditionDopText, or an exception while reading it, makes the
                            // cell fall back to condition, and that copy is written into
                            // conditionDopText, so rows created without it get one during the
                            // redraw.
                            try
                            {
                                if (bz3.conditionDopText == null)
                                    throw new Exception();
                            }
                            catch (Exception) { bz3.conditionDopText = bz3.condition; }
                            item.SubItems[2].Text = bz3.conditionDopText;
                            item.SubItems[3].Text = bz3.ext_duration.ToString();
                        }

                        break;

                    #endregion

                    #region

                    case DEVICES.PUMP_STATION_6:

						var bz = binddata.buns_zones.FindBybuns_addresszone(a2adr, zone);
						
                        if (bz == null)
                        {
                            item.Checked = false;
                            item.SubItems[2].Text = "";
                            item.SubItems[3].Text = "";
                            item.SubItems[4].Text = "";
                        }
                        else
                        {
                            item.Checked = true;
                            try
                            {
                                if (bz.conditionDopText == null)
                                    throw new Exception();
                            }
                            catch (Exception) { bz.conditionDopText = bz.condition; }
                            item.SubItems[2].Text = bz.conditionDopText;
                            item.SubItems[3].Text = bz.ext_duration.ToString();
                            // Column 4 shows "Все" when start_all is true and "ОПН1" otherwise;
                            // the click handler maps "Все" back to index 0.
                            item.SubItems[4].Text = bz.start_all ? "Все" : "ОПН1";
                        }

                        break;

                    #endregion

                    case DEVICES.ZEUS_RELAY_BOARD_8:
                    case DEVICES.PH_E_ROUTER:
                    case DEVICES.ZEUS_LC:
                    case DEVICES.MODBUS_ADAPTER_RW:
                    case DEVICES.ZEUS_LOCAL_PANEL:
                    case DEVICES.PDP8_PANEL:
                    case DEVICES.FEM_AUTONOMOUS:
                        break;
                }
            }

            // Reattached only after the whole pass, so the next tick by the user is handled again.
            ZonesListView.ItemChecked += ZonesListView_ItemChecked;
        }

        /// <summary>
        /// Turns a user tick into a new binding row and an untick into deleting the existing one,
        /// then calls UpdateData, which may retick, untick or remove list rows under the rules
        /// there.
        /// </summary>
        private void ZonesListView_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            if (e.Item.Checked)
            {
                ushort zone = ushort.Parse(e.Item.SubItems[0].Text);

                switch (mode)
                {
                    #region

                    case DEVICES.FEM_GAS:
                    case DEVICES.FEM_WATER:
                    case DEVICES.FEM_FOAM:
                    case DEVICES.FEM_STORY:

                        switch (blockmode)
                        {
                            case ZoneType.BLOCKING:

                                var rzz = binddata.mapt_blocks.Newmapt_blocksRow();
                                // New rows start with the condition text that
                                // GetNoticeStringByCode gives for NOTICES.FIRE_2; the other two
                                // FEM_* tables below use the same default.
                                rzz.condition = ZBUSBase.GetNoticeStringByCode(NOTICES.FIRE_2);
                                rzz.mapt_address = a2adr;
                                rzz.zone_number = zone;

                                binddata.mapt_blocks.Addmapt_blocksRow(rzz);

                                break;

                            case ZoneType.ACTUATING:

                                var rmz = binddata.mapt_zones.Newmapt_zonesRow();
                                rmz.condition = ZBUSBase.GetNoticeStringByCode(NOTICES.FIRE_2);
                                rmz.mapt_address = a2adr;
                                rmz.zone_number = zone;

                                binddata.mapt_zones.Addmapt_zonesRow(rmz);

                                break;

                            case ZoneType.NOTIFICATION:

                                var rqz = binddata.mapt_notification.Newmapt_notificationRow();
                                rqz.condition = ZBUSBase.GetNoticeStringByCode(NOTICES.FIRE_2);
                                rqz.mapt_address = a2adr;
                                rqz.zone_number = zone;

                                binddata.mapt_notification.Addmapt_notificationRow(rqz);

                                break;
                        }
                        break;

                    #endregion

                    #region

                    case DEVICES.HOCHIKI_LC:

                        var rhz = binddata.hochiki_zones.Newhochiki_zonesRow();
                        rhz.hdev_adr = a1adr;
                        rhz.lc_address = a2adr;
                        rhz.output = a0adr;
                        rhz.zone_number = zone;

                        binddata.hochiki_zones.Addhochiki_zonesRow(rhz);

                        break;

                    #endregion

                    #region

                    case DEVICES.UNITEST_LC:

                        var ruz = binddata.unitest_zones.Newunitest_zonesRow();
                        ruz.hdev_adr = a1adr;
                        ruz.lc_adress = a2adr;
                        ruz.output = a0adr;
                        ruz.zone_number = zone;

                        binddata.unitest_zones.Addunitest_zonesRow(ruz);

                        break;

                    #endregion

                    #region

                    case DEVICES.PH_OUTPUT_VOLTAGE:
                    case DEVICES.PH_OUTPUT_RELAY:

                        var rez = binddata.modules_zones.Newmodules_zonesRow();
                        rez.address = a2adr;
                        rez.io_num = (byte)a1adr;
                        rez.zone_number = zone;

                        binddata.modules_zones.Addmodules_zonesRow(rez);

                        break;

                    #endregion

                    #region

                    case DEVICES.PUMP_STATION_3:

                        // Pump station 3 rows get duration 10 and start_all false but no
                        // conditionDopText, which UpdateData then copies from condition.
                        var bz3 = binddata.buns_zones.Newbuns_zonesRow();
                        bz3.buns_address = a2adr;
                        bz3.condition = ZBUSBase.GetNoticeStringByCode(NOTICES.FIRE_2);
                        bz3.ext_duration = 10;
                        bz3.start_all = false;
                        bz3.zone = zone;
                        
                        binddata.buns_zones.Addbuns_zonesRow(bz3);
                        
                        break;

                    #endregion

                    #region

                    case DEVICES.PUMP_STATION_6:

                        // Pump station 6 rows set conditionDopText directly and start with
                        // start_all true, shown as "Все".
                        var bz = binddata.buns_zones.Newbuns_zonesRow();
                        bz.buns_address = a2adr;
                        bz.condition = ZBUSBase.GetNoticeStringByCode(NOTICES.FIRE_2);
                        bz.conditionDopText = ZBUSBase.GetNoticeStringByCode(NOTICES.FIRE_2);
                        bz.ext_duration = 10;
                        bz.start_all = true;
                        bz.zone = zone;
						
                        binddata.buns_zones.Addbuns_zonesRow(bz);
						
                        break;

                    #endregion

                    case DEVICES.ZEUS_RELAY_BOARD_8:
                    case DEVICES.PH_E_ROUTER:
                    case DEVICES.ZEUS_LC:
                    case DEVICES.MODBUS_ADAPTER_RW:
                    case DEVICES.ZEUS_LOCAL_PANEL:
                    case DEVICES.PDP8_PANEL:
                    case DEVICES.FEM_AUTONOMOUS:
                        break;
                }

                // Redraws so the new row's default condition and duration appear in the row's
                // cells.
                UpdateData();
            }
            else
            {
                ushort zone = ushort.Parse(e.Item.SubItems[0].Text);

                switch (mode)
                {
                    #region

                    case DEVICES.FEM_GAS:
                    case DEVICES.FEM_WATER:
                    case DEVICES.FEM_FOAM:
                    case DEVICES.FEM_STORY:

                        switch (blockmode)
                        {
                            case ZoneType.BLOCKING:

                                var rrz = binddata.mapt_blocks.FindBymapt_addresszone_number(a2adr, zone);
                                // Unticking expects the row the tick stood for; if it is absent a
                                // bare Exception is thrown, and each mode below with a table does
                                // the same.
                                if (rrz == null) throw new Exception();
                                rrz.Delete();

                                break;

                            case ZoneType.ACTUATING:

                                var rtz = binddata.mapt_zones.FindBymapt_addresszone_number(a2adr, zone);
                                if (rtz == null) throw new Exception();
                                rtz.Delete();

                                break;

                            case ZoneType.NOTIFICATION:

                                var rvz = binddata.mapt_notification.FindBymapt_addresszone_number(a2adr, zone);
                                if (rvz == null) throw new Exception();
                                rvz.Delete();
                                
                                break;
                        }
                        break;

                    #endregion

                    #region

                    case DEVICES.HOCHIKI_LC:

                        var rxz = binddata.hochiki_zones.FindBylc_addresshdev_adroutputzone_number(a2adr, a1adr, a0adr, zone);
                        if (rxz == null) throw new Exception();
                        rxz.Delete();

                        break;

                    #endregion

                    #region

                    case DEVICES.UNITEST_LC:

                        var ryz = binddata.unitest_zones.FindBylc_adresshdev_adroutputzone_number(a2adr, a1adr, a0adr, zone);
                        if (ryz == null) throw new Exception();
                        ryz.Delete();

                        break;

                    #endregion

                    #region

                    case DEVICES.PH_OUTPUT_VOLTAGE:
                    case DEVICES.PH_OUTPUT_RELAY:

                        var rzz = binddata.modules_zones.FindByaddressio_numzone_number(a2adr, (byte)a1adr, zone);
                        if (rzz == null) throw new Exception();
                        rzz.Delete();


                        break;

                    #endregion

                    #region

                    // Both pump-station kinds share buns_zones keyed by a2adr and zone, so one
                    // lookup serves them.
                    case DEVICES.PUMP_STATION_6:
                    case DEVICES.PUMP_STATION_3:


                        var raz = binddata.buns_zones.FindBybuns_addresszone(a2adr, zone);
                        if (raz == null) throw new Exception();
                        raz.Delete();


                        break;

                    #endregion

                    case DEVICES.ZEUS_RELAY_BOARD_8:
                    case DEVICES.PH_E_ROUTER:
                    case DEVICES.ZEUS_LC:
                    case DEVICES.MODBUS_ADAPTER_RW:
                    case DEVICES.ZEUS_LOCAL_PANEL:
                    case DEVICES.PDP8_PANEL:
                    case DEVICES.FEM_AUTONOMOUS:
                        break;
                }

                UpdateData();
            }
        }

        #endregion
    }
}
