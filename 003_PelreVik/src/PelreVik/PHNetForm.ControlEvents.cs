/*
 * Event handlers that keep the panel's device and zone data in line with the form's controls. A
 * change of modification rewrites the panel's device type in `phdata`. It then brings the router
 * rows and the slave loop-controller rows (sub-addresses 61–64) in line with that type, and
 * enables or disables the toolbar buttons. A change of address moves the panel row and its reserve
 * device to a new address after the user confirms, then rebuilds the slave devices. The zone
 * handlers edit `zones_f` rows and then call `SetChanges`, `AcceptChanges` and `UpdateZones`.
 * Shared state includes `phdata`, `fulladr`, `curadr`, `DeviceType`, `ZoneView` and
 * `dropZoneItem`.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Xml.Schema;
using System.Linq;
using OLCControls;

using BitComboItem = OLCControls.BitComboItem;

namespace PelreVik
{
    public partial class PHNetForm : PHEForm
    {
        /// <summary>
        /// The panel family is taken from the combo box's `SelectedIndex` read as a `PH_CB_TYPE`,
        /// and the variant from the selected item's `Type`. For example, an E variant in the PE
        /// family gives `PHE_E_PANEL`, sets `IsEForm` to true and enables the TCP interface. The C
        /// and plain variants disable both TCP interfaces.
        /// </summary>
        private void ModificationComboBox_SelectedValueChanged(object sender, EventArgs e)
        {
            // With no `ph_panel` row for the current full address, the handler returns before
            // anything is changed.
            CfgDataSet.ph_panelRow phr = this.phdata.ph_panel.FindByaddress(this.fulladr);
            if (phr == null) return;
            PHTypeItem phti = (PHTypeItem)(sender as ComboBox).SelectedItem;
            // This test uses the index, not `phti.Type`, to choose between the PH and PHE type
            // codes below.
            if (!ZBUS.ZBUSBase.IsPEPanel((ZBUS.PH_CB_TYPE)ModificationComboBox.SelectedIndex))
            {
                if(ZBUS.ZBUSBase.IsCPanel(phti.Type))
                {
                    phr.devicesRow.type = ZBUS.ZBUSBase.GetTypeStringByCode(ZBUS.DEVICES.PH_C_PANEL);
                    DeviceType = ZBUS.DEVICES.PH_C_PANEL;
                    IsEForm = false;
                    TcpInterfaceEnabled(false);
                    TcpInterfaceDopEnabled(false);
                }
                else if (ZBUS.ZBUSBase.IsEPanel(phti.Type))
                {
                    phr.devicesRow.type = ZBUS.ZBUSBase.GetTypeStringByCode(ZBUS.DEVICES.PH_E_PANEL);
                    DeviceType = ZBUS.DEVICES.PH_E_PANEL;
                    IsEForm = true;
                    TcpInterfaceEnabled(true);
                    // The extra TCP interface is enabled only when a reserve device is configured
                    // and the panel is an E variant.
                    if (this.ResDevCheckBox.Checked)
                        TcpInterfaceDopEnabled(true);
                    else
                        TcpInterfaceDopEnabled(false);
                }
                else
                {
                    phr.devicesRow.type = ZBUS.ZBUSBase.GetTypeStringByCode(ZBUS.DEVICES.PH_PANEL);
                    DeviceType = ZBUS.DEVICES.PH_PANEL;
                    IsEForm = false;
                    TcpInterfaceEnabled(false);
                    TcpInterfaceDopEnabled(false);
                }
            }
            else
            {
                if (ZBUS.ZBUSBase.IsCPanel(phti.Type))
                {
                    phr.devicesRow.type = ZBUS.ZBUSBase.GetTypeStringByCode(ZBUS.DEVICES.PHE_C_PANEL);
                    DeviceType = ZBUS.DEVICES.PHE_C_PANEL;
                    IsEForm = false;
                    TcpInterfaceEnabled(false);
                    TcpInterfaceDopEnabled(false);
                }
                else if (ZBUS.ZBUSBase.IsEPanel(phti.Type))
                {
                    phr.devicesRow.type = ZBUS.ZBUSBase.GetTypeStringByCode(ZBUS.DEVICES.PHE_E_PANEL);
                    DeviceType = ZBUS.DEVICES.PHE_E_PANEL;
                    IsEForm = true;
                    TcpInterfaceEnabled(true);
                    if (this.ResDevCheckBox.Checked)
                        TcpInterfaceDopEnabled(true);
                    else
                        TcpInterfaceDopEnabled(false);
                }
                else
                {
                    phr.devicesRow.type = ZBUS.ZBUSBase.GetTypeStringByCode(ZBUS.DEVICES.PHE_PANEL);
                    DeviceType = ZBUS.DEVICES.PHE_PANEL;
                    IsEForm = false;
                    TcpInterfaceEnabled(false);
                    TcpInterfaceDopEnabled(false);
                }
            }
            // After any modification the reserve-device checkbox and the warning are shown and
            // enabled, whichever branch ran.
            ResDevCheckBox.Enabled = true;
            ResDevCheckBox.Visible = true;
            WarningLabel.Visible = true;
            if (ResDevCheckBox.Checked)
            {
                // The reserve device's address comes from the text box. `UInt64.Parse` throws if
                // the text is not a number. The reserve row then takes the same type string as the
                // panel.
                CfgDataSet.devicesRow rDevRow = phdata.devices.FindByaddress(UInt64.Parse(ResDevTextBox.Text));
                if(rDevRow != null)
                    rDevRow.type = phr.devicesRow.type;
            }

            // The modification text is stored and committed at once, so the row is left
            // unmodified. `SetChanges` records that the configuration has changed.
            phr.modification = phti.Text;
            phdata.ph_panel.AcceptChanges();
            SetChanges();

            // Both calls must run after the branches above: `DoRouterInner` reads the `DeviceType`
            // just set, and `DoKCHInner` sizes the slave set from the new modification.
            DoRouterInner(phti.Type);
            DoKCHInner(phti.Type);

            // The five HSB/BUNS buttons are enabled only for modifications that `IsPEPanel`
            // accepts.
            if (!ZBUS.ZBUSBase.IsPEPanel(phti.Type))
            {
                HermesHSBIToolStripButton.Enabled = false;
                PoseidonHSBIToolStripButton.Enabled = false;
                FoamHSBIToolStripButton.Enabled = false;
                EPHSBToolStripButton.Enabled = false;
                BUNSToolStripButton.Enabled = false;
            }
            else
            {
                HermesHSBIToolStripButton.Enabled = true;
                PoseidonHSBIToolStripButton.Enabled = true;
                FoamHSBIToolStripButton.Enabled = true;
                EPHSBToolStripButton.Enabled = true;
                BUNSToolStripButton.Enabled = true;
            }

            UpdateData();

            PelreVikMain.AddUserLogEntry("PHNetForm: изменение модификации на " + phti.Text);
        }

        /// <summary>
        /// Scans sub-addresses 1 to 0x3C under the panel. Each full address is the panel address
        /// shifted left by 8 plus the sub-address; for example, panel 5 with i = 3 gives 0x503. A
        /// `PH_ROUTER` becomes `PH_E_ROUTER` when the panel is an E panel, and a `PH_E_ROUTER`
        /// becomes `PH_ROUTER` otherwise.
        /// </summary>
        private void DoRouterInner(ZBUS.PH_CB_TYPE phti)
        {
            for (int i = 1; i <= 0x3c; i++)
            {
                UInt64 sAddress = (UInt64)(((int)AddressNumericUpDown.Value << 8) + i);
                CfgDataSet.devicesRow rDevRow = this.phdata.devices.FindByaddress(sAddress);
                if (rDevRow != null)
                {
                    ZBUS.DEVICES rDt = (ZBUS.DEVICES)ZBUS.ZBUSBase.GetCodeByTypeString(rDevRow.type);
                    if (rDt == ZBUS.DEVICES.PH_ROUTER || rDt == ZBUS.DEVICES.PH_E_ROUTER)
                    {
                        // The second test sees the already converted `rDt`. A router just switched
                        // to `PH_E_ROUTER` is not switched back, because `DeviceType` is then an E
                        // panel.
                        bool modify = false;
                        if (rDt == ZBUS.DEVICES.PH_ROUTER)
                        {
                            if (DeviceType == ZBUS.DEVICES.PH_E_PANEL || DeviceType == ZBUS.DEVICES.PHE_E_PANEL)
                            {
                                modify = true;
                                rDt = ZBUS.DEVICES.PH_E_ROUTER;
                            }
                        }
                        if (rDt == ZBUS.DEVICES.PH_E_ROUTER)
                        {
                            if (DeviceType != ZBUS.DEVICES.PH_E_PANEL && DeviceType != ZBUS.DEVICES.PHE_E_PANEL)
                            {
                                modify = true;
                                rDt = ZBUS.DEVICES.PH_ROUTER;
                            }
                        }
                        if (modify)
                        {
                            rDevRow.type = ZBUS.ZBUSBase.GetTypeStringByCode(rDt);
                            // Each changed row is committed at once, so it does not stay in the
                            // modified state.
                            phdata.devices.AcceptChanges();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Keeps exactly `slavesCount` loop-controller rows at sub-addresses 61 upward.
        /// Modifications not listed leave the count at 0, which deletes all of 61–64 and creates
        /// none.
        /// </summary>
        private void DoKCHInner(ZBUS.PH_CB_TYPE phti)
        {
            int slavesCount = 0;
            switch (phti)
            {
                case ZBUS.PH_CB_TYPE.PH1:
                case ZBUS.PH_CB_TYPE.PHE1:
                case ZBUS.PH_CB_TYPE.PH1_C:
                case ZBUS.PH_CB_TYPE.PHE1_C:
                    slavesCount = 1;
                    break;
                case ZBUS.PH_CB_TYPE.PH2:
                case ZBUS.PH_CB_TYPE.PHE2:
                case ZBUS.PH_CB_TYPE.PH2_C:
                case ZBUS.PH_CB_TYPE.PHE2_C:
                    slavesCount = 2;
                    break;
                case ZBUS.PH_CB_TYPE.PH3:
                case ZBUS.PH_CB_TYPE.PHE3:
                case ZBUS.PH_CB_TYPE.PH3_C:
                case ZBUS.PH_CB_TYPE.PHE3_C:
                    slavesCount = 3;
                    break;
                case ZBUS.PH_CB_TYPE.PH4:
                case ZBUS.PH_CB_TYPE.PHE4:
                case ZBUS.PH_CB_TYPE.PH4_C:
                case ZBUS.PH_CB_TYPE.PHE4_C:
                    slavesCount = 4;
                    break;
            }
            // Deletes the slots above the count. For a count of 2, this removes sub-addresses 63
            // and 64.
            for (int delSubAddr = 61 + slavesCount; delSubAddr <= 64; delSubAddr++)
                DeleteDevice(delSubAddr, false, SlaveDevicePanel);

            // Missing rows in the kept slots are created as `HOCHIKI_LC` under the master level
            // and shown on the slave panel. Existing rows keep whatever type they already have.
            for (int subAddr = 61; subAddr < 61 + slavesCount; subAddr++)
            {
                // Same address scheme as the router scan: panel 5 with sub-address 61 gives 0x53D.
                UInt64 sAddress = (UInt64)(((int)AddressNumericUpDown.Value << 8) + subAddr);
                CfgDataSet.devicesRow rDevRow = this.phdata.devices.FindByaddress(sAddress);
                if (rDevRow == null)
                {
                    rDevRow = this.phdata.devices.NewdevicesRow();
                    rDevRow.address = sAddress;
                    rDevRow.type =
                        ZBUS.ZBUSBase.GetTypeStringByCode(ZBUS.DEVICES.HOCHIKI_LC);
                    rDevRow.level_id = PH_MASTER_ID_STRING;
                    phdata.devices.AdddevicesRow(rDevRow);
                    phdata.devices.AcceptChanges();
                    SlaveDevicePanel.SetDevice(subAddr, ZBUS.DEVICES.HOCHIKI_LC);
                }
            }
        }

        /// <summary>
        /// Runs only when the displayed value differs from `curadr`. During form initialisation the
        /// value is forced back to `curadr`. Otherwise the user must confirm the move, which
        /// relocates the panel, its reserve device and its slave devices.
        /// </summary>
        private void AddressNumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            if (AddressNumericUpDown.Value != curadr)
            {
                CfgDataSet.devicesRow rDevRow = this.phdata.devices.FindByaddress(this.fulladr);
                // `curadr` is reset to the low byte of the old full address before the null check.
                // Any revert below therefore restores the old address.
                curadr = (int)(fulladr & 0xff);
                if (rDevRow == null)
                    return;
                if (!this.initForm)
                {
                    PelreVikMain.AddUserLogEntry("PHNetForm: попытка изменения адреса");
                    if (System.Windows.Forms.MessageBox.Show("ВНИМАНИЕ: при смене адреса будут удалены все устройства, \r\nподчиненные панели со старым адресом.\r\nПродолжить?", "Предупреждение", System.Windows.Forms.MessageBoxButtons.YesNo,
                        System.Windows.Forms.MessageBoxIcon.Warning) == System.Windows.Forms.DialogResult.Yes)
                    {

                        // The new value is used directly as the full address of the panel row.
                        UInt64 newAdr = (UInt64)(AddressNumericUpDown.Value);
                        // A device already sitting at the target address is deleted after a
                        // notice. Any device at that address plus 0x1E, the reserve slot, is
                        // deleted as well.
                        CfgDataSet.devicesRow oldDevRow = this.phdata.devices.FindByaddress(newAdr);
                        if (oldDevRow != null)
                        {
                            MessageBox.Show("Внимание: удалено устройство \"" + oldDevRow.type + "\" по адресу " + newAdr.ToString(), "Информация",
                                MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            oldDevRow.Delete();
                            CfgDataSet.devicesRow childPK = this.phdata.devices.FindByaddress(0x1E + newAdr);
                            if (childPK != null)
                                childPK.Delete();
                            this.Invalidate(true);
                        }
                        // The panel's own row takes the new address, and the mate panel's icons
                        // move from the old slot to the new one.
                        rDevRow.address = newAdr;
                        MateDevicePanel.SetDevice(curadr, ZBUS.DEVICES.UNKNOWN);
                        MateDevicePanel.SetDevice((int)newAdr, ZBUS.DEVICES.PHE_PANEL);
                        // The reserve device always sits 0x1E above the panel; for example, moving
                        // from 3 to 7 moves it from 33 to 37. Any row already at the new reserve
                        // address is deleted first, and then the old reserve row is readdressed
                        // onto it.
                        if (ResDevCheckBox.Checked)
                        {
                            MateDevicePanel.SetDevice(0x1E + curadr, ZBUS.DEVICES.UNKNOWN);
                            MateDevicePanel.SetDevice(0x1E + (int)newAdr, ZBUS.DEVICES.PHE_PANEL);
                            ResDevTextBox.Text = (0x1E + (int)newAdr).ToString();
                            CfgDataSet.devicesRow pkDevRow = this.phdata.devices.FindByaddress((UInt64)0x1E + newAdr);
                            if (pkDevRow != null)
                                pkDevRow.Delete();
                            pkDevRow = this.phdata.devices.FindByaddress((UInt64)(0x1E + curadr));
                            if (pkDevRow != null)
                                pkDevRow.address = (UInt64)0x1E + newAdr;
                        }
                        // Each slave slot from 1 to the slave panel's control count is reset to
                        // `UNKNOWN` and passed to `DeleteDevice`. This happens while `fulladr`
                        // still holds the old address.
                        for (int i = 1; i <= SlaveDevicePanel.Controls.Count; i++)
                        {
                            SlaveDevicePanel.SetDevice(i, ZBUS.DEVICES.UNKNOWN);
                            DeleteDevice(i, false, SlaveDevicePanel);
                        }
                        curadr = (int)newAdr;
                        fulladr = newAdr;
                        phdata.devices.AcceptChanges();
                        // `seldev` is cleared during the simulated click on slave device 1 and
                        // restored afterwards. The slave panel's `fadr` is first set to the new
                        // panel's first sub-address.
                        ToolStripButton oldSeldev = seldev;
                        seldev = null;
                        SlaveDevicePanel.fadr = ((fulladr << 8) + 1);
                        SlaveDevicePanel.devpb_MouseClick(new DevicePictureBox(1), new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
                        SetChanges();
                        seldev = oldSeldev;

                        // Loop-controller rows are recreated under the new address from the
                        // modification stored on the panel row.
                        CfgDataSet.ph_panelRow phr = this.phdata.ph_panel.FindByaddress(this.fulladr);
                        if (phr != null)
                            DoKCHInner(ZBUS.ZBUSBase.GetPHCBTypeCodeByString(phr.modification));

                        PelreVikMain.AddUserLogEntry("PHNetForm: адрес изменен");
                    }
                    else
                    {
                        // The handler is detached while the old value is restored. Otherwise the
                        // assignment would raise this event again and prompt once more.
                        AddressNumericUpDown.ValueChanged -= new EventHandler(AddressNumericUpDown_ValueChanged);
                        AddressNumericUpDown.ResetText();
                        AddressNumericUpDown.Value = curadr;
                        AddressNumericUpDown.Invalidate(true);
                        AddressNumericUpDown.Update();
                        AddressNumericUpDown.ValueChanged += new EventHandler(AddressNumericUpDown_ValueChanged);
                        PelreVikMain.AddUserLogEntry("PHNetForm: отказ от изменения адреса");
                    }
                }
                else
                {
                    // This assignment raises the event again. In that nested call `Value` equals
                    // `curadr`, so the outer test stops any further action.
                    AddressNumericUpDown.Value = curadr;
                    AddressNumericUpDown.Invalidate(true);
                    AddressNumericUpDown.Update();
                }
            }
        }

        /// <summary>
        /// Acts like a radio group: clicking the item that is already checked does nothing. The
        /// three items select the `LargeIcon`, `Details` and `List` views, and any other name
        /// changes nothing.
        /// </summary>
        private void ViewsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem m = sender as ToolStripMenuItem;
            if (m.Checked)
                return;
            switch (m.Name)
            {
                case "ZonesDevicesToolStripMenuItem":
                    ZonesDevicesToolStripMenuItem.Checked = true;
                    DevicesLayoutToolStripMenuItem.Checked = false;
                    DeviceListToolStripMenuItem.Checked = false;
                    ZonesListView.View = View.LargeIcon;
                    break;
                case "DevicesLayoutToolStripMenuItem":
                    ZonesDevicesToolStripMenuItem.Checked = false;
                    DevicesLayoutToolStripMenuItem.Checked = true;
                    DeviceListToolStripMenuItem.Checked = false;
                    ZonesListView.View = View.Details;
                    break;
                case "DeviceListToolStripMenuItem":
                    ZonesDevicesToolStripMenuItem.Checked = false;
                    DevicesLayoutToolStripMenuItem.Checked = false;
                    DeviceListToolStripMenuItem.Checked = true;
                    ZonesListView.View = View.List;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Sets `ZoneView` and the radio-style checks. `UpdateZones` runs for any unchecked item,
        /// even one whose name matches no branch.
        /// </summary>
        private void ViewModeZonesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem m = sender as ToolStripMenuItem;
            if (m.Checked)
                return;
            if (m.Name == "ControlZonesToolStripMenuItem")
            {
                ZoneView = ZONE_VIEWS.CONTROL_ZONES;
                ControlZonesToolStripMenuItem.Checked = true;
                ActivationsZonesToolStripMenuItem.Checked = false;
                BlockZonesToolStripMenuItem.Checked = false;
            }
            else if (m.Name == "ActivationsZonesToolStripMenuItem")
            {
                ZoneView = ZONE_VIEWS.ACTIVATIONS_ZONES;
                ControlZonesToolStripMenuItem.Checked = false;
                ActivationsZonesToolStripMenuItem.Checked = true;
                BlockZonesToolStripMenuItem.Checked = false;
            }
            else if (m.Name == "BlockZonesToolStripMenuItem")
            {
                ZoneView = ZONE_VIEWS.BLOCK_ZONES;
                ControlZonesToolStripMenuItem.Checked = false;
                ActivationsZonesToolStripMenuItem.Checked = false;
                BlockZonesToolStripMenuItem.Checked = true;
            }

            UpdateZones();
        }

        private void SelectAllEmptyZonesCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            // `ItemChecked` is detached during the bulk update so that each item's change does not
            // recompute the tri-state checkbox.
            EmptyZonesListView.ItemChecked -= new ItemCheckedEventHandler(EmptyZonesListView_ItemChecked);
            for (int i = 0; i < EmptyZonesListView.Items.Count; i++)
                EmptyZonesListView.Items[i].Checked = SelectAllEmptyZonesCheckBox.Checked;
            EmptyZonesListView.ItemChecked += new ItemCheckedEventHandler(EmptyZonesListView_ItemChecked);
        }

        /// <summary>
        /// Sets the select-all box to a tri-state: Unchecked when no items are checked (including
        /// an empty list), Indeterminate for some (for example, 2 of 5), and Checked for all. Its
        /// `CheckedChanged` handler is detached so this does not trigger a bulk select.
        /// </summary>
        private void EmptyZonesListView_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            SelectAllEmptyZonesCheckBox.CheckedChanged -= new EventHandler(SelectAllEmptyZonesCheckBox_CheckedChanged);
            if (EmptyZonesListView.CheckedIndices.Count == 0)
                SelectAllEmptyZonesCheckBox.CheckState = CheckState.Unchecked;
            else if (EmptyZonesListView.CheckedIndices.Count < EmptyZonesListView.Items.Count)
                SelectAllEmptyZonesCheckBox.CheckState = CheckState.Indeterminate;
            else
                SelectAllEmptyZonesCheckBox.CheckState = CheckState.Checked;
            SelectAllEmptyZonesCheckBox.CheckedChanged += new EventHandler(SelectAllEmptyZonesCheckBox_CheckedChanged);
        }

        private void FreeZonesContextMenuStrip_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Editing is offered only when an item is selected.
            if (EmptyZonesListView.Items.Count == 0 || EmptyZonesListView.SelectedItems.Count == 0)
            {
                EditFreeZoneToolStripMenuItem.Enabled = false;
                return;
            }

            EditFreeZoneToolStripMenuItem.Enabled = true;
        }

        private void EditFreeZoneToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (EmptyZonesListView.SelectedIndices.Count > 0)
            {
                // The first selected item's `Tag` holds the zone number. The number cannot be
                // edited in the dialog, so only the text is saved on OK.
                ushort freeZoneNo = Convert.ToUInt16(EmptyZonesListView.Items[EmptyZonesListView.SelectedIndices[0]].Tag);
                CfgDataSet.zones_fRow zoneRow = phdata.zones_f.FindBynumber(freeZoneNo);
                EditZoneForm form = new EditZoneForm();
                form.SelectedZone = zoneRow.number;
                form.DenyZoneNumberEdit();
                form.ZoneText = zoneRow.text;
                if (form.ShowDialog() == DialogResult.OK)
                {
                    zoneRow.text = form.ZoneText;
                    SetChanges();
                    phdata.AcceptChanges();
                    UpdateZones();
                }
            }
        }

        private void DeleteEmptyZonesButton_Click(object sender, EventArgs e)
        {
            // Deleting table rows does not remove list items inside the loop, so the indices stay
            // valid. The list is rebuilt by `UpdateZones` afterwards.
            for (int i = 0; i < EmptyZonesListView.Items.Count; i++)
            {
                if (EmptyZonesListView.Items[i].Checked)
                {
                    ushort freeZoneNo = Convert.ToUInt16(EmptyZonesListView.Items[i].Tag);
                    CfgDataSet.zones_fRow tempRow = phdata.zones_f.FindBynumber(freeZoneNo);
                    tempRow.Delete();
                }
            }

            phdata.AcceptChanges();
            SetChanges();
            UpdateZones();
        }

        private void CreateZoneToolStripMenuItem_Click(object sender, EventArgs e)
        {
            CreateZone();
        }

        /// <summary>
        /// Returns the new zone number, or 0 when no number is left, the dialog is cancelled, or
        /// the chosen number already exists. A return of 0 from `GetNextZoneNumber` is treated as
        /// an exhausted range.
        /// </summary>
        private int CreateZone()
        {
            int zoneNo = 0;
            EditZoneForm form = new EditZoneForm();
            ushort nextZoneNumber = GetNextZoneNumber();

            if (nextZoneNumber == 0)
            {
                MessageBox.Show("Невозможно создать зону: исчерпан диапазон номеров", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return zoneNo;
            }
            
            form.SelectedZone = nextZoneNumber;
            if (form.ShowDialog() == DialogResult.OK)
            {
                CfgDataSet.zones_fRow tempRow = phdata.zones_f.Newzones_fRow();
                tempRow.number = form.SelectedZone;
                tempRow.ph_panel_address = fulladr;
                tempRow.text = form.ZoneText;
                // The duplicate check comes after the dialog because the user may change the
                // suggested number. The new zone belongs to the current panel's full address.
                if (phdata.zones_f.FindBynumber(tempRow.number) != null)
                {
                    MessageBox.Show("Зона с заданным номером уже существует", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return zoneNo;
                }

                phdata.zones_f.Addzones_fRow(tempRow);
                SetChanges();
                phdata.AcceptChanges();
                UpdateZones();
                PelreVikMain.AddUserLogEntry("PHNetForm: Создана новая зона с номером " + form.SelectedZone.ToString());
                zoneNo = form.SelectedZone;
            }
            return zoneNo;
        }

        private void EditZoneToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // `TrimStart` removes any leading characters from the prefix's character set, not the
            // prefix as a whole. This works because digits are not in that set: "Редактировать
            // зону 12" gives "12". The number comes from the item's group name set in
            // `ZonesContextMenuStrip_Opening`.
            string sZoneNo = (sender as ToolStripMenuItem).Text.TrimStart("Редактировать зону ".ToCharArray());
            ushort createdZoneNo = ushort.Parse(sZoneNo);
            CfgDataSet.zones_fRow rowZone = phdata.zones_f.FindBynumber(createdZoneNo);
            EditZoneForm form = new EditZoneForm();
            form.SelectedZone = rowZone.number;
            form.DenyZoneNumberEdit();
            form.ZoneText = rowZone.text;
            if (form.ShowDialog() == DialogResult.OK)
            {
                rowZone.text = form.ZoneText;
                SetChanges();
                phdata.AcceptChanges();
                UpdateZones();
            }
        }

        private void ZonesContextMenuStrip_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The menu is cancelled whenever a modifier key is held.
            if (ModifierKeys != Keys.None)
            {
                e.Cancel = true;
                return;
            }

            Point MousePosToControl = MousePosition;
            Point p = new Point(MousePosToControl.X, MousePosition.Y);
            // The screen mouse position is converted to list coordinates to find the zone item
            // under the cursor. Removing a binding is offered only in the activation and block
            // views.
            p = ZonesListView.PointToClient(p);
            ListViewItem item = ZonesListView.GetItemAt(p.X, p.Y);
            if (item == null)
            {
                EditZoneToolStripMenuItem.Enabled = false;
                this.DeleteZoneBindingToolStripMenuItem.Enabled = false;
            }
            else
            {
                EditZoneToolStripMenuItem.Text = "Редактировать зону " + item.Group.Name;
                EditZoneToolStripMenuItem.Enabled = true;
                if (ZoneView == ZONE_VIEWS.ACTIVATIONS_ZONES ||
                    ZoneView == ZONE_VIEWS.BLOCK_ZONES)
                    this.DeleteZoneBindingToolStripMenuItem.Enabled = true;
                else
                    this.DeleteZoneBindingToolStripMenuItem.Enabled = false;
            }
        }

        private void ZonesListView_ItemDrag(object sender, ItemDragEventArgs e)
        {
            DragDropEffects effect = DragDropEffects.None;
            // Copying is allowed only in the activation and block views; the control view supports
            // move only.
            if (ZoneView == ZONE_VIEWS.ACTIVATIONS_ZONES ||
                ZoneView == ZONE_VIEWS.BLOCK_ZONES)
                effect = DragDropEffects.Copy | DragDropEffects.Move;
            else
                effect = DragDropEffects.Move;
            ZonesListView.DoDragDrop(e.Item, effect);
        }

        private void ZonesListView_DragOver(object sender, DragEventArgs e)
        {
            Point cp = ZonesListView.PointToClient(new Point(e.X, e.Y));
            // The drop target is the nearest item searching upward from the cursor. Without one,
            // the drop is refused.
            ListViewItem dragToItem = ZonesListView.FindNearestItem(SearchDirectionHint.Up, cp);
            if (dragToItem == null)
            {
                e.Effect = DragDropEffects.None;
                return;
            }

            if (ZoneView == ZONE_VIEWS.ACTIVATIONS_ZONES ||
                ZoneView == ZONE_VIEWS.BLOCK_ZONES)
            {
                // `KeyState` bit 8 is the Ctrl key: holding Ctrl copies instead of moving.
                if ((e.KeyState & 8) == 8)
                    e.Effect = DragDropEffects.Copy;
                else
                    e.Effect = DragDropEffects.Move;
            }
            else
                e.Effect = DragDropEffects.Move;

            // `dropZoneItem` tracks the highlighted target, so the previous target is deselected
            // when the cursor moves to another item.
            if (dropZoneItem != null && dropZoneItem != dragToItem)
                dropZoneItem.Selected = false;

            dragToItem.Selected = true;
            dropZoneItem = dragToItem;
        }

    }
}
