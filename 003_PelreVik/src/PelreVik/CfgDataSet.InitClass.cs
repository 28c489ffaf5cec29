/*
 * Builds the whole in-memory schema of CfgDataSet. It sets the set's XML name, namespace and
 * serialization mode, creates one typed table per configuration entity and keeps each in a field,
 * then ties the tables together with foreign-key constraints and named relations. All tables are
 * added before any link is built, because each link joins columns of two tables that must already
 * sit in this set. The constraints hold every integrity check and cascade rule. The relations are
 * built with constraint creation switched off and only add parent-to-child navigation. Keys chain
 * down from roots such as devices, modbus_adapter, zones_f and unions, so one delete or key change
 * near the top can ripple through several levels of tables.
 */
namespace PelreVik {
    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    [global::System.Serializable()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.ComponentModel.ToolboxItem(true)]
    [global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedDataSetSchema")]
    [global::System.Xml.Serialization.XmlRootAttribute("CfgDataSet")]
    [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.DataSet")]
    public partial class CfgDataSet : global::System.Data.DataSet
    {
        /// <summary>
        /// InitClass takes nothing and returns nothing. It only fills this instance's Tables, the
        /// table fields, each child table's Constraints and the Relations collection. Constraints
        /// and relations read their columns through the table fields, so the first half of the
        /// method, which sets those fields, has to run before the second half. A second call on the
        /// same instance would try to add relations whose names are already in Relations. The
        /// relation collection rejects a duplicate name with an exception, so the method can
        /// complete only once per instance.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        private void InitClass() {
            // DataSetName becomes the root element name of XML written by WriteXml and of the
            // schema written by WriteXmlSchema. Files written under one name do not share a root
            // element with files written under another, so changing this value changes the stored
            // format.
            DataSetName = "CfgDataSet";
            // With an empty prefix, the namespace set on the next line is written as a default
            // namespace. Elements in written XML therefore carry no prefix in front of table and
            // column names.
            Prefix = "";
            // This is the target namespace of the written schema and the namespace of every table
            // element in written XML. Incoming XML is matched to these tables by element name
            // within this namespace, so this value has to stay in step with any saved data for
            // that data to load into the right tables.
            Namespace = "CfgDataSet.xsd";
            // With enforcement on, each constraint added below is checked as rows are added,
            // changed or deleted. A child row whose key has no parent row, or a second parent row
            // with a key already in use, raises an exception at once. Code that loads children
            // before their parents must either load parents first or switch EnforceConstraints off
            // for the load. Switching it back on rechecks every row and throws ConstraintException
            // if any row still breaks a constraint.
            EnforceConstraints = true;
            // IncludeSchema makes serialization write the schema next to the data, so a
            // deserialized copy carries these tables, constraints and relations with it.
            // ExcludeSchema would write only the rows.
            SchemaSerializationMode = global::System.Data.SchemaSerializationMode.IncludeSchema;
            // Each table is created, stored in its field and added to the set before any
            // constraint or relation exists. DataRelationCollection rejects a relation whose
            // tables are not in this set, and a foreign key cannot join tables of different sets.
            // Building a link to a table that had not been added yet would therefore fail. The
            // fields are what the constraint and relation code below reads its columns from.
            this.tabledevices = new devicesDataTable();
            // The order of these adds fixes each table's index in Tables and the order of table
            // definitions in a written schema. It has no effect on integrity, because no
            // constraint exists until every table is in place.
            base.Tables.Add(this.tabledevices);
            this.tablezeus_cb = new zeus_cbDataTable();
            base.Tables.Add(this.tablezeus_cb);
            // zeus_relays is added before its parent zeus_arb. This causes no trouble, because the
            // zeus_arb_relays constraint is only created after both tables exist, so the order of
            // table adds never has to follow a parent-then-child order.
            this.tablezeus_relays = new zeus_relaysDataTable();
            base.Tables.Add(this.tablezeus_relays);
            this.tablezeus_klo = new zeus_kloDataTable();
            base.Tables.Add(this.tablezeus_klo);
            // users sits in the middle of a chain. Its cb_address column points up to zeus_cb,
            // while its password column is the parent key for user_groups.user_pwd and
            // unions_users.user. A users row therefore depends on one zeus_cb row, and in turn
            // owns its rows in both of those link tables.
            this.tableusers = new usersDataTable();
            base.Tables.Add(this.tableusers);
            this.tablezeus_aob = new zeus_aobDataTable();
            base.Tables.Add(this.tablezeus_aob);
            this.tablezeus_loop = new zeus_loopDataTable();
            base.Tables.Add(this.tablezeus_loop);
            // zones_g and groups_g both hang under zeus_klo through klo_address. Each also has a
            // number column that is used as a parent key on its own, without klo_address. Zone
            // numbers and group numbers therefore act as keys across the whole table, not per
            // zeus_klo row: two zones_g rows under different zeus_klo rows cannot both use number
            // 3 while enforcement is on.
            this.tablezones_g = new zones_gDataTable();
            base.Tables.Add(this.tablezones_g);
            this.tablegroups_g = new groups_gDataTable();
            base.Tables.Add(this.tablegroups_g);
            this.tablegroup_zones_g = new group_zones_gDataTable();
            base.Tables.Add(this.tablegroup_zones_g);
            this.tablelpu_groups = new lpu_groupsDataTable();
            base.Tables.Add(this.tablelpu_groups);
            this.tablezeus_arb = new zeus_arbDataTable();
            base.Tables.Add(this.tablezeus_arb);
            this.tablearb_loops = new arb_loopsDataTable();
            base.Tables.Add(this.tablearb_loops);
            this.tablezeus_alpu = new zeus_alpuDataTable();
            base.Tables.Add(this.tablezeus_alpu);
            this.tablealpu_groups = new alpu_groupsDataTable();
            base.Tables.Add(this.tablealpu_groups);
            this.tableuser_groups = new user_groupsDataTable();
            base.Tables.Add(this.tableuser_groups);
            this.tablevt_pair = new vt_pairDataTable();
            base.Tables.Add(this.tablevt_pair);
            this.tableph_panel = new ph_panelDataTable();
            base.Tables.Add(this.tableph_panel);
            this.tableph_mapt = new ph_maptDataTable();
            base.Tables.Add(this.tableph_mapt);
            this.tablemapt_loops = new mapt_loopsDataTable();
            base.Tables.Add(this.tablemapt_loops);
            // zones_f has no parent constraint in this method, so deleting devices rows never
            // removes zones_f rows. Its number column is the parent key of mapt_zones,
            // hochiki_zones, modules_zones, buns_zones, mapt_blocks, modbus_zone_f_event and
            // mapt_notification. Deleting or renumbering one zones_f row reaches all of these
            // tables.
            this.tablezones_f = new zones_fDataTable();
            base.Tables.Add(this.tablezones_f);
            this.tablemapt_zones = new mapt_zonesDataTable();
            base.Tables.Add(this.tablemapt_zones);
            this.tableph_lc = new ph_lcDataTable();
            base.Tables.Add(this.tableph_lc);
            this.tablehochiki_devices = new hochiki_devicesDataTable();
            base.Tables.Add(this.tablehochiki_devices);
            this.tablehochiki_zones = new hochiki_zonesDataTable();
            base.Tables.Add(this.tablehochiki_zones);
            this.tablehochiki_io = new hochiki_ioDataTable();
            base.Tables.Add(this.tablehochiki_io);
            this.tableph_buns = new ph_bunsDataTable();
            base.Tables.Add(this.tableph_buns);
            this.tableph_concentrator = new ph_concentratorDataTable();
            base.Tables.Add(this.tableph_concentrator);
            this.tableph_amin = new ph_aminDataTable();
            base.Tables.Add(this.tableph_amin);
            this.tableph_amin_io = new ph_amin_ioDataTable();
            base.Tables.Add(this.tableph_amin_io);
            this.tableph_amout = new ph_amoutDataTable();
            base.Tables.Add(this.tableph_amout);
            this.tableph_amout_io = new ph_amout_ioDataTable();
            base.Tables.Add(this.tableph_amout_io);
            this.tablemodules_zones = new modules_zonesDataTable();
            base.Tables.Add(this.tablemodules_zones);
            this.tablebuns_inputs = new buns_inputsDataTable();
            base.Tables.Add(this.tablebuns_inputs);
            this.tablebuns_zones = new buns_zonesDataTable();
            base.Tables.Add(this.tablebuns_zones);
            this.tableariadna_bind = new ariadna_bindDataTable();
            base.Tables.Add(this.tableariadna_bind);
            this.tableariadna = new ariadnaDataTable();
            base.Tables.Add(this.tableariadna);
            this.tableunions = new unionsDataTable();
            base.Tables.Add(this.tableunions);
            this.tableunions_users = new unions_usersDataTable();
            base.Tables.Add(this.tableunions_users);
            // modbus_devices is keyed for its children by three columns taken together: address,
            // adapter_address and port. modbus_state_event, modbus_zone_f_event,
            // modbus_zone_g_event, modbus_filter_cod, modbus_filter_zone and modbus_filter_command
            // all match on that triple. adapter_address alone also points up to modbus_adapter.
            this.tablemodbus_devices = new modbus_devicesDataTable();
            base.Tables.Add(this.tablemodbus_devices);
            this.tablemodbus_adapter = new modbus_adapterDataTable();
            base.Tables.Add(this.tablemodbus_adapter);
            this.tablemapt_blocks = new mapt_blocksDataTable();
            base.Tables.Add(this.tablemapt_blocks);
            this.tablemodbus_state_event = new modbus_state_eventDataTable();
            base.Tables.Add(this.tablemodbus_state_event);
            this.tablemodbus_zone_f_event = new modbus_zone_f_eventDataTable();
            base.Tables.Add(this.tablemodbus_zone_f_event);
            this.tablemodbus_zone_g_event = new modbus_zone_g_eventDataTable();
            base.Tables.Add(this.tablemodbus_zone_g_event);
            this.tablemapt_notification = new mapt_notificationDataTable();
            base.Tables.Add(this.tablemapt_notification);
            // informVer gets no constraint and no relation in this method. Its rows are untouched
            // by any delete or key change in the other tables, and no relation leads to or from
            // it.
            this.tableinformVer = new informVerDataTable();
            base.Tables.Add(this.tableinformVer);
            this.tableunion_groups = new union_groupsDataTable();
            base.Tables.Add(this.tableunion_groups);
            this.tabletcp_ip = new tcp_ipDataTable();
            base.Tables.Add(this.tabletcp_ip);
            this.tableGroupSendIP = new GroupSendIPDataTable();
            base.Tables.Add(this.tableGroupSendIP);
            this.tableph_Commutator = new ph_CommutatorDataTable();
            base.Tables.Add(this.tableph_Commutator);
            this.tableph_CommutatorID = new ph_CommutatorIDDataTable();
            base.Tables.Add(this.tableph_CommutatorID);
            this.tableph_CommutatorEvent = new ph_CommutatorEventDataTable();
            base.Tables.Add(this.tableph_CommutatorEvent);
            this.tablemodbus_filter_cod = new modbus_filter_codDataTable();
            base.Tables.Add(this.tablemodbus_filter_cod);
            this.tablemodbus_filter_zone = new modbus_filter_zoneDataTable();
            base.Tables.Add(this.tablemodbus_filter_zone);
            this.tablepu_lc = new pu_lcDataTable();
            base.Tables.Add(this.tablepu_lc);
            this.tableunitest_device = new unitest_deviceDataTable();
            base.Tables.Add(this.tableunitest_device);
            this.tableunitest_io = new unitest_ioDataTable();
            base.Tables.Add(this.tableunitest_io);
            this.tableunitest_zones = new unitest_zonesDataTable();
            base.Tables.Add(this.tableunitest_zones);
            this.tablemodbus_filter_command = new modbus_filter_commandDataTable();
            base.Tables.Add(this.tablemodbus_filter_command);
            // fkc is reused for every constraint, and each block takes the same steps. It builds
            // the constraint from parent columns to child columns, adds it to the child table's
            // Constraints, then sets the accept/reject, delete and update rules. Adding a foreign
            // key also places a unique constraint on the parent columns when none already covers
            // them. Each parent column set below, such as devices.address, therefore cannot hold
            // the same value twice while enforcement is on.
            global::System.Data.ForeignKeyConstraint fkc;
            // devices.address is the parent key of many tables in this method, and key changes
            // flow down whole chains. Suppose a devices row's address changes from 5 to 7. Its
            // zeus_cb row's address turns from 5 to 7. Because zeus_cb.address is in turn the
            // parent of users.cb_address through zeus_cb_users, users rows with cb_address 5
            // become 7 as well, all from the single edit.
            fkc = new global::System.Data.ForeignKeyConstraint("devices_zeus_cb", new global::System.Data.DataColumn[] {
                        this.tabledevices.addressColumn}, new global::System.Data.DataColumn[] {
                        this.tablezeus_cb.addressColumn});
            // The constraint lives in the collection of the child table, here zeus_cb. Its rules
            // fire when parent devices rows change. It is also checked whenever a zeus_cb row is
            // added or has its address edited, so such a row needs a matching devices row first.
            this.tablezeus_cb.Constraints.Add(fkc);
            // AcceptRejectRule.Cascade makes AcceptChanges or RejectChanges on a devices row
            // repeat the same call on its zeus_cb rows. Rejecting a parent edit therefore also
            // rolls back the child rows the cascade changed. Accepting a parent delete commits the
            // cascaded child deletes instead of leaving them pending.
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.Cascade;
            // With a cascading delete, deleting a devices row also removes the matching zeus_cb
            // rows. With Rule.None instead, deleting a devices row that still had zeus_cb rows
            // would throw while enforcement is on.
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            // With a cascading update, zeus_cb.address is rewritten whenever the devices address
            // it matches changes, so the pair stays linked. Setting the rules after Add works
            // because they are read only when a parent row changes, not when the constraint is
            // added.
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            // A delete of a devices row reaches zeus_relays through zeus_arb. devices_zeus_arb,
            // further down, removes the zeus_arb row with that address. This constraint then
            // removes the zeus_relays rows with the same address, and zeus_relays_loops removes
            // their arb_loops rows. One delete thus clears three levels of tables.
            fkc = new global::System.Data.ForeignKeyConstraint("zeus_arb_relays", new global::System.Data.DataColumn[] {
                        this.tablezeus_arb.addressColumn}, new global::System.Data.DataColumn[] {
                        this.tablezeus_relays.addressColumn});
            this.tablezeus_relays.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.Cascade;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            // zeus_klo heads the zone and group tree. It is the parent of zones_g and groups_g by
            // klo_address, and those feed group_zones_g, lpu_groups, alpu_groups, user_groups,
            // union_groups and modbus_zone_g_event. Deleting a devices row whose address has a
            // zeus_klo row therefore clears every row in those tables that depends on its zones
            // and groups.
            fkc = new global::System.Data.ForeignKeyConstraint("devices_zeus_klo", new global::System.Data.DataColumn[] {
                        this.tabledevices.addressColumn}, new global::System.Data.DataColumn[] {
                        this.tablezeus_klo.addressColumn});
            this.tablezeus_klo.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.Cascade;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            // users rows depend on zeus_cb through cb_address. Deleting a zeus_cb row removes its
            // users rows. Each removed user then removes its user_groups and unions_users rows
            // through the password-keyed constraints further down.
            fkc = new global::System.Data.ForeignKeyConstraint("zeus_cb_users", new global::System.Data.DataColumn[] {
                        this.tablezeus_cb.addressColumn}, new global::System.Data.DataColumn[] {
                        this.tableusers.cb_addressColumn});
            this.tableusers.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.Cascade;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            // zeus_aob.address feeds two child tables below: zeus_loop through aob_address and
            // lpu_groups through aob_address. A zeus_aob delete therefore removes both its loops
            // and its group links.
            fkc = new global::System.Data.ForeignKeyConstraint("devices_zeus_aob", new global::System.Data.DataColumn[] {
                        this.tabledevices.addressColumn}, new global::System.Data.DataColumn[] {
                        this.tablezeus_aob.addressColumn});
            this.tablezeus_aob.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.Cascade;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            // zeus_loop rows are tied to zeus_aob by aob_address alone. The loop number only comes
            // into play in the composite zeus_loop_arb_loops key, where zeus_loop is the parent.
            fkc = new global::System.Data.ForeignKeyConstraint("zeus_aob_loop", new global::System.Data.DataColumn[] {
                        this.tablezeus_aob.addressColumn}, new global::System.Data.DataColumn[] {
                        this.tablezeus_loop.aob_addressColumn});
            this.tablezeus_loop.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.Cascade;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            // A zones_g row whose klo_address matches no zeus_klo row cannot be added while
            // enforcement is on. The exception is a null klo_address: a child row with a null in
            // any column of a foreign key is not checked against the parent.
            fkc = new global::System.Data.ForeignKeyConstraint("zeus_klo_zones", new global::System.Data.DataColumn[] {
                        this.tablezeus_klo.addressColumn}, new global::System.Data.DataColumn[] {
                        this.tablezones_g.klo_addressColumn});
            this.tablezones_g.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.Cascade;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            // Renumbering a zeus_klo address from 2 to 3 moves all of its zones_g rows and all of
            // its groups_g rows to klo_address 3 in the same update, through this constraint and
            // the one above.
            fkc = new global::System.Data.ForeignKeyConstraint("zeus_klo_groups", new global::System.Data.DataColumn[] {
                        this.tablezeus_klo.addressColumn}, new global::System.Data.DataColumn[] {
                        this.tablegroups_g.klo_addressColumn});
            this.tablegroups_g.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.Cascade;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            // group_zones_g is a link table with two parents. Take a row (zone 3, group 1):
            // deleting zones_g row 3 removes it even though group 1 still exists, and deleting
            // group 1 removes it as well. The row can only be added while both its zone and its
            // group exist.
            fkc = new global::System.Data.ForeignKeyConstraint("zones_group_zones", new global::System.Data.DataColumn[] {
                        this.tablezones_g.numberColumn}, new global::System.Data.DataColumn[] {
                        this.tablegroup_zones_g.zoneColumn});
            this.tablegroup_zones_g.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.Cascade;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            // groups_g.number is the parent key of group_zones_g.group, lpu_groups.group,
            // alpu_groups.group, user_groups.group and union_groups.groups. Renumbering a group
            // from 1 to 4 rewrites the referencing column in all of these tables in one step.
            fkc = new global::System.Data.ForeignKeyConstraint("groups_group_zones", new global::System.Data.DataColumn[] {
                        this.tablegroups_g.numberColumn}, new global::System.Data.DataColumn[] {
                        this.tablegroup_zones_g.groupColumn});
            this.tablegroup_zones_g.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.Cascade;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            // lpu_groups has two parents: zeus_aob by aob_address and groups_g by group. An
            // lpu_groups row can only be added when both its zeus_aob row and its group already
            // exist, or when the key in question is null. Deleting either parent removes the row.
            fkc = new global::System.Data.ForeignKeyConstraint("zeus_aob_lpu_groups", new global::System.Data.DataColumn[] {
                        this.tablezeus_aob.addressColumn}, new global::System.Data.DataColumn[] {
                        this.tablelpu_groups.aob_addressColumn});
            this.tablelpu_groups.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.Cascade;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            fkc = new global::System.Data.ForeignKeyConstraint("groups_lpu", new global::System.Data.DataColumn[] {
                        this.tablegroups_g.numberColumn}, new global::System.Data.DataColumn[] {
                        this.tablelpu_groups.groupColumn});
            this.tablelpu_groups.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.Cascade;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            // This constraint, which makes zeus_arb a child of devices, is created after
            // zeus_arb_relays, where zeus_arb is the parent. That works because a constraint only
            // needs its two tables to be present, not a parent-first creation order.
            fkc = new global::System.Data.ForeignKeyConstraint("devices_zeus_arb", new global::System.Data.DataColumn[] {
                        this.tabledevices.addressColumn}, new global::System.Data.DataColumn[] {
                        this.tablezeus_arb.addressColumn});
            this.tablezeus_arb.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.Cascade;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            // Composite key: a zeus_relays row owns the arb_loops rows whose arb_address and
            // relay_number both equal its address and number. For a relay (4, 2), changing its
            // number to 3 rewrites relay_number to 3 only in arb_loops rows (4, 2). Rows (4, 1)
            // stay as they are, since they belong to another relay. The uniqueness placed on the
            // parent covers the pair of columns, not each column alone.
            fkc = new global::System.Data.ForeignKeyConstraint("zeus_relays_loops", new global::System.Data.DataColumn[] {
                        this.tablezeus_relays.addressColumn,
                        this.tablezeus_relays.numberColumn}, new global::System.Data.DataColumn[] {
                        this.tablearb_loops.arb_addressColumn,
                        this.tablearb_loops.relay_numberColumn});
            // arb_loops takes two composite foreign keys, one to a relay and one to a loop.
            // Deleting either the relay or the loop removes the arb_loops row, and a new row must
            // match both.
            this.tablearb_loops.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.Cascade;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            // zeus_loop (aob_address, loop_number) is the parent of arb_loops (aob_address,
            // loop_number). A zeus_aob delete therefore reaches arb_loops through zeus_aob_loop
            // and this constraint, just as a zeus_arb delete reaches it through zeus_relays.
            fkc = new global::System.Data.ForeignKeyConstraint("zeus_loop_arb_loops", new global::System.Data.DataColumn[] {
                        this.tablezeus_loop.aob_addressColumn,
                        this.tablezeus_loop.loop_numberColumn}, new global::System.Data.DataColumn[] {
                        this.tablearb_loops.aob_addressColumn,
                        this.tablearb_loops.loop_numberColumn});
            this.tablearb_loops.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.Cascade;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            fkc = new global::System.Data.ForeignKeyConstraint("devices_zeus_alpu", new global::System.Data.DataColumn[] {
                        this.tabledevices.addressColumn}, new global::System.Data.DataColumn[] {
                        this.tablezeus_alpu.addressColumn});
            this.tablezeus_alpu.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.Cascade;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            // alpu_groups follows the same shape as lpu_groups. Each row needs a groups_g row by
            // group and, through the next constraint, a zeus_alpu row by alpu_address. It is
            // removed when either parent is deleted.
            fkc = new global::System.Data.ForeignKeyConstraint("groups_alpu", new global::System.Data.DataColumn[] {
                        this.tablegroups_g.numberColumn}, new global::System.Data.DataColumn[] {
                        this.tablealpu_groups.groupColumn});
            this.tablealpu_groups.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.Cascade;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            fkc = new global::System.Data.ForeignKeyConstraint("zeus_alpu_groups", new global::System.Data.DataColumn[] {
                        this.tablezeus_alpu.addressColumn}, new global::System.Data.DataColumn[] {
                        this.tablealpu_groups.alpu_addressColumn});
            this.tablealpu_groups.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.Cascade;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            // users.password is the parent key of user_groups.user_pwd. The unique constraint that
            // backs it stops two users rows from holding the same password value while enforcement
            // is on. When a user's value changes from A to B, B is copied into every user_groups
            // row that held A.
            fkc = new global::System.Data.ForeignKeyConstraint("user_groups", new global::System.Data.DataColumn[] {
                        this.tableusers.passwordColumn}, new global::System.Data.DataColumn[] {
                        this.tableuser_groups.user_pwdColumn});
            this.tableuser_groups.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.Cascade;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            // Deleting a group removes the user_groups rows for that group. The users rows
            // themselves stay, since users has no constraint on groups_g.
            fkc = new global::System.Data.ForeignKeyConstraint("groups_user", new global::System.Data.DataColumn[] {
                        this.tablegroups_g.numberColumn}, new global::System.Data.DataColumn[] {
                        this.tableuser_groups.groupColumn});
            this.tableuser_groups.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.Cascade;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            // vt_pair, ph_panel, ph_mapt, ph_lc, ph_buns, ph_concentrator, ph_amin, ph_amout,
            // ariadna, tcp_ip, GroupSendIP, ph_Commutator and pu_lc all use this same
            // single-column pattern. Their address must match a devices address, and they are
            // deleted or renumbered together with that devices row.
            fkc = new global::System.Data.ForeignKeyConstraint("devices_vt", new global::System.Data.DataColumn[] {
                        this.tabledevices.addressColumn}, new global::System.Data.DataColumn[] {
                        this.tablevt_pair.addressColumn});
            this.tablevt_pair.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.Cascade;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            fkc = new global::System.Data.ForeignKeyConstraint("devices_ph_panel", new global::System.Data.DataColumn[] {
                        this.tabledevices.addressColumn}, new global::System.Data.DataColumn[] {
                        this.tableph_panel.addressColumn});
            this.tableph_panel.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.Cascade;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            fkc = new global::System.Data.ForeignKeyConstraint("devices_ph_mapt", new global::System.Data.DataColumn[] {
                        this.tabledevices.addressColumn}, new global::System.Data.DataColumn[] {
                        this.tableph_mapt.addressColumn});
            this.tableph_mapt.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.Cascade;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            // ph_mapt.address is the parent of mapt_loops, mapt_zones, mapt_blocks and
            // mapt_notification, each through mapt_address. Removing a device removes all four
            // kinds of rows for its address.
            fkc = new global::System.Data.ForeignKeyConstraint("ph_mapt_loops", new global::System.Data.DataColumn[] {
                        this.tableph_mapt.addressColumn}, new global::System.Data.DataColumn[] {
                        this.tablemapt_loops.mapt_addressColumn});
            this.tablemapt_loops.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.Cascade;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            // mapt_zones links ph_mapt to zones_f through two constraints. Deleting a zones_f row
            // removes its mapt_zones links without touching ph_mapt. Deleting a device removes the
            // links without touching zones_f.
            fkc = new global::System.Data.ForeignKeyConstraint("zones_mapt", new global::System.Data.DataColumn[] {
                        this.tablezones_f.numberColumn}, new global::System.Data.DataColumn[] {
                        this.tablemapt_zones.zone_numberColumn});
            this.tablemapt_zones.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.Cascade;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            fkc = new global::System.Data.ForeignKeyConstraint("ph_mapt_zones", new global::System.Data.DataColumn[] {
                        this.tableph_mapt.addressColumn}, new global::System.Data.DataColumn[] {
                        this.tablemapt_zones.mapt_addressColumn});
            this.tablemapt_zones.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.Cascade;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            fkc = new global::System.Data.ForeignKeyConstraint("devices_ph_lc", new global::System.Data.DataColumn[] {
                        this.tabledevices.addressColumn}, new global::System.Data.DataColumn[] {
                        this.tableph_lc.addressColumn});
            this.tableph_lc.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.Cascade;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            // hochiki_devices rows hang under ph_lc by lc_address, and ph_lc hangs under devices.
            // The chain devices, ph_lc, hochiki_devices, hochiki_io, hochiki_zones is four cascade
            // steps deep, and every step deletes or rewrites rows.
            fkc = new global::System.Data.ForeignKeyConstraint("ph_lc_devices", new global::System.Data.DataColumn[] {
                        this.tableph_lc.addressColumn}, new global::System.Data.DataColumn[] {
                        this.tablehochiki_devices.lc_addressColumn});
            this.tablehochiki_devices.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.Cascade;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            // hochiki_zones has two parents. Through zone_number it needs a zones_f row; through
            // the three-column key below it needs a hochiki_io row. Either parent's delete removes
            // the row.
            fkc = new global::System.Data.ForeignKeyConstraint("zones_hochiki", new global::System.Data.DataColumn[] {
                        this.tablezones_f.numberColumn}, new global::System.Data.DataColumn[] {
                        this.tablehochiki_zones.zone_numberColumn});
            this.tablehochiki_zones.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.Cascade;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            // This is a three-column key, and the child column names differ from the parent's:
            // hochiki_zones.output is matched against hochiki_io.io_number, together with
            // lc_address and hdev_adr. Example: hochiki_io row (1, 12, 3) owns the hochiki_zones
            // rows (1, 12, output 3). Changing its io_number to 4 rewrites output to 4 in exactly
            // those rows.
            fkc = new global::System.Data.ForeignKeyConstraint("hdev_zones", new global::System.Data.DataColumn[] {
                        this.tablehochiki_io.lc_addressColumn,
                        this.tablehochiki_io.hdev_adrColumn,
                        this.tablehochiki_io.io_numberColumn}, new global::System.Data.DataColumn[] {
                        this.tablehochiki_zones.lc_addressColumn,
                        this.tablehochiki_zones.hdev_adrColumn,
                        this.tablehochiki_zones.outputColumn});
            this.tablehochiki_zones.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.Cascade;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            // device_io matches hochiki_io to hochiki_devices by lc_address and hdev_adr. These
            // two columns are also the leading columns of the hdev_zones key. A change to a
            // device's hdev_adr therefore cascades into hochiki_io, and from there into
            // hochiki_zones.
            fkc = new global::System.Data.ForeignKeyConstraint("device_io", new global::System.Data.DataColumn[] {
                        this.tablehochiki_devices.lc_addressColumn,
                        this.tablehochiki_devices.hdev_adrColumn}, new global::System.Data.DataColumn[] {
                        this.tablehochiki_io.lc_addressColumn,
                        this.tablehochiki_io.hdev_adrColumn});
            this.tablehochiki_io.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.Cascade;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            fkc = new global::System.Data.ForeignKeyConstraint("devices_ph_buns", new global::System.Data.DataColumn[] {
                        this.tabledevices.addressColumn}, new global::System.Data.DataColumn[] {
                        this.tableph_buns.addressColumn});
            this.tableph_buns.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.Cascade;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            fkc = new global::System.Data.ForeignKeyConstraint("devices_ph_concentrator", new global::System.Data.DataColumn[] {
                        this.tabledevices.addressColumn}, new global::System.Data.DataColumn[] {
                        this.tableph_concentrator.addressColumn});
            this.tableph_concentrator.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.Cascade;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            fkc = new global::System.Data.ForeignKeyConstraint("devices_ph_amin", new global::System.Data.DataColumn[] {
                        this.tabledevices.addressColumn}, new global::System.Data.DataColumn[] {
                        this.tableph_amin.addressColumn});
            this.tableph_amin.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.Cascade;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            // ph_amin_io refers to ph_amin by address alone. Unlike ph_amout_io, nothing in this
            // method depends on ph_amin_io rows, so its cascade stops here.
            fkc = new global::System.Data.ForeignKeyConstraint("ph_amin_io", new global::System.Data.DataColumn[] {
                        this.tableph_amin.addressColumn}, new global::System.Data.DataColumn[] {
                        this.tableph_amin_io.addressColumn});
            this.tableph_amin_io.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.Cascade;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            fkc = new global::System.Data.ForeignKeyConstraint("devices_ph_amout", new global::System.Data.DataColumn[] {
                        this.tabledevices.addressColumn}, new global::System.Data.DataColumn[] {
                        this.tableph_amout.addressColumn});
            this.tableph_amout.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.Cascade;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            fkc = new global::System.Data.ForeignKeyConstraint("ph_amout_io", new global::System.Data.DataColumn[] {
                        this.tableph_amout.addressColumn}, new global::System.Data.DataColumn[] {
                        this.tableph_amout_io.addressColumn});
            this.tableph_amout_io.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.Cascade;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            // ph_amout_io rows are the parents of modules_zones by the pair (address, io_num).
            // modules_zones therefore sits three steps under devices: devices, then ph_amout, then
            // ph_amout_io, then modules_zones.
            fkc = new global::System.Data.ForeignKeyConstraint("ph_amout_io_zones", new global::System.Data.DataColumn[] {
                        this.tableph_amout_io.addressColumn,
                        this.tableph_amout_io.io_numColumn}, new global::System.Data.DataColumn[] {
                        this.tablemodules_zones.addressColumn,
                        this.tablemodules_zones.io_numColumn});
            this.tablemodules_zones.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.Cascade;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            // modules_zones also needs a zones_f row by zone_number, so each row links one
            // ph_amout_io output to one zone. A delete on either side removes the link.
            fkc = new global::System.Data.ForeignKeyConstraint("zones_f_modules", new global::System.Data.DataColumn[] {
                        this.tablezones_f.numberColumn}, new global::System.Data.DataColumn[] {
                        this.tablemodules_zones.zone_numberColumn});
            this.tablemodules_zones.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.Cascade;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            // ph_buns.address is the parent of both buns_inputs and buns_zones through their
            // buns_address columns. A ph_buns delete clears both.
            fkc = new global::System.Data.ForeignKeyConstraint("buns_inputs", new global::System.Data.DataColumn[] {
                        this.tableph_buns.addressColumn}, new global::System.Data.DataColumn[] {
                        this.tablebuns_inputs.buns_addressColumn});
            this.tablebuns_inputs.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.Cascade;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            fkc = new global::System.Data.ForeignKeyConstraint("ph_buns_zones", new global::System.Data.DataColumn[] {
                        this.tableph_buns.addressColumn}, new global::System.Data.DataColumn[] {
                        this.tablebuns_zones.buns_addressColumn});
            this.tablebuns_zones.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.Cascade;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            // In buns_zones the zone reference is the column named zone, not zone_number as in the
            // other zone link tables. It still points at zones_f.number.
            fkc = new global::System.Data.ForeignKeyConstraint("ph_buns_zones_f", new global::System.Data.DataColumn[] {
                        this.tablezones_f.numberColumn}, new global::System.Data.DataColumn[] {
                        this.tablebuns_zones.zoneColumn});
            this.tablebuns_zones.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.Cascade;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            // The ariadna_bind constraint is built before devices_ariadna, although ariadna, its
            // parent here, is itself a child of devices. Constraint order matters no more than
            // table order, since each constraint needs only its own two tables.
            fkc = new global::System.Data.ForeignKeyConstraint("ariadna_bind", new global::System.Data.DataColumn[] {
                        this.tableariadna.addressColumn}, new global::System.Data.DataColumn[] {
                        this.tableariadna_bind.addressColumn});
            this.tableariadna_bind.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.Cascade;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            fkc = new global::System.Data.ForeignKeyConstraint("devices_ariadna", new global::System.Data.DataColumn[] {
                        this.tabledevices.addressColumn}, new global::System.Data.DataColumn[] {
                        this.tableariadna.addressColumn});
            this.tableariadna.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.Cascade;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            // unions_users joins users, through its user column and the user's password value, to
            // unions, through its union column and unions.ID. Changing a unions ID from 1 to 2
            // rewrites union in the unions_users rows that held 1, and the next-but-one constraint
            // does the same for union_groups.
            fkc = new global::System.Data.ForeignKeyConstraint("FK_users_unions_users", new global::System.Data.DataColumn[] {
                        this.tableusers.passwordColumn}, new global::System.Data.DataColumn[] {
                        this.tableunions_users.userColumn});
            this.tableunions_users.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.Cascade;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            fkc = new global::System.Data.ForeignKeyConstraint("unions_unions_users", new global::System.Data.DataColumn[] {
                        this.tableunions.IDColumn}, new global::System.Data.DataColumn[] {
                        this.tableunions_users.unionColumn});
            this.tableunions_users.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.Cascade;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            // modbus_adapter.address heads the modbus chain: modbus_devices point to it through
            // adapter_address. That column is part of the three-column key of modbus_devices, so
            // an adapter delete reaches every event and filter table keyed on that triple.
            fkc = new global::System.Data.ForeignKeyConstraint("modbus_adapter_modbus_devices", new global::System.Data.DataColumn[] {
                        this.tablemodbus_adapter.addressColumn}, new global::System.Data.DataColumn[] {
                        this.tablemodbus_devices.adapter_addressColumn});
            this.tablemodbus_devices.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.Cascade;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            fkc = new global::System.Data.ForeignKeyConstraint("mapt_blocks", new global::System.Data.DataColumn[] {
                        this.tableph_mapt.addressColumn}, new global::System.Data.DataColumn[] {
                        this.tablemapt_blocks.mapt_addressColumn});
            this.tablemapt_blocks.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.Cascade;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            fkc = new global::System.Data.ForeignKeyConstraint("zones_blocks", new global::System.Data.DataColumn[] {
                        this.tablezones_f.numberColumn}, new global::System.Data.DataColumn[] {
                        this.tablemapt_blocks.zone_numberColumn});
            this.tablemapt_blocks.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.Cascade;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            // Example: a modbus_devices row (address 5, adapter 10, port 1) owns the
            // modbus_state_event rows whose modbus_device_address, adapter_address and port are 5,
            // 10 and 1. Changing the adapter's address from 10 to 11 cascades into
            // modbus_devices.adapter_address. From there it cascades into those event rows, which
            // end up as (5, 11, 1).
            fkc = new global::System.Data.ForeignKeyConstraint("modbus_devices_modbus_state_event", new global::System.Data.DataColumn[] {
                        this.tablemodbus_devices.addressColumn,
                        this.tablemodbus_devices.adapter_addressColumn,
                        this.tablemodbus_devices.portColumn}, new global::System.Data.DataColumn[] {
                        this.tablemodbus_state_event.modbus_device_addressColumn,
                        this.tablemodbus_state_event.adapter_addressColumn,
                        this.tablemodbus_state_event.portColumn});
            this.tablemodbus_state_event.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.Cascade;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            // modbus_state_event has a second parent, devices, through event_device_address. An
            // event row is removed when either its modbus device or the devices row it names is
            // deleted.
            fkc = new global::System.Data.ForeignKeyConstraint("devices_modbus_state_event", new global::System.Data.DataColumn[] {
                        this.tabledevices.addressColumn}, new global::System.Data.DataColumn[] {
                        this.tablemodbus_state_event.event_device_addressColumn});
            this.tablemodbus_state_event.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.Cascade;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            fkc = new global::System.Data.ForeignKeyConstraint("zones_f_modbus_zone_f_event", new global::System.Data.DataColumn[] {
                        this.tablezones_f.numberColumn}, new global::System.Data.DataColumn[] {
                        this.tablemodbus_zone_f_event.zone_numberColumn});
            this.tablemodbus_zone_f_event.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.Cascade;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            // Each modbus event table pairs one modbus device key with one target. The target is
            // zones_f for modbus_zone_f_event and zones_g for modbus_zone_g_event, and either
            // side's delete removes the event row.
            fkc = new global::System.Data.ForeignKeyConstraint("modbus_devices_modbus_zone_f_event", new global::System.Data.DataColumn[] {
                        this.tablemodbus_devices.addressColumn,
                        this.tablemodbus_devices.adapter_addressColumn,
                        this.tablemodbus_devices.portColumn}, new global::System.Data.DataColumn[] {
                        this.tablemodbus_zone_f_event.modbus_device_addressColumn,
                        this.tablemodbus_zone_f_event.adapter_addressColumn,
                        this.tablemodbus_zone_f_event.portColumn});
            this.tablemodbus_zone_f_event.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.Cascade;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            fkc = new global::System.Data.ForeignKeyConstraint("zones_g_modbus_zone_g_event", new global::System.Data.DataColumn[] {
                        this.tablezones_g.numberColumn}, new global::System.Data.DataColumn[] {
                        this.tablemodbus_zone_g_event.zone_numberColumn});
            this.tablemodbus_zone_g_event.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.Cascade;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            fkc = new global::System.Data.ForeignKeyConstraint("modbus_devices_modbus_zone_g_event", new global::System.Data.DataColumn[] {
                        this.tablemodbus_devices.addressColumn,
                        this.tablemodbus_devices.adapter_addressColumn,
                        this.tablemodbus_devices.portColumn}, new global::System.Data.DataColumn[] {
                        this.tablemodbus_zone_g_event.modbus_device_addressColumn,
                        this.tablemodbus_zone_g_event.adapter_addressColumn,
                        this.tablemodbus_zone_g_event.portColumn});
            this.tablemodbus_zone_g_event.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.Cascade;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            // mapt_notification links a ph_mapt row to a zones_f row, as mapt_blocks does, but its
            // two constraints handle accept and reject differently from every other constraint
            // here.
            fkc = new global::System.Data.ForeignKeyConstraint("FK_ph_mapt_mapt_notification", new global::System.Data.DataColumn[] {
                        this.tableph_mapt.addressColumn}, new global::System.Data.DataColumn[] {
                        this.tablemapt_notification.mapt_addressColumn});
            this.tablemapt_notification.Constraints.Add(fkc);
            // AcceptRejectRule.None means AcceptChanges or RejectChanges on a ph_mapt row is not
            // passed on to its mapt_notification rows. The delete and update cascades still run.
            // After a parent delete, the child rows are marked deleted and stay pending until
            // AcceptChanges is called on them, their table or the whole set. A RejectChanges on
            // the parent alone does not bring them back.
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            fkc = new global::System.Data.ForeignKeyConstraint("FK_zones_f_mapt_notification", new global::System.Data.DataColumn[] {
                        this.tablezones_f.numberColumn}, new global::System.Data.DataColumn[] {
                        this.tablemapt_notification.zone_numberColumn});
            this.tablemapt_notification.Constraints.Add(fkc);
            // The same applies to zones_f. These two mapt_notification constraints are the only
            // ones in this method without an accept/reject cascade.
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            // union_groups links unions and groups_g. Its groups column matches groups_g.number
            // and its union column matches unions.ID, so a row needs both parents and is removed
            // with either.
            fkc = new global::System.Data.ForeignKeyConstraint("groups_g_groups_union", new global::System.Data.DataColumn[] {
                        this.tablegroups_g.numberColumn}, new global::System.Data.DataColumn[] {
                        this.tableunion_groups.groupsColumn});
            this.tableunion_groups.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.Cascade;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            fkc = new global::System.Data.ForeignKeyConstraint("unions_groups_union", new global::System.Data.DataColumn[] {
                        this.tableunions.IDColumn}, new global::System.Data.DataColumn[] {
                        this.tableunion_groups.unionColumn});
            this.tableunion_groups.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.Cascade;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            fkc = new global::System.Data.ForeignKeyConstraint("devices_tcp_ip", new global::System.Data.DataColumn[] {
                        this.tabledevices.addressColumn}, new global::System.Data.DataColumn[] {
                        this.tabletcp_ip.addressColumn});
            this.tabletcp_ip.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.Cascade;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            fkc = new global::System.Data.ForeignKeyConstraint("devices_GroupSendIP", new global::System.Data.DataColumn[] {
                        this.tabledevices.addressColumn}, new global::System.Data.DataColumn[] {
                        this.tableGroupSendIP.addressColumn});
            this.tableGroupSendIP.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.Cascade;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            fkc = new global::System.Data.ForeignKeyConstraint("FK_devices_ph_Commutator", new global::System.Data.DataColumn[] {
                        this.tabledevices.addressColumn}, new global::System.Data.DataColumn[] {
                        this.tableph_Commutator.addressColumn});
            this.tableph_Commutator.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.Cascade;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            // ph_CommutatorID is keyed to ph_Commutator by the pair (address, commutator_address).
            // The next constraint extends the same pair with numberID to reach ph_CommutatorEvent,
            // giving a three-step chain under devices.
            fkc = new global::System.Data.ForeignKeyConstraint("FK_ph_Commutator_ph_CommutatorID", new global::System.Data.DataColumn[] {
                        this.tableph_Commutator.addressColumn,
                        this.tableph_Commutator.commutator_addressColumn}, new global::System.Data.DataColumn[] {
                        this.tableph_CommutatorID.addressColumn,
                        this.tableph_CommutatorID.commutator_addressColumn});
            this.tableph_CommutatorID.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.Cascade;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            // Example: a ph_CommutatorID row (address 8, commutator_address 2, numberID 5) owns
            // the ph_CommutatorEvent rows with those same three values. Deleting the devices row
            // with address 8 removes, in turn, the ph_Commutator, ph_CommutatorID and
            // ph_CommutatorEvent rows for address 8.
            fkc = new global::System.Data.ForeignKeyConstraint("FK_ph_CommutatorID_ph_CommutetorEvent", new global::System.Data.DataColumn[] {
                        this.tableph_CommutatorID.addressColumn,
                        this.tableph_CommutatorID.commutator_addressColumn,
                        this.tableph_CommutatorID.numberIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableph_CommutatorEvent.addressColumn,
                        this.tableph_CommutatorEvent.commutator_addressColumn,
                        this.tableph_CommutatorEvent.numberIDColumn});
            this.tableph_CommutatorEvent.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.Cascade;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            // The filter tables name their device column address, not modbus_device_address as the
            // event tables do. They still match the same three modbus_devices columns, and they
            // are cleared by an adapter delete in the same way.
            fkc = new global::System.Data.ForeignKeyConstraint("FK_modbus_devices_modbus_filter_cod", new global::System.Data.DataColumn[] {
                        this.tablemodbus_devices.addressColumn,
                        this.tablemodbus_devices.adapter_addressColumn,
                        this.tablemodbus_devices.portColumn}, new global::System.Data.DataColumn[] {
                        this.tablemodbus_filter_cod.addressColumn,
                        this.tablemodbus_filter_cod.adapter_addressColumn,
                        this.tablemodbus_filter_cod.portColumn});
            this.tablemodbus_filter_cod.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.Cascade;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            fkc = new global::System.Data.ForeignKeyConstraint("FK_modbus_devices_modbus_filter_zone", new global::System.Data.DataColumn[] {
                        this.tablemodbus_devices.addressColumn,
                        this.tablemodbus_devices.adapter_addressColumn,
                        this.tablemodbus_devices.portColumn}, new global::System.Data.DataColumn[] {
                        this.tablemodbus_filter_zone.addressColumn,
                        this.tablemodbus_filter_zone.adapter_addressColumn,
                        this.tablemodbus_filter_zone.portColumn});
            this.tablemodbus_filter_zone.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.Cascade;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            // The pu_lc chain has the same shape as the ph_lc chain. Rows run devices, then pu_lc,
            // then unitest_device, then unitest_io, then unitest_zones, keyed by one, two and
            // three columns in turn.
            fkc = new global::System.Data.ForeignKeyConstraint("FK_devices_pu_lc", new global::System.Data.DataColumn[] {
                        this.tabledevices.addressColumn}, new global::System.Data.DataColumn[] {
                        this.tablepu_lc.addressColumn});
            this.tablepu_lc.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.Cascade;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            fkc = new global::System.Data.ForeignKeyConstraint("FK_pu_lc_unicode_device", new global::System.Data.DataColumn[] {
                        this.tablepu_lc.addressColumn}, new global::System.Data.DataColumn[] {
                        this.tableunitest_device.lc_addressColumn});
            this.tableunitest_device.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.Cascade;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            fkc = new global::System.Data.ForeignKeyConstraint("FK_unitest_device_unitest_io", new global::System.Data.DataColumn[] {
                        this.tableunitest_device.lc_addressColumn,
                        this.tableunitest_device.hdev_adrColumn}, new global::System.Data.DataColumn[] {
                        this.tableunitest_io.lc_addressColumn,
                        this.tableunitest_io.hdev_adrColumn});
            this.tableunitest_io.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.Cascade;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            // unitest_zones uses its lc_adress column, spelt that way, and its output column
            // against unitest_io's lc_address and io_number. Renaming a column on either side
            // means changing this constraint and the matching relation together.
            fkc = new global::System.Data.ForeignKeyConstraint("FK_unitest_io_unitest_zones", new global::System.Data.DataColumn[] {
                        this.tableunitest_io.lc_addressColumn,
                        this.tableunitest_io.hdev_adrColumn,
                        this.tableunitest_io.io_numberColumn}, new global::System.Data.DataColumn[] {
                        this.tableunitest_zones.lc_adressColumn,
                        this.tableunitest_zones.hdev_adrColumn,
                        this.tableunitest_zones.outputColumn});
            this.tableunitest_zones.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.Cascade;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            fkc = new global::System.Data.ForeignKeyConstraint("FK_modbus_devices_modbus_filter_command", new global::System.Data.DataColumn[] {
                        this.tablemodbus_devices.addressColumn,
                        this.tablemodbus_devices.adapter_addressColumn,
                        this.tablemodbus_devices.portColumn}, new global::System.Data.DataColumn[] {
                        this.tablemodbus_filter_command.addressColumn,
                        this.tablemodbus_filter_command.adapter_addressColumn,
                        this.tablemodbus_filter_command.portColumn});
            this.tablemodbus_filter_command.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.Cascade;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            // Every relation from here on passes false for createConstraints, so it adds no unique
            // or foreign-key constraint of its own. Integrity and cascades come only from the
            // constraints above. A relation adds navigation: GetChildRows with this relation on a
            // devices row returns its zeus_cb rows, and GetParentRow on a zeus_cb row returns its
            // devices row. The DataRelation constructor throws if parent and child columns differ
            // in count or type.
            this.relationdevices_zeus_cb = new global::System.Data.DataRelation("devices_zeus_cb", new global::System.Data.DataColumn[] {
                        this.tabledevices.addressColumn}, new global::System.Data.DataColumn[] {
                        this.tablezeus_cb.addressColumn}, false);
            // Each relation is kept in its field and added to Relations. The collection checks
            // that both tables belong to this set and rejects a name it already holds, so each
            // relation name can appear only once.
            this.Relations.Add(this.relationdevices_zeus_cb);
            this.relationzeus_arb_relays = new global::System.Data.DataRelation("zeus_arb_relays", new global::System.Data.DataColumn[] {
                        this.tablezeus_arb.addressColumn}, new global::System.Data.DataColumn[] {
                        this.tablezeus_relays.addressColumn}, false);
            this.Relations.Add(this.relationzeus_arb_relays);
            this.relationdevices_zeus_klo = new global::System.Data.DataRelation("devices_zeus_klo", new global::System.Data.DataColumn[] {
                        this.tabledevices.addressColumn}, new global::System.Data.DataColumn[] {
                        this.tablezeus_klo.addressColumn}, false);
            this.Relations.Add(this.relationdevices_zeus_klo);
            this.relationzeus_cb_users = new global::System.Data.DataRelation("zeus_cb_users", new global::System.Data.DataColumn[] {
                        this.tablezeus_cb.addressColumn}, new global::System.Data.DataColumn[] {
                        this.tableusers.cb_addressColumn}, false);
            this.Relations.Add(this.relationzeus_cb_users);
            this.relationdevices_zeus_aob = new global::System.Data.DataRelation("devices_zeus_aob", new global::System.Data.DataColumn[] {
                        this.tabledevices.addressColumn}, new global::System.Data.DataColumn[] {
                        this.tablezeus_aob.addressColumn}, false);
            this.Relations.Add(this.relationdevices_zeus_aob);
            this.relationzeus_aob_loop = new global::System.Data.DataRelation("zeus_aob_loop", new global::System.Data.DataColumn[] {
                        this.tablezeus_aob.addressColumn}, new global::System.Data.DataColumn[] {
                        this.tablezeus_loop.aob_addressColumn}, false);
            this.Relations.Add(this.relationzeus_aob_loop);
            this.relationzeus_klo_zones = new global::System.Data.DataRelation("zeus_klo_zones", new global::System.Data.DataColumn[] {
                        this.tablezeus_klo.addressColumn}, new global::System.Data.DataColumn[] {
                        this.tablezones_g.klo_addressColumn}, false);
            this.Relations.Add(this.relationzeus_klo_zones);
            this.relationzeus_klo_groups = new global::System.Data.DataRelation("zeus_klo_groups", new global::System.Data.DataColumn[] {
                        this.tablezeus_klo.addressColumn}, new global::System.Data.DataColumn[] {
                        this.tablegroups_g.klo_addressColumn}, false);
            this.Relations.Add(this.relationzeus_klo_groups);
            this.relationzones_group_zones = new global::System.Data.DataRelation("zones_group_zones", new global::System.Data.DataColumn[] {
                        this.tablezones_g.numberColumn}, new global::System.Data.DataColumn[] {
                        this.tablegroup_zones_g.zoneColumn}, false);
            this.Relations.Add(this.relationzones_group_zones);
            this.relationgroups_group_zones = new global::System.Data.DataRelation("groups_group_zones", new global::System.Data.DataColumn[] {
                        this.tablegroups_g.numberColumn}, new global::System.Data.DataColumn[] {
                        this.tablegroup_zones_g.groupColumn}, false);
            this.Relations.Add(this.relationgroups_group_zones);
            this.relationzeus_aob_lpu_groups = new global::System.Data.DataRelation("zeus_aob_lpu_groups", new global::System.Data.DataColumn[] {
                        this.tablezeus_aob.addressColumn}, new global::System.Data.DataColumn[] {
                        this.tablelpu_groups.aob_addressColumn}, false);
            this.Relations.Add(this.relationzeus_aob_lpu_groups);
            this.relationgroups_lpu = new global::System.Data.DataRelation("groups_lpu", new global::System.Data.DataColumn[] {
                        this.tablegroups_g.numberColumn}, new global::System.Data.DataColumn[] {
                        this.tablelpu_groups.groupColumn}, false);
            this.Relations.Add(this.relationgroups_lpu);
            this.relationdevices_zeus_arb = new global::System.Data.DataRelation("devices_zeus_arb", new global::System.Data.DataColumn[] {
                        this.tabledevices.addressColumn}, new global::System.Data.DataColumn[] {
                        this.tablezeus_arb.addressColumn}, false);
            this.Relations.Add(this.relationdevices_zeus_arb);
            // This method builds no relation for the two arb_loops constraints, zeus_relays_loops
            // and zeus_loop_arb_loops. Their delete and update cascades still apply. Going from a
            // relay or a loop to its arb_loops rows needs a lookup on the table by key values
            // instead of GetChildRows.
            this.relationdevices_zeus_alpu = new global::System.Data.DataRelation("devices_zeus_alpu", new global::System.Data.DataColumn[] {
                        this.tabledevices.addressColumn}, new global::System.Data.DataColumn[] {
                        this.tablezeus_alpu.addressColumn}, false);
            this.Relations.Add(this.relationdevices_zeus_alpu);
            this.relationgroups_alpu = new global::System.Data.DataRelation("groups_alpu", new global::System.Data.DataColumn[] {
                        this.tablegroups_g.numberColumn}, new global::System.Data.DataColumn[] {
                        this.tablealpu_groups.groupColumn}, false);
            this.Relations.Add(this.relationgroups_alpu);
            this.relationzeus_alpu_groups = new global::System.Data.DataRelation("zeus_alpu_groups", new global::System.Data.DataColumn[] {
                        this.tablezeus_alpu.addressColumn}, new global::System.Data.DataColumn[] {
                        this.tablealpu_groups.alpu_addressColumn}, false);
            this.Relations.Add(this.relationzeus_alpu_groups);
            // The relation keyed on password lets GetParentRow on a user_groups row find its users
            // row by the user_pwd value. GetChildRows on a users row lists that user's group
            // links.
            this.relationuser_groups = new global::System.Data.DataRelation("user_groups", new global::System.Data.DataColumn[] {
                        this.tableusers.passwordColumn}, new global::System.Data.DataColumn[] {
                        this.tableuser_groups.user_pwdColumn}, false);
            this.Relations.Add(this.relationuser_groups);
            this.relationgroups_user = new global::System.Data.DataRelation("groups_user", new global::System.Data.DataColumn[] {
                        this.tablegroups_g.numberColumn}, new global::System.Data.DataColumn[] {
                        this.tableuser_groups.groupColumn}, false);
            this.Relations.Add(this.relationgroups_user);
            this.relationdevices_vt = new global::System.Data.DataRelation("devices_vt", new global::System.Data.DataColumn[] {
                        this.tabledevices.addressColumn}, new global::System.Data.DataColumn[] {
                        this.tablevt_pair.addressColumn}, false);
            this.Relations.Add(this.relationdevices_vt);
            this.relationdevices_ph_panel = new global::System.Data.DataRelation("devices_ph_panel", new global::System.Data.DataColumn[] {
                        this.tabledevices.addressColumn}, new global::System.Data.DataColumn[] {
                        this.tableph_panel.addressColumn}, false);
            this.Relations.Add(this.relationdevices_ph_panel);
            this.relationdevices_ph_mapt = new global::System.Data.DataRelation("devices_ph_mapt", new global::System.Data.DataColumn[] {
                        this.tabledevices.addressColumn}, new global::System.Data.DataColumn[] {
                        this.tableph_mapt.addressColumn}, false);
            this.Relations.Add(this.relationdevices_ph_mapt);
            this.relationph_mapt_loops = new global::System.Data.DataRelation("ph_mapt_loops", new global::System.Data.DataColumn[] {
                        this.tableph_mapt.addressColumn}, new global::System.Data.DataColumn[] {
                        this.tablemapt_loops.mapt_addressColumn}, false);
            this.Relations.Add(this.relationph_mapt_loops);
            this.relationzones_mapt = new global::System.Data.DataRelation("zones_mapt", new global::System.Data.DataColumn[] {
                        this.tablezones_f.numberColumn}, new global::System.Data.DataColumn[] {
                        this.tablemapt_zones.zone_numberColumn}, false);
            this.Relations.Add(this.relationzones_mapt);
            this.relationph_mapt_zones = new global::System.Data.DataRelation("ph_mapt_zones", new global::System.Data.DataColumn[] {
                        this.tableph_mapt.addressColumn}, new global::System.Data.DataColumn[] {
                        this.tablemapt_zones.mapt_addressColumn}, false);
            this.Relations.Add(this.relationph_mapt_zones);
            this.relationdevices_ph_lc = new global::System.Data.DataRelation("devices_ph_lc", new global::System.Data.DataColumn[] {
                        this.tabledevices.addressColumn}, new global::System.Data.DataColumn[] {
                        this.tableph_lc.addressColumn}, false);
            this.Relations.Add(this.relationdevices_ph_lc);
            this.relationph_lc_devices = new global::System.Data.DataRelation("ph_lc_devices", new global::System.Data.DataColumn[] {
                        this.tableph_lc.addressColumn}, new global::System.Data.DataColumn[] {
                        this.tablehochiki_devices.lc_addressColumn}, false);
            this.Relations.Add(this.relationph_lc_devices);
            this.relationzones_hochiki = new global::System.Data.DataRelation("zones_hochiki", new global::System.Data.DataColumn[] {
                        this.tablezones_f.numberColumn}, new global::System.Data.DataColumn[] {
                        this.tablehochiki_zones.zone_numberColumn}, false);
            this.Relations.Add(this.relationzones_hochiki);
            // GetChildRows on a hochiki_io row with this relation returns only the hochiki_zones
            // rows matching all three of lc_address, hdev_adr and output. Two inputs on the same
            // device therefore never see each other's zones.
            this.relationhdev_zones = new global::System.Data.DataRelation("hdev_zones", new global::System.Data.DataColumn[] {
                        this.tablehochiki_io.lc_addressColumn,
                        this.tablehochiki_io.hdev_adrColumn,
                        this.tablehochiki_io.io_numberColumn}, new global::System.Data.DataColumn[] {
                        this.tablehochiki_zones.lc_addressColumn,
                        this.tablehochiki_zones.hdev_adrColumn,
                        this.tablehochiki_zones.outputColumn}, false);
            this.Relations.Add(this.relationhdev_zones);
            this.relationdevice_io = new global::System.Data.DataRelation("device_io", new global::System.Data.DataColumn[] {
                        this.tablehochiki_devices.lc_addressColumn,
                        this.tablehochiki_devices.hdev_adrColumn}, new global::System.Data.DataColumn[] {
                        this.tablehochiki_io.lc_addressColumn,
                        this.tablehochiki_io.hdev_adrColumn}, false);
            this.Relations.Add(this.relationdevice_io);
            this.relationdevices_ph_buns = new global::System.Data.DataRelation("devices_ph_buns", new global::System.Data.DataColumn[] {
                        this.tabledevices.addressColumn}, new global::System.Data.DataColumn[] {
                        this.tableph_buns.addressColumn}, false);
            this.Relations.Add(this.relationdevices_ph_buns);
            this.relationdevices_ph_concentrator = new global::System.Data.DataRelation("devices_ph_concentrator", new global::System.Data.DataColumn[] {
                        this.tabledevices.addressColumn}, new global::System.Data.DataColumn[] {
                        this.tableph_concentrator.addressColumn}, false);
            this.Relations.Add(this.relationdevices_ph_concentrator);
            this.relationdevices_ph_amin = new global::System.Data.DataRelation("devices_ph_amin", new global::System.Data.DataColumn[] {
                        this.tabledevices.addressColumn}, new global::System.Data.DataColumn[] {
                        this.tableph_amin.addressColumn}, false);
            this.Relations.Add(this.relationdevices_ph_amin);
            this.relationph_amin_io = new global::System.Data.DataRelation("ph_amin_io", new global::System.Data.DataColumn[] {
                        this.tableph_amin.addressColumn}, new global::System.Data.DataColumn[] {
                        this.tableph_amin_io.addressColumn}, false);
            this.Relations.Add(this.relationph_amin_io);
            this.relationdevices_ph_amout = new global::System.Data.DataRelation("devices_ph_amout", new global::System.Data.DataColumn[] {
                        this.tabledevices.addressColumn}, new global::System.Data.DataColumn[] {
                        this.tableph_amout.addressColumn}, false);
            this.Relations.Add(this.relationdevices_ph_amout);
            this.relationph_amout_io = new global::System.Data.DataRelation("ph_amout_io", new global::System.Data.DataColumn[] {
                        this.tableph_amout.addressColumn}, new global::System.Data.DataColumn[] {
                        this.tableph_amout_io.addressColumn}, false);
            this.Relations.Add(this.relationph_amout_io);
            // Navigation from a ph_amout_io output to its modules_zones rows matches both address
            // and io_num. Outputs of one module with different io_num values keep separate zone
            // lists.
            this.relationph_amout_io_zones = new global::System.Data.DataRelation("ph_amout_io_zones", new global::System.Data.DataColumn[] {
                        this.tableph_amout_io.addressColumn,
                        this.tableph_amout_io.io_numColumn}, new global::System.Data.DataColumn[] {
                        this.tablemodules_zones.addressColumn,
                        this.tablemodules_zones.io_numColumn}, false);
            this.Relations.Add(this.relationph_amout_io_zones);
            this.relationzones_f_modules = new global::System.Data.DataRelation("zones_f_modules", new global::System.Data.DataColumn[] {
                        this.tablezones_f.numberColumn}, new global::System.Data.DataColumn[] {
                        this.tablemodules_zones.zone_numberColumn}, false);
            this.Relations.Add(this.relationzones_f_modules);
            this.relationbuns_inputs = new global::System.Data.DataRelation("buns_inputs", new global::System.Data.DataColumn[] {
                        this.tableph_buns.addressColumn}, new global::System.Data.DataColumn[] {
                        this.tablebuns_inputs.buns_addressColumn}, false);
            this.Relations.Add(this.relationbuns_inputs);
            this.relationph_buns_zones = new global::System.Data.DataRelation("ph_buns_zones", new global::System.Data.DataColumn[] {
                        this.tableph_buns.addressColumn}, new global::System.Data.DataColumn[] {
                        this.tablebuns_zones.buns_addressColumn}, false);
            this.Relations.Add(this.relationph_buns_zones);
            this.relationph_buns_zones_f = new global::System.Data.DataRelation("ph_buns_zones_f", new global::System.Data.DataColumn[] {
                        this.tablezones_f.numberColumn}, new global::System.Data.DataColumn[] {
                        this.tablebuns_zones.zoneColumn}, false);
            this.Relations.Add(this.relationph_buns_zones_f);
            this.relationariadna_bind = new global::System.Data.DataRelation("ariadna_bind", new global::System.Data.DataColumn[] {
                        this.tableariadna.addressColumn}, new global::System.Data.DataColumn[] {
                        this.tableariadna_bind.addressColumn}, false);
            this.Relations.Add(this.relationariadna_bind);
            this.relationdevices_ariadna = new global::System.Data.DataRelation("devices_ariadna", new global::System.Data.DataColumn[] {
                        this.tabledevices.addressColumn}, new global::System.Data.DataColumn[] {
                        this.tableariadna.addressColumn}, false);
            this.Relations.Add(this.relationdevices_ariadna);
            this.relationFK_users_unions_users = new global::System.Data.DataRelation("FK_users_unions_users", new global::System.Data.DataColumn[] {
                        this.tableusers.passwordColumn}, new global::System.Data.DataColumn[] {
                        this.tableunions_users.userColumn}, false);
            this.Relations.Add(this.relationFK_users_unions_users);
            this.relationunions_unions_users = new global::System.Data.DataRelation("unions_unions_users", new global::System.Data.DataColumn[] {
                        this.tableunions.IDColumn}, new global::System.Data.DataColumn[] {
                        this.tableunions_users.unionColumn}, false);
            this.Relations.Add(this.relationunions_unions_users);
            this.relationmodbus_adapter_modbus_devices = new global::System.Data.DataRelation("modbus_adapter_modbus_devices", new global::System.Data.DataColumn[] {
                        this.tablemodbus_adapter.addressColumn}, new global::System.Data.DataColumn[] {
                        this.tablemodbus_devices.adapter_addressColumn}, false);
            this.Relations.Add(this.relationmodbus_adapter_modbus_devices);
            this.relationmapt_blocks = new global::System.Data.DataRelation("mapt_blocks", new global::System.Data.DataColumn[] {
                        this.tableph_mapt.addressColumn}, new global::System.Data.DataColumn[] {
                        this.tablemapt_blocks.mapt_addressColumn}, false);
            this.Relations.Add(this.relationmapt_blocks);
            this.relationzones_blocks = new global::System.Data.DataRelation("zones_blocks", new global::System.Data.DataColumn[] {
                        this.tablezones_f.numberColumn}, new global::System.Data.DataColumn[] {
                        this.tablemapt_blocks.zone_numberColumn}, false);
            this.Relations.Add(this.relationzones_blocks);
            // The three-column relations from modbus_devices mirror the constraints above column
            // for column. GetParentRow on an event row needs all three of its device address,
            // adapter address and port to match.
            this.relationmodbus_devices_modbus_state_event = new global::System.Data.DataRelation("modbus_devices_modbus_state_event", new global::System.Data.DataColumn[] {
                        this.tablemodbus_devices.addressColumn,
                        this.tablemodbus_devices.adapter_addressColumn,
                        this.tablemodbus_devices.portColumn}, new global::System.Data.DataColumn[] {
                        this.tablemodbus_state_event.modbus_device_addressColumn,
                        this.tablemodbus_state_event.adapter_addressColumn,
                        this.tablemodbus_state_event.portColumn}, false);
            this.Relations.Add(this.relationmodbus_devices_modbus_state_event);
            this.relationdevices_modbus_state_event = new global::System.Data.DataRelation("devices_modbus_state_event", new global::System.Data.DataColumn[] {
                        this.tabledevices.addressColumn}, new global::System.Data.DataColumn[] {
                        this.tablemodbus_state_event.event_device_addressColumn}, false);
            this.Relations.Add(this.relationdevices_modbus_state_event);
            this.relationzones_f_modbus_zone_f_event = new global::System.Data.DataRelation("zones_f_modbus_zone_f_event", new global::System.Data.DataColumn[] {
                        this.tablezones_f.numberColumn}, new global::System.Data.DataColumn[] {
                        this.tablemodbus_zone_f_event.zone_numberColumn}, false);
            this.Relations.Add(this.relationzones_f_modbus_zone_f_event);
            this.relationmodbus_devices_modbus_zone_f_event = new global::System.Data.DataRelation("modbus_devices_modbus_zone_f_event", new global::System.Data.DataColumn[] {
                        this.tablemodbus_devices.addressColumn,
                        this.tablemodbus_devices.adapter_addressColumn,
                        this.tablemodbus_devices.portColumn}, new global::System.Data.DataColumn[] {
                        this.tablemodbus_zone_f_event.modbus_device_addressColumn,
                        this.tablemodbus_zone_f_event.adapter_addressColumn,
                        this.tablemodbus_zone_f_event.portColumn}, false);
            this.Relations.Add(this.relationmodbus_devices_modbus_zone_f_event);
            this.relationzones_g_modbus_zone_g_event = new global::System.Data.DataRelation("zones_g_modbus_zone_g_event", new global::System.Data.DataColumn[] {
                        this.tablezones_g.numberColumn}, new global::System.Data.DataColumn[] {
                        this.tablemodbus_zone_g_event.zone_numberColumn}, false);
            this.Relations.Add(this.relationzones_g_modbus_zone_g_event);
            this.relationmodbus_devices_modbus_zone_g_event = new global::System.Data.DataRelation("modbus_devices_modbus_zone_g_event", new global::System.Data.DataColumn[] {
                        this.tablemodbus_devices.addressColumn,
                        this.tablemodbus_devices.adapter_addressColumn,
                        this.tablemodbus_devices.portColumn}, new global::System.Data.DataColumn[] {
                        this.tablemodbus_zone_g_event.modbus_device_addressColumn,
                        this.tablemodbus_zone_g_event.adapter_addressColumn,
                        this.tablemodbus_zone_g_event.portColumn}, false);
            this.Relations.Add(this.relationmodbus_devices_modbus_zone_g_event);
            // A relation carries no rules of its own. Navigation between ph_mapt and
            // mapt_notification works like any other relation, and the accept/reject difference
            // lies only in the constraints above.
            this.relationFK_ph_mapt_mapt_notification = new global::System.Data.DataRelation("FK_ph_mapt_mapt_notification", new global::System.Data.DataColumn[] {
                        this.tableph_mapt.addressColumn}, new global::System.Data.DataColumn[] {
                        this.tablemapt_notification.mapt_addressColumn}, false);
            this.Relations.Add(this.relationFK_ph_mapt_mapt_notification);
            this.relationFK_zones_f_mapt_notification = new global::System.Data.DataRelation("FK_zones_f_mapt_notification", new global::System.Data.DataColumn[] {
                        this.tablezones_f.numberColumn}, new global::System.Data.DataColumn[] {
                        this.tablemapt_notification.zone_numberColumn}, false);
            this.Relations.Add(this.relationFK_zones_f_mapt_notification);
            this.relationgroups_g_groups_union = new global::System.Data.DataRelation("groups_g_groups_union", new global::System.Data.DataColumn[] {
                        this.tablegroups_g.numberColumn}, new global::System.Data.DataColumn[] {
                        this.tableunion_groups.groupsColumn}, false);
            this.Relations.Add(this.relationgroups_g_groups_union);
            this.relationunions_groups_union = new global::System.Data.DataRelation("unions_groups_union", new global::System.Data.DataColumn[] {
                        this.tableunions.IDColumn}, new global::System.Data.DataColumn[] {
                        this.tableunion_groups.unionColumn}, false);
            this.Relations.Add(this.relationunions_groups_union);
            this.relationdevices_tcp_ip = new global::System.Data.DataRelation("devices_tcp_ip", new global::System.Data.DataColumn[] {
                        this.tabledevices.addressColumn}, new global::System.Data.DataColumn[] {
                        this.tabletcp_ip.addressColumn}, false);
            this.Relations.Add(this.relationdevices_tcp_ip);
            this.relationdevices_GroupSendIP = new global::System.Data.DataRelation("devices_GroupSendIP", new global::System.Data.DataColumn[] {
                        this.tabledevices.addressColumn}, new global::System.Data.DataColumn[] {
                        this.tableGroupSendIP.addressColumn}, false);
            this.Relations.Add(this.relationdevices_GroupSendIP);
            this.relationFK_devices_ph_Commutator = new global::System.Data.DataRelation("FK_devices_ph_Commutator", new global::System.Data.DataColumn[] {
                        this.tabledevices.addressColumn}, new global::System.Data.DataColumn[] {
                        this.tableph_Commutator.addressColumn}, false);
            this.Relations.Add(this.relationFK_devices_ph_Commutator);
            this.relationFK_ph_Commutator_ph_CommutatorID = new global::System.Data.DataRelation("FK_ph_Commutator_ph_CommutatorID", new global::System.Data.DataColumn[] {
                        this.tableph_Commutator.addressColumn,
                        this.tableph_Commutator.commutator_addressColumn}, new global::System.Data.DataColumn[] {
                        this.tableph_CommutatorID.addressColumn,
                        this.tableph_CommutatorID.commutator_addressColumn}, false);
            this.Relations.Add(this.relationFK_ph_Commutator_ph_CommutatorID);
            // GetChildRows on a ph_CommutatorID row with this relation returns the
            // ph_CommutatorEvent rows matching address, commutator_address and numberID together.
            this.relationFK_ph_CommutatorID_ph_CommutetorEvent = new global::System.Data.DataRelation("FK_ph_CommutatorID_ph_CommutetorEvent", new global::System.Data.DataColumn[] {
                        this.tableph_CommutatorID.addressColumn,
                        this.tableph_CommutatorID.commutator_addressColumn,
                        this.tableph_CommutatorID.numberIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableph_CommutatorEvent.addressColumn,
                        this.tableph_CommutatorEvent.commutator_addressColumn,
                        this.tableph_CommutatorEvent.numberIDColumn}, false);
            this.Relations.Add(this.relationFK_ph_CommutatorID_ph_CommutetorEvent);
            this.relationFK_modbus_devices_modbus_filter_cod = new global::System.Data.DataRelation("FK_modbus_devices_modbus_filter_cod", new global::System.Data.DataColumn[] {
                        this.tablemodbus_devices.addressColumn,
                        this.tablemodbus_devices.adapter_addressColumn,
                        this.tablemodbus_devices.portColumn}, new global::System.Data.DataColumn[] {
                        this.tablemodbus_filter_cod.addressColumn,
                        this.tablemodbus_filter_cod.adapter_addressColumn,
                        this.tablemodbus_filter_cod.portColumn}, false);
            this.Relations.Add(this.relationFK_modbus_devices_modbus_filter_cod);
            this.relationFK_modbus_devices_modbus_filter_zone = new global::System.Data.DataRelation("FK_modbus_devices_modbus_filter_zone", new global::System.Data.DataColumn[] {
                        this.tablemodbus_devices.addressColumn,
                        this.tablemodbus_devices.adapter_addressColumn,
                        this.tablemodbus_devices.portColumn}, new global::System.Data.DataColumn[] {
                        this.tablemodbus_filter_zone.addressColumn,
                        this.tablemodbus_filter_zone.adapter_addressColumn,
                        this.tablemodbus_filter_zone.portColumn}, false);
            this.Relations.Add(this.relationFK_modbus_devices_modbus_filter_zone);
            this.relationFK_devices_pu_lc = new global::System.Data.DataRelation("FK_devices_pu_lc", new global::System.Data.DataColumn[] {
                        this.tabledevices.addressColumn}, new global::System.Data.DataColumn[] {
                        this.tablepu_lc.addressColumn}, false);
            this.Relations.Add(this.relationFK_devices_pu_lc);
            this.relationFK_pu_lc_unicode_device = new global::System.Data.DataRelation("FK_pu_lc_unicode_device", new global::System.Data.DataColumn[] {
                        this.tablepu_lc.addressColumn}, new global::System.Data.DataColumn[] {
                        this.tableunitest_device.lc_addressColumn}, false);
            this.Relations.Add(this.relationFK_pu_lc_unicode_device);
            this.relationFK_unitest_device_unitest_io = new global::System.Data.DataRelation("FK_unitest_device_unitest_io", new global::System.Data.DataColumn[] {
                        this.tableunitest_device.lc_addressColumn,
                        this.tableunitest_device.hdev_adrColumn}, new global::System.Data.DataColumn[] {
                        this.tableunitest_io.lc_addressColumn,
                        this.tableunitest_io.hdev_adrColumn}, false);
            this.Relations.Add(this.relationFK_unitest_device_unitest_io);
            this.relationFK_unitest_io_unitest_zones = new global::System.Data.DataRelation("FK_unitest_io_unitest_zones", new global::System.Data.DataColumn[] {
                        this.tableunitest_io.lc_addressColumn,
                        this.tableunitest_io.hdev_adrColumn,
                        this.tableunitest_io.io_numberColumn}, new global::System.Data.DataColumn[] {
                        this.tableunitest_zones.lc_adressColumn,
                        this.tableunitest_zones.hdev_adrColumn,
                        this.tableunitest_zones.outputColumn}, false);
            this.Relations.Add(this.relationFK_unitest_io_unitest_zones);
            this.relationFK_modbus_devices_modbus_filter_command = new global::System.Data.DataRelation("FK_modbus_devices_modbus_filter_command", new global::System.Data.DataColumn[] {
                        this.tablemodbus_devices.addressColumn,
                        this.tablemodbus_devices.adapter_addressColumn,
                        this.tablemodbus_devices.portColumn}, new global::System.Data.DataColumn[] {
                        this.tablemodbus_filter_command.addressColumn,
                        this.tablemodbus_filter_command.adapter_addressColumn,
                        this.tablemodbus_filter_command.portColumn}, false);
            this.Relations.Add(this.relationFK_modbus_devices_modbus_filter_command);
            // The last relation ties devices.adapter_address to modbus_adapter.address and has no
            // constraint of the same name above. With createConstraints false, nothing checks this
            // link. A devices row may hold an adapter_address that matches no modbus_adapter row,
            // and GetParentRow then returns null. Deleting or renumbering an adapter leaves
            // devices rows unchanged. modbus_adapter.address is still unique, through the
            // modbus_adapter_modbus_devices constraint.
            this.relationmodbus_adapter_devices = new global::System.Data.DataRelation("modbus_adapter_devices", new global::System.Data.DataColumn[] {
                        this.tablemodbus_adapter.addressColumn}, new global::System.Data.DataColumn[] {
                        this.tabledevices.adapter_addressColumn}, false);
            // With this add the schema is complete. devices is a parent in most device relations
            // and, only through this relation, also a child, yet no cascade runs from
            // modbus_adapter into devices.
            this.Relations.Add(this.relationmodbus_adapter_devices);
        }
    }
}
