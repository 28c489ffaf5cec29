/*
 * Event handlers for the port 2 and port 3 settings of a ModBus adapter form. Each handler looks
 * up the adapter row by fulladr in DeviceData.modbus_adapter, writes the chosen value, calls
 * SetChanges and writes a user log entry; any exception goes to PelreVikMain.AddException. The
 * fields kol_max_item1 (port 2) and kol_max_item2 (port 3) hold each port's address count, which
 * is 247, 28 or 32, and CountGrenz derives the address boundary between the two ports from them.
 * When a mode, address range or port 3 enable changes, device rows in bd_data.modbus_devices are
 * moved between 'Порт2' and 'Порт3' or deleted, after the user confirms. Accepted changes then
 * rerun InitPort2Mode and InitPort3Mode.
 */
using System;
using System.Windows.Forms;

namespace PelreVik
{
    public partial class ModBusAdapterForm : PHEForm
    {
        #region Обработчики событий

        /// <summary>
        /// Stores port 2's data-bit count as the combo item text parsed with Byte.Parse. If the
        /// text does not parse, the exception reaches the outer catch and the row is left
        /// unchanged. If no adapter row has address fulladr, nothing is written or logged.
        /// </summary>
        private void port2kbit_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // Every handler in this file starts with this lookup by fulladr. A null result
                // means the adapter has no row, and the handler skips its work.
                CfgDataSet.modbus_adapterRow adapter_row = this.DeviceData.modbus_adapter.FindByaddress(this.fulladr);
                if (adapter_row != null)
                {
                    adapter_row.port2_DataBits = Byte.Parse(port2kbit.SelectedItem.ToString());
                    // SetChanges and the log entry run only after the row value was actually
                    // assigned.
                    this.SetChanges();
                    PelreVikMain.AddUserLogEntry(String.Format("ModBusDeviceForm: Изменена число бит на {1} для порта 2 для адаптера ModBus с адресом {0}", this.AdapterAddress.ToString(), adapter_row.port2_DataBits));
                }
            }
            catch (Exception error)
            {
                PelreVikMain.AddException(error);
            }
        }

        /// <summary>
        /// Stores port 2's stop-bit setting as the combo's SelectedIndex, so the order of items in
        /// the combo defines the stored value: the first item stores 0, the second stores 1.
        /// DeviceData is checked for null here, unlike in the other handlers.
        /// </summary>
        private void port2kStopBit_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (this.DeviceData != null)
                {
                    CfgDataSet.modbus_adapterRow adapter_row =
                        this.DeviceData.modbus_adapter.FindByaddress(this.fulladr);
                    if (adapter_row != null)
                    {
                        try
                        {
                            // This inner try sends a failed assignment to AddException on its own.
                            // The handler then goes on to SetChanges and the log entry.
                            adapter_row.port2_StopBits = (Byte)this.port2kStopBit.SelectedIndex;
                        }
                        catch (Exception e1)
                        {
                            PelreVikMain.AddException(e1); 
                        }

                    }
                    this.SetChanges();
                    PelreVikMain.AddUserLogEntry(String.Format("ModBusDeviceForm: Изменена схема паритета на {1} для порта 2 для адаптера ModBus с адресом {0}", this.AdapterAddress.ToString(), adapter_row.port2_StopBits));
                }
            }
            catch (Exception error)
            {
                PelreVikMain.AddException(error);
            }
        }

        /// <summary>
        /// Commits a new port 2 mode, unless it is default_mode (marked Slave in the code) and the
        /// adapter is neither independent nor of type MODBUS_ADAPTER_RW. On refusal the combo is
        /// reset to the stored mode. On a real change the device toolbar is rebuilt if port 2's tab
        /// is showing, and both ports are reinitialised.
        /// </summary>
        private void Port2ModeComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                CfgDataSet.modbus_adapterRow adapter_row = this.DeviceData.modbus_adapter.FindByaddress(this.fulladr);
                if (adapter_row != null)
                {
                    // flag ends false only when the Slave rule refuses the change. mod_port3 is
                    // read but takes no part in the decision.
                    bool flag = true;
                    string mod_port2 = Port2ModeComboBox.SelectedItem.ToString();
                    string mod_port3 = adapter_row.port3_mode;
                    //новый режим == Slave  
                    if (mod_port2.CompareTo(default_mode) == 0 ) //SLAVE
                    {
                        //а адаптер не независимый и канал не ModBUS_Rseb
                        if (this.isindependent == false && this.MBdevtype != ZBUS.DEVICES.MODBUS_ADAPTER_RW)
                        {
                            // On refusal, the else branch at the end puts the stored mode back
                            // into the combo.
                            MessageBox.Show("Нельзя установить режим Slave для подчиненного адаптера", "Ошибка");
                            flag = false;
                        }
                    }
                   if (flag)
                    {
                        string mod_port2Old = adapter_row.port2_mode;
                        // Only a real change is stored. Reselecting the stored value, as the
                        // refusal branch does, therefore does not log, rebuild the toolbar or
                        // reinitialise again.
                        if (mod_port2Old.CompareTo(Port2ModeComboBox.SelectedItem.ToString()) != 0)
                        {
                            adapter_row.port2_mode = Port2ModeComboBox.SelectedItem.ToString();
                            this.SetChanges();
                           PelreVikMain.AddUserLogEntry("ModBusDeviceForm: Изменен режим работы для порта 2 для адаптера ModBus с адресом " + this.AdapterAddress.ToString());
                            // Port 2's devices sit on tab index 1 for an independent adapter and
                            // on index 0 otherwise. The toolbar is rebuilt only when that tab is
                            // currently selected.
                            if ((isindependent && AdapterDevicesTabControl.SelectedIndex == 1) || (!isindependent && AdapterDevicesTabControl.SelectedIndex == 0))
                            {
                                // Layout is suspended while the items are cleared and replaced,
                                // and resumed after the new set is in place.
                                DeviceToolStrip.SuspendLayout();
                                DeviceToolStrip.Items.Clear();
                                // default_mode gets the AdapterToolStripButton and AddAcypButton
                                // pair. Any other mode gets the ModBusDeviceStripButton and
                                // AddFireAlertButton pair.
                                if (adapter_row.port2_mode.CompareTo(default_mode) == 0)
                                {
                                    DeviceToolStrip.Items.AddRange(new ToolStripItem[] { this.AdapterToolStripButton, this.AddAcypButton });
                                }
                                else
                                {
                                    DeviceToolStrip.Items.AddRange(new ToolStripItem[] { this.ModBusDeviceStripButton, this.AddFireAlertButton });
                                }
                          
                               DeviceToolStrip.ResumeLayout();
                            }

                            // Both ports are reinitialised after any committed port 2 mode change.
                            InitPort2Mode();
                            InitPort3Mode();
                            
                        }
                    }
                    else
                    {
                        // Setting SelectedItem back to the stored mode changes the selection, so
                        // SelectedIndexChanged is raised again and this handler re-enters.
                        Port2ModeComboBox.SelectedItem = adapter_row.port2_mode;
                        PelreVikMain.AddUserLogEntry("ModBusDeviceForm: Не изменен режим работы для порта 2  для адаптера ModBus с адресом " + this.AdapterAddress.ToString());
                    }
                }
            }
            catch (Exception error)
            {
                PelreVikMain.AddException(error);
            }
        }
        /// <summary>
        /// Handles turning port 3 on or off. When both ports run in default_modeN, port 2 and port
        /// 3 share the address space, split at CountGrenz. Enabling port 3 can push port 2 devices
        /// above the boundary onto port 3 or delete them. Disabling it moves port 3 devices back to
        /// port 2 or deletes them. Cancelling any prompt flips the checkbox back and returns
        /// without storing port3_enable.
        /// </summary>
        private void Port3CheckBox_CheckedChanged(object sender, EventArgs e )
        {
            Boolean flag = true;
            try
            {
                // kol_max is the lowest address that belongs to port 3 when the space is shared.
                // Otherwise it is port 3's whole count.
                int kol_max;
            
                CfgDataSet.modbus_adapterRow adapter_row = this.DeviceData.modbus_adapter.FindByaddress(this.fulladr);

                // Only the log entry depends on the direction here. The refusal check below
                // applies only to enabling.
                if (this.Port3CheckBox.Checked) {/*увидили что чек в  checked*/
                    PelreVikMain.AddUserLogEntry("ModBusDeviceForm: Включение порта 3 для адаптера ModBus с адресом " + this.AdapterAddress.ToString());
                    // Enabling is refused when it is a real change, port 2 runs in default_modeN,
                    // port 3's count is not 247 and port 2's count is 247. For example,
                    // kol_max_item2 = 28 with kol_max_item1 = 247 blocks it. A refusal skips
                    // everything below, including updating the row.
                    if (adapter_row !=null && Port3CheckBox.Checked != adapter_row.port3_enable && adapter_row.port2_mode.CompareTo(default_modeN) == 0 && 
                        kol_max_item2 != 247 && kol_max_item1 == 247)
                     {
                         flag = false;
                         MessageBox.Show("Установка данного режима может привести к запрещенной комбинации режимов." + 
                                                                              "Включение порта не будет произведена. ", "Предупреждение", MessageBoxButtons.OK);
                     }
                }
                    else 
                    {
                    PelreVikMain.AddUserLogEntry("ModBusDeviceForm: Отключение порта 3 для адаптера ModBus с адресом " + this.AdapterAddress.ToString());
                     }
               
               // flag false here means the refusal above fired.
               if (flag)
                {
                    if (adapter_row != null)
                    {
                        // All device moves happen only when the checkbox differs from the stored
                        // port3_enable. The stored value is still the old one at this point.
                        if (Port3CheckBox.Checked != adapter_row.port3_enable)
                        {
                            // kol_max_item2 is set from Rejim3's index: 0 gives 247, 1 gives 28, 2
                            // gives 32. This is the same mapping IsDeleteDev uses for rejim_0,
                            // rejim_1 and rejim_2. Any other index leaves the field unchanged.
                            if (this.Rejim3.SelectedIndex == 0)
                                kol_max_item2 = 247;
                            if (this.Rejim3.SelectedIndex == 1)
                                kol_max_item2 = 28;
                            if (this.Rejim3.SelectedIndex == 2)
                                kol_max_item2 = 32;
                            
                            /// перенос устройств
                            if (adapter_row.port2_mode.CompareTo(default_modeN) == 0 && adapter_row.port3_mode.CompareTo(default_modeN) == 0)
                                kol_max = CountGrenz(kol_max_item2, kol_max_item1);
                            else
                                kol_max = kol_max_item2;
                            // kol_max was set just above with CountGrenz(kol_max_item2,
                            // kol_max_item1) when both ports are in default_modeN. For example,
                            // port 3 at 247 and port 2 at 28 give 29, and port 3 at 28 gives 15.
                            // In other mode combinations it is kol_max_item2.
                            if (this.Port3CheckBox.Checked)
                            {
                            ///////////////////////////////////порт 3 включен
                                /// если мастер
                                if (adapter_row.port2_mode.CompareTo(default_modeN) == 0 
                                    && adapter_row.port3_mode.CompareTo(default_modeN) == 0)
                                {
                                    //////// для порта 2 есть устройства адреса которых превышают возможные на порту 3
                                    string select_r =
                                        String.Format("adapter_address = {0}  AND port = 'Порт2' AND address > {1}",
                                                      this.fulladr, this.kol_max_item2);
                                    // Finds this adapter's port 2 devices whose address is above
                                    // port 3's whole count. These could not move to port 3 under
                                    // any boundary.
                                    CfgDataSet.modbus_devicesRow[] rows = (CfgDataSet.modbus_devicesRow[])bd_data.modbus_devices.Select(select_r);
                                    if (rows.Length > 0)
                                    {
                                        DialogResult r = MessageBox.Show("Для 2 порта есть устройства" +
                                                                         " адреса которых превышают возможные для 3 порта."
                                                                         + " Удалить устройства ?",
                                                                         "Подтверждение", MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
                                        // OK deletes every row found. Cancel sets the checkbox
                                        // back to false, which raises CheckedChanged and re-enters
                                        // this handler. The return then skips the rest, including
                                        // storing port3_enable.
                                        if (r == DialogResult.OK)
                                        {
                                            foreach (CfgDataSet.modbus_devicesRow r2 in rows)
                                            {
                                                PelreVikMain.AddUserLogEntry(
                                                    String.Format(
                                                        "{2} ModBusDeviceForm: aдаптер {0} при подключении 3 порта сконфигурированное на 2 порту устройство с адресом {1} " +
                                                        " удаляется (адрес превышает максимально возможный {3}) ",
                                                        this.AdapterAddress.ToString(), r2.address, "WARNING", this.kol_max_item2));                                                
                                                // Delete only marks the row as deleted. This handler
                                                // never calls AcceptChanges, so the deletion stays
                                                // pending in bd_data.
                                                r2.Delete();
                                            }
                                        }
                                        if (r == DialogResult.Cancel)
                                        {
                                            Port3CheckBox.Checked = false;
                                            return;
                                        }
                                    }
                                /////////////////////////////// переносим если нужно устройства с адресами из области 3 
                                    select_r =
                                             String.Format(" adapter_address = {0}  AND  port = 'Порт2' AND address > {1}", 
                                                             this.fulladr, kol_max - 1);
                                    // Second pass, over port 2 devices with address ≥ kol_max; the
                                    // filter uses "> kol_max - 1". With kol_max = 124 this selects
                                    // addresses 124 and up. Rows deleted in the first pass are not
                                    // returned again, because Select excludes deleted rows by
                                    // default.
                                    rows = (CfgDataSet.modbus_devicesRow[])bd_data.modbus_devices.Select(select_r);
                                    if (rows.Length > 0)
                                    {
                                        // With port 2 disabled, these devices can only be deleted
                                        // or the enabling cancelled.
                                        if (!adapter_row.port2_enable)
                                        {
                                            DialogResult r = MessageBox.Show("Для 2 порта есть устройства" +
                                                                             " в адресном пространстве 3. Порт 2 отключен. Удалить устройства ?",
                                                                             "Подтверждение", MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
                                            if (r == DialogResult.OK)
                                            {
                                                foreach (CfgDataSet.modbus_devicesRow r2 in rows)
                                                {
                                                    PelreVikMain.AddUserLogEntry(
                                                       String.Format(
                                                            "{2} ModBusDeviceForm: aдаптер {0} при подключении 3 порта сконфигурированное устройство с адресом {1} " +
                                                            " удаляется (порт2 отключен) ",
                                                            this.AdapterAddress.ToString(), r2.address, "WARNING")); 
                                                    r2.Delete();
                                                }
                                            }
                                            if (r == DialogResult.Cancel)
                                            {
                                                Port3CheckBox.Checked = false;
                                                return;
                                            }
                                        }
                                        else
                                        {
                                            // With port 2 enabled, Yes moves the rows to port 3,
                                            // No deletes them with a log entry, and Cancel
                                            // unchecks the box and stops.
                                            DialogResult r = MessageBox.Show("Для 2 порта есть устройства в адресном пространстве 3. Их можно " +
                                                                             " перенести на 3 порт или удалить . Перенести ?",
                                                                             "Подтверждение", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                                            if (r == DialogResult.Yes)
                                            {
                                                foreach (CfgDataSet.modbus_devicesRow r2 in rows)
                                                {
                                                    // Moving a device only rewrites its port column. Its
                                                    // address is kept.
                                                    r2.port = "Порт3";
                                                }
                                            }
                                            if (r == DialogResult.No)                                              
                                            {
                                               foreach (CfgDataSet.modbus_devicesRow r2 in rows)
                                               {
                                                   PelreVikMain.AddUserLogEntry(
                                                        String.Format(
                                                            "{2} ModBusDeviceForm: aдаптер {0} при подключении 3 порта сконфигурированное устройство с адресом {1} " +
                                                            " удаляется (по запросу оператора) ", this.AdapterAddress.ToString(), r2.address, "WARNING"));                                                                                                        
                                                    r2.Delete();
                                               }
                                                
                                            }
                                            if (r == DialogResult.Cancel)
                                            {
                                                // Unchecking here re-enters the handler, and the
                                                // return stops this pass before the row is updated.
                                                Port3CheckBox.Checked = false;
                                                return;
                                            }
                                        }
                                    }
                                }
                         }
                         else  
                         {
                             ////////////////// порт 3 отключился
                             // переносим устройства на другой порт если возможно
                             // если мастер
                             if (adapter_row.port2_mode.CompareTo(default_modeN) == 0
                                    && adapter_row.port3_mode.CompareTo(default_modeN) == 0)
                             {
                                 //////// для порта 3 есть устройства адреса которых превышают возможные на порту 2

                                string select_r =
                                             String.Format("adapter_address = {0}  AND port = 'Порт3' AND address > {1}",
                                                           this.fulladr, kol_max_item1);
                                // When port 3 is being disabled and both ports are in
                                // default_modeN, this selects port 3 devices above port 2's count
                                // kol_max_item1. These cannot go back to port 2, so only deletion
                                // is offered.
                                CfgDataSet.modbus_devicesRow[] rows = (CfgDataSet.modbus_devicesRow[])bd_data.modbus_devices.Select(select_r);
                                if (rows.Length > 0)
                                {
                                    DialogResult r = MessageBox.Show("Для 3 порта есть устройства" +
                                                                     " адреса которых превышают возможные для 2 порта." 
                                                                     + " Удалить устройства ?",
                                                                     "Подтверждение", MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
                                    if (r == DialogResult.OK)
                                    {
                                        foreach (CfgDataSet.modbus_devicesRow r2 in rows)
                                        {
                                            // These deletions write no user log entry, unlike the
                                            // others in this handler.
                                            r2.Delete();
                                        }
                                    }
                                    if (r == DialogResult.Cancel)
                                    {
                                        // Cancel re-checks the box, which re-enters the handler,
                                        // and returns without changing port3_enable.
                                        Port3CheckBox.Checked = true;
                                        return;
                                    }
                                }
                             }
                                 /////////////////////////////// переносим если нужно устройства с адресами из области 3 
                                string select_port3 =
                                         String.Format(" adapter_address = {0}  AND  port = 'Порт3'", this.fulladr);
                                // Selects every port 3 device still present for this adapter,
                                // whatever the mode combination. This can include rows that were
                                // examined in the block above.
                                CfgDataSet.modbus_devicesRow[] rows2 = 
                                    (CfgDataSet.modbus_devicesRow[])bd_data.modbus_devices.Select(select_port3);
                                if (rows2.Length > 0)
                                {
                                    // в высвобождающийся порт можно перенести все или только часть
                                    DialogResult r = DialogResult.Cancel; 
                                    // r starts as Cancel. When one port is in default_mode and the
                                    // other in default_modeN, only deletion (OK) or Cancel is
                                    // offered. Otherwise the user chooses between moving to port 2
                                    // (Yes), deleting (No) or Cancel.
                                    if (( adapter_row.port2_mode.CompareTo(default_mode) == 0 && adapter_row.port3_mode.CompareTo(default_modeN) == 0) 
                                         || (adapter_row.port2_mode.CompareTo(default_modeN) == 0 && adapter_row.port3_mode.CompareTo(default_mode) == 0))
                                    {
                                        r = MessageBox.Show("Для 3 порта eсть устройства. Порты в разном режиме . Удалить ?",
                                                                         "Подтверждение", MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
                                    }
                                     else
                                    {
                                        r = MessageBox.Show("Для 3 порта eсть устройства. Попытаться " +
                                                                        " перенести их на 2 порт или удалить . Перенести ?",
                                                                        "Подтверждение", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                                    }
                                    if (r == DialogResult.Yes)
                                    {
                                        // Each device moves to port 2 only if port 2 has no device
                                        // at the same address. A device with a clashing address is
                                        // deleted and logged instead.
                                        foreach (CfgDataSet.modbus_devicesRow  r2 in rows2)
                                        {
                                            string select_r2 =
                                       String.Format(" adapter_address = {0}  AND  port = 'Порт2' AND address= {1}", 
                                                                                 this.fulladr, r2.address);
                                            CfgDataSet.modbus_devicesRow[] rows1 = 
                                                (CfgDataSet.modbus_devicesRow[])bd_data.modbus_devices.Select(select_r2);
                                            // если на 2 порту уже есть устройство с таким адресом
                                            if (rows1 != null && rows1.Length > 0) 
                                            {
                                                PelreVikMain.AddUserLogEntry(
                                                    String.Format(
                                                        "{2} ModBusDeviceForm: aдаптер {0} при отключении 3 порта устройство с адресом {1} " +
                                                        "не может быть перенесено на 2 порт, его конфигурация удаляется ",
                                                        this.AdapterAddress.ToString(), r2.address, "WARNING"
                                                        ));
                                                r2.Delete();
                                            }
                                            else// если нет пересекающегося адреса
                                            {
                                                r2.port = "Порт2";
                                            }
                                        }
                                    }
                                    // удалить
                                    if (r == DialogResult.No || r == DialogResult.OK)
                                    {
                                        // No from the three-way prompt and OK from the two-way
                                        // prompt both lead here and delete every selected row.
                                        foreach (CfgDataSet.modbus_devicesRow r2 in rows2)
                                        {
                                            PelreVikMain.AddUserLogEntry(
                                                        String.Format(
                                                            "{2} ModBusDeviceForm: aдаптер {0} при отключении 3 порта сконфигурированное устройство с адресом {1} " +
                                                            " удаляется по требованию оператора ",this.AdapterAddress.ToString(), r2.address, "WARNING"));                                            
                                            r2.Delete();
                                        }
                                    }
                                    if (r == DialogResult.Cancel)
                                    {
                                        // Re-checking the box re-enters the handler, and the
                                        // return leaves port3_enable at its stored value.
                                        Port3CheckBox.Checked = true;
                                        return;
                                    }
                                }
                             
                         }
                        }
                    }
                        // Rate and parity are editable only while port 3 is enabled.
                        this.Port3RateComboBox.Enabled = Port3CheckBox.Checked;
                        this.Port3ParityComboBox.Enabled = Port3CheckBox.Checked;
                        // Port3ModeComboBox ends disabled in every branch. Rejim3 is changed only
                        // when unchecking, and then it is disabled.
                        if (Port3CheckBox.Checked)
                        {
                            CfgDataSet.modbus_devicesRow[] devices = (CfgDataSet.modbus_devicesRow[])bd_data.modbus_devices.Select("adapter_address = " + this.fulladr.ToString() + " AND port = 'Порт3'");
                            if (devices.Length > 0)
                                this.Port3ModeComboBox.Enabled = false;
                            else
                                this.Port3ModeComboBox.Enabled = false;
                        }
                        else
                        {
                            this.Port3ModeComboBox.Enabled = false;
                            this.Rejim3.Enabled = this.Port3CheckBox.Checked;
                        }
                        // port3_enable is written only after all device moves and deletions. The
                        // checks above relied on it still holding the old state.
                        if (adapter_row != null)
                        
                            adapter_row.port3_enable = this.Port3CheckBox.Checked;
                        
                        this.SetChanges();

                        // Both ports are reinitialised even when the checkbox already matched the
                        // stored state.
                        InitPort2Mode();
                        InitPort3Mode();
                    }
            }
            catch (Exception error)
            {
                PelreVikMain.AddException(error);
            }
        }
        /// <summary>
        /// Stores port 3's rate as the combo item text parsed as UInt32. If parsing fails, the
        /// exception goes to AddException and the row is not changed.
        /// </summary>
        private void Port3RateComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                CfgDataSet.modbus_adapterRow adapter_row = this.DeviceData.modbus_adapter.FindByaddress(this.fulladr);
                if (adapter_row != null)
                {
                    adapter_row.port3_rate = UInt32.Parse(this.Port3RateComboBox.SelectedItem.ToString());
                    this.SetChanges();
                    PelreVikMain.AddUserLogEntry("ModBusDeviceForm: Изменена скорость обмена для порта 3 для адаптера ModBus с адресом " + this.AdapterAddress.ToString());
                }
            }
            catch (Exception error)
            {
                PelreVikMain.AddException(error);
            }
        }

        /// <summary>
        /// Parity is stored as the item text itself, with no conversion.
        /// </summary>
        private void Port3ParityComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                CfgDataSet.modbus_adapterRow adapter_row = this.DeviceData.modbus_adapter.FindByaddress(this.fulladr);
                if (adapter_row != null)
                {
                    adapter_row.port3_parity = this.Port3ParityComboBox.SelectedItem.ToString();
                    this.SetChanges();
                    PelreVikMain.AddUserLogEntry("ModBusDeviceForm: Изменена схема паритета для порта 3 для адаптера ModBus с адресом " + this.AdapterAddress.ToString());
                }
            }
            catch (Exception error)
            {
                PelreVikMain.AddException(error);
            }
        }
        
        /// <summary>
        /// Port 3's counterpart of the port 2 mode handler, with the same Slave rule, refusal reset
        /// and toolbar rebuild. Only the tab indices differ: 2 for an independent adapter, 1
        /// otherwise.
        /// </summary>
        private void Port3ModeComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                CfgDataSet.modbus_adapterRow adapter_row = this.DeviceData.modbus_adapter.FindByaddress(this.fulladr);
                if (adapter_row != null)
                {
                    bool flag = true;
                    string mod_port3 = Port3ModeComboBox.SelectedItem.ToString();
                    string mod_port2 = adapter_row.port2_mode;
                    //если новый режим Slave и тип адаптера не RSE никаких комбинаций не может быть
                    if (mod_port3. CompareTo(default_mode) == 0)  //SLAVE
                    {
                        // а адаптер не независимый 
                        if (this.isindependent == false && this.MBdevtype != ZBUS.DEVICES.MODBUS_ADAPTER_RW)
                        {
                            
                            MessageBox.Show("Нельзя установить режим Slave для подчиненного адаптера", "Ошибка");                            
                            flag = false;
                        }
                    }
                    
                   
                    if (flag)
                    {
                        string mod_port3Old = adapter_row.port3_mode;
                        // Nothing is stored or logged when the selection equals the stored port 3
                        // mode.
                        if (mod_port3Old.CompareTo(Port3ModeComboBox.SelectedItem.ToString()) != 0)
                        {
                            adapter_row.port3_mode = Port3ModeComboBox.SelectedItem.ToString();
                            this.SetChanges();
                           PelreVikMain.AddUserLogEntry("ModBusDeviceForm: Изменен режим работы для порта 3 для адаптера ModBus с адресом " + this.AdapterAddress.ToString());
                           // The toolbar is rebuilt only when port 3's tab is the one currently
                           // selected.
                           if ((isindependent && AdapterDevicesTabControl.SelectedIndex == 2) || (!isindependent && AdapterDevicesTabControl.SelectedIndex == 1))
                           {

                               DeviceToolStrip.SuspendLayout();
                               DeviceToolStrip.Items.Clear();
                               // As for port 2, default_mode gets the adapter and AddAcyp buttons,
                               // and any other mode gets the ModBus device and fire alert buttons.
                               if (adapter_row.port3_mode.CompareTo(default_mode) == 0)
                               {
                                   DeviceToolStrip.Items.AddRange(new ToolStripItem[] { this.AdapterToolStripButton, this.AddAcypButton });
                               }
                               else
                               {
                                   DeviceToolStrip.Items.AddRange(new ToolStripItem[] { this.ModBusDeviceStripButton, this.AddFireAlertButton });
                               }
                               DeviceToolStrip.ResumeLayout();
                           }
                            // Both ports are reinitialised after a committed port 3 mode change.
                            InitPort2Mode();
                            InitPort3Mode();
                        }
                        
                    }
                   else
                    {
                        // Resetting SelectedItem raises SelectedIndexChanged again, so the handler
                        // re-enters with the stored mode selected.
                        Port3ModeComboBox.SelectedItem = adapter_row.port3_mode;
                        PelreVikMain.AddUserLogEntry("ModBusDeviceForm: Не изменен режим работы для порта 3  для адаптера ModBus с адресом " + this.AdapterAddress.ToString());
                    }
                }
            }
            catch (Exception error)
            {
                PelreVikMain.AddException(error);
            }
        }

        /// <summary>
        /// Maps new_mode to an address count through new_dev: rejim_0 gives 247, rejim_1 gives 28,
        /// rejim_2 gives 32, and any other text gives 247. It returns true when that count differs
        /// from old_dev. For example, IsDeleteDev(x, rejim_1, 247, out n) sets n = 28 and returns
        /// true, while rejim_0 with 247 sets n = 247 and returns false. old_mode does not affect
        /// the result.
        /// </summary>
        private Boolean IsDeleteDev(string old_mode, string new_mode, int old_dev, out int new_dev)
        {
            Boolean flag = false; 
            // 247 is the fallback for a mode matching none of the three constants.
            new_dev = 247; 
            if (new_mode.CompareTo(rejim_0) == 0) 
            {
                new_dev = 247;    
            }
            if (new_mode.CompareTo(rejim_1) == 0) 
            {
                new_dev = 28;
            }

            if (new_mode.CompareTo(rejim_2) == 0) 
            {
                new_dev = 32;
            }

            // Returning true means the port's address count would change, so callers must
            // redistribute or delete devices.
            if (new_dev !=  old_dev) 
            {
                flag = true;   
            }

            return flag;
        }

        /// <summary>
        /// Handles a change of port 3's address mode (count 247, 28 or 32). The old mode is read
        /// from port3_rejim and the current count from kol_max_item2. When the count changes,
        /// devices are deleted or moved between ports after confirmation. Then kol_max_item2 and
        /// port3_rejim are updated and both ports reinitialised. A rejected change restores Rejim3
        /// to the index matching the current count.
        /// </summary>
        private void Rejim3_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                CfgDataSet.modbus_adapterRow adapter_row = this.DeviceData.modbus_adapter.FindByaddress(this.fulladr);
                // internal_flag holds the port boundary from CountGrenz during redistribution.
                // Later it is reused as a marker (1 or 2) for the tab switching.
                int internal_flag = 0;
                // index is the Rejim3 position matching the current count: 247 is 0, 28 is 1, 32
                // is 2. It is used to restore the selection when the change is rejected.
                int index=0; 
                if (kol_max_item2 == 28)
                    index = 1;
                if (kol_max_item2 ==32)
                    index = 2;

                if (adapter_row != null)
                {
                    Boolean flag = true;
                    int new_dev = 0;
                    // new_dev2 stays 247 when the selected item equals the stored port3_rejim,
                    // because IsDeleteDev is then never called.
                    int new_dev2 = 247;
                    string begin_rej3 = adapter_row.port3_rejim; // старый режим порта 3 
                    string new_rej2 = Rejim3.SelectedItem.ToString();  //новый режим порта 3
                    if (begin_rej3.CompareTo(new_rej2) != 0) 
                    {
                    // A true result means the new count differs from kol_max_item2. new_dev2 now
                    // holds the new count.
                    if (this.IsDeleteDev(begin_rej3, Rejim3.SelectedItem.ToString(), kol_max_item2,out new_dev2))
                    {

                        // Only a shrinking range asks "continue?" here. A growing range keeps flag
                        // true without this prompt.
                        if (new_dev2 < kol_max_item2)
                        flag = System.Windows.Forms.MessageBox.Show("Установка данного режима может привести к потере внесенных данных. Продолжить?",
                                                 "Предупреждение", MessageBoxButtons.OKCancel) == DialogResult.OK;

                        if (flag)
                        {
                          // With port 2 enabled, devices can be redistributed between the ports.
                          // With port 2 disabled, the else branch only deletes.
                          if (adapter_row.port2_enable) 
                          {
                            // This repeats the IsDeleteDev call above with the same arguments, so
                            // new_dev2 is unchanged.
                            if (flag && IsDeleteDev(begin_rej3, new_rej2, kol_max_item2, out new_dev2))
                            {
                                // Yes moves devices where possible, No deletes every device of the
                                // adapter, and Cancel keeps the old mode.
                                DialogResult r = MessageBox.Show("Установка данного режима может приводит к " + 
                                                "перераспределению адресов между портами и возможному удалению их " +
                                                " При выборе 'Да',  устройства будут перенесены на другой порт, " +
                                                "если это возможно и удалены, если нет , при выборе 'Нет' все устройства " +
                                                "будут удалены, при выборе отмена изменения режима не произойдет", "Предупреждение", 
                                                MessageBoxButtons.YesNoCancel);
                                // перенос устройств между портами
                                // A: старый  3 уменьшился до нового (28)
                                if (r == DialogResult.Yes)
                                {
                                    string select_r1;
                                    CfgDataSet.modbus_devicesRow[] rows1;
                                    // When shrinking, port 3 devices above the new count are
                                    // deleted. For example, going from 247 to 28 deletes port 3
                                    // addresses 29 through 247. AcceptChanges then removes the
                                    // deleted rows from the table for good.
                                    if (new_dev2 < kol_max_item2) 
                                    {
                                           
                                            /// все устройства адреса которых больше нового удаляются
                                            select_r1 =
                                                          String.Format(" (adapter_address = {0} ) AND ( port = 'Порт3') AND (address > {1}) ", 
                                                                                    fulladr, new_dev2);
                                            rows1 = 
                                                (CfgDataSet.modbus_devicesRow[])bd_data.modbus_devices.Select(select_r1);
                                            if (rows1.Length > 0)
                                            {
                                                foreach (CfgDataSet.modbus_devicesRow r2 in rows1)
                                                {
                                                    r2.Delete();
                                                }
                                                bd_data.modbus_devices.AcceptChanges();
                                            }
                                    }
                                         /// устройства 2 порта адреса которых больше нового , но меньше 3 перемещаются на 3 порт
                                         internal_flag = CountGrenz(new_dev2, kol_max_item1); 
                                                // The boundary is CountGrenz(new_dev2,
                                                // kol_max_item1), for example 15 for a new count of
                                                // 28. Port 2 devices at or above the boundary move
                                                // to port 3, since the filter is "> boundary - 1".
                                                select_r1 =
                                                    String.Format(" (adapter_address = {0} ) AND ( port = 'Порт2') AND (address > {1})", 
                                                                            this.fulladr, internal_flag - 1);
                                                rows1 =(CfgDataSet.modbus_devicesRow[])bd_data.modbus_devices.Select(select_r1);
                                                if (rows1.Length > 0)
                                                {
                                                    foreach (CfgDataSet.modbus_devicesRow r2 in rows1)
                                                    {
                                                        r2.port = "Порт3";
                                                    }
                                                    bd_data.modbus_devices.AcceptChanges();
                                                } 
                                         // Port 3 devices below the boundary move to port 2. No
                                         // AcceptChanges follows this step, so these port changes
                                         // stay pending as modified rows.
                                         select_r1 =
                                                        String.Format(" (adapter_address = {0} ) AND ( port = 'Порт3') AND (address < {1})", 
                                                                                        this.fulladr, internal_flag);
                                         rows1 = (CfgDataSet.modbus_devicesRow[])bd_data.modbus_devices.Select(select_r1);
                                         if (rows1.Length > 0)
                                         {
                                                foreach (CfgDataSet.modbus_devicesRow r2 in rows1)
                                                {
                                                    r2.port = "Порт2";
                                                }
                                                
                                         }

                                }
                                // No deletes all devices of this adapter on both ports and commits
                                // the deletion with AcceptChanges.
                                if (r == DialogResult.No)
                                {
                                    /// удалить все устройства адаптера
                                     string select_r3 =
                                               String.Format("adapter_address = {0} ", fulladr);
                                     CfgDataSet.modbus_devicesRow[] rows3 = (CfgDataSet.modbus_devicesRow[])bd_data.modbus_devices.Select(select_r3);
                                     if (rows3.Length > 0)
                                     {
                                         foreach (CfgDataSet.modbus_devicesRow r2 in rows3)
                                         {
                                             r2.Delete();
                                         }
                                         bd_data.modbus_devices.AcceptChanges();
                                     }
                                }
                               // Cancel keeps the old mode. The else path below then restores the
                               // Rejim3 selection.
                               if (r == DialogResult.Cancel)
                                    flag = false;
                            }
                          }
                            else
                            /// удалить все устройства адресов которых больше нового режима если порт 2 выыключен
                          {
                                // With port 2 disabled, a shrinking range deletes this adapter's
                                // devices above the new count on any port, with no further prompt
                                // after the one above.
                                if (flag && IsDeleteDev(begin_rej3, new_rej2, kol_max_item2, out new_dev2) && new_dev2 < kol_max_item2)
                                {
                                      string select_r1 =
                                                    String.Format("adapter_address = {0}  AND address > {1}", fulladr, new_dev2);
                                      CfgDataSet.modbus_devicesRow[] rows1 = (CfgDataSet.modbus_devicesRow[])bd_data.modbus_devices.Select(select_r1);
                                      if (rows1.Length > 0)
                                      {
                                          foreach (CfgDataSet.modbus_devicesRow r2 in rows1)
                                          {
                                              r2.Delete();
                                          }
                                          bd_data.modbus_devices.AcceptChanges();
                                      }                                 
                                    
                                }
                            }
                        }
                    }

                    // если выбранные розмер адреса равен изначальному
                    if (kol_max_item2 == new_dev2)
                        flag = false;
                    // процесс изменения схемы
                    if (flag)
                    {
                        // Applied only when flag survived and the new count differs from
                        // kol_max_item2; a count equal to kol_max_item2 clears flag first.
                        // kol_max_item2 is updated before InitPort2Mode and InitPort3Mode, which
                        // run after it.
                        kol_max_item2 = new_dev2;
                        adapter_row.port3_rejim = Rejim3.SelectedItem.ToString();
                        this.SetChanges();
                        PelreVikMain.AddUserLogEntry("ModBusDeviceForm: Изменен режим работы для порта 3 для адаптера ModBus с адресом " + this.AdapterAddress.ToString());
                        // When port 3's tab is showing (index 2 for independent, 1 otherwise), a
                        // different tab is selected before the Init calls. The original tab is
                        // selected again after them.
                        if (AdapterDevicesTabControl.SelectedIndex == 2 && isindependent) 
                        {
                            internal_flag = 1;
                        }
                  
                        if (AdapterDevicesTabControl.SelectedIndex == 1 && !isindependent)
                        {
                            internal_flag = 2;
                        }
                       
                        if (internal_flag == 1)
                        {
                            AdapterDevicesTabControl.SelectedIndex = 1;
                        } 
                        if (internal_flag == 2) 
                        {
                            AdapterDevicesTabControl.SelectedIndex = 2;
                        } 
                        // Both ports are reinitialised only after kol_max_item2 and port3_rejim
                        // hold the new mode.
                        InitPort2Mode();
                        InitPort3Mode();
                        if (internal_flag == 1)
                        {                        
                            AdapterDevicesTabControl.SelectedIndex = 2; 
                        }
                        if (internal_flag == 2) 
                        {
                            AdapterDevicesTabControl.SelectedIndex = 1;  
                        }
                    }
                    else
                    {
                        PelreVikMain.AddUserLogEntry("ModBusDeviceForm: Не стали менять режим работы для порта 3 для адаптера ModBus с адресом " + this.AdapterAddress.ToString());
                        // Setting SelectedIndex back to index raises SelectedIndexChanged again,
                        // re-entering this handler.
                        if (Rejim3.SelectedIndex != index) 
                        {
                            Rejim3.SelectedIndex = index;
                        }
                    }
               }
             }
            }
            catch (Exception error)
            {
                PelreVikMain.AddException(error);
            }
        }
       
        /// <summary>
        /// граница адресного пространства между портами 2 и 3
        /// </summary>
        /// <param name="new_dev">кол-во адресов порта 3</param>
        /// <param name="kol_max">кол-во адресов порта 2</param>
        private int CountGrenz(int new_dev, int kol_max)
        {
            // Returns the lowest address that belongs to port 3 when both ports share the address
            // space. Port 2 keeps the addresses below it. The default is 124, for 247 on both
            // ports.
            int rezult = 124;
            if (new_dev == 247)
            {
                // With port 3 at 247, a port 2 count of 28 gives 29 and 32 gives 33, placing the
                // boundary right after port 2's range.
                if (kol_max == 247)
                    rezult = 124; 
                if (kol_max == 28) 
                    rezult = 29; 
                if (kol_max == 32)
                    rezult = 33;
            }

            // A port 3 count of 28 always gives 15, whatever kol_max is.
            if (new_dev == 28) 
                rezult = 15;
            
            // For a port 3 count of 32, the result comes from the field kol_max_item1, not the
            // kol_max parameter: 28 gives 15 and 32 gives 17. Any other value leaves 124.
            if (new_dev == 32) 
            {
                if (kol_max_item1 == 28) 
                    rezult = 15;
                if (kol_max_item1 == 32) 
                    rezult = 17; 
            }
            return rezult;
        }
        /// <summary>
        /// Handles a change of port 2's address mode, stored in port2_rejim and counted in
        /// kol_max_item1. With port 3 enabled, devices are moved between the ports or all deleted
        /// after a Yes/No/Cancel prompt. With port 3 disabled, devices above a smaller range are
        /// deleted after an OK/Cancel prompt. Accepted changes update kol_max_item1 and
        /// port2_rejim, reinitialise both ports and set Rejim3's enabled state.
        /// </summary>
        private void Rejim2_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                CfgDataSet.modbus_adapterRow adapter_row = this.DeviceData.modbus_adapter.FindByaddress(this.fulladr);
                if (adapter_row != null)
                {
                    Boolean flag = true;
                    string r;
                    CfgDataSet.modbus_devicesRow[] rows;
                    int internal_flag = 0; 
                    // new_dev is always set by the IsDeleteDev call before it is compared with
                    // kol_max_item1, so its starting value is never used for that comparison.
                    int new_dev=247;
                    string begin_rej2 = adapter_row.port2_rejim;
                    int index = 0;
                    // index is the Rejim2 position matching the current port 2 count, used to
                    // restore the selection after a rejection.
                    if (kol_max_item1 == 28)
                        index = 1;
                    if (kol_max_item1 == 32)
                        index = 2; 

                    string new_rej2 = Rejim2.SelectedItem.ToString();
                    // With port 3 enabled and its count not 247, port 2 may not switch to rejim_0
                    // (247). The change is refused before any device is touched.
                    if (adapter_row.port3_enable && kol_max_item2 != 247 && new_rej2.CompareTo(rejim_0) == 0)
                     {
                         flag = false;
                         MessageBox.Show("Установка данного режима может привести к запрещенной комбинации режимов." +
                                             " Смена режима не будет произведена. ", "Предупреждение", MessageBoxButtons.OK);
                     }

                     if (adapter_row.port3_enable) 
                    {
                        // IsDeleteDev sets new_dev to the new port 2 count and tells whether it
                        // differs from kol_max_item1.
                        if (flag && IsDeleteDev(begin_rej2, new_rej2, kol_max_item1, out new_dev))
                        {
                            DialogResult r1 = MessageBox.Show("Установка данного режима может привести к перераспределению адресов между портами . " +
                                                " При выборе 'Да',  устройства будут перенесены на другой порт , " +
                                                "при выборе 'Нет' все устройства удалены, при выборе отмена изменения режима не произойдет",
                                                "Предупреждение", MessageBoxButtons.YesNoCancel);
                            // Yes with a shrinking port 2 moves port 2 devices with new_dev <
                            // address ≤ old count to port 3. For example, going from 247 to 28
                            // moves addresses 29 through 247. The upper bound uses "<
                            // kol_max_item1 + 1".
                            if (r1 == DialogResult.Yes)
                             {
                                 //перемещение устройств между портами
                                //A: старый 2 уменьшился до нового
                                    if (new_dev < kol_max_item1)
                                    {
                                        /// все устройства 2 порта адреса которых больше нового , но меньше 3 перемещаются на 3 порт
                                        r = String.Format(" (adapter_address = {0} ) AND ( port = 'Порт2') AND (address > {1}) AND ( address < {2})",
                                                                          fulladr, new_dev, (kol_max_item1 + 1));
                                        rows = (CfgDataSet.modbus_devicesRow[])bd_data.modbus_devices.Select(r);
                                        if (rows.Length > 0)
                                        {
                                            foreach (CfgDataSet.modbus_devicesRow r2 in rows)
                                            {
                                                r2.port = "Порт3";
                                            }
                                            bd_data.modbus_devices.AcceptChanges();

                                        }
                                        

                                    }
                                    else if (new_dev > kol_max_item1)
                                    {
                                         
                                        /// все устройства 3 порта адреса которых по началу входили в общее адресное пространство , переносятся на 2 порт
                                        r = String.Format(" (adapter_address = {0} ) AND ( port = 'Порт3') AND (address > {1}) AND ( address < {2})", 
                                                                         fulladr, kol_max_item1, (new_dev+1));
                                        // Yes with a growing port 2 moves port 3 devices with old
                                        // count < address ≤ new count to port 2. For example,
                                        // going from 28 to 247 moves addresses 29 through 247.
                                        rows = (CfgDataSet.modbus_devicesRow[])bd_data.modbus_devices.Select(r);
                                        if (rows.Length > 0)
                                         {
                                            foreach (CfgDataSet.modbus_devicesRow r2 in rows)
                                            {
                                              r2.port = "Порт2";
                                            }
                                            bd_data.modbus_devices.AcceptChanges();
                                         }                                                                                                                             
                                    }
                             }
                             else if (r1 == DialogResult.No)
                             {
                                 // удалить все устройства адресов 
                                 r = String.Format("adapter_address = {0} ", fulladr);
                                 // No deletes every device of the adapter. AcceptChanges runs even
                                 // when none were found.
                                 rows = (CfgDataSet.modbus_devicesRow[])bd_data.modbus_devices.Select(r);
                                 if (rows.Length > 0)
                                 {
                                     foreach (CfgDataSet.modbus_devicesRow r2 in rows)
                                     {
                                         r2.Delete();
                                     }                                     
                                 }
                                 bd_data.modbus_devices.AcceptChanges();
                             }
                          else 
                              flag = false;
                        }
                     }

                        /// удаляем все устройства 2 порта адреса которых больше нового 
                       IsDeleteDev(begin_rej2, new_rej2, kol_max_item1, out new_dev);
                       // new_dev is recomputed by the call just before. This selects adapter
                       // devices on any port above the new port 2 count, but they are used only
                       // when port 3 is disabled.
                       r = String.Format("adapter_address = {0}  AND address > {1}", fulladr, new_dev);
                       rows = (CfgDataSet.modbus_devicesRow[])bd_data.modbus_devices.Select(r);
                       if (rows != null && ( ! adapter_row.port3_enable))
                     {
                         // The prompt appears only when the count changes and some devices lie
                         // above it. Cancel clears flag so the mode is not applied.
                         if (flag && IsDeleteDev(begin_rej2, new_rej2, kol_max_item1, out new_dev) && rows.Length > 0)
                         {
                             flag = System.Windows.Forms.MessageBox.Show("Установка данного режима может привести к потере внесенных данных. Продолжить?",
                                                     "Предупреждение", MessageBoxButtons.OKCancel) == DialogResult.OK;
                             if (flag)
                             {
                                 // Devices are deleted only when the range shrinks. A growing
                                 // range keeps all rows.
                                 if (new_dev < kol_max_item1)
                                {
                                    if (rows.Length > 0)
                                 {
                                    foreach (CfgDataSet.modbus_devicesRow r2 in rows)
                                    {
                                        r2.Delete();
                                    }
                                }
                                    bd_data.modbus_devices.AcceptChanges();
                                 
                                }
                                
                             }
                             else 
                                 flag = false;
                         
                         }
        
                    }
                    if (kol_max_item1 == new_dev)
                        flag = false;
                    if (flag)
                    {
                        // The new count and mode are stored only when flag held and the count
                        // really changed. A count equal to kol_max_item1 clears flag just before.
                        kol_max_item1 = new_dev;
                        adapter_row.port2_rejim = Rejim2.SelectedItem.ToString();
                        this.SetChanges();
                        
                        // As in the port 3 handler, port 2's tab (1 for independent, 0 otherwise)
                        // is swapped for another tab around the Init calls and then selected
                        // again.
                        if (AdapterDevicesTabControl.SelectedIndex == 1 && isindependent)
                        {
                            internal_flag = 1;
                        }
                        if (AdapterDevicesTabControl.SelectedIndex == 0 && !isindependent)
                        {
                            internal_flag = 2;
                        }
                        if (internal_flag == 1)
                        {
                            AdapterDevicesTabControl.SelectedIndex = 2;
                        } 
                        if (internal_flag == 2)
                        {
                            AdapterDevicesTabControl.SelectedIndex = 1;
                        }
                        InitPort2Mode();
                        InitPort3Mode();

                        if (internal_flag == 1)
                        {
                            AdapterDevicesTabControl.SelectedIndex = 1;
                        } 
                        if (internal_flag == 2)
                        {
                            AdapterDevicesTabControl.SelectedIndex = 0;
                        }
                        PelreVikMain.AddUserLogEntry("ModBusDeviceForm: Изменен режим работы для порта 2 для адаптера ModBus с адресом " + this.AdapterAddress.ToString());
                        // Rejim3 is enabled only when port 2's count is not 247. This matches the
                        // rule that port 2 at 247 cannot coexist with a reduced port 3 range.
                        if (kol_max_item1 != 247)
                        {
                            Rejim3.Enabled = true;
                        }
                        else
                        {
                            Rejim3.Enabled = false;
                        }
                    }
                    else
                    {
                        PelreVikMain.AddUserLogEntry("ModBusDeviceForm: Не стали менять режим работы для порта 2 для адаптера ModBus с адресом " + this.AdapterAddress.ToString());
                        // Resetting SelectedIndex raises SelectedIndexChanged again, re-entering
                        // this handler with the previous mode.
                        if ( Rejim2.SelectedIndex != index) 
                        {
                            Rejim2.SelectedIndex = index;
                        }
                    }
                }
            }
            catch (Exception error)
            {
                PelreVikMain.AddException(error);
            }
        }
     
#endregion
    }
}
