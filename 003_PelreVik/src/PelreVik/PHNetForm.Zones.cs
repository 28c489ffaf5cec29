/*
 * Builds the zone, notification and reserve-panel parts of the panel configuration form from the
 * CfgDataSet in phdata. UpdateZones makes one ListView group per fire zone and fills it with items
 * made by CreateZoneItem, which turns a device type string and a packed address into a labelled,
 * iconed item. In the control view it also lists zones with no bound device in EmptyZonesListView.
 * GetNextZoneNumber finds the lowest free zone number, and UpdateAlarmZones fills the notification
 * list from the ariadna tables for the device at fulladr * 256 + 30. The remaining handlers add or
 * remove the reserve device at panel address + 30, dump the dataset to the console and close the
 * dialog.
 */
using System;
using ZBUS;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Drawing;
using System.Data;

namespace PelreVik
{
    public partial class PHNetForm : PHEForm
    {
        
       

        /// <summary>
        /// Rebuilds ZonesListView, EmptyZonesListView and the empty-zone controls from scratch for
        /// the current ZoneView. For each zone it queries the binding tables that belong to that
        /// view, so switching ZoneView and calling this again shows a different set of devices
        /// under the same zone groups. CreateZoneItem throws ArgumentException for an unknown
        /// device type, so one bad type string in any bound row stops the whole refresh with the
        /// lists already cleared.
        /// </summary>
        private void UpdateZones()
        {
            // Tracks whether the current zone got any item in the control view. It is set back to
            // true at the end of each zone, so the value never carries over to the next zone.
            bool noZones = true;
            string filter = "";
            // All three collections are cleared first, so repeated calls do not pile up items or
            // groups.
            EmptyZonesListView.Items.Clear();
            ZonesListView.Groups.Clear();
            ZonesListView.Items.Clear();

            // One group slot per zones_f row. The slots are filled in number order from the sorted
            // rows below, so zoneGroups[i] belongs to the i-th lowest zone number.
            ListViewGroup[] zoneGroups = new ListViewGroup[phdata.zones_f.Rows.Count];
            string header = null ;
            // Picks the word put into each group header. A ZoneView value not listed here leaves
            // header null, and string concatenation then treats it as empty.
            switch (ZoneView) {
                case ZONE_VIEWS.ACTIVATIONS_ZONES:
                    header = "срабатывания ";
                    break;
                case ZONE_VIEWS.BLOCK_ZONES:
                    header = "блокировки ";
                    break;
                case ZONE_VIEWS.CONTROL_ZONES:
                    header = "контроля ";
                    break;
            }

            // The empty filter selects every row, and the sort string orders them by zone number
            // ascending.
            DataRow[] zonesFSortedByNumber = phdata.zones_f.Select("", "number Asc");

            for (int i = 0; i < zoneGroups.Length; i++)
            {
                CfgDataSet.zones_fRow zonesf = zonesFSortedByNumber[i] as CfgDataSet.zones_fRow;
                // The group key is the zone number as text; the header reads "Зона <kind>
                // <number>: <zone text>".
                zoneGroups[i] = new ListViewGroup(zonesf.number.ToString(), "Зона " + header + zonesf.number.ToString() + ": " + zonesf.text);
                // Activation view: shows every device whose output is bound to this zone, read
                // from five binding tables in turn.
                if (ZoneView == ZONE_VIEWS.ACTIVATIONS_ZONES)
                {
                    filter = "zone_number = " + zonesf.number.ToString();

                    // mapt_zones rows carry only the binding; type, address and text come from the
                    // parent ph_mapt row.
                    CfgDataSet.mapt_zonesRow[] mZonesR = (CfgDataSet.mapt_zonesRow[])phdata.mapt_zones.Select(filter);
                    foreach (CfgDataSet.mapt_zonesRow m in mZonesR)
                    {
                        ZonesListView.Items.Add(CreateZoneItem(zoneGroups[i], m.ph_maptRow.modification, m.ph_maptRow.address, m.ph_maptRow.text));
                    }
                    
                    filter = "zone_number = " + zonesf.number.ToString();
                    CfgDataSet.hochiki_zonesRow[] hoZonesR = (CfgDataSet.hochiki_zonesRow[])phdata.hochiki_zones.Select(filter);
                    foreach (CfgDataSet.hochiki_zonesRow hochikiZone in hoZonesR)
                    {
                        // The address packs three fields into one ulong: loop address << 16,
                        // device address << 8, then the output number. For example lc_address 2,
                        // hdev_adr 5, output 3 gives 131072 + 1280 + 3 = 132355.
                        ZonesListView.Items.Add(CreateZoneItem(zoneGroups[i], hochikiZone.hochiki_ioRowParent.hochiki_devicesRowParent.type, (((ulong)hochikiZone.lc_address) << 16) + (((ulong)hochikiZone.hdev_adr) << 8) + hochikiZone.output, hochikiZone.hochiki_ioRowParent.text));
                    }

                    filter = "zone_number = " + zonesf.number.ToString();
                    CfgDataSet.unitest_zonesRow[] zonesRow = (CfgDataSet.unitest_zonesRow[])phdata.unitest_zones.Select(filter);
                    foreach (CfgDataSet.unitest_zonesRow row in zonesRow)
                    {
                        // Same three-field packing as the Hochiki rows, read from the unitest
                        // binding and its parent io and device rows.
                        ZonesListView.Items.Add(CreateZoneItem(zoneGroups[i],
                        row.unitest_ioRowParent.unitest_deviceRowParent.type,
                        (((ulong)row.lc_adress)<<16) + (((ulong)row.hdev_adr)<<8) + row.output,
                        row.unitest_ioRowParent.text));
                    }

                    filter = "zone_number = " + zonesf.number.ToString();
                    CfgDataSet.modules_zonesRow[] mdZonesRow = (CfgDataSet.modules_zonesRow[])phdata.modules_zones.Select(filter);
                    foreach (CfgDataSet.modules_zonesRow row in mdZonesRow)
                    {
                        // Module outputs use a two-field packing: module address << 8 plus the io
                        // number, so address 4, io 2 gives 1026.
                        ZonesListView.Items.Add(CreateZoneItem(
                            zoneGroups[i], 
                            row.ph_amout_ioRowParent.ph_amoutRow.modification, 
                            (((ulong)row.address)<<8) + (ulong)row.io_num,
                            row.ph_amout_ioRowParent.text));
                    }

                    // buns_zones uses a column named zone rather than zone_number, so this filter
                    // string differs from the others in this branch.
                    filter = "zone = " + zonesf.number.ToString();
                    CfgDataSet.buns_zonesRow[] bnsZonesRow = (CfgDataSet.buns_zonesRow[])phdata.buns_zones.Select(filter);
                    foreach (CfgDataSet.buns_zonesRow b in bnsZonesRow)
                    {
                        // The pump station row is looked up again by address only to read its
                        // modification string.
                        var adr = phdata.ph_buns.FindByaddress(b.buns_address);
                        // Only an exact match with the PUMP_STATION_6 type string is shown as that
                        // type; any other modification, including an empty one, is shown as
                        // PUMP_STATION_3.
                        if (adr.modification == ZBUSBase.GetTypeStringByCode(DEVICES.PUMP_STATION_6))
                        {
                            ZonesListView.Items.Add(CreateZoneItem(zoneGroups[i],
                            ZBUSBase.GetTypeStringByCode(DEVICES.PUMP_STATION_6),
                            b.buns_address,
                            b.ph_bunsRow.text));
                        }
                        else
                        {
                            ZonesListView.Items.Add(CreateZoneItem(zoneGroups[i],
                            ZBUSBase.GetTypeStringByCode(DEVICES.PUMP_STATION_3),
                            b.buns_address,
                            b.ph_bunsRow.text));
                        }
                    }

                }
                else if (ZoneView == ZONE_VIEWS.BLOCK_ZONES)
                {
                    // Block view lists only mapt_blocks bindings; nothing else is shown here and
                    // the empty-zone list stays empty.
                    filter = "zone_number = " + zonesf.number.ToString();
                    CfgDataSet.mapt_blocksRow[] bZonesR = (CfgDataSet.mapt_blocksRow[])phdata.mapt_blocks.Select(filter);
                    foreach (CfgDataSet.mapt_blocksRow b in bZonesR)
                    {
                        ZonesListView.Items.Add(CreateZoneItem(zoneGroups[i], b.ph_maptRow.modification, b.ph_maptRow.address, b.ph_maptRow.text));
                    }
                }
                else
                {
                    // Every ZoneView other than activations and blocks ends up here and shows the
                    // devices whose own zone or control-zone column holds this zone number. Each
                    // table found sets noZones to false.
                    filter = "zone = " + zonesf.number.ToString();

                    CfgDataSet.ph_maptRow[] rows = (CfgDataSet.ph_maptRow[])phdata.ph_mapt.Select(filter);
                    foreach (CfgDataSet.ph_maptRow row in rows)
                    {
                        noZones = false;
                        ZonesListView.Items.Add(CreateZoneItem(zoneGroups[i], row.modification, row.address, row.text));
                    }

                    filter = "zone = " + zonesf.number.ToString();
                    CfgDataSet.hochiki_ioRow[] hrows = (CfgDataSet.hochiki_ioRow[])phdata.hochiki_io.Select(filter);
                    foreach (CfgDataSet.hochiki_ioRow row in hrows)
                    {
                        noZones = false;
                        ZonesListView.Items.Add(CreateZoneItem(zoneGroups[i], row.hochiki_devicesRowParent.type, (((ulong)row.lc_address) << 16) + (((ulong)row.hdev_adr) << 8) + row.io_number, row.text));
                    }

                    filter = "zone = " + zonesf.number.ToString();
                    CfgDataSet.unitest_ioRow[] urows = (CfgDataSet.unitest_ioRow[])phdata.unitest_io.Select(filter);
                    foreach (CfgDataSet.unitest_ioRow row in urows)
                    {
                        noZones = false;
                        ZonesListView.Items.Add(CreateZoneItem(zoneGroups[i], row.unitest_deviceRowParent.type, (((ulong)row.lc_address) << 16) + (((ulong)row.hdev_adr) << 8) + row.io_number, row.text));
                    }
                    // ph_amin stores its zone in numberZone; the same filter string is reused
                    // unchanged for ph_amout just below.
                    filter = "numberZone = " + zonesf.number.ToString();
                    CfgDataSet.ph_aminRow[] phaminrows = (CfgDataSet.ph_aminRow[])phdata.ph_amin.Select(filter);
                    foreach (CfgDataSet.ph_aminRow row in phaminrows)
                    {
                        noZones = false;
                        // Input modules always show as PH_INPUT, with the zone text rather than
                        // the device text as description.
                        ZonesListView.Items.Add(CreateZoneItem(zoneGroups[i], ZBUSBase.GetTypeStringByCode(ZBUS.DEVICES.PH_INPUT), row.address, row.textZone));
                    }

                    // Reuses the numberZone filter built for ph_amin, so ph_amout must have a
                    // column with that name.
                    CfgDataSet.ph_amoutRow[] phamourows = (CfgDataSet.ph_amoutRow[])phdata.ph_amout.Select(filter);
                    foreach (CfgDataSet.ph_amoutRow row in phamourows)
                    {
                        noZones = false;
                        ZonesListView.Items.Add(CreateZoneItem(zoneGroups[i], row.modification, row.address, row.textZone));
                    }

                    filter = "zone = " + zonesf.number.ToString();
                    CfgDataSet.ph_amin_ioRow[] phaminiorow = (CfgDataSet.ph_amin_ioRow[])phdata.ph_amin_io.Select(filter);
                    foreach (CfgDataSet.ph_amin_ioRow row in phaminiorow)
                    {
                        noZones = false;
                        // Input channels pack module address << 8 plus io_num, as in the
                        // activation view.
                        ZonesListView.Items.Add(CreateZoneItem(zoneGroups[i], ZBUSBase.GetTypeStringByCode(ZBUS.DEVICES.PH_INPUT), (((ulong)row.address) << 8) + ((ulong)row.io_num), row.text));
                    }


                    // Output channels are matched by controlZone, not by zone.
                    filter = "controlZone = " + zonesf.number.ToString();
                    CfgDataSet.ph_amout_ioRow[] ph_amoutiorow = (CfgDataSet.ph_amout_ioRow[])phdata.ph_amout_io.Select(filter);
                    foreach (CfgDataSet.ph_amout_ioRow row in ph_amoutiorow)
                    {
                        // The parent module supplies the modification string. A channel whose
                        // module row is not found adds no item and does not count toward the zone
                        // being non-empty.
                        CfgDataSet.ph_amoutRow ssd_amoutrow = phdata.ph_amout.FindByaddress(row.address);
                        if (ssd_amoutrow != null)
                        {
                            noZones = false;
                            ZonesListView.Items.Add(CreateZoneItem(zoneGroups[i], ssd_amoutrow.modification, (((ulong)row.address) << 8) + ((ulong)row.io_num), row.text));
                        }
                    }

                    filter = "zone = " + zonesf.number.ToString();
                    CfgDataSet.ph_bunsRow[] ph_bunsRow = (CfgDataSet.ph_bunsRow[])phdata.ph_buns.Select(filter);
                    foreach (CfgDataSet.ph_bunsRow row in ph_bunsRow)
                    {
                        noZones = false;
                        // As in the activation view, the modification decides between the two pump
                        // station types; anything not equal to the PUMP_STATION_6 string is shown
                        // as PUMP_STATION_3.
                        var adr = phdata.ph_buns.FindByaddress(row.address);
                        if (adr.modification == ZBUSBase.GetTypeStringByCode(DEVICES.PUMP_STATION_6))
                        {
                            ZonesListView.Items.Add(CreateZoneItem(zoneGroups[i], ZBUSBase.GetTypeStringByCode(DEVICES.PUMP_STATION_6), row.address, row.text));
                        }
                        else
                        {
                            ZonesListView.Items.Add(CreateZoneItem(zoneGroups[i], ZBUSBase.GetTypeStringByCode(DEVICES.PUMP_STATION_3), row.address, row.text));
                        }
                    }
                    
                    // A control zone with no device from any of the tables above is listed as
                    // empty. It is pre-checked so that the delete button acts on it by default,
                    // and its zone number is kept in Tag.
                    if (noZones)
                    {
                        EmptyZonesListView.Items.Add("Зона " + zonesf.number.ToString() + ": " + zonesf.text);
                        EmptyZonesListView.Items[EmptyZonesListView.Items.Count - 1].Checked = true;
                        EmptyZonesListView.Items[EmptyZonesListView.Items.Count - 1].Tag = zonesf.number;
                    }
                    // Reset for the next zone; without it one non-empty zone would hide every
                    // empty zone after it.
                    noZones = true;
                }
            }

            // The groups are attached after all items were created with references to them.
            ZonesListView.Groups.AddRange(zoneGroups);
            // Shows the zone count from the table, not the number of groups that got items.
            TotalZonesTextBox.Text = phdata.zones_f.Rows.Count.ToString();
            // The select-all box and the delete button are only usable while at least one empty
            // zone is listed.
            if (EmptyZonesListView.Items.Count > 0)
            {
                SelectAllEmptyZonesCheckBox.Enabled = true;
                SelectAllEmptyZonesCheckBox.CheckState = CheckState.Checked;
                DeleteEmptyZonesButton.Enabled = true;
            }
            else
            {
                SelectAllEmptyZonesCheckBox.Enabled = false;
                SelectAllEmptyZonesCheckBox.CheckState = CheckState.Unchecked;
                DeleteEmptyZonesButton.Enabled = false;
            }
        }

        /// <summary>
        /// Returns the lowest zone number not in use, counting from 1, or 0 when none can be given.
        /// A table with 255 rows returns 0 at once, and the loop below also gives 0 once the search
        /// would reach 256.
        /// </summary>
        private ushort GetNextZoneNumber()
        {
            // With no zones the first number is 1, without sorting anything.
            if (phdata.zones_f.Rows.Count == 0)
            {
                return 1;
            }
            if (phdata.zones_f.Rows.Count == 255)
            {
                return 0;
            }
            string filter = "";
            // Sorting by number lets the loop find a gap by comparing each value with its
            // position.
            DataRow[] zonesFSortedByNumber = phdata.zones_f.Select(filter, "number ASC");

            int i = 0;
            // The first row whose number differs from its 1-based position marks a gap. For
            // numbers 1, 2, 4 the check fails at i = 2 (4 is not 3), so 3 is returned. For 1, 2, 3
            // the loop ends with i = 3 and 4 is returned below.
            for (; i < zonesFSortedByNumber.Length; i++)
            {
                // The cell is unboxed as UInt16, so the number column has to hold UInt16 values or
                // the cast throws InvalidCastException.
                if ((UInt16)(zonesFSortedByNumber[i]["number"]) != (i + 1))
                {
                    return (UInt16)(i + 1);
                }
            }
            // No gap was found and i rows are already used; 255 or more means the next number
            // would go past 255, so 0 is returned instead.
            if ((UInt16)i >= 255)
            {
                return 0;
            }
            return  (UInt16)( i + 1);
        }


        /// <summary>
        /// Builds one two-column zone list item: a short model label plus the address text, and the
        /// description. The type string is tried as a ZBUS device first, then as a Hochiki device,
        /// then as a Unitest device. Hochiki and Unitest matches are filed under HOCHIKI_LC and
        /// UNITEST_LC, and a string none of them knows throws ArgumentException. The Tag gets the
        /// address scaled to a type-specific width for later lookups.
        /// </summary>
        private ListViewItem CreateZoneItem(ListViewGroup group, string devtype, ulong adr,string description)
        {
            DEVICES panel = ZBUSBase.GetCodeByTypeString(devtype);
            HOCHIKIDEVICES hochidev = HOCHIKIDEVICES.UNKNOWN;
            UNITESTDEVICES testdev = UNITESTDEVICES.UNKNOWN;
            // The fallback order matters: a string known to ZBUS never reaches the Hochiki or
            // Unitest lookup.
            if (panel == DEVICES.UNKNOWN)
            {
                hochidev = HOCHIKIBase.GetCodeByTypeString(devtype);
                if (hochidev == HOCHIKIDEVICES.UNKNOWN)
                {
                    testdev = UNITESTBase.GetCodeByTypeString (devtype );
                    if (testdev == UNITESTDEVICES.UNKNOWN)
                    {
                        throw new ArgumentException("Не удалось определить тип устройства");
                    }
                    panel = DEVICES.UNITEST_LC;
                }
                else
                {
                    panel = DEVICES.HOCHIKI_LC;
                }
            }
            
            
            // Both subitems are created empty up front so SubItems[0] and SubItems[1] can be
            // written directly below.
            ListViewItem item = new ListViewItem(new string[]{"",""});
            item.Group = group;
            // The item key combines the resolved device type string and the raw packed address,
            // for example "<type>_132355", so the same address under two types gives two keys.
            item.Name = ZBUSBase.GetTypeStringByCode(panel) + "_" + adr.ToString();
            item.SubItems[1].Text = description;
            item.Font = new Font("Segoe UI", 10f);
            // Each case sets the icon index, the model label and Tag. Tag scaling differs by type:
            // many cases multiply by 65536, some by 256, some keep the address. For example
            // FEM_FOAM at address 5 gets Tag 5 * 256 * 256 = 327680. Types not listed keep
            // ImageIndex unset, an empty label and a null Tag.
            switch(panel){
                case DEVICES.FEM_FOAM:
                    item.ImageIndex = 0;
                    item.SubItems[0].Text = "СП(Б)-П ";
                    item.Tag = adr*256 * 256;
                    break;
                case DEVICES.FEM_GAS:
                    item.ImageIndex = 10;
                    item.SubItems[0].Text = "СП(Б)-Г ";
                    item.Tag = adr * 256 * 256;
                    break;
                case DEVICES.FEM_STORY:
                    item.ImageIndex = 8;
                    item.SubItems[0].Text = "СБ-ЭП ";
                    item.Tag = adr * 256 * 256;
                    break;
                case DEVICES.FEM_WATER:
                    item.ImageIndex = 9;
                    item.SubItems[0].Text = "СП(Б)-В ";
                    item.Tag = adr * 256 * 256;
                    break;
                // Hochiki devices are split again by the Hochiki code found above. A code not
                // listed leaves the label empty and Tag null.
                case DEVICES.HOCHIKI_LC:
                    switch (hochidev)
                    {
                        case HOCHIKIDEVICES.CHQ_CP_HCP_E:
                            item.ImageIndex = 11;
                            item.SubItems[0].Text = "HCP-E ";
                            item.Tag = adr;
                            break;
                       case HOCHIKIDEVICES.ALG_E:
                            item.ImageIndex = 14;
                            item.SubItems[0].Text = "ALG-E ";
                            item.Tag = adr;
                            break;
                        case HOCHIKIDEVICES.ACB_E_ATG_E:
                            item.ImageIndex = 15;
                            item.SubItems[0].Text = "ACB-E(ATG-E) ";
                            item.Tag = adr;
                            break;
                        case HOCHIKIDEVICES.AIE_E:
                            item.ImageIndex = 13;
                            item.SubItems[0].Text = "AIE-E ";
                            item.Tag = adr;
                            break;
                        case HOCHIKIDEVICES.ACA_E:
                            item.ImageIndex = 12;
                            item.SubItems[0].Text = "ACA-E ";
                            item.Tag = adr;
                            break;
                        case HOCHIKIDEVICES.CHQ_AB:
                            item.ImageIndex = 16;
                            item.SubItems[0].Text = "CHQ-AB ";
                            item.Tag = adr * 256 ;
                            break;
                        case HOCHIKIDEVICES.CHQ_B:
                            item.ImageIndex = 19;
                            item.SubItems[0].Text = "CHQ-DSC ";
                            item.Tag = adr;
                            break;
                        case HOCHIKIDEVICES.CHQ_BS_WS:
                            item.ImageIndex = 23;
                            item.SubItems[0].Text = "CHQ-WS ";
                            item.Tag = adr * 256;
                            break;
                        case HOCHIKIDEVICES.CHQ_MZ:
                            item.ImageIndex = 22;
                            item.SubItems[0].Text = "CHQ-SZM ";
                            item.Tag = adr * 256;
                            break;
                        case HOCHIKIDEVICES.CHQ_R:
                            item.ImageIndex = 18;
                            item.SubItems[0].Text = "CHQ-DRC ";
                            item.Tag = adr;
                            break;
                        case HOCHIKIDEVICES.CHQ_S:
                            item.ImageIndex = 17;
                            item.SubItems[0].Text = "CHQ-DIM ";
                            item.Tag = adr * 256;
                            break;
                        case HOCHIKIDEVICES.CHQ_SIO:
                            item.ImageIndex = 21;
                            item.SubItems[0].Text = "CHQ-MRC ";
                            item.Tag = adr;
                            break;
                        case HOCHIKIDEVICES.CHQ_Z_IS:
                            item.ImageIndex = 20;
                            item.SubItems[0].Text = "CHQ-DZM ";
                            item.Tag = adr;
                            break;
                    }
                    break;
                // Every listed Unitest device scales the packed loop address by 65536.
                case DEVICES.UNITEST_LC:
                    switch (testdev)
                    {
                        case UNITESTDEVICES.A16_Ipr:
                            item.ImageIndex = 26;
                            item.SubItems[0].Text = "ИПР ";
                            item.Tag = adr * 256 * 256;
                            break;
                        case UNITESTDEVICES.A16_Tk:
                            item.ImageIndex = 29;
                            item.SubItems[0].Text = "ТК ";
                            item.Tag = adr * 256 * 256;
                            break;
                        case UNITESTDEVICES.A16_Tk_3:
                            item.ImageIndex = 30;
                            item.SubItems[0].Text = "ТК-3 ";
                            item.Tag = adr * 256 * 256;
                            break;
                        case UNITESTDEVICES.A16_Uop:
                            item.ImageIndex = 31;
                            item.SubItems[0].Text = "УОП ";
                            item.Tag = adr * 256 * 256;
                            break;
                        case UNITESTDEVICES.A16_UOP_B:
                            item.ImageIndex = 32;
                            item.SubItems[0].Text = "УОП-В ";
                            item.Tag = adr * 256 * 256;
                            break;
                        case UNITESTDEVICES.Ip212:
                            item.ImageIndex = 24;
                            item.SubItems[0].Text = "ДИП-СТ-А ";
                            item.Tag = adr * 256 * 256;
                            break;
                        case UNITESTDEVICES.Ip435:
                            item.ImageIndex = 25;
                            item.SubItems[0].Text = "ИПГ ";
                            item.Tag = adr * 256 * 256;
                            break;
                        case UNITESTDEVICES.Ip101:
                            item.ImageIndex = 27;
                            item.SubItems[0].Text = "ИПТ ";
                            item.Tag = adr * 256 * 256;
                            break;
                        // Makc_U sets no label, so its first column holds only the address text
                        // added below.
                        case UNITESTDEVICES.Makc_U:
                            item.ImageIndex = 28;
                            item.Tag = adr * 256 * 256;
                            break;
                            
                    }                    
                    break;
                // Address modules scale by 256.
                case DEVICES.PH_OUTPUT_RELAY:
                    item.ImageIndex = 1;
                    item.SubItems[0].Text = "АМ(р) ";
                    item.Tag = adr * 256 ;
                    break;
                case DEVICES.PH_OUTPUT_VOLTAGE:
                    item.ImageIndex = 3;
                    item.SubItems[0].Text = "АМ(п) ";
                    item.Tag = adr * 256;
                    break;
                case DEVICES.PH_INPUT:
                    item.ImageIndex = 2;
                    item.SubItems[0].Text = "АМ(в) ";
                    item.Tag = adr * 256;
                    break;
                // Both pump station types share icon 4 and scale by 65536.
                case DEVICES.PUMP_STATION_6:
                    item.ImageIndex = 4;
                    item.SubItems[0].Text = "БУНС-Н6 ";
                    item.Tag = adr * 256 * 256;
                    break;
                case DEVICES.PUMP_STATION_3:
                    item.ImageIndex = 4;
                    item.SubItems[0].Text = "БУНС-Н3 ";
                    item.Tag = adr * 256 * 256;
                    break;

            }

            // The address text from ZBUSBase is appended after the model label, which already ends
            // with a space.
            item.SubItems[0].Text += ZBUSBase.GetAddressString(adr);
            // The item text repeats the first column; the description is appended only when
            // non-empty, so there is no trailing space for an empty description.
            item.Text = item.SubItems[0].Text;
            if (description.Length > 0)
            {
                item.Text += " ";
                item.Text += item.SubItems[1].Text;
            }

            return item;
        }

        /// <summary>
        /// Refreshes the notification tab for the device at fulladr * 256 + 30. Only when that
        /// device exists and is an ARIADNA_PANEL are the controls enabled and filled: the post
        /// count, a combo of alarm zone numbers and one row per fire zone showing its bound alarm
        /// zone. In every other case the controls are disabled and the list stays empty.
        /// </summary>
        private void UpdateAlarmZones()
        {
            // Both handlers are detached while the controls are set from data, so these
            // assignments do not run the user-change handlers; they are attached again at the end.
            UseAriadnaCheckBox.CheckedChanged -= UseAriadnaCheckBox_CheckedChanged;
            PostNumericUpDown.ValueChanged -= PostNumericUpDown_ValueChanged;
            AriadnaListView.Items.Clear();

            // For fulladr 3 this gives 3 * 256 + 30 = 798, the same key used for the devices,
            // ariadna and ariadna_bind lookups below.
            ulong adr = fulladr * 256 + 30;
            CfgDataSet.devicesRow device = phdata.devices.FindByaddress(adr);
            if (device == null)
            {
                UseAriadnaCheckBox.Checked = false;
                PostNumericUpDown.Enabled = false;
                AriadnaListView.Enabled = false;
            }
            else
            {
                // A device of any other type at that address also leaves notification disabled.
                DEVICES panel = ZBUSBase.GetCodeByTypeString(device.type);
                if (panel != DEVICES.ARIADNA_PANEL)
                {
                    UseAriadnaCheckBox.Checked = false;
                    PostNumericUpDown.Enabled = false;
                    AriadnaListView.Enabled = false;
                }
                else
                {
                    UseAriadnaCheckBox.Checked = true;
                    PostNumericUpDown.Enabled = true;
                    AriadnaListView.Enabled = true;

                    // The ariadna row has to exist whenever the device is an ARIADNA_PANEL,
                    // because post_count is read from it without a null check.
                    CfgDataSet.ariadnaRow ariadna = phdata.ariadna.FindByaddress(adr);

                    string filter = "address = " + adr.ToString();
                    CfgDataSet.ariadna_bindRow[] bindings = (CfgDataSet.ariadna_bindRow[])phdata.ariadna_bind.Select(filter);
                    PostNumericUpDown.Value = ariadna.post_count;

                    AlarmZonesComboBox.Items.Clear();
                    // Each post provides eight alarm zones, numbered from 1 as bytes. With
                    // post_count 2 the combo holds 1 to 16.
                    object[] alarmzones = new object[ariadna.post_count * 8];
                    for (int i = 0; i < alarmzones.Length; i++)
                    {
                        alarmzones[i] = (byte)(i + 1);
                    }
                    AlarmZonesComboBox.Items.AddRange(alarmzones);

                    // Every fire zone gets a row in number order, whether or not it is bound.
                    DataRow[] zonesNumberSorted = phdata.zones_f.Select("", "number ASC");
                    foreach (DataRow zone in zonesNumberSorted)
                    {
                        CfgDataSet.zones_fRow zonesf = (CfgDataSet.zones_fRow)zone;
                        ListViewItem item = new ListViewItem(new string[] { zonesf.number.ToString(), zonesf.text,"" });
                        item.Name = zonesf.number.ToString();

                        // The binding is looked up by both the device address and the fire zone.
                        // Only the first match is shown; with none the third column stays empty.
                        filter = "(address = " + adr.ToString()+") AND (fire_zone = " + zonesf.number.ToString() +")";
                        bindings = (CfgDataSet.ariadna_bindRow[])phdata.ariadna_bind.Select(filter);
                        if (bindings != null && bindings.Length > 0)
                        {
                            item.SubItems[2].Text = bindings[0].alarm_zone.ToString();
                        }

                        AriadnaListView.Items.Add(item);
                    }
                }
            }

            UseAriadnaCheckBox.CheckedChanged += UseAriadnaCheckBox_CheckedChanged;
            PostNumericUpDown.ValueChanged += PostNumericUpDown_ValueChanged;
        }

        

        /// <summary>
        /// Public entry for creating a zone; it returns whatever CreateZone returns.
        /// </summary>
        public int CreateNewZone()
        {
            return CreateZone();
        }

        /// <summary>
        /// Removes every trailing asterisk from the window title, so an unsaved-changes marker at
        /// the end of the title goes away.
        /// </summary>
        public void ResetChanges()
        {
            this.Text = this.Text.TrimEnd("*".ToCharArray());
        }

        /// <summary>
        /// Dumps the whole dataset to the console.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            PrintDataSet(this.phdata, "PHForm data");
        }

        /// <summary>
        /// Writes each table, row state and column value of a DataSet to the console. A null
        /// dataset prints one "no data" line.
        /// </summary>
        private void PrintDataSet(DataSet ds, string name)
        {
            if (ds == null)
            {
                Console.WriteLine("-------" + name + ": no data---------");
                return;
            }
            Console.WriteLine("-------" + name + "----------------");
            foreach (DataTable table in ds.Tables)
            {
                Console.WriteLine("table \"" + table.TableName + "\":");
                for (int i = 0; i < table.Rows.Count; i++)
                {
                    DataRow row = table.Rows[i];
                    Console.WriteLine("--row " + i.ToString() + ": " + row.RowState.ToString());
                    foreach (DataColumn column in table.Columns)
                    {
                        // A deleted row throws DeletedRowInaccessibleException when its Current
                        // version is read, so its Original values are printed instead.
                        if (row.RowState == DataRowState.Deleted)
                        {
                            Console.WriteLine("----" + column.ColumnName + "=" + row[column.ColumnName, DataRowVersion.Original] + "; ");
                        }
                        else
                        {
                            Console.WriteLine("----" + column.ColumnName + "=" + row[column.ColumnName, DataRowVersion.Current] + "; ");
                        }
                    }
                }
            }
            Console.WriteLine("--------------------------------------------");
        }

        #region настройка параметров tcp вторичного резервного интерфейса

        /// <summary>
        /// Adds or removes the reserve device at panel address + 30. Checking creates the devices
        /// row if missing and, for E-panels, turns on the extra TCP fields. Unchecking asks for
        /// confirmation, clears the related IP fields and deletes the reserve device and TCP rows.
        /// Either way the form is marked changed.
        /// </summary>
        private void ResDevCheckBox_CheckedChanged(object sender, EventArgs e)
        {
           // Read before the branch; the cast assumes the combo's SelectedValue is a PH_CB_TYPE,
           // as bound in the constructor.
           var panelType = (ZBUS.PH_CB_TYPE)ModificationComboBox.SelectedValue;
            if (ResDevCheckBox.Checked)
            {
                // The reserve address is always the panel address plus 30, so panel 2 gets reserve
                // 32.
                ResDevTextBox.Text = (30 + (int)AddressNumericUpDown.Value).ToString();
                string type = ZBUSBase.GetTypeStringByCode(DEVICES.PHE_PANEL);
                // The reserve takes the main panel's type when the main row exists, and PHE_PANEL
                // otherwise.
                CfgDataSet.devicesRow row = phdata.devices.FindByaddress((UInt64)AddressNumericUpDown.Value);
                if (row != null)
                {
                    type = row.type;
                }
                // The neighbour grid shows the reserve cell with that type.
                MateDevicePanel.SetDevice(int.Parse(ResDevTextBox.Text), ZBUSBase.GetCodeByTypeString(type));
                CfgDataSet.devicesRow res_row = phdata.devices.FindByaddress(UInt64.Parse(ResDevTextBox.Text));
                if (res_row == null)
                {
                    // The row is only created if missing, so checking the box again does not add a
                    // duplicate.
                    res_row = phdata.devices.NewdevicesRow();
                    res_row.address = UInt64.Parse(ResDevTextBox.Text);
                    res_row.level_id = PH_MATE_ID_STRING;
                    res_row.type = type;
                    res_row.adapter_address = modbus_adapter_address;
                    phdata.devices.AdddevicesRow(res_row);
                    // AcceptChanges commits the new row at once, so it becomes Unchanged and a
                    // later RejectChanges does not remove it.
                    phdata.devices.AcceptChanges();
                }
                    // Включаем видимость текстбоксов настроек интерфейсов и выводим данные в них
                if (ZBUSBase.IsEPanel(panelType) || ZBUSBase.IsEPanel(panelType))
                {
                    // The main panel's TCP row is cached in b_tcp_row before the extra fields are
                    // enabled and filled.
                    b_tcp_row = phdata.tcp_ip.FindByaddress(DeviceAddress);
                    TcpInterfaceDopEnabled(true);
                    SetTcpValueDopDown(ipAddressControl1, label4, ipAddressControl4, groupBox2, label3, ipAddressControl3, label2, ipAddressControl2);
                }
                // rezPlatExist picks the OKBtnClick overload that also saves the reserve panel's
                // IP fields.
                rezPlatExist = true;
                PelreVikMain.AddUserLogEntry("PHNetForm: Создание резервной панели АППКП / АППКУП");                
            }
            else
            {
                // Declining restores the check and leaves the data as it was.
                DialogResult result = MessageBox.Show("Удалить резервный прибор ?", "Подтверждение", MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
                if (result != DialogResult.OK)
                {
                    // The handler is detached while the box is re-checked, otherwise setting
                    // Checked would run this method again.
                    ResDevCheckBox.CheckedChanged -= new System.EventHandler(this.ResDevCheckBox_CheckedChanged);
                    ResDevCheckBox.Checked = true;
                    ResDevCheckBox.CheckedChanged += new System.EventHandler(this.ResDevCheckBox_CheckedChanged);
                    return;
                }
                CfgDataSet.tcp_ipRow tcpRow = DeviceData.tcp_ip.FindByaddress((UInt64)(int)AddressNumericUpDown.Value);
                if (tcpRow != null)
                {
                    tcpRow.IPServiseAdres = "0.0.0.0";
                    tcpRow.AdjacentIP = "0.0.0.0";
                    phdata.tcp_ip.AcceptChanges();
                }
                // Both reserve rows are looked up by panel address + 30, the address created in
                // the checked branch.
                CfgDataSet.devicesRow devrow = DeviceData.devices.FindByaddress((UInt64)(30 + (int)AddressNumericUpDown.Value));
                CfgDataSet.tcp_ipRow tcp_row = DeviceData.tcp_ip.FindByaddress((UInt64)(30 + (int)AddressNumericUpDown.Value));
                if (devrow != null)
                {
                    // Delete only marks the rows; the AcceptChanges after it removes them from the
                    // tables for good, so the deletion cannot be rolled back.
                    devrow.Delete();
                    if (tcp_row != null)
                    {
                        tcp_row.Delete();
                    }
                    DeviceData.AcceptChanges();
                    // The neighbour grid cell is set to UNKNOWN so it shows no device.
                    MateDevicePanel.SetDevice(int.Parse(ResDevTextBox.Text), DEVICES.UNKNOWN);
                    PelreVikMain.AddUserLogEntry("PHNetForm: Удаление резервной панели АППКП / АППКУП");
                }
                
                if (ZBUSBase.IsEPanel(panelType) || ZBUSBase.IsEPanel(panelType))
                {
                    TcpInterfaceDopEnabled(false);                                        
                }
                
                rezPlatExist = false;
                TcpInterfaceDopEnabled(false);
            }
            
            // The reserve address box and its label follow the checkbox, including the case where
            // the user declined and returned early.
            ResDevTextBox.Visible = ResDevCheckBox.Checked;
            ResDevLabel.Visible = ResDevCheckBox.Checked;
            
            SetChanges();
        }
        #endregion

        /// <summary>
        /// Saves the form through OKBtnClick. When a reserve panel exists the overload also
        /// receives ipAddressControl4 and ipAddressControl2. A false result returns early and
        /// leaves the dialog open so the user can correct the values.
        /// </summary>
        private void OKBtn_Click(object sender, EventArgs e)
        {
            List<uint> broadcastList = new List<uint>();
            // Collects the broadcast addresses from phdata into broadcastList before validation.
            MainForm.AllbroadcastListForming(phdata, broadcastList);
            if (rezPlatExist)
            {
                if (!OKBtnClick(DeviceData, ipAddressControl1, ipMaskrdControl2, ipMaskrdControl3, numericUpDown1, numericUpDown2, ipAddressControl4, ipAddressControl2, broadcastList, sender, e)) return;
            }
            else
            {
                if (!OKBtnClick(DeviceData, ipAddressControl1, ipMaskrdControl2, ipMaskrdControl3, numericUpDown1, numericUpDown2, broadcastList, sender, e)) return;
            }

            // Setting DialogResult closes a form shown with ShowDialog and reports OK to the
            // caller.
            this.DialogResult = DialogResult.OK;
            PelreVikMain.AddUserLogEntry("PHNETForm: сохранение данных формы");
        }

        private void CancelBtn_Click(object sender, EventArgs e)
        {
            // Closes a modal form with Cancel; no data is written here.
            this.DialogResult = DialogResult.Cancel;
            PelreVikMain.AddUserLogEntry("PHNETForm: отказ от сохранение данных формы");
        }

    }

}
