/*
 * Handles the device toolbar and the device panels of a network editor form, and shows or hides
 * its TCP settings controls. A toolbar click stores the chosen button in seldev and turns on
 * selection mode for exactly one of three panels, picked by where the button sits between two
 * separators. A later panel event reaches DevicePanel_DeviceAction with an address and an action.
 * That handler computes the full address and then creates, loads, deletes, views, saves or changes
 * the firmware version of rows in phdata's devices table, or in its commutator table when the
 * commutator panel raised the event. Changes are committed with AcceptChanges, flagged with
 * SetChanges and written to the user log, and the slave panel is often redrawn by passing it a
 * synthetic click.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using PelreVik.Common_forms;
using PelreVik.Classes;

using ZBUS;

namespace PelreVik
{
	public partial class PHNetForm : PHEForm
	{
		/// <summary>
		/// Shows or hides the primary TCP group, its six labels and its five input controls as one
		/// set. The input controls also get Enabled set to the same value, so hidden fields cannot
		/// be edited.
		/// </summary>
		public void TcpInterfaceEnabled(bool enabl)
		{
			e_label1.Visible = enabl;
			e_label2.Visible = enabl;
			e_label3.Visible = enabl;
			e_label4.Visible = enabl;
			e_label5.Visible = enabl;
			e_label6.Visible = enabl;
			groupBox1.Visible = enabl;
			ipAddressControl1.Visible = enabl;
			ipMaskrdControl2.Visible = enabl;
			ipMaskrdControl3.Visible = enabl;
			numericUpDown1.Visible = enabl;
			numericUpDown2.Visible = enabl;

			ipAddressControl1.Enabled = enabl;
			ipMaskrdControl2.Enabled = enabl;
			ipMaskrdControl3.Enabled = enabl;
			numericUpDown1.Enabled = enabl;
			numericUpDown2.Enabled = enabl;

		}


		/// <summary>
		/// Shows or hides the second settings group with its three labels and address controls.
		/// Hiding also disables all three address controls.
		/// </summary>
		public void TcpInterfaceDopEnabled(bool enabl)
		{
			if (enabl)
			{
				label4.Visible = true;
				ipAddressControl4.Enabled = true;
				ipAddressControl4.Visible = true;
				groupBox2.Visible = true;

				label3.Visible = true;
				ipAddressControl3.Visible = true;
				label2.Visible = true;
				ipAddressControl2.Enabled = true;
				ipAddressControl2.Visible = true;


			}
			else
			{
				label4.Visible = false;
				ipAddressControl4.Visible = false;
				ipAddressControl4.Enabled = false;

				label3.Visible = false;
				ipAddressControl3.Visible = false;
				ipAddressControl3.Enabled = false;

				label2.Visible = false;
				ipAddressControl2.Visible = false;
				ipAddressControl2.Enabled = false;

				groupBox2.Visible = false;


			}

			
		}




		/// <summary>
		/// Single dispatcher for every panel event. It resolves the full address, then branches
		/// first on the source panel (device panels or commutator panel) and then on the action.
		/// Several branches return early, which skips the shared redraw and the final Invalidate.
		/// </summary>
		void DevicePanel_DeviceAction(DevicePanel target, int adr, DevicePanel.DeviceActions action, KchUDataItem item)
		{
			// The log records the panel-local address, the current board number from the up-down
			// control, and the action.
			PelreVikMain.AddUserLogEntry(string.Format("DevicePanel_DeviceAction: {0} {1} {2}", adr, AddressNumericUpDown.Value, action));
			CfgDataSet.devicesRow dr = null; //строка устройства
			CfgDataSet.devicesRow dr2; //вторая строка устройства

			PelreVik.CfgDataSet.ph_CommutatorRow[] cor;
			PelreVik.CfgDataSet.ph_CommutatorRow cor2;

			// On the slave panel the board number is shifted into the second byte. For example,
			// adr 5 with board 2 gives 5 + (2 << 8) = 517. For the mate panel the address is used
			// as it is.
			ulong _adr = (ulong)adr;

			//устройство для конкретного адреса
			if (target == SlaveDevicePanel)
				_adr += (ulong)((int)AddressNumericUpDown.Value << 8);

			// The computed address is stored on the panel before any check, so it is set even when
			// the action is later rejected.
			target.fadr = _adr;

			if (target != CommutatorDevicePanel)
			{
				DevicePictureBox dev;

				switch (action)
				{

					case DevicePanel.DeviceActions.CREATE:    //создать устройство
						// Addresses above 60 on the slave panel, or above 30 on the mate panel,
						// are refused before any row is created. For example, adr 61 on the slave
						// panel shows the error and returns.
						if (((adr > 60) && (target == SlaveDevicePanel)) || ((adr > 30) && (target == MateDevicePanel)))
						{
							MessageBox.Show("Этот адрес зарезервирован", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
							Invalidate(true);
							PelreVikMain.AddUserLogEntry("PHNetForm: попытка создания устройства на зарезервированном адресе");
							return;
						}

						// The floor device takes two consecutive addresses. Two FEM_STORY rows are
						// added at _adr and _adr + 1, and both panel cells are set.
						if (seldev == EPHSBToolStripButton)
						{
							dr2 = phdata.devices.FindByaddress(_adr + 1);
							// adr 60 is refused because its partner would be 61, which is above
							// the slave limit. An existing row at the next address also blocks
							// creation.
							if (adr == 60 || dr2 != null)
							{
								MessageBox.Show("Невозможно добавить этажный прибор: адрес занят", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
								Invalidate(true);
								PelreVikMain.AddUserLogEntry("PHNetForm: не удалось создать этажный прибор из-за занятого адреса");

								return;
							}
							dr = phdata.devices.NewdevicesRow();
							dr.address = _adr;
							dr.level_id = PH_MASTER_ID_STRING;
							dr.type = ZBUSBase.GetTypeStringByCode(DEVICES.FEM_STORY);
							phdata.devices.AdddevicesRow(dr);
							target.SetDevice(adr, DEVICES.FEM_STORY);

							dr = phdata.devices.NewdevicesRow();
							dr.address = _adr + 1;
							dr.level_id = PH_MASTER_ID_STRING;
							dr.type = ZBUSBase.GetTypeStringByCode(DEVICES.FEM_STORY);
							phdata.devices.AdddevicesRow(dr);
							target.SetDevice(adr + 1, DEVICES.FEM_STORY);


							phdata.devices.AcceptChanges();
							SetChanges();
							PelreVikMain.AddUserLogEntry("PHNetForm: создано устройство " + dr.type + " по адресу " + _adr);
							PelreVikMain.AddUserLogEntry("PHNetForm: создано устройство " + dr.type + " по адресу " + (_adr + 1));

							// The refresh uses the first address, which is cast to byte for the
							// picture box, and the type of the second row. Both rows have the same
							// type. DrawOnly is raised only for the duration of the synthetic left
							// click on the slave panel.
							if (dr != null)
							{
								SlaveDevicePanel.DrawOnly = true;
								dev = new DevicePictureBox((byte)adr);
								if ((dr.RowState != DataRowState.Detached) && (dr.RowState != DataRowState.Deleted))
								{
									dev.DeviceType = ZBUSBase.GetCodeByTypeString(dr.type);
								}
								SlaveDevicePanel.devpb_MouseClick(dev, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
								SlaveDevicePanel.DrawOnly = false;
							}

							return;
						}
						

						// With no toolbar button selected, CREATE adds nothing and simply breaks.
						if (seldev != null)
						{
							dr = phdata.devices.NewdevicesRow();
							dr.address = _adr;
							// The firmware number stays 0 unless a gas, water or foam
							// extinguishing module is chosen. For those, MainForm.GetLastNumPr
							// supplies the starting number.
							uint npr = 0;
							if (seldev == HOCHIKIToolStripButton)
							{ //Ходики
								dr.level_id = PH_MASTER_ID_STRING;
								dr.type = ZBUSBase.GetTypeStringByCode(DEVICES.HOCHIKI_LC);
								target.SetDevice(adr, DEVICES.HOCHIKI_LC);
							}
							else if (seldev == RemoteTableToolStripButton)
							{ //Табло
								dr.level_id = PH_MASTER_ID_STRING;
								dr.type = ZBUSBase.GetTypeStringByCode(DEVICES.REMOTE_TABLE);
								target.SetDevice(adr, DEVICES.REMOTE_TABLE);
							}
							else if (seldev == BUToolStripButton)
							{ //Блок управления для ГПС
								dr.level_id = PH_MASTER_ID_STRING;
								DEVICES rd = DEVICES.PH_ROUTER;
								// The router type depends on this form's own DeviceType. The
								// PHE_E_PANEL and PH_E_PANEL forms get PH_E_ROUTER, and all other
								// forms get PH_ROUTER.
								if ((DeviceType == DEVICES.PHE_E_PANEL) || (DeviceType == DEVICES.PH_E_PANEL))
									rd = DEVICES.PH_E_ROUTER;

								dr.type = ZBUSBase.GetTypeStringByCode(rd);
								target.SetDevice(adr, rd);
							}
							else if (seldev == HermesHSBIToolStripButton)
							{ //Модуль газового пожаротушения
								dr.level_id = PH_MASTER_ID_STRING;
								dr.type = ZBUSBase.GetTypeStringByCode(DEVICES.FEM_GAS);
								target.SetDevice(adr, DEVICES.FEM_GAS);
								npr = MainForm.GetLastNumPr(false, DEVICES.FEM_GAS); //начальный номер прошивки
							}
							else if (seldev == PoseidonHSBIToolStripButton)
							{ //Модуль водяного пожаротушения
								dr.level_id = PH_MASTER_ID_STRING;
								dr.type = ZBUSBase.GetTypeStringByCode(DEVICES.FEM_WATER);
								target.SetDevice(adr, DEVICES.FEM_WATER);
								npr = MainForm.GetLastNumPr(false, DEVICES.FEM_WATER); //начальный номер прошивки
							}
							else if (seldev == FoamHSBIToolStripButton)
							{ //Модуль пенного пожаротушения
								dr.level_id = PH_MASTER_ID_STRING;
								dr.type = ZBUSBase.GetTypeStringByCode(DEVICES.FEM_FOAM);
								target.SetDevice(adr, DEVICES.FEM_FOAM);
								npr = MainForm.GetLastNumPr(false, DEVICES.FEM_FOAM); //начальный номер прошивки
							}

							else if (seldev == AMOutVoltageToolStripButton)
							{ //Аналоговый модуль 16В
								dr.level_id = PH_MASTER_ID_STRING;
								dr.type = ZBUSBase.GetTypeStringByCode(DEVICES.PH_OUTPUT_VOLTAGE);
								target.SetDevice(adr, DEVICES.PH_OUTPUT_VOLTAGE);
							}
							else if (seldev == AMOutRelayToolStripButton)
							{ //Аналоговый модуль 16Р
								dr.level_id = PH_MASTER_ID_STRING;
								dr.type = ZBUSBase.GetTypeStringByCode(DEVICES.PH_OUTPUT_RELAY);
								target.SetDevice(adr, DEVICES.PH_OUTPUT_RELAY);
							}
							else if (seldev == AMInputToolStripButton)
							{ //Аналоговый модуль 16У
								dr.level_id = PH_MASTER_ID_STRING;
								dr.type = ZBUSBase.GetTypeStringByCode(DEVICES.PH_INPUT);
								target.SetDevice(adr, DEVICES.PH_INPUT);
							}
							else if (seldev == BUNSToolStripButton)
							{ //Блок управления системой пожаротушения
								dr.level_id = PH_MASTER_ID_STRING;
								dr.type = ZBUSBase.GetTypeStringByCode(DEVICES.PUMP_STATION_6);
								target.SetDevice(adr, DEVICES.PUMP_STATION_6);
							}

							else if (seldev == PHToolStripButton)
							{
								// The PH and Zeus panel buttons store the mate level id. Every
								// other button in this chain stores the master level id.
								dr.level_id = PH_MATE_ID_STRING;
								dr.type = ZBUSBase.GetTypeStringByCode(DEVICES.PHE_PANEL);
								target.SetDevice(adr, DEVICES.PHE_PANEL);
							}
							else if (seldev == ZeusToolStripButton)
							{
								dr.level_id = PH_MATE_ID_STRING;
								dr.type = ZBUSBase.GetTypeStringByCode(DEVICES.ZEUS_PANEL);
								target.SetDevice(adr, DEVICES.ZEUS_PANEL);
							}
							else if (seldev == AdapterKStripButton)
							{
								dr.level_id = PH_MASTER_ID_STRING;
								dr.type = ZBUSBase.GetTypeStringByCode(DEVICES.MODBUS_ADAPTER_RW);
								target.SetDevice(adr, DEVICES.MODBUS_ADAPTER_RW);
							}
							else if (seldev == AdapterNStripButton)
							{
								dr.level_id = PH_MASTER_ID_STRING;
								dr.type = ZBUSBase.GetTypeStringByCode(DEVICES.MODBUS_ADAPTER_RO);
								target.SetDevice(adr, DEVICES.MODBUS_ADAPTER_RO);
							}
							else if (seldev == AdapterMBStripButton)
							{
								dr.level_id = PH_MASTER_ID_STRING;
								dr.type = ZBUSBase.GetTypeStringByCode(DEVICES.MODBUS_ADAPTERMB_RW);
								target.SetDevice(adr, DEVICES.MODBUS_ADAPTERMB_RW);
							}
							else
							{
								// A selected button missing from this chain throws. The exception
								// leaves the handler before the row is added or any commit is
								// made.
								throw new Exception();
							}

							dr.NumPR = npr;
							phdata.devices.AdddevicesRow(dr);
							phdata.devices.AcceptChanges();
							SetChanges();
							PelreVikMain.AddUserLogEntry("PHNetForm: создано устройство " + dr.type + " по адресу " + dr.address);
						}
						break;

					case DevicePanel.DeviceActions.DELETE:   //удалить устройство
					case DevicePanel.DeviceActions.DELETE_ONE_WARNING:
						// DELETE and DELETE_ONE_WARNING share this path. A missing row breaks out
						// at once, and then dr stays null, so no redraw is done.
						dr = phdata.devices.FindByaddress(_adr);
						if (dr == null)
							break;
						// This limit is checked for any panel, unlike the CREATE and LOAD checks,
						// which use 30 for the mate panel.
						if (adr > 60)
						{
							MessageBox.Show("Этот адрес зарезервирован", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
							PelreVikMain.AddUserLogEntry("PHNetForm: попытка удалить зарезервированный адрес");
						}
						else if ((target == MateDevicePanel) && (adr == curadr))
						{
							MessageBox.Show("Недопустимая операция", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
						}
						else if ((target == SlaveDevicePanel) && (ZBUSBase.GetCodeByTypeString(dr.type) == DEVICES.ARIADNA_PANEL))
						{
							MessageBox.Show(
								"Невозможно удалить СОУЭ \"Ариадна\"!\r\nДля отключения функций речевого оповещения снимите флаг \"Использовать речевое оповещение\" в режиме просмотра \"Речевое оповещение\"",
								"Ошибка",
								MessageBoxButtons.OK,
								MessageBoxIcon.Error);

						}
						else
						{
							// DELETE_ONE_WARNING skips the Yes/No prompt and deletes at once.
							// Plain DELETE asks first.
							DialogResult lres = DialogResult.Yes;
							if (action != DevicePanel.DeviceActions.DELETE_ONE_WARNING)
								lres = MessageBox.Show("Удалить устройство?", "Предупреждение", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
							if (lres == DialogResult.Yes)
							{
								DeleteDevice(adr, (target == MateDevicePanel), target);
								PelreVikMain.AddUserLogEntry("PHNetForm: удалено устройство с адреса " + _adr);
								// The error colour is cleared on the slave panel whichever panel
								// started the delete.
								SlaveDevicePanel.SetErrorColor(adr, 0);
							}
						}
						Invalidate(true);
						break;

					case DevicePanel.DeviceActions.LOAD:    //загрузить устройство
						// Uses the same reserved-address limits as CREATE. LOAD also refuses an
						// address that already has a row, so loading never overwrites one.
						if (((adr > 60) && (target == SlaveDevicePanel)) || ((adr > 30) && (target == MateDevicePanel)))
						{
							MessageBox.Show("Этот адрес зарезервирован", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
							Invalidate(true);
							PelreVikMain.AddUserLogEntry("PHNetForm: попытка создания устройства на зарезервированном адресе");
							return;
						}
						dr = phdata.devices.FindByaddress(_adr);
						if (dr != null)
						{
							MessageBox.Show("Устройство на данном адресе уже существует", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
							return;
						}
						// MainForm.LoadDeviceInfo is expected to add the row to phdata. The row is
						// then looked up again so that the panel cell and the level id can be set
						// from the loaded type.
						if (!MainForm.LoadDeviceInfo(phdata, _adr, this.DeviceType))
						{
							MessageBox.Show("Ошибка загрузки данных", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
							break;
						}

						dr = phdata.devices.FindByaddress(_adr);
						if (dr != null)
						{
							dr.level_id = PH_MASTER_ID_STRING;
							target.SetDevice(adr, ZBUSBase.GetCodeByTypeString(dr.type));

							// A loaded floor device also claims its partner row at _adr + 1, if
							// one exists. This branch returns for any FEM_STORY row, even without
							// a partner, so the shared redraw and the final Invalidate are
							// skipped.
							if (ZBUSBase.GetCodeByTypeString(dr.type) == DEVICES.FEM_STORY)
							{
								dr2 = phdata.devices.FindByaddress(_adr + 1);
								if (dr2 != null)
								{
									dr2.level_id = PH_MASTER_ID_STRING;
									target.SetDevice(adr + 1, DEVICES.FEM_STORY);

									SlaveDevicePanel.DrawOnly = true;
									dev = new DevicePictureBox((byte)adr);
									if ((dr.RowState != DataRowState.Detached) && (dr.RowState != DataRowState.Deleted))
									{
										dev.DeviceType = ZBUSBase.GetCodeByTypeString(dr.type);
									}
									SlaveDevicePanel.devpb_MouseClick(dev, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
									SlaveDevicePanel.DrawOnly = false;
								}
								return;
							}
						}
						break;

			
					// The check compares the exact runtime type name. Items of other types,
					// including classes derived from ToolStripButton, keep their checked state.
					case DevicePanel.DeviceActions.RESET_SELECTION: //сброс выделения устройства 
						SlaveDevicePanel.SelectionMode = false;
						MateDevicePanel.SelectionMode = false;
						CommutatorDevicePanel.SelectionMode = false;
						foreach (object b in DeviceToolStrip.Items)
						{
							if (b.GetType().Name == "ToolStripButton")
							{
								((ToolStripButton)b).Checked = false;
							}
						}
						// Clearing seldev makes any later CREATE on a device panel a no-op until a
						// button is chosen again.
						seldev = null;
						Invalidate(true);
						PelreVikMain.AddUserLogEntry("PHNetForm: сброс режима выделения устройства");
						break;
					case DevicePanel.DeviceActions.SAVE:
						// A false result from MainForm.SaveDeviceInfo only shows a message.
						// Nothing in the dataset is changed.
						if (MainForm.SaveDeviceInfo(phdata, _adr, this.DeviceType) == false)
							MessageBox.Show("Данные не сохранены", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
						break;
					case DevicePanel.DeviceActions.CHANGE_PR: //смена версии прошивки
						// Firmware version changes apply only to slave panel devices. Other panels
						// break without changes.
						if (target != SlaveDevicePanel)
							break;
						dr = phdata.devices.FindByaddress(_adr);
						if (dr == null)
							break;
						DEVICES prc = ZBUSBase.GetCodeByTypeString(dr.type);
						// A version of 0 is first seeded from GetFirstNumPr with false. The seed
						// is committed only when that call returns a non-zero number, so the
						// dialog may still open with 0.
						if (dr.NumPR == 0)
						{
							uint fpr = MainForm.GetFirstNumPr(false, prc); //начальный номер прошивки
							if (fpr != 0)
							{
								dr.NumPR = fpr;
								PelreVikMain.AddUserLogEntry(string.Format("Произошло изменение версии прошивки {0}  {1:x} с {2} на {3}", dr.type, _adr, 0, fpr));
								phdata.devices.AcceptChanges();
								SetChanges();
							}
						}
						ChangeViewPrForm prForm = new ChangeViewPrForm(prc, dr.NumPR);
						// A cancelled dialog, or one that returns the same version, leaves the row
						// as it was and skips the commit, Invalidate and UpdateData.
						if ((prForm.ShowDialog() != DialogResult.OK) || (prForm.oldPr == prForm.newPr))
							break;
						dr.NumPR = prForm.newPr;
						PelreVikMain.AddUserLogEntry(string.Format("Произошло изменение версии прошивки {0}  {1:x} с {2} на {3}", dr.type, _adr, prForm.oldPr, prForm.newPr));
						phdata.devices.AcceptChanges();
						SetChanges();
						Invalidate(true);
						UpdateData();
						break;
					case DevicePanel.DeviceActions.DO_COMMAND_LIST:
					case DevicePanel.DeviceActions.DO_COMMAND_LIST_AND_DELETE:
					case DevicePanel.DeviceActions.VIEW:
						dr = phdata.devices.FindByaddress(_adr);
						if (dr == null)
							break;
						// A mate panel entry is never opened for editing here. Unless the second
						// tab of HardwareTabControl is selected, the user gets a hint about
						// opening or creating a project. Either way the method returns before the
						// shared redraw.
						if (target == MateDevicePanel)
						{


							if (this.HardwareTabControl.SelectedIndex != 1)
							{
								MessageBox.Show("Для редактирования настроек системы откройте соответствующий файл конфигурации с помощью команды меню \"Открыть\"\r\nили создайте новый проект с помощью команды меню \"Создать проект\"",
												"Информация",
												MessageBoxButtons.OK,
												MessageBoxIcon.Exclamation);
								Invalidate(true);
								PelreVikMain.AddUserLogEntry("PHNetForm: попытка просмотреть свойства проекта");
							}
							return;
						}
						DEVICES drc = ZBUSBase.GetCodeByTypeString(dr.type);
						target.SetFontColor(adr, Color.Red);
						// Like CHANGE_PR, but the seed comes from GetFirstNumPr with true.
						if (dr.NumPR == 0)
						{
							uint npr = MainForm.GetFirstNumPr(true, drc); //начальный номер прошивки
							if (npr != 0)
							{
								dr.NumPR = npr;
								PelreVikMain.AddUserLogEntry(string.Format("Произошло изменение версии прошивки {0}  {1:x} с {2} на {3}", dr.type, _adr, 0, npr));
								phdata.devices.AcceptChanges();
								SetChanges();
							}
						}
						//старая версия Стратеса прошита с номером 1012
						if (dr.NumPR > 1000) dr.NumPR = dr.NumPR / 1000;
						
						// The action and the item are passed on, so the two command-list actions
						// and VIEW share one path into UpdateDeviceData.
						UpdateDeviceData(drc, _adr, adr, dr.NumPR,item, action);
						// The row is looked up again after UpdateDeviceData, so the log line and
						// the redraw below use the row stored at _adr at that point.
						dr = phdata.devices.FindByaddress(_adr);
						PelreVikMain.AddUserLogEntry("PHNetForm: просмотр настроек устройства " + dr.type + " по адресу " + _adr);
						break;
					default:
						// Any other action only fetches the row, so that the shared redraw below
						// can reselect it.
						dr = phdata.devices.FindByaddress(_adr);
						break;
				}
				// Shared redraw for every branch that leaves dr set. After a delete the row is
				// Detached or Deleted, so the picture box keeps its default type instead of
				// reading the type column.
				if (dr != null)
				{
					SlaveDevicePanel.DrawOnly = true;
					dev = new DevicePictureBox((byte)adr);
					if ((dr.RowState != DataRowState.Detached) && (dr.RowState != DataRowState.Deleted))
					{
						dev.DeviceType = ZBUSBase.GetCodeByTypeString(dr.type);
					}
					SlaveDevicePanel.devpb_MouseClick(dev, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
					SlaveDevicePanel.DrawOnly = false;
				}
			}
			else
				switch (action)
				{
					case DevicePanel.DeviceActions.CREATE:    //создать устройство
						if (seldev != null)
						{
							cor2 = phdata.ph_Commutator.Newph_CommutatorRow();
							// A commutator row is keyed by the board number plus the commutator
							// address. The commutator address is the panel address plus 64; for
							// example, adr 3 gives 67. The cell is always drawn as ZEUS_PANEL,
							// whichever button is selected.
							cor2.address = (ulong)AddressNumericUpDown.Value;
							cor2.commutator_address = (byte)(adr + 64);
							target.SetDevice(adr, DEVICES.ZEUS_PANEL);
							phdata.ph_Commutator.Addph_CommutatorRow(cor2);
							phdata.ph_Commutator.AcceptChanges();
							SetChanges();
							PelreVikMain.AddUserLogEntry(string.Format("PHNetForm: создан коммутатор для платы {0}  по адресу {1}", cor2.address, cor2.commutator_address));
						}
						break;

					case DevicePanel.DeviceActions.DELETE:   //удалить устройство
						// The row is found by a filter built from the board number and adr + 64.
						// Only the first match is deleted.
						cor = (PelreVik.CfgDataSet.ph_CommutatorRow[])phdata.ph_Commutator.Select((string.Format("address={0} AND commutator_address={1}", AddressNumericUpDown.Value, (adr + 64))));
						if (cor != null && cor.Length > 0)
						{
							if (MessageBox.Show("Удалить коммутатор?", "Предупреждение", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
							{
								DeleteCommutator(cor[0], target);
								PelreVikMain.AddUserLogEntry("PHNetForm: удален коммутатор с адреса " + (adr + 64));
								CommutatorDevicePanel.SetErrorColor(adr, 0);
							}
							Invalidate(true);
						}
						break;

					case DevicePanel.DeviceActions.RESET_SELECTION: //сброс выделения устройства 
						SlaveDevicePanel.SelectionMode = false;
						MateDevicePanel.SelectionMode = false;
						CommutatorDevicePanel.SelectionMode = false;
						foreach (object b in DeviceToolStrip.Items)
						{
							if (b.GetType().Name == "ToolStripButton")
							{
								((ToolStripButton)b).Checked = false;
							}
						}
						seldev = null;
						Invalidate(true);
						PelreVikMain.AddUserLogEntry("PHNetForm: сброс режима выделения устройства");
						break;

					// In this branch only CREATE, DELETE, RESET_SELECTION and VIEW do anything.
					// Other actions, including DELETE_ONE_WARNING, pass straight to Invalidate.
					case DevicePanel.DeviceActions.VIEW:
						cor = (PelreVik.CfgDataSet.ph_CommutatorRow[])phdata.ph_Commutator.Select((string.Format("address={0} AND commutator_address={1}", AddressNumericUpDown.Value, (adr + 64))));
						if (cor != null && cor.Length > 0)
						{
							target.SetFontColor(adr, Color.Red);
							UpdateCommutatorData(cor[0]);
							PelreVikMain.AddUserLogEntry("PHNetForm: просмотр настроек коммутатора  по адресу " + (adr + 64));
						}

						break;
				}
			Invalidate(true);
		}

		/// <summary>
		/// Toolbar buttons work as an exclusive group. Checking one unchecks the others and records
		/// it in seldev, and unchecking it clears seldev.
		/// </summary>
		private void AddDeviceToolStripButton_Click(object sender, EventArgs e)
		{
			ToolStripButton tb = (ToolStripButton)sender;

			if (tb.Checked)
			{
				foreach (object b in DeviceToolStrip.Items)
				{
					if (b.GetType().Name == "ToolStripButton")
					{
						ToolStripButton ts = (ToolStripButton)b;
						if (ts != tb)
						{
							ts.Checked = false;
						}
					}
				}
				seldev = tb;
				PelreVikMain.AddUserLogEntry("PHNetForm: выбор кнопки " + tb.Text);
			}
			else
			{
				seldev = null;
			}
			// The two named separators split the toolbar into three ranges. Buttons before
			// toolStripSeparator1 drive the slave panel, buttons before toolStripSeparator7 drive
			// the mate panel, and the rest drive the commutator panel.
			int index_separator1 = DeviceToolStrip.Items.IndexOfKey("toolStripSeparator1");
			int index_separator7 = DeviceToolStrip.Items.IndexOfKey("toolStripSeparator7");
			// Only the panel that owns the clicked button may stay in selection mode, and only
			// while the button is checked. The other two panels are always switched off.
			if (DeviceToolStrip.Items.IndexOf(tb) < index_separator1)
			{
				if (tb.Checked)
					SlaveDevicePanel.SelectionMode = true;
				else SlaveDevicePanel.SelectionMode = false;
				MateDevicePanel.SelectionMode = false;
				CommutatorDevicePanel.SelectionMode = false;
			}
			else if (DeviceToolStrip.Items.IndexOf(tb) < index_separator7)
			{
				if (tb.Checked)
					MateDevicePanel.SelectionMode = true;
				else MateDevicePanel.SelectionMode = false;
				SlaveDevicePanel.SelectionMode = false;
				CommutatorDevicePanel.SelectionMode = false;
			}
			else
			{
				if (tb.Checked)
					CommutatorDevicePanel.SelectionMode = true;
				else CommutatorDevicePanel.SelectionMode = false;
				SlaveDevicePanel.SelectionMode = false;
				MateDevicePanel.SelectionMode = false;
			}
		}
	}
}
