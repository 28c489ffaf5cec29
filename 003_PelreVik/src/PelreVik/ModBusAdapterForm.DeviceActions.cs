/*
 * Handles device actions raised by the two device-grid panels of the adapter form, for the ports
 * keyed "Порт2" and "Порт3", by reading and writing rows of bd_data.modbus_devices keyed by device
 * address, adapter address fulladr and port name. Each action handler looks up the row and runs
 * the branch for the requested action: view, reset selection, delete or create. If a row reference
 * is still held afterwards, it replays a left click on the matching grid to refresh its selection
 * display, then invalidates the form. Creation reads the toolbar button held in seldev, so a
 * device button must be chosen before a grid click creates anything. Both handlers share
 * cross-port rules that keep ASUTP devices and other device types from sitting on ports 2 and 3
 * together, and a context-menu handler sets the port 2 menu items and panel action flags from
 * whether a row exists at the clicked address.
 */
using System;
using System.Windows.Forms;
using ZBUS;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Data;
using MODBUS;

namespace PelreVik
{
    public partial class ModBusAdapterForm : PHEForm
    {
        /// <summary>
        /// Applies one panel action to the device at address adr on port "Порт3". dr carries the
        /// row found or re-read by the chosen branch into the refresh step after the switch.
        /// Branches that leave it null (reset, create, CHANGE_ADRES, CHANGE_PR, a delete that
        /// removed the row) skip that refresh. Any exception, including the one thrown for an
        /// unknown toolbar button, is caught and passed to PelreVikMain.AddException, so the caller
        /// never sees it.
        /// </summary>
        void Port3DevicePanel_DeviceAction(DevicePanel target, int adr, DevicePanel.DeviceActions action)
        {
            CfgDataSet.modbus_devicesRow dr = null;
            try
            {
                DevicePictureBox curpb;
                ulong adres = (ulong)adr;
                if (target == VerticalNetTableLayoutPanel)
                {
                    adres = (ulong)adr;
                }

                // The clicked address is stored on the panel before any branch runs, so the panel
                // holds it even for NONE and for the branches that do nothing.
                target.fadr = adres;

                switch (action)
                {
                    case DevicePanel.DeviceActions.NONE:
                        {
                            break;
                        }

                    case DevicePanel.DeviceActions.SAVE:
                    case DevicePanel.DeviceActions.VIEW:
                        {
                            // Lookup is by the composite key of device address (cut to a byte),
                            // adapter address fulladr and port name. A missing device gives null,
                            // and then the branch does nothing and no refresh follows.
                            dr = bd_data.modbus_devices.FindByaddressadapter_addressport((byte)adr, fulladr, "Порт3");
                            if (dr != null)
                            {
                                MODBUS.MODBUSDEVICES type = MODBUS.MODBUSBase.GetCodeByTypeStringM(dr.type);
                                // Marks the viewed cell in red, then loads the device's settings
                                // through UpdateDeviceData, using the type code parsed from the
                                // stored type string.
                                target.SetFontColor(adr, Color.Red);
                                UpdateDeviceData(type, (ulong)adr, "Порт3");
                                // The row is read again after UpdateDeviceData so the log line and
                                // the refresh after the switch use the row now stored under this
                                // key.
                                dr = bd_data.modbus_devices.FindByaddressadapter_addressport((byte)adr, fulladr, "Порт3");
                                PelreVikMain.AddUserLogEntry("ModBusAdapterForm: просмотр настроек ModBus устройства " + dr.type + " по адресу " + adr.ToString());
                            }

                            break;
                        }

                    case DevicePanel.DeviceActions.LOAD:
                    case DevicePanel.DeviceActions.RESET_SELECTION:
                        {
                            // Selection mode is switched off here only when the event came from
                            // the port 3 grid.
                            if (target == Port3NetTableLayoutPanel)
                            {
                                Port3NetTableLayoutPanel.SelectionMode = false;
                            }

                            // Every toolbar button is unchecked and seldev is cleared, so a later
                            // CREATE breaks out at once until the user picks a device button
                            // again. The match is on the exact runtime type name, so only plain
                            // ToolStripButton items are cast and unchecked, and other item kinds
                            // are skipped.
                            foreach (var item in DeviceToolStrip.Items)
                            {
                                if (item.GetType().Name == "ToolStripButton")
                                {
                                    ((ToolStripButton)item).Checked = false;
                                }
                            }

                            seldev = null;
                            this.Invalidate(true);
                            PelreVikMain.AddUserLogEntry("ModBusAdapterForm: Порт3 сброс режима выделения устройства");
                            break;
                        }
                    case DevicePanel.DeviceActions.DELETE:
                        {
                            // Nothing happens for an empty address: dr stays null, so neither the
                            // confirmation dialog nor the post-switch refresh runs.
                            dr = bd_data.modbus_devices.FindByaddressadapter_addressport((byte)adr, fulladr, "Порт3");

                            if (dr == null)
                            {
                                break;
                            }

                            // Deletion proceeds only on a Yes answer. On No, dr still holds the
                            // existing row, and the refresh after the switch redraws that cell as
                            // selected.
                            if (MessageBox.Show("Удалить устройство? . Все привязки устройства будут удалены.", "Предупреждение", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes)
                            {
                                DeleteDeviceFromPort3Net((byte)adr);
                                SetChanges();
                                // After removal the key is looked up again. A null result means
                                // the address is now empty, so the port mode combo box is
                                // disabled, and the null dr also skips the refresh.
                                dr = bd_data.modbus_devices.FindByaddressadapter_addressport((byte)adr, fulladr, "Порт3");
                                if (dr == null)
                                {
                                    Port3ModeComboBox.Enabled = false;
                                }

                                PelreVikMain.AddUserLogEntry("ModBusAdapterForm:Порт3 удалено ModBus-устройство с адреса " + adr.ToString());
                            }

                            this.Invalidate(true);
                            break;
                        }

                    case DevicePanel.DeviceActions.CREATE:
                        {
                            // Addresses above kol_max_item2 are rejected before anything else,
                            // even when no device button is selected. For example, if
                            // kol_max_item2 were 32, adr 33 would show the error and return, while
                            // adr 32 would go on to the next checks.
                            if (adr > kol_max_item2)
                            {
                                MessageBox.Show("Невозможно добавление устройства на указанный адрес", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                return;
                            }

                            // Without a selected toolbar button, a click on a cell creates
                            // nothing, and dr stays null.
                            if (seldev == null)
                            {
                                break;
                            }

                            // When the port's mode combo box shows default_mode, which the log
                            // entries call Slave, fire alerts and generic ModBus devices are
                            // refused, and at most one device may sit on the port.
                            if (Port3ModeComboBox.SelectedItem.ToString() == default_mode)
                            {
                                if (seldev == AddFireAlertButton)
                                {
                                    MessageBox.Show("Невозможно добавление пожарного извещателя для порта в заданном режиме работы", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    PelreVikMain.AddUserLogEntry("ModBusAdapterForm: попытка создания ModBus-устройства типа пожарный извещатель на адресе " + adr.ToString() + " для порта 2 в режиме Slave");
                                    return;
                                }

                                if (seldev == ModBusDeviceStripButton)
                                {
                                    MessageBox.Show("Невозможно добавление устройства ModBus для порта в заданном режиме работы", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    PelreVikMain.AddUserLogEntry("ModBusAdapterForm: попытка создания ModBus-устройства типа устройство MODBUS на адресе " + adr.ToString() + " для порта 3 в режиме Slave");
                                    return;
                                }

                                // Fetches all rows of this adapter on port 3. Any existing row
                                // blocks another one in this mode, so creating at address 7 fails
                                // if address 3 already holds a device.
                                CfgDataSet.modbus_devicesRow[] dr1 = (CfgDataSet.modbus_devicesRow[])bd_data.modbus_devices.Select("adapter_address = " + fulladr.ToString() + " AND port = 'Порт3'", "address ASC");
                                if (dr1.Length > 0)
                                {
                                    MessageBox.Show("Невозможно добавление более одного устройства для порта в заданном режиме работы", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    PelreVikMain.AddUserLogEntry("ModBusAdapterForm: попытка создания более одного устройства ModBus на адресе " + adr.ToString() + " для порта 3 в режиме Slave");
                                    return;
                                }
                            }

                            // For every type other than ASUTP, the other port ("Порт2") is
                            // scanned, and creation is refused as soon as one ASUTP row is found
                            // there. otype keeps that row's type for the log entry.
                            if (seldev != AddAcypButton)
                            {
                                CfgDataSet.modbus_devicesRow[] dr2 = (CfgDataSet.modbus_devicesRow[])bd_data.modbus_devices.Select("adapter_address = " + fulladr.ToString() + " AND port = 'Порт2'", "address ASC");
                                if (dr2.Length > 0)
                                {
                                    bool es = false;
                                    string otype = "";
                                    for (int r = 0; r < dr2.Length; r++)
                                    {
                                        if (dr2[r].type == MODBUS.MODBUSBase.GetTypeStringByCode(MODBUS.MODBUSDEVICES.ASUTP))
                                        {
                                            es = true;
                                            otype = dr2[r].type;
                                            break;
                                        }
                                    }

                                    if (es)
                                    {
                                        MessageBox.Show("Невозможно добавление  устройства  данного типа, поскольку на другом порту было добавлено устройство другого типа", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                        PelreVikMain.AddUserLogEntry(string.Format("ModBusAdapterForm: попытка создания не ASYTP на адресе {0} для порта 3 в режиме Slave когда на порту 2 eсть  устройство типа {1}", adr.ToString(), otype));
                                        return;
                                    }
                                }
                            }

                            // ASUTP creation follows one of two rules, chosen by fulladr: above
                            // 256 the other port must be completely empty, and otherwise it may
                            // hold only ASUTP devices.
                            if (seldev == AddAcypButton)
                            {
                                CfgDataSet.modbus_devicesRow[] dr2 = (CfgDataSet.modbus_devicesRow[])bd_data.modbus_devices.Select("adapter_address = " + fulladr.ToString() + " AND port = 'Порт2'", "address ASC");
                                if (fulladr > 256)
                                {
                                    // With fulladr 300, one port 2 row of any type refuses the new
                                    // ASUTP device, while no port 2 rows lets it pass.
                                    if (dr2.Length > 0)
                                    {
                                        MessageBox.Show("Невозможно добавление  устройства  данного типа, поскольку на другом порту было добавлено устройство", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                        PelreVikMain.AddUserLogEntry(string.Format("ModBusAdapterForm: попытка создания устройства ASYTP на адресе {0} для порта 3 в режиме Slave когда на порту 2 eсть используемое устройство", adr.ToString()));
                                        return;
                                    }

                                    // Once the empty-port check passes, the adapter protocol is
                                    // forced to RTU and the port 2 checkbox is unchecked and
                                    // disabled, before the new row is built.
                                    rtu_tcp = ZBUS.ADAPTER_PROTOCOL.RTU;
                                    Port2CheckBox.Checked = false;
                                    Port2CheckBox.Enabled = false;
                                }
                                else
                                {
                                    // At or below 256, port 2 may keep its devices only if all of
                                    // them are ASUTP. The first other type found stops creation
                                    // and is named in the log.
                                    if (dr2.Length > 0)
                                    {
                                        bool es = false;
                                        string otype = "";
                                        for (int r = 0; r < dr2.Length; r++)
                                        {
                                            if (dr2[r].type != MODBUS.MODBUSBase.GetTypeStringByCode(MODBUS.MODBUSDEVICES.ASUTP))
                                            {
                                                es = true;
                                                otype = dr2[r].type;
                                                break;
                                            }
                                        }

                                        if (es)
                                        {
                                            MessageBox.Show("Невозможно добавление  устройства  данного типа, поскольку на другом порту было добавлено устройство другого типа", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                            PelreVikMain.AddUserLogEntry(string.Format("ModBusAdapterForm: попытка создания устройства ASYTP на адресе {0} для порта 3 в режиме Slave когда на порту 2 eсть  устройство типа {1}", adr.ToString(), otype));
                                            return;
                                        }
                                    }
                                }
                            }

                            // The new row is keyed by fulladr, the address cut to a byte and the
                            // port name. It gets the default name followed by the address, for
                            // example "Устройство 12" for adr 12.
                            CfgDataSet.modbus_devicesRow newrow = bd_data.modbus_devices.Newmodbus_devicesRow();
                            newrow.adapter_address = fulladr;
                            newrow.address = (byte)adr;

                            {
                                newrow.port = "Порт3";
                                // The stored mode is the opposite of what the combo box shows:
                                // default_modeN there stores default_mode, and any other selection
                                // stores default_modeN.
                                if (Port3ModeComboBox.SelectedItem.ToString() == default_modeN)
                                {
                                    newrow.mode = default_mode;
                                }
                                else
                                {
                                    newrow.mode = default_modeN;
                                }
                            }
                            newrow.name = "Устройство " + adr.ToString();
                            // The selected button picks both the stored type string and the icon
                            // set on the grid. Fire alerts and both adapter kinds are drawn as
                            // ZBUS.DEVICES.MODBUS_ADAPTER_RW, while ASUTP uses MBdevtype.
                            if (seldev == AddFireAlertButton)
                            {
                                newrow.type = MODBUS.MODBUSBase.GetTypeStringByCode(MODBUS.MODBUSDEVICES.FIRE_ALERT);
                                target.SetDevice(adr, ZBUS.DEVICES.MODBUS_ADAPTER_RW, MODBUS.MODBUSDEVICES.FIRE_ALERT);
                            }
                            else
                                if (seldev == ModBusDeviceStripButton)
                            {
                                newrow.type = MODBUS.MODBUSBase.GetTypeStringByCode(MODBUS.MODBUSDEVICES.ADAPTER);
                                target.SetDevice(adr, ZBUS.DEVICES.MODBUS_ADAPTER_RW, MODBUS.MODBUSDEVICES.ADAPTER);
                            }
                            else
                                if (seldev == AdapterToolStripButton)
                            {
                                newrow.type = MODBUS.MODBUSBase.GetTypeStringByCode(MODBUS.MODBUSDEVICES.ADAPTER_S);
                                target.SetDevice(adr, ZBUS.DEVICES.MODBUS_ADAPTER_RW, MODBUS.MODBUSDEVICES.ADAPTER_S);
                            }
                            else
                                if (seldev == AddAcypButton)
                            {
                                newrow.type = MODBUS.MODBUSBase.GetTypeStringByCode(MODBUS.MODBUSDEVICES.ASUTP);
                                target.SetDevice(adr, MBdevtype, MODBUS.MODBUSDEVICES.ASUTP);
                            }

                            else
                                                {
                                // An unrecognised button throws before the row is added, so the
                                // table is unchanged and the catch at the end logs the exception.
                                throw new Exception();
                            }
                            // AcceptChanges right after the add leaves the new row in the
                            // Unchanged state, so the DataTable holds no pending additions.
                            // SetChanges is called separately below.
                            bd_data.modbus_devices.Addmodbus_devicesRow(newrow);
                            bd_data.modbus_devices.AcceptChanges();

                            // Port3ModeComboBox ends up enabled whatever value isindependent has.
                            if (!isindependent)
                            {
                                Port3ModeComboBox.Enabled = true;
                            }
                            else
                            {
                                Port3ModeComboBox.Enabled = true;
                            }

                            SetChanges();
                            PelreVikMain.AddUserLogEntry("ModBusAdapterForm: создано устройство " + newrow.type + " по адресу " + newrow.address.ToString());
                            break;
                        }
                    // CHANGE_ADRES and CHANGE_PR do nothing here. dr stays null, so only the final
                    // Invalidate runs.
                    case DevicePanel.DeviceActions.CHANGE_ADRES:
                        {
                            break;
                        }
                    case DevicePanel.DeviceActions.CHANGE_PR:
                        {
                            break;
                        }
                }

                // Refresh step: with DrawOnly set, a synthetic left click on a new picture box for
                // this address is fed to the port 3 grid so it redraws its selection. DrawOnly is
                // cleared afterwards.
                if (dr != null)
                {
                    Port3NetTableLayoutPanel.DrawOnly = true;
                    curpb = new DevicePictureBox((byte)adr);
                    // The device types are copied onto the picture box only for a row still in the
                    // table. A detached or deleted row leaves them at the picture box's defaults.
                    if ((dr.RowState != DataRowState.Detached) && (dr.RowState != DataRowState.Deleted))
                    {
                        curpb.MBDeviceType = MODBUS.MODBUSBase.GetCodeByTypeStringM(dr.type);
                        curpb.DeviceType = ZBUS.DEVICES.MODBUS_ADAPTER_RW;
                    }

                    Port3NetTableLayoutPanel.devpb_MouseClick(curpb, new MouseEventArgs(System.Windows.Forms.MouseButtons.Left, 1, 0, 0, 0));
                    Port3NetTableLayoutPanel.DrawOnly = false;
                }

                this.Invalidate(true);
            }
            catch (Exception e)
            {
                // Every failure in the handler ends here and is logged. State set before the
                // failure, such as the protocol or checkbox changes, is not rolled back.
                PelreVikMain.AddException(e);
            }
        }

        /// <summary>
        /// Sets up the port 2 context menu for the clicked picture box. All items are disabled
        /// first, then re-enabled from the row found at its address and from the panel's selection
        /// mode. The menu's source control must be a DevicePictureBox inside a DevicePanel;
        /// otherwise the as-casts give null, and the resulting exception is only logged.
        /// </summary>
        void Port2DevicePanel_ContextMenuOpening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                ContextMenuStrip senderMenu = sender as ContextMenuStrip;
                DevicePictureBox curpb = senderMenu.SourceControl as DevicePictureBox;
                DevicePanel myparent = curpb.Parent as DevicePanel;
                int address = curpb.Address;
                ZBUS.DEVICES type = curpb.DeviceType;
                ZBUS.ZBUSBase.IsHighLevelDevice(type);
                byte adr = 0;
                int i;

                // Starting with every item disabled means that, for an empty cell outside
                // selection mode, no item stays usable.
                for (i = 0; i < senderMenu.Items.Count; i++)
                {
                    senderMenu.Items[i].Enabled = false;
                }

                // The picture box's address is cut to a byte to match the key column of the
                // lookup.
                adr = (byte)address;
                CfgDataSet.modbus_devicesRow dr = bd_data.modbus_devices.FindByaddressadapter_addressport(adr, fulladr, "Порт2");
                if (dr != null)
                {
                    // An existing device allows delete, view, create and address change on the
                    // panel. Items 2 to 4 are enabled when the menu has that many items, and the
                    // Count checks keep a shorter menu from being indexed out of range.
                    myparent.EnabledActions = DevicePanel.DeviceActions.DELETE | DevicePanel.DeviceActions.VIEW | DevicePanel.DeviceActions.CREATE | DevicePanel.DeviceActions.CHANGE_ADRES;
                    if (senderMenu.Items.Count > 2)
                    {
                        senderMenu.Items[2].Enabled = true;
                    }

                    if (senderMenu.Items.Count > 3)
                    {
                        senderMenu.Items[3].Enabled = true;
                    }

                    if (senderMenu.Items.Count > 4)
                    {
                        senderMenu.Items[4].Enabled = true;
                    }
                }
                else
                {
                    // An empty address clears all action flags on the panel.
                    myparent.EnabledActions = DevicePanel.DeviceActions.NONE;
                }

                // Selection mode adds RESET_SELECTION to whatever flags were set and enables item
                // 3, even on an empty address.
                if (myparent.SelectionMode)
                {
                    myparent.EnabledActions |= DevicePanel.DeviceActions.RESET_SELECTION;
                    if (senderMenu.Items.Count > 3)
                    {
                        senderMenu.Items[3].Enabled = true;
                    }
                }
            }
            catch (Exception ex)
            {
                PelreVikMain.AddException(ex);
            }
        }

        /// <summary>
        /// Port 2 counterpart of the port 3 handler, running the same branches against rows keyed
        /// "Порт2". It adds EP4 as a creatable type, uses kol_max_item1 as the address limit, and
        /// draws every created kind with MBdevtype. Each call first writes a log entry with the
        /// address, the form's address field value and the action.
        /// </summary>
        void Port2DevicePanel_DeviceAction(DevicePanel target, int adr, DevicePanel.DeviceActions action)
        {
            CfgDataSet.modbus_devicesRow dr = null;
            try
            {
                PelreVikMain.AddUserLogEntry(string.Format("DevicePanel_DeviceAction: {0} {1} {2}", adr, this.AddressNumericUpDown.Value, action));
                DevicePictureBox curpb;
                ulong adres = (ulong)adr;

                target.fadr = adres;
                switch (action)
                {
                    case DevicePanel.DeviceActions.NONE:
                        {
                            break;
                        }

                    case DevicePanel.DeviceActions.SAVE:
                    case DevicePanel.DeviceActions.VIEW:
                        {
                            // Same view flow as port 3: a red mark, UpdateDeviceData for the
                            // parsed type, then a fresh read of the row for the log and the
                            // refresh.
                            dr = bd_data.modbus_devices.FindByaddressadapter_addressport((byte)adr, fulladr, "Порт2");
                            if (dr != null)
                            {
                                MODBUS.MODBUSDEVICES type = MODBUS.MODBUSBase.GetCodeByTypeStringM(dr.type);
                                target.SetFontColor(adr, Color.Red);
                                UpdateDeviceData(type, (ulong)adr, "Порт2");
                                dr = bd_data.modbus_devices.FindByaddressadapter_addressport((byte)adr, fulladr, "Порт2");
                                PelreVikMain.AddUserLogEntry("ModBusAdapterForm: просмотр настроек ModBus устройства " + dr.type + " по адресу " + adr.ToString());
                            }

                            break;
                        }

                    case DevicePanel.DeviceActions.LOAD:
                    case DevicePanel.DeviceActions.RESET_SELECTION:
                        {
                            if (target == Port3NetTableLayoutPanel)
                            {
                                Port3NetTableLayoutPanel.SelectionMode = false;
                            }

                            // Unchecks plain ToolStripButton items and clears seldev, as in the
                            // port 3 handler.
                            foreach (var item in DeviceToolStrip.Items)
                            {
                                if (item.GetType().Name == "ToolStripButton")
                                {
                                    ((ToolStripButton)item).Checked = false;
                                }
                            }

                            seldev = null;
                            this.Invalidate(true);
                            PelreVikMain.AddUserLogEntry("ModBusAdapterForm: Порт2 сброс режима выделения устройства");
                            break;
                        }
                    case DevicePanel.DeviceActions.DELETE:
                        {
                            dr = bd_data.modbus_devices.FindByaddressadapter_addressport((byte)adr, fulladr, "Порт2");

                            if (dr == null)
                            {
                                break;
                            }

                            // On Yes the device is removed through DeleteDeviceFromPort2Net and
                            // the key is looked up again. A null result disables Port2ModeComboBox
                            // and skips the refresh. A No answer keeps dr and redraws the cell as
                            // selected.
                            if (MessageBox.Show("Удалить устройство? . Все привязки устройства будут удалены.", "Предупреждение", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes)
                            {
                                DeleteDeviceFromPort2Net((byte)adr);
                                SetChanges();
                                PelreVikMain.AddUserLogEntry("ModBusAdapterForm:Порт2  удалено ModBus-устройство с адреса " + adr.ToString());
                                dr = bd_data.modbus_devices.FindByaddressadapter_addressport((byte)adr, fulladr, "Порт2");
                                if (dr == null)
                                {
                                    Port2ModeComboBox.Enabled = false;
                                }
                            }

                            this.Invalidate(true);
                            break;
                        }

                    case DevicePanel.DeviceActions.CREATE:
                        {
                            // Here an empty seldev returns before the address checks, so no error
                            // box is shown for a click without a chosen button.
                            if (seldev == null)
                                return;

                            // Port 2 addresses are bounded by kol_max_item1 rather than
                            // kol_max_item2.
                            if (adr > kol_max_item1)
                            {
                                MessageBox.Show("Невозможно добавление устройства на указанный адрес", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                return;
                            }

                            // EP4 devices have a tighter bound: adr 31 or more with the EP button
                            // chosen is refused, so only addresses up to 30 pass this check.
                            if (adr > 30 && seldev == AddEPButton)
                            {
                                MessageBox.Show("Невозможно добавление устройства на указанный адрес. Допустимый диапазон адресов для данного типа от 1 до 30", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                return;
                            }

                            if (seldev == null)
                            {
                                break;
                            }

                            // Same single-device rule as on port 3 while the combo box shows
                            // default_mode: no fire alert, no generic ModBus device, and no second
                            // row on port 2.
                            if (Port2ModeComboBox.SelectedItem.ToString() == default_mode)
                            {
                                if (seldev == AddFireAlertButton)
                                {
                                    MessageBox.Show("Невозможно добавление пожарного извещателя для порта в заданном режиме работы", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    PelreVikMain.AddUserLogEntry("ModBusAdapterForm: попытка создания ModBus-устройства типа пожарный извещатель на адресе " + adr.ToString() + " для порта 2 в режиме Slave");
                                    return;
                                }

                                if (seldev == ModBusDeviceStripButton)
                                {
                                    MessageBox.Show("Невозможно добавление устройства ModBus для порта в заданном режиме работы", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    PelreVikMain.AddUserLogEntry("ModBusAdapterForm: попытка создания ModBus-устройства типа устройство MODBUS на адресе " + adr.ToString() + " для порта 3 в режиме Slave");
                                    return;
                                }

                                CfgDataSet.modbus_devicesRow[] dr1 = (CfgDataSet.modbus_devicesRow[])bd_data.modbus_devices.Select("adapter_address = " + fulladr.ToString() + " AND port = 'Порт2'", "address ASC");
                                if (dr1.Length > 0)
                                {
                                    MessageBox.Show("Невозможно добавление более одного устройства для порта в заданном режиме работы", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    PelreVikMain.AddUserLogEntry("ModBusAdapterForm: попытка создания более одного устройства ModBus на адресе " + adr.ToString() + " для порта 2 в режиме Slave");
                                    return;
                                }
                            }

                            // Non-ASUTP types, EP4 included, are refused when port 3 already holds
                            // an ASUTP row.
                            if (seldev != AddAcypButton)
                            {
                                CfgDataSet.modbus_devicesRow[] dr2 = (CfgDataSet.modbus_devicesRow[])bd_data.modbus_devices.Select("adapter_address = " + fulladr.ToString() + " AND port = 'Порт3'", "address ASC");
                                if (dr2.Length > 0)
                                {
                                    bool es = false;
                                    string otype = "";
                                    for (int r = 0; r < dr2.Length; r++)
                                    {
                                        if (dr2[r].type == MODBUS.MODBUSBase.GetTypeStringByCode(MODBUS.MODBUSDEVICES.ASUTP))
                                        {
                                            es = true;
                                            otype = dr2[r].type;
                                            break;
                                        }
                                    }

                                    if (es)
                                    {
                                        MessageBox.Show("Невозможно добавление  устройства  данного типа, поскольку на другом порту было добавлено устройство другого типа", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                        PelreVikMain.AddUserLogEntry(string.Format("ModBusAdapterForm: попытка создания не ASYTP на адресе {0} для порта 2 в режиме Slave когда на порту 3 eсть  устройство типа {1}", adr.ToString(), otype));
                                        return;
                                    }
                                }
                            }
                            // ASUTP on port 2 mirrors port 3. Above fulladr 256, port 3 must be
                            // empty, and then the protocol is set to RTU and the port 3 checkbox
                            // is unchecked and disabled. At or below 256, port 3 may hold only
                            // ASUTP rows.
                            if (seldev == AddAcypButton)
                            {
                                CfgDataSet.modbus_devicesRow[] dr2 = (CfgDataSet.modbus_devicesRow[])bd_data.modbus_devices.Select("adapter_address = " + fulladr.ToString() + " AND port = 'Порт3'", "address ASC");
                                if (fulladr > 256)
                                {
                                    if (dr2.Length > 0)
                                    {
                                        MessageBox.Show("Невозможно добавление  устройства  данного типа, поскольку на другом порту было добавлено устройство", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                        PelreVikMain.AddUserLogEntry(string.Format("ModBusAdapterForm: попытка создания устройства ASYTP на адресе {0} для порта 3 в режиме Slave когда на порту 2 eсть используемое устройство", adr.ToString()));
                                        return;
                                    }

                                    rtu_tcp = ZBUS.ADAPTER_PROTOCOL.RTU;
                                    Port3CheckBox.Checked = false;
                                    Port3CheckBox.Enabled = false;
                                }
                                else
                                {
                                    if (dr2.Length > 0)
                                    {
                                        bool es = false;
                                        string otype = "";
                                        for (int r = 0; r < dr2.Length; r++)
                                        {
                                            if (dr2[r].type != MODBUS.MODBUSBase.GetTypeStringByCode(MODBUS.MODBUSDEVICES.ASUTP))
                                            {
                                                es = true;
                                                otype = dr2[r].type;
                                                break;
                                            }
                                        }

                                        if (es)
                                        {
                                            MessageBox.Show("Невозможно добавление  устройства  данного типа, поскольку на другом порту было добавлено устройство другого типа", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                            PelreVikMain.AddUserLogEntry(string.Format("ModBusAdapterForm: попытка создания устройства ASYTP на адресе {0} для порта 2 в режиме Slave когда на порту 3 eсть  устройство типа {1}", adr.ToString(), otype));
                                            return;
                                        }
                                    }
                                }
                            }

                            // Builds the port 2 row with the same key, inverted mode and default
                            // name as on port 3. For example, adr 4 with default_mode shown stores
                            // default_modeN and the name "Устройство 4".
                            CfgDataSet.modbus_devicesRow newrow = bd_data.modbus_devices.Newmodbus_devicesRow();
                            newrow.adapter_address = fulladr;
                            newrow.address = (byte)adr;
                            {
                                {
                                    newrow.port = "Порт2";
                                    {
                                        if (Port2ModeComboBox.SelectedItem.ToString() == default_modeN)
                                        {
                                            newrow.mode = default_mode;
                                        }
                                        else
                                        {
                                            newrow.mode = default_modeN;
                                        }
                                    }
                                }
                            }
                            newrow.name = "Устройство " + adr.ToString();
                            // Every type here, EP4 included, is drawn with MBdevtype. A button
                            // other than these five throws before the row is added.
                            if (seldev == AddFireAlertButton)
                            {
                                newrow.type = MODBUS.MODBUSBase.GetTypeStringByCode(MODBUS.MODBUSDEVICES.FIRE_ALERT);
                                target.SetDevice(adr, MBdevtype, MODBUS.MODBUSDEVICES.FIRE_ALERT);
                            }
                            else
                                if (seldev == ModBusDeviceStripButton)
                            {
                                newrow.type = MODBUS.MODBUSBase.GetTypeStringByCode(MODBUS.MODBUSDEVICES.ADAPTER);
                                target.SetDevice(adr, MBdevtype, MODBUS.MODBUSDEVICES.ADAPTER);
                            }
                            else
                                if (seldev == AdapterToolStripButton)
                            {
                                newrow.type = MODBUS.MODBUSBase.GetTypeStringByCode(MODBUS.MODBUSDEVICES.ADAPTER_S);
                                target.SetDevice(adr, MBdevtype, MODBUS.MODBUSDEVICES.ADAPTER_S);
                            }
                            else
                                if (seldev == AddAcypButton)
                            {
                                newrow.type = MODBUS.MODBUSBase.GetTypeStringByCode(MODBUS.MODBUSDEVICES.ASUTP);
                                target.SetDevice(adr, MBdevtype, MODBUS.MODBUSDEVICES.ASUTP);
                            }
                            else
                                if (seldev == AddEPButton)
                            {
                                newrow.type = MODBUS.MODBUSBase.GetTypeStringByCode(MODBUS.MODBUSDEVICES.EP4);
                                target.SetDevice(adr, MBdevtype, MODBUS.MODBUSDEVICES.EP4);
                            }
                            else
                            {
                                throw new Exception();
                            }

                            // The row is committed at once, as on port 3. Unlike port 3, the port
                            // 2 mode combo box is disabled after every successful create.
                            bd_data.modbus_devices.Addmodbus_devicesRow(newrow);
                            bd_data.modbus_devices.AcceptChanges();
                            Port2ModeComboBox.Enabled = false;

                            SetChanges();
                            PelreVikMain.AddUserLogEntry("ModBusAdapterForm: создано устройство " + newrow.type + " по адресу " + newrow.address.ToString());
                            break;
                        }
                    case DevicePanel.DeviceActions.CHANGE_ADRES:
                        {
                            break;
                        }
                    case DevicePanel.DeviceActions.CHANGE_PR:
                        {
                            break;
                        }
                }

                // Same refresh as on port 3, fed to the port 2 grid, with MBdevtype as the picture
                // box's device type when the row is still present.
                if (dr != null)
                {
                    this.Port2NetTableLayoutPanel.DrawOnly = true;
                    curpb = new DevicePictureBox((byte)adr);
                    if ((dr.RowState != DataRowState.Detached) && (dr.RowState != DataRowState.Deleted))
                    {
                        curpb.MBDeviceType = MODBUS.MODBUSBase.GetCodeByTypeStringM(dr.type);
                        curpb.DeviceType = MBdevtype;
                    }

                    this.Port2NetTableLayoutPanel.devpb_MouseClick(curpb, new MouseEventArgs(System.Windows.Forms.MouseButtons.Left, 1, 0, 0, 0));
                    this.Port2NetTableLayoutPanel.DrawOnly = false;
                }

                this.Invalidate(true);
            }
            catch (Exception e)
            {
                // Errors are logged and swallowed, as in the port 3 handler.
                PelreVikMain.AddException(e);
            }
        }
    }
}
