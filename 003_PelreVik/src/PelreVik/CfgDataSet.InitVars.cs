#pragma warning disable 1591

namespace PelreVik {
    
    
    public partial class CfgDataSet : global::System.Data.DataSet {
        
        /// <summary>
        /// The debugger attribute lets a debugger step over this method by default. The parameter
        /// picks a light pass (false: only reassign the table and relation fields) or a full pass
        /// (true: also let each table that was found run its own InitVars). Example: with initTable
        /// false and all sixty tables present, sixty fields are reassigned, no table InitVars call
        /// is made, and the seventy relation fields are still reassigned.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        internal void InitVars(bool initTable) {
            // Looking up a name that no table in the collection has returns null, and casting null
            // to devicesDataTable leaves the field null without error. If a table by that name
            // exists but is not a devicesDataTable, the explicit cast throws InvalidCastException
            // and the method stops here, so every later field keeps its previous value.
            this.tabledevices = ((devicesDataTable)(base.Tables["devices"]));
            // The initTable flag is tested separately inside each of the sixty blocks, so a false
            // value skips only the per-table InitVars call, never the field assignment above it.
            if ((initTable == true)) {
                // This guard is needed because the lookup above may have returned null, and
                // calling InitVars on a missing table would throw NullReferenceException. Example:
                // initTable true and no devices table: the field becomes null and this block is
                // skipped.
                if ((this.tabledevices != null)) {
                    // Called on the typed table that was just stored, so the table can already be
                    // reached through tabledevices while its own InitVars runs.
                    this.tabledevices.InitVars();
                }
            }
            // Each block stands on its own, so a missing zeus_cb table leaves tablezeus_cb null
            // but does not stop the lookups of the tables that follow.
            this.tablezeus_cb = ((zeus_cbDataTable)(base.Tables["zeus_cb"]));
            if ((initTable == true)) {
                if ((this.tablezeus_cb != null)) {
                    this.tablezeus_cb.InitVars();
                }
            }
            // The string literal must match the table's name in the collection, since the field
            // name plays no part in the lookup. Renaming the table in Tables without changing this
            // literal would leave tablezeus_relays null after the call.
            this.tablezeus_relays = ((zeus_relaysDataTable)(base.Tables["zeus_relays"]));
            if ((initTable == true)) {
                if ((this.tablezeus_relays != null)) {
                    this.tablezeus_relays.InitVars();
                }
            }
            this.tablezeus_klo = ((zeus_kloDataTable)(base.Tables["zeus_klo"]));
            if ((initTable == true)) {
                if ((this.tablezeus_klo != null)) {
                    this.tablezeus_klo.InitVars();
                }
            }
            // The order of these table blocks does not change any result, because each block reads
            // base.Tables by its own key and writes only its own field. Only an exception thrown
            // by a cast cuts off the blocks that follow it.
            this.tableusers = ((usersDataTable)(base.Tables["users"]));
            if ((initTable == true)) {
                if ((this.tableusers != null)) {
                    this.tableusers.InitVars();
                }
            }
            this.tablezeus_aob = ((zeus_aobDataTable)(base.Tables["zeus_aob"]));
            if ((initTable == true)) {
                if ((this.tablezeus_aob != null)) {
                    this.tablezeus_aob.InitVars();
                }
            }
            this.tablezeus_loop = ((zeus_loopDataTable)(base.Tables["zeus_loop"]));
            if ((initTable == true)) {
                if ((this.tablezeus_loop != null)) {
                    this.tablezeus_loop.InitVars();
                }
            }
            // zones_g here and zones_f further down are separate tables with separate typed
            // classes. Each cast must match the class declared for that name, or the
            // InvalidCastException case described for devices applies.
            this.tablezones_g = ((zones_gDataTable)(base.Tables["zones_g"]));
            if ((initTable == true)) {
                if ((this.tablezones_g != null)) {
                    this.tablezones_g.InitVars();
                }
            }
            // groups_g here and group_zones_g below are separate keys. The relation
            // groups_g_groups_union read later is fetched from Relations and does not depend on
            // these table fields.
            this.tablegroups_g = ((groups_gDataTable)(base.Tables["groups_g"]));
            if ((initTable == true)) {
                if ((this.tablegroups_g != null)) {
                    this.tablegroups_g.InitVars();
                }
            }
            this.tablegroup_zones_g = ((group_zones_gDataTable)(base.Tables["group_zones_g"]));
            if ((initTable == true)) {
                if ((this.tablegroup_zones_g != null)) {
                    this.tablegroup_zones_g.InitVars();
                }
            }
            this.tablelpu_groups = ((lpu_groupsDataTable)(base.Tables["lpu_groups"]));
            if ((initTable == true)) {
                if ((this.tablelpu_groups != null)) {
                    this.tablelpu_groups.InitVars();
                }
            }
            this.tablezeus_arb = ((zeus_arbDataTable)(base.Tables["zeus_arb"]));
            if ((initTable == true)) {
                if ((this.tablezeus_arb != null)) {
                    this.tablezeus_arb.InitVars();
                }
            }
            // Table fields and relation fields are never checked against each other. zeus_arb,
            // arb_loops and the zeus_arb_relays relation read later are each fetched on their own
            // key, so one can be null while another is set.
            this.tablearb_loops = ((arb_loopsDataTable)(base.Tables["arb_loops"]));
            if ((initTable == true)) {
                if ((this.tablearb_loops != null)) {
                    this.tablearb_loops.InitVars();
                }
            }
            this.tablezeus_alpu = ((zeus_alpuDataTable)(base.Tables["zeus_alpu"]));
            if ((initTable == true)) {
                if ((this.tablezeus_alpu != null)) {
                    this.tablezeus_alpu.InitVars();
                }
            }
            this.tablealpu_groups = ((alpu_groupsDataTable)(base.Tables["alpu_groups"]));
            if ((initTable == true)) {
                if ((this.tablealpu_groups != null)) {
                    this.tablealpu_groups.InitVars();
                }
            }
            // The key user_groups is also used as a relation key in the relation lines. Tables and
            // relations live in separate collections, so the same string finds two different
            // objects and both lookups are needed.
            this.tableuser_groups = ((user_groupsDataTable)(base.Tables["user_groups"]));
            if ((initTable == true)) {
                if ((this.tableuser_groups != null)) {
                    this.tableuser_groups.InitVars();
                }
            }
            // Like every table field here, this one is named "table" followed by its key. New
            // tables should follow the same pattern so the blocks stay uniform.
            this.tablevt_pair = ((vt_pairDataTable)(base.Tables["vt_pair"]));
            if ((initTable == true)) {
                if ((this.tablevt_pair != null)) {
                    this.tablevt_pair.InitVars();
                }
            }
            this.tableph_panel = ((ph_panelDataTable)(base.Tables["ph_panel"]));
            if ((initTable == true)) {
                if ((this.tableph_panel != null)) {
                    this.tableph_panel.InitVars();
                }
            }
            this.tableph_mapt = ((ph_maptDataTable)(base.Tables["ph_mapt"]));
            if ((initTable == true)) {
                if ((this.tableph_mapt != null)) {
                    this.tableph_mapt.InitVars();
                }
            }
            this.tablemapt_loops = ((mapt_loopsDataTable)(base.Tables["mapt_loops"]));
            if ((initTable == true)) {
                if ((this.tablemapt_loops != null)) {
                    this.tablemapt_loops.InitVars();
                }
            }
            this.tablezones_f = ((zones_fDataTable)(base.Tables["zones_f"]));
            if ((initTable == true)) {
                if ((this.tablezones_f != null)) {
                    this.tablezones_f.InitVars();
                }
            }
            this.tablemapt_zones = ((mapt_zonesDataTable)(base.Tables["mapt_zones"]));
            if ((initTable == true)) {
                if ((this.tablemapt_zones != null)) {
                    this.tablemapt_zones.InitVars();
                }
            }
            this.tableph_lc = ((ph_lcDataTable)(base.Tables["ph_lc"]));
            if ((initTable == true)) {
                if ((this.tableph_lc != null)) {
                    this.tableph_lc.InitVars();
                }
            }
            // Three hochiki tables are read in a row, each with its own null check. A
            // configuration that holds only some of them leaves the absent fields null and still
            // initializes the rest.
            this.tablehochiki_devices = ((hochiki_devicesDataTable)(base.Tables["hochiki_devices"]));
            if ((initTable == true)) {
                if ((this.tablehochiki_devices != null)) {
                    this.tablehochiki_devices.InitVars();
                }
            }
            this.tablehochiki_zones = ((hochiki_zonesDataTable)(base.Tables["hochiki_zones"]));
            if ((initTable == true)) {
                if ((this.tablehochiki_zones != null)) {
                    this.tablehochiki_zones.InitVars();
                }
            }
            this.tablehochiki_io = ((hochiki_ioDataTable)(base.Tables["hochiki_io"]));
            if ((initTable == true)) {
                if ((this.tablehochiki_io != null)) {
                    this.tablehochiki_io.InitVars();
                }
            }
            this.tableph_buns = ((ph_bunsDataTable)(base.Tables["ph_buns"]));
            if ((initTable == true)) {
                if ((this.tableph_buns != null)) {
                    this.tableph_buns.InitVars();
                }
            }
            this.tableph_concentrator = ((ph_concentratorDataTable)(base.Tables["ph_concentrator"]));
            if ((initTable == true)) {
                if ((this.tableph_concentrator != null)) {
                    this.tableph_concentrator.InitVars();
                }
            }
            this.tableph_amin = ((ph_aminDataTable)(base.Tables["ph_amin"]));
            if ((initTable == true)) {
                if ((this.tableph_amin != null)) {
                    this.tableph_amin.InitVars();
                }
            }
            // ph_amin_io and ph_amout_io are read independently of ph_amin and ph_amout. Their
            // keys are also the keys of the relations ph_amin_io and ph_amout_io in the separate
            // Relations collection.
            this.tableph_amin_io = ((ph_amin_ioDataTable)(base.Tables["ph_amin_io"]));
            if ((initTable == true)) {
                if ((this.tableph_amin_io != null)) {
                    this.tableph_amin_io.InitVars();
                }
            }
            this.tableph_amout = ((ph_amoutDataTable)(base.Tables["ph_amout"]));
            if ((initTable == true)) {
                if ((this.tableph_amout != null)) {
                    this.tableph_amout.InitVars();
                }
            }
            this.tableph_amout_io = ((ph_amout_ioDataTable)(base.Tables["ph_amout_io"]));
            if ((initTable == true)) {
                if ((this.tableph_amout_io != null)) {
                    this.tableph_amout_io.InitVars();
                }
            }
            this.tablemodules_zones = ((modules_zonesDataTable)(base.Tables["modules_zones"]));
            if ((initTable == true)) {
                if ((this.tablemodules_zones != null)) {
                    this.tablemodules_zones.InitVars();
                }
            }
            this.tablebuns_inputs = ((buns_inputsDataTable)(base.Tables["buns_inputs"]));
            if ((initTable == true)) {
                if ((this.tablebuns_inputs != null)) {
                    this.tablebuns_inputs.InitVars();
                }
            }
            this.tablebuns_zones = ((buns_zonesDataTable)(base.Tables["buns_zones"]));
            if ((initTable == true)) {
                if ((this.tablebuns_zones != null)) {
                    this.tablebuns_zones.InitVars();
                }
            }
            // ariadna_bind is read before ariadna, but the order has no effect because neither
            // lookup depends on the other. ariadna_bind is also the key of a relation read later.
            this.tableariadna_bind = ((ariadna_bindDataTable)(base.Tables["ariadna_bind"]));
            if ((initTable == true)) {
                if ((this.tableariadna_bind != null)) {
                    this.tableariadna_bind.InitVars();
                }
            }
            this.tableariadna = ((ariadnaDataTable)(base.Tables["ariadna"]));
            if ((initTable == true)) {
                if ((this.tableariadna != null)) {
                    this.tableariadna.InitVars();
                }
            }
            this.tableunions = ((unionsDataTable)(base.Tables["unions"]));
            if ((initTable == true)) {
                if ((this.tableunions != null)) {
                    this.tableunions.InitVars();
                }
            }
            this.tableunions_users = ((unions_usersDataTable)(base.Tables["unions_users"]));
            if ((initTable == true)) {
                if ((this.tableunions_users != null)) {
                    this.tableunions_users.InitVars();
                }
            }
            // modbus_devices is fetched before modbus_adapter. Several relation keys later begin
            // with modbus_devices, but those lookups go through Relations and run whether or not
            // this table field was set.
            this.tablemodbus_devices = ((modbus_devicesDataTable)(base.Tables["modbus_devices"]));
            if ((initTable == true)) {
                if ((this.tablemodbus_devices != null)) {
                    this.tablemodbus_devices.InitVars();
                }
            }
            this.tablemodbus_adapter = ((modbus_adapterDataTable)(base.Tables["modbus_adapter"]));
            if ((initTable == true)) {
                if ((this.tablemodbus_adapter != null)) {
                    this.tablemodbus_adapter.InitVars();
                }
            }
            this.tablemapt_blocks = ((mapt_blocksDataTable)(base.Tables["mapt_blocks"]));
            if ((initTable == true)) {
                if ((this.tablemapt_blocks != null)) {
                    this.tablemapt_blocks.InitVars();
                }
            }
            this.tablemodbus_state_event = ((modbus_state_eventDataTable)(base.Tables["modbus_state_event"]));
            if ((initTable == true)) {
                if ((this.tablemodbus_state_event != null)) {
                    this.tablemodbus_state_event.InitVars();
                }
            }
            this.tablemodbus_zone_f_event = ((modbus_zone_f_eventDataTable)(base.Tables["modbus_zone_f_event"]));
            if ((initTable == true)) {
                if ((this.tablemodbus_zone_f_event != null)) {
                    this.tablemodbus_zone_f_event.InitVars();
                }
            }
            this.tablemodbus_zone_g_event = ((modbus_zone_g_eventDataTable)(base.Tables["modbus_zone_g_event"]));
            if ((initTable == true)) {
                if ((this.tablemodbus_zone_g_event != null)) {
                    this.tablemodbus_zone_g_event.InitVars();
                }
            }
            this.tablemapt_notification = ((mapt_notificationDataTable)(base.Tables["mapt_notification"]));
            if ((initTable == true)) {
                if ((this.tablemapt_notification != null)) {
                    this.tablemapt_notification.InitVars();
                }
            }
            this.tableinformVer = ((informVerDataTable)(base.Tables["informVer"]));
            if ((initTable == true)) {
                if ((this.tableinformVer != null)) {
                    this.tableinformVer.InitVars();
                }
            }
            this.tableunion_groups = ((union_groupsDataTable)(base.Tables["union_groups"]));
            if ((initTable == true)) {
                if ((this.tableunion_groups != null)) {
                    this.tableunion_groups.InitVars();
                }
            }
            this.tabletcp_ip = ((tcp_ipDataTable)(base.Tables["tcp_ip"]));
            if ((initTable == true)) {
                if ((this.tabletcp_ip != null)) {
                    this.tabletcp_ip.InitVars();
                }
            }
            this.tableGroupSendIP = ((GroupSendIPDataTable)(base.Tables["GroupSendIP"]));
            if ((initTable == true)) {
                if ((this.tableGroupSendIP != null)) {
                    this.tableGroupSendIP.InitVars();
                }
            }
            // Three ph_Commutator tables are read in sequence. The FK_ relations that mention them
            // are fetched near the end under their own keys.
            this.tableph_Commutator = ((ph_CommutatorDataTable)(base.Tables["ph_Commutator"]));
            if ((initTable == true)) {
                if ((this.tableph_Commutator != null)) {
                    this.tableph_Commutator.InitVars();
                }
            }
            this.tableph_CommutatorID = ((ph_CommutatorIDDataTable)(base.Tables["ph_CommutatorID"]));
            if ((initTable == true)) {
                if ((this.tableph_CommutatorID != null)) {
                    this.tableph_CommutatorID.InitVars();
                }
            }
            this.tableph_CommutatorEvent = ((ph_CommutatorEventDataTable)(base.Tables["ph_CommutatorEvent"]));
            if ((initTable == true)) {
                if ((this.tableph_CommutatorEvent != null)) {
                    this.tableph_CommutatorEvent.InitVars();
                }
            }
            this.tablemodbus_filter_cod = ((modbus_filter_codDataTable)(base.Tables["modbus_filter_cod"]));
            if ((initTable == true)) {
                if ((this.tablemodbus_filter_cod != null)) {
                    this.tablemodbus_filter_cod.InitVars();
                }
            }
            this.tablemodbus_filter_zone = ((modbus_filter_zoneDataTable)(base.Tables["modbus_filter_zone"]));
            if ((initTable == true)) {
                if ((this.tablemodbus_filter_zone != null)) {
                    this.tablemodbus_filter_zone.InitVars();
                }
            }
            this.tablepu_lc = ((pu_lcDataTable)(base.Tables["pu_lc"]));
            if ((initTable == true)) {
                if ((this.tablepu_lc != null)) {
                    this.tablepu_lc.InitVars();
                }
            }
            this.tableunitest_device = ((unitest_deviceDataTable)(base.Tables["unitest_device"]));
            if ((initTable == true)) {
                if ((this.tableunitest_device != null)) {
                    this.tableunitest_device.InitVars();
                }
            }
            this.tableunitest_io = ((unitest_ioDataTable)(base.Tables["unitest_io"]));
            if ((initTable == true)) {
                if ((this.tableunitest_io != null)) {
                    this.tableunitest_io.InitVars();
                }
            }
            this.tableunitest_zones = ((unitest_zonesDataTable)(base.Tables["unitest_zones"]));
            if ((initTable == true)) {
                if ((this.tableunitest_zones != null)) {
                    this.tableunitest_zones.InitVars();
                }
            }
            // This is the last table block; after it the method only fills relation fields. An
            // exception in any earlier cast therefore means none of the seventy relation fields
            // are refreshed.
            this.tablemodbus_filter_command = ((modbus_filter_commandDataTable)(base.Tables["modbus_filter_command"]));
            if ((initTable == true)) {
                if ((this.tablemodbus_filter_command != null)) {
                    this.tablemodbus_filter_command.InitVars();
                }
            }
            // Relation fields are refreshed on every call, whatever initTable is, because the flag
            // only guards the per-table InitVars calls. Looking up a relation name that the
            // Relations collection does not hold returns null, so a missing relation leaves its
            // field null without an exception.
            this.relationdevices_zeus_cb = this.Relations["devices_zeus_cb"];
            this.relationzeus_arb_relays = this.Relations["zeus_arb_relays"];
            this.relationdevices_zeus_klo = this.Relations["devices_zeus_klo"];
            this.relationzeus_cb_users = this.Relations["zeus_cb_users"];
            this.relationdevices_zeus_aob = this.Relations["devices_zeus_aob"];
            this.relationzeus_aob_loop = this.Relations["zeus_aob_loop"];
            this.relationzeus_klo_zones = this.Relations["zeus_klo_zones"];
            this.relationzeus_klo_groups = this.Relations["zeus_klo_groups"];
            // Each line is a plain assignment with no cast or null check, so a missing relation
            // only produces a null field and the lines after it still run.
            this.relationzones_group_zones = this.Relations["zones_group_zones"];
            this.relationgroups_group_zones = this.Relations["groups_group_zones"];
            this.relationzeus_aob_lpu_groups = this.Relations["zeus_aob_lpu_groups"];
            this.relationgroups_lpu = this.Relations["groups_lpu"];
            this.relationdevices_zeus_arb = this.Relations["devices_zeus_arb"];
            this.relationdevices_zeus_alpu = this.Relations["devices_zeus_alpu"];
            this.relationgroups_alpu = this.Relations["groups_alpu"];
            this.relationzeus_alpu_groups = this.Relations["zeus_alpu_groups"];
            // Keys here mix plain names and FK_ prefixed names, and each field name is "relation"
            // followed by its key unchanged. A new relation field should be named the same way to
            // fit these lines.
            this.relationuser_groups = this.Relations["user_groups"];
            this.relationgroups_user = this.Relations["groups_user"];
            this.relationdevices_vt = this.Relations["devices_vt"];
            this.relationdevices_ph_panel = this.Relations["devices_ph_panel"];
            this.relationdevices_ph_mapt = this.Relations["devices_ph_mapt"];
            this.relationph_mapt_loops = this.Relations["ph_mapt_loops"];
            this.relationzones_mapt = this.Relations["zones_mapt"];
            this.relationph_mapt_zones = this.Relations["ph_mapt_zones"];
            this.relationdevices_ph_lc = this.Relations["devices_ph_lc"];
            this.relationph_lc_devices = this.Relations["ph_lc_devices"];
            this.relationzones_hochiki = this.Relations["zones_hochiki"];
            this.relationhdev_zones = this.Relations["hdev_zones"];
            this.relationdevice_io = this.Relations["device_io"];
            this.relationdevices_ph_buns = this.Relations["devices_ph_buns"];
            this.relationdevices_ph_concentrator = this.Relations["devices_ph_concentrator"];
            this.relationdevices_ph_amin = this.Relations["devices_ph_amin"];
            this.relationph_amin_io = this.Relations["ph_amin_io"];
            this.relationdevices_ph_amout = this.Relations["devices_ph_amout"];
            this.relationph_amout_io = this.Relations["ph_amout_io"];
            this.relationph_amout_io_zones = this.Relations["ph_amout_io_zones"];
            this.relationzones_f_modules = this.Relations["zones_f_modules"];
            this.relationbuns_inputs = this.Relations["buns_inputs"];
            this.relationph_buns_zones = this.Relations["ph_buns_zones"];
            this.relationph_buns_zones_f = this.Relations["ph_buns_zones_f"];
            this.relationariadna_bind = this.Relations["ariadna_bind"];
            this.relationdevices_ariadna = this.Relations["devices_ariadna"];
            this.relationFK_users_unions_users = this.Relations["FK_users_unions_users"];
            this.relationunions_unions_users = this.Relations["unions_unions_users"];
            this.relationmodbus_adapter_modbus_devices = this.Relations["modbus_adapter_modbus_devices"];
            this.relationmapt_blocks = this.Relations["mapt_blocks"];
            this.relationzones_blocks = this.Relations["zones_blocks"];
            this.relationmodbus_devices_modbus_state_event = this.Relations["modbus_devices_modbus_state_event"];
            this.relationdevices_modbus_state_event = this.Relations["devices_modbus_state_event"];
            this.relationzones_f_modbus_zone_f_event = this.Relations["zones_f_modbus_zone_f_event"];
            this.relationmodbus_devices_modbus_zone_f_event = this.Relations["modbus_devices_modbus_zone_f_event"];
            this.relationzones_g_modbus_zone_g_event = this.Relations["zones_g_modbus_zone_g_event"];
            this.relationmodbus_devices_modbus_zone_g_event = this.Relations["modbus_devices_modbus_zone_g_event"];
            // The two mapt_notification relations are read one after the other under different
            // keys into separate fields, so one being missing does not affect the other.
            this.relationFK_ph_mapt_mapt_notification = this.Relations["FK_ph_mapt_mapt_notification"];
            this.relationFK_zones_f_mapt_notification = this.Relations["FK_zones_f_mapt_notification"];
            this.relationgroups_g_groups_union = this.Relations["groups_g_groups_union"];
            this.relationunions_groups_union = this.Relations["unions_groups_union"];
            this.relationdevices_tcp_ip = this.Relations["devices_tcp_ip"];
            this.relationdevices_GroupSendIP = this.Relations["devices_GroupSendIP"];
            this.relationFK_devices_ph_Commutator = this.Relations["FK_devices_ph_Commutator"];
            this.relationFK_ph_Commutator_ph_CommutatorID = this.Relations["FK_ph_Commutator_ph_CommutatorID"];
            // This key is the relation's own registered name, not a table key, so it need not
            // match the ph_CommutatorEvent table key. It has to be copied exactly as written when
            // these lines are edited.
            this.relationFK_ph_CommutatorID_ph_CommutetorEvent = this.Relations["FK_ph_CommutatorID_ph_CommutetorEvent"];
            this.relationFK_modbus_devices_modbus_filter_cod = this.Relations["FK_modbus_devices_modbus_filter_cod"];
            this.relationFK_modbus_devices_modbus_filter_zone = this.Relations["FK_modbus_devices_modbus_filter_zone"];
            this.relationFK_devices_pu_lc = this.Relations["FK_devices_pu_lc"];
            // The key is looked up exactly as written and need not echo any table key. It only has
            // to equal the name the relation was registered under.
            this.relationFK_pu_lc_unicode_device = this.Relations["FK_pu_lc_unicode_device"];
            this.relationFK_unitest_device_unitest_io = this.Relations["FK_unitest_device_unitest_io"];
            this.relationFK_unitest_io_unitest_zones = this.Relations["FK_unitest_io_unitest_zones"];
            this.relationFK_modbus_devices_modbus_filter_command = this.Relations["FK_modbus_devices_modbus_filter_command"];
            // This is the final relation lookup. When the method returns without an exception, all
            // sixty table fields and seventy relation fields reflect the current collections, each
            // holding either the object found or null.
            this.relationmodbus_adapter_devices = this.Relations["modbus_adapter_devices"];
        }
    }
}

#pragma warning restore 1591
