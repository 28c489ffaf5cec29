/*
 * Copies the configuration data tied to this device's FullAdress from a source CfgDataSet into a
 * target CfgDataSet. CopyOneDeviceData_Plat and CopyOneDeviceData_Cu clear the target's devices
 * row and its address-keyed rows, then rebuild the devices row from the source.
 * CopyOneDeviceDataPlat (panel types) and CopyOneDeviceDataCu (PH_E_ROUTER) add or update tcp_ip
 * rows and append GroupSendIP and commutator rows, so those appended rows sit beside any old rows
 * for the address unless the matching cleanup ran first. CopyOneDeviceDataAdp appends modbus rows
 * selected by adapter_address. The methods call AcceptChanges after most writes, and exceptions
 * that escape go to PelreVikMain.AddException, so a failure midway leaves earlier tables already
 * changed and committed.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Data;

namespace PelreVik
{
    public partial class BaseDevice
    {
        /// <summary>
        /// Appends to target copies of the source modbus rows whose adapter_address equals
        /// this.FullAdress, one table at a time. Nothing is removed from target first, so a second
        /// call for the same adapter adds the rows again, or throws into the catch below where a
        /// table key forbids the duplicate. Only modbus_devices and modbus_state_event depend on
        /// the adapter row existing in target; the five later tables are copied whatever that
        /// lookup returns.
        /// </summary>
        public void CopyOneDeviceDataAdp(CfgDataSet source, CfgDataSet target)
        {
            try
            {


                // Holds the target's adapter row. It is used only as the existence check that
                // gates the first two tables.
                CfgDataSet.modbus_adapterRow row_tagrt_modbus_adapter = null;
                




                // Each table gets a pair of locals: the source rows matched by the filter and the
                // row being built for the target. The same pair is reused on every loop pass.
                CfgDataSet.modbus_state_eventRow[] array_source_modbus_state_event = null;
                CfgDataSet.modbus_state_eventRow new_row_target_modbus_state_event = null;


                CfgDataSet.modbus_devicesRow[] array_source_modbus_devices = null;
                CfgDataSet.modbus_devicesRow new_row_target_modbus_devices = null;



                CfgDataSet.modbus_zone_g_eventRow[] array_source_modbus_zone_g_event = null;
                CfgDataSet.modbus_zone_g_eventRow new_row_target_modbus_zone_g_event = null;


                CfgDataSet.modbus_zone_f_eventRow[] array_source_modbus_zone_f_event = null;
                CfgDataSet.modbus_zone_f_eventRow new_row_target_modbus_zone_f_event = null;


                CfgDataSet.modbus_filter_codRow[] array_source_modbus_filter_cod = null;
                CfgDataSet.modbus_filter_codRow new_row_target_modbus_filter_cod = null;


                CfgDataSet.modbus_filter_zoneRow[] array_source_modbus_filter_zone = null;
                CfgDataSet.modbus_filter_zoneRow new_row_target_modbus_filter_zone = null;


                CfgDataSet.modbus_filter_commandRow[] array_source_modbus_filter_command = null;
                CfgDataSet.modbus_filter_commandRow new_row_target_modbus_filter_command = null;


                    // FindByaddress searches by the table's primary key, so this is an exact match
                    // on FullAdress; null means target has no such adapter and the first two
                    // tables are skipped.
                    row_tagrt_modbus_adapter = target.modbus_adapter.FindByaddress(this.FullAdress);
                    if (row_tagrt_modbus_adapter != null)
                    {
                        // Select on a typed table returns an array of the typed row class, which
                        // is why the cast holds. The filter compares adapter_address with
                        // FullAdress as string.Format prints it; with a FullAdress of 257 the
                        // expression reads adapter_address=257.
                        array_source_modbus_devices = (CfgDataSet.modbus_devicesRow[])source.modbus_devices.Select(string.Format("adapter_address={0}", this.FullAdress));
                        // Select gives an empty array, not null, when no row matches, so in that
                        // case the loop below runs zero times and only AcceptChanges is called.
                        if (array_source_modbus_devices != null)
                        {
                        
                            for (int i = 0; i < array_source_modbus_devices.Length; i++)
                            {
                                // NewXRow builds a detached row with the target table's schema and
                                // default values; it becomes part of the table only at the Add
                                // call below.
                                new_row_target_modbus_devices = target.modbus_devices.Newmodbus_devicesRow();

                                // Each column is copied one by one, adapter_address included, so
                                // the copy keeps the source's link to this adapter. A column not
                                // listed here keeps the default from Newmodbus_devicesRow in
                                // target.
                                new_row_target_modbus_devices.address = array_source_modbus_devices[i].address;
                                new_row_target_modbus_devices.name = array_source_modbus_devices[i].name;
                                new_row_target_modbus_devices.adapter_address = array_source_modbus_devices[i].adapter_address;
                                new_row_target_modbus_devices.port = array_source_modbus_devices[i].port;
                                new_row_target_modbus_devices.type = array_source_modbus_devices[i].type;
                                new_row_target_modbus_devices.mode = array_source_modbus_devices[i].mode;
                                new_row_target_modbus_devices.state_address_table = array_source_modbus_devices[i].state_address_table;
                                new_row_target_modbus_devices.state_numreg_table = array_source_modbus_devices[i].state_numreg_table;
                                new_row_target_modbus_devices.zone_address_table = array_source_modbus_devices[i].zone_address_table;
                                new_row_target_modbus_devices.zone_numreg_table = array_source_modbus_devices[i].zone_numreg_table;
                                new_row_target_modbus_devices.impact_address_table = array_source_modbus_devices[i].impact_address_table;
                                new_row_target_modbus_devices.impact_numreg_table = array_source_modbus_devices[i].impact_numreg_table;
                                new_row_target_modbus_devices.IsOnRepeat = array_source_modbus_devices[i].IsOnRepeat;

                                // Add can throw when the new row breaks a key or constraint of the
                                // target table; the exception leaves the loop and the whole
                                // method, and later tables are not copied.
                                target.modbus_devices.Addmodbus_devicesRow(new_row_target_modbus_devices);
                            }
                            // AcceptChanges moves the added rows from the Added to the Unchanged
                            // state, so later change tracking on target does not report them as
                            // new.
                            target.modbus_devices.AcceptChanges();
                        }




                        // Event rows are matched by their own adapter_address column, not through
                        // the copied devices, so an event is copied even if no device row matched
                        // above.
                        array_source_modbus_state_event = (CfgDataSet.modbus_state_eventRow[])source.modbus_state_event.Select(string.Format("adapter_address={0}", this.FullAdress));
                        if (array_source_modbus_state_event != null)
                        {

                            for (int i = 0; i < array_source_modbus_state_event.Length; i++)
                            {
                                new_row_target_modbus_state_event = target.modbus_state_event.Newmodbus_state_eventRow();

                                // Fourteen columns are copied exactly as stored, including the
                                // zone fields and the address_A1/address_A0 pair.
                                new_row_target_modbus_state_event.address = array_source_modbus_state_event[i].address;
                                new_row_target_modbus_state_event.modbus_device_address = array_source_modbus_state_event[i].modbus_device_address;
                                new_row_target_modbus_state_event.adapter_address = array_source_modbus_state_event[i].adapter_address;
                                new_row_target_modbus_state_event.port = array_source_modbus_state_event[i].port;
                                new_row_target_modbus_state_event.event_device_address = array_source_modbus_state_event[i].event_device_address;
                                new_row_target_modbus_state_event.isadapter = array_source_modbus_state_event[i].isadapter;
                                new_row_target_modbus_state_event.event_type = array_source_modbus_state_event[i].event_type;
                                new_row_target_modbus_state_event.zone_number = array_source_modbus_state_event[i].zone_number;
                                new_row_target_modbus_state_event.Param = array_source_modbus_state_event[i].Param;
                                new_row_target_modbus_state_event.address_A1 = array_source_modbus_state_event[i].address_A1;
                                new_row_target_modbus_state_event.address_A0 = array_source_modbus_state_event[i].address_A0;
                                new_row_target_modbus_state_event.up_adapter_address = array_source_modbus_state_event[i].up_adapter_address;
                                new_row_target_modbus_state_event.zone_type = array_source_modbus_state_event[i].zone_type;
                                new_row_target_modbus_state_event.Number = array_source_modbus_state_event[i].Number;

                                target.modbus_state_event.Addmodbus_state_eventRow(new_row_target_modbus_state_event);
                            }
                            // Commits the state event rows just added, as was done for
                            // modbus_devices.
                            target.modbus_state_event.AcceptChanges();
                        }
                    }







                        // This block and the ones after it stand outside the adapter check, so
                        // these tables are copied even when target has no adapter row for
                        // FullAdress.
                        array_source_modbus_zone_g_event = (CfgDataSet.modbus_zone_g_eventRow[])source.modbus_zone_g_event.Select(string.Format("adapter_address={0}", this.FullAdress));
                        if (array_source_modbus_zone_g_event != null)
                        {

                            for (int i = 0; i < array_source_modbus_zone_g_event.Length; i++)
                            {
                                new_row_target_modbus_zone_g_event = target.modbus_zone_g_event.Newmodbus_zone_g_eventRow();

                                // Both zone event tables carry the same nine columns; the g and f
                                // loops differ only in the table they read and write.
                                new_row_target_modbus_zone_g_event.address = array_source_modbus_zone_g_event[i].address;
                                new_row_target_modbus_zone_g_event.modbus_device_address = array_source_modbus_zone_g_event[i].modbus_device_address;
                                new_row_target_modbus_zone_g_event.adapter_address = array_source_modbus_zone_g_event[i].adapter_address;
                                new_row_target_modbus_zone_g_event.port = array_source_modbus_zone_g_event[i].port;
                                new_row_target_modbus_zone_g_event.event_type = array_source_modbus_zone_g_event[i].event_type;
                                new_row_target_modbus_zone_g_event.zone_number = array_source_modbus_zone_g_event[i].zone_number;
                                new_row_target_modbus_zone_g_event.Param = array_source_modbus_zone_g_event[i].Param;
                                new_row_target_modbus_zone_g_event.InOut = array_source_modbus_zone_g_event[i].InOut;
                                new_row_target_modbus_zone_g_event.Description = array_source_modbus_zone_g_event[i].Description;


                                target.modbus_zone_g_event.Addmodbus_zone_g_eventRow(new_row_target_modbus_zone_g_event);
                            }
                            target.modbus_zone_g_event.AcceptChanges();
                        }



                        // Same filter and copy pattern as the g table above, applied to
                        // modbus_zone_f_event.
                        array_source_modbus_zone_f_event = (CfgDataSet.modbus_zone_f_eventRow[])source.modbus_zone_f_event.Select(string.Format("adapter_address={0}", this.FullAdress));
                        if (array_source_modbus_zone_f_event != null)
                        {

                            for (int i = 0; i < array_source_modbus_zone_f_event.Length; i++)
                            {
                                new_row_target_modbus_zone_f_event = target.modbus_zone_f_event.Newmodbus_zone_f_eventRow();

                                new_row_target_modbus_zone_f_event.address = array_source_modbus_zone_f_event[i].address;
                                new_row_target_modbus_zone_f_event.modbus_device_address = array_source_modbus_zone_f_event[i].modbus_device_address;
                                new_row_target_modbus_zone_f_event.adapter_address = array_source_modbus_zone_f_event[i].adapter_address;
                                new_row_target_modbus_zone_f_event.port = array_source_modbus_zone_f_event[i].port;
                                new_row_target_modbus_zone_f_event.event_type = array_source_modbus_zone_f_event[i].event_type;
                                new_row_target_modbus_zone_f_event.zone_number = array_source_modbus_zone_f_event[i].zone_number;
                                new_row_target_modbus_zone_f_event.Param = array_source_modbus_zone_f_event[i].Param;
                                new_row_target_modbus_zone_f_event.InOut = array_source_modbus_zone_f_event[i].InOut;
                                new_row_target_modbus_zone_f_event.Description = array_source_modbus_zone_f_event[i].Description;


                                target.modbus_zone_f_event.Addmodbus_zone_f_eventRow(new_row_target_modbus_zone_f_event);
                            }
                            target.modbus_zone_f_event.AcceptChanges();
                        }



                        // Code filter rows are selected by adapter_address like the tables before
                        // them; cod, code_user and the in/out flags are copied unchanged.
                        array_source_modbus_filter_cod = (CfgDataSet.modbus_filter_codRow[])source.modbus_filter_cod.Select(string.Format("adapter_address={0}", this.FullAdress));
                        if (array_source_modbus_filter_cod != null)
                        {

                            for (int i = 0; i < array_source_modbus_filter_cod.Length; i++)
                            {
                                new_row_target_modbus_filter_cod = target.modbus_filter_cod.Newmodbus_filter_codRow();

                                new_row_target_modbus_filter_cod.address = array_source_modbus_filter_cod[i].address;
                                new_row_target_modbus_filter_cod.cod = array_source_modbus_filter_cod[i].cod;
                                new_row_target_modbus_filter_cod.code_user = array_source_modbus_filter_cod[i].code_user;
                                new_row_target_modbus_filter_cod.adapter_address = array_source_modbus_filter_cod[i].adapter_address;
                                new_row_target_modbus_filter_cod.port = array_source_modbus_filter_cod[i].port;
                                new_row_target_modbus_filter_cod.ZBusMessage = array_source_modbus_filter_cod[i].ZBusMessage;
                                new_row_target_modbus_filter_cod.InModBus = array_source_modbus_filter_cod[i].InModBus;
                                new_row_target_modbus_filter_cod.OutModBus = array_source_modbus_filter_cod[i].OutModBus;
                               

                                target.modbus_filter_cod.Addmodbus_filter_codRow(new_row_target_modbus_filter_cod);
                            }
                            target.modbus_filter_cod.AcceptChanges();
                        }



                        // Zone filter rows are copied with all ten listed columns, including the
                        // InModCod/OutModCod pair and OutCommandModBus.
                        array_source_modbus_filter_zone = (CfgDataSet.modbus_filter_zoneRow[])source.modbus_filter_zone.Select(string.Format("adapter_address={0}", this.FullAdress));
                        if (array_source_modbus_filter_zone != null)
                        {

                            for (int i = 0; i < array_source_modbus_filter_zone.Length; i++)
                            {
                                new_row_target_modbus_filter_zone = target.modbus_filter_zone.Newmodbus_filter_zoneRow();

                                new_row_target_modbus_filter_zone.address = array_source_modbus_filter_zone[i].address;
                                new_row_target_modbus_filter_zone.number = array_source_modbus_filter_zone[i].number;
                                new_row_target_modbus_filter_zone.adapter_address = array_source_modbus_filter_zone[i].adapter_address;
                                new_row_target_modbus_filter_zone.port = array_source_modbus_filter_zone[i].port;
                                new_row_target_modbus_filter_zone.name = array_source_modbus_filter_zone[i].name;
                                new_row_target_modbus_filter_zone.InModBus = array_source_modbus_filter_zone[i].InModBus;
                                new_row_target_modbus_filter_zone.OutModBus = array_source_modbus_filter_zone[i].OutModBus;
                                new_row_target_modbus_filter_zone.InModCod = array_source_modbus_filter_zone[i].InModCod;
                                new_row_target_modbus_filter_zone.OutModCod = array_source_modbus_filter_zone[i].OutModCod;
                                new_row_target_modbus_filter_zone.OutCommandModBus = array_source_modbus_filter_zone[i].OutCommandModBus;
                              

                                target.modbus_filter_zone.Addmodbus_filter_zoneRow(new_row_target_modbus_filter_zone);
                            }
                            target.modbus_filter_zone.AcceptChanges();
                        }




                        // Command filter rows carry both a ModBusCommand and a ZBusCommand value;
                        // both are copied as stored, together with OutCommandModBus.
                        array_source_modbus_filter_command = (CfgDataSet.modbus_filter_commandRow[])source.modbus_filter_command.Select(string.Format("adapter_address={0}", this.FullAdress));

                        if (array_source_modbus_filter_command != null)
                        {
                            for (int i = 0; i < array_source_modbus_filter_command.Length; i++)
                            {
                                new_row_target_modbus_filter_command = target.modbus_filter_command.Newmodbus_filter_commandRow();

                                new_row_target_modbus_filter_command.address = array_source_modbus_filter_command[i].address;

                                new_row_target_modbus_filter_command.adapter_address = array_source_modbus_filter_command[i].adapter_address;
                                new_row_target_modbus_filter_command.port = array_source_modbus_filter_command[i].port;
                                new_row_target_modbus_filter_command.ModBusCommand = array_source_modbus_filter_command[i].ModBusCommand;
                                new_row_target_modbus_filter_command.ZBusCommand = array_source_modbus_filter_command[i].ZBusCommand;
                                new_row_target_modbus_filter_command.OutCommandModBus = array_source_modbus_filter_command[i].OutCommandModBus;


                                target.modbus_filter_command.Addmodbus_filter_commandRow(new_row_target_modbus_filter_command);
                            }
                            target.modbus_filter_zone.AcceptChanges();
                        }
                      
            }
            catch (Exception ex)
            {
                // An exception from any lookup, cast or Add is handed to PelreVikMain.AddException
                // and not rethrown. The caller gets no signal, and tables handled before the
                // failure keep their committed rows.
                PelreVikMain.AddException(ex);
            }
        }


        /// <summary>
        /// Replaces this device's devices row and ph_panel row in target with those from source.
        /// When target already has the device, its devices, ph_panel, tcp_ip, GroupSendIP and
        /// commutator rows for FullAdress are removed first. Only the devices and ph_panel rows are
        /// rebuilt here. The removed tcp_ip, GroupSendIP and commutator rows are written back, for
        /// panel types, by CopyOneDeviceDataPlat.
        /// </summary>
        public void CopyOneDeviceData_Plat(CfgDataSet source, CfgDataSet target)
        {
            try
            {


                // Both lookups use the devices primary key. The source row decides whether the
                // device is recreated, and the target row decides whether old data is cleared.
                CfgDataSet.devicesRow rowSource_CfgDataSet = source.devices.FindByaddress(this.FullAdress);
                CfgDataSet.devicesRow rowTarget_CfgDataSet = target.devices.FindByaddress(this.FullAdress);


                CfgDataSet.ph_panelRow row_ph_panel_Source_CfgDataSet;

                CfgDataSet.ph_panelRow row_ph_panel_Target_CfgDataSet;


                // Despite its name this array holds tcp_ip rows of target; it serves only for the
                // removal loop below.
                CfgDataSet.tcp_ipRow[] _ph_poll_msiRow_arr_Target_CfgDataSet;
                CfgDataSet.GroupSendIPRow[] arrrow_GroupSendIP_Target = null;

                CfgDataSet.ph_CommutatorRow[] arrrow_ph_Commutator_Target = null;
                CfgDataSet.ph_CommutatorIDRow[] arrrow_ph_CommutatorID_Target = null;
                CfgDataSet.ph_CommutatorEventRow[] arrrow_ph_CommutatorEvent_Target = null;



                // Cleanup runs only when target has the devices row. Rows in ph_panel, tcp_ip or
                // the commutator tables for this address that exist without a devices row are left
                // in place.
                if (rowTarget_CfgDataSet != null)
                {
                    // The typed Remove takes the row out of the table at once, so the later
                    // NewdevicesRow/AdddevicesRow for the same address does not collide with it.
                    target.devices.RemovedevicesRow(rowTarget_CfgDataSet);
                    target.devices.AcceptChanges();

                    // ph_panel is keyed by address as well; a missing panel row is simply skipped.
                    row_ph_panel_Target_CfgDataSet = target.ph_panel.FindByaddress(this.FullAdress);
                    if (row_ph_panel_Target_CfgDataSet != null)
                    {
                        target.ph_panel.Removeph_panelRow(row_ph_panel_Target_CfgDataSet);
                        
                    }
                    // Called whether or not a panel row was found, so any other pending change in
                    // ph_panel is committed here too.
                    target.ph_panel.AcceptChanges();

                    // The filter matches tcp_ip rows whose address equals FullAdress. The array is
                    // a snapshot, so removing its rows inside the loop does not disturb the
                    // iteration.
                    _ph_poll_msiRow_arr_Target_CfgDataSet = (CfgDataSet.tcp_ipRow[])target.tcp_ip.Select(string.Format("address={0}", this.FullAdress));

                    if (_ph_poll_msiRow_arr_Target_CfgDataSet != null)
                    {
                        for (int i = 0; i < _ph_poll_msiRow_arr_Target_CfgDataSet.Length; i++)
                        {
                            target.tcp_ip.Removetcp_ipRow(_ph_poll_msiRow_arr_Target_CfgDataSet[i]);
                        }
                    }

                    target.tcp_ip.AcceptChanges();

                    // GroupSendIP rows for this address are cleared the same way, so the rows
                    // CopyOneDeviceDataPlat appends later do not sit beside old ones.
                    arrrow_GroupSendIP_Target = (CfgDataSet.GroupSendIPRow[])target.GroupSendIP.Select(string.Format("address={0}", this.FullAdress));

                    if (arrrow_GroupSendIP_Target != null)
                    {
                        for (int i = 0; i < arrrow_GroupSendIP_Target.Length; i++)
                        {
                            target.GroupSendIP.RemoveGroupSendIPRow(arrrow_GroupSendIP_Target[i]);
                        }
                    }

                    target.GroupSendIP.AcceptChanges();

                    // All three commutator tables are queried before any of them changes, and each
                    // is then cleared separately and committed.
                    arrrow_ph_Commutator_Target = (CfgDataSet.ph_CommutatorRow[])target.ph_Commutator.Select(string.Format("address={0}", this.FullAdress));
                    arrrow_ph_CommutatorID_Target = (CfgDataSet.ph_CommutatorIDRow[])target.ph_CommutatorID.Select(string.Format("address={0}", this.FullAdress));
                    arrrow_ph_CommutatorEvent_Target = (CfgDataSet.ph_CommutatorEventRow[])target.ph_CommutatorEvent.Select(string.Format("address={0}", this.FullAdress));

                    if (arrrow_ph_Commutator_Target != null)
                    {
                        for (int i = 0; i < arrrow_ph_Commutator_Target.Length; i++)
                        {
                            target.ph_Commutator.Removeph_CommutatorRow(arrrow_ph_Commutator_Target[i]);
                        }
                    }
                    // Commits the removals; with no matching rows this only commits whatever else
                    // was pending in the table.
                    target.ph_Commutator.AcceptChanges();

                    if (arrrow_ph_CommutatorID_Target != null)
                    {
                        for (int i = 0; i < arrrow_ph_CommutatorID_Target.Length; i++)
                        {
                            target.ph_CommutatorID.Removeph_CommutatorIDRow(arrrow_ph_CommutatorID_Target[i]);
                        }
                    }
                    target.ph_CommutatorID.AcceptChanges();

                    if (arrrow_ph_CommutatorEvent_Target != null)
                    {
                        for (int i = 0; i < arrrow_ph_CommutatorEvent_Target.Length; i++)
                        {
                            target.ph_CommutatorEvent.Removeph_CommutatorEventRow(arrrow_ph_CommutatorEvent_Target[i]);
                        }
                    }
                    target.ph_CommutatorEvent.AcceptChanges();
                }

                // If source has no devices row, the method ends here and target is left without
                // the device, so the copy acts as a delete.
                if (rowSource_CfgDataSet != null)
                {


                    // A fresh row is built rather than reusing the removed one, so only the five
                    // columns set below come from source; every other devices column keeps the
                    // default from NewdevicesRow.
                    rowTarget_CfgDataSet = target.devices.NewdevicesRow();

                    rowTarget_CfgDataSet.address = rowSource_CfgDataSet.address;
                    rowTarget_CfgDataSet.level_id = rowSource_CfgDataSet.level_id;
                    rowTarget_CfgDataSet.type = rowSource_CfgDataSet.type;
                    rowTarget_CfgDataSet.adapter_address = rowSource_CfgDataSet.adapter_address;
                    rowTarget_CfgDataSet.NumPR = rowSource_CfgDataSet.NumPR;





                    // When target had the device it was removed above, so adding the same address
                    // again does not break the devices key.
                    target.devices.AdddevicesRow(rowTarget_CfgDataSet);
                    target.devices.AcceptChanges();

                    // The panel is looked up by the source device's address, which equals
                    // FullAdress because the device row was found by it.
                    row_ph_panel_Source_CfgDataSet = source.ph_panel.FindByaddress(rowSource_CfgDataSet.address);
                    if (row_ph_panel_Source_CfgDataSet != null)
                    {
                        row_ph_panel_Target_CfgDataSet = target.ph_panel.Newph_panelRow();

                        row_ph_panel_Target_CfgDataSet.address = row_ph_panel_Source_CfgDataSet.address;
                        // Only address and modification are carried over to the new panel row.
                        row_ph_panel_Target_CfgDataSet.modification = row_ph_panel_Source_CfgDataSet.modification;                        


                        // ph_panel is keyed by address. A leftover panel row for this address,
                        // possible when the cleanup above was skipped, makes this Add throw into
                        // the catch, after the devices row is already committed.
                        target.ph_panel.Addph_panelRow(row_ph_panel_Target_CfgDataSet);
                        target.ph_panel.AcceptChanges();
                    }



                }
            }
            catch (Exception ex)
            {
                // Failures are logged through PelreVikMain.AddException and swallowed, as in the
                // other copy methods.
                PelreVikMain.AddException(ex);
            }


        }

        /// <summary>
        /// Writes the network and commutator data of a panel device into target; for any DevType
        /// other than PHE_E_PANEL or PH_E_PANEL it does nothing. The device's own tcp_ip row and
        /// the tcp_ip rows picked by the helper query are updated in place when target has them and
        /// created otherwise. GroupSendIP and the three commutator tables only get new rows
        /// appended. Rows for other addresses are written only when target.devices already holds
        /// that address.
        /// </summary>
        public void CopyOneDeviceDataPlat(CfgDataSet source, CfgDataSet target)
        {
            try
            {


                // Reused as the existence probe for each related address in the loops below; its
                // value is not written anywhere.
                CfgDataSet.devicesRow rowTarget_CfgDataSet = null;

                string query="";

                CfgDataSet.tcp_ipRow[] _ph_poll_msiRow_arr_tcp_ip_Source;
                CfgDataSet.tcp_ipRow row_tcp_ip_Source;
                CfgDataSet.tcp_ipRow row_tcp_ip_Target;

                CfgDataSet.GroupSendIPRow[] arrrow_GroupSendIP_Source = null;
                CfgDataSet.GroupSendIPRow rows_GroupSendIP_Target = null;

                CfgDataSet.ph_CommutatorRow[] arrrow_ph_Commutator_Source = null;
                CfgDataSet.ph_CommutatorRow row_ph_Commutator_Target = null;


                CfgDataSet.ph_CommutatorIDRow[] arrrow_ph_CommutatorID_Source = null;
                CfgDataSet.ph_CommutatorIDRow row_ph_CommutatorID_Target = null;


                CfgDataSet.ph_CommutatorEventRow[] arrrow_ph_CommutatorEvent_Source = null;
                CfgDataSet.ph_CommutatorEventRow row_ph_CommutatorEvent_Target = null;


                // The same two-type test guards each of the three sections in this method; they
                // differ only in the tables they write.
                if ((this.DevType == ZBUS.DEVICES.PHE_E_PANEL) || (this.DevType == ZBUS.DEVICES.PH_E_PANEL))
                {

                    // Both lookups go by the tcp_ip primary key. Without a source row the device's
                    // own network settings are left as they are in target.
                    row_tcp_ip_Source = source.tcp_ip.FindByaddress(this.FullAdress);
                    row_tcp_ip_Target = target.tcp_ip.FindByaddress(this.FullAdress);
                    if (row_tcp_ip_Source != null)
                    {
                        // funcCall records whether the target row is new. A new row must be added
                        // to the table after its columns are set, while an existing one is edited
                        // where it stands.
                        bool funcCall = false;

                        if (row_tcp_ip_Target == null)
                        {
                            funcCall = true;
                            row_tcp_ip_Target = target.tcp_ip.Newtcp_ipRow();
                        }

                        // Ten columns, IPAdres through PortOut, are overwritten from source, so an
                        // existing target row takes on all of the source's values for them.
                        row_tcp_ip_Target.address = row_tcp_ip_Source.address;
                        row_tcp_ip_Target.IPAdres = row_tcp_ip_Source.IPAdres;
                        row_tcp_ip_Target.IPValue = row_tcp_ip_Source.IPValue;
                        row_tcp_ip_Target.IpAdresDown = row_tcp_ip_Source.IpAdresDown;
                        row_tcp_ip_Target.Maska = row_tcp_ip_Source.Maska;
                        row_tcp_ip_Target.MaskaDown = row_tcp_ip_Source.MaskaDown;
                        row_tcp_ip_Target.Shlus = row_tcp_ip_Source.Shlus;
                        row_tcp_ip_Target.ShlusDown = row_tcp_ip_Source.ShlusDown;
                        row_tcp_ip_Target.PortIn = row_tcp_ip_Source.PortIn;
                        row_tcp_ip_Target.PortOut = row_tcp_ip_Source.PortOut;
                        // The address is formatted with the x specifier; an integral address of
                        // 4660, for example, is logged as 1234.
                        PelreVikMain.AddUserLogEntry(string.Format("CopyOneDeviceDataPlat (self)-> address {0:x}, IPAdres {1}, pAdresDown {2} Maska {3}, MaskaDown {4}, Shlus {5}, ShlusDown {6}, PortIn {7}, PortOut {8}",
                            row_tcp_ip_Target.address, row_tcp_ip_Target.IPAdres, row_tcp_ip_Target.IpAdresDown, row_tcp_ip_Target.Maska,
                            row_tcp_ip_Target.MaskaDown, row_tcp_ip_Target.Shlus, row_tcp_ip_Target.ShlusDown, row_tcp_ip_Target.PortIn, row_tcp_ip_Target.PortOut));
                        // AdjacentIP and IPServiseAdres get their own try. If reading or writing
                        // either column throws, for instance because the typed source row holds
                        // DBNull there, both get a fixed fallback and the rest of the copy goes
                        // on.
                        try
                        {
                            row_tcp_ip_Target.AdjacentIP = row_tcp_ip_Source.AdjacentIP;
                            row_tcp_ip_Target.IPServiseAdres = row_tcp_ip_Source.IPServiseAdres;
                            // This log entry is written only when both columns copied without an
                            // exception; it lists IPServiseAdres before AdjacentIP.
                            PelreVikMain.AddUserLogEntry(string.Format("CopyOneDeviceDataPlat (self)-> address {0:x}, сервисные IP {2} {1}", row_tcp_ip_Target.address,
                              row_tcp_ip_Target.AdjacentIP, row_tcp_ip_Target.IPServiseAdres));
                        }
                        catch (Exception)
                        {
                            // Both columns get the fallback, even when AdjacentIP was already
                            // copied before IPServiseAdres failed.
                            row_tcp_ip_Target.AdjacentIP = "127.0.0.0";
                            row_tcp_ip_Target.IPServiseAdres = "127.0.0.0";
                        }
                        
                       



                        // Only a row created above is added. An existing row was changed in place
                        // and is already in the table.
                        if (funcCall)
                        {
                            target.tcp_ip.Addtcp_ipRow(row_tcp_ip_Target);
                        }
                        

                        // Commits either the new row or the in-place edits of the existing one.
                        target.tcp_ip.AcceptChanges();
                    }

                    // GetString builds the Select filter from AdressOneTYpeChildrn and FullAdress,
                    // with the devices row argument passed as null; the exact expression comes
                    // from that helper.
                    query = GetString.GetStringByQueryDataSetString(QueryDataSetString.AdressOneTYpeChildrn, (CfgDataSet.devicesRow)null,this.FullAdress);

                    // The matches come from source.tcp_ip; when nothing matches, the empty array
                    // skips the loop.
                    _ph_poll_msiRow_arr_tcp_ip_Source = (CfgDataSet.tcp_ipRow[])source.tcp_ip.Select(query);

                    if (_ph_poll_msiRow_arr_tcp_ip_Source != null)
                    {
                        for (int i = 0; i < _ph_poll_msiRow_arr_tcp_ip_Source.Length; i++)
                        {
                            // A related tcp_ip row is written only if target.devices already holds
                            // a device with the same address. Both lookups go by primary key.
                            rowTarget_CfgDataSet = target.devices.FindByaddress(_ph_poll_msiRow_arr_tcp_ip_Source[i].address);
                            row_tcp_ip_Target = target.tcp_ip.FindByaddress(_ph_poll_msiRow_arr_tcp_ip_Source[i].address);


                            // Here funcCall starts true and is cleared when target already has the
                            // row; it has the same meaning as above.
                            bool funcCall = true;
                            if (row_tcp_ip_Target != null)
                            {
                                funcCall = false;
                            }


                            
                            // Rows whose device is missing in target are skipped completely, with
                            // no log entry.
                            if (rowTarget_CfgDataSet != null)
                            {
                                if (funcCall)
                                {
                                    row_tcp_ip_Target = target.tcp_ip.Newtcp_ipRow();
                                }
                                // The same ten columns are copied as for the device's own row, but
                                // AdjacentIP and IPServiseAdres are not touched for these rows.
                                row_tcp_ip_Target.address = _ph_poll_msiRow_arr_tcp_ip_Source[i].address;
                                row_tcp_ip_Target.IPAdres = _ph_poll_msiRow_arr_tcp_ip_Source[i].IPAdres;
                                row_tcp_ip_Target.IPValue = _ph_poll_msiRow_arr_tcp_ip_Source[i].IPValue;
                                row_tcp_ip_Target.IpAdresDown = _ph_poll_msiRow_arr_tcp_ip_Source[i].IpAdresDown;
                                row_tcp_ip_Target.Maska = _ph_poll_msiRow_arr_tcp_ip_Source[i].Maska;
                                row_tcp_ip_Target.MaskaDown = _ph_poll_msiRow_arr_tcp_ip_Source[i].MaskaDown;
                                row_tcp_ip_Target.Shlus = _ph_poll_msiRow_arr_tcp_ip_Source[i].Shlus;
                                row_tcp_ip_Target.ShlusDown = _ph_poll_msiRow_arr_tcp_ip_Source[i].ShlusDown;
                                row_tcp_ip_Target.PortIn = _ph_poll_msiRow_arr_tcp_ip_Source[i].PortIn;
                                row_tcp_ip_Target.PortOut = _ph_poll_msiRow_arr_tcp_ip_Source[i].PortOut;

                             

                                if (funcCall)
                                {
                                    target.tcp_ip.Addtcp_ipRow(row_tcp_ip_Target);
                                }
                                // This log entry is written after the row is added, and only for
                                // rows that were actually written.
                                PelreVikMain.AddUserLogEntry(string.Format("CopyOneDeviceDataPlat-> address {0:x}, IPAdres {1}, pAdresDown {2} Maska {3}, MaskaDown {4}, Shlus {5}, ShlusDown {6}, PortIn {7}, PortOut {8}",
                          row_tcp_ip_Target.address, row_tcp_ip_Target.IPAdres, row_tcp_ip_Target.IpAdresDown, row_tcp_ip_Target.Maska,
                          row_tcp_ip_Target.MaskaDown, row_tcp_ip_Target.Shlus, row_tcp_ip_Target.ShlusDown, row_tcp_ip_Target.PortIn, row_tcp_ip_Target.PortOut));
                                // Committed per row, so rows written before a later failure stay
                                // in target.
                                target.tcp_ip.AcceptChanges();
                            }

                        }
                    }
                }

                // Second section, GroupSendIP. The helper is called here with AdressOneTYpeChildrn
                // alone, without FullAdress, so the filter it returns is built without this
                // device's address.
                if ((this.DevType == ZBUS.DEVICES.PHE_E_PANEL) || (this.DevType == ZBUS.DEVICES.PH_E_PANEL))
                {
                     query = GetString.GetStringByQueryDataSetString(QueryDataSetString.AdressOneTYpeChildrn);

                    arrrow_GroupSendIP_Source = (CfgDataSet.GroupSendIPRow[])source.GroupSendIP.Select(query);

                    if (arrrow_GroupSendIP_Source != null)
                    {
                        for (int i = 0; i < arrrow_GroupSendIP_Source.Length; i++)
                        {
                            // As with tcp_ip, a row is copied only when its address already exists
                            // in target.devices.
                            rowTarget_CfgDataSet = target.devices.FindByaddress(arrrow_GroupSendIP_Source[i].address);

                            if (rowTarget_CfgDataSet != null)
                            {
                                // New rows are always appended. Existing GroupSendIP rows for the
                                // same address stay unless they were removed first, as
                                // CopyOneDeviceData_Plat does for FullAdress.
                                rows_GroupSendIP_Target = target.GroupSendIP.NewGroupSendIPRow();
                                rows_GroupSendIP_Target.address = arrrow_GroupSendIP_Source[i].address;
                                rows_GroupSendIP_Target.IPAddress = arrrow_GroupSendIP_Source[i].IPAddress;
                                rows_GroupSendIP_Target.IPValue = arrrow_GroupSendIP_Source[i].IPValue;
                                rows_GroupSendIP_Target.IPMaska = arrrow_GroupSendIP_Source[i].IPMaska;
                                target.GroupSendIP.AddGroupSendIPRow(rows_GroupSendIP_Target);
                            }

                        }
                        // Commits the appended rows once, after the loop; this runs even when no
                        // row was copied.
                        target.GroupSendIP.AcceptChanges();
                    }


                }


                // Third section: the commutator tables, selected by exact address rather than
                // through the helper query.
                if ((this.DevType == ZBUS.DEVICES.PHE_E_PANEL) || (this.DevType == ZBUS.DEVICES.PH_E_PANEL))
                {

                    // The filter matches rows whose address equals FullAdress, the same key the
                    // cleanup in CopyOneDeviceData_Plat uses.
                    query = string.Format("address={0}", this.FullAdress);

                    arrrow_ph_Commutator_Source = (CfgDataSet.ph_CommutatorRow[])source.ph_Commutator.Select(query);

                    if (arrrow_ph_Commutator_Source != null)
                    {
                        for (int i = 0; i < arrrow_ph_Commutator_Source.Length; i++)
                        {

                            // Each row is added and committed on its own, so a failure midway
                            // leaves the rows before it in target.
                            row_ph_Commutator_Target = target.ph_Commutator.Newph_CommutatorRow();
                            row_ph_Commutator_Target.address = arrrow_ph_Commutator_Source[i].address;
                            row_ph_Commutator_Target.IPAdres = arrrow_ph_Commutator_Source[i].IPAdres;
                            row_ph_Commutator_Target.IPValur = arrrow_ph_Commutator_Source[i].IPValur;
                            row_ph_Commutator_Target.commutator_address = arrrow_ph_Commutator_Source[i].commutator_address;
                            // Community is stored in target as exactly 10 bytes, whatever the
                            // length of the source array.
                            row_ph_Commutator_Target.Community = new byte[10];
                            

                            

                                // The target array is set to zero first, so the bytes beyond a
                                // short source value read as zero.
                                for (int j = 0; j < 10; j++)
                                {
                                    row_ph_Commutator_Target.Community[j] = 0;
                                }

                                if (arrrow_ph_Commutator_Source[i].Community != null)
                                {
                                    // maxLen is the smaller of the source length and 10. A 6-byte
                                    // source fills bytes 0 to 5 and leaves 6 to 9 at zero, while a
                                    // 14-byte source is cut to its first 10 bytes.
                                    int maxLen = arrrow_ph_Commutator_Source[i].Community.Length <= 10 ? arrrow_ph_Commutator_Source[i].Community.Length : 10;

                                    for (int j = 0; j < maxLen; j++)
                                    {
                                        row_ph_Commutator_Target.Community[j] = arrrow_ph_Commutator_Source[i].Community[j];
                                    }
                                }

                                target.ph_Commutator.Addph_CommutatorRow(row_ph_Commutator_Target);
                                target.ph_Commutator.AcceptChanges();


                        }
                    }




                    // The trailing space in the filter is ignored by the expression parser, so
                    // this matches the same rows as address={0}.
                    query = string.Format("address={0} ", this.FullAdress);

                    arrrow_ph_CommutatorID_Source = (CfgDataSet.ph_CommutatorIDRow[])source.ph_CommutatorID.Select(query);

                    if (arrrow_ph_CommutatorID_Source != null)
                    {
                        for (int i = 0; i < arrrow_ph_CommutatorID_Source.Length; i++)
                        {

                            row_ph_CommutatorID_Target = target.ph_CommutatorID.Newph_CommutatorIDRow();
                            row_ph_CommutatorID_Target.address = arrrow_ph_CommutatorID_Source[i].address;
                            // numberID, IdParam and commutator_address are copied as stored; only
                            // ObjectID is reshaped below.
                            row_ph_CommutatorID_Target.numberID = arrrow_ph_CommutatorID_Source[i].numberID;
                            row_ph_CommutatorID_Target.IdParam = arrrow_ph_CommutatorID_Source[i].IdParam;
                            row_ph_CommutatorID_Target.commutator_address = arrrow_ph_CommutatorID_Source[i].commutator_address;
                            // ObjectID is stored in target as exactly 32 bytes.
                            row_ph_CommutatorID_Target.ObjectID = new byte[32];



                                for (int j = 0; j < 32; j++)
                                {
                                    row_ph_CommutatorID_Target.ObjectID[j] = 0;
                                }

                                if (arrrow_ph_CommutatorID_Source[i].ObjectID != null)
                                {
                                    // maxLen is the smaller of the source length and 32. A 9-byte
                                    // source fills bytes 0 to 8 and leaves 9 to 31 at zero, while
                                    // a 40-byte source keeps only its first 32 bytes.
                                    int maxLen = arrrow_ph_CommutatorID_Source[i].ObjectID.Length <= 32 ? arrrow_ph_CommutatorID_Source[i].ObjectID.Length: 32;

                                    for (int j = 0; j <maxLen; j++)
                                    {
                                        row_ph_CommutatorID_Target.ObjectID[j] = arrrow_ph_CommutatorID_Source[i].ObjectID[j];
                                    }
                                }

                            




                            target.ph_CommutatorID.Addph_CommutatorIDRow(row_ph_CommutatorID_Target);
                            target.ph_CommutatorID.AcceptChanges();


                        }
                    }


                    query = string.Format("address={0} ", this.FullAdress);

                    arrrow_ph_CommutatorEvent_Source = (CfgDataSet.ph_CommutatorEventRow[])source.ph_CommutatorEvent.Select(query);

                    if (arrrow_ph_CommutatorEvent_Source != null)
                    {
                        for (int i = 0; i < arrrow_ph_CommutatorEvent_Source.Length; i++)
                        {

                            // Event rows copy numberID, numberEvent, Event and commutator_address
                            // as stored; only SNMPEvent is reshaped below.
                            row_ph_CommutatorEvent_Target = target.ph_CommutatorEvent.Newph_CommutatorEventRow();
                            row_ph_CommutatorEvent_Target.address = arrrow_ph_CommutatorEvent_Source[i].address;
                            row_ph_CommutatorEvent_Target.numberID = arrrow_ph_CommutatorEvent_Source[i].numberID;
                            row_ph_CommutatorEvent_Target.numberEvent = arrrow_ph_CommutatorEvent_Source[i].numberEvent;
                            row_ph_CommutatorEvent_Target.Event = arrrow_ph_CommutatorEvent_Source[i].Event;
                            row_ph_CommutatorEvent_Target.commutator_address = arrrow_ph_CommutatorEvent_Source[i].commutator_address;


                            // SNMPEvent is stored in target as exactly 4 bytes.
                            row_ph_CommutatorEvent_Target.SNMPEvent = new byte[4];
                            row_ph_CommutatorEvent_Target.Event = arrrow_ph_CommutatorEvent_Source[i].Event;



                                for (int j = 0; j < 4; j++)
                                {
                                    row_ph_CommutatorEvent_Target.SNMPEvent[j] = 0;
                                }

                                if (arrrow_ph_CommutatorEvent_Source[i].SNMPEvent != null)
                                {
                                    // maxLen is the smaller of the source length and 4. A 2-byte
                                    // source fills bytes 0 and 1 and leaves 2 and 3 at zero, while
                                    // a 6-byte source keeps only its first 4 bytes.
                                    int maxLen = arrrow_ph_CommutatorEvent_Source[i].SNMPEvent.Length <= 4 ? arrrow_ph_CommutatorEvent_Source[i].SNMPEvent.Length : 4;

                                    for (int j = 0; j < maxLen; j++)
                                    {
                                        row_ph_CommutatorEvent_Target.SNMPEvent[j] = arrrow_ph_CommutatorEvent_Source[i].SNMPEvent[j];
                                    }
                                }



                            // Each event row is added and committed on its own, as in the two
                            // commutator tables above.
                            target.ph_CommutatorEvent.Addph_CommutatorEventRow(row_ph_CommutatorEvent_Target);
                            target.ph_CommutatorEvent.AcceptChanges();


                        }
                    }
                }
              

                
            }
            catch (Exception ex)
            {
                // Any exception that escapes the inner try is logged through
                // PelreVikMain.AddException and swallowed; later sections do not run.
                PelreVikMain.AddException(ex);
            }


        }

        /// <summary>
        /// Clears and recreates this device's devices row in target. Unlike CopyOneDeviceData_Plat
        /// it leaves the ph_panel and tcp_ip rows in place, so CopyOneDeviceDataCu finds an
        /// existing tcp_ip row and edits it. When target had the device, GroupSendIP and the three
        /// commutator tables are cleared for FullAdress, but nothing of them is copied here.
        /// </summary>
        public void CopyOneDeviceData_Cu(CfgDataSet source, CfgDataSet target)
        {
            try
            {
                // Both rows are looked up by the devices primary key. The target row gates the
                // cleanup, and the source row gates the rebuild.
                CfgDataSet.devicesRow rowSource_CfgDataSet = source.devices.FindByaddress(this.FullAdress);
                CfgDataSet.devicesRow rowTarget_CfgDataSet = target.devices.FindByaddress(this.FullAdress);

                CfgDataSet.GroupSendIPRow[] arrrow_GroupSendIP_Target = null;

                CfgDataSet.ph_CommutatorRow[] arrrow_ph_Commutator_Target = null;
                CfgDataSet.ph_CommutatorIDRow[] arrrow_ph_CommutatorID_Target = null;
                CfgDataSet.ph_CommutatorEventRow[] arrrow_ph_CommutatorEvent_Target = null;



                // Cleanup runs only when target already has the devices row for this address.
                if (rowTarget_CfgDataSet != null)
                {
                    // The typed Remove takes the row out of the table at once, so the
                    // AdddevicesRow below can reuse the address.
                    target.devices.RemovedevicesRow(rowTarget_CfgDataSet);
                    target.devices.AcceptChanges();

                    // GroupSendIP rows for this address are removed, so the rows
                    // CopyOneDeviceDataCu appends do not sit beside old ones.
                    arrrow_GroupSendIP_Target = (CfgDataSet.GroupSendIPRow[])target.GroupSendIP.Select(string.Format("address={0}", this.FullAdress));

                    if (arrrow_GroupSendIP_Target != null)
                    {
                        for (int i = 0; i < arrrow_GroupSendIP_Target.Length; i++)
                        {
                            target.GroupSendIP.RemoveGroupSendIPRow(arrrow_GroupSendIP_Target[i]);
                        }
                    }
                    target.GroupSendIP.AcceptChanges();

                    // All three commutator tables are queried first and then cleared one after
                    // another, each followed by its own AcceptChanges.
                    arrrow_ph_Commutator_Target = (CfgDataSet.ph_CommutatorRow[])target.ph_Commutator.Select(string.Format("address={0}", this.FullAdress));
                    arrrow_ph_CommutatorID_Target = (CfgDataSet.ph_CommutatorIDRow[])target.ph_CommutatorID.Select(string.Format("address={0}", this.FullAdress));
                    arrrow_ph_CommutatorEvent_Target = (CfgDataSet.ph_CommutatorEventRow[])target.ph_CommutatorEvent.Select(string.Format("address={0}", this.FullAdress));

                    if (arrrow_ph_Commutator_Target != null)
                    {
                        for (int i = 0; i < arrrow_ph_Commutator_Target.Length; i++)
                        {
                            target.ph_Commutator.Removeph_CommutatorRow(arrrow_ph_Commutator_Target[i]);
                        }
                    }
                    target.ph_Commutator.AcceptChanges();

                    if (arrrow_ph_CommutatorID_Target != null)
                    {
                        for (int i = 0; i < arrrow_ph_CommutatorID_Target.Length; i++)
                        {
                            target.ph_CommutatorID.Removeph_CommutatorIDRow(arrrow_ph_CommutatorID_Target[i]);
                        }
                    }
                    target.ph_CommutatorID.AcceptChanges();

                    if (arrrow_ph_CommutatorEvent_Target != null)
                    {
                        for (int i = 0; i < arrrow_ph_CommutatorEvent_Target.Length; i++)
                        {
                            target.ph_CommutatorEvent.Removeph_CommutatorEventRow(arrrow_ph_CommutatorEvent_Target[i]);
                        }
                    }
                    target.ph_CommutatorEvent.AcceptChanges();
                }



                // Without a source row the device stays removed from target, so the copy acts as a
                // delete.
                if (rowSource_CfgDataSet != null)
                {
                   // A fresh row gets only address, level_id, type, adapter_address and NumPR from
                   // source; other columns keep the defaults from NewdevicesRow.
                   rowTarget_CfgDataSet = target.devices.NewdevicesRow();

                    rowTarget_CfgDataSet.address = rowSource_CfgDataSet.address;
                    rowTarget_CfgDataSet.level_id = rowSource_CfgDataSet.level_id;
                    rowTarget_CfgDataSet.type = rowSource_CfgDataSet.type;
                    rowTarget_CfgDataSet.adapter_address = rowSource_CfgDataSet.adapter_address;
                    rowTarget_CfgDataSet.NumPR = rowSource_CfgDataSet.NumPR;
                    
                   



                    // Adding and committing at once leaves the device present in target.devices
                    // for the methods that check it.
                    target.devices.AdddevicesRow(rowTarget_CfgDataSet);
                    target.devices.AcceptChanges();

                   
                    
                }
            }
            catch (Exception ex)
            {
                // Failures are logged through PelreVikMain.AddException and swallowed; the caller
                // gets no signal.
                PelreVikMain.AddException(ex);
            }
        }


        /// <summary>
        /// Copies router network data into target, and only when source has a devices row for
        /// FullAdress and DevType is PH_E_ROUTER. For the device's own tcp_ip row only IpAdresDown,
        /// MaskaDown, ShlusDown and PortOut come from source, so an existing target row keeps its
        /// other values. Related tcp_ip rows picked by the helper query get all ten columns.
        /// GroupSendIP and commutator rows for FullAdress are appended without removing old ones.
        /// </summary>
        public void CopyOneDeviceDataCu(CfgDataSet source, CfgDataSet target)
        {
            try
            {
                CfgDataSet.devicesRow rowSource_CfgDataSet = source.devices.FindByaddress(this.FullAdress);
                CfgDataSet.devicesRow rowTarget_CfgDataSet = target.devices.FindByaddress(this.FullAdress);
                string query="";

                CfgDataSet.tcp_ipRow[] _ph_poll_msiRow_arr_tcp_ip_Source;
                CfgDataSet.tcp_ipRow row_tcp_ip_Source;
                CfgDataSet.tcp_ipRow row_tcp_ip_Target;

                CfgDataSet.GroupSendIPRow[] arrrow_GroupSendIP_Source = null;
                CfgDataSet.GroupSendIPRow rows_GroupSendIP_Target = null;


                CfgDataSet.ph_CommutatorRow[] arrrow_ph_Commutator_Source = null;
                CfgDataSet.ph_CommutatorRow row_ph_Commutator_Target = null;


                CfgDataSet.ph_CommutatorIDRow[] arrrow_ph_CommutatorID_Source = null;
                CfgDataSet.ph_CommutatorIDRow row_ph_CommutatorID_Target = null;


                CfgDataSet.ph_CommutatorEventRow[] arrrow_ph_CommutatorEvent_Source = null;
                CfgDataSet.ph_CommutatorEventRow row_ph_CommutatorEvent_Target = null;


                // Everything below needs the device in source; without it target is left
                // untouched.
                if (rowSource_CfgDataSet != null)
                {
                    if (this.DevType == ZBUS.DEVICES.PH_E_ROUTER)
                    {

                        // Both lookups go by the tcp_ip primary key. Without a source row the
                        // router's own network settings in target are left as they are.
                        row_tcp_ip_Source = source.tcp_ip.FindByaddress(this.FullAdress);
                        row_tcp_ip_Target = target.tcp_ip.FindByaddress(this.FullAdress);
                        if (row_tcp_ip_Source != null)
                        {

                            // On the new-row path the row gets address plus the four columns
                            // below; IPAdres, IPValue, Maska, Shlus and PortIn stay at the
                            // defaults of Newtcp_ipRow, and those defaults are what the log line
                            // prints.
                            if (row_tcp_ip_Target == null)
                            {
                                row_tcp_ip_Target = target.tcp_ip.Newtcp_ipRow();

                                row_tcp_ip_Target.address = row_tcp_ip_Source.address;




                                row_tcp_ip_Target.IpAdresDown = row_tcp_ip_Source.IpAdresDown;
                                row_tcp_ip_Target.MaskaDown = row_tcp_ip_Source.MaskaDown;
                               
                                row_tcp_ip_Target.ShlusDown = row_tcp_ip_Source.ShlusDown;
                               
                                row_tcp_ip_Target.PortOut = row_tcp_ip_Source.PortOut;
                                PelreVikMain.AddUserLogEntry(string.Format("CopyOneDeviceDataCu (self)-> address {0:x}, IPAdres {1}, pAdresDown {2} Maska {3}, MaskaDown {4}, Shlus {5}, ShlusDown {6}, PortIn {7}, PortOut {8}",
                                    row_tcp_ip_Target.address, row_tcp_ip_Target.IPAdres, row_tcp_ip_Target.IpAdresDown, row_tcp_ip_Target.Maska,
                                    row_tcp_ip_Target.MaskaDown, row_tcp_ip_Target.Shlus, row_tcp_ip_Target.ShlusDown, row_tcp_ip_Target.PortIn, row_tcp_ip_Target.PortOut));


                                // The row is added only on this path; the else branch edits the
                                // existing row in place.
                                target.tcp_ip.Addtcp_ipRow(row_tcp_ip_Target);

                                target.tcp_ip.AcceptChanges();
                                
                            }
                            else 
                            {
                                // An existing row keeps its own IPAdres, IPValue, Maska, Shlus and
                                // PortIn; only these four columns are taken from source.
                                row_tcp_ip_Target.IpAdresDown = row_tcp_ip_Source.IpAdresDown;
                                row_tcp_ip_Target.MaskaDown = row_tcp_ip_Source.MaskaDown;
                                row_tcp_ip_Target.ShlusDown = row_tcp_ip_Source.ShlusDown;
                                row_tcp_ip_Target.PortOut = row_tcp_ip_Source.PortOut;

                                PelreVikMain.AddUserLogEntry(string.Format("CopyOneDeviceDataCu (self change)-> address {0:x}, IPAdres {1}, pAdresDown {2} Maska {3}, MaskaDown {4}, Shlus {5}, ShlusDown {6}, PortIn {7}, PortOut {8}",
                                    row_tcp_ip_Target.address, row_tcp_ip_Target.IPAdres, row_tcp_ip_Target.IpAdresDown, row_tcp_ip_Target.Maska,
                                    row_tcp_ip_Target.MaskaDown, row_tcp_ip_Target.Shlus, row_tcp_ip_Target.ShlusDown, row_tcp_ip_Target.PortIn, row_tcp_ip_Target.PortOut));
                                // Commits the in-place edit of the four columns.
                                target.tcp_ip.AcceptChanges();
                            }
                            
                        }


                        // Same helper call as in CopyOneDeviceDataPlat, building the filter from
                        // AdressOneTYpeChildrn and FullAdress.
                        query = GetString.GetStringByQueryDataSetString(QueryDataSetString.AdressOneTYpeChildrn, (CfgDataSet.devicesRow)null,this.FullAdress);

                        _ph_poll_msiRow_arr_tcp_ip_Source = (CfgDataSet.tcp_ipRow[])source.tcp_ip.Select(query);

                        if (_ph_poll_msiRow_arr_tcp_ip_Source != null)
                        {
                            for (int i = 0; i < _ph_poll_msiRow_arr_tcp_ip_Source.Length; i++)
                            {
                                // A related tcp_ip row is written only if target.devices already
                                // holds a device with the same address.
                                rowTarget_CfgDataSet = target.devices.FindByaddress(_ph_poll_msiRow_arr_tcp_ip_Source[i].address);
                                row_tcp_ip_Target = target.tcp_ip.FindByaddress(_ph_poll_msiRow_arr_tcp_ip_Source[i].address);

                                // funcCall is true when target has no tcp_ip row for this address
                                // yet, so one must be created and added.
                                bool funcCall = false;
                                if (row_tcp_ip_Target == null)
                                {
                                    funcCall = true;
                                }



                                // Rows whose device is missing in target are skipped with no log
                                // entry.
                                if (rowTarget_CfgDataSet != null)
                                {
                                    if (funcCall)
                                    {
                                        row_tcp_ip_Target = target.tcp_ip.Newtcp_ipRow();
                                    }

                                    // Unlike the router's own row, related rows take all ten
                                    // columns from source, overwriting the target's values.
                                    row_tcp_ip_Target.address = _ph_poll_msiRow_arr_tcp_ip_Source[i].address;
                                    row_tcp_ip_Target.IPAdres = _ph_poll_msiRow_arr_tcp_ip_Source[i].IPAdres;
                                    row_tcp_ip_Target.IPValue = _ph_poll_msiRow_arr_tcp_ip_Source[i].IPValue;
                                    row_tcp_ip_Target.IpAdresDown = _ph_poll_msiRow_arr_tcp_ip_Source[i].IpAdresDown;
                                    row_tcp_ip_Target.Maska = _ph_poll_msiRow_arr_tcp_ip_Source[i].Maska;
                                    row_tcp_ip_Target.MaskaDown = _ph_poll_msiRow_arr_tcp_ip_Source[i].MaskaDown;
                                    row_tcp_ip_Target.Shlus = _ph_poll_msiRow_arr_tcp_ip_Source[i].Shlus;
                                    row_tcp_ip_Target.ShlusDown = _ph_poll_msiRow_arr_tcp_ip_Source[i].ShlusDown;
                                    row_tcp_ip_Target.PortIn = _ph_poll_msiRow_arr_tcp_ip_Source[i].PortIn;
                                    row_tcp_ip_Target.PortOut = _ph_poll_msiRow_arr_tcp_ip_Source[i].PortOut;

                                    // Here the log entry is written before the row is added to the
                                    // table.
                                    PelreVikMain.AddUserLogEntry(string.Format("CopyOneDeviceDataCu-> address {0:x}, IPAdres {1}, pAdresDown {2} Maska {3}, MaskaDown {4}, Shlus {5}, ShlusDown {6}, PortIn {7}, PortOut {8}",
                          row_tcp_ip_Target.address, row_tcp_ip_Target.IPAdres, row_tcp_ip_Target.IpAdresDown, row_tcp_ip_Target.Maska,
                          row_tcp_ip_Target.MaskaDown, row_tcp_ip_Target.Shlus, row_tcp_ip_Target.ShlusDown, row_tcp_ip_Target.PortIn, row_tcp_ip_Target.PortOut));

                                    if (funcCall)
                                    {
                                        target.tcp_ip.Addtcp_ipRow(row_tcp_ip_Target);
                                    }
                                    

                                    // Committed per row, so rows written before a later failure
                                    // stay in target.
                                    target.tcp_ip.AcceptChanges();
                                }
                            }
                        }
                    }

                    // GroupSendIP rows are selected by exact address FullAdress, and no
                    // target.devices check is made, so every matching source row is appended.
                    if (this.DevType == ZBUS.DEVICES.PH_E_ROUTER)
                    {

                        arrrow_GroupSendIP_Source = (CfgDataSet.GroupSendIPRow[])source.GroupSendIP.Select(string.Format("address={0}", this.FullAdress));

                        if (arrrow_GroupSendIP_Source != null)
                        {
                            for (int i = 0; i < arrrow_GroupSendIP_Source.Length; i++)
                            {
                               
                                    rows_GroupSendIP_Target = target.GroupSendIP.NewGroupSendIPRow();
                                    rows_GroupSendIP_Target.address = arrrow_GroupSendIP_Source[i].address;
                                    rows_GroupSendIP_Target.IPAddress = arrrow_GroupSendIP_Source[i].IPAddress;
                                    rows_GroupSendIP_Target.IPValue = arrrow_GroupSendIP_Source[i].IPValue;
                                    rows_GroupSendIP_Target.IPMaska = arrrow_GroupSendIP_Source[i].IPMaska;
                                    target.GroupSendIP.AddGroupSendIPRow(rows_GroupSendIP_Target);
                              

                            }
                            // Commits the appended rows once, after the loop.
                            target.GroupSendIP.AcceptChanges();
                        }
                    }


                    // The commutator tables are copied with the same fixed-size byte handling as
                    // in CopyOneDeviceDataPlat.
                    if (this.DevType == ZBUS.DEVICES.PH_E_ROUTER)
                    {
                        query = string.Format("address={0}", this.FullAdress);
                        arrrow_ph_Commutator_Source = (CfgDataSet.ph_CommutatorRow[])source.ph_Commutator.Select(query);

                        if (arrrow_ph_Commutator_Source != null)
                        {
                            for (int i = 0; i < arrrow_ph_Commutator_Source.Length; i++)
                            {

                                row_ph_Commutator_Target = target.ph_Commutator.Newph_CommutatorRow();
                                row_ph_Commutator_Target.address = arrrow_ph_Commutator_Source[i].address;
                                row_ph_Commutator_Target.IPAdres = arrrow_ph_Commutator_Source[i].IPAdres;
                                row_ph_Commutator_Target.IPValur = arrrow_ph_Commutator_Source[i].IPValur;
                                row_ph_Commutator_Target.commutator_address = arrrow_ph_Commutator_Source[i].commutator_address;
                                // Community is stored in target as exactly 10 bytes; the array is
                                // zeroed and then filled from source.
                                row_ph_Commutator_Target.Community = new byte[10];


                                for (int j = 0; j < 10; j++)
                                {
                                    row_ph_Commutator_Target.Community[j] = 0;
                                }

                                if (arrrow_ph_Commutator_Source[i].Community != null)
                                {
                                    // maxLen is the smaller of the source length and 10. An 8-byte
                                    // source fills bytes 0 to 7 and leaves 8 and 9 at zero, while
                                    // a 12-byte source keeps only its first 10 bytes.
                                    int maxLen = arrrow_ph_Commutator_Source[i].Community.Length <= 10 ? arrrow_ph_Commutator_Source[i].Community.Length : 10;

                                    for (int j = 0; j < maxLen; j++)
                                    {
                                        row_ph_Commutator_Target.Community[j] = arrrow_ph_Commutator_Source[i].Community[j];
                                    }
                                }

                                target.ph_Commutator.Addph_CommutatorRow(row_ph_Commutator_Target);
                                // Each commutator row is committed as soon as it is added.
                                target.ph_Commutator.AcceptChanges();


                            }
                        }



                        // The trailing space in the filter does not change the match; rows with
                        // address equal to FullAdress are selected.
                        query = string.Format("address={0} ", this.FullAdress);
                        arrrow_ph_CommutatorID_Source = (CfgDataSet.ph_CommutatorIDRow[])source.ph_CommutatorID.Select(query);

                        if (arrrow_ph_CommutatorID_Source != null)
                        {
                            for (int i = 0; i < arrrow_ph_CommutatorID_Source.Length; i++)
                            {

                                row_ph_CommutatorID_Target = target.ph_CommutatorID.Newph_CommutatorIDRow();
                                row_ph_CommutatorID_Target.address = arrrow_ph_CommutatorID_Source[i].address;
                                row_ph_CommutatorID_Target.numberID = arrrow_ph_CommutatorID_Source[i].numberID;
                                row_ph_CommutatorID_Target.IdParam = arrrow_ph_CommutatorID_Source[i].IdParam;
                                row_ph_CommutatorID_Target.commutator_address = arrrow_ph_CommutatorID_Source[i].commutator_address;
                                // ObjectID is stored in target as exactly 32 bytes, zeroed first
                                // and then filled from source.
                                row_ph_CommutatorID_Target.ObjectID = new byte[32];
                                


                                for (int j = 0; j < 32; j++)
                                {
                                    row_ph_CommutatorID_Target.ObjectID[j] = 0;
                                }

                                if (arrrow_ph_CommutatorID_Source[i].ObjectID != null)
                                {
                                    // maxLen is the smaller of the source length and 32. A 20-byte
                                    // source fills bytes 0 to 19 and leaves 20 to 31 at zero,
                                    // while a 33-byte source drops its last byte.
                                    int maxLen = arrrow_ph_CommutatorID_Source[i].ObjectID.Length <= 32 ? arrrow_ph_CommutatorID_Source[i].ObjectID.Length : 32;

                                    for (int j = 0; j < maxLen; j++)
                                    {
                                        row_ph_CommutatorID_Target.ObjectID[j] = arrrow_ph_CommutatorID_Source[i].ObjectID[j];
                                    }
                                }

                                target.ph_CommutatorID.Addph_CommutatorIDRow(row_ph_CommutatorID_Target);
                                target.ph_CommutatorID.AcceptChanges();


                            }
                        }
                        query = string.Format("address={0} ", this.FullAdress);
                        arrrow_ph_CommutatorEvent_Source = (CfgDataSet.ph_CommutatorEventRow[])source.ph_CommutatorEvent.Select(query);

                        if (arrrow_ph_CommutatorEvent_Source != null)
                        {
                            for (int i = 0; i < arrrow_ph_CommutatorEvent_Source.Length; i++)
                            {

                                row_ph_CommutatorEvent_Target = target.ph_CommutatorEvent.Newph_CommutatorEventRow();
                                row_ph_CommutatorEvent_Target.address = arrrow_ph_CommutatorEvent_Source[i].address;
                                row_ph_CommutatorEvent_Target.numberID = arrrow_ph_CommutatorEvent_Source[i].numberID;
                                row_ph_CommutatorEvent_Target.Event = arrrow_ph_CommutatorEvent_Source[i].Event;
                                row_ph_CommutatorEvent_Target.numberEvent = arrrow_ph_CommutatorEvent_Source[i].numberEvent;
                                row_ph_CommutatorEvent_Target.commutator_address = arrrow_ph_CommutatorEvent_Source[i].commutator_address;
                                // SNMPEvent is stored in target as exactly 4 bytes, zeroed first
                                // and then filled from source.
                                row_ph_CommutatorEvent_Target.SNMPEvent = new byte[4];

                                for (int j = 0; j < 4; j++)
                                {
                                    row_ph_CommutatorEvent_Target.SNMPEvent[j] = 0;
                                }

                                if (arrrow_ph_CommutatorEvent_Source[i].SNMPEvent != null)
                                {
                                    // maxLen is the smaller of the source length and 4. A 3-byte
                                    // source leaves byte 3 at zero, while a 5-byte source drops
                                    // its last byte.
                                    int maxLen = arrrow_ph_CommutatorEvent_Source[i].SNMPEvent.Length <= 4 ? arrrow_ph_CommutatorEvent_Source[i].SNMPEvent.Length : 4;

                                    for (int j = 0; j < maxLen; j++)
                                    {
                                        row_ph_CommutatorEvent_Target.SNMPEvent[j] = arrrow_ph_CommutatorEvent_Source[i].SNMPEvent[j];
                                    }
                                }

                                target.ph_CommutatorEvent.Addph_CommutatorEventRow(row_ph_CommutatorEvent_Target);
                                // Committed per row, like the other two commutator tables.
                                target.ph_CommutatorEvent.AcceptChanges();


                            }
                        }
                    }
                }

              
              
            }
            catch (Exception ex)
            {
                // Failures are logged through PelreVikMain.AddException and swallowed; sections
                // already written stay committed in target.
                PelreVikMain.AddException(ex);
            }
        }


    }
}
