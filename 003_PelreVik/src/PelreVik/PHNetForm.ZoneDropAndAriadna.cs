/*
 * Edits a fire panel configuration held in the phdata dataset through two views: zone bindings of
 * devices in ZonesListView, and the Ariadna voice warning panel at fixed slave address 30.
 * Dragging an item between zone groups or deleting one decodes the item's Name into a device type
 * and packed address, then adds or removes rows in the binding table for that type. The Ariadna
 * handlers create or remove the device rows, keep AlarmZonesComboBox holding eight alarm zones per
 * post, and use that combo box as an in-place editor over the third column of AriadnaListView.
 * Each edit ends with phdata.AcceptChanges() followed by SetChanges().
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using ZBUS;
using System.Drawing;

namespace PelreVik
{
	public partial class PHNetForm : PHEForm
	{
		#region Events
		private void ZonesListView_DragDrop(object sender, DragEventArgs e)
		{
			// dropZoneItem is a field holding the item under the drop point; nothing happens
			// unless it is set, and it is cleared at the end of a handled drop.
			if (dropZoneItem != null)
			{
				ListViewItem data = e.Data.GetData(typeof(ListViewItem)) as ListViewItem;
				ListViewGroup fromZone = data.Group;
				// Group names hold zone numbers, so the source and target zones are parsed from
				// the groups of the dragged item and of the drop target.
				ushort from = ushort.Parse(fromZone.Name);
				ushort to = ushort.Parse(dropZoneItem.Group.Name);
				// Item names have the form "type_address"; split[0] is the type string and
				// split[1] the address text.
				string[] split = data.Name.Split("_".ToCharArray());
                DEVICES type = ZBUSBase.GetCodeByTypeString(split[0]);
                // A type string that maps to the enum's default value is treated as a Hochiki loop
                // output.
                if (type == default(DEVICES)) type = DEVICES.HOCHIKI_LC;
				ulong address = ZBUSBase.GetAddressValue(split[1]);
				switch (type)
				{
					case DEVICES.FEM_GAS:
					case DEVICES.FEM_WATER:
					case DEVICES.FEM_FOAM:
					case DEVICES.FEM_STORY:
						CfgDataSet.ph_maptRow mapt_row = phdata.ph_mapt.FindByaddress(address);
						// In the activation and block views a drop adds a binding row for the
						// target zone; in any other view it changes the device's own zone field
						// and moves the item between groups.
						if (ZoneView == ZONE_VIEWS.ACTIVATIONS_ZONES)
						{
							// A device may not both activate and be blocked in the same zone, so
							// both tables are checked before the new activation row is added.
							CfgDataSet.mapt_zonesRow mapt_zonesRow = phdata.mapt_zones.FindBymapt_addresszone_number(address, to);
							if (mapt_zonesRow != null)
							{
								MessageBox.Show("Устройство уже срабатывает в этой зоне!", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
								return;
							}
							CfgDataSet.mapt_blocksRow mapt_blockRow = phdata.mapt_blocks.FindBymapt_addresszone_number(address, to);
							if (mapt_blockRow != null)
							{
								MessageBox.Show("Прибор блокируется в этой зоне!", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
								return;
							}
							mapt_zonesRow = phdata.mapt_zones.Newmapt_zonesRow();
							mapt_zonesRow.condition = ZBUSBase.GetNoticeStringByCode(NOTICES.FIRE_2);
							mapt_zonesRow.mapt_address = address;
							mapt_zonesRow.zone_number = to;
							phdata.mapt_zones.Addmapt_zonesRow(mapt_zonesRow);
							// The label comes from the parent ph_mapt row reached through the new
							// row's relation, so the row must be added to the table first.
							ZonesListView.Items.Add(CreateZoneItem(dropZoneItem.Group, split[0], address, mapt_zonesRow.ph_maptRow.text));
							// Bit 8 of KeyState is the Ctrl key: with Ctrl held the binding is
							// copied, otherwise the binding for the source zone is deleted and the
							// dragged item removed, making it a move.
							if ((e.KeyState & 8) != 8)
							{//не нажат Ctrl
								mapt_zonesRow = phdata.mapt_zones.FindBymapt_addresszone_number(address, from);
								mapt_zonesRow.Delete();
								ZonesListView.Items.Remove(data);
							}
						}
						else if(ZoneView == ZONE_VIEWS.BLOCK_ZONES)
						{
							// Same rule as the activation branch, with the two checks in reverse
							// order: no block row and no activation row may exist for this device
							// and target zone.
							CfgDataSet.mapt_blocksRow mapt_blockRow = phdata.mapt_blocks.FindBymapt_addresszone_number(address, to);
							if (mapt_blockRow != null)
							{
								MessageBox.Show("Прибор уже блокируется в этой зоне!", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
								return;
							}
							CfgDataSet.mapt_zonesRow mapt_zonesRow = phdata.mapt_zones.FindBymapt_addresszone_number(address, to);
							if (mapt_zonesRow != null)
							{
								MessageBox.Show("Прибор срабатывает в этой зоне!", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
								return;
							}
							mapt_blockRow = phdata.mapt_blocks.Newmapt_blocksRow();
							mapt_blockRow.condition = ZBUSBase.GetNoticeStringByCode(NOTICES.FIRE_2);
							mapt_blockRow.mapt_address = address;
							mapt_blockRow.zone_number = to;
							phdata.mapt_blocks.Addmapt_blocksRow(mapt_blockRow);
							ZonesListView.Items.Add(CreateZoneItem(dropZoneItem.Group, split[0], address, mapt_blockRow.ph_maptRow.text));
							if ((e.KeyState & 8) != 8)
							{//не нажат Ctrl
								mapt_blockRow = phdata.mapt_blocks.FindBymapt_addresszone_number(address, from);
								mapt_blockRow.Delete();
								ZonesListView.Items.Remove(data);
							}
						}
						else
						{
							mapt_row.zone = to;
							data.Group = dropZoneItem.Group;
						}
						break;
                    case DEVICES.HOCHIKI_LC:
                        // The Hochiki address packs three fields: bits 16 and up are the loop
                        // controller, bits 8 to 15 the device, bits 0 to 7 the output. For example
                        // 0x030507 gives controller 3, device 5, output 7.
                        ulong lc_address = address >> 16;
                        ulong hdev_adr = (byte)((address & 0x00ff00) >> 8);
                        byte output = (byte)(address & 0x0000ff);
                        CfgDataSet.hochiki_ioRow hiochiki_ioRow = phdata.hochiki_io.FindBylc_addresshdev_adrio_number(lc_address, hdev_adr, output);  
                        if(ZoneView == ZONE_VIEWS.ACTIVATIONS_ZONES)
						{
							CfgDataSet.hochiki_zonesRow hochiki_zonesRow = phdata.hochiki_zones.FindBylc_addresshdev_adroutputzone_number(lc_address, hdev_adr, output, to);
							if (hochiki_zonesRow != null)
							{
								MessageBox.Show("Устройство уже срабатывает в этой зоне!", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
								return;
							}
							hochiki_zonesRow = phdata.hochiki_zones.Newhochiki_zonesRow();
							hochiki_zonesRow.hdev_adr = (byte)hdev_adr;
							hochiki_zonesRow.lc_address = lc_address;
							hochiki_zonesRow.output = output;
							hochiki_zonesRow.zone_number = to;
							phdata.hochiki_zones.Addhochiki_zonesRow(hochiki_zonesRow);
							// The text shown is taken from the hochiki_io row found above for the
							// same controller, device and output.
							ZonesListView.Items.Add(CreateZoneItem(dropZoneItem.Group, split[0], address, hiochiki_ioRow.text));
							if ((e.KeyState & 8) != 8)
							{//не нажат Ctrl
								hochiki_zonesRow = phdata.hochiki_zones.FindBylc_addresshdev_adroutputzone_number(lc_address, hdev_adr, output, from);
								hochiki_zonesRow.Delete();
								ZonesListView.Items.Remove(data);
							}
						}
						else
						{
							hiochiki_ioRow.zone = to;
							data.Group = dropZoneItem.Group;
						}
						break;
					case DEVICES.PH_OUTPUT_VOLTAGE:
					case DEVICES.PH_OUTPUT_RELAY:
						// Output module addresses keep the module address above the low byte and
						// the channel in the low byte; 0x1204 gives module 0x12, channel 4.
						ulong ioaddress = address >> 8;
						byte ionum = (byte)(address & 0x0000ff);
						CfgDataSet.ph_amout_ioRow ph_amout_ioRow = phdata.ph_amout_io.FindByaddressio_num(ioaddress, ionum);
						// Output modules are handled only in the activation view; in any other
						// view the drop throws.
						if (ZoneView == ZONE_VIEWS.ACTIVATIONS_ZONES)
						{
							CfgDataSet.modules_zonesRow modules_zonesRow = phdata.modules_zones.FindByaddressio_numzone_number(ioaddress, ionum, to);
							if (modules_zonesRow != null)
							{
								MessageBox.Show("Устройство уже срабатывает в этой зоне!", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
								return;
							}
							modules_zonesRow = phdata.modules_zones.Newmodules_zonesRow();
							modules_zonesRow.address = ioaddress;
							modules_zonesRow.io_num = ionum;
							modules_zonesRow.zone_number = to;
							phdata.modules_zones.Addmodules_zonesRow(modules_zonesRow);
							ZonesListView.Items.Add(CreateZoneItem(dropZoneItem.Group, split[0], address, ph_amout_ioRow.text));
							if ((e.KeyState & 8) != 8)
							{//не нажат Ctrl
								modules_zonesRow = phdata.modules_zones.FindByaddressio_numzone_number(ioaddress, ionum, from);
								modules_zonesRow.Delete();
								ZonesListView.Items.Remove(data);
							}
						}
						else
						{
							throw new Exception();
						}
						break;
					case DEVICES.PUMP_STATION_6:
					case DEVICES.PUMP_STATION_3:
						CfgDataSet.ph_bunsRow bunsRow = phdata.ph_buns.FindByaddress(address);
						if (ZoneView == ZONE_VIEWS.ACTIVATIONS_ZONES)
						{
							CfgDataSet.buns_zonesRow buns_zonesRow = phdata.buns_zones.FindBybuns_addresszone(address, to);
							if (buns_zonesRow != null)
							{
								MessageBox.Show("Устройство уже срабатывает в этой зоне!", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
								return;
							}
							// New pump station bindings get the FIRE_2 condition, ext_duration 5
							// and start_all set.
							buns_zonesRow = phdata.buns_zones.Newbuns_zonesRow();
							buns_zonesRow.buns_address = address;
							buns_zonesRow.condition = ZBUSBase.GetNoticeStringByCode(NOTICES.FIRE_2);
							buns_zonesRow.ext_duration = 5;
							buns_zonesRow.start_all = true;
							buns_zonesRow.zone = to;
							phdata.buns_zones.Addbuns_zonesRow(buns_zonesRow);
							ZonesListView.Items.Add(CreateZoneItem(dropZoneItem.Group, split[0], address, buns_zonesRow.ph_bunsRow.text));
							if ((e.KeyState & 8) != 8)
							{//не нажат Ctrl
								buns_zonesRow = phdata.buns_zones.FindBybuns_addresszone(address, from);
								buns_zonesRow.Delete();
								ZonesListView.Items.Remove(data);
							}
						}
						else
						{
							bunsRow.zone = to;
							data.Group = dropZoneItem.Group;
						}
						break;
					case DEVICES.PH_INPUT:
						ulong ioaddr = address >> 8;
						byte ionm = (byte)(address & 0x0000ff);
						CfgDataSet.ph_amin_ioRow amin_ioRow = phdata.ph_amin_io.FindByaddressio_num(ioaddr, ionm);
						// Inputs cannot be bound in the activation view; in the other views only
						// the input's own zone field changes and the item moves to the target
						// group.
						if (ZoneView == ZONE_VIEWS.ACTIVATIONS_ZONES)
						{
							throw new Exception();
						}
						amin_ioRow.zone = to;
						data.Group = dropZoneItem.Group;
						break;
				}
				// AcceptChanges commits the added rows and removes the deleted ones, so the
				// dataset holds no pending row states after the drop.
				phdata.AcceptChanges();
				SetChanges();
				dropZoneItem = null;
			}
		}

		private void DeleteZoneBindingToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// Acts on the first selected item, decoding its type, packed address and zone the same
			// way as the drop handler.
			ListViewItem data = ZonesListView.SelectedItems[0];
			string[] split = data.Name.Split("_".ToCharArray());
			DEVICES type = ZBUSBase.GetCodeByTypeString(split[0]);
			if (type == default(DEVICES)) type = DEVICES.HOCHIKI_LC;
			ulong address = ZBUSBase.GetAddressValue(split[1]);
			ushort zone = ushort.Parse(data.Group.Name);
			switch (type)
			{
				case DEVICES.FEM_GAS:
				case DEVICES.FEM_WATER:
				case DEVICES.FEM_FOAM:
				case DEVICES.FEM_STORY:
					// For FEM devices the table follows the current view: activation rows or block
					// rows.
					if (ZoneView == ZONE_VIEWS.ACTIVATIONS_ZONES)
					{
						CfgDataSet.mapt_zonesRow mapt_zonesRow = phdata.mapt_zones.FindBymapt_addresszone_number(address, zone);
						mapt_zonesRow.Delete();
					}
					else if(ZoneView == ZONE_VIEWS.BLOCK_ZONES)
					{
						CfgDataSet.mapt_blocksRow mapt_blockRow = phdata.mapt_blocks.FindBymapt_addresszone_number(address, zone);
						mapt_blockRow.Delete();
					}
					break;
                case DEVICES.HOCHIKI_LC:
                    ulong lc_address = address >> 16;
                    ulong hdev_adr = (byte)((address & 0x00ff00) >> 8);
                    byte output = (byte)(address & 0x0000ff);
                    CfgDataSet.hochiki_zonesRow hochiki_zonesRow = phdata.hochiki_zones.FindBylc_addresshdev_adroutputzone_number(lc_address, hdev_adr, output, zone);
                    hochiki_zonesRow.Delete();
                    break;
				case DEVICES.PH_OUTPUT_VOLTAGE:
				case DEVICES.PH_OUTPUT_RELAY:
					ulong ioaddress = address >> 8;
					byte ionum = (byte)(address & 0x0000ff);
					CfgDataSet.modules_zonesRow modules_zonesRow = phdata.modules_zones.FindByaddressio_numzone_number(ioaddress, ionum, zone);
					modules_zonesRow.Delete();
					break;
				case DEVICES.PUMP_STATION_6:
				case DEVICES.PUMP_STATION_3:
					// Pump station bindings are deleted only in the activation view.
					if (ZoneView == ZONE_VIEWS.ACTIVATIONS_ZONES)
					{
						CfgDataSet.buns_zonesRow buns_zonesRow = phdata.buns_zones.FindBybuns_addresszone(address, zone);
						buns_zonesRow.Delete();
					}
					break;
			}
			// The item leaves the list whatever the type or view.
			ZonesListView.Items.Remove(data);
			phdata.AcceptChanges();
			SetChanges();
		}

		#region Ариадна
		/// <summary>
		/// Установить/снять признак использования Ариадны
		/// </summary>
		private void UseAriadnaCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			if (UseAriadnaCheckBox.Checked)
			{
				PostNumericUpDown.Enabled = UseAriadnaCheckBox.Checked;
				AriadnaListView.Enabled = UseAriadnaCheckBox.Checked;
				// The Ariadna panel sits at slave address 30 under the master address, so the full
				// address is the master address shifted left by eight plus 30; master 2 gives 2 *
				// 256 + 30 = 542.
				ulong deviceAddr = ((ulong)AddressNumericUpDown.Value << 8) + 30;//адрес устройства
                CfgDataSet.devicesRow devicesRow = phdata.devices.FindByaddress(deviceAddr);
                if (devicesRow != null)
                {
                    if (MessageBox.Show("СОУЭ \"Ариадна\" имеет фиксированный адрес 30\nЭтот адрес занят. Удалить устройство и назначить адрес \"Ариадне\"?", "Подтверждение", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
					{
						// The handler detaches itself before resetting Checked so the reset does
						// not run this handler again, then reattaches.
						UseAriadnaCheckBox.CheckedChanged -= UseAriadnaCheckBox_CheckedChanged;
						UseAriadnaCheckBox.Checked = false;
						PostNumericUpDown.Enabled = false;
						AriadnaListView.Enabled = false;
						AriadnaListView.Items.Clear();
						UseAriadnaCheckBox.CheckedChanged += UseAriadnaCheckBox_CheckedChanged;
						return;
                    }
                    // Only after the user agrees is the device already at address 30 removed to
                    // make room.
                    DeleteDevice(30, false, SlaveDevicePanel);
                }
                CfgDataSet.devicesRow deviceRow = phdata.devices.NewdevicesRow();
                // The devices row and the ariadna row share this address, which the other Ariadna
                // handlers rebuild from fulladr to find the ariadna row.
                deviceRow.address = (fulladr << 8) + 30ul;
                deviceRow.level_id = PH_MASTER_ID_STRING;
                deviceRow.type = ZBUSBase.GetTypeStringByCode(DEVICES.ARIADNA_PANEL);
                phdata.devices.AdddevicesRow(deviceRow);
                CfgDataSet.ariadnaRow ariadnaRow = phdata.ariadna.NewariadnaRow();
				ariadnaRow.address = deviceRow.address;
				// A new panel starts with one post, which matches the eight alarm zones 1 to 8
				// added to the combo box below.
				ariadnaRow.post_count = 1;
				phdata.ariadna.AddariadnaRow(ariadnaRow);
                object[] alarmZoneItems = new object[8];
                for (int i = 0; i < alarmZoneItems.Length; i++)
                {
                    alarmZoneItems[i] = (byte)(i + 1);
                }
                AlarmZonesComboBox.Items.AddRange(alarmZoneItems);
				phdata.AcceptChanges();
				SetChanges();
                UpdateAlarmZones();
				// Shows the new Ariadna device in the slave device panel at address 30.
				SlaveDevicePanel.SetDevice(30, DEVICES.ARIADNA_PANEL);
			}
            else
            {
				// Unchecking asks first; on No the box is set back to checked with the handler
				// detached, as above.
				if(MessageBox.Show("Отключить функции управления речевым оповещением?", "Подтверждение", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
				{
					UseAriadnaCheckBox.CheckedChanged -= UseAriadnaCheckBox_CheckedChanged;
					UseAriadnaCheckBox.Checked = true;
					UseAriadnaCheckBox.CheckedChanged += UseAriadnaCheckBox_CheckedChanged; ;
					return;
				}
                PostNumericUpDown.Enabled = UseAriadnaCheckBox.Checked;
                AriadnaListView.Enabled = UseAriadnaCheckBox.Checked;
                // The Ariadna device at address 30 is removed and the list view cleared.
                DeleteDevice(30, false, SlaveDevicePanel);
                AriadnaListView.Items.Clear();
            }
        }

        private void PostNumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            ulong deviceAddr = (fulladr << 8) + 30ul;
            CfgDataSet.ariadnaRow ariadnaRow = phdata.ariadna.FindByaddress(deviceAddr);
			// Each post carries eight alarm zones, numbered one after another across posts, and
			// the combo box mirrors that numbering.
			int old_post_count = ariadnaRow.post_count;
			ariadnaRow.post_count = (byte)PostNumericUpDown.Value;
            int new_post_count = ariadnaRow.post_count;
            if (new_post_count > old_post_count)//добавить
            {
                // Growing adds eight zones per new post after the highest existing one: going from
                // 1 to 3 posts adds 16 items, 9 to 24.
                object[] alarmZoneItems = new object[(new_post_count - old_post_count) * 8];
                for (int i = 0; i < alarmZoneItems.Length; i++)
                {
                    alarmZoneItems[i] = (byte)((old_post_count * 8) + i + 1);
                }
                AlarmZonesComboBox.Items.AddRange(alarmZoneItems);
            }
            else if (new_post_count < old_post_count)
            {
                // Shrinking removes the item at index new_post_count * 8 once per removed zone;
                // each removal shifts the next zone into that index. Going from 3 to 1 post
                // removes index 8 sixteen times, zones 9 to 24, which relies on the items staying
                // in ascending order.
                for(int i = 0; i < (old_post_count - new_post_count) * 8; i++)
                {
                    byte alarmZoneNum = (byte)AlarmZonesComboBox.Items[new_post_count * 8];
                    //убрать соответствующие привязки зон оповещения
                    string normal = "(address = " + deviceAddr + ") AND (alarm_zone = " + alarmZoneNum + ")";
                    CfgDataSet.ariadna_bindRow[] ariadna_bindRows = (CfgDataSet.ariadna_bindRow[])phdata.ariadna_bind.Select(normal);
                    foreach (CfgDataSet.ariadna_bindRow bindRow in ariadna_bindRows)
                    {
                        // List items are found by a key equal to the fire zone number; the
                        // binding's alarm zone cell is cleared before the row is deleted.
                        ListViewItem[] items = AriadnaListView.Items.Find(bindRow.fire_zone.ToString(), true);
                        items[0].SubItems[2].Text = "";
                        bindRow.Delete();
                    }
                    AlarmZonesComboBox.Items.RemoveAt(new_post_count * 8);
                }
            }
            phdata.AcceptChanges();
            SetChanges();
        }

        private void AriadnaListView_ColumnWidthChanged(object sender, ColumnWidthChangedEventArgs e)
        {
            // Column 2 holds the alarm zone, so the overlaid combo box is kept 2 pixels narrower
            // than it.
            if (e.ColumnIndex == 2)
            {
                AlarmZonesComboBox.Width = NotificationZonesColumn.Width - 2;
            }
        }

        private void AriadnaListView_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                ListViewItem item = AriadnaListView.GetItemAt(e.X, e.Y);
                if (item == null)
                    return;
                ListViewItem.ListViewSubItem subItem = item.GetSubItemAt(e.X, e.Y);
                int index = item.SubItems.IndexOf(subItem);
                // Only a right click on the alarm zone cell, the third sub-item, opens the editor.
                if (index == 2)
                {
                    Rectangle rect = AriadnaListView.GetItemRect(item.Index);
                    AriadnaListView.EnsureVisible(item.Index);
                    // The combo box is placed over that cell: X is the row's left edge in the list
                    // plus the list's own position plus the widths of the first two columns, with
                    // a 4 pixel margin; Y is the row's top plus the list's top.
                    AlarmZonesComboBox.Location = new Point(4 + rect.X + AriadnaListView.Location.X + FireZonesColumn.Width + FireDescriptionColumn.Width, rect.Y + AriadnaListView.Location.Y);
                    byte alarmZone = 0;
                    // A cell holding a number preselects that alarm zone; an empty cell selects
                    // the first item.
                    if (byte.TryParse(item.SubItems[2].Text, out alarmZone))
                    {
                        AlarmZonesComboBox.SelectedItem = alarmZone;
                    }
                    else
                    {
                        AlarmZonesComboBox.SelectedIndex = 0;
                    }
                    AlarmZonesComboBox.Visible = true;
                    AlarmZonesComboBox.BringToFront();
                    AlarmZonesComboBox.Focus();
                }
            }
        }

        private void AlarmZonesComboBox_Leave(object sender, EventArgs e)
        {
            // Losing focus hides the editor without saving.
            AlarmZonesComboBox.Visible = false;
        }

        private void AlarmZonesComboBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Enter saves and Esc (27) cancels; both hide the editor.
            if (e.KeyChar == '\r')
            {
                int xPos = AlarmZonesComboBox.Location.X + AlarmZonesComboBox.Width / 2;
                int yPos = AlarmZonesComboBox.Location.Y + AlarmZonesComboBox.Height / 2;

                // The row being edited is found by hit testing the centre of the combo box, which
                // sits over that row's alarm zone cell.
                ListViewItem item = AriadnaListView.HitTest(xPos, yPos).Item;
                ulong deviceAddr = (fulladr << 8) + 30ul;
                ushort zoneNum = ushort.Parse(item.SubItems[0].Text);
                byte alarmZone = 0;
                CfgDataSet.ariadna_bindRow ariadnaRow = null;
                // A number already in the cell means a binding exists and is looked up by panel,
                // old alarm zone and fire zone; an empty cell means a new binding row is added.
                if (byte.TryParse(item.SubItems[2].Text, out alarmZone))
                {//привязка найдена, обновить
                    ariadnaRow = phdata.ariadna_bind.FindByaddressalarm_zonefire_zone(deviceAddr, alarmZone, zoneNum);
                }
                else
                {//новая привязка
                    ariadnaRow = phdata.ariadna_bind.Newariadna_bindRow();
                    ariadnaRow.address = deviceAddr;
                    ariadnaRow.fire_zone = zoneNum;
                    phdata.ariadna_bind.Addariadna_bindRow(ariadnaRow);
                }
                // The selected item is unboxed as a byte, since the combo box holds only byte
                // values.
                ariadnaRow.alarm_zone = (byte)AlarmZonesComboBox.SelectedItem;
                phdata.AcceptChanges();
                SetChanges();
                item.SubItems[2].Text = ariadnaRow.alarm_zone.ToString();
            }
            if (e.KeyChar == '\r' || e.KeyChar == (char)27)
            {
                AlarmZonesComboBox.Visible = false;
            }
        }
        #endregion
        #endregion
    }
}
