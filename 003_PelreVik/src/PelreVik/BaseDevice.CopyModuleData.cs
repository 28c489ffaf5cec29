/*
 * Copies the stored configuration of one device, the one at this object's FullAdress, from one
 * CfgDataSet into another, and replaces whatever the target held for that address. Each public
 * method handles one device kind and works in two phases. First, if the target has a devices row
 * for the address, it deletes that row and every dependent row in the kind's own tables. Then, if
 * the source has a devices row, it rebuilds the devices row and the dependent rows field by field
 * in the target. Each table is committed with AcceptChanges straight after it is edited, and any
 * exception goes to PelreVikMain.AddException instead of the caller.
 */
using System;
using System.Linq;
using ZBUS;

namespace PelreVik
{
    public partial class BaseDevice
    {
        #region Копирование параметров устройств из одной таблице в другую

        #region PH_MAPT
        /// <summary>
        /// Replaces the target's MAPT setup for FullAdress with the source's. It covers six tables:
        /// devices, ph_mapt, mapt_loops, mapt_zones, mapt_blocks and mapt_notification. If the
        /// source has no devices row for the address, the call only deletes from the target. It
        /// never copies rows from the target back into the source.
        /// </summary>
        public void CopyOneDeviceData_Mapt(CfgDataSet source, CfgDataSet target)
        {
            try
            {
                // Both lookups use the typed FindByaddress primary-key search, which returns null
                // when no row has that address. The two null results drive the two independent
                // phases below.
                CfgDataSet.devicesRow dr_source = source.devices.FindByaddress(FullAdress);
                CfgDataSet.devicesRow dr_target = target.devices.FindByaddress(FullAdress);
                // Dependent rows are cleared only inside this branch. When the target has no
                // devices row for the address, its ph_mapt and mapt_* tables are not examined
                // before the copy phase adds rows.
                if (dr_target != null)
                {
                    //удаляем из Config
                    target.devices.RemovedevicesRow(dr_target);
                    // AcceptChanges commits the deletion, so the row leaves the table at once
                    // instead of waiting in Deleted state. No pending change is left for a later
                    // GetChanges or adapter update to see.
                    target.devices.AcceptChanges();
                    //удаляем из PH_MAPT
                    CfgDataSet.ph_maptRow dr_mapt_target = target.ph_mapt.FindByaddress(FullAdress);
                    // A missing ph_mapt row is tolerated; AcceptChanges below still runs on the
                    // table either way.
                    if (dr_mapt_target != null)
                    {
                        target.ph_mapt.Removeph_maptRow(dr_mapt_target);
                    }
                    target.ph_mapt.AcceptChanges();
                    //удаляем из MAPT_LOOPS
                    CfgDataSet.mapt_loopsRow[] dr_loop_target = (CfgDataSet.mapt_loopsRow[])target.mapt_loops.Select(string.Format("mapt_address={0}", FullAdress));

                    // The filter is built with string.Format, so a FullAdress of 12 gives
                    // "mapt_address=12" and matches every loop row of this device. The cast to the
                    // typed array works because DataTable.Select returns an array of the typed row
                    // class.
                    if (dr_loop_target != null)
                    {
                        // Select returned a separate array, so removing rows from the table while
                        // walking it does not shift the indexes being read.
                        for (int i = 0; i < dr_loop_target.Length; i++)
                        {
                            target.mapt_loops.Removemapt_loopsRow(dr_loop_target[i]);
                        }
                    }
                    // Commits the loop deletions before the next table is handled. Each table is
                    // committed on its own, so a later failure does not roll back earlier tables.
                    target.mapt_loops.AcceptChanges();
                    //удаляем из MAPT_ZONES
                    CfgDataSet.mapt_zonesRow[] dr_zone_target = (CfgDataSet.mapt_zonesRow[])target.mapt_zones.Select(string.Format("mapt_address={0}", FullAdress));


                    // Zone rows are found by the same mapt_address filter as loops and removed the
                    // same way.
                    if (dr_zone_target != null)
                    {
                        for (int i = 0; i < dr_zone_target.Length; i++)
                        {
                            target.mapt_zones.Removemapt_zonesRow(dr_zone_target[i]);
                        }
                    }
                    target.mapt_zones.AcceptChanges();
                    //удаляем из MAPT_BLOCKS
                    CfgDataSet.mapt_blocksRow[] dr_block_target = (CfgDataSet.mapt_blocksRow[])target.mapt_blocks.Select(string.Format("mapt_address={0}", FullAdress));

                    // Block rows have their own table but use the same mapt_address key.
                    if (dr_block_target != null)
                    {
                        for (int i = 0; i < dr_block_target.Length; i++)
                        {
                            target.mapt_blocks.Removemapt_blocksRow(dr_block_target[i]);
                        }
                    }
                    target.mapt_blocks.AcceptChanges();
                    //удаляем из MAPT_NOTIFICATION
                    CfgDataSet.mapt_notificationRow[] dr_notify_target = (CfgDataSet.mapt_notificationRow[])target.mapt_notification.Select(string.Format("mapt_address={0}", FullAdress));

                    // Notification rows are the last dependent set cleared for MAPT; the delete
                    // phase ends after this table.
                    if (dr_notify_target != null)
                    {
                        for (int i = 0; i < dr_notify_target.Length; i++)
                        {
                            target.mapt_notification.Removemapt_notificationRow(dr_notify_target[i]);
                        }
                    }
                    target.mapt_notification.AcceptChanges();
                }
                // The copy phase runs only when the source holds the device. It always follows the
                // delete phase, so the target never keeps its old values beside the new ones for
                // this address.
                if (dr_source != null)
                { //если такой массив есть в текущем проекте, то добавляем в результирющий проекь
                    // A fresh row is created in the target table, because a DataRow belongs to
                    // exactly one table and cannot be added to another. Only the columns assigned
                    // below are carried over; Description is not copied here, unlike in
                    // CopyOneDeviceData_REMOTE_TABLE.
                    dr_target = target.devices.NewdevicesRow();
                    dr_target.address = dr_source.address;
                    dr_target.level_id = dr_source.level_id;
                    dr_target.type = dr_source.type;
                    dr_target.adapter_address = dr_source.adapter_address;
                    dr_target.NumPR = dr_source.NumPR;
                    // Adding under the same address succeeds because the old target row was
                    // already removed and committed above.
                    target.devices.AdddevicesRow(dr_target);
                    target.devices.AcceptChanges();
                    //копируем из PH_MAPT
                    CfgDataSet.ph_maptRow dr_mapt_source = source.ph_mapt.FindByaddress(FullAdress);
                    // Without a ph_mapt row in the source, the target gets only the devices row
                    // and whatever child rows the source has.
                    if (dr_mapt_source != null)
                    {
                        // Every ph_mapt column is copied one by one. A new column added to the
                        // table must also be added to this list, or the target row keeps that
                        // column's default.
                        CfgDataSet.ph_maptRow dr_mapt_target = target.ph_mapt.Newph_maptRow();
                        dr_mapt_target.address = dr_mapt_source.address;
                        dr_mapt_target.modification = dr_mapt_source.modification;
                        dr_mapt_target.wait_start_confirm = dr_mapt_source.wait_start_confirm;
                        dr_mapt_target.wait_equipment_confirm = dr_mapt_source.wait_equipment_confirm;
                        dr_mapt_target.fire_decision = dr_mapt_source.fire_decision;
                        dr_mapt_target.equipment_duration = dr_mapt_source.equipment_duration;
                        dr_mapt_target.wait_start_confirm_time = dr_mapt_source.wait_start_confirm_time;
                        dr_mapt_target.start_delay = dr_mapt_source.start_delay;
                        dr_mapt_target.start_duration = dr_mapt_source.start_duration;
                        dr_mapt_target.start_interval = dr_mapt_source.start_interval;
                        dr_mapt_target.reset_off_time = dr_mapt_source.reset_off_time;
                        dr_mapt_target.reset_ignore_time = dr_mapt_source.reset_ignore_time;
                        dr_mapt_target.zone = dr_mapt_source.zone;
                        dr_mapt_target.user_notice_open_circuit = dr_mapt_source.user_notice_open_circuit;
                        dr_mapt_target.user_notice_1 = dr_mapt_source.user_notice_1;
                        dr_mapt_target.user_notice_2 = dr_mapt_source.user_notice_2;
                        dr_mapt_target.user_notice_short_circuit = dr_mapt_source.user_notice_short_circuit;
                        dr_mapt_target.crelay_condition = dr_mapt_source.crelay_condition;
                        dr_mapt_target.text = dr_mapt_source.text;
                        dr_mapt_target.activation_on_reset = dr_mapt_source.activation_on_reset;

                        // These PT2 and TO related fields are copied without a fallback. An
                        // exception from any of them stops the method and sends it to the outer
                        // catch.
                        dr_mapt_target.logic_of_operation_PT2 = dr_mapt_source.logic_of_operation_PT2;
                        dr_mapt_target.Fire_Equipment1 = dr_mapt_source.Fire_Equipment1;
                        dr_mapt_target.Managment_TO = dr_mapt_source.Managment_TO;
                        dr_mapt_target.qweryTimeOut = dr_mapt_source.qweryTimeOut;
                        dr_mapt_target.qweryTimeOutValue = dr_mapt_source.qweryTimeOutValue;
                        dr_mapt_target.DO_Managemrnt_TO = dr_mapt_source.DO_Managemrnt_TO;
                        // A typed row getter throws StrongTypingException when the column holds
                        // DBNull. Here that case gives the target a timeWaitPt2 of 0.
                        try
                        {
                            dr_mapt_target.timeWaitPt2 = dr_mapt_source.timeWaitPt2;
                        }
                        catch { dr_mapt_target.timeWaitPt2 = 0; }
                        // Reads io_shl_typ only to test whether it throws. The local t is never
                        // used afterwards.
                        try
                        {
                            bool t = dr_mapt_source.io_shl_typ;
                        }
                        catch
                        {
                            // On DBNull the source row itself is set to false, so the source
                            // dataset is changed by this call. The copy on the next line then
                            // reads a real value.
                            dr_mapt_source.io_shl_typ = false;
                        }
                        dr_mapt_target.io_shl_typ = dr_mapt_source.io_shl_typ;
                        // The ph_mapt row is added and committed right away, before the child
                        // tables are copied.
                        target.ph_mapt.Addph_maptRow(dr_mapt_target);
                        target.ph_mapt.AcceptChanges();
                    }
                    //копируем из MAPT_LOOPS
                    CfgDataSet.mapt_loopsRow[] dr_loop_source = (CfgDataSet.mapt_loopsRow[])source.mapt_loops.Select(string.Format("mapt_address={0}", FullAdress));
                    // Each source loop row with this address becomes a new target loop row. The
                    // mapt_address value is copied from the source row, so it equals FullAdress.
                    if (dr_loop_source != null)
                    {
                        for (int i = 0; i < dr_loop_source.Length; i++)
                        {
                            CfgDataSet.mapt_loopsRow dr_loop_target = target.mapt_loops.Newmapt_loopsRow();
                            dr_loop_target.mapt_address = dr_loop_source[i].mapt_address;
                            dr_loop_target.loop_number = dr_loop_source[i].loop_number;
                            dr_loop_target.enabled = dr_loop_source[i].enabled;
                            dr_loop_target.reask = dr_loop_source[i].reask;
                            dr_loop_target.isnormalclosed = dr_loop_source[i].isnormalclosed;
                            dr_loop_target.isnormalopen = dr_loop_source[i].isnormalopen;
                            dr_loop_target.Barrier_on_a_loop = dr_loop_source[i].Barrier_on_a_loop;
                            dr_loop_target.text = dr_loop_source[i].text;

                            // Rows are added one at a time inside the loop and committed once
                            // after it ends.
                            target.mapt_loops.Addmapt_loopsRow(dr_loop_target);
                        }
                        target.mapt_loops.AcceptChanges();
                    }
                    //копируем из MAPT_ZONES
                    CfgDataSet.mapt_zonesRow[] dr_zone_source = (CfgDataSet.mapt_zonesRow[])source.mapt_zones.Select(string.Format("mapt_address={0}", FullAdress));
                    // Zone rows carry a zone number and a condition per MAPT address. They are
                    // copied in source order.
                    if (dr_zone_source != null)
                    {
                        for (int i = 0; i < dr_zone_source.Length; i++)
                        {
                            CfgDataSet.mapt_zonesRow dr_zone_target = target.mapt_zones.Newmapt_zonesRow();
                            dr_zone_target.mapt_address = dr_zone_source[i].mapt_address;
                            dr_zone_target.zone_number = dr_zone_source[i].zone_number;
                            dr_zone_target.condition = dr_zone_source[i].condition;
                            target.mapt_zones.Addmapt_zonesRow(dr_zone_target);
                        }
                        target.mapt_zones.AcceptChanges();
                    }
                    //копируем из MAPT_BLOCKS
                    CfgDataSet.mapt_blocksRow[] dr_block_source = (CfgDataSet.mapt_blocksRow[])source.mapt_blocks.Select(string.Format("mapt_address={0}", FullAdress));
                    // Block rows have the same three columns as zone rows but live in mapt_blocks.
                    if (dr_block_source != null)
                    {
                        for (int i = 0; i < dr_block_source.Length; i++)
                        {
                            CfgDataSet.mapt_blocksRow dr_block_target = target.mapt_blocks.Newmapt_blocksRow();
                            dr_block_target.mapt_address = dr_block_source[i].mapt_address;
                            dr_block_target.zone_number = dr_block_source[i].zone_number;
                            dr_block_target.condition = dr_block_source[i].condition;
                            target.mapt_blocks.Addmapt_blocksRow(dr_block_target);
                        }
                        target.mapt_blocks.AcceptChanges();
                    }
                    //копируем из MAPT_NOTIFY
                    CfgDataSet.mapt_notificationRow[] dr_notify_source = (CfgDataSet.mapt_notificationRow[])source.mapt_notification.Select(string.Format("mapt_address={0}", FullAdress));
                    // Notification rows follow the same pattern; an empty Select result simply
                    // adds nothing.
                    if (dr_notify_source != null)
                    {
                        for (int i = 0; i < dr_notify_source.Length; i++)
                        {
                            CfgDataSet.mapt_notificationRow dr_notify_target = target.mapt_notification.Newmapt_notificationRow();
                            dr_notify_target.mapt_address = dr_notify_source[i].mapt_address;
                            dr_notify_target.zone_number = dr_notify_source[i].zone_number;
                            dr_notify_target.condition = dr_notify_source[i].condition;
                            target.mapt_notification.Addmapt_notificationRow(dr_notify_target);
                        }
                        target.mapt_notification.AcceptChanges();
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception in either phase ends here and the method returns normally. Tables
                // edited and committed before the failure keep their changes, and the caller gets
                // no signal.
                PelreVikMain.AddException(ex);
            }
        }
        #endregion

        #region HOCHIKI_LC
        /// <summary>
        /// Replaces the target's Hochiki loop-controller data for FullAdress with the source's. It
        /// covers devices, ph_lc, hochiki_devices, hochiki_io and hochiki_zones. Child tables are
        /// matched on lc_address, and ph_lc is found by its primary key.
        /// </summary>
        public void CopyOneDeviceData_HOCHIKI_LC(CfgDataSet source, CfgDataSet target)
        {
            try
            {
                CfgDataSet.devicesRow dr_source = source.devices.FindByaddress(FullAdress);
                // A null target row skips the whole delete phase, including the hochiki_* tables.
                CfgDataSet.devicesRow dr_target = target.devices.FindByaddress(FullAdress);
                if (dr_target != null)
                {
                    //удаляем из Config
                    target.devices.RemovedevicesRow(dr_target);
                    target.devices.AcceptChanges();
                    //удаляем из PH_LC
                    CfgDataSet.ph_lcRow dr_lc_target = target.ph_lc.FindByaddress(FullAdress);
                    // The ph_lc row is keyed by the same address as the devices row.
                    if (dr_lc_target != null)
                    {
                        target.ph_lc.Removeph_lcRow(dr_lc_target);
                    }
                    target.ph_lc.AcceptChanges();
                    //удаляем из HOCHIKI_DEVICES
                    CfgDataSet.hochiki_devicesRow[] dr_dev_target = (CfgDataSet.hochiki_devicesRow[])target.hochiki_devices.Select(string.Format("lc_address={0}", FullAdress));

                    // With FullAdress 12 the filter reads "lc_address=12" and picks every Hochiki
                    // device hung on this controller.
                    if (dr_dev_target != null)
                    {
                        for (int i = 0; i < dr_dev_target.Length; i++)
                        {
                            target.hochiki_devices.Removehochiki_devicesRow(dr_dev_target[i]);
                        }
                    }
                    target.hochiki_devices.AcceptChanges();
                    //удаляем из HOCHIKI_IO
                    CfgDataSet.hochiki_ioRow[] dr_io_target = (CfgDataSet.hochiki_ioRow[])target.hochiki_io.Select(string.Format("lc_address={0}", FullAdress));

                    // I/O rows are found by controller address alone, whatever hdev_adr they
                    // belong to.
                    if (dr_io_target != null)
                    {
                        for (int i = 0; i < dr_io_target.Length; i++)
                        {
                            target.hochiki_io.Removehochiki_ioRow(dr_io_target[i]);
                        }
                    }
                    target.hochiki_io.AcceptChanges();
                    //удаляем из HOCHIKI_ZONES
                    CfgDataSet.hochiki_zonesRow[] dr_zone_target = (CfgDataSet.hochiki_zonesRow[])target.hochiki_zones.Select(string.Format("lc_address={0}", FullAdress));

                    // Zone rows are removed last; this ends the delete phase for the controller.
                    if (dr_zone_target != null)
                    {
                        for (int i = 0; i < dr_zone_target.Length; i++)
                        {
                            target.hochiki_zones.Removehochiki_zonesRow(dr_zone_target[i]);
                        }
                    }
                    target.hochiki_zones.AcceptChanges();
                }
                // Copy phase, run only when the source has a devices row; otherwise the target
                // ends with the controller removed.
                if (dr_source != null)
                { //если такой массив есть в текущем проекте, то добавляем в результирющий проекь
                    dr_target = target.devices.NewdevicesRow();
                    dr_target.address = dr_source.address;
                    dr_target.level_id = dr_source.level_id;
                    dr_target.type = dr_source.type;
                    dr_target.adapter_address = dr_source.adapter_address;
                    dr_target.NumPR = dr_source.NumPR;
                    target.devices.AdddevicesRow(dr_target);
                    target.devices.AcceptChanges();
                    //копируем из PH_LC
                    CfgDataSet.ph_lcRow dr_lc_source = source.ph_lc.FindByaddress(FullAdress);
                    if (dr_lc_source != null)
                    {
                        // Only the address column of ph_lc is copied, so any other columns the
                        // target row has keep their defaults.
                        CfgDataSet.ph_lcRow dr_lc_target = target.ph_lc.Newph_lcRow();
                        dr_lc_target.address = dr_lc_source.address;
                        target.ph_lc.Addph_lcRow(dr_lc_target);
                        target.ph_lc.AcceptChanges();
                    }
                    //копируем из HOCHIKI_DEVICES
                    CfgDataSet.hochiki_devicesRow[] dr_dev_source = (CfgDataSet.hochiki_devicesRow[])source.hochiki_devices.Select(string.Format("lc_address={0}", FullAdress));
                    // Each Hochiki device row keeps its controller address, device address and
                    // type. Source order is preserved.
                    if (dr_dev_source != null)
                    {
                        for (int i = 0; i < dr_dev_source.Length; i++)
                        {
                            CfgDataSet.hochiki_devicesRow dr_dev_target = target.hochiki_devices.Newhochiki_devicesRow();
                            dr_dev_target.lc_address = dr_dev_source[i].lc_address;
                            dr_dev_target.hdev_adr = dr_dev_source[i].hdev_adr;
                            dr_dev_target.type = dr_dev_source[i].type;
                            target.hochiki_devices.Addhochiki_devicesRow(dr_dev_target);
                        }
                        target.hochiki_devices.AcceptChanges();
                    }
                    //копируем из HOCHIKI_IO
                    CfgDataSet.hochiki_ioRow[] dr_io_source = (CfgDataSet.hochiki_ioRow[])source.hochiki_io.Select(string.Format("lc_address={0}", FullAdress));
                    // I/O rows are keyed by controller address, hdev_adr and io_number. None of
                    // their fields has a fallback, so a throwing getter aborts the rest of the
                    // copy.
                    if (dr_io_source != null)
                    {
                        for (int i = 0; i < dr_io_source.Length; i++)
                        {
                            CfgDataSet.hochiki_ioRow dr_io_target = target.hochiki_io.Newhochiki_ioRow();
                            dr_io_target.lc_address = dr_io_source[i].lc_address;
                            dr_io_target.hdev_adr = dr_io_source[i].hdev_adr;
                            dr_io_target.io_number = dr_io_source[i].io_number;
                            dr_io_target.zone = dr_io_source[i].zone;
                            dr_io_target.reask = dr_io_source[i].reask;
                            dr_io_target.isinput = dr_io_source[i].isinput;
                            dr_io_target.act_condition = dr_io_source[i].act_condition;
                            dr_io_target.deact_condition = dr_io_source[i].deact_condition;
                            dr_io_target.treshold = dr_io_source[i].treshold;
                            dr_io_target.gradient = dr_io_source[i].gradient;
                            dr_io_target.text = dr_io_source[i].text;
                            dr_io_target.delay = dr_io_source[i].delay;
                            dr_io_target.duration = dr_io_source[i].duration;
                            target.hochiki_io.Addhochiki_ioRow(dr_io_target);
                        }
                        target.hochiki_io.AcceptChanges();
                    }
                    //копируем из HOCHIKI_ZONES
                    CfgDataSet.hochiki_zonesRow[] dr_zone_source = (CfgDataSet.hochiki_zonesRow[])source.hochiki_zones.Select(string.Format("lc_address={0}", FullAdress));
                    // Zone rows link a device output to a zone number.
                    if (dr_zone_source != null)
                    {
                        for (int i = 0; i < dr_zone_source.Length; i++)
                        {
                            CfgDataSet.hochiki_zonesRow dr_zone_target = target.hochiki_zones.Newhochiki_zonesRow();
                            dr_zone_target.lc_address = dr_zone_source[i].lc_address;
                            dr_zone_target.hdev_adr = dr_zone_source[i].hdev_adr;
                            dr_zone_target.output = dr_zone_source[i].output;
                            dr_zone_target.zone_number = dr_zone_source[i].zone_number;
                            target.hochiki_zones.Addhochiki_zonesRow(dr_zone_target);
                        }
                        // Last commit of the Hochiki copy; after it the target mirrors the source
                        // for this controller in all five tables.
                        target.hochiki_zones.AcceptChanges();
                    }

                }
            }
            catch (Exception ex)
            {
                PelreVikMain.AddException(ex);
            }
        }
        #endregion

        #region Unitest_LC
        /// <summary>
        /// Replaces the target's Unitest loop-controller data for FullAdress with the source's. It
        /// covers devices, pu_lc, unitest_device, unitest_io and unitest_zones. The unitest_zones
        /// table is matched on a column named lc_adress, while the other child tables use
        /// lc_address.
        /// </summary>
        public void CopyOneDeviceData_UNITEST_LC(CfgDataSet source, CfgDataSet target)
        {
            try
            {
                CfgDataSet.devicesRow dr_source = source.devices.FindByaddress(FullAdress);
                CfgDataSet.devicesRow dr_target = target.devices.FindByaddress(FullAdress);
                if (dr_target != null)
                {
                    //удаляем из Config
                    target.devices.RemovedevicesRow(dr_target);
                    target.devices.AcceptChanges();
                    //удаляем из pu_lc
                    CfgDataSet.pu_lcRow dr_lc_target = target.pu_lc.FindByaddress(FullAdress);
                    // pu_lc is found by primary key; its absence is tolerated and the table is
                    // still committed.
                    if (dr_lc_target != null)
                    {
                        target.pu_lc.Removepu_lcRow(dr_lc_target);
                    }
                    target.pu_lc.AcceptChanges();
                    //удаляем из unitest_device
                    CfgDataSet.unitest_deviceRow[] dr_dev_target = (CfgDataSet.unitest_deviceRow[])target.unitest_device.Select(string.Format("lc_address={0}", FullAdress));

                    // The filter "lc_address=12" for FullAdress 12 selects every Unitest device on
                    // this controller.
                    if (dr_dev_target != null)
                    {
                        for (int i = 0; i < dr_dev_target.Length; i++)
                        {
                            target.unitest_device.Removeunitest_deviceRow(dr_dev_target[i]);
                        }
                    }
                    target.unitest_device.AcceptChanges();
                    //удаляем из unitest_io
                    CfgDataSet.unitest_ioRow[] dr_io_target = (CfgDataSet.unitest_ioRow[])target.unitest_io.Select(string.Format("lc_address={0}", FullAdress));

                    // I/O rows are removed by controller address alone.
                    if (dr_io_target != null)
                    {
                        for (int i = 0; i < dr_io_target.Length; i++)
                        {
                            target.unitest_io.Removeunitest_ioRow(dr_io_target[i]);
                        }
                    }
                    target.unitest_io.AcceptChanges();
                    //удаляем из unitest_zones
                    CfgDataSet.unitest_zonesRow[] dr_zone_target = (CfgDataSet.unitest_zonesRow[])target.unitest_zones.Select(string.Format("lc_adress={0}", FullAdress));

                    // This filter uses lc_adress, the column name unitest_zones actually has (it
                    // is also written at the copy step below), so the key reads differently from
                    // the lc_address used for the other tables.
                    if (dr_zone_target != null)
                    {
                        for (int i = 0; i < dr_zone_target.Length; i++)
                        {
                            target.unitest_zones.Removeunitest_zonesRow(dr_zone_target[i]);
                        }
                    }
                    target.unitest_zones.AcceptChanges();
                }
                // The copy phase runs only if the source has a devices row; with no source row the
                // call only deletes.
                if (dr_source != null)
                { //если такой массив есть в текущем проекте, то добавляем в результирющий проекь
                    dr_target = target.devices.NewdevicesRow();
                    dr_target.address = dr_source.address;
                    dr_target.level_id = dr_source.level_id;
                    dr_target.type = dr_source.type;
                    dr_target.adapter_address = dr_source.adapter_address;
                    dr_target.NumPR = dr_source.NumPR;
                    target.devices.AdddevicesRow(dr_target);
                    target.devices.AcceptChanges();
                    //копируем из pu_lc
                    CfgDataSet.pu_lcRow dr_lc_source = source.pu_lc.FindByaddress(FullAdress);
                    if (dr_lc_source != null)
                    {
                        // Copies the address, CRC, line type and reserve address of the controller
                        // row into a new target row.
                        CfgDataSet.pu_lcRow dr_lc_target = target.pu_lc.Newpu_lcRow();
                        dr_lc_target.address = dr_lc_source.address;
                        dr_lc_target.CRC = dr_lc_source.CRC;
                        dr_lc_target.typAddressLine = dr_lc_source.typAddressLine;
                        dr_lc_target.reservAddress = dr_lc_source.reservAddress;
                        target.pu_lc.Addpu_lcRow(dr_lc_target);
                        target.pu_lc.AcceptChanges();
                    }
                    //копируем из unitest_device
                    CfgDataSet.unitest_deviceRow[] dr_dev_source = (CfgDataSet.unitest_deviceRow[])source.unitest_device.Select(string.Format("lc_address={0}", FullAdress));
                    // Device rows carry serial number, reserve flag, CRC and param besides the
                    // address pair. Each is copied without a fallback.
                    if (dr_dev_source != null)
                    {
                        for (int i = 0; i < dr_dev_source.Length; i++)
                        {
                            CfgDataSet.unitest_deviceRow dr_dev_target = target.unitest_device.Newunitest_deviceRow();
                            dr_dev_target.lc_address = dr_dev_source[i].lc_address;
                            dr_dev_target.hdev_adr = dr_dev_source[i].hdev_adr;
                            dr_dev_target.type = dr_dev_source[i].type;
                            dr_dev_target.sn_num = dr_dev_source[i].sn_num;
                            dr_dev_target.reserv = dr_dev_source[i].reserv;
                            dr_dev_target.CRC = dr_dev_source[i].CRC;
                            dr_dev_target.param = dr_dev_source[i].param;
                            target.unitest_device.Addunitest_deviceRow(dr_dev_target);
                        }
                        target.unitest_device.AcceptChanges();
                    }
                    //копируем из unitest_io
                    CfgDataSet.unitest_ioRow[] dr_io_source = (CfgDataSet.unitest_ioRow[])source.unitest_io.Select(string.Format("lc_address = {0}", FullAdress));
                    // The spaces around "=" in this filter do not change the match; it selects the
                    // same rows as "lc_address=12" would.
                    if (dr_io_source != null)
                    {
                        for (int i = 0; i < dr_io_source.Length; i++)
                        {
                            CfgDataSet.unitest_ioRow dr_io_target = target.unitest_io.Newunitest_ioRow();
                            dr_io_target.lc_address = dr_io_source[i].lc_address;
                            dr_io_target.hdev_adr = dr_io_source[i].hdev_adr;
                            dr_io_target.io_number = dr_io_source[i].io_number;

                            // Each try block here falls back when the source getter throws on
                            // DBNull. The target then gets the notice string that
                            // ZBUSBase.GetNoticeStringByCode returns for NOTICES.NO_NOTICES, and
                            // the source row is left untouched.
                            try
                            { dr_io_target.c_act = dr_io_source[i].c_act; }
                            catch (System.Exception)
                            { dr_io_target.c_act = ZBUSBase.GetNoticeStringByCode(NOTICES.NO_NOTICES); }

                            try
                            { dr_io_target.c_deact = dr_io_source[i].c_deact; }
                            catch (System.Exception)
                            { dr_io_target.c_deact = ZBUSBase.GetNoticeStringByCode(NOTICES.NO_NOTICES); }

                            // zone has no fallback, unlike the condition strings around it. An
                            // exception here ends the copy in the outer catch, with this I/O row
                            // not yet added.
                            dr_io_target.zone = dr_io_source[i].zone;

                            // act_condition2 is copied before act_condition1. Both use the same
                            // NO_NOTICES fallback.
                            try
                            { dr_io_target.act_condition2 = dr_io_source[i].act_condition2; }
                            catch (System.Exception)
                            { dr_io_target.act_condition2 = ZBUSBase.GetNoticeStringByCode(NOTICES.NO_NOTICES); }

                            dr_io_target.isinput = dr_io_source[i].isinput;

                            try
                            { dr_io_target.act_condition1 = dr_io_source[i].act_condition1; }
                            catch (System.Exception)
                            { dr_io_target.act_condition1 = ZBUSBase.GetNoticeStringByCode(NOTICES.NO_NOTICES); }

                            // deact_condition falls back to the same NO_NOTICES string as c_deact.
                            try
                            { dr_io_target.deact_condition = dr_io_source[i].deact_condition; }
                            catch (System.Exception)
                            { dr_io_target.deact_condition = ZBUSBase.GetNoticeStringByCode(NOTICES.NO_NOTICES); }

                            // param, text, delay and duration are copied directly with no DBNull
                            // handling.
                            dr_io_target.param = dr_io_source[i].param;
                            dr_io_target.text = dr_io_source[i].text;
                            dr_io_target.delay = dr_io_source[i].delay;
                            dr_io_target.duration = dr_io_source[i].duration;
                            target.unitest_io.Addunitest_ioRow(dr_io_target);
                        }
                        target.unitest_io.AcceptChanges();
                    }
                    //копируем из unitest_zones
                    CfgDataSet.unitest_zonesRow[] dr_zone_source = (CfgDataSet.unitest_zonesRow[])source.unitest_zones.Select(string.Format("lc_adress={0}", FullAdress));
                    // The source is read with the same lc_adress column name used in the delete
                    // phase, so both phases address the same zone rows.
                    if (dr_zone_source != null)
                    {
                        for (int i = 0; i < dr_zone_source.Length; i++)
                        {
                            CfgDataSet.unitest_zonesRow dr_zone_target = target.unitest_zones.Newunitest_zonesRow();
                            dr_zone_target.lc_adress = dr_zone_source[i].lc_adress;
                            dr_zone_target.hdev_adr = dr_zone_source[i].hdev_adr;
                            dr_zone_target.output = dr_zone_source[i].output;
                            dr_zone_target.zone_number = dr_zone_source[i].zone_number;
                            target.unitest_zones.Addunitest_zonesRow(dr_zone_target);
                        }
                        // Last commit of the Unitest copy. Tables committed earlier stay committed
                        // even if an exception is raised before this point.
                        target.unitest_zones.AcceptChanges();
                    }

                }
            }
            catch (Exception ex)
            {
                PelreVikMain.AddException(ex);
            }
        }
        #endregion

        #region AMI
        /// <summary>
        /// Replaces the target's input-module data for FullAdress with the source's. It covers
        /// devices, ph_amin and ph_amin_io, and both ph_amin tables are keyed by a column named
        /// address.
        /// </summary>
        public void CopyOneDeviceData_AMI(CfgDataSet source, CfgDataSet target)
        {
            try
            {
                CfgDataSet.devicesRow dr_source = source.devices.FindByaddress(FullAdress);
                CfgDataSet.devicesRow dr_target = target.devices.FindByaddress(FullAdress);
                if (dr_target != null)
                {
                    //удаляем из Config
                    target.devices.RemovedevicesRow(dr_target);
                    target.devices.AcceptChanges();

                    // The single ph_amin row for the module is looked up by primary key.
                    CfgDataSet.ph_aminRow dr_am_target = target.ph_amin.FindByaddress(FullAdress);
                    if (dr_am_target != null)
                    {
                        target.ph_amin.Removeph_aminRow(dr_am_target);
                    }
                    target.ph_amin.AcceptChanges();

                    CfgDataSet.ph_amin_ioRow[] dr_amio_target = (CfgDataSet.ph_amin_ioRow[])target.ph_amin_io.Select(string.Format("address={0}", FullAdress));

                    // With FullAdress 12 the filter "address=12" returns every input channel of
                    // this module.
                    if (dr_amio_target != null)
                    {
                        for (int i = 0; i < dr_amio_target.Length; i++)
                        {
                            target.ph_amin_io.Removeph_amin_ioRow(dr_amio_target[i]);
                        }
                    }
                    target.ph_amin_io.AcceptChanges();
                }
                // The copy phase runs only when the source has the device; otherwise the module
                // ends up absent from the target.
                if (dr_source != null)
                { //если такой массив есть в текущем проекте, то добавляем в результирющий проекь
                    dr_target = target.devices.NewdevicesRow();
                    dr_target.address = dr_source.address;
                    dr_target.level_id = dr_source.level_id;
                    dr_target.type = dr_source.type;
                    dr_target.adapter_address = dr_source.adapter_address;
                    dr_target.NumPR = dr_source.NumPR;
                    target.devices.AdddevicesRow(dr_target);
                    target.devices.AcceptChanges();

                    CfgDataSet.ph_aminRow dr_am_source = source.ph_amin.FindByaddress(FullAdress);
                    if (dr_am_source != null)
                    {
                        CfgDataSet.ph_aminRow dr_am_target = target.ph_amin.Newph_aminRow();
                        dr_am_target.address = dr_am_source.address;
                        // A DBNull flagControl gives both rows the value 1. Writing to the source
                        // as well changes the caller's source dataset, just as io_shl_typ does in
                        // the MAPT copy.
                        try
                        { dr_am_target.flagControl = dr_am_source.flagControl; }
                        catch (System.Exception)
                        {
                            dr_am_target.flagControl = 1;
                            dr_am_source.flagControl = 1;
                        }
                        // textZone has no fallback; a DBNull here throws and ends the copy before
                        // the ph_amin row is added.
                        dr_am_target.textZone = dr_am_source.textZone;
                        try
                        { dr_am_target.numberZone = dr_am_source.numberZone; }
                        catch (System.Exception)
                        {
                            // A DBNull numberZone gives 0 in both target and source, mirroring the
                            // flagControl handling above.
                            dr_am_target.numberZone = 0;
                            dr_am_source.numberZone = 0;
                        }
                        target.ph_amin.Addph_aminRow(dr_am_target);
                        target.ph_amin.AcceptChanges();
                    }

                    CfgDataSet.ph_amin_ioRow[] dr_amio_source = (CfgDataSet.ph_amin_ioRow[])source.ph_amin_io.Select(string.Format("address={0}", FullAdress));
                    // Each input channel row is copied with all its thresholds, zone, type and
                    // timing fields. None has a DBNull fallback.
                    if (dr_amio_source != null)
                    {
                        for (int i = 0; i < dr_amio_source.Length; i++)
                        {
                            CfgDataSet.ph_amin_ioRow dr_amio_target = target.ph_amin_io.Newph_amin_ioRow();
                            dr_amio_target.address = dr_amio_source[i].address;
                            dr_amio_target.io_num = dr_amio_source[i].io_num;
                            dr_amio_target.enabled = dr_amio_source[i].enabled;
                            dr_amio_target.isnormalclosed = dr_amio_source[i].isnormalclosed;
                            dr_amio_target.threshold1 = dr_amio_source[i].threshold1;
                            dr_amio_target.threshold2 = dr_amio_source[i].threshold2;
                            dr_amio_target.norm = dr_amio_source[i].norm;
                            dr_amio_target.zone = dr_amio_source[i].zone;
                            dr_amio_target.text = dr_amio_source[i].text;
                            dr_amio_target.io_typ = dr_amio_source[i].io_typ;
                            dr_amio_target.recalc = dr_amio_source[i].recalc;
                            dr_amio_target.offPowerTime = dr_amio_source[i].offPowerTime;
                            dr_amio_target.timeIgnore = dr_amio_source[i].timeIgnore;
                            dr_amio_target.fireResetFlag = dr_amio_source[i].fireResetFlag;
                            target.ph_amin_io.Addph_amin_ioRow(dr_amio_target);
                        }
                        // The ph_amin_io rows are committed once, after every channel has been
                        // added.
                        target.ph_amin_io.AcceptChanges();
                    }

                }
            }
            catch (Exception ex)
            {
                PelreVikMain.AddException(ex);
            }
        }
        #endregion

        #region AMO
        /// <summary>
        /// Replaces the target's output-module data for FullAdress with the source's. It covers
        /// devices, ph_amout, ph_amout_io and modules_zones, and all three module tables are keyed
        /// by a column named address.
        /// </summary>
        public void CopyOneDeviceData_AMO(CfgDataSet source, CfgDataSet target)
        {
            try
            {
                CfgDataSet.devicesRow dr_source = source.devices.FindByaddress(FullAdress);
                CfgDataSet.devicesRow dr_target = target.devices.FindByaddress(FullAdress);
                if (dr_target != null)
                {
                    //удаляем из Config
                    target.devices.RemovedevicesRow(dr_target);
                    target.devices.AcceptChanges();
                    //удаляем из PH_AMOUT
                    CfgDataSet.ph_amoutRow dr_am_target = target.ph_amout.FindByaddress(FullAdress);
                    // The ph_amout row is removed only if present, and the table is committed
                    // either way.
                    if (dr_am_target != null)
                    {
                        target.ph_amout.Removeph_amoutRow(dr_am_target);
                    }
                    target.ph_amout.AcceptChanges();
                    //удаляем из PH_AMOUT_IO
                    CfgDataSet.ph_amout_ioRow[] dr_amio_target = (CfgDataSet.ph_amout_ioRow[])target.ph_amout_io.Select(string.Format("address={0}", FullAdress));

                    // Output channel rows are selected with "address=12" for FullAdress 12 and
                    // removed one by one.
                    if (dr_amio_target != null)
                    {
                        for (int i = 0; i < dr_amio_target.Length; i++)
                        {
                            target.ph_amout_io.Removeph_amout_ioRow(dr_amio_target[i]);
                        }
                    }
                    target.ph_amout_io.AcceptChanges();
                    //удаляем из MODULES_ZONES
                    CfgDataSet.modules_zonesRow[] dr_zone_target = (CfgDataSet.modules_zonesRow[])target.modules_zones.Select(string.Format("address={0}", FullAdress));

                    // modules_zones rows also hang on the module address and are cleared with the
                    // others.
                    if (dr_zone_target != null)
                    {
                        for (int i = 0; i < dr_zone_target.Length; i++)
                        {
                            target.modules_zones.Removemodules_zonesRow(dr_zone_target[i]);
                        }
                    }
                    target.modules_zones.AcceptChanges();
                }
                // The copy phase needs the source devices row. Without it, the three module tables
                // in the target are left empty for this address.
                if (dr_source != null)
                { //если такой массив есть в текущем проекте, то добавляем в результирющий проекь
                    dr_target = target.devices.NewdevicesRow();
                    dr_target.address = dr_source.address;
                    dr_target.level_id = dr_source.level_id;
                    dr_target.type = dr_source.type;
                    dr_target.adapter_address = dr_source.adapter_address;
                    dr_target.NumPR = dr_source.NumPR;
                    target.devices.AdddevicesRow(dr_target);
                    target.devices.AcceptChanges();
                    //копируем из PH_Amout
                    CfgDataSet.ph_amoutRow dr_am_source = source.ph_amout.FindByaddress(FullAdress);
                    if (dr_am_source != null)
                    {
                        CfgDataSet.ph_amoutRow dr_amo_target = target.ph_amout.Newph_amoutRow();
                        dr_amo_target.address = dr_am_source.address;
                        dr_amo_target.modification = dr_am_source.modification;
                        // These three fallbacks write only to the target row: 0 for numberZone, an
                        // empty string for textZone and 1 for flagControl. The source is not
                        // touched here, unlike in the AMI copy.
                        try
                        { dr_amo_target.numberZone = dr_am_source.numberZone; }
                        catch (System.Exception)
                        { dr_amo_target.numberZone = 0; }
                        try
                        { dr_amo_target.textZone = dr_am_source.textZone; }
                        catch (System.Exception)
                        { dr_amo_target.textZone = ""; }
                        try
                        { dr_amo_target.flagControl = dr_am_source.flagControl; }
                        catch (System.Exception)
                        { dr_amo_target.flagControl = 1; }
                        target.ph_amout.Addph_amoutRow(dr_amo_target);
                        target.ph_amout.AcceptChanges();
                    }
                    //копируем из PH_AMOUT_IO
                    CfgDataSet.ph_amout_ioRow[] dr_amio_source = (CfgDataSet.ph_amout_ioRow[])source.ph_amout_io.Select(string.Format("address={0}", FullAdress));

                    if (dr_amio_source != null)
                    {
                        for (int i = 0; i < dr_amio_source.Length; i++)
                        {
                            // ct starts at 0. If reading controlZone throws on DBNull, the source
                            // row is set to 0 and ct keeps 0, so the target gets 0 either way.
                            byte ct = 0;
                            try
                            { ct = dr_amio_source[i].controlZone; }
                            catch (System.Exception) { dr_amio_source[i].controlZone = 0; }
                            // The target row is created only after controlZone is resolved. An
                            // exception in the try above cannot leave a half-built row behind.
                            CfgDataSet.ph_amout_ioRow dr_amio_target = target.ph_amout_io.Newph_amout_ioRow();
                            dr_amio_target.address = dr_amio_source[i].address;
                            dr_amio_target.io_num = dr_amio_source[i].io_num;
                            dr_amio_target.activation = dr_amio_source[i].activation;
                            dr_amio_target.deactivation = dr_amio_source[i].deactivation;
                            dr_amio_target.delay = dr_amio_source[i].delay;
                            dr_amio_target.duration = dr_amio_source[i].duration;
                            dr_amio_target.text = dr_amio_source[i].text;
                            // control_overload and the two message fields are copied with no
                            // DBNull fallback.
                            dr_amio_target.control_overload = dr_amio_source[i].control_overload;
                            dr_amio_target.activationMessage = dr_amio_source[i].activationMessage;
                            dr_amio_target.deactivationMessage = dr_amio_source[i].deactivationMessage;
                            dr_amio_target.controlZone = ct;
                            target.ph_amout_io.Addph_amout_ioRow(dr_amio_target);
                        }
                        target.ph_amout_io.AcceptChanges();
                    }
                    //копируем из MODULES_ZONES
                    CfgDataSet.modules_zonesRow[] dr_zone_source = (CfgDataSet.modules_zonesRow[])source.modules_zones.Select(string.Format("address={0}", FullAdress));
                    // Each zone row links one output channel, through io_num, to a zone number.
                    // They are copied in source order.
                    if (dr_zone_source != null)
                    {
                        for (int i = 0; i < dr_zone_source.Length; i++)
                        {
                            CfgDataSet.modules_zonesRow dr_zone_target = target.modules_zones.Newmodules_zonesRow();
                            dr_zone_target.address = dr_zone_source[i].address;
                            dr_zone_target.io_num = dr_zone_source[i].io_num;
                            dr_zone_target.zone_number = dr_zone_source[i].zone_number;
                            target.modules_zones.Addmodules_zonesRow(dr_zone_target);
                        }
                        target.modules_zones.AcceptChanges();
                    }

                }
            }
            catch (Exception ex)
            {
                PelreVikMain.AddException(ex);
            }
        }
        #endregion

        /// <summary>
        /// Replaces the target's devices and vt_pair rows for FullAdress with the source's. It is
        /// the only method here that also copies the devices Description column.
        /// </summary>
        public void CopyOneDeviceData_REMOTE_TABLE(CfgDataSet source, CfgDataSet target)
        {
            try
            {
                CfgDataSet.devicesRow dr_source = source.devices.FindByaddress(FullAdress);
                CfgDataSet.devicesRow dr_target = target.devices.FindByaddress(FullAdress);
                if (dr_target != null)
                {
                    //удаляем из Config
                    target.devices.RemovedevicesRow(dr_target);
                    target.devices.AcceptChanges();
                    //удаляем из VT_PAIR
                    CfgDataSet.vt_pairRow[] dr_amio_target = (CfgDataSet.vt_pairRow[])target.vt_pair.Select(string.Format("address={0}", FullAdress));

                    // The filter "address=12" for FullAdress 12 returns all vt_pair rows of this
                    // device, and each one is removed.
                    if (dr_amio_target != null)
                    {
                        for (int i = 0; i < dr_amio_target.Length; i++)
                        {
                            target.vt_pair.Removevt_pairRow(dr_amio_target[i]);
                        }
                    }
                    target.vt_pair.AcceptChanges();
                }
                // With no devices row in the source, the call ends after the delete phase and the
                // target no longer has this device.
                if (dr_source != null)
                { //если такой массив есть в текущем проекте, то добавляем в результирющий проекь
                    dr_target = target.devices.NewdevicesRow();
                    dr_target.address = dr_source.address;
                    dr_target.level_id = dr_source.level_id;
                    dr_target.type = dr_source.type;
                    dr_target.adapter_address = dr_source.adapter_address;
                    dr_target.NumPR = dr_source.NumPR;
                    // Description is carried over here, while the other copy methods leave it at
                    // the new row's default.
                    dr_target.Description = dr_source.Description;
                    target.devices.AdddevicesRow(dr_target);
                    target.devices.AcceptChanges();
                    //копируем из VT_PAIR
                    CfgDataSet.vt_pairRow[] dr_amio_source = (CfgDataSet.vt_pairRow[])source.vt_pair.Select(string.Format("address={0}", FullAdress));

                    // Each pair row keeps its number, type and base. Rows are committed once after
                    // the loop.
                    if (dr_amio_source != null)
                    {
                        for (int i = 0; i < dr_amio_source.Length; i++)
                        {
                            CfgDataSet.vt_pairRow dr_amio_target = target.vt_pair.Newvt_pairRow();
                            dr_amio_target.address = dr_amio_source[i].address;
                            dr_amio_target.pair_number = dr_amio_source[i].pair_number;
                            dr_amio_target.pair_type = dr_amio_source[i].pair_type;
                            dr_amio_target.pair_base = dr_amio_source[i].pair_base;
                            target.vt_pair.Addvt_pairRow(dr_amio_target);
                        }
                        target.vt_pair.AcceptChanges();
                    }

                }
            }
            catch (Exception ex)
            {
                PelreVikMain.AddException(ex);
            }
        }
        #endregion
    }
}
