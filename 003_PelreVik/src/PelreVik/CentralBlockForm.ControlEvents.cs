/*
 * Event handlers that let the user edit the central block's configuration dataset `_cbdata`
 * through the form. There are two device grids. The horizontal grid holds neighbouring panels,
 * keyed by their own bus address. The vertical grid holds devices under the current block, keyed
 * by (block address << 8) + slot. A toolbar button picks the device kind to place, and that choice
 * is carried in `_seldev` and in the grid cursor. Relay settings, modification and address
 * changes, and users edited in `UserForm` are also written to `_cbdata`. Each edit follows the
 * same pattern: change the rows, call `AcceptChanges`, call `SetChanges`, and log through
 * `PelreVikMain.AddUserLogEntry`.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using ZBUS;
using OLCControls;

namespace PelreVik
{
	public partial class CentralBlockForm : Form
	{
		#region HDevice_MouseClick()
		/// <summary>
		/// Handles a click on a cell of the horizontal grid. A right click removes the panel in
		/// that cell or cancels placement mode. A left click shows a hint on an occupied cell, or
		/// places a panel if placement mode is active.
		/// </summary>
		private void HDevice_MouseClick(object sender, MouseEventArgs e)
		{
			// Horizontal cells use the panel's own address as the row key, with no shift, so it
			// can be compared with `curadr` directly.
			int addr = ((DevicePictureBox)sender).Address;
			CfgDataSet.devicesRow cbrow = _cbdata.devices.FindByaddress((UInt64)addr);

			// Tests the Right flag bit, so a click that also carries other button flags still
			// counts as a right click.
			if ((e.Button & MouseButtons.Right) == MouseButtons.Right)
			{
				PelreVikMain.AddUserLogEntry("CentralBlockForm: щелчок правой кнопкой мыши, смежные системы");
				if (cbrow != null)
				{
					// The cell holding the current central block cannot be deleted from its own
					// form.
					if (addr == curadr)
					{
						MessageBox.Show("Недопустимая операция", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
						PelreVikMain.AddUserLogEntry("CentralBlockForm: попытка удаления самого себя");
						return;
					}
					((DevicePictureBox)sender).DeviceType = DEVICES.UNKNOWN;

					// `AcceptChanges` after `Delete` removes the row from the table at once, so a
					// later `FindByaddress` for this cell returns null and the cell counts as
					// empty.
					cbrow.Delete();
					_cbdata.devices.AcceptChanges();
					SetChanges();
					PelreVikMain.AddUserLogEntry("CentralBlockForm: удалено устройство с адресом " + addr.ToString() + ", смежные системы");
				}
				else
				{
					// A right click on an empty cell leaves placement mode: both cursors go back
					// to Default, every toolbar button is unchecked and `_seldev` is cleared.
					VerticalNetTableLayoutPanel.Cursor = Cursors.Default;
					HorizontalNetTableLayoutPanel.Cursor = Cursors.Default;
					foreach (object dTool in DeviceToolStrip.Items)
					{
						// The match is on the exact runtime type name, so separators and other
						// item types are skipped.
						if (dTool.GetType().Name == "ToolStripButton")
						{
							((ToolStripButton)dTool).Checked = false;
						}
					}
					_seldev = null;
					PelreVikMain.AddUserLogEntry("CentralBlockForm: сброшен режим выделения устройства, смежные системы");
				}

				return;
			}

			PelreVikMain.AddUserLogEntry("CentralBlockForm: щелчок левой кнопкой мыши, смежные системы");
			// An occupied cell is not editable here; the message points the user to opening that
			// system's own configuration file.
			if (cbrow != null)
			{
				MessageBox.Show("Для редактирования настроек системы откройте соответствующий файл конфигурации с помощью команды меню \"Открыть\"\r\n" +
								"или создайте новый проект с помощью команды меню \"Создать проект\"",
								"Информация",
								MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				this.Invalidate(true);
				PelreVikMain.AddUserLogEntry("CentralBlockForm: попытка просмотреть свойства проекта");
				return;
			}

			// A non-default cursor is the placement-mode flag that
			// `AddDeviceToolStripButton_Click` sets (UpArrow). With the Default cursor, a left
			// click on an empty cell does nothing.
			if (((Control)sender).Cursor != Cursors.Default)
			{
				CfgDataSet.devicesRow devRow = _cbdata.devices.NewdevicesRow();
				devRow.address = (UInt64)addr;

				// Only the PH and Zeus buttons are valid for this grid; any other selected button
				// throws.
				if (_seldev == PHToolStripButton)
				{
					devRow.type = ZBUSBase.GetTypeStringByCode(DEVICES.PHE_PANEL);
					((DevicePictureBox)sender).DeviceType = DEVICES.PHE_PANEL;
				}
				else if (_seldev == ZeusToolStripButton)
				{
					devRow.type = ZBUSBase.GetTypeStringByCode(DEVICES.ZEUS_PANEL);
					((DevicePictureBox)sender).DeviceType = DEVICES.ZEUS_PANEL;
				}
				else
				{
					throw new Exception();
				}
				// Panels placed in the horizontal grid are tagged `ZEUS_MATE_ID_STRING`;
				// vertical-grid devices get `ZEUS_MASTER_ID_STRING` instead.
				devRow.level_id = ZEUS_MATE_ID_STRING;
				_cbdata.devices.AdddevicesRow(devRow);
				_cbdata.devices.AcceptChanges();
				SetChanges();
				PelreVikMain.AddUserLogEntry("CentralBlockForm: создано устройство " + (devRow.type) + " по адресу " + fulladr.ToString());
			}
		}
		#endregion

		#region VDevice_MouseClick()
		/// <summary>
		/// Handles a click on a slot of the vertical grid. It highlights the slot, then deletes,
		/// opens, or adds the device at that slot, depending on the mouse button and whether the
		/// slot is occupied.
		/// </summary>
		private void VDevice_MouseClick(object sender, MouseEventArgs e)
		{
			int address = ((DevicePictureBox)sender).Address;

			// Builds the full address from the block address and the slot. For example, block 2
			// and slot 7 give (2 << 8) + 7 = 519.
			UInt64 addr = (UInt64)(((int)AddressNumericUpDown.Value << 8) + address);
			CfgDataSet.devicesRow cbrow = _cbdata.devices.FindByaddress(addr);

			// Paints only the clicked slot Gold. Each cell must hold a `DevicePictureBox`, because
			// the cast result is dereferenced without a null check.
			for (int row = 0; row < VerticalNetTableLayoutPanel.RowCount; row++)
			{
				for (int col = 0; col < VerticalNetTableLayoutPanel.ColumnCount; col++)
				{
					DevicePictureBox devBox = (DevicePictureBox)VerticalNetTableLayoutPanel.GetControlFromPosition(col, row);
					if (devBox.Address == address)
					{
						devBox.BackColor = System.Drawing.Color.Gold;
					}
					else
					{
						devBox.BackColor = System.Drawing.SystemColors.Control;
					}
				}
			}

			if ((e.Button & MouseButtons.Right) == MouseButtons.Right)
			{
				PelreVikMain.AddUserLogEntry("CentralBlockForm: щелчок правой кнопкой мыши");
				if (cbrow != null)
				{
					// `DeleteDevice` takes the slot number, not the full address computed above.
					DeleteDevice(address);
					SetChanges();
					PelreVikMain.AddUserLogEntry("CentralBlockForm: удалено устройство с адреса " + address.ToString());
				}
				else
				{
					VerticalNetTableLayoutPanel.Cursor = Cursors.Default;
					HorizontalNetTableLayoutPanel.Cursor = Cursors.Default;
					foreach (object dTool in DeviceToolStrip.Items)
					{
						if (dTool.GetType().Name == "ToolStripButton")
						{
							((ToolStripButton)dTool).Checked = false;
						}
					}
					_seldev = null;
					PelreVikMain.AddUserLogEntry("CentralBlockForm: сброшен режим выделения устройства");
				}

				return;
			}

			PelreVikMain.AddUserLogEntry("CentralBlockForm: щелчок левой кнопкой мыши");
			if (cbrow != null)
			{
				// A left click on an occupied slot opens its settings, passing the type code, full
				// address and `NumPR` from the row.
				UpdateDeviceData(ZBUSBase.GetCodeByTypeString(cbrow.type), addr, cbrow.NumPR);
				PelreVikMain.AddUserLogEntry("CentralBlockForm: просмотр настроек устройства по адресу " + addr.ToString());
			}
			else
			{
				if (((Control)sender).Cursor != Cursors.Default)
				{
					CfgDataSet.devicesRow devRow = _cbdata.devices.NewdevicesRow();
					int i;
					devRow.address = addr;

					if (_seldev == AddKloToolStripButton)
					{
						PelreVikMain.AddUserLogEntry("CentralBlockForm: создание КЛО на адресе " + addr.ToString());

						#region Проверка на лимит КЛО в системе
						// The filter counts every `ZEUS_LC` row in the devices table, whatever its
						// address.
						string ff = "type = '" + ZBUSBase.GetTypeStringByCode(DEVICES.ZEUS_LC) + "'";
						if (_cbdata.devices.Select(ff).Length >= MAX_KLO_COUNT)
						{
							MessageBox.Show("Достигнут лимит устройств \"Зевс-КЛО\" в системе.\r\n" +
											"Невозможно добавить новое устройство", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
							PelreVikMain.AddUserLogEntry("CentralBlockForm: ошибка - исчерпан лимит КЛО в системе");
							return;
						}
						#endregion

						#region Проверка на лимит устройств в линии
						// Slots numbered above `MAX_KLO_COUNT` get a second check. It counts all
						// rows whose address exceeds (`curadr` << 8) + `MAX_KLO_COUNT`.
						if (address > MAX_KLO_COUNT)
						{
							ff = "address > " + ((curadr << 8) + MAX_KLO_COUNT).ToString();
							if (_cbdata.devices.Select(ff).Length >= MAX_KLO_COUNT)
							{
								MessageBox.Show("Достигнут лимит устройств в линии.\r\nНевозможно добавить новое устройство", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
								PelreVikMain.AddUserLogEntry("CentralBlockForm: ошибка - исчерпан лимит КЛО в линии");
								return;
							}
						}
						#endregion

						devRow.type = ZBUSBase.GetTypeStringByCode(DEVICES.ZEUS_LC);
						((DevicePictureBox)sender).DeviceType = DEVICES.ZEUS_LC;
						PelreVikMain.AddUserLogEntry("CentralBlockForm: успешно");
					}
					else if (_seldev == AddVtToolStripButton)
					{
						PelreVikMain.AddUserLogEntry("CentralBlockForm: создание ВТ на адресе " + addr.ToString());
						#region Проверка на лимит устройств в линии
						if (address > MAX_KLO_COUNT)
						{
							// The limit for a remote table depends on what already sits above the
							// threshold. If any KLO row is there, the limit is `MAX_KLO_COUNT`;
							// otherwise it is `MAX_BT_COUNT`. The total number of rows above the
							// threshold is then compared with that limit.
							string ff = "address > " + ((curadr << 8) + MAX_KLO_COUNT).ToString() + " AND type = '" + ZBUSBase.GetTypeStringByCode(DEVICES.ZEUS_LC) + "'";
							i = 0;
							if (_cbdata.devices.Select(ff).Length != 0)
							{
								i = MAX_KLO_COUNT;
							}
							else
							{
								i = MAX_BT_COUNT;
							}
							ff = "address > " + ((curadr << 8) + MAX_KLO_COUNT).ToString();
							if (_cbdata.devices.Select(ff).Length >= i)
							{
								MessageBox.Show("Достигнут лимит устройств в линии.\r\nНевозможно добавить новое устройство", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
								PelreVikMain.AddUserLogEntry("CentralBlockForm: ошибка - исчерпан лимит устройств в системе");
								return;
							}
						}
						#endregion

						devRow.type = ZBUSBase.GetTypeStringByCode(DEVICES.REMOTE_TABLE);
						((DevicePictureBox)sender).DeviceType = DEVICES.REMOTE_TABLE;
						PelreVikMain.AddUserLogEntry("CentralBlockForm: успешно");
					}
					else
					{
						throw new Exception();
					}
					// The new row is added only after every limit check has passed; a failed check
					// returns before the table is touched.
					devRow.level_id = ZEUS_MASTER_ID_STRING;
					_cbdata.devices.AdddevicesRow(devRow);
					_cbdata.devices.AcceptChanges();
					SetChanges();
				}
			}
		}
		#endregion

		#region AddDeviceToolStripButton_Click()
		/// <summary>
		/// Makes the device toolbar behave like a radio group and switches the matching grid into
		/// or out of placement mode.
		/// </summary>
		private void AddDeviceToolStripButton_Click(object sender, EventArgs e)
		{
			ToolStripButton sb = (ToolStripButton)sender;
			// Checking one button unchecks every other `ToolStripButton`, so `_seldev` refers to
			// at most one button.
			if (sb.Checked)
			{
				ToolStripButton dTool;
				foreach (object obj in DeviceToolStrip.Items)
				{
					if (obj.GetType().Name == "ToolStripButton")
					{
						dTool = (ToolStripButton)obj;
						if (dTool != sb)
						{
							dTool.Checked = false;
						}
					}
				}
				_seldev = sb;
				PelreVikMain.AddUserLogEntry("CentralBlockForm: выбрана кнопка " + sb.Text);
			}
			else
			{
				_seldev = null;
			}

			// The separator splits the toolbar: buttons before it place devices on the vertical
			// grid, and buttons after it place panels on the horizontal grid. If no item has that
			// key, `IndexOfKey` returns -1 and every button falls into the horizontal branch.
			int cutIndex = DeviceToolStrip.Items.IndexOfKey("toolStripSeparator1");

			if (DeviceToolStrip.Items.IndexOf(sb) < cutIndex)
			{
				if (sb.Checked)
				{
					// The UpArrow cursor is what the click handlers test to decide whether a click
					// places a device.
					VerticalNetTableLayoutPanel.Cursor = Cursors.UpArrow;
					VerticalNetTableLayoutPanel.SelectionMode = true;
				}
				else
				{
					VerticalNetTableLayoutPanel.Cursor = Cursors.Default;
					// Unchecking restores only the cursor; `SelectionMode` on this grid stays
					// true.
					VerticalNetTableLayoutPanel.SelectionMode = true;
				}
				// The other grid is reset, so at most one grid is in placement mode.
				HorizontalNetTableLayoutPanel.Cursor = Cursors.Default;
				HorizontalNetTableLayoutPanel.SelectionMode = false;
			}
			else
			{
				if (sb.Checked)
				{
					HorizontalNetTableLayoutPanel.Cursor = Cursors.UpArrow;
					HorizontalNetTableLayoutPanel.SelectionMode = true;
				}
				else
				{
					HorizontalNetTableLayoutPanel.Cursor = Cursors.Default;
					HorizontalNetTableLayoutPanel.SelectionMode = true;
				}
				VerticalNetTableLayoutPanel.Cursor = Cursors.Default;
				VerticalNetTableLayoutPanel.SelectionMode = false;
			}
		}
		#endregion

		#region RelayAlgorithmComboBox_SelectedValueChanged()
		/// <summary>
		/// Applies a relay algorithm choice to the block's row, then adjusts the matching delay and
		/// duration controls for that algorithm.
		/// </summary>
		private void RelayAlgorithmComboBox_SelectedValueChanged(object sender, EventArgs e)
		{
			ComboBox cb = (ComboBox)sender;
			NumericUpDown delay, duration;
			ZEUS_RELAY_ALGORITHMS algo = ((ZeusRelayAlgorithmItem)cb.SelectedItem).Algorithm;

			PelreVikMain.AddUserLogEntry("CentralBlockForm: изменение алгоритма работы реле у " + cb.Name);

			// These two algorithms are rejected: the combo is set back to `NO_USE` before anything
			// is written to the row.
			if (algo == ZEUS_RELAY_ALGORITHMS.INFORMATION_FAULT ||
				algo == ZEUS_RELAY_ALGORITHMS.REMOTE_CONTROL)
			{
				cb.SelectedValue = ZEUS_RELAY_ALGORITHMS.NO_USE;
				MessageBox.Show("Центральный блок Зевс не поддерживает этот алгоритм", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
				this.Invalidate(true);
				PelreVikMain.AddUserLogEntry("CentralBlockForm: ошибка - алгоритм не поддерживается в ЦБ");
				return;
			}

			// With no `zeus_cb` row for this block, nothing is stored and the controls keep their
			// current ranges.
			CfgDataSet.zeus_cbRow zRow = _cbdata.zeus_cb.FindByaddress(fulladr);
			if (zRow == null) return;

			// Any combo other than `Relay1AlgorithmComboBox` is treated as relay 2.
			if (cb == Relay1AlgorithmComboBox)
			{
				delay = Relay1DelayNumericUpDown;
				duration = Relay1DurationNumericUpDown;
				// The item's display text is stored; `RelayDurationNumericUpDown_ValueChanged`
				// compares it with `GetAlgorithmStringByCode` results.
				zRow.algorithm1 = ((ZeusRelayAlgorithmItem)cb.SelectedItem).Text;
			}
			else
			{
				delay = Relay2DelayNumericUpDown;
				duration = Relay2DurationNumericUpDown;
				zRow.algorithm2 = ((ZeusRelayAlgorithmItem)cb.SelectedItem).Text;
			}
			_cbdata.zeus_relays.AcceptChanges();
			SetChanges();

			// An algorithm not listed in this switch leaves the controls unchanged.
			switch (algo)
			{
				case ZEUS_RELAY_ALGORITHMS.ALARM:
				case ZEUS_RELAY_ALGORITHMS.SABOTAGE:
					duration.Minimum = 0;
					duration.Maximum = UInt16.MaxValue;
					delay.Enabled = true;
					duration.Enabled = true;
					break;
				case ZEUS_RELAY_ALGORITHMS.FAULT:
				case ZEUS_RELAY_ALGORITHMS.GUARDING_ON:
				case ZEUS_RELAY_ALGORITHMS.GUARDING_OFF:
					duration.Minimum = 0;
					duration.Maximum = UInt16.MaxValue;
					delay.Enabled = true;
					duration.Enabled = true;
					break;
				case ZEUS_RELAY_ALGORITHMS.PCN:
				case ZEUS_RELAY_ALGORITHMS.LIGHT_ANNOUNCIATOR:
				case ZEUS_RELAY_ALGORITHMS.NO_USE:
					duration.Minimum = 0;
					duration.Maximum = UInt16.MaxValue;
					// These algorithms end with a zero delay and zero duration, and both controls
					// are locked.
					delay.Value = 0;
					delay.Enabled = false;
					duration.Value = 0;
					duration.Enabled = false;
					break;
				case ZEUS_RELAY_ALGORITHMS.SOUND_ANNOUNCIATOR:
					delay.Enabled = true;
					duration.Enabled = true;
					// Raising Minimum to 180 makes `NumericUpDown` lift a lower current value to
					// 180. For example, a duration of 0 becomes 180.
					duration.Minimum = 180;
					duration.Maximum = 600;
					break;
			}
			PelreVikMain.AddUserLogEntry("CentralBlockForm: успешно");
		}
		#endregion

		#region ModificationComboBox_SelectedIndexChanged()
		/// <summary>
		/// Stores a new block modification and enables or disables the vertical slots from row 3
		/// on. For the listed types, devices in those slots are deleted.
		/// </summary>
		private void ModificationComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			CfgDataSet.zeus_cbRow cbrow = _cbdata.zeus_cb.FindByaddress(fulladr);
			if (cbrow == null) return;

			CBTypeItem cbitem = (CBTypeItem)((ComboBox)sender).SelectedItem;

			// Confirmation is asked in two cases. One is a type code of 0 whose text differs from
			// the stored modification. The other is any of the five listed types, and that case
			// asks even when the stored modification is unchanged.
			if ((cbrow.modification.CompareTo(cbitem.Text)!=0 && (int)cbitem.Type == 0) ||
				(cbitem.Type == ZEUS_CB_TYPE.CB_200 ||
				cbitem.Type == ZEUS_CB_TYPE.CB_300 ||
				cbitem.Type == ZEUS_CB_TYPE.CB_101 ||
				cbitem.Type == ZEUS_CB_TYPE.CB_201 ||
				cbitem.Type == ZEUS_CB_TYPE.CB_301))
			{
				if (MessageBox.Show("При изменении типа устройств все устройства со 2 линии (адрес >15) будут удалены. Продолжить?", "Предупреждение",
									MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
				{
					// Answering No puts the combo back to the stored modification's code and
					// returns without saving.
					ModificationComboBox.SelectedValue = ZBUSBase.GetZeusCBTypeCodeByString(cbrow.modification);
					return;
				}
			}
			cbrow.modification = cbitem.Text;
			_cbdata.zeus_cb.AcceptChanges();
			SetChanges();
			PelreVikMain.AddUserLogEntry("CentralBlockForm: изменена модификация на " + cbitem.Text);

			// Rows before 3 are never touched. For example, in a five-column grid, row 3 column 0
			// is slot 3*5+0+1 = 16, the first address above 15 that the warning names.
			for (int row = 3; row < VerticalNetTableLayoutPanel.RowCount; row++)
			{
				for (int col = 0; col < VerticalNetTableLayoutPanel.ColumnCount; col++)
				{
					Control vdev = VerticalNetTableLayoutPanel.GetControlFromPosition(col, row);
					if ((int)cbitem.Type == 0
						|| cbitem.Type == ZEUS_CB_TYPE.CB_200
						|| cbitem.Type == ZEUS_CB_TYPE.CB_300
						|| cbitem.Type == ZEUS_CB_TYPE.CB_101
						|| cbitem.Type == ZEUS_CB_TYPE.CB_201
						|| cbitem.Type == ZEUS_CB_TYPE.CB_301
						)
					{
						// The slot control is disabled and any device at slot row*columns+col+1 is
						// removed.
						vdev.Enabled = false;
						DeleteDevice(row * VerticalNetTableLayoutPanel.ColumnCount + col + 1);
					}
					else
					{
						vdev.Enabled = true;
					}
				}
			}
		}
		#endregion

		#region RelayDelayNumericUpDown_ValueChanged()
		/// <summary>
		/// Stores relay 1's or relay 2's delay in the block row keyed by the address shown in
		/// `AddressNumericUpDown`.
		/// </summary>
		private void RelayDelayNumericUpDown_ValueChanged(object sender, EventArgs e)
		{
			NumericUpDown nud = (NumericUpDown)sender;
			UInt64 addr = (UInt64)AddressNumericUpDown.Value;
			CfgDataSet.zeus_cbRow cbrow = _cbdata.zeus_cb.FindByaddress(addr);
			if (nud == Relay1DelayNumericUpDown)
			{
				// The decimal-to-byte cast throws `OverflowException` outside 0..255, so the
				// control's range has to stay within a byte.
				cbrow.delay1 = (byte)nud.Value;
			}
			else
			{
				cbrow.delay2 = (byte)nud.Value;
			}
			_cbdata.zeus_cb.AcceptChanges();
			SetChanges();

			PelreVikMain.AddUserLogEntry("CentralBlockForm: изменена задержка срабатывания у " + nud.Name + " на " + nud.Value.ToString());
		}
		#endregion

		#region RelayDurationNumericUpDown_ValueChanged()
		/// <summary>
		/// Stores a relay duration. For the alarm and sabotage algorithms, the value 1 is stepped
		/// over.
		/// </summary>
		private void RelayDurationNumericUpDown_ValueChanged(object sender, EventArgs e)
		{
			NumericUpDown nud = (NumericUpDown)sender;
			UInt64 addr = (UInt64)AddressNumericUpDown.Value;
			CfgDataSet.zeus_cbRow cbrow = _cbdata.zeus_cb.FindByaddress(addr);
			if (nud == Relay1DurationNumericUpDown)
			{
				if (cbrow.algorithm1 == ZBUSBase.GetAlgorithmStringByCode(ZEUS_RELAY_ALGORITHMS.ALARM) ||
					cbrow.algorithm1 == ZBUSBase.GetAlgorithmStringByCode(ZEUS_RELAY_ALGORITHMS.SABOTAGE))
				{
					// The value 1 is skipped by direction. With a stored 0, moving to 1 jumps to
					// 2. With a stored value of 1 or more, such as 2, moving to 1 drops to 0.
					if (nud.Value == 1)
					{
						if (cbrow.duration1 < 1)
						{
							nud.Value = 2;
						}
						else
						{
							nud.Value = 0;
						}
						// Returns without storing. Setting Value above raises `ValueChanged`
						// again, and that second run stores the 2 or 0.
						return;
					}
				}
				// The cast to `UInt16` stays in range because the algorithm handler caps Maximum
				// at `UInt16.MaxValue` for most algorithms and at 600 for the sound announciator.
				cbrow.duration1 = (UInt16)nud.Value;
			}
			else
			{
				if (cbrow.algorithm2 == ZBUSBase.GetAlgorithmStringByCode(ZEUS_RELAY_ALGORITHMS.ALARM) ||
					cbrow.algorithm2 == ZBUSBase.GetAlgorithmStringByCode(ZEUS_RELAY_ALGORITHMS.SABOTAGE))
				{
					if (nud.Value == 1)
					{
						if (cbrow.duration2 < 1)
						{
							nud.Value = 2;
						}
						else
						{
							nud.Value = 0;
						}
						return;
					}
				}
				cbrow.duration2 = (UInt16)nud.Value;
			}
			_cbdata.zeus_cb.AcceptChanges();
			SetChanges();

			PelreVikMain.AddUserLogEntry("CentralBlockForm: изменена длительность срабатывания у " + nud.Name + " на`" + nud.Value.ToString());
		}
		#endregion

		#region AddressNumericUpDown_ValueChanged()
		/// <summary>
		/// Moves the current block to the address chosen in `AddressNumericUpDown`. The user picks
		/// keep (Yes), drop (No) or cancel for the devices under the block.
		/// </summary>
		private void AddressNumericUpDown_ValueChanged(object sender, EventArgs e)
		{
			PelreVikMain.AddUserLogEntry("CentralBlockForm: попытка изменения адреса");
			CfgDataSet.devicesRow parentDevRow = _cbdata.devices.FindByaddress(fulladr);

			// Nothing happens unless the current block has a devices row at `fulladr`.
			if (parentDevRow == null) return;

			DialogResult res = DialogResult.Cancel;

			res = MessageBox.Show("Сохранить подчиненные устройства для нового адреса (да/нет), или отменить изменения адреса (отмена)", "Предупреждение",
								 MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);

			UInt64 ff = (UInt64)AddressNumericUpDown.Value;
			// `_previousAddress` holds the old address for restoring on Cancel and for
			// `ChangeAdresDevice`, since `fulladr` is overwritten at the end.
			_previousAddress = (int)fulladr;

			if (res != DialogResult.Cancel)
			{
				// On Yes or No, any device already at the new address is deleted to free it for
				// this block.
				CfgDataSet.devicesRow cr = _cbdata.devices.FindByaddress(ff);
				if (cr != null)
				{
					MessageBox.Show("Внимание: удалено устройство \"" + cr.type + "\" по адресу " + ff.ToString(), "Информация",
									MessageBoxButtons.OK, MessageBoxIcon.Warning);
					cr.Delete();
					this.Invalidate(true);
				}
			}

			if (res == DialogResult.Cancel)
			{
				PelreVikMain.AddUserLogEntry("CentralBlockForm: отказ от удаления устройств при изменении адреса");
				// The handler is detached while the old value is restored, so restoring does not
				// re-enter it and show the dialog again.
				AddressNumericUpDown.ValueChanged -= AddressNumericUpDown_ValueChanged;
				(AddressNumericUpDown.Value) = (decimal)_previousAddress;
				AddressNumericUpDown.ValueChanged += AddressNumericUpDown_ValueChanged;
				PelreVikMain.AddUserLogEntry("CentralBlockForm: отказ от изменения адреса");
				return;
			}

			parentDevRow.address = ff;

			// Maps an address to its cell as column (a-1)%cols and row (a-1)/cols. For example,
			// with 4 columns, address 6 is column 1, row 1. Here `curadr` still holds the old
			// address.
			DevicePictureBox devBox = HorizontalNetTableLayoutPanel.GetControlFromPosition((curadr - 1) % HorizontalNetTableLayoutPanel.ColumnCount,
																							(curadr - 1) / HorizontalNetTableLayoutPanel.ColumnCount)
									as DevicePictureBox;
			devBox.DeviceType = DEVICES.UNKNOWN;
			devBox = HorizontalNetTableLayoutPanel.GetControlFromPosition(((int)ff - 1) % HorizontalNetTableLayoutPanel.ColumnCount,
																							((int)ff - 1) / HorizontalNetTableLayoutPanel.ColumnCount)
									as DevicePictureBox;
			devBox.DeviceType = DEVICES.ZEUS_PANEL;

			if (res == DialogResult.No)
			{
				// No: every slot's device under the old block is deleted.
				for (int row = 0; row < VerticalNetTableLayoutPanel.RowCount; row++)
				{
					for (int col = 0; col < VerticalNetTableLayoutPanel.ColumnCount; col++)
					{
						Control vdev = VerticalNetTableLayoutPanel.GetControlFromPosition(col, row);
						DeleteDevice(row * VerticalNetTableLayoutPanel.ColumnCount + col + 1);
					}
				}
			}
			else
			{
				// Yes: `ChangeAdresDevice` moves each slot's device from the old block address to
				// the new one.
				for (int row = 0; row < VerticalNetTableLayoutPanel.RowCount; row++)
				{
					for (int col = 0; col < VerticalNetTableLayoutPanel.ColumnCount; col++)
					{
						Control vdev = VerticalNetTableLayoutPanel.GetControlFromPosition(col, row);
						ChangeAdresDevice(row * VerticalNetTableLayoutPanel.ColumnCount + col + 1, _previousAddress, (int)ff);
					}
				}
			}
			// `curadr` and `fulladr` are updated only after the cell lookups above have used the
			// old address.
			curadr = (int)ff;
			fulladr = ff;

			_cbdata.devices.AcceptChanges();
			SetChanges();
			PelreVikMain.AddUserLogEntry("CentralBlockForm: адрес изменен");
		}
		#endregion

		#region UsersUnionTabControl_SelectedIndexChanged()
		/// <summary>
		/// Keeps the user buttons in step with the tab shown. Edit and Delete are only available on
		/// tab 0 with a top-level user node selected.
		/// </summary>
		private void UsersUnionTabControl_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (UsersUnionTabControl.SelectedIndex == 0)
			{
				AddUserButton.Enabled = true;
				// In that case the current node references are kept and the method returns early.
				if ((UsersTreeView.SelectedNode != null) && (UsersTreeView.SelectedNode.Level == 0))
				{
					EditUserButton.Enabled = true;
					DeleteUserButton.Enabled = true;
					return;
				}
			}
			else
			{
				AddUserButton.Enabled = false;
			}
			// In all other cases Edit and Delete are disabled and the current union, group and
			// user nodes are cleared.
			EditUserButton.Enabled = false;
			DeleteUserButton.Enabled = false;
			currUnionNode = null;
			currGroupNode = null;
			currUserNode = null;
		}
		#endregion

		#region AddUserButton_Click()
		/// <summary>
		/// Opens `UserForm` for a new user (null name) on a copy of the data, and merges the result
		/// back only on OK.
		/// </summary>
		private void AddUserButton_Click(object sender, EventArgs e)
		{
			PelreVikMain.AddUserLogEntry("CentralBlockForm: создание нового пользователя");
			UserForm frm = new UserForm(fulladr, null);
			// `AcceptChanges` marks the copied rows unchanged, so the dialog starts from a clean
			// state.
			frm.DeviceData.Merge(_cbdata);
			frm.DeviceData.AcceptChanges();
			if (frm.ShowDialog() == DialogResult.OK)
			{
				PelreVikMain.AddUserLogEntry("CentralBlockForm: подтверждение создания нового пользователя");
				// Merging brings the dialog's rows back into `_cbdata` rather than swapping
				// datasets.
				_cbdata.Merge(frm.DeviceData);
				_cbdata.AcceptChanges();
				SetChanges();
				UsersGroupsUpdate();
			}
		}
		#endregion

		#region EditUserButton_Click()
		private void EditUserButton_Click(object sender, EventArgs e)
		{
			PelreVikMain.AddUserLogEntry("CentralBlockForm: редактирование пользователя");
			TreeNode itemSel = UsersTreeView.SelectedNode;
			if ((itemSel != null) && (itemSel.Level == 0))
			{
				// The selected top-level node's Name identifies the user to edit.
				UserForm frm = new UserForm(fulladr, itemSel.Name);
				frm.DeviceData.Merge(_cbdata);
				frm.DeviceData.AcceptChanges();
				if (frm.ShowDialog() == DialogResult.OK)
				{
					// Unlike `AddUserButton_Click`, this replaces `_cbdata` with the dialog's
					// dataset object instead of merging into it.
					_cbdata = frm.DeviceData;
					_cbdata.AcceptChanges();
					SetChanges();
					UsersGroupsUpdate();
					PelreVikMain.AddUserLogEntry("CentralBlockForm: подтверждение внесенных изменений");
				}
				else
				{
					PelreVikMain.AddUserLogEntry("CentralBlockForm: отказ от внесения изменений");
				}
			}
			else
			{
				MessageBox.Show("Выберите пользователя!", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
				PelreVikMain.AddUserLogEntry("CentralBlockForm: ошибка - пользователь не выбран");
			}
		}
		#endregion

		#region DeleteUserButton_Click()
		private void DeleteUserButton_Click(object sender, EventArgs e)
		{
			PelreVikMain.AddUserLogEntry("CentralBlockForm: удаление пользователя");
			TreeNode itemSel = UsersTreeView.SelectedNode;
			if ((itemSel != null) && (itemSel.Level == 0))
			{
				// The node Name is used as the key for `FindBypassword`, so user nodes are named
				// by the users table's password key.
				CfgDataSet.usersRow ur = _cbdata.users.FindBypassword(itemSel.Name);

				if (MessageBox.Show("Пользователь \"" + ur.ID + "\" будет удален!\r\n" +
									"Продолжить?", "Предупреждение",
									MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
				{
					ur.Delete();
					_cbdata.AcceptChanges();
					SetChanges();
					UsersGroupsUpdate();
					PelreVikMain.AddUserLogEntry("CentralBlockForm: пользователь удален");
				}
				else
				{
					PelreVikMain.AddUserLogEntry("CentralBlockForm: отказ от удаления пользователя");
				}
			}
			else
			{
				MessageBox.Show("Выберите пользователя!", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
				PelreVikMain.AddUserLogEntry("CentralBlockForm: ошибка - пользователь не выбран");
			}
		}
		#endregion

		#region UsersTreeView_NodeMouseClick()
		/// <summary>
		/// Level 0 nodes are users and enable Edit and Delete. Level 1 nodes are groups and enable
		/// only group removal. Deeper levels leave the buttons unchanged.
		/// </summary>
		private void UsersTreeView_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
		{
			PelreVikMain.AddUserLogEntry("CentralBlockForm: выбрана ветка " + e.Node.Text);
			if (e.Node.Level == 0)
			{
				RemoveGroupButton.Enabled = false;
				EditUserButton.Enabled = true;
				DeleteUserButton.Enabled = true;
			}
			else if (e.Node.Level == 1)
			{
				// The "ВСЕ ГРУППЫ" node can never be removed.
				if (e.Node.Text != "ВСЕ ГРУППЫ")
				{
					RemoveGroupButton.Enabled = true;
				}
				else RemoveGroupButton.Enabled = false;
				EditUserButton.Enabled = false;
				DeleteUserButton.Enabled = false;
			}

		}
		#endregion

		#region GroupsTreeView_NodeMouseClick()
		private void GroupsTreeView_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
		{
			PelreVikMain.AddUserLogEntry("CentralBlockForm: выбрана ветка " + e.Node.Text);
			AddGroupButton.Enabled = true;
		}
		#endregion

		#region GroupsUnionTreeView_NodeMouseClick()
		/// <summary>
		/// Root nodes of this tree cannot be removed; any deeper node enables Remove.
		/// </summary>
		private void GroupsUnionTreeView_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
		{
			PelreVikMain.AddUserLogEntry("CentralBlockForm: выбрана ветка " + e.Node.Text);
			AddGroupButton.Enabled = true;
			if (e.Node.Level == 0)
			{
				RemoveGroupButton.Enabled = false;
			}
			else
			{
				RemoveGroupButton.Enabled = true;
			}
		}
		#endregion
	}
}
