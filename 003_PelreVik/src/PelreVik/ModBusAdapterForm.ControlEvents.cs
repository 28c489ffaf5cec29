/*
 * Handles the form's UI events for editing a ModBus adapter's configuration, which is held in
 * typed DataSet tables. It covers clicks on the port 3 device grid, the device toolbar buttons,
 * the adapter address box, resizing, and the port 2 enable, rate, parity and line-type controls.
 * The toolbar handlers store the checked button in the shared field seldev and switch a grid's
 * cursor to UpArrow with SelectionMode on. A later left click on an empty port 3 cell reads that
 * cursor and seldev to decide whether a device may be added and of which type. Edits write rows in
 * bd_data or DeviceData, then call SetChanges, and are mostly logged through
 * PelreVikMain.AddUserLogEntry. Apart from the two resize handlers, exceptions are caught and
 * passed to PelreVikMain.AddException instead of reaching the message loop.
 */
using System;
using System.Drawing;
using System.Data;
using System.IO.Ports;
using System.Linq;
using System.Windows.Forms;

using MODBUS;

namespace PelreVik
{
    public partial class ModBusAdapterForm: PHEForm
    {
        //________________________________________________________________________________________

        private void Port3DevicesNet_MouseClick(object sender, MouseEventArgs e)
        {
            //КЛИК МЫШКОЙ
            try
            {
                // The clicked address comes from the DevicePictureBox that raised the event, so
                // this handler must only be attached to such boxes.
                byte iAddr = ((DevicePictureBox)sender).Address;
                // Looks up a port 3 device under the current adapter (fulladr) by the table's
                // three-part key. A null result means the cell is empty, and that null chooses
                // between the delete/cancel and view/add branches below.
                CfgDataSet.modbus_devicesRow p_PortRow = bd_data.modbus_devices.FindByaddressadapter_addressport(iAddr, fulladr, "Порт3");

                //СБРАСЫВАЕМ ЖЕЛТЫЙ ЦВЕТ ВЫДЕЛЕНИЯ
                for (int i = 0; i < Port3NetTableLayoutPanel.RowCount; i++)
                {
                    for (int j = 0; j < Port3NetTableLayoutPanel.ColumnCount; j++)
                    {
                        // Every grid cell is expected to hold a DevicePictureBox. An empty cell
                        // yields null here, and reading Address then throws into the catch before
                        // any click logic runs.
                        DevicePictureBox DevImg = (DevicePictureBox)Port3NetTableLayoutPanel.GetControlFromPosition(j, i);
                        // Only the clicked cell turns gold, and only when its address is below
                        // 248. Every other cell is reset to the control colour, which clears any
                        // earlier highlight.
                        if (DevImg.Address == iAddr && DevImg.Address< 248)
                            DevImg.BackColor = Color.Gold;
                        else
                            DevImg.BackColor = SystemColors.Control;
                    }
                }

                // Tests the Right flag in e.Button, so any click that includes the right button
                // takes the delete/cancel branch.
                if ((e.Button & MouseButtons.Right) == MouseButtons.Right)
                {
                    // Right clicks on addresses above 247 stop after the highlight reset. 247 is
                    // the top of the Modbus slave address range.
                    if (iAddr > 247)
                    {
                        return;
                    }
                    //правую кнопку - УДАЛЕНИЕ УСТРОЙСТВА
                    PelreVikMain.AddUserLogEntry("ModBusAdapterForm" + ": щелчок правой кнопкой мыши");
                    // An occupied cell is deleted. Right-clicking an empty cell instead leaves
                    // placement mode in the else branch.
                    if (p_PortRow != null)
                    {
                        // DeleteDeviceFromPort3Net receives only the address. The adapter and port
                        // come from the form's own state.
                        DeleteDeviceFromPort3Net(iAddr);
                        SetChanges();
                        PelreVikMain.AddUserLogEntry("ModBusAdapterForm" + ": удалено ModBus-устройство с адреса " + iAddr.ToString());
                    }
                    else
                    {
                        // Leaves placement mode. All three grid cursors return to Default, which
                        // the left-click branch treats as "not placing". Then every
                        // ToolStripButton in the strip is unchecked and seldev is cleared.
                        Port2NetTableLayoutPanel.Cursor = System.Windows.Forms.Cursors.Default;
                        Port3NetTableLayoutPanel.Cursor = System.Windows.Forms.Cursors.Default;
                        VerticalNetTableLayoutPanel.Cursor = System.Windows.Forms.Cursors.Default;
                        foreach (object control in DeviceToolStrip.Items)
                        {
                            // Compares the exact runtime type name, so an item whose class only
                            // derives from ToolStripButton is not unchecked here.
                            if (control.GetType().Name == "ToolStripButton")
                            {
                                ((ToolStripButton)control).Checked = false;
                            }
                        }
                        seldev = null;
                        PelreVikMain.AddUserLogEntry("ModBusAdapterForm" + ": сброшен режим выделения устройства");
                    }
                }
                else
                {
                    PelreVikMain.AddUserLogEntry("ModBusAdapterForm" + ": щелчок левой кнопкой мыши");
                    // A left click on an occupied cell opens that device's settings instead of
                    // adding anything.
                    if (p_PortRow != null)
                    {
                        if (iAddr > 247)
                        {
                            return;
                        }
                        // row.type is written as a string with GetTypeStringByCode when the device
                        // is created below. Here it is read back as a MODBUSDEVICES code through
                        // GetCodeByTypeStringM and passed to UpdateDeviceData with the address and
                        // port name.
                        MODBUSDEVICES ModbusDeviceType = MODBUS.MODBUSBase.GetCodeByTypeStringM(p_PortRow.type);
                        UpdateDeviceData((MODBUSDEVICES)ModbusDeviceType, iAddr, "Порт3");
                        PelreVikMain.AddUserLogEntry("ModBusAdapterForm" + ": просмотр настроек ModBus-устройства по адресу " + iAddr.ToString());
                    }
                    else if (((Control)sender).Cursor != Cursors.Default)
                    {
                        // Reaching this point means the cell is empty and the clicked box's cursor
                        // is not Default, i.e. a toolbar handler put the grid into placement mode.
                        // With a Default cursor, a left click on an empty cell does nothing.
                        if (iAddr > 247)
                        {
                            MessageBox.Show("Невозможно добавление устройства на указанный адрес",
                                "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return;
                        }
                        // When port 3's mode selection equals default_mode (the log text calls it
                        // Slave mode), neither of the next two button types may be placed, and the
                        // port may hold at most one device.
                        if (Port3ModeComboBox.SelectedItem.ToString() == default_mode)
                        {
                            // seldev holds the toolbar button checked by the Add*Button_Click
                            // handlers, and is compared by reference.
                            if (seldev == AddFireAlertButton)
                            {
                                MessageBox.Show("Невозможно добавление пожарного извещателя для порта в заданном режиме работы",
                                    "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                PelreVikMain.AddUserLogEntry("ModBusAdapterForm" + ": попытка создания ModBus-устройства типа пожарный извещатель" +
                                  " на адресе " + iAddr.ToString() + " для порта 3 в режиме Slave");
                                return;
                            }
                            if (seldev == ModBusDeviceStripButton)
                            {
                                MessageBox.Show("Невозможно добавление устройства ModBus для порта в заданном режиме работы",
                               "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                PelreVikMain.AddUserLogEntry("ModBusAdapterForm" + ": попытка создания ModBus-устройства типа устройство MODBUS" +
                                    " на адресе " + iAddr.ToString() + " для порта 3 в режиме Slave");
                                return;
                            }
                            // Selects every device already on Порт3 for this adapter. Only the
                            // array length is used, so the sort order does not affect the check.
                            CfgDataSet.modbus_devicesRow[] portRows = (CfgDataSet.modbus_devicesRow[])
                            bd_data.modbus_devices.Select("adapter_address = " + fulladr + " AND port = 'Порт3'", "address ASC");
                            // Any existing row blocks the add. For example, with one device at
                            // address 1, a click on address 5 is refused.
                            if (portRows.Length > 0)
                            {
                                MessageBox.Show("Невозможно добавление более одного устройства для порта в заданном режиме работы",
                               "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                PelreVikMain.AddUserLogEntry("ModBusAdapterForm" + ": попытка создания более одного устройства ModBus" +
                                    " на адресе " + iAddr.ToString() + " для порта 3 в режиме Slave");
                                return;
                            }
                        }

                        //ДОБАВЛЕНИЕ НОВОГО УСТРОЙСТВА
                        CfgDataSet.modbus_devicesRow newPortRow = bd_data.modbus_devices.Newmodbus_devicesRow();
                        // The new row carries the same adapter, address and port values that the
                        // lookup at the top of the handler uses, so a later click on this cell
                        // finds it and opens its settings.
                        newPortRow.adapter_address = fulladr;
                        newPortRow.address = iAddr;
                        newPortRow.port = "Порт3";
                        // The stored mode is the opposite of the port's combo selection. If the
                        // combo shows default_modeN, the row gets default_mode; any other
                        // selection, default_mode included, stores default_modeN.
                        if (Port3ModeComboBox.SelectedItem.ToString() == default_modeN)
                            newPortRow.mode = default_mode;
                        else
                            newPortRow.mode = default_modeN;
                        // The default name is built from the address, e.g. address 12 gives
                        // "Устройство 12".
                        newPortRow.name = "Устройство " + iAddr.ToString();
                        // The checked button picks the device type. The type is stored in the row
                        // as a string and on the clicked box as a MODBUSDEVICES code, and the
                        // box's DeviceType takes the form's MBdevtype.
                        if (seldev == AddFireAlertButton)
                        {
                            PelreVikMain.AddUserLogEntry("ModBusAdapterForm" + ": создание ModBus устройства типа пожарный извещатель" +
                               " на адресе " + iAddr.ToString());
                            newPortRow.type = MODBUS.MODBUSBase.GetTypeStringByCode(MODBUSDEVICES.FIRE_ALERT);
                            ((DevicePictureBox)sender).MBDeviceType = MODBUSDEVICES.FIRE_ALERT;
                             ((DevicePictureBox)sender).DeviceType = MBdevtype;
                             PelreVikMain.AddUserLogEntry("ModBusAdapterForm" + ": успешно");
                        }
                        else if (seldev == ModBusDeviceStripButton)
                        {
                            PelreVikMain.AddUserLogEntry("ModBusAdapterForm" + ": создание ModBus устройства типа пожарный извещатель" +
                               " на адресе " + iAddr.ToString());
                            newPortRow.type = MODBUS.MODBUSBase.GetTypeStringByCode(MODBUSDEVICES.ADAPTER);
                            ((DevicePictureBox)sender).MBDeviceType = MODBUSDEVICES.ADAPTER;
                            ((DevicePictureBox)sender).DeviceType = MBdevtype;
                            PelreVikMain.AddUserLogEntry("ModBusAdapterForm" + ": успешно");
                        }
                        else if (seldev == AdapterToolStripButton)
                        {
                            PelreVikMain.AddUserLogEntry("ModBusAdapterForm" + ": создание ModBus устройства типа адаптер" +
                               " на адресе " + iAddr.ToString());
                            newPortRow.type = MODBUS.MODBUSBase.GetTypeStringByCode(MODBUSDEVICES.ADAPTER_S);
                            ((DevicePictureBox)sender).MBDeviceType = MODBUSDEVICES.ADAPTER_S;
                            ((DevicePictureBox)sender).DeviceType = MBdevtype;
                            PelreVikMain.AddUserLogEntry("ModBusAdapterForm" + ": успешно");
                        }
                        else
                        {
                            // With no recognised button in seldev, this throw lands in the catch
                            // below. The row built above is then never added to the table, and
                            // SetChanges is not called.
                            throw new Exception();
                        }
                        // After the row is added, AcceptChanges runs on the whole modbus_devices
                        // table. This marks every row, the new one included, as Unchanged, and
                        // permanently drops any rows that earlier Delete calls had marked Deleted.
                        bd_data.modbus_devices.Addmodbus_devicesRow(newPortRow);
                        bd_data.modbus_devices.AcceptChanges();
                        // Once a device has been placed on port 3, its mode combo is locked.
                        Port3ModeComboBox.Enabled = false;
                        SetChanges();
                    }
                }
            }
            catch (Exception ex)
            {
                // Logs and swallows the exception. Any steps already completed before the failure,
                // such as colour changes or a deletion, stay in effect.
                PelreVikMain.AddException(ex);
            }
        }

        //________________________________________________________________________________________

        private void ModBusAdapterForm_ResizeBegin(object sender, EventArgs e)
        {
            // The three grids are hidden while the user drags the form border. ResizeEnd shows
            // them again, so they are laid out at the final size rather than at each intermediate
            // one.
            Port2NetTableLayoutPanel.Visible = false;
            Port3NetTableLayoutPanel.Visible = false;
            VerticalNetTableLayoutPanel.Visible = false;
        }

        private void ModBusAdapterForm_ResizeEnd(object sender, EventArgs e)
        {
            Port2NetTableLayoutPanel.Visible = true;
            Port3NetTableLayoutPanel.Visible = true;
            VerticalNetTableLayoutPanel.Visible = true;
        }

        /// <summary>
        /// Makes the toolbar behave like a radio group. When the sender is checked, every other
        /// ToolStripButton in DeviceToolStrip is unchecked and seldev points to the sender. When it
        /// is unchecked, seldev becomes null. The grid placement mode then follows the sender's
        /// checked state.
        /// </summary>
        private void AddModBusDeviceButton_Click(object sender, EventArgs e)
        {
            try
            {
                //КЛИК
                ToolStripButton psender = (ToolStripButton)sender;
                if (psender.Checked)
                {
                    foreach (object control in DeviceToolStrip.Items)
                    {
                        if (control.GetType().Name == "ToolStripButton")
                        {
                            ToolStripButton xbutton = (ToolStripButton)control;
                            // Compares by reference, so the sender itself stays checked.
                            if (xbutton != psender)
                                xbutton.Checked = false;
                        }
                    }
                    // Port3DevicesNet_MouseClick reads seldev to decide which device type a click
                    // on an empty cell creates.
                    seldev = psender;

                    PelreVikMain.AddUserLogEntry("ModBusAdapterForm" + ": выбрана кнопка " + psender.Text);
                }
                else
                {
                    seldev = null;

                }
          // The grid switching runs while holding the monitor of the form instance.
          lock (this)
          {
              // With isindependent set and ind_palel at 0, only the vertical grid enters placement
              // mode and both port grids are reset to Default. In every other case the port 2 and
              // port 3 grids get the UpArrow cursor and the vertical grid is reset. The UpArrow
              // cursor is what Port3DevicesNet_MouseClick tests before it allows an add.
              if (isindependent && ind_palel == 0)
              {
                  if (psender.Checked)
                  {
                      VerticalNetTableLayoutPanel.Cursor = System.Windows.Forms.Cursors.UpArrow;
                      VerticalNetTableLayoutPanel.SelectionMode = true;
                  }
                  else
                  {
                      VerticalNetTableLayoutPanel.Cursor = System.Windows.Forms.Cursors.Default;
                      VerticalNetTableLayoutPanel.SelectionMode = false;
                  }
                  Port2NetTableLayoutPanel.Cursor = System.Windows.Forms.Cursors.Default;
                  Port3NetTableLayoutPanel.Cursor = System.Windows.Forms.Cursors.Default;
              }
              else
              
              {
                  if (psender.Checked)
                  {
                      Port2NetTableLayoutPanel.Cursor = System.Windows.Forms.Cursors.UpArrow;
                      Port3NetTableLayoutPanel.Cursor = System.Windows.Forms.Cursors.UpArrow;
                      // Both arms turn SelectionMode on for the port 2 and port 3 grids, so the
                      // value of isindependent does not change the outcome here.
                      if(isindependent)
                      {
                          Port2NetTableLayoutPanel.SelectionMode = true;
                          Port3NetTableLayoutPanel.SelectionMode = true;
                      }
                      else
                      {
                          Port2NetTableLayoutPanel.SelectionMode = true;
                          Port3NetTableLayoutPanel.SelectionMode = true;
                      }
                  }
                  else
                  {
                      // Unchecking the button clears both cursor and SelectionMode on the port
                      // grids. A later click on an empty cell then neither adds nor selects.
                      Port2NetTableLayoutPanel.Cursor = System.Windows.Forms.Cursors.Default;
                      Port3NetTableLayoutPanel.Cursor = System.Windows.Forms.Cursors.Default;
                      Port2NetTableLayoutPanel.SelectionMode = false;
                      Port3NetTableLayoutPanel.SelectionMode = false;
                  }
                  VerticalNetTableLayoutPanel.Cursor = System.Windows.Forms.Cursors.Default;
                  VerticalNetTableLayoutPanel.SelectionMode = false;
              }
          }
            }
            catch (Exception ex)
            {
                PelreVikMain.AddException(ex);
            }
        }

        /// <summary>
        /// Runs the same steps as AddModBusDeviceButton_Click. It uses the same exclusive check of
        /// toolbar buttons, the shared seldev field, and the same choice between the vertical grid
        /// and the port grids.
        /// </summary>
        private void AddModBusDeviceMBButton_Click(object sender, EventArgs e)
        {
            try
            {
                //КЛИК
                ToolStripButton psender = (ToolStripButton)sender;
                if (psender.Checked)
                {
                    foreach (object control in DeviceToolStrip.Items)
                    {
                        if (control.GetType().Name == "ToolStripButton")
                        {
                            ToolStripButton xbutton = (ToolStripButton)control;
                            if (xbutton != psender)
                                xbutton.Checked = false;
                        }
                    }
                    // Whichever toolbar handler ran last owns seldev, so only one device type is
                    // pending at a time.
                    seldev = psender;

                    PelreVikMain.AddUserLogEntry("ModBusAdapterForm" + ": выбрана кнопка " + psender.Text);
                }
                else
                {
                    seldev = null;

                }
          lock (this)
          {
              // As in the other toolbar handlers, the vertical grid is the target only when
              // isindependent is set and ind_palel is 0.
              if (isindependent && ind_palel == 0)
              {
                  if (psender.Checked)
                  {
                      VerticalNetTableLayoutPanel.Cursor = System.Windows.Forms.Cursors.UpArrow;
                      VerticalNetTableLayoutPanel.SelectionMode = true;
                  }
                  else
                  {
                      VerticalNetTableLayoutPanel.Cursor = System.Windows.Forms.Cursors.Default;
                      VerticalNetTableLayoutPanel.SelectionMode = false;
                  }
                  Port2NetTableLayoutPanel.Cursor = System.Windows.Forms.Cursors.Default;
                  Port3NetTableLayoutPanel.Cursor = System.Windows.Forms.Cursors.Default;
              }
              else
              
              {
                  if (psender.Checked)
                  {
                      Port2NetTableLayoutPanel.Cursor = System.Windows.Forms.Cursors.UpArrow;
                      Port3NetTableLayoutPanel.Cursor = System.Windows.Forms.Cursors.UpArrow;
                      if(isindependent)
                      {
                          Port2NetTableLayoutPanel.SelectionMode = true;
                          Port3NetTableLayoutPanel.SelectionMode = true;
                      }
                      else
                      {
                          Port2NetTableLayoutPanel.SelectionMode = true;
                          Port3NetTableLayoutPanel.SelectionMode = true;
                      }
                  }
                  else
                  {
                      Port2NetTableLayoutPanel.Cursor = System.Windows.Forms.Cursors.Default;
                      Port3NetTableLayoutPanel.Cursor = System.Windows.Forms.Cursors.Default;
                      Port2NetTableLayoutPanel.SelectionMode = false;
                      Port3NetTableLayoutPanel.SelectionMode = false;
                  }
                  VerticalNetTableLayoutPanel.Cursor = System.Windows.Forms.Cursors.Default;
                  VerticalNetTableLayoutPanel.SelectionMode = false;
              }
            }
            }
            catch (Exception ex)
            {
                PelreVikMain.AddException(ex);
            }
        }

        /// <summary>
        /// Same steps as AddModBusDeviceButton_Click. The sender becomes the only checked
        /// ToolStripButton and the pending choice in seldev, and the target grids switch to the
        /// UpArrow cursor with SelectionMode on.
        /// </summary>
        private void AddAcypButton_Click(object sender, EventArgs e)
        {
            try
            {
                //КЛИК
                ToolStripButton psender = (ToolStripButton)sender;
                if (psender.Checked)
                {
                    foreach (object control in DeviceToolStrip.Items)
                    {
                        if (control.GetType().Name == "ToolStripButton")
                        {
                            ToolStripButton xbutton = (ToolStripButton)control;
                            if (xbutton != psender)
                                xbutton.Checked = false;
                        }
                    }
                    seldev = psender;

                    PelreVikMain.AddUserLogEntry("ModBusAdapterForm" + ": выбрана кнопка " + psender.Text);
                }
                else
                {
                    // When the sender ends up unchecked, no device type is pending, and the grids
                    // below are returned to their Default cursor.
                    seldev = null;

                }
          lock (this)
          {
              if (isindependent && ind_palel == 0)
              {
                  if (psender.Checked)
                  {
                      VerticalNetTableLayoutPanel.Cursor = System.Windows.Forms.Cursors.UpArrow;
                      VerticalNetTableLayoutPanel.SelectionMode = true;
                  }
                  else
                  {
                      VerticalNetTableLayoutPanel.Cursor = System.Windows.Forms.Cursors.Default;
                      VerticalNetTableLayoutPanel.SelectionMode = false;
                  }
                  Port2NetTableLayoutPanel.Cursor = System.Windows.Forms.Cursors.Default;
                  Port3NetTableLayoutPanel.Cursor = System.Windows.Forms.Cursors.Default;
              }
              else
              
              {
                  if (psender.Checked)
                  {
                      Port2NetTableLayoutPanel.Cursor = System.Windows.Forms.Cursors.UpArrow;
                      Port3NetTableLayoutPanel.Cursor = System.Windows.Forms.Cursors.UpArrow;
                      if(isindependent)
                      {
                          Port2NetTableLayoutPanel.SelectionMode = true;
                          Port3NetTableLayoutPanel.SelectionMode = true;
                      }
                      else
                      {
                          Port2NetTableLayoutPanel.SelectionMode = true;
                          Port3NetTableLayoutPanel.SelectionMode = true;
                      }
                  }
                  else
                  {
                      Port2NetTableLayoutPanel.Cursor = System.Windows.Forms.Cursors.Default;
                      Port3NetTableLayoutPanel.Cursor = System.Windows.Forms.Cursors.Default;
                      Port2NetTableLayoutPanel.SelectionMode = false;
                      Port3NetTableLayoutPanel.SelectionMode = false;
                  }
                  VerticalNetTableLayoutPanel.Cursor = System.Windows.Forms.Cursors.Default;
                  VerticalNetTableLayoutPanel.SelectionMode = false;
              }
            }
            }
            catch (Exception ex)
            {
                PelreVikMain.AddException(ex);
            }
        }

        /// <summary>
        /// Same steps as AddModBusDeviceButton_Click: exclusive check, seldev update, and placement
        /// mode on either the vertical grid or the port 2 and 3 grids.
        /// </summary>
        private void AddEPButton_Click(object sender, EventArgs e)
        {
            try
            {
                //КЛИК
                ToolStripButton psender = (ToolStripButton)sender;
                if (psender.Checked)
                {
                    foreach (object control in DeviceToolStrip.Items)
                    {
                        if (control.GetType().Name == "ToolStripButton")
                        {
                            ToolStripButton xbutton = (ToolStripButton)control;
                            if (xbutton != psender)
                                xbutton.Checked = false;
                        }
                    }
                    seldev = psender;

                    PelreVikMain.AddUserLogEntry("ModBusAdapterForm" + ": выбрана кнопка " + psender.Text);
                }
                else
                {
                    seldev = null;

                }

          // The cursor and SelectionMode writes for all three grids happen under the lock on the
          // form instance, as in the other toolbar handlers.
          lock (this)
          {
              if (isindependent && ind_palel == 0)
              {
                  if (psender.Checked)
                  {
                      VerticalNetTableLayoutPanel.Cursor = System.Windows.Forms.Cursors.UpArrow;
                      VerticalNetTableLayoutPanel.SelectionMode = true;
                  }
                  else
                  {
                      VerticalNetTableLayoutPanel.Cursor = System.Windows.Forms.Cursors.Default;
                      VerticalNetTableLayoutPanel.SelectionMode = false;
                  }
                  Port2NetTableLayoutPanel.Cursor = System.Windows.Forms.Cursors.Default;
                  Port3NetTableLayoutPanel.Cursor = System.Windows.Forms.Cursors.Default;
              }
              else
              
              {
                  if (psender.Checked)
                  {
                      Port2NetTableLayoutPanel.Cursor = System.Windows.Forms.Cursors.UpArrow;
                      Port3NetTableLayoutPanel.Cursor = System.Windows.Forms.Cursors.UpArrow;
                      if(isindependent)
                      {
                          Port2NetTableLayoutPanel.SelectionMode = true;
                          Port3NetTableLayoutPanel.SelectionMode = true;
                      }
                      else
                      {
                          Port2NetTableLayoutPanel.SelectionMode = true;
                          Port3NetTableLayoutPanel.SelectionMode = true;
                      }
                  }
                  else
                  {
                      Port2NetTableLayoutPanel.Cursor = System.Windows.Forms.Cursors.Default;
                      Port3NetTableLayoutPanel.Cursor = System.Windows.Forms.Cursors.Default;
                      Port2NetTableLayoutPanel.SelectionMode = false;
                      Port3NetTableLayoutPanel.SelectionMode = false;
                  }
                  VerticalNetTableLayoutPanel.Cursor = System.Windows.Forms.Cursors.Default;
                  VerticalNetTableLayoutPanel.SelectionMode = false;
              }
            }
            }
            catch (Exception ex)
            {
                PelreVikMain.AddException(ex);
            }
        }

        //________________________________________________________________________________________

        private void AddressNumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            // Runs only when the box value differs from the stored AdapterAddress. Setting the box
            // to the value it already represents changes nothing.
            if ((decimal)AdapterAddress != AddressNumericUpDown.Value)
            {
                try
                {
                    // All three row sets are selected with the old fulladr before it is
                    // recomputed. Selecting after the change would match no rows.
                    CfgDataSet.modbus_adapterRow[] AdapterRows = (CfgDataSet.modbus_adapterRow[])
                        bd_data.modbus_adapter.Select("address = " + fulladr);
                    CfgDataSet.devicesRow[] DeviceRows = (CfgDataSet.devicesRow[])
                        bd_data.devices.Select("address = " + fulladr);
                    CfgDataSet.devicesRow[] PortRows = (CfgDataSet.devicesRow[])
                        bd_data.devices.Select("adapter_address = " + fulladr);
                        // Replaces the low part of fulladr with the box value. For example,
                        // fulladr 0x0305 with AdapterAddress 5 and a new value of 9 gives 0x0305 −
                        // 5 + 9 = 0x0309.
                        fulladr = fulladr - AdapterAddress + (ulong)AddressNumericUpDown.Value;
                    // AdapterAddress is kept equal to the low byte of fulladr; in the example,
                    // 0x0309 & 0xff = 9.
                    AdapterAddress = fulladr & 0xff;
                    // DataTable.Select returns an empty array when nothing matches, so in that
                    // case the loop simply does not run.
                    if (AdapterRows != null)

                        foreach (CfgDataSet.modbus_adapterRow k in AdapterRows)
                        {
                            k.address = fulladr;
                        }
                    // Rows whose own address is the adapter are rewritten only when fulladr has
                    // bits above the low byte, i.e. is greater than 0xff.
                    if (fulladr > 0xff && DeviceRows != null)

                        foreach (CfgDataSet.devicesRow k in DeviceRows)
                        {
                            k.address = fulladr;
                        }

                    // Rows in the devices table that referenced the old address as their
                    // adapter_address are repointed to the new fulladr.
                    if (PortRows != null)

                        foreach (CfgDataSet.devicesRow k in PortRows)
                        {
                            k.adapter_address = fulladr;
                        }
                    SetChanges();
                }
                catch (Exception ex)
                {
                    PelreVikMain.AddException(ex);
                }
            }
        }

        //________________________________________________________________________________________
        private void Port2CheckBox_CheckedChanged(object sender, EventArgs e)
        {
            // is_frame2 is cleared only by the refused-combination check below. That skips every
            // later step of this call, including the control refresh and the write to
            // row.port2_enable.
            bool is_frame2 = true;
            try
            {
                // The adapter row comes from DeviceData. When it is null, the toggle skips all
                // device-row handling and only refreshes the controls and calls SetChanges.
                CfgDataSet.modbus_adapterRow row = DeviceData.modbus_adapter.FindByaddress(fulladr);
                if (Port2CheckBox.Checked)
                {
                    PelreVikMain.AddUserLogEntry(String.Format("ModBusDeviceForm: Включение порта 2 для адаптера ModBus с адресом {0} полным {1:x}", AdapterAddress, fulladr));
                    // Enabling is refused only when the state actually changes and port 2's mode
                    // is default_modeN, with kol_max_item2 not 247 and kol_max_item1 equal to 247.
                    if (row != null && Port2CheckBox.Checked != row.port2_enable)
                        if (row.port2_mode.CompareTo(default_modeN) == 0 && kol_max_item2 != 247 && kol_max_item1 == 247)
                        {
                            is_frame2 = false;
                            MessageBox.Show("Установка данного режима может привести к запрещенной комбинации режимов." +
                               "Включение порта не будет произведена. ", "Предупреждение", MessageBoxButtons.OK);
                        }
                }
                else
                    PelreVikMain.AddUserLogEntry(String.Format("ModBusDeviceForm: Отключение порта 2 для адаптера ModBus с адресом  {0} полным {1:x}", AdapterAddress, fulladr));

                if (is_frame2)
                {
                    // Comparing with row.port2_enable also makes re-entry harmless. When a Cancel
                    // below resets the checkbox, the event fires again with the checkbox matching
                    // the stored value, so this block is skipped and only the controls and row are
                    // refreshed.
                    if (row != null && Port2CheckBox.Checked != row.port2_enable)
                    {
                        // Sets kol_max_item1 from Rejim2's index: 0 gives 247, 1 gives 28, 2 gives
                        // 32. Any other index, such as -1 for no selection, keeps the previous
                        // value.
                        if (Rejim2.SelectedIndex == 0)
                            kol_max_item1 = 247;
                        if (Rejim2.SelectedIndex == 1)
                            kol_max_item1 = 28;
                        if (Rejim2.SelectedIndex == 2)
                            kol_max_item1 = 32;
                        

                        int kol_on;
                        // When both ports are in default_modeN, the limit comes from CountGrenz
                        // over the port 2 and port 1 values. Otherwise it is kol_max_item1 alone;
                        // for example, Rejim2 at index 1 gives kol_on = 28.
                        if (row.port2_mode.CompareTo(default_modeN) == 0 &&
                                row.port3_mode.CompareTo(default_modeN) == 0)
                            kol_on = CountGrenz(kol_max_item2, kol_max_item1);
                        else
                            kol_on = kol_max_item1;

                        if (Port2CheckBox.Checked) //был отключен--> подключен
                        {
                            if (row.port2_mode.CompareTo(default_modeN) == 0 &&
                                  row.port3_mode.CompareTo(default_modeN) == 0)
                            {
                                // Selects this adapter's port 3 devices with addresses below
                                // kol_on; with kol_on 28 that is addresses 0 to 27. The prompts
                                // describe these addresses as port 2's address space.
                                string vueSelect = String.Format(" adapter_address = {0}  AND  port = 'Порт3' AND address < {1}", fulladr, kol_on);

                                // Select omits rows already marked Deleted and returns an array
                                // separate from the table, so the Delete calls inside the loops
                                // below do not disturb enumeration.
                                CfgDataSet.modbus_devicesRow[] devices = (CfgDataSet.modbus_devicesRow[])bd_data.modbus_devices.Select(vueSelect);
                                if (devices.Length > 0)
                                {
                                    // With port 3 disabled, the only choices are to delete the
                                    // devices (OK) or abandon enabling port 2 (Cancel).
                                    if (!row.port3_enable)
                                    {
                                        DialogResult rez = MessageBox.Show("Для 3 порта есть устройства в адресном пространстве 2. " +
                                            "Порт 3 отключен. Удалить устройства ?", "Подтверждение",
                                            MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
                                        if (rez == DialogResult.OK)
                                        {
                                            foreach (CfgDataSet.modbus_devicesRow r in devices)
                                            {
                                                PelreVikMain.AddUserLogEntry(string.Format("{2} ModBusDeviceForm: aдаптер {0} при подключении 2 порта сконфигурированное устройство с адресом {1}" +
                                                   "  удаляется (порт3 отключен) ", fulladr.ToString(), r.address, "WARNING"));
                                                // Delete marks an accepted row as Deleted; a row
                                                // still in the Added state is removed outright.
                                                r.Delete();
                                            }
                                        }
                                        if (rez == DialogResult.Cancel)
                                        {
                                            // Setting Checked re-raises this handler with the
                                            // checkbox off, which only refreshes the controls. The
                                            // return then skips the rest of this call, so the
                                            // device rows stay as they were.
                                            Port2CheckBox.Checked = false;
                                            return;
                                        }
                                    }
                                    else
                                    {
                                        // With port 3 enabled, the user can move the devices to
                                        // port 2 (Yes), delete them (No) or cancel.
                                        DialogResult rez = MessageBox.Show("Для 3 порта есть устройства в адресном пространстве 2. " +
                                            "Их можно  перенести на 2 порт или удалить . Перенести ?", "Подтверждение",
                                            MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                                        if (rez == DialogResult.Yes)

                                            foreach (CfgDataSet.modbus_devicesRow r in devices)
                                            {
                                                // A move rewrites only the port and keeps the
                                                // address: a device at address 5 on Порт3 becomes
                                                // address 5 on Порт2.
                                                r.port = "Порт2";
                                            }
                                        if (rez == DialogResult.No)
                                        {
                                            foreach (CfgDataSet.modbus_devicesRow r in devices)
                                            {
                                                PelreVikMain.AddUserLogEntry(string.Format("{2} ModBusDeviceForm: aдаптер {0} при подключении 2 порта сконфигурированное устройство с адресом {1}" +
                                                    "  удаляется (по запросу оператора) ", fulladr.ToString(), r.address, "WARNING"));
                                                r.Delete();
                                            }
                                        }
                                        if (rez == DialogResult.Cancel)
                                        {
                                            Port2CheckBox.Checked = false;
                                            return;
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Disabling port 2: its mode and Rejim2 combos are disabled before the
                            // port 2 devices are dealt with.
                            Port2ModeComboBox.Enabled = false;
                            Rejim2.Enabled = Port2CheckBox.Checked;
                            string vueSelect = String.Format(" adapter_address = {0}  AND  port = 'Порт2'", fulladr);
                            CfgDataSet.modbus_devicesRow[] devices = (CfgDataSet.modbus_devicesRow[])bd_data.modbus_devices.Select(vueSelect);
                            if (devices.Length > 0)
                            {
                                DialogResult rez = DialogResult.Cancel;
                                // && binds tighter than ||, so this reads as (port 2 default_mode
                                // and port 3 default_modeN) or (port 2 default_modeN and port 3
                                // default_mode). Ports in different modes get only a
                                // delete-or-cancel prompt; otherwise a move is offered.
                                if (row.port2_mode.CompareTo(default_mode) == 0 &&
                                    row.port3_mode.CompareTo(default_modeN) == 0 ||
                                    row.port2_mode.CompareTo(default_modeN) == 0 &&
                                    row.port3_mode.CompareTo(default_mode) == 0)
                                    rez = MessageBox.Show("Для 2 порта eсть устройства. Порты в разном режиме . Удалить ?", "Подтверждение",
                                        MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
                                else
                                    rez = MessageBox.Show("Для 2 порта eсть устройства. Попытаться  перенести их на 3 порт или удалить . Перенести ?", "Подтверждение",
                                        MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                                // On Yes, each port 2 device moves to Порт3 unless a port 3 device
                                // already uses its address, in which case it is logged and
                                // deleted. For example, port 2 devices at 3 and 7, with port 3
                                // already holding 7: device 3 moves and device 7 is deleted.
                                if (rez == DialogResult.Yes)
                                    foreach (CfgDataSet.modbus_devicesRow r in devices)
                                    {
                                        string portt32Select = String.Format(" adapter_address = {0}  AND  port = 'Порт3' AND address= {1}", fulladr, r.address);
                                        CfgDataSet.modbus_devicesRow[] devices1 = (CfgDataSet.modbus_devicesRow[])bd_data.modbus_devices.Select(portt32Select);
                                        if (devices1 != null && devices1.Length > 0)
                                        {
                                            PelreVikMain.AddUserLogEntry(string.Format("{2} ModBusDeviceForm: aдаптер {0} при отключении 2 порта устройство с адресом {1}" +
                                                " не может быть перенесено на 3 порт, его конфигурация удаляется ", fulladr.ToString(), r.address, "WARNING"));

                                            r.Delete();
                                        }
                                        else
                                            r.port = "Порт3";
                                    }
                                // No from the three-button prompt and OK from the two-button
                                // prompt both delete every port 2 device of this adapter.
                                if (rez == DialogResult.No || rez == DialogResult.OK)
                                    foreach (CfgDataSet.modbus_devicesRow r in devices)
                                    {
                                        PelreVikMain.AddUserLogEntry(string.Format("{2} ModBusDeviceForm: aдаптер {0} при отключении 2 порта сконфигурированное устройство с адресом {1}" +
                                            "  удаляется по требованию оператора ", fulladr.ToString(), r.address, "WARNING"));

                                        r.Delete();
                                    }
                                if (rez == DialogResult.Cancel)
                                {
                                    // Re-checking the box re-raises this handler. The checkbox now
                                    // matches the stored row.port2_enable, so nothing is deleted,
                                    // and the return leaves the device rows untouched.
                                    Port2CheckBox.Checked = true;
                                    return;
                                }
                            }
                        }
                    }
                        // This part runs whenever is_frame2 is true, including when row is null or
                        // unchanged. The rate and parity combos follow the checkbox.
                        Port2RateComboBox.Enabled = Port2CheckBox.Checked;
                        Port2ParityComboBox.Enabled = Port2CheckBox.Checked;
                        if (Port2CheckBox.Checked)
                        {
                            Rejim2.Enabled = Port2CheckBox.Checked;
                            CfgDataSet.modbus_devicesRow[] portRows = (CfgDataSet.modbus_devicesRow[])bd_data.modbus_devices.Select("adapter_address = " + fulladr + " AND port = 'Порт2'");
                            if (portRows.Length > 0)
                                Port2ModeComboBox.Enabled = false;
                            else
                                Port2ModeComboBox.Enabled = false;
                        }
                        else
                        {
                            Port2ModeComboBox.Enabled = Port2CheckBox.Checked;
                            Rejim2.Enabled = Port2CheckBox.Checked;
                        }
                        // The adapter row gets the new state only after the device rows are
                        // handled. A Cancel returns before this line, so port2_enable keeps its
                        // old value.
                        if (row != null)
                            row.port2_enable = Port2CheckBox.Checked;
                        
                        SetChanges();
                        // The two mode initialisers run last, after the adapter row and the device
                        // rows have been updated.
                        InitPort2Mode();
                        InitPort3Mode();
                }
            }
            catch (Exception ex)
            {
                PelreVikMain.AddException(ex);
            }
        }

        private void Port2RateComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                CfgDataSet.modbus_adapterRow row = DeviceData.modbus_adapter.FindByaddress(fulladr);
                if (row != null)
                {
                    // Parses the selected item text as UInt32, e.g. "9600" gives 9600. A
                    // non-numeric or missing selection throws into the catch, and port2_rate keeps
                    // its old value.
                    row.port2_rate = UInt32.Parse(Port2RateComboBox.SelectedItem.ToString());
                    SetChanges();

                    PelreVikMain.AddUserLogEntry(String.Format("ModBusDeviceForm: Изменена скорость обмена на {1} для порта 2 для адаптера ModBus с адресом {0}", AdapterAddress.ToString(), row.port2_rate));
                }
            }
            catch (Exception ex)
            {
                PelreVikMain.AddException(ex);
            }
        }

        private void Port2ParityComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {

                // Without DeviceData there is no adapter row to update, and the change is dropped
                // without being logged.
                if (DeviceData != null)
                {
                    CfgDataSet.modbus_adapterRow row = DeviceData.modbus_adapter.FindByaddress(fulladr);
                    if (row != null)
                    {
                        // How parity is stored depends on the adapter kind. MODBUS_ADAPTER_RW
                        // stores the item text and MODBUS_ADAPTERMB_RW converts the index. Any
                        // other MBdevtype leaves parity as it was but still calls SetChanges and
                        // writes the log entry.
                        if (MBdevtype == ZBUS.DEVICES.MODBUS_ADAPTER_RW)
                        {
                            row.port2_parity = Port2ParityComboBox.SelectedItem.ToString();
                        }
                        if (MBdevtype == ZBUS.DEVICES.MODBUS_ADAPTERMB_RW)
                        {
                            try
                            {
                                // The index is cast through byte to ParityInd, so item i in the
                                // combo stands for enum value i. No selection (-1) wraps to 255 in
                                // the unchecked cast. A failure is caught here, so the log still
                                // runs and reports the unchanged parity.
                                row.port2_parity = MODBUS.MODBUSBase.GetParityStringByCode((ParityInd)((byte)Port2ParityComboBox.SelectedIndex));
                            }
                            catch (Exception ex)
                            {
                                PelreVikMain.AddException(ex);
                            }
                        }
                        SetChanges();

                        PelreVikMain.AddUserLogEntry(String.Format("ModBusDeviceForm: Изменена схема паритета на {1} для порта 2 для адаптера ModBus с адресом {0}", AdapterAddress.ToString(), row.port2_parity));
                    }
                }
            }
            catch (Exception ex)
            {
                PelreVikMain.AddException(ex);
            }
        }

        private void port2TypLine_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                CfgDataSet.modbus_adapterRow row = DeviceData.modbus_adapter.FindByaddress(fulladr);
                if (row != null)
                {

                    // Stores the combo index directly as the line type. No selection (-1) wraps to
                    // 255 in the unchecked byte cast.
                    row.port2_TypLine = (byte)(port2TypLine.SelectedIndex);
                    SetChanges();

                    PelreVikMain.AddUserLogEntry(String.Format("ModBusDeviceForm: Изменена тип линии на {1} для порта 2 для адаптера ModBus с адресом {0}", AdapterAddress.ToString(), row.port2_TypLine));
                }
            }
            catch (Exception ex)
            {
                PelreVikMain.AddException(ex);
            }
        }
    }
}
