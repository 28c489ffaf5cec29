/*
 * Builds a dialog where the user picks devices from a configuration tree and notice codes from a
 * list, collecting them in the public deviceLst and eventLst fields. The constructor does not set
 * ds, so it must be assigned before the form loads. The Load handler builds the tree from
 * ds.devices, recursing through CreateSlaveNode, which expands each device type into child nodes
 * with composite addresses, then fills the event list according to BoardType. Add and remove
 * buttons, the Space and Delete keys, XML save and load, and a zone-based picker all feed the same
 * two lists. OkButton_Click then checks the selection before the dialog may close.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using System.Windows.Forms;
using ZBUS;
using Fenralin.Logging;

namespace PelreVik.Common_forms
{
    public partial class AddAllSelectRecordForm : Form
    {
        /// <summary>
        /// Only the constructor writes it and only the Load log entry reads it; the initializer
        /// value is always replaced by the constructor argument.
        /// </summary>
        public UInt64 DeviceAddress = 1l;
        /// <summary>
        /// Zone collection supplied by the caller; FindDeviceForZone_Click only checks that it is
        /// not empty before opening the zone picker and reads no entries from it.
        /// </summary>
        public SortedDictionary<ushort, string> Zone_all;
        public String Port = "";
        /// <summary>
        /// Type string of the board; the Load handler converts it with GetCodeByTypeString and
        /// fills EventList only for ZEUS_PANEL and the PH panel family, leaving the list empty for
        /// any other type.
        /// </summary>
        public String BoardType = "";
        /// <summary>
        /// Added to the events-times-devices product in OkButton_Click when checking the limit;
        /// this form never assigns it, so it stays 0 unless set from outside.
        /// </summary>
        public int kolNotEmptyInParent = 0; //Число событий уже занесенных в сис.таб для данного устройства
        /// <summary>
        /// Holds each code at most once: AddEvent_Click and LoadDeviceList_Click check Contains
        /// before adding, and DelEvent_Click removes by code.
        /// </summary>
        public List<int> eventLst = new List<int>();                  //хранит коды выбранных событий
        /// <summary>
        /// Must stay sorted with OpisDevice.SortByName, because AddDevice_Click and
        /// FindDeviceForZone_Click use BinarySearch with that comparer to find duplicates; every
        /// add in this form re-sorts it.
        /// </summary>
        public List<OpisDevice> deviceLst = new List<OpisDevice>();    //хранит опис выбранных устройств

        #region Переменные
        /// <summary>
        /// Flat list of every MyNodeTree built for the tree, including root, device and sub-nodes;
        /// within this form it is only appended to.
        /// </summary>
        public List<MyNodeTree> myNodeLst = new List<MyNodeTree>();    //Хранит узлы tree
        /// <summary>
        /// Queried by the Load handler and CreateSlaveNode, so it must be set before the form is
        /// shown; FindDeviceForZone_Click hands the picker a copy of it.
        /// </summary>
        public CfgDataSet ds;//Ссылка на рабочий датасет
      
        /// <summary>
        /// Zero means no adapter: Load then roots the tree at the first top-level device with an
        /// empty level_id. A non-zero value creates an adapter root node and selects mate-level
        /// devices under it.
        /// </summary>
        public UInt64 AdapterAddress = 0;
        /// <summary>
        /// Offset value shown in Numberbox; button3_Click edits it as reg*16 + offset.
        /// </summary>
        public UInt64 address;
        /// <summary>
        /// Last node selected in the tree; AddDevice_Click, and the Space key through it, does
        /// nothing while this is null.
        /// </summary>
        public MyNodeTree currNode = null;//текущий выбранный узел Tree
        /// <summary>
        /// Code of the event last picked in EventList; 0 stands for no selection and AddEvent_Click
        /// ignores it.
        /// </summary>
        public int currEvent = 0;         //текущее выбранное событие
        /// <summary>
        /// Subtracted from the limit 4064 in OkButton_Click; never set here, so it is 0 unless
        /// assigned from outside.
        /// </summary>
        public int MaxStateAdressStringOther = 0; //максимальное количество записей у существующих устройств
        #endregion

        #region Конструктор и рекурсивная функция зполнения дерева устройствами
        /// <summary>
        /// Stores the caller's arguments and shows the starting offset. The tree and event list are
        /// not built here but in the Load handler, after the caller has had the chance to assign
        /// ds.
        /// </summary>
        public AddAllSelectRecordForm(UInt64 _DeviceAddress, UInt64 _AdapterAddress,
            String _Port, String _BoardType, ulong _address, SortedDictionary<ushort, string> _Zone_all)
        {
            InitializeComponent();
            Port = _Port;
            DeviceAddress = _DeviceAddress;
            AdapterAddress = _AdapterAddress;
            BoardType = _BoardType;
            address = _address;
            // Numberbox stays disabled and read-only after this; only button3_Click changes the
            // shown value, using the same enable, set and disable steps.
            Numberbox.Enabled = true;
            Numberbox.Text = StaticFunction.FormStringAddressM(address);
            Numberbox.Enabled = false;
            Zone_all = _Zone_all;
        }
        //------------------------------------------------------------------------------
        //Рекурсивная функция заполнения 
        private void CreateSlaveNode(MyNodeTree parent, UInt64 adapter, UInt64 parentadr)
        {
            // Children are found by address range: a device whose address has parentadr as its
            // upper bytes lies strictly between parentadr<<8 and (parentadr+1)<<8. Example:
            // parentadr 5 gives 1280 < address < 1536, so devices 1281 to 1535 become children of
            // device 5. Recursion stops when a device has no rows in its range.
            String srch = String.Format("((address > {0}) AND (address < {1}))",
                                parentadr << 8, (parentadr+1) << 8);
            // Sub-address byte shared by the loop and pump-station branches; each branch resets it
            // before use.
            byte A1_17 = 0;
            CfgDataSet.devicesRow[] slaverows = (CfgDataSet.devicesRow[])ds.devices.Select(srch);
            // Each child device gets a node, is filled with zone entries and sub-nodes according
            // to its type, then is searched again with its own address as the new parent.
            foreach (CfgDataSet.devicesRow slaverow in slaverows)
            {
                // Label format is adapter, formatted address, then the type text, e.g. "3:
                // <address>: <type>".
                String str = adapter.ToString() + ": " +
                             ZBUSBase.GetAddressString(slaverow.address) + ": " +
                             ZBUSBase.GetTypeAStringByCode(ZBUSBase.GetCodeByTypeString(slaverow.type));

                MyNodeTree slavenode = new MyNodeTree(str, slaverow.address, slaverow.address, 0, 0, 0,
                                                      ZBUS.Zone_Type_in_ModBus.Zone_Not, "", false, ZBUSBase.GetCodeByTypeString(slaverow.type));
                // Name is the adapter and the decimal address joined with ": "; AddDevice_Click
                // copies it into OpisDevice and SaveDeviceList_Click writes it to XML.
                slavenode.Name = adapter.ToString() + ": " + slaverow.address.ToString();
                slavenode.Fulladr = slaverow.address;
                try
                {
                    // The type code selects how sub-nodes are made; types not listed in the switch
                    // get only the device node itself.
                    switch (ZBUSBase.GetCodeByTypeString(slaverow.type))
                    {
                        case DEVICES.FEM_GAS:
                        case DEVICES.FEM_WATER:
                        case DEVICES.FEM_FOAM:
                        case DEVICES.FEM_STORY:
                            {
                                // The mapt tables are keyed by the module address: rowph supplies
                                // the single control zone, and mapt_zones supplies the work zones
                                // in zone_number order.
                                String ss = String.Format("mapt_address = {0}", slaverow.address);
                                var rowph = ds.ph_mapt.FindByaddress(slaverow.address);
                                var rows = (CfgDataSet.mapt_zonesRow[])ds.mapt_zones.Select(ss, "zone_number ASC");
                                // A zone number with no row in zones_f is still added to the node,
                                // only with empty text; the same rule holds in every branch below.
                                var zrow = ds.zones_f.FindBynumber(rowph.zone);
                                if (zrow != null)
                                    slavenode.Add(rowph.zone, ZBUS.Zone_Type_in_ModBus.Zone_Kontrol, zrow.text);
                                else slavenode.Add(rowph.zone, ZBUS.Zone_Type_in_ModBus.Zone_Kontrol, "");
                                foreach (var erow in rows)
                                {
                                    zrow = ds.zones_f.FindBynumber(erow.zone_number);
                                    if (zrow != null)
                                        slavenode.Add(erow.zone_number, ZBUS.Zone_Type_in_ModBus.Zone_Work, zrow.text);
                                    else slavenode.Add(erow.zone_number, ZBUS.Zone_Type_in_ModBus.Zone_Work, "");
                                }

                                // Loops are read in loop_number order, so sub-nodes appear in that
                                // order under the device.
                                var loops = (CfgDataSet.mapt_loopsRow[])ds.mapt_loops.Select("mapt_address = " + slaverow.address.ToString(),
                                    "loop_number ASC");
                                A1_17 = 0;
                                for (var j = 0; j < loops.Length; j++)
                                {
                                    A1_17 = loops[j].loop_number;
                                    // For FEM_WATER, loops 2 and 3 are skipped and get no node
                                    // here, as the existing comment says.
                                    if ((ZBUSBase.GetCodeByTypeString(slaverow.type) == DEVICES.FEM_WATER) &&
                                        ((A1_17 == 2) || (A1_17 == 3))) //шлейфы ли Модуля Вода 2,3 не отсюда
                                        continue;
                                    // The loop number goes into the low byte of the full address.
                                    // Example: device address 0x0305 with loop 4 gives (0x0305 <<
                                    // 8) + 4 = 0x030504.
                                    UInt64 fulladr = (slaverow.address << 8) + A1_17;
                                    String strl = String.Format("{0}:{1}: {2}  {3}", adapter, ZBUSBase.GetAddressString(fulladr), loops[j].text,
                                                                ZBUSBase.GetTypeAStringByCode(ZBUSBase.GetCodeByTypeString(slaverow.type)));
                                    MyNodeTree loopnode = new MyNodeTree(strl, ZBUSBase.GetCodeByTypeString(slaverow.type));
                                    //Копия TreeView объекта
                                    loopnode.Name = adapter.ToString() + ": " + fulladr.ToString();
                                    loopnode.Fulladr = fulladr;
                                    loopnode.Devadr = slaverow.address;
                                    loopnode.AdrA1 = A1_17;
                                    loopnode.AdrA0 = 0;
                                    // Every sub-node is both registered in myNodeLst and attached
                                    // under the device node, and this pattern repeats for each
                                    // type.
                                    myNodeLst.Add(loopnode);
                                    slavenode.Nodes.Add(loopnode);
                                }
                                break;
                            };
                        case DEVICES.PUMP_STATION_6:
                        case DEVICES.PUMP_STATION_3:
                            {

                                // The pump station's control zone comes from ph_buns and its work
                                // zones from buns_zones, both matched on the station address.
                                String srhc = String.Format("buns_address = {0}", slaverow.address);
                                // A1_16 starts at 4 and is replaced by the sub-address produced
                                // for drive index 3. In the three-drive modes the loop never
                                // reaches index 3, so AddBunsInput receives 4.
                                byte A1_16 = A1_17 = 4;
                                var rowph = ds.ph_buns.FindByaddress(slaverow.address);
                                var zrow = ds.zones_f.FindBynumber(rowph.zone);
                                if (zrow != null)
                                    slavenode.Add(rowph.zone, ZBUS.Zone_Type_in_ModBus.Zone_Kontrol, zrow.text);
                                else slavenode.Add(rowph.zone, ZBUS.Zone_Type_in_ModBus.Zone_Kontrol, "");
                                var rows = (CfgDataSet.buns_zonesRow[])ds.buns_zones.Select(srhc);
                                foreach (var erow in rows)
                                {
                                    zrow = ds.zones_f.FindBynumber(erow.zone);
                                    if (zrow != null)
                                        slavenode.Add(erow.zone, ZBUS.Zone_Type_in_ModBus.Zone_Work, zrow.text);
                                    else slavenode.Add(erow.zone, ZBUS.Zone_Type_in_ModBus.Zone_Work, "");
                                }
                                // The station's pumpconfig text decides the mode, and the mode
                                // decides how many drive nodes are built and which sub-addresses
                                // they get.
                                PUMP_STATION_MODE psmode = ZBUSBase.GetPSModeCode(rowph.pumpconfig);
                                String zoneName = "";

                                // Six drive nodes by default; the two half modes build only three.
                                int max = 6;
                                A1_17 = 0;
                                if ((psmode == PUMP_STATION_MODE.PSMODE_HALF_VALVE_ON_INPUT) ||
                                    (psmode == PUMP_STATION_MODE.PSMODE_HALF_BASE))
                                    max = 3;
                                for (int i = 0; i < max; i++)
                                {
                                    // GetA1PRIVODBunc writes zoneName and A1_17 for drive index i
                                    // through its ref arguments; each drive's full address and
                                    // label come from those two values.
                                    StaticFunction.GetA1PRIVODBunc(psmode, ref zoneName, ref A1_17, i);
                                    if (i == 3) A1_16 = A1_17;
                                    UInt64 fulladr = (slaverow.address << 8) + A1_17;
                                    // The {3:x} placeholder prints the sub-address in hex right
                                    // after the drive name.
                                    String strl = String.Format("{0}:{1}:{2} {3:x} {4}", adapter, ZBUSBase.GetAddressString(fulladr), zoneName, A1_17,
                                                                ZBUSBase.GetTypeAStringByCode(ZBUSBase.GetCodeByTypeString(slaverow.type)));
                                    MyNodeTree loopnode = new MyNodeTree(strl, ZBUSBase.GetCodeByTypeString(slaverow.type));
                                    //Копия TreeView объекта
                                    loopnode.Name = adapter.ToString() + ": " + fulladr.ToString();
                                    loopnode.Fulladr = fulladr;
                                    loopnode.Devadr = slaverow.address;
                                    loopnode.AdrA1 = A1_17;
                                    loopnode.AdrA0 = 0;
                                    myNodeLst.Add(loopnode);
                                    slavenode.Nodes.Add(loopnode);
                                }
                                //Добавление номеров зон и входов
                                AddBunsInput(adapter, slaverow, slavenode, A1_16);
                                break;
                            }
                        case DEVICES.PH_OUTPUT_VOLTAGE:
                        case DEVICES.PH_OUTPUT_RELAY:
                            {
                                // One node per ph_amout_io row of this device, in io_num order;
                                // each output's work zones come from modules_zones matched on both
                                // address and io_num.
                                var outlos = (CfgDataSet.ph_amout_ioRow[])ds.ph_amout_io.Select("address = " + slaverow.address.ToString(),
                                    "io_num ASC");
                                foreach (var outlo in outlos)
                                {
                                    String srhl = String.Format("address={0} AND io_num={1}", outlo.address, outlo.io_num);
                                    var rows = (CfgDataSet.modules_zonesRow[])ds.modules_zones.Select(srhl);
                                    // The output number becomes the low byte of the full address,
                                    // as with loops.
                                    UInt64 fulladr = (slaverow.address << 8) + outlo.io_num;
                                    MyNodeTree outnode = new MyNodeTree(adapter.ToString() + ": " + ZBUSBase.GetAddressString(fulladr) +
                                                                        ": Выход " + outlo.io_num.ToString() + " " + ZBUSBase.GetTypeAStringByCode(ZBUSBase.GetCodeByTypeString(slaverow.type))
                                                                        , ZBUSBase.GetCodeByTypeString(slaverow.type));
                                    //Копия TreeView объекта
                                    outnode.Name = adapter.ToString() + ": " + fulladr.ToString();

                                    // An output with no zone rows still becomes a node, only
                                    // without zone entries.
                                    if (rows != null && rows.Length > 0)
                                    {
                                        foreach (var erow in rows)
                                        {
                                            var zrow = ds.zones_f.FindBynumber(erow.zone_number);
                                            if (zrow != null)
                                                outnode.Add(erow.zone_number, ZBUS.Zone_Type_in_ModBus.Zone_Work, zrow.text);
                                            else outnode.Add(erow.zone_number, ZBUS.Zone_Type_in_ModBus.Zone_Work, "");
                                        }
                                    }
                                    outnode.Fulladr = fulladr;
                                    outnode.Devadr = slaverow.address;
                                    outnode.AdrA1 = outlo.io_num;
                                    myNodeLst.Add(outnode);
                                    slavenode.Nodes.Add(outnode);
                                } break;
                            }
                        case DEVICES.PH_INPUT:
                            {
                                // Inputs come from ph_amin_io in io_num order; each carries one
                                // control zone taken from its own row's zone field.
                                var linlos = (CfgDataSet.ph_amin_ioRow[])ds.ph_amin_io.Select("address = " + slaverow.address.ToString(),
                                "io_num ASC");
                                foreach (var linlo in linlos)
                                {
                                    UInt64 fulladr = (slaverow.address << 8) + linlo.io_num;
                                    MyNodeTree linnode = new MyNodeTree(adapter.ToString() + ": " + ZBUSBase.GetAddressString(fulladr) +
                                                                        ": Вход " + linlo.io_num.ToString() + " " + ZBUSBase.GetTypeAStringByCode(ZBUSBase.GetCodeByTypeString(slaverow.type))
                                                                        , ZBUSBase.GetCodeByTypeString(slaverow.type));
                                    //Копия TreeView объекта
                                    linnode.Name = adapter.ToString() + ": " + fulladr.ToString();
                                    var zrow = ds.zones_f.FindBynumber(linlo.zone);
                                    if (zrow != null)
                                        linnode.Add(linlo.zone, ZBUS.Zone_Type_in_ModBus.Zone_Kontrol, zrow.text);
                                    else linnode.Add(linlo.zone, ZBUS.Zone_Type_in_ModBus.Zone_Kontrol, "");
                                    linnode.Fulladr = fulladr;
                                    linnode.Devadr = slaverow.address;
                                    linnode.AdrA1 = linlo.io_num;
                                    myNodeLst.Add(linnode);
                                    slavenode.Nodes.Add(linnode);
                                } break;
                            }
                        case DEVICES.HOCHIKI_LC:
                            {
                                // A Hochiki line controller gets one node per detector, in
                                // hdev_adr order, and each detector node gets its own I/O child
                                // nodes.
                                var rowhdevice = (CfgDataSet.hochiki_devicesRow[])ds.hochiki_devices.Select("lc_address = " + slaverow.address.ToString(),
                                    "hdev_adr ASC");
                                foreach (var row in rowhdevice)
                                {
                                    // The detector address fills the low byte under the
                                    // controller, like loop numbers do.
                                    UInt64 fulladr = (slaverow.address << 8) + (UInt64)row.hdev_adr;
                                    MyNodeTree hdeviceNode = new MyNodeTree(adapter.ToString() + ": " + ZBUSBase.GetAddressString(fulladr) +
                                                                        ": Извещатель " + row.type
                                                                        , ZBUSBase.GetCodeByTypeString(slaverow.type));
                                    //Копия TreeView объекта
                                    hdeviceNode.Name = adapter.ToString() + ": " + fulladr.ToString();
                                    hdeviceNode.Fulladr = fulladr;
                                    hdeviceNode.Devadr = slaverow.address;
                                    hdeviceNode.AdrA1 = (byte)row.hdev_adr;
                                    // I/O rows are matched on both controller address and detector
                                    // address and read in io_number order.
                                    var rowhio = (CfgDataSet.hochiki_ioRow[])ds.hochiki_io.Select("lc_address = " + slaverow.address.ToString() +
                                        " AND hdev_adr = " + row.hdev_adr.ToString(), "io_number ASC");
                                    foreach (var rowio in rowhio)
                                    {
                                        // Detector I/O adds a third address level, ((lc << 8) +
                                        // hdev) << 8 + io. Example: controller 0x10, detector 3,
                                        // I/O 2 gives 0x1003 and then 0x100302.
                                        UInt64 iofulladr = (fulladr << 8) + rowio.io_number;
                                        MyNodeTree ionode = null;
                                        // Inputs carry one control zone from their own row;
                                        // outputs collect work zones from hochiki_zones matched on
                                        // controller, detector and output number.
                                        if (rowio.isinput)//Вход
                                        {
                                            ionode = new MyNodeTree(adapter.ToString() + ": " + ZBUSBase.GetAddressString(iofulladr) +
                                                                        ": Вход " + rowio.io_number.ToString() + " извещателя " + row.type
                                                                        , ZBUSBase.GetCodeByTypeString(slaverow.type));
                                            var zrow = ds.zones_f.FindBynumber(rowio.zone);
                                            if (zrow != null)
                                                ionode.Add(rowio.zone, ZBUS.Zone_Type_in_ModBus.Zone_Kontrol, zrow.text);
                                            else ionode.Add(rowio.zone, ZBUS.Zone_Type_in_ModBus.Zone_Kontrol, "");
                                        }
                                        else
                                        {
                                            ionode = new MyNodeTree(adapter.ToString() + ": " + ZBUSBase.GetAddressString(iofulladr) +
                                                                        ": Выход " + rowio.io_number.ToString() + " извещателя " + row.type
                                                                        , ZBUSBase.GetCodeByTypeString(slaverow.type));
                                            //Добавление номеров зон
                                            String srhc = String.Format("lc_address={0} AND hdev_adr={1} AND output={2}", rowio.lc_address,
                                                                                                                  rowio.hdev_adr, rowio.io_number);
                                            var rowsr = (CfgDataSet.hochiki_zonesRow[])ds.hochiki_zones.Select(srhc);
                                            if (rowsr != null && rowsr.Length > 0)
                                            {
                                                foreach (var r in rowsr)
                                                {
                                                    var zrow = ds.zones_f.FindBynumber(r.zone_number);
                                                    if (zrow != null)
                                                        ionode.Add(r.zone_number, ZBUS.Zone_Type_in_ModBus.Zone_Work, zrow.text);
                                                    else ionode.Add(r.zone_number, ZBUS.Zone_Type_in_ModBus.Zone_Work, "");
                                                }
                                            }
                                        }
                                        //Копия TreeView объекта
                                        ionode.Name = adapter.ToString() + ": " + iofulladr.ToString();
                                        ionode.Fulladr = iofulladr;
                                        ionode.Devadr = slaverow.address;
                                        ionode.AdrA1 = (byte)row.hdev_adr;
                                        // For I/O nodes AdrA1 holds the detector address and AdrA0
                                        // the I/O number, giving AddDevice_Click both parts.
                                        ionode.AdrA0 = rowio.io_number;
                                        myNodeLst.Add(ionode);
                                        hdeviceNode.Nodes.Add(ionode);
                                    }
                                    // The detector node is registered only after its I/O children,
                                    // so in myNodeLst it follows them.
                                    myNodeLst.Add(hdeviceNode);
                                    slavenode.Nodes.Add(hdeviceNode);
                                }

                                break;
                            }
                        case DEVICES.ZEUS_AOB:
                            {

                                // Loops of a ZEUS AOB are read in loop_number order, one node per
                                // loop with a control zone.
                                var ZEUSloop = (CfgDataSet.zeus_loopRow[])ds.zeus_loop.Select("aob_address = " + slaverow.address.ToString(),
                                    "loop_number ASC");
                                foreach (var loop in ZEUSloop)
                                {
                                    UInt64 fulladr = (slaverow.address << 8) + loop.loop_number;
                                    MyNodeTree loopnode = new MyNodeTree(adapter.ToString() + ": " + ZBUSBase.GetAddressString(fulladr) +
                                                                        ": Шлейф " + loop.loop_number.ToString() + " " + ZBUSBase.GetTypeAStringByCode(ZBUSBase.GetCodeByTypeString(slaverow.type))
                                                                        , ZBUSBase.GetCodeByTypeString(slaverow.type));

                                    //Копия TreeView объекта
                                    loopnode.Name = adapter.ToString() + ": " + fulladr.ToString();
                                    // Zone names for these loops are looked up in zones_g, not
                                    // zones_f as in the other branches.
                                    var zrow = ds.zones_g.FindBynumber(loop.zone);
                                    if (zrow != null)
                                        loopnode.Add(loop.zone, ZBUS.Zone_Type_in_ModBus.Zone_Kontrol, zrow.text);
                                    else loopnode.Add(loop.zone, ZBUS.Zone_Type_in_ModBus.Zone_Kontrol, "");
                                    loopnode.Fulladr = fulladr;
                                    loopnode.Devadr = slaverow.address;
                                    loopnode.AdrA1 = loop.loop_number;
                                    myNodeLst.Add(loopnode);
                                    slavenode.Nodes.Add(loopnode);
                                }
                                var zeus_aob = ds.zeus_aob.FindByaddress(slaverow.address);
                                // A BVI node at the fixed sub-address 9 is added only when the
                                // zeus_aob row exists and has_bvi is set.
                                if (zeus_aob != null && zeus_aob.has_bvi)
                                {
                                    UInt64 fulladr = (slaverow.address << 8) + (UInt64)9;
                                    MyNodeTree wltchbtnnode = new MyNodeTree(adapter.ToString() + ": " + ZBUSBase.GetAddressString(fulladr) +
                                                                        ": БВИ 9 на " + ZBUSBase.GetTypeAStringByCode(ZBUSBase.GetCodeByTypeString(slaverow.type))
                                                                        , ZBUSBase.GetCodeByTypeString(slaverow.type));
                                    //Копия TreeView объекта
                                    wltchbtnnode.Name = adapter.ToString() + ": " + fulladr.ToString();
                                    wltchbtnnode.Fulladr = fulladr;
                                    wltchbtnnode.Devadr = slaverow.address;
                                    wltchbtnnode.AdrA1 = 9;
                                    myNodeLst.Add(wltchbtnnode);
                                    slavenode.Nodes.Add(wltchbtnnode);
                                }

                                break;
                            }
                        case DEVICES.ZEUS_RELAY_BOARD_8:
                        case DEVICES.ZEUS_RELAY_BOARD_4:
                            {

                                // One node per relay row, in number order, with the relay number
                                // as the low address byte; relay nodes get no zones.
                                var zeus_b = (CfgDataSet.zeus_relaysRow[])ds.zeus_relays.Select("address = " + slaverow.address.ToString(),
                                    "number ASC");
                                foreach (var loop in zeus_b)
                                {
                                    UInt64 fulladr = (slaverow.address << 8) + loop.number;
                                    MyNodeTree loopnode = new MyNodeTree(adapter.ToString() + ": " + ZBUSBase.GetAddressString(fulladr) +
                                                                        ": Реле " + loop.number.ToString() + " " + ZBUSBase.GetTypeAStringByCode(ZBUSBase.GetCodeByTypeString(slaverow.type))
                                                                        , ZBUSBase.GetCodeByTypeString(slaverow.type));

                                    //Копия TreeView объекта
                                    loopnode.Name = adapter.ToString() + ": " + fulladr.ToString();
                                    loopnode.Fulladr = fulladr;
                                    loopnode.Devadr = slaverow.address;
                                    loopnode.AdrA1 = loop.number;
                                    myNodeLst.Add(loopnode);
                                    slavenode.Nodes.Add(loopnode);
                                }
                                break;
                            }

                        // устройства, не имеющие числа событий
                        case DEVICES.PH_E_ROUTER:
                        // These types get only the device node itself, with no sub-nodes, the same
                        // as types the switch does not list.
                        case DEVICES.ZEUS_LC:
                        case DEVICES.UNITEST_LC:
                        case DEVICES.MODBUS_ADAPTER_RW:
                        case DEVICES.ZEUS_LOCAL_PANEL:
                        case DEVICES.PDP8_PANEL:
                        case DEVICES.FEM_AUTONOMOUS:
                            break;
                    }
                }
                catch (Exception excp)
                {
                    // An exception while expanding one device, for example reading a field of a
                    // Find lookup that returned null, is logged. The device node is still added
                    // below, with whatever sub-nodes were attached before the failure.
                    PelreVikMain.AddException(excp);            
                }
                // Registered, recursed into, then attached, so the node's whole subtree is built
                // before it joins parent.
                myNodeLst.Add(slavenode);
                CreateSlaveNode(slavenode, adapter, slaverow.address);
                parent.Nodes.Add(slavenode);
            }
       
        }

        /// <summary>
        /// Adds 14 fixed input and output nodes under a pump-station node. Each table entry picks a
        /// sub-address A1 and a register A0. Entries 0 to 12 use ((dev &lt;&lt; 8) + A1) &lt;&lt; 8
        /// + A0, and entry 13 uses (dev &lt;&lt; 8) + A1. Example: device 0x12 with A1 0x07 and A0
        /// 30 gives 0x1207, then 0x12071E. Entry 0 takes A1 from the caller's drive sub-address.
        /// </summary>
        private void AddBunsInput(UInt64 adapter, CfgDataSet.devicesRow slaverow, MyNodeTree subnode, byte A1_17)
        {
            byte A1 = 0;
            byte A0 = 0;
            for (int j = 0; j < 14; j++)
            {
                switch (j)
                {
                    // Only this entry depends on the caller; every other entry uses fixed A1 and
                    // A0 values.
                    case 0: A1 = A1_17; A0 = 17; break; //Alarm in
                    case 1: A1 = 0x07; A0 = 30; break; //work WA01 - 02
                    case 2: A1 = 0xf0; A0 = 30; break;//work WA03 - 04
                    case 3: A1 = 0x07; A0 = 31; break;//work WA05 - 06
                    case 4: A1 = 0x07; A0 = 32; break;//work WA07 - 08
                    case 5: A1 = 0x07; A0 = 33; break;//work WA09 - 10
                    case 6: A1 = 0x07; A0 = 34; break;//work WA11 - 12 
                    case 7: A1 = 0x07; A0 = 35; break;//work WA13 - 14
                    case 8: A1 = 0x07; A0 = 36; break;//work WA15, 16
                    case 9: A1 = 0xf0; A0 = 36; break;//work WA17
                    case 10: A1 = 0x07; A0 = 37; break;//work WA18
                    case 11: A1 = 0xf0; A0 = 37; break;//work WA19 
                    case 12: A1 = 0x07; A0 = 53; break;//work sign 5 
                    case 13: A1 = 0xf0; A0 = 00; break;//Out

                }
                UInt64 fulladr = (slaverow.address << 8) + A1;
                // Entry 13 keeps the two-level address; all others shift once more and add the
                // register A0.
                if (j != 13)
                    fulladr = (fulladr << 8) + A0;

                // Entry 12 is labelled as an output numbered A0 - 40 (53 gives 13), entry 13 gets
                // no number, and the rest show input number A0, e.g. "Вход 30".
                String str = adapter.ToString() + ": " + ZBUSBase.GetAddressString(fulladr) +
                                                                ": " + (j != 13 ? (j == 12 ? "Выход " + (A0 - 40).ToString() : "Вход " + A0.ToString()) : "") +
                                                                " " + ZBUSBase.GetTypeAStringByCode(ZBUSBase.GetCodeByTypeString(slaverow.type));

                //Копия TreeView объекта
                MyNodeTree node = new MyNodeTree(str, ZBUSBase.GetCodeByTypeString(slaverow.type));
                node.Name = adapter.ToString() + ": " + fulladr.ToString();
                node.Fulladr = fulladr;
                node.Devadr = (UInt64)slaverow.address;
                node.AdrA1 = A1;
                node.AdrA0 = A0;
                subnode.Nodes.Add(node);
                myNodeLst.Add(node);
            }
        }
        #endregion


        #region обработка событий формы
        /// <summary>
        /// Runs when the form loads: builds the source tree from ds and fills the event list. It
        /// depends on ds, AdapterAddress and BoardType already being set.
        /// </summary>
        private void AddAllSelectRecordFprm_Load(object sender, EventArgs e)
        {
            PelreVikMain.AddUserLogEntry(String.Format("AddAllSelectRecordFprm_Load: - адрес {0} , адаптер {1} {2} порт {3}", DeviceAddress,
                ZBUS.ZBUSBase.GetAddressString(AdapterAddress), AdapterAddress, Port));

             CfgDataSet.devicesRow[] rows = null;
             string proba = "";
             // Which top-level devices qualify depends on whether an adapter is given.
             if (AdapterAddress == 0)
             {
                 // Top-level devices have addresses 1 to 255; without an adapter only those with
                 // an empty level_id qualify.
                 proba = String.Format("(address < 256) AND (address > 0) AND (LEN(level_id) = 0 )");
             }
             else
             {
                 // With an adapter, devices at the PH_PANEL_MATE or ZEUS_CB_MATE level qualify.
                 proba = String.Format("(address < 256) AND (address > 0) AND ((level_id = '{0}') OR (level_id = '{1}'))",
                    "PH_PANEL_MATE", "ZEUS_CB_MATE");
            
             }

             rows = (CfgDataSet.devicesRow[])ds.devices.Select(proba);


             MyNodeTree adnode = null;
             string namecontrol = "";
            
               // With an adapter the root is the adapter node itself, named by its bare address,
               // and every qualifying top-level device becomes its child with a full subtree from
               // CreateSlaveNode.
               if (AdapterAddress != 0)
               {
                   namecontrol = AdapterAddress.ToString() + ": : " + ZBUSBase.GetTypeAStringByCode(DEVICES.MODBUS_ADAPTER_RW);

                   adnode = new MyNodeTree(namecontrol, AdapterAddress, AdapterAddress, 0, 0, 0, ZBUS.Zone_Type_in_ModBus.Zone_Not, "", true, DEVICES.MODBUS_ADAPTER_RW);
                   adnode.Name = AdapterAddress.ToString();
                   myNodeLst.Add(adnode);
                   // The root is put into the tree before its children are built; the children are
                   // attached to it afterwards.
                   DevicesTreeViewSource.BeginUpdate();
                   DevicesTreeViewSource.Nodes.Add(adnode);
                   DevicesTreeViewSource.EndUpdate();
                   foreach (var row in rows)
                   {
                       string str = AdapterAddress.ToString() + ": " +
                                    ZBUSBase.GetAddressString(row.address) + ": " +
                                    ZBUSBase.GetTypeAStringByCode(ZBUSBase.GetCodeByTypeString(row.type));
                       MyNodeTree node = new MyNodeTree(str, row.address, row.address, 0, 0, 0,
                                                         ZBUS.Zone_Type_in_ModBus.Zone_Not, "", false, 
                                                         ZBUSBase.GetCodeByTypeString(row.type));
                       node.Name = AdapterAddress.ToString()  + ": " + row.address.ToString();
                       myNodeLst.Add(node);

                       CreateSlaveNode(node, AdapterAddress, row.address);

                       adnode.Nodes.Add(node);
                   }
               }
               else
               {
                   // Without an adapter only the first qualifying row becomes the root, and any
                   // further top-level rows are not shown.
                   if (rows != null && rows.Length > 0)
                   {
                       string str = AdapterAddress.ToString() + ": " +
                               ZBUSBase.GetAddressString(rows[0].address) + ": " +
                               ZBUSBase.GetTypeAStringByCode(ZBUSBase.GetCodeByTypeString(rows[0].type));
                       adnode = new MyNodeTree(str, rows[0].address, rows[0].address, 0, 0, 0,
                                                  ZBUS.Zone_Type_in_ModBus.Zone_Not, "", false,
                                                  ZBUSBase.GetCodeByTypeString(rows[0].type));
                       adnode.Name = AdapterAddress.ToString() + ": " + rows[0].address.ToString();
                       myNodeLst.Add(adnode);

                       CreateSlaveNode(adnode, AdapterAddress, rows[0].address);

                       DevicesTreeViewSource.BeginUpdate();
                       DevicesTreeViewSource.Nodes.Add(adnode);
                       DevicesTreeViewSource.EndUpdate();
                   
                   }
                   else
                   {
                       // An empty result leaves the tree empty and only writes this log line.
                       Fenralin.Logging.Log.Add("Устройств верхнего уровня нет");
                   }

               }
  
            // The event choices depend on the board type; any other type leaves EventList empty,
            // so no event can be picked.
            if (ZBUSBase.GetCodeByTypeString(BoardType) == DEVICES.ZEUS_PANEL)
            {
                Array values = Enum.GetValues(typeof(ZBUS.NOTICES));
                // Every NOTICES value is listed by its display text. EventList is sorted, so the
                // list is in alphabetical order, not code order.
                for (int j = 0; j < values.Length; j++)
                {
                    EventList.BeginUpdate();
                    EventList.Items.Add(ZBUSBase.GetNoticeStringByCode((ZBUS.NOTICES)values.GetValue(j)));
                    EventList.EndUpdate();
                }
            }
            else if ((ZBUSBase.GetCodeByTypeString(BoardType) == DEVICES.PH_PANEL) ||
                 (ZBUSBase.GetCodeByTypeString(BoardType) == DEVICES.PH_C_PANEL) ||
                 (ZBUSBase.GetCodeByTypeString(BoardType) == DEVICES.PHE_C_PANEL) ||
                 (ZBUSBase.GetCodeByTypeString(BoardType) == DEVICES.PH_E_PANEL) ||
                 (ZBUSBase.GetCodeByTypeString(BoardType) == DEVICES.PHE_E_PANEL) ||
                 (ZBUSBase.GetCodeByTypeString(BoardType) == DEVICES.PHE_PANEL))
            {
                // PH panels list the FIRE_EVENTABLE_ADAPTER values. The cast keeps each numeric
                // value, so each is shown with the text of the NOTICES member that has the same
                // number.
                Array values = Enum.GetValues(typeof(ZBUS.FIRE_EVENTABLE_ADAPTER));
                for (int j = 0; j < values.Length; j++) EventList.Items.Add(ZBUSBase.GetNoticeStringByCode((ZBUS.NOTICES)values.GetValue(j)));               
            }
        }

        /// <summary>
        /// Tracks the selection for AddDevice_Click. The cast holds because Load and
        /// CreateSlaveNode insert only MyNodeTree objects into the tree.
        /// </summary>
        private void DevicesTreeViewSource_AfterSelect(object sender, TreeViewEventArgs e)
        {
            if (e.Node != null)
            {
                currNode = (MyNodeTree)e.Node;
            }
        }

        //Возвращает индекс,под которым содержится устройство с исходным именем proba
        private int FindName(List<OpisDevice> lst, string proba)
        {
            // Linear search by Text that returns the first index whose Text compares equal, or -1
            // when none does; string CompareTo is culture-sensitive.
            int ret = -1;
            for (int i = 0; i < lst.Count; i++)
            {
                if (lst[i].Text.CompareTo(proba) == 0)
                {
                    ret = i; break;
                }
            }
            return ret;
        }

        /// <summary>
        /// Copies the selected tree node into an OpisDevice and adds it unless an equal entry under
        /// SortByName is already present.
        /// </summary>
        private void AddDevice_Click(object sender, EventArgs e)
        {
            if (currNode != null)
            {
                OpisDevice dev = new OpisDevice(currNode.Fulladr, currNode.Devadr, currNode.AdrA1, currNode.AdrA0, currNode.Name,
                                            currNode.Text, currNode.Isadapter, currNode.TypDevice);
                if (deviceLst != null)
                {
                    // BinarySearch returns a negative number when nothing compares equal under
                    // SortByName. Its answer holds only because deviceLst is re-sorted after every
                    // insertion.
                    if (deviceLst.BinarySearch(dev, OpisDevice.SortByName) < 0)//проверка не содержит ли список этот узел
                    {
                        deviceLst.Add(dev);
                        deviceLst.Sort(OpisDevice.SortByName);
                        DeviceListBox.BeginUpdate();
                        // The text is appended at the end of the list box, so the box shows
                        // insertion order and can differ from deviceLst until SortDevicesLst_Click
                        // rebuilds it.
                        DeviceListBox.Items.Add(dev.Text);
                        DeviceListBox.EndUpdate();
                    }
                }
            }

        }

        /// <summary>
        /// Removes the selected device after confirmation, from both the list box and deviceLst.
        /// </summary>
        private void DelDevice_Click(object sender, EventArgs e)
        {
            if ((DeviceListBox.SelectedIndex >= 0) && (DeviceListBox.SelectedIndex < DeviceListBox.Items.Count))
            {
                if (MessageBox.Show("Удалить устройство ?", "Подтверждение",
                    MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
                {
                    // The list box index cannot be used on deviceLst because the two orders
                    // differ, so the entry is found by its text; if two devices share a text, the
                    // first in deviceLst goes.
                    int ind = FindName(deviceLst, (String)DeviceListBox.Items[DeviceListBox.SelectedIndex]);
                    if (ind >= 0)
                    {
                        deviceLst.RemoveAt(ind);
                        DeviceListBox.Items.RemoveAt(DeviceListBox.SelectedIndex);
                    }
                }
            }
        }

        /// <summary>
        /// Empties both the device list and its list box after confirmation.
        /// </summary>
        private void ClearDeviceList_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("Очистить список устройств ?", "Подтверждение",
                    MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
            {
                deviceLst.Clear();
                DeviceListBox.Items.Clear();
            }

        }
        //----------------------------------------------------------
        private void SaveDeviceList_Click(object sender, EventArgs e)
        {
            // Copies both lists into a new OpisDataSet, devices into DeviceLst and codes into
            // EventCode, and writes it as XML in the layout that LoadDeviceList_Click reads.
            OpisDataSet vpds = new OpisDataSet();
            //заполняем dataset
            for (int j = 0; j < deviceLst.Count; j++)
            {
                var row = vpds.DeviceLst.NewDeviceLstRow();
                row.isadapter = deviceLst[j].Isadapter;
                row.A0 = deviceLst[j].AdrA0;
                row.A1 = deviceLst[j].AdrA1;
                row.dev_address = deviceLst[j].Devadr;
                row.fulladress = deviceLst[j].Fulladr;
                row.name = deviceLst[j].Name;
                row.text = deviceLst[j].Text;
                // The type is stored as a byte and cast back to DEVICES when loaded.
                row.devtypes = (byte)deviceLst[j].TypDevice;
                vpds.DeviceLst.AddDeviceLstRow(row);
            }
            for (int j = 0; j < eventLst.Count; j++)
            {
                var row = vpds.EventCode.NewEventCodeRow();
                row.code = eventLst[j];
                vpds.EventCode.AddEventCodeRow(row);
            }
            vpds.AcceptChanges();
            // The dataset is built before the file is asked for; a null or empty name cancels
            // without writing anything.
            string fileName = MainForm.GetTargetFileNameFromUser("xml");
            if (fileName == null) return;
            if (fileName == "") return;
            vpds.WriteXml(fileName);

        }

        /// <summary>
        /// Merges a saved XML selection into the current lists instead of replacing them.
        /// </summary>
        private void LoadDeviceList_Click(object sender, EventArgs e)
        {
            OpisDataSet vpds = new OpisDataSet();

            String fileName = MainForm.GetSourceFileNameFromUser();
            if (fileName == null || fileName == "") return;
            try
            {
                // DTD processing is prohibited and no resolver is set, so a file with a DTD makes
                // the reader throw, and the catch below logs it.
                XmlReaderSettings settings = new XmlReaderSettings();
                settings.DtdProcessing = DtdProcessing.Prohibit;
                settings.XmlResolver = null;
                using (XmlReader reader = XmlReader.Create(fileName, settings))
                {
                    vpds.ReadXml(reader);
                }
                var rowsevent = (OpisDataSet.EventCodeRow[])vpds.EventCode.Select();
                var rowsdev = (OpisDataSet.DeviceLstRow[])vpds.DeviceLst.Select();
                //Проверить, есть ли уже такие события
                //Если нет то добавить
                foreach (var row in rowsevent)
                {
                    // An event code is added only if it is not already present, and its list box
                    // text comes from GetNoticeStringByCode.
                    if (!eventLst.Contains(row.code))
                    {
                        eventLst.Add(row.code);
                        EventlistBox.BeginUpdate();
                        EventlistBox.Items.Add(ZBUSBase.GetNoticeStringByCode((NOTICES)row.code));
                        EventlistBox.EndUpdate();
                    }
                }
                //Проверить, есть ли уже такие устройства 
                //Если нет, добавить
                foreach (var row in rowsdev)
                {
                    OpisDevice dev = new OpisDevice(row.fulladress, row.dev_address, row.A1, row.A0,
                                            row.name, row.text, row.isadapter, (DEVICES)row.devtypes);
                    // Contains uses the default equality comparer, which relies on OpisDevice's
                    // Equals rather than on SortByName as AddDevice_Click does.
                    if (!deviceLst.Contains(dev))
                    {
                          deviceLst.Add(dev);
                          DeviceListBox.BeginUpdate();
                          DeviceListBox.Items.Add(dev.Text);
                          DeviceListBox.EndUpdate();

                    }
                    // Re-sorting after each loaded row keeps the sorted order that BinarySearch
                    // elsewhere needs.
                    deviceLst.Sort(OpisDevice.SortByName);
               }
            }
            catch (Exception excp)
            {
                // Any failure, in reading or in merging, is logged; rows merged before it stay in
                // the lists.
                PelreVikMain.AddException(excp);            
            }
        }

        /// <summary>
        /// Maps the selected display text back to its code, so GetCodeByNoticeString must invert
        /// the text that Load put into the list.
        /// </summary>
        private void EventList_SelectedIndexChanged(object sender, EventArgs e)
        {
            currEvent = (int)ZBUSBase.GetCodeByNoticeString((String)EventList.Items[EventList.SelectedIndex]);
        }

        private void AddEvent_Click(object sender, EventArgs e)
        {
            // 0 stands for no selection, so a notice whose code is 0 cannot be added this way;
            // duplicates are skipped.
            if (currEvent!=0)
            {
                if (!eventLst.Contains(currEvent))
                {
                    eventLst.Add(currEvent);
                    EventlistBox.BeginUpdate();
                    EventlistBox.Items.Add(ZBUSBase.GetNoticeStringByCode((NOTICES)currEvent));
                    EventlistBox.EndUpdate();
                }
            }
        }

        /// <summary>
        /// Removes the selected event from the chosen list after confirmation.
        /// </summary>
        private void DelEvent_Click(object sender, EventArgs e)
        {
            if ((EventlistBox.SelectedIndex>=0)&&
                (EventlistBox.SelectedIndex<EventlistBox.Items.Count))
            {
                if (MessageBox.Show("Удалить событие ?", "Подтверждение",
                        MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
                {
                    // The code is recovered from the selected item's text, and currEvent is
                    // overwritten on the way. A later AddEvent_Click then re-adds this code unless
                    // another event is picked first.
                    currEvent = (int)ZBUSBase.GetCodeByNoticeString((String)EventlistBox.Items[EventlistBox.SelectedIndex]);
                    if (eventLst.Contains(currEvent))
                    {
                        eventLst.Remove(currEvent);
                        EventlistBox.Items.RemoveAt(EventlistBox.SelectedIndex);
                    }
                }
            }
        }

        /// <summary>
        /// Empties both the event list and its list box after confirmation.
        /// </summary>
        private void ClearEventList_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("Очистить список событий ?", "Подтверждение",
                    MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
            {
                eventLst.Clear();
                EventlistBox.Items.Clear();
            }
        }

        private void button1_Click(object sender, EventArgs e)
        {
            //Сохранить 
        }

        private void button2_Click(object sender, EventArgs e)
        {
            // Загрузить
        }
        //Функция проверки выбранных устройств на смешения типов
        private List<OpisDevice> FindOpisDeviceType()
        {
            // Splits the selected devices into pump stations and all others. If both groups are
            // non-empty, the smaller one is returned as the wrongly chosen devices, and a tie
            // returns the non-pump group. Example: 5 other devices and 2 pump stations return the
            // 2 stations. An empty result means no mix.
            List<OpisDevice> lstPump = new List<OpisDevice>();
            List<OpisDevice> lstAll = new List<OpisDevice>();
            List<OpisDevice> lstRet = new List<OpisDevice>();
            DEVICES dev = DEVICES.UNKNOWN;
            if ((deviceLst != null) && (deviceLst.Count>0))
            {
                for (int i = 0; i < deviceLst.Count; i++)
                {
                    dev = deviceLst[i].TypDevice;
                    if ((dev == DEVICES.PUMP_STATION_6) || (dev == DEVICES.PUMP_STATION_3))
                    {
                        lstPump.Add(deviceLst[i]);
                    }  
                    else
                    {
                        lstAll.Add(deviceLst[i]);
                    }
                }
                if ((lstAll.Count > 0) && (lstPump.Count > 0))
                {
                    if (lstAll.Count > lstPump.Count)
                        lstRet = lstPump;
                    else lstRet = lstAll;
                }

            }
            // Also true when deviceLst is empty, so this entry is logged then too.
            if ((lstAll.Count == 0) || (lstPump.Count == 0))
            {
                PelreVikMain.AddUserLogEntry(String.Format("FindOpisDeviceType-> смешения типов нет", 
                    lstAll.Count, lstPump.Count));
            }
            return lstRet;
        }


        /// <summary>
        /// OkButton's DialogResult is OK, which the button assigns to the form before this handler
        /// runs. Every path that must keep the dialog open sets None.
        /// </summary>
        private void OkButton_Click(object sender, EventArgs e)
        {
            long eventLenth = 0;
            //Проверка допустимости выбранных устройств 
            var show = FindOpisDeviceType();
            // A mix of pump stations and other devices blocks closing: the chosen device texts go
            // into the log and the warning, and the user must change the selection first.
            if (show.Count > 0)
            {
                StringBuilder log = new StringBuilder(String.Format("В конфигурации присутствует  смешение типов устройств число  ошибочно выбранных : {0}", show.Count));
                StringBuilder messadd = new StringBuilder(String.Format("- их список ", show.Count));
                StringBuilder messaddmore = new StringBuilder(String.Format("-  ( ", show.Count));
                PelreVikMain.AddUserLogEntry(log.ToString());
                for (int i = 0; i < show.Count; i++)
                {
                    // Items are joined into "-  ( <A> ,<B> )": every item but the last ends with "
                    // ,", the last with " )".
                    if (i != (show.Count-1) )
                        messaddmore.AppendFormat("<{0}> ,", show[i].Text);
                    else
                        messaddmore.AppendFormat("<{0}> )", show[i].Text);

                }
                PelreVikMain.AddUserLogEntry(messadd.ToString());
                PelreVikMain.AddUserLogEntry(messaddmore.ToString());
                log.Append(messadd.ToString());
                log.Append(messaddmore.ToString());
                MessageBox.Show(log.ToString(),
                      "Предупреждение", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                this.DialogResult = DialogResult.None;
                return;

            }

            // The counts are cast to long before multiplying so the product cannot overflow int;
            // it is 0 exactly when either list is empty.
            if (((long)eventLst.Count * (long)deviceLst.Count) == 0)
            //Если хотя бы одного не выбрано
            {
                // Answering Yes sets OK and falls through to the limit check below instead of
                // returning; with an empty list the product is 0, so only kolNotEmptyInParent
                // counts there.
                if (MessageBox.Show("Имеются ненастроенные параметры. Выйти ? ", "Предупреждение",
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) != (DialogResult.Yes))
                {
                    PelreVikMain.AddUserLogEntry(String.Format("AddAllSelectRecordForm: было {0} хотим добавить {1} ={2} *{3}",
                        kolNotEmptyInParent, 0, eventLst.Count, deviceLst.Count));
                    this.DialogResult = DialogResult.None;
                    return;
                }
                else this.DialogResult = DialogResult.OK;
                //И мы делаем выход с ничем.
            }
            // Total is the count already present plus one per selected event per device. Example:
            // 100 present with 10 events and 50 devices gives 600, under 4064 when
            // MaxStateAdressStringOther is 0; 100 + 20*200 = 4100 exceeds it and asks the user.
            eventLenth = (kolNotEmptyInParent + (long)eventLst.Count * (long)deviceLst.Count);
            // The limit shrinks by MaxStateAdressStringOther, so a larger value rejects smaller
            // selections.
            if ((eventLenth) > 4064 - MaxStateAdressStringOther)
            {
                //Количество событий, которые нужно добавить с учетом того, что уже есть в таблице
                //больше возможного
                if (MessageBox.Show("Число событий, которые должны быть добавлены " +
                    "с учетом уже имею.щихся в таблице превысит максимально возможное. Добавить возможное ?",
                        "Предупреждение",  MessageBoxButtons.OKCancel, MessageBoxIcon.Question) != (DialogResult.OK))
                {
                    PelreVikMain.AddUserLogEntry(String.Format("AddAllSelectRecordForm: было {0} хотим добавить {1} ={2} *{3}",
                         kolNotEmptyInParent, eventLenth, eventLst.Count, deviceLst.Count));
                    this.DialogResult = DialogResult.None;
                    return;

                }
                else this.DialogResult = DialogResult.OK;
            }
            else this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Rebuilds the list box from deviceLst, which is always in SortByName order, so afterwards
        /// the box and the list match index for index.
        /// </summary>
        private void SortDevicesLst_Click(object sender, EventArgs e)
        {
            DeviceListBox.Items.Clear();
            for (int i = 0; i < deviceLst.Count; i++)
            {
                DeviceListBox.Items.Add(deviceLst[i].Text);
            }
        }

        private void SortEventLst_Click(object sender, EventArgs e)
        {

        }
        #endregion

        /// <summary>
        /// Splits address into reg = address / 16 and offset = address % 16 for the dialog, and
        /// joins them again on OK. Example: address 83 gives reg 5 and offset 3; choosing reg 6,
        /// offset 1 stores 97.
        /// </summary>
        private void button3_Click(object sender, EventArgs e)
        {
            //Задать смещение
            //считаем, что выбираем из нескольких режимов  - ПН, поэтому zer=-1
            int reg_ = (int)address / 16;
            int offset_ = (int)address % 16;
            ChangeAdressOffset cdlg = new ChangeAdressOffset(reg_, offset_, -1);
            {
                if (cdlg.ShowDialog() == DialogResult.OK)
                {
                    address = ((ulong)cdlg.reg * 16) + (ulong)cdlg.offset; 
                    Numberbox.Enabled = true;
                    Numberbox.Text = StaticFunction.FormStringAddressM(address);
                    Numberbox.Enabled = false;
                    // The new address is logged in both hex and decimal.
                    PelreVikMain.AddUserLogEntry(String.Format("AddAllSelectRecordForm : Изменение смещения {0} {1} address {2:x} {3}",
                        cdlg.reg, cdlg.offset, address, address));

                }
                else
                {
                    PelreVikMain.AddUserLogEntry(String.Format("AddAllSelectRecordForm : Отказ от изменение смещения "));
                }
            }
        }

        private void panel10_Paint(object sender, PaintEventArgs e)
        {

        }
            
        //Перенос устройств по вхождению зоны
        private void FindDeviceForZone_Click(object sender, EventArgs e)
        {
            PelreVikMain.AddUserLogEntry("AddAllSelectRecordForm (FindDeviceForZone_Clic): ");
            // With no zones only a warning is shown and the picker does not open.
            if (Zone_all.Count > 0)
            {
                // The picker gets this form and a copy of ds, so changes it makes to its dataset
                // do not reach ds.
                ZoneDeviceTreeForm dlg = new ZoneDeviceTreeForm(this);
                dlg.ds = (CfgDataSet)ds.Copy();
                dlg.AdapterAddress = AdapterAddress;
                if (dlg.ShowDialog() != DialogResult.OK)
                {
                    PelreVikMain.AddUserLogEntry("AddAllSelectRecordForm (FindDeviceForZone_Clic): Отказ от добавления адресов устройств");
                    return;
                }
                else
                {
                    //В этом диалоге перенесли устройства на нашу страницу
                    //Не обхазательно все - по количеству событий может быть перенесено не все
                    PelreVikMain.AddUserLogEntry("AddAllSelectRecordForm (FindDeviceForZone_Clic):  добавление адресов в список");
                    // Devices the picker returns are merged by the same BinarySearch and re-sort
                    // rule as AddDevice_Click, so duplicates are skipped.
                    if (dlg.SelectdevLst.Count > 0)
                    {
                        foreach (OpisDevice dev in dlg.SelectdevLst)
                        {
                            if (deviceLst != null)
                            {
                                if (deviceLst.BinarySearch(dev, OpisDevice.SortByName) < 0)//проверка не содержит ли список этот узел
                                {
                                    deviceLst.Add(dev);
                                    deviceLst.Sort(OpisDevice.SortByName);
                                    DeviceListBox.BeginUpdate();
                                    DeviceListBox.Items.Add(dev.Text);
                                    DeviceListBox.EndUpdate();
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                MessageBox.Show("Список зон пуст", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }


        
        
        }

        private void button4_Click(object sender, EventArgs e)
        {
            DevicesTreeViewSource.CollapseAll();
         
        }

        private void button5_Click(object sender, EventArgs e)
        {
            DevicesTreeViewSource.ExpandAll();
        }

        /// <summary>
        /// KeyPreview is set in InitializeComponent, so these keys reach the form before the
        /// focused control. Space adds the selected tree node, and Delete removes the selected
        /// device after confirmation. The KeyEventArgs is passed on as the plain EventArgs
        /// argument.
        /// </summary>
        private void AddAllSelectRecordForm_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case (Keys.Space):
                    {
                        AddDevice_Click(sender, e);
                        break;
                    }
                case (Keys.Delete):
                    {
                        DelDevice_Click(sender, e);
                        break;
                    }
               
            }

           
        }



    

    }

   
}
